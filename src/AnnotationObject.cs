using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// One annotation drawn over an image, kept in image coordinates: freehand line, line,
    /// measure line with its length, rectangle, circle (centre and a point on the rim), text
    /// the user types, or a time stamp (which the user may edit).
    /// </summary>
    public class AnnotationObject
    {
        private readonly List<Point> points = new List<Point>();
        private readonly Color color;
        private readonly string text;

        public AnnotationObject(AnnotationType type, Color color, Point start, Action<Form> positionForm = null)
        {
            AType = type;
            this.color = color;
            points.Add(start);
            if (type == AnnotationType.TEXT)
            {
                text = AskForText("Annotation Text", string.Empty, positionForm);
            }
            else if (type == AnnotationType.TIME_STAMP)
            {
                text = AskForText("Time Stamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), positionForm);
            }
        }

        public AnnotationType AType { get; }

        /// <summary>
        /// A freehand line grows by each point; the other shapes take it as their end point and
        /// text moves to it.
        /// </summary>
        public void AddPoint(Point point)
        {
            if (AType == AnnotationType.FREE_LINE)
            {
                points.Add(point);
            }
            else if (AType == AnnotationType.TEXT || AType == AnnotationType.TIME_STAMP)
            {
                points[0] = point;
            }
            else
            {
                if (points.Count > 1)
                {
                    points[1] = point;
                }
                else
                {
                    points.Add(point);
                }
            }
        }

        public void DrawIt(Graphics g)
        {
            DrawItScaled(g, Point.Empty, new SizeF(1.0f, 1.0f));
        }

        /// <summary>
        /// Draws with image point p at screen point (p.X * scale.Width + translation.X,
        /// p.Y * scale.Height + translation.Y).
        /// </summary>
        public void DrawItScaled(Graphics g, Point translation, SizeF scale)
        {
            PointF[] screen = points.Select(p => new PointF(p.X * scale.Width + translation.X, p.Y * scale.Height + translation.Y)).ToArray();
            float fontSize = Math.Max(6.0f, 12.0f * scale.Width);
            using (var pen = new Pen(color, 2.0f))
            using (var brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSansSerif, fontSize))
            {
                switch (AType)
                {
                    case AnnotationType.FREE_LINE:
                        if (screen.Length > 1)
                        {
                            g.DrawLines(pen, screen);
                        }
                        break;
                    case AnnotationType.LINE:
                        if (screen.Length > 1)
                        {
                            g.DrawLine(pen, screen[0], screen[1]);
                        }
                        break;
                    case AnnotationType.MEASURE_LINE:
                        if (screen.Length > 1)
                        {
                            pen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                            pen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
                            g.DrawLine(pen, screen[0], screen[1]);
                            double length = Math.Sqrt(Math.Pow(points[1].X - points[0].X, 2) + Math.Pow(points[1].Y - points[0].Y, 2));
                            g.DrawString(length.ToString("0.0") + " px", font, brush,
                                (screen[0].X + screen[1].X) / 2 + 4, (screen[0].Y + screen[1].Y) / 2 + 4);
                        }
                        break;
                    case AnnotationType.RECTANGLE:
                        if (screen.Length > 1)
                        {
                            g.DrawRectangle(pen, Math.Min(screen[0].X, screen[1].X), Math.Min(screen[0].Y, screen[1].Y),
                                Math.Abs(screen[1].X - screen[0].X), Math.Abs(screen[1].Y - screen[0].Y));
                        }
                        break;
                    case AnnotationType.CIRCLE:
                        if (screen.Length > 1)
                        {
                            float radius = (float)Math.Sqrt(Math.Pow(screen[1].X - screen[0].X, 2) + Math.Pow(screen[1].Y - screen[0].Y, 2));
                            g.DrawEllipse(pen, screen[0].X - radius, screen[0].Y - radius, 2 * radius, 2 * radius);
                        }
                        break;
                    case AnnotationType.TEXT:
                    case AnnotationType.TIME_STAMP:
                        if (!string.IsNullOrEmpty(text))
                        {
                            g.DrawString(text, font, brush, screen[0]);
                        }
                        break;
                }
            }
        }

        // A small modal form with one text box; positionForm places it beside its window.
        private static string AskForText(string title, string initialText, Action<Form> positionForm)
        {
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedToolWindow, ClientSize = new Size(260, 62), ShowInTaskbar = false })
            {
                var textBox = new TextBox { Text = initialText, Location = new Point(8, 8), Width = 244 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(96, 34) };
                form.Controls.Add(textBox);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                positionForm?.Invoke(form);
                return form.ShowDialog() == DialogResult.OK ? textBox.Text : initialText;
            }
        }
    }
}

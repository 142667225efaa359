using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// One annotation over an image, kept in image pixels: a freehand line keeps every point, the
    /// other shapes their first and latest point. Text and time stamps take their text from a small
    /// form when they are made.
    /// </summary>
    public class AnnotationObject
    {
        private readonly Color color;
        private readonly List<Point> points = new List<Point>();
        private readonly string text = string.Empty;

        public AnnotationObject(AnnotationType type, Color color, Point start, Action<Form> positionForm = null)
        {
            AType = type;
            this.color = color;
            points.Add(start);
            if (type == AnnotationType.TEXT || type == AnnotationType.TIME_STAMP)
            {
                text = AskForText(type == AnnotationType.TIME_STAMP ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") : string.Empty, positionForm);
            }
        }

        public AnnotationType AType { get; }

        public string Text => text;

        public void AddPoint(Point point)
        {
            if (AType == AnnotationType.FREE_LINE || points.Count == 1)
            {
                points.Add(point);
            }
            else
            {
                points[points.Count - 1] = point;
            }
        }

        public void DrawIt(Graphics graphics)
        {
            DrawItScaled(graphics, Point.Empty, new SizeF(1f, 1f));
        }

        /// <summary>
        /// Draws with each image point mapped to point * scale + translation.
        /// </summary>
        public void DrawItScaled(Graphics graphics, Point translation, SizeF scale)
        {
            PointF[] p = points.Select(pt => new PointF(pt.X * scale.Width + translation.X, pt.Y * scale.Height + translation.Y)).ToArray();
            PointF a = p[0], b = p[p.Length - 1];
            using (var pen = new Pen(color, 2 * scale.Width))
            using (var brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, 12 * scale.Height)))
            {
                switch (AType)
                {
                    case AnnotationType.FREE_LINE:
                        if (p.Length > 1)
                        {
                            graphics.DrawLines(pen, p);
                        }
                        break;
                    case AnnotationType.LINE:
                        graphics.DrawLine(pen, a, b);
                        break;
                    case AnnotationType.MEASURE_LINE:
                        graphics.DrawLine(pen, a, b);
                        Point first = points[0], last = points[points.Count - 1];
                        double length = Math.Sqrt(Math.Pow(last.X - first.X, 2) + Math.Pow(last.Y - first.Y, 2));
                        graphics.DrawString(length.ToString("0.0") + " px", font, brush, b);
                        break;
                    case AnnotationType.RECTANGLE:
                        graphics.DrawRectangle(pen, Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
                        break;
                    case AnnotationType.CIRCLE:
                        float radius = (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                        graphics.DrawEllipse(pen, a.X - radius, a.Y - radius, 2 * radius, 2 * radius);
                        break;
                    default:
                        graphics.DrawString(text, font, brush, a);
                        break;
                }
            }
        }

        private static string AskForText(string initialText, Action<Form> positionForm)
        {
            using (var form = new Form { Text = "Annotation Text", FormBorderStyle = FormBorderStyle.FixedToolWindow, ClientSize = new Size(260, 60), ShowInTaskbar = false })
            {
                var textBox = new TextBox { Text = initialText, Location = new Point(8, 8), Width = 244 };
                var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(177, 32) };
                form.Controls.Add(textBox);
                form.Controls.Add(okButton);
                form.AcceptButton = okButton;
                positionForm?.Invoke(form);
                return form.ShowDialog() == DialogResult.OK ? textBox.Text : initialText;
            }
        }
    }
}

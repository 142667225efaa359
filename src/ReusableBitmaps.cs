using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A pool of bitmaps: GetBitmap hands back a released bitmap of the asked size and format, or a
    /// new one; ReleaseBitmap keeps up to the given number and disposes the rest.
    /// </summary>
    public class ReusableBitmaps
    {
        private readonly List<Bitmap> released = new List<Bitmap>();
        private readonly int maximumNumberToKeep;

        public ReusableBitmaps(int maximumNumberToKeep)
        {
            this.maximumNumberToKeep = maximumNumberToKeep;
        }

        public Bitmap GetBitmap(int width, int height, PixelFormat pixelFormat)
        {
            lock (released)
            {
                Bitmap bitmap = released.Find(b => b.Width == width && b.Height == height && b.PixelFormat == pixelFormat);
                if (bitmap != null)
                {
                    released.Remove(bitmap);
                    return bitmap;
                }
            }
            return new Bitmap(width, height, pixelFormat);
        }

        public void ReleaseBitmap(Bitmap bitmap)
        {
            lock (released)
            {
                if (released.Count < maximumNumberToKeep)
                {
                    released.Add(bitmap);
                    return;
                }
            }
            bitmap.Dispose();
        }
    }
}

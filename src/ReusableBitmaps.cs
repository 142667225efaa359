using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A small pool of bitmaps, so a window that makes one bitmap a frame reuses released ones of
    /// the same size and format instead of allocating new ones. Thread safe.
    /// </summary>
    public sealed class ReusableBitmaps : IDisposable
    {
        private readonly List<Bitmap> released = new List<Bitmap>();
        private readonly int maximumToKeep;

        public ReusableBitmaps(int maximumToKeep = 3)
        {
            this.maximumToKeep = maximumToKeep;
        }

        public Bitmap GetBitmap(int width, int height, PixelFormat pixelFormat)
        {
            lock (released)
            {
                int index = released.FindIndex(b => b.Width == width && b.Height == height && b.PixelFormat == pixelFormat);
                if (index >= 0)
                {
                    Bitmap bitmap = released[index];
                    released.RemoveAt(index);
                    return bitmap;
                }
            }
            return new Bitmap(width, height, pixelFormat);
        }

        /// <summary>Hands a bitmap back; beyond the pool size the oldest one is disposed.</summary>
        public void ReleaseBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return;
            }
            lock (released)
            {
                if (released.Contains(bitmap))
                {
                    return;
                }
                released.Add(bitmap);
                if (released.Count > maximumToKeep)
                {
                    released[0].Dispose();
                    released.RemoveAt(0);
                }
            }
        }

        public void Dispose()
        {
            lock (released)
            {
                released.ForEach(b => b.Dispose());
                released.Clear();
            }
        }
    }
}

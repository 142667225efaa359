// Replaces MotionJpegVideoEncoderWpf of the SharpAvi library: encodes 32-bit BGRA top-down frames as
// JPEG images (Motion JPEG) through System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SharpAvi.Codecs
{
    public sealed class MotionJpegVideoEncoderWpf : IVideoEncoder, IDisposable
    {
        private readonly int width;
        private readonly int height;
        private readonly Bitmap bitmap;
        private readonly ImageCodecInfo jpegCodec;
        private readonly EncoderParameters parameters;

        /// <param name="quality">JPEG quality, 1 to 100.</param>
        public MotionJpegVideoEncoderWpf(int width, int height, int quality)
        {
            this.width = width;
            this.height = height;
            bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
            parameters = new EncoderParameters(1);
            // This stub clamps a quality outside 1 to 100, whereas the library's encoder rejects
            // it with an exception.
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
        }

        public FourCC Codec => new FourCC("MJPG");

        public int BitsPerPixel => 24;

        public byte[] EncodeFrame(byte[] source, int startIndex, out bool isKeyFrame)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[width * 3];
                for (int y = 0; y < height; y++)
                {
                    int from = startIndex + y * width * 4;
                    for (int x = 0; x < width; x++)
                    {
                        row[3 * x] = source[from + 4 * x];
                        row[3 * x + 1] = source[from + 4 * x + 1];
                        row[3 * x + 2] = source[from + 4 * x + 2];
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, jpegCodec, parameters);
                isKeyFrame = true;
                return stream.ToArray();
            }
        }

        public void Dispose()
        {
            bitmap.Dispose();
            parameters.Dispose();
        }
    }
}

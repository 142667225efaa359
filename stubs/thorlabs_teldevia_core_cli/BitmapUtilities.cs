// Replaces BitmapUtilities of the camera maker's thorlabs_teldevia_core_cli library: intensity and
// pseudocolour lookup tables, display bitmaps from 16-bit samples through them, rotations, flips,
// the polarization quad view and full-scale indicators.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace thorlabs_teldevia_core_cli
{
    /// <summary>
    /// Samples are interleaved ushorts, channels a pixel, rows top to bottom; colour samples are
    /// in bitmap byte order (B, G, R). Pseudocolour tables are [3, levels] with rows B, G, R.
    /// </summary>
    public static class BitmapUtilities
    {
        /// <summary>
        /// 2^bitDepth entries: minimum and below give 0, maximum and above give 255, linear between.
        /// </summary>
        public static byte[] GenerateIntensityLUT(uint minimum, uint maximum, uint bitDepth)
        {
            var lut = new byte[1 << (int)bitDepth];
            double span = maximum > minimum ? maximum - minimum : 1;
            for (int v = 0; v < lut.Length; v++)
            {
                lut[v] = v <= minimum ? (byte)0 : v >= maximum ? (byte)255 : (byte)Math.Round((v - minimum) * 255.0 / span);
            }
            return lut;
        }

        /// <summary>
        /// Maps each of the 2^bitDepth levels through the intensity table onto the 256 R, G, B
        /// entries of colorTable (grey where the table or an entry is missing).
        /// </summary>
        public static byte[,] GeneratePseudoColor8BitLUT(int[][] colorTable, uint minimum, uint maximum, uint bitDepth)
        {
            var intensity = GenerateIntensityLUT(minimum, maximum, bitDepth);
            var lut = new byte[3, intensity.Length];
            for (int v = 0; v < intensity.Length; v++)
            {
                int i = intensity[v];
                var rgb = colorTable != null && i < colorTable.Length ? colorTable[i] : null;
                lut[0, v] = rgb != null ? ToByte(rgb[2]) : (byte)i;
                lut[1, v] = rgb != null ? ToByte(rgb[1]) : (byte)i;
                lut[2, v] = rgb != null ? ToByte(rgb[0]) : (byte)i;
            }
            return lut;
        }

        /// <summary>
        /// Fills bitmap (24 or 32 bpp, width x height) from the samples through lut. One channel
        /// is drawn grey; three or four are B, G, R (, A) samples.
        /// </summary>
        public static unsafe void GetBitmapUsingIntensityLUT(ushort[] data, int height, int width, int channels, byte[] lut, Bitmap bitmap)
        {
            int bytesPerPixel = Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;
            int top = lut.Length - 1;
            var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                fixed (ushort* source = data)
                fixed (byte* table = lut)
                {
                    for (int y = 0; y < height; y++)
                    {
                        byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
                        ushort* s = source + (long)y * width * channels;
                        for (int x = 0; x < width; x++, s += channels, row += bytesPerPixel)
                        {
                            if (channels == 1)
                            {
                                row[0] = row[1] = row[2] = table[Math.Min((int)s[0], top)];
                            }
                            else
                            {
                                row[0] = table[Math.Min((int)s[0], top)];
                                row[1] = table[Math.Min((int)s[1], top)];
                                row[2] = table[Math.Min((int)s[2], top)];
                            }
                            if (bytesPerPixel == 4)
                            {
                                row[3] = 255;
                            }
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
        }

        /// <summary>
        /// A new 24 bpp bitmap coloured through lut by each pixel's level (the mean of its channels).
        /// </summary>
        public static unsafe Bitmap GetBitmapUsingPseudoColorLUT(ushort[] data, int height, int width, int channels, byte[,] lut)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            int top = lut.GetLength(1) - 1;
            var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                fixed (ushort* source = data)
                {
                    for (int y = 0; y < height; y++)
                    {
                        byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
                        ushort* s = source + (long)y * width * channels;
                        for (int x = 0; x < width; x++, s += channels, row += 3)
                        {
                            int level = s[0];
                            for (int c = 1; c < channels; c++)
                            {
                                level += s[c];
                            }
                            level = Math.Min(level / channels, top);
                            row[0] = lut[0, level];
                            row[1] = lut[1, level];
                            row[2] = lut[2, level];
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
            return bitmap;
        }

        /// <summary>
        /// Paints red every pixel of bitmap whose sample in levels (channels a pixel) is at full
        /// scale, 2^bitDepth - 1 or above. Does nothing without levels.
        /// </summary>
        public static unsafe void GetBitmapWithFullScaleIndicators(Bitmap bitmap, int height, int width, ushort[] levels, int bitDepth, int channels)
        {
            if (bitmap == null || levels == null)
            {
                return;
            }
            int fullScale = (1 << bitDepth) - 1;
            int bytesPerPixel = Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;
            var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
                    for (int x = 0; x < width; x++, row += bytesPerPixel)
                    {
                        long i = ((long)y * width + x) * channels;
                        for (int c = 0; c < channels; c++)
                        {
                            if (levels[i + c] >= fullScale)
                            {
                                row[0] = 0;
                                row[1] = 0;
                                row[2] = 255;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
        }

        /// <summary>
        /// A new array with the image turned by 180 degrees.
        /// </summary>
        public static ushort[] RotateImageClockwise180(ushort[] data, uint height, uint width, uint channels)
        {
            return data == null ? null : Rotate(data, (int)height, (int)width, (int)channels, 2);
        }

        /// <summary>
        /// A new array with the image turned a quarter clockwise: it is height wide and width high.
        /// </summary>
        public static ushort[] RotateImageClockwise90(ushort[] data, uint height, uint width, uint channels)
        {
            return data == null ? null : Rotate(data, (int)height, (int)width, (int)channels, 1);
        }

        /// <summary>
        /// A new array with the image turned a quarter counter-clockwise: height wide, width high.
        /// </summary>
        public static ushort[] RotateImageCounterClockwise90(ushort[] data, uint height, uint width, uint channels)
        {
            return data == null ? null : Rotate(data, (int)height, (int)width, (int)channels, 3);
        }

        /// <summary>
        /// Copies source into destination upside down (last row first).
        /// </summary>
        public static void ReverseRows(ushort[] source, ushort[] destination, uint height, uint width, uint channels)
        {
            if (source == null)
            {
                return;
            }
            int rowLength = (int)(width * channels);
            for (int y = 0; y < height; y++)
            {
                Array.Copy(source, (long)y * rowLength, destination, ((long)height - 1 - y) * rowLength, rowLength);
            }
        }

        /// <summary>
        /// Mirrors the image left to right in place.
        /// </summary>
        public static void ReverseColumns(ushort[] data, uint height, uint width, uint channels)
        {
            if (data == null)
            {
                return;
            }
            for (long y = 0; y < height; y++)
            {
                long row = y * width * channels;
                for (long left = 0, right = width - 1; left < right; left++, right--)
                {
                    for (long c = 0; c < channels; c++)
                    {
                        long a = row + left * channels + c, b = row + right * channels + c;
                        ushort t = data[a];
                        data[a] = data[b];
                        data[b] = t;
                    }
                }
            }
        }

        /// <summary>
        /// Rearranges a polarizer mosaic into four quadrants of half size, one an angle: 0 degrees
        /// top left, 45 top right, 135 bottom left, 90 bottom right. The 2 x 2 mosaic repeats
        /// 0, 45 / 135, 90; polarPhase is the angle of the top left pixel (0, 1, 2, 3 for 0, 45,
        /// 90, 135 degrees).
        /// </summary>
        public static void SeparateQuadViewAngles(int polarPhase, ushort[] source, ushort[] destination, uint width, uint height, int channels)
        {
            // Offset (row, column) of the top left pixel inside the 0, 45 / 135, 90 cell.
            int offsetY = polarPhase == 2 || polarPhase == 3 ? 1 : 0;
            int offsetX = polarPhase == 1 || polarPhase == 2 ? 1 : 0;
            int halfWidth = (int)width / 2, halfHeight = (int)height / 2;
            for (int y = 0; y < halfHeight * 2; y++)
            {
                int cellY = (y + offsetY) & 1;
                int quadrantY = cellY * halfHeight + y / 2;
                for (int x = 0; x < halfWidth * 2; x++)
                {
                    int cellX = (x + offsetX) & 1;
                    long to = ((long)quadrantY * width + cellX * halfWidth + x / 2) * channels;
                    long from = ((long)y * width + x) * channels;
                    for (int c = 0; c < channels; c++)
                    {
                        destination[to + c] = source[from + c];
                    }
                }
            }
        }

        /// <summary>
        /// Turns the image clockwise by quarters (1, 2 or 3) into a new array.
        /// </summary>
        private static unsafe ushort[] Rotate(ushort[] data, int height, int width, int channels, int quarters)
        {
            var result = new ushort[data.Length];
            // Where source pixel (0, 0) lands and how the target index moves a column and a row.
            long start, stepX, stepY;
            switch (quarters)
            {
                case 1:
                    start = height - 1; stepX = height; stepY = -1;
                    break;
                case 2:
                    start = (long)height * width - 1; stepX = -1; stepY = -width;
                    break;
                default:
                    start = (long)(width - 1) * height; stepX = -height; stepY = 1;
                    break;
            }
            fixed (ushort* source = data, target = result)
            {
                ushort* s = source;
                for (int y = 0; y < height; y++)
                {
                    long t = start + y * stepY;
                    for (int x = 0; x < width; x++, t += stepX)
                    {
                        ushort* d = target + t * channels;
                        for (int c = 0; c < channels; c++)
                        {
                            d[c] = *s++;
                        }
                    }
                }
            }
            return result;
        }

        private static byte ToByte(int value) => (byte)Math.Max(0, Math.Min(255, value));
    }
}

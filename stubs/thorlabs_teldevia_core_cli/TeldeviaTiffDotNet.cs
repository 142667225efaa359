// Replaces TeldeviaTiffDotNet and TELDEVIA_TIFF_TAG_IDS of the camera maker's
// thorlabs_teldevia_core_cli library: a TIFF reader giving each page as 8-bit R, G, B samples and
// as a bitmap, on LibTiff.NET.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using BitMiracle.LibTiff.Classic;
using Thorlabs.TELDEVIA.LibTiffUtilities;

namespace thorlabs_teldevia_core_cli
{
    /// <summary>
    /// Standard TIFF tag numbers.
    /// </summary>
    public enum TELDEVIA_TIFF_TAG_IDS
    {
        IMAGEWIDTH = 256,
        IMAGELENGTH = 257,
    }

    public class TeldeviaTiffDotNet
    {
        private readonly Tiff tiff;

        /// <summary>
        /// Opens the file with a LibTiff mode ("r" to read).
        /// </summary>
        public TeldeviaTiffDotNet(string fileName, string mode)
        {
            tiff = TiffLoader.OpenTiff(fileName, mode)
                ?? throw new InvalidOperationException("Could not open the tiff file '" + fileName + "'.");
        }

        public int NumPages() => tiff.NumberOfDirectories();

        public void SetPage(int page)
        {
            if (!tiff.SetDirectory((short)page))
            {
                throw new InvalidOperationException("The tiff file has no page " + page + ".");
            }
        }

        public int GetTag_Int(TELDEVIA_TIFF_TAG_IDS tag) => tiff.GetField((TiffTag)tag)[0].ToInt();

        /// <summary>
        /// The current page as three samples (R, G, B) a pixel scaled to 0..255; grey pages give
        /// three equal samples. 16-bit samples are shifted down from the recorded bit depth.
        /// </summary>
        public ushort[] Get_RGB_Data()
        {
            var samples = TiffLoader.ReadSamples(tiff);
            int channels = tiff.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
            int bits = tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt();
            var recordedDepth = tiff.GetField((TiffTag)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH);
            if (recordedDepth != null && recordedDepth[0].ToInt() > 8 && recordedDepth[0].ToInt() < bits)
            {
                bits = recordedDepth[0].ToInt();
            }
            int shift = Math.Max(0, bits - 8);
            int pixels = samples.Length / channels;
            var rgb = new ushort[pixels * 3];
            for (int p = 0; p < pixels; p++)
            {
                for (int c = 0; c < 3; c++)
                {
                    int v = samples[p * channels + (channels >= 3 ? c : 0)] >> shift;
                    rgb[p * 3 + c] = (ushort)Math.Min(v, 255);
                }
            }
            return rgb;
        }

        /// <summary>
        /// A 24 bpp bitmap from three 0..255 samples (R, G, B) a pixel.
        /// </summary>
        public unsafe Bitmap Get_Bitmap(int height, int width, ushort[] rgbData)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
                    for (int x = 0, i = y * width * 3; x < width; x++, i += 3, row += 3)
                    {
                        row[0] = (byte)Math.Min((int)rgbData[i + 2], 255);
                        row[1] = (byte)Math.Min((int)rgbData[i + 1], 255);
                        row[2] = (byte)Math.Min((int)rgbData[i], 255);
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
            return bitmap;
        }

        public void Close()
        {
            tiff.Dispose();
        }
    }
}

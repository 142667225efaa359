// Replaces TiffLoaderFactory and its loader of the camera maker's
// Thorlabs.TELDEVIA.LibTiffUtilities library: reads pages of 8/16-bit mono and RGB TIFF files
// and their private tags, on LibTiff.NET.
using System;
using BitMiracle.LibTiff.Classic;

namespace Thorlabs.TELDEVIA.LibTiffUtilities
{
    public static class TiffLoaderFactory
    {
        public static TiffLoader CreateTiffLoader() => new TiffLoader();
    }

    /// <summary>
    /// Opens a TIFF file and reads the current page (directory): its size, layout, private tags
    /// and samples (interleaved, one ushort a sample).
    /// </summary>
    public class TiffLoader
    {
        private Tiff tiff;

        public bool Open(string path)
        {
            tiff = OpenTiff(path, "r");
            return tiff != null;
        }

        /// <summary>
        /// Opens a TIFF file knowing the private tags; null when it cannot be opened.
        /// </summary>
        internal static Tiff OpenTiff(string path, string mode)
        {
            PrivateTiffTags.Register();
            return Tiff.Open(path, mode);
        }

        public void Close()
        {
            tiff?.Dispose();
            tiff = null;
        }

        public int NumDirectories() => tiff.NumberOfDirectories();

        public bool SetDirectory(short index) => tiff.SetDirectory(index);

        public int ImageWidth() => tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();

        public int ImageHeight() => tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();

        public short NumColorChannels() => tiff.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToShort();

        public short BitsPerChannel() => tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToShort();

        /// <summary>
        /// The tag's value, or null when the page does not have the tag.
        /// </summary>
        public int[] GetTagValueInt(TELDEVIA_TIFF_TAG tag)
        {
            var value = tiff.GetField((TiffTag)tag);
            return value == null ? null : new[] { value[0].ToInt() };
        }

        public long[] GetTagValueLong(TELDEVIA_TIFF_TAG tag)
        {
            var value = tiff.GetField((TiffTag)tag);
            return value == null ? null : new[] { (long)value[0].ToUInt() };
        }

        public string[] GetTagValueString(TELDEVIA_TIFF_TAG tag)
        {
            var value = tiff.GetField((TiffTag)tag);
            return value == null ? null : new[] { value[0].ToString().TrimEnd('\0') };
        }

        /// <summary>
        /// All samples of the page, interleaved as stored (R, G, B for colour).
        /// </summary>
        public ushort[] LoadMultiChannelImage() => ReadSamples(tiff);

        /// <summary>
        /// The first sample of each pixel, as [row, column].
        /// </summary>
        public ushort[,] LoadSingleChannelImage()
        {
            int width = ImageWidth(), height = ImageHeight(), channels = NumColorChannels();
            var samples = ReadSamples(tiff);
            var result = new ushort[height, width];
            if (channels == 1)
            {
                Buffer.BlockCopy(samples, 0, result, 0, samples.Length * sizeof(ushort));
                return result;
            }
            for (int y = 0, i = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++, i += channels)
                {
                    result[y, x] = samples[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the current page of a strip-organised, contiguous 8 or 16-bit TIFF.
        /// </summary>
        internal static ushort[] ReadSamples(Tiff tiff)
        {
            int width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
            int height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
            int channels = tiff.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
            int bits = tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt();
            if (bits != 8 && bits != 16)
            {
                throw new NotSupportedException("Only 8 and 16-bit TIFF images can be read, not " + bits + "-bit.");
            }
            int rowSamples = width * channels;
            var result = new ushort[rowSamples * height];
            var line = new byte[Math.Max(tiff.ScanlineSize(), rowSamples * bits / 8)];
            for (int y = 0; y < height; y++)
            {
                if (!tiff.ReadScanline(line, y))
                {
                    throw new InvalidOperationException("Could not read row " + y + " of the TIFF image.");
                }
                int offset = y * rowSamples;
                if (bits == 16)
                {
                    Buffer.BlockCopy(line, 0, result, offset * 2, rowSamples * 2);
                }
                else
                {
                    for (int i = 0; i < rowSamples; i++)
                    {
                        result[offset + i] = line[i];
                    }
                }
            }
            return result;
        }
    }
}

// Replaces ImageWriteConfiguration and IImageWriter of the camera maker's
// Thorlabs.TELDEVIA.CoreInterfaces library: one image to write, and the writers of single and
// multi-page image files.
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    /// <summary>
    /// The path, size, sample layout, compression, pixels and private tags of one image page.
    /// Pixels come from RawMultiChannelData (interleaved R, G, B) when ChannelCount is above 1,
    /// otherwise from RawSingleChannelData1D or, when that is null, RawSingleChannelData2D, or,
    /// when both are null, the first sample of each pixel of RawMultiChannelData.
    /// </summary>
    public class ImageWriteConfiguration
    {
        public string ImageWritePath { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public short BitsPerChannel { get; set; }

        public short ChannelCount { get; set; }

        public IMAGE_COMPRESSION_ALG Compression { get; set; }

        public ushort[] RawMultiChannelData { get; set; }

        public ushort[] RawSingleChannelData1D { get; set; }

        public ushort[,] RawSingleChannelData2D { get; set; }

        /// <summary>
        /// Private tags by number: a long or uint (stored as a 32-bit value) or a string.
        /// </summary>
        public SortedDictionary<int, object> Meta { get; } = new SortedDictionary<int, object>();

        public void AddLongMeta(int tag, long value) => Meta[tag] = value;

        public void AddUintMeta(int tag, uint value) => Meta[tag] = value;

        public void AddStringMeta(int tag, string value) => Meta[tag] = value;
    }

    public interface IImageWriter
    {
        /// <summary>
        /// Appends a page to the multi-page file at configuration.ImageWritePath, starting the file
        /// when the path differs from the one being written. Reports and returns false on failure.
        /// </summary>
        bool AddWrite(ImageWriteConfiguration configuration, IMessageReporter messageReporter);

        /// <summary>
        /// Finishes the multi-page file being written.
        /// </summary>
        void StopWrite(IMessageReporter messageReporter);

        /// <summary>
        /// Writes a file with the one page; throws on failure.
        /// </summary>
        void WriteSingleImage(ImageWriteConfiguration configuration, IMessageReporter messageReporter);
    }
}

using System;
using System.Drawing;

// Pixel data handed from a host to plugins: interleaved channels, row by row, with the bit depth
// and the region of interest.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public class ImageData
    {
        public ImageData(ushort[] data, int width, int height, int numberOfColorChannels, int bitDepth, Rectangle? roi = null)
        {
            UShort1D = data;
            Width = width;
            Height = height;
            Channels = numberOfColorChannels;
            BitsDepth = bitDepth;
            Roi = roi ?? new Rectangle(0, 0, width, height);
        }

        /// <summary>Single-channel data indexed [row, column].</summary>
        public ImageData(ushort[,] data, int bitDepth, Rectangle roi)
            : this(Flatten(data), data.GetLength(1), data.GetLength(0), 1, bitDepth, roi)
        {
        }

        public ushort[] UShort1D { get; }

        public int Width { get; }

        public int Height { get; }

        public int Channels { get; }

        public int BitsDepth { get; }

        public Rectangle Roi { get; }

        /// <summary>The sample at [row, column, channel].</summary>
        public ushort this[int row, int column, int channel] => UShort1D[(row * Width + column) * Channels + channel];

        private static ushort[] Flatten(ushort[,] data)
        {
            var flat = new ushort[data.Length];
            Buffer.BlockCopy(data, 0, flat, 0, data.Length * sizeof(ushort));
            return flat;
        }
    }
}

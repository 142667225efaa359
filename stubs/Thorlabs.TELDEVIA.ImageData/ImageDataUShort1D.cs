// Replaces ImageDataUShort1D of the camera maker's Thorlabs.TELDEVIA.ImageData library: an image
// held in one ushort array, row by row.
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageDataInterfaces;

namespace Thorlabs.TELDEVIA.ImageData
{
    public class ImageDataUShort1D : IImageDataUShort1D
    {
        public ImageDataUShort1D(ushort[] imageData_monoOrBGR, int width_pixels, int height_pixels, int bitDepth, ImageDataFormat imageDataFormat)
        {
            ImageData_monoOrBGR = imageData_monoOrBGR;
            Width_pixels = width_pixels;
            Height_pixels = height_pixels;
            BitDepth = bitDepth;
            ImageDataFormat = imageDataFormat;
        }

        public ushort[] ImageData_monoOrBGR { get; }

        public int Width_pixels { get; }

        public int Height_pixels { get; }

        public int BitDepth { get; }

        public ImageDataFormat ImageDataFormat { get; }

        public int NumberOfChannels => ImageDataFormat == ImageDataFormat.RGB ? 3 : 1;

        /// <summary>The sample of a channel (B, G, R = 0, 1, 2 for colour) at a row and column.</summary>
        public ushort this[int row, int column, int channel] => ImageData_monoOrBGR[(row * Width_pixels + column) * NumberOfChannels + channel];
    }
}

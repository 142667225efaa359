// Replaces IImageData and IImageDataUShort1D of the camera maker's
// Thorlabs.TELDEVIA.ImageDataInterfaces library: an image of 16-bit samples, one a pixel
// (monochrome) or three a pixel in B, G, R order (colour).
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.ImageDataInterfaces
{
    public interface IImageData
    {
        int Width_pixels { get; }

        int Height_pixels { get; }

        int BitDepth { get; }

        int NumberOfChannels { get; }

        ImageDataFormat ImageDataFormat { get; }
    }

    public interface IImageDataUShort1D : IImageData
    {
        ushort[] ImageData_monoOrBGR { get; }
    }
}

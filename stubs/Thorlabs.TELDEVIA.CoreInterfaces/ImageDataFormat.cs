// Replaces ImageDataFormat and IMAGE_COMPRESSION_ALG of the camera maker's
// Thorlabs.TELDEVIA.CoreInterfaces library. The callers name each value in several ways; the names
// of one value share it.
namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    /// <summary>
    /// How the samples of an image are laid out: one sample a pixel, or three (R, G, B) a pixel.
    /// </summary>
    public enum ImageDataFormat
    {
        Monochrome = 0,
        MONO = Monochrome,
        Mono16 = Monochrome,
        MonoChrome = Monochrome,
        MonochromeRaw = Monochrome,
        Grayscale = Monochrome,
        GrayscaleFullBit = Monochrome,

        RGB = 1,
        Color = RGB,
        ColorRGB = RGB,
        RGB_Interleaved = RGB,
        Rgb24 = RGB,
    }

    /// <summary>
    /// How a written TIFF image is compressed.
    /// </summary>
    public enum IMAGE_COMPRESSION_ALG
    {
        NONE = 0,
        UNCOMPRESSED = NONE,
        COMPRESS_ALG_NONE = NONE,
        IMAGE_COMPRESSION_ALG_NONE = NONE,

        LZW = 1,
        COMPRESS_ALG_LZW = LZW,
        IMAGE_COMPRESSION_ALG_LZW = LZW,
    }
}

// The colour space in which colour images are shown and saved.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public enum ColorSpace
    {
        None = 0,
        Unprocessed = None,
        sRGB = 1,
        StandardRGB = sRGB,
        LinearRGB = 2
    }
}

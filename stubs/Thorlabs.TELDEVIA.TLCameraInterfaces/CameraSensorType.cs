// Replaces CameraSensorType of the camera maker's Thorlabs.TELDEVIA.TLCameraInterfaces library.
// The callers name each sensor kind in several ways; the names of one kind share its value.
namespace Thorlabs.TELDEVIA.TLCameraInterfaces
{
    public enum CameraSensorType
    {
        Monochrome = 0,

        Bayer = 1,
        BayerRedGreenGreenBlue = Bayer,
        BayerRawColor = Bayer,
        ColorSensor = Bayer,

        MonochromePolarized = 2,
        Polarization = MonochromePolarized,
        Polarized = MonochromePolarized,
        PolarSensor = MonochromePolarized,
        BayerPolarized = MonochromePolarized,
    }
}

// Replaces the Bayer demosaic settings and kernel types of the camera maker's
// Thorlabs.TELDEVIA.Demosaicker library, read by the uc480 window's raw Bayer display path.
namespace Thorlabs.TELDEVIA.Demosaicker
{
    /// <summary>
    /// Demosaic settings: the kernel mode (0 shows the raw level as grey) and the white balance gains.
    /// </summary>
    public static class BMPDemosaick
    {
        public static int BayerMode = (int)Filter.ExternalOperationMode.Mode3x3BasedBayer;
        public static double GainRed = 1.0;
        public static double GainGreen = 1.0;
        public static double GainBlue = 1.0;
        public static double GainCenterPixel = 1.0;
        public static bool isCustom;
    }

    public static class Filter
    {
        public enum ExternalOperationMode
        {
            None = 0,
            Mode3x3BasedBayer = 1,
            Mode5x5BasedBayer = 2,
            Mode7x7BasedBayer = 3
        }
    }

    /// <summary>
    /// A demosaic kernel of up to 8x8 pixels.
    /// </summary>
    public interface IKernel8x8
    {
    }

    public class Kernel3x3 : IKernel8x8
    {
    }

    public class Kernel5x5 : IKernel8x8
    {
    }

    public class Kernel7x7 : IKernel8x8
    {
    }
}

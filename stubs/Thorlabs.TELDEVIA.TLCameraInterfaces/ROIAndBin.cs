// Replaces ROIAndBin of the camera maker's Thorlabs.TELDEVIA.TLCameraInterfaces library: region of
// interest in sensor pixels and the binning factors.
namespace Thorlabs.TELDEVIA.TLCameraInterfaces
{
    public struct ROIAndBin
    {
        public uint ROIOriginX_pixels;
        public uint ROIOriginY_pixels;
        public uint ROIWidth_pixels;
        public uint ROIHeight_pixels;
        public uint BinX;
        public uint BinY;
    }
}

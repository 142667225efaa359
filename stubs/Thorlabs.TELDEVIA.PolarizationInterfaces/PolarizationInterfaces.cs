// Replaces the interfaces of the camera maker's Thorlabs.TELDEVIA.PolarizationInterfaces library:
// processors that turn a polarizer mosaic into intensity, degree of linear polarization and azimuth.
using System;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.PolarizationInterfaces
{
    public interface IPolarizationProcessorSDK : IDisposable
    {
        IPolarizationProcessor CreatePolarizationProcessor();
    }

    /// <summary>
    /// Each method reads a mosaic image (the phase is the angle at sensor pixel (0, 0), the image
    /// starts at sensor pixel (originX, originY)) and writes one value a pixel, scaled to 0 ..
    /// maximumOutput.
    /// </summary>
    public interface IPolarizationProcessor : IDisposable
    {
        bool IsDisposed { get; }

        void TransformToIntensity(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output);

        void TransformToDoLP(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output);

        void TransformToAzimuth(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output);
    }
}

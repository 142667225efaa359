// Replaces PolarizationProcessorSDK and PolarizationProcessor of the camera maker's
// Thorlabs.TELDEVIA.PolarizationProcessor library: Stokes parameters from the four polarizer
// angles (0 45 / 135 90 degree mosaic, shifted by the phase) of the 2 x 2 cell at each pixel.
using System;
using Thorlabs.TELDEVIA.PolarizationInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.PolarizationProcessor
{
    public class PolarizationProcessorSDK : IPolarizationProcessorSDK
    {
        public IPolarizationProcessor CreatePolarizationProcessor() => new PolarizationProcessor();

        public void Dispose()
        {
        }
    }

    public class PolarizationProcessor : IPolarizationProcessor
    {
        public bool IsDisposed { get; private set; }

        /// <summary>Total intensity S0 = (I0 + I45 + I90 + I135) / 2.</summary>
        public void TransformToIntensity(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output)
        {
            Transform(polarPhase, input, originX, originY, width, height, output, (s0, s1, s2) => Math.Min(maximumOutput, s0));
        }

        /// <summary>Degree of linear polarization sqrt(S1² + S2²) / S0, 0 .. 1 scaled to 0 .. maximumOutput.</summary>
        public void TransformToDoLP(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output)
        {
            Transform(polarPhase, input, originX, originY, width, height, output,
                (s0, s1, s2) => s0 <= 0 ? 0 : maximumOutput * Math.Min(1, Math.Sqrt(s1 * s1 + s2 * s2) / s0));
        }

        /// <summary>Azimuth atan2(S2, S1) / 2, -90 .. 90 degrees scaled to 0 .. maximumOutput.</summary>
        public void TransformToAzimuth(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, int bitDepth, ushort maximumOutput, ushort[] output)
        {
            Transform(polarPhase, input, originX, originY, width, height, output,
                (s0, s1, s2) => maximumOutput * (0.5 * Math.Atan2(s2, s1) / Math.PI + 0.5));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private static void Transform(PolarPhase polarPhase, ushort[] input, int originX, int originY, int width, int height, ushort[] output, Func<double, double, double, double> stokesToOutput)
        {
            var intensity = new double[4];
            for (int y = 0; y < height; ++y)
            {
                int y0 = Math.Max(0, Math.Min(y, height - 2));
                for (int x = 0; x < width; ++x)
                {
                    int x0 = Math.Max(0, Math.Min(x, width - 2));
                    for (int j = y0; j < y0 + 2 && j < height; ++j)
                    {
                        for (int i = x0; i < x0 + 2 && i < width; ++i)
                        {
                            intensity[AngleIndex(i + originX, j + originY, (int)polarPhase)] = input[j * width + i];
                        }
                    }
                    double s0 = (intensity[0] + intensity[1] + intensity[2] + intensity[3]) / 2, s1 = intensity[0] - intensity[2], s2 = intensity[1] - intensity[3];
                    output[y * width + x] = (ushort)Math.Max(0, Math.Round(stokesToOutput(s0, s1, s2)));
                }
            }
        }

        /// <summary>0, 1, 2, 3 for 0, 45, 90, 135 degrees at a sensor pixel.</summary>
        private static int AngleIndex(int x, int y, int phase)
        {
            int cx = (x + (phase == 1 || phase == 2 ? 1 : 0)) & 1, cy = (y + (phase >= 2 ? 1 : 0)) & 1;
            return cy == 0 ? cx : 3 - cx;
        }
    }
}

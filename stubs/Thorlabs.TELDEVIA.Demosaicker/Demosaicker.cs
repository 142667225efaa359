// Replaces Demosaicker of the camera maker's Thorlabs.TELDEVIA.Demosaicker library: bilinear
// demosaicking of a red-green-green-blue Bayer mosaic.
using Thorlabs.TELDEVIA.ColorInterfaces;

namespace Thorlabs.TELDEVIA.Demosaicker
{
    public class Demosaicker : IDemosaicker
    {
        /// <summary>
        /// Each missing colour of a pixel is the mean of the pixels of that colour among its eight
        /// neighbours, which is bilinear interpolation on this mosaic.
        /// </summary>
        public void Demosaic(int width, int height, int originX, int originY, ColorFilterArrayPhase colorFilterArrayPhase, ColorFormat outputFormat,
            ColorSensorType colorSensorType, int bitDepth, ushort[] input, ushort[] output)
        {
            int phase = (int)colorFilterArrayPhase, red = outputFormat == ColorFormat.RGB ? 0 : 2;
            var sum = new int[3];
            var count = new int[3];
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    sum[0] = sum[1] = sum[2] = count[0] = count[1] = count[2] = 0;
                    for (int j = y - 1; j <= y + 1; ++j)
                    {
                        for (int i = x - 1; i <= x + 1; ++i)
                        {
                            if (i >= 0 && j >= 0 && i < width && j < height)
                            {
                                int c = Channel(i + originX, j + originY, phase);
                                sum[c] += input[j * width + i];
                                ++count[c];
                            }
                        }
                    }
                    int own = Channel(x + originX, y + originY, phase), p = (y * width + x) * 3;
                    for (int c = 0; c < 3; ++c)
                    {
                        int value = c == own ? input[y * width + x] : count[c] == 0 ? 0 : sum[c] / count[c];
                        output[p + System.Math.Abs(red - c)] = (ushort)value;
                    }
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>0 red, 1 green, 2 blue at a sensor pixel; the phase shifts the red-green / green-blue cell.</summary>
        private static int Channel(int x, int y, int phase) => ((x + (phase & 1)) & 1) + ((y + (phase >> 1)) & 1);
    }
}

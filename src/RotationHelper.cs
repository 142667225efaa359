using System;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Rotates interleaved image data by a multiple of 90 degrees (positive is clockwise).
    /// </summary>
    public class RotationHelper
    {
        /// <summary>
        /// Returns the rotated data; after 90 or -90 degrees the width is the old height.
        /// </summary>
        public ushort[] PerformRotation(int degrees, ushort[] data, int width, int height, int channels)
        {
            int turns = ((degrees / 90) % 4 + 4) % 4;
            var result = new ushort[data.Length];
            int newWidth = turns % 2 == 0 ? width : height;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int nx, ny;
                    switch (turns)
                    {
                        case 1: nx = height - 1 - y; ny = x; break;
                        case 2: nx = width - 1 - x; ny = height - 1 - y; break;
                        case 3: nx = y; ny = width - 1 - x; break;
                        default: nx = x; ny = y; break;
                    }
                    Array.Copy(data, (y * width + x) * channels, result, (ny * newWidth + nx) * channels, channels);
                }
            }
            return result;
        }
    }
}

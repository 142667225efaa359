using System;
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Output lookup tables for colour processors: one entry per input level of the bit depth,
    /// giving an output level of the same depth after the black point is subtracted and the
    /// rest stretched back to full scale.
    /// </summary>
    public static class RGB_LUTs
    {
        /// <summary>The sRGB curve: linear near black, then the power 1/gamma.</summary>
        public static List<ushort> GetStandardRGB_LUT(int bitDepth, double gamma, int blackPointToSubtract)
        {
            return Build(bitDepth, blackPointToSubtract,
                v => v <= 0.0031308 ? 12.92 * v : 1.055 * Math.Pow(v, 1.0 / gamma) - 0.055);
        }

        public static List<ushort> GetLinearRGB_LUT(int bitDepth, int blackPointToSubtract)
        {
            return Build(bitDepth, blackPointToSubtract, v => v);
        }

        private static List<ushort> Build(int bitDepth, int blackPoint, Func<double, double> curve)
        {
            int max = (1 << bitDepth) - 1;
            blackPoint = Math.Max(0, Math.Min(max - 1, blackPoint));
            var lut = new List<ushort>(max + 1);
            for (int i = 0; i <= max; i++)
            {
                double v = Math.Max(0, i - blackPoint) / (double)(max - blackPoint);
                lut.Add((ushort)Math.Round(Math.Max(0, Math.Min(1, curve(v))) * max));
            }
            return lut;
        }
    }
}

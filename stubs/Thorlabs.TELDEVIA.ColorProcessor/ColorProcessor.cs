// Replaces ColorProcessorSDK and ColorProcessor of the camera maker's
// Thorlabs.TELDEVIA.ColorProcessor library: colour transform matrices applied in order to each
// pixel, then per-channel output lookup tables and right shifts.
using System;
using System.Collections.Generic;
using Thorlabs.TELDEVIA.ColorInterfaces;

namespace Thorlabs.TELDEVIA.ColorProcessor
{
    public class ColorProcessorSDK : IColorProcessorSDK
    {
        public IColorProcessor CreateColorProcessor() => new ColorProcessor();

        public void Dispose()
        {
        }
    }

    public class ColorProcessor : IColorProcessor
    {
        private readonly List<float[]> matrices = new List<float[]>();
        private readonly ushort[][] lookupTables = new ushort[3][];

        public bool IsDisposed { get; private set; }

        public int NumberOfColorTransformMatrices
        {
            get { lock (matrices) { return matrices.Count; } }
        }

        public void InsertColorTransformMatrix(int inputHeadroom_percent, float[] matrix)
        {
            lock (matrices)
            {
                matrices.Insert(Math.Max(0, Math.Min(inputHeadroom_percent, matrices.Count)), (float[])matrix.Clone());
            }
        }

        public void ClearColorTransformMatrices()
        {
            lock (matrices) { matrices.Clear(); }
        }

        public void SetRedOutputTransformLookupTable(List<ushort> lookupTable) => lookupTables[0] = lookupTable.ToArray();

        public void SetGreenOutputTransformLookupTable(List<ushort> lookupTable) => lookupTables[1] = lookupTable.ToArray();

        public void SetBlueOutputTransformLookupTable(List<ushort> lookupTable) => lookupTables[2] = lookupTable.ToArray();

        /// <summary>
        /// Clamps each input channel to its minimum and maximum, multiplies by the matrices in
        /// list order, clamps again, looks the result up in the channel's output table (when set)
        /// and shifts it right by the channel's shift.
        /// </summary>
        public void Transform48To48(ushort[] input, ColorFormat inputFormat, ushort redMinimum, ushort redMaximum, ushort greenMinimum, ushort greenMaximum,
            ushort blueMinimum, ushort blueMaximum, int redShift, int greenShift, int blueShift, ushort[] output, ColorFormat outputFormat)
        {
            double[] m = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            lock (matrices)
            {
                foreach (var matrix in matrices)
                {
                    var product = new double[9];
                    for (int i = 0; i < 9; ++i)
                    {
                        product[i] = matrix[i / 3 * 3] * m[i % 3] + matrix[i / 3 * 3 + 1] * m[3 + i % 3] + matrix[i / 3 * 3 + 2] * m[6 + i % 3];
                    }
                    m = product;
                }
            }
            int[] minimum = { redMinimum, greenMinimum, blueMinimum }, maximum = { redMaximum, greenMaximum, blueMaximum }, shift = { redShift, greenShift, blueShift };
            int inRed = inputFormat == ColorFormat.RGB ? 0 : 2, outRed = outputFormat == ColorFormat.RGB ? 0 : 2;
            var rgb = new double[3];
            for (int p = 0; p + 2 < input.Length && p + 2 < output.Length; p += 3)
            {
                for (int c = 0; c < 3; ++c)
                {
                    rgb[c] = Math.Max(minimum[c], Math.Min(maximum[c], (int)input[p + Math.Abs(inRed - c)]));
                }
                for (int c = 0; c < 3; ++c)
                {
                    double value = m[c * 3] * rgb[0] + m[c * 3 + 1] * rgb[1] + m[c * 3 + 2] * rgb[2];
                    int v = (int)Math.Max(minimum[c], Math.Min(maximum[c], Math.Round(value)));
                    var lut = lookupTables[c];
                    if (lut != null)
                    {
                        v = lut[Math.Min(v, lut.Length - 1)];
                    }
                    output[p + Math.Abs(outRed - c)] = (ushort)(v >> shift[c]);
                }
            }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}

// Replaces Utilities of the camera maker's Thorlabs.TELDEVIA.Core library: histograms of image
// data and their metrics and binning, tolerant comparisons, file-name and CSV helpers.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.Core
{
    public static class Utilities
    {
        private const double DoubleTolerance = 1e-9;
        private const float FloatTolerance = 1e-5f;

        private static readonly char[] InvalidFileNameChars =
            Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|".ToCharArray()).Distinct().ToArray();

        public static bool IsAlmostZero(this double value) => Math.Abs(value) <= DoubleTolerance;

        public static bool IsAlmostZero(this float value) => Math.Abs(value) <= FloatTolerance;

        public static bool IsAlmostEqualTo(this double value, double other) =>
            Math.Abs(value - other) <= DoubleTolerance * Math.Max(1.0, Math.Max(Math.Abs(value), Math.Abs(other)));

        public static bool IsAlmostEqualTo(this float value, float other) =>
            Math.Abs(value - other) <= FloatTolerance * Math.Max(1f, Math.Max(Math.Abs(value), Math.Abs(other)));

        public static T Clamp<T>(T value, T minimum, T maximum) where T : IComparable<T>
        {
            return value.CompareTo(minimum) < 0 ? minimum : value.CompareTo(maximum) > 0 ? maximum : value;
        }

        /// <summary>
        /// Replaces every character that a file name may not hold with the given character.
        /// </summary>
        public static string ToValidFilename(string fileName, char replacement)
        {
            var chars = fileName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(InvalidFileNameChars, chars[i]) >= 0)
                {
                    chars[i] = replacement;
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Doubles the double quotes of a CSV column; the caller adds the enclosing quotes.
        /// </summary>
        public static string GetCSVSafeColumn_doesNotIncludeDoubleQuoteDelimiters(string column)
        {
            return column?.Replace("\"", "\"\"") ?? string.Empty;
        }

        public static void ForceGarbageCollectionAndWaitForFinalizers()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Counts the samples of each channel inside roi (clamped to the image) into 2^bitDepth
        /// bins a channel. Samples are interleaved, channelCount a pixel; values above the top bin
        /// count in the top bin.
        /// </summary>
        public static unsafe void GenerateHistogram(ushort[] data, uint width, uint channelCount, uint bitDepth, ImageDataFormat format,
            Rectangle roi, out int[][] histogram)
        {
            int channels = (int)Math.Max(1u, channelCount);
            int bins = 1 << (int)bitDepth;
            histogram = new int[channels][];
            for (int c = 0; c < channels; c++)
            {
                histogram[c] = new int[bins];
            }
            if (data == null || width == 0)
            {
                return;
            }
            int height = (int)(data.Length / ((long)width * channels));
            var area = Rectangle.Intersect(roi, new Rectangle(0, 0, (int)width, height));
            int top = bins - 1;
            fixed (ushort* basePtr = data)
            {
                for (int c = 0; c < channels; c++)
                {
                    fixed (int* h = histogram[c])
                    {
                        for (int y = area.Top; y < area.Bottom; y++)
                        {
                            ushort* p = basePtr + ((long)y * width + area.Left) * channels + c;
                            for (int x = 0; x < area.Width; x++, p += channels)
                            {
                                int v = *p;
                                h[v > top ? top : v]++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mean, standard deviation, lowest and highest occupied level of each channel over the
        /// bins minimumBin..maximumBin, and the largest bin count of all channels.
        /// </summary>
        public static void CalculateHistogramMetrics_32s(int minimumBin, int maximumBin, int[][] histogram, out double[] mean,
            out double[] standardDeviation, out int[] maximum, out int[] minimum, out int histogramMaximum)
        {
            int channels = histogram.Length;
            mean = new double[channels];
            standardDeviation = new double[channels];
            maximum = new int[channels];
            minimum = new int[channels];
            histogramMaximum = 0;
            for (int c = 0; c < channels; c++)
            {
                var h = histogram[c];
                int last = Math.Min(maximumBin, h.Length - 1);
                double count = 0, sum = 0, sumSquares = 0;
                int low = -1, high = -1;
                for (int bin = Math.Max(0, minimumBin); bin <= last; bin++)
                {
                    long n = h[bin];
                    if (n > histogramMaximum)
                    {
                        histogramMaximum = (int)n;
                    }
                    if (n == 0)
                    {
                        continue;
                    }
                    if (low < 0)
                    {
                        low = bin;
                    }
                    high = bin;
                    count += n;
                    sum += (double)n * bin;
                    sumSquares += (double)n * bin * bin;
                }
                mean[c] = count > 0 ? sum / count : double.NaN;
                standardDeviation[c] = count > 0 ? Math.Sqrt(Math.Max(0, sumSquares / count - mean[c] * mean[c])) : double.NaN;
                minimum[c] = Math.Max(low, 0);
                maximum[c] = Math.Max(high, 0);
            }
        }

        /// <summary>
        /// Gathers the bins minimumBin..maximumBin of each channel into at most binCount output
        /// bins (one raw bin each when the range is not wider than binCount). Each output bin
        /// holds the average count of its raw bins and, in binIntensity, their mean level.
        /// </summary>
        public static float[][] GetBinnedHistogram32s(int[][] histogram, ushort minimumBin, ushort maximumBin, ushort binCount,
            HistogramBinningOptions options, out float[][] binIntensity)
        {
            int channels = histogram.Length;
            int rangeLength = Math.Max(0, maximumBin - minimumBin + 1);
            int outputBins = Math.Max(1, Math.Min(rangeLength, (int)binCount));
            double rawPerOutput = rangeLength / (double)outputBins;
            var result = new float[channels][];
            binIntensity = new float[channels][];
            for (int c = 0; c < channels; c++)
            {
                var h = histogram[c];
                result[c] = new float[outputBins];
                binIntensity[c] = new float[outputBins];
                for (int o = 0; o < outputBins; o++)
                {
                    int first = minimumBin + (int)(o * rawPerOutput);
                    int end = Math.Max(first + 1, minimumBin + (int)((o + 1) * rawPerOutput));
                    double total = 0;
                    int taken = 0;
                    for (int bin = first; bin < end && bin < h.Length; bin++, taken++)
                    {
                        total += h[bin];
                    }
                    result[c][o] = taken > 0 ? (float)(total / taken) : 0f;
                    binIntensity[c][o] = (first + end - 1) / 2f;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one tab-separated line a level: the level, then the count of each channel.
        /// </summary>
        public static void WriteHistogramDataToStreamWriter(StreamWriter writer, int[][] histogram)
        {
            string[] names = histogram.Length == 3 ? new[] { "Red", "Green", "Blue" }
                : Enumerable.Range(0, histogram.Length).Select(c => histogram.Length == 1 ? "Count" : "Channel " + c).ToArray();
            writer.WriteLine("Intensity\t" + string.Join("\t", names));
            int bins = histogram.Max(h => h.Length);
            for (int bin = 0; bin < bins; bin++)
            {
                writer.WriteLine(bin + "\t" + string.Join("\t", histogram.Select(h => bin < h.Length ? h[bin] : 0)));
            }
        }
    }
}

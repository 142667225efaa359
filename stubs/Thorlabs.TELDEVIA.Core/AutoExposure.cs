// Replaces AutoExposure of the camera maker's Thorlabs.TELDEVIA.Core library: the next exposure
// and gain from the histogram of the analysis region.
using System;

namespace Thorlabs.TELDEVIA.Core
{
    /// <summary>
    /// One auto-exposure step. The timing fields are filled in by the caller for its log.
    /// </summary>
    public class AutoExposureResultParameters
    {
        public double SuggestedExposure_ms;
        public double SuggestedGain_dB;
        public double BrightLevel;
        public double timeSinceLastTrigger;
        public double previousFrameTime;
        public double remainingTimeToSleep;
        public double currentFrameTime;
    }

    public static class AutoExposure
    {
        private const double TargetFraction = 0.75;
        private const double BrightPercentile = 0.99;
        private const double Deadband = 0.05;
        private const double MaximumStep = 8.0;

        /// <summary>
        /// Puts the 99th percentile level of the region at 75 % of full scale. Exposure moves
        /// first; gain (when settable) only covers what the longest exposure cannot reach, and is
        /// lowered first when the image is too bright. desiredSeries is -1 (darker), 0 (hold) or 1
        /// (brighter). shutterRange_ms is {minimum, maximum}, gainRange_dB is {maximum, minimum}.
        /// </summary>
        public static AutoExposureResultParameters GetAutoExposure_MP(int[][] histogram, int bitDepth, int roiWidth, int roiHeight,
            double currentExposure_ms, double currentGain_dB, double[] shutterRange_ms, double[] gainRange_dB, bool isGainSettable,
            out double suggestedExposure_ms, out double suggestedGain_dB, out int desiredSeries)
        {
            int fullScale = (1 << bitDepth) - 1;
            var counts = histogram[0];
            long total = 0;
            for (int c = 0; c < histogram.Length; c++)
            {
                foreach (int n in histogram[c])
                {
                    total += n;
                }
            }
            if (total == 0)
            {
                total = Math.Max(1L, (long)roiWidth * roiHeight * histogram.Length);
            }

            // The level below which BrightPercentile of all samples of all channels lie.
            long wanted = (long)Math.Ceiling(total * BrightPercentile), seen = 0;
            int brightLevel = 0;
            for (int level = 0; level < counts.Length && seen < wanted; level++)
            {
                for (int c = 0; c < histogram.Length; c++)
                {
                    seen += level < histogram[c].Length ? histogram[c][level] : 0;
                }
                brightLevel = level;
            }

            double ratio = brightLevel >= fullScale ? 0.5 : TargetFraction * fullScale / Math.Max(1, brightLevel);
            ratio = Math.Max(1 / MaximumStep, Math.Min(MaximumStep, ratio));
            suggestedExposure_ms = currentExposure_ms;
            suggestedGain_dB = currentGain_dB;
            desiredSeries = 0;
            if (Math.Abs(ratio - 1) > Deadband)
            {
                double minimumGain = isGainSettable ? gainRange_dB[1] : 0, maximumGain = isGainSettable ? gainRange_dB[0] : 0;
                double gain = isGainSettable ? currentGain_dB : 0;
                // The wanted light as exposure at the lowest gain.
                double wantedAtMinimumGain = currentExposure_ms * Math.Pow(10, (gain - minimumGain) / 20) * ratio;
                suggestedExposure_ms = Math.Max(shutterRange_ms[0], Math.Min(shutterRange_ms[1], wantedAtMinimumGain));
                if (isGainSettable)
                {
                    double gainNeeded = minimumGain + 20 * Math.Log10(wantedAtMinimumGain / suggestedExposure_ms);
                    suggestedGain_dB = Math.Max(minimumGain, Math.Min(maximumGain, gainNeeded));
                }
                desiredSeries = ratio > 1 ? 1 : -1;
            }
            return new AutoExposureResultParameters
            {
                SuggestedExposure_ms = suggestedExposure_ms,
                SuggestedGain_dB = suggestedGain_dB,
                BrightLevel = brightLevel,
            };
        }
    }
}

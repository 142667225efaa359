using System;
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The average of the last N frames (N at most the maximum given at creation). A frame of
    /// another size starts the average again.
    /// </summary>
    public class SimpleMovingAverager : IImageAverager
    {
        private readonly int maximumFramesToAverage;
        private readonly Queue<ushort[]> frames = new Queue<ushort[]>();
        private long[] sums;
        private int framesToAverage;

        public SimpleMovingAverager(int maximumFramesToAverage)
        {
            // A window of zero or less still averages one frame.
            this.maximumFramesToAverage = Math.Max(1, maximumFramesToAverage);
            framesToAverage = this.maximumFramesToAverage;
        }

        public void SetNumFramesToAverageAndResetData(int numberOfFrames)
        {
            lock (frames)
            {
                framesToAverage = Math.Max(1, Math.Min(maximumFramesToAverage, numberOfFrames));
                ResetData();
            }
        }

        public void AddNewData(ushort[] imageData)
        {
            lock (frames)
            {
                if (sums == null || sums.Length != imageData.Length)
                {
                    ResetData();
                    // The sums are long, so many 16-bit frames can be added without overflow.
                    sums = new long[imageData.Length];
                }
                // The frame is copied because its values are subtracted later. A caller that
                // reuses its buffer would otherwise change what is removed.
                var copy = (ushort[])imageData.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    sums[i] += copy[i];
                }
                frames.Enqueue(copy);
                // Frames beyond the window leave oldest first, and their values come off the
                // running sums, so the sums always match the queue.
                while (frames.Count > framesToAverage)
                {
                    ushort[] oldest = frames.Dequeue();
                    for (int i = 0; i < oldest.Length; i++)
                    {
                        sums[i] -= oldest[i];
                    }
                }
            }
        }

        public bool IsReady()
        {
            lock (frames)
            {
                // The average is ready only once the window is full.
                return frames.Count >= framesToAverage;
            }
        }

        public ushort[] GetAverage()
        {
            lock (frames)
            {
                // Before the window fills, the average covers the frames held so far. With none
                // held, sums is null and an empty array is returned.
                int count = Math.Max(1, frames.Count);
                var average = new ushort[sums?.Length ?? 0];
                for (int i = 0; i < average.Length; i++)
                {
                    // Adding half the count rounds to the nearest value: a sum of 5 over 2 frames
                    // gives 3, not 2.
                    average[i] = (ushort)((sums[i] + count / 2) / count);
                }
                return average;
            }
        }

        public void ResetData()
        {
            lock (frames)
            {
                frames.Clear();
                sums = null;
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The running average of the last few values pushed (0 while empty).
    /// </summary>
    public class AveragingQueue
    {
        private readonly Queue<double> items = new Queue<double>();
        private readonly int length;

        public AveragingQueue(int length = 10)
        {
            this.length = length;
        }

        public void PushItem(double value)
        {
            lock (items)
            {
                items.Enqueue(value);
                while (items.Count > length)
                {
                    items.Dequeue();
                }
            }
        }

        public double GetAverage()
        {
            lock (items)
            {
                return items.Count == 0 ? 0 : items.Average();
            }
        }
    }
}

/*
 * Estimates the time left in a batch by extrapolating the average time per completed item over
 * stopwatch time. Each assignment to ItemsCompleted recomputes RemainingTime, and Pause and Resume
 * keep idle time out of the elapsed total.
 */
using System;
using System.Diagnostics;

namespace WDUtilities
{
    public class TimeRemainingCalculator
    {
        public TimeRemainingCalculator()
        {
            Stopwatch = new Stopwatch();
            RemainingTime = TimeSpan.MaxValue;
        }

        public long ItemCount { get; set; }
        public long ItemsCompleted
        {
            get => itemsCompleted;
            set
            {
                // Clamped to ItemCount, so set ItemCount first; changing ItemCount alone does not
                // recompute the estimate.
                itemsCompleted = Math.Min(value, ItemCount);
                RemainingTime = TimeSpan.MaxValue;

                if (ItemsCompleted != 0)
                {
                    // 10000 ms elapsed with 2 of 10 done gives 10000 * 10 / 2 - 10000 = 40000 ms.
                    long totalRemainingMillis = Stopwatch.ElapsedMilliseconds * ItemCount / ItemsCompleted - Stopwatch.ElapsedMilliseconds;

                    RemainingTime = TimeSpan.FromMilliseconds(totalRemainingMillis);
                }
            }
        }
        public TimeSpan RemainingTime { get; set; }

        public void Start()
        {
            ItemsCompleted = 0;
            RemainingTime = TimeSpan.MaxValue;

            Stopwatch.Restart();
        }

        public void Pause()
        {
            if (Stopwatch.IsRunning)
            {
                Stopwatch.Stop();
            }
        }
        public void Resume()
        {
            Stopwatch.Start();
        }

        protected Stopwatch Stopwatch { get; set; }

        private long itemsCompleted;
    }
}

/*
 * Sets out the estimates TimeRemainingCalculator must give: elapsed time scaled to the items left,
 * TimeSpan.MaxValue before any item is done, completed counts capped at ItemCount, and paused time
 * left out.
 */
using System;
using System.Threading;
using Xunit;

namespace WDUtilities.Tests
{
    public class TimeRemainingCalculatorTests
    {
        [Fact]
        public void EstimateIsElapsedTimeScaledToItemsLeft()
        {
            var calculator = new TimeRemainingCalculator { ItemCount = 4 };
            calculator.Start();
            Thread.Sleep(100);
            calculator.ItemsCompleted = 1;

            // Three items are left at about 100 ms each; the machine is noisy, so only bounds.
            Assert.InRange(calculator.RemainingTime, TimeSpan.FromMilliseconds(250), TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void SentinelUntilFirstItemAndCompletedClampedToItemCount()
        {
            var calculator = new TimeRemainingCalculator { ItemCount = 10 };
            calculator.Start();
            Thread.Sleep(20);
            // The estimate stays TimeSpan.MaxValue while nothing is completed, even after time has
            // passed and after an explicit zero.
            Assert.Equal(TimeSpan.MaxValue, calculator.RemainingTime);

            calculator.ItemsCompleted = 0;
            Assert.Equal(TimeSpan.MaxValue, calculator.RemainingTime);

            // 25 exceeds ItemCount 10, so 10 is stored, no items are left and the estimate is
            // zero.
            calculator.ItemsCompleted = 25;
            Assert.Equal(10, calculator.ItemsCompleted);
            Assert.Equal(TimeSpan.Zero, calculator.RemainingTime);
        }

        [Fact]
        public void PausedTimeIsLeftOutOfTheEstimate()
        {
            var calculator = new TimeRemainingCalculator { ItemCount = 2 };
            calculator.Start();
            calculator.Pause();
            // Nearly all elapsed time is paused. If those 600 ms counted, one item done and one
            // left would give about 600 ms, beyond the 400 ms bound.
            Thread.Sleep(600);
            calculator.Resume();
            calculator.ItemsCompleted = 1;

            Assert.InRange(calculator.RemainingTime, TimeSpan.Zero, TimeSpan.FromMilliseconds(400));
        }
    }
}

/*
 * Prints the machine's location as reported by CultureExtensions, then runs a
 * TimeRemainingCalculator over five simulated items and prints its remaining-time estimate after
 * each one.
 */
using System;
using System.Threading;

namespace WDUtilities.Example
{
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Nation: {0}", CultureExtensions.GetMachineCurrentLocation());

            TimeRemainingCalculator calculator = new TimeRemainingCalculator { ItemCount = 5 };
            calculator.Start();

            for (int item = 1; item <= calculator.ItemCount; item++)
            {
                // Stands for the work that one item takes.
                Thread.Sleep(300);
                calculator.ItemsCompleted = item;
                // RemainingTime is read only after ItemsCompleted is set, so every printed
                // estimate comes after at least one completed item.
                Console.WriteLine("{0} of {1} items done, {2:0.0} s remaining", item, calculator.ItemCount, calculator.RemainingTime.TotalSeconds);
            }
        }
    }
}

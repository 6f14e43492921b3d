/*
 * Turns a TimeSpan into a localized remaining-time string for WPF bindings. The static constructor
 * loads the locale table once and caches the unit words and format strings, which the nested Units
 * scales read when they are created. Convert picks the largest unit that fits (hours, minutes or
 * seconds), and Units.Format pairs it with the next smaller unit rounded down to a step, dropping
 * that part when it rounds to zero. TimeSpan.MaxValue means no estimate yet and is shown as the
 * calculating text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WDLocale;

namespace WDUtilities.Converters
{
    [ValueConversion(typeof(TimeSpan), typeof(string))]
    public class TimeRemainingConverter : IValueConverter
    {
        #region Protected, Static Variables
        protected const string LocaleKey = "WDUtilities";
        protected static TimeSpan ONE_HOUR = TimeSpan.FromHours(1);
        protected static TimeSpan ONE_MINUTE = TimeSpan.FromMinutes(1);

        protected static string TIME_REMAINING_FORMAT;
        protected static string TIME_REMAINING_COMBINATION_FORMAT;
        protected static string HOURS;
        protected static string HOUR;
        protected static string MINUTES;
        protected static string MINUTE;
        protected static string SECONDS;
        protected static string SECOND;
        protected static string CALCULATING;
        #endregion

        #region Constructor
        static TimeRemainingConverter()
        {
            // Must run before the LookupString calls below, since they read the table registered
            // under LocaleKey.
            LocaleMgr.LoadLocale(LocaleKey, "DALMEVIA Utilities", "WDUtilities.tmx");

            TIME_REMAINING_FORMAT = LookupString("TIME_REMAINING_FORMAT_txt");
            TIME_REMAINING_COMBINATION_FORMAT = LookupString("TIME_REMAINING_COMBINATION_FORMAT_txt");
            HOURS = LookupString("HOURS_txt");
            HOUR = LookupString("HOUR_txt");
            MINUTES = LookupString("MINUTES_txt");
            MINUTE = LookupString("MINUTE_txt");
            SECONDS = LookupString("SECONDS_txt");
            SECOND = LookupString("SECOND_txt");
            CALCULATING = LookupString("CALCULATING_txt");
        }
        #endregion

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text;
            // Unboxing throws if the bound value is null or not a TimeSpan.
            TimeSpan timeRemaining = (TimeSpan) value;

            // MaxValue is the no-estimate value, the same one TimeRemainingCalculator holds until
            // an item completes.
            if (timeRemaining == TimeSpan.MaxValue)
            {
                text = CALCULATING;
            }
            else if (timeRemaining >= ONE_HOUR)
            {
                // Hours is only the 0 to 23 component, so whole days are folded in: 1 day 2 h 7
                // min gives 26 hours, and the 7 minutes round down to 5.
                int hours = timeRemaining.Hours + timeRemaining.Days * 24;
                text = Units.Hours.Format(hours, timeRemaining.Minutes);
            }
            else if (timeRemaining >= ONE_MINUTE)
            {
                // For 3 min 44 s the seconds round down to 30 at the 15-second step.
                text = Units.Minutes.Format(timeRemaining.Minutes, timeRemaining.Seconds);
            }
            else
            {
                // The 0 small value is ignored, because the Seconds scale has no smaller unit.
                text = Units.Seconds.Format(timeRemaining.Seconds, 0);
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Returns null for a null or empty key without calling the locale manager.
        /// </summary>
        protected static string LookupString(string tuid)
        {
            string text = null;

            if (!String.IsNullOrEmpty(tuid))
            {
                text = LocaleMgr.Instance.LookupString(tuid, LocaleKey);
            }

            return text;
        }
        #endregion

        #region Helper class
        /// <summary>
        /// Each instance is one display scale: a large unit, an optional smaller unit, and the step
        /// the smaller value is rounded down to.
        /// </summary>
        protected class Units
        {
            public Units(string largeUnits, string largeUnit, string smallUnits, string smallUnit, int resolution)
            {
                LargeUnits = largeUnits;
                LargeUnit = largeUnit;
                SmallUnits = smallUnits;
                SmallUnit = smallUnit;
                Resolution = resolution;
            }

            public string Format(int largeValue, int smallValue)
            {
                string text;
                string largeText = Format(largeValue, LargeUnits, LargeUnit);
                // Integer division truncates, so 44 at a step of 15 gives 2 * 15 = 30, and
                // anything under one step becomes 0.
                int roundedSmallValue = smallValue / Resolution * Resolution;

                // A missing small unit or a zero rounded value leaves only the large part, so 2
                // min 10 s shows as 2 minutes.
                if (String.IsNullOrEmpty(SmallUnits) || (roundedSmallValue == 0))
                {
                    text = largeText;
                }
                else
                {
                    string smallText = Format(roundedSmallValue, SmallUnits, SmallUnit);

                    text = String.Format(TIME_REMAINING_COMBINATION_FORMAT, largeText, smallText);
                }

                return text;
            }
            protected string Format(int value, string units, string unit)
            {
                // Only exactly 1 takes the singular word; 0 and all other counts take the plural.
                string text = (value == 1) ? unit : units;
                text = String.Format(TIME_REMAINING_FORMAT, value, text);

                return text;
            }

            protected string LargeUnits { get; set; }
            protected string LargeUnit { get; set; }
            protected string SmallUnits { get; set; }
            protected string SmallUnit { get; set; }
            protected int Resolution { get; set; }

            /// <summary>
            /// Reading the outer class's string fields here runs its static constructor first, so
            /// the localized strings are loaded before these scales are built.
            /// </summary>
            public static Units Hours = new Units(HOURS, HOUR, MINUTES, MINUTE, 5);
            public static Units Minutes = new Units(MINUTES, MINUTE, SECONDS, SECOND, 15);
            public static Units Seconds = new Units(SECONDS, SECOND, null, null, 1);
        }
        #endregion
    }
}

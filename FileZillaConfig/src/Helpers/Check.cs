/*
 * Tells whether a time or a date holds a value other than its zero default.
 */
using System;

namespace FileZillaConfig.Helpers
{
    static class Check
    {
        #region methods
        public static bool Time(TimeSpan time)
        {
            // Only hours, minutes and seconds count, so TimeSpan.Zero, or a span of whole days
            // such as one day, returns false.
            int sum = time.Hours + time.Minutes + time.Seconds;

            if (sum <= 0)
                return false;
            else
                return true;
        }
        public static bool Date(DateTime date)
        {
            // Year, Month and Day are each at least 1, so the sum is 3 only for default(DateTime);
            // every other date returns true.
            int sum = date.Year + date.Month + date.Day;

            if (sum <= 3)
                return false;
            else
                return true;
        }
        #endregion
    }
}

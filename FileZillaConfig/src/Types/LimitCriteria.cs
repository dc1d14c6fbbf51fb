/*
 * Holds the conditions of one speed limit rule: weekdays, a time window, a date and a speed. No
 * check links these values to each other.
 */
using System;

namespace FileZillaConfig.Types
{
    public class LimitCriteria
    {
        #region fields
        private WeekDays _daysOfWeek;
        private TimeSpan _fromTime;
        private TimeSpan _toTime;
        /// <summary>
        /// An untouched date equals default(DateTime), for which Check.Date returns false; an
        /// untouched time likewise fails Check.Time.
        /// </summary>
        private DateTime _date;
        /// <summary>
        /// Speed starts at 8 rather than 0, and the setter accepts any int.
        /// </summary>
        private int _speed = 8;
        #endregion
        #region properties
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int Speed
        {
            get { return _speed; }
            set { _speed = value; }

        }
        public TimeSpan ToTime
        {
            get { return _toTime; }
            set { _toTime = value; }
        }
        public TimeSpan FromTime
        {
            get { return _fromTime; }
            set { _fromTime = value; }
        }
        /// <summary>
        /// Several days can be set together as flags, for example Monday | Friday gives 17.
        /// </summary>
        public WeekDays WeekDays
        {
            get { return _daysOfWeek; }
            set { _daysOfWeek = value; }
        }
        #endregion
    }
}

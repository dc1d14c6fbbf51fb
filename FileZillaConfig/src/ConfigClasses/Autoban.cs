using System;
namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object for autoban settings.
    /// </summary>
    public class Autoban
    {
        /// <summary>
        /// Fields start at zero, so Attempts and Time read 0 until set, even though their setters
        /// would reject 0.
        /// </summary>
        bool _enabled;
        int _attempts;
        int _time;
        int _type;

        public int type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Returns time of autoban.
        /// </summary>
        public int Time
        {
            get
            {
                return _time;
            }

            set
            {
                // Inclusive range 1 to 999; 0 is rejected, so the ban time cannot be set to zero
                // here.
                if (value >= 1 && value <= 999)
                {
                    _time = value;
                }
                else
                    throw new Exception("Value must be integer between 1 and 999");
            }
        }

        /// <summary>
        /// Returns maximum count of login attempts before autoban.
        /// </summary>
        public int Attempts
        {
            get
            {
                return _attempts;
            }

            set
            {
                // Only a lower bound is checked, so any value from 10 up to int.MaxValue is
                // accepted.
                if (value >= 10)
                    _attempts = value;
                else
                    throw new Exception("Value must be integer of value minimum 10");
            }
        }

        /// <summary>
        /// Returns true if autoban is enables, false otherwise
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }
    }
}

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for logging settings.
    /// </summary>
    public class Logging
    {
        /// <summary>
        /// No range checks: values are written as given, and all of them start at zero or false.
        /// </summary>
        bool _enabled;
        int _sizeLimit;
        LoggingType _type;
        int _deleteOldAfter;

        /// <summary>
        /// Returns or sets count of hours to log files get deleted after.
        /// </summary>
        public int DeleteOldFilesAfter
        {
            get
            {
                return _deleteOldAfter;
            }

            set
            {
                _deleteOldAfter = value;
            }
        }

        /// <summary>
        /// Returns or sets Logging type.
        /// </summary>
        public LoggingType FileType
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
        /// Returns or sets size limit in bytes for log file.
        /// </summary>
        public int SizeLimit
        {
            get
            {
                return _sizeLimit;
            }

            set
            {
                _sizeLimit = value;
            }
        }

        /// <summary>
        /// Returns true if logging is enabled, false otherwise.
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

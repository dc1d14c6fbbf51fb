using System;
namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for Mode Z with download settings.
    /// </summary>
    public class MODEZCompression
    {
        bool _enabled;
        int _minimum;
        int _maximum;
        bool _allowLocal;
        string _disallowedIPs;

        /// <summary>
        /// Returns or sets list of disallowd IPs to Mode Z downloads.
        /// </summary>
        public string DisallowedIPs
        {
            get
            {
                return _disallowedIPs;
            }

            set
            {
                _disallowedIPs = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, whether to allow or disallow
        /// Mode Z with downloads from local IPs.
        /// </summary>
        public bool AllowLocal
        {
            get
            {
                return _allowLocal;
            }

            set
            {
                _allowLocal = value;
            }
        }

        /// <summary>
        /// Returns or sets value for maximum compression level.
        /// </summary>
        public int MaximumCompression
        {
            get
            {
                return _maximum;
            }

            set
            {
                // Only 8 or 9 are accepted. Together with the minimum range of 1 to 8, this keeps
                // min <= max whatever values are set.
                if (value >= 8 && value <= 9)
                    _maximum = value;
                else
                    throw new Exception("Value must be integer between 8 and 9.");
            }
        }

        /// <summary>
        /// Returns or sets minimum compression level for Mode Z.
        /// </summary>
        public int MinimumCompression
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Inclusive range 1 to 8; both levels start at 0 until they are set.
                if (value >= 1 && value <= 8)
                    _minimum = value;
                else
                    throw new Exception("Value must be integer between 1 and 8.");
            }
        }

        /// <summary>
        /// Returns or sets true if Mode Z downloads are enabled.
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

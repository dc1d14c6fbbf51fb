namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure of various FXP and strict IP filter.
    /// </summary>
    public class Security
    {
        /// <summary>
        /// Plain flags. ServerSettings writes the strict-filter flags negated, under option names
        /// that begin with "No Strict".
        /// </summary>
        bool _allowIncoming;
        bool _allowOutgoing;
        bool _inStrictIP;
        bool _outStrictIP;

        /// <summary>
        /// Returns or sets boolean value stating if strict filter outgoing is to be used.
        /// </summary>
        public bool StrictIPFilterOutgoing
        {
            get
            {
                return _outStrictIP;
            }

            set
            {
                _outStrictIP = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value stating if strict filter incoming is to be used.
        /// </summary>
        public bool StrictIPFilterIncoming
        {
            get
            {
                return _inStrictIP;
            }

            set
            {
                _inStrictIP = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value if fxp outgoing is allowed.
        /// </summary>
        public bool AllowOutgoing
        {
            get
            {
                return _allowOutgoing;
            }

            set
            {
                _allowOutgoing = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value stating if fxp incoming is allowed.
        /// </summary>
        public bool AllowIncoming
        {
            get
            {
                return _allowIncoming;
            }

            set
            {
                _allowIncoming = value;
            }
        }

    }
}

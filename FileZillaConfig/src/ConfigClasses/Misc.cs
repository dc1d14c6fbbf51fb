namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for miscellaneous settings.
    /// </summary>
    public class Misc
    {
        /// <summary>
        /// Defaults are 32768 for the internal buffer and 65536 for the socket buffer; neither
        /// setter checks its range.
        /// </summary>
        private int _internalBufferSize = 32768;
        private int _socketBuffer = 65536;
        private bool _showPassInLog;
        /// <summary>
        /// Defaults to true, unlike the other flags here.
        /// </summary>
        private bool _ignoreUnroutable = true;
        private bool _allowSharedWrite;

        /// <summary>
        /// Returns or sets true when active connections should not include non-global
        /// IPs in the file transfer connection.
        /// </summary>
        public bool IgnoreUnroutableIP
        {
            get
            {
                return _ignoreUnroutable;
            }

            set
            {
                _ignoreUnroutable = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value on whether to allow shared writes.
        /// </summary>
        public bool AllowSharedWrite
        {
            get
            {
                return _allowSharedWrite;
            }

            set
            {
                _allowSharedWrite = value;
            }
        }

        /// <summary>
        /// Returns or sets network socket buffer size.
        /// </summary>
        public int SocketBufferSize
        {
            get
            {
                return _socketBuffer;
            }

            set
            {
                _socketBuffer = value;
            }
        }

        /// <summary>
        /// Returns or sets internal buffer size.
        /// </summary>
        public int InternalBufferSize
        {
            get
            {
                return _internalBufferSize;
            }

            set
            {
                _internalBufferSize = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value stating if password needs to be shown in log.
        /// </summary>
        public bool ShowPassInLog
        {
            get
            {
                return _showPassInLog;
            }

            set
            {
                _showPassInLog = value;
            }
        }
    }
}

using FileZillaConfig.Types;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Default SSL configuration
    /// </summary>
    public class SSL
    {
        private bool _enabled;
        private string _keyFile;
        private string _certFile;
        private string _password;
        private bool _allowExplicit;
        private bool _forcePROTP;
        private bool _disallowPlain;
        /// <summary>
        /// Only this field is created in the constructor, so the string fields stay null and the
        /// flags stay false until they are set.
        /// </summary>
        private PortsList _implicitSSLPorts;

        /// <summary>
        /// Start SSL configuration
        /// </summary>
        public SSL()
        {
            this._implicitSSLPorts = new PortsList();
        }

        /// <summary>
        /// Ports to accept implicit SSL connection
        /// </summary>
        public PortsList ImplicitSSLPorts
        {
            // There is no setter, so callers change the ports through this shared list instead of
            // replacing it.
            get { return this._implicitSSLPorts; }
        }

        /// <summary>
        /// Drop plain texh data sockets
        /// </summary>
        public bool DisallowUnencrypted
        {
            get { return _disallowPlain; }
            set { _disallowPlain = value; }
        }

        /// <summary>
        /// Force data connections to use SSL
        /// </summary>
        public bool ForcePROTPEncryption
        {
            get { return _forcePROTP; }
            set { _forcePROTP = value; }
        }

        /// <summary>
        /// Allow explicit SSL flag to be passed along client request
        /// </summary>
        public bool AllowExplicitFTP
        {
            get { return _allowExplicit; }
            set { _allowExplicit = value; }
        }

        /// <summary>
        /// Private key password
        /// </summary>
        public string KeyPassword
        {
            // The key password is held as a plain string; this class never encrypts it.
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// .crt file
        /// </summary>
        public string SSLCertFile
        {
            get { return _certFile; }
            set { _certFile = value; }
        }

        /// <summary>
        /// Path to .key file
        /// </summary>
        public string SSLKeyFile
        {
            get { return _keyFile; }
            set { _keyFile = value; }
        }

        /// <summary>
        /// Enable / Disable SSL support
        /// </summary>
        public bool Enabled
        {
            // Enabled is stored separately from the other flags, and this class does not clear
            // them when SSL is disabled.
            get { return _enabled; }
            set { _enabled = value; }
        }
    }
}

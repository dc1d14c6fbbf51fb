/*
 * Gathers every server-wide setting into one object and writes it out as a Settings element of
 * Item children, each carrying a name and a numeric or string type. The constructor creates one
 * instance of each sub-settings class, and because those properties are get-only, callers edit the
 * same instances in place. getXML reads the scalar fields and sub-objects in a fixed order,
 * routing each value through the newItem overload picked by its static type, and appends the
 * speed-limit element last. Calling getXML when no server ports are set adds port 21 to the
 * settings as a side effect.
 */
using System;
using System.Text;
using FileZillaConfig.Types;
using System.Xml.Linq;
using System.Collections.Generic;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Class that defines object for FTP Server.
    /// </summary>
    public class ServerSettings
    {        
        private PortsList _serverPorts;
        private int _numberOfThreads = 3;
        private int _maxUsers = 1;
        /// <summary>
        /// These timeout defaults are assigned directly, not through the setters, yet they sit
        /// inside the ranges the setters enforce: 120 and 60 lie in 0..9999, and 600 is the low end
        /// of the no-transfer range.
        /// </summary>
        private int _connectionTimeout = 120;
        private int _noTransferTimeout = 600;
        private int _loginTimeout = 60;
        /// <summary>
        /// Null until WelcomeMessage is set; getXML then writes it through the string overload.
        /// </summary>
        private string _welcomeMessage;
        private bool _hideWelcomeMessage;
        /// <summary>
        /// Starts as "*", the same value the IPBindings setter substitutes for an empty string.
        /// </summary>
        private string _IPBindings = "*";
        private IPFilter _IPFilter;
        private Passive _passive;
        private Security _security;
        private Admin _admin;
        private Logging _logging;
        private bool _enableGSS;
        private bool _promptGSS;
        private MODEZCompression _modez;
        private Autoban _autoban;
        private SSL _ssl;
        private Misc _misc;
        private SpeedLimits _speedLimits;

        /// <summary>
        /// Returns Speed Limits structure.
        /// </summary>
        public SpeedLimits SpeedLimits
        {
            get
            {
                return _speedLimits;
            }
        }

        /// <summary>
        /// Returns miscellaneous structure.
        /// </summary>
        public Misc Miscellaneous
        {
            get
            {
                return _misc;
            }
        }

        /// <summary>
        /// Returns SSL structure.
        /// </summary>
        public SSL SSL
        {
            get
            {
                return _ssl;
            }
        }

        /// <summary>
        /// Returns autoban structure.
        /// </summary>
        public Autoban Autoban
        {
            get
            {
                return _autoban;
            }
        }

        /// <summary>
        /// Returns Mode Z compression structure.
        /// </summary>
        public MODEZCompression ModeZCompression
        {
            get
            {
                return _modez;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, stating if password needs to be entered when using
        /// GSS Kerberos.
        /// </summary>
        public bool GSSPromptPwd
        {
            get
            {
                return _promptGSS;
            }

            set
            {
                _promptGSS = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, stating if GSS Kerberos logon is enabled.
        /// </summary>
        public bool GSSKerberosEnable
        {
            get
            {
                return _enableGSS;
            }

            set
            {
                _enableGSS = value;
            }
        }

        /// <summary>
        /// Returns logging structure.
        /// </summary>
        public Logging Logging
        {
            get
            {
                return _logging;
            }
        }

        /// <summary>
        /// Returns admin structure.
        /// </summary>
        public Admin Admin
        {
            get
            {
                return _admin;
            }
        }

        /// <summary>
        /// Returns security structure.
        /// </summary>
        public Security Security
        {
            get
            {
                return _security;
            }
        }

        /// <summary>
        /// Returns passive structure.
        /// </summary>
        public Passive Passive
        {
            get
            {
                return _passive;
            }
        }

        /// <summary>
        /// Returns IP filter structure.
        /// </summary>
        public IPFilter IPFilter
        {
            get
            {
                return _IPFilter;
            }
        }

        /// <summary>
        /// Returns ports list structure.
        /// </summary>
        public PortsList ServerPorts
        {
            get
            {
                return _serverPorts;
            }
        }

        /// <summary>
        /// Returns or sets number of server threads.
        /// </summary>
        public int NumberOfThreads
        {
            get
            {
                return _numberOfThreads;
            }

            set
            {
                _numberOfThreads = value;
            }
        }

        /// <summary>
        /// Returns or sets value for maximum count of users
        /// </summary>
        public int MaxUsers
        {
            get
            {
                return _maxUsers;
            }

            set
            {
                _maxUsers = value;
            }
        }

        /// <summary>
        /// Returns or sets value for connection timeout.
        /// </summary>
        public int ConnectionTimeout
        {
            get
            {
                return _connectionTimeout;
            }

            set
            {
                // Both ends are inclusive: 0 and 9999 are accepted, while -1 or 10000 throws and
                // leaves the stored value unchanged.
                if (value >= 0 && value <= 9999)
                    _connectionTimeout = value;
                else
                    throw new Exception("Value must be integer between 0 and 9999.");
            }
        }

        /// <summary>
        /// Returns or sets value for no transfer timeout.
        /// </summary>
        public int NoTransferTimeout
        {
            get
            {
                return _noTransferTimeout;
            }

            set
            {
                // && binds tighter than ||, so the test reads (600..9999) or exactly 0: 0 and 600
                // pass, while 300 and 10000 throw.
                if (value >= 600 && value <= 9999 || value == 0)
                    _noTransferTimeout = value;
                else
                    throw new Exception("Value must be integer between 600 and 9999 or 0.");
            }
        }

        /// <summary>
        /// Returns or sets value for login timeout.
        /// </summary>
        public int LoginTimeout
        {
            get
            {
                return _loginTimeout;
            }

            set
            {
                // Same inclusive 0..9999 range as ConnectionTimeout; a rejected value leaves the
                // old one in place.
                if (value >= 0 && value <= 9999)
                    _loginTimeout = value;
                else
                    throw new Exception("Value must be integer between 0 and 9999.");
            }
        }

        /// <summary>
        /// Returns or sets new welcome message.
        /// </summary>
        public string WelcomeMessage
        {
            get
            {
                return _welcomeMessage;
            }

            set
            {
                // Each line is clipped to its first 75 characters and the lines are rejoined with
                // AppendLine, so the stored text always ends in a newline. For example, an
                // 80-character line followed by "Bye" becomes the first 75 characters, NewLine,
                // "Bye", NewLine. A null value fails at Split before anything is stored.
                StringBuilder sb = new StringBuilder();
                // Only the platform's Environment.NewLine sequence splits lines, so text broken by
                // a different line ending counts as one line for the 75-character cut.
                string[] arrOfLines = value.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                foreach (string line in arrOfLines)
                    sb.AppendLine(line.Length > 75 ? line.Substring(0, 75) : line);
                
                _welcomeMessage = sb.ToString();
            }
        }

        /// <summary>
        /// Returns true if welcome message is hidden, false otherwise.
        /// </summary>
        public bool HideWelcomeMessage
        {
            get
            {
                return _hideWelcomeMessage;
            }

            set
            {
                _hideWelcomeMessage = value;
            }
        }

        /// <summary>
        /// Returns or sets IP bindings.
        /// </summary>
        public string IPBindings
        {
            get
            {
                return _IPBindings;
            }

            set
            {
                // Only the empty string maps to "*"; null is stored as null.
                _IPBindings = value == "" ? "*" : value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerSettings()
        {
            // Every sub-object is created here and these fields are assigned nowhere else, so the
            // get-only properties never return null and always hand back the same instances.
            _serverPorts = new PortsList();
            _IPFilter = new IPFilter();
            _passive = new Passive();
            _security = new Security();
            _admin = new Admin();
            _logging = new Logging();
            _modez = new MODEZCompression();
            _autoban = new Autoban();
            _ssl = new SSL();
            _misc = new Misc();
            _speedLimits = new SpeedLimits();
        }

        /// <summary>
        /// Returns XML object of all the settings.
        /// </summary>
        /// <returns>XElement object</returns>
        public XElement getXML()
        {
            XElement root = new XElement("Settings");
            // Adding port 21 changes ServerPorts itself, so after the first call the list holds
            // that port and later callers and later getXML calls see it.
            if (ServerPorts.List.Count == 0)
                ServerPorts.addPort(21);

            // Items are appended in the fixed order below, grouped by sub-object; each value is
            // read at call time, so changes made before getXML are all reflected.
            root.Add(newItem("Serverports", ServerPorts.portString));
            root.Add(newItem("Number of Threads", _numberOfThreads));
            root.Add(newItem("Maximum user count", _maxUsers));
            root.Add(newItem("Timeout", _connectionTimeout));
            root.Add(newItem("No Transfer Timeout", _noTransferTimeout));
            root.Add(newItem("Login Timeout", _loginTimeout));
            root.Add(newItem("Initial Welcome Message", _welcomeMessage));
            root.Add(newItem("Hide Welcome Message", _hideWelcomeMessage));
            root.Add(newItem("IP Bindings", _IPBindings));

            root.Add(newItem("IP Filter Allowed", IPFilter.Allowed));
            root.Add(newItem("IP Filter Disallowed", IPFilter.Disallowed));

            root.Add(newItem("Use custom PASV ports", _passive.UseCustomPortRange));
            // getPortRange builds a new dictionary on each call; min and max stay 0 unless
            // setPortRange has succeeded, since Passive assigns them nowhere else.
            root.Add(newItem("Custom PASV min port", _passive.getPortRange()["min"]));
            root.Add(newItem("Custom PASV max port", _passive.getPortRange()["max"]));
            root.Add(newItem("Custom PASV IP", _passive.CustomIP));
            // CustomIPMode binds to the Enum overload, so the mode is written as its numeric value
            // rather than its name.
            root.Add(newItem("Custom PASV IP type", _passive.CustomIPMode));
            root.Add(newItem("Custom PASV IP server", _passive.ExternalIPServer));
            root.Add(newItem("No External IP On Local", _passive.NoExternalIPOnLocal));

            root.Add(newItem("Allow Incoming FXP", _security.AllowIncoming));
            root.Add(newItem("Allow outgoing FXP", _security.AllowOutgoing));
            // A true StrictIPFilterIncoming writes this item as 0, and false writes 1; the
            // outgoing item below follows the same pattern.
            root.Add(newItem("No Strict In FXP", !_security.StrictIPFilterIncoming));
            root.Add(newItem("No Strict Out FXP", !_security.StrictIPFilterOutgoing));

            root.Add(newItem("Show Pass in Log", _misc.ShowPassInLog));
            root.Add(newItem("Allow shared write", _misc.AllowSharedWrite));
            root.Add(newItem("Active ignore local", _misc.IgnoreUnroutableIP));
            root.Add(newItem("Buffer Size", _misc.InternalBufferSize));
            root.Add(newItem("Network Buffer Size", _misc.SocketBufferSize));

            root.Add(newItem("Admin port", _admin.Port));
            root.Add(newItem("Admin IP Bindings", _admin.IPBindings));
            root.Add(newItem("Admin IP Addresses", _admin.IPAdresses));
            root.Add(newItem("Admin Password", _admin.Password.Get));

            root.Add(newItem("Enable logging", _logging.Enabled));
            root.Add(newItem("Logsize limit", _logging.SizeLimit));
            // FileType is an enum and so goes through the Enum overload, written as a number typed
            // numeric.
            root.Add(newItem("Logfile type", _logging.FileType));
            root.Add(newItem("Logfile delete time", _logging.DeleteOldFilesAfter));

            root.Add(newItem("Use GSS Support", _enableGSS));
            root.Add(newItem("GSS Prompt for Password", _promptGSS));

            root.Add(newItem("Mode Z Use", _modez.Enabled));
            root.Add(newItem("Mode Z min level", _modez.MinimumCompression));
            root.Add(newItem("Mode Z max level", _modez.MaximumCompression));
            root.Add(newItem("Mode Z allow local", _modez.AllowLocal));
            root.Add(newItem("Mode Z disallowed IPs", _modez.DisallowedIPs));

            root.Add(newItem("Enable SSL", _ssl.Enabled));
            root.Add(newItem("Allow explicit SSL", _ssl.AllowExplicitFTP));
            root.Add(newItem("SSL Key file", _ssl.SSLKeyFile));
            root.Add(newItem("SSL Certificate file", _ssl.SSLCertFile));
            root.Add(newItem("Implicit SSL ports", _ssl.ImplicitSSLPorts.portString));
            root.Add(newItem("Force explicit SSL", _ssl.DisallowUnencrypted));
            root.Add(newItem("SSL Key Password", _ssl.KeyPassword));
            root.Add(newItem("Force PROT P", _ssl.ForcePROTPEncryption));

            root.Add(newItem("Autoban enable", _autoban.Enabled));
            root.Add(newItem("Autoban attempts", _autoban.Attempts));
            root.Add(newItem("Autoban type", _autoban.type));
            root.Add(newItem("Autoban time", _autoban.Time));

            root.Add(newItem("Download Speedlimit Type", _speedLimits.DownloadType));
            root.Add(newItem("Upload Speedlimit Type", _speedLimits.UploadType));
            root.Add(newItem("Download Speedlimit", _speedLimits.DownloadLimit));
            root.Add(newItem("Upload Speedlimit", _speedLimits.UploadLimit));

            // The same speed limits are written twice: as the four Items above and as the element
            // returned by SpeedLimits.getXML, which becomes the last child of Settings.
            root.Add(_speedLimits.getXML());

            return root;
        }

        /// <summary>
        /// Booleans go through Convert.ToInt16, so true is written as "1" and false as "0", both
        /// typed numeric.
        /// </summary>
        private XElement newItem(string name, bool value)
        {
            string type = "numeric";
            string val = Convert.ToInt16(value).ToString();
            return getItemElement(val, type, name);
        }

        private XElement newItem(string name, int value)
        {
            string type = "numeric";
            string val = value.ToString();
            return getItemElement(val, type, name);
        }

        /// <summary>
        /// Strings are typed "string" and passed unchanged; a null value, such as an unset welcome
        /// message, adds no text and leaves an empty Item.
        /// </summary>
        private XElement newItem(string name, string value)
        {
            string type = "string";
            string val = value;
            return getItemElement(val, type, name);
        }

        /// <summary>
        /// Enum values are converted to their underlying number with Convert.ToInt16, so a member
        /// whose value is 2 writes "2"; a value outside the Int16 range throws OverflowException.
        /// </summary>
        private XElement newItem(string name, Enum value)
        {
            string type = "numeric";
            string val = Convert.ToInt16(value).ToString();
            return getItemElement(val, type, name);
        }

        /// <summary>
        /// Builds an Item element whose text is the value, with name and type as attributes; every
        /// overload above funnels into this one shape.
        /// </summary>
        private XElement getItemElement(string val, string type, string name)
        {
            return new XElement("Item",
                val, new XAttribute("name", name), new XAttribute("type", type));
        }
    }
}

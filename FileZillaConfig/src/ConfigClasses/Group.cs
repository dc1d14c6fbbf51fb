using System;
using System.Xml.Linq;
using FileZillaConfig.Helpers;
using FileZillaConfig.Types;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for group.
    /// </summary>
    public class Group
    {
        private string _name;
        private bool _enabled;
        private string _comments;
        private int _maxConnectionCount;
        private int _limitPerIP;
        private bool _bypassUserLimit;
        private bool _forceSSL;
        private IPFilter _ipFilter;
        private SpeedLimits _speedLimits;
        private bool _bypassServerDownloadLimit;
        private bool _bypassServerUploadLimit;
        private Folders _folders;

        /// <summary>
        /// Returns Folders structure, array of folders.
        /// </summary>
        public Folders Folders
        {
            get
            {
                return _folders;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, if upload limit is to be
        /// used.
        /// </summary>
        public bool BypassServerUploadLimit
        {
            get
            {
                return _bypassServerUploadLimit;
            }

            set
            {
                _bypassServerUploadLimit = value;
            }
        }

        /// <summary>
        ///  Returns or sets boolean value, if download limit is to be
        ///  used.
        /// </summary>
        public bool BypassServerDownloadLimit
        {
            get
            {
                return _bypassServerDownloadLimit;
            }

            set
            {
                _bypassServerDownloadLimit = value;
            }
        }

        /// <summary>
        /// Returns Speed Limits structure;
        /// </summary>
        public SpeedLimits SpeedLimits
        {
            get
            {
                return _speedLimits;
            }
        }

        /// <summary>
        /// Returns IP filter structure.
        /// </summary>
        public IPFilter IPFilter
        {
            get
            {
                return _ipFilter;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, on whether or not to
        /// force SSL connections in group.
        /// </summary>
        public bool ForceSSL
        {
            get
            {
                return _forceSSL;
            }

            set
            {
                _forceSSL = value;
            }
        }

        /// <summary>
        /// Returns or sets boolean value, on whether or not to
        /// bypass the global user limit.
        /// </summary>
        public bool BypassUserLimit
        {
            get
            {
                return _bypassUserLimit;
            }

            set
            {
                _bypassUserLimit = value;
            }
        }

        /// <summary>
        /// Returns or sets value on count of connections for this user per IP.
        /// </summary>
        public int ConnectionLimitPerIP
        {
            get
            {
                return _limitPerIP;
            }

            set
            {
                _limitPerIP = value;
            }
        }

        /// <summary>
        /// Returns or sets maximum connection count for this user.
        /// </summary>
        public int MaximumConnection
        {
            get
            {
                return _maxConnectionCount;
            }

            set
            {
                _maxConnectionCount = value;
            }
        }

        /// <summary>
        /// Returns or sets comments.
        /// </summary>
        public string Comments
        {
            get
            {
                return _comments;
            }

            set
            {
                _comments = value;
            }
        }

        /// <summary>
        /// Returns true if it is enabled, false otherwise.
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

        /// <summary>
        /// Returns or sets name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of the group.</param>
        public Group(string name)
        {
            // The nested structures are created here and exposed without setters, so they are
            // never null after construction.
            _ipFilter = new IPFilter();
            _speedLimits = new SpeedLimits();
            _folders = new Folders();
            _name = name;
        }

        /// <summary>
        /// Returns XML structure of object.
        /// </summary>
        /// <returns>XElement object</returns>
        public XElement getXML()
        {
            XElement root = new XElement("Group");

            root.Add(new XAttribute("Name", _name));
            // Option names and their order are what the server reads; renaming one writes a key it
            // will not recognise.
            root.Add(XMLItem.Option("Bypass server userlimit", _bypassUserLimit));
            root.Add(XMLItem.Option("User Limit", _maxConnectionCount));
            root.Add(XMLItem.Option("IP Limit", _limitPerIP));
            root.Add(XMLItem.Option("Enabled", _enabled));
            root.Add(XMLItem.Option("Comments", _comments));
            root.Add(XMLItem.Option("ForceSsl", _forceSSL));
            // Both filter strings are written as element text, even when they are empty.
            XElement ipFilter = new XElement("IpFilter");
            ipFilter.Add(new XElement("Disallowed", _ipFilter.Disallowed));
            ipFilter.Add(new XElement("Allowed", _ipFilter.Allowed));
            root.Add(ipFilter);
            root.Add(_folders.getXML());

            // The base speed-limit element gets extra attributes added afterwards, so getXML must
            // return a new element on each call, or repeated rendering would add them twice.
            XElement speedlimit = _speedLimits.getXML();
            // Enum and bool values are written as numbers: true becomes "1" and false becomes "0".
            speedlimit.Add(new XAttribute("DlType", Convert.ToInt16(_speedLimits.DownloadType).ToString()));
            speedlimit.Add(new XAttribute("DlLimit", _speedLimits.DownloadLimit.ToString()));
            // The group's bypass flags live on this element, next to the matching download and
            // upload limits.
            speedlimit.Add(new XAttribute("ServerDlLimitBypass", Convert.ToInt16(_bypassServerDownloadLimit).ToString()));

            speedlimit.Add(new XAttribute("UlType", Convert.ToInt16(_speedLimits.UploadType).ToString()));
            speedlimit.Add(new XAttribute("UlLimit", _speedLimits.UploadLimit.ToString()));
            speedlimit.Add(new XAttribute("ServerUlLimitBypass", Convert.ToInt16(_bypassServerUploadLimit).ToString()));

            root.Add(speedlimit);

            return root;
        }
    }
}

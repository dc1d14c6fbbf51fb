using System;
using System.Xml.Linq;
using FileZillaConfig;
using FileZillaConfig.Helpers;
using FileZillaConfig.Types;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// FileZilla FTP user configuration
    /// </summary>
    public class User
    {
        private string _name;
        private string _group;
        private CheckType _enabled;
        private string _comments;
        /// <summary>
        /// The enum fields keep their default value until set, and _group and _comments stay null.
        /// </summary>
        private Password _password;
        private int _maxConnectionCount;
        private int _limitPerIP;
        private CheckType _bypassUserLimit;
        private CheckType _forceSSL;
        private IPFilter _ipFilter;
        private SpeedLimits _speedLimits;
        private CheckType _bypassServerDownloadLimit;
        private CheckType _bypassServerUploadLimit;
        private Folders _folders;

        /// <summary>
        /// Folders configuration
        /// </summary>
        public Folders Folders
        {
            // Folders, SpeedLimits and IPFilter have no setters; they are created once in the
            // constructor and changed in place.
            get { return this._folders; }
        }

        /// <summary>
        /// Do not enforce server upload limit for this user
        /// </summary>
        public CheckType BypassServerUploadLimit
        {
            get { return _bypassServerUploadLimit; }
            set { _bypassServerUploadLimit = value; }
        }

        /// <summary>
        /// Do not enforce server download limit for this user
        /// </summary>
        public CheckType BypassServerDownloadLimit
        {
            get { return _bypassServerDownloadLimit; }
            set { _bypassServerDownloadLimit = value; }
        }

        /// <summary>
        /// FileZilla Bandwidth Throttling settings for this user
        /// </summary>
        public SpeedLimits SpeedLimits
        {
            get { return this._speedLimits; }
        }

        /// <summary>
        /// IP Filter configuration
        /// </summary>
        public IPFilter IPFilter
        {
            get { return this._ipFilter; }
        }

        /// <summary>
        /// Mandatory SSL connection for this user
        /// </summary>
        public CheckType ForceSSL
        {
            get { return _forceSSL; }
            set { _forceSSL = value; }
        }

        /// <summary>
        /// Do not check total connection count limit on server level
        /// </summary>
        public CheckType BypassUserLimit
        {
            get { return _bypassUserLimit; }
            set { _bypassUserLimit = value; }
        }

        /// <summary>
        /// IP address limit for this user
        /// </summary>
        public int ConnectionLimitPerIP
        {
            get { return _limitPerIP; }
            set { _limitPerIP = value; }
        }

        /// <summary>
        /// Connection count limit for this user
        /// </summary>
        public int MaximumConnection
        {
            get { return _maxConnectionCount; }
            set { _maxConnectionCount = value; }
        }

        /// <summary>
        /// User's password
        /// </summary>
        public Password Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Short description of this user
        /// </summary>
        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        /// <summary>
        /// Allow user to connect to server
        /// </summary>
        public CheckType Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Initialize new user with Username since it is the only mandatory parameter
        /// </summary>
        /// <param name="Username"></param>
        public User(string Username)
        {
            // Every object that getXML reads is created here, so it can dereference them without
            // null checks.
            this._ipFilter = new IPFilter();
            this._speedLimits = new SpeedLimits();
            this._folders = new Folders();
            // The name is not checked, so a null name makes the XAttribute in getXML throw.
            _name = Username;
            _password = new Password();
        }

        /// <summary>
        /// User's group name
        /// </summary>
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Username
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Create user configuration in XML
        /// </summary>
        /// <returns>XML output</returns>
        public XElement getXML()
        {
            //Set user name
            XElement eUser = new XElement("User");
            // The name is an attribute on User, while every other account setting is a child
            // Option element.
            eUser.Add(new XAttribute("Name", _name));

            //Set user password
            eUser.Add(XMLItem.Option("Pass", _password.Get));

            //Set user group
            eUser.Add(XMLItem.Option("Group", _group));

            //When max user count has been reached
            eUser.Add(XMLItem.Option("Bypass server userlimit", _bypassUserLimit));

            //User connection limit
            eUser.Add(XMLItem.Option("User Limit", _maxConnectionCount));

            //Maximum IP connection
            eUser.Add(XMLItem.Option("IP Limit", _limitPerIP));

            //User enabled
            eUser.Add(XMLItem.Option("Enabled", _enabled));

            //User comments
            eUser.Add(XMLItem.Option("Comments", _comments));

            //Force SSL encryption
            eUser.Add(XMLItem.Option("ForceSsl", _forceSSL));

            //Handles IP allow and deny lists
            XElement eIPFilter = new XElement("IpFilter");
            // Both lists are written as element content, so each one becomes a single text value.
            eIPFilter.Add(new XElement("Disallowed", _ipFilter.Disallowed));
            eIPFilter.Add(new XElement("Allowed", _ipFilter.Allowed));
            eUser.Add(eIPFilter);

            //Handle folders
            eUser.Add(this._folders.getXML());

            //Handle speed limits
            XElement eSpeedLimits = this._speedLimits.getXML();
            // The types and bypass flags are written as their numeric enum values through
            // Convert.ToInt16, so an enum value above 32767 throws OverflowException.
            eSpeedLimits.Add(new XAttribute("DlType", Convert.ToInt16(_speedLimits.DownloadType).ToString()));
            eSpeedLimits.Add(new XAttribute("DlLimit", _speedLimits.DownloadLimit.ToString()));
            // The server bypass flags belong to User but are placed on the SpeedLimits element
            // next to the speed limit attributes.
            eSpeedLimits.Add(new XAttribute("ServerDlLimitBypass", Convert.ToInt16(_bypassServerDownloadLimit).ToString()));
            eSpeedLimits.Add(new XAttribute("UlType", Convert.ToInt16(_speedLimits.UploadType).ToString()));
            eSpeedLimits.Add(new XAttribute("UlLimit", _speedLimits.UploadLimit.ToString()));
            eSpeedLimits.Add(new XAttribute("ServerUlLimitBypass", Convert.ToInt16(_bypassServerUploadLimit).ToString()));
            eUser.Add(eSpeedLimits);

            return eUser;
        }
    }
}

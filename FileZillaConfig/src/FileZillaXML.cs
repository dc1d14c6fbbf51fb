/*
 * Converts between a FileZilla Server settings XML document and in-memory settings, user and group
 * objects. To read, _setConfigFromXML stores the document in xdoc and points currentXPath at the
 * settings Item elements. It then pulls each option through xmlTo, which selects the element under
 * currentXPath whose name attribute matches. _set and getXMLRule then walk the users, groups and
 * speed-limit rules, moving currentXPath to each user's or folder's Option elements. xdoc and
 * currentXPath are shared state used only during a read, and xdoc is cleared at the end. To write,
 * _getXML builds a fresh document from each object's own getXML output.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Linq;
using System.Xml.XPath;
using System.Dynamic;

using FileZillaConfig.Types;
using FileZillaConfig.ConfigClasses;

namespace FileZillaConfig
{
    public class FileZillaXML
    {
        /// <summary>
        /// Server-wide settings that a read fills in place, so the field must already hold an
        /// object before _setConfigFromXML runs.
        /// </summary>
        protected ServerSettings _settings;
        /// <summary>
        /// A read appends groups here and never clears the list, so a second read adds duplicates.
        /// </summary>
        protected List<Group> _groups;
        /// <summary>
        /// Users appended by a read, with the same rules as _groups.
        /// </summary>
        protected List<User> _users;

        /// <summary>
        /// The document being read; it is non-null only while _setConfigFromXML runs.
        /// </summary>
        private XDocument xdoc;
        /// <summary>
        /// Base query for xmlTo; _set and the permission loop rewrite it for each user and folder.
        /// </summary>
        private String currentXPath;

        /// <summary>
        /// Converts this object into a list which contains all the data
        /// that is needed for an settings .xml file
        /// </summary>
        protected XDocument _getXML()
        {
            // Create XDoc
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            // Create <FileZillaServer> Node
            XElement fileZillaServerElement = new XElement("FileZillaServer");

            // Create Elements from User, Group, Settings Objects
            XElement settingsElement = _settings.getXML();
            // Each user and group writes its own element, and they are added in list order.
            XElement usersElement = new XElement("Users");
            foreach (User user in _users)
            {
                usersElement.Add(user.getXML());
            }
            XElement groupsElement = new XElement("Groups");
            foreach (Group group in _groups)
            {
                groupsElement.Add(group.getXML());
            }

            // Construct Nodes
            fileZillaServerElement.Add(usersElement);
            // The root's children come in the order Users, Groups, Settings.
            fileZillaServerElement.Add(groupsElement);
            fileZillaServerElement.Add(settingsElement);
            doc.Add(fileZillaServerElement);
            return doc;
        }

        /// <summary>
        /// Fills the class with all the config options
        /// </summary>
        /// <param name="xmldoc">The contents of the config file</param>
        protected void _setConfigFromXML(XDocument xmldoc)
        {
            // Every xmlTo and getXMLRule call below reads from this field, so it must be set
            // first.
            xdoc = xmldoc;
            // Settings items are keyed by a lowercase name attribute, which is the default nameTag
            // of xmlTo.
            currentXPath = "FileZillaServer/Settings/Item";

            // Each of these reads needs its Item element to exist, because xmlTo calls .Value on
            // the selected element and a missing one throws and aborts the whole read.
            _settings.ServerPorts.portString = xmlTo<string>("Serverports");
            _settings.NumberOfThreads = xmlTo<int>("Number of Threads");
            _settings.MaxUsers = xmlTo<int>("Maximum user count");
            _settings.ConnectionTimeout = xmlTo<int>("Timeout");
            _settings.NoTransferTimeout = xmlTo<int>("No Transfer Timeout");
            _settings.WelcomeMessage = xmlTo<string>("Initial Welcome Message");
            _settings.HideWelcomeMessage = xmlTo<bool>("Hide Welcome Message");
            _settings.LoginTimeout = xmlTo<int>("Login Timeout");
            _settings.IPBindings = xmlTo<string>("IP Bindings");

            _settings.IPFilter.Allowed = xmlTo<string>("IP Filter Allowed");
            _settings.IPFilter.Disallowed = xmlTo<string>("IP Filter Disallowed");

            _settings.Security.AllowIncoming = xmlTo<bool>("Allow Incoming FXP");
            _settings.Security.AllowOutgoing = xmlTo<bool>("Allow outgoing FXP");
            // The file stores the negated flag, so a stored 1 makes StrictIPFilterIncoming false.
            _settings.Security.StrictIPFilterIncoming = !xmlTo<bool>("No Strict In FXP");
            _settings.Security.StrictIPFilterOutgoing = !xmlTo<bool>("No Strict Out FXP");

            _settings.Miscellaneous.ShowPassInLog = xmlTo<bool>("Show Pass in Log");
            _settings.Miscellaneous.AllowSharedWrite = xmlTo<bool>("Allow shared write");
            _settings.Miscellaneous.InternalBufferSize = xmlTo<int>("Buffer Size");
            _settings.Miscellaneous.SocketBufferSize = xmlTo<int>("Network Buffer Size");
            _settings.Miscellaneous.IgnoreUnroutableIP = xmlTo<bool>("Active ignore local");

            // The stored integer is turned into the enum member with that value.
            _settings.Passive.CustomIPMode = xmlTo<IPMode>("Custom PASV IP type");
            _settings.Passive.CustomIP = xmlTo<string>("Custom PASV IP");
            int port_min = xmlTo<int>("Custom PASV min port");
            int port_max = xmlTo<int>("Custom PASV max port");
            // An empty or zero bound reads as 0, so the existing passive port range is kept unless
            // both bounds are positive.
            if(port_min > 0 && port_max > 0)
                _settings.Passive.setPortRange(port_min, port_max);
            _settings.Passive.ExternalIPServer = xmlTo<string>("Custom PASV IP server");
            _settings.Passive.UseCustomPortRange = xmlTo<bool>("Use custom PASV ports");
            _settings.Passive.NoExternalIPOnLocal = xmlTo<bool>("No External IP On Local");

            _settings.Admin.Port = xmlTo<int>("Admin port");
            // The stored text is handed to storePassword as read, with no decoding here.
            _settings.Admin.Password.storePassword(xmlTo<string>("Admin Password"));
            _settings.Admin.IPBindings = xmlTo<string>("Admin IP Bindings");
            _settings.Admin.IPAdresses = xmlTo<string>("Admin IP Addresses");

            _settings.Logging.Enabled = xmlTo<bool>("Enable logging");
            _settings.Logging.SizeLimit = xmlTo<int>("Logsize limit");
            _settings.Logging.FileType = xmlTo<LoggingType>("Logfile type");
            _settings.Logging.DeleteOldFilesAfter = xmlTo<int>("Logfile delete time");

            _settings.GSSKerberosEnable = xmlTo<bool>("Use GSS Support");
            _settings.GSSPromptPwd = xmlTo<bool>("GSS Prompt for Password");

            _settings.ModeZCompression.Enabled = xmlTo<bool>("Mode Z Use");
            _settings.ModeZCompression.MinimumCompression = xmlTo<int>("Mode Z min level");
            _settings.ModeZCompression.MaximumCompression = xmlTo<int>("Mode Z max level");
            _settings.ModeZCompression.AllowLocal = xmlTo<bool>("Mode Z allow local");
            _settings.ModeZCompression.DisallowedIPs = xmlTo<string>("Mode Z disallowed IPs");

            _settings.SSL.Enabled = xmlTo<bool>("Enable SSL");
            _settings.SSL.AllowExplicitFTP = xmlTo<bool>("Allow explicit SSL");
            _settings.SSL.SSLKeyFile = xmlTo<string>("SSL Key file");
            _settings.SSL.SSLCertFile = xmlTo<string>("SSL Certificate file");
            _settings.SSL.ImplicitSSLPorts.portString = xmlTo<string>("Implicit SSL ports");
            _settings.SSL.DisallowUnencrypted = xmlTo<bool>("Force explicit SSL");
            _settings.SSL.ForcePROTPEncryption = xmlTo<bool>("Force PROT P");
            _settings.SSL.KeyPassword = xmlTo<string>("SSL Key Password");

            _settings.Autoban.Enabled = xmlTo<bool>("Autoban enable");
            _settings.Autoban.Attempts = xmlTo<int>("Autoban attempts");
            _settings.Autoban.type = xmlTo<int>("Autoban type");
            _settings.Autoban.Time = xmlTo<int>("Autoban time");

            _settings.SpeedLimits.DownloadLimit = xmlTo<int>("Download Speedlimit");
            _settings.SpeedLimits.DownloadType = xmlTo<SpeedLimitType>("Download Speedlimit Type");
            _settings.SpeedLimits.UploadLimit = xmlTo<int>("Upload Speedlimit");
            _settings.SpeedLimits.UploadType = xmlTo<SpeedLimitType>("Upload Speedlimit Type");
            // Server rules come from fixed absolute paths, not from currentXPath.
            _settings.SpeedLimits.UploadLimitRules = getXMLRule("FileZillaServer/Settings/SpeedLimits/Upload/Rule");
            _settings.SpeedLimits.DownloadLimitRules = getXMLRule("FileZillaServer/Settings/SpeedLimits/Download/Rule");
            

            // Users are read before groups, and both are appended to the existing lists.
            _set(_users, "User");
            _set(_groups, "Group");
            // Once this is cleared, xmlTo and getXMLRule cannot run until the next read sets it
            // again.
            xdoc = null;
        }

        // UNSCHÖN
        private void _set(dynamic prop, string itemName)
        {
            // Findet die Userinformationen im XML raus
            IEnumerable<XElement> userset = xdoc.XPathSelectElements("FileZillaServer/" + itemName + "s/" + itemName);
            // Each User or Group element becomes one new object added to prop.
            foreach (XElement xmluser in userset)
            {
                // Reflection creates the class whose full name ends in itemName, looked up in the
                // assembly returned by GetCallingAssembly. The Name attribute is its only
                // constructor argument, and dynamic lets the same code set members on either
                // class.
                dynamic user = Assembly.GetCallingAssembly().CreateInstance(
                    "FileZillaConfig.ConfigClasses." + itemName,
                    false, 
                    BindingFlags.CreateInstance,
                    null,
                    new dynamic[]{ xmluser.Attribute("Name").Value },
                    null,
                    null
                );

                // user.Name is placed in the query as a literal, so this only finds the element
                // when the constructor stored the attribute value unchanged in Name.
                currentXPath = "FileZillaServer/" + itemName + "s/" + itemName + "[@Name=" + xPathLiteral(user.Name) + "]/Option";
                // User and group options are keyed by a capitalised Name attribute, unlike the
                // settings items.
                String name = "Name";

                // Eine XML einlese Methode für FTP-Password, FTP-Group
                try
                {
                    // Any exception here is swallowed, so an element without a Pass option simply
                    // keeps its defaults. If the Pass read throws, the Group read is skipped as
                    // well.
                    user.Password.storePassword(xmlTo<string>("Pass", name));
                    user.Group = xmlTo<string>("Group", name);
                }
                catch (Exception) { }

                // The branch depends on what Enabled holds at run time. If it holds a bool, the
                // flags are read as bools; otherwise each is read as a CheckType cast from its
                // stored integer.
                if (user.Enabled is bool)
                {
                    user.Enabled = xmlTo<bool>("Enabled", name);
                    user.BypassUserLimit = xmlTo<bool>("Bypass server userlimit", name);
                    user.ForceSSL = xmlTo<bool>("ForceSsl", name);
                    // The attribute text goes through Int16 to Boolean, so "1" gives true and "0"
                    // gives false.
                    user.BypassServerDownloadLimit = Convert.ToBoolean(Convert.ToInt16(
                        xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("ServerDlLimitBypass").Value));
                    user.BypassServerUploadLimit = Convert.ToBoolean(Convert.ToInt16(
                        xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("ServerUlLimitBypass").Value));
                }
                else{
                    user.Enabled = xmlTo<CheckType>("Enabled", name);
                    user.BypassUserLimit = xmlTo<CheckType>("Bypass server userlimit", name);
                    user.ForceSSL = xmlTo<CheckType>("ForceSsl", name);
                    // Here the stored integer is cast straight to CheckType without range
                    // checking.
                    user.BypassServerDownloadLimit = (CheckType)Convert.ToInt16(
                        xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("ServerDlLimitBypass").Value);
                    user.BypassServerUploadLimit = (CheckType)Convert.ToInt16(
                        xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("ServerUlLimitBypass").Value);

                }


                    // The limits and comments are read the same way for both kinds of element.
                    user.MaximumConnection = xmlTo<int>("User Limit", name);
                user.ConnectionLimitPerIP = xmlTo<int>("IP Limit", name);
                user.Comments = xmlTo<string>("Comments", name);

                // "/../" climbs from the Option elements to the user or group element, so
                // SpeedLimits is a sibling of the options.
                user.SpeedLimits.DownloadLimit = Convert.ToInt32(
                    xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("DlLimit").Value);
                user.SpeedLimits.UploadLimit = Convert.ToInt32(
                    xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("UlLimit").Value);

                user.SpeedLimits.DownloadType = (SpeedLimitType)Convert.ToInt16(
                    xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("DlType").Value);
                user.SpeedLimits.UploadType = (SpeedLimitType)Convert.ToInt16(
                    xdoc.XPathSelectElement(currentXPath + "/../SpeedLimits").Attribute("UlType").Value);

                // Rules for this user or group are read with the same parser as the server rules.
                user.SpeedLimits.DownloadLimitRules = getXMLRule(currentXPath + "/../SpeedLimits/Download/Rule");
                user.SpeedLimits.UploadLimitRules = getXMLRule(currentXPath + "/../SpeedLimits/Upload/Rule");

                // The IpFilter element and its Allowed and Disallowed children must exist, or
                // .Value throws.
                user.IPFilter.Allowed = xdoc.XPathSelectElement(currentXPath + "/../IpFilter/Allowed").Value;
                user.IPFilter.Disallowed = xdoc.XPathSelectElement(currentXPath + "/../IpFilter/Disallowed").Value;

                // Permissions
                IEnumerable<XElement> permissions = xdoc.XPathSelectElements(currentXPath + "/../Permissions/Permission");

                // Keeps the user path, because currentXPath is overwritten for each folder and is
                // not restored after the loop.
                String xPath = currentXPath;
                foreach (XElement permission in permissions)
                {
                    // The Dir attribute becomes the folder path, which the query below matches
                    // again.
                    Folder folder = new Folder(permission.Attribute("Dir").Value);
                    // The folder path goes into the query as a literal.
                    currentXPath = xPath + "/../Permissions/Permission[@Dir=" + xPathLiteral(folder.Path) + "]/Option";
                    // Folder options also use the capitalised Name attribute.
                    folder.Autocreate = xmlTo<bool>("AutoCreate", "Name");
                    folder.IsHome = xmlTo<bool>("IsHome", "Name");

                    // Builds the permission mask by adding the value of each Permission member
                    // whose same-named option reads true. For example, members worth 1 and 2 that
                    // are both set give 3. Every member name needs its own option element, or
                    // xmlTo throws.
                    int permissions_int = 0;
                    Array permissionarray = Enum.GetValues(typeof(Permission));
                    foreach (Permission flag in permissionarray)
                        if(xmlTo<bool>(flag.ToString(), "Name"))
                            permissions_int += (int)flag;
                    folder.Permissions = (Permission)permissions_int;
                    
                    // Aliases are found from the saved user path, not from currentXPath, which now
                    // points at the folder's options.
                    IEnumerable<XElement> aliases = xdoc.XPathSelectElements(xPath + "/../Permissions/Permission[@Dir=" + xPathLiteral(folder.Path) + "]/Aliases/Alias");
                    foreach (XElement alias in aliases)
                        folder.Aliases.Add(alias.Value);

                    // Folders are added in the order their Permission elements appear.
                    user.Folders.List.Add(folder);
                }

                // prop is the dynamic list passed in, so this calls List.Add on either _users or
                // _groups.
                prop.Add(user);
            }
        }

        /// <summary>
        /// Turns each Rule element matched by path into a LimitCriteria. If nothing matches, the
        /// result is an empty list.
        /// </summary>
        private List<LimitCriteria> getXMLRule(string path)
        {
            IEnumerable<XElement> ruleElements = xdoc.XPathSelectElements(path);
            List<LimitCriteria> rules = new List<LimitCriteria>();

            LimitCriteria rule;
            foreach (XElement singleRule in ruleElements)
            {
                rule = new LimitCriteria();
                rule.Speed = Convert.ToInt32(singleRule.Attribute("Speed").Value);
                // The Days text is parsed as an integer and cast to WeekDays as a flag value.
                rule.WeekDays = (WeekDays)Convert.ToInt32(singleRule.XPathSelectElement("./Days").Value);

                // Date, From and To are optional. When one is absent, the matching property keeps
                // whatever value the new LimitCriteria gave it.
                if (singleRule.XPathSelectElement("./Date") != null)
                {
                    int year = Convert.ToInt32(singleRule.XPathSelectElement("./Date").Attribute("Year").Value);
                    int month = Convert.ToInt32(singleRule.XPathSelectElement("./Date").Attribute("Month").Value);
                    int day = Convert.ToInt32(singleRule.XPathSelectElement("./Date").Attribute("Day").Value);
                    // Year, Month and Day must form a valid date, or the DateTime constructor
                    // throws.
                    rule.Date = new DateTime(year, month, day);
                }

                // Hour, Minute and Second become a time of day, so 8, 30 and 0 give 08:30:00.
                if (singleRule.XPathSelectElement("./From") != null)
                {
                    int hour = Convert.ToInt32(singleRule.XPathSelectElement("./From").Attribute("Hour").Value);
                    int minute = Convert.ToInt32(singleRule.XPathSelectElement("./From").Attribute("Minute").Value);
                    int second = Convert.ToInt32(singleRule.XPathSelectElement("./From").Attribute("Second").Value);
                    rule.FromTime = new TimeSpan(hour, minute, second);
                }

                if (singleRule.XPathSelectElement("./To") != null)
                {
                    int hour = Convert.ToInt32(singleRule.XPathSelectElement("./To").Attribute("Hour").Value);
                    int minute = Convert.ToInt32(singleRule.XPathSelectElement("./To").Attribute("Minute").Value);
                    int second = Convert.ToInt32(singleRule.XPathSelectElement("./To").Attribute("Second").Value);
                    rule.ToTime = new TimeSpan(hour, minute, second);
                }

                // Rules keep their document order.
                rules.Add(rule);
            }

            return rules;
        }

        /// <summary>
        /// Reads one option out of the config file.
        /// </summary>
        /// <typeparam name="T">The type that is needed.</typeparam>
        /// <param name="name">The name of the wanted option.</param>
        /// <returns>The wanted option</returns>
        private T xmlTo<T>(String name, String nameTag = "name")
        {
            // Builds a query from currentXPath, nameTag and name. In settings, "Timeout" gives
            // FileZillaServer/Settings/Item[@name="Timeout"]. If no element matches, .Value
            // throws.
            String value = xdoc.XPathSelectElement(currentXPath + "[@" + nameTag + "=\"" + name + "\"]").Value;
            // An empty value gives default(T): 0, false, null, or the enum member with value 0.
            if (!String.IsNullOrEmpty(value))
            {
                // Enums and bools are both stored as integer text. A bool goes through Int16, so
                // "1" is true, and text such as "true" makes Convert throw a FormatException.
                // Other types use ChangeType.
                if (typeof(T).IsEnum)
                    return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value));
                else if (typeof(T).Name == "Boolean")
                    return (T)(object)Convert.ToBoolean(Convert.ToInt16(value));
                else
                    return (T)Convert.ChangeType(value, typeof(T));
            }
            return default(T);
        }

        /// <summary>
        /// Wraps a value as an XPath string literal so it can be compared against attributes. A
        /// null value throws at Contains.
        /// </summary>
        private static String xPathLiteral(String value)
        {
            // XPath 1.0 has no escape inside a literal, so a value with an apostrophe is joined
            // from parts with concat().
            if (!value.Contains("'"))
                return "'" + value + "'";
            // Each apostrophe splits the text, so O'Neil becomes concat('O', "'", 'Neil').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}

/*
 * Holds one folder's path, aliases, permission flags and home and auto-create switches, and turns
 * them into a Permission XML element whose Dir attribute is the path. The constructor sets the
 * path and starts an empty alias list. The other values are set through properties, and getXML
 * reads the fields at call time, so any change made after one call shows up in the next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FileZillaConfig.Helpers;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for folder. 
    /// </summary>
    public class Folder
    {
        private string _path;
        private bool _isHome;
        private Permission _permission;
        /// <summary>
        /// Starts empty in the constructor; the setter stores the caller's list reference, so later
        /// edits to that list appear in this folder's XML.
        /// </summary>
        private List<string> _aliases;
        private bool _autocreate;

        /// <summary>
        /// Returns or sets autocreate value.
        /// </summary>
        public bool Autocreate
        {
            get
            {
                return _autocreate;
            }

            set
            {
                _autocreate = value;
            }
        }

        /// <summary>
        /// Returns list or sets list of folder aliases.
        /// </summary>
        public List<string> Aliases
        {
            get
            {
                return _aliases;
            }

            set
            {
                _aliases = value;
            }
        }

        /// <summary>
        /// Returns or sets folder permission.
        /// </summary>
        public Permission Permissions
        {
            get
            {
                return _permission;
            }

            set
            {
                _permission = value;
            }
        }

        /// <summary>
        /// Returns true if it's home folder.
        /// </summary>
        public bool IsHome
        {
            get
            {
                return _isHome;
            }

            set
            {
                _isHome = value;
            }
        }

        /// <summary>
        /// Returns or sets folder path.
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Folder(string path)
        {
            _path = path;
            _aliases = new List<string>();
        }

        /// <summary>
        /// Returns XML object from structure.
        /// </summary>
        /// <returns>XElement object</returns>
        public XElement getXML()
        {
            // Child order is fixed: Aliases first, only when present, then the eight permission
            // options, then IsHome and AutoCreate.
            XElement rootPermission = new XElement("Permission", new XAttribute("Dir", _path));

            // An empty list writes no Aliases element at all rather than an empty one; two aliases
            // give one Aliases element holding two Alias children in list order.
            if (_aliases.Count > 0)
            {
                XElement aliases = new XElement("Aliases");
                foreach (string a in _aliases)
                    aliases.Add(new XElement("Alias", a));

                rootPermission.Add(aliases);
            }

            // Each flag is tested on its own with HasFlag, so a combined value such as FileRead |
            // DirList writes true for FileRead and DirList.
            rootPermission.Add(XMLItem.Option("FileRead", _permission.HasFlag(Permission.FileRead)));
            rootPermission.Add(XMLItem.Option("FileWrite", _permission.HasFlag(Permission.FileWrite)));
            rootPermission.Add(XMLItem.Option("FileDelete", _permission.HasFlag(Permission.FileDelete)));
            rootPermission.Add(XMLItem.Option("FileAppend", _permission.HasFlag(Permission.FileAppend)));
            rootPermission.Add(XMLItem.Option("DirCreate", _permission.HasFlag(Permission.DirCreate)));
            rootPermission.Add(XMLItem.Option("DirDelete", _permission.HasFlag(Permission.DirDelete)));
            rootPermission.Add(XMLItem.Option("DirList", _permission.HasFlag(Permission.DirList)));
            rootPermission.Add(XMLItem.Option("DirSubdirs", _permission.HasFlag(Permission.DirSubdirs)));
            // Written as stored; Folder does not check that only one folder is home, which
            // Folders.SetHomeFolder handles across a whole list.
            rootPermission.Add(XMLItem.Option("IsHome", _isHome));
            rootPermission.Add(XMLItem.Option("AutoCreate", _autocreate));

            return rootPermission;
        }
    }
}

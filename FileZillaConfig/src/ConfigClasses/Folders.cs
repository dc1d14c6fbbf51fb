using System.Collections.Generic;
using System.Xml.Linq;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// List of Folder structures.
    /// </summary>
    public class Folders
    {
        private List<Folder> _list;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Folders()
        {
            _list = new List<Folder>();
        }

        /// <summary>
        /// Returns or sets list of Folder structures.
        /// </summary>
        public List<Folder> List
        {
            get
            {
                return _list;
            }

            set
            {
                _list = value;
            }
        }

        /// <summary>
        /// Sets home folder by folder path.
        /// </summary>
        /// <param name="path">Path to folder</param>
        public void SetHomeFolder(string path)
        {
            // Every folder whose path differs is cleared, so at most the matching folders are
            // home; an unknown path leaves none marked as home.
            foreach (Folder folder in _list)
            {
                if (folder.Path != path)
                    folder.IsHome = false;
                else
                    folder.IsHome = true;
            }
        }

        /// <summary>
        /// Sets home folder by folder index.
        /// </summary>
        /// <param name="index">Index in _list variable of folder.</param>
        public void SetHomeFolder(int index)
        {
            // An out-of-range index does not throw here; it simply clears IsHome on every folder.
            int icount = _list.Count;
            for (int i = 0; i < icount; i++)
            {
                if (i != index)
                    _list[i].IsHome = false;
                else
                    _list[i].IsHome = true;
            }
        }

        /// <summary>
        /// Returns Folder structure by it's path.
        /// </summary>
        /// <param name="path">Folder path</param>
        /// <returns>Folder structure</returns>
        public Folder GetFolder(string path)
        {
            // Returns the first match by exact, case-sensitive string comparison, or null when
            // nothing matches.
            foreach (Folder folder in _list)
            {
                if (folder.Path == path)
                    return folder;
            }

            return null;
        }

        /// <summary>
        /// Returns Folder structure by index in array.
        /// </summary>
        /// <param name="index">Index in _list variable</param>
        public Folder GetFolder(int index)
        {
            // Unlike the other index overloads, this one throws ArgumentOutOfRangeException for a
            // bad index.
            return _list[index];
        }

        /// <summary>
        /// Removes folder from list by path.
        /// </summary>
        /// <param name="path">Folder path</param>
        /// <returns>True on success false otherwise.</returns>
        public bool RemoveFolder(string path)
        {
            int icount = _list.Count;
            int foundIndex = -1;
            // Only the first folder with a matching path is removed; any duplicates stay in the
            // list.
            for (int i = 0; i < icount; i++)
            {
                if (_list[i].Path == path)
                {
                    foundIndex = i;
                    break;
                }
            }

            if (foundIndex > -1)
            {
                _list.RemoveAt(foundIndex);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes folder from list by index.
        /// </summary>
        /// <param name="index">Index in _list variable</param>
        public bool RemoveFolder(int index)
        {
            // Rejects negative and too-large indexes, so this returns false instead of throwing.
            if (_list.Count > 0 && _list.Count > index && index >= 0)
            {
                _list.RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns XML structure of class.
        /// </summary>
        /// <returns>XElement object</returns>
        public XElement getXML()
        {
            // An empty list still renders an empty Permissions element.
            XElement root = new XElement("Permissions");

            foreach (Folder fol in _list)
            {
                root.Add(fol.getXML());
            }

            return root;
        }
    }
}

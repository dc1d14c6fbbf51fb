/*
 * Reads, edits and writes the server's XML configuration file in a given install directory, and
 * can ask the server executable to reload it. The constructor starts with empty settings, group
 * and user lists. LoadConfig fills them through the inherited XML parser, and Save or GenerateXML
 * builds XML from whatever the fields hold at that moment.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using FileZillaConfig.Types;
using FileZillaConfig.ConfigClasses;

namespace FileZillaConfig
{
    public class FileZillaManager : FileZillaXML
    {
        #region fields
        private String _serverPath;
        #endregion
        #region constructors
        public FileZillaManager(String FileZillaDir = @"C:\Program Files (x86)\FileZilla Server\")
        {
            // Trailing backslashes are removed so that appending a path that starts with a
            // backslash gives exactly one separator; the default becomes ...\FileZilla Server and
            // the file ...\FileZilla Server\FileZilla Server.xml.
            _serverPath = FileZillaDir.TrimEnd('\\');

            _settings = new ServerSettings();
            _groups = new List<Group>();
            _users = new List<User>();
        }
        #endregion
        #region methods
        public void LoadConfig()
        {
            // When the file is missing it throws, and the in-memory settings and lists stay as
            // they were.
            if (File.Exists(_serverPath + @"\FileZilla Server.xml"))
            {
                XDocument xml = XDocument.Load(_serverPath + @"\FileZilla Server.xml");

                _setConfigFromXML(xml);
            }
            else
                throw new Exception("Config file doesn't exist in specified directory");
        }
        public void Save()
        {
            XDocument xml = _getXML();
            xml.Save(_serverPath + @"\FileZilla Server.xml");
        }
        public void Reload()
        {
            // Process.Start launches the executable with the reload switch and returns without
            // waiting for it to finish.
            Process.Start(_serverPath + @"\FileZilla Server.exe", "/reload-config");
        }
        public void SaveAndReload()
        {
            // Save runs first so that the reload reads the newly written file; if Save throws, no
            // reload is started.
            this.Save();
            this.Reload();
        }
        public XDocument GenerateXML()
        {
            return _getXML();
        }

        #endregion 
        #region properties
        // get only
        public ServerSettings Settings
        {
            // There is no setter, so callers change the existing ServerSettings object in place.
            get { return _settings; }
        }
        public List<Group> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }
        public List<User> Users
        {
            get { return _users; }
            set { _users = value; }
        }
        #endregion   
    }
}

/*
 * Keeps a list of distinct port numbers from 1 to 65535 and converts it to and from a
 * space-separated string. The string setter rebuilds the list through addPort, so the same range
 * and duplicate rules apply to both paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace FileZillaConfig.Types
{
    public class PortsList
    {
        #region fields
        private List<int> _ports;
        #endregion
        #region constructors
        public PortsList()
        {
            _ports = new List<int>();
        }
        #endregion
        #region methods
        public void addPort(int port)
        {
            if (port >= 1 && port <= 65535)
            {
                // A port that is already listed is silently ignored, which keeps entries distinct.
                if (_ports.IndexOf(port) == -1)
                    _ports.Add(port);
            }
            else
                throw new Exception("Port value must be integer between 1 and 65535.");
        }
        public bool removePort(int port)
        {
            // Returns false when the port was not in the list.
            return _ports.Remove(port);
        }
        #endregion
        #region properties
        public String portString
        {
            // Joins the ports in insertion order, so [21, 990] gives "21 990".
            get { return String.Join(" ", _ports); }
            set
            {
                // The old list is dropped before parsing. If a token fails to convert or is out of
                // range, the exception leaves only the ports parsed up to that point.
                _ports = new List<int>();

                // Repeated spaces are skipped, so "21  21 990" gives 21 and 990.
                foreach (String port in value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    addPort(Convert.ToInt32(port));
            }
        }
        // get only
        public List<int> List
        {
            get { return _ports; }
        }
        #endregion
    }
}

/*
 * Holds allowed and disallowed IP entries as two plain strings, with no parsing or checking.
 */
using System;

namespace FileZillaConfig.Types
{
    public class IPFilter
    {
        #region fields
        private String _allowed;
        private String _disallowed;
        #endregion
        #region properties
        /// <summary>
        /// Any string is stored as given, and null is accepted.
        /// </summary>
        public String Disallowed
        {
            get { return _disallowed; }
            set { _disallowed = value; }
        }
        public String Allowed
        {
            get { return _allowed; }
            set { _allowed = value; }
        }
        #endregion
    }
}

using FileZillaConfig.Types;
using System;
namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object for additional admin interface settings.
    /// </summary>
    public class Admin
    {
        /// <summary>
        /// Defaults to 14147 and stays there until Port is assigned a value in range.
        /// </summary>
        private int _adminPort = 14147;
        private Password _adminPassword;
        private string _IPBindings;
        private string _IPAddresses;

        public Admin()
        {
            // Created up front so Password is never null when ServerSettings renders it through
            // Password.Get.
            _adminPassword = new Password();
        }

        /// <summary>
        /// Array of allowed IPs for administration. Empty array means all IPs allowed.
        /// </summary>
        public string IPAdresses
        {
            get
            {
                return _IPAddresses;
            }

            set
            {
                _IPAddresses = value;
            }
        }

        /// <summary>
        /// Returns IP bindings
        /// </summary>
        public string IPBindings
        {
            get
            {
                return _IPBindings;
            }

            set
            {
                _IPBindings = value;
            }
        }

        /// <summary>
        /// Returns hashed form of password.
        /// </summary>
        public Password Password
        {
            get
            {
                return _adminPassword;
            }

            set
            {
                _adminPassword = value;
            }
        }

        /// <summary>
        /// Returns admin port.
        /// </summary>
        public int Port
        {
            get
            {
                return _adminPort;
            }

            set
            {
                // Inclusive bounds; a rejected value throws and leaves the previous port
                // unchanged.
                if (value >= 1 && value <= 65535)
                    _adminPort = value;
                else
                    throw new Exception("Value must be integer between 1 and 65535.");
            }
        }
    }
}

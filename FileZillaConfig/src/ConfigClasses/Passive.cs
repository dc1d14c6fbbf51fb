using FileZillaConfig.Types;
using System;
using System.Collections.Generic;
namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Value object structure for passive mode settings.
    /// </summary>
    public class Passive
    {
        private int _rangePortMin;
        private int _rangePortMax;
        private bool _useCustomPortRange;
        private string _customIP;
        private IPMode _customIPMode;
        /// <summary>
        /// Default endpoint that the server queries to discover its external IP address.
        /// </summary>
        private string _externalIPServer = "http://ip.filezilla-project.org/ip.php";
        private bool _noExternalIPLocal = true;

        /// <summary>
        /// Returns or sets IP mode type for remote client connections.
        /// </summary>
        public IPMode CustomIPMode
        {
            get
            {
                return _customIPMode;
            }

            set
            {
                _customIPMode = value;
            }
        }

        /// <summary>
        /// Returns or sets custom IP for remote client connections.
        /// </summary>
        public string CustomIP
        {
            get
            {
                return _customIP;
            }

            set
            {
                _customIP = value;
            }
        }

        /// <summary>
        /// Returns or sets if it will respond with the external IP sent by the server when the client is
        /// connected to a local address.
        /// </summary>
        public bool NoExternalIPOnLocal
        {
            get
            {
                return _noExternalIPLocal;
            }

            set
            {
                _noExternalIPLocal = value;
            }
        }

        /// <summary>
        /// Returns or sets value if custom port range is to be used.
        /// </summary>
        public bool UseCustomPortRange
        {
            get
            {
                return _useCustomPortRange;
            }

            set
            {
                _useCustomPortRange = value;
            }
        }

        /// <summary>
        /// Returns or sets external IP server from which the server requests its external IP address.
        /// </summary>
        public string ExternalIPServer
        {
            get
            {
                return _externalIPServer;
            }

            set
            {
                _externalIPServer = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Passive()
        {

        }

        /// <summary>
        /// Sets port range manually.
        /// </summary>
        /// <param name="min">Starting port</param>
        /// <param name="max">Maximum port</param>
        public void setPortRange(int min, int max)
        {
            // Both ends must lie in 1 to 65535, with min <= max, so a single-port range such as
            // 5000 to 5000 is allowed.
            if (min >= 1 && min <= 65535 &&
                max >= 1 && max <= 65535 &&
                min <= max)
            {
                // Both ends are assigned only after validation, so a rejected call never leaves
                // the range half updated.
                _rangePortMax = max;
                _rangePortMin = min;
            }
            else
                throw new Exception("Value must be integer between 1 and 65535. Also first value has to be lower then or equal to the second one.");
        }

        /// <summary>
        /// Returns dictionary object containing min and max values of port range for passive mode.
        /// </summary>
        public Dictionary<string, int> getPortRange()
        {
            // A new dictionary is returned on each call, so changing it does not alter the stored
            // range; until setPortRange is called, both values are 0.
            Dictionary<string, int> retval = new Dictionary<string, int>();
            retval["min"] = _rangePortMin;
            retval["max"] = _rangePortMax;

            return retval;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Linq;
using FileZillaConfig.Types;
using FileZillaConfig.Helpers;

namespace FileZillaConfig.ConfigClasses
{
    /// <summary>
    /// Speed limt consists of many rules
    /// </summary>
    public class SpeedLimits
    {
        /// <summary>
        /// The overall limits start at 10 but are only written to XML by User.getXML, next to
        /// DlType and UlType, which the constructor sets to NoLimit.
        /// </summary>
        private int _downloadLimit = 10;
        private int _uploadLimit = 10;
        private SpeedLimitType _downloadType;
        private SpeedLimitType _uploadType;
        /// <summary>
        /// Both rule lists are created in the constructor, so they start empty rather than null,
        /// but the setters accept null and _getRules would then throw.
        /// </summary>
        private List<LimitCriteria> _downloadLimitRules;
        private List<LimitCriteria> _uploadLimitRules;
        /// <summary>
        /// Consists of upload limit rules
        /// </summary>
        public List<LimitCriteria> UploadLimitRules
        {
            get { return _uploadLimitRules; }
            set { _uploadLimitRules = value; }
        }

        /// <summary>
        /// Consiste of download limit rules
        /// </summary>
        public List<LimitCriteria> DownloadLimitRules
        {
            get { return _downloadLimitRules; }
            set { _downloadLimitRules = value; }
        }

        /// <summary>
        /// Upload speed limit
        /// </summary>
        public int UploadLimit
        {
            get { return this._uploadLimit; }
            set { _uploadLimit = value; }
        }

        /// <summary>
        /// Download speed limit
        /// </summary>
        public int DownloadLimit
        {
            get { return _downloadLimit; }
            set { _downloadLimit = value; }
        }

        /// <summary>
        /// Upload speed limit type
        /// </summary>
        public SpeedLimitType UploadType
        {
            get { return _uploadType; }
            set { _uploadType = value; }
        }

        /// <summary>
        /// Download speed limit type
        /// </summary>
        public SpeedLimitType DownloadType
        {
            get { return _downloadType; }
            set { _downloadType = value; }
        }

        /// <summary>
        /// Initialize speed limit rules
        /// </summary>
        public SpeedLimits()
        {
            _uploadLimitRules = new List<LimitCriteria>();
            _downloadLimitRules = new List<LimitCriteria>();
            this._downloadType = SpeedLimitType.NoLimit;
            this._uploadType = SpeedLimitType.NoLimit;
        }

        /// <summary>
        /// Generate current Limit rule in XML format
        /// </summary>
        /// <returns>
        /// XML Element
        /// </returns>
        public XElement getXML()
        {
            // Download rules are always written before Upload rules, and an empty list still gives
            // an empty Download or Upload element.
            return new XElement("SpeedLimits",
                _getRules("Download", _downloadLimitRules),
                _getRules("Upload", _uploadLimitRules)
                );
        }

        /// <summary>
        /// Generate 'Download' or 'Upload' element based on their rules
        /// </summary>
        /// <param name="name">Element name</param>
        /// <param name="list">Rules list</param>
        /// <returns>
        /// XML Element
        /// </returns>
        private XElement _getRules(string name, List<LimitCriteria> list)
        {
            //Download | Upload element
            XElement eRule = new XElement(name);

            //Inject child elements of this method
            foreach (LimitCriteria rule in list)
            {
                //Each rule element
                XElement eRuleChild = new XElement("Rule");
                // Speed is written as it stands, with no check of range or sign.
                eRuleChild.Add(new XAttribute("Speed", rule.Speed.ToString()));
                // WeekDays is written as its integer value, so a flags value combining two days
                // gives their sum, for example 1 and 4 give 5.
                eRuleChild.Add(new XElement("Days", Convert.ToInt32(rule.WeekDays).ToString()));
                // Date, From and To are only written when Check accepts them, so a rule can have
                // only Speed and Days.
                if (Check.Date(rule.Date))
                    eRuleChild.Add(new XElement("Date"
                        , new XAttribute("Year", rule.Date.Year.ToString())
                        , new XAttribute("Month", rule.Date.Month.ToString())
                        , new XAttribute("Day", rule.Date.Day.ToString())
                        ));
                if (Check.Time(rule.FromTime))
                    eRuleChild.Add(new XElement("From"
                        , new XAttribute("Hour", rule.FromTime.Hours.ToString())
                        , new XAttribute("Minute", rule.FromTime.Minutes.ToString())
                        , new XAttribute("Second", rule.FromTime.Seconds.ToString())
                        ));
                // ToTime is checked apart from FromTime, so a rule can carry a To element without
                // a From element.
                if (Check.Time(rule.ToTime))
                    eRuleChild.Add(new XElement("To"
                        , new XAttribute("Hour", rule.ToTime.Hours.ToString())
                        , new XAttribute("Minute", rule.ToTime.Minutes.ToString())
                        , new XAttribute("Second", rule.ToTime.Seconds.ToString())
                        ));

                // Rules keep their list order in the output.
                eRule.Add(eRuleChild);
            }

            return eRule;
        }
    }
}

/*
 * Builds Option elements with the form <Option Name="name">value</Option>. The overloads turn
 * ints, enums and booleans into decimal text, so every option value is written as a string.
 */
using System;
using System.Xml.Linq;

namespace FileZillaConfig.Helpers
{
    static class XMLItem
    {
        #region methods
        public static XElement Option(String name, String value)
        {
            return new XElement("Option", value, new XAttribute("Name", name));
        }
        public static XElement Option(String name, int value)
        {
            return new XElement("Option", value.ToString(), new XAttribute("Name", name));
        }
        public static XElement Option(String name, Enum value)
        {
            // Enums are written as their numeric value, so DirList | DirSubdirs becomes 192;
            // Convert.ToInt16 throws OverflowException above 32767.
            String strValue = Convert.ToInt16(value).ToString();

            return new XElement("Option", strValue, new XAttribute("Name", name));
        }
        public static XElement Option(String name, Boolean value)
        {
            // True becomes "1" and false becomes "0".
            String strValue = Convert.ToInt16(value).ToString();

            return new XElement("Option", strValue, new XAttribute("Name", name));
        }
        #endregion
    }
}

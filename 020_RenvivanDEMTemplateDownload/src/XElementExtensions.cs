using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// Reads JSON properties from the XML elements that the JSON reader maps them to.
    /// </summary>
    internal static class XElementExtensions
    {
        /// <summary>
        /// Returns the value of the named JSON string property, or null where it is missing or null.
        /// </summary>
        public static string GetString(this XElement element, string property)
        {
            XElement child = element.XPathSelectElement(string.Format("{0}[@type='string']", property));
            return child == null ? null : child.Value;
        }

        /// <summary>
        /// Reads the named JSON number property; false where it is missing or not a whole number.
        /// </summary>
        public static bool GetLong(this XElement element, string property, out long value)
        {
            XElement child = element.XPathSelectElement(string.Format("{0}[@type='number']", property));
            value = 0;
            return child != null && long.TryParse(child.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}

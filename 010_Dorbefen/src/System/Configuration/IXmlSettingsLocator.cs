using System.Collections;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace System.Configuration
{
    public enum XmlSettingScope
    {
        Undefined,
        Application,
        User
    }

    /// <summary>
    /// Supplies the XML document XmlSettingsProvider reads, and moves from a key node to its value.
    /// </summary>
    public interface IXmlSettingsLocator
    {
        XmlReader Read(XmlSettingScope scope);

        bool MoveTo(XPathNavigator node);
    }

    internal static class HashtableExtensions
    {
        /// <summary>
        /// The only entry that matches, or a default entry (null Value) when none does.
        /// </summary>
        public static DictionaryEntry SingleOrDefault(this Hashtable table, Func<DictionaryEntry, bool> predicate)
        {
            return table.Cast<DictionaryEntry>().SingleOrDefault(predicate);
        }
    }
}

using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a a component of an ADMX or ADML file that
    /// provides friendly named (and optionally an explanation) of the
    /// component.
    /// </summary>
    public class AttributedObject
    {
        public AttributedObject(XmlNode node)
        {
            // displayName is required; a node without it throws when the attribute is
            // dereferenced.
            DisplayName = node.Attributes["displayName"].InnerText;

            XmlAttribute attribute = node.Attributes["explainText"];

            // When explainText is missing both properties become empty rather than null, so
            // callers can test Length safely.
            if (attribute != null)
            ExplainText = ExplainTextRef = attribute.InnerText;
            else
            ExplainText = ExplainTextRef = string.Empty;
        }

        public string DisplayName { get; private set; }

        public string ExplainText { get; protected set; }

        public string ExplainTextRef { get; protected set; }    
    }
}

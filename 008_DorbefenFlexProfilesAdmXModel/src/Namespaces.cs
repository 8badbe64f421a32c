using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents the association of an XML namespace to a local prefix (commonly "inheritor")
    /// such that the visible aliases to the prefix can exist.
    /// </summary>
    public class NamespaceAssociation
    {
        string _prefix;
        string _namespace;

        /// <summary>
        /// Constructor
        /// </summary>
        public NamespaceAssociation(XmlNode node)
        {
            // prefix and namespace are both required; a missing one throws.
            _prefix = node.Attributes["prefix"].InnerText;
            _namespace = node.Attributes["namespace"].InnerText;
        }

        public string Prefix
        {
            get
            {
                return _prefix;
            }
        }

        public string Namespace
        {
            get
            {
                return _namespace;
            }
        }
    }

    /// <summary>
    /// Represents the XML namespace information which defines the rootmost name of
    /// an XML document.
    /// </summary>
    public class Namespaces
    {
        /// <summary>
        /// Stays null when no target element exists, and category resolution then fails.
        /// </summary>
        NamespaceAssociation _target;
        /// <summary>
        /// using entries keep document order, which decides which prefix is matched first.
        /// </summary>
        List<NamespaceAssociation> _using = new List<NamespaceAssociation>();

        /// <summary>
        /// Constructor
        /// </summary>
        public Namespaces(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "target":
                        _target = new NamespaceAssociation(child);
                        break;
                    case "using":
                        _using.Add(new NamespaceAssociation(child));
                        break;
                }
            }
        }

        public NamespaceAssociation Target
        {
            get
            {
                return _target;
            }
        }

        public List<NamespaceAssociation> Using
        {
            get
            {
                return _using;
            }
        }
    }
}

/*
 * Parses the resources section of an ADML file into a string table and a presentation table, and
 * the supportedOn section of an ADMX into nested definition, product and version objects. Policy
 * uses both: LoadString translates ids such as "$(string.X)", Presentations supplies layouts by
 * ID, and SupportedOnTable.Definitions.FindByName resolves supportedOn names. All parsing happens
 * in constructors that walk child nodes by element name and skip names they do not know.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Dorbefen.FlexProfiles.AdmX.Model.Presentation;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public class Resources
    {
        /// <summary>
        /// String ids compare case-insensitively under the invariant culture, so "Name" and "NAME"
        /// are one entry; presentation IDs compare case-sensitively.
        /// </summary>
        private Dictionary<string, string> _strings = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, PolicyPresentation> _presentations = new Dictionary<string, PolicyPresentation>();

        public Resources(XmlNode node)
        {
            foreach (XmlNode resourcesChild in node.ChildNodes)
            {
                string name = resourcesChild.Name;
                switch (name)
                {
                    case "stringTable":
                        foreach (XmlNode stringTableChild in resourcesChild.ChildNodes)
                        {
                            if (stringTableChild.Name != "string")
                                continue;

                            string  attrID = stringTableChild.Attributes["id"].InnerText;
                            string  text = stringTableChild.InnerText;

                            // A repeated id overwrites the earlier text instead of throwing; a
                            // string element without an id attribute throws
                            // NullReferenceException.
                            _strings[attrID] = text;
                        }
                        break;

                    case "presentationTable":
                        foreach (XmlNode stringTableChild in resourcesChild.ChildNodes)
                        {
                            if (stringTableChild.Name != "presentation")
                                continue;

                            PolicyPresentation pp = new PolicyPresentation(stringTableChild);
                            // Keyed by the presentation's own ID; for a duplicate ID the last one
                            // is kept.
                            _presentations[pp.ID] = pp;
                        }
                        break;
                }
            }
        }



        
        /// <summary>
        /// Looks the id up as given, then trims it and unwraps the "$(string." form. For
        /// "$(string.Title)" the substring starts at index 9 with length 15 - 9 - 1 = 5, giving
        /// "Title". When neither form is found, the original untrimmed id is returned, which
        /// callers compare against to detect a miss. A null id throws from the dictionary.
        /// </summary>
        public string LoadString(string id)
        {
            if (_strings.ContainsKey(id))
            {
                return _strings[id];
            }

            string candidateId = id.Trim();
            if (candidateId.StartsWith("$(string.") && candidateId.EndsWith(")"))
            {
                string candidateString = candidateId.Substring("$(string.".Length, candidateId.Length - "$(string.".Length - ")".Length);
                if (_strings.ContainsKey(candidateString))
                {
                    return _strings[candidateString];
                }
            }
            return id;
        }
        public Dictionary<string, string> Strings
        {
            get { return _strings; }
        }
        public Dictionary<string, Presentation.PolicyPresentation> Presentations
        {
            get { return _presentations; }
        }
    }

    class SupportedOnRange
    {
        string _ref;
        long _minVersionIndex;
        long _maxVersionIndex;

        /// <summary>
        /// ref is required. A missing min or max index stays 0, and non-numeric or out-of-range
        /// text makes long.Parse throw.
        /// </summary>
        public SupportedOnRange(XmlNode node)
        {
            _ref = node.Attributes["ref"].InnerText;

            XmlAttribute minVersionIndex = node.Attributes["minVersionIndex"];
            if (minVersionIndex != null)
            {
                _minVersionIndex = long.Parse(minVersionIndex.InnerText);
            }

            XmlAttribute maxVersionIndex = node.Attributes["maxVersionIndex"];
            if (maxVersionIndex != null)
            {
                _maxVersionIndex = long.Parse(maxVersionIndex.InnerText);
            }
        }
    }

    /// <summary>
    /// Collects range and reference children of an or element in document order; other child names
    /// are skipped.
    /// </summary>
    class SupportedOrCondition
    {
        List<string> _references = new List<string>();
        List<SupportedOnRange> _ranges = new List<SupportedOnRange>();

        public SupportedOrCondition(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch(child.Name)
                {
                    case "range":
                        _ranges.Add(new SupportedOnRange(child));
                        break;
                    case "reference":
                        _references.Add(child.Attributes["ref"].InnerText);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Same parsing as SupportedOrCondition, for an and element.
    /// </summary>
    class SupportedAndCondition
    {
        List<string> _references = new List<string>();
        List<SupportedOnRange> _ranges = new List<SupportedOnRange>();

        public SupportedAndCondition(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch(child.Name)
                {
                    case "range":
                        _ranges.Add(new SupportedOnRange(child));
                        break;
                    case "reference":
                        _references.Add(child.Attributes["ref"].InnerText);
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Keeps the text exactly as given. Nothing here resolves "$(string." references, so display
    /// names stay ids until LoadString is applied.
    /// </summary>
    public class StringReference
    {
        string _value;

        public StringReference(string str)
        {
            _value = str;
        }

        public string Value
        {
            get { return _value; }
        }
    }

    public class SupportedOnDefinition
    {
        string  _name;
        string  _displayName;

        SupportedOrCondition _or;
        SupportedAndCondition _and;

        /// <summary>
        /// name and displayName are required; the display name is kept as an id for later
        /// translation. If several or and children appear, the last of each kind is kept.
        /// </summary>
        public SupportedOnDefinition(XmlNode node)
        {
            _name = node.Attributes["name"].InnerText;
            _displayName = new StringReference(node.Attributes["displayName"].InnerText).Value;

            foreach (XmlNode childSodef in node.ChildNodes)
            {
                string operationalName = childSodef.Name;
                switch (operationalName)
                {
                    case "or":
                        _or = new SupportedOrCondition(childSodef);
                        break;
                    case "and":
                        _and = new SupportedAndCondition(childSodef);
                        break;
                }
            }
        }
        public string Name
        {
            get { return _name; }
        }
        public string DisplayName
        {
            get { return _displayName; }
        }
    }

    public class SupportedOnDefinitions : List<SupportedOnDefinition>
    {
        public SupportedOnDefinitions(XmlNode node)
        {
            foreach (XmlNode sodefChildDefinition in node.ChildNodes)
            {
                string operationalName = sodefChildDefinition.Name;
                switch (operationalName)
                {
                    case "definition":
                        Add(new SupportedOnDefinition(sodefChildDefinition));
                        break;
                }
            }
        }

        /// <summary>
        /// Linear, case-insensitive search that returns the first match, or null when none matches;
        /// Policy relies on the null to fall through to its other lookups.
        /// </summary>
        public SupportedOnDefinition FindByName(string name)
        {
            foreach (var item in this)
            {
                if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }
    }

    class SupportedMinorVersion
    {
        string          _name;
        StringReference _displayName;
        long            _versionIndex;

        /// <summary>
        /// name, displayName and versionIndex are required, and versionIndex must parse as a long.
        /// </summary>
        public SupportedMinorVersion(XmlNode node)
        {
            _name = node.Attributes["name"].InnerText;
            _displayName = new StringReference(node.Attributes["displayName"].InnerText);
            _versionIndex = long.Parse(node.Attributes["versionIndex"].InnerText);
        }
    }

    class SupportedMajorVersion
    {
        string          _name;
        StringReference _displayName;
        long            _versionIndex;
        List<SupportedMinorVersion> _minorVersions = new List<SupportedMinorVersion>();


        /// <summary>
        /// Same attribute rules as SupportedMinorVersion, plus one entry per minorVersion child in
        /// document order.
        /// </summary>
        public SupportedMajorVersion(XmlNode node)
        {
            _name = node.Attributes["name"].InnerText;
            _displayName = new StringReference(node.Attributes["displayName"].InnerText);
            _versionIndex = long.Parse(node.Attributes["versionIndex"].InnerText);

            foreach (XmlNode child in node.ChildNodes)
            {
                string name = child.Name;
                switch (name)
                {
                    case "minorVersion":
                        _minorVersions.Add(new SupportedMinorVersion(child));
                        break;
                }
            }
        }
    }

    class SupportedProduct
    {
        string          _name;
        StringReference _displayName;
        List<SupportedMajorVersion> _majorVersions = new List<SupportedMajorVersion>();

        /// <summary>
        /// name and displayName are required; each majorVersion child becomes an entry.
        /// </summary>
        public SupportedProduct(XmlNode node)
        {
            _name = node.Attributes["name"].InnerText;
            _displayName = new StringReference(node.Attributes["displayName"].InnerText);

            foreach (XmlNode child in node.ChildNodes)
            {
                string name = child.Name;
                switch (name)
                {
                    case "majorVersion":
                        _majorVersions.Add(new SupportedMajorVersion(child));
                        break;
                }
            }
        }
    }

    class SupportedProducts
    {
        List<SupportedProduct> _products = new List<SupportedProduct>();

        public SupportedProducts(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                string name = child.Name;
                switch (name)
                {
                    case "product":
                        _products.Add(new SupportedProduct(child));
                        break;
                }
            }
        }
    }



    /// <summary>
    /// Definitions stays null when the node has no definitions child, which is why Policy checks it
    /// before FindByName; a second definitions child replaces the first.
    /// </summary>
    public class SupportedOnTable
    {
        SupportedOnDefinitions _definitions;
        SupportedProducts _products;

        public SupportedOnTable(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                string name = child.Name;
                switch(name)
                {
                    case "definitions":
                        _definitions = new SupportedOnDefinitions(child);
                        break;
                    case "products":
                        _products = new SupportedProducts(child);
                        break;
                }
            }
        }

        public SupportedOnDefinitions Definitions
        {
            get { return _definitions; }
        }
    }
}

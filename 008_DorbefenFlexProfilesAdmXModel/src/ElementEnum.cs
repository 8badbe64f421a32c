using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
       public class EnumerationElementItem
        {
            string _name;
            /// <summary>
            /// Left null by the constructor; it is filled in only when something assigns
            /// DisplayName after localization.
            /// </summary>
            string _displayName;
            Value _value;
            ValueList _valueList;
            public EnumerationElementItem(XmlNode node) 
            {
                // Name is taken from the displayName attribute, so it holds the resource reference
                // rather than localized text until DisplayName is set.
                _name = node.Attributes["displayName"].InnerText;

                foreach (XmlNode child in node.ChildNodes)
                {
                    // The semantics and semanticGroup are skipped since these
                    // refer to extended GPO settings not exposed by Microsoft.
                    switch (child.Name)
                    {
                        // An item normally has either a value or a valueList; whichever is missing
                        // stays null.
                        case "value":
                            _value = new Value(child);
                            break;
                        case "valueList":
                            _valueList = new ValueList(child);
                            break;
                    }
                }
            }
            /// <summary>
            ///  Internal unique name.
            /// </summary>
            public string Name
            {
                get
                {
                    return _name;
                }
            }
            /// <summary>
            /// The Localized string, i.e. displayName is a referenceto
            /// the localized displayed string. Use this to actually lookup
            /// the displayed string.
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
                set           
                {       
                    _displayName = value;
                }
            }
            /// <summary>
            ///  Value of the setting when selected
            /// </summary>
            public Value Value
            {
                get
                {
                    return _value;
                }
            }
            /// <summary>
            ///  If _value does not define a single setting,
            ///  this contains a set of value identifiers to
            ///  process along with the initial setting identifier.
            /// </summary>
            public ValueList ValueList
            {
                get
                {
                    return _valueList;
                }
            }
        }
    /// <summary>
    /// Represents an "enumeration" value type settings element in a policy.
    /// </summary>
    public class ElementEnum : IElement
    {
        bool _required;
        /// <summary>
        /// Items keep document order, which is the order the options are presented in.
        /// </summary>
        List<EnumerationElementItem> _items = new List<EnumerationElementItem>();

        /// <summary>
        /// CTOR
        /// </summary>
        public ElementEnum(XmlNode node)
            : base(node)
        {
            
            XmlAttribute attribute = node.Attributes["required"];
            if (attribute != null)
                _required = Utility.ParseBoolValue(attribute);

            foreach (XmlNode enumItemNode in node.ChildNodes)
            {
                // Only item children are collected; text, comments and other elements are skipped.
                if (enumItemNode.Name != "item")
                    continue;

                _items.Add(new EnumerationElementItem(enumItemNode));
            }
        }

        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_Enum;
            }
        }

        public bool Required
        {
            get
            {
                return _required;
            }
        }
        /// <summary>
        /// List of possible options (that can be selected from a drop-down, for example).
        /// </summary>
        public List<EnumerationElementItem> Items
        {
            get
            {
                return _items;
            }
        }
    }
}

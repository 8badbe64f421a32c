/*
 * Reads a combo box from its presentation XML node: a noSort attribute plus label, default and
 * suggestion children. SetPolicyElement later links the box to a text policy element. The filter
 * search looks at the label and at every suggestion, but not at the default.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class ComboBox : Element
    {
        private string _defaultValue;
        private ElementText _element;
        private string _label;
        /// <summary>
        /// Stays false unless a noSort attribute is present, in which case Utility.ParseBoolValue
        /// decides it.
        /// </summary>
        private bool _noSort;
        /// <summary>
        /// Kept in document order, and every suggestion child adds one entry, duplicates included.
        /// </summary>
        private List<string> _suggestions = new List<string>();

        public ComboBox(XmlNode node) : base(node)
        {
            XmlAttribute attribute = node.Attributes["noSort"];
            if (attribute != null)
            {
                this._noSort = Utility.ParseBoolValue(attribute);
            }
            // Children other than label, default and suggestion are ignored. If a label or default
            // child repeats, the later one overwrites the earlier.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "label":
                        this._label = childNode.InnerText;
                        break;

                    case "default":
                        this._defaultValue = childNode.InnerText;
                        break;

                    case "suggestion":
                        this._suggestions.Add(childNode.InnerText);
                        break;
                }
            }
        }

        public string DefaultValue
        {
            get
            {
                return this._defaultValue;
            }
        }

        public ElementText Element
        {
            get
            {
                return this._element;
            }
        }

        public string Label
        {
            get
            {
                return this._label;
            }
        }

        public bool NoSort
        {
            get
            {
                return this._noSort;
            }
        }

        /// <summary>
        /// Returns the field itself, so changes a caller makes to the list show up in this
        /// instance.
        /// </summary>
        public List<string> Suggestions
        {
            get
            {
                return this._suggestions;
            }
        }

        public override bool ContainsSubString(string filterText)
        {
            // IndexOf gives -1 when the text is absent. For the label "User name" and the filter
            // "NAME" it gives 5, so the box matches; an empty filter gives 0 and matches any
            // label.
            if (!(-1).Equals(this._label.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            // Stops at the first suggestion that contains the filter text.
            foreach (string str in this._suggestions)
            {
                if (!(-1).Equals(str.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }

        public override void SetPolicyElement(Model.IElement policyElement)
        {
            // The field is overwritten before the check, so an element that is not an ElementText
            // leaves it null and then throws.
            this._element = policyElement as ElementText;
            if (this._element == null)
            {
                throw new Exception($"Invalid policy element was assigned to ComboBox");
            }
        }
    }
}

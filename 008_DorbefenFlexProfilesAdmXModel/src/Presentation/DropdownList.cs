/*
 * Reads a drop-down list from its XML node, taking the noSort and defaultItem attributes and using
 * the inner text as its caption. SetPolicyElement binds it to an enum policy element.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    public class DropdownList : Element
    {
        /// <summary>
        /// Stays 0 when defaultItem is missing or empty. "2" parses to 2, while non-numeric text
        /// makes long.Parse throw.
        /// </summary>
        private long _defaultItem = 0L;
        private ElementEnum _element;
        private bool _noSort = false;
        private string _text = "";

        public DropdownList(XmlNode node) : base(node)
        {
            XmlAttribute attribute = node.Attributes["noSort"];
            if (attribute != null)
            {
                this._noSort = Utility.ParseBoolValue(attribute);
            }
            attribute = node.Attributes["defaultItem"];
            if ((attribute != null) && (attribute.InnerText.Length > 0))
            {
                this._defaultItem = long.Parse(attribute.InnerText);
            }
            this._text = node.InnerText;
        }

        public ElementEnum Element
        {
            get
            {
                return this._element;
            }
        }

        public long DefaultItem
        {
            get
            {
                return this._defaultItem;
            }
        }

        public bool NoSort
        {
            get
            {
                return this._noSort;
            }
        }

        public string Text
        {
            get
            {
                return this._text;
            }
        }

        public override bool ContainsSubString(string filterText)
        {
            // Matches anywhere in the caption, ignoring case: "Mode" in "Select mode" gives index
            // 7, so the list matches.
            if (!(-1).Equals(this._text.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public override void SetPolicyElement(Model.IElement policyElement)
        {
            // An element that is not an ElementEnum is rejected. By then the field has already
            // been overwritten with null.
            this._element = policyElement as ElementEnum;
            if (this._element == null)
            {
                throw new Exception($"Invalid policy element was assigned to DropdownList");
            }
        }
    }
}

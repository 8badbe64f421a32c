/*
 * Holds a list box read from an XML node and uses the node's inner text as the caption the filter
 * searches. SetPolicyElement links the box to a list policy element.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    public class ListBox : Element
    {
        private string _text = "";
        private ElementList _element;

        public ListBox(XmlNode node) : base(node)
        {
            // InnerText takes the text of every descendant, not only the direct text.
            this._text = node.InnerText;
        }

        public ElementList Element
        {
            get
            {
                return this._element;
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
            if (!(-1).Equals(this._text.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public override void SetPolicyElement(Model.IElement policyElement)
        {
            // Only an ElementList is accepted. Anything else leaves the field null and throws.
            this._element = policyElement as ElementList;
            if (this._element == null)
            {
                throw new Exception($"Invalid policy element was assigned to ListBox");
            }
        }
    }
}

/*
 * Reads a multi-line text box whose label is the node's inner text. SetPolicyElement ties the box
 * to a multi-text policy element.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    public class MultiTextBox : Element
    {
        private ElementMultiText _element;
        private string _label;

        public MultiTextBox(XmlNode node) : base(node)
        {
            this._label = node.InnerText;
        }

        public ElementMultiText Element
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

        public override bool ContainsSubString(string filterText)
        {
            // Searches only the label, ignoring case, so no other content of the box is matched.
            if (!(-1).Equals(this._label.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public override void SetPolicyElement(Model.IElement policyElement)
        {
            // Any element that is not an ElementMultiText throws, after the field has been set to
            // null.
            this._element = policyElement as ElementMultiText;
            if (this._element == null)
            {
                throw new Exception($"Invalid policy element was assigned to MultiTextBox");
            }
        }
    }
}

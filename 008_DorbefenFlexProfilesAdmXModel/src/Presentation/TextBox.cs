/*
 * Reads a single-line text box from the label and defaultValue children of its XML node.
 * SetPolicyElement binds it to a text policy element, and filtering looks at the label only.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    public class TextBox : Element
    {
        private string _defaultValue;
        private ElementText _element;
        private string _label;

        public TextBox(XmlNode node) : base(node)
        {
            // Other children are skipped, and if a child repeats, the last one wins. With no
            // defaultValue child, DefaultValue stays null.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "label":
                        this._label = childNode.InnerText;
                        break;

                    case "defaultValue":
                        this._defaultValue = childNode.InnerText;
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

        public override bool ContainsSubString(string filterText)
        {
            if (!(-1).Equals(this._label.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public override void SetPolicyElement(Model.IElement policyElement)
        {
            // An element that is not an ElementText throws, after the field has already been set
            // to null.
            this._element = policyElement as ElementText;
            if (this._element == null)
            {
                throw new Exception($"Invalid policy element was assigned to TextBox");
            }
        }
    }
}

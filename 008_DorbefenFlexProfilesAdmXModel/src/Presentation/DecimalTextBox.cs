/*
 * Reads a numeric text box from its XML node: optional defaultValue, spin and spinStep attributes,
 * with the node's inner text as its label. SetPolicyElement then links the box to either a text
 * policy element or a decimal policy element, and a successful call fills one of the Text or
 * Decimal properties.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    public class DecimalTextBox : Element
    {
        /// <summary>
        /// Used when the defaultValue attribute is absent or empty. A value such as "-1", or one
        /// above uint.MaxValue, makes uint.Parse throw.
        /// </summary>
        private uint _defaultValue = 1;
        private ElementDecimal _elementDecimal;
        private ElementText _elementText;
        /// <summary>
        /// Spin stays on with a step of 1 unless the attributes say otherwise.
        /// </summary>
        private bool _spin = true;
        private uint _spinStep = 1;
        private string _text = "";

        public DecimalTextBox(XmlNode node) : base(node)
        {
            XmlAttribute attribute = node.Attributes["defaultValue"];
            if ((attribute != null) && (attribute.InnerText.Length > 0))
            {
                this._defaultValue = uint.Parse(attribute.InnerText);
            }
            attribute = node.Attributes["spin"];
            if (attribute != null)
            {
                this._spin = Utility.ParseBoolValue(attribute);
            }
            attribute = node.Attributes["spinStep"];
            // Unlike defaultValue, an empty spinStep attribute is not skipped and goes straight to
            // uint.Parse.
            if (attribute != null)
            {
                this._spinStep = uint.Parse(attribute.InnerText);
            }
            // InnerText joins the text of all descendant nodes, and the result becomes the Label
            // that the filter searches.
            this._text = node.InnerText;
        }

        public ElementDecimal Decimal
        {
            get
            {
                return this._elementDecimal;
            }
        }

        public uint DefaultValue
        {
            get
            {
                return this._defaultValue;
            }
        }

        public string Label
        {
            get
            {
                return this._text;
            }
        }

        public bool Spin
        {
            get
            {
                return this._spin;
            }
        }

        public uint SpinStep
        {
            get
            {
                return this._spinStep;
            }
        }

        public ElementText Text
        {
            get
            {
                return this._elementText;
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
            // ElementText is tried first. When it matches, _elementDecimal keeps its earlier
            // value, so callers check which of the two properties is non-null.
            this._elementText = policyElement as ElementText;
            if (this._elementText == null)
            {
                this._elementDecimal = policyElement as ElementDecimal;
                if (this._elementDecimal == null)
                {
                    throw new Exception($"Invalid policy element was assigned to DecimalTextBox");
                }
            }
        }
    }
}

namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;
    using System.Xml;

    /// <summary>
    /// Same as DecimalTextBox but with 64-bit unsigned values, and it binds to ElementLongDecimal
    /// instead of ElementDecimal.
    /// </summary>
    public class LongDecimalTextBox : Element
    {
        private ulong _defaultValue = 1L;
        private ElementLongDecimal _elementDecimal;
        private ElementText _elementText;
        private bool _spin = true;
        private ulong _spinStep = 1L;
        private string _text = "";

        public LongDecimalTextBox(XmlNode node) : base(node)
        {
            XmlAttribute attribute = node.Attributes["defaultValue"];
            // An empty attribute keeps the default of 1; ulong.Parse accepts up to
            // 18446744073709551615 and throws on negatives.
            if ((attribute != null) && (attribute.InnerText.Length > 0))
            {
                this._defaultValue = ulong.Parse(attribute.InnerText);
            }
            attribute = node.Attributes["spin"];
            if (attribute != null)
            {
                this._spin = Utility.ParseBoolValue(attribute);
            }
            attribute = node.Attributes["spinStep"];
            // An empty spinStep attribute is parsed rather than skipped and throws.
            if (attribute != null)
            {
                this._spinStep = ulong.Parse(attribute.InnerText);
            }
            this._text = node.InnerText;
        }

        public ElementLongDecimal Decimal
        {
            get
            {
                return this._elementDecimal;
            }
        }

        public ulong DefaultValue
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

        public ulong SpinStep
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
            // The text value wins over the long decimal value; whichever cast fails leaves its
            // field null, and both failing throws.
            this._elementText = policyElement as ElementText;
            if (this._elementText == null)
            {
                this._elementDecimal = policyElement as ElementLongDecimal;
                if (this._elementDecimal == null)
                {
                    throw new Exception($"Invalid policy element was assigned to LongDecimalTextBox");
                }
            }
        }
    }
}

/*
 * Reads a multiText policy element's limits and flags from optional attributes, keeping defaults
 * when an attribute is missing. The defaults are no practical limit on the number of strings, 1023
 * characters per string, and required and soft both false.
 */
using System;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a multi-part user-entered value elemenet type.
    /// </summary>
    public class ElementMultiText : IElement
    {
        /// <summary>
        /// Int32.MaxValue is the no-limit fallback used when maxStrings is absent.
        /// </summary>
        int _maxStrings = Int32.MaxValue;
        int _maxLength = 1023;
        bool _required;
        bool _soft;

        public ElementMultiText(XmlNode node)
            : base(node)
        {
            XmlAttribute attribute = node.Attributes["maxStrings"];

            if (attribute != null)
            {
                // Int32.Parse throws FormatException for text such as "ten" and OverflowException
                // for values beyond Int32 range such as 3000000000, which fails the whole element.
                // It parses using the current culture.
                _maxStrings = Int32.Parse(attribute.InnerText);
            }
            
            attribute = node.Attributes["maxLength"];
            if (attribute != null)
            {
                _maxLength = Int32.Parse(attribute.InnerText);
            }

            attribute = node.Attributes["required"];
            if (attribute != null)
                _required = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["soft"];
            if (attribute != null)
                _soft = Utility.ParseBoolValue(attribute);
        }

        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_MultiText;
            }
        }
        /// <summary>
        /// Maximum values for each setting
        /// </summary>
        public int MaxStrings
        {
            get
            {
                return _maxStrings;
            }
        }
        /// <summary>
        /// Maximum length for each value (UI purpose)
        /// </summary>
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
        }

        public bool Required
        {
            get
            {
                return _required;
            }
        }

        public bool Soft
        {
            get
            {
                return _soft;
            }
        }
    }
}

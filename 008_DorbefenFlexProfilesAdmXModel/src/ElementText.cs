/*
 * Reads a text policy element. The required, soft and expandable flags default to false and
 * maxLength to 1023 characters, each replaced only when the matching attribute exists.
 */
using System;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a string element type 
    /// </summary>
    public class ElementText : IElement
    {
        bool _required;
        /// <summary>
        /// 1023 is only the fallback; nothing here bounds an explicit maxLength, so zero or
        /// negative values are stored as given.
        /// </summary>
        int _maxLength = 1023;
        bool _soft;
        bool _expandable;

        public ElementText(XmlNode node)
            : base(node)
        {
            XmlAttribute attribute = node.Attributes["required"];
            if (attribute != null)
                _required = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["soft"];
            if (attribute != null)
                _soft = Utility.ParseBoolValue(attribute);
                
                
            attribute = node.Attributes["maxLength"];
            if (attribute != null)
            {
                // This uses Int32.Parse rather than a Utility helper, so a non-numeric or
                // out-of-range value throws and stops construction of this element and of the
                // enclosing Elements list.
                _maxLength = Int32.Parse(attribute.InnerText);
            }

            attribute = node.Attributes["expandable"];
            if (attribute != null)
            {
                _expandable = Utility.ParseBoolValue(attribute);
            }
        }

        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_Text;
            }
        }
        /// <summary>
        /// Must be non-empty in the GPME 
        /// </summary>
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

        public bool Expandable
        {
            get
            {
                return _expandable;
            }
        }
        /// <summary>
        /// Maximum length, for UI purposes.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
        }
    }
}

using System;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a 32-bit unsigned number (registry decimal) value type for policies.
    /// </summary>
    public class ElementDecimal : IElement
    {
        bool _required;
        UInt32 _minValue = 0;
        /// <summary>
        /// Defaults apply only when the attribute is missing: min 0, max 9999.
        /// </summary>
        UInt32 _maxValue = 9999;
        bool _storeAsText;
        bool _soft;

        /// <summary>
        /// Never assigned in this class, so Presentation stays null unless set by other code.
        /// </summary>
        DecimalTextBox _presentation;

        public ElementDecimal(XmlNode node)
            : base(node)
        {
            // defaultValue is deprecated so not supported.

            XmlAttribute attribute = node.Attributes["required"];
            if (attribute != null)
                _required = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["minValue"];
            if (attribute != null)
                _minValue = Utility.ParseUInt32_Min(attribute);

            attribute = node.Attributes["maxValue"];
            if (attribute != null)
                _maxValue = Utility.ParseUInt32_Max(attribute);

            attribute = node.Attributes["storeAsText"];
            if (attribute != null)
            {
                _storeAsText = Utility.ParseBoolValue(attribute);
            }

            attribute = node.Attributes["soft"];
            if (attribute != null)
            {
                _soft = Utility.ParseBoolValue(attribute);
            }
        }

        /// <summary>
        /// Return an enumerator to identify the value type of the
        /// element settings.
        /// </summary>
        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_Decimal;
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
        /// Smallest decimal value allowed
        /// </summary>
        public uint MinValue
        {
            get
            {
                return _minValue;
            }
        }
        /// <summary>
        /// Largest decimal value allowed.
        /// </summary>
        public uint MaxValue
        {
            get
            {
                return _maxValue;
            }
        }

     
        public bool StoreAsText
        {
            get
            {
                return _storeAsText;
            }
        }

        public bool Soft
        {
            get
            {
                return _soft;
            }
        }
        
        /// <summary>
        /// Presentation template object (null if no associated presentation).
        /// </summary>
        public DecimalTextBox Presentation
        {
            get
            {
                return _presentation;
            }
        }
    }
}

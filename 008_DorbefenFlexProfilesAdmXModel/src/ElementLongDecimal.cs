/*
 * Reads a longDecimal policy element into 64-bit minimum and maximum bounds plus required,
 * storeAsText and soft flags, each taken from an optional attribute of the same name. The id, key
 * and value name come from the IElement base constructor.
 */
using System;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a 64-bit unsigned number (registry decimal) value type for policies.
    /// </summary>
    public class ElementLongDecimal : IElement
    {
        bool _required;
        UInt64 _minValue = 0;
        /// <summary>
        /// The defaults 0 and 9999 apply whenever minValue or maxValue is missing, so a node with
        /// only minValue="100" yields the range 100 to 9999.
        /// </summary>
        UInt64 _maxValue = 9999;
        bool _storeAsText;
        bool _soft;


        public ElementLongDecimal(XmlNode node)
            : base(node)
        {

            XmlAttribute attribute = node.Attributes["required"];
            // An absent attribute leaves the flag false; the same holds for storeAsText and soft
            // below.
            if (attribute != null)
                _required = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["minValue"];
            if (attribute != null)
                _minValue = Utility.ParseUInt64_Min(attribute);

            attribute = node.Attributes["maxValue"];
            if (attribute != null)
                _maxValue = Utility.ParseUInt64_Max(attribute);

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
                // Callers can switch on Type to pick the concrete class before casting an IElement
                // taken from an Elements list.
                return ElementType.ElementType_LongDecimal;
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
        public ulong MinValue
        {
            get
            {
                return _minValue;
            }
        }
        /// <summary>
        /// Largest decimal value allowed.
        /// </summary>
        public ulong MaxValue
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

    }
}

using System;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a list element setting type.
    /// </summary>
    public class ElementList : IElement
    {
        /// <summary>
        /// Stays null, not empty, when valuePrefix is absent.
        /// </summary>
        string _valuePrefix;
        bool _additive;
        bool _expandable;
        bool _explicitValue;

        /// <summary>
        /// CTOR
        /// </summary>
        public ElementList(XmlNode node)
            : base(node)
        {

            XmlAttribute attribute = node.Attributes["valuePrefix"];
            if (attribute != null)
                _valuePrefix = attribute.InnerText;

            attribute = node.Attributes["additive"];
            if (attribute != null)
                _additive = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["expandable"];
            if (attribute != null)
                _expandable = Utility.ParseBoolValue(attribute);

            attribute = node.Attributes["explicitValue"];
            if (attribute != null)
            {
                // The flag is parsed through Utility, but the conflict test below reads the raw
                // text and recognizes only "true" or "1".
                _explicitValue = Utility.ParseBoolValue(attribute);
                if (attribute.InnerText.Equals("true", StringComparison.OrdinalIgnoreCase)
                    || attribute.InnerText.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    // This check sees valuePrefix only because that attribute is read earlier in
                    // the constructor.
                    if (!string.IsNullOrEmpty(_valuePrefix))
                        throw new Exception("ADMX syntax prohibits using ExplicitValue with ValuePrefix set");
                }
            }
        }


        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_List;
            }
        }
        /// <summary>
        /// Each value item have this prefixed.
        /// </summary>
        public string ValuePrefix
        {
            get
            {
                return _valuePrefix;
            }
        }

        public bool Additive
        {
            get
            {
                return _additive;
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
        /// When true, use the names of the values (i.e true) as the value names.
        /// </summary>
        /// <remarks>
        /// This is for scenarios where the list of settings need to be defined by
        /// a 3rd party application for each platform (you don't need ot enumerate
        /// all possible values).
        /// </remarks>
        public bool ExplicitValue
        {
            get
            {
                return _explicitValue;
            }
        }
    }
}

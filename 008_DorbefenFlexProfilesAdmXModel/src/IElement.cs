using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Base class for the alternative element types that denote
    /// meta-data of settings.
    /// </summary>
    public abstract class IElement
    {
        public abstract ElementType Type { get; }

        /// <summary>
        /// Optional attributes default to empty strings, never null, so the Length and StartsWith
        /// checks below need no null guard.
        /// </summary>
        string _id = "";
        string _clientExtension = "";
        string _key = "";
        string _valueName = "";

        /// <summary>
        /// CTOR
        /// </summary>
        public IElement(XmlNode node)
        {
            // id is required; a missing id throws here.
            _id = node.Attributes["id"].InnerText;

            XmlAttribute attribute = node.Attributes["clientExtension"];
            if (attribute != null)
                _clientExtension = attribute.InnerText;

            attribute = node.Attributes["key"];
            if (attribute != null)
                _key = attribute.InnerText;

            attribute = node.Attributes["valueName"];
            if (attribute != null)
                _valueName = attribute.InnerText;
        }

        /// <summary>
        /// This is currently used to prune policies with elements that are not actually
        /// supported in FlexProfiles.
        /// </summary>
        public bool IsSupported(ref IgnoreReasons reason)
        {
            // GPPrefSnapin can't include entries that use client extensions.
            if (_clientExtension.Length > 0)
            {
                // A client extension rules the element out even when its key is in a supported
                // location.
                reason = IgnoreReasons.ClientSideExtensionIsNotSupported;
                return false;
            }
            // Extended stuff meaning can't be understood that we can't include.
            if (!Model.Locations.IsGpoLocation(_key))
            {
                reason = IgnoreReasons.UnsupportedRegistryLocation;
                return false;
            }
            return true;
        }

        public string ID
        {
            get
            {
                return _id;
            }
        }

        public string ClientExtension
        {
            get
            {
                return _clientExtension;
            }
        }
        /// <summary>
        /// Registry key (location)
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
        }

        /// <summary>
        /// Name of the associated valeu
        /// </summary>
        public string ValueName
        {
            get
            {
                return _valueName;
            }
        }
    }
}

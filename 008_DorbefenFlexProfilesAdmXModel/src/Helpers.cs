/*
 * Reads policy elements from an ADMX document into Policy objects and then resolves their
 * references in stages. The constructor reads attributes and children. ResolveNames rewrites the
 * parent category. ResolveSupportedOn and ResolveExternalSupportedOn turn the supportedOn
 * reference into display text, LocalizeStrings swaps ids for ADML strings, and
 * ResolvePresentations binds a presentation layout to the policy's elements. These steps share the
 * private fields, so order matters: LocalizeStrings reads the display text and external flag that
 * ResolveSupportedOn leaves behind. IsPolicySupported and AnyKeyInGpoLocation classify a parsed
 * policy, and IgnoreReasonsSerializer turns the reason reported into a label.
 */
using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public class IgnoreReasonsSerializer
    {
        /// <summary>
        /// Short label for a reason; Unknown and any value not listed share the default branch and
        /// both give "Unknown".
        /// </summary>
        public static string ToString(IgnoreReasons r)
        {
            switch (r)
            {
                case IgnoreReasons.Unknown:
                default:
                    return "Unknown";
                case IgnoreReasons.ClientSideExtensionIsNotSupported:
                    return "Client-side extensions are not supported";
                case IgnoreReasons.UnsupportedRegistryLocation:
                    return "Unsupported registry location(s)";
                case IgnoreReasons.NonReferencedCategoriesFound:
                    return "None of the categories are referenced";
                case IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies:
                    return "No policies or categories found";
                case IgnoreReasons.InvalidGroupPolicyDefinition:
                    return "Invalid group policy definition";
                case IgnoreReasons.NonUniqueTargetNamespace:
                    return "Non-unique target namespace";
            }
        }

        /// <summary>
        /// Validation wording of the same reasons: four labels differ from ToString (client
        /// extension, registry location, no content, namespace) and the other two match it.
        /// </summary>
        public static string ToStringOfValidation(IgnoreReasons r)
        {
            switch (r)
            {
                case IgnoreReasons.Unknown:
                default:
                    return "Unknown";
                case IgnoreReasons.ClientSideExtensionIsNotSupported:
                    return "Only contains unsupported settings (GP CSE)";
                case IgnoreReasons.UnsupportedRegistryLocation:
                    return "Only contains unsupported registry location(s)";
                case IgnoreReasons.NonReferencedCategoriesFound:
                    return "None of the categories are referenced";
                case IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies:
                    return "No policies and/or categories found";
                case IgnoreReasons.InvalidGroupPolicyDefinition:
                    return "Invalid group policy definition";
                case IgnoreReasons.NonUniqueTargetNamespace:
                    return "Target namespace clash with ";
            }
        }
    }


    /// <summary>
    /// One parsed policy. The constructor fills most fields; later Resolve and Localize calls
    /// overwrite the supportedOn text and the presentation, and PathToRootCategory is set from
    /// outside.
    /// </summary>
    public class Policy : ReferencingObject
    {
        #region Private Fields
        private string _pathToRootCategory;
        private string _pathToRootCategoryHumanReadable;
        private string _nameString;
        private string _name;

        /// <summary>
        /// Raw ref attribute of the supportedOn child, either "prefix:name" or a bare name; stays
        /// null when the node has no supportedOn child.
        /// </summary>
        private string _supportedOnRef;
        /// <summary>
        /// Set by ResolveSupportedOn when the ref matched a using namespace; LocalizeStrings then
        /// leaves the display text alone.
        /// </summary>
        private bool _externallyDefinedSupportedOn;
        /// <summary>
        /// Depending on which step ran last this holds the raw ref, a local definition's
        /// display-name id, a "namespace:name" pair, or the localized text.
        /// </summary>
        private string _supportedOnDisplayName;

        private string _class;   // "Machine"/"User"
        private Value _enabledValue;
        private Value _disabledValue;
        private ValueList _enabledList;
        private ValueList _disabledList;
        private string _presentationRef;
        private string _key;
        private bool _valueNameExists;
        private string _valueName;
        /// <summary>
        /// Empty rather than null when the attribute is absent, so IsPolicySupported can test
        /// Length without a null check.
        /// </summary>
        private string _clientExtension;
        private Elements _elements;
        private Presentation.PolicyPresentation _presentation;
        /// <summary>
        /// Taken from the AdmL passed to LocalizeStrings; null until then.
        /// </summary>
        private XmlDocument _debugAdmL;
        private string _debugAdmLPath;
        #endregion

        /// <summary>
        /// The name, class and key attributes are required: a missing one makes the indexer return
        /// null and InnerText throw NullReferenceException. Unknown child names are skipped, and a
        /// repeated child replaces the earlier result.
        /// </summary>
        public Policy(XmlDocument debugXmlAdmX, string debugPathAdmx, XmlNode node, AdmX admx) : base(debugXmlAdmX, debugPathAdmx, node)
        {
            Node = node;
            AdmX = admx;

            _name = node.Attributes["name"].InnerText;
            _class = node.Attributes["class"].InnerText;
            _key = node.Attributes["key"].InnerText;

            XmlAttribute attribute;
            attribute = node.Attributes["presentation"];
            if (attribute != null)
            {
                _presentationRef = attribute.InnerText;
            }
            attribute = node.Attributes["valueName"];
            if (attribute != null)
            {
                _valueName = attribute.InnerText;
                _valueNameExists = true;
            }
            else
            {
                _valueNameExists = false;
            }

            attribute = node.Attributes["clientExtension"];
            if (attribute != null)
            {
                _clientExtension = attribute.InnerText;
            } 
            else
            {
                _clientExtension = "";
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "supportedOn":
                        // The supportedOn child must carry a ref attribute, or this throws
                        // NullReferenceException.
                        _supportedOnRef = child.Attributes["ref"].InnerText;
                        break;
                    case "enabledValue":
                        _enabledValue = new Value(child);
                        break;
                    case "disabledValue":
                        _disabledValue = new Value(child);
                        break;
                    case "enabledList":
                        _enabledList = new ValueList(child);
                        break;
                    case "disabledList":
                        _disabledList = new ValueList(child);
                        break;
                    case "elements":
                        _elements = new Elements(child);
                        break;
                }
            }
        }

        /// <summary>
        /// Reports the first failing check through reason and returns false; on success reason is
        /// left untouched. A non-empty clientExtension fails first. The registry key is checked
        /// only when valueName was present, so a policy without valueName passes whatever its key.
        /// </summary>
        public static bool IsPolicySupported(Policy policy, ref IgnoreReasons reason)
        {
            if (policy.ClientExtension.Length > 0)
            {
                reason = IgnoreReasons.ClientSideExtensionIsNotSupported;
                return false;
            }

            if (policy.ValueName != null)
            {
                if (!Locations.IsGpoLocation(policy.Key))
                {
                    reason = IgnoreReasons.UnsupportedRegistryLocation;
                    return false;
                }
            }

            return true;
        }


        #region Parsed properties
        public AdmX AdmX { get; private set; }
        public XmlNode Node { get; private set; }
        public string PathToRootCategory
        {
            get { return _pathToRootCategory; }
            set { _pathToRootCategory = value; }
        }
        public string PathToRootCategoryHumanReadable
        {
            get { return _pathToRootCategoryHumanReadable; }
            set { _pathToRootCategoryHumanReadable = value; }
        }


        /// <summary>
        /// File name part of the ADMX path kept by the base class, e.g. "defs/x.admx" gives
        /// "x.admx".
        /// </summary>
        public string AdmX_FileName
        {
            get { return System.IO.Path.GetFileName(Debug_AdmX_Path);  }
        }

        public string NameString
        {
            get { return _nameString; }
        }
        public string Name
        {
            get { return _name; }
        }

        public bool ExternallyDefinedSupportedOn
        {
            get { return _externallyDefinedSupportedOn; }
        }
        /// <summary>
        /// May still be a reference rather than text until LocalizeStrings or
        /// ResolveExternalSupportedOn has run.
        /// </summary>
        public string SupportedOn
        {
            get { return _supportedOnDisplayName; }
        }
        public string Class
        {
            get { return _class; }
        }
        public Value EnabledValue
        {
            get { return _enabledValue; }
        }
        public Value DisabledValue
        {
            get { return _disabledValue; }
        }
        public ValueList EnabledList
        {
            get { return _enabledList; }
        }
        public ValueList DisabledList
        {
            get { return _disabledList; }
        }
        public string PresentationRef
        {
            get { return _presentationRef; }
        }
        public string Key
        {
            get { return _key; }
        }
        public bool ValueNameExists
        {
            get { return _valueNameExists; }
        }
        public string ValueName
        {
            get { return _valueName; }
        }
        public string ClientExtension
        {
            get { return _clientExtension; }
        }
        public Elements Elements
        {
            get { return _elements; }
        }
        public Presentation.PolicyPresentation Presentation
        {
            get { return _presentation; }
        }
        #endregion

        #region Operations with file contents
        /// <summary>
        /// Rewrites ParentCategory, a base-class member, through CategoryResolver using the target
        /// and using namespaces; a null or empty parent stays as it is.
        /// </summary>
        internal void ResolveNames(Namespaces namespaces)
        {
            if (!string.IsNullOrEmpty(ParentCategory))
            {
                ParentCategory = CategoryResolver.ResolveParentCategory(
                    ParentCategory,
                    namespaces.Target,
                    namespaces.Using);
            }
        }

        public XmlDocument Debug_AdmL
        {
            get { return _debugAdmL; }
        }
        public string Debug_AdmL_Path
        {
            get { return _debugAdmLPath; }
        }
        /// <summary>
        /// Relies on Resources.LoadString returning the id itself for an unknown id. When the name
        /// comes back unchanged, no string exists for it and DisplayName is tried instead. Example:
        /// _name "P1" with no entry and DisplayName "$(string.P1_Title)" ends with the text stored
        /// under P1_Title.
        /// </summary>
        internal void LocalizeStrings(AdmL adml)
        {
            _debugAdmL = adml.Debug_AdmL;
            _debugAdmLPath = adml.Debug_AdmL_Path;

            // name
            _nameString = adml.Resources.LoadString(_name);
            if (DisplayName.Length > 0 && (_nameString == _name))
            {
                // if we have a display name in admx and 
                _nameString = adml.Resources.LoadString(DisplayName);
            }

            if (!string.IsNullOrEmpty(ExplainText))
            {
                ExplainText = adml.Resources.LoadString(ExplainText);
            }

            // elements
            if (this.Elements != null)
            {
                // load all strings for enum elements
                foreach (var element in this.Elements)
                {
                    // Only ElementEnum elements have items to translate; each item's Name serves
                    // as the string id.
                    if ((element as ElementEnum) != null)
                    {
                        foreach (EnumerationElementItem enumItem in (element as ElementEnum).Items)
                        {
                            enumItem.DisplayName = adml.Resources.LoadString(enumItem.Name);
                        }
                    }
                }
            }

            // ssupported on
            if (!_externallyDefinedSupportedOn)
            {
                // Only locally defined supportedOn names are translated here. ResolveSupportedOn
                // must run first, because LoadString on a null id throws from the dictionary.
                _supportedOnDisplayName = adml.Resources.LoadString(_supportedOnDisplayName);
            }

        }

        /// <summary>
        /// Looks the presentation up by the raw attribute first, then with the "$(presentation."
        /// prefix and ")" suffix removed, so "$(presentation.P1)" is tried as "P1". An unwrapped
        /// name that is still missing returns with no presentation. A missing raw name without that
        /// wrapper reaches the indexer, which throws KeyNotFoundException.
        /// </summary>
        internal void ResolvePresentations(AdmL adml)
        {
            if (string.IsNullOrEmpty(_presentationRef))
            {
                return;
            }

            string candidatePresentationRef = _presentationRef;
            if (!adml.Resources.Presentations.ContainsKey(candidatePresentationRef))
            {
                if (candidatePresentationRef.StartsWith("$(presentation.") && candidatePresentationRef.EndsWith(")"))
                {
                    string candidatePresentationRefTemp = "";
                    candidatePresentationRefTemp = candidatePresentationRef.Substring("$(presentation.".Length);
                    candidatePresentationRefTemp = candidatePresentationRefTemp.Substring(0, candidatePresentationRefTemp.Length - ")".Length);
                    candidatePresentationRef = candidatePresentationRefTemp;

                    if (!adml.Resources.Presentations.ContainsKey(candidatePresentationRef))
                    {
                        return;
                    }
                }
            }


            _presentation = adml.Resources.Presentations[candidatePresentationRef].Clone();
            // Each non-Text element is matched to the policy element whose ID equals its RefID
            // (ordinal, case-sensitive) and bound with SetPolicyElement, which for CheckBox throws
            // unless the element is an ElementBoolean.
            foreach (Presentation.IElement policyFieldElement in _presentation)
            {
                if (!(policyFieldElement as Presentation.Text != null))
                {
                    // this is not a simple text label and needs to reference policy field
                    foreach (IElement element in _elements)
                    {
                        if (policyFieldElement.RefID.Equals(element.ID))
                        {
                            (policyFieldElement as Presentation.Element).SetPolicyElement(element);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits the ref at ':'. Exactly two parts give prefix and name; anything else is taken as
        /// a bare name in the target namespace. With target prefix "t", both "t:S1" and "S1" look
        /// up S1 case-insensitively in this file's table. A hit stores the display-name id and
        /// clears the flag, so LocalizeStrings will translate it.
        /// </summary>
        internal void ResolveSupportedOn(Namespaces namespaces, SupportedOnTable supportedOnTable)
        {
            // by default, supported on = policy ref
            // may be internally resolved if AdmX contains the supportedOn table itself
            // and we can convert the string from prefix:ref to localized string

            string supportedPrefix = "";
            string supportedRef = "";
            string[] refComponents = _supportedOnRef.Split(':');
            if (refComponents.Length == 2)
            {
                supportedPrefix = refComponents[0];
                supportedRef = refComponents[1];
            }
            else
            {
                // means that this is a local namespace reference
                supportedPrefix = namespaces.Target.Prefix;
                supportedRef = _supportedOnRef;
            }

            // is admx self-defined target namespace reference?
            if (namespaces.Target.Prefix.Equals(supportedPrefix, StringComparison.OrdinalIgnoreCase))
            {
                // is supported on reference defined in this namespace?
                if (supportedOnTable != null && supportedOnTable.Definitions != null)
                {
                    SupportedOnDefinition sodef = supportedOnTable.Definitions.FindByName(supportedRef);
                    if (sodef != null)
                    {
                        _supportedOnDisplayName = sodef.DisplayName;
                        _externallyDefinedSupportedOn = false;
                        return;
                    }
                }
            }

            // lookup in ::using namespaces for a possible supportedOn reference:
            _supportedOnDisplayName = "";
            // If the prefix matches a using namespace, "u:S2" becomes "<namespace>:S2"; when
            // several prefixes match, the last one wins.
            foreach (NamespaceAssociation namespaceAssociation in namespaces.Using)
            {
                if (namespaceAssociation.Prefix.Equals(supportedPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    _supportedOnDisplayName = namespaceAssociation.Namespace;
                    _supportedOnDisplayName += ":";
                    _supportedOnDisplayName += supportedRef;
                }
            }

            // A match sets the flag that lets ResolveExternalSupportedOn finish the lookup. No
            // match leaves the flag as it was and keeps the raw ref as the text.
            if (!string.IsNullOrEmpty(_supportedOnDisplayName))
            {
                // default message was overridden at ::using namespace
                _externallyDefinedSupportedOn = true;
            }
            else
            {
                // untouched
                _supportedOnDisplayName = _supportedOnRef;
            }
        }
        /// <summary>
        /// Takes the "namespace:name" text from ResolveSupportedOn and searches every supplied
        /// table for the name, ignoring the namespace part. Tables without definitions are skipped.
        /// A hit is localized with the AdmL paired with its table, and a later hit in dictionary
        /// order overwrites an earlier one. Text without exactly one colon is left unchanged.
        /// </summary>
        internal void ResolveExternalSupportedOn(System.Collections.Generic.Dictionary<SupportedOnTable, AdmL> supportedOnTables)
        {
            string externalPrefix = "";
            string externalRef = "";
            string[] supportedOnPath = _supportedOnDisplayName.Split(':');
            if (supportedOnPath.Length != 2)
            {
                return;
            }

            externalPrefix = supportedOnPath[0];
            externalRef = supportedOnPath[1];

            foreach (SupportedOnTable supportedOnTable in supportedOnTables.Keys)
            {
                // is supported on reference defined in this namespace?
                if (supportedOnTable.Definitions == null)
                {
                    continue;
                }

                SupportedOnDefinition sodef = supportedOnTable.Definitions.FindByName(externalRef);
                if (sodef != null)
                {
                    AdmL adml = supportedOnTables[supportedOnTable];
                    _supportedOnDisplayName = adml.Resources.LoadString(sodef.DisplayName);
                }
            }
        }
        #endregion

        #region Operations with data objects
        /// <summary>
        /// True when any element reports itself supported (the reason it gives is discarded) or
        /// when the policy's own key is a GPO location. A policy with no elements depends on its
        /// key alone.
        /// </summary>
        public static bool AnyKeyInGpoLocation(Policy policy)
        {
            if (policy.Elements != null)
            {
                foreach (var element in policy.Elements)
                {
                    IgnoreReasons reason = IgnoreReasons.Unknown;
                    if (element.IsSupported(ref reason))
                    {
                        return true;
                    }
                }
            }

            if (Locations.IsGpoLocation(policy.Key))
            {
                return true;
            }

            return false;
        }
        #endregion
    }


    /// <summary>
    /// Reads an ADMX localization reference: minRequiredRevision is required, and fallbackCulture
    /// is optional and stays null when absent.
    /// </summary>
    class LocalizationResourceReference
    {
        private string _minRequiredRevision;
        private string _fallbackCulture;

        public LocalizationResourceReference(XmlNode node)
        {
            _minRequiredRevision = node.Attributes["minRequiredRevision"].InnerText;

            var attributeFallbackCulture = node.Attributes["fallbackCulture"];
            if (attributeFallbackCulture != null)
            {
                _fallbackCulture = attributeFallbackCulture.InnerText;
            }
        }

        public string FallBackCulture
        {
            get { return _fallbackCulture; }
        }
    }
}

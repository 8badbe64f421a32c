/*
 * Holds a policy object's contents in memory (a name, a list of checked categories, and policy
 * settings whose elements carry registry add/remove actions) and converts them to and from an XML
 * string. GpoContentsFactory builds a GpoContents either empty or from such a string. When built
 * from a string, the constructor parses it with XmlDocument into the public Xml* intermediary
 * types, then copies those into GpoSettings, GpoSettingElement and GpoSettingAction objects.
 * Reading InternalStorage runs the reverse path: the model is copied back into XmlSetting and
 * XmlAction objects, sorted, and written with XmlWriter. Adding a setting raises an event on
 * GpoSettings that sets the contents' dirty flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.AdmX.Data
{
    #region Data Model Interfaces

    #region Gpos

    /// <summary>
    /// Public view of one policy object's contents; instances come from GpoContentsFactory, and the
    /// only implementation here is GpoContents.
    /// </summary>
    public interface IGpoContents
    {
        IGpoSettings Settings { get; }
        string Name { get; set; }
        /// <summary>
        /// Each read re-serializes the current model to an XML string rather than returning the
        /// text the object was loaded from.
        /// </summary>
        string InternalStorage { get; }
        /// <summary>
        /// Becomes true once a setting has been added to Settings after construction; loading from
        /// a string does not set it.
        /// </summary>
        bool IsDirty { get; }
        CheckedCategories Categories { get; set; }
    }

    #region Gpo Settings

    /// <summary>
    /// Settings are keyed by the pair CategoryName and PolicyName, compared case-insensitively by
    /// the implementation.
    /// </summary>
    public interface IGpoSettings : IEnumerable<IGpoSetting>
    {
        IGpoSetting CreateNewSetting();
        /// <summary>
        /// Returns the first setting whose category and policy names both match ignoring case, or
        /// null when none does.
        /// </summary>
        IGpoSetting Find(string categoryName, string policyName);
        /// <summary>
        /// Adding a setting whose names match an existing one replaces that entry instead of
        /// keeping both.
        /// </summary>
        void Add(IGpoSetting s);
        void Remove(IGpoSetting s);
        int Count { get; }
    }

    /// <summary>
    /// One configured policy; the *Str properties carry display text, and PathToRootCategory plus
    /// PolicyNameStr set its position in the serialized output.
    /// </summary>
    public interface IGpoSetting
    {
        string AdmX { get; set; }
        string CategoryName { get; set; }
        string CategoryNameStr { get; set; }
        string PathToRootCategory { get; set; }
        string PolicyName { get; set; }
        string PolicyNameStr { get; set; }
        /// <summary>
        /// Created through the Elements factory during loading, but kept separately from the
        /// Elements list and serialized under its own PolicyElement node.
        /// </summary>
        IGpoSettingElement PolicyElement { get; set; }
        PolicyState Status { get; set; }

        IGpoSettingElements Elements { get; }
    }

    /// <summary>
    /// Elements are identified by their ID string; Find compares IDs ignoring case.
    /// </summary>
    public interface IGpoSettingElements : IEnumerable<IGpoSettingElement>
    {
        void Add(IGpoSettingElement element);
        IGpoSettingElement CreateNewElement(string elementID);
        /// <summary>
        /// Returns the existing element with that ID or a new one; a newly created element is not
        /// added to the collection until Add is called.
        /// </summary>
        IGpoSettingElement FindOrCreate(string elementID);
        IGpoSettingElement Find(string elementID);
    }

    /// <summary>
    /// A policy element holding an enabled flag, a selected index and the registry actions it
    /// applies.
    /// </summary>
    public interface IGpoSettingElement
    {
        string ID { get; }
        string AdmX { get; set; }
        string Name { get; set; }
        bool Enabled { get; set; }
        /// <summary>
        /// Defaults to 0 when a loaded element has no SelectedIndex node.
        /// </summary>
        int SelectedIndex { get; set; }

        IGpoSettingActions Actions { get; }
    }
    
    /// <summary>
    /// Ordered list of registry actions; the implementation rejects actions with an empty Key.
    /// </summary>
    public interface IGpoSettingActions : IEnumerable<IGpoSettingAction>
    {
        void Add(IGpoSettingAction action);
        IGpoSettingAction CreateNewAction();

        void Clear();
        /// <summary>
        /// Indexes the underlying list directly, so an index outside 0..Count-1 throws.
        /// </summary>
        IGpoSettingAction GetAt(int i);
        int Count { get; }
    }

    /// <summary>
    /// One registry modification; which properties matter depends on Action (see
    /// XmlAction.SaveToXml).
    /// </summary>
    public interface IGpoSettingAction
    {
        GpoSettingActionType Action { get; set; }
        RegistryValueKind ValueType { get; set; }
        string Key { get; set; }
        string ValueName { get; set; }
        string ValueDataAsString { get; set; }
        /// <summary>
        /// Numeric data for DWord and QWord values, held as decimal and written with
        /// decimal.ToString.
        /// </summary>
        decimal ValueDataAsLong { get; set; }
        /// <summary>
        /// Serialized only when true; a missing Soft node loads as false.
        /// </summary>
        bool Soft { get; set; }
    }

    #endregion Gpo Settings

    #endregion Gpos

    #endregion Data Model Interfaces

    #region Xml Data

    /// <summary>
    /// This data structure is used as an intermediary when serializing to or from Xml.  For
    /// simplicity and performance, all data elements must be public.
    /// </summary>
    public struct XmlData
    {
        /// <summary>
        /// Written as the name attribute of the setting element.
        /// </summary>
        public string Name;
        public CheckedCategories Categories;
        /// <summary>
        /// Filled from GpoContents.SerializedSettings, so it is already sorted when written.
        /// </summary>
        public List<XmlSetting> Settings;
    }

    /// <summary>
    /// Flat copy of one registry action used while writing or reading XML; its fields mirror
    /// IGpoSettingAction.
    /// </summary>
    public struct XmlAction
    {
        public GpoSettingActionType Action;
        public RegistryValueKind ValueType;
        public string Key;
        public string ValueName;
        public string ValueDataAsString;
        public decimal ValueDataAsLong;
        public bool Soft;

        /// <summary>
        /// Writes one Action element whose child nodes depend on the action type: RemoveAllValues
        /// writes only Action and Key; RemoveValue adds ValueName and, when true, Soft; AddValue
        /// also writes ValueType before Key and ValueData after ValueName. LoadXmlActions reads the
        /// same layout back.
        /// </summary>
        internal void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Action");
            writer.WriteElementString("Action", Action.ToString());
            // Only AddValue carries a value type, because removals need only the key and value
            // name.
            if (Action == GpoSettingActionType.AddValue)
            {
                writer.WriteElementString("ValueType",ValueType.ToString());
            }
            writer.WriteElementString("Key",Key);

            // RemoveAllValues acts on the whole key, so no value name, data or Soft flag is
            // written for it.
            if (Action != GpoSettingActionType.RemoveAllValues)
            {
                writer.WriteElementString("ValueName",ValueName);

                if (Action == GpoSettingActionType.AddValue)
                {
                    writer.WriteStartElement("ValueData");
                    switch (ValueType)
                    {
                        case RegistryValueKind.String:
                        case RegistryValueKind.ExpandString:
                        case RegistryValueKind.MultiString:
                            // Adds xml:space="preserve" so leading or trailing whitespace in
                            // string data survives a later parse.
                            writer.WriteAttributeString("xml","space","","preserve");
                            writer.WriteString(ValueDataAsString);
                            break;
                        case RegistryValueKind.DWord:
                        case RegistryValueKind.QWord:
                            // For example, a DWord of 1 is written as the text 1, which
                            // LoadXmlActions reads back with Decimal.Parse.
                            writer.WriteString(ValueDataAsLong.ToString());
                            break;
                        default:
                            // Binary and every other kind not listed above stop serialization with
                            // this exception.
                            throw new Exception("PANIC: unknown value type");
                    }
                    writer.WriteEndElement();
                }
                // Soft is written only when true, so false and absent read back the same way.
                if (Soft)
                {
                    writer.WriteElementString("Soft", Soft.ToString());
                }
            }
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// This data structure is used as an intermediary when serializing to or from Xml.  For
    /// simplicity and performance, all data elements must be public.
    /// </summary>
    public class XmlSetting
    {
        /// <summary>
        /// Initialized here so SaveToXml can enumerate it even when no elements were added.
        /// </summary>
        public List<XmlElem> Elements = new List<XmlElem>();
        public string AdmX;
        public string CategoryName;
        public string CategoryNameStr;
        public string PathToRootCategory;
        public string PolicyName;
        public string PolicyNameStr;
        /// <summary>
        /// Must be non-null when SaveToXml runs, because it is written without a null check.
        /// </summary>
        public XmlElem PolicyElement;
        public PolicyState Status;

        /// <summary>
        /// Writes one Setting element with its text fields, the PolicyElement wrapper, Status and
        /// an Elements list; LoadXmlSettings expects this exact child naming.
        /// </summary>
        internal void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Setting");
            writer.WriteElementString("AdmX",AdmX);
            writer.WriteElementString("CategoryName",CategoryName);
            writer.WriteElementString("CategoryNameStr",CategoryNameStr);
            writer.WriteElementString("PathToRootCategory",PathToRootCategory);
            writer.WriteElementString("PolicyName",PolicyName);
            writer.WriteElementString("PolicyNameStr",PolicyNameStr);

            // The wrapper lets the loader reach the policy element at the path
            // PolicyElement/Element.
            writer.WriteStartElement("PolicyElement");
            PolicyElement.SaveToXml(writer);
            writer.WriteEndElement();

            // Status is written by enum name, which ParseStatus matches exactly on load.
            writer.WriteElementString("Status",Status.ToString());

            writer.WriteStartElement("Elements");
            foreach (XmlElem e in Elements)
            {
                e.SaveToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }


    #endregion Xml Data

    #region Models

    #region Gpo Models

    #region Structs

    /// <summary>
    /// This class represents a contents model for TSPolicy GPOs.  A suitable
    /// IGpoContents instance can be constructed from a well formed Xml string,
    /// by using the static method GpoContentsFactory.ConstructFromString(),
    /// which reconstitutes the state of a GPO.  Changes to the collection will result
    /// in the IsDirty flag being set, which indicates that a new version of the
    /// InternalStorage serialized string should be retrieved next time the GPO
    /// is saved.
    /// </summary>
    internal class GpoContents : IGpoContents
    {
        /// <summary>
        /// Only set from the name attribute when loading, or through the Name property.
        /// </summary>
        private string _name;
        /// <summary>
        /// Holds the text last loaded or last produced by the InternalStorage getter.
        /// </summary>
        private string _internalStorage;
        /// <summary>
        /// Set by the settings collection's ObjectModified event.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Replaced wholesale when a Settings node is loaded, so the event subscription must follow
        /// deserialization.
        /// </summary>
        private GpoSettings _settings;
        /// <summary>
        /// Starts empty so contents without a Categories node still enumerate safely.
        /// </summary>
        private CheckedCategories _categories = new CheckedCategories();


        /// <summary>
        /// A null or empty string yields empty contents; otherwise the string is parsed, and any
        /// parse error propagates out of the constructor.
        /// </summary>
        public GpoContents(string internalStorage)
        {
            _settings = new GpoSettings();
            if (!string.IsNullOrEmpty(internalStorage))
            {
                _internalStorage = internalStorage;
                // May replace _settings and _categories with freshly loaded collections.
                DeserializeFromString(_internalStorage);
            }

            // Subscribing after deserialization attaches the handler to the collection that
            // Settings actually returns, and leaves loaded contents not dirty.
            _settings.ObjectModified += _settings_ObjectModified;
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Regenerates XML on every read and caches it in _internalStorage, so repeated reads cost
        /// a full serialization each time.
        /// </summary>
        public string InternalStorage
        {
            get 
            {
                _internalStorage = SerializeToString();
                return _internalStorage; 
            }
        }

        public bool IsDirty 
        { 
            get
            {
                return _dirty;
            }
        }

        /// <summary>
        /// Invoked by GpoSettings.Add after each successful add, including replacements.
        /// </summary>
        private void _settings_ObjectModified()
        {
            _dirty = true;
        }

        /// <summary>
        /// The null check guards the field; under normal construction it is always assigned.
        /// </summary>
        public IGpoSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    throw new ArgumentNullException("_settings");
                }
                return _settings;
            }
        }
        /// <summary>
        /// Turns the flat XmlSetting list into model objects; because GpoSettings.Add replaces by
        /// name, two loaded settings with the same category and policy names leave only the later
        /// one.
        /// </summary>
        private GpoSettings DeserializeSettings(List<XmlSetting> list)
        {
            GpoSettings result = new GpoSettings();
            foreach(XmlSetting setting in list)
            {
                // The factory only constructs the object; it joins the collection at result.Add
                // below.
                IGpoSetting newSetting = result.CreateNewSetting();
                newSetting.AdmX = setting.AdmX;
                newSetting.CategoryName = setting.CategoryName;
                newSetting.CategoryNameStr = setting.CategoryNameStr;
                newSetting.PathToRootCategory = setting.PathToRootCategory;
                newSetting.PolicyName = setting.PolicyName;
                newSetting.PolicyNameStr = setting.PolicyNameStr;
                // The policy element is built with the Elements collection's factory but not added
                // to it, keeping it apart from the regular elements.
                newSetting.PolicyElement = DeserializeXmlElem(newSetting.Elements,setting.PolicyElement);
                newSetting.Status = setting.Status;

                // Each element is added in document order; GpoSettingElements.Add matches by
                // instance, so repeated IDs all remain.
                foreach (XmlElem element in setting.Elements)
                {
                    IGpoSettingElement newSettingElement = DeserializeXmlElem(newSetting.Elements,element);
                    newSetting.Elements.Add(newSettingElement);
                }
                result.Add(newSetting);
            }

            return result;
        }


        /// <summary>
        /// Builds a model element from an XmlElem, copying only the action fields that apply to
        /// each action type.
        /// </summary>
        private static IGpoSettingElement DeserializeXmlElem(IGpoSettingElements elements, XmlElem element)
        {
            // The ID is fixed at construction, because GpoSettingElement's ID has a private
            // setter.
            IGpoSettingElement newSettingElement = elements.CreateNewElement(element.ID);
            newSettingElement.Name = element.Name;
            newSettingElement.Enabled = element.Enabled;
            newSettingElement.SelectedIndex = element.SelectedIndex;

            // Each action goes through GpoSettingActions.Add, so an action whose Key is null or
            // empty makes loading throw.
            foreach (XmlAction action in element.Actions)
            {
                IGpoSettingAction newSettingAction = newSettingElement.Actions.CreateNewAction();
                
                newSettingAction.Action = action.Action;
                newSettingAction.Key = action.Key;
                // For RemoveAllValues only Action and Key are copied; the rest keep
                // GpoSettingAction defaults such as ValueType DWord.
                if (newSettingAction.Action != GpoSettingActionType.RemoveAllValues)
                {
                    newSettingAction.ValueName = action.ValueName;
                    newSettingAction.Soft = action.Soft;

                    // RemoveValue stops here with ValueName and Soft; only AddValue also takes the
                    // value type and both data fields.
                    if (newSettingAction.Action != GpoSettingActionType.RemoveValue)
                    {
                        newSettingAction.ValueType = action.ValueType;
                        newSettingAction.ValueDataAsString = action.ValueDataAsString;
                        newSettingAction.ValueDataAsLong = action.ValueDataAsLong;
                    }
                }
                // Actions keep their XML order, which is the order they are written back out.
                newSettingElement.Actions.Add(newSettingAction);
            }

            return newSettingElement;
        }


        /// <summary>
        /// Projects the model into XmlSetting objects for writing; a new list is built on every
        /// read.
        /// </summary>
        public List<XmlSetting> SerializedSettings
        {
            get
            {
                List<XmlSetting> result = new List<XmlSetting>();
                foreach (IGpoSetting setting in Settings)
                {
                    XmlSetting newSetting = new XmlSetting();
                    newSetting.AdmX = setting.AdmX;
                    newSetting.CategoryName = setting.CategoryName;
                    newSetting.CategoryNameStr = setting.CategoryNameStr;
                    newSetting.PathToRootCategory = setting.PathToRootCategory;
                    newSetting.PolicyName = setting.PolicyName;
                    newSetting.PolicyNameStr = setting.PolicyNameStr;
                    newSetting.Status = setting.Status;

                    newSetting.PolicyElement = SerializeElement(setting.PolicyElement);

                    foreach (IGpoSettingElement element in setting.Elements)
                    {
                        XmlElem newElem = SerializeElement(element);

                        newSetting.Elements.Add(newElem);
                    }

                    result.Add(newSetting);

                }
                // Sorting makes the output independent of insertion order: settings compare first
                // by PathToRootCategory and then by PolicyNameStr, both with culture-sensitive
                // string comparison. For example, "A\B"/"Z" sorts before "A\C"/"B".
                result.Sort(delegate(XmlSetting p1, XmlSetting p2)
                {
                    int result1 = p1.PathToRootCategory.CompareTo(p2.PathToRootCategory);
                    if (result1 == 0)
                    {
                        return p1.PolicyNameStr.CompareTo(p2.PolicyNameStr);

                    }
                    return result1;
                });
                return result;
            }
        }

        /// <summary>
        /// Copies every action field regardless of action type; XmlAction.SaveToXml later writes
        /// only the fields that apply.
        /// </summary>
        private static XmlElem SerializeElement(IGpoSettingElement element)
        {
            XmlElem newElem = new XmlElem();
            newElem.ID = element.ID;
            newElem.Name = element.Name;
            newElem.Enabled = element.Enabled;
            newElem.SelectedIndex = element.SelectedIndex;

            // The XmlAction struct is copied into the list, so the local can be reused on each
            // iteration.
            foreach (IGpoSettingAction action in element.Actions)
            {
                XmlAction newAction;

                // Every field is assigned before the struct is used, which C# requires for an
                // unconstructed local struct.
                newAction.Action = action.Action;
                newAction.ValueType = action.ValueType;
                newAction.Key = action.Key;
                newAction.ValueName = action.ValueName;
                newAction.ValueDataAsString = action.ValueDataAsString;
                newAction.ValueDataAsLong = action.ValueDataAsLong;
                newAction.Soft = action.Soft;

                newElem.Actions.Add(newAction);

            }
            return newElem;
        }

        /// <summary>
        /// The setter replaces the list without marking the contents dirty.
        /// </summary>
        public CheckedCategories Categories
        {
            get
            {
                return _categories;
            }
            set
            {
                _categories = value;
            }
        }

        /// <summary>
        /// Produces the XML string: root userEnvironmentSettings, one setting element with type,
        /// name and tag attributes, then Categories and Settings children. DeserializeFromString
        /// requires this same shape.
        /// </summary>
        private string SerializeToString()
        {
            XmlData dataContents;
            dataContents.Name = Name;
            dataContents.Categories = Categories;
            dataContents.Settings = SerializedSettings;

            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The XmlWriterSettings built above are not passed here, so the output is not
                // indented. The byte order mark XmlWriter.Create writes is trimmed from the string.
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    // Writing starts at an element with no WriteStartDocument, so the result
                    // carries no XML declaration.
                    writer.WriteStartElement("userEnvironmentSettings");
                    writer.WriteStartElement("setting");
                    // Written in lower case; the loader compares this attribute ignoring case.
                    writer.WriteAttributeString("type", "gpo");
                    writer.WriteAttributeString("name", dataContents.Name);
                    // Always written as an empty attribute; the loader does not read it.
                    writer.WriteAttributeString("tag", "");

                    // Each category becomes a Category node with Name and AdmX children, the shape
                    // DeserializeCategories reads.
                    writer.WriteStartElement("Categories");
                    foreach (CheckedCategory category in dataContents.Categories)
                    {
                        writer.WriteStartElement("Category");
                        writer.WriteElementString("Name",category.Name);
                        writer.WriteElementString("AdmX",category.AdmX);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("Settings");
                    foreach (XmlSetting item in dataContents.Settings)
                    {
                        item.SaveToXml(writer);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Runs after the writer's using block has flushed all output into the stream.
                return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
            }
        }

        private void DeserializeFromString(string value)
        {
            // With the resolver set to null, external resources referenced by the document are not
            // fetched.
            XmlDocument xDoc = new XmlDocument {XmlResolver = null};
            xDoc.LoadXml(value);
            // The checks below throw a plain Exception on the first structural mismatch, and the
            // constructor does not catch it.
            if (xDoc.DocumentElement.Name != "userEnvironmentSettings")
            {
                throw new Exception("root element is not userEnvironmentSettings");
            }

            var xSetting = xDoc.DocumentElement.SelectSingleNode("setting");
            if (xSetting == null)
            {
                throw new Exception("setting node not found");
            }

            // An element with no attributes fails here before the specific type check.
            if (xSetting.Attributes.Count == 0)
            {
                throw new Exception("setting must contain at least one attribute");
            }

            var type = xSetting.Attributes["type"];
            if (type == null)
            {
                throw new Exception("setting element does not contain type attribute");
            }

            // "gpo", "Gpo" and "GPO" are all accepted.
            if (!type.Value.Equals("Gpo", StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("setting element type is not Gpo");
            }

            var name = xSetting.Attributes["name"];
            if (name == null)
            {
                throw new Exception("setting element does not contain name attribute");
            }

            // Written to the field directly, bypassing the Name property.
            _name = name.Value;

            // Pull out all settings
            foreach (XmlNode node  in xSetting.ChildNodes)
            {
                // Only direct children named Categories or Settings are used; other children are
                // ignored, and a repeated node replaces the earlier result.
                if (node.Name == "Categories")
                {
                    _categories = DeserializeCategories(node.ChildNodes);
                }
                else if (node.Name == "Settings")
                {
                    // Parses in two stages: XML nodes into XmlSetting objects, then those into
                    // model objects.
                    _settings = DeserializeSettings(LoadXmlSettings(node.ChildNodes));
                }
            }
        }

        /// <summary>
        /// Reads each Setting child into an XmlSetting; a missing required child node makes
        /// SelectSingleNode return null and the InnerText access throw.
        /// </summary>
        private List<XmlSetting> LoadXmlSettings(XmlNodeList xmlNodeList)
        {
            List<XmlSetting> result = new List<XmlSetting>();


            foreach (XmlNode node in xmlNodeList)
            {
                // Skips any other nodes, including whitespace and comments, among the children.
                if (node.Name != "Setting")
                {
                    continue;
                }

                XmlSetting setting = new XmlSetting();
                // Each required child's inner text is taken verbatim.
                setting.AdmX = node.SelectSingleNode("AdmX").InnerText;
                setting.CategoryName = node.SelectSingleNode("CategoryName").InnerText;
                setting.CategoryNameStr = node.SelectSingleNode("CategoryNameStr").InnerText;
                setting.PathToRootCategory = node.SelectSingleNode("PathToRootCategory").InnerText;
                setting.PolicyName = node.SelectSingleNode("PolicyName").InnerText;
                setting.PolicyNameStr = node.SelectSingleNode("PolicyNameStr").InnerText;
                setting.Status = ParseStatus(node.SelectSingleNode("Status").InnerText);
                // Reads the single Element inside PolicyElement, matching the wrapper that
                // XmlSetting.SaveToXml writes.
                setting.PolicyElement = LoadXmlElement(node.SelectSingleNode("PolicyElement/Element"));

                // Replaces the list created by the XmlSetting field initializer.
                setting.Elements = LoadXmlElements(node.SelectNodes("Elements/Element"));

                result.Add(setting);
            }

            return result;
        }

        private List<XmlElem> LoadXmlElements(XmlNodeList xmlNodeList)
        {
            List<XmlElem> result = new List<XmlElem>();

            foreach (XmlNode node in xmlNodeList)
            {
                if (node.Name != "Element")
                {
                    continue;
                }

                XmlElem elem = LoadXmlElement(node);
                result.Add(elem);
            }
            return result;
        }

        /// <summary>
        /// ID and Enabled are required; SelectedIndex is optional. The element's Name is not read
        /// from XML here.
        /// </summary>
        private XmlElem LoadXmlElement(XmlNode node)
        {
            XmlElem result = new XmlElem();

            // A missing ID node throws when InnerText is accessed.
            result.ID = node.SelectSingleNode("ID").InnerText;
            var selectedIndex = node.SelectSingleNode("SelectedIndex");
            if (selectedIndex != null)
            {
                // the selected index was added after events version was released, so some
                // items will not have this.
                result.SelectedIndex = Int32.Parse(selectedIndex.InnerText);
            }
            else
            {
                result.SelectedIndex = 0;
            }

            // Boolean.Parse accepts "True" or "False" in any letter case, which covers
            // bool.ToString output.
            result.Enabled = Boolean.Parse(node.SelectSingleNode("Enabled").InnerText);
            // An element with no Actions/Action nodes gets an empty list.
            result.Actions = LoadXmlActions(node.SelectNodes("Actions/Action"));

            return result;
        }

        /// <summary>
        /// Mirrors XmlAction.SaveToXml: which child nodes are read depends on the parsed action
        /// type.
        /// </summary>
        private List<XmlAction> LoadXmlActions(XmlNodeList xmlNodeList)
        {

            List<XmlAction> result = new List<XmlAction>();

            foreach (XmlNode node in xmlNodeList)
            {
                if (node.Name != "Action")
                {
                    continue;
                }

                XmlAction action = new XmlAction();
                action.Action = ParseActionType(node.SelectSingleNode("Action").InnerText);
                action.Key = node.SelectSingleNode("Key").InnerText;

                // RemoveAllValues entries carry only Action and Key, so nothing more is read for
                // them.
                if (action.Action != GpoSettingActionType.RemoveAllValues)
                {
                    action.ValueName = node.SelectSingleNode("ValueName").InnerText;

                    // Soft is optional because it is written only when true; when absent the field
                    // stays false.
                    var softElem = node.SelectSingleNode("Soft");
                    if (softElem != null)
                    {
                        action.Soft = Boolean.Parse(softElem.InnerText);
                    }
                    
                    // Only AddValue actions have ValueType and ValueData nodes.
                    if (action.Action != GpoSettingActionType.RemoveValue)
                    {
                        action.ValueType = ParseValueType(node.SelectSingleNode("ValueType").InnerText);
                        switch (action.ValueType)
                        {
                            case RegistryValueKind.String:
                            case RegistryValueKind.ExpandString:
                            case RegistryValueKind.MultiString:
                                // InnerText returns the string data, including whitespace kept by
                                // xml:space="preserve".
                                action.ValueDataAsString = node.SelectSingleNode("ValueData").InnerText;
                                break;
                            case RegistryValueKind.DWord:
                            case RegistryValueKind.QWord:
                                // Decimal.Parse uses the current culture, as does the
                                // decimal.ToString call that wrote the text.
                                action.ValueDataAsLong = Decimal.Parse(node.SelectSingleNode("ValueData").InnerText);
                                break;
                            default:
                                throw new Exception("PANIC: unknown value type");
                        }
                    }
                }

                result.Add(action);
            }
            return result;
        }

        /// <summary>
        /// Maps the enum name text written by ValueType.ToString back to a RegistryValueKind; any
        /// other text throws.
        /// </summary>
        private RegistryValueKind ParseValueType(string str)
        {
            switch (str)
            {
                case "String":
                    return RegistryValueKind.String;
                case "ExpandString":
                    return RegistryValueKind.ExpandString;
                // Binary parses here, but LoadXmlActions' switch then throws for it.
                case "Binary":
                    return RegistryValueKind.Binary;
                case "DWord":
                    return RegistryValueKind.DWord;
                case "MultiString":
                    return RegistryValueKind.MultiString;
                case "QWord":
                    return RegistryValueKind.QWord;
                default:
                    throw new Exception("cannot parse the RegistryValueKind from string " + str);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the names written by Action.ToString.
        /// </summary>
        private GpoSettingActionType ParseActionType(string str)
        {
            switch (str)
            {
                case "AddValue":
                    return GpoSettingActionType.AddValue;
                case "RemoveValue":
                    return GpoSettingActionType.RemoveValue;
                case "RemoveAllValues":
                    return GpoSettingActionType.RemoveAllValues;
                default:
                    throw new Exception("cannot parse the GpoSettingActionType from string " + str);
            }
        }

        /// <summary>
        /// Case-sensitive match on the three PolicyState names; any other text, including a
        /// different letter case, throws.
        /// </summary>
        private PolicyState ParseStatus(string str)
        {
            if (str.Equals("NotConfigured"))
            {
                return PolicyState.NotConfigured;
            }
            if (str.Equals("Enabled"))
            {
                return PolicyState.Enabled;
            }
            if (str.Equals("Disabled"))
            {
                return PolicyState.Disabled;
            }

            throw new Exception("cannot parse the PolicyState value " + str);
            
        }

        /// <summary>
        /// Builds one CheckedCategory per Category child; a Category without Name or AdmX throws on
        /// the InnerText access.
        /// </summary>
        private CheckedCategories DeserializeCategories(XmlNodeList xmlNodeList)
        {
            CheckedCategories result = new CheckedCategories();
            foreach (XmlNode node in xmlNodeList)
            {
                if (node.Name != "Category")
                {
                    continue;
                }
                XmlNode n1 = node.SelectSingleNode("Name");
                XmlNode n2 = node.SelectSingleNode("AdmX");
                CheckedCategory cat = new CheckedCategory();
                cat.Name = n1.InnerText;
                cat.AdmX = n2.InnerText;
                result.Add(cat);
            }
            return result;
        }

    }


    #endregion Structs

    #endregion

    #region Gpo Models

    #region Data Structures

    /// <summary>
    /// Written and read by member name, so renaming a member changes the stored text.
    /// </summary>
    public enum PolicyState
    {
        NotConfigured,
        Enabled,
        Disabled
    }
    /// <summary>
    /// This enumeration is used by GpoSettingAction to identify the type
    /// of TSPolicy registry modification action that the item represents.
    /// </summary>
    public enum GpoSettingActionType
    {
        AddValue,
        RemoveValue,
        RemoveAllValues
    }

    /// <summary>
    /// Identifies a category by its name plus the AdmX value it belongs to.
    /// </summary>
    public class CheckedCategory
    {
        public string Name;
        public string AdmX;
    }

    /// <summary>
    /// Named list type so categories can be passed and serialized as one unit.
    /// </summary>
    public class CheckedCategories : List<CheckedCategory> { }

    #endregion Data Structures

    #region GpoContentsFactory

    /// <summary>
    /// Static factory methods for instantiating IGpoContents objects on the
    /// basis of either:
    /// 
    /// 1) an XML string created previously by invoking the 
    /// IGpoContents.InternalStorage property, or
    /// 
    /// 2) empty IGpoContents when creating a new GPO
    /// </summary>
    public class GpoContentsFactory
    {
        /// <summary>
        /// Empty input is rejected here, because GpoContents would otherwise treat it as a request
        /// for new, empty contents.
        /// </summary>
        public static IGpoContents ConstructFromString(string internalStorage)
        {
            if (string.IsNullOrEmpty(internalStorage))
            {
                throw new ArgumentNullException("internalStorage");
            }
            return new GpoContents(internalStorage);

        }

        public static IGpoContents CreateNew()
        {
            // An empty string makes the GpoContents constructor skip deserialization.
            return new GpoContents(string.Empty);
        }

    }

    #endregion GpoContentsFactory


    #region GpoSetting

    /// <summary>
    /// Plain property holder; the constructor guarantees a non-null element list and a
    /// NotConfigured status.
    /// </summary>
    internal class GpoSetting : IGpoSetting
    {
        /// <summary>
        /// PolicyElement is left null, so it must be set before the owning contents are serialized.
        /// </summary>
        public GpoSetting()
        {
            Elements = new GpoSettingElements();
            Status = PolicyState.NotConfigured;
        }

        public string AdmX
        {
            get;
            set;
        }

        public string CategoryName
        {
            get;
            set;
        }

        public string CategoryNameStr
        {
            get;
            set;
        }

        public string PathToRootCategory
        {
            get;
            set;
        }
        public string PolicyName
        {
            get;
            set;
        }

        public string PolicyNameStr
        {
            get;
            set;
        }

        /// <summary>
        /// The private setter fixes the collection instance for the setting's lifetime.
        /// </summary>
        public IGpoSettingElements Elements
        {
            get;
            private set;
        }


        #region IGpoSetting Members

        public IGpoSettingElement PolicyElement
        {
            get;
            set;
        }

        public PolicyState Status
        {
            get;
            set;
        }

        #endregion

    }

    #endregion GpoSetting

    #region GpoSettings

    /// <summary>
    /// Ordered list of settings in which Add keeps at most one entry per case-insensitive category
    /// and policy name pair.
    /// </summary>
    internal class GpoSettings : IGpoSettings
    {
        /// <summary>
        /// Insertion order is kept here; only serialization sorts.
        /// </summary>
        private List<IGpoSetting> _settings = new List<IGpoSetting>();

        public IGpoSetting CreateNewSetting()
        {
            return new GpoSetting();
        }


        /// <summary>
        /// Replaces any setting with the same names, appends the new one at the end, then raises
        /// ObjectModified. For example, adding ("Cat", "Pol") when ("cat", "POL") exists leaves a
        /// single entry, the new one.
        /// </summary>
        public void Add(IGpoSetting s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s", "cannot add null settings object");
            }

            // Matching ignores case on both names, so names differing only in case count as
            // duplicates.
            IGpoSetting existing = Find(s.CategoryName, s.PolicyName);
            if (existing != null)
            {
                Remove(existing);
            }

            // The replacement goes to the end of the list rather than taking the old entry's
            // position.
            _settings.Add(s);

            // Raised even when an existing setting was replaced, so every successful Add marks the
            // owning contents dirty.
            FireObjectModified();
        }

        /// <summary>
        /// The name lookup only decides whether to proceed; List.Remove then removes the instance
        /// passed in, compared by reference, and no event is raised.
        /// </summary>
        public void Remove(IGpoSetting s)
        {
            if (Find(s.CategoryName, s.PolicyName) == null)
            {
                return;
            }
            _settings.Remove(s);
        }

        public int Count
        {
            get
            {
                return _settings.Count;
            }
        }

        #region IEnumerable<IGpoSetting> Members

        public IEnumerator<IGpoSetting> GetEnumerator()
        {
            return _settings.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _settings.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Parameterless notification; GpoContents uses it only to set its dirty flag.
        /// </summary>
        public delegate void OnObjectModified();
        public event OnObjectModified ObjectModified;

        /// <summary>
        /// The null check covers a collection with no subscribers, such as one built during
        /// deserialization.
        /// </summary>
        private void FireObjectModified()
        {
            if (ObjectModified != null)
            {
                ObjectModified();
            }
        }


        /// <summary>
        /// Linear scan that returns the first match, or null.
        /// </summary>
        public IGpoSetting Find(string categoryName, string policyName)
        {
            foreach (IGpoSetting setting in _settings)
            {
                // Both names must match, each compared ignoring case.
                if (setting.CategoryName.Equals(categoryName, StringComparison.OrdinalIgnoreCase) 
                    && setting.PolicyName.Equals(policyName, StringComparison.OrdinalIgnoreCase))
                {
                    return setting;
                }
            }
            return null;
        }

    }

    #endregion GpoSettings

    #region GpoSettingElements

    /// <summary>
    /// Ordered element list; entries are matched by ID in Find and by instance in Add.
    /// </summary>
    internal class GpoSettingElements : IGpoSettingElements
    {
        /// <summary>
        /// Keeps elements in the order they were added.
        /// </summary>
        List<IGpoSettingElement> _list = new List<IGpoSettingElement>();

        public IGpoSettingElement CreateNewElement(string elementID)
        {
            return new GpoSettingElement(elementID);
        }

        public IGpoSettingElement Find(string elementID)
        {
            foreach (IGpoSettingElement element in _list)
            {
                if (element.ID.Equals(elementID, StringComparison.OrdinalIgnoreCase))
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// A newly created element is returned without being stored, so the caller must Add it to
        /// keep it.
        /// </summary>
        public IGpoSettingElement FindOrCreate(string elementID)
        {
            IGpoSettingElement element = Find(elementID);
            if (element == null)
            {
                // Uses this collection's factory so the new element has its own empty action list.
                element = CreateNewElement(elementID);
            }

            return element;
        }

        /// <summary>
        /// Contains and Remove compare by reference, so re-adding the same instance moves it to the
        /// end, while a different instance with the same ID is appended alongside the first.
        /// </summary>
        public void Add(IGpoSettingElement element)
        {
            // Remove, so only one of this type can be in the Settings collection.
            if (_list.Contains(element))
            {
                _list.Remove(element);
            }
            _list.Add(element);
        }

        public IEnumerator<IGpoSettingElement> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

    }

    #endregion GpoSettingElements

    #region GpoSettingElement

    /// <summary>
    /// Element whose ID is set only at construction, with its own action list.
    /// </summary>
    internal class GpoSettingElement : IGpoSettingElement
    {
        /// <summary>
        /// Each element gets a fresh action list at construction.
        /// </summary>
        public GpoSettingElement(string id)
        {
            ID = id;
            Actions = new GpoSettingActions();
        }

        public string ID
        {
            get;
            private set;
        }

        public string AdmX
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool Enabled
        {
            get;
            set;
        }

        public int SelectedIndex
        {
            get;
            set;
        }
        public IGpoSettingActions Actions
        {
            get;
            private set;
        }
    }

    #endregion GpoSettingElement

    #region GpoSettingActions

    /// <summary>
    /// Ordered action list that accepts only actions with a non-empty Key.
    /// </summary>
    internal class GpoSettingActions : IGpoSettingActions
    {
        List<IGpoSettingAction> _list = new List<IGpoSettingAction>();

        /// <summary>
        /// Checks only the Key; an action with any other field unset is still accepted.
        /// </summary>
        public void Add(IGpoSettingAction action)
        {
            // Null and empty keys are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(action.Key))
            {
                throw new ArgumentNullException("action.Key", "cannot add action with empty registry key");
            }
            _list.Add(action);
        }

        public void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// List indexer semantics: an index outside the range throws ArgumentOutOfRangeException.
        /// </summary>
        public IGpoSettingAction GetAt(int i)
        {
            return _list[i];
        }

        public int Count
        {
            get { return _list.Count; }
        }

        #region IEnumerable<IGpoSettingAction> Members

        /// <summary>
        /// Explicit implementation, so foreach works through the interface type.
        /// </summary>
        IEnumerator<IGpoSettingAction> IEnumerable<IGpoSettingAction>.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Only constructs the action; it joins the list when passed to Add.
        /// </summary>
        public IGpoSettingAction CreateNewAction()
        {
            return new GpoSettingAction();
        }
    }

    #endregion GpoSettingActions

    #region GpoSettingAction

    /// <summary>
    /// Registry action model; its defaults make a new action an AddValue of kind DWord.
    /// </summary>
    internal class GpoSettingAction : IGpoSettingAction
    {
        /// <summary>
        /// Creates an new GpoSettingAction.  The ValueType and action are
        /// set to default values.  Most notably, action will be AddValue.
        /// </summary>
        public GpoSettingAction()
        {
            // These defaults remain for fields that DeserializeXmlElem skips, such as ValueType on
            // removal actions.
            Action = GpoSettingActionType.AddValue;
            ValueType = RegistryValueKind.DWord;
        }

        public GpoSettingActionType Action
        {
            get;
            set;
        }

        public RegistryValueKind ValueType
        {
            get;
            set;
        }

        public string Key
        {
            get;
            set;
        }

        public string ValueName
        {
            get;
            set;
        }

        public string ValueDataAsString
        {
            get;
            set;
        }

        public decimal ValueDataAsLong
        {
            get;
            set;
        }

        public bool Soft
        {
            get;
            set;
        }
    }

    #endregion GpoSettingAction

    #endregion Gpo Models

    #endregion Models
}

/*
 * Turns one config file, read through IniFile, into a dictionary of plain text per field and
 * matches that against a search. LoadConfigFile must run before GetSearchValues or GetIniFile,
 * since both read the IniFile it stores. Search does this itself and adds the text of a matching
 * .comments file. Each field's text is built in one StringBuilder reused across fields, from
 * attributes, parsed XML fragments and the descriptions of built-in settings. The XML helpers turn
 * any parse failure into null or an empty list, so malformed fragments drop out of the text
 * instead of stopping the search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    /// <summary>
    /// The searchable text of one Flex config file, per field (the field names are the edit
    /// pane's tabs, or what they show). Used by the search, the version comparison and the
    /// built-in settings validation.
    /// </summary>
    internal class PersonalizationSearch
    {
        /// <summary>
        /// Search may also add a "Comments" key, which is not in this list.
        /// </summary>
        private static readonly string[] SearchFields =
        {
            "Name", "Title", "Description", "Import/Export", "Built-in Settings", "Profile Cleanup", "Predefined Settings",
            "Backups", "DirectFlex", "Advanced", "Conditions", "User Environment"
        };

        private readonly SearchConfiguration configuration;
        /// <summary>
        /// Null until LoadConfigFile runs; each load replaces it.
        /// </summary>
        private IniFile iniFile;

        /// <summary>
        /// configuration is only needed to Search.
        /// </summary>
        public PersonalizationSearch(SearchConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public static IEnumerable<string> GetSearchFields()
        {
            return SearchFields;
        }

        public void LoadConfigFile(string fileName, List<string> definedBinarySettings)
        {
            iniFile = new IniFile(fileName, definedBinarySettings);
        }

        public IniFile GetIniFile()
        {
            return iniFile;
        }

        /// <summary>
        /// Loads the config file and returns a hit for each field that matches.
        /// </summary>
        public List<SearchOrchestrator.SearchHit> Search(string fileName, string group)
        {
            LoadConfigFile(fileName, null);
            Dictionary<string, string> values = GetSearchValues();
            // A config file Editor.ini is paired with Editor.comments in the same folder.
            string comments = Path.ChangeExtension(fileName, ".comments");
            if (File.Exists(comments))
            {
                var document = new XmlDocument { XmlResolver = null };
                document.Load(comments);
                values["Comments"] = document.DocumentElement.InnerText;
            }
            return SearchOrchestrator.Match(configuration, group, fileName, values);
        }

        public Dictionary<string, string> GetSearchValues()
        {
            var values = new Dictionary<string, string>();
            // Stored versions are named by their index, so only a config file's own name counts.
            if (string.Compare(Path.GetExtension(iniFile.FileName), ".ini", true) == 0)
            {
                values["Name"] = Path.GetFileNameWithoutExtension(iniFile.FileName);
            }
            values["Title"] = iniFile.Title ?? string.Empty;
            values["Description"] = iniFile.Description ?? string.Empty;
            values["Import/Export"] = string.Join("\r\n", iniFile.ImportExportSettings);
            values["Built-in Settings"] = DescribeBinarySettings(iniFile.BinarySettings, false);
            values["Profile Cleanup"] = string.Join("\r\n", iniFile.ProfileCleanupSettings);

            var text = new StringBuilder();
            // SelectElements uses absolute paths, so only settings under a predefined root are
            // read.
            foreach (XmlElement setting in SelectElements(iniFile.PredefinedSettings, "/predefined/setting"))
            {
                text.AppendLine("Name: " + setting.GetAttribute("n"));
                text.AppendLine("Type: " + PredefinedSettingsDialog.Description(setting.GetAttribute("t")));
                text.AppendLine("Label: " + setting.GetAttribute("l"));
            }
            values["Predefined Settings"] = text.ToString();

            text.Clear();
            if (iniFile.BackupCount.HasValue)
                text.AppendLine(iniFile.BackupCount == 0 ? "No backups" : "Backups: " + iniFile.BackupCount);
            if (iniFile.HideFromSelfSupport)
                text.AppendLine("Not available for self-support");
            values["Backups"] = text.ToString();

            text.Clear();
            if (iniFile.DirectFlexEnabled)
                text.AppendLine("DirectFlex: Enabled");
            if (iniFile.OnlyExportAtLogoff.HasValue)
                text.AppendLine(iniFile.OnlyExportAtLogoff.Value ? "Export: At logoff" : "Export: At application exit");
            if (iniFile.AppV5PackageGuid != null)
                text.AppendLine("Application Virtualization: App-V 5.x");
            if (iniFile.ThinApp)
                text.AppendLine("Application Virtualization: ThinApp");
            foreach (string path in iniFile.DirectFlexPaths)
                text.AppendLine("DirectFlex executable: " + path);
            values["DirectFlex"] = text.ToString();

            XmlElement criteria = GetProcessCriteria();
            text.Clear();
            if (iniFile.IsOsSpecific)
                text.AppendLine("OS-specific settings");
            // Zero or negative limits add no line.
            if (iniFile.MaxFileSize > 0)
                text.AppendLine(string.Format("Skip: files larger than {0} MB", iniFile.MaxFileSize));
            if (iniFile.MaxFileAge > 0)
                text.AppendLine(string.Format("Skip: files older than {0} days", iniFile.MaxFileAge));
            // A missing ll attribute reads as an empty string, which differs from "0", so it
            // counts as processing during logon and logoff.
            if (criteria != null && criteria.GetAttribute("ll") != "0")
                text.AppendLine("Process during logon and logoff");
            if (iniFile.IsUserEnvAlwaysSupported)
                text.AppendLine("User environment settings: Always supported");
            values["Advanced"] = text.ToString();

            text.Clear();
            if (criteria != null && criteria.HasChildNodes)
            {
                // Concatenation writes the enum member's name, or the bare number when no member
                // has that value; a missing or unparsable t gives 3, and a missing f gives 0.
                text.AppendLine("When conditions match: " + (ConditionsControl.Action)ToInt(criteria.GetAttribute("t"), 3));
                text.AppendLine("Otherwise: " + (ConditionsControl.Action)ToInt(criteria.GetAttribute("f"), 0));
                text.Append(ConditionsRenderer.Render(criteria));
            }
            values["Conditions"] = text.ToString();

            text.Clear();
            foreach (XmlElement setting in SelectElements(iniFile.UemSettings, "/userEnvironmentSettings/setting"))
            {
                text.AppendLine("Type: " + setting.GetAttribute("type"));
                text.AppendLine("Name: " + setting.GetAttribute("name"));
                foreach (XmlAttribute attribute in setting.Attributes)
                {
                    // Every attribute other than these three is listed as name: value.
                    if (attribute.Name != "type" && attribute.Name != "name" && attribute.Name != "conditions")
                        text.AppendLine(string.Format("{0}: {1}", attribute.Name, attribute.Value));
                }
                string conditionsXml = setting.GetAttribute("conditions");
                // Conditions are stored as XML text in an attribute; text that does not parse
                // gives null, and the setting gets no Conditions line.
                XmlElement conditions = string.IsNullOrEmpty(conditionsXml) ? null : ToElement(conditionsXml);
                if (conditions != null)
                    text.Append("Conditions: ").Append(ConditionsRenderer.Render(conditions));
            }
            values["User Environment"] = text.ToString();

            return values;
        }

        /// <summary>
        /// The descriptions of the built-in settings a serialized value references, on one line
        /// (comma separated) or one per line. Empty when there are none.
        /// </summary>
        public string DescribeBinarySettings(string binarySettings, bool singleLine)
        {
            if (string.IsNullOrEmpty(binarySettings))
                return string.Empty;

            var descriptions = new List<string>();
            try
            {
                // If parsing or enumeration throws, the descriptions already collected are kept
                // and the rest are dropped.
                foreach (Setting setting in Reader.FromString(binarySettings).Settings)
                    descriptions.Add(setting.Description);
            }
            catch (Exception)
            {
                // Unreadable built-in settings describe nothing.
            }
            // Two descriptions A and B give "A, B" on one line, or one per line otherwise; none
            // give an empty string.
            return string.Join(singleLine ? ", " : "\r\n", descriptions);
        }

        /// <summary>
        /// The conditions root (&lt;pc&gt;) of the config file; legacy values are stored encrypted.
        /// </summary>
        private XmlElement GetProcessCriteria()
        {
            string criteria = iniFile.ProcessCriteria;
            if (string.IsNullOrEmpty(criteria))
                return null;
            // Only text starting with "<" is taken as XML; anything else goes through
            // Reader.UglyUglyHackDecryptString first.
            if (!criteria.StartsWith("<"))
                criteria = Reader.UglyUglyHackDecryptString(criteria);
            return ToElement(criteria);
        }

        /// <summary>
        /// Any parse error returns null instead of throwing, and each caller here checks for null.
        /// </summary>
        private static XmlElement ToElement(string xml)
        {
            try
            {
                var document = new XmlDocument { XmlResolver = null };
                document.LoadXml(xml);
                return document.DocumentElement;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static List<XmlElement> SelectElements(string xml, string xpath)
        {
            var elements = new List<XmlElement>();
            XmlElement root = string.IsNullOrEmpty(xml) ? null : ToElement(xml);
            if (root != null)
            {
                // SelectNodes runs on the owner document, so xpath must start at the document
                // root; non-element nodes are skipped.
                foreach (XmlNode node in root.OwnerDocument.SelectNodes(xpath))
                    if (node is XmlElement element)
                        elements.Add(element);
            }
            return elements;
        }

        private static int ToInt(string value, int fallback)
        {
            // "2" gives 2, while "" or "abc" give the fallback.
            return int.TryParse(value, out int result) ? result : fallback;
        }
    }
}

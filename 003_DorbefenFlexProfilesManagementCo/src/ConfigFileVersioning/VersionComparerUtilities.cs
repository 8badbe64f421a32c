/*
 * Static helpers for comparing configuration file versions. They map a config file's path to a
 * display name for its setting type, and parse flattened text lines into per-setting records keyed
 * by type and name. They also parse predefined-settings XML into ordered records with archive
 * indexes, compare index dictionaries regardless of key order, and read comment files.
 * GetSettingType also stores its result in the shared static SettingType, so that property
 * reflects the most recent call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionComparerUtilities
    {
        /// <summary>
        /// Keys are repository folder names (or "folder\\Global" for global configs); values are
        /// the display names returned by GetSettingType and tested by IsEnvironmentSetting.
        /// </summary>
        private static Dictionary<string, string> UserEnvironmentSettings = new Dictionary<string, string>
        {
            { "ADMX", "ADMX-based Settings" },
            { "AppVolumes", "App Volumes" },
            { "ApplicationBlocking", "Application Blocking" },
            { "ApplicationBlocking\\Global", "Application Blocking - Global Config" },
            { "ConditionSet", "Condition Set" },
            { "Drive", "Drive Mappings" },
            { "EnvVar", "Environment Variables" },
            { "FTA", "File Type Associations" },
            { "File", "Files and Folders" },
            { "FolderRedirection", "Folder Redirection" },
            { "Horizon", "Horizon Smart Policies" },
            { "Logon", "Logon Tasks" },
            { "Logoff", "Logoff Tasks" },
            { "Printer", "Printer Mappings" },
            { "PrivilegeElevation", "Privilege Elevation" },
            { "PrivilegeElevation\\Global", "Privilege Elevation - Global Config" },
            { "Reg", "Registry Settings" },
            { "Shortcut","Shortcuts" },
            { "Trigger", "Triggered Tasks" },
            { "MUI", "Display Language" },
            { "HideDrive", "Hide Drives" },
            { "Migrate", "Application Migration" }
        };

        /// <summary>
        /// Used for files under general\flexrepository\computer, where the same folder names map to
        /// computer-scoped display names.
        /// </summary>
        private static Dictionary<string, string> ComputerEnvironmentSettings = new Dictionary<string, string>
        {
            { "ADMX", "ADMX-based Computer Settings" },
            { "EnvVar", "System Environment Variables"},
            { "File", "Computer Files and Folders" },
            { "Horizon", "Horizon Smart Computer Policies" },
            { "Reg", "Computer Registry Settings" },
            { "Startup", "Startup Tasks" },
            { "Shutdown", "Shutdown Tasks" }
        };

        /// <summary>
        /// Keys are a folder name or exact file names looked up by GetSettingType.
        /// </summary>
        private static Dictionary<string, string> AgentConfigurationSettings = new Dictionary<string, string>
        {
            { "NoAD", "NoAD Mode Configuration" },
            { "Computer.xml", "Computer Environment Configuration" },
            { "DllInjection.xml", "Dll Injection Exclusions" }
        };

        /// <summary>
        /// Field names whose values list executables.
        /// </summary>
        public static List<string> FieldsWithExecutables = new List<string>
            {
                "Allow",
                "Block",
                "Elevate",
                "Message executables",
                "DirectFlex Executables",
                "Exclusions"
            };
        public const string Comments = "Comments";
        public const string Conditions = "Conditions";
        public const string ConditionSet = "Condition Set";
        public const string GeneralSettings = "General Settings";
        public const string DirectFlexExecutables = "DirectFlex Executables";
        public const string FilesAndFolders = "Files and Folders";
        public const string ComputerFilesAndFolders = "Computer Files and Folders";
        public const string RegistrySettings = "Registry Settings";
        public const string ComputerRegistrySettings = "Computer Registry Settings";
        public const string ApplicationMigration = "Application Migration";
        public const string PolicySettings = "Policy settings";
        public const string HideDrives = "Hide drives";
        public const string WhenMatchedDetails = "WhenMatchedDetails";
        public const string NotPresent = "Not present in this version";
        public const string ConfigurationFileState = "Configuration File State";
        public const string Settings = "Settings";
        /// <summary>
        /// Last type resolved by GetSettingType; shared by all callers.
        /// </summary>
        public static string SettingType { get; private set; }

        /// <summary>
        /// The comment file is named only by the index, inside the versioning folder. It returns
        /// the root element's text, or an empty string when the index is null or the file is
        /// missing. Setting XmlResolver to null stops external resources from being fetched during
        /// load.
        /// </summary>
        public static string GetComments(string configFileVersioningPath, int? commentFileIndex)
        {
            if (commentFileIndex != null)
            {
                string commentFilePath = Path.Combine(configFileVersioningPath, commentFileIndex.ToString());

                if (File.Exists(commentFilePath))
                {
                    var doc = new System.Xml.XmlDocument { XmlResolver = null };
                    doc.Load(commentFilePath);
                    return doc.DocumentElement.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Both dictionaries are ordered by key before the pairs are compared, so insertion order
        /// does not matter: {a:1,b:2} and {b:2,a:1} give false. Two nulls give false and exactly
        /// one null gives true.
        /// </summary>
        public static bool AreSettingsDifferent<TKey>(
            Dictionary<TKey, int> settings1,
            Dictionary<TKey, int> settings2)
        {
            if (settings1 != null && settings2 != null)
            {
                var sortedSettings1 = settings1.OrderBy(x => x.Key);
                var sortedSettings2 = settings2.OrderBy(x => x.Key);
                if (!sortedSettings1.SequenceEqual(sortedSettings2))
                {
                    return true;
                }
            }
            else if ((settings1 != null && settings2 == null) ||
                (settings1 == null && settings2 != null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks flattened lines where a "Type: " line sets the current type and a "Name: " line
        /// starts a record stored under "type name". For example, "Type: Drive" then "Name: H"
        /// gives the key "Drive H" with fields "Type: Drive" and, when userEnvSettings["H"] is 3,
        /// "Zip Index: 3". A later duplicate type and name overwrites the earlier entry.
        /// </summary>
        public static Dictionary<string, UserEnvSettings> GetUserEnvSettingsWithZipDetails(
          IList<string> lines,
          Dictionary<string, int> userEnvSettings)
        {
            var userEnvSettingsWithZipDetails = new Dictionary<string, UserEnvSettings>();

            if (lines.Count > 0)
            {
                string type = string.Empty;
                string name = string.Empty;

                UserEnvSettings currentSetting = new UserEnvSettings();

                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].StartsWith("Type"))
                    {
                        type = lines[i].Substring("Type: ".Length);
                        continue;
                    }
                    else if (lines[i].StartsWith("Name"))
                    {
                        name = lines[i].Substring("Name: ".Length);
                        // Fresh lists for each Name line, so the stored record owns its own field
                        // and condition lists.
                        currentSetting.fields = new List<string>();
                        currentSetting.conditions = new List<string>();
                        userEnvSettingsWithZipDetails[type + " " + name] = currentSetting;
                        currentSetting.fields.Add("Type: " + type);

                        // The zip index is looked up by name alone, not by type and name.
                        if (userEnvSettings != null && userEnvSettings.ContainsKey(name))
                        {
                            currentSetting.fields.Add("Zip Index: " + userEnvSettings[name]);
                        }
                        continue;
                    }
                    else if (lines[i].StartsWith("Conditions:"))
                    {
                        // Rewrites the caller's line in place to drop the prefix, then takes every
                        // line up to the next "Type" line as a condition.
                        lines[i] = lines[i].Replace("Conditions: ", "");
                        while (i < lines.Count && !lines[i].StartsWith("Type"))
                        {
                            currentSetting.conditions.Add(lines[i]);
                            i++;
                        }
                        // Steps back one line so the loop's increment lands on the "Type" line
                        // that ended the conditions.
                        i--;
                        continue;
                    }
                    // Any other line becomes a field of the current record.
                    currentSetting.fields.Add(lines[i]);
                }
            }
            return userEnvSettingsWithZipDetails;
        }


        /// <summary>
        /// Reads each /predefined/setting element into a record. Order is 1-based in document
        /// order, and a setting is Inactive only when disabled="1". The "i" attribute must parse as
        /// an integer, and "i2" must too when present. int.Parse throws otherwise.
        /// </summary>
        public static List<PredefinedSettings> GetPredefinedSettingsWithZipDetails(
           string content,
           Dictionary<int,int> predefinedSettings)
        {
            List<PredefinedSettings> predefinedSettingsWithZipDetails = new List<PredefinedSettings>();
            if (!string.IsNullOrEmpty(content))
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(content);

                int order = 0;

                XmlNodeList nodes = doc.SelectNodes("/predefined/setting");
                if (nodes != null)
                {
                    foreach (XmlNode xmlNode in nodes)
                    {
                        // Starts from the default value, so a zip index stays at its default when
                        // its key is not in predefinedSettings.
                        PredefinedSettings predefinedSetting = default(PredefinedSettings);

                        if (xmlNode is XmlElement)
                        {
                            XmlElement ele = ((XmlElement)xmlNode);
                            predefinedSetting.order = ++order;
                            predefinedSetting.name = ele.GetAttribute("n");
                            // The "t" attribute is turned into a readable type by the dialog's
                            // Description method.
                            predefinedSetting.type = PredefinedSettingsDialog.Description(ele.GetAttribute("t"));
                            predefinedSetting.label = ele.GetAttribute("l");
                            predefinedSetting.state = ele.GetAttribute("disabled") != "1" ? "Active" : "Inactive";
                            predefinedSetting.conditions = new List<string>();
                            // The rendered conditions text is split into lines with blank lines
                            // dropped.
                            predefinedSetting.conditions.AddRange(Split(ConditionsRenderer.Render(ele.SelectSingleNode("conditions") as XmlElement)));

                            int i = 0;
                            if (predefinedSettings.ContainsKey(i = int.Parse(ele.GetAttribute("i"))))
                            {
                                predefinedSetting.zipFileIndexI1 = predefinedSettings[i];
                            }

                            if (ele.HasAttribute("i2"))
                            {
                                if (predefinedSettings.ContainsKey(i = int.Parse(ele.GetAttribute("i2"))))
                                {
                                    predefinedSetting.zipFileIndexI2 = predefinedSettings[i];
                                }
                            }
                            predefinedSettingsWithZipDetails.Add(predefinedSetting);
                        }
                    }
                }
            }
            return predefinedSettingsWithZipDetails;
        }

        /// <summary>
        /// Checks run in order and the first match wins. A "Global" parent folder is combined with
        /// its own parent, so ...\ApplicationBlocking\Global\x.xml gives "Application Blocking -
        /// Global Config". Any other folder is looked up in the user table. A folder missing from
        /// the chosen table makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static string GetSettingType(string rootPath, string configFile)
        {
            string type;
            string configFileDir = Path.GetDirectoryName(configFile);
            string parentDir = Path.GetFileName(configFileDir);
            if (parentDir == "Global")
            {
                type = UserEnvironmentSettings[Directory.GetParent(configFileDir).Name + "\\" + parentDir];
            }
            else if (configFile.Replace('/', '\\').StartsWith(Path.Combine(rootPath, "general\\flexrepository\\computer").Replace('/', '\\'), StringComparison.OrdinalIgnoreCase)) //computer setting
            {
                type = ComputerEnvironmentSettings[parentDir];
            }
            else if (parentDir == "AgentConfiguration" && Path.GetFileName(configFile).Equals("Computer.xml", StringComparison.OrdinalIgnoreCase))
            {
                type = AgentConfigurationSettings["Computer.xml"];
            }
            else if (parentDir == "AgentConfiguration" && Path.GetFileName(configFile).Equals("DllInjection.xml", StringComparison.OrdinalIgnoreCase))
            {
                type = AgentConfigurationSettings["DllInjection.xml"];
            }
            else if(parentDir.Equals("NoAD",StringComparison.OrdinalIgnoreCase)) //no ad mode settings
            {
                type = AgentConfigurationSettings["NoAD"];
            }
            else 
            {
                type = UserEnvironmentSettings[parentDir]; //user setting
            }

            // Stored in the shared SettingType property as well as returned.
            SettingType = type;
            return type;
        }
        /// <summary>
        /// Line endings are normalised and trailing newlines dropped before splitting. Blank lines
        /// are then removed, except for the "Import/Export", "Profile Cleanup" and "Comments"
        /// fields. For example, "a\r\n\r\nb\r\n" gives ["a","","b"] for Comments and ["a","b"]
        /// otherwise.
        /// </summary>
        public static string[] Split(string content, string fieldName = "")
        {
            var lines = content.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');

            if (fieldName != "Import/Export" && fieldName != "Profile Cleanup" && fieldName != Comments)
            {
                lines = lines.Where(str => !string.IsNullOrEmpty(str)).ToArray();
            }

            return lines;
        }

        /// <summary>
        /// Matches on display names (dictionary values), not on folder keys.
        /// </summary>
        public static bool IsEnvironmentSetting(string settingType)
        {
            return UserEnvironmentSettings.ContainsValue(settingType) ||
                ComputerEnvironmentSettings.ContainsValue(settingType) ||
                AgentConfigurationSettings.ContainsValue(settingType);
        }

        public static bool IsSettingsImportSetting(string settingType)
        { 
          return settingType == FilesAndFolders || settingType == RegistrySettings ||
                settingType == ComputerFilesAndFolders || settingType == ComputerRegistrySettings;
        }

        /// <summary>
        /// True only for .xml files under the user or computer Settings folder of the repository,
        /// with separators normalised and case ignored.
        /// </summary>
        public static bool IsSettingsImportConfigFile(string configFileName, string rootPath)
        {
            string fileExt = Path.GetExtension(configFileName);
            return fileExt.Equals(".xml", StringComparison.OrdinalIgnoreCase) &&
                (configFileName.Replace('/', '\\').StartsWith(Path.Combine(rootPath, @"general\FlexRepository\Settings").Replace('/', '\\'),StringComparison.OrdinalIgnoreCase) ||
                configFileName.Replace('/', '\\').StartsWith(Path.Combine(rootPath, @"general\FlexRepository\Computer\Settings").Replace('/', '\\'),StringComparison.OrdinalIgnoreCase));

        }
    }
}

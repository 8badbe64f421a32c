/*
 * Runs a text search over every configuration area the scope, the feature settings and the
 * lock-down allow. Personalization .ini files go to PersonalizationSearch. Each setting XML file
 * under FlexRepository is first turned into a map of field name to text: its name, tag, label, the
 * dialog-specific values from SearchMediator, the rendered conditions and a side .comments file.
 * Match then checks that map line by line with IsMatch, which uses either a regular expression or
 * FindHit.Find. All hits gather in one list in a fixed area order. A file that throws while being
 * read or matched adds no hits and does not stop the search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    /// <summary>
    /// Searches the personalization config files and the user environment, computer environment,
    /// condition set, application migration and agent configuration settings for a text. Each hit
    /// names its group (the setting type), the file, the field it was found in and the line.
    /// </summary>
    internal static class SearchOrchestrator
    {
        public const string SearchFieldConfigurationFileState = "Configuration File State";

        /// <summary>
        /// The scope values match the items of the dialog's combo; InScope compares them by exact
        /// string equality.
        /// </summary>
        public const string ScopeAll = "All";
        public const string ScopePersonalization = "Personalization";
        public const string ScopeUserEnvironment = "User Environment";
        public const string ScopeComputerEnvironment = "Computer Environment";
        public const string ScopeConditionSets = "Condition Sets";
        public const string ScopeApplicationMigration = "Application Migration";
        public const string ScopeAgentConfiguration = "Agent Configuration";

        /// <summary>
        /// Setting type (the group of a hit) to its FlexRepository folder, which is also the Name
        /// of its node in the user environment tree.
        /// </summary>
        public static readonly Dictionary<string, string> UserEnvironmentSettings = new Dictionary<string, string>
        {
            { "ADMX-based Settings", "ADMX" },
            { "App Volumes", "AppVolumes" },
            { "Application Blocking", "ApplicationBlocking" },
            { "Drive Mappings", "Drive" },
            { "Environment Variables", "EnvVar" },
            { "File Type Associations", "FTA" },
            { "Files and Folders", @"Settings\File" },
            { "Folder Redirection", "FolderRedirection" },
            { "Horizon Smart Policies", "Horizon" },
            { "Logon Tasks", "Logon" },
            { "Logoff Tasks", "Logoff" },
            { "Printer Mappings", "Printer" },
            { "Privilege Elevation", "PrivilegeElevation" },
            { "Registry Settings", @"Settings\Reg" },
            { "Shortcuts", "Shortcut" },
            { "Triggered Tasks", "Trigger" },
            { "Display Language", @"Settings\MUI" },
            { "Hide Drives", "HideDrive" }
        };

        /// <summary>
        /// Folders relative to FlexRepository; the last segment goes to lockDown.IsAllowed with
        /// true, e.g. @"Computer\Startup" is checked as "Startup".
        /// </summary>
        public static readonly Dictionary<string, string> ComputerEnvironmentSettings = new Dictionary<string, string>
        {
            { "ADMX-based Computer Settings", @"Computer\ADMX" },
            { "System Environment Variables", @"Computer\EnvVar" },
            { "Computer Files and Folders", @"Computer\Settings\File" },
            { "Horizon Smart Computer Policies", @"Computer\Horizon" },
            { "Computer Registry Settings", @"Computer\Settings\Reg" },
            { "Startup Tasks", @"Computer\Startup" },
            { "Shutdown Tasks", @"Computer\Shutdown" }
        };

        /// <summary>
        /// The group is also the text of the node in the agent configuration tree; the last two
        /// share their folder, each with its own file.
        /// </summary>
        public static readonly Dictionary<string, string> AgentConfigurationSettings = new Dictionary<string, string>
        {
            { "NoAD Mode Configuration", "NOAD" },
            { "Computer Environment Configuration", "AgentConfiguration" },
            { "Dll Injection Exclusions", "AgentConfiguration" }
        };

        /// <summary>
        /// Keys must match AgentConfigurationSettings, which indexes this map directly. The file
        /// names keep the two entries that share the AgentConfiguration folder from searching each
        /// other's file.
        /// </summary>
        private static readonly Dictionary<string, string> AgentConfigurationFiles = new Dictionary<string, string>
        {
            { "NoAD Mode Configuration", "*.xml" },
            { "Computer Environment Configuration", "Computer.xml" },
            { "Dll Injection Exclusions", "DllInjection.xml" }
        };

        /// <summary>
        /// Item holds the full path of the file that matched.
        /// </summary>
        public class SearchHit
        {
            public string Group { get; set; }
            public string Item { get; set; }
            public string FoundIn { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// Hits come in this order: personalization, silos, user environment, computer environment,
        /// condition sets, application migration and agent configuration.
        /// </summary>
        public static List<SearchHit> Search(SearchConfiguration configuration)
        {
            var hits = new List<SearchHit>();
            Settings settings = configuration.Settings;
            LockDown lockDown = configuration.LockDown;
            string repository = Path.Combine(settings.GeneralPath, "FlexRepository");

            // With lock-down active, each area also needs its own allowance; without it, only
            // scope and feature flags matter.
            if (InScope(configuration, ScopePersonalization) && (!lockDown.IsLockedDown || lockDown.AllowPersonalization))
            {
                SearchConfigFiles(configuration, settings.GeneralPath, "Personalization", hits);
                // Silos are searched only when silo support is on and the folder exists; their
                // hits get their own group name.
                if (settings.SiloSupport && Directory.Exists(settings.SilosPath))
                    SearchConfigFiles(configuration, settings.SilosPath, "Personalization (Silos)", hits);
            }

            if (InScope(configuration, ScopeUserEnvironment) && settings.UserEnvironmentFeature)
            {
                // E.g. "Files and Folders" maps to @"Settings\File": lock-down checks
                // IsAllowed(false, "File") and the folder searched is
                // FlexRepository\Settings\File.
                foreach (KeyValuePair<string, string> type in UserEnvironmentSettings)
                    if (!lockDown.IsLockedDown || lockDown.IsAllowed(false, Path.GetFileName(type.Value)))
                        SearchSettings(configuration, type.Key, type.Key, Path.Combine(repository, type.Value), "*.xml", hits);
            }

            if (InScope(configuration, ScopeComputerEnvironment) && settings.ComputerEnvironmentFeature)
            {
                foreach (KeyValuePair<string, string> type in ComputerEnvironmentSettings)
                    if (!lockDown.IsLockedDown || lockDown.IsAllowed(true, Path.GetFileName(type.Value)))
                        SearchSettings(configuration, type.Key, type.Key, Path.Combine(repository, type.Value), "*.xml", hits);
            }

            // Group and setting type differ here: "Condition Sets" labels the hits, while
            // "Condition Set" picks the /conditions root in SearchSettings.
            if (InScope(configuration, ScopeConditionSets) && settings.ConditionSetsFeature && (!lockDown.IsLockedDown || lockDown.AllowConditionSets))
                SearchSettings(configuration, "Condition Sets", "Condition Set", Path.Combine(repository, "ConditionSet"), "*.xml", hits);

            if (InScope(configuration, ScopeApplicationMigration) && settings.ApplicationMigrationFeature && (!lockDown.IsLockedDown || lockDown.AllowApplicationMigration))
                SearchSettings(configuration, "Application Migration", "Application Migration", Path.Combine(repository, "Migrate"), "*.xml", hits);

            if (InScope(configuration, ScopeAgentConfiguration) && settings.AgentConfigurationFeature && (!lockDown.IsLockedDown || lockDown.AllowAgentConfiguration))
            {
                // The agent configuration types have no per-type lock-down check, only the
                // area-wide AllowAgentConfiguration.
                foreach (KeyValuePair<string, string> type in AgentConfigurationSettings)
                    SearchSettings(configuration, type.Key, type.Key, Path.Combine(repository, type.Value), AgentConfigurationFiles[type.Key], hits);
            }

            return hits;
        }

        /// <summary>
        /// A null or empty scope behaves like ScopeAll.
        /// </summary>
        private static bool InScope(SearchConfiguration configuration, string scope)
        {
            return string.IsNullOrEmpty(configuration.Scope) || configuration.Scope == ScopeAll || configuration.Scope == scope;
        }

        /// <summary>
        /// All config files below root; the FlexRepository folder of the general root holds no
        /// config files.
        /// </summary>
        private static void SearchConfigFiles(SearchConfiguration configuration, string root, string group, List<SearchHit> hits)
        {
            // One searcher is built per root and reused for each file under it.
            var personalizationSearch = new PersonalizationSearch(configuration);
            foreach (string file in Directory.GetFiles(root, "*.ini", SearchOption.AllDirectories))
            {
                // Skips files under the FlexRepository folder directly below root, e.g. root
                // "C:\cfg" and file "C:\cfg\FlexRepository\a.ini" gives "FlexRepository\a.ini".
                // Explorer desktop.ini files are skipped as well.
                if (file.Substring(root.Length).TrimStart('\\', '/').StartsWith("FlexRepository", StringComparison.OrdinalIgnoreCase) ||
                    Utilities.IsFileExplorerDesktopIniFile(new FileInfo(file)))
                    continue;

                try
                {
                    hits.AddRange(personalizationSearch.Search(file, group));
                }
                catch (Exception)
                {
                    // A file that cannot be read is not found.
                }
            }
        }

        private static void SearchSettings(SearchConfiguration configuration, string group, string settingType, string folder, string filePattern, List<SearchHit> hits)
        {
            // A missing folder contributes no hits and throws nothing.
            if (!Directory.Exists(folder))
                return;

            // The root element name depends only on the setting type, so it is computed once per
            // folder.
            string root = SettingsFile.GetRootElementName(settingType);
            // Only the folder itself is listed, not its subfolders.
            foreach (string file in Directory.GetFiles(folder, filePattern))
            {
                try
                {
                    // With a null resolver, Load fetches no external DTDs or entities.
                    var document = new XmlDocument { XmlResolver = null };
                    document.Load(file);
                    // Every file yields at least the Name field, so a file name alone can match.
                    var values = new Dictionary<string, string> { { "Name", Path.GetFileNameWithoutExtension(file) } };
                    XmlElement conditions;
                    if (settingType == "Condition Set")
                    {
                        conditions = document.SelectSingleNode("/conditions") as XmlElement;
                    }
                    else
                    {
                        // Without a setting element only Name, Conditions and, if present,
                        // Comments are searched.
                        var setting = document.SelectSingleNode(string.Format("/{0}/setting", root)) as XmlElement;
                        if (setting != null)
                        {
                            // GetAttribute gives an empty string for a missing attribute, which
                            // has no lines and so never matches.
                            values["Tag"] = setting.GetAttribute("tag");
                            values["Label"] = setting.GetAttribute("label");
                            // The dialog's values are added last, so a key such as "Tag" returned
                            // by it overwrites the one above.
                            foreach (KeyValuePair<string, string> value in SearchMediator.GetValues(settingType, setting))
                                values[value.Key] = value.Value;
                        }
                        conditions = document.SelectSingleNode(string.Format("/{0}/conditions", root)) as XmlElement;
                    }
                    values["Conditions"] = ConditionsRenderer.Render(conditions);
                    // The side file shares the base name, e.g. "Home.xml" pairs with
                    // "Home.comments" in the same folder.
                    string comments = Path.ChangeExtension(file, ".comments");
                    if (File.Exists(comments))
                    {
                        var commentsDocument = new XmlDocument { XmlResolver = null };
                        commentsDocument.Load(comments);
                        // All text of the comments document is searched as one value, split into
                        // lines by Match.
                        values["Comments"] = commentsDocument.DocumentElement.InnerText;
                    }

                    hits.AddRange(Match(configuration, group, file, values));
                }
                catch (Exception)
                {
                    // A file that cannot be read is not found.
                }
            }
        }

        /// <summary>
        /// One hit per field with a matching line (the first one).
        /// </summary>
        public static List<SearchHit> Match(SearchConfiguration configuration, string group, string item, Dictionary<string, string> values)
        {
            // E.g. with value "a\r\nfoo bar\r\nfoo" and text "foo", the field gives one hit with
            // Text "foo bar". Empty lines are dropped, and a null value is treated as empty.
            var hits = new List<SearchHit>();
            foreach (KeyValuePair<string, string> value in values)
            {
                foreach (string line in (value.Value ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (IsMatch(configuration, line))
                    {
                        hits.Add(new SearchHit { Group = group, Item = item, FoundIn = value.Key, Text = line.Trim() });
                        break;
                    }
                }
            }
            return hits;
        }

        private static bool IsMatch(SearchConfiguration configuration, string line)
        {
            if (configuration.IsRegex)
            {
                // Whole word wraps the user's pattern in a group, so "cat|dog" becomes
                // \b(?:cat|dog)\b and both alternatives need word borders. Regex.IsMatch throws
                // ArgumentException for an invalid pattern.
                string pattern = configuration.MatchWholeWordOnly ? string.Format(@"\b(?:{0})\b", configuration.SearchText) : configuration.SearchText;
                return Regex.IsMatch(line, pattern, configuration.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            // Plain text matching is left entirely to FindHit.Find with the case and whole-word
            // flags.
            return FindHit.Find(configuration.SearchText, line, configuration.MatchCase, configuration.MatchWholeWordOnly);
        }
    }
}

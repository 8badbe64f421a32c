using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Represents a collection of Flex+ Management Console portal configuration options.
    /// </summary>
    public class Config
    {
        // Configuration file namespace
        private const string XMLNS = @"http://dorbefen.com/flexprofiles/managementconsole/1.0";

        // Default configuration file
        private const string DefaultXml = 
            @"<config xmlns='{0}' version='2'>
                  <appV5>
                      <path/>
                  </appV5>
                  <silos/>
                  <changelog>
                      <disk/>
                      <eventLog/>
                  </changelog>
                  <versionHistory/>
                  <downloadConfigTemplate />
                  <tabs>
                      <profileCleanup enabled='true' />
                      <predefinedSettings enabled='true' />
                      <backups enabled='true' />
                      <directflex enabled='true' />
                      <advanced enabled='true' />
                      <conditions enabled='true' />
                      <userEnvironment enabled='true' />
                  </tabs>
                  <features>
                      <userEnvironment enabled='true' />
                      <computerEnvironment enabled='true' />
                      <conditionSets enabled='true' />
                      <applicationMigration />
                      <agentConfiguration />
                      <showConditions />
                      <showComments />
                      <multiDelete />
                  </features>
              </config>";

        // Configuration file name
        private readonly string fileName;

        // Namespace manager
        private readonly XmlNamespaceManager nsmgr;

        // The XML configuration file and its root element
        private readonly XmlDocument config = new XmlDocument() { XmlResolver = null };
        /// <summary>
        /// rootElement stays null if the file is missing, unreadable or has no namespaced config
        /// root. In that case properties keep their defaults and IsValid stays false.
        /// </summary>
        private XmlElement rootElement;

        /// <summary>
        /// Default global AppV5 package path.
        /// </summary>
        public static string DefaultGlobalAppV5Path = @"%ALLUSERSPROFILE%\Microsoft\AppV\Client\Integration";

        /// <summary>
        /// Default user AppV5 package path.
        /// </summary>
        public static string DefaultUserAppV5Path = @"%LOCALAPPDATA%\Microsoft\AppV\Client\Integration";

        /// <summary>
        /// Default value for whether the group browse dialog is the full one that show local groups.
        /// </summary>
        public static bool DefaultDisplayFullGroupBrowseDialog = true;

        /// <summary>
        /// Bundled version history min count.
        /// </summary>
        public static int VersionHistoryCountMin = 2;

        /// <summary>
        /// Bundled version history max count.
        /// </summary>
        public static int VersionHistoryCountMax = 1000;
        /// <summary>
        /// A value that cannot be parsed falls back to 20 before clamping.
        /// </summary>
        private static int VersionHistoryCountDefault = 20;

        /// <summary>
        /// Multi-delete min limit.
        /// </summary>
        public static int MultiDeleteLimitMin = 2;

        /// <summary>
        /// Multi-delete max limit.
        /// </summary>
        public static int MultiDeleteLimitMax = 1000;
        /// <summary>
        /// A value that cannot be parsed falls back to 50 before clamping.
        /// </summary>
        private static int MultiDeleteLimitDefault = 50;

        /// <summary>
        /// Initializes a new instance of the Config class.
        /// </summary>
        /// <param name="path">Path to load and/or save to.</param>
        public Config(string path)
        {
            fileName = Path.Combine(path, "Dorbefen Flex Profiles Configuration.xml");
            nsmgr = new XmlNamespaceManager(config.NameTable);
            nsmgr.AddNamespace("i", XMLNS);

            Load();
        }

        /// <summary>
        /// Gets the configuration file version.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether Flex+ Management Console is running in legacy version 5 mode.
        /// </summary>
        public bool LegacyMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether AppV5 support is enabled.
        /// </summary>
        public bool AppV5Support { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether silo support is enabled.
        /// </summary>
        public bool SiloSupport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether changelogging to disk is enabled.
        /// </summary>
        public bool ChangelogDisk { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether changelogging to the event log is enabled.
        /// </summary>
        public bool ChangelogEventLog { get; set; }

        /// <summary>
        /// Gets a value indicating whether version history is enabled.
        /// </summary>
        public bool VersionHistory { get; set; }

        /// <summary>
        /// Gets the version history count.
        /// </summary>
        public int MaxVersions { get; private set; }

        /// <summary>
        /// Sets the max versions to keep from a proper integer.
        /// </summary>
        public void SetMaxVersions(string value)
        {
            int max;
            if (!int.TryParse(value, out max))
            {
                max = VersionHistoryCountDefault;
            }

            // The value is clamped to the range 2 to 1000. For example, "0" becomes 2, "5000"
            // becomes 1000, and "abc" becomes 20.
            MaxVersions = Math.Min(Math.Max(max, VersionHistoryCountMin), VersionHistoryCountMax);
        }

        /// <summary>
        /// Gets the AppV path.
        /// </summary>
        public string AppV5Path { get; set; }

        /// <summary>
        /// Gets the global AppV5 path, used for global settings.
        /// </summary>
        public string GlobalAppV5Path { get; private set; }

        /// <summary>
        /// Gets the user AppV5 path, used for global settings.
        /// </summary>
        public string UserAppV5Path { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the download configuration template button is enabled.
        /// </summary>
        public bool DownloadConfigTemplate { get; set; }

        /// <summary>
        /// Gets a value indicating whether the profile clean-up tab is enabled.
        /// </summary>
        public bool ProfileCleanupTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the predefined settings tab is enabled.
        /// </summary>
        public bool PredefinedSettingsTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the backups tab is enabled.
        /// </summary>
        public bool BackupsTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the DirectFlex tab is enabled.
        /// </summary>
        public bool DirectFlexTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the advanced tab is enabled.
        /// </summary>
        public bool AdvancedTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the conditions tab is enabled.
        /// </summary>
        public bool ConditionsTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether the user environment tab is enabled.
        /// </summary>
        public bool UserEnvironmentTab { get; set; }

        /// <summary>
        /// Gets a value indicating whether user environment configuration is enabled.
        /// </summary>
        public bool UserEnvironmentFeature { get; set; }

        /// <summary>
        /// Gets a value indicating whether computer environment configuration is enabled.
        /// </summary>
        public bool ComputerEnvironmentFeature { get; set; }

        /// <summary>
        /// Gets a value indicating whether condition set configuration is enabled.
        /// </summary>
        public bool ConditionSetsFeature { get; set; }

        /// <summary>
        /// Gets a value indicating whether application migration configuration is enabled.
        /// </summary>
        public bool ApplicationMigrationFeature { get; set; }

        /// <summary>
        /// Gets a value indicating whether agent configuration is enabled.
        /// </summary>
        public bool AgentConfigurationFeature { get; set; }

        /// <summary>
        /// Gets a value indicating whether setting conditions should be displayed.
        /// </summary>
        public bool ShowConditions { get; set; }

        /// <summary>
        /// Gets a value indicating whether setting comments should be displayed.
        /// </summary>
        public bool ShowComments { get; set; }

        /// <summary>
        /// Gets a value indicating whether multi-delete is enabled.
        /// </summary>
        public bool MultiDelete { get; set; }

        /// <summary>
        /// Gets the multi-delete limit.
        /// </summary>
        public int MultiDeleteLimit { get; set; }

        /// <summary>
        /// Sets the multi-delete limit.
        /// </summary>
        public void SetMultiDeleteLimit(string value)
        {
            int limit;
            if (!int.TryParse(value, out limit))
            {
                limit = MultiDeleteLimitDefault;
            }

            // The value is clamped to the range 2 to 1000. For example, "1" becomes 2, and null or
            // "x" becomes 50.
            MultiDeleteLimit = Math.Min(Math.Max(limit, MultiDeleteLimitMin), MultiDeleteLimitMax);
        }

        /// <summary>
        /// Disable full group browse dialog? (Enables 'Everyone' fallback & 'Directory Browse...' buttons in Management Console).
        /// </summary>
        public bool DisableFullGroupBrowseDialog { get; set; }

        /// <summary>
        /// Gets a value indicating whether the configuration file is valid.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Resets the configuration file to its default state.
        /// </summary>
        public void Reset()
        {
            Initialize();
            LoadProperties();
        }

        // Initializes the configuration.
        private void Initialize()
        {
            // The {0} placeholder receives the namespace, so the default elements match the "i"
            // prefix that XPath lookups use. Without it, every GetElement call would return null.
            config.LoadXml(string.Format(DefaultXml, XMLNS));
            rootElement = config.DocumentElement;
        }

        // Loads the configuration from file if possible.
        private void Load()
        {
            if (File.Exists(fileName))
            {
                try
                {
                    config.Load(fileName);
                }
                catch (Exception)
                {
                    // A file that cannot be parsed is silently ignored. IsValid stays false and
                    // the properties keep their CLR defaults.
                    return;
                }

                rootElement = config.SelectSingleNode("/i:config", nsmgr) as XmlElement;

                if (rootElement != null)
                {
                    LoadProperties();
                }
            }
        }

        // Gets an XML element by xpath
        private XmlElement GetElement(string xpath)
        {
            return rootElement.SelectSingleNode(xpath, nsmgr) as XmlElement;
        }

        // Gets an XML attribute by xpath and attribute name
        private bool GetAttribute(string xpath, string attributeName)
        {
            var element = GetElement(xpath);
            if (element == null)
            {
                return false;
            }

            // Only the exact lowercase string "true" counts as enabled. A missing element or
            // attribute reads as false.
            return element.GetAttribute(attributeName) == "true";
        }

        // Gets an XML attribute value by xpath and attribute name
        private string GetAttributeValue(string xpath, string attributeName)
        {
            var element = GetElement(xpath);
            if (element == null)
            {
                return null;
            }

            // When the element exists but the attribute is missing, the result is an empty string,
            // not null. Callers therefore check with IsNullOrEmpty.
            return element.GetAttribute(attributeName);
        }

        // Writes an XML attribute by xpath and attribute name
        private void SetAttribute(string xpath, string attributeName, bool value)
        {
            var element = GetElement(xpath);

            // Writes to elements that are not in the current document are dropped silently. Save
            // depends on Initialize having rebuilt every path that it writes to.
            if (element != null)
            {
                if (value)
                {
                    element.SetAttribute(attributeName, "true");
                }
                else
                {
                    // Remove attribute as missing attribute by
                    // default equates to disabled.
                    element.RemoveAttribute(attributeName);
                }
            }
        }

        // Writes an XML attribute by xpath and attribute name
        private void SetAttribute(string xpath, string attributeName, string value)
        {
            var element = GetElement(xpath);

            if (element != null)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    element.SetAttribute(attributeName, value);
                }
                else
                {
                    // An empty or null value removes the attribute. Reading it back then gives an
                    // empty string.
                    element.RemoveAttribute(attributeName);
                }
            }
        }

        // Writes an XML element value
        private void SetPathElement(string xpath, string value)
        {
            var element = GetElement(xpath);
            if (element != null)
            {
                element.InnerText = value;
            }
        }

        // Loads configuration properties from the loaded configuration.
        private void LoadProperties()
        {
            // A file with no version attribute is treated as version "1", which is the V5 layout.
            Version = GetAttributeValue(".", "version") ?? "1";

            // Load properties
            LegacyMode = GetAttribute(".", "legacyMode");
            AppV5Support = GetAttribute("i:appV5", "enabled");
            SiloSupport = GetAttribute("i:silos", "enabled");
            ChangelogDisk = GetAttribute("i:changelog/i:disk", "enabled");
            ChangelogEventLog = GetAttribute("i:changelog/i:eventLog", "enabled");
            VersionHistory = GetAttribute("i:versionHistory", "enabled");
            SetMaxVersions(GetAttributeValue("i:versionHistory", "maxVersions"));
            DownloadConfigTemplate = GetAttribute("i:downloadConfigTemplate", "enabled");
            ProfileCleanupTab = GetAttribute("i:tabs/i:profileCleanup", "enabled");
            PredefinedSettingsTab = GetAttribute("i:tabs/i:predefinedSettings", "enabled");
            BackupsTab = GetAttribute("i:tabs/i:backups", "enabled");
            DirectFlexTab = GetAttribute("i:tabs/i:directflex", "enabled");
            AdvancedTab = GetAttribute("i:tabs/i:advanced", "enabled");
            // This flag is stored inverted, under a "disabled" attribute. An element absent from
            // the default XML reads as false.
            DisableFullGroupBrowseDialog = GetAttribute("i:fullGroupBrowseDialog", "disabled");

            // Default multi-delete features to disabled - for backwards legacy config file compatibility.
            MultiDelete = GetAttribute("i:features/i:multiDelete", "enabled");
            SetMultiDeleteLimit(GetAttributeValue("i:features/i:multiDelete", "multiDeleteLimit"));

            // Only version "2" reads the V6 tab and feature flags. Any other version turns the V5
            // set on unconditionally, and leaves ShowConditions and ShowComments false.
            if (Version == "2")
            {
                // V6 configuration version
                ConditionsTab = GetAttribute("i:tabs/i:conditions", "enabled");
                UserEnvironmentTab = GetAttribute("i:tabs/i:userEnvironment", "enabled");

                UserEnvironmentFeature = GetAttribute("i:features/i:userEnvironment", "enabled");
                ComputerEnvironmentFeature = GetAttribute("i:features/i:computerEnvironment", "enabled");
                ConditionSetsFeature = GetAttribute("i:features/i:conditionSets", "enabled");
                ApplicationMigrationFeature = GetAttribute("i:features/i:applicationMigration", "enabled");
                AgentConfigurationFeature = GetAttribute("i:features/i:agentConfiguration", "enabled");

                ShowConditions = GetAttribute("i:features/i:showConditions", "enabled");
                ShowComments = GetAttribute("i:features/i:showComments", "enabled");
            }
            else
            {
                // V5 configuration version
                UserEnvironmentTab = ConditionsTab = UserEnvironmentFeature = 
                    ConditionSetsFeature = ApplicationMigrationFeature = AgentConfigurationFeature = true;
            }

            var pathElement = GetElement("i:appV5/i:path");
            // A missing path element gives an empty string, not null.
            AppV5Path = (pathElement != null) ? pathElement.InnerText : string.Empty;

            GlobalAppV5Path = GetAttributeValue("i:appV5", "globalPath");
            if (string.IsNullOrEmpty(GlobalAppV5Path)) { GlobalAppV5Path = DefaultGlobalAppV5Path; }
            UserAppV5Path = GetAttributeValue("i:appV5", "userPath");
            if (string.IsNullOrEmpty(UserAppV5Path)) { UserAppV5Path = DefaultUserAppV5Path; }

            // IsValid is set only after a full property load. Reset sets it too, because it calls
            // this method.
            IsValid = true;
        }

        /// <summary>
        /// Saves configuration to file.
        /// </summary>
        /// <returns>True if successful.</returns>
        public bool Save()
        {
            try
            {
                // Save rebuilds the default document first and discards what was loaded. Elements
                // or attributes not written below are lost, and the version is always written as
                // 2.
                Initialize();

                // Set values
                SetAttribute(".", "legacyMode", LegacyMode);
                SetAttribute("i:appV5", "enabled", AppV5Support);
                SetAttribute("i:silos", "enabled", SiloSupport);
                SetAttribute("i:changelog/i:disk", "enabled", ChangelogDisk);
                SetAttribute("i:changelog/i:eventLog", "enabled", ChangelogEventLog);
                SetAttribute("i:versionHistory", "enabled", VersionHistory);
                // maxVersions and multiDeleteLimit are always written, because the clamped values
                // are never empty.
                SetAttribute("i:versionHistory", "maxVersions", MaxVersions.ToString());
                SetAttribute("i:downloadConfigTemplate", "enabled", DownloadConfigTemplate);
                SetAttribute("i:tabs/i:profileCleanup", "enabled", ProfileCleanupTab);
                SetAttribute("i:tabs/i:predefinedSettings", "enabled", PredefinedSettingsTab);
                SetAttribute("i:tabs/i:backups", "enabled", BackupsTab);
                SetAttribute("i:tabs/i:directflex", "enabled", DirectFlexTab);
                SetAttribute("i:tabs/i:advanced", "enabled", AdvancedTab);

                SetAttribute("i:tabs/i:conditions", "enabled", ConditionsTab);
                SetAttribute("i:tabs/i:userEnvironment", "enabled", UserEnvironmentTab);

                SetAttribute("i:features/i:userEnvironment", "enabled", UserEnvironmentFeature);
                SetAttribute("i:features/i:computerEnvironment", "enabled", ComputerEnvironmentFeature);
                SetAttribute("i:features/i:conditionSets", "enabled", ConditionSetsFeature);
                SetAttribute("i:features/i:applicationMigration", "enabled", ApplicationMigrationFeature);
                SetAttribute("i:features/i:agentConfiguration", "enabled", AgentConfigurationFeature);
                SetAttribute("i:features/i:showConditions", "enabled", ShowConditions);
                SetAttribute("i:features/i:showComments", "enabled", ShowComments);

                SetAttribute("i:features/i:multiDelete", "enabled", MultiDelete);
                SetAttribute("i:features/i:multiDelete", "multiDeleteLimit", MultiDeleteLimit.ToString());
                
                SetPathElement("i:appV5/i:path", AppV5Path);

                // Paths equal to the defaults are left out, so a later change to the defaults will
                // also apply to files that never overrode them.
                if (GlobalAppV5Path != DefaultGlobalAppV5Path) { SetAttribute("i:appV5", "globalPath", GlobalAppV5Path); }
                if (UserAppV5Path != DefaultUserAppV5Path) { SetAttribute("i:appV5", "userPath", UserAppV5Path); }

                // Save file with UTF-8 BOM
                Utilities.SaveWithUtf8BOM(config, fileName);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error saving configuration file '{0}'.\n\n(Error: '{1}'.)", fileName, ex.Message), "Error saving configuration file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }
    }
}

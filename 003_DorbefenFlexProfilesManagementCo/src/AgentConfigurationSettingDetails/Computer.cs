/*
 * A fixed catalog of computer-level agent settings, nested three levels deep: tab title, then
 * group name, then setting key mapped to SettingData with a display label, a control type and
 * optional values. Small group dictionaries are built first and then placed into BasicSettings,
 * AdvancedSettings and AdditionalSettingsRoot, which CompEnvData exposes by tab title. Static
 * initializers run in textual order, so each group must stay declared above the dictionary that
 * contains it, or that entry would be null.
 */
using System;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
    public static class Computer
    {
        private static readonly Dictionary<String, SettingData> Logging = new Dictionary<String, SettingData>
        {
            { "LogFileName", SettingData.Define("Log filename", ControlType.TextBox) },
            { "LogLevel", SettingData.Define("Log level", ControlType.ComboBox, new String[] { "0-DEBUG", "1-INFO", "2-WARN", "3-ERROR", "4-FATAL" }) },
            { "MaximumLogFileSize", SettingData.Define("Maximum log file size (in kB)", ControlType.NumberBox, new String[] { "512" }) },
        };
        private static readonly Dictionary<String, SettingData> Refresh = new Dictionary<String, SettingData>
        {
            { "RefreshInterval", SettingData.Define("Refresh interval (in seconds)", ControlType.NumberBox, new String[] { "0" }) },
            { "RefreshIntervalOffset", SettingData.Define("Refresh interval offset (in seconds)", ControlType.NumberBox, new String[] { "0" }) },
            { "ContinueRefreshAfterLogon", SettingData.Define("Continue refresh after user logs on", ControlType.ComboBox, new String[] { "0-Inactive", "1-Active" }) },
        };

        /// <summary>
        /// The group key "Logging" also appears in AdvancedSettings; the two stay separate because
        /// every lookup goes through the tab key first.
        /// </summary>
        private static readonly Dictionary<String, Dictionary<String, SettingData>> BasicSettings = new Dictionary<String, Dictionary<String, SettingData>>
        {
            { "Logging", Logging },
            { "Refresh", Refresh },
        };

        private static readonly Dictionary<String, SettingData> LoggingAdvanced = new Dictionary<String, SettingData>
        {
            { "AdmxLogging", SettingData.Define("Verbose logging", ControlType.ComboBox, new String[] { "0-Inactive", "1-Active" }) },
        };
        private static readonly Dictionary<String, SettingData> MiscAdvanced = new Dictionary<String, SettingData>
        {
            { "AllowAdmxOverride", SettingData.Define("ADMX-based settings override existing computer registry policy configuration", ControlType.ComboBox, new String[] { "0-Inactive", "1-Active" }) },
        };

        private static readonly Dictionary<String, Dictionary<String, SettingData>> AdvancedSettings = new Dictionary<String, Dictionary<String, SettingData>>
        {
            { "Logging", LoggingAdvanced },
            { "Miscellaneous", MiscAdvanced },
        };
        /// <summary>
        /// Starts empty and is shared by reference, so this same instance is reached under
        /// "Additional Settings" then "Custom".
        /// </summary>
        private static readonly Dictionary<String, SettingData> AdditionalSettings = new Dictionary<String, SettingData>();
        private static readonly Dictionary<String, Dictionary<String, SettingData>> AdditionalSettingsRoot = new Dictionary<String, Dictionary<String, SettingData>>
        {
            { "Custom", AdditionalSettings }
        };

        /// <summary>
        /// Readonly only stops this field from being reassigned; the nested dictionaries can still
        /// be changed, and any change is seen by every user of this static catalog.
        /// </summary>
        public static readonly Dictionary<String, Dictionary<String, Dictionary<String, SettingData>>> CompEnvData = new Dictionary<String, Dictionary<String, Dictionary<String, SettingData>>>
        {
            { "Basic Settings", BasicSettings },
            { "Advanced Settings", AdvancedSettings },
            { "Additional Settings", AdditionalSettingsRoot},
        };
    }
}

using System.Collections.Generic;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.Environments
{
    /// <summary>
    /// The environments the console can switch between: each value of the Environments key names
    /// an environment and holds its root path. The policy key wins over the user's own key. The
    /// user's default environment is kept under the console's settings key.
    /// </summary>
    public class EnvironmentSettings
    {
        private const string PolicyKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console\Environments";
        private const string UserKey = Constants.SettingsRegistryKey + @"\Environments";
        private const string DefaultValueName = "Default Environment";

        public EnvironmentSettings()
        {
            FromPolicy = Read(PolicyKey);
            if (!FromPolicy)
            {
                Read(UserKey);
            }
        }

        /// <summary>
        /// Environment name to root path, in name order.
        /// </summary>
        public SortedDictionary<string, string> Settings { get; } = new SortedDictionary<string, string>();

        public bool FromPolicy { get; private set; }

        public bool HasSettings
        {
            get { return Settings.Count > 0; }
        }

        /// <summary>
        /// Integration mode works on its own local folder: no environments are offered.
        /// </summary>
        public void ClearForIntegrationMode()
        {
            Settings.Clear();
        }

        public string Default
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.SettingsRegistryKey))
                {
                    string name = key?.GetValue(DefaultValueName) as string;
                    return name != null && Settings.ContainsKey(name) ? name : null;
                }
            }
            set
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.SettingsRegistryKey))
                {
                    if (string.IsNullOrEmpty(value))
                        key.DeleteValue(DefaultValueName, false);
                    else
                        key.SetValue(DefaultValueName, value);
                }
            }
        }

        private bool Read(string keyName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                    {
                        if (key.GetValue(name) is string path && path.Length > 0)
                        {
                            Settings[name] = path;
                        }
                    }
                }
            }
            return HasSettings;
        }
    }
}

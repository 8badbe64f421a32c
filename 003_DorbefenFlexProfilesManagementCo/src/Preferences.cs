using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Choices of the user that the console keeps between sessions, under its settings key.
    /// </summary>
    public static class Preferences
    {
        public const string GroupByTag = "Group By Tag";

        public static void Save(string name, bool value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.SettingsRegistryKey))
            {
                key.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        public static bool Load(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.SettingsRegistryKey))
            {
                return key != null && key.GetValue(name) as int? == 1;
            }
        }
    }
}

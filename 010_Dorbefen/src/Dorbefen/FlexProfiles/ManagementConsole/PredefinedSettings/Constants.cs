/*
 * Holds three compile-time string constants, named as preference value names for settings forms,
 * in one internal static class.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    internal static class Constants
    {
        internal const string PredefinedSettingsFormPreferencesValueName = "";
        internal const string UemFilesFoldersFormPreferencesValueName = "";
        internal const string UemRegistrySettingsFormPreferencesValueName = "";
    }
}

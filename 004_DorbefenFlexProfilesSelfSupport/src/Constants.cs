/*
 * Holds fixed strings shared across the tool (window caption, settings registry path, preferences
 * value name) and one numeric marker.
 */
namespace Dorbefen.FlexProfiles.SelfSupport
{
    static class Constants
    {
        public const string WindowCaption = "Renvivan Dynamic Environment Manager Self-Support";

        public const string SettingsRegistryPath = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles";

        public const string WindowSettingsValue = "Self-Support Form Preferences";

        public const int SingleBackupPerDayMillisecondMarker = 999;
    }
}

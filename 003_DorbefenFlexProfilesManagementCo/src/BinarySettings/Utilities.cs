using System;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    /// <summary>
    /// How the built-in settings that a Flex config file references stand against the current
    /// definitions.
    /// </summary>
    public enum OutdatedSettingsStatus
    {
        /// <summary>The file references built-in settings, but there are no definitions to check them against.</summary>
        None,
        /// <summary>The file references no built-in settings.</summary>
        NoBuiltInReference,
        /// <summary>The [BinarySettings] section can't be read.</summary>
        Broken,
        /// <summary>Only the [CommonSettings] section of Flex Profiles 6.1 is present.</summary>
        OldSkool,
        BinaryOutdated,
        BinaryUpToDate
    }

    internal static class Utilities
    {
        /// <summary>
        /// The [BinarySettings] section wins over an old [CommonSettings] section, which stays in
        /// the file after an upgrade. A setting newer than its definition throws, as NeedUpgrade does.
        /// </summary>
        public static OutdatedSettingsStatus GetOutdatedSettingsStatus(IniFile iniFile, Func<string, bool> needUpgrade)
        {
            if (!string.IsNullOrEmpty(iniFile.BinarySettings))
            {
                if (needUpgrade == null)
                {
                    return OutdatedSettingsStatus.None;
                }
                try
                {
                    return needUpgrade(iniFile.BinarySettings) ? OutdatedSettingsStatus.BinaryOutdated : OutdatedSettingsStatus.BinaryUpToDate;
                }
                catch (Exception ex) when (!(ex is ArgumentOutOfRangeException))
                {
                    return OutdatedSettingsStatus.Broken;
                }
            }
            if (iniFile.OldSkoolCommonSettings != null && iniFile.OldSkoolCommonSettings.Count > 0)
            {
                return OutdatedSettingsStatus.OldSkool;
            }
            return OutdatedSettingsStatus.NoBuiltInReference;
        }
    }
}

using Microsoft.Win32;
using System;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Represents a collection of Flex+ Management changelog policy settings.
    /// </summary>
    public class ChangelogPolicySettings
    {
        private const string ChangelogKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console\Changelog";

        /// <summary>
        /// Initializes a new instance of the ChangelogPolicySettings class.
        /// </summary>
        public ChangelogPolicySettings()
        {
            try
            {
                // The key is read from HKEY_CURRENT_USER. A missing key or any read error leaves
                // all settings null or 0, meaning no policy override.
                using (var key = Registry.CurrentUser.OpenSubKey(ChangelogKey))
                {
                    if (key != null)
                    {
                        // Enabled to disk?
                        LogToDisk = GetNullableBool(key, "Disk");
                        LogToEventLog = GetNullableBool(key, "EventLog");

                        // MaxChanges only applies if we're logging to disk
                        if (LogToDisk == true)
                        {
                            try
                            {
                                // Maximum number of changes to disk
                                var value = key.GetValue("MaxChanges");
                                // Only DWORD values are used, so a string value such as "50" is
                                // ignored.
                                if (value != null && key.GetValueKind("MaxChanges") == RegistryValueKind.DWord)
                                {
                                    MaxDiskChanges = (int)value;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }

        // Gets the specified nullable bool policy setting.
        private static bool? GetNullableBool(RegistryKey key, string valueName)
        {
            try
            {
                var value = key.GetValue(valueName);
                if (value != null && key.GetValueKind(valueName) == RegistryValueKind.DWord)
                {
                    // Any non-zero DWORD counts as true. A missing value or a value of the wrong
                    // type gives null, meaning "not set by policy".
                    return ((int)value != 0);
                }
            }
            catch { }
            return null;
        }

        #region Policy settings

        /// <summary>
        /// Gets a value indicating whether the changelog should be written to disk.
        /// </summary>
        public bool? LogToDisk { get; private set; }

        /// <summary>
        /// Gets the maximum changes to write to changelog on disk.
        /// </summary>
        public int MaxDiskChanges { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the changelog should be written to the Windows event log.
        /// </summary>
        public bool? LogToEventLog { get; private set; }
        #endregion
    }
}

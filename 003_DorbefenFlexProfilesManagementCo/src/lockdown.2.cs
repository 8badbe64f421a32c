/*
 * Reads the console's lockdown policy from the registry once, at construction, into read-only
 * flags. HKLM is checked first, and HKCU only when HKLM lacks the key or a readable LockedDown
 * DWORD. When LockedDown is nonzero, each Allow value is read as a DWORD, and a missing or
 * non-DWORD value counts as not allowed. Otherwise every flag, IsLockedDown included, stays false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    class LockDown
    {
        private const string LockDownKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console\Lockdown";

        public bool IsLockedDown
        {
            get;
            private set;
        }

        public bool NothingAllowed
        { // No editing possible whatsoever? Then editor becomes read-only
            get
            {
                // AllowImport and AllowExport are not part of this check.
                return !AllowPersonalization && !AllowUserEnvAny && !AllowComputerEnvAny && !AllowConditionSets && !AllowApplicationMigration && !AllowAgentConfiguration;
            }
        }

        public bool AllowPersonalization
        {
            get;
            private set;
        }

        public bool AllowUserEnvAny
        {
            get
            {
                return AllowUserEnv.Count > 0;
            }
        }

        public bool AllowComputerEnvAny
        {
            get
            {
                return AllowComputerEnv.Count > 0;
            }
        }

        // Verify if settings type is allowed (by name as defined in Registry values)
        public bool IsAllowed(bool checkComputerEnvSettings, string type)
        {
            // The flag picks which list to search. The match is case-sensitive against the section
            // names in ReadPolicy, e.g. Reg.
            return checkComputerEnvSettings ? AllowComputerEnv.Contains(type) : AllowUserEnv.Contains(type);
        }

        public bool AllowComputerEnvironment
        {
            get;
            private set;
        }

        private List<string> AllowUserEnv = new List<string>();
        private List<string> AllowComputerEnv = new List<string>();

        public bool AllowConditionSets
        {
            get;
            private set;
        }

        public bool AllowApplicationMigration
        {
            get;
            private set;
        }

        public bool AllowAgentConfiguration
        {
            get;
            private set;
        }

        public bool AllowImport
        {
            get;
            private set;
        }

        public bool AllowExport
        {
            get;
            private set;
        }

        public LockDown()
        {
            ReadPolicy();
        }

        private void ReadPolicy()
        {
            // HKLM takes precedence: once it defines LockedDown, whether 0 or not, HKCU is never
            // read.
            if (ReadPolicy(Registry.LocalMachine))
                return;
            ReadPolicy(Registry.CurrentUser);
        }

        private bool ReadPolicy(RegistryKey hive)
        {
            try
            {
                using (var subKey = hive.OpenSubKey(LockDownKey))
                {
                    bool setting;
                    // Returns true whenever LockedDown is a readable DWORD, even 0, and that stops
                    // the fallback to HKCU.
                    if (subKey != null && GetBool(subKey, "LockedDown", out setting))
                    {
                        if (setting)
                        {
                            AllowPersonalization = GetBool(subKey, "AllowPersonalization");

                            foreach (string sectionName in new[] { "ADMX", "AppVolumes", "ApplicationBlocking", "Drive", "EnvVar", "FTA", "File",
                                "FolderRedirection", "Horizon", "Logon", "Logoff", "Printer", "PrivilegeElevation", "Reg", "Shortcut", "Trigger", "MUI", "HideDrive" })
                            {
                                // Each value name is AllowUem plus the section, so a nonzero
                                // AllowUemReg adds Reg.
                                if (GetBool(subKey, "AllowUem" + sectionName))
                                    AllowUserEnv.Add(sectionName);
                            }

                            // A nonzero AllowComputerEnvironment grants all seven computer
                            // sections. Otherwise each section needs its own AllowComputerEnv
                            // value, e.g. AllowComputerEnvStartup.
                            bool allowAllComputerEnv = GetBool(subKey, "AllowComputerEnvironment");
                            foreach (var sectionName in new[] { "ADMX", "EnvVar", "File", "Horizon", "Reg", "Startup", "Shutdown" })
                            {
                                if (allowAllComputerEnv || GetBool(subKey, "AllowComputerEnv" + sectionName))
                                    AllowComputerEnv.Add(sectionName);
                            }

                            AllowConditionSets = GetBool(subKey, "AllowConditionSets");
                            AllowApplicationMigration = GetBool(subKey, "AllowApplicationMigration");
                            AllowAgentConfiguration = GetBool(subKey, "AllowAgentConfiguration");

                            AllowImport = GetBool(subKey, "AllowImport");
                            AllowExport = GetBool(subKey, "AllowExport");
                            IsLockedDown = true;
                        }

                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        private static bool GetBool(RegistryKey key, string valueName, out bool setting)
        {
            try
            {
                object value = key.GetValue(valueName);
                // Only DWORD values count. A missing value, another value kind or a read error
                // gives false for both the result and setting.
                if (value != null && key.GetValueKind(valueName) == RegistryValueKind.DWord)
                {
                    setting = ((int)value != 0);
                    return true;
                }
            }
            catch
            {
            }
            setting = false;
            return false;
        }

        /// <summary>
        /// Collapses "missing" and "zero" into false, for callers that don't need to tell them
        /// apart.
        /// </summary>
        private static bool GetBool(RegistryKey key, string valueName)
        {
            bool setting;
            GetBool(key, valueName, out setting);
            return setting;
        }
    }
}

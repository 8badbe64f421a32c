/*
 * Reads a lockdown policy from the registry once, at construction, trying HKLM first and then
 * HKCU. It answers access questions both for feature scopes and for individual user or computer
 * environment setting types. Each DWORD value maps to Hidden, ReadOnly or FullAccess. While
 * IsLockedDown is false, every access query returns FullAccess and every Allow flag keeps its
 * default of true. The per-type levels of each environment group are folded into one scope level
 * by taking the highest, and the Allow flags and a telemetry state number are derived from the
 * same values.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    class LockDown
    {
        internal enum AccessLevel
        {
            Hidden,
            ReadOnly,
            FullAccess
        }

        internal enum AccessScope
        {
            Personalization,
            UserEnvironment,
            ComputerEnvironment,
            ConditionSets,
            ApplicationMigration,
            AgentConfiguration,
            Import,
            Export,
            ManageTemplates,
        }

        /// <summary>
        /// Each entry forms a value name by prefixing "AllowUem", for example "AllowUemPrinter",
        /// and is also a key of userEnvironmentAccess.
        /// </summary>
        internal static readonly string[] UserEnvironmentTypes =
        [
            "ADMX", "AppVolumes", "ApplicationBlocking", "Drive", "EnvVar", "FTA", "File",
            "FolderRedirection", "Horizon", "Logon", "Logoff", "Printer", "PrivilegeElevation",
            "Reg", "Shortcut", "Trigger", "MUI", "HideDrive"
        ];

        /// <summary>
        /// Value names use the prefix "AllowComputerEnv", for example "AllowComputerEnvReg". Types
        /// shared with the user list are kept in a separate dictionary, so they can differ in
        /// level.
        /// </summary>
        internal static readonly string[] ComputerEnvironmentTypes =
        [
            "ADMX", "EnvVar", "File", "Horizon", "Reg", "Startup", "Shutdown"
        ];

        private const string LockDownKey = "Software\\Policies\\Dorbefen\\Flex Profiles\\Management Console\\Lockdown";

        /// <summary>
        /// These levels are consulted only when IsLockedDown is true. Until read, they hold Hidden,
        /// the enum's default value.
        /// </summary>
        private AccessLevel personalizationAccess;
        private AccessLevel userEnvironmentAggregateAccess;
        private AccessLevel computerEnvironmentAggregateAccess;
        private AccessLevel conditionSetsAccess;
        private AccessLevel applicationMigrationAccess;
        private AccessLevel agentConfigurationAccess;
        private AccessLevel importAccess;
        private AccessLevel exportAccess;
        private AccessLevel manageTemplatesAccess;

        public bool IsLockedDown { get; private set; }

        public bool AllowPersonalization { get; private set; } = true;

        /// <summary>
        /// Keys compare case-insensitively, so "reg" and "Reg" find the same entry.
        /// </summary>
        private readonly Dictionary<string, AccessLevel> userEnvironmentAccess = new(UserEnvironmentTypes.Length, StringComparer.OrdinalIgnoreCase);
        public bool AllowUserEnvAny { get; private set; } = true;   // whether at least one of Flex+ UserEnvironmentTypes is allowed

        private readonly Dictionary<string, AccessLevel> computerEnvironmentAccess = new(ComputerEnvironmentTypes.Length, StringComparer.OrdinalIgnoreCase);
        public bool AllowComputerEnvAny { get; private set; } = true;   // whether at least one of Flex+ ComputerEnvironmentTypes is allowed
        
        public bool AllowConditionSets { get; private set; } = true;
        
        public bool AllowApplicationMigration { get; private set; } = true;

        public bool AllowAgentConfiguration { get; private set; } = true;
        
        public bool AllowImport { get; private set; } = true;

        public bool AllowExport { get; private set; } = true;

        public bool AllowManageTemplates { get; private set; } = true;


        /// <summary>
        /// Only the six content scopes are checked; Import, Export and ManageTemplates do not
        /// count. Without lockdown, the result is always false.
        /// </summary>
        public bool NothingAllowed
        {
            get
            {
                return !CanView(AccessScope.Personalization)
                       && !CanView(AccessScope.UserEnvironment)
                       && !CanView(AccessScope.ComputerEnvironment)
                       && !CanView(AccessScope.ConditionSets)
                       && !CanView(AccessScope.ApplicationMigration)
                       && !CanView(AccessScope.AgentConfiguration);
            }
        }

        private static string EffectiveLockDownKey => LockDownKey;

        /// <summary>
        /// Same as CanView, so ReadOnly counts as allowed.
        /// </summary>
        public bool IsAllowed(bool isComputerEnvSettings, string type)
        {
            return CanView(isComputerEnvSettings, type);
        }

        public bool CanView(AccessScope scope)
        {
            return GetAccess(scope) != AccessLevel.Hidden;
        }

        public bool CanEdit(AccessScope scope)
        {
            return GetAccess(scope) == AccessLevel.FullAccess;
        }

        /// <summary>
        /// Without lockdown, every scope has full access. Under lockdown, a scope value not handled
        /// by the switch is Hidden.
        /// </summary>
        public AccessLevel GetAccess(AccessScope scope)
        {
            if (IsLockedDown)
            {
                switch (scope)
                {
                    case AccessScope.Personalization:
                        return personalizationAccess;
                    case AccessScope.UserEnvironment:
                        return userEnvironmentAggregateAccess;
                    case AccessScope.ComputerEnvironment:
                        return computerEnvironmentAggregateAccess;
                    case AccessScope.ConditionSets:
                        return conditionSetsAccess;
                    case AccessScope.ApplicationMigration:
                        return applicationMigrationAccess;
                    case AccessScope.AgentConfiguration:
                        return agentConfigurationAccess;
                    case AccessScope.Import:
                        return importAccess;
                    case AccessScope.Export:
                        return exportAccess;
                    case AccessScope.ManageTemplates:
                        return manageTemplatesAccess;
                }

                return AccessLevel.Hidden;
            }

            return AccessLevel.FullAccess;
        }
        
        public bool CanView(bool isComputerEnvSettings, string type)
        {
            return GetAccess(isComputerEnvSettings, type) != AccessLevel.Hidden;
        }

        public bool CanEdit(bool isComputerEnvSettings, string type)
        {
            return GetAccess(isComputerEnvSettings, type) == AccessLevel.FullAccess;
        }

        /// <summary>
        /// Under lockdown, a null type or one absent from the chosen dictionary is Hidden. For
        /// example, with AllowUemPrinter = 2, CanView(false, "Printer") is true and CanEdit is
        /// false.
        /// </summary>
        public AccessLevel GetAccess(bool isComputerEnvSettings, string type)
        {
            Dictionary<string, AccessLevel> categories = isComputerEnvSettings ? computerEnvironmentAccess : userEnvironmentAccess;
            if (IsLockedDown)
            {
                if (type != null && categories.TryGetValue(type, out var setting))
                    return setting;
                return AccessLevel.Hidden; // missing types are blocked
            }

            return AccessLevel.FullAccess;
        }

        public LockDown()
        {
            ReadPolicy();
        }

        /// <summary>
        /// HKLM wins whenever it holds a DWORD LockedDown value, even if that value is 0. HKCU is
        /// read only when HKLM has no key, no DWORD LockedDown, or its read throws.
        /// </summary>
        private void ReadPolicy()
        {
            if (!ReadPolicy(Registry.LocalMachine))
            {
                ReadPolicy(Registry.CurrentUser);
            }
        }

        /// <summary>
        /// Returns true as soon as LockedDown is found as a DWORD, whatever its value. A missing
        /// key, a missing or wrongly typed value, or an exception returns false. With LockedDown =
        /// 0, nothing else is read and the defaults stay.
        /// </summary>
        private bool ReadPolicy(RegistryKey hive)
        {
            try
            {
                using (RegistryKey key = hive.OpenSubKey(EffectiveLockDownKey))
                {
                    if (key != null)
                    {
                        if (GetBool(key, "LockedDown", out var lockedDown))
                        {
                            if (lockedDown)
                            {
                                AllowPersonalization = TryGetLockDownAccess(key, "AllowPersonalization", out personalizationAccess);

                                foreach (var type in UserEnvironmentTypes)
                                {
                                    // Every listed type gets an entry even when its value is
                                    // missing; the entry is then Hidden.
                                    TryGetLockDownAccess(key, "AllowUem" + type, out var access);
                                    userEnvironmentAccess[type] = access;
                                }

                                foreach (var type in ComputerEnvironmentTypes)
                                {
                                    TryGetLockDownAccess(key, "AllowComputerEnv" + type, out var access);
                                    computerEnvironmentAccess[type] = access;
                                }

                                AllowConditionSets = TryGetLockDownAccess(key, "AllowConditionSets", out conditionSetsAccess);
                                AllowApplicationMigration = TryGetLockDownAccess(key, "AllowApplicationMigration", out applicationMigrationAccess);
                                AllowAgentConfiguration = TryGetLockDownAccess(key, "AllowAgentConfiguration", out agentConfigurationAccess);
                                // Import and ManageTemplates have no read-only state. Only 1 gives
                                // FullAccess, and any other value, including 2, is Hidden.
                                AllowImport = TryGetBinaryLockDownAccess(key, "AllowImport", out importAccess);
                                AllowExport = TryGetLockDownAccess(key, "AllowExport", out exportAccess);
                                AllowManageTemplates = TryGetBinaryLockDownAccess(key, "AllowManageTemplates", out manageTemplatesAccess);

                                // The aggregates drive GetAccess for the two environment scopes,
                                // so one visible type is enough to make the scope visible.
                                userEnvironmentAggregateAccess = GetHighestAccessLevel(userEnvironmentAccess);
                                computerEnvironmentAggregateAccess = GetHighestAccessLevel(computerEnvironmentAccess);

                                AllowUserEnvAny = userEnvironmentAggregateAccess != AccessLevel.Hidden;
                                AllowComputerEnvAny = computerEnvironmentAggregateAccess != AccessLevel.Hidden;

                                // Set only after every field is filled, since GetAccess reads the
                                // fields only while this is true.
                                IsLockedDown = true;
                                PolicyStateForTelemetry = ComputePolicyStateForTelemetry();
                                return true;
                            }

                            return true;
                        }
                        
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Stays 0 (NotEnabled) unless lockdown is on.
        /// </summary>
        public int PolicyStateForTelemetry { get; private set; }
        
        private static bool GetBool(RegistryKey key, string valueName, out bool setting)
        {
            try
            {
                var value = key.GetValue(valueName);
                // Only DWORD values count; a string "1" is treated as absent. Any nonzero DWORD
                // means true.
                if (value != null && key.GetValueKind(valueName) == RegistryValueKind.DWord)
                {
                    setting = (int)value != 0;
                    return true;
                }
            }
            catch
            {
            }

            setting = false;
            return false;
        }

        private static bool IsVisible(AccessLevel access)
        {
            return access != AccessLevel.Hidden;
        }

        /// <summary>
        /// The return value says whether the level is visible, not whether the value exists. So an
        /// Allow flag becomes true for 1 or 2, and false for 0, other numbers or a missing value.
        /// </summary>
        private static bool TryGetLockDownAccess(RegistryKey key, string valueName, out AccessLevel access)
        {
            if (TryGetDword(key, valueName, out var setting))
            {
                access = GetLockDownAccess(setting);
                return IsVisible(access);
            }

            access = AccessLevel.Hidden;
            return false;
        }

        private static bool TryGetBinaryLockDownAccess(RegistryKey key, string valueName, out AccessLevel access)
        {
            if (TryGetDword(key, valueName, out var setting))
            {
                access = setting == 1 ? AccessLevel.FullAccess : AccessLevel.Hidden;
                return IsVisible(access);
            }

            access = AccessLevel.Hidden;
            return false;
        }

        private static AccessLevel GetLockDownAccess(int setting)
        {
            // 0 and every number other than 1 and 2 map to Hidden.
            switch (setting)
            {
                case 1: return AccessLevel.FullAccess;
                case 2: return AccessLevel.ReadOnly;
                default: return AccessLevel.Hidden;
            }
        }

        private static bool TryGetDword(RegistryKey key, string valueName, out int setting)
        {
            setting = 0;
            try
            {
                var value = key.GetValue(valueName);
                if (value != null && key.GetValueKind(valueName) == RegistryValueKind.DWord)
                {
                    // The registry returns a DWORD as an Int32, so the cast unboxes directly. Read
                    // errors are swallowed and leave the setting at 0.
                    setting = (int)value;
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public enum LockDownPolicyState
        {
            NotEnabled = 0,
            OnlyHidden = 1,
            OnlyReadOnly = 2,
            /// <summary>
            /// Both equals OnlyHidden and OnlyReadOnly combined bitwise (1 | 2).
            /// </summary>
            Both = 3,
        }

        /// <summary>
        /// Scans the fixed scopes, then both type dictionaries. The local function sets the
        /// captured flags and returns true once both kinds have been seen, which skips the
        /// remaining scans. Example: Personalization Hidden and Export ReadOnly give Both (3). If
        /// every level is FullAccess, the result is NotEnabled (0) even under lockdown.
        /// </summary>
        private int ComputePolicyStateForTelemetry()
        {
            var hasHiddenScopes = false;
            var hasReadOnlyScopes = false;
            bool UpdateScopeFlags(IEnumerable<AccessLevel> accessLevels)
            {
                foreach (var accessLevel in accessLevels)
                {
                    if (accessLevel == AccessLevel.Hidden)
                    {
                        hasHiddenScopes = true;
                    }
                    else if (accessLevel == AccessLevel.ReadOnly)
                    {
                        hasReadOnlyScopes = true;
                    }

                    if (hasHiddenScopes && hasReadOnlyScopes)
                    {
                        return true;
                    }
                }
                
                return false;
            }

            if (UpdateScopeFlags([
                    personalizationAccess, conditionSetsAccess, applicationMigrationAccess, agentConfigurationAccess,
                    importAccess, exportAccess, manageTemplatesAccess
                ]) 
                ||
                UpdateScopeFlags(userEnvironmentAccess.Values) || 
                UpdateScopeFlags(computerEnvironmentAccess.Values))
            {
                return (int)LockDownPolicyState.Both;
            }

            if (hasReadOnlyScopes)
            {
                return (int)LockDownPolicyState.OnlyReadOnly;
            }

            if (hasHiddenScopes)
            {
                return (int)LockDownPolicyState.OnlyHidden;
            }
            
            return (int)LockDownPolicyState.NotEnabled;
        }

        /// <summary>
        /// Returns FullAccess at the first full entry; otherwise ReadOnly if any entry is
        /// read-only, else Hidden. An empty map gives Hidden. For example, {Reg: Hidden, File:
        /// ReadOnly} gives ReadOnly.
        /// </summary>
        private static AccessLevel GetHighestAccessLevel(Dictionary<string, AccessLevel> accessMap)
        {
            bool anyReadOnly = false;
            foreach (var access in accessMap.Values)
            {
                if (access == AccessLevel.FullAccess)
                    return AccessLevel.FullAccess;
                
                if (access == AccessLevel.ReadOnly)
                    anyReadOnly = true;
            }

            return anyReadOnly ? AccessLevel.ReadOnly : AccessLevel.Hidden;
        }
    }
}

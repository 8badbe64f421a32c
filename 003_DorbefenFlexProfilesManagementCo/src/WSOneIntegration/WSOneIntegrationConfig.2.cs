/*
 * Decides between integration mode and standalone mode by applying three sources in a fixed order
 * in the constructor. First come the lockdown and environment flags, then per-user Group Policy
 * registry values, then command-line arguments. Each later step can refine or reject what earlier
 * ones set, and conflicts are stored in ErrorMessage, which Validate turns into IsValid. Enforced
 * policy stops arguments from changing the mode; otherwise arguments override it for this run
 * only, which is flagged by IsModeEphemeral. Registry values are read through GetInt, which
 * accepts only DWORDs and swallows errors.
 */
using System;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class WSOneIntegrationConfig
    {
        private const string PolicyKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console\Workspace ONE UEM Integration";
        private const string IntegrationModeValue = "IntegrationMode";
        private const int IntegrationModeData = 1;
        private const string EnforcedValue = "Enforced";
        /// <summary>
        /// Records that the constructor flags forced standalone mode, so a policy asking for
        /// integration mode can be reported as a conflict.
        /// </summary>
        private readonly bool forcedStandaloneModeViaExistingPolicySettings = false;

        public bool IsValid { get; private set; }

        public string ErrorMessage { get; private set; }

        public bool IntegrationMode { get; private set; }

        public bool StandaloneMode { get; private set; }

        /// <summary>
        /// False when neither policy nor arguments chose a mode, for example when there is no
        /// policy key and no mode argument.
        /// </summary>
        public bool IsModeDefined => IntegrationMode || StandaloneMode;

        public string DemConfigProfile { get; private set; }

        public bool IsEnforcedThroughPolicy { get; private set; }

        public bool HideStandaloneMenuOptions { get; private set; }

        /// <summary>
        /// True only when arguments set the mode over policy that is unenforced or absent.
        /// </summary>
        public bool IsModeEphemeral { get; private set; }

        public WSOneIntegrationConfig(bool isLockedDown, bool environmentsDefinedInPolicy, string[] arguments, string policyKey = PolicyKey)
        {
            // When ADMX template was published, it didn't have the "Workspace ONE UEM Integration" section.
            // Environments were defined through existing policy settings "Silos" and "RootLocation".
            // For security reasons the mode is enforced in those cases.
            if (isLockedDown || environmentsDefinedInPolicy)
            {
                IsEnforcedThroughPolicy = forcedStandaloneModeViaExistingPolicySettings = true;
                StandaloneMode = true;
            }

            // Policy must run before arguments so that enforcement is known when the arguments are
            // checked. Both steps can set ErrorMessage, and an argument error written later
            // replaces a policy error.
            ProcessGroupPolicySettings(policyKey);
            ProcessArguments(arguments);

            Validate();
        }

        private void Validate()
        {
            // A message from either step makes the configuration invalid, including one that
            // ProcessGroupPolicySettings writes directly.
            IsValid = string.IsNullOrEmpty(ErrorMessage);
        }

        /// <summary>
        /// Scans the arguments from index 1, so element 0 is never examined. It collects mode
        /// switches and at most one profile path, then checks the combination against itself and
        /// against the mode set so far. The first error ends the method with false.
        /// </summary>
        private bool ProcessArguments(string[] arguments)
        {
            bool isIntegrationModeByArgument = false;
            bool isStandaloneModeByArgument = false;
            for (int i = 1; i < arguments.Length; i++)
            {
                string arg = arguments[i];
                // DEM Config Profile (External Source) must end in .DemConfig, and be at least: C:\A.DemConfig.
                if (arg.Length >= 8)
                {
                    // Parameters can either be specified in PowerShell style (single dash) or BSD style (single or double dash)
                    // Luckily the command line arguments are compatible for both styles.
                    if (arg[0] == '/' || arg[0] == '-')
                    {
                        // Arguments shorter than 8 characters, and unrecognised switches, are
                        // skipped without error. Only the first character is dropped and case is
                        // ignored, so /standalonemode and -StandaloneMode both match.
                        if (String.Compare(arg.Substring(1), IntegrationModeValue, true) == 0)
                        {
                            isIntegrationModeByArgument = true;
                            continue;
                        }
                        if (String.Compare(arg.Substring(1), "StandaloneMode", true) == 0)
                        {
                            isStandaloneModeByArgument = true;
                            continue;
                        }
                    }
                    else if (arg.EndsWith(".DEMConfig", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The first profile path also implies integration mode. A second one is an
                        // error; for example, a.DEMConfig followed by b.DEMConfig reports both
                        // names.
                        if (String.IsNullOrEmpty(DemConfigProfile))
                        {
                            DemConfigProfile = arg;
                            isIntegrationModeByArgument = true;
                            continue;
                        }
                        return SetErrorMessage("Specifying multiple DEM Config Profile arguments ('{0}' and '{1}') is not supported.", DemConfigProfile, arg);
                    }
                }
            }

            if (isStandaloneModeByArgument && DemConfigProfile != null)
            {
                return SetErrorMessage($"DEM Config Profile '{DemConfigProfile}' argument can not be combined with -{"StandaloneMode"} argument.");
            }

            // Reached with this condition true only when there is no profile argument, since that
            // case returned above; it catches an explicit -IntegrationMode -StandaloneMode pair.
            if (isStandaloneModeByArgument & isIntegrationModeByArgument)
            {
                return SetErrorMessage("Arguments -IntegrationMode and -StandaloneMode can not be combined.");
            }

            // Under enforcement, arguments may only repeat the enforced mode. For example, policy
            // forcing standalone plus -IntegrationMode is an error, while -StandaloneMode is
            // accepted and changes nothing.
            if (IsEnforcedThroughPolicy)
            {
                if (isIntegrationModeByArgument && StandaloneMode)
                {
                    if (DemConfigProfile == null)
                    {
                        return SetErrorMessage($"Argument -IntegrationMode conflicts with policy configuration.");
                    }

                    return SetErrorMessage($"DEM Config Profile '{DemConfigProfile}' argument conflicts with policy configuration.");
                }
                if (isStandaloneModeByArgument && IntegrationMode)
                {
                    return SetErrorMessage($"Argument -StandaloneMode conflicts with policy configuration.");
                }
            }
            else if (isStandaloneModeByArgument | isIntegrationModeByArgument)
            {
                // Without enforcement, arguments replace the policy mode outright: policy
                // standalone plus -IntegrationMode gives IntegrationMode true and StandaloneMode
                // false.
                StandaloneMode = isStandaloneModeByArgument;
                IntegrationMode = isIntegrationModeByArgument;
                IsModeEphemeral = true;
            }
            return true;
        }

        /// <summary>
        /// Returns false so callers can return it directly; a later call overwrites any earlier
        /// message.
        /// </summary>
        private bool SetErrorMessage(string format, params string[] args)
        {
            ErrorMessage = string.Format(format, args);
            return false;
        }

        /// <summary>
        /// A missing key leaves reg null, so every GetInt call yields null and nothing changes. An
        /// IntegrationMode DWORD of 1 selects integration mode and any other DWORD selects
        /// standalone. Enforced is read only when IntegrationMode exists, and a non-zero value
        /// locks the mode. Exceptions are swallowed and leave the settings as they were.
        /// </summary>
        private void ProcessGroupPolicySettings(string policyKey)
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(policyKey))
                {
                    int? modeValue = GetInt(reg, IntegrationModeValue);
                    if (modeValue != null)
                    {
                        if (modeValue == IntegrationModeData)
                        {
                            if (forcedStandaloneModeViaExistingPolicySettings)
                            {
                                // Here the mode stays standalone and Enforced is not read.
                                ErrorMessage = "Conflicting Group Policy configuration.";
                                return;
                            }
                            IntegrationMode = true;
                            StandaloneMode = false;
                        }
                        else
                        {
                            StandaloneMode = true;
                            IntegrationMode = false;
                        }

                        int? enforcedValue = GetInt(reg, EnforcedValue);
                        if (enforcedValue != null && enforcedValue != 0)
                        {
                            IsEnforcedThroughPolicy = true;
                            // Standalone menu options are hidden only when the enforced mode is
                            // standalone.
                            HideStandaloneMenuOptions = StandaloneMode;
                        }
                    }
                }
            }
            catch {}
        }

        private static int? GetInt(RegistryKey key, string valueName)
        {
            try
            {
                if (key != null)
                {
                    object value = key.GetValue(valueName);
                    // A value of another kind, such as "1" stored as REG_SZ, counts as absent and
                    // yields null.
                    if (value != null && key.GetValueKind(valueName) == RegistryValueKind.DWord)
                    {
                        return (int)value;
                    }
                }
            }
            catch {}

            return null;
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from non-DEBUG builds. It passes a
        /// null key path and a closed key through the two catch paths, then always throws.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void TouchErrorHandlingCornerCasesForUnitTest()
        {
            ProcessGroupPolicySettings(null);
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("SOFTWARE");
            reg.Close();
            GetInt(reg, null);
            throw new InvalidOperationException("Do not call this method. It's just for unit test coverage.");
        }
    }
}

/*
 * Decides whether the console runs in integration or standalone mode from three sources, read in a
 * fixed order. First, lockdown or policy-defined environments force standalone mode. Next come
 * DWORD values under a current-user policy registry key, and last the command-line arguments. When
 * policy enforces a mode, arguments can only conflict with it and never change it. Otherwise
 * arguments override the registry mode, which is then marked ephemeral. A conflict stores an error
 * message, and IsValid is true only when no message was set.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class WSOneIntegrationConfig
    {
        public bool IsValid { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// This path is the default for the policyKey parameter. It is opened read-only under
        /// HKEY_CURRENT_USER.
        /// </summary>
        private const string PolicyKey =
            @"Software\Policies\" +
            @"Dorbefen\" +
            @"Flex Profiles\" +
            @"Management Console\" +
            @"Workspace ONE UEM Integration";
        public bool IntegrationMode { get; private set; }
        public bool StandaloneMode { get; private set; }
        /// <summary>
        /// Both flags stay false when neither policy nor arguments pick a mode.
        /// </summary>
        public bool IsModeDefined => IntegrationMode || StandaloneMode;
        public string DemConfigProfile { get; private set; }
        public bool IsEnforcedThroughPolicy { get; private set; }
        public bool HideStandaloneMenuOptions { get; private set; } // Only meaningful when IntegrationMode OR StandaloneMode "IsEnforcedThroughPolicy"
        /// <summary>
        /// Set only when the mode came from command-line arguments rather than from policy.
        /// </summary>
        public bool IsModeEphemeral { get; private set; }

        /// <summary>
        /// Records that lockdown or policy-defined environments already forced standalone mode, so
        /// a registry request for integration mode is reported as a conflict.
        /// </summary>
        private readonly bool forcedStandaloneModeViaExistingPolicySettings;

        private const string IntegrationModeValue = "IntegrationMode";
        private const int IntegrationModeData = 1;

        private const string EnforcedValue = "Enforced";

        /// <summary>
        /// Order matters. The forced flags must be set before ProcessGroupPolicySettings reads
        /// them, and ProcessArguments relies on IsEnforcedThroughPolicy from both earlier steps.
        /// Validate runs last so it sees an error from either step.
        /// </summary>
        public WSOneIntegrationConfig(
            bool isLockedDown,
            bool environmentsDefinedInPolicy,
            string[] arguments,
            string policyKey = PolicyKey)
        {
            if (isLockedDown | environmentsDefinedInPolicy)
            {
                StandaloneMode = IsEnforcedThroughPolicy = forcedStandaloneModeViaExistingPolicySettings = true;
            }

            ProcessGroupPolicySettings(policyKey);
            ProcessArguments(arguments);
            Validate();
        }

        private void Validate()
        {
            IsValid = string.IsNullOrEmpty(ErrorMessage);
        }

        private bool ProcessArguments(
            string[] arguments)
        {
            bool integrationModeArgumentFound = false;
            bool standaloneModeArgumentFound = false;

            // Index 0 is skipped because it holds the program path in an
            // Environment.GetCommandLineArgs array. The length check also makes argument[0] safe
            // to read.
            for (int i = 1; i < arguments.Length; i++)
            {
                var argument = arguments[i];
                if (argument.Length < 8)
                {
                    continue;
                }

                // A leading dash or slash marks a switch. Its name is compared without case, so
                // "/standalonemode" matches. Unknown switches are ignored.
                if (argument[0] == '-' || argument[0] == '/')
                {
                    if (string.Compare(argument.Substring(1), IntegrationModeValue, true) == 0)
                    {
                        integrationModeArgumentFound = true;
                    }
                    else if (string.Compare(argument.Substring(1), nameof(StandaloneMode), true) == 0)
                    {
                        standaloneModeArgumentFound = true;
                    }
                }
                else if (argument.EndsWith(".DEMConfig", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (string.IsNullOrEmpty(DemConfigProfile))
                    {
                        DemConfigProfile = argument;
                        integrationModeArgumentFound = true;
                    }
                    else
                    {
                        return SetErrorMessage(
                            "Specifying multiple DEM Config Profile arguments ('{0}' and '{1}') is not supported.",
                            DemConfigProfile,
                            argument);
                    }
                }
            }

            // These checks run in order, and the first failing one returns and sets the message.
            if (standaloneModeArgumentFound && DemConfigProfile != null)
            {
                return SetErrorMessage(
                    $"DEM Config Profile '{{0}}' argument can not be combined with -{nameof(StandaloneMode)} argument.",
                    DemConfigProfile);
            }

            if (standaloneModeArgumentFound && integrationModeArgumentFound)
            {
                return SetErrorMessage(
                    $"Arguments -{IntegrationModeValue} and -{nameof(StandaloneMode)} can not be combined.");
            }

            // Arguments that agree with the enforced mode pass silently. Only a request for the
            // opposite mode is an error.
            if (IsEnforcedThroughPolicy)
            {
                if (integrationModeArgumentFound &&
                    StandaloneMode)
                {
                    if (DemConfigProfile == null)
                    {
                        return SetErrorMessage(
                            $"Argument -{IntegrationModeValue} conflicts with policy configuration.");
                    }

                    return SetErrorMessage(
                        "DEM Config Profile '{0}' argument conflicts with policy configuration.",
                        DemConfigProfile);
                }

                if (standaloneModeArgumentFound &&
                    IntegrationMode)
                {
                    return SetErrorMessage(
                        $"Argument -{nameof(StandaloneMode)} conflicts with policy configuration.");
                }
            }
            else if (standaloneModeArgumentFound | integrationModeArgumentFound)
            {
                StandaloneMode = standaloneModeArgumentFound;
                IntegrationMode = integrationModeArgumentFound;
                IsModeEphemeral = true;
            }

            return true;
        }

        /// <summary>
        /// Always returns false, so callers can return its result directly. The message at 292
        /// doubles its braces inside the interpolated string so that {0} survives for
        /// string.Format.
        /// </summary>
        private bool SetErrorMessage(
            string format,
            params string[] args)
        {
            ErrorMessage = string.Format(format, args);
            return false;
        }

        /// <summary>
        /// An IntegrationMode DWORD of 1 selects integration, and any other number selects
        /// standalone. A missing or non-DWORD value leaves the mode untouched. Enforced is read
        /// only when that mode value exists, and any nonzero value enforces it. Any exception
        /// leaves whatever state was already set.
        /// </summary>
        private void ProcessGroupPolicySettings(
            string policyKey)
        {
            /*
                STANDALONE MODE       = ANY OTHER VALUE
                INTEGRATION MODE      = IntegrationModeData

                NOT ENFORCED          = SETTING MISSING | 0
                ENFORCED              = 1
            */

            try
            {
                using (var applicationKey = Registry.CurrentUser.OpenSubKey(policyKey))
                {
                    int? integrationMode = GetInt(applicationKey, IntegrationModeValue);
                    if (integrationMode.HasValue)
                    {
                        if (integrationMode.Value == IntegrationModeData)
                        {
                            // Returning here keeps the forced standalone mode and enforcement in
                            // place.
                            if (forcedStandaloneModeViaExistingPolicySettings)
                            {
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

                        int? enforced = GetInt(applicationKey, EnforcedValue);
                        if (enforced.HasValue && enforced.Value != 0)
                        {
                            IsEnforcedThroughPolicy = true;
                            // True only when the enforced mode is standalone.
                            HideStandaloneMenuOptions = StandaloneMode;
                        }
                    }
                }
            }
            catch
            {
                // There are no sensible handling options
            }
        }

        /// <summary>
        /// Returns the value only for an existing key whose value is a DWORD. A missing key, a
        /// missing value, another kind such as a string "1", or any exception all give null.
        /// </summary>
        private static int? GetInt(
            RegistryKey key,
            string valueName)
        {
            try
            {
                if (key != null)
                {
                    var value = key.GetValue(valueName);
                    if (value != null &&
                        key.GetValueKind(valueName) == RegistryValueKind.DWord)
                    {
                        return (int)value;
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// There is error checking in this class that can not be reached in an intent of actually defensive coding.
        /// </summary>
        [Conditional("DEBUG")]
        public void TouchErrorHandlingCornerCasesForUnitTest()
        {
            // Calls to this method disappear from non-DEBUG builds. A null key path and a closed
            // key drive ProcessGroupPolicySettings and GetInt into their catch blocks, and the
            // method then always throws.
            ProcessGroupPolicySettings(null);

            var noAccessRights = Registry.CurrentUser.OpenSubKey("SOFTWARE");
            noAccessRights.Close(); // Unit test can not run 'with ControlledAccess' => Arrange-Act fun

            GetInt(noAccessRights, null);

            throw new InvalidOperationException("Do not call this method. It's just for unit test coverage.");
        }
    }
}

/*
 * Reads configuration values from one registry key under HKEY_CURRENT_USER, or under
 * HKEY_LOCAL_MACHINE when the second constructor asks for it. Each typed Read overload goes
 * through ReadValueFromPolicy, which opens the key afresh and fetches the value and its kind. Each
 * overload accepts only the kinds it expects; otherwise it returns false and leaves the caller's
 * variable untouched. ReadValues copies every value under the key as text. Security, authorization
 * and I/O failures are rethrown as DorbefenException with a formatted message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.SelfSupport.Configuration
{
    class RegistryReader
    {
        static string LocalAppDataVar = "%LOCALAPPDATA%";

        readonly string baseKey;
        /// <summary>
        /// False unless the two-argument constructor sets it; it picks HKEY_CURRENT_USER (false) or
        /// HKEY_LOCAL_MACHINE (true) as the root for every read.
        /// </summary>
        readonly bool useLocalMachine;

        public RegistryReader(string baseKey)
        {
            this.baseKey = baseKey;
        }

        public RegistryReader(string baseKey, bool useLocalMachine)
        {
            this.baseKey = baseKey;
            this.useLocalMachine = useLocalMachine;
        }

        /// <summary>
        /// Returns true only for String or ExpandString values, and only then overwrites result; a
        /// missing value or any other kind leaves result as the caller passed it.
        /// </summary>
        public bool Read(string valueName, ref string result)
        {
            RegistryValueKind valueKind;
            object valueFromPolicy = this.ReadValueFromPolicy(valueName, out valueKind);
            if (valueFromPolicy != null)
            {
                if ((valueKind == RegistryValueKind.String) || (valueKind == RegistryValueKind.ExpandString))
                {
                    result = valueFromPolicy as string;

                    // RegistryKey.GetValue expands environment variables in ExpandString data, so
                    // a %LOCALAPPDATA% prefix that is still present is replaced by hand on OS
                    // major version 5. For example, "%LOCALAPPDATA%\Logs" becomes the
                    // LocalApplicationData folder path followed by "\Logs".
                    if (Environment.OSVersion.Version.Major == 5)
                    {
                        if (result.StartsWith(LocalAppDataVar, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            result = localApplicationData + result.Substring(LocalAppDataVar.Length);
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts only DWord values. Exactly 1 gives true and any other number gives false, so a
        /// stored 2 reads as false.
        /// </summary>
        public bool Read(string valueName, ref bool result)
        {
            RegistryValueKind valueKind;
            object valueFromPolicy = this.ReadValueFromPolicy(valueName, out valueKind);
            if (null != valueFromPolicy)
            {
                if (valueKind == RegistryValueKind.DWord)
                {
                    result = (((int)valueFromPolicy) == 1);
                    return true;
                }
            }
            return false;
        }

        public bool Read(string valueName, ref int result)
        {
            RegistryValueKind valueKind;
            object valueFromPolicy = this.ReadValueFromPolicy(valueName, out valueKind);
            if (null != valueFromPolicy)
            {
                if (valueKind == RegistryValueKind.DWord)
                {
                    result = (int)(valueFromPolicy);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the key read-only and stores each value name with its data converted by ToString.
        /// A missing key yields an empty dictionary rather than an error.
        /// </summary>
        public Dictionary<string, string> ReadValues()
        {
            // Built before the try so that every catch can wrap the failure with the key path in
            // its message.
            var errorMessage = string.Format(CultureInfo.CurrentCulture, SettingsManager.ErrorReadingConfiguration, this.baseKey);

            try
            {
                var registryValues = new Dictionary<string, string>();
                using (RegistryKey key = (this.useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(this.baseKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
                {
                    if (key != null)
                    {
                        foreach (string valueName in key.GetValueNames())
                        {
                            object valueData = key.GetValue(valueName);
                            registryValues.Add(valueName, valueData.ToString());
                        }
                    }
                }
                return registryValues;
            }
            catch (SecurityException securityException)
            {
                throw new DorbefenException(errorMessage, securityException);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                throw new DorbefenException(errorMessage, unauthorizedAccessException);
            }
            catch (IOException ioException)
            {
                throw new DorbefenException(errorMessage, ioException);
            }
        }

        /// <summary>
        /// Returns false both for a DWord other than 1 and for a value that is missing or not a
        /// DWord, because the local starts false and Read leaves it unchanged in those cases.
        /// </summary>
        public bool ReadBooleanFromPolicy(string valueName)
        {
            bool valueFromPolicy = false;
            this.Read(valueName, ref valueFromPolicy);
            return valueFromPolicy;
        }

        /// <summary>
        /// Shared lookup for the Read overloads. valueKind stays Unknown whenever null is returned,
        /// because GetValueKind is queried only after GetValue finds the value.
        /// </summary>
        object ReadValueFromPolicy(string valueName, out RegistryValueKind valueKind)
        {
            object valueFromPolicy = null;
            valueKind = RegistryValueKind.Unknown;

            // Unlike ReadValues, this message names the value being read rather than the key path.
            var errorMessage = string.Format(CultureInfo.CurrentCulture, SettingsManager.ErrorReadingConfiguration, valueName);

            try
            {
                using (RegistryKey key = (this.useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(this.baseKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
                {
                    if (null != key)
                    {
                        valueFromPolicy = key.GetValue(valueName);
                        if (valueFromPolicy != null)
                        {
                            valueKind = key.GetValueKind(valueName);
                        }
                    }
                    return valueFromPolicy;
                }
            }
            catch (SecurityException securityException)
            {
                throw new DorbefenException(errorMessage, securityException);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                throw new DorbefenException(errorMessage, unauthorizedAccessException);
            }
            catch (IOException ioException)
            {
                throw new DorbefenException(errorMessage, ioException);
            }
        }
    }
}

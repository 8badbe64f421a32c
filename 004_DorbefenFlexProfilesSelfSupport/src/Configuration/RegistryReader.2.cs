/*
 * Reads configuration values from one registry key under either HKEY_CURRENT_USER or
 * HKEY_LOCAL_MACHINE. The typed Read overloads and ReadBooleanFromPolicy all go through
 * ReadValueFromPolicy, which opens the key afresh on each call and returns the raw value with its
 * kind. Each overload accepts only matching kinds and leaves the caller's variable untouched
 * otherwise. ReadValues returns every value in the key as text. Security, access and IO failures
 * surface as DorbefenException.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.AccessControl;

namespace Dorbefen.FlexProfiles.SelfSupport.Configuration
{
    internal class RegistryReader
    {
        /// <summary>
        /// Prefix that string values on major OS version 5 get replaced with the local application
        /// data folder path.
        /// </summary>
        private static string LocalAppDataVar = "%LOCALAPPDATA%";
        /// <summary>
        /// Subkey path, relative to the chosen hive, that every read opens.
        /// </summary>
        private readonly string baseKey;
        /// <summary>
        /// False when built with the one-argument constructor, so reads then go to
        /// HKEY_CURRENT_USER.
        /// </summary>
        private readonly bool useLocalMachine;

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
        /// Accepts String and ExpandString kinds only; returns false, leaving result unchanged,
        /// when the value is missing or has another kind.
        /// </summary>
        public bool Read(string valueName, ref string result)
        {
            RegistryValueKind kind;
            object value = ReadValueFromPolicy(valueName, out kind);

            if(value != null &&
                (kind == RegistryValueKind.String || kind == RegistryValueKind.ExpandString))
            {
                result = value as string;

                // On major version 5 only, a leading %LOCALAPPDATA% is swapped for the folder
                // path, so "%LOCALAPPDATA%\Logs" becomes that folder followed by "\Logs"; the
                // prefix match ignores case.
                if(Environment.OSVersion.Version.Major == 5 && result.StartsWith(LocalAppDataVar, StringComparison.InvariantCultureIgnoreCase))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    result = local + result.Substring(LocalAppDataVar.Length);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only a DWord value counts: 1 gives true and any other number, such as 2 or 0, gives
        /// false, with true returned either way.
        /// </summary>
        public bool Read(string valueName, ref bool result)
        {
            RegistryValueKind kind;
            object value = ReadValueFromPolicy(valueName, out kind);

            if(value != null && kind == RegistryValueKind.DWord)
            {
                result = (int)value == 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies a DWord value as is; any other kind, or a missing value, returns false and keeps
        /// result.
        /// </summary>
        public bool Read(string valueName, ref int result)
        {
            RegistryValueKind kind;
            object value = ReadValueFromPolicy(valueName, out kind);

            if(value != null && kind == RegistryValueKind.DWord)
            {
                result = (int)value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A missing key yields an empty dictionary rather than an error.
        /// </summary>
        public Dictionary<string, string> ReadValues()
        {
            string errorMessage = string.Format(CultureInfo.CurrentCulture, SettingsManager.ErrorReadingConfiguration, baseKey);

            try
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                RegistryKey hive = useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;

                using(RegistryKey key = hive.OpenSubKey(baseKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
                {
                    if(key != null)
                    {
                        foreach(string each in key.GetValueNames())
                        {
                            object value = key.GetValue(each);
                            // Every value becomes its ToString text, so a DWord of 1 is stored as
                            // "1".
                            result.Add(each, value.ToString());
                        }
                    }
                }

                return result;
            }
            catch(SecurityException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
            catch(UnauthorizedAccessException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
            catch(IOException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
        }

        /// <summary>
        /// Returns false whenever the value is missing or not a DWord, since the default is kept.
        /// </summary>
        public bool ReadBooleanFromPolicy(string valueName)
        {
            bool readResult = false;
            this.Read(valueName, ref readResult);
            return readResult;
        }

        /// <summary>
        /// Returns null with kind Unknown when the key or value is missing; access and IO failures
        /// are rethrown as DorbefenException.
        /// </summary>
        private object ReadValueFromPolicy(string valueName, out RegistryValueKind valueKind)
        {
            object value = null;
            valueKind = RegistryValueKind.Unknown;
            // Built before the try so each catch can wrap the failure with the value name.
            string errorMessage = string.Format(CultureInfo.CurrentCulture, SettingsManager.ErrorReadingConfiguration, valueName);

            try
            {
                RegistryKey hive = useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;

                using(RegistryKey key = hive.OpenSubKey(baseKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
                {
                    if(key != null)
                    {
                        value = key.GetValue(valueName);

                        // The kind is queried only for an existing value; otherwise it stays
                        // Unknown, which every typed Read rejects.
                        if(value != null)
                        {
                            valueKind = key.GetValueKind(valueName);
                        }
                    }

                    return value;
                }
            }
            catch(SecurityException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
            catch(UnauthorizedAccessException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
            catch(IOException exception)
            {
                throw new DorbefenException(errorMessage, exception);
            }
        }
    }
}

using System;
using Microsoft.Win32;

namespace DEMOneDriveLib
{
    /// <summary>
    /// This class parses registry settings for OneDrive
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Default IWA timeout in seconds
        /// </summary>
        private const int defaultIWATimeOut = 60;

        /// <summary>
        /// Default IDM timeout in seconds
        /// </summary>
        private const int defaultIDMTimeOut = 60;

        /// <summary>
        /// Configurable parameter - ClientId
        /// </summary>
        public string? ClientId { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Authentication source
        /// </summary>
        public string? DomainHint { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Microsoft Graph base URL
        /// </summary>
        public string GraphBaseUrl { get; private set; } = "https://graph.microsoft.com/v1.0";

        /// <summary>
        /// OneDrive log directory
        /// </summary> 
        public string? LogDirectory { get; set; } = null;

        /// <summary>
        /// DEM log file name
        /// </summary> 
        public string? FlexEngineLogFile { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Local profile path for downloads and uploads
        /// </summary>
        public string? LocalProfileStore { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Download chunk sizes
        /// </summary>
        public int[]? MaxDownloadChunkSizeList { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Upload chunk sizes
        /// </summary>
        public int[]? MaxUploadChunkSizeList { get; private set; } = null;

        /// <summary>
        /// Configurable parameter - Retry count for downloads
        /// </summary>
        public int MaxDownloadRetry { get; private set; }

        /// <summary>
        /// Configurable parameter - Retry delay for downloads in milliseconds
        /// </summary>
        public int DownloadRetryDelay { get; private set; }

        /// <summary>
        /// Configurable parameter - Retry count for uploads
        /// </summary>
        public int MaxUploadRetry { get; private set; }

        /// <summary>
        /// Configurable parameter - Retry delay for uploads in milliseconds
        /// </summary>
        public int UploadRetryDelay { get; private set; }

        /// <summary>
        /// Log level configuration
        /// </summary>
        public LogLevel LogLevel { get; private set; }

        /// <summary>
        /// IWA timeout in milliseconds
        /// </summary>
        public int IWATimeOut { get; private set; }

        /// <summary>
        /// IDM timeout in milliseconds
        /// </summary>
        public int IDMTimeOut { get; private set; }

        /// <summary>
        /// Configurable parameter - Max download threads
        /// </summary>
        public int MaxDownloadThreads { get; private set; }

        /// <summary>
        /// Configurable parameter - Max upload threads
        /// </summary>
        public int MaxUploadThreads { get; private set; }

        /// <summary>
        /// Configurable parameter - Retry delay for authentication errors
        /// </summary>
        public int AuthRetryDelay { get; private set; }

        /// <summary>
        /// Configurable parameter - Retry count for authentication errors
        /// </summary>
        public int AuthRetryCount { get; private set; }

        /// <summary>
        /// Flag to denote authentication to use Integrated Windows Authentication
        /// </summary>
        public bool IsIWA { get; private set; }

        /// <summary>
        /// Configurable parameter - Max download thread wait time
        /// </summary>
        public int MaxWaitDownloadThread { get; private set; }

        /// <summary>
        /// Configurable parameter - Max upload thread wait time
        /// </summary>
        public int MaxWaitUploadThread { get; private set; }

        /// <summary>
        /// Configurable parameter - True if DEM logs are uploaded to OneDrive
        /// </summary>
        public bool IsStoreLogsAtOneDrive { get; private set; }

        /// <summary>
        /// Configurable parameter - True if DEM logs are uploaded to OneDrive and cleared after upload
        /// </summary>
        public bool DeleteLogsAfterUpload { get; private set; }

        /// <summary>
        /// Configurable parameter - Max size of the final OneDrive log file (in bytes). 0 (default) means no limit.
        /// </summary>
        public int MaxOneDriveLogFileSize { get; private set; }

        /// <summary>
        /// Configurable parameter - Max size of the final DEM log file (in bytes). 0 (default) means no limit.
        /// </summary>
        public int MaximumFlexEngineLogFileSize { get; private set; }

        /// <summary>
        /// Default scalable settings - max download threads
        /// </summary>
        protected int MAX_DOWNLOAD_THREADS = 10;

        /// <summary>
        /// Default scalable settings - max upload threads
        /// </summary>
        protected int MAX_UPLOAD_THREADS = 10;
        /// <summary>
        /// Constructor / initializer
        /// </summary>
        public Settings()
        {
            Initialize();
            ReadOneDriveSettings();
        }

        /// <summary>
        /// Checks whether ADMX ON or not
        /// </summary>
        /// <returns>True if the agent configuration is enabled</returns>
        private bool NoADEnabled()
        {
            try
            {
                // The key is opened with read and query rights only.
                using (RegistryKey? Key = Registry.LocalMachine.OpenSubKey("Software\\Renvivan\\DEM\\Agent\\Configuration",
                    RegistryKeyPermissionCheck.ReadSubTree,
                    System.Security.AccessControl.RegistryRights.QueryValues))
                {
                    object? value = Key?.GetValue("Enabled");
                    // A value that is not a DWORD makes the cast throw. The catch then returns
                    // false, which selects the policy keys.
                    if ((value != null) && ((int)value == 1))
                        return true;
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Verifies whether OneDrive settings are valid.
        /// </summary>
        /// <param name="logger">FileLogger</param>
        /// <returns>Boolean</returns>
        public bool ValidateSettings(FileLogger logger)
        {
            if (String.IsNullOrEmpty(LocalProfileStore))
            {
                logger.LogFatal("Local profile archive path cannot be empty, failed to initialize OneDrive Sync");
                return false;
            }

            // Interactive sign-in needs a domain hint; IWA does not.
            if (!IsIWA && String.IsNullOrEmpty(DomainHint))
            {
                logger.LogFatal("A valid DomainHint is required on non-ADFS environments");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads integer values from the registry key
        /// </summary>
        /// <param name="key">RegistryKey (current user or local machine)</param>
        /// <param name="valeName">Value name queried from registry</param>
        /// <param name="value">Integer value populated from key</param>
        /// <returns>Boolean - validity of value</returns>
        private bool ReadIntValue(RegistryKey key, string valeName, ref int value)
        {
            try
            {
                // value is reset to 0 before reading, so on a false return the caller's variable
                // is 0 and not its previous value.
                value = 0;
                object? index = key.GetValue(valeName);
                if (index != null)
                {
                    // Only DWORD values unbox as int. Strings or QWORDs throw, and the setting
                    // keeps its default.
                    value = (int)index;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Checks integer string and updates corresponding chunk size array
        /// </summary>
        /// <param name="source">String</param>
        /// <param name="upload">Bool - true if upload, false if download</param>
        private void ProcessChunksizeString(string? source, bool upload)
        {
            try
            {
                // Sanitize
                if (String.IsNullOrEmpty(source))
                    return;

                // Split() with no arguments splits on whitespace. Any token that is not a number
                // throws, and the catch keeps the previous list.
                int[] result = Array.ConvertAll(source!.Split(), int.Parse);
                int i = 0;
                for (i = 0; i < result.Length; i++)
                {
                    // Each entry is clamped to the range 1..100.
                    if (result[i] > 100)
                        result[i] = 100;
                    if (result[i] <= 0)
                        result[i] = 1;
                    if (i > 0)
                    {
                        // The list is accepted only if it is strictly decreasing after clamping.
                        // For example, "200 150" clamps to "100 100" and is rejected.
                        if (result[i - 1] <= result[i])
                            break;
                    }
                }
                // i reaches Length only when no break occurred, so a rejected list leaves the
                // earlier value in place.
                if (i == result.Length)
                {
                    if (upload)
                    {
                        MaxUploadChunkSizeList = result;
                    }
                    else
                    {
                        MaxDownloadChunkSizeList = result;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initializes default settings
        /// </summary>
        private void Initialize()
        {
            // Default client ID
            ClientId = "<your-client-id>";

            // Max download/upload chunk sizes (in MB)
            ProcessChunksizeString("30 15 10 5 1", true);
            // The defaults go through the same validation as the registry values.
            ProcessChunksizeString("30 15 10 5 1", false);
            // Both wait times are in seconds here and are multiplied by 1000 in ReadSettingsEx.
            MaxWaitDownloadThread = 300;
            MaxWaitUploadThread = 600;
            MaxUploadRetry = 3;
            MaxDownloadRetry = 3;
            AuthRetryCount = 5;
            DownloadRetryDelay = 400;
            UploadRetryDelay = 400;
            AuthRetryDelay = 1000;
            MaxDownloadThreads = MAX_DOWNLOAD_THREADS;
            MaxUploadThreads = MAX_UPLOAD_THREADS;

            IWATimeOut = defaultIWATimeOut;
            IDMTimeOut = defaultIDMTimeOut;
            IsIWA = true;
            IsStoreLogsAtOneDrive = true;
            DeleteLogsAfterUpload = true;
            MaxOneDriveLogFileSize = 0;
            MaximumFlexEngineLogFileSize = 0;
            LogLevel = LogLevel.LogLevelError; // log level error (reasonable amount of logging)
        }

        /// <summary>
        /// Reads settings from the main key
        /// </summary>
        /// <param name="key">RegistryKey - Local machine or CurrentUser</param>
        private void ReadSettingsEx(RegistryKey? key)
        {
            if (key == null)
                return;

            // Set client ID or use default value
            string? sValue = null;
            sValue = key.GetValue("ClientId") as string;
            if (sValue != null)
            {
                ClientId = sValue;
            }

            // Set authentication scope or use default value
            sValue = key.GetValue("DomainHint") as string;
            if (sValue != null)
            {
                DomainHint = sValue;
            }

            // Set Microsoft Graph base URL or use default value
            sValue = key.GetValue("GraphBaseUrl") as string;
            if (sValue != null)
            {
                GraphBaseUrl = sValue;
            }

            // Set local profile archive path
            sValue = key.GetValue("ProfileArchivePath") as string;
            if (sValue != null)
            {
                LocalProfileStore = Environment.ExpandEnvironmentVariables(sValue);
            }

            // Set OneDrive log directory path
            sValue = key.GetValue("OneDriveLogDirectory") as string;
            if (sValue != null)
            {
                LogDirectory = Environment.ExpandEnvironmentVariables(sValue);
            }

            // Set flex log file name with path
            sValue = key.GetValue("LogFileName") as string;
            if (sValue != null)
            {
                FlexEngineLogFile = Environment.ExpandEnvironmentVariables(sValue);
            }

            // Max download/upload chunk sizes (in MB)
            sValue = key.GetValue("MaxDownloadChunkSizeList") as string;
            if (sValue != null)
            {
                ProcessChunksizeString(sValue, false);
            }
            sValue = key.GetValue("MaxUploadChunkSizeList") as string;
            if (sValue != null)
            {
                ProcessChunksizeString(sValue, true);
            }

            int regValue = 0;

            if (ReadIntValue(key, "MaxUploadRetry", ref regValue))
            {
                MaxUploadRetry = regValue;
            }
            if (ReadIntValue(key, "MaxWaitDownloadThread", ref regValue))
            {
                MaxWaitDownloadThread = regValue;
            }
            // The multiplication happens on every call whether or not the value was present.
            // ReadOneDriveSettings calls this twice on the policy path, so the factor applies once
            // per key that exists.
            MaxWaitDownloadThread *= 1000;
            if (ReadIntValue(key, "MaxWaitUploadThread", ref regValue))
            {
                MaxWaitUploadThread = regValue;
            }
            MaxWaitUploadThread *= 1000;
            if (ReadIntValue(key, "MaxDownloadRetry", ref regValue))
            {
                MaxDownloadRetry = regValue;
            }
            if (ReadIntValue(key, "DownloadRetryDelay", ref regValue))
            {
                DownloadRetryDelay = regValue;
            }
            if (ReadIntValue(key, "UploadRetryDelay", ref regValue))
            {
                UploadRetryDelay = regValue;
            }
            if (ReadIntValue(key, "IWATimeOut", ref regValue))
            {
                IWATimeOut = regValue;
            }
            IWATimeOut *= 1000;
            if (ReadIntValue(key, "MaxDownloadThreads", ref regValue))
            {
                MaxDownloadThreads = regValue;
            }
            if (ReadIntValue(key, "MaxUploadThreads", ref regValue))
            {
                MaxUploadThreads = regValue;
            }
            if (ReadIntValue(key, "AuthenticationRetryCount", ref regValue))
            {
                AuthRetryCount = regValue;
            }
            if (ReadIntValue(key, "AuthenticationRetryDelay", ref regValue))
            {
                AuthRetryDelay = regValue;
            }
            if (ReadIntValue(key, "IDMTimeOut", ref regValue))
            {
                IDMTimeOut = regValue;
            }
            IDMTimeOut *= 1000;
            if (ReadIntValue(key, "IsIWA", ref regValue))
            {
                // Values other than 0 or 1 leave the current setting unchanged.
                if (regValue == 0)
                    IsIWA = false;
                else if (regValue == 1)
                    IsIWA = true;
            }
            if (ReadIntValue(key, "StoreLogsAtOneDrive", ref regValue))
            {
                if (regValue == 0)
                    IsStoreLogsAtOneDrive = false;
                else if (regValue == 1)
                    IsStoreLogsAtOneDrive = true;
            }
            // Max OneDrive log file size
            if (ReadIntValue(key, "MaxOneDriveLogFileSize", ref regValue))
            {
                // The registry value is in KB. For example, 1024 gives 1048576 bytes. Values above
                // about 2 million overflow int.
                MaxOneDriveLogFileSize = regValue * 1024;
            }
            // Max DEM log file size
            if (ReadIntValue(key, "MaximumLogFileSize", ref regValue))
            {
                MaximumFlexEngineLogFileSize = regValue * 1024;
            }
            // Log level
            if (ReadIntValue(key, "LogLevel", ref regValue))
            {
                // Values outside 0..5 are ignored and do not map to an undefined enum value.
                if (regValue >= 0 && regValue <= 5)
                {
                    LogLevel = (LogLevel)regValue;
                }
            }
            if (ReadIntValue(key, "DeleteLogsAfterUpload", ref regValue))
            {
                if (regValue == 0)
                    DeleteLogsAfterUpload = false;
                else if (regValue == 1)
                    DeleteLogsAfterUpload = true;
            }
        }

        /// <summary>
        /// Reads configurable values from the registry.
        /// Key at LOCAL_MACHINE taken at higher precedence than CURRENT_USER
        /// </summary>
        private void ReadOneDriveSettings()
        {
            // When the agent configuration is enabled, only its key is read and the policy keys
            // are ignored.
            if (NoADEnabled())
            {
                using (RegistryKey? Key = Registry.LocalMachine.OpenSubKey("Software\\Renvivan\\DEM\\Agent\\Configuration"))
                {
                    ReadSettingsEx(Key);
                }
            }
            else
            {
                using (RegistryKey? key = Registry.CurrentUser.OpenSubKey("Software\\Policies\\Dorbefen\\Flex Profiles\\Arguments"))
                {
                    ReadSettingsEx(key);
                }
                // Precedence for Local machine keys
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey("Software\\Policies\\Dorbefen\\Flex Profiles\\Arguments"))
                {
                    // The machine key is read second, so its values overwrite any user values.
                    ReadSettingsEx(key);
                }
            }
        }
    }
}

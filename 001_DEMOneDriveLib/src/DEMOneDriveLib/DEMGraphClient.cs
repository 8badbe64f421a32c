using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using System.Linq;
using System.Net;
using Microsoft.Graph;
using System.Net.Http;
using Microsoft.Identity.Client;
using System.Net.Http.Headers;

namespace DEMOneDriveLib
{
    /// <summary>
    /// This class initializes the graph client object. 
    /// </summary>
    public class DEMGraphClient
    {
        /// <summary>
        /// Logger instance
        /// </summary>
        protected FileLogger? logger;

        /// <summary>
        /// Temp folder for temporary storage
        /// </summary>
        protected string? DEMTempFolder;

        /// <summary>
        /// Static GraphClient instance for all threads
        /// </summary>
        protected static GraphServiceClient? graphClient; 

        /// <summary>
        /// Settings parsed from registry
        /// </summary>
        protected Settings OneDriveSettings;

        /// <summary>
        /// Name of the log file
        /// </summary>
        protected string DEMLogFile = "DEMOneDriveSync.log";

        /// <summary>
        /// Path in OneDrive where profiles are archived 
        /// </summary>
        protected string DEMArchiveRoot = "DEMRoot/Archives/";

        /// <summary>
        /// Path in OneDrive where logs are stored 
        /// </summary>
        protected string DEMLogsRoot = "DEMRoot/Logs/";

        /// <summary>
        /// Consolidated OneDrive download log
        /// </summary>
        protected string downloadLogfile = "OneDriveDownload.log";

        /// <summary>
        /// Consolidated OneDrive upload log
        /// </summary>
        protected string uploadLogfile = "OneDriveUpload.log";

        /// <summary>
        /// List of downloaded files
        /// </summary>
        protected string downloadedFilesList = "OneDriveDownloadedFiles.txt";

        /// <summary>
        /// Flag file to disable OneDrive Sync
        /// </summary>
        private string OneDriveSyncDisableFlag = "OneDriveSyncDisable.txt";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file">string (log file</param>
        /// <param name="isClearLogsFolder">bool - clear log folder</param>
        /// <exception cref="ArgumentException"></exception>
        public DEMGraphClient(string file, bool isClearLogsFolder)
        {
            OneDriveSettings = new Settings();
            InitializeLog(file, isClearLogsFolder);
            // The logger is created before validation so validation failures can be written to it.
            // If Initialize failed, those messages are dropped.
            if (!OneDriveSettings.ValidateSettings(logger!))
            {
                throw new ArgumentException();
            }
            try
            {
                CloudTokenManager tokenProvider;

                // The organizations authority accepts only work or school accounts; the true
                // argument turns on authority validation.
                const String authority = "https://login.microsoftonline.com/organizations/";

                DEMTempFolder = Path.Combine(Path.GetTempPath(), "DEM");
                if (!Directory.Exists(DEMTempFolder))
                {
                    Directory.CreateDirectory(DEMTempFolder);
                }

                string[] scopes = {"Files.ReadWrite"};
                if (OneDriveSettings.IsIWA)
                {
                    const string redirectUri = "https://login.microsoftonline.com/common/oauth2/nativeclient";

                    var app = PublicClientApplicationBuilder
                        .Create(OneDriveSettings.ClientId)
                        .WithAuthority(authority, true)
                        .WithRedirectUri(redirectUri)
                        .Build();
                    // IWATimeOut is already in milliseconds. Settings multiplies it by 1000 after
                    // reading the registry.
                    tokenProvider = new CloudTokenManager(app, logger!, OneDriveSettings.IWATimeOut, true);
                }
                else
                {
                    const string redirectUri = "urn:ietf:wg:oauth:2.0:oob";
                    var app = PublicClientApplicationBuilder
                        .Create(OneDriveSettings.ClientId)
                        .WithAuthority(authority, true)
                        .WithExtraQueryParameters(new Dictionary<string, string>() { {"domain_hint", OneDriveSettings.DomainHint} })
                        .WithRedirectUri(redirectUri)
                        .Build();
                    tokenProvider = new CloudTokenManager(app, logger!, OneDriveSettings.IDMTimeOut, false);
                }
                // graphClient is static, so each new instance replaces the client that every other
                // instance uses.
                graphClient = new GraphServiceClient(OneDriveSettings.GraphBaseUrl,
                    new DelegateAuthenticationProvider(async (requestMessage) =>
                    {
                        // The token is fetched for every request, so a cached token avoids the
                        // network, while an empty cache can start a sign-in during a request.
                        var result = await tokenProvider.AcquireATokenFromCacheOrIntegratedWindowsAuthenticationAsync(scopes);

                        // OneDrive
                        // Only use accessToken. Do not use idToken.
                        // See https://stackoverflow.com/questions/62327286/azure-active-directory-the-access-token-audience-is-not-set-in-acr-claim-in-id
                        if (result == null)
                        {
                            throw new System.ArgumentNullException("AuthenticationResult is null - failed to acquire access token");
                        }
                        requestMessage
                            .Headers
                            .Authorization = new AuthenticationHeaderValue("bearer", result.AccessToken);
                    }));
            }
            catch (Exception ex)
            {
                logger?.LogException(ex, "Cannot initialize GraphServiceClient object");
                throw;
            }
        }

        /// <summary>
        /// Clears OneDrive log folder if configured
        /// </summary>
        private void ClearLogFolder()
        {
            try
            {
                // Recursive deletion takes the Temp log folder with it. Errors such as a missing
                // folder are ignored.
                Directory.Delete(OneDriveSettings.LogDirectory!, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the default log folder in case LogDirectory is empty. 
        /// Also, creates an OneDrive subfolder under FlexEngineLogFile path when applicable. 
        /// </summary>
        private void VerifyAndUpdateOneDriveLogPath()
        {
            if (String.IsNullOrEmpty(OneDriveSettings.LogDirectory))
            {
                if (String.IsNullOrEmpty(OneDriveSettings.FlexEngineLogFile))
                {
                    OneDriveSettings.LogDirectory = Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\EvteTo DEM\\OneDrive Sync Logs");
                }
                else
                {
                    // Path.GetDirectoryName returns null for a root path, and Path.Combine would
                    // then throw.
                    OneDriveSettings.LogDirectory = Path.Combine(Path.GetDirectoryName(OneDriveSettings.FlexEngineLogFile), "OneDrive");
                }
            }
            else
            {
                // When OneDriveLogDirectory is the same as LogFileName directory, set it to OneDriveLogDirectory\\OneDrive
                string ODPath = Path.GetFullPath(OneDriveSettings.LogDirectory!).TrimEnd('\\');
                // This branch expects FlexEngineLogFile to be set. When it is null,
                // GetDirectoryName returns null and GetFullPath throws out of the constructor.
                string DEMPath = Path.GetFullPath(Path.GetDirectoryName(OneDriveSettings.FlexEngineLogFile!)!).TrimEnd('\\');
                // The paths are compared case-insensitively without trailing backslashes, so
                // "C:\Logs\" and "c:\logs" match. The OneDrive logs then go to a subfolder and
                // stay apart from the DEM logs.
                if (String.Equals(ODPath, DEMPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    OneDriveSettings.LogDirectory = Path.Combine(OneDriveSettings.LogDirectory!, "OneDrive");
                }
            }
        }

        /// <summary>
        /// Initialize log file.
        /// </summary>
        /// <param name="file">string</param>
        /// <param name="isClearLogsFolder">bool</param>
        private void InitializeLog(string file, bool isClearLogsFolder)
        {
            // Verify registry LogDirectory and FlexEngineLogFile path
            VerifyAndUpdateOneDriveLogPath();
            // Clear log folder
            if (isClearLogsFolder && OneDriveSettings.IsStoreLogsAtOneDrive)
            {
                // Clearing happens before the logger opens its file, so the new log file is not
                // deleted.
                ClearLogFolder();
            }
            // Initialize Logger
            if (String.IsNullOrEmpty(file))
            {
                logger = new FileLogger(Path.Combine(OneDriveSettings.LogDirectory!, "Temp", DEMLogFile), OneDriveSettings.LogLevel);
            }
            else
            {
                logger = new FileLogger();
                // Loop upto 25  times
                // Normally, we would try only one time. 
                // However, if the file is being accessed by someone else for some reason
                // we want to do some retries before we give up.
                for (int i = 0; i < 25; i++)
                {
                    string logFile;
                    // Names run name.log, then name_1.log up to name_24.log. This retries when
                    // another process holds the file open.
                    if (i > 0)
                        logFile = Path.Combine(OneDriveSettings.LogDirectory!, "Temp", Path.GetFileName(file)) + "_" + i.ToString() + ".log";
                    else
                        logFile = Path.Combine(OneDriveSettings.LogDirectory!, "Temp", Path.GetFileName(file)) + ".log";
                    if (logger.Initialize(logFile, OneDriveSettings.LogLevel))
                    {
                        break;
                    }
                    // Failed to initialize log, retry.
                } // for loop
            }
        }

        /// <summary>
        /// Check the flag file OneDriveSyncDisable.txt under Archives folder.
        /// True if file found in archive folder - OneDrive Sync will be skipped.
        /// </summary>
        /// <param name="action">Upload/Download</param>
        /// <returns>True if OneDrive Sync is disabled</returns>
        public async Task<bool> IsOneDriveSyncDisabled(string action)
        {
            bool isOneDriveSyncDisabled = false;
            try
            {
                // Any successful lookup counts as disabled. Every failure, including not-found,
                // authentication or network errors, counts as enabled.
                var driveItem = await graphClient!.Me.Drive.Special["approot"].ItemWithPath(DEMArchiveRoot + OneDriveSyncDisableFlag).Request().GetAsync();
                isOneDriveSyncDisabled = true;
                logger?.LogInfo("Flag file '{0}' found -- skipping {1}", OneDriveSyncDisableFlag, action);
            }
            catch (Exception)
            { }
            return isOneDriveSyncDisabled;
        }

    }
}

/*
 * Appends timestamped lines to ConfigFileVersioning.log in the temp folder, or to a test path, but
 * only when the Logging value under the Versioning registry key in HKEY_CURRENT_USER is non-zero.
 * The path and the enabled flag are resolved on the first Log call, and again after
 * ResetConfigurationAndLog, then cached in static fields. Any exception is swallowed.
 */
using System;
using System.IO;

//
// Class used for logging when the Versioning "Logging" registry value is non-zero
//
namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersioningLogger
    {
        private const string LogFormat = "{0:yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff} : {1}";
        /// <summary>
        /// 2 * 1024 * 1024 = 2,097,152 bytes. A file of exactly this size is kept, because the
        /// check uses &gt;.
        /// </summary>
        private static readonly long maxLogFileSize = 2 * 1024 * 1024;  // Bytes
        private static string fileName;
        private static string testLogFileName;
        private static bool isLoggingEnabled = false;

        public static void Log(string logMsg)
        {
            try
            {
                bool truncateFile = false;
                // An empty fileName means the settings have not been resolved yet, and
                // ResetConfigurationAndLog relies on this to force a re-read.
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = string.IsNullOrEmpty(testLogFileName) ? Path.Combine(Path.GetTempPath(), "ConfigFileVersioning.log") : testLogFileName;
                    object value = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console\Versioning", @"Logging", 0);
                    // GetValue returns the default 0 when the value is missing and null when the
                    // key is missing, so both leave logging off.
                    if (value != null && (int)value != 0)
                    {
                        isLoggingEnabled = true;
                    }
                }

                if (isLoggingEnabled)
                {
                    if (File.Exists(fileName))
                    {
                        System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
                        if (fInfo.Length > maxLogFileSize)
                        {
                            truncateFile = true;
                            fInfo.Delete();
                        }
                    }

                    // Opens in append mode, which recreates the file if it was just deleted.
                    using (StreamWriter log = new StreamWriter(fileName, true))
                    {
                        if (truncateFile)
                        {
                            log.WriteLine(LogFormat, DateTime.Now, "Log file truncated due to reaching maximum size.");
                        }

                        log.WriteLine(LogFormat, DateTime.Now, logMsg);
                        log.Close();
                    }
                }

            }
            catch (System.Exception)
            {
                // Failed to log
            }
        }

        public static void ResetConfigurationAndLog(string logMsg, string testLogFileName)
        {
            // Clearing fileName makes the Log call below resolve the path again, so the new test
            // path takes effect immediately.
            fileName = string.Empty;
            VersioningLogger.testLogFileName = testLogFileName;
            isLoggingEnabled = false;
            Log(logMsg);
        }
    }
}

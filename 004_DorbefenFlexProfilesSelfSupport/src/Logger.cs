/*
 * Appends timestamped reset and restore entries to a log file named by the caller, and does
 * nothing when that name is null or empty. Each entry opens the file, writes one line and closes
 * it again. If the file cannot be opened, numbered fallback files next to it are tried. Every
 * failure is swallowed, so logging never interrupts the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// Utility for writing log messages to a log file. Is enabled/disabled from configuration.
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// Log a reset operation
        /// </summary>
        /// <param name="logFileName">Name of the log file</param>
        /// <param name="resetDetails">Description of what was reset</param>
        public static void LogReset(string logFileName, string resetDetails)
        {
            Log(logFileName,
                string.Format(CultureInfo.InvariantCulture, "Reset settings for {0}", resetDetails));
        }

        /// <summary>
        /// Log a restore operation
        /// </summary>
        /// <param name="logFileName">Name of the log file</param>
        /// <param name="title">Title of the restored object (device/setting/etst)</param>
        /// <param name="iniName">Name of the ini-file (UserName, SettingName, etc)</param>
        /// <param name="backup">Timestamp of the backup</param>
        public static void LogRestore(
            string logFileName,
            string title, string iniName, DateTime backup)
        {
            // Per-day backups are logged with a date only, others with the sortable date-and-time
            // format "yyyy-MM-ddTHH:mm:ss".
            if (Utilities.IsPerDayBackup(backup))
            {
                Log(logFileName,
                    string.Format(CultureInfo.InvariantCulture,
                        @"Restored settings for '{0}' ({1}) to backup of {2:yyyy\-MM\-dd}",
                        title, iniName, backup));
            }
            else
            {
                Log(logFileName,
                    string.Format(CultureInfo.InvariantCulture,
                        @"Restored settings for '{0}' ({1}) to backup of {2:s}",
                        title, iniName, backup));
            }
        }

        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="logFileName">Name of the log file</param>
        /// <param name="logMessage">Message to log</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void Log(string logFileName, string logMessage)
        {
            // A null or empty name switches logging off.
            if (String.IsNullOrEmpty(logFileName))
            {
                return;
            }

            StreamWriter writer = null;

            try
            {
                var directoryName = Path.GetDirectoryName(logFileName);

                // The folder of the log file is created on demand so that the first write does not
                // fail on a missing directory.
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                writer = OpenLogFile(logFileName);

                if (writer == null)
                {
                    // Reached only when opening the main file raised an IOException, for instance
                    // because another process holds it.
                    writer = OpenFallBackLogFile(logFileName);
                }

                if (writer != null)
                {
                    Log(writer, logMessage);
                }
            }
            catch (Exception)
            {
                // Ignore all exception as this should always succeed before going on.
            }
            finally
            {
                // Closing in finally releases the file handle even when writing throws, so the
                // next entry can open the file again.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        private static void Log(StreamWriter writer, string logMessage)
        {
            // Each line carries a local timestamp with milliseconds, an INFO level tag and the
            // "Self-Support:" prefix before the message.
            writer.WriteLine(@"{0:yyyy\-MM\-dd HH\:mm\:ss\.fff} [INFO ] Self-Support: {1}", DateTime.Now, logMessage);
        }

        private static StreamWriter OpenLogFile(string logFileName)
        {
            // Only an IOException turns into null and triggers the fallback. Any other exception,
            // such as missing access rights, propagates to the outer catch and the entry is
            // dropped.
            try
            {
                return new StreamWriter(logFileName, true, Encoding.UTF8);
            }
            catch (IOException)
            {
                return null;
            }
        }

        private static StreamWriter OpenFallBackLogFile(string logFileName)
        {
            // Tries nine candidates, numbered 1 to 9, and stops at the first one that opens.
            for (var index = 1; index < 10; index++)
            {
                // The number goes between the name and the extension, so "logs\selfsupport.log"
                // becomes "logs\selfsupport-1.log".
                var logFile = OpenLogFile(string.Format(CultureInfo.InvariantCulture,
                    @"{0}-{1}{2}",
                    Path.ChangeExtension(logFileName, null),
                    index,
                    Path.GetExtension(logFileName)));

                if (logFile != null)
                {
                    // A note at the head of the entry explains why this file is used and names the
                    // files skipped so far; for index 4 the text reads "fall back logs #1-#3".
                    if (index == 1)
                    {
                        Log(logFile,
                            string.Format(CultureInfo.InvariantCulture,
                                "Logging to this file because configured log file '{0}' can not be written to",
                                logFileName));
                    }
                    else if (index == 2)
                    {
                        Log(logFile,
                            string.Format(CultureInfo.InvariantCulture,
                                "Logging to this file because configured log file '{0}' and fall back log #1 can not be written to",
                                logFileName));
                    }
                    else
                    {
                        Log(logFile,
                            string.Format(CultureInfo.InvariantCulture,
                                "Logging to this file because configured log file '{0}' and fall back logs #1-#{1} can not be written to",
                                logFileName, index - 1));
                    }

                    return logFile;
                }
            }

            // When all nine candidates are unusable, the entry is silently lost.
            return null;
        }
    }
}

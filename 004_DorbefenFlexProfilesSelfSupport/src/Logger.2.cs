/*
 * Appends timestamped lines about settings resets and restores to a log file, creating its folder
 * if needed. If the configured file can't be opened, up to nine numbered fall-back files next to
 * it are tried in turn. The first one that opens gets a note naming the files that failed.
 * Failures never reach the caller: any exception while logging is swallowed, and an opened writer
 * is closed in the finally block.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    static class Logger
    {
        public static void LogReset(string logFileName, string resetDetails)
        {
            Log(logFileName, string.Format(CultureInfo.InvariantCulture,
                "Reset settings for {0}", resetDetails));
        }

        public static void LogRestore(string logFileName, string title, string iniName, DateTime backup)
        {
            // Per-day backups are logged by date only; the others use the sortable 's' pattern,
            // which includes the time.
            if (Utilities.IsPerDayBackup(backup, false))
            {
                Log(logFileName, string.Format(CultureInfo.InvariantCulture,
                    "Restored settings for '{0}' ({1}) to backup of {2:yyyy\\-MM\\-dd}", title, iniName, backup));
            }
            else
            {
                Log(logFileName, string.Format(CultureInfo.InvariantCulture,
                    "Restored settings for '{0}' ({1}) to backup of {2:s}", title, iniName, backup));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void Log(string logFileName, string logMessage)
        {
            // A null or empty name turns logging off entirely.
            if (!String.IsNullOrEmpty(logFileName))
            {
                StreamWriter writer = null;
                try
                {
                    string logFileFolder = Path.GetDirectoryName(logFileName);
                    if (!Directory.Exists(logFileFolder))
                    {
                        Directory.CreateDirectory(logFileFolder);
                    }

                    writer = OpenLogFile(logFileName);
                    if (writer == null)
                    {
                        // OpenLogFile returns null only for an IOException; other errors, such as
                        // access denial, go straight to the catch below and nothing is written.
                        writer = OpenFallBackLogFile(logFileName);
                    }
                    if (writer != null)
                    {
                        Log(writer, logMessage);
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        private static void Log(StreamWriter writer, string logMessage)
        {
            // The date and time separators are escaped so they print literally whatever culture
            // the writer formats with; the time written is local time.
            writer.WriteLine("{0:yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff} [INFO ] Self-Support: {1}", DateTime.Now, logMessage);
        }

        private static StreamWriter OpenLogFile(string logFileName)
        {
            try
            {
                // Opens the file for appending in UTF-8 and creates it if it is absent.
                return new StreamWriter(logFileName, true, Encoding.UTF8);
            }
            catch (IOException)
            {
                return null;
            }
        }

        // Open fall-back log-files - something this needs to work !
        // [VERY] unlikely to clash with filenames of regular user-names or computer-names - at some point we just have to stop !
        private static StreamWriter OpenFallBackLogFile(string logFileName)
        {
            // Tries i = 1 to 9, so 'user.log' leads to 'user-1.log' through 'user-9.log';
            // ChangeExtension with null strips the extension, and GetExtension re-appends it with
            // its dot.
            for (int i = 1; i < 10; i++)
            {
                StreamWriter writer = OpenLogFile(string.Format(CultureInfo.InvariantCulture, "{0}-{1}{2}",
                    Path.ChangeExtension(logFileName, null), i, Path.GetExtension(logFileName)));
                if (writer != null)
                {
                    if (i == 1)
                    {
                        Log(writer, string.Format(CultureInfo.InvariantCulture,
                            "Logging to this file because configured log file '{0}' can not be written to", logFileName));
                    }
                    else if (i == 2)
                    {
                        Log(writer, string.Format(CultureInfo.InvariantCulture,
                            "Logging to this file because configured log file '{0}' and fall back log #1 can not be written to", logFileName));
                    }
                    else
                    {
                        // From the third file on, the note gives a range: i = 4 reports fall back
                        // logs #1-#3.
                        Log(writer, string.Format(CultureInfo.InvariantCulture,
                            "Logging to this file because configured log file '{0}' and fall back logs #1-#{1} can not be written to", logFileName, i - 1));
                    }

                    return writer;
                }
            }

            // All nine files failed, so the caller writes nothing.
            return null;
        }
    }
}

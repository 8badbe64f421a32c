using System;
using System.IO;
using System.Text;

namespace DEMOneDriveLib
{
    /// <summary>
    /// This class provides logging features in OneDriveSync Plugin. 
    /// </summary>
    public class FileLogger : IDisposable
    {
        /// <summary>
        /// Log file stream writer 
        /// </summary>
        private StreamWriter? logWriter;

        /// <summary>
        /// Current log level
        /// </summary>
        private LogLevel logLevel;

        /// <summary>
        /// Log level strings.
        /// </summary>
        private string[] logLevelString = { "DEBUG", "INFO ", "WARN ", "ERROR", "FATAL", "NONE" };
        /// <summary>
        /// Constructor to create StreamWriter object
        /// </summary>
        /// <param name="logFileName">Log file name</param>
        /// <param name="level">Log level</param>
        public FileLogger(string logFileName, LogLevel level)
        {
            // Initialize's return value is ignored here, so a failed open leaves a logger that
            // silently drops every message.
            logWriter = null;
            Initialize(logFileName, level);
        }

        /// <summary>
        /// Constructor to create StreamWriter object
        /// </summary>
        public FileLogger()
        {
            logWriter= null;
        }

        /// <summary>
        /// Releases resources. 
        /// </summary>
        public void Dispose()
        {
            if (logWriter != null)
            {
                logWriter.Dispose();
            }
        }

        /// <summary>
        /// Closes the log file. 
        /// </summary>
        public void Close()
        {
            if (logWriter != null)
            {
                logWriter.Close();
            }
        }

        /// <summary>
        /// Initialize log file. 
        /// </summary>
        /// <param name="logFileName">Log file name with full path</param>
        /// <param name="level">Log level</param>
        /// <returns>bool</returns>
        public bool Initialize(string logFileName, LogLevel level)
        {
            try
            {
                logLevel = level;
                string? logPath = Path.GetDirectoryName(logFileName);
                if (!Directory.Exists(logPath))
                {
                    // GetDirectoryName returns null for a root path; the exception that causes is
                    // swallowed below and leads to a false return.
                    Directory.CreateDirectory(logPath!);
                }
                // The file is appended to with AutoFlush on, so each line reaches disk even if the
                // process ends without Close.
                logWriter = new StreamWriter(logFileName, true, Encoding.UTF8) { AutoFlush = true };
                logWriter.WriteLine("\r\n"); // Newline

                return true;
            }
            catch (Exception)
            {
                // do not log unhandled case
            }
            // On false, logWriter may still hold the writer from an earlier successful call,
            // because it is only replaced on success.
            return false;
        }

        /// <summary>
        /// Log debug messages. 
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments (if arg is null, message will be used)</param>
        public void LogDebug(string message, params object[] arg)
        {
            Log(LogLevel.LogLevelDebug, message, arg);
        }

        /// <summary>
        /// Log information messages. 
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments (if arg is null, message will be used)</param>
        public void LogInfo(string message, params object[] arg)
        {
            Log(LogLevel.LogLevelInfo, message, arg);
        }

        /// <summary>
        /// Log warning messages. 
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments (if arg is null, message will be used)</param>
        public void LogWarn(string message, params object[] arg)
        {
            Log(LogLevel.LogLevelWarn, message, arg);
        }

        /// <summary>
        /// Log error messages. 
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments (if arg is null, message will be used)</param>
        public void LogError(string message, params object[] arg)
        {
            Log(LogLevel.LogLevelError, message, arg);
        }

        /// <summary>
        /// Log fatal messages. 
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments (if arg is null, message will be used)</param>
        public void LogFatal(string message, params object[] arg)
        {
            Log(LogLevel.LogLevelFatal, message, arg);
        }

        /// <summary>
        /// Log unhandled exceptions.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message arguments</param>
        public void LogException(Exception? ex, string message, params object[] arg)
        {
            try
            {
                if (logWriter != null)
                {
                    // The backslashes escape the separators so they are written literally whatever
                    // the current culture, for example "2024-01-31 13:05:09.123".
                    string t = string.Format("{0:yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff}", System.DateTime.Now);
                    // Braces in a message without arguments still go through Format, so an
                    // unmatched brace throws and the whole entry is dropped by the catch.
                    string msg = string.Format(message, arg);
                    logWriter.WriteLine("{0} [EXCPT] {1}", t, msg);
                    if (ex != null)
                    {
                        logWriter.WriteLine("{0} [EXCPT] Source: {1}", t, ex.Source);
                        logWriter.WriteLine("{0} [EXCPT] Message: {1}", t, ex.Message);
                        // Data is an IDictionary, so the object's type name is written rather than
                        // its entries.
                        logWriter.WriteLine("{0} [EXCPT] Data: {1}", t, ex.Data);
                        logWriter.WriteLine("{0} [EXCPT] Stack trace: {1}", t, ex.StackTrace);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Log message using specified required level. 
        /// </summary>
        /// <param name="level">Required log level</param>
        /// <param name="message">Log message</param>
        /// <param name="arg">Log message argument</param>
        private void Log(LogLevel level, string message, params object[] arg)
        {
            try
            {
                // LogLevelNone is never written. Setting the level to None therefore turns off
                // every level-based message, but LogException still writes.
                if ((level >= logLevel) && (level < LogLevel.LogLevelNone) && (logWriter != null))
                {
                    string msg = string.Format(message, arg);
                    // The level names are padded to five characters so the message columns line
                    // up.
                    logWriter.WriteLine("{0:yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff} [{1}] {2}", System.DateTime.Now, logLevelString[(int)level],  msg);
                }
            }
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Combine all log files into one log file (append if destination file already exists).
        /// </summary>
        /// <param name="destLogfile">Destination log file name</param>
        /// <param name="logDirectory">Log directory</param>
        /// <param name="maxOneDriveLogFileSize">Max size of the destination log file (0 means no limit)</param>
        /// <returns>True if successfully combined</returns>
        public bool CombineLogFiles(string destLogfile, string logDirectory, int maxOneDriveLogFileSize)
        {
            try
            {
                // Every *.log file in LogDirectory\Temp is merged into one temporary file, and
                // each source is deleted once it has been appended.
                string dirPath = Path.Combine(logDirectory, "Temp");
                string[] logList = Directory.GetFiles(dirPath, "*.log");

                string tempLogfile = Utilities.GetTempFile(dirPath);
                foreach (string log in logList)
                {
                    Utilities.CombineFiles(log, tempLogfile);
                    // Deletion follows even when CombineFiles returns false, so a log that failed
                    // to copy is lost.
                    File.Delete(log);
                }
                string sourceLogfile = tempLogfile;
                tempLogfile = Path.Combine(logDirectory, destLogfile);
                // The int limit widens to long. When the combined size would pass it, the
                // destination is replaced by the merged temp file rather than appended to.
                Utilities.CombineFiles(sourceLogfile, tempLogfile, maxOneDriveLogFileSize);

                // when destination is larger than max size, throw away - split the log file
            }
            catch
            {
                return false;
            }
            return true;
        }
    }

}

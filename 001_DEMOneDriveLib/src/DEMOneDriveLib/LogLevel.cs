/*
 * Severity levels ordered 0 to 5; a message is written only when at or above the configured level.
 */
namespace DEMOneDriveLib
{
    /// <summary>
    /// Log levels
    /// </summary>
    public enum LogLevel : int
    {
        LogLevelDebug = 0,
        LogLevelInfo = 1,
        LogLevelWarn = 2,
        LogLevelError = 3,
        LogLevelFatal = 4,
        /// <summary>
        /// Messages at this level are never written, so setting it silences logging.
        /// </summary>
        LogLevelNone = 5,
    }
}

/*
 * Holds the numeric category and event identifiers passed to the event log.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.EventLogging
{
    [SkipCodeCoverage]
    internal sealed class EventLogMessages
    {
        internal const int CATEGORY_VERSIONING = 12;
        internal const long VERSIONING_VERSION_REMOVED = 0x40009000L;
    }
}

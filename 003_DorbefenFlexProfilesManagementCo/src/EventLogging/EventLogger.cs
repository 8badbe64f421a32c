/*
 * Writes entries to the local Windows event log under one fixed source name. When that source is
 * not registered, it writes nothing.
 */
using System.Diagnostics;

namespace Dorbefen.FlexProfiles.ManagementConsole.EventLogging
{
    internal class EventLogger
    {
        private const string EventLogSourceName = "Dorbefen Flex+";

        /// <summary>
        /// The categories that callers log under, as registered in EventLogMessages.
        /// </summary>
        internal static class EventId
        {
            internal const int DeletedFrameworkVersion = EventLogMessages.CATEGORY_VERSIONING;
        }

        public static void Log(int categoryId, long eventId, EventLogEntryType eventType, params string[] values)
        {
            if (EventLog.SourceExists(EventLogSourceName))
            {
                // LogNameFromSourceName looks up which log the source is registered to, and "."
                // names the local computer.
                using (var eventLog = new EventLog(EventLog.LogNameFromSourceName(EventLogSourceName, "."), ".", EventLogSourceName))
                {
                    // The values fill the message's insertion strings, in order.
                    eventLog.WriteEvent(new EventInstance(eventId, categoryId, eventType), values);
                }
            }
        }
    }
}

/*
 * Writes changelog events to the Windows event log on the local machine under a fixed source.
 * Public-facing calls choose an instance id, either from the change-event map or from the
 * enabled/disabled pair, and LogEntry writes it with the current Windows user as the first
 * insertion string, followed by the file or path names.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;

namespace Renvivan.DEM.Changelog
{
	[SkipCodeCoverage]
	internal static class EventLogger
	{
		/// <summary>
		/// Renamed has no entry here, so LogChange with Renamed writes nothing; renames are logged
		/// only through LogRename.
		/// </summary>
		static readonly Dictionary<Changelog.ChangeEvent, long> ChangeEventMap = new Dictionary<Changelog.ChangeEvent, long>
		{
			{ Changelog.ChangeEvent.Created, EventlogMessages.CHANGELOG_FILE_CREATED },
			{ Changelog.ChangeEvent.Updated, EventlogMessages.CHANGELOG_FILE_UPDATED },
			{ Changelog.ChangeEvent.Downloaded, EventlogMessages.CHANGELOG_FILE_DOWNLOADED },
			{ Changelog.ChangeEvent.Exported, EventlogMessages.CHANGELOG_FILE_EXPORTED },
			{ Changelog.ChangeEvent.Imported, EventlogMessages.CHANGELOG_FILE_IMPORTED },
			{ Changelog.ChangeEvent.Deleted, EventlogMessages.CHANGELOG_FILE_DELETED },
			{ Changelog.ChangeEvent.Retired, EventlogMessages.CHANGELOG_FILE_RETIRED },
			{ Changelog.ChangeEvent.Revived, EventlogMessages.CHANGELOG_FILE_REVIVED },
			{ Changelog.ChangeEvent.Disabled, EventlogMessages.CHANGELOG_FILE_DISABLED },
			{ Changelog.ChangeEvent.Enabled, EventlogMessages.CHANGELOG_FILE_ENABLED },
			{ Changelog.ChangeEvent.Installed, EventlogMessages.CHANGELOG_FILE_INSTALLED },
		};

		/// <summary>
		/// This gives the same result as LogConfigurationChange, with a share name in place of the
		/// root path.
		/// </summary>
		internal static void LogChange(string share, bool enabled)
		{
			LogEntry(enabled ? EventlogMessages.CHANGELOG_LOGGING_ENABLED : EventlogMessages.CHANGELOG_LOGGING_DISABLED, share);
		}

		internal static void LogChange(string fileName, Changelog.ChangeEvent changeEvent)
		{
			long instanceId;
			if (ChangeEventMap.TryGetValue(changeEvent, out instanceId))
				LogEntry(instanceId, fileName);
		}

		internal static void LogRename(string oldFileName, string newFileName)
		{
			LogEntry(EventlogMessages.CHANGELOG_FILE_RENAMED, oldFileName, newFileName);
		}

		internal static void LogConfigurationChange(bool newState, string rootPath)
		{
			LogEntry(newState ? EventlogMessages.CHANGELOG_LOGGING_ENABLED : EventlogMessages.CHANGELOG_LOGGING_DISABLED, rootPath);
		}

		private static void LogEntry(long instanceId, params string[] values)
		{
			// When the source is not registered, the call does nothing and raises no error.
			if (EventLog.SourceExists(EventlogMessages.EventLogSourceName))
			{
				using (EventLog log = new EventLog(EventLog.LogNameFromSourceName(EventlogMessages.EventLogSourceName, "."), ".", EventlogMessages.EventLogSourceName))
				{
					// The insertion strings are the user followed by the given values; for
					// example, LogRename("a","b") writes [user, "a", "b"].
					string[] allValues = new string[values.Length + 1];
					allValues[0] = WindowsIdentity.GetCurrent().Name;
					System.Array.Copy(values, 0, allValues, 1, values.Length);
					EventInstance entry = new EventInstance(instanceId, EventlogMessages.CATEGORY_CHANGELOG, EventLogEntryType.Information);
					log.WriteEvent(entry, allValues);
				}
			}
		}
	}

}

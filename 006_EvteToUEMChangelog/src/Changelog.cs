/*
 * Records changes to configuration files in one of two places: a binary changelog file kept per
 * configuration under a Changelog subfolder of the root path, or the Windows event log through
 * EventLogger. Disk writes open any existing changelog with ChangelogFile, add an entry and write
 * the whole file back. GetChangelogData reads a changelog back as a ChangelogData snapshot whose
 * events are given as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace Renvivan.DEM.Changelog
{
	[SkipCodeCoverage]
	public static class Changelog
	{
		public enum ChangeEvent
		{
			Created,
			Updated,
			Downloaded,
			Exported,
			Imported,
			Deleted,
			Retired,
			Revived,
			Disabled,
			Enabled,
			Renamed,
			Installed
		}

		const string ChangelogFolder = "Changelog";

		const string ChangelogExtension = ".cl";

		/// <summary>
		/// Changelog paths ignore the configuration file's own extension, so configurations that
		/// differ only by extension share one changelog.
		/// </summary>
		public static void LogChangeToDisk(string configFileName, ChangeEvent changelogEvent, string rootPath, int maxEntries)
		{
			string configPath = BuildPath(rootPath, configFileName);

			// A Deleted event writes no entry; it removes the changelog itself, so that
			// configuration's history is gone.
			if (changelogEvent == ChangeEvent.Deleted)
			{
				if (File.Exists(configPath))
					File.Delete(configPath);

				return;
			}

			// Folder creation errors are ignored here, so a folder that cannot be made only shows
			// up when ChangelogFile writes the file and throws.
			EnsureParentFolderExists(configPath);
			ChangelogFile changelogFile = new ChangelogFile(configPath);
			changelogFile.LogChange(changelogEvent, maxEntries);
		}

		public static void LogChangeToEventLog(string configFileName, ChangeEvent changelogEvent)
		{
			EventLogger.LogChange(configFileName, changelogEvent);
		}

		public static void LogRenameToDisk(string oldConfigFileName, string newConfigFileName, string rootPath, int maxEntries)
		{
			// The Renamed entry is added under the old name first, and then the changelog file is
			// moved, so the history follows the configuration to its new name.
			LogChangeToDisk(oldConfigFileName, ChangeEvent.Renamed, rootPath, maxEntries);

			string oldConfigPath = BuildPath(rootPath, oldConfigFileName);
			string newConfigPath = BuildPath(rootPath, newConfigFileName);
			// Clears whatever changelog the new name already has, because File.Move throws if the
			// target exists.
			File.Delete(newConfigPath);
			File.Move(oldConfigPath, newConfigPath);
		}

		public static void LogRenameToEventLog(string oldConfigFileName, string newConfigFileName)
		{
			EventLogger.LogRename(oldConfigFileName, newConfigFileName);
		}

		public static void LogConfigurationChange(bool newState, string rootPath)
		{
			EventLogger.LogConfigurationChange(newState, rootPath);
		}

		public static ChangelogData GetChangelogData(string configFileName, string rootPath)
		{
			ChangelogFile changelogFile = new ChangelogFile(BuildPath(rootPath, configFileName));
			return new ChangelogData {RemovedIntermediateEvents = changelogFile.RemovedIntermediateEvents, Changes = changelogFile.GetChangelog()};
		}

		private static string BuildPath(string rootPath, string fileName)
		{
			// For example, root "C:\root" and "app.xml" give "C:\root\Changelog\app.cl".
			return Path.ChangeExtension(Path.Combine(rootPath, Path.Combine(ChangelogFolder, fileName)), ChangelogExtension);
		}

		private static void EnsureParentFolderExists(string fullFileName)
		{
			string path = Path.GetDirectoryName(fullFileName);
			try
			{
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);
			}
			catch
			{
			}
		}
	}

	[SkipCodeCoverage]
	public class ChangelogData
	{
		public bool RemovedIntermediateEvents { get; internal set; }

		public List<ChangelogEntry> Changes { get; internal set; }
	}
}

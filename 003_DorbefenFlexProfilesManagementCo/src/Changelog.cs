using Renvivan.DEM.Changelog;
using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Represents a Flex+ Management Console changelog.
    /// </summary>
    public class Changelog
    {
        private readonly ChangelogData changelogData;

        /// <summary>
        /// Gets a value indicating whether the changelog contains data to render.
        /// </summary>
        public bool HasData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Changelog class.
        /// </summary>
        /// <param name="configFileName">Name of the configuration file that the changelog relates to.</param>
        public Changelog(string configFileName)
        {
            // When disk logging is off, changelogData stays null and HasData stays false. Render
            // would then fail, so callers should check HasData before calling it.
            if (MainForm.Settings.ChangelogToDisk)
            {
                try
                {
                    var rootPath = MainForm.Settings.RootPath;
                    // Any failure here, including a file outside RootPath, is shown in a message
                    // box and not rethrown. HasData stays false in that case.
                    changelogData = Renvivan.DEM.Changelog.Changelog.GetChangelogData(GetRelativePath(configFileName, rootPath), rootPath);
                    HasData = changelogData != null && changelogData.Changes.Count > 0;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error reading changelog:\r\n\r\n{0}", ex.Message), "Error reading changelog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Renders the changelog to the specified list view control.
        /// </summary>
        /// <param name="listView">Control in which to render the changelog.</param>
        public void Render(ListView listView)
        {
            listView.Items.Clear();

            ListViewItem lv;
            string lastDate = null;
            string lastUser = null;

            // Entries are walked newest first, so the last item in the list is the oldest change
            // (index 0).
            for (int i = changelogData.Changes.Count - 1; i >= 0; --i)
            {
                // The removed-changes marker is added just before the oldest entry, so it shows
                // where older history was trimmed. Resetting lastDate and lastUser makes the
                // oldest entry show its date and user in full.
                if (i == 0 && changelogData.RemovedIntermediateEvents)
                {
                    lv = listView.Items.Add(string.Empty);
                    lv.ForeColor = System.Drawing.Color.Red;
                    lv.SubItems.Add(string.Empty);
                    lv.SubItems.Add(string.Empty);
                    lv.SubItems.Add("Intermediate changes have been removed");
                    lastDate = null;
                    lastUser = null;
                }

                var changelogEntry = changelogData.Changes[i];

                // DateTime will be in UTC
                var timestamp = changelogEntry.Timestamp.ToLocalTime();

                // Repeated dates are blanked so that each date appears only on the first row of
                // its group.
                string text = G11nHelper.FormatShortDate(timestamp);
                if (lastDate == text)
                {
                    text = string.Empty;
                }
                else
                {
                    lastDate = text;
                }

                lv = listView.Items.Add(text);
                lv.SubItems.Add(G11nHelper.FormatLongTime(timestamp));
                
                // The library's Disabled and Enabled names are shown to users as Deactivated and
                // Activated. Other change names are shown unchanged.
                var changeString = changelogEntry.Change.ToString();
                if (changeString == "Disabled") { changeString = "Deactivated"; }
                if (changeString == "Enabled") { changeString = "Activated"; }
                lv.SubItems.Add(changeString);

                text = changelogEntry.UserName;
                var subItem = lv.SubItems.Add(text);

                // A user name that repeats the row above is greyed rather than blanked.
                // UseItemStyleForSubItems must be false, or the sub-item colour is ignored.
                if (lastUser == text)
                {
                    lv.UseItemStyleForSubItems = false;
                    subItem.ForeColor = System.Drawing.Color.LightGray;
                }
                else
                {
                    lastUser = text;
                }
            }

            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// Records a changelog entry relating to a Flex+ configuration file.
        /// </summary>
        /// <param name="configFileName">Name of the configuration file that was changed.</param>
        /// <param name="changelogEvent">Event that occurred.</param>
        public static void LogChange(string configFileName, ChangeEvent changelogEvent)
        {
            // The in-memory list is updated whatever the logging settings are, so the info feature
            // still sees the change when both logs are off.
            AddToInternalChangeList(configFileName, changelogEvent.ToString());

            if (MainForm.Settings.ChangelogToEventLog)
            {
                // This cast relies on the two ChangeEvent enums sharing numeric values. That is
                // why Installed is pinned to 11.
                Renvivan.DEM.Changelog.Changelog.LogChangeToEventLog(configFileName, (Renvivan.DEM.Changelog.Changelog.ChangeEvent)changelogEvent);
            }

            if (MainForm.Settings.ChangelogToDisk)
            {
                try
                {
                    var rootPath = MainForm.Settings.RootPath;
                    // Only the disk write is wrapped in try/catch. An exception from the event log
                    // call above reaches the caller.
                    Renvivan.DEM.Changelog.Changelog.LogChangeToDisk(GetRelativePath(configFileName, rootPath), (Renvivan.DEM.Changelog.Changelog.ChangeEvent)changelogEvent, rootPath, MainForm.Settings.ChangelogMaxChanges);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error updating changelog:\r\n\r\n{0}", ex.Message), "Error updating changelog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Records a changelog entry relating to a Flex+ configuration file rename.
        /// </summary>
        /// <param name="oldConfigFileName">Old name of the configuration file that was renamed.</param>
        /// <param name="newConfigFileName">New name of the configuration file that was renamed.</param>
        public static void LogRename(string oldConfigFileName, string newConfigFileName)
        {
            // A rename is recorded in the in-memory list under the old name only.
            AddToInternalChangeList(oldConfigFileName, Renvivan.DEM.Changelog.Changelog.ChangeEvent.Renamed.ToString());

            if (MainForm.Settings.ChangelogToEventLog)
            {
                Renvivan.DEM.Changelog.Changelog.LogRenameToEventLog(oldConfigFileName, newConfigFileName);
            }

            if (MainForm.Settings.ChangelogToDisk)
            {
                try
                {
                    var rootPath = MainForm.Settings.RootPath;
                    Renvivan.DEM.Changelog.Changelog.LogRenameToDisk(
                        GetRelativePath(oldConfigFileName, rootPath),
                        GetRelativePath(newConfigFileName, rootPath),
                        rootPath, MainForm.Settings.ChangelogMaxChanges);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error updating changelog:\r\n\r\n{0}", ex.Message), "Error updating changelog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Gets the relative path from a root path
        private static string GetRelativePath(string configFileName, string rootPath)
        {
            // The match ignores case. The extra +1 removes the separator after the root. For
            // example, rootPath "C:\R" with "C:\R\a.xml" gives "a.xml". This assumes rootPath has
            // no trailing separator.
            if (configFileName.StartsWith(rootPath, System.StringComparison.OrdinalIgnoreCase))
            {
                return configFileName.Substring(rootPath.Length + 1);
            }

            throw new ArgumentException("Config file is not located in root folder", "configFileName");
        }

        /// <summary>
        /// Records a changelog entry when the Flex+ configuration enabled state is changed.
        /// </summary>
        /// <param name="rootPath">Root path of the configuration.</param>
        /// <param name="newState">New enabled state.</param>
        public static void LogConfigurationChange(bool newState, string rootPath)
        {
            Renvivan.DEM.Changelog.Changelog.LogConfigurationChange(newState, rootPath);
        }

        /// <summary>
        /// Records a changelog entry when the Flex+ folder structure is changed.
        /// </summary>
        /// <param name="folderName">Name of the folder that was changed.</param>
        /// <param name="changelogEvent">Event that occurred.</param>
        public static void LogFolderChange(string folderName, ChangeEvent changelogEvent)
        {
            // Only Created and Deleted are accepted. Folder changes go only to the in-memory list,
            // not to disk or the event log.
            switch (changelogEvent)
            {
                case ChangeEvent.Created:
                case ChangeEvent.Deleted:
                    AddToInternalChangeList(folderName, changelogEvent.ToString());
                    break;
                default:
                    throw new ArgumentException("Invalid change", "changelogEvent");
            }
        }

        // Adds a change to the internal list used for the info feature.
        private static void AddToInternalChangeList(string itemName, string change)
        {
            MainForm.AddConfigUpdate(itemName, change);
        }

        /// <summary>
        /// Represents a change event.
        /// </summary>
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
            /// <summary>
            /// Fixed at 11, so value 10 is skipped. Other values follow their position, so
            /// inserting or reordering members would change the numbers used by the cast to the
            /// library enum.
            /// </summary>
            Installed = 11
        }
    }
}

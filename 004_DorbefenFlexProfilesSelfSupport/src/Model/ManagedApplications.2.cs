using Dorbefen.FlexProfiles.SelfSupport.Controls;
using Microsoft.Win32;
using OneDriveApp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

#pragma warning disable S6605 // Collection-specific "Exists" method should be used instead of the "Any" extension

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Represents the managed applications, i.e. the profile archives belonging to INI files and their associated backups. 
    /// </summary>
    internal class ManagedApplications
    {
        #region Fields

        // Store configuration information required to find backups and archive
        private readonly Configuration.IConfiguration configuration;
        /// <summary>
        /// Never filled; the discovered applications are only passed to the caller through
        /// ReportProgress.
        /// </summary>
        private readonly List<ManagedApplication> applications;
        /// <summary>
        /// Null when OneDrive is disabled, so the OneDrive history lookup must only run when
        /// IsOneDriveEnabled is true.
        /// </summary>
        readonly OneDriveFileHelper oneDriveFileHelperObj;
        private readonly BackgroundWorker backgroundWorker;

        #endregion

        #region Constructor

        /// <summary>
        /// Create managed application objects and attached profile archive and backup for application settings found under the Flex configuration share.
        /// </summary>
        /// <param name="configuration">Configuration instance</param>
        /// <param name="backgroundWorker"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        internal ManagedApplications(Configuration.IConfiguration configuration, BackgroundWorker backgroundWorker)
        {
            // The worker must have WorkerReportsProgress enabled, because AddApplication reports
            // each application through it.
            this.backgroundWorker = backgroundWorker;
            // Validate the configuration first
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (!configuration.IsValid)
            {
                throw new InvalidOperationException(SettingsManager.ErrorConfigurationNotValid);
            }

            if (string.IsNullOrEmpty(configuration.FlexConfigurationPath))
            {
                // The property name is passed as the parameter name, which is why the CA2208
                // warning is suppressed.
                throw new ArgumentException(SettingsManager.ErrorMissingMandatoryValue, "FlexConfigurationPath");
            }

            if (string.IsNullOrEmpty(configuration.ProfileArchivePath))
            {
                throw new ArgumentException(SettingsManager.ErrorMissingMandatoryValue, "ProfileArchivePath");
            }

            // Store the configuration
            this.configuration = configuration;

            applications = new List<ManagedApplication>();
            
            // Create the OneDrive helper only if OneDrive is enabled
            if (configuration.IsOneDriveEnabled)
            {
                oneDriveFileHelperObj = new OneDriveFileHelper();
            }
        }

        #endregion

        #region Frient Methods


        /// <summary>
        /// Runs on the worker thread; the FLEX folder is scanned before the Silo folder, so for the
        /// same title its items are reported first.
        /// </summary>
        internal void GetApplicationWithProgress(Configuration.IConfiguration configuration)
        {
            DirectoryInfo flexDirectoryInfo = new DirectoryInfo(configuration.FlexConfigurationPath);

            this.ProcessFolder(flexDirectoryInfo, string.Empty, false);

            // Check also the Silo folder whether files for managed applications are stored there
            if (!string.IsNullOrEmpty(configuration.SiloPath))
            {
                 flexDirectoryInfo = new DirectoryInfo(configuration.SiloPath);
                this.ProcessFolder(flexDirectoryInfo, string.Empty, true);
            }
        }

        public static int CreateApplicationListViewItems(Configuration.IConfiguration configuration, SearchListView searchListView)
        {
            // The list is cleared before enumeration, so a failed enumeration leaves it empty.
            searchListView.Clear();

            // Look for applications and get file sizes and backup histories
            using (ProgressDialog progress = new ProgressDialog() { Description = SettingsManager.OneDriveEnumeratingSettings, Delay = 250 })
            {
                // Use background worker and execute async task
                BackgroundWorker backgroundWorker = progress.BackgroundWorker;
                ManagedApplications managedApplications = new ManagedApplications(configuration, backgroundWorker);

                var applications = new List<ListViewItem>();

                backgroundWorker.DoWork += delegate (object _, System.ComponentModel.DoWorkEventArgs __)
                {
                    managedApplications.GetApplicationWithProgress(configuration);
                };
                // Raised on the UI thread, so the icon list and progress text can be updated here;
                // items are collected and shown all at once on completion.
                backgroundWorker.ProgressChanged += delegate (object _, System.ComponentModel.ProgressChangedEventArgs e)
                {
                    ManagedApplication application = (ManagedApplication)e.UserState;
                    progress.Description = string.Format(SettingsManager.OneDriveEnumeratingSettingsWithName, application.Title);
                    int iconIndex = Utilities.SafeLoadIcon(searchListView.IconList, application.IconFileName);
                    string itemText = string.Format(CultureInfo.CurrentCulture, "{0}{1}",
                                                    application.Title,
                                                    Utilities.GetSizeString(application.FileSize, configuration.ShowFileSize));

                    applications.Add(new ListViewItem(itemText, iconIndex) { Tag = application });
                };
                backgroundWorker.RunWorkerCompleted += delegate (object _, System.ComponentModel.RunWorkerCompletedEventArgs __)
                {
                    // An exception in DoWork still reaches this handler; the items found up to
                    // that point are shown and the error is not reported here.
                    searchListView.SetItems(applications);
                    progress.Close();
                };

                // Show the progress dialog (automatically shown if the background thread takes more than 0.25 seconds)
                progress.ShowDialog();

                // Valid only after ShowDialog returns, because the list is filled by the worker
                // events.
                return applications.Count;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Parse the archive folder for managed applications.
        /// </summary>
        /// <param name="directoryInfo"></param>
        /// <param name="subFolder"></param>
        /// <param name="fromSilo"></param>
        private void ProcessFolder(DirectoryInfo directoryInfo, string subFolder, bool fromSilo)
        {
            // An access-denied error stops the scan of this folder and its remaining sub folders,
            // but not of sibling folders already queued by the parent.
            try
            {
                // Look to all files in this folder that have an INI extension
                foreach (FileInfo fileInfo in directoryInfo.GetFiles("*.ini"))
                {
                    AddApplication(fileInfo, subFolder, fromSilo);
                }

                // Look in sub-directory if configured/recursive
                if (configuration.IsRecursive)
                {
                    // Look into all sub folders
                    foreach (var directory in directoryInfo.GetDirectories())
                    {
                        // The sub folder path accumulates, e.g. "Office\Word", and becomes part of
                        // the relative INI and archive paths.
                        this.ProcessFolder(directory, Path.Combine(subFolder, directory.Name), fromSilo);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Cannot read all files/sub folders due to insufficient permissions
            }
        }

        /// <summary>
        /// Get profile archive history from OneDrive
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        private Dictionary<System.DateTime, Tuple<long, string>> GetProfileArchiveHistoryFromOneDrive(string relativePath)
        {
            // Use async call for OneDrive graph call
            var result = Task.Run(() =>
            oneDriveFileHelperObj.GetFileHistory(relativePath + ".zip"));
            // Blocks the worker thread until the Graph request finishes.
            return result.Result;
        }

        /// <summary>
        /// Create a managed application object from a FLEX configuration file (INI extension).
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="subFolder">Sub-folder in the Windows Explorer Application Settings tree.</param>
        /// <param name="fromSilo"></param>
        private void AddApplication(FileInfo fileInfo, string subFolder, bool fromSilo)
        {
            try
            {
                string relativePath = Path.Combine(subFolder, fileInfo.Name);
                // Parsing the INI comes first because its flags decide whether the application is
                // skipped and how the archive path is built.
                FlexConfigurationFile flexConfigurationFile = new FlexConfigurationFile(fileInfo.FullName);

                // Skip configuration files marked for deletion or with HideFromSelfSupport flag
                if (flexConfigurationFile.HideFromSelfSupport || flexConfigurationFile.MarkedForDeletion)
                {
                    return;
                }

                // Skip configuration files from the DEM Silo which are superseded by predefined configuration files (INI+ZIP), e.g. exported from Configuration Wizard
                if (flexConfigurationFile.IsMandatory && HasPredefinedZip(flexConfigurationFile.FileName))
                {
                    return;
                }

                IDictionary<DateTime, Tuple<long, string>> backups = null;
                long? archiveSize = null;
                string relativeArchivePath = Path.ChangeExtension(relativePath, null);

                // If from Silo, update the relative path for profile archive and backups accordingly
                if (fromSilo&&!configuration.IsOneDriveEnabled)
                {
                    relativeArchivePath = Path.Combine(configuration.SiloSuffix, relativeArchivePath);
                }

                // If profile archive is OS specific, update the relative path backup histories accordingly
                if (flexConfigurationFile.IsOsSpecific)
                {
                    // The OS suffix is appended after the Silo prefix, e.g.
                    // "SiloSuffix\Apps\Word-win10", matching the path ManagedApplication builds.
                    relativeArchivePath += OsSuffix.Suffix;
                }

                // Check if profile archive and backups exist
                archiveSize = GetProfileArchiveSize(relativeArchivePath);

                // Check whether OneDrive is enabled
                if (this.configuration.IsOneDriveEnabled)
                {
                    backups = this.GetProfileArchiveHistoryFromOneDrive(relativeArchivePath);
                }
                else
                {
                    backups = this.GetBackups(relativeArchivePath);
                }

                // An application is listed only if it has a current archive or at least one
                // backup.
                if ((backups == null || backups.Count == 0) && !archiveSize.HasValue)
                {
                    // No point to add this application
                    return;
                }

                // Title may be null here; ManagedApplication then falls back to the file name.
                ManagedApplication managedApplication = new ManagedApplication(this.configuration, flexConfigurationFile.Title, relativePath, fromSilo) { IsOsSpecific = flexConfigurationFile.IsOsSpecific, Backups = backups, FileSize = archiveSize };

                // The object is handed to the UI thread through ProgressChanged; the percentage is
                // unused.
                this.backgroundWorker.ReportProgress(0, managedApplication);
            }
            catch (UnauthorizedAccessException)
            {
                // Cannot read the file due to insufficient permissions
            }
        }

        private static bool HasPredefinedZip(string fileName)
        {
            return File.Exists(Path.ChangeExtension(fileName, ".zip"));
        }
        /// <summary>
        /// Get the size of the profile archive if it exists.
        /// </summary>
        /// <param name="relativePath"></param>
        private long? GetProfileArchiveSize(string relativePath)
        {
            try
            {
                // FileInfo.Length throws when the file does not exist, which is how a missing
                // archive turns into null.
                FileInfo fileInfo = new FileInfo(Path.Combine(configuration.ProfileArchivePath, relativePath + ".zip"));

                return fileInfo.Length;
            }
            catch
            {
                // Ignore exceptions, because we try it anyway
            }

            return null;
        }

        /// <summary>
        /// Retrieve the backups of a profile archive from the backup folder.
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        private IDictionary<DateTime, Tuple<long, string>> GetBackups(string relativePath)
        {
            // Read backups from the backup folder only if the path is not empty
            if (string.IsNullOrEmpty(configuration.BackupPath))
            {
                return null;
            }

            // Retrieve all backups and their size
            string baseFolder = Path.GetDirectoryName(Path.Combine(configuration.BackupPath, relativePath));

            // If the folder do not exist anymore, there are no backups    
            if (!Directory.Exists(baseFolder))
            {
                return null;
            }

            // The wildcard matches "Word 2020-01-31 120000.zip" as well as per-day files "Word
            // 2020-01-31 999999.zip".
            string backupSearch = string.Format(CultureInfo.InvariantCulture, "{0} ????-??-?? ??????.zip", Path.GetFileName(relativePath));
            try
            {
                return ParseBackupDates(new DirectoryInfo(baseFolder).GetFiles(backupSearch));
            }
            catch (UnauthorizedAccessException)
            {
                // Backup folder or files not accessible
                return null;
            }
        }

        /// <summary>
        /// Return date of archive (yyyy-mm-dd 999999.zip) files.
        /// </summary>
        /// <param name="entries"></param>
        /// <returns></returns>
        internal static IDictionary<DateTime, Tuple<long, string>> ParseBackupDates(IEnumerable<FileInfo> entries)
        {
            Dictionary<DateTime, Tuple<long, string>> backups = new Dictionary<DateTime, Tuple<long, string>>();

            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    // Group 1 is "date time", group 2 the date and group 3 the six-digit time; an
                    // unmatched name is skipped.
                    Match matchResult = Regex.Match(entry.Name, @"((\d{4}-\d{2}-\d{2}) (\d{6}))\.zip", RegexOptions.IgnoreCase);

                    if (matchResult.Success && matchResult.Groups.Count == 4)
                    {
                        DateTime dateTime;

                        // Add dates of version backups such as yyyy-mm-dd HHmmss.zip
                        if (DateTime.TryParseExact(matchResult.Groups[1].Value, @"yyyy\-MM\-dd HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                        {
                            backups[dateTime] = Tuple.Create(entry.Length, string.Empty);
                        }
                        // Add pseudo-version of each day by adding 23h59m59s999ms to date parsed from yyyy-mm-dd 999999.zip
                        else if (matchResult.Groups[3].Value == "999999" && DateTime.TryParseExact(matchResult.Groups[2].Value, @"yyyy\-MM\-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                        {
                            // E.g. "2020-01-31 999999.zip" becomes 2020-01-31 23:59:59.999, so it
                            // sorts after every timed backup of that day.
                            dateTime += TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59) + TimeSpan.FromSeconds(59) + TimeSpan.FromMilliseconds(999);
                            // Duplicate dates overwrite the earlier entry; the empty string marks
                            // a local backup with no OneDrive version id.
                            backups[dateTime] = Tuple.Create(entry.Length, string.Empty);
                        }
                    }
                }
            }

            return backups;
        }

        #endregion
    }
}

#region Using Directives

// System
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

// Internal
using Dorbefen.FlexProfiles.SelfSupport.Configuration;
using Dorbefen.FlexProfiles.SelfSupport.Controls;

#endregion

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Scans the configuration folder and the optional silo folder for INI files and reports each
    /// setting that qualifies as a ManagedApplication through the background worker.
    /// </summary>
    internal class ManagedApplications
    {
        private readonly IConfiguration configuration;
        private readonly BackgroundWorker backgroundWorker;

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        internal ManagedApplications(IConfiguration configuration, BackgroundWorker backgroundWorker)
        {
            this.backgroundWorker = backgroundWorker;

            // Checks run in this order: null, IsValid, then the two mandatory paths; the first one
            // that fails decides the exception.
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (!configuration.IsValid)
            {
                throw new InvalidOperationException(SettingsManager.ErrorConfigurationNotValid);
            }
            if (string.IsNullOrEmpty(configuration.FlexConfigurationPath))
            {
                throw new ArgumentException(message: SettingsManager.ErrorMissingMandatoryValue, paramName: "FlexConfigurationPath");
            }
            if (string.IsNullOrEmpty(configuration.ProfileArchivePath))
            {
                throw new ArgumentException(message: SettingsManager.ErrorMissingMandatoryValue, paramName: "ProfileArchivePath");
            }

            this.configuration = configuration;
        }

        /// <summary>
        /// Runs inside DoWork: the configuration folder is scanned first, then the silo folder if
        /// one is set, so silo entries are reported last; the argument supplies only these two
        /// roots, and everything else comes from the field.
        /// </summary>
        internal void GetApplicationWithProgress(IConfiguration configuration)
        {
            var dirInfo = new DirectoryInfo(configuration.FlexConfigurationPath);
            ProcessFolder(directoryInfo: dirInfo, subFolder: string.Empty, fromSilo: false);

            if (!string.IsNullOrEmpty(configuration.SiloPath))
            {
                dirInfo = new DirectoryInfo(configuration.SiloPath);
                ProcessFolder(directoryInfo: dirInfo, subFolder: string.Empty, fromSilo: true);
            }
        }

        public static int CreateApplicationListViewItems(IConfiguration configuration, SearchListView searchListView)
        {
            // The list is emptied first, so the result never mixes with earlier items.
            searchListView.Clear();

            using (var progressDialog = new ProgressDialog { Description = SettingsManager.EnumeratingSettings, Delay = 250 })
            {
                // The scan uses the dialog's own worker, so its progress and completion events
                // drive both the list and the dialog.
                var backgroundWorker = progressDialog.BackgroundWorker;

                var managedApplications = new ManagedApplications(configuration, backgroundWorker);

                var applications = new List<ListViewItem>();

                // Every application found reaches the handler below as user state, one
                // ListViewItem per application, with its icon index and the optional size text
                // after the title.
                backgroundWorker.DoWork += (_, __) => managedApplications.GetApplicationWithProgress(configuration);

                backgroundWorker.ProgressChanged += (_, e) =>
                {
                    var application = (ManagedApplication) e.UserState;
                    progressDialog.Description = string.Format(SettingsManager.EnumeratingSettingsWithName, application.Title);

                    var iconIndex = Utilities.SafeLoadIcon(iconList: searchListView.IconList, fileName: application.IconFileName);
                    var text = string.Format(provider: CultureInfo.CurrentCulture, format: "{0}{1}", arg0: application.Title, arg1: Utilities.GetSizeString(application.FileSize, configuration.ShowFileSize));

                    applications.Add(new ListViewItem(text, iconIndex) { Tag = application });
                };

                // All items are handed over in one call when the scan completes; then the dialog
                // closes, which lets ShowDialog return and the count be read.
                backgroundWorker.RunWorkerCompleted += (_, __) => 
                {
                    searchListView.SetItems(applications);
                    progressDialog.Close();
                };

                progressDialog.ShowDialog();
                
                // Number of listed settings, zero when none qualified.
                return applications.Count;
            }
        }

        private void ProcessFolder(DirectoryInfo directoryInfo, string subFolder, bool fromSilo)
        {
            // If listing this folder throws an access error, this folder and all below it are
            // skipped, while its siblings are still scanned.
            try
            {
                // Takes only *.INI files in this folder; subfolders are visited only with
                // IsRecursive, and subFolder carries the relative path, e.g. a\b.
                foreach (var fileInfo in directoryInfo.GetFiles("*.INI"))
                {
                    AddApplication(fileInfo, subFolder, fromSilo);
                }

                if (configuration.IsRecursive)
                {
                    foreach (var dirInfo in directoryInfo.GetDirectories())
                    {
                        ProcessFolder(dirInfo, Path.Combine(subFolder, dirInfo.Name), fromSilo);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // no error message - just ignore files we are not permitted to access
            }
        }

        private void AddApplication(FileInfo fileInfo, string subFolder, bool fromSilo)
        {
            try
            {
                // Path relative to the scanned root, e.g. a\App.ini.
                var relativeIniPath = Path.Combine(subFolder, fileInfo.Name);

                var flexConfigurationFile = new FlexConfigurationFile(fileInfo.FullName);
                if (flexConfigurationFile.HideFromSelfSupport || flexConfigurationFile.MarkedForDeletion)
                {
                    return;
                }
                // Also hide mandatory profiles as soon as there is a predefined ZIP existing (see FL-150)
                if (flexConfigurationFile.IsMandatory && HasPredefinedZip(flexConfigurationFile.FileName))
                {
                    return;
                }

                IDictionary<DateTime, Tuple<long, string>> backups = null;
                long? profileArchiveSize = null;
                // Same archive name as ManagedApplication builds: extension removed, SiloSuffix in
                // front for silo entries and the OS suffix added, e.g. a\App-win10 for an
                // OS-specific entry.
                var relativeProfilePath = Path.ChangeExtension(relativeIniPath, extension: null);

                if (fromSilo)
                {
                    relativeProfilePath = Path.Combine(path1: configuration.SiloSuffix, path2: relativeProfilePath);
                }

                if (flexConfigurationFile.IsOsSpecific)
                {
                    relativeProfilePath += OsSuffix.Suffix;
                }

                // Null when the archive cannot be read, e.g. when it does not exist.
                profileArchiveSize = GetProfileArchiveSize(relativeProfilePath);

                backups = GetBackups(relativeProfilePath);
                // So a setting is listed only when it has at least one backup or a readable
                // archive.
                if (backups == null || backups.Count == 0)
                {
                    // When there is no matching zip file, that means there is no backup, no profile archive and no predefined ZIP - so there is no need to list this setting
                    if (!profileArchiveSize.HasValue)
                    {
                        return;
                    }
                }

                var application = new ManagedApplication(configuration, flexConfigurationFile.Title, relativeIniPath, fromSilo)
                {
                    IsOsSpecific = flexConfigurationFile.IsOsSpecific,
                    Backups = backups,
                    FileSize = profileArchiveSize
                };
                // Reported with percent 0; the object goes as user state to the ProgressChanged
                // handler on the list side.
                backgroundWorker.ReportProgress(percentProgress: 0, userState: application);
            }
            catch (UnauthorizedAccessException)
            {
                // no error message - just ignore files we are not permitted to access
            }
        }

        private static bool HasPredefinedZip(string fileName)
        {
            // The predefined ZIP is looked for beside the INI file itself, so App.ini is checked
            // against App.zip.
            return File.Exists(Path.ChangeExtension(fileName, ".zip"));
        }

        private long? GetProfileArchiveSize(string relativePath)
        {
            try
            {
                // Any exception gives null, not only a missing file.
                return new FileInfo(Path.Combine(configuration.ProfileArchivePath, relativePath + ".zip")).Length;
            }
            catch
            {
                // whenever physical file cannot be read, we simply don't have a valid file size
            }
            return null;
        }

        private IDictionary<DateTime, Tuple<long, string>> GetBackups(string relativePath)
        {
            // Returns null rather than an empty map when no backup root is set, the folder is
            // missing or access is denied; AddApplication treats null and empty alike.
            if (string.IsNullOrEmpty(configuration.BackupPath))
            {
                return null;
            }

            // Backups mirror the relative folder layout under BackupPath.
            var backupDir = Path.GetDirectoryName(Path.Combine(configuration.BackupPath, relativePath));
            if (!Directory.Exists(backupDir))
            {
                return null;
            }

            // E.g. App ????-??-?? ??????.zip, which matches a date and a six-character time and so
            // also the per-day 999999 form.
            var searchPattern = string.Format(provider: CultureInfo.InvariantCulture, format: "{0} ????-??-?? ??????.zip", arg0: Path.GetFileNameWithoutExtension(relativePath));

            try
            {
                var files = new DirectoryInfo(backupDir).GetFiles(searchPattern);

                return ParseBackupDates(files);
            }
            catch (UnauthorizedAccessException) 
            {
                return null;
            }
        }

        /// <summary>
        /// Turns backup file names into a map from backup time to file length; names that do not
        /// match or parse are skipped, null input gives an empty map, and a later file with the
        /// same time replaces the earlier one.
        /// </summary>
        internal static IDictionary<DateTime, Tuple<long, string>> ParseBackupDates(IEnumerable<FileInfo> entries)
        {
            var dates = new Dictionary<DateTime, Tuple<long, string>>();
            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    // ((yyyy-MM-dd) (HHmmss))\.zip // match all files in format "yyyy-MM-dd HHmmss.zip" and create groups from the inner digits for later reference
                    var match = Regex.Match(entry.Name, "((\\d{4}-\\d{2}-\\d{2}) (\\d{6}))\\.zip", RegexOptions.IgnoreCase);
                    // there should be exactly four groups: the whole match, date and time together, the date and the time
                    if (match.Success && match.Groups.Count == 4)
                    {
                        DateTime date;

                        // Normal names parse here; 999999 fails because hour 99 is not valid,
                        // which sends per-day backups to the next branch.
                        if (DateTime.TryParseExact(match.Groups[1].Value, "yyyy\\-MM\\-dd HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            dates[date] = Tuple.Create(item1: entry.Length, item2: string.Empty);
                        }
                        else if (match.Groups[3].Value == "999999" && DateTime.TryParseExact(match.Groups[2].Value, "yyyy\\-MM\\-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            // this is a per-day backup (999999) which is added to the day at midnight; so if the user chooses an on-demand backup in a time frame of the day, it would be less than the daily backup
                            date += TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59) + TimeSpan.FromSeconds(59) + TimeSpan.FromMilliseconds(999);
                            dates[date] = Tuple.Create(item1: entry.Length, item2: ""); // file path not captured here because they are assumed to be in default path
                        }
                    }
                }
            }
            return dates;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Represent a managed application, i.e. one profile archive belonging to an INI file and its associated backups.
    /// </summary>
    internal class ManagedApplication
    {
        #region Fields
        /// <summary>
        /// Path of the INI file relative to the FLEX configuration or Silo folder; used for the
        /// icon and for logging.
        /// </summary>
        private readonly string relativeIniPath;
        /// <summary>
        /// Derived from the INI path with a .zip extension, prefixed with the Silo suffix for Silo
        /// items and given the OS suffix when IsOsSpecific is set to true.
        /// </summary>
        private string relativeProfilePath;
        // Store configuration information required to find backups and archive
        private readonly Configuration.IConfiguration configuration;
        private readonly bool fromSilo;
        /// <summary>
        /// Number of attempts per OneDrive reset or restore; with a 500 ms pause after each
        /// failure, a run that never succeeds waits about 2.5 seconds in total.
        /// </summary>
        private readonly int oneDriveRetryLimit = 5;
        #endregion

        #region Internal Properties
        /// <summary>
        /// The full profile archive name
        /// </summary>
        internal string Title { get; private set; }

        /// <summary>
        /// Profile archive size (if it exists)
        /// </summary>
        internal long? FileSize { get; set; }

        /// <summary>
        /// Available backup dates.<para />
        /// If the profile archive is available, its last modified date-time is added with the name -999999
        /// </summary>
        internal IDictionary<System.DateTime, Tuple<long, string>> Backups { get; set; }

        /// <summary>
        /// Application title and relative INI path
        /// </summary>
        internal string TitleAndPath { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Create a managed application object.
        /// </summary>
        /// <param name="configuration">The application configuration.</param>
        /// <param name="title">The title of the application.</param>
        /// <param name="relativePath">A path relative to the FLEX configuration path.</param>
        /// <param name="fromSilo"><c>True</c> if this item is from the Silo folder.</param>
        internal ManagedApplication(Configuration.IConfiguration configuration, string title, string relativePath, bool fromSilo)
        {
            // A null or empty title falls back to the INI file name, e.g. "Apps\Word.ini" becomes
            // "Word".
            if (string.IsNullOrEmpty(title))
            {
                // Silos don't have a title, so use the file name without extension as identifier (for now)
                title = Path.GetFileNameWithoutExtension(relativePath);
            }

            this.configuration = configuration;
            this.Title = title;
            this.relativeIniPath = relativePath;
            // E.g. "Apps\Word.ini" becomes "Apps\Word.zip".
            this.relativeProfilePath = Path.ChangeExtension(relativePath, ".zip");

            // Update profile archive path for silo path
            if (fromSilo)
            {
                this.relativeProfilePath = Path.Combine(configuration.SiloSuffix, this.relativeProfilePath);
            }

            // Make sure the field is initialized
            this.Backups = null;

            // Set and store if this application comes from the DEM Silo
            this.fromSilo = fromSilo;

            // Create combined Title and Path string
            this.TitleAndPath = string.Format(CultureInfo.InvariantCulture, "'{0}' ({1})", Title, this.relativeIniPath);
        }
        #endregion

        #region Privates
        /// <summary>
        /// Updates the relative profile archive path according to the OsSpecific flag.
        /// </summary>
        internal bool IsOsSpecific
        {
            // Write-only setter: it changes the path only when set to true, and setting it to true
            // twice appends the suffix twice, so it must be set at most once.
            set
            {
                // The IsOsSpecific flag will only be available when the original INI file has been parsed
                if (value)
                {
                    // E.g. "Apps\Word.zip" with suffix "-win10" becomes "Apps\Word-win10.zip";
                    // with an empty suffix the path is unchanged.
                    this.relativeProfilePath = string.Format(CultureInfo.InvariantCulture, "{0}{1}.zip", Path.ChangeExtension(this.relativeProfilePath, null), OsSuffix.Suffix);
                }
            }
        }

        /// <summary>
        /// Method to retry if the initial OneDrive request fails
        /// </summary>
        private bool ResetAtOneDriveWithRetry()
        {
            int retryCount = 0;
            bool result = false;

            // Returns true on the first success; otherwise stops after oneDriveRetryLimit attempts
            // and returns false without throwing.
            while (retryCount < oneDriveRetryLimit)
            {
                // If the result of ResetAtOneDrive is not true, retry OneDriveRetryLimit times.
                if (!ResetAtOneDrive())
                {
                    retryCount++;
                    Thread.Sleep(500);
                }
                else
                {
                    result = true;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Reset the profile archive at OneDrive.
        /// </summary>
        private bool ResetAtOneDrive()
        {
            OneDriveApp.OneDriveFileHelper oneDriveFileHelperObj = new OneDriveApp.OneDriveFileHelper();
            // Create flag file on OneDrive. This flag file is implicit deleted after the profile archive has been deleted
            CreateFlagFile();

            // The flag file is written before the archive is deleted; for OneDrive the local copy
            // is removed before the remote delete is attempted.
            DeleteProfileArchive();

            var result = Task.Run(() => oneDriveFileHelperObj.DeleteFileIfNoBackupAvailable(relativeProfilePath));

            // Blocks the calling background thread until the OneDrive call completes; running it
            // through Task.Run keeps it off any synchronisation context.
            return result.Result;
        }

        /// <summary>
        /// Resets the profile archive at SMB or OneDrive.
        /// </summary>
        public void Reset()
        {
            // Perform different actions depending whether OneDrive is enabled or note
            if (configuration.IsOneDriveEnabled)
            {
                // The date argument is not used when isReset is true.
                ExecuteAsyncOneDriveTask(System.DateTime.Now, true);
            }
            else
            {
                ResetAtSMB();
            }
        }

        /// <summary>
        /// Reset the profile archive at SMB.
        /// </summary>
        private void ResetAtSMB()
        {
            CreateFlagFile();
            DeleteProfileArchive();
        }

        /// <summary>
        /// Method to retry if the initial OneDrive request fails
        /// </summary>
        /// <param name="backup"></param>
        /// <returns></returns>
        private bool RestoreAtOneDriveWithRetry(DateTime backup)
        {
            int retryCount = 0;
            bool result = false;

            while (retryCount < oneDriveRetryLimit)
            {
                // If the result of RestoreAtOneDrive is not true, retry OneDriveRetryLimit times.
                if (!RestoreAtOneDrive(backup))
                {
                    retryCount++;
                    Thread.Sleep(500);
                }
                else
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Displays a progress dialog while a background worker thread executes an async task.
        /// </summary>
        /// <param name="backup">The version to restore to.</param>
        /// <param name="isReset"><c>true</c> if one or more profiles are reset, or <c>false</c> if they are restored</param>
        private void ExecuteAsyncOneDriveTask(DateTime backup, bool isReset)
        {
            string description = isReset ? SettingsManager.OneDriveResettingProfile : SettingsManager.OneDriveRestoringProfile;

            // The format string receives the application title as {0}; Delay of 250 ms suppresses
            // the dialog for short operations.
            using (ProgressDialog progress = new ProgressDialog() { Description = string.Format(description, this.Title), Delay = 250 })
            {
                // Use background worker and execute async task
                var backgroundWorker = progress.BackgroundWorker;
                // Runs on the worker thread; the boolean result of the retry loop is discarded, so
                // a OneDrive failure produces no error here.
                backgroundWorker.DoWork += delegate (object _, System.ComponentModel.DoWorkEventArgs __)
                {
                    if (isReset)
                    {
                        ResetAtOneDriveWithRetry();
                    }
                    else
                    {
                        RestoreAtOneDriveWithRetry(backup);
                    }
                };
                backgroundWorker.RunWorkerCompleted += delegate (object _, System.ComponentModel.RunWorkerCompletedEventArgs __)
                {
                    // Closing the dialog ends ShowDialog, so the using block disposes it only
                    // after the work has finished.
                    progress.Close();
                };

                // Show the progress dialog (automatically shown if the background thread takes more than 0.25 seconds)
                progress.ShowDialog();
            }
        }

        /// <summary>
        /// Restore a profile archive backup at OneDrive.
        /// </summary>
        /// <param name="backup">The version to restore to.</param>
        /// <remarks>Subfolders of 'Backup' folder are named yyyy and files are named yyyy-mm-dd hhmmss.zip</remarks>
        private bool RestoreAtOneDrive(DateTime backup)
        {
            // Create flag file on OneDrive. This flag file is implicit deleted after the profile archive has been deleted
            CreateFlagFile();
            OneDriveApp.OneDriveFileHelper oneDriveFileHelperObj = new OneDriveApp.OneDriveFileHelper();            
            // Item2 of the backup entry holds the OneDrive version identifier; local backup
            // entries store an empty string there.
            var getFileVersionResult = Task.Run(() => oneDriveFileHelperObj.RestoreFileVersion(
                this.relativeProfilePath, this.Backups[backup].Item2));

            if (getFileVersionResult.Result)
            {
                // The file is downloaded only when the version restore succeeded; either failure
                // returns false and lets the caller retry.
                var result = oneDriveFileHelperObj.DownloadFile(this.relativeProfilePath);
                if (result)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restore a profile archive backup at SMB or OneDrive.
        /// </summary>
        /// <param name="backup">The version to restore to.</param>
        /// <remarks>Subfolders of 'Backup' folder are named yyyy and files are named yyyy-mm-dd hhmmss.zip</remarks>
        public void Restore(DateTime backup)
        {
            // Backups must be set and contain the date; a date not in the list throws before any
            // file is touched.
            if (!this.Backups.ContainsKey(backup))
            {
                throw new ArgumentOutOfRangeException("backup");
            }

            // Perform different actions depending whether OneDrive is enabled or note
            if (configuration.IsOneDriveEnabled)
            {
                ExecuteAsyncOneDriveTask(backup, false);
            }
            else
            {
                // Logging below runs for both paths, even when the OneDrive restore failed after
                // all retries.
                RestoreAtSMB(backup);
            }

            // To support action reporting in FlexibleManagementService.log file
            Logger.LogRestore(configuration.LogFileName, Title, relativeIniPath, backup);
        }

        /// <summary>
        /// Restore a profile archive backup at SMB.
        /// </summary>
        /// <param name="backup">The version to restore to.</param>
        /// <remarks>Subfolders of 'Backup' folder are named yyyy and files are named yyyy-mm-dd hhmmss.zip</remarks>
        private void RestoreAtSMB(DateTime backup)
        {
            CreateFlagFile();
            CopyBackup(BackupName(backup));
        }

        /// <summary>
        /// Create a flag file used by the Environment Manager to apply FLEX file(s).
        /// </summary>
        private void CreateFlagFile()
        {
            // An existing flag file is left untouched, so repeated resets do not rewrite it.
            if (!File.Exists(FlagFileName))
            {
                try
                {
                    // If the directory for the profile archive is not present create it first
                    string folder = Path.GetDirectoryName(FlagFileName);

                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    File.WriteAllText(FlagFileName, "# This file is used by Renvivan DEM - DO NOT REMOVE\n");
                }
                catch (UnauthorizedAccessException uae)
                {
                    // Only access-denied errors are wrapped; other IO errors propagate unchanged.
                    throw new DorbefenException(uae, SettingsManager.ErrorCreatingFile, FlagFileName);
                }
            }
        }

        /// <summary>
        /// Delete an existing profile archive.
        /// </summary>
        private void DeleteProfileArchive()
        {
            if (File.Exists(ProfileArchiveName))
            {
                try
                {
                    // The attributes are cleared first because File.Delete fails on read-only
                    // files.
                    File.SetAttributes(ProfileArchiveName, FileAttributes.Normal);
                    File.Delete(ProfileArchiveName);
                }
                catch (UnauthorizedAccessException uae)
                {
                    throw new DorbefenException(uae, SettingsManager.ErrorDeletingFile, ProfileArchiveName);
                }
            }
        }

        /// <summary>
        /// Replaces an existing profile archive with a backup file.
        /// </summary>
        /// <param name="backupName"></param>
        private void CopyBackup(string backupName)
        {
            if (File.Exists(backupName))
            {
                try
                {
                    if (File.Exists(ProfileArchiveName))
                    {
                        // File.Copy with overwrite also fails on a read-only target, hence the
                        // attribute reset.
                        File.SetAttributes(ProfileArchiveName, FileAttributes.Normal);
                    }

                    File.Copy(backupName, ProfileArchiveName, true);
                    // The last write time is set to now so the restored copy is newer than
                    // anything derived from the old archive.
                    File.SetLastWriteTime(ProfileArchiveName, DateTime.Now);
                }
                catch (UnauthorizedAccessException uae)
                {
                    throw new DorbefenException(uae, SettingsManager.ErrorRestoringBackup, backupName, ProfileArchiveName);
                }
            }
            else
            {
                throw new DorbefenException(string.Format(CultureInfo.CurrentCulture, SettingsManager.ErrorBackupNoLongerExists, backupName));
            }
        }
        #endregion

        #region Public Functions
        internal string ProfileArchiveName
        {
            get
            {
                return Path.Combine(this.configuration.ProfileArchivePath, this.relativeProfilePath);
            }
        }

        internal string FlagFileName
        {
            // E.g. "\\share\Archives\Apps\Word.zip.flag", next to the archive it refers to.
            get { return ProfileArchiveName + ".flag"; }
        }

        /// <summary>
        /// Creates a backup file name from the backup date specified.
        /// Backup files are stored in separate folders per year and named after the date-time they are stored with.
        /// </summary>
        /// <param name="backup">Date-time of the backup file.</param>
        internal string BackupName(DateTime backup)
        {
            // The extension is removed so the date can be appended, e.g. "...\Backups\Apps\Word" +
            // " 2020-01-31 120000.zip".
            string path = System.IO.Path.ChangeExtension(Path.Combine(configuration.BackupPath, relativeProfilePath), null);

            if (Utilities.IsPerDayBackup(backup, configuration.IsOneDriveEnabled))
            {
                // Per-day backups use the fixed time part 999999, matching the pseudo-version that
                // ParseBackupDates builds as 23:59:59.999.
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1:yyyy\-MM\-dd} 999999.zip", path, backup);
            }

            return string.Format(CultureInfo.InvariantCulture, @"{0} {1:yyyy\-MM\-dd HHmmss}.zip", path, backup);
        }

        /// <summary>
        /// Returns the icon file name for this profile.
        /// </summary>
        public string IconFileName
        {
            // The icon sits next to the INI file with an .ico extension, in the Silo folder for
            // Silo items.
            get { return Path.ChangeExtension(Path.Combine(fromSilo ? configuration.SiloPath : configuration.FlexConfigurationPath, relativeIniPath), ".ico"); }
        }
        #endregion
    }
}

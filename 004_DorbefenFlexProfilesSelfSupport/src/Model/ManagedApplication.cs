#region Using Directives

// System
using System;
using System.Globalization;
using System.IO;

// Internal
using Dorbefen.FlexProfiles.SelfSupport.Configuration;

#endregion

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Stands for one listed setting, tied to its INI path, and resolves that path to the profile
    /// archive, flag file, backups and icon; Reset and Restore act on those files.
    /// </summary>
    internal class ManagedApplication
    {
        private readonly string relativeIniPath;
        /// <summary>
        /// Archive path relative to ProfileArchivePath, e.g. sub\App.ini becomes sub\App.zip, with
        /// SiloSuffix in front for silo entries and the OS suffix added by IsOsSpecific;
        /// ManagedApplications.AddApplication builds the same name to find size and backups, so
        /// both must stay in step.
        /// </summary>
        private string relativeProfilePath;
        private readonly IConfiguration configuration;
        private readonly bool fromSilo;

        internal string Title { get; private set; }

        internal long? FileSize { get; set; }

        /// <summary>
        /// Maps each backup time to a file length and a path string, as built by
        /// ManagedApplications.ParseBackupDates; Restore accepts only times that are keys here.
        /// </summary>
        internal System.Collections.Generic.IDictionary<DateTime, Tuple<long, string>> Backups { get; set; }

        internal string TitleAndPath { get; private set; }

        internal ManagedApplication(IConfiguration configuration, string title, string relativePath, bool fromSilo)
        {
            // When the title is missing, the INI file name is used, so sub\App.ini is shown as
            // App.
            if (string.IsNullOrEmpty(title))
            {
                title = Path.GetFileNameWithoutExtension(relativePath);
            }

            this.configuration = configuration;
            Title = title;
            relativeIniPath = relativePath;
            relativeProfilePath = Path.ChangeExtension(path: relativePath, extension: ".zip");
            
            if (fromSilo)
            {
                relativeProfilePath = Path.Combine(path1: configuration.SiloSuffix, path2: relativeProfilePath);
            }

            Backups = null;
            this.fromSilo = fromSilo;
            // Gives e.g. 'App' (sub\App.ini), built from the INI path, not the archive path.
            TitleAndPath = string.Format(provider: CultureInfo.InvariantCulture, format: "'{0}' ({1})", arg0: Title, arg1: relativeIniPath);
        }

        internal bool IsOsSpecific
        {
            set
            {
                if (value)
                {
                    // Inserts the suffix before the extension, so App.zip with -win10 becomes
                    // App-win10.zip; it works on the path the constructor built, so it is set
                    // afterwards, as the object initializer in AddApplication does.
                    relativeProfilePath = string.Format(provider: CultureInfo.InvariantCulture, format: "{0}{1}.zip", arg0: Path.ChangeExtension(relativeProfilePath, extension: null), arg1: OsSuffix.Suffix);
                }
            }
        }

        #region Methods

        public void Reset()
        {
            ResetAtSMB();
        }

        /// <summary>
        /// The flag file is written before the archive is deleted; if writing the flag fails, the
        /// archive stays in place.
        /// </summary>
        private void ResetAtSMB()
        {
            CreateFlagFile();

            DeleteProfileArchive();
        }

        public void Restore(DateTime backup)
        {
            if (!Backups.ContainsKey(backup))
            {
                // there is no way this should happen
                throw new ArgumentOutOfRangeException("backup");
            }

            RestoreAtSMB(backup);
            // The log entry is written only after the copy succeeded, since any exception from
            // RestoreAtSMB skips this line.
            Logger.LogRestore(logFile: configuration.LogFileName, title: Title, relativePath: relativeIniPath, date: backup);
        }

        private void RestoreAtSMB(DateTime backup)
        {
            CreateFlagFile();

            CopyBackup(BackupName(backup));
        }

        #endregion

        private void CreateFlagFile()
        {
            // An existing flag file is left as is; otherwise its folder is created first, because
            // WriteAllText does not create folders.
            if (!File.Exists(FlagFileName))
            {
                try
                {
                    var directoryName = Path.GetDirectoryName(FlagFileName);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    File.WriteAllText(path: FlagFileName, contents: "# This file is used by Renvivan DEM - DO NOT REMOVE\n");
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Only access errors are wrapped with a message here and in the methods below;
                    // other IO errors pass up unchanged.
                    throw new DorbefenException(ex, SettingsManager.ErrorCreatingFile, FlagFileName);
                }
            }
        }

        private void DeleteProfileArchive()
        {
            if (File.Exists(ProfileArchiveName))
            {
                try
                {
                    // Clearing the attributes first lets a read-only archive be deleted or
                    // overwritten.
                    File.SetAttributes(path: ProfileArchiveName, fileAttributes: FileAttributes.Normal);
                    File.Delete(ProfileArchiveName);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new DorbefenException(ex, SettingsManager.ErrorDeletingFile, ProfileArchiveName);
                }
            }
        }

        private void CopyBackup(string backupName)
        {
            if (File.Exists(backupName))
            {
                try
                {
                    if (File.Exists(ProfileArchiveName))
                    {
                        File.SetAttributes(path: ProfileArchiveName, fileAttributes: FileAttributes.Normal);
                    }

                    File.Copy(sourceFileName: backupName, destFileName: ProfileArchiveName, overwrite: true);
                    // File.Copy keeps the backup's timestamp, so the archive is stamped with the
                    // time of the restore instead.
                    File.SetLastWriteTime(path: ProfileArchiveName, lastWriteTime: DateTime.Now);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new DorbefenException(ex, SettingsManager.ErrorRestoringBackup, backupName, ProfileArchiveName);
                }
            }
            else
            {
                // A backup that was listed but has since been removed gives this error instead of
                // doing nothing.
                throw new DorbefenException(string.Format(provider: CultureInfo.CurrentCulture, format: SettingsManager.ErrorBackupNoLongerExists, arg0: backupName));
            }
        }

        internal string ProfileArchiveName
        {
            get
            {
                 return Path.Combine(path1: configuration.ProfileArchivePath, path2: relativeProfilePath);
            }
        }

        internal string FlagFileName
        {
            get
            {
                // The flag sits beside the archive, so App.zip gets App.zip.flag.
                return string.Format(provider: CultureInfo.CurrentCulture, format: "{0}.flag", arg0: ProfileArchiveName);
            }
        }

        internal string BackupName(DateTime backup)
        {
            // Backup base name without extension, e.g. BackupPath\sub\App.
            var backupFileName = Path.ChangeExtension(path: Path.Combine(path1: configuration.BackupPath, path2: relativeProfilePath), extension: null);

            // Per-day backups carry the fixed time text 999999, which ParseBackupDates maps back
            // to 23:59:59.999 of that day; other backups carry their real time, e.g. App
            // yyyy-MM-dd 143000.zip.
            if (Utilities.IsPerDayBackup(backup))
            {
                return string.Format(provider: CultureInfo.InvariantCulture, format: "{0} {1:yyyy\\-MM\\-dd} 999999.zip", arg0: backupFileName, arg1: backup);
            }

            return string.Format(provider: CultureInfo.InvariantCulture, format: "{0} {1:yyyy\\-MM\\-dd HHmmss}.zip", arg0: backupFileName, arg1: backup); 
        }

        public string IconFileName
        {
            get
            {
                // The icon is the INI path with an .ico extension, looked up under the silo root
                // or the configuration root, depending on where the INI was found.
                return Path.ChangeExtension(Path.Combine(fromSilo ? configuration.SiloPath : configuration.FlexConfigurationPath, relativeIniPath),  ".ico");
            }
        }
    }
}

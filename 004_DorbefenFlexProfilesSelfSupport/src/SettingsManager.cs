namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// The texts Self-Support shows or writes into its errors.
    /// </summary>
    internal static class SettingsManager
    {
        public const string MenuOpen = "&Open Self-Support";
        public const string MenuExit = "E&xit";

        public const string OneDriveEnumeratingSettings = "Looking for your application settings...";
        public const string OneDriveEnumeratingSettingsWithName = "Looking for your application settings: {0}";
        public const string OneDriveResettingProfile = "Resetting the settings of {0} on OneDrive...";
        public const string OneDriveRestoringProfile = "Restoring the settings of {0} from OneDrive...";

        public const string ErrorReadingConfiguration = "The configuration '{0}' could not be read.";
        public const string ErrorConfigurationNotValid = "Self-Support has not been configured for you. Please contact your administrator.";
        public const string ErrorMissingMandatoryValue = "A required configuration value is missing. Please contact your administrator.";
        public const string ErrorCreatingFile = "The file '{0}' could not be created.";
        public const string ErrorDeletingFile = "The file '{0}' could not be deleted.";
        public const string ErrorRestoringBackup = "The backup '{0}' could not be restored to '{1}'.";
        public const string ErrorBackupNoLongerExists = "The backup '{0}' no longer exists.";

        public const string SearchCue = "Search applications";
        public const string NoApplicationsFound = "No applications found";
        public const string ButtonReset = "&Reset";
        public const string ButtonRestore = "Re&store \u25BE";
        public const string HeaderWelcome = "Your application settings";
        public const string MessageSelectApplication = "Select an application to reset its settings or to restore a backup.";
        public const string MessageNoApplications = "No managed application settings were found for you.";
        public const string HeaderSelected = "Selected application";
        public const string MessageSelected = "Reset the settings of {0}, or restore one of its backups.";
        public const string HeaderReset = "Settings reset";
        public const string MessageReset = "The settings of {0} were reset. They apply the next time you start the application.";
        public const string HeaderRestored = "Backup restored";
        public const string MessageRestored = "The settings of {0} were restored. They apply the next time you start the application.";
        public const string HeaderError = "Error";
        public const string BackupOfDay = "Backup of {0:d}";
        public const string BackupOfTime = "Backup of {0:g}";
    }
}

/*
 * Groups a label and a user name with the paths of a profile archive, its backup and a log. Each
 * path is paired with an integer offset, and the class has only settable properties.
 */
namespace Dorbefen.FlexProfiles.Support
{
    class ProfileTag
    {
        #region Properties

        public string ProfileArchiveBackupPath { get; set; }

        public int ProfileArchiveBackupOffset { get; set; }

        public string Label { get; set; }

        public string LogPath { get; set; }

        public int LogOffset { get; set; }

        public string ProfileArchivePath { get; set; }

        public int ProfileArchiveOffset { get; set; }

        public string UserName { get; set; }

        #endregion Properties
    }
}

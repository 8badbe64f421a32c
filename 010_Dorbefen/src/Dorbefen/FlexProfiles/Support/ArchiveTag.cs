/*
 * Carries a user name together with backup and profile archive paths, each paired with an integer
 * offset. The class has settable properties and no logic.
 */
namespace Dorbefen.FlexProfiles.Support
{
    class ArchiveTag
    {
        #region Properties

        public string BackupArchive { get; set; }

        public int BackupArchiveOffset { get; set; }

        public string ProfileArchive { get; set; }

        public int ProfileArchiveOffset { get; set; }

        public string UserName { get; set; }

        #endregion Properties
    }
}

namespace Dorbefen.FlexProfiles.SelfSupport.Configuration
{
    /// <summary>
    /// Where the user's FLEX configuration files, profile archives and backups are, and how they
    /// are shown.
    /// </summary>
    internal interface IConfiguration
    {
        bool IsValid { get; }
        string FlexConfigurationPath { get; }
        string ProfileArchivePath { get; }
        string SiloPath { get; }
        string SiloSuffix { get; }
        string BackupPath { get; }
        bool IsRecursive { get; }
        bool ShowFileSize { get; }
        bool IsOneDriveEnabled { get; }
        string LogFileName { get; }
    }
}

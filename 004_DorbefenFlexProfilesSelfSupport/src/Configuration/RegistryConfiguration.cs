namespace Dorbefen.FlexProfiles.SelfSupport.Configuration
{
    /// <summary>
    /// The configuration from the values under one key of the current user's registry (the same
    /// policy key the OneDrive sync reads ProfileArchivePath and LogFileName from). A key without
    /// values, or one that can not be read, gives an invalid configuration.
    /// </summary>
    internal class RegistryConfiguration : IConfiguration
    {
        public const string PolicyKey = @"Software\Policies\Dorbefen\Flex Profiles\Arguments";

        private readonly string flexConfigurationPath;
        private readonly string profileArchivePath;
        private readonly string siloPath;
        private readonly string siloSuffix = string.Empty;
        private readonly string backupPath;
        private readonly string logFileName;

        public RegistryConfiguration(string baseKey)
        {
            var reader = new RegistryReader(baseKey);
            try
            {
                IsValid = reader.ReadValues().Count > 0;
                reader.Read("FlexConfigurationPath", ref flexConfigurationPath);
                reader.Read("ProfileArchivePath", ref profileArchivePath);
                reader.Read("SiloPath", ref siloPath);
                reader.Read("SiloSuffix", ref siloSuffix);
                reader.Read("BackupPath", ref backupPath);
                reader.Read("LogFileName", ref logFileName);
                IsRecursive = reader.ReadBooleanFromPolicy("Recursive");
                ShowFileSize = reader.ReadBooleanFromPolicy("ShowFileSize");
                IsOneDriveEnabled = reader.ReadBooleanFromPolicy("OneDriveEnabled");
            }
            catch (DorbefenException)
            {
                IsValid = false;
            }
        }

        public bool IsValid { get; }
        public string FlexConfigurationPath => flexConfigurationPath;
        public string ProfileArchivePath => profileArchivePath;
        public string SiloPath => siloPath;
        public string SiloSuffix => siloSuffix;
        public string BackupPath => backupPath;
        public bool IsRecursive { get; }
        public bool ShowFileSize { get; }
        public bool IsOneDriveEnabled { get; }
        public string LogFileName => logFileName;
    }
}

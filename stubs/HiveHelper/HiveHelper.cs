// Stand-in for loading another user's registry hive (a Windows service, RegLoadKey): reports that it is not available here.
using System;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    /// <summary>
    /// Loads the registry hive of a user profile. Hive loading is a Windows service that is not
    /// here, so Status reports NotSupported and LoadHive refuses.
    /// </summary>
    public class HiveHelper
    {
        public enum HiveStatus
        {
            OK,
            InUse,
            NoPrivileges,
            NotSupported
        }

        public static HiveStatus Status
        {
            get { return HiveStatus.NotSupported; }
        }

        public RegistryKey LoadHive(string userProfileDirectory)
        {
            throw new NotSupportedException("Loading the registry hive of another user profile is not supported on this system.");
        }

        /// <summary>
        /// 0 when nothing is (any more) loaded.
        /// </summary>
        public int UnloadHive()
        {
            return 0;
        }
    }
}

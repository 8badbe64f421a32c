using System;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// The Enterprise edition is the one with a licence in force in the configuration share of the
    /// console's root path; without one the console runs as the Standard edition, which leaves out
    /// the FlexRepository folders of the Enterprise-only features.
    /// </summary>
    public static class Edition
    {
        private const string LicenseFileName = @"FlexRepository\AgentConfiguration\License.xml";

        /// <summary>
        /// The computer environment, the agent configuration (with NoAD mode) and privilege
        /// elevation belong to the Enterprise edition.
        /// </summary>
        private static readonly string[] EnterpriseOnlyFolders = { "Computer", "AgentConfiguration", "NOAD", "PrivilegeElevation" };

        /// <summary>
        /// The user environment folders that the Standard edition offers.
        /// </summary>
        public static readonly string[] AllowedUserEnvFolders = Array.FindAll(LockDown.UserEnvironmentTypes, IsStandardFolder);

        private static bool? isEnterprise;

        public static bool IsEnterprise
        {
            get
            {
                if (isEnterprise == null)
                {
                    isEnterprise = IsLicensed(Environment.ExpandEnvironmentVariables(Utilities.RegistryValueUpgrader(Constants.FlexRootPathValueName) ?? string.Empty));
                }
                return isEnterprise.Value;
            }
        }

        /// <summary>
        /// A folder such as "Drive" or "Computer\Settings\Reg" is allowed when the edition offers
        /// the feature it belongs to.
        /// </summary>
        public static bool IsAllowedFlexRepositoryFolder(string folder)
        {
            return IsEnterprise || IsStandardFolder(folder.Split('\\')[0]);
        }

        private static bool IsStandardFolder(string folder)
        {
            return Array.FindIndex(EnterpriseOnlyFolders, f => string.Compare(f, folder, StringComparison.OrdinalIgnoreCase) == 0) == -1;
        }

        /// <summary>
        /// The licence of the general folder (root path\general, or the root path itself in legacy
        /// mode) counts when it is in force, also while it expires soon.
        /// </summary>
        internal static bool IsLicensed(string rootPath)
        {
            if (rootPath.Length == 0)
            {
                return false;
            }
            foreach (string generalPath in new[] { Path.Combine(rootPath, Constants.FolderNameGeneral), rootPath })
            {
                string fileName = Path.Combine(generalPath, LicenseFileName);
                if (File.Exists(fileName))
                {
                    var license = new Licensing.LicenseFile(fileName);
                    return !license.RequiresAttention || license.Description.StartsWith("License expires");
                }
            }
            return false;
        }
    }
}

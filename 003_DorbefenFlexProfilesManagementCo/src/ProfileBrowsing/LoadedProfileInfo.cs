/*
 * Browses a user profile stored on disk by loading its registry hive through HiveHelper and
 * resolving folder tokens against that profile's own User Shell Folders values. The loaded hive is
 * the per-user root for registry dropdowns, and it is unloaded by Close or, if Close is never
 * called, by the finalizer.
 */
using ActiproSoftware.SyntaxEditor;
using Microsoft.Win32;
using System;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class LoadedProfileInfo : ProfileInfo
    {
        public LoadedProfileInfo(string userProfileDirectory)
        {
            // The hive is loaded first because the shell-folder paths are read from inside it; the
            // constructor throws if that key cannot be opened.
            hive = helper.LoadHive(userProfileDirectory);

            using (RegistryKey shellFoldersKey = hive.OpenSubKey(UserShellFoldersKeyName,
                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
            {
                if (shellFoldersKey == null)
                {
                    throw new ArgumentNullException("ShellFoldersKey", "Error opening 'User Shell Folders' key for loaded profile");
                }

                ResolveFolderTokens(shellFoldersKey, userProfileDirectory);
            }
        }


        ~LoadedProfileInfo()
        {
            if (hive != null)
            {
                helper.UnloadHive();
            }
        }


        public override bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine,
            string subKeyPath, bool showValues)
        {
            if (hive == null)
            {
                // After Close the hive field is null, so registry browsing on a closed profile
                // yields nothing.
                return false;
            }

            RegistryKey rootKey = useLocalMachine ? Registry.LocalMachine : hive;

            return ShowRegistryDropdown(memberList, rootKey, subKeyPath, showValues);
        }


        public override bool Close()
        {
            hive = null;
            // Clearing the field and suppressing finalization keep the finalizer from unloading
            // the hive a second time; Close reports success only when UnloadHive returns zero.
            GC.SuppressFinalize(this);

            return (helper.UnloadHive() == 0);
        }


        private RegistryKey hive = null;
        private HiveHelper helper = new HiveHelper();
    }
}

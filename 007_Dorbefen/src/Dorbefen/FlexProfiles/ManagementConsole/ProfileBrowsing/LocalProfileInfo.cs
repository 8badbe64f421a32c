/*
 * Describes the current user's own profile. The constructor reads the per-user User Shell Folders
 * key and USERPROFILE, then passes both to the base class to resolve folder tokens.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;

using ActiproSoftware.SyntaxEditor;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class LocalProfileInfo : ProfileInfo
    {
        public LocalProfileInfo()
            : base()
        {
            // The key is opened read-only with query rights and is disposed when this block ends,
            // so token resolution must use it inside the block.
            using (RegistryKey userShellFoldersKey = Registry.CurrentUser.OpenSubKey(UserShellFoldersKeyName, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
            {
                // A missing key or variable makes construction throw rather than continue.
                if (userShellFoldersKey == null) { throw new ArgumentNullException("ShellFoldersKey", "Error opening 'User Shell Folders' key for local profile"); }

                var environmentUserProfile = Environment.GetEnvironmentVariable("USERPROFILE");
                if (environmentUserProfile == null) { throw new ArgumentNullException("UserProfileDirectory", "Error determining location of local profile"); }

                ResolveFolderTokens(userShellFoldersKey, environmentUserProfile);
            }
        }

        public override bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine, string subKeyPath, bool showValues)
        {
            // Picks the local machine or current user hive and hands it to the shared static
            // helper.
            var baseKey = useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            return ProfileInfo.ShowRegistryDropdown(memberList, baseKey, subKeyPath, showValues);
        }
    }
}

/*
 * Profile browser for the user running the program. Folder tokens are resolved from the current
 * user's User Shell Folders key and the USERPROFILE variable, and registry dropdowns read the live
 * HKCU or HKLM hive.
 */
using System;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class LocalProfileInfo : ProfileInfo
    {
        public LocalProfileInfo()
        {
            // The key is opened read-only for value queries and is disposed once the tokens are
            // resolved.
            using (var shellFoldersKey = Registry.CurrentUser.OpenSubKey(UserShellFoldersKeyName, RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.QueryValues))
            {
                // Either missing input makes construction throw instead of leaving the tokens
                // unresolved.
                if (shellFoldersKey == null)
                    throw new ArgumentNullException("ShellFoldersKey", "Error opening 'User Shell Folders' key for local profile");

                var userProfileDirectory = Environment.GetEnvironmentVariable("USERPROFILE");
                if (userProfileDirectory == null)
                    throw new ArgumentNullException("UserProfileDirectory", "Error determining location of local profile");

                ResolveFolderTokens(shellFoldersKey, userProfileDirectory);
            }
        }

        public override bool ShowRegistryDropdown(ActiproSoftware.SyntaxEditor.IntelliPromptMemberList memberList, bool useLocalMachine, string subKeyPath, bool showValues)
        {
            // Picks the root hive from the flag and lets the shared base helper list the subkey's
            // contents.
            RegistryKey rootKey = useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            return ShowRegistryDropdown(memberList, rootKey, subKeyPath, showValues);
        }
    }
}

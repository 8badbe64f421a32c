/*
 * Browses the profile of the user running the console, reading shell folders from
 * HKEY_CURRENT_USER and anchoring them at the USERPROFILE environment variable.
 */
using ActiproSoftware.SyntaxEditor;
using Microsoft.Win32;
using System;
using System.Security.AccessControl;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class LocalProfileInfo : ProfileInfo
    {
        public LocalProfileInfo()
        {
            using (RegistryKey shellFoldersKey = Registry.CurrentUser.OpenSubKey(UserShellFoldersKeyName,
                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
            {
                if (shellFoldersKey == null)
                {
                    throw new ArgumentNullException("ShellFoldersKey", "Error opening 'User Shell Folders' key for local profile");
                }

                string userProfileDirectory = Environment.GetEnvironmentVariable("USERPROFILE");
                if (userProfileDirectory == null)
                {
                    throw new ArgumentNullException("UserProfileDirectory", "Error determining location of local profile");
                }

                ResolveFolderTokens(shellFoldersKey, userProfileDirectory);
                // Unlike a loaded profile, this one also offers drive-letter and ProgramData
                // tokens; they go into the same dictionary with Add, so calling this twice on one
                // instance would throw.
                AddNonProfileFolderTokens();
            }
        }


        public override bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine,
            string subKeyPath, bool showValues)
        {
            // Per-user keys come from the live HKEY_CURRENT_USER, so no hive has to be loaded or
            // released and the inherited Close is enough.
            RegistryKey rootKey = useLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;

            return ShowRegistryDropdown(memberList, rootKey, subKeyPath, showValues);
        }
    }
}

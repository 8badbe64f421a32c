/*
 * Base for profile browsers that fill the editor's IntelliPrompt member list with registry subkeys
 * and values, or with directories and files. Derived classes call ResolveFolderTokens once,
 * mapping each of the fourteen folder tokens to a directory or to null. ShowFileSystemDropdown
 * then swaps a token such as "<AppData>" for its directory and lists that folder. Registry
 * browsing is left to derived classes, which pick a root key and pass it to the shared static
 * helper. Each helper clears the list, fills it, shows it only when it is not empty, and returns
 * whether anything was shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public abstract class ProfileInfo
    {
        /// <summary>
        /// Keys are the bracketed tokens as listed below, compared case-sensitively; a null value
        /// means the token could not be resolved.
        /// </summary>
        private Dictionary<string, string> resolvedFolderTokens = new Dictionary<string, string>();
        private static string[] KnownFolderTokens = { "<AppData>", "<Cookies>", "<Desktop>", "<Favorites>", "<LocalAppData>", "<NetHood>",
                                                      "<Personal>", "<PrintHood>", "<ProgramsMenu>", "<RecentFiles>", "<SendTo>",
                                                      "<StartMenu>", "<StartupMenu>", "<UserProfile>" };

        /// <summary>
        /// Relative to a user hive; LocalProfileInfo opens it under the current user.
        /// </summary>
        protected const string UserShellFoldersKeyName = @"Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";

        /// <summary>
        /// Derived classes choose the root key for useLocalMachine and may list values when
        /// showValues is set.
        /// </summary>
        public abstract bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine, string subKeyPath, bool showValues);

        public virtual bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderToken, string subPath, bool showFiles)
        {
            string resolvedFolderToken;
            // A token that was never resolved, or that resolved to null, shows nothing. An empty
            // subPath makes Path.Combine yield the token's folder itself.
            if (!resolvedFolderTokens.TryGetValue(folderToken, out resolvedFolderToken)
                 || resolvedFolderToken == null)
            {
                return false;
            }
            return ShowFileSystemDropdown(memberList, Path.Combine(resolvedFolderToken, subPath), showFiles);
        }

        /// <summary>
        /// Opens the subkey with query and enumerate rights and lists subkey names, plus value
        /// names when showValues is set. A missing key adds nothing. Any exception while opening or
        /// reading is swallowed, keeping whatever was added before it.
        /// </summary>
        protected static bool ShowRegistryDropdown(IntelliPromptMemberList memberList, RegistryKey rootKey, string subKeyPath, bool showValues)
        {
            memberList.ResetAllowedCharacters();
            memberList.Clear();

            try
            {
                using (var key = rootKey.OpenSubKey(subKeyPath, RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.QueryValues | System.Security.AccessControl.RegistryRights.EnumerateSubKeys))
                {
                    if (key != null)
                    {
                        foreach (var name in key.GetSubKeyNames())
                            memberList.Add(new IntelliPromptMemberListItem(name, 2));

                        if (showValues)
                            foreach (var name in key.GetValueNames())
                                if (string.IsNullOrEmpty(name))
                                    memberList.Add(new IntelliPromptMemberListItem(" (Default) ", 4,
                                                                                    "<b>NOTE</b>: Default value", string.Empty, string.Empty));
                                else
                                    memberList.Add(new IntelliPromptMemberListItem(name, 4));
                    }
                }
            }
            catch { }

            if (memberList.Count > 0)
                memberList.Show();

            return memberList.Count > 0;
        }

        /// <summary>
        /// Lists subdirectories, plus files when showFiles is set, with the full path in each
        /// item's description. Any exception, such as a missing folder, is swallowed, so a failure
        /// after the directories keeps them in the list.
        /// </summary>
        private static bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderPath, bool showFiles)
        {
            memberList.ResetAllowedCharacters();
            memberList.Clear();

            try
            {
                foreach (var directory in Directory.GetDirectories(folderPath))
                    memberList.Add(new IntelliPromptMemberListItem(Path.GetFileName(directory),
                                                                    2,
                                                                    string.Format("<b>Directory</b>: {0}", directory)));
                if (showFiles)
                    foreach (var file in Directory.GetFiles(folderPath))
                        memberList.Add(new IntelliPromptMemberListItem(Path.GetFileName(file),
                                                                        3,
                                                                        string.Format("<b>File</b>: {0}", file)));
            }
            catch { }

            if (memberList.Count > 0)
                memberList.Show();

            return memberList.Count > 0;
        }

        /// <summary>
        /// Must run only once per instance: each token is added with Dictionary.Add, so a second
        /// run throws ArgumentException on the first duplicate key.
        /// </summary>
        protected void ResolveFolderTokens(RegistryKey shellFoldersKey, string userProfileDirectory)
        {
            foreach (var folderToken in KnownFolderTokens)
                ResolveFolderToken(shellFoldersKey, userProfileDirectory, folderToken);
        }

        /// <summary>
        /// UserProfile maps straight to userProfileDirectory. The other tokens are looked up as
        /// values of the shell folders key, with five renamed to the value names that key uses.
        /// </summary>
        private string ResolveFolderToken(RegistryKey shellFoldersKey, string userProfileDirectory, string folderToken)
        {
            string resolvedPath = null;
            // "<LocalAppData>" becomes "LocalAppData" and then the value name "Local AppData".
            string registryFolderToken = folderToken.Trim(new[] { '<', '>' });
            if (registryFolderToken == "UserProfile")
            {
                resolvedPath = userProfileDirectory;
            }
            else
            {
                if (registryFolderToken == "LocalAppData")
                    registryFolderToken = "Local AppData";
                else if (registryFolderToken == "ProgramsMenu")
                    registryFolderToken = "Programs";
                else if (registryFolderToken == "RecentFiles")
                    registryFolderToken = "Recent";
                else if (registryFolderToken == "StartMenu")
                    registryFolderToken = "Start Menu";
                else if (registryFolderToken == "StartupMenu")
                    registryFolderToken = "Startup";

                // Read unexpanded, so a leading %USERPROFILE% can be recognised and replaced with
                // userProfileDirectory.
                resolvedPath = shellFoldersKey.GetValue(registryFolderToken, null, RegistryValueOptions.DoNotExpandEnvironmentNames) as string;
                if (!string.IsNullOrEmpty(resolvedPath) && resolvedPath.StartsWith("%USERPROFILE%", StringComparison.InvariantCultureIgnoreCase))
                {
                    // "%USERPROFILE%\AppData\Roaming" becomes "AppData\Roaming" and is then
                    // combined with userProfileDirectory. A value with any further '%' variable,
                    // or one not starting with %USERPROFILE%, resolves to null.
                    resolvedPath = resolvedPath.Substring("%USERPROFILE%".Length);
                    if (resolvedPath.StartsWith(@"\"))
                        resolvedPath = resolvedPath.Substring(1);

                    if (!resolvedPath.Contains("%"))
                        resolvedPath = Path.Combine(userProfileDirectory, resolvedPath);
                    else
                        resolvedPath = null;
                }
                else
                {
                    resolvedPath = null;
                }
            }
            // Stores the token even when resolution failed, so the lookup later finds null and
            // shows nothing.
            resolvedFolderTokens.Add(folderToken, resolvedPath);

            return resolvedPath;
        }
    }
}

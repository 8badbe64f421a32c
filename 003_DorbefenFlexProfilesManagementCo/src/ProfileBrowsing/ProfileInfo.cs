/*
 * Fills an IntelliPrompt member list with registry keys and values, or with the folders and files
 * under a profile folder. Derived constructors call ResolveFolderTokens once with their User Shell
 * Folders key, which maps each known token such as <AppData> to a path, or to null when it cannot
 * be resolved, and shows one warning about any failures. File-system requests look up the token,
 * append the subpath and list that folder, while registry requests have the subclass pick a root
 * key and then share the static listing helper here.
 */
using ActiproSoftware.SyntaxEditor;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public abstract class ProfileInfo
    {
        public abstract bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine,
            string subKeyPath, bool showValues);


        public virtual bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderToken,
            string subPath, bool showFiles)
        {
            string folderPath;

            // An unknown token and one stored as null after failed resolution both end here, so
            // browsing stays off for that folder.
            if (resolvedFolderTokens.TryGetValue(folderToken, out folderPath) == false || folderPath == null)
            {
                return false;
            }

            return ShowFileSystemDropdown(memberList, Path.Combine(folderPath, subPath), showFiles);
        }


        public virtual bool Close()
        {
            return true;
        }




        /// <summary>
        /// Returns true only when at least one entry was added and the list shown. The list is
        /// cleared before the try, so a missing key (OpenSubKey gives null) or a read error leaves
        /// it empty and yields false rather than showing stale entries.
        /// </summary>
        protected static bool ShowRegistryDropdown(IntelliPromptMemberList memberList, RegistryKey rootKey, string subKeyPath, bool showValues)
        {
            memberList.ResetAllowedCharacters();
            memberList.Clear();

            try
            {
                using (RegistryKey key = rootKey.OpenSubKey(subKeyPath,
                    RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys))
                {
                    if (key != null)
                    {
                        foreach (string subKeyName in key.GetSubKeyNames())
                        {
                            // Image index 2 marks subkeys here and folders in the file-system
                            // list, so both look alike; values use 4.
                            memberList.Add(new IntelliPromptMemberListItem(subKeyName, 2));
                        }

                        if (showValues)
                        {
                            foreach (string valueName in key.GetValueNames())
                            {
                                // The unnamed default value has an empty name and would appear as
                                // a blank entry, so it gets a readable label instead.
                                if (string.IsNullOrEmpty(valueName))
                                {
                                    memberList.Add(new IntelliPromptMemberListItem(" (Default) ", 4,
                                        "<b>NOTE</b>: Default value", string.Empty, string.Empty));
                                }
                                else
                                {
                                    memberList.Add(new IntelliPromptMemberListItem(valueName, 4));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (memberList.Count > 0)
            {
                memberList.Show();
            }

            return memberList.Count > 0;
        }


        /// <summary>
        /// Lists subfolders of an absolute path with image index 2 and, if asked, files with index
        /// 3, each tooltip holding the full path. Errors such as a missing drive or denied access
        /// are swallowed, keeping whatever entries were added before the failure.
        /// </summary>
        private static bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderPath, bool showFiles)
        {
            memberList.ResetAllowedCharacters();
            memberList.Clear();

            try
            {
                foreach (string subFolderPath in Directory.GetDirectories(folderPath))
                {
                    memberList.Add(new IntelliPromptMemberListItem(Path.GetFileName(subFolderPath), 2,
                        string.Format("<b>Directory</b>: {0}", subFolderPath)));
                }

                if (showFiles)
                {
                    foreach (string filePath in Directory.GetFiles(folderPath))
                    {
                        memberList.Add(new IntelliPromptMemberListItem(Path.GetFileName(filePath), 3,
                            string.Format("<b>File</b>: {0}", filePath)));
                    }
                }
            }
            catch
            {
            }

            if (memberList.Count > 0)
            {
                memberList.Show();
            }

            return memberList.Count > 0;
        }


        /// <summary>
        /// Must run once per instance, because each token is stored with Dictionary.Add and a
        /// second call throws on the first repeated key. Failures are collected and reported in a
        /// single warning dialog, worded for one folder or for several.
        /// </summary>
        protected void ResolveFolderTokens(RegistryKey shellFoldersKey, string userProfileDirectory)
        {
            List<string> foldersNotResolved = new List<string>();

            foreach (string folderToken in KnownFolderTokens)
            {
                if (ResolveFolderToken(shellFoldersKey, userProfileDirectory, folderToken) == null)
                {
                    foldersNotResolved.Add(folderToken);
                }
            }

            if (foldersNotResolved.Count == 1)
            {
                StringBuilder messageBuilder = new StringBuilder();
                messageBuilder.AppendFormat("The {0} profile folder could not be resolved.\n\n", foldersNotResolved[0]);
                messageBuilder.Append("Folder browsing will be deactivated for this folder.");
                MessageBox.Show(messageBuilder.ToString(), "Error resolving profile folder",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (foldersNotResolved.Count > 1)
            {
                StringBuilder messageBuilder = new StringBuilder();
                messageBuilder.Append("The following profile folders could not be resolved:\n\n");
                foreach (string folder in foldersNotResolved)
                {
                    messageBuilder.AppendFormat("   •  {0}\n", folder);
                }
                messageBuilder.Append("\nFolder browsing will be deactivated for these folders.");

                MessageBox.Show(messageBuilder.ToString(), "Error resolving profile folders",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Adds 26 tokens of the form &lt;C-Drive&gt; mapping to the drive root, whether or not the
        /// drive exists; browsing a missing drive just returns false.
        /// </summary>
        protected void AddNonProfileFolderTokens()
        {
            for (char driveLetter = 'A'; driveLetter <= 'Z'; driveLetter++)
            {
                resolvedFolderTokens.Add(string.Format("<{0}-Drive>", driveLetter), string.Format(@"{0}:\", driveLetter));
            }

            resolvedFolderTokens.Add("<ProgramData>", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }


        private string ResolveFolderToken(RegistryKey shellFoldersKey, string userProfileDirectory, string folderToken)
        {
            string folderPath = null;
            string folderName = folderToken.Trim('<', '>');

            switch (folderName)
            {
                case "UserProfile":
                    folderPath = userProfileDirectory;
                    break;

                default:
                    // Token names that differ from their User Shell Folders value names are
                    // translated; the rest are looked up as they are.
                    switch (folderName)
                    {
                        case "LocalAppData":
                            folderName = "Local AppData";
                            break;
                        case "ProgramsMenu":
                            folderName = "Programs";
                            break;
                        case "RecentFiles":
                            folderName = "Recent";
                            break;
                        case "StartMenu":
                            folderName = "Start Menu";
                            break;
                        case "StartupMenu":
                            folderName = "Startup";
                            break;
                    }

                    // Expansion is suppressed because it would use this process's environment,
                    // which need not match the profile being browsed.
                    folderPath = shellFoldersKey.GetValue(folderName, null, RegistryValueOptions.DoNotExpandEnvironmentNames) as string;
                    if (string.IsNullOrEmpty(folderPath) == false &&
                        folderPath.StartsWith("%USERPROFILE%", StringComparison.InvariantCultureIgnoreCase))
                    {
                        folderPath = folderPath.Substring("%USERPROFILE%".Length);

                        // The leading backslash is stripped because Path.Combine treats a rooted
                        // second part as absolute and would drop the profile directory.
                        if (folderPath.StartsWith(@"\"))
                        {
                            folderPath = folderPath.Substring(1);
                        }

                        if (folderPath.Contains("%") == false)
                        {
                            folderPath = Path.Combine(userProfileDirectory, folderPath);
                        }
                        else
                        {
                            folderPath = null;
                        }
                    }
                    else
                    {
                        // Absolute paths and values based on other variables are not resolved, and
                        // browsing is disabled for this token.
                        folderPath = null;
                    }
                    break;
            }

            resolvedFolderTokens.Add(folderToken, folderPath);

            return folderPath;
        }


        protected const string UserShellFoldersKeyName = @"Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";
        /// <summary>
        /// Fourteen tokens, each resolved once per profile; &lt;UserProfile&gt; maps straight to
        /// the profile directory instead of a registry value.
        /// </summary>
        private static string[] KnownFolderTokens =
        {
            "<AppData>",
            "<Cookies>",
            "<Desktop>",
            "<Favorites>",
            "<LocalAppData>",
            "<NetHood>",
            "<Personal>",
            "<PrintHood>",
            "<ProgramsMenu>",
            "<RecentFiles>",
            "<SendTo>",
            "<StartMenu>",
            "<StartupMenu>",
            "<UserProfile>"
        };

        /// <summary>
        /// Maps tokens, angle brackets included, to folder paths with case-sensitive lookups; a
        /// null value marks a token whose folder could not be resolved.
        /// </summary>
        private Dictionary<string, string> resolvedFolderTokens = new Dictionary<string, string>();
    }
}

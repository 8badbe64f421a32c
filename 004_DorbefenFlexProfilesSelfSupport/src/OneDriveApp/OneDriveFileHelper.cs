/*
 * Wraps Microsoft Graph calls against the signed-in user's OneDrive app folder, using the
 * graphClient, logger and DEMArchiveRoot inherited from DEMGraphClient, and runs an external
 * OneDriveSync.exe for downloads. Archive files are addressed as DEMArchiveRoot plus a relative
 * path under the approot special folder. Each method catches and logs its own exceptions and
 * reports failure through its return value: false, null or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DEMOneDriveLib;
using Dorbefen.FlexProfiles.SelfSupport;
using Microsoft.Graph;

namespace OneDriveApp
{
    class OneDriveFileHelper : DEMGraphClient
    {
        /// <summary>
        /// DownloadFile reports success only when OneDriveSync.exe exits with this code.
        /// </summary>
        private int OneDriveSync_Success_Code = 100;
        private string OneDriveSyncExeName = "OneDriveSync.exe";

        public OneDriveFileHelper() : base(string.Empty, false)
        { }

        public async Task<List<Tuple<string, string>>> FindUsers(string UPN)
        {
            List<Tuple<string, string>> listUsers = new List<Tuple<string, string>>();

            try
            {
                // Single quotes are doubled so the value stays inside the OData string literal; a
                // null UPN is treated as an empty prefix.
                string filter = string.Format("startswith(userPrincipalName,'{0}')", (UPN ?? string.Empty).Replace("'", "''"));

                IGraphServiceUsersCollectionPage users = await graphClient.Users.Request().Header("ConsistencyLevel", "eventual").Filter(filter).GetAsync();

                if (users.Count > 0)
                {
                    User user = null;

                    for (int i = 0; i < users.Count; i++)
                    {
                        user = users.ElementAt(i);
                        // Each entry pairs the display name (Item1) with the user principal name
                        // (Item2).
                        listUsers.Add(Tuple.Create(user.DisplayName, user.UserPrincipalName));
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the list collected so far, usually empty, is returned instead of
                // throwing.
                logger.LogException(ex, "Exception when getting the list of users strating with {0}", UPN);
            }

            return listUsers;
        }

        public async Task<bool> DeleteFileIfNoBackupAvailable(string file)
        {
            try
            {
                IDriveItemVersionsCollectionPage versions = await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(DEMArchiveRoot + file)).Versions.Request().GetAsync();

                // One version is the latest version
                if (versions.Count > 1)
                {
                    return true;
                }
                
                await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(DEMArchiveRoot + file)).Request().DeleteAsync();
                return true;
                
            }
            catch (Exception ex)
            {
                logger.LogException(ex, "Unable to delete the file {0} ", file);
                // False covers both a failed version lookup and a failed delete.
                return false;
            }
        }

        public async Task<bool> RestoreFileVersion(string file, string versionID)
        {
            try
            {
                // Promotes the version with this ID to be the current one through Graph's
                // restoreVersion action.
                await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(DEMArchiveRoot + file)).Versions[versionID].RestoreVersion().Request().PostAsync();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, "Unable to restore file {0} to version with Id '{1}'", file, versionID);
                return false;
            }

            return true;
        }

        public bool DownloadFile(string file)
        {
            try
            {
                // OneDriveSync.exe uses CommandLineParser which can't handle / as file separator
                var fileParts = file.Split(Path.DirectorySeparatorChar);
                if (fileParts.Length > 1)
                {
                    file = String.Join("//", fileParts);
                }

                using (Process process = new Process())
                {
                    // OneDriveSync.exe is looked for in the same folder as this assembly.
                    var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    process.StartInfo.FileName = Path.Combine(path, OneDriveSyncExeName);
                    // Embedded double quotes are backslash-escaped so the path stays one quoted
                    // argument.
                    process.StartInfo.Arguments = "-DownloadFile " + "\"" + file.Replace("\"", "\\\"") + "\"";
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                    // Blocks the calling thread until the tool exits; any exit code other than 100
                    // counts as failure.
                    process.WaitForExit();
                    if (OneDriveSync_Success_Code != process.ExitCode)
                    {
                        return false;
                    }
                    else return true;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, "Unable to download file {0}", file);
                return false;
            }
        }

        public async Task<Dictionary<DateTime, Tuple<long, string>>> GetFileHistory(string relativePath)
        {
            var listVersions = new Dictionary<DateTime, Tuple<long, string>>();

            try
            {
                // Computed once from the file name: 'app.ini' (7 characters) gives 7 × 4 + 2 = 30,
                // which is subtracted from every version's size.
                var headerAndFooterSize = Path.GetFileName(relativePath).Length * 4 + 2;

                IDriveItemVersionsCollectionPage versions = await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(DEMArchiveRoot + relativePath)).Versions.Request().GetAsync();

                if (versions.Count > 0)
                {
                    DriveItemVersion version = null;
                    for (int i = 0; i < versions.Count; i++)
                    {
                        version = versions.ElementAt(i);
                        long sizeTemp = (long)version.Size;
                        sizeTemp -= headerAndFooterSize;
                        // Keyed by local last-modified time, so when two versions share a
                        // timestamp only the later one in the page is kept.
                        listVersions[version.LastModifiedDateTime.Value.LocalDateTime] = new Tuple<long, string>(sizeTemp, version.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                // Info instead of Error because it may commonly occur when no archive exists yet
                ServiceException svcEx = ex as ServiceException;
                if (svcEx != null && svcEx.Error.Code == "itemNotFound")
                {
                    logger.LogInfo("File '{0}' not found -- not querying version history", relativePath);
                }
                else
                {
                    logger.LogException(ex, "Unable to query version history of file '{0}'", relativePath);
                }
                // Null, unlike an empty dictionary, tells the caller that the history could not be
                // read or the file does not exist.
                return null;
            }

            return listVersions;
        }
    }
}

/*
 * Builds a profile archive from a configuration folder. It first lays out a temporary tree,
 * tmp\t\UserProfile\Agent and tmp\t\UserProfile\Management. It copies general and silos into
 * Agent, then moves ADMX Templates out of the copied general into Management. It copies Changelog
 * and the two XML files into Management, writes the metadata marker into UserProfile, and zips the
 * t folder into the target archive. Each instance handles one call, and the temp tree is removed
 * whether the build succeeds or fails.
 */
using System;
using System.IO;

namespace EvteTo.DEM.DEMConfig
{
    class ProfileCreator
    {
        private string configProfileName;
        private string folderName;
        private Callback callback;
        /// <summary>
        /// These five paths are null until SetupTempFolderStructure assigns them, and the steps in
        /// Create depend on them.
        /// </summary>
        private string tempFolder;
        private string tempFolderWorking;
        private string tempFolderUserProfile;
        private string tempFolderAgent;
        private string tempFolderManagement;

        internal static bool Create(string configProfileName, string folderName, Callback callback)
        {
            var worker = new ProfileCreator(configProfileName, folderName, callback);
            return worker.Create();
        }

        private ProfileCreator(string configProfileName, string folderName, Callback callback)
        {
            // Resolved against the current directory at construction, so that the archive path
            // passed to the COM engine is absolute.
            this.configProfileName = Path.GetFullPath(configProfileName);
            this.folderName = folderName;
            this.callback = callback;
        }
        
        private bool Create()
        {
            try
            {
                // Only general is mandatory. Every other item is optional because IfExists skips
                // sources that do not exist.
                if (!Directory.Exists(Path.Combine(folderName, Profile.Constants.FolderNameGeneral)))
                {
                    callback.HandleException(String.Format("'{0}' folder not found.", Profile.Constants.FolderNameGeneral), new ArgumentException());
                    return false;
                }

                var ifExists = new IfExists(callback);
                // The && chain stops at the first false. A progress callback returning false also
                // stops it. The ADMX move runs on the temp copy, so the user's source folder is
                // never modified.
                return
                    SetupTempFolderStructure() &&
                    callback.ReportProgress("Processing agent-related configuration.") &&
                    ifExists.CopySubFolder(Profile.Constants.FolderNameGeneral, folderName, tempFolderAgent) &&
                    ifExists.CopySubFolder(Profile.Constants.FolderNameSilos, folderName, tempFolderAgent) &&
                    callback.ReportProgress("Processing management-related configuration.") &&
                    ifExists.MoveSubFolder(Profile.Constants.FolderNameAdmxTemplates, tempFolderAgent, tempFolderManagement) &&
                    ifExists.CopySubFolder(Profile.Constants.FolderNameChangelog, folderName, tempFolderManagement) &&
                    ifExists.CopyFile(Profile.Constants.FileNameManagementConsole, folderName, tempFolderManagement) &&
                    ifExists.CopyFile(Profile.Constants.FileNameHelpdeskSupportTool, folderName, tempFolderManagement) &&
                    callback.ReportProgress("Adding metadata.") &&
                    Metadata.Create(tempFolderUserProfile, callback) &&
                    Zip.Create(tempFolderWorking, configProfileName, Path.Combine(tempFolder, "zip.log"), callback);
            }
            catch (Exception ex)
            {
                callback.HandleException("Error creating DEM config profile.", ex);
            }
            finally
            {
                // Runs on every exit, including a successful return and a thrown exception.
                DeleteTempFolderStructure();
            }

            return false;
        }

        private bool SetupTempFolderStructure()
        {
            try
            {
                callback.ReportProgress("Setting up temporary folder structure.");
                // A random name under the system temp path keeps concurrent runs from colliding.
                tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                tempFolderWorking = Path.Combine(tempFolder, "t");
                tempFolderUserProfile = Path.Combine(tempFolderWorking, Profile.Constants.FolderNameUserProfile);
                tempFolderAgent = Path.Combine(tempFolderUserProfile, Profile.Constants.FolderNameAgent);
                tempFolderManagement = Path.Combine(tempFolderUserProfile, Profile.Constants.FolderNameManagement);
                Directory.CreateDirectory(tempFolderAgent);
                Directory.CreateDirectory(tempFolderManagement);
                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException("Error setting up temporary folder structure.", ex);
            }

            return false;
        }

        private void DeleteTempFolderStructure()
        {
            try
            {
                callback.ReportProgress("Cleaning up.");
                // If setup failed before tempFolder was assigned, it is null. Directory.Exists
                // then returns false and nothing is deleted. Errors here are swallowed so that
                // cleanup cannot hide the result.
                Utils.DeleteFolderRecursively(tempFolder);
            }
            catch { }
        }
    }
}

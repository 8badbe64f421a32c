/*
 * Reverses ProfileCreator. It unzips the archive into the target folder and checks that only
 * UserProfile and a valid marker are present. It then moves general and silos from Agent to the
 * folder root, and moves ADMX Templates back under general\FlexRepository. Next it moves Changelog
 * and the XML files from Management to the root. Finally it deletes each emptied container. These
 * deletes are non-recursive, so any leftover entry throws and is reported as unexpected items
 * rather than being silently dropped. The steps run in an && chain that stops at the first failure
 * and leaves a partial result on disk.
 */
using System;
using System.IO;

namespace EvteTo.DEM.DEMConfig
{
    class ProfileExtractor
    {
        private string configProfileName;
        private string folderName;
        private Callback callback;
        private IfExists ifExists;
        private string userProfileFolder;

        internal static bool Extract(string configProfileName, string folderName, Callback callback)
        {
            var worker = new ProfileExtractor(configProfileName, folderName, callback);
            return worker.Extract();
        }

        private ProfileExtractor(string configProfileName, string folderName, Callback callback)
        {
            this.configProfileName = configProfileName;
            // Resolved to a full path, so the engine and the checks all use the same absolute
            // location.
            this.folderName = Path.GetFullPath(folderName);
            this.callback = callback;
            this.ifExists = new IfExists(callback);
        }

        private bool Extract()
        {
            try
            {
                return
                    Zip.Extract(folderName, configProfileName, Path.GetTempFileName(), callback) &&
                    ValidateExtractedContents() &&
                    HandleAgentFolder() &&
                    HandleManagementFolder() &&
                    CleanUp();
            }
            catch (Exception ex)
            {
                callback.HandleException("Error extracting DEM config profile.", ex);
            }

            return false;
        }

        private bool ValidateExtractedContents()
        {
            callback.ReportProgress("Validating extracted contents.");
            // Stored in a field because the later steps all work relative to it.
            userProfileFolder = Path.Combine(folderName, Profile.Constants.FolderNameUserProfile);
            if (!Directory.Exists(userProfileFolder))
            {
                callback.HandleException(String.Format("'{0}' folder is missing.", Profile.Constants.FolderNameUserProfile), new InvalidDataException());
                return false;
            }

            // After extraction the folder must hold only UserProfile. Any other entry fails,
            // including one that was already in the folder before extraction.
            if (Directory.GetFileSystemEntries(folderName, "*").Length != 1)
            {
                callback.HandleException(String.Format("Unexpected items found in folder."), new InvalidDataException());
                return false;
            }
            
            // On success Validate deletes the marker, which leaves UserProfile with only Agent and
            // Management for the non-recursive delete in CleanUp.
            return Metadata.Validate(userProfileFolder, callback);
        }
        
        private bool HandleAgentFolder()
        {
            callback.ReportProgress(String.Format("Processing folder '{0}'.", Profile.Constants.FolderNameAgent));
            var sourceFolder = Path.Combine(userProfileFolder, Profile.Constants.FolderNameAgent);
            // general must reach the root before HandleManagementFolder runs, because the ADMX
            // templates are then moved to folderName\general\FlexRepository\ADMX Templates.
            if (ifExists.MoveSubFolder(Profile.Constants.FolderNameGeneral, sourceFolder, folderName) &&
                ifExists.MoveSubFolder(Profile.Constants.FolderNameSilos, sourceFolder, folderName))
            {
                try
                {
                    // Non-recursive, so this throws when Agent still holds anything besides
                    // general and silos.
                    Utils.DeleteFolder(sourceFolder);
                    return true;
                }
                catch (Exception ex)
                {
                    callback.HandleException(String.Format("Unexpected items found in folder '{0}'.", Profile.Constants.FolderNameAgent), ex);
                }
            }

            return false;
        }

        private bool HandleManagementFolder()
        {
            callback.ReportProgress(String.Format("Processing folder '{0}'.", Profile.Constants.FolderNameManagement));

            var sourceFolder = Path.Combine(userProfileFolder, Profile.Constants.FolderNameManagement);
            // Once ADMX Templates has moved out, Management\general\FlexRepository is expected to
            // be empty. Both deletes below are recursive, so anything else under
            // Management\general is removed without error.
            var deleteFolderGeneral = Path.Combine(sourceFolder, Profile.Constants.FolderNameGeneral);
            var deleteFolderFlexRepository = Path.Combine(deleteFolderGeneral, Profile.Constants.FolderNameFlexRepository);

            if (ifExists.MoveSubFolder(Profile.Constants.FolderNameAdmxTemplates, sourceFolder, folderName) &&
                ifExists.DeleteFolder(Profile.Constants.FolderNameFlexRepository, deleteFolderFlexRepository) &&
                ifExists.DeleteFolder(Profile.Constants.FolderNameGeneral, deleteFolderGeneral) &&
                ifExists.MoveSubFolder(Profile.Constants.FolderNameChangelog, sourceFolder, folderName) &&
                ifExists.MoveFile(Profile.Constants.FileNameManagementConsole, sourceFolder, folderName) &&
                ifExists.MoveFile(Profile.Constants.FileNameHelpdeskSupportTool, sourceFolder, folderName))
            {
                try
                {
                    // Non-recursive, so any Management entry not handled above makes this throw.
                    Utils.DeleteFolder(sourceFolder);
                    return true;
                }
                catch (Exception ex)
                {
                    callback.HandleException(String.Format("Unexpected items found in folder '{0}'.", Profile.Constants.FolderNameManagement), ex);
                }
            }

            return false;
        }

        private bool CleanUp()
        {
            try
            {
                callback.ReportProgress("Cleaning up.");
                // Succeeds only when Agent and Management are already gone and the marker has been
                // deleted, which leaves UserProfile empty.
                Utils.DeleteFolder(userProfileFolder);
                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("Unexpected items found in folder '{0}'.", Profile.Constants.FolderNameUserProfile), ex);
            }

            return false;
        }
    }
}

/*
 * Provides the public entry point. Load unpacks a profile archive into a folder through
 * ProfileExtractor, and Save packs a folder into a profile archive through ProfileCreator. Bad
 * arguments are rejected by throwing before any work starts. Failures during the work are instead
 * sent to the callback, and the method returns false.
 */
using System;
using System.IO;

namespace EvteTo.DEM.DEMConfig
{
    public class Profile
    {
        /// <summary>
        /// Holds folder and file names shared by the creator and the extractor. The archive layout
        /// is built from these names, so both sides must use the same values.
        /// FolderNameAdmxTemplates is a relative path nested under general.
        /// </summary>
        internal static class Constants
        {
            public const string FolderNameUserProfile = "UserProfile";
            public const string FolderNameAgent = @"Agent";
            public const string FolderNameManagement = @"Management";
            public const string FolderNameGeneral = @"general";
            public const string FolderNameFlexRepository = @"FlexRepository";
            public const string FolderNameSilos = @"silos";
            public const string FolderNameChangelog = @"Changelog";
            public const string FolderNameAdmxTemplates = @"general\FlexRepository\ADMX Templates";
            public const string FileNameManagementConsole = @"Dorbefen Flex Profiles Configuration.xml";
            public const string FileNameHelpdeskSupportTool = @"Dorbefen Flex+ Helpdesk Support Tool.xml";
        }

        private Callback callback;

        public Profile(Callback callback)
        {
            this.callback = callback;
        }

        public bool Load(string fileName, string folderName)
        {
            // An empty string is rejected with ArgumentNullException, the same way as null.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            if (String.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException("folderName");
            }

            if (!File.Exists(fileName))
            {
                throw new ArgumentException("File must exist", "fileName");
            }

            if (Directory.Exists(folderName) && (Directory.GetFileSystemEntries(folderName, "*").Length > 1))
            {
                throw new ArgumentException("Folder must not exist or be empty", "folderName");
            }

            // Relative paths are accepted here. ProfileExtractor resolves folderName to a full
            // path.
            return ProfileExtractor.Extract(fileName, folderName, callback);
        }

        public bool Save(string folderName, string fileName)
        {

            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            if (String.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException("folderName");
            }

            // Only the folder's existence is checked here. ProfileCreator separately requires a
            // general subfolder inside it.
            if (!Directory.Exists(folderName))
            {
                throw new ArgumentException("Folder must exist", "folderName");
            }

            return ProfileCreator.Create(fileName, folderName, callback);
        }
    }
}

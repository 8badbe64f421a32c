/*
 * Unpacks a profile settings archive into a private temporary folder, or fills that folder with
 * default folders and a default registry file. The user edits the contents in Explorer or a
 * registry editor, and the folder is then packed into a new archive. Expand must come first,
 * because it creates the folder every other member uses. Save removes an untouched default
 * registry file, drops empty folders, wraps registry files in import-marker keys and renames
 * placeholder files, then zips and moves the result to the target. PlaceholderScanner does the
 * renaming. Dispose deletes the whole temporary tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    /// <summary>
    /// Renames text files whose contents hold a placeholder so their names carry the "[Flex#]" tag,
    /// and records which were renamed and which were skipped because the target already existed.
    /// </summary>
    class PlaceholderScanner
    {
        public List<string> RenamedFiles { get; private set; }
        public List<string> NonRenamedFiles { get; private set; }

        public PlaceholderScanner()
        {
            RenamedFiles = new List<string>();
            NonRenamedFiles = new List<string>();
        }

        /// <summary>
        /// Files whose names already contain "[Flex#" followed by digits and "]" are left alone.
        /// Example: "C:\t\prefs.ini" containing "[Flex#%" becomes "C:\t\prefs[Flex#].ini"; that
        /// name matches the pattern with zero digits, so scanning again does not rename it twice.
        /// Callers that already read the file pass it in to avoid a second read.
        /// </summary>
        public void ProcessFile(string fileName, EncodedTextFile textFile)
        {
            if (!Regex.IsMatch(Path.GetFileName(fileName), @"\[Flex#\d*\]"))
            {
                if (textFile == null)
                    textFile = new EncodedTextFile(fileName);

                if (textFile.Contents.Contains("[Flex#%"))
                {
                    string ext = Path.GetExtension(fileName);

                    string newFileName = String.Format("{0}[Flex#]{1}", Path.ChangeExtension(fileName, null), ext);
                    // An existing target is never overwritten; the source keeps its name and is
                    // listed in NonRenamedFiles.
                    if (File.Exists(newFileName))
                    {
                        NonRenamedFiles.Add(fileName);
                    }
                    else
                    {
                        File.Move(fileName, newFileName);
                        RenamedFiles.Add(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Only .txt, .ini and .xml files are scanned, with the extension compared
        /// case-insensitively; .reg files are passed in directly by ProcessRegistryFolder instead.
        /// </summary>
        public void ProcessFile(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".txt":
                case ".ini":
                case ".xml":
                    ProcessFile(fileName, null);
                    break;
            }
        }

        /// <summary>
        /// Walks the whole tree depth-first, handling the files of a folder before its subfolders.
        /// </summary>
        public void ProcessFolder(string folderName)
        {
            DirectoryInfo di = new DirectoryInfo(folderName);

            foreach (FileSystemInfo fsi in di.GetFiles())
            {
                ProcessFile(fsi.FullName);
            }

            foreach (FileSystemInfo fsi in di.GetDirectories())
            {
                ProcessFolder(fsi.FullName);
            }
        }
    }

    /// <summary>
    /// Represents an archive containing application profile settings
    /// </summary>
    /// <remarks>This class can be used to expand an (existing) profile settings archive to a temporary folder, 
    /// so the content can be viewed and modified.
    /// If modified, the temporary folder can also be zipped into a new profile settings archive.
    /// Finally, the temporary folder will be removed when this object is disposed, so no
    /// management of these temporary files is neccessary.
    /// </remarks>
    public class ProfileArchive : IDisposable
    {
        /// <summary>
        /// Compared with StartsWith, so a .reg file that does not begin with exactly this header
        /// plus two CRLFs gets no import markers and no placeholder scan.
        /// </summary>
        public static string RegEditHeader = @"Windows Registry Editor Version 5.00" + "\r\n\r\n";

        /// <summary>
        /// Written as the default registry file and compared verbatim in
        /// DeleteRegistryFileIfNotModified, so a default file the user never changed is dropped
        /// before saving.
        /// </summary>
        private const string FlexProfilesRegistryContent = "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_CURRENT_USER\\Software\\Dorbefen\\Flex Profiles\\ImportMarkers]\r\n\"Pre\"=dword:b0dafda1\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n[HKEY_CURRENT_USER\\Software\\Dorbefen\\Flex Profiles\\ImportMarkers]\r\n\"Post\"=dword:7004260c\r\n";

        private string tempFolder = null;
        /// <summary>
        /// The randomly named folder created under the system temp path; deleting it in Dispose
        /// removes tempFolder too, since tempFolder sits inside it.
        /// </summary>
        private string parentTempFolder = null;
        private readonly Mode mode;
        private readonly string profileArchiveFile = null;
        private IWin32Window parentWindow;

        /// <summary>
        /// The mode (or types of content archived) of the profile settings archive
        /// </summary>
        public Mode ProfileArchiveMode
        {
            get { return mode; }
        }

        /// <summary>
        /// Indicates whether the archive is a new, empty archive
        /// </summary>
        public bool IsNew
        {
            // A null archive path means Expand creates default content instead of unzipping.
            get { return profileArchiveFile == null; }
        }

        private readonly PlaceholderScanner placeholderScanner = new PlaceholderScanner();
        /// <summary>
        /// The top-level folders of a profile; CreateDefaultContent creates them, and
        /// IsTempFolderEmpty deletes those of them that are empty.
        /// </summary>
        private static readonly string[] FolderNames = new string[] 
        { 
            "AppData", 
            "Cookies", 
            "Desktop", 
            "Favorites", 
            "Home", 
            "LocalAppData", 
            "NetHood", 
            "Personal", 
            "Registry", 
            "PrintHood", 
            "ProgramsMenu", 
            "RecentFiles", 
            "SendTo", 
            "StartMenu", 
            "StartupMenu", 
            "UserProfile" 
        };

        /// <summary>
        /// Constructs a new ProfileArchive object to represent a profile settings archive
        /// </summary>
        /// <param name="parent">The window that owns the dialogs shown</param>
        /// <param name="mode">The mode of the archive</param>
        /// <param name="profileArchiveFile">The name of an existing archive to load, or <c>null</c> for a new, empty archive</param>
        public ProfileArchive(IWin32Window parent, Mode mode, string profileArchiveFile)
        {
            this.mode = mode;
            this.profileArchiveFile = profileArchiveFile;
            parentWindow = parent;
        }

        /// <summary>
        /// Expands the archive to a temporary directory
        /// </summary>
        /// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
        public bool Expand()
        {
            // If unzipping fails the method returns false, but the temporary folder it created
            // still exists and is removed on Dispose.
            if (CreateTempFolder())
            {
                if (profileArchiveFile != null)
                {
                    if (FlexZip.UnZip(tempFolder, profileArchiveFile, Path.GetTempFileName()))
                        return true;
                }
                else
                {
                    CreateDefaultContent();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Starts Explorer using the temporary directory
        /// </summary>
        public bool Edit()
        {
            ProcessStartInfo psi;

            // Only the exact Registry mode opens the single .reg file with its "Edit" verb, found
            // case-insensitively; Full and the other modes open Explorer in tree view on the
            // temporary folder.
            if (mode == Mode.Registry)
            {
                string regFileName = GetRegFileName();
                if (String.IsNullOrEmpty(regFileName))
                {
                    MessageBox.Show("Error: No registry file found to edit.", "No .REG file found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                psi = new ProcessStartInfo(regFileName);
                psi.Verb = Array.Find<string>(psi.Verbs, delegate(string s) { return String.Compare(s, "Edit", true) == 0; });
            }
            else
                psi = new ProcessStartInfo("explorer.exe", String.Format("/e,{0}", tempFolder));

            try
            {
                // The launched process is only disposed here, not waited on; the modal dialog
                // decides the result, and true means the user confirmed with OK.
                using (Process.Start(psi))
                {
                    using (ProfileArchiveDialog sf = new ProfileArchiveDialog(this))
                    {
                        return (sf.ShowDialog(parentWindow) == DialogResult.OK);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Error launching {0}:\n\n{1}", mode == Mode.Registry? "registry editor":"Windows Explorer", e.Message), "Error launching", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Returns a path only when the Registry folder holds exactly one .reg file; none, several,
        /// or a missing folder (the exception is caught) all give null.
        /// </summary>
        private string GetRegFileName()
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Path.Combine(tempFolder, "Registry"));
                FileInfo[] fi = d.GetFiles("*.reg");
                if (fi.Length == 1)
                    return fi[0].FullName;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Constructs a new, compressed archive from the content of the temporary folder
        /// </summary>
        /// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
        public bool Save(string fileName)
        {
            // The untouched default registry file must go before the empty check; otherwise it
            // alone would make the archive look non-empty.
            DeleteRegistryFileIfNotModified();
            // Despite its name, this check deletes every empty profile folder and returns true
            // only when all of them were empty; a folder that cannot be deleted because it has
            // content makes it return false.
            if (IsTempFolderEmpty())
            {
                MessageBox.Show("No settings were found, so no settings archive is created.", "No settings found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if ((mode & Mode.Registry) == Mode.Registry)
            {
                ProcessRegistryFolder();
            }

            if ((mode & Mode.FilesAndFolders) == Mode.FilesAndFolders)
            {
                placeholderScanner.ProcessFolder(tempFolder);
            }

            // The zip is built in a temp file and moved over the target only on success, so a
            // failed zip leaves any existing archive untouched.
            string profileArchive = Path.GetTempFileName();
           
            if (FlexZip.Zip(tempFolder, profileArchive, Path.GetTempFileName(), true))
            {
                try
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                    File.Move(profileArchive, fileName);
                    return true;
                }
                catch (Exception e)
                {
                    MessageBox.Show(String.Format("Error moving settings archive:\n\n{0}", e.Message), "Error moving settings archive", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the .reg file of the expanded archive: with a copy of regFile, or with the
        /// empty default content when regFile is null; regContent, when given, is written instead.
        /// </summary>
        public void UpdateRegFile(string regFile, string regContent)
        {
            // Every existing .reg file is deleted first, so afterwards the folder holds exactly
            // one, which keeps GetRegFileName able to find it.
            string registryFolder = Path.Combine(tempFolder, "Registry");
            Directory.CreateDirectory(registryFolder);
            foreach (string oldRegFile in Directory.GetFiles(registryFolder, "*.reg"))
                File.Delete(oldRegFile);

            if (regFile != null && regContent == null)
                File.Copy(regFile, Path.Combine(registryFolder, Path.GetFileName(regFile)));
            else
                File.WriteAllText(Path.Combine(registryFolder, "Flex Profiles.reg"), regContent ?? FlexProfilesRegistryContent, Encoding.Unicode);
        }

        public void CreateDefaultContent()
        {
            // Without the Registry flag the Registry folder is skipped, so a files-only archive
            // gets no Registry folder.
            if ((mode & Mode.FilesAndFolders) == Mode.FilesAndFolders)
            {
                // create folders
                foreach (string folderName in FolderNames)
                {
                    if ((folderName != "Registry") || ((mode & Mode.Registry) != 0))
                        CreateProfileFolder(folderName);
                }
            }

            if ((mode & Mode.Registry) == Mode.Registry)
            {
                // only create registry file if registry folder is empty
                CreateProfileFolder("Registry");
                // The default file is written only into an empty Registry folder, so running this
                // after an unzip keeps an existing registry file.
                if (IsProfileFolderEmpty("Registry"))
                {
                    string fileName = Path.Combine(tempFolder, @"Registry\Flex Profiles.reg");
                    if (!File.Exists(fileName))
                    {
                        File.WriteAllText(fileName, FlexProfilesRegistryContent, Encoding.Unicode);
                    }
                }
            }
        }

        private bool CreateTempFolder()
        {
            try
            {
                // A candidate counts only if it did not exist and is still empty after creation;
                // after ten failed tries the exception is thrown, caught below, reported, and
                // false is returned.
                for (int i = 0; i < 10; i++) // try creating up to 10 subfolders in case duplicates are generated by Path.GetRandomFileName()
                {
                    string randomFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (!Directory.Exists(randomFile))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(randomFile);
                        if (di.GetFileSystemInfos().Length == 0)
                        {
                            // The fixed-name subfolder becomes the working folder whose contents
                            // are zipped, while the random parent is kept only for deletion.
                            string uniqueFolder = Path.Combine(randomFile, "EvteTo DEM Profile Archive Settings");
                            Directory.CreateDirectory(uniqueFolder);

                            parentTempFolder = randomFile;
                            tempFolder = uniqueFolder;
                            return true;
                        }
                    }
                }

                throw new DirectoryNotFoundException("All candidate temp folders already exist");
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Error creating temporary folder:\n\n{0}", e.Message), "Error creating temporary folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Errors are swallowed; a folder that could not be created simply stays absent.
        /// </summary>
        private void CreateProfileFolder(string folderName)
        {
            try
            {
                string name = Path.Combine(tempFolder, folderName);

                if (!Directory.Exists(name))
                    Directory.CreateDirectory(name);
            }
            catch
            {
            }
        }

        private bool IsProfileFolderEmpty(string folderName)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Path.Combine(tempFolder, folderName));

                return d.GetFileSystemInfos().Length == 0;
            }
            catch
            {
                // A folder that cannot be read counts as empty, which lets CreateDefaultContent go
                // on to write the default file.
                return true; // ok to ignore, we should NOT get here anyway
            }
        }

        private void DeleteRegistryFileIfNotModified()
        {
            try
            {
                string regFileName = Path.Combine(tempFolder, @"Registry\Flex Profiles.reg");
                // File.ReadAllText detects the UTF-16 byte order mark written by File.WriteAllText
                // with Encoding.Unicode, so an unchanged file compares equal; a missing file
                // throws and the exception is swallowed.
                if (File.ReadAllText(regFileName) == FlexProfilesRegistryContent)
                    File.Delete(regFileName);
            }
            catch
            {
            }
        }

        private bool IsTempFolderEmpty()
        {
            bool allFolderEmpty = false;

            // Folders outside FolderNames are not checked, and the non-recursive Directory.Delete
            // throws for a folder with content, which is what marks the archive as non-empty.
            foreach (string folderName in FolderNames)
            {
                string folder = Path.Combine(tempFolder, folderName);
                try
                {
                    if (Directory.Exists(folder))
                        Directory.Delete(folder);
                }
                catch
                {
                    allFolderEmpty = true;
                }
            }
            return !allFolderEmpty;
        }

        /// <summary>
        /// Each .reg file starting with the header but without the marker key gets the key and its
        /// Pre value inserted after the header, and the Post value appended after its body; the
        /// file is then saved and handed to the placeholder scan. Files that already have the
        /// marker are only scanned.
        /// </summary>
        private void ProcessRegistryFolder()
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Path.Combine(tempFolder, "Registry"));
                FileInfo[] fi = d.GetFiles("*.reg");

                foreach (FileInfo f in fi)
                {
                    EncodedTextFile regFile = new EncodedTextFile(f.FullName);

                    if (regFile.Contents.StartsWith(RegEditHeader))
                    {
                        if (regFile.Contents.IndexOf(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]", StringComparison.InvariantCultureIgnoreCase) == -1)
                        {
                            StringBuilder newRegFile = new StringBuilder();

                            newRegFile.Append(RegEditHeader);
                            newRegFile.AppendLine(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]");
                            newRegFile.AppendLine(@"""Pre""=dword:86928386");
                            newRegFile.AppendLine();
                            // Only the part after the header is copied, so the header appears once
                            // at the top of the rebuilt file.
                            newRegFile.Append(regFile.Contents.Substring(RegEditHeader.Length));
                            newRegFile.AppendLine();
                            newRegFile.AppendLine();
                            newRegFile.AppendLine(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]");
                            newRegFile.AppendLine(@"""Post""=dword:464c582b");

                            regFile.Contents = newRegFile.ToString();
                            regFile.Save();
                        }
                        placeholderScanner.ProcessFile(f.FullName, regFile);
                    }
                }
            }
            catch
            {
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // remove temporary files
                DeleteTempFolder();
            }
        }

        /// <summary>
        /// The temorary folder is deleted with its parent folder when this object
        /// is disposed, retrying a few times when deletion fails
        /// </summary>
        private void DeleteTempFolder()
        {
            // Nothing is deleted if Expand never created the folder; deletion is retried up to
            // five times with no delay and stops after the first success, and if all five fail the
            // folder is left in place.
            if (parentTempFolder != null)
            {
                for (int attemptCount = 0; attemptCount < 5; attemptCount++)
                {
                    try
                    {
                        Directory.Delete(parentTempFolder, true);
                    }
                    catch
                    {
                        continue;
                    }
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Flags: Full is 3 (Registry plus FilesAndFolders), and members test single bits with the
        /// &amp; operator, except Edit, which compares for exact equality with Registry.
        /// </summary>
        [Flags]
        public enum Mode
        {
            Registry = 1,
            FilesAndFolders = 2,
            Full = Registry | FilesAndFolders,
            /// <summary>Files and folders of the computer environment (added to FilesAndFolders).</summary>
            ComputerEnvironmentSettings = 4
        }
    }
}

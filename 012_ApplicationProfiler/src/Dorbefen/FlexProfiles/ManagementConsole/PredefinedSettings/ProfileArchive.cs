/*
 * Builds, edits and saves a settings archive in a private temp folder. Expand creates the folder
 * and either unzips an existing archive into it or lays out default subfolders and a template .reg
 * file. Edit opens either the .reg file or Explorer on that folder, and keeps a modal dialog up
 * until the user finishes. Save removes an unchanged template and empty subfolders, wraps .reg
 * files in import markers, renames files that contain placeholders, and zips the folder over the
 * target file. Dispose deletes the temp tree, so Expand must run before Edit or Save and Dispose
 * must run last.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    /// <summary>
    /// Marks files that contain "[Flex#%" by inserting "[Flex#]" before the extension. For example,
    /// "prefs.ini" becomes "prefs[Flex#].ini".
    /// </summary>
    internal class PlaceholderScanner
    {
        public void ProcessFile(string fileName, EncodedTextFile textFile)
        {
            // A name that already holds "[Flex#" plus digits and "]" is skipped, so files already
            // marked are not renamed again.
            if (!Regex.IsMatch(Path.GetFileName(fileName), @"\[Flex#\d*\]"))
            {
                // The textFile argument lets a caller that has already loaded the file avoid
                // reading it a second time.
                if (textFile == null)
                    textFile = new EncodedTextFile(fileName);
                if (textFile.Contents.Contains("[Flex#%"))
                {
                    const string FlexPlaceholder = "[Flex#]";
                    string extension = Path.GetExtension(fileName);
                    string marked = string.Format(@"{0}{1}{2}", Path.ChangeExtension(fileName, null), FlexPlaceholder, extension);
                    // The rename is skipped when the marked name already exists, and the original
                    // file then keeps its name.
                    if (!File.Exists(marked))
                        File.Move(fileName, marked);
                }
            }
        }

        /// <summary>
        /// Only .txt, .ini and .xml files are scanned, with the extension compared
        /// case-insensitively.
        /// </summary>
        public void ProcessFile(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLower();
            if (extension == ".txt" || extension == ".ini" || extension == ".xml")
            {
                ProcessFile(fileName, null);
            }
        }

        /// <summary>
        /// Recurses depth-first, handling a folder's files before its subfolders.
        /// </summary>
        public void ProcessFolder(string folderName)
        {
            DirectoryInfo folder = new(folderName);
            foreach (FileInfo file in folder.GetFiles())
            {
                ProcessFile(file.FullName);
            }
            foreach (DirectoryInfo subFolder in folder.GetDirectories())
            {
                ProcessFolder(subFolder.FullName);
            }
        }
    }

    public class ProfileArchive : IDisposable
    {
        /// <summary>
        /// Flag values: Full is 3, and the code tests each bit on its own.
        /// </summary>
        [Flags]
        public enum Mode
        {
            Registry        = 1,
            FilesAndFolders = 2,
            Full            = Registry | FilesAndFolders,
        }

        /// <summary>
        /// Subfolder names created as the default layout. Save also uses this list to delete the
        /// empty ones.
        /// </summary>
        private static readonly string[] FolderNames = new string[] { "AppData", "Cookies", "Desktop", "Favorites", "Home", "LocalAppData", "NetHood", "Personal", "Registry", "PrintHood", "ProgramsMenu", "RecentFiles", "SendTo", "StartMenu", "StartupMenu", "UserProfile" };
        private readonly PlaceholderScanner placeholderScanner = new();
        /// <summary>
        /// An archive with no source file is new, and Expand fills it with default content instead
        /// of unzipping.
        /// </summary>
        public bool IsNew => profileArchiveFile == null;

        /// <summary>
        /// Template .reg text with a "Pre" and a "Post" marker section and blank lines between them
        /// for the user's entries. Save compares a file against this exact text to detect that it
        /// was left unchanged.
        /// </summary>
        private const string FlexProfilesRegistryContent =
            "Windows Registry Editor Version 5.00\r\n\r\n" +
            "[HKEY_CURRENT_USER\\Software\\Dorbefen\\Flex Profiles\\ImportMarkers]\r\n" +
            "\"Pre\"=dword:b0dafda1\r\n" +
            "\r\n\r\n\r\n\r\n\r\n\r\n\r\n" +
            "[HKEY_CURRENT_USER\\Software\\Dorbefen\\Flex Profiles\\ImportMarkers]\r\n" +
            "\"Post\"=dword:7004260c\r\n";

        public static string RegEditHeader = "Windows Registry Editor Version 5.00\r\n\r\n";

        /// <summary>
        /// tempFolder is the working folder nested inside parentTempFolder. Only the parent is
        /// deleted on dispose.
        /// </summary>
        private string tempFolder;
        private string parentTempFolder;
        private readonly Mode mode;
        private readonly string profileArchiveFile;
        private IWin32Window parentWindow;

        public ProfileArchive(IWin32Window parent, Mode mode, string profileArchiveFile)
        {
            this.mode = mode;
            this.profileArchiveFile = profileArchiveFile;
            parentWindow = parent;
        }

        public bool Expand()
        {
            if (CreateTempFolder())
            {
                if (profileArchiveFile != null)
                {
                    // A fresh temp file name serves as the engine's log. CheckLogForErrors deletes
                    // it on success.
                    if ((new FlexZip()).UnZip(tempFolder, profileArchiveFile, Path.GetTempFileName()))
                    {
                        return true;
                    }
                }
                else
                {
                    this.CreateDefaultContent();
                    return true;
                }
            }
            return false;
        }

        public bool Edit()
        {
            ProcessStartInfo processStartInfo;
            // Only a registry-only archive opens the .reg file. Full and files-only modes open
            // Explorer on the whole working folder.
            if (mode == Mode.Registry)
            {
                string regFile = GetRegFileName();
                if (string.IsNullOrEmpty(regFile))
                {
                    MessageBox.Show("Error: No registry file found to edit.", "No .REG file found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                processStartInfo = new ProcessStartInfo(regFile);
                // Picks the file type's "Edit" verb, ignoring case. If none exists, Find returns
                // null and the default verb is used.
                processStartInfo.Verb = Array.Find(processStartInfo.Verbs, s => string.Compare(s, @"Edit", true) == 0);
            }
            else
            {
                processStartInfo = new ProcessStartInfo(@"explorer.exe", $@"/e,{tempFolder}");
            }
            try
            {
                // The started process is not waited on. The dialog blocks until the user clicks
                // Done or Cancel, and only Done makes Edit return true.
                using (Process.Start(processStartInfo))
                {
                    using (ProfileArchiveDialog paDlg = new(this))
                    {
                        return paDlg.ShowDialog(parentWindow) == DialogResult.OK;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error launching {(mode == Mode.Registry ? "registry editor" : "Windows Explorer")}:\n\n{ex.Message}", @"Error launching", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private string GetRegFileName()
        {
            try
            {
                DirectoryInfo di = new(Path.Combine(tempFolder, "Registry"));
                FileInfo[] fis = di.GetFiles("*.reg");
                // Needs exactly one .reg file. None, several, or a missing Registry folder all
                // give null.
                if (fis.Length == 1)
                    return fis[0].FullName;
            }
            catch
            { }
            return null;
        }

        public bool Save(string fileName)
        {
            // Runs first so that an untouched template does not count as settings and its folder
            // can be removed as empty.
            DeleteRegistryFileIfNotModified();
            // Besides testing, this deletes every empty default subfolder, so they are not zipped.
            if (IsTempFolderEmpty())
            {
                MessageBox.Show(@"No settings were found, so no settings archive is created.", @"No settings found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if ((mode & Mode.Registry) == Mode.Registry)
                this.ProcessRegistryFolder();

            if ((mode & Mode.FilesAndFolders) == Mode.FilesAndFolders)
                this.placeholderScanner.ProcessFolder(tempFolder);

            // The archive is written to a temp file first, so the target is replaced only after a
            // clean zip.
            string tempArchive = Path.GetTempFileName();
            bool bResult = (new FlexZip()).Zip(tempFolder, tempArchive, Path.GetTempFileName(), true);
            if (bResult)
            {
                try
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                    File.Move(tempArchive, fileName);
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Error moving settings archive:\n\n{ex.Message}", @"Error moving settings archive", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }

        public void CreateDefaultContent()
        {
            if ((mode & Mode.FilesAndFolders) == Mode.FilesAndFolders)
            {
                foreach (string folderName in FolderNames)
                {
                    // In files-only mode the Registry folder is left out of the default layout.
                    if (folderName != "Registry" || (mode & Mode.Registry) != 0)
                    {
                        this.CreateProfileFolder(folderName);
                    }
                }
            }
            if ((mode & Mode.Registry) == Mode.Registry)
            {
                this.CreateProfileFolder("Registry");
                // The template is written only into an empty Registry folder, so existing .reg
                // files are kept. It is written as UTF-16.
                if (this.IsProfileFolderEmpty("Registry"))
                {
                    string regPath = Path.Combine(tempFolder, @"Registry\Flex Profiles.reg");
                    if (!File.Exists(regPath))
                    {
                        File.WriteAllText(regPath, FlexProfilesRegistryContent, System.Text.Encoding.Unicode);
                    }
                }
            }
        }

        private bool CreateTempFolder()
        {
            try
            {
                // Tries up to 10 random names and accepts one only if it did not exist and is
                // empty right after creation. The throw after all 10 fail is caught and reported
                // like any other error.
                for (int i = 0; i < 10; i++)
                {
                    string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (!Directory.Exists(tempPath))
                    {
                        if (Directory.CreateDirectory(tempPath).GetFileSystemInfos().Length == 0)
                        {
                            string folderPath = Path.Combine(tempPath, @"Renvivan DEM Profile Archive Settings");
                            Directory.CreateDirectory(folderPath);
                            this.parentTempFolder = tempPath;
                            this.tempFolder = folderPath;
                            return true;
                        }
                    }
                }
                throw new DirectoryNotFoundException("All candidate temp folders already exist");
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error creating temporary folder:\n\n{ex.Message}", @"Error creating temporary folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private void CreateProfileFolder(string folderName)
        {
            try
            {
                string path = Path.Combine(tempFolder, folderName);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch
            {
            }
        }

        private bool IsProfileFolderEmpty(string folderName)
        {
            try
            {
                DirectoryInfo di = new(Path.Combine(tempFolder, folderName));
                return di.GetFileSystemInfos().Length == 0;
            }
            catch
            {
                // An unreadable or missing folder counts as empty.
                return true;
            }
        }

        private void DeleteRegistryFileIfNotModified()
        {
            try
            {
                string regFile = Path.Combine(tempFolder, @"Registry\Flex Profiles.reg");
                // ReadAllText detects the UTF-16 byte order mark that CreateDefaultContent wrote,
                // so an untouched template compares equal. Any error, such as a missing file,
                // leaves the file alone.
                if (File.ReadAllText(regFile) == FlexProfilesRegistryContent)
                {
                    File.Delete(regFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Non-recursive Directory.Delete fails on a folder with content, so true means no listed
        /// folder held anything. Empty ones are removed along the way.
        /// </summary>
        private bool IsTempFolderEmpty()
        {
            bool bFailure = false;
            foreach (string folderName in FolderNames)
            {
                string path = Path.Combine(tempFolder, folderName);
                try
                {
                    if (Directory.Exists(path))
                        Directory.Delete(path);
                }
                catch
                {
                    bFailure = true;
                }
            }
            // A delete that fails for any other reason also counts as content and makes the method
            // return false.
            return !bFailure;
        }

        private void ProcessRegistryFolder()
        {
            try
            {
                string path = Path.Combine(tempFolder, "Registry");
                string[] regFiles = Directory.GetFiles(path, "*.reg");
                foreach (string regFile in regFiles)
                {
                    EncodedTextFile regTextFile = new(regFile);
                    // Files without the exact header prefix are left untouched, including in the
                    // placeholder scan.
                    if (regTextFile.Contents.StartsWith(RegEditHeader))
                    {
                        // Files that already have an ImportMarkers section, in any case, are not
                        // wrapped again. The rest get a Pre section before their body and a Post
                        // section after it.
                        if (regTextFile.Contents.IndexOf(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]", StringComparison.InvariantCultureIgnoreCase) == -1)
                        {
                            var newRegContents = new System.Text.StringBuilder();
                            newRegContents.Append(RegEditHeader);
                            newRegContents.AppendLine(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]");
                            newRegContents.AppendLine("\"Pre\"=dword:86928386");
                            newRegContents.AppendLine();
                            newRegContents.Append(regTextFile.Contents.Substring(RegEditHeader.Length));
                            newRegContents.AppendLine();
                            newRegContents.AppendLine();
                            newRegContents.AppendLine(@"[HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\ImportMarkers]");
                            newRegContents.AppendLine("\"Post\"=dword:464c582b");
                            regTextFile.Contents = newRegContents.ToString();
                            regTextFile.Save();
                        }
                        // Passes the loaded, and possibly rewritten, text so the scanner checks it
                        // without reading the file again.
                        placeholderScanner.ProcessFile(regFile, regTextFile);
                    }
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DeleteTempFolder();
            }
        }

        private void DeleteTempFolder()
        {
            if (parentTempFolder != null)
            {
                // Makes up to 5 attempts at a recursive delete and stops at the first success. If
                // every attempt fails, the folder stays.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        Directory.Delete(parentTempFolder, true);
                        break;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
        }
    }
}

/*
 * Walks a folder tree and renames text, ini and xml files whose contents hold the "[Flex#%" marker
 * by inserting "[Flex#]" before the extension. Files whose target name already exists are left
 * alone and listed in NonRenamedFiles. Renamed files are listed in RenamedFiles by their old
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    internal class PlaceholderScanner
    {
        public List<string> RenamedFiles { get; private set; }
        public List<string> NonRenamedFiles { get; private set; }

        public PlaceholderScanner()
        {
            RenamedFiles = new List<string>();
            NonRenamedFiles = new List<string>();
        }
        public void ProcessFile(string fileName, EncodedTextFile textFile)
        {
            // "\d*" also matches zero digits, so a name already carrying "[Flex#]" is skipped and
            // never renamed twice.
            if (!Regex.IsMatch(Path.GetFileName(fileName), @"\[Flex#\d*\]"))
            {
                if (textFile == null)
                {
                    textFile = new EncodedTextFile(fileName);
                }
                if (textFile.Contents.Contains(@"[Flex#%"))
                {
                    string extension = Path.GetExtension(fileName);

                    // For "C:\s\app.ini" this gives "C:\s\app[Flex#].ini"; a file with no
                    // extension just gets "[Flex#]" appended.
                    string newFileName = string.Format("{0}[Flex#]{1}",
                        Path.ChangeExtension(fileName, null), extension);

                    if (File.Exists(newFileName))
                    {
                        this.NonRenamedFiles.Add(fileName);

                        return;
                    }

                    File.Move(fileName, newFileName);

                    this.RenamedFiles.Add(fileName);
                }
            }
        }

        public void ProcessFile(string fileName)
        {
            // Lowercased so ".INI" or ".Xml" pass the filter too.
            string extension = Path.GetExtension(fileName).ToLower();

            if (extension == ".txt" || extension == ".ini" || extension == ".xml")
            {
                ProcessFile(fileName, null);
            }
        }

        public void ProcessFolder(string folderName)
        {
            // Handles the folder's own files before recursing into each subfolder.
            DirectoryInfo di = new DirectoryInfo(folderName);

            foreach (FileInfo fi in di.GetFiles())
            {
                ProcessFile(fi.FullName);
            }

            foreach (DirectoryInfo subDi in di.GetDirectories())
            {
                ProcessFolder(subDi.FullName);
            }
        }
    }
}

/*
 * Copies import or export items into one destination folder, asking before each overwrite,
 * optionally recording a history version of the replaced file, and then reporting the outcome in a
 * single message box. CopyItems takes a dictionary whose keys are the main items and whose values
 * list every file to copy for that item; ExportItem builds it either from a Flex config file plus
 * its relations or from a UEM setting's xml, related extension and comments. The finally block
 * reads flags set during the loop, so the summary is shown after success, cancel and failure
 * alike. GetRelatedFileExtension chooses the extra file type that travels with a UEM setting.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.Properties;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Renvivan.DEM.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole.ImportExport
{
    internal static class ImportExport
    {
        public static List<string> CopyItems(
            bool isFlexConfig,
            string destinationFolder,
            Dictionary<string, List<string>> itemsToCopy,
            string destinationForLogging,
            bool isExport,
            string exportDestinationRootPath = "",
            int? exportDestinationMaxVersions = null)
        {
            // With one item only Yes/No is offered; with several, Cancel stops the whole run. The
            // default is No or Cancel, so pressing Enter never overwrites.
            MessageBoxButtons buttons = itemsToCopy.Count == 1 ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel;
            MessageBoxDefaultButton defaultButton = itemsToCopy.Count == 1 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button3;

            string lowerVerb = isExport ? "export" : "import";
            string upperVerb = isExport ? "Export" : "Import";

            // The finally block reads these to build the summary, so each early return sets them
            // first.
            bool cancelled = false;
            bool failed = false;
            string itemInError = null;
            string error = null;

            List<string> itemsSuccessfullyCopied = new List<string>();

            try
            {
                // Only the key's file name is used; the overwrite check looks for that name
                // directly in destinationFolder.
                foreach (string file in itemsToCopy.Keys)
                {
                    FileVersionCreator versionCreator = null;

                    string filename = Path.GetFileName(file);
                    string destinationFile = Path.Combine(destinationFolder, filename);

                    if (File.Exists(destinationFile))
                    {
                        DialogResult result = MessageBox.Show(
                            $"File '{filename}' already exists in destination folder{destinationForLogging}.\r\n\r\nDo you want to overwrite it?",
                            "File Exists",
                            buttons,
                            MessageBoxIcon.Question,
                            defaultButton
                        );

                        if (result == DialogResult.No)
                        {
                            // No skips just this item; it is neither copied nor listed as copied.
                            continue;
                        }

                        if (result == DialogResult.Cancel)
                        {
                            cancelled = true;
                            // Returns an empty list even if earlier items were copied; the finally
                            // block still reports those items with a cancel warning.
                            return new List<string>();
                        }

                        // Produce file history version before overwriting unless maxVersions has been set to 0
                        if (isExport ? exportDestinationMaxVersions.HasValue && exportDestinationMaxVersions.Value != 0 : MainForm.Settings.VersionHistory)
                        {
                            // For exports, the destination's own max-versions value decides, and
                            // null or 0 means no version. For imports, the application settings
                            // decide. An empty export root falls back to the application's
                            // RootPath. CreateVersion is called only after every file of the item
                            // has been copied.
                            versionCreator = new FileVersionCreator(exportDestinationRootPath != string.Empty ? exportDestinationRootPath : MainForm.Settings.RootPath, destinationFile, isExport ? exportDestinationMaxVersions.Value : MainForm.Settings.MaxVersions, true);
                        }
                        
                        // Relations are read from the destination file, not the source, so target
                        // files the source no longer relates to are removed too. Delete errors are
                        // swallowed and surface from the copy instead.
                        if (isFlexConfig)
                        {
                            // Attempt to delete existing config file and any relation files
                            try
                            {
                                // Construct new instance to ensure files when looping below reflect the target environment
                                FlexConfigRelatedFileInfo flexConfigRelatedFileInfo = new FlexConfigRelatedFileInfo(destinationFile);

                                // Delete all target environment's existing related files including AMSA config
                                foreach (string relationFile in flexConfigRelatedFileInfo.AllRelations)
                                {
                                    File.Delete(relationFile);
                                }
                            }
                            catch
                            {
                                // Fail silently - we'll let the copy operation generate an error
                            }
                        }
                    }
                    
                    try
                    {
                        // The list includes the main file itself, and every file is copied with
                        // overwrite, because only the main file was confirmed with the user.
                        foreach (string source in itemsToCopy[file])
                        {
                            string itemFilename = Path.GetFileName(source);
                            destinationFile = Path.Combine(destinationFolder, itemFilename);
                            try
                            {
                                File.Copy(source, destinationFile, true);
                            }
                            catch (Exception ex)
                            {
                                failed = true;
                                // itemInError names the main item, while error names the specific
                                // file that failed.
                                itemInError = filename;
                                error = $"file '{itemFilename}' to destination folder{destinationForLogging}:\r\n\r\n{ex.Message}";
                                return new List<string>();
                            }
                        }

                        // Generate version if required
                        if (versionCreator != null)
                        {
                            versionCreator.CreateVersion("", false);
                        }
                        
                        // The bare file name is stored; ExportFlexRepositoryFiles joins it with
                        // its source folder when logging changes.
                        itemsSuccessfullyCopied.Add(filename);
                    }
                    catch (Exception ex)
                    {
                        failed = true;
                        itemInError = filename;
                        error = $"a file to destination folder{destinationForLogging}:\r\n\r\n{ex.Message}";
                        return new List<string>();
                    }
                }

                return itemsSuccessfullyCopied;
            }
            finally
            {
                StringBuilder message = new StringBuilder();

                string itemType = isFlexConfig ? "Flex config file" : "user environment setting";

                MessageBoxIcon icon = MessageBoxIcon.Information;

                // A failure outranks a cancel; after a partial success the error is followed by
                // the list of items already copied.
                if (failed)
                {
                    // At least one item copy failed
                    message.AppendFormat("Failed to {3} {0} '{1}'.\r\n\r\nAn error occurred copying {2}\r\n\r\n{4} aborted.", itemType, itemInError, error, lowerVerb, upperVerb);

                    icon = MessageBoxIcon.Error;
                }
                else if (cancelled && itemsSuccessfullyCopied.Count > 0)
                {
                    // At least one item was copied successfully before the user cancelled
                    message.AppendFormat("{0} cancelled.", upperVerb);
                    icon = MessageBoxIcon.Warning;
                }

                if (itemsSuccessfullyCopied.Count > 0)
                {
                    // Show list of all copied items
                    if (message.Length > 0)
                    {
                        message.Append("\r\n\r\n");
                    }

                    // One item gives "Flex config file has been exported"; three give "Flex config
                    // files have been exported".
                    message.AppendFormat("The following {0}{1} been {2}ed successfully:\r\n\r\n", itemType, itemsSuccessfullyCopied.Count == 1 ? " has" : "s have", lowerVerb);
                    foreach (string item in itemsSuccessfullyCopied)
                    {
                        message.AppendFormat(" - {0}\r\n", item);
                    }
                }

                // Nothing is shown when every prompt was answered No and no error occurred.
                if (message.Length > 0)
                {
                    MessageBox.Show(message.ToString(), $"{upperVerb} Results", MessageBoxButtons.OK, icon);
                }
            }
        }

        /// <summary>
        /// The leading backslash makes the match apply to the whole final folder name,
        /// case-insensitively; e.g. "...\Settings\Reg" gives ".zip". Any other folder gives null,
        /// and ExportFlexRepositoryFiles then copies only the xml and any comments file.
        /// </summary>
        public static string GetRelatedFileExtension(string folder)
        {
            string relatedExtension = null;
            if (folder.EndsWith(@"\Migrate", StringComparison.InvariantCultureIgnoreCase))
            {
                // FlexMigrate
                relatedExtension = ".FlexMigrate";
            }
            else if (folder.EndsWith(@"\Settings\File", StringComparison.InvariantCultureIgnoreCase) ||
                     folder.EndsWith(@"\Settings\MUI", StringComparison.InvariantCultureIgnoreCase) ||
                     folder.EndsWith(@"\Settings\Reg", StringComparison.InvariantCultureIgnoreCase))
            {
                // FlexAppAttach
                relatedExtension = ".zip";
            }

            return relatedExtension;
        }
    }
}

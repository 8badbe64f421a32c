/*
 * Asks the user to confirm deleting either one Flex config file or a mixed selection of files and
 * folders, and reports the choice through DialogResult: Yes for delete, Retry for retire, Cancel
 * otherwise. The single-file constructor takes the path from the tree node's Tag. When related
 * icon, predefined-settings or UEM files exist, the Delete button becomes a two-click flow: the
 * first click swaps the notice for checkboxes, and the second collects the checked paths into
 * RelatedFilesToDelete for the caller. Version history is deleted here, before closing, when that
 * setting is on.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class DeleteConfirmationForm : KryptonForm
    {
        /// <summary>
        /// Set by either constructor and applied in the Load handler, which hides the Retire button
        /// and its explanatory labels.
        /// </summary>
        readonly bool doNotOfferRetireOption;
        readonly bool isMultiDeleteDialog;
        /// <summary>
        /// Filled only on the second Delete click of a single-file dialog; it stays empty for
        /// multi-delete and for files without related content.
        /// </summary>
        readonly List<string> relatedFilesToDelete = new List<string>();
        readonly FlexConfigRelatedFileInfo relatedFileInfo;
        readonly string configFileName;
        /// <summary>
        /// Drives the two-click flow of btnDelete_Click and is cleared when the checkbox step is
        /// shown.
        /// </summary>
        bool isFirstStep = true;

        /// <summary>
        /// Single file delete.
        /// </summary>
        public DeleteConfirmationForm(TreeNode treeNode)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
            // A Tag that isn't a string yields null here because of the as-cast.
            configFileName = treeNode.Tag as string;
            AmpersandHelper.Set(labelTop, $"Are you sure you want to delete Flex config file '{Path.GetFileName(configFileName)}"
            + $"'{VersionHistoryMsg()}?");
            // Retire is withheld when the node is already marked disabled or retired.
            doNotOfferRetireOption = IniTree.IsMarkedAsDisabled(treeNode) || IniTree.IsMarkedAsRetired(treeNode);
            relatedFileInfo = new FlexConfigRelatedFileInfo(configFileName);
        }

        /// <summary>
        /// Multiple files/folders delete.
        /// </summary>
        public DeleteConfirmationForm(int retiredFileCount, int nonRetiredFileCount, int folderCount)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
            isMultiDeleteDialog = true;
            var nonRetiredFilesSelected = nonRetiredFileCount > 0;
            labelR2.Text = "If you delete these Flex config files, any corresponding user profile archives";

            AmpersandHelper.Set(labelTop, $"Are you sure you want to delete Flex config and related files{VersionHistoryMsg()}?");

            // Folders-only means no file of either kind was selected; e.g. counts (0, 0, 2) give
            // "Are you sure you want to delete the selected folders?".
            if (!nonRetiredFilesSelected && folderCount > 0 && retiredFileCount + nonRetiredFileCount == 0)
            {
                // This is a 'folders-only' delete, for this we use a simpler text
                labelTop.Text = "Are you sure you want to delete the selected folder" + (folderCount > 1 ? "s" : "") + @"?";
            }

            // The designer hides labelR0, and only this multi-delete constructor shows it.
            labelR0.Text = RenderCheckedCountText(retiredFileCount, nonRetiredFileCount, folderCount);
            labelR0.Visible = true;
            // Retire is offered only when at least one non-retired file is in the selection.
            doNotOfferRetireOption = !nonRetiredFilesSelected;
        }

        /// <returns>
        /// "1 file and 5 folders selected to delete."
        /// or
        /// "2 files, 3 retired files and 5 folders selected to delete."
        /// </returns>
        static string RenderCheckedCountText(int retiredFileCount, int nonRetiredFileCount, int folderCount)
        {
            // Appends "s" to the whole phrase, so "retired file" becomes "retired files"; zero
            // counts never reach it.
            Func<int, string, string> plural = (n, singular) =>
                n == 1 ? $"{n} {singular}" : $"{n} {singular}s";

            // Parts go in the order non-retired files, retired files, folders, skipping zero
            // counts; e.g. (3, 2, 5) gives "2 files, 3 retired files and 5 folders selected to
            // delete."
            var parts = new List<string>();
            if (nonRetiredFileCount > 0) parts.Add(plural(nonRetiredFileCount, "file"));
            if (retiredFileCount > 0) parts.Add(plural(retiredFileCount, "retired file"));
            if (folderCount > 0) parts.Add(plural(folderCount, "folder"));

            string body;
            switch (parts.Count)
            {
                case 1: body = parts[0]; break;
                case 2: body = $"{parts[0]} and {parts[1]}"; break;
                case 3: body = $"{parts[0]}, {parts[1]} and {parts[2]}"; break;
                // When all three counts are zero there are no parts, and an empty string is
                // returned without the suffix.
                default: return string.Empty;
            }

            return body + @" selected to delete.";
        }

        string VersionHistoryMsg()
        {
            // The same setting decides in btnDelete_Click whether the history is actually deleted.
            return MainForm.Settings.VersionHistory ? " along with version history" : String.Empty;
        }

        public List<string> RelatedFilesToDelete
        {
            get { return relatedFilesToDelete; }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            MainForm.TelemetryManager.TrackDelete();

            // Multi-delete has no related-file step; the caller acts on Yes.
            if (isMultiDeleteDialog)
            {
                DialogResult = DialogResult.Yes;
                Close();
            }
            else
            {
                // relatedFileInfo is created only by the single-file constructor, so it is read
                // only on this non-multi path.
                if (relatedFileInfo.HasAnythingInteresting)
                {
                    if (isFirstStep)
                    {
                        // The first click only switches the dialog to the checkbox step and keeps
                        // it open; the next click performs the delete.
                        isFirstStep = false;
                        SetUpSecondStep();
                        return;
                    }
                    foreach (var cb in new[] { checkBox1, checkBox2, checkBox3 })
                    {
                        // GetCheckBox reveals checkboxes in the order checkBox1, checkBox2,
                        // checkBox3, so the visible ones form a prefix and the first hidden one
                        // ends the scan.
                        if (!cb.Visible)
                        {
                            break;
                        }
                        if (cb.Checked)
                        {
                            // Each Tag holds the list of paths that SetUpSecondStep attached to
                            // that option.
                            var libraryParts = cb.Tag as List<string>;
                            if (libraryParts != null)
                            {
                                relatedFilesToDelete.AddRange(libraryParts);
                            }
                        }
                    }
                }

                DialogResult = DialogResult.Yes;
                if (MainForm.Settings.VersionHistory)
                {
                    // Version history is removed here, before the dialog closes, while the related
                    // files are left to the caller through RelatedFilesToDelete.
                    FileVersionDeleter.DeleteVersioningHistoryForConfigFile(MainForm.Settings.RootPath, configFileName);
                }
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnRetire_Click(object sender, EventArgs e)
        {
            // Retry is how this dialog reports the Retire choice.
            DialogResult = DialogResult.Retry;
            Close();
        }

        private void DeleteConfirmationForm_Load(object sender, EventArgs e)
        {
            if (doNotOfferRetireOption)
            {
                HideRetireInfo();
            }
            // The designer captions are replaced by SetUpSecondStep, which reveals only as many
            // checkboxes as there are related-file kinds.
            checkBox3.Visible = checkBox2.Visible = checkBox1.Visible = false;
        }

        private void HideRetireInfo()
        {
            btnRetire.Visible = labelR4.Visible = labelR3.Visible = labelR2.Visible = labelR1.Visible = false;
        }

        private void SetUpSecondStep()
        {
            // The archive note and the Retire option are hidden while the user chooses related
            // files.
            HideRetireInfo();
            labelTop.Text = $"Please select the related files that also should be deleted:";

            KryptonCheckBox cb;

            // Checkboxes are handed out in the order icon, predefined settings, UEM, so a file
            // with only UEM content gets checkBox1; the icon option starts checked and the others
            // start unchecked.
            if (relatedFileInfo.HasIcon)
            {
                cb = GetCheckBox();
                cb.Tag = new List<string>(new[] { relatedFileInfo.IconFile });
                cb.Text = "Icon file";
                cb.Checked = true;
            }

            if (relatedFileInfo.HasPredefinedSettings)
            {
                cb = GetCheckBox();
                cb.Tag = relatedFileInfo.PredefinedZips;
                cb.Text = "Predefined Settings";
            }

            if (relatedFileInfo.HasUem)
            {
                cb = GetCheckBox();
                cb.Tag = relatedFileInfo.UemZips;
                // e.g. with both files and registry definitions in two zips the caption is "User
                // Environment 'Files and Folders' and 'Registry Settings' definitions".
                StringBuilder sb = new StringBuilder();
                sb.Append("User Environment ");
                if (relatedFileInfo.HasUemFiles) sb.Append("'Files and Folders'");
                if (relatedFileInfo.HasUemRegistry)
                {
                    if (relatedFileInfo.HasUemFiles) sb.Append(" and ");
                    sb.Append("'Registry Settings'");
                }
                sb.Append(" definition");
                if (relatedFileInfo.UemZips.Count > 1) sb.Append("s");
                cb.Text = sb.ToString();
            }
        }

        /// <summary>
        /// Get a checkbox that is currently unused
        /// </summary>
        private KryptonCheckBox GetCheckBox()
        {
            // The form has three checkboxes; once all are visible, the new checkbox returned below
            // is not added to the form.
            foreach (var cb in new[] { checkBox1, checkBox2, checkBox3 })
            {
                if (!cb.Visible)
                {
                    cb.Visible = true;
                    return cb;
                }
            }
            return new KryptonCheckBox();
        }
    }
}

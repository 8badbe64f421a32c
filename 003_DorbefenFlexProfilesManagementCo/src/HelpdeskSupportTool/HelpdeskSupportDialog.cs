/*
 * Lists every entry of the shared Triple.Triples collection and lets the user add, edit, duplicate
 * or remove entries. OK persists through config.Save(). Add and Duplicate build a triple before
 * the details dialog opens. EditTriple drops such a new triple from Triple.Triples by ID when the
 * dialog is not confirmed, and otherwise rebuilds the list. FillList always rebuilds the whole
 * list from Triple.Triples, marking the triple just handled as selected. Removal goes through
 * config.RemoveEntry.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    /// <summary>
    /// Edits the Helpdesk Support Tool configuration: the list of profile archive paths, each with
    /// its backup and log file paths (a Triple). OK saves the configuration file.
    /// </summary>
    public class HelpdeskSupportDialog : KryptonForm
    {
        private readonly ConfigFile config;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private ListView listPaths;
        private ColumnHeader columnLabel;
        private ColumnHeader columnProfileArchive;
        private ColumnHeader columnBackup;
        private ColumnHeader columnLogFile;
        private KryptonCheckBox cbUseLabels;
        private KryptonButton btnAdd;
        private KryptonButton btnEdit;
        private KryptonButton btnDuplicate;
        private KryptonButton btnRemove;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public HelpdeskSupportDialog(ConfigFile config)
        {
            this.config = config;

            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);

            // The checkbox starts from Triple.UsingLabels. Unchecking it clears all labels through
            // Triple.ClearLabels, and then the list is rebuilt with the same selection kept.
            cbUseLabels.Checked = Triple.UsingLabels;
            cbUseLabels.CheckedChanged += (_, __) =>
            {
                if (!cbUseLabels.Checked)
                {
                    Triple.ClearLabels();
                }
                FillList(SelectedTriple);
            };
            FillList(null);
        }

        private Triple SelectedTriple
        {
            // Null unless exactly one row is selected; MultiSelect is off, so that row is the only
            // selection.
            get { return listPaths.SelectedItems.Count == 1 ? listPaths.SelectedItems[0].Tag as Triple : null; }
        }

        private void FillList(Triple select)
        {
            listPaths.Items.Clear();
            foreach (Triple triple in Triple.Triples.Values)
            {
                var item = listPaths.Items.Add(triple.Label ?? string.Empty);
                item.SubItems.Add(triple.ProfileArchivePath.Path);
                item.SubItems.Add(triple.ProfileArchiveBackupPath?.Path ?? string.Empty);
                item.SubItems.Add(triple.LogFilePath?.Path ?? string.Empty);
                item.Tag = triple;
                // Matching is by reference, so only the very triple that was passed in is selected
                // again.
                item.Selected = triple == select;
            }
            // A width of 0 hides the Label column while labels are not in use.
            columnLabel.Width = cbUseLabels.Checked ? 100 : 0;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Edit, Duplicate and Remove need a selected row; this also runs on every selection
            // change of the list.
            btnEdit.Enabled = btnDuplicate.Enabled = btnRemove.Enabled = SelectedTriple != null;
        }

        /// <summary>
        /// A new triple that is not confirmed leaves the list again.
        /// </summary>
        private void EditTriple(Triple triple, bool isNew)
        {
            // The details dialog shows label editing only when the checkbox here is checked.
            using (var dialog = new HelpdeskSupportDetailsDialog(triple) { UsingLabels = cbUseLabels.Checked })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    if (isNew)
                    {
                        Triple.Triples.Remove(triple.ID);
                    }
                    return;
                }
            }
            // Rebuilt only after OK, so the edited values show and the triple stays selected.
            FillList(triple);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            EditTriple(Triple.Create(), true);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Double-clicking the list also routes here, so an empty selection must be ignored.
            if (SelectedTriple != null)
            {
                EditTriple(SelectedTriple, false);
            }
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            if (SelectedTriple != null)
            {
                EditTriple(Triple.Duplicate(SelectedTriple), true);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Triple triple = SelectedTriple;
            // Button2 makes No the default answer.
            if (triple != null && MessageBox.Show(string.Format("Remove profile archive path '{0}'?", triple.ProfileArchivePath.Path),
                "Remove path?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                config.RemoveEntry(triple);
                FillList(null);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When Save returns false the dialog stays open.
            if (config.Save())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.listPaths = new ListView();
            this.columnLabel = new ColumnHeader();
            this.columnProfileArchive = new ColumnHeader();
            this.columnBackup = new ColumnHeader();
            this.columnLogFile = new ColumnHeader();
            this.cbUseLabels = new KryptonCheckBox();
            this.btnAdd = new KryptonButton();
            this.btnEdit = new KryptonButton();
            this.btnDuplicate = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.listPaths);
            this.kryptonPanel.Controls.Add(this.cbUseLabels);
            this.kryptonPanel.Controls.Add(this.btnAdd);
            this.kryptonPanel.Controls.Add(this.btnEdit);
            this.kryptonPanel.Controls.Add(this.btnDuplicate);
            this.kryptonPanel.Controls.Add(this.btnRemove);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(684, 301);
            this.kryptonPanel.TabIndex = 0;
            // 
            // listPaths
            // 
            this.listPaths.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listPaths.Columns.AddRange(new[] { this.columnLabel, this.columnProfileArchive, this.columnBackup, this.columnLogFile });
            this.listPaths.FullRowSelect = true;
            this.listPaths.HideSelection = false;
            this.listPaths.Location = new System.Drawing.Point(12, 12);
            this.listPaths.MultiSelect = false;
            this.listPaths.Name = "listPaths";
            this.listPaths.Size = new System.Drawing.Size(564, 244);
            this.listPaths.TabIndex = 0;
            this.listPaths.View = View.Details;
            this.listPaths.SelectedIndexChanged += (_, __) => UpdateButtons();
            this.listPaths.DoubleClick += new EventHandler(this.btnEdit_Click);
            this.columnLabel.Text = "Label";
            this.columnProfileArchive.Text = "Profile archive path";
            this.columnProfileArchive.Width = 200;
            this.columnBackup.Text = "Profile archive backup path";
            this.columnBackup.Width = 180;
            this.columnLogFile.Text = "Log file path";
            this.columnLogFile.Width = 180;
            // 
            // cbUseLabels
            // 
            this.cbUseLabels.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbUseLabels.Location = new System.Drawing.Point(12, 266);
            this.cbUseLabels.Name = "cbUseLabels";
            this.cbUseLabels.Size = new System.Drawing.Size(200, 20);
            this.cbUseLabels.TabIndex = 5;
            this.cbUseLabels.Values.Text = "Use labels";
            // 
            // btnAdd, btnEdit, btnDuplicate, btnRemove
            // 
            int top = 12;
            foreach (var button in new[] { this.btnAdd, this.btnEdit, this.btnDuplicate, this.btnRemove })
            {
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                button.ButtonStyle = ButtonStyle.Standalone;
                button.Location = new System.Drawing.Point(582, top);
                button.Size = new System.Drawing.Size(90, 25);
                top += 31;
            }
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Values.Text = "&Add...";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Values.Text = "&Edit...";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.TabIndex = 3;
            this.btnDuplicate.Values.Text = "D&uplicate...";
            this.btnDuplicate.Click += new EventHandler(this.btnDuplicate_Click);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Values.Text = "&Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(486, 264);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(582, 264);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // HelpdeskSupportDialog
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 301);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.Name = "HelpdeskSupportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Helpdesk Support Tool Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

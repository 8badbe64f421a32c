/*
 * Shows a dialog listing settings that failed to delete, each with its error message in a
 * two-column list. The short constructor builds the title from the setting type and asks for Find
 * References only when the type is exactly "Condition Set", compared case-sensitively. The long
 * constructor fills the list and tags each row whose message equals InUseConditionSet. Selecting a
 * tagged row enables Find References, which opens ConditionSetUsageDialog for that row's name
 * against MainForm.Settings. OK closes with DialogResult.OK and Escape with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public class DeleteError : Form
    {
        /// <summary>
        /// Error text that marks a row as a condition set still in use; only an exact match tags
        /// the row and can later enable Find References.
        /// </summary>
        public const string InUseConditionSet = "In use by other settings";
        private const string ConditionSetTypeName = "Condition Set";
        private const string DefaultFailureDescription = "could not be deleted";

        private IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel;
        private ListView listViewMultiDeleteFailures;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnFindReferences;

        /// <summary>
        /// For "Condition Set" this gives the title "Error deleting Condition Set" with Find
        /// References requested; any other type, null included, hides it.
        /// </summary>
        public DeleteError(string settingType, Dictionary<string, string> failures)
            : this(
                $"Error deleting {settingType}",
                failures,
                IsConditionSet(settingType),
                DefaultFailureDescription)
        {
        }

        public DeleteError(string title, Dictionary<string, string> failures, bool showFindReferences, string failureDescription)
        {
            InitializeComponent();

            Text = title;
            // Takes the size set by InitializeComponent as the floor, so the dialog can grow but
            // not shrink below it.
            MinimumSize = Size;

            ConfigureFindReferences(showFindReferences);

            if (failures != null)
            {
                // Zero or one failure both read "item"; only two or more give "items".
                string plural = failures.Count > 1 ? "items" : "item";
                kryptonLabel.Values.Text = "The following " + plural + " " + failureDescription + ":";
                foreach (KeyValuePair<string, string> entry in failures)
                {
                    // The key fills the Setting Name column and becomes the row's Text, which Find
                    // References passes on; the value fills the Error column.
                    ListViewItem item = new ListViewItem(new[] { entry.Key, entry.Value });
                    if (entry.Value == InUseConditionSet)
                    {
                        item.Tag = InUseConditionSet;
                    }
                    listViewMultiDeleteFailures.Items.Add(item);
                }
            }
        }

        private static bool IsConditionSet(string settingType)
        {
            return string.Equals(settingType, ConditionSetTypeName, StringComparison.Ordinal);
        }

        private void ConfigureFindReferences(bool showFindReferences)
        {
            btnFindReferences.Visible = showFindReferences;
            // Starts disabled whether shown or not; only selecting a tagged row enables it.
            btnFindReferences.Enabled = false;

            if (btnFindReferences.Visible)
            {
                listViewMultiDeleteFailures.ItemSelectionChanged += ListViewMultiDeleteFailures_ItemSelectionChanged;
                btnFindReferences.Click += BtnFindReferences_Click;
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnFindReferences_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; with none the click does
            // nothing.
            if (listViewMultiDeleteFailures.SelectedItems.Count == 1)
            {
                using (ConditionSetUsageDialog fromDialog = new ConditionSetUsageDialog(listViewMultiDeleteFailures.SelectedItems[0].Text, MainForm.Settings))
                {
                    fromDialog.CheckReason = "delete";
                    fromDialog.ShowDialog();
                }
            }
        }

        private void ListViewMultiDeleteFailures_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Rows without a tag have a null Tag, which compares unequal and disables the button.
            btnFindReferences.Enabled = e.Item.Tag?.ToString() == InUseConditionSet;
        }

        /// <summary>
        /// KeyPreview lets the form see Escape before the focused control, so it cancels from
        /// anywhere in the dialog.
        /// </summary>
        private void MultiSelectDelete_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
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
            kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            kryptonLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            listViewMultiDeleteFailures = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            flowLayoutPanelButtons = new FlowLayoutPanel();
            btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnFindReferences = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel)).BeginInit();
            kryptonPanel.SuspendLayout();
            flowLayoutPanelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel
            // 
            kryptonPanel.Controls.Add(listViewMultiDeleteFailures);
            kryptonPanel.Controls.Add(flowLayoutPanelButtons);
            kryptonPanel.Controls.Add(kryptonLabel);
            kryptonPanel.Dock = DockStyle.Fill;
            kryptonPanel.Location = new System.Drawing.Point(0, 0);
            kryptonPanel.Name = "kryptonPanel";
            kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            kryptonPanel.Size = new System.Drawing.Size(400, 300);
            kryptonPanel.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            kryptonPanel.TabIndex = 0;
            // 
            // kryptonLabel
            // 
            kryptonLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            kryptonLabel.Name = "kryptonLabel";
            kryptonLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonLabel.Location = new System.Drawing.Point(4, 4);
            kryptonLabel.Size = new System.Drawing.Size(400, 40);
            kryptonLabel.TabIndex = 0;
            kryptonLabel.Text = "The following item could not be deleted:";
            kryptonLabel.Values.ExtraText = "";
            kryptonLabel.Values.Image = null;
            kryptonLabel.Values.Text = "The following item could not be deleted:";
            // 
            // listViewMultiDeleteFailures
            // 
            listViewMultiDeleteFailures.Columns.AddRange(new ColumnHeader[] {
            columnHeader1,
            columnHeader2});
            listViewMultiDeleteFailures.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            listViewMultiDeleteFailures.FullRowSelect = true;
            listViewMultiDeleteFailures.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewMultiDeleteFailures.HideSelection = false;
            listViewMultiDeleteFailures.MultiSelect = false;
            listViewMultiDeleteFailures.Name = "listViewMultiDeleteFailures";
            listViewMultiDeleteFailures.TabIndex = 1;
            listViewMultiDeleteFailures.Location = new System.Drawing.Point(4, 30);
            listViewMultiDeleteFailures.Size = new System.Drawing.Size(390, 235);
            listViewMultiDeleteFailures.UseCompatibleStateImageBehavior = false;
            listViewMultiDeleteFailures.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Setting Name";
            columnHeader1.Width = 174;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Error";
            columnHeader2.Width = 200;
            // 
            // flowLayoutPanelButtons
            // 
            flowLayoutPanelButtons.AutoSize = true;
            flowLayoutPanelButtons.Controls.Add(btnOk);
            flowLayoutPanelButtons.Controls.Add(btnFindReferences);
            flowLayoutPanelButtons.Dock = DockStyle.Bottom;
            flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            flowLayoutPanelButtons.Padding = new System.Windows.Forms.Padding(2);
            flowLayoutPanelButtons.TabIndex = 3;
            flowLayoutPanelButtons.BackColor = System.Drawing.Color.FromArgb(214, 228, 245);
            // 
            // btnOk
            // 
            btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnOk.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(303, 5);
            btnOk.Name = "btnOk";
            btnOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnOk.Size = new System.Drawing.Size(90, 25);
            btnOk.TabIndex = 3;
            btnOk.Text = "&OK";
            btnOk.Values.ExtraText = "";
            btnOk.Values.Image = null;
            btnOk.Values.ImageStates.ImageCheckedNormal = null;
            btnOk.Values.ImageStates.ImageCheckedPressed = null;
            btnOk.Values.ImageStates.ImageCheckedTracking = null;
            btnOk.Values.Text = "&OK";
            btnOk.Click += BtnOk_Click;
            // 
            // btnFindReferences
            // 
            btnFindReferences.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnFindReferences.Enabled = false;
            btnFindReferences.Location = new System.Drawing.Point(177, 5);
            btnFindReferences.Name = "btnFindReferences";
            btnFindReferences.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnFindReferences.Size = new System.Drawing.Size(120, 25);
            btnFindReferences.TabIndex = 2;
            btnFindReferences.Text = "&Find References";
            btnFindReferences.Values.ExtraText = "";
            btnFindReferences.Values.Image = null;
            btnFindReferences.Values.ImageStates.ImageCheckedNormal = null;
            btnFindReferences.Values.ImageStates.ImageCheckedPressed = null;
            btnFindReferences.Values.ImageStates.ImageCheckedTracking = null;
            btnFindReferences.Values.Text = "&Find References";
            btnFindReferences.Visible = false;
            // 
            // DeleteError
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(kryptonPanel);
            ClientSize = new System.Drawing.Size(420, 340);
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(420, 340);
            Name = "DeleteError";
            Text = "Deletion Errors";
            KeyPreview = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            KeyDown += MultiSelectDelete_KeyDown;
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel)).EndInit();
            kryptonPanel.ResumeLayout(false);
            kryptonPanel.PerformLayout();
            flowLayoutPanelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

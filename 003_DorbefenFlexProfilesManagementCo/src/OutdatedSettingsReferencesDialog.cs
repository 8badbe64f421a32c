/*
 * Shows the config files whose built-in settings references are outdated and asks whether to
 * upgrade them. The caller passes one ReferenceRow per file to the constructor, which writes a
 * count-based header, adds one list row per entry and sizes the columns. The answer comes back as
 * DialogResult: Enter maps to Upgrade through AcceptButton and Escape to Cancel through
 * CancelButton.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Lists the config files that reference outdated built-in settings; Upgrade closes with Yes,
    /// Cancel with Cancel.
    /// </summary>
    public class OutdatedSettingsReferencesDialog : KryptonForm
    {
        /// <summary>
        /// One listed config file: its path below the general (or silo) folder, its name and the
        /// built-in settings it references.
        /// </summary>
        public sealed class ReferenceRow
        {
            public ReferenceRow(string relativeFilePath, string configFileDisplayName, string description)
            {
                RelativeFilePath = relativeFilePath;
                ConfigFileDisplayName = configFileDisplayName;
                Description = description;
            }

            public string RelativeFilePath { get; private set; }
            public string ConfigFileDisplayName { get; private set; }
            public string Description { get; private set; }
        }

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelHeader;
        private ListView listReferences;
        private ColumnHeader columnPath;
        private ColumnHeader columnConfigFile;
        private ColumnHeader columnSettings;
        private KryptonButton btnUpgrade;
        private KryptonButton btnCancel;

        public OutdatedSettingsReferencesDialog(List<ReferenceRow> rows)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            // The two plural suffixes move in opposite directions: a count of 1 gives "1 config
            // file references", 3 gives "3 config files reference", and an empty list gives "0
            // config files reference".
            AmpersandHelper.Set(labelHeader, string.Format("{0} config file{1} reference{2} outdated built-in settings. Do you want to upgrade the references?",
                rows.Count, rows.Count == 1 ? string.Empty : "s", rows.Count == 1 ? "s" : string.Empty));
            foreach (ReferenceRow row in rows)
            {
                // The subitem order must match the column order Path, Config File, Built-in
                // Settings set up in InitializeComponent.
                listReferences.Items.Add(new ListViewItem(new[] { row.RelativeFilePath, row.ConfigFileDisplayName, row.Description }));
            }
            // This runs after all rows are added so each column fits its widest entry, and a
            // header wider than every entry can be cut off.
            listReferences.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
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
            this.labelHeader = new KryptonLabel();
            this.listReferences = new ListView();
            this.columnPath = new ColumnHeader();
            this.columnConfigFile = new ColumnHeader();
            this.columnSettings = new ColumnHeader();
            this.btnUpgrade = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelHeader);
            this.kryptonPanel.Controls.Add(this.listReferences);
            this.kryptonPanel.Controls.Add(this.btnUpgrade);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(624, 321);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelHeader
            // 
            this.labelHeader.LabelStyle = LabelStyle.NormalControl;
            this.labelHeader.Location = new System.Drawing.Point(9, 9);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(600, 20);
            this.labelHeader.TabIndex = 3;
            // 
            // listReferences
            // 
            this.listReferences.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listReferences.Columns.AddRange(new[] { this.columnPath, this.columnConfigFile, this.columnSettings });
            this.listReferences.FullRowSelect = true;
            this.listReferences.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listReferences.Location = new System.Drawing.Point(12, 35);
            this.listReferences.Name = "listReferences";
            this.listReferences.Size = new System.Drawing.Size(600, 243);
            this.listReferences.TabIndex = 0;
            this.listReferences.View = View.Details;
            this.columnPath.Text = "Path";
            this.columnConfigFile.Text = "Config File";
            this.columnSettings.Text = "Built-in Settings";
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnUpgrade.ButtonStyle = ButtonStyle.Standalone;
            this.btnUpgrade.DialogResult = DialogResult.Yes;
            this.btnUpgrade.Location = new System.Drawing.Point(426, 286);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(90, 25);
            this.btnUpgrade.TabIndex = 1;
            this.btnUpgrade.Values.Text = "&Upgrade";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(522, 286);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // OutdatedSettingsReferencesDialog
            // 
            this.AcceptButton = this.btnUpgrade;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 321);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.Name = "OutdatedSettingsReferencesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Built-in Settings References";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

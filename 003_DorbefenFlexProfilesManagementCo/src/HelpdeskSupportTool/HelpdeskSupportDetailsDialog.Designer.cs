using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    partial class HelpdeskSupportDetailsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelGeneralSettings = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.lblLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.comboLabel = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.btnLogFile = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnProfileArchiveBackup = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnProfileArchive = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.txtLogFile = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.txtProfileArchive = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.buttonSpec = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.contextMenu = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItem2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.cbLogFile = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.cbProfileArchiveBackup = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.lblProfileArchive = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtProfileArchiveBackup = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelGeneralSettings)).BeginInit();
            this.panelGeneralSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.panelGeneralSettings);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel2.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel2.Size = new System.Drawing.Size(784, 138);
            this.kryptonPanel2.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel2.TabIndex = 2;
            // 
            // panelGeneralSettings
            // 
            this.panelGeneralSettings.AutoSize = true;
            this.panelGeneralSettings.Controls.Add(this.lblLabel);
            this.panelGeneralSettings.Controls.Add(this.comboLabel);
            this.panelGeneralSettings.Controls.Add(this.btnLogFile);
            this.panelGeneralSettings.Controls.Add(this.btnProfileArchiveBackup);
            this.panelGeneralSettings.Controls.Add(this.btnProfileArchive);
            this.panelGeneralSettings.Controls.Add(this.txtLogFile);
            this.panelGeneralSettings.Controls.Add(this.txtProfileArchive);
            this.panelGeneralSettings.Controls.Add(this.cbLogFile);
            this.panelGeneralSettings.Controls.Add(this.cbProfileArchiveBackup);
            this.panelGeneralSettings.Controls.Add(this.lblProfileArchive);
            this.panelGeneralSettings.Controls.Add(this.txtProfileArchiveBackup);
            this.panelGeneralSettings.Controls.Add(this.btnOK);
            this.panelGeneralSettings.Controls.Add(this.btnCancel);
            this.panelGeneralSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGeneralSettings.Location = new System.Drawing.Point(0, 0);
            this.panelGeneralSettings.Name = "panelGeneralSettings";
            this.panelGeneralSettings.Padding = new System.Windows.Forms.Padding(4);
            this.panelGeneralSettings.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelGeneralSettings.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.panelGeneralSettings.Size = new System.Drawing.Size(784, 138);
            this.panelGeneralSettings.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.panelGeneralSettings.TabIndex = 4;
            // 
            // lblLabel
            // 
            this.lblLabel.LabelStyle = LabelStyle.NormalControl;
            this.lblLabel.Location = new System.Drawing.Point(12, 110);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblLabel.Size = new System.Drawing.Size(42, 20);
            this.lblLabel.TabIndex = 8;
            this.lblLabel.Target = this.comboLabel;
            this.lblLabel.Text = "L&abel:";
            this.lblLabel.Values.ExtraText = "";
            this.lblLabel.Values.Image = null;
            this.lblLabel.Values.Text = "L&abel:";
            // 
            // comboLabel
            // 
            this.comboLabel.DropBackStyle = PaletteBackStyle.ControlClient;
            this.comboLabel.DropButtonStyle = ButtonStyle.InputControl;
            this.comboLabel.DropDownWidth = 138;
            this.comboLabel.InputControlStyle = InputControlStyle.Standalone;
            this.comboLabel.ItemStyle = ButtonStyle.ListItem;
            this.comboLabel.Location = new System.Drawing.Point(60, 109);
            this.comboLabel.Name = "comboLabel";
            this.comboLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.comboLabel.Size = new System.Drawing.Size(138, 21);
            this.comboLabel.Sorted = true;
            this.comboLabel.TabIndex = 9;
            // 
            // btnLogFile
            // 
            this.btnLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogFile.ButtonStyle = ButtonStyle.Standalone;
            this.btnLogFile.Location = new System.Drawing.Point(687, 72);
            this.btnLogFile.Name = "btnLogFile";
            this.btnLogFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnLogFile.Size = new System.Drawing.Size(90, 25);
            this.btnLogFile.TabIndex = 7;
            this.btnLogFile.Text = "Brow&se...";
            this.btnLogFile.Values.ExtraText = "";
            this.btnLogFile.Values.Image = null;
            this.btnLogFile.Values.ImageStates.ImageCheckedNormal = null;
            this.btnLogFile.Values.ImageStates.ImageCheckedPressed = null;
            this.btnLogFile.Values.ImageStates.ImageCheckedTracking = null;
            this.btnLogFile.Values.Text = "Brow&se...";
            this.btnLogFile.Click += new System.EventHandler(this.btnLogFile_Click);
            // 
            // btnProfileArchiveBackup
            // 
            this.btnProfileArchiveBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProfileArchiveBackup.ButtonStyle = ButtonStyle.Standalone;
            this.btnProfileArchiveBackup.Location = new System.Drawing.Point(687, 41);
            this.btnProfileArchiveBackup.Name = "btnProfileArchiveBackup";
            this.btnProfileArchiveBackup.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnProfileArchiveBackup.Size = new System.Drawing.Size(90, 25);
            this.btnProfileArchiveBackup.TabIndex = 4;
            this.btnProfileArchiveBackup.Text = "Bro&wse...";
            this.btnProfileArchiveBackup.Values.ExtraText = "";
            this.btnProfileArchiveBackup.Values.Image = null;
            this.btnProfileArchiveBackup.Values.ImageStates.ImageCheckedNormal = null;
            this.btnProfileArchiveBackup.Values.ImageStates.ImageCheckedPressed = null;
            this.btnProfileArchiveBackup.Values.ImageStates.ImageCheckedTracking = null;
            this.btnProfileArchiveBackup.Values.Text = "Bro&wse...";
            this.btnProfileArchiveBackup.Click += new System.EventHandler(this.btnProfileArchiveBackup_Click);
            // 
            // btnProfileArchive
            // 
            this.btnProfileArchive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProfileArchive.ButtonStyle = ButtonStyle.Standalone;
            this.btnProfileArchive.Location = new System.Drawing.Point(687, 10);
            this.btnProfileArchive.Name = "btnProfileArchive";
            this.btnProfileArchive.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnProfileArchive.Size = new System.Drawing.Size(90, 25);
            this.btnProfileArchive.TabIndex = 1;
            this.btnProfileArchive.Text = "B&rowse...";
            this.btnProfileArchive.Values.ExtraText = "";
            this.btnProfileArchive.Values.Image = null;
            this.btnProfileArchive.Values.ImageStates.ImageCheckedNormal = null;
            this.btnProfileArchive.Values.ImageStates.ImageCheckedPressed = null;
            this.btnProfileArchive.Values.ImageStates.ImageCheckedTracking = null;
            this.btnProfileArchive.Values.Text = "B&rowse...";
            this.btnProfileArchive.Click += new System.EventHandler(this.btnProfileArchive_Click);
            // 
            // txtLogFile
            // 
            this.txtLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogFile.InputControlStyle = InputControlStyle.Standalone;
            this.txtLogFile.Location = new System.Drawing.Point(197, 74);
            this.txtLogFile.Name = "txtLogFile";
            this.txtLogFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtLogFile.Size = new System.Drawing.Size(484, 20);
            this.txtLogFile.TabIndex = 6;
            this.txtLogFile.Enter += new System.EventHandler(this.txtPathTextBox_Enter);
            this.txtLogFile.Leave += new System.EventHandler(this.txtPathTextBox_Leave);
            // 
            // txtProfileArchive
            // 
            this.txtProfileArchive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProfileArchive.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {this.buttonSpec});
            this.txtProfileArchive.InputControlStyle = InputControlStyle.Standalone;
            this.txtProfileArchive.Location = new System.Drawing.Point(197, 12);
            this.txtProfileArchive.Name = "txtProfileArchive";
            this.txtProfileArchive.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtProfileArchive.Size = new System.Drawing.Size(484, 20);
            this.txtProfileArchive.TabIndex = 0;
            this.txtProfileArchive.Enter += new System.EventHandler(this.txtPathTextBox_Enter);
            this.txtProfileArchive.Leave += new System.EventHandler(this.txtPathTextBox_Leave);
            // 
            // buttonSpec
            // 
            this.buttonSpec.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.buttonSpec.ExtraText = "";
            this.buttonSpec.Image = null;
            this.buttonSpec.KryptonContextMenu = this.contextMenu;
            this.buttonSpec.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.buttonSpec.Text = "";
            this.buttonSpec.Type = ComponentFactory.Krypton.Toolkit.PaletteButtonSpecStyle.Context;
            this.buttonSpec.UniqueName = "753252F9CBFF4C0B753252F9CBFF4C0B";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems2});
            this.contextMenu.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.contextMenu.Tag = null;
            // 
            // kryptonContextMenuItems2
            // 
            this.kryptonContextMenuItems2.ImageColumn = false;
            this.kryptonContextMenuItems2.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem2});
            // 
            // kryptonContextMenuItem2
            // 
            this.kryptonContextMenuItem2.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control)));
            this.kryptonContextMenuItem2.Text = "Insert \'[UserFolder]\' placeholder";
            this.kryptonContextMenuItem2.Click += new System.EventHandler(this.InsertUserFolderPlaceHolder);
            // 
            // cbLogFile
            // 
            this.cbLogFile.LabelStyle = LabelStyle.NormalControl;
            this.cbLogFile.Location = new System.Drawing.Point(17, 74);
            this.cbLogFile.Name = "cbLogFile";
            this.cbLogFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.cbLogFile.Size = new System.Drawing.Size(94, 20);
            this.cbLogFile.TabIndex = 5;
            this.cbLogFile.Text = "&Log file path:";
            this.cbLogFile.Values.ExtraText = "";
            this.cbLogFile.Values.Image = null;
            this.cbLogFile.Values.Text = "&Log file path:";
            this.cbLogFile.CheckedChanged += new System.EventHandler(this.cbLogFile_CheckedChanged);
            // 
            // cbProfileArchiveBackup
            // 
            this.cbProfileArchiveBackup.LabelStyle = LabelStyle.NormalControl;
            this.cbProfileArchiveBackup.Location = new System.Drawing.Point(17, 43);
            this.cbProfileArchiveBackup.Name = "cbProfileArchiveBackup";
            this.cbProfileArchiveBackup.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.cbProfileArchiveBackup.Size = new System.Drawing.Size(174, 20);
            this.cbProfileArchiveBackup.TabIndex = 2;
            this.cbProfileArchiveBackup.Text = "Profile archive &backup path:";
            this.cbProfileArchiveBackup.Values.ExtraText = "";
            this.cbProfileArchiveBackup.Values.Image = null;
            this.cbProfileArchiveBackup.Values.Text = "Profile archive &backup path:";
            this.cbProfileArchiveBackup.CheckedChanged += new System.EventHandler(this.cbProfileArchiveBackup_CheckedChanged);
            // 
            // lblProfileArchive
            // 
            this.lblProfileArchive.LabelStyle = LabelStyle.NormalControl;
            this.lblProfileArchive.Location = new System.Drawing.Point(12, 12);
            this.lblProfileArchive.Name = "lblProfileArchive";
            this.lblProfileArchive.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblProfileArchive.Size = new System.Drawing.Size(118, 20);
            this.lblProfileArchive.TabIndex = 4;
            this.lblProfileArchive.Target = this.txtProfileArchive;
            this.lblProfileArchive.Text = "&Profile archive path:";
            this.lblProfileArchive.Values.ExtraText = "";
            this.lblProfileArchive.Values.Image = null;
            this.lblProfileArchive.Values.Text = "&Profile archive path:";
            // 
            // txtProfileArchiveBackup
            // 
            this.txtProfileArchiveBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProfileArchiveBackup.InputControlStyle = InputControlStyle.Standalone;
            this.txtProfileArchiveBackup.Location = new System.Drawing.Point(197, 43);
            this.txtProfileArchiveBackup.Name = "txtProfileArchiveBackup";
            this.txtProfileArchiveBackup.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtProfileArchiveBackup.Size = new System.Drawing.Size(484, 20);
            this.txtProfileArchiveBackup.TabIndex = 3;
            this.txtProfileArchiveBackup.Enter += new System.EventHandler(this.txtPathTextBox_Enter);
            this.txtProfileArchiveBackup.Leave += new System.EventHandler(this.txtPathTextBox_Leave);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(591, 106);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(687, 106);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem1});
            // 
            // kryptonContextMenuItem1
            // 
            this.kryptonContextMenuItem1.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuItem1.Text = "Menu Item";
            // 
            // toolTip
            // 
            this.toolTip.UseAnimation = false;
            this.toolTip.UseFading = false;
            // 
            // HelpdeskSupportDetailsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 138);
            this.Controls.Add(this.kryptonPanel2);
            this.MaximumSize = new System.Drawing.Size(2502, 177);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(502, 177);
            this.Name = "HelpdeskSupportDetailsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Helpdesk Support Tool Paths";
            this.Shown += new System.EventHandler(this.HelpdeskSupportDetailsDialog_Shown);
            this.Move += new System.EventHandler(this.HelpdeskSupportDetailsDialog_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HelpdeskSupportDetailsDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelGeneralSettings)).EndInit();
            this.panelGeneralSettings.ResumeLayout(false);
            this.panelGeneralSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private KryptonPanel kryptonPanel2;
        private KryptonPanel panelGeneralSettings;
        private KryptonButton btnProfileArchive;
        private KryptonTextBox txtLogFile;
        private KryptonTextBox txtProfileArchive;
        private KryptonCheckBox cbLogFile;
        private KryptonCheckBox cbProfileArchiveBackup;
        private KryptonLabel lblProfileArchive;
        private KryptonTextBox txtProfileArchiveBackup;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private KryptonButton btnLogFile;
        private KryptonButton btnProfileArchiveBackup;

        private KryptonLabel lblLabel;
        private KryptonComboBox comboLabel;

        private ButtonSpecAny buttonSpec;
        private KryptonContextMenu contextMenu;
        private KryptonContextMenuItems kryptonContextMenuItems1;
        private KryptonContextMenuItem kryptonContextMenuItem1;
        private KryptonContextMenuItems kryptonContextMenuItems2;
        private KryptonContextMenuItem kryptonContextMenuItem2;

        private System.Windows.Forms.ToolTip toolTip;
    }
}

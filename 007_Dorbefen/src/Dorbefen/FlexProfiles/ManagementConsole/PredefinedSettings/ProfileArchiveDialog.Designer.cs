using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    internal partial class ProfileArchiveDialog
    {
        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnCancel = new KryptonButton();
            this.labelDone = new KryptonLabel();
            this.labelTitle = new KryptonLabel();
            this.labelFull2 = new KryptonLabel();
            this.labelFull1 = new KryptonLabel();
            this.btnAddDefaultFolders = new KryptonButton();
            this.btnDone = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.labelDone);
            this.kryptonPanel1.Controls.Add(this.labelTitle);
            this.kryptonPanel1.Controls.Add(this.labelFull2);
            this.kryptonPanel1.Controls.Add(this.labelFull1);
            this.kryptonPanel1.Controls.Add(this.btnAddDefaultFolders);
            this.kryptonPanel1.Controls.Add(this.btnDone);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.ControlClient;
            this.kryptonPanel1.Size = new System.Drawing.Size(321, 98);
            this.kryptonPanel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.Location = new System.Drawing.Point(219, 61);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "C&ancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "C&ancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelDone
            // 
            this.labelDone.LabelStyle = LabelStyle.NormalControl;
            this.labelDone.Location = new System.Drawing.Point(12, 38);
            this.labelDone.Name = "labelDone";
            this.labelDone.PaletteMode = PaletteMode.Global;
            this.labelDone.Size = new System.Drawing.Size(156, 20);
            this.labelDone.TabIndex = 0;
            this.labelDone.TabStop = false;
            this.labelDone.Text = "Click 'Done' when finished.";
            this.labelDone.Values.ExtraText = "";
            this.labelDone.Values.Image = null;
            this.labelDone.Values.Text = "Click 'Done' when finished.";
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.labelTitle.LabelStyle = LabelStyle.NormalControl;
            this.labelTitle.Location = new System.Drawing.Point(12, 12);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.PaletteMode = PaletteMode.Global;
            this.labelTitle.Size = new System.Drawing.Size(316, 20);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.TabStop = false;
            this.labelTitle.Text = "Copy files and folders into the provided folder structure.";
            this.labelTitle.Values.ExtraText = "";
            this.labelTitle.Values.Image = null;
            this.labelTitle.Values.Text = "Copy files and folders into the provided folder structure.";
            // 
            // labelFull2
            // 
            this.labelFull2.LabelStyle = LabelStyle.NormalControl;
            this.labelFull2.Location = new System.Drawing.Point(12, 52);
            this.labelFull2.Name = "labelFull2";
            this.labelFull2.PaletteMode = PaletteMode.Global;
            this.labelFull2.Size = new System.Drawing.Size(350, 20);
            this.labelFull2.TabIndex = 0;
            this.labelFull2.TabStop = false;
            this.labelFull2.Text = "and add content between the \"Pre\" and \"Post\" ImportMarkers.";
            this.labelFull2.Values.ExtraText = "";
            this.labelFull2.Values.Image = null;
            this.labelFull2.Values.Text = "and add content between the \"Pre\" and \"Post\" ImportMarkers.";
            this.labelFull2.Visible = false;
            // 
            // labelFull1
            // 
            this.labelFull1.LabelStyle = LabelStyle.NormalControl;
            this.labelFull1.Location = new System.Drawing.Point(12, 35);
            this.labelFull1.Name = "labelFull1";
            this.labelFull1.PaletteMode = PaletteMode.Global;
            this.labelFull1.Size = new System.Drawing.Size(366, 20);
            this.labelFull1.TabIndex = 0;
            this.labelFull1.TabStop = false;
            this.labelFull1.Text = "To define registry settings, edit the \"Registry\\Flex Profiles.reg\" file";
            this.labelFull1.Values.ExtraText = "";
            this.labelFull1.Values.Image = null;
            this.labelFull1.Values.Text = "To define registry settings, edit the \"Registry\\Flex Profiles.reg\" file";
            this.labelFull1.Visible = false;
            // 
            // btnAddDefaultFolders
            // 
            this.btnAddDefaultFolders.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.btnAddDefaultFolders.AutoSize = true;
            this.btnAddDefaultFolders.ButtonStyle = ButtonStyle.Standalone;
            this.btnAddDefaultFolders.Location = new System.Drawing.Point(12, 61);
            this.btnAddDefaultFolders.Name = "btnAddDefaultFolders";
            this.btnAddDefaultFolders.PaletteMode = PaletteMode.Global;
            this.btnAddDefaultFolders.Size = new System.Drawing.Size(119, 25);
            this.btnAddDefaultFolders.TabIndex = 2;
            this.btnAddDefaultFolders.Text = "Add Default Folders";
            this.btnAddDefaultFolders.Values.ExtraText = "";
            this.btnAddDefaultFolders.Values.Image = null;
            this.btnAddDefaultFolders.Values.ImageStates.ImageCheckedNormal = null;
            this.btnAddDefaultFolders.Values.ImageStates.ImageCheckedPressed = null;
            this.btnAddDefaultFolders.Values.ImageStates.ImageCheckedTracking = null;
            this.btnAddDefaultFolders.Values.Text = "Add Default Folders";
            this.btnAddDefaultFolders.Click += new System.EventHandler(this.btnAddDefaultFolders_Click);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnDone.ButtonStyle = ButtonStyle.Standalone;
            this.btnDone.Location = new System.Drawing.Point(123, 61);
            this.btnDone.Name = "btnDone";
            this.btnDone.PaletteMode = PaletteMode.Global;
            this.btnDone.Size = new System.Drawing.Size(90, 25);
            this.btnDone.TabIndex = 0;
            this.btnDone.Text = "&Done";
            this.btnDone.Values.ExtraText = "";
            this.btnDone.Values.Image = null;
            this.btnDone.Values.ImageStates.ImageCheckedNormal = null;
            this.btnDone.Values.ImageStates.ImageCheckedPressed = null;
            this.btnDone.Values.ImageStates.ImageCheckedTracking = null;
            this.btnDone.Values.Text = "&Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // ProfileArchiveDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(321, 98);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(337, 136);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(337, 136);
            this.Name = "ProfileArchiveDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Files and Folders";
            this.Load += new System.EventHandler(this.ProfileArchiveDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.ProfileArchiveDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        KryptonPanel kryptonPanel1;
        KryptonButton btnAddDefaultFolders;
        KryptonLabel labelTitle;
        KryptonButton btnDone;
        KryptonLabel labelDone;
        KryptonButton btnCancel;
        KryptonLabel labelFull2;
        KryptonLabel labelFull1;
    }
}

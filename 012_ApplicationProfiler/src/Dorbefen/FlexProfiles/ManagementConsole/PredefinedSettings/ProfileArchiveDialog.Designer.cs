namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    partial class ProfileArchiveDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.labelDone = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelTitle = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelFull2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelFull1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnAddDefaultFolders = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnDone = new ComponentFactory.Krypton.Toolkit.KryptonButton();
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
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel1.Size = new System.Drawing.Size(321, 98);
            this.kryptonPanel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.Location = new System.Drawing.Point(219, 61);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.labelDone.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelDone.Location = new System.Drawing.Point(12, 38);
            this.labelDone.Name = "labelDone";
            this.labelDone.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelTitle.Location = new System.Drawing.Point(12, 12);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.labelFull2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelFull2.Location = new System.Drawing.Point(12, 52);
            this.labelFull2.Name = "labelFull2";
            this.labelFull2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.labelFull1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelFull1.Location = new System.Drawing.Point(12, 35);
            this.labelFull1.Name = "labelFull1";
            this.labelFull1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.btnAddDefaultFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddDefaultFolders.AutoSize = true;
            this.btnAddDefaultFolders.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnAddDefaultFolders.Location = new System.Drawing.Point(12, 61);
            this.btnAddDefaultFolders.Name = "btnAddDefaultFolders";
            this.btnAddDefaultFolders.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnDone.Location = new System.Drawing.Point(123, 61);
            this.btnDone.Name = "btnDone";
            this.btnDone.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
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
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Files and Folders";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnAddDefaultFolders;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnDone;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelDone;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelFull2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelFull1;
    }
}

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    partial class GpoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GpoForm));
            this.kryptonSplitContainer1 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this._categoryTree = new Dorbefen.FlexProfiles.AdmX.Controls.GpoCategoryTree();
            this._policiesList = new Dorbefen.FlexProfiles.AdmX.Controls.PoliciesList();
            this.kryptonDropButton1 = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this._filterMenu = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuCheckBox1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox();
            this.kryptonContextMenuCheckBox2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox();
            this.kryptonContextMenuCheckBox3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox();
            this.kryptonContextMenuCheckBox4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox();
            this._txtFilter = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.buttonSpecAny1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._btnManageCategories = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnShowConfiguredSettings = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.kryptonCommand1 = new ComponentFactory.Krypton.Toolkit.KryptonCommand();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).BeginInit();
            this.kryptonSplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).BeginInit();
            this.kryptonSplitContainer1.Panel2.SuspendLayout();
            this.kryptonSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonSplitContainer1
            // 
            this.kryptonSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonSplitContainer1.ContainerBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonSplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.kryptonSplitContainer1.Location = new System.Drawing.Point(0, 40);
            this.kryptonSplitContainer1.Name = "kryptonSplitContainer1";
            this.kryptonSplitContainer1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            // 
            // kryptonSplitContainer1.Panel1
            // 
            this.kryptonSplitContainer1.Panel1.Controls.Add(this._categoryTree);
            this.kryptonSplitContainer1.Panel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonSplitContainer1.Panel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            // 
            // kryptonSplitContainer1.Panel2
            // 
            this.kryptonSplitContainer1.Panel2.Controls.Add(this._policiesList);
            this.kryptonSplitContainer1.Panel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonSplitContainer1.Panel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonSplitContainer1.SeparatorStyle = ComponentFactory.Krypton.Toolkit.SeparatorStyle.LowProfile;
            this.kryptonSplitContainer1.Size = new System.Drawing.Size(721, 324);
            this.kryptonSplitContainer1.SplitterDistance = 238;
            this.kryptonSplitContainer1.TabIndex = 9;
            // 
            // _categoryTree
            // 
            this._categoryTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoryTree.Location = new System.Drawing.Point(0, 0);
            this._categoryTree.Margin = new System.Windows.Forms.Padding(2);
            this._categoryTree.Name = "_categoryTree";
            this._categoryTree.Size = new System.Drawing.Size(238, 324);
            this._categoryTree.TabIndex = 0;
            // 
            // _policiesList
            // 
            this._policiesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._policiesList.Location = new System.Drawing.Point(0, 0);
            this._policiesList.Margin = new System.Windows.Forms.Padding(2);
            this._policiesList.Name = "_policiesList";
            this._policiesList.Size = new System.Drawing.Size(478, 324);
            this._policiesList.TabIndex = 0;
            // 
            // kryptonDropButton1
            // 
            this.kryptonDropButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonDropButton1.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kryptonDropButton1.KryptonContextMenu = this._filterMenu;
            this.kryptonDropButton1.Location = new System.Drawing.Point(601, 9);
            this.kryptonDropButton1.Name = "kryptonDropButton1";
            this.kryptonDropButton1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonDropButton1.Size = new System.Drawing.Size(117, 25);
            this.kryptonDropButton1.TabIndex = 3;
            this.kryptonDropButton1.Text = "Filter";
            this.kryptonDropButton1.Values.ExtraText = "";
            this.kryptonDropButton1.Values.Image = null;
            this.kryptonDropButton1.Values.ImageStates.ImageCheckedNormal = null;
            this.kryptonDropButton1.Values.ImageStates.ImageCheckedPressed = null;
            this.kryptonDropButton1.Values.ImageStates.ImageCheckedTracking = null;
            this.kryptonDropButton1.Values.Text = "Filter";
            this.kryptonDropButton1.Click += new System.EventHandler(this.kryptonDropButton1_Click);
            // 
            // _filterMenu
            // 
            this._filterMenu.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuCheckBox1,
            this.kryptonContextMenuCheckBox2,
            this.kryptonContextMenuCheckBox3,
            this.kryptonContextMenuCheckBox4});
            this._filterMenu.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._filterMenu.Tag = null;
            this._filterMenu.Opening += new System.ComponentModel.CancelEventHandler(this._filterMenu_Opening);
            // 
            // kryptonContextMenuHeading1
            // 
            this.kryptonContextMenuHeading1.ExtraText = "";
            this.kryptonContextMenuHeading1.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuHeading1.Text = "Filtering Options";
            // 
            // kryptonContextMenuCheckBox1
            // 
            this.kryptonContextMenuCheckBox1.ExtraText = "";
            this.kryptonContextMenuCheckBox1.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuCheckBox1.Text = "Policy Name";
            // 
            // kryptonContextMenuCheckBox2
            // 
            this.kryptonContextMenuCheckBox2.ExtraText = "";
            this.kryptonContextMenuCheckBox2.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuCheckBox2.Text = "Policy Options";
            // 
            // kryptonContextMenuCheckBox3
            // 
            this.kryptonContextMenuCheckBox3.ExtraText = "";
            this.kryptonContextMenuCheckBox3.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuCheckBox3.Text = "Help";
            // 
            // kryptonContextMenuCheckBox4
            // 
            this.kryptonContextMenuCheckBox4.ExtraText = "";
            this.kryptonContextMenuCheckBox4.ImageTransparentColor = System.Drawing.Color.Empty;
            this.kryptonContextMenuCheckBox4.Text = "Category Name";
            // 
            // _txtFilter
            // 
            this._txtFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._txtFilter.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny1});
            this._txtFilter.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this._txtFilter.Location = new System.Drawing.Point(429, 11);
            this._txtFilter.Name = "_txtFilter";
            this._txtFilter.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._txtFilter.Size = new System.Drawing.Size(168, 20);
            this._txtFilter.TabIndex = 2;
            this._txtFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._txtFilter_KeyPress);
            // 
            // buttonSpecAny1
            // 
            this.buttonSpecAny1.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.buttonSpecAny1.ExtraText = "";
            this.buttonSpecAny1.Image = null;
            this.buttonSpecAny1.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.buttonSpecAny1.Text = "";
            this.buttonSpecAny1.Type = ComponentFactory.Krypton.Toolkit.PaletteButtonSpecStyle.Close;
            this.buttonSpecAny1.UniqueName = "2F11E89D47984E9D2F11E89D47984E9D";
            this.buttonSpecAny1.Click += new System.EventHandler(this.buttonSpecAny1_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._btnManageCategories);
            this.kryptonPanel1.Controls.Add(this._btnShowConfiguredSettings);
            this.kryptonPanel1.Controls.Add(this.kryptonDropButton1);
            this.kryptonPanel1.Controls.Add(this._txtFilter);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonPanel1.Size = new System.Drawing.Size(721, 363);
            this.kryptonPanel1.TabIndex = 13;
            // 
            // _btnManageCategories
            // 
            this._btnManageCategories.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnManageCategories.Location = new System.Drawing.Point(11, 9);
            this._btnManageCategories.Margin = new System.Windows.Forms.Padding(2);
            this._btnManageCategories.Name = "_btnManageCategories";
            this._btnManageCategories.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnManageCategories.Size = new System.Drawing.Size(124, 25);
            this._btnManageCategories.TabIndex = 0;
            this._btnManageCategories.Text = "Select Categories...";
            this._btnManageCategories.Values.ExtraText = "";
            this._btnManageCategories.Values.Image = null;
            this._btnManageCategories.Values.ImageStates.ImageCheckedNormal = null;
            this._btnManageCategories.Values.ImageStates.ImageCheckedPressed = null;
            this._btnManageCategories.Values.ImageStates.ImageCheckedTracking = null;
            this._btnManageCategories.Values.Text = "Select Categories...";
            this._btnManageCategories.Click += new System.EventHandler(this._btnManageCategories_Click);
            // 
            // _btnShowConfiguredSettings
            // 
            this._btnShowConfiguredSettings.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnShowConfiguredSettings.Location = new System.Drawing.Point(139, 9);
            this._btnShowConfiguredSettings.Margin = new System.Windows.Forms.Padding(2);
            this._btnShowConfiguredSettings.Name = "_btnShowConfiguredSettings";
            this._btnShowConfiguredSettings.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnShowConfiguredSettings.Size = new System.Drawing.Size(186, 25);
            this._btnShowConfiguredSettings.TabIndex = 1;
            this._btnShowConfiguredSettings.Text = "Show only Configured Settings";
            this._btnShowConfiguredSettings.Values.ExtraText = "";
            this._btnShowConfiguredSettings.Values.Image = null;
            this._btnShowConfiguredSettings.Values.Text = "Show only Configured Settings";
            this._btnShowConfiguredSettings.Click += new System.EventHandler(this._btnShowConfiguredSettings_Click);
            // 
            // kryptonCommand1
            // 
            this.kryptonCommand1.ExtraText = "";
            this.kryptonCommand1.ImageLarge = null;
            this.kryptonCommand1.ImageSmall = null;
            this.kryptonCommand1.Text = "kryptonCommand1";
            this.kryptonCommand1.TextLine1 = "";
            this.kryptonCommand1.TextLine2 = "";
            // 
            // GpoForm
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(721, 363);
            this.Controls.Add(this.kryptonSplitContainer1);
            this.Controls.Add(this.kryptonPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(646, 168);
            this.Name = "GpoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ADMX-based Settings";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).EndInit();
            this.kryptonSplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).EndInit();
            this.kryptonSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).EndInit();
            this.kryptonSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Controls.GpoCategoryTree _categoryTree;
        private Controls.PoliciesList _policiesList;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kryptonSplitContainer1;
        private ComponentFactory.Krypton.Toolkit.KryptonDropButton kryptonDropButton1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _filterMenu;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox kryptonContextMenuCheckBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox kryptonContextMenuCheckBox2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox kryptonContextMenuCheckBox3;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox kryptonContextMenuCheckBox4;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox _txtFilter;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonCommand kryptonCommand1;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton _btnShowConfiguredSettings;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnManageCategories;
    }
}

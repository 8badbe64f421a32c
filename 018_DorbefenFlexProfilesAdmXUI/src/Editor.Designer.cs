namespace Dorbefen.FlexProfiles.AdmX.UI
{
    partial class Editor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnApply;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnOk;

        private Controls.PolicyControl _policyControl;
        private System.Windows.Forms.ImageList _imgList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnPrevious;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnNext;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _lblTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnDebug;
        private System.Windows.Forms.ToolTip _toolTip;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Editor));
            this._btnApply = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._imgList = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._btnDebug = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._lblTitle = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnPrevious = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this._policyControl = new Dorbefen.FlexProfiles.AdmX.Controls.PolicyControl();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(638, 458);
            this._btnApply.Margin = new System.Windows.Forms.Padding(2);
            this._btnApply.Name = "_btnApply";
            this._btnApply.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnApply.Size = new System.Drawing.Size(92, 26);
            this._btnApply.TabIndex = 5;
            this._btnApply.Text = "Apply";
            this._btnApply.Values.ExtraText = "";
            this._btnApply.Values.Image = null;
            this._btnApply.Values.ImageStates.ImageCheckedNormal = null;
            this._btnApply.Values.ImageStates.ImageCheckedPressed = null;
            this._btnApply.Values.ImageStates.ImageCheckedTracking = null;
            this._btnApply.Values.Text = "Apply";
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnCancel.Location = new System.Drawing.Point(542, 458);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnCancel.Size = new System.Drawing.Size(92, 26);
            this._btnCancel.TabIndex = 4;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Values.ExtraText = "";
            this._btnCancel.Values.Image = null;
            this._btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this._btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this._btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this._btnCancel.Values.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnOk.Location = new System.Drawing.Point(446, 458);
            this._btnOk.Margin = new System.Windows.Forms.Padding(2);
            this._btnOk.Name = "_btnOk";
            this._btnOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnOk.Size = new System.Drawing.Size(92, 26);
            this._btnOk.TabIndex = 3;
            this._btnOk.Text = "OK";
            this._btnOk.Values.ExtraText = "";
            this._btnOk.Values.Image = null;
            this._btnOk.Values.ImageStates.ImageCheckedNormal = null;
            this._btnOk.Values.ImageStates.ImageCheckedPressed = null;
            this._btnOk.Values.ImageStates.ImageCheckedTracking = null;
            this._btnOk.Values.Text = "OK";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _imgList
            // 
            this._imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgList.ImageStream")));
            this._imgList.TransparentColor = System.Drawing.Color.Transparent;
            this._imgList.Images.SetKeyName(0, "setting.png");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 7);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(16, 16);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(16, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._btnDebug);
            this.kryptonPanel1.Controls.Add(this._lblTitle);
            this.kryptonPanel1.Controls.Add(this._btnApply);
            this.kryptonPanel1.Controls.Add(this._btnCancel);
            this.kryptonPanel1.Controls.Add(this._btnOk);
            this.kryptonPanel1.Controls.Add(this._btnNext);
            this.kryptonPanel1.Controls.Add(this._btnPrevious);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlCustom2;
            this.kryptonPanel1.Size = new System.Drawing.Size(741, 495);
            this.kryptonPanel1.TabIndex = 9;
            // 
            // _btnDebug
            // 
            this._btnDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnDebug.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnDebug.Location = new System.Drawing.Point(246, 458);
            this._btnDebug.Name = "_btnDebug";
            this._btnDebug.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnDebug.Size = new System.Drawing.Size(111, 26);
            this._btnDebug.TabIndex = 2;
            this._btnDebug.Text = "Debug...";
            this._btnDebug.Values.ExtraText = "";
            this._btnDebug.Values.Image = null;
            this._btnDebug.Values.ImageStates.ImageCheckedNormal = null;
            this._btnDebug.Values.ImageStates.ImageCheckedPressed = null;
            this._btnDebug.Values.ImageStates.ImageCheckedTracking = null;
            this._btnDebug.Values.Text = "Debug...";
            this._btnDebug.Visible = false;
            this._btnDebug.Click += new System.EventHandler(this._btnDebug_Click);
            // 
            // _lblTitle
            // 
            this._lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblTitle.AutoSize = false;
            this._lblTitle.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this._lblTitle.Location = new System.Drawing.Point(23, 6);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._lblTitle.Size = new System.Drawing.Size(706, 25); 
            this._lblTitle.TabIndex = 3;
            this._lblTitle.Text = "kryptonLabel1";
            this._lblTitle.Values.ExtraText = "";
            this._lblTitle.Values.Image = null;
            this._lblTitle.Values.Text = "kryptonLabel1";
            this._lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this._lblTitle_MouseClick);
            // 
            // _btnNext
            // 
            this._btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnNext.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnNext.Location = new System.Drawing.Point(129, 458);
            this._btnNext.Name = "_btnNext";
            this._btnNext.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnNext.Size = new System.Drawing.Size(111, 26);
            this._btnNext.TabIndex = 1;
            this._btnNext.Text = "Next Setting";
            this._btnNext.Values.ExtraText = "";
            this._btnNext.Values.Image = null;
            this._btnNext.Values.ImageStates.ImageCheckedNormal = null;
            this._btnNext.Values.ImageStates.ImageCheckedPressed = null;
            this._btnNext.Values.ImageStates.ImageCheckedTracking = null;
            this._btnNext.Values.Text = "Next Setting";
            this._btnNext.Click += new System.EventHandler(this._btnNext_Click);
            // 
            // _btnPrevious
            // 
            this._btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnPrevious.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnPrevious.Location = new System.Drawing.Point(12, 458);
            this._btnPrevious.Name = "_btnPrevious";
            this._btnPrevious.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnPrevious.Size = new System.Drawing.Size(111, 26);
            this._btnPrevious.TabIndex = 1;
            this._btnPrevious.Text = "Previous Setting";
            this._btnPrevious.Values.ExtraText = "";
            this._btnPrevious.Values.Image = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedNormal = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedPressed = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedTracking = null;
            this._btnPrevious.Values.Text = "Previous Setting";
            this._btnPrevious.Click += new System.EventHandler(this._btnPrevious_Click);
            // 
            // _policyControl
            // 
            this._policyControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._policyControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._policyControl.Location = new System.Drawing.Point(1, 30);
            this._policyControl.Margin = new System.Windows.Forms.Padding(2);
            this._policyControl.Name = "_policyControl";
            this._policyControl.Size = new System.Drawing.Size(736, 423);
            this._policyControl.TabIndex = 0;
            // 
            // Editor
            // 
            this.AcceptButton = this._btnOk;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(741, 495);
            this.Controls.Add(this._policyControl);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.kryptonPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(680, 400);
            this.Name = "Editor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Editor";
            this.Load += new System.EventHandler(this.Editor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

using System.Drawing;

using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    // ReSharper disable InconsistentNaming
    partial class OsdWizard
    // ReSharper restore InconsistentNaming
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.labelExplanation = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonGroupBox1 = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.labelVersion = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelApplicationName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtOsdFile = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.groupSplashScreen = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.rbSplashScreenGlobal = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.rbSplashScreenShow = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.rbSplashScreenHide = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            this.groupSplashScreen.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.labelExplanation);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel4);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel1.Controls.Add(this.groupSplashScreen);
            this.kryptonPanel1.Controls.Add(this.btnNext);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlToolTip;
            this.kryptonPanel1.Size = new System.Drawing.Size(427, 315);
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel1.TabIndex = 0;
            // 
            // labelExplanation
            // 
            this.labelExplanation.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.labelExplanation.Location = new System.Drawing.Point(12, 12);
            this.labelExplanation.Name = "labelExplanation";
            this.labelExplanation.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelExplanation.Size = new System.Drawing.Size(375, 25);
            this.labelExplanation.TabIndex = 12;
            this.labelExplanation.Text = "Select the App-V 4.x OSD file in which you want to integrate this Flex";
            this.labelExplanation.Values.ExtraText = "";
            this.labelExplanation.Values.Image = null;
            this.labelExplanation.Values.Text = "Select the App-V 4.x OSD file in which you want to integrate this Flex";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.kryptonLabel4.Location = new System.Drawing.Point(12, 32);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel4.Size = new System.Drawing.Size(356, 25);
            this.kryptonLabel4.TabIndex = 13;
            this.kryptonLabel4.Text = "config file. FlexEngine commands will be added to this OSD file.";
            this.kryptonLabel4.Values.ExtraText = "";
            this.kryptonLabel4.Values.Image = null;
            this.kryptonLabel4.Values.Text = "config file. FlexEngine commands will be added to this OSD file.";
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.kryptonGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox1.BorderStyle = KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox1.Controls.Add(this.labelVersion);
            this.kryptonGroupBox1.Controls.Add(this.labelApplicationName);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel3);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox1.Controls.Add(this.txtOsdFile);
            this.kryptonGroupBox1.Controls.Add(this.btnBrowse);
            this.kryptonGroupBox1.DarkerColors = true;
            this.kryptonGroupBox1.DrawBottomLine = false;
            this.kryptonGroupBox1.DrawShadows = false;
            this.kryptonGroupBox1.ForceTransparent = true;
            this.kryptonGroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.kryptonGroupBox1.Location = new System.Drawing.Point(12, 57);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            this.kryptonGroupBox1.PaintDefault = false;
            this.kryptonGroupBox1.Size = new System.Drawing.Size(403, 100);
            this.kryptonGroupBox1.TabIndex = 0;
            this.kryptonGroupBox1.TabStop = false;
            this.kryptonGroupBox1.Text = "OSD File";
            this.kryptonGroupBox1.UseAlternateForeColor = false;
            // 
            // labelVersion
            // 
            this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelVersion.AutoSize = false;
            this.labelVersion.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.labelVersion.Location = new System.Drawing.Point(118, 74);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelVersion.Size = new System.Drawing.Size(279, 25);
            this.labelVersion.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisCharacter;
            this.labelVersion.TabIndex = 12;
            this.labelVersion.Values.ExtraText = "";
            this.labelVersion.Values.Image = null;
            this.labelVersion.Values.Text = "";
            // 
            // labelApplicationName
            // 
            this.labelApplicationName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelApplicationName.AutoSize = false;
            this.labelApplicationName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.labelApplicationName.Location = new System.Drawing.Point(118, 48);
            this.labelApplicationName.Name = "labelApplicationName";
            this.labelApplicationName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelApplicationName.Size = new System.Drawing.Size(279, 25);
            this.labelApplicationName.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisCharacter;
            this.labelApplicationName.TabIndex = 11;
            this.labelApplicationName.Values.ExtraText = "";
            this.labelApplicationName.Values.Image = null;
            this.labelApplicationName.Values.Text = "";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.kryptonLabel3.Location = new System.Drawing.Point(6, 74);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel3.Size = new System.Drawing.Size(54, 25);
            this.kryptonLabel3.TabIndex = 10;
            this.kryptonLabel3.Text = "Version:";
            this.kryptonLabel3.Values.ExtraText = "";
            this.kryptonLabel3.Values.Image = null;
            this.kryptonLabel3.Values.Text = "Version:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(6, 48);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(109, 25);
            this.kryptonLabel2.TabIndex = 9;
            this.kryptonLabel2.Text = "Application name:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Application name:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(6, 22);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(57, 25);
            this.kryptonLabel1.TabIndex = 6;
            this.kryptonLabel1.Text = "OSD file:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "OSD file:";
            // 
            // txtOsdFile
            // 
            this.txtOsdFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOsdFile.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtOsdFile.Location = new System.Drawing.Point(122, 22);
            this.txtOsdFile.Name = "txtOsdFile";
            this.txtOsdFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtOsdFile.Size = new System.Drawing.Size(179, 20);
            this.txtOsdFile.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowse.Location = new System.Drawing.Point(307, 20);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "&Browse...";
            this.btnBrowse.Values.ExtraText = "";
            this.btnBrowse.Values.Image = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowse.Values.Text = "&Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // groupSplashScreen
            // 
            this.groupSplashScreen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSplashScreen.BackColor = System.Drawing.Color.Transparent;
            this.groupSplashScreen.BorderStyle = KryptonGroupBox.BorderMode.FullCustom;
            this.groupSplashScreen.Controls.Add(this.rbSplashScreenGlobal);
            this.groupSplashScreen.Controls.Add(this.rbSplashScreenShow);
            this.groupSplashScreen.Controls.Add(this.rbSplashScreenHide);
            this.groupSplashScreen.DarkerColors = true;
            this.groupSplashScreen.DrawBottomLine = false;
            this.groupSplashScreen.DrawShadows = false;
            this.groupSplashScreen.ForceTransparent = true;
            this.groupSplashScreen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.groupSplashScreen.Location = new System.Drawing.Point(12, 163);
            this.groupSplashScreen.Name = "groupSplashScreen";
            this.groupSplashScreen.PaintDefault = false;
            this.groupSplashScreen.Size = new System.Drawing.Size(403, 103);
            this.groupSplashScreen.TabIndex = 1;
            this.groupSplashScreen.TabStop = false;
            this.groupSplashScreen.Text = "Progress Display";
            this.groupSplashScreen.UseAlternateForeColor = false;
            // 
            // rbSplashScreenGlobal
            // 
            this.rbSplashScreenGlobal.Checked = true;
            this.rbSplashScreenGlobal.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.rbSplashScreenGlobal.Location = new System.Drawing.Point(6, 22);
            this.rbSplashScreenGlobal.Name = "rbSplashScreenGlobal";
            this.rbSplashScreenGlobal.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbSplashScreenGlobal.Size = new System.Drawing.Size(384, 20);
            this.rbSplashScreenGlobal.TabIndex = 0;
            this.rbSplashScreenGlobal.Text = "Use global settings (configured through EvteTo DEM Group Policy)";
            this.rbSplashScreenGlobal.Values.ExtraText = "";
            this.rbSplashScreenGlobal.Values.Image = null;
            this.rbSplashScreenGlobal.Values.Text = "Use global settings (configured through EvteTo DEM Group Policy)";
            // 
            // rbSplashScreenShow
            // 
            this.rbSplashScreenShow.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.rbSplashScreenShow.Location = new System.Drawing.Point(6, 48);
            this.rbSplashScreenShow.Name = "rbSplashScreenShow";
            this.rbSplashScreenShow.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbSplashScreenShow.Size = new System.Drawing.Size(103, 20);
            this.rbSplashScreenShow.TabIndex = 1;
            this.rbSplashScreenShow.Text = "Show progress";
            this.rbSplashScreenShow.Values.ExtraText = "";
            this.rbSplashScreenShow.Values.Image = null;
            this.rbSplashScreenShow.Values.Text = "Show progress";
            // 
            // rbSplashScreenHide
            // 
            this.rbSplashScreenHide.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.AlternateControl;
            this.rbSplashScreenHide.Location = new System.Drawing.Point(6, 74);
            this.rbSplashScreenHide.Name = "rbSplashScreenHide";
            this.rbSplashScreenHide.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbSplashScreenHide.Size = new System.Drawing.Size(143, 20);
            this.rbSplashScreenHide.TabIndex = 2;
            this.rbSplashScreenHide.Text = "Do not show progress";
            this.rbSplashScreenHide.Values.ExtraText = "";
            this.rbSplashScreenHide.Values.Image = null;
            this.rbSplashScreenHide.Values.Text = "Do not show progress";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext.Location = new System.Drawing.Point(229, 278);
            this.btnNext.Name = "btnNext";
            this.btnNext.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext.Size = new System.Drawing.Size(90, 25);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "&Integrate";
            this.btnNext.Values.ExtraText = "";
            this.btnNext.Values.Image = null;
            this.btnNext.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext.Values.Text = "&Integrate";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(325, 278);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // OsdWizard
            // 
            this.AcceptButton = this.btnNext;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(427, 315);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1600, 345);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(435, 345);
            this.Name = "OsdWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "App-V 4.x Integration Wizard";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.kryptonGroupBox1.ResumeLayout(false);
            this.kryptonGroupBox1.PerformLayout();
            this.groupSplashScreen.ResumeLayout(false);
            this.groupSplashScreen.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnNext;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtOsdFile;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox groupSplashScreen;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rbSplashScreenGlobal;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rbSplashScreenShow;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rbSplashScreenHide;
        private Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox kryptonGroupBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelVersion;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelApplicationName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelExplanation;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
    }
}

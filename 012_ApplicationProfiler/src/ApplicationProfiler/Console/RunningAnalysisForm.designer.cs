namespace ApplicationProfiler.Console
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    using ComponentFactory.Krypton.Toolkit;

    partial class RunningAnalysisForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private KryptonManager kryptonManager1;
        private KryptonPanel kryptonPanel1;
        private KryptonButton btnStop;
        private KryptonLabel lblNote;
        private KryptonGroupBox kryptonGroupBox1;
        private KryptonLabel txtParameters;
        private KryptonLabel txtStartIn;
        private KryptonLabel txtFlexConfig;
        private KryptonLabel txtExeName;
        private KryptonLabel kryptonLabel5;
        private KryptonLabel kryptonLabel4;
        private KryptonLabel kryptonLabel3;
        private KryptonLabel kryptonLabel2;
        private KryptonLabel kryptonLabel1;
        private KryptonGroupBox _groupBoxNotes;
        private KryptonLabel txtAdditionalInfoLine3;
        private KryptonLabel txtAdditionalInfoLine2;
        private KryptonLabel txtAdditionalInfoLine1;
        private System.Windows.Forms.Timer pumpTimer;
        private System.Windows.Forms.ToolTip toolTip;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunningAnalysisForm));
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._groupBoxNotes = new ApplicationProfiler.Console.KryptonGroupBox();
            this.txtAdditionalInfoLine3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtAdditionalInfoLine2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtAdditionalInfoLine1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._lblStatusText = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._lblOperationMode = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonGroupBox1 = new ApplicationProfiler.Console.KryptonGroupBox();
            this.txtParameters = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtStartIn = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtFlexConfig = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtExeName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblNote = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnStop = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.pumpTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this._groupBoxNotes.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._groupBoxNotes);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel1.Controls.Add(this.lblNote);
            this.kryptonPanel1.Controls.Add(this.btnStop);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelStandalone;
            this.kryptonPanel1.Size = new System.Drawing.Size(584, 284);
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel1.TabIndex = 0;
            // 
            // _groupBoxNotes
            // 
            this._groupBoxNotes.BackColor = System.Drawing.Color.Transparent;
            this._groupBoxNotes.BorderStyle = ApplicationProfiler.Console.KryptonGroupBox.BorderMode.FullCustom;
            this._groupBoxNotes.Controls.Add(this.txtAdditionalInfoLine3);
            this._groupBoxNotes.Controls.Add(this.txtAdditionalInfoLine2);
            this._groupBoxNotes.Controls.Add(this.txtAdditionalInfoLine1);
            this._groupBoxNotes.Controls.Add(this._lblStatusText);
            this._groupBoxNotes.Controls.Add(this._lblOperationMode);
            this._groupBoxNotes.DarkerColors = true;
            this._groupBoxNotes.DrawBottomLine = false;
            this._groupBoxNotes.DrawShadows = false;
            this._groupBoxNotes.ForceTransparent = true;
            this._groupBoxNotes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this._groupBoxNotes.Location = new System.Drawing.Point(10, 7);
            this._groupBoxNotes.Name = "_groupBoxNotes";
            this._groupBoxNotes.PaintDefault = false;
            this._groupBoxNotes.Size = new System.Drawing.Size(562, 85);
            this._groupBoxNotes.TabIndex = 20;
            this._groupBoxNotes.TabStop = false;
            this._groupBoxNotes.Text = "Configuration Notes";
            this._groupBoxNotes.UseAlternateForeColor = false;
            // 
            // txtAdditionalInfoLine3
            // 
            this.txtAdditionalInfoLine3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtAdditionalInfoLine3.Anchor |= System.Windows.Forms.AnchorStyles.Bottom;
            this.txtAdditionalInfoLine3.Anchor |= System.Windows.Forms.AnchorStyles.Left;
            this.txtAdditionalInfoLine3.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this.txtAdditionalInfoLine3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ItalicControl;
            this.txtAdditionalInfoLine3.Location = new System.Drawing.Point(6, 58);
            this.txtAdditionalInfoLine3.Name = "txtAdditionalInfoLine3";
            this.txtAdditionalInfoLine3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtAdditionalInfoLine3.Size = new System.Drawing.Size(118, 20);
            this.txtAdditionalInfoLine3.TabIndex = 20;
            this.txtAdditionalInfoLine3.Text = "<PLACEHOLDER 3>";
            this.txtAdditionalInfoLine3.Values.ExtraText = "";
            this.txtAdditionalInfoLine3.Values.Image = null;
            this.txtAdditionalInfoLine3.Values.Text = "<PLACEHOLDER 3>";
            // 
            // txtAdditionalInfoLine2
            // 
            this.txtAdditionalInfoLine2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtAdditionalInfoLine2.Anchor |= System.Windows.Forms.AnchorStyles.Bottom;
            this.txtAdditionalInfoLine2.Anchor |= System.Windows.Forms.AnchorStyles.Left;
            this.txtAdditionalInfoLine2.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this.txtAdditionalInfoLine2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ItalicControl;
            this.txtAdditionalInfoLine2.Location = new System.Drawing.Point(6, 40);
            this.txtAdditionalInfoLine2.Name = "txtAdditionalInfoLine2";
            this.txtAdditionalInfoLine2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtAdditionalInfoLine2.Size = new System.Drawing.Size(118, 20);
            this.txtAdditionalInfoLine2.TabIndex = 19;
            this.txtAdditionalInfoLine2.Text = "<PLACEHOLDER 2>";
            this.txtAdditionalInfoLine2.Values.ExtraText = "";
            this.txtAdditionalInfoLine2.Values.Image = null;
            this.txtAdditionalInfoLine2.Values.Text = "<PLACEHOLDER 2>";
            // 
            // txtAdditionalInfoLine1
            // 
            this.txtAdditionalInfoLine1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtAdditionalInfoLine1.Anchor |= System.Windows.Forms.AnchorStyles.Bottom;
            this.txtAdditionalInfoLine1.Anchor |= System.Windows.Forms.AnchorStyles.Left;
            this.txtAdditionalInfoLine1.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this.txtAdditionalInfoLine1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ItalicControl;
            this.txtAdditionalInfoLine1.Location = new System.Drawing.Point(6, 22);
            this.txtAdditionalInfoLine1.Name = "txtAdditionalInfoLine1";
            this.txtAdditionalInfoLine1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtAdditionalInfoLine1.Size = new System.Drawing.Size(118, 20);
            this.txtAdditionalInfoLine1.TabIndex = 18;
            this.txtAdditionalInfoLine1.Text = "<PLACEHOLDER 1>";
            this.txtAdditionalInfoLine1.Values.ExtraText = "";
            this.txtAdditionalInfoLine1.Values.Image = null;
            this.txtAdditionalInfoLine1.Values.Text = "<PLACEHOLDER 1>";
            // 
            // _lblStatusText
            // 
            this._lblStatusText.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this._lblStatusText.Location = new System.Drawing.Point(6, 40);
            this._lblStatusText.Name = "_lblStatusText";
            this._lblStatusText.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._lblStatusText.Size = new System.Drawing.Size(154, 20);
            this._lblStatusText.TabIndex = 21;
            this._lblStatusText.Text = "<STATUS PLACEHOLDER>";
            this._lblStatusText.Values.ExtraText = "";
            this._lblStatusText.Values.Image = null;
            this._lblStatusText.Values.Text = "<STATUS PLACEHOLDER>";
            // 
            // _lblOperationMode
            // 
            this._lblOperationMode.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._lblOperationMode.Anchor |= System.Windows.Forms.AnchorStyles.Bottom;
            this._lblOperationMode.Anchor |= System.Windows.Forms.AnchorStyles.Left;
            this._lblOperationMode.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this._lblOperationMode.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ItalicControl;
            this._lblOperationMode.Location = new System.Drawing.Point(6, 22);
            this._lblOperationMode.Name = "_lblOperationMode";
            this._lblOperationMode.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._lblOperationMode.Size = new System.Drawing.Size(118, 20);
            this._lblOperationMode.TabIndex = 18;
            this._lblOperationMode.Text = "<PLACEHOLDER 1>";
            this._lblOperationMode.Values.ExtraText = "";
            this._lblOperationMode.Values.Image = null;
            this._lblOperationMode.Values.Text = "<PLACEHOLDER 1>";
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox1.BorderStyle = ApplicationProfiler.Console.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox1.Controls.Add(this.txtParameters);
            this.kryptonGroupBox1.Controls.Add(this.txtStartIn);
            this.kryptonGroupBox1.Controls.Add(this.txtFlexConfig);
            this.kryptonGroupBox1.Controls.Add(this.txtExeName);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel5);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel4);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel3);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox1.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox1.DarkerColors = true;
            this.kryptonGroupBox1.DrawBottomLine = false;
            this.kryptonGroupBox1.DrawShadows = false;
            this.kryptonGroupBox1.ForceTransparent = true;
            this.kryptonGroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.kryptonGroupBox1.Location = new System.Drawing.Point(10, 96);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            this.kryptonGroupBox1.PaintDefault = false;
            this.kryptonGroupBox1.Size = new System.Drawing.Size(562, 140);
            this.kryptonGroupBox1.TabIndex = 19;
            this.kryptonGroupBox1.TabStop = false;
            this.kryptonGroupBox1.Text = "Analysis Details";
            this.kryptonGroupBox1.UseAlternateForeColor = false;
            // 
            // txtParameters
            // 
            this.txtParameters.AutoSize = false;
            this.txtParameters.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtParameters.Location = new System.Drawing.Point(120, 111);
            this.txtParameters.Name = "txtParameters";
            this.txtParameters.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtParameters.Size = new System.Drawing.Size(419, 20);
            this.txtParameters.TabIndex = 26;
            this.txtParameters.Text = "<PLACEHOLDER>";
            this.txtParameters.Values.ExtraText = "";
            this.txtParameters.Values.Image = null;
            this.txtParameters.Values.Text = "<PLACEHOLDER>";
            // 
            // txtStartIn
            // 
            this.txtStartIn.AutoSize = false;
            this.txtStartIn.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtStartIn.Location = new System.Drawing.Point(120, 90);
            this.txtStartIn.Name = "txtStartIn";
            this.txtStartIn.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtStartIn.Size = new System.Drawing.Size(419, 20);
            this.txtStartIn.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisPath;
            this.txtStartIn.TabIndex = 25;
            this.txtStartIn.Text = "<PLACEHOLDER>";
            this.txtStartIn.Values.ExtraText = "";
            this.txtStartIn.Values.Image = null;
            this.txtStartIn.Values.Text = "<PLACEHOLDER>";
            // 
            // txtFlexConfig
            // 
            this.txtFlexConfig.AutoSize = false;
            this.txtFlexConfig.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtFlexConfig.Location = new System.Drawing.Point(120, 68);
            this.txtFlexConfig.Name = "txtFlexConfig";
            this.txtFlexConfig.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtFlexConfig.Size = new System.Drawing.Size(419, 20);
            this.txtFlexConfig.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisPath;
            this.txtFlexConfig.TabIndex = 24;
            this.txtFlexConfig.Text = "<PLACEHOLDER>";
            this.txtFlexConfig.Values.ExtraText = "";
            this.txtFlexConfig.Values.Image = null;
            this.txtFlexConfig.Values.Text = "<PLACEHOLDER>";
            // 
            // txtExeName
            // 
            this.txtExeName.AutoSize = false;
            this.txtExeName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtExeName.Location = new System.Drawing.Point(120, 46);
            this.txtExeName.Name = "txtExeName";
            this.txtExeName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtExeName.Size = new System.Drawing.Size(394, 20);
            this.txtExeName.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisPath;
            this.txtExeName.TabIndex = 23;
            this.txtExeName.Text = "<PLACEHOLDER>";
            this.txtExeName.Values.ExtraText = "";
            this.txtExeName.Values.Image = null;
            this.txtExeName.Values.Text = "<PLACEHOLDER>";
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel5.Location = new System.Drawing.Point(38, 113);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel5.Size = new System.Drawing.Size(74, 16);
            this.kryptonLabel5.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.kryptonLabel5.TabIndex = 22;
            this.kryptonLabel5.Text = "Parameters:";
            this.kryptonLabel5.Values.ExtraText = "";
            this.kryptonLabel5.Values.Image = null;
            this.kryptonLabel5.Values.Text = "Parameters:";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel4.Location = new System.Drawing.Point(60, 92);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel4.Size = new System.Drawing.Size(52, 16);
            this.kryptonLabel4.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.kryptonLabel4.TabIndex = 21;
            this.kryptonLabel4.Text = "Start In:";
            this.kryptonLabel4.Values.ExtraText = "";
            this.kryptonLabel4.Values.Image = null;
            this.kryptonLabel4.Values.Text = "Start In:";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel3.Location = new System.Drawing.Point(16, 70);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel3.Size = new System.Drawing.Size(96, 16);
            this.kryptonLabel3.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.kryptonLabel3.TabIndex = 20;
            this.kryptonLabel3.Text = "Flex Config File:";
            this.kryptonLabel3.Values.ExtraText = "";
            this.kryptonLabel3.Values.Image = null;
            this.kryptonLabel3.Values.Text = "Flex Config File:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(6, 48);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(106, 16);
            this.kryptonLabel2.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.kryptonLabel2.TabIndex = 19;
            this.kryptonLabel2.Text = "Executable Name:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Executable Name:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(6, 22);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(477, 20);
            this.kryptonLabel1.TabIndex = 18;
            this.kryptonLabel1.Text = "Application Profiler has started the application for analysis with the following settings:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Application Profiler has started the application for analysis with the following settings:";
            // 
            // lblNote
            // 
            this.lblNote.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblNote.Location = new System.Drawing.Point(10, 253);
            this.lblNote.Name = "lblNote";
            this.lblNote.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblNote.Size = new System.Drawing.Size(447, 20);
            this.lblNote.TabIndex = 10;
            this.lblNote.Text = "NOTE: If this dialog is still visible after exiting the application, click Stop Analysis.";
            this.lblNote.Values.ExtraText = "";
            this.lblNote.Values.Image = null;
            this.lblNote.Values.Text = "NOTE: If this dialog is still visible after exiting the application, click Stop Analysis.";
            this.lblNote.MouseLeave += new System.EventHandler(this.lblNote_MouseLeave);
            this.lblNote.MouseEnter += new System.EventHandler(this.lblNote_MouseEnter);
            // 
            // btnStop
            // 
            this.btnStop.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnStop.Location = new System.Drawing.Point(460, 249);
            this.btnStop.Name = "btnStop";
            this.btnStop.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnStop.Size = new System.Drawing.Size(112, 25);
            this.btnStop.TabIndex = 0;
            this.btnStop.Text = "&Stop Analysis";
            this.btnStop.Values.ExtraText = "";
            this.btnStop.Values.Image = null;
            this.btnStop.Values.ImageStates.ImageCheckedNormal = null;
            this.btnStop.Values.ImageStates.ImageCheckedPressed = null;
            this.btnStop.Values.ImageStates.ImageCheckedTracking = null;
            this.btnStop.Values.Text = "&Stop Analysis";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // pumpTimer
            // 
            this.pumpTimer.Interval = 200;
            this.pumpTimer.Tick += new System.EventHandler(this.pumpTimer_Tick);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            // 
            // RunningAnalysisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(584, 284);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RunningAnalysisForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Analyzing Application";
            this.Load += new System.EventHandler(this.RunningAnalysisForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RunningAnalysisForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this._groupBoxNotes.ResumeLayout(false);
            this._groupBoxNotes.PerformLayout();
            this.kryptonGroupBox1.ResumeLayout(false);
            this.kryptonGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private KryptonLabel _lblStatusText;
        private KryptonLabel _lblOperationMode;
    }
}

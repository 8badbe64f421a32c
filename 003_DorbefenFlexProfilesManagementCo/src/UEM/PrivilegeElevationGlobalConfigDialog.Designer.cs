using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    partial class PrivilegeElevationGlobalConfigDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            groupPrivilegeElevation = new WinFormHelpers.KryptonGroupBox();
            cbEnable = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            conditionsControl = new Conditions.ConditionsControl();
            groupMessage = new WinFormHelpers.KryptonGroupBox();
            textMessageText = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            textMessageTitle = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            cbElevateMessage = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            groupUia = new WinFormHelpers.KryptonGroupBox();
            cbUiaChildProcessElevate = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            groupPrivilegeElevation.SuspendLayout();
            groupMessage.SuspendLayout();
            groupUia.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(groupPrivilegeElevation);
            kryptonPanel1.Controls.Add(btnOk);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            kryptonPanel1.Size = new System.Drawing.Size(627, 445);
            kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            kryptonPanel1.TabIndex = 3;
            // 
            // groupPrivilegeElevation
            // 
            groupPrivilegeElevation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupPrivilegeElevation.BackColor = System.Drawing.Color.Transparent;
            groupPrivilegeElevation.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            groupPrivilegeElevation.Controls.Add(cbEnable);
            groupPrivilegeElevation.Controls.Add(conditionsControl);
            groupPrivilegeElevation.Controls.Add(groupUia);
            groupPrivilegeElevation.Controls.Add(groupMessage);
            groupPrivilegeElevation.DarkerColors = true;
            groupPrivilegeElevation.DrawBottomLine = false;
            groupPrivilegeElevation.DrawShadows = false;
            groupPrivilegeElevation.ForceTransparent = true;
            groupPrivilegeElevation.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            groupPrivilegeElevation.Location = new System.Drawing.Point(12, 12);
            groupPrivilegeElevation.Name = "groupPrivilegeElevation";
            groupPrivilegeElevation.PaintDefault = false;
            groupPrivilegeElevation.Size = new System.Drawing.Size(603, 392);
            groupPrivilegeElevation.TabIndex = 0;
            groupPrivilegeElevation.TabStop = false;
            groupPrivilegeElevation.Text = "Privilege Elevation";
            groupPrivilegeElevation.UseAlternateForeColor = false;
            // 
            // cbEnable
            // 
            cbEnable.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            cbEnable.Location = new System.Drawing.Point(11, 22);
            cbEnable.Name = "cbEnable";
            cbEnable.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            cbEnable.Size = new System.Drawing.Size(162, 20);
            cbEnable.TabIndex = 0;
            cbEnable.Text = "Activate &Privilege Elevation";
            cbEnable.Values.ExtraText = "";
            cbEnable.Values.Image = null;
            cbEnable.Values.Text = "Activate &Privilege Elevation";
            // 
            // conditionsControl
            // 
            conditionsControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            conditionsControl.BackColor = System.Drawing.Color.Transparent;
            conditionsControl.Location = new System.Drawing.Point(8, 42);
            conditionsControl.MinimumSize = new System.Drawing.Size(367, 150);
            conditionsControl.Name = "conditionsControl";
            conditionsControl.Otherwise = (int)Conditions.ConditionsControl.Action.Stop;
            conditionsControl.Padding = new System.Windows.Forms.Padding(4, 4, 3, 3);
            conditionsControl.Size = new System.Drawing.Size(586, 170);
            conditionsControl.TabIndex = 1;
            conditionsControl.WhenMatched = (int)Conditions.ConditionsControl.Action.RunMapping;
            // 
            // groupMessage
            // 
            groupMessage.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupMessage.BackColor = System.Drawing.Color.Transparent;
            groupMessage.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            groupMessage.Controls.Add(cbElevateMessage);
            groupMessage.Controls.Add(kryptonLabel2);
            groupMessage.Controls.Add(textMessageTitle);
            groupMessage.Controls.Add(kryptonLabel1);
            groupMessage.Controls.Add(textMessageText);
            groupMessage.DarkerColors = true;
            groupMessage.DrawBottomLine = false;
            groupMessage.DrawShadows = false;
            groupMessage.ForceTransparent = true;
            groupMessage.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            groupMessage.Location = new System.Drawing.Point(11, 275);
            groupMessage.Name = "groupMessage";
            groupMessage.PaintDefault = false;
            groupMessage.Size = new System.Drawing.Size(581, 106);
            groupMessage.TabIndex = 3;
            groupMessage.TabStop = false;
            groupMessage.Text = "Message";
            groupMessage.UseAlternateForeColor = false;
            // 
            // textMessageText
            // 
            textMessageText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textMessageText.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            textMessageText.Location = new System.Drawing.Point(100, 74);
            textMessageText.Name = "textMessageText";
            textMessageText.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            textMessageText.Size = new System.Drawing.Size(471, 20);
            textMessageText.TabIndex = 5;
            // 
            // textMessageTitle
            // 
            textMessageTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textMessageTitle.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            textMessageTitle.Location = new System.Drawing.Point(100, 48);
            textMessageTitle.Name = "textMessageTitle";
            textMessageTitle.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            textMessageTitle.Size = new System.Drawing.Size(471, 20);
            textMessageTitle.TabIndex = 4;
            // 
            // kryptonLabel2
            // 
            kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            kryptonLabel2.Location = new System.Drawing.Point(9, 48);
            kryptonLabel2.Name = "kryptonLabel2";
            kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonLabel2.Size = new System.Drawing.Size(85, 20);
            kryptonLabel2.TabIndex = 6;
            kryptonLabel2.Target = textMessageTitle;
            kryptonLabel2.Text = "Message t&itle:";
            kryptonLabel2.Values.ExtraText = "";
            kryptonLabel2.Values.Image = null;
            kryptonLabel2.Values.Text = "Message t&itle:";
            // 
            // kryptonLabel1
            // 
            kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            kryptonLabel1.Location = new System.Drawing.Point(9, 74);
            kryptonLabel1.Name = "kryptonLabel1";
            kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonLabel1.Size = new System.Drawing.Size(85, 20);
            kryptonLabel1.TabIndex = 8;
            kryptonLabel1.Target = textMessageText;
            kryptonLabel1.Text = "Message te&xt:";
            kryptonLabel1.Values.ExtraText = "";
            kryptonLabel1.Values.Image = null;
            kryptonLabel1.Values.Text = "Message te&xt:";
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOk.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnOk.Location = new System.Drawing.Point(429, 408);
            btnOk.Name = "btnOk";
            btnOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnOk.Size = new System.Drawing.Size(90, 25);
            btnOk.TabIndex = 1;
            btnOk.Text = "&OK";
            btnOk.Values.ExtraText = "";
            btnOk.Values.Image = null;
            btnOk.Values.ImageStates.ImageCheckedNormal = null;
            btnOk.Values.ImageStates.ImageCheckedPressed = null;
            btnOk.Values.ImageStates.ImageCheckedTracking = null;
            btnOk.Values.Text = "&OK";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(525, 408);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&Cancel";
            btnCancel.Values.ExtraText = "";
            btnCancel.Values.Image = null;
            btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel.Values.Text = "&Cancel";
            // 
            // cbElevateMessage
            // 
            cbElevateMessage.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            cbElevateMessage.Location = new System.Drawing.Point(13, 22);
            cbElevateMessage.Name = "cbElevateMessage";
            cbElevateMessage.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            cbElevateMessage.Size = new System.Drawing.Size(126, 20);
            cbElevateMessage.TabIndex = 3;
            cbElevateMessage.Text = "Ask user to elevate";
            cbElevateMessage.Values.ExtraText = "";
            cbElevateMessage.Values.Image = null;
            cbElevateMessage.Values.Text = "Ask user to elevate";
            // 
            // groupUia
            // 
            groupUia.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupUia.BackColor = System.Drawing.Color.Transparent;
            groupUia.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            groupUia.Controls.Add(cbUiaChildProcessElevate);
            groupUia.DarkerColors = true;
            groupUia.DrawBottomLine = false;
            groupUia.DrawShadows = false;
            groupUia.ForceTransparent = true;
            groupUia.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            groupUia.Location = new System.Drawing.Point(11, 215);
            groupUia.Name = "groupUia";
            groupUia.PaintDefault = false;
            groupUia.Size = new System.Drawing.Size(581, 54);
            groupUia.TabIndex = 2;
            groupUia.TabStop = false;
            groupUia.Text = "User-installed Applications";
            groupUia.UseAlternateForeColor = false;
            // 
            // cbUiaChildProcessElevate
            // 
            cbUiaChildProcessElevate.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            cbUiaChildProcessElevate.Location = new System.Drawing.Point(13, 22);
            cbUiaChildProcessElevate.Name = "cbUiaChildProcessElevate";
            cbUiaChildProcessElevate.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            cbUiaChildProcessElevate.Size = new System.Drawing.Size(191, 20);
            cbUiaChildProcessElevate.TabIndex = 3;
            cbUiaChildProcessElevate.Text = "Also elevate all child processes";
            cbUiaChildProcessElevate.Values.ExtraText = "";
            cbUiaChildProcessElevate.Values.Image = null;
            cbUiaChildProcessElevate.Values.Text = "Also elevate all child processes";
            // 
            // PrivilegeElevationGlobalConfigDialog
            // 
            AcceptButton = btnOk;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(627, 445);
            Controls.Add(kryptonPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(454, 465);
            Name = "PrivilegeElevationGlobalConfigDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Privilege Elevation - Global Configuration";
            Shown += PrivilegeElevationGlobalConfigDialog_Shown;
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            groupPrivilegeElevation.ResumeLayout(false);
            groupPrivilegeElevation.PerformLayout();
            groupMessage.ResumeLayout(false);
            groupMessage.PerformLayout();
            groupUia.ResumeLayout(false);
            groupUia.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private WinFormHelpers.KryptonGroupBox groupPrivilegeElevation;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox cbEnable;
        private WinFormHelpers.KryptonGroupBox groupMessage;
        private Conditions.ConditionsControl conditionsControl;
        private KryptonTextBox textMessageText;
        private KryptonLabel kryptonLabel1;
        private KryptonTextBox textMessageTitle;
        private KryptonLabel kryptonLabel2;
        private KryptonCheckBox cbElevateMessage;
        private WinFormHelpers.KryptonGroupBox groupUia;
        private KryptonCheckBox cbUiaChildProcessElevate;
    }
}

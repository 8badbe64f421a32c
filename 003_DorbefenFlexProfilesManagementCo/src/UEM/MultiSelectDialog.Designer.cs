using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public partial class MultiSelectDialog
    {
        /// <summary>
        /// Dispose the component - called by framework.
        /// </summary>
        /// <param name="disposing">Dispose all resources as well as this class.</param>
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
            this.kryptonPanel1 = new KryptonPanel();
            this.kryptonPanel3 = new KryptonPanel();
            this.kryptonPanel4 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.conditionsControl = new ConditionsControl();
            this.groupBoxSelectedFiles = new KryptonGroupBox();
            this.rtbSelectedFiles = new RichTextBoxEx();
            this.labelSelectedFiles = new KryptonLabel();

            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
            this.kryptonPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).BeginInit();
            this.kryptonPanel4.SuspendLayout();
            this.groupBoxSelectedFiles.SuspendLayout();
            this.SuspendLayout();

            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.groupBoxSelectedFiles);
            this.kryptonPanel1.Dock = DockStyle.Top;
            this.kryptonPanel1.Location = new Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel1.Size = new Size(444, 140);
            this.kryptonPanel1.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // conditionsControl
            // 
            this.conditionsControl.BackColor = Color.Transparent;
            this.conditionsControl.Dock = DockStyle.Fill;
            this.conditionsControl.Location = new Point(0, 0);
            this.conditionsControl.MinimumSize = new Size(442, 250);
            this.conditionsControl.Name = "conditionsControl";
            this.conditionsControl.Otherwise = 0;
            this.conditionsControl.Padding = new Padding(4, 4, 3, 3);
            this.conditionsControl.Size = new Size(444, 283);
            this.conditionsControl.TabIndex = 0;
            this.conditionsControl.WhenMatched = 0;
            // 
            // kryptonPanel3
            // 
            this.kryptonPanel3.Controls.Add(this.conditionsControl);
            this.kryptonPanel3.Dock = DockStyle.Fill;
            this.kryptonPanel3.Location = new Point(0, 140);
            this.kryptonPanel3.Name = "kryptonPanel3";
            this.kryptonPanel3.PaletteMode = PaletteMode.Global;
            this.kryptonPanel3.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel3.Size = new Size(444, 283);
            this.kryptonPanel3.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            this.kryptonPanel3.TabIndex = 2;
            // 
            // kryptonPanel4
            // 
            this.kryptonPanel4.AutoSize = true;
            this.kryptonPanel4.Controls.Add(this.btnOK);
            this.kryptonPanel4.Controls.Add(this.btnCancel);
            this.kryptonPanel4.Dock = DockStyle.Bottom;
            this.kryptonPanel4.Location = new Point(0, 423);
            this.kryptonPanel4.Name = "kryptonPanel4";
            this.kryptonPanel4.Padding = new Padding(4);
            this.kryptonPanel4.PaletteMode = PaletteMode.Global;
            this.kryptonPanel4.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel4.Size = new Size(444, 39);
            this.kryptonPanel4.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            this.kryptonPanel4.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new Point(251, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = PaletteMode.Global;
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&Save";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&Save";
            this.btnOK.Click += this.btnOK_Click;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(347, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = PaletteMode.Global;
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // groupBoxSelectedFiles
            // 
            this.groupBoxSelectedFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxSelectedFiles.BackColor = Color.Transparent;
            this.groupBoxSelectedFiles.BorderStyle = KryptonGroupBox.BorderMode.FullCustom;
            this.groupBoxSelectedFiles.Controls.Add(this.rtbSelectedFiles);
            this.groupBoxSelectedFiles.Controls.Add(this.labelSelectedFiles);
            this.groupBoxSelectedFiles.DarkerColors = true;
            this.groupBoxSelectedFiles.DrawBottomLine = false;
            this.groupBoxSelectedFiles.DrawShadows = false;
            this.groupBoxSelectedFiles.ForceTransparent = true;
            this.groupBoxSelectedFiles.ForeColor = Color.FromArgb(21, 66, 139);
            this.groupBoxSelectedFiles.Location = new Point(4, 4);
            this.groupBoxSelectedFiles.Name = "groupBoxSelectedFiles";
            this.groupBoxSelectedFiles.PaintDefault = false;
            this.groupBoxSelectedFiles.Size = new Size(437, 138);
            this.groupBoxSelectedFiles.TabIndex = 0;
            this.groupBoxSelectedFiles.TabStop = false;
            this.groupBoxSelectedFiles.Text = "kryptonGroupBox1";
            this.groupBoxSelectedFiles.UseAlternateForeColor = false;
            // 
            // rtbSelectedFiles
            // 
            this.rtbSelectedFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtbSelectedFiles.Cursor = Cursors.Arrow;
            this.rtbSelectedFiles.InputControlStyle = InputControlStyle.Standalone;
            this.rtbSelectedFiles.Location = new Point(9, 44);
            this.rtbSelectedFiles.Name = "rtbSelectedFiles";
            this.rtbSelectedFiles.PaletteMode = PaletteMode.Global;
            this.rtbSelectedFiles.ReadOnly = true;
            this.rtbSelectedFiles.Size = new Size(419, 84);
            this.rtbSelectedFiles.StateCommon.Back.Color1 = Color.FromArgb(214, 228, 245);
            this.rtbSelectedFiles.StateCommon.Content.Color1 = Color.FromArgb(21, 66, 139);
            this.rtbSelectedFiles.StateCommon.Content.Padding = new Padding(3);
            this.rtbSelectedFiles.TabIndex = 1;
            this.rtbSelectedFiles.Text = "foo\nbar\nbaz\nquux\n123\n456\n789\n120312\nasd\nwqe\nas\nfb\nre\ntwt";
            this.rtbSelectedFiles.WordWrap = false;
            // 
            // labelSelectedFiles
            // 
            this.labelSelectedFiles.LabelStyle = LabelStyle.NormalControl;
            this.labelSelectedFiles.Location = new Point(8, 22);
            this.labelSelectedFiles.Name = "labelSelectedFiles";
            this.labelSelectedFiles.PaletteMode = PaletteMode.Global;
            this.labelSelectedFiles.Size = new Size(281, 20);
            this.labelSelectedFiles.TabIndex = 0;
            this.labelSelectedFiles.Text = "Editing conditions for the following 1234 settings:";
            this.labelSelectedFiles.Values.ExtraText = "";
            this.labelSelectedFiles.Values.Image = null;
            this.labelSelectedFiles.Values.Text = "Editing conditions for the following 1234 settings:";
            // 
            // MultiSelectDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(444, 462);
            this.Controls.Add(this.kryptonPanel3);
            this.Controls.Add(this.kryptonPanel4);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(460, 500);
            this.Name = "MultiSelectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Conditions for Multiple Settings";
            this.Load += this.MultiSelectDialog_Load;
            this.FormClosing += this.MultiSelectDialog_FormClosing;
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
            this.kryptonPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).EndInit();
            this.kryptonPanel4.ResumeLayout(false);
            this.groupBoxSelectedFiles.ResumeLayout(false);
            this.groupBoxSelectedFiles.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Private Fields

        private IContainer components = null;
        private KryptonPanel kryptonPanel1;
        private KryptonGroupBox groupBoxSelectedFiles;
        private KryptonPanel kryptonPanel3;
        private ConditionsControl conditionsControl;
        private KryptonPanel kryptonPanel4;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private KryptonLabel labelSelectedFiles;
        private RichTextBoxEx rtbSelectedFiles;

        #endregion
    }
}

/*
 * Asks which of two settings archives a predefined setting keeps when a combined type becomes a
 * single one. The constructor fills in the question and the two choices, each followed by its
 * archive size. After ShowDialog returns OK, the caller reads KeepPartial. The full part starts
 * checked, so pressing Enter keeps it.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    /// <summary>
    /// Asked when a combined "pc" predefined setting becomes a single type while both parts hold
    /// settings: which of the two archives the new type keeps.
    /// </summary>
    public class ChooseSettingsDialog : KryptonForm
    {
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelHeader;
        private KryptonRadioButton rbKeepFull;
        private KryptonRadioButton rbKeepPartial;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public ChooseSettingsDialog(string type, string zipSize, string partialZipSize)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            labelHeader.Values.Text = string.Format("Both parts hold settings. Which settings should the {0} keep?", PredefinedSettingsDialog.Description(type));
            // The size strings are appended with no separator, so any spacing or brackets must
            // come with them.
            rbKeepFull.Values.Text = PredefinedSettingsDialog.Description("p") + zipSize;
            rbKeepPartial.Values.Text = PredefinedSettingsDialog.Description("c") + partialZipSize;
        }

        /// <summary>
        /// True when the settings of the "c" part are kept.
        /// </summary>
        public bool KeepPartial
        {
            // Both radio buttons sit in one panel and exclude each other, so false means the full
            // part is kept. The value can still be read after ShowDialog returns, until the form
            // is disposed.
            get { return rbKeepPartial.Checked; }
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
            this.rbKeepFull = new KryptonRadioButton();
            this.rbKeepPartial = new KryptonRadioButton();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelHeader);
            this.kryptonPanel.Controls.Add(this.rbKeepFull);
            this.kryptonPanel.Controls.Add(this.rbKeepPartial);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(444, 131);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelHeader
            // 
            this.labelHeader.LabelStyle = LabelStyle.NormalControl;
            this.labelHeader.Location = new System.Drawing.Point(9, 9);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(420, 20);
            this.labelHeader.TabIndex = 4;
            // 
            // rbKeepFull
            // 
            this.rbKeepFull.Checked = true;
            this.rbKeepFull.Location = new System.Drawing.Point(12, 38);
            this.rbKeepFull.Name = "rbKeepFull";
            this.rbKeepFull.Size = new System.Drawing.Size(420, 20);
            this.rbKeepFull.TabIndex = 0;
            // 
            // rbKeepPartial
            // 
            this.rbKeepPartial.Location = new System.Drawing.Point(12, 64);
            this.rbKeepPartial.Name = "rbKeepPartial";
            this.rbKeepPartial.Size = new System.Drawing.Size(420, 20);
            this.rbKeepPartial.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(246, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Values.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(342, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // ChooseSettingsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 131);
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Choose Predefined Settings";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

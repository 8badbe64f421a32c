/*
 * A dialog that collects an executable path and, outside exclusion mode, a 32-bit-on-64-bit flag.
 * The caller reads Path and Is32On64 after ShowDialog. The three bottom buttons close the form
 * through their DialogResult values: OK, Retry or Cancel. textPath_TextChanged keeps the controls
 * in step with the text: OK needs a non-blank path, and the checkbox works only for paths starting
 * with %ProgramFiles%.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.DirectFlex
{
    /// <summary>
    /// Asks for the path of a DirectFlex executable (or, for DLL injection, an excluded one).
    /// With offerAppV the App-V 5.x button closes with Retry, so the caller runs the App-V wizard.
    /// </summary>
    public class DirectFlexExecutable : KryptonForm
    {
        private readonly bool isExclusion;
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelPath;
        private KryptonTextBox textPath;
        private KryptonButton btnBrowse;
        private KryptonCheckBox cb32On64;
        private KryptonButton btnAppV;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public DirectFlexExecutable(bool offerAppV, bool isExclusion)
        {
            this.isExclusion = isExclusion;
            InitializeComponent();
            DPIHelper.Initialize(this);

            btnAppV.Visible = offerAppV;
            // Excluded executables are matched by path only.
            cb32On64.Visible = !isExclusion;
            if (isExclusion)
            {
                Text = "DLL Injection Exclusion";
            }
            // Runs the handler once so that OK and the checkbox match the starting text before any
            // typing.
            textPath_TextChanged(null, null);
        }

        public string Path
        {
            // Trimmed, so text of only spaces counts as empty and leaves OK disabled.
            get { return textPath.Text.Trim(); }
            set { textPath.Text = value; }
        }

        /// <summary>
        /// A 32-bit application under %ProgramFiles% on 64-bit Windows.
        /// </summary>
        public bool Is32On64
        {
            // A checked box still yields false when it is disabled or the dialog is in exclusion
            // mode. For example, a checked box with the path C:\App.exe gives false.
            get { return !isExclusion && cb32On64.Enabled && cb32On64.Checked; }
            set { cb32On64.Checked = value; }
        }

        private void textPath_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = Path.Length > 0;
            // The comparison ignores case, so "%programfiles%\App.exe" also enables the box. Any
            // other start disables it without clearing Checked.
            cb32On64.Enabled = Path.StartsWith("%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Select executable", Filter = "Executables (*.exe)|*.exe|All Files (*.*)|*.*", CheckFileExists = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Setting Path raises TextChanged, which updates OK and the checkbox. A chosen
                    // path that begins with a drive letter disables the checkbox.
                    Path = dialog.FileName;
                }
            }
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
            this.labelPath = new KryptonLabel();
            this.textPath = new KryptonTextBox();
            this.btnBrowse = new KryptonButton();
            this.cb32On64 = new KryptonCheckBox();
            this.btnAppV = new KryptonButton();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelPath);
            this.kryptonPanel.Controls.Add(this.textPath);
            this.kryptonPanel.Controls.Add(this.btnBrowse);
            this.kryptonPanel.Controls.Add(this.cb32On64);
            this.kryptonPanel.Controls.Add(this.btnAppV);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(484, 126);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelPath
            // 
            this.labelPath.LabelStyle = LabelStyle.NormalControl;
            this.labelPath.Location = new System.Drawing.Point(9, 12);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(400, 20);
            this.labelPath.TabIndex = 6;
            this.labelPath.Values.Text = "Executable (file name, or path such as %ProgramFiles%\\Vendor\\App.exe):";
            // 
            // textPath
            // 
            this.textPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textPath.InputControlStyle = InputControlStyle.Standalone;
            this.textPath.Location = new System.Drawing.Point(12, 36);
            this.textPath.Name = "textPath";
            this.textPath.Size = new System.Drawing.Size(364, 20);
            this.textPath.TabIndex = 0;
            this.textPath.TextChanged += new EventHandler(this.textPath_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.ButtonStyle = ButtonStyle.Standalone;
            this.btnBrowse.Location = new System.Drawing.Point(382, 34);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Values.Text = "&Browse...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // cb32On64
            // 
            this.cb32On64.Location = new System.Drawing.Point(12, 62);
            this.cb32On64.Name = "cb32On64";
            this.cb32On64.Size = new System.Drawing.Size(400, 20);
            this.cb32On64.TabIndex = 2;
            this.cb32On64.Values.Text = "32-bit application on 64-bit Windows";
            // 
            // btnAppV
            // 
            this.btnAppV.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAppV.ButtonStyle = ButtonStyle.Standalone;
            this.btnAppV.DialogResult = DialogResult.Retry;
            this.btnAppV.Location = new System.Drawing.Point(12, 91);
            this.btnAppV.Name = "btnAppV";
            this.btnAppV.Size = new System.Drawing.Size(150, 25);
            this.btnAppV.TabIndex = 3;
            this.btnAppV.Values.Text = "App-V 5.x &Package...";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(286, 91);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Values.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(382, 91);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // DirectFlexExecutable
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 126);
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DirectFlexExecutable";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DirectFlex Executable";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

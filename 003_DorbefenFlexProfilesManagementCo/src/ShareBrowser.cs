/*
 * A modal prompt for the configuration share path. The path can be typed, or picked through a
 * folder browser that starts at the path with environment variables expanded. OK is enabled only
 * while the trimmed text is non-empty, and Path hands the trimmed text to the caller.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Asks for the configuration share: a UNC path (\\server\share\folder) or a path starting with
    /// an environment variable, typed or picked with the folder browser.
    /// </summary>
    public class ShareBrowser : KryptonForm
    {
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelPath;
        private KryptonTextBox textPath;
        private KryptonButton btnBrowse;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public ShareBrowser()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
        }

        public string Path
        {
            // Trimmed on read only; the setter stores the value as given.
            get { return textPath.Text.Trim(); }
            set { textPath.Text = value; }
        }

        private void textPath_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text keeps OK disabled, since Path trims it.
            btnOK.Enabled = Path.Length > 0;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Expanded only for the browser. If the chosen folder equals the expanded text, the
            // typed text, e.g. "%VARIABLE%\DEMConfig", is kept unexpanded.
            string current = Environment.ExpandEnvironmentVariables(Path);
            string chosen = Utilities.BrowseForFolder(current, "Select the configuration share");
            if (chosen != current)
                Path = chosen;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult values; OK starts disabled
        /// until text is entered.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.labelPath = new KryptonLabel();
            this.textPath = new KryptonTextBox();
            this.btnBrowse = new KryptonButton();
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
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(484, 101);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelPath
            // 
            this.labelPath.LabelStyle = LabelStyle.NormalControl;
            this.labelPath.Location = new System.Drawing.Point(9, 12);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(400, 20);
            this.labelPath.TabIndex = 3;
            this.labelPath.Values.Text = "Configuration share (for example \\\\server\\share\\DEMConfig or %VARIABLE%\\DEMConfig):";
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
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(286, 66);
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
            this.btnCancel.Location = new System.Drawing.Point(382, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // ShareBrowser
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 101);
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShareBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Configuration Share";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

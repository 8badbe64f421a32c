/*
 * Collects a file hash, either typed in or computed by FlexZip.HashFile from an executable the
 * user picks. Callers set Mode, and optionally SelectedHash and SelectedPath, before showing the
 * dialog. On Shown the heading takes in Mode, and OK is enabled only while the trimmed hash is
 * non-empty; TextChanged keeps that rule in force. Browse checks engine support before offering
 * the file dialog. Callers read SelectedHash, which is trimmed, and SelectedPath, which holds only
 * a file name without its folder.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Takes a file hash: typed in, or computed by the Flex engine from a chosen executable.
    /// </summary>
    internal class HashDialog : KryptonForm
    {
        private KryptonPanel kryptonPanel1;
        private KryptonLabel labelHeading;
        private KryptonLabel labelFile;
        private KryptonTextBox textFile;
        private KryptonButton btnBrowse;
        private KryptonLabel labelHash;
        private KryptonTextBox textHash;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public HashDialog()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            Shown += (_, __) =>
            {
                // Without a Mode the designer heading stays.
                if (Mode != null)
                {
                    labelHeading.Text = string.Format("Select an executable or enter a hash to {0}:", Mode);
                }
                // This runs on Shown rather than in the constructor, so a SelectedHash assigned
                // after construction is counted; a hash of only spaces keeps OK disabled.
                btnOK.Enabled = textHash.Text.Trim().Length > 0;
            };
            textHash.TextChanged += (_, __) => btnOK.Enabled = textHash.Text.Trim().Length > 0;
        }

        /// <summary>
        /// It is read only when the dialog is shown, so it must be set before ShowDialog to reach
        /// the heading.
        /// </summary>
        public string Mode { private get; set; }

        public string SelectedHash
        {
            // Trimmed on read, so "  4A5B " comes back as "4A5B"; the setter stores the value as
            // given.
            get { return textHash.Text.Trim(); }
            set { textHash.Text = value; }
        }

        public string SelectedPath
        {
            get { return textFile.Text; }
            set { textFile.Text = value; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Checked before the file dialog opens, so the user is never asked to pick a file that
            // cannot be hashed.
            if (!FlexZip.SupportsIFlexProfilesUem)
            {
                MessageBox.Show("This function depends on FlexEngine functionality that is not available.\r\nPlease repair your installation.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (var openFile = new OpenFileDialog { Title = "Select executable", Filter = @"Executable Files (*.exe)|*.exe" })
            {
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // HashFile runs before either box is assigned, so if it throws, both boxes
                        // keep their old text; setting textHash fires TextChanged, which enables
                        // OK.
                        textHash.Text = FlexZip.HashFile(openFile.FileName);
                        // Only the name is kept: C:\Tools\app.exe becomes app.exe.
                        textFile.Text = System.IO.Path.GetFileName(openFile.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error calculating hash of '{0}':\r\n\r\n{1}", openFile.FileName, ex.Message),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            kryptonPanel1 = new KryptonPanel();
            labelHeading = new KryptonLabel();
            labelFile = new KryptonLabel();
            textFile = new KryptonTextBox();
            btnBrowse = new KryptonButton();
            labelHash = new KryptonLabel();
            textHash = new KryptonTextBox();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(labelHeading);
            kryptonPanel1.Controls.Add(labelFile);
            kryptonPanel1.Controls.Add(textFile);
            kryptonPanel1.Controls.Add(btnBrowse);
            kryptonPanel1.Controls.Add(labelHash);
            kryptonPanel1.Controls.Add(textHash);
            kryptonPanel1.Controls.Add(btnOK);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // labelHeading
            // 
            labelHeading.LabelStyle = LabelStyle.NormalControl;
            labelHeading.Location = new System.Drawing.Point(8, 12);
            labelHeading.Name = "labelHeading";
            labelHeading.Size = new System.Drawing.Size(400, 20);
            labelHeading.Text = "Select an executable or enter a hash:";
            // 
            // labelFile
            // 
            labelFile.LabelStyle = LabelStyle.NormalControl;
            labelFile.Location = new System.Drawing.Point(8, 44);
            labelFile.Name = "labelFile";
            labelFile.Size = new System.Drawing.Size(60, 20);
            labelFile.Text = "File:";
            // 
            // textFile
            // 
            textFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textFile.InputControlStyle = InputControlStyle.Standalone;
            textFile.Location = new System.Drawing.Point(74, 44);
            textFile.Name = "textFile";
            textFile.Size = new System.Drawing.Size(302, 20);
            textFile.TabIndex = 0;
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.ButtonStyle = ButtonStyle.Standalone;
            btnBrowse.Location = new System.Drawing.Point(382, 42);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(90, 25);
            btnBrowse.TabIndex = 1;
            btnBrowse.Text = "&Browse...";
            btnBrowse.Click += btnBrowse_Click;
            // 
            // labelHash
            // 
            labelHash.LabelStyle = LabelStyle.NormalControl;
            labelHash.Location = new System.Drawing.Point(8, 74);
            labelHash.Name = "labelHash";
            labelHash.Size = new System.Drawing.Size(60, 20);
            labelHash.Text = "Hash:";
            // 
            // textHash
            // 
            textHash.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textHash.InputControlStyle = InputControlStyle.Standalone;
            textHash.Location = new System.Drawing.Point(74, 74);
            textHash.Name = "textHash";
            textHash.Size = new System.Drawing.Size(398, 20);
            textHash.TabIndex = 2;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Location = new System.Drawing.Point(286, 112);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 3;
            btnOK.Text = "&OK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.Location = new System.Drawing.Point(382, 112);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "&Cancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // HashDialog
            // 
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(484, 149);
            Controls.Add(kryptonPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HashDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Hash";
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

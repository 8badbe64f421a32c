/*
 * Lets the user install a license as a typed key, copy in a license file, or delete the current
 * one, all at licenseFilePath. When the form is shown it reads the existing file through
 * LicenseFile to preselect a radio button and fill the key. Only after that does it attach the
 * change handlers, so that preselection does not trigger the automatic file picker. HandleControls
 * keeps the key box, Browse and OK in step with the choice. OK saves a changed, valid key through
 * LicenseUtils, while Browse and Remove act at once and close the dialog with OK when they
 * succeed.
 */
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing
{
    [SkipCodeCoverage]
    public class LicenseManagementDialog : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// The Browse button's caption doubles as state: LabelInstall means no license file is in
        /// place and LabelReplace means one is, and HandleControls and the file radio handler both
        /// compare against these exact strings.
        /// </summary>
        private const string LabelInstall = "&Install...";
        private const string LabelReplace = "&Replace...";

        private readonly string licenseFilePath;
        /// <summary>
        /// Key read from the existing file, or null if there was none; OK skips saving when the
        /// text still equals it.
        /// </summary>
        private string originalKey;

        [SkipCodeCoverage]
        public LicenseManagementDialog(string licenseFilePath)
        {
            this.licenseFilePath = licenseFilePath;
            InitializeComponent();
            DPIHelper.Initialize(this);

            btnBrowse.Text = LabelInstall;

            // The license is read and the handlers are wired on Shown, so setting Checked here
            // raises no CheckedChanged handler yet.
            Shown += (___, ____) =>
            {
                var licenseFile = new LicenseFile(licenseFilePath);

                if (licenseFile.IsDorbefenLicenseFile)
                {
                    radioLicenseFile.Checked = true;
                    btnBrowse.Text = LabelReplace;
                }
                else if (licenseFile.IsRenvivanLicenseKey)
                {
                    radioLicenseKey.Checked = true;
                    originalKey = txtKey.Text = licenseFile.RenvivanLicenseKey;
                }
                else
                {
                    // Neither a file nor a key was recognised, so Remove stays usable only when
                    // the file needs attention.
                    btnRemove.Enabled = licenseFile.RequiresAttention;
                }

                radioLicenseKey.CheckedChanged += (_, __) =>
                {
                    HandleControls();
                    if (txtKey.Enabled)
                    {
                        txtKey.Focus();
                    }
                };

                radioLicenseFile.CheckedChanged += (_, __) =>
                {
                    HandleControls();
                    // Switching to the file option with nothing installed yet opens the file
                    // picker straight away.
                    if (radioLicenseFile.Checked && btnBrowse.Text == LabelInstall)
                    {
                        btnBrowse.PerformClick();
                    }
                };

                txtKey.TextChanged += (_, __) => HandleControls();

                // Position the end of the input string when put into focus
                txtKey.Enter += (_, __) => BeginInvoke((Action)(() =>
                {
                    // The appended "!" lets text[i] be read when i equals the length. Walking back
                    // over spaces (the prompt) and dashes (mask literals) finds the last typed
                    // character; if a dash follows it, the caret moves past that dash. For
                    // "ABCDE-" followed by blanks, the loop stops at i = 5, text[5] is '-', so the
                    // caret goes to 6, and an empty key leaves it at 0.
                    var text = txtKey.Text + "!";
                    var i = txtKey.Text.Length;
                    for (; i > 0; i--)
                    {
                        if (text[i - 1] != ' ' && text[i - 1] != '-')
                        {
                            if (text[i] != '-')
                            {
                                break;
                            }
                            i++;
                            break;
                        }
                    }
                    txtKey.Select(i, 0);
                }));

                // Sets the initial enabled states for the selection chosen above.
                HandleControls();

            };
        }

        private void HandleControls()
        {
            txtKey.Enabled = radioLicenseKey.Checked;
            btnBrowse.Enabled = radioLicenseFile.Checked;
            // 35 is the full mask length: six groups of five characters plus five dashes. Trim
            // drops the blanks left by unfilled positions, so OK enables only for a complete key
            // or an installed file.
            btnOK.Enabled = radioLicenseKey.Checked && txtKey.Text.Trim().Length == 35 ||
                radioLicenseFile.Checked && btnBrowse.Text == LabelReplace;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Assume that no valid key is present
            DialogResult = DialogResult.Cancel;

            // With the file option selected, nothing is saved here and the result stays Cancel.
            if (radioLicenseKey.Checked)
            {
                if (RenvivanLicense.IsValidSerial(txtKey.Text))
                {
                    // An unchanged key leaves the result as Cancel and the file is not rewritten.
                    if (txtKey.Text != originalKey)
                    {
                        // SaveKey returns OK on success or None after reporting an error, and None
                        // keeps the dialog open.
                        DialogResult = LicenseUtils.SaveKey(licenseFilePath, txtKey.Text, errorMessage =>
                            MessageBox.Show(errorMessage, "Error saving license key", MessageBoxButtons.OK, MessageBoxIcon.Error));
                    }
                }
                else
                {
                    MessageBox.Show(
                        $"'{txtKey.Text}' is not a valid key for Renvivan Dynamic Environment Manager.",
                        "Invalid key", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    btnOK.Enabled = false;
                    txtKey.Focus();
                    // None keeps the dialog open so the key can be corrected.
                    DialogResult = DialogResult.None;
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialogAdapter
            {
	            Title = "Select Renvivan Dynamic Environment Manager license file",
                Filter = "License file (*.lic)|*.lic"
                        + "|License file (*.xml)|*.xml"
                        + "|All Files (*.*)|*.*",
                CheckFileExists = true
            })
            {
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Copies over licenseFilePath, and only success closes the dialog with OK; on
                    // failure the error is shown and the dialog stays open.
                    if (LicenseUtils.CopyLicenseFile(licenseFilePath, ofd.FileName, errorMessage =>
                            MessageBox.Show(errorMessage, "Error copying license file", MessageBoxButtons.OK, MessageBoxIcon.Error)))
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter does not delete.
            if (MessageBox.Show("Remove license?", "Remove license?", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (LicenseUtils.RemoveLicenseFile(licenseFilePath, errorMessage =>
                        MessageBox.Show(errorMessage, "Error removing license", MessageBoxButtons.OK, MessageBoxIcon.Error)))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        #region Boilerplate code

        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnRemove;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox kryptonGroupBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private System.Windows.Forms.MaskedTextBox txtKey;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radioLicenseFile;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton radioLicenseKey;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The key box mask forces upper case with '&gt;' and uses a space as the
        /// prompt, which the caret logic and the Trim length check rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnRemove = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonGroupBox1 = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.txtKey = new System.Windows.Forms.MaskedTextBox();
            this.radioLicenseFile = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.radioLicenseKey = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(275, 98);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new System.Drawing.Size(369, 135);
            this.kryptonPanel1.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(171, 98);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Controls.Add(this.btnRemove);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel.Size = new System.Drawing.Size(369, 135);
            this.kryptonPanel.TabIndex = 4;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnRemove.Location = new System.Drawing.Point(4, 98);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnRemove.Size = new System.Drawing.Size(90, 25);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Values.ExtraText = "";
            this.btnRemove.Values.Image = null;
            this.btnRemove.Values.ImageStates.ImageCheckedNormal = null;
            this.btnRemove.Values.ImageStates.ImageCheckedPressed = null;
            this.btnRemove.Values.ImageStates.ImageCheckedTracking = null;
            this.btnRemove.Values.Text = "&Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGroupBox1.BorderStyle = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox1.Controls.Add(this.btnBrowse);
            this.kryptonGroupBox1.Controls.Add(this.txtKey);
            this.kryptonGroupBox1.Controls.Add(this.radioLicenseFile);
            this.kryptonGroupBox1.Controls.Add(this.radioLicenseKey);
            this.kryptonGroupBox1.DarkerColors = true;
            this.kryptonGroupBox1.DrawBottomLine = false;
            this.kryptonGroupBox1.DrawShadows = false;
            this.kryptonGroupBox1.ForceTransparent = false;
            this.kryptonGroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.kryptonGroupBox1.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            this.kryptonGroupBox1.PaintDefault = false;
            this.kryptonGroupBox1.Size = new System.Drawing.Size(361, 93);
            this.kryptonGroupBox1.TabIndex = 4;
            this.kryptonGroupBox1.TabStop = false;
            this.kryptonGroupBox1.Text = "License";
            this.kryptonGroupBox1.UseAlternateForeColor = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowse.Location = new System.Drawing.Point(101, 50);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "&Browse...";
            this.btnBrowse.Values.ExtraText = "";
            this.btnBrowse.Values.Image = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowse.Values.Text = "&Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtKey
            // 
            this.txtKey.AllowPromptAsInput = false;
            this.txtKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtKey.AsciiOnly = true;
            this.txtKey.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtKey.HidePromptOnLeave = true;
            this.txtKey.Location = new System.Drawing.Point(101, 22);
            this.txtKey.Mask = ">AAAAA-AAAAA-AAAAA-AAAAA-AAAAA-AAAAA";
            this.txtKey.Name = "txtKey";
            this.txtKey.PromptChar = ' ';
            this.txtKey.ResetOnPrompt = false;
            this.txtKey.ResetOnSpace = false;
            this.txtKey.Size = new System.Drawing.Size(252, 22);
            this.txtKey.TabIndex = 3;
            // 
            // radioLicenseFile
            // 
            this.radioLicenseFile.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.radioLicenseFile.Location = new System.Drawing.Point(8, 52);
            this.radioLicenseFile.Name = "radioLicenseFile";
            this.radioLicenseFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.radioLicenseFile.Size = new System.Drawing.Size(82, 20);
            this.radioLicenseFile.TabIndex = 4;
            this.radioLicenseFile.Text = "License file";
            this.radioLicenseFile.Values.ExtraText = "";
            this.radioLicenseFile.Values.Image = null;
            this.radioLicenseFile.Values.Text = "License file";
            // 
            // radioLicenseKey
            // 
            this.radioLicenseKey.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.radioLicenseKey.Location = new System.Drawing.Point(8, 22);
            this.radioLicenseKey.Name = "radioLicenseKey";
            this.radioLicenseKey.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.radioLicenseKey.Size = new System.Drawing.Size(87, 20);
            this.radioLicenseKey.TabIndex = 2;
            this.radioLicenseKey.Text = "License key:";
            this.radioLicenseKey.Values.ExtraText = "";
            this.radioLicenseKey.Values.Image = null;
            this.radioLicenseKey.Values.Text = "License key:";
            // 
            // LicenseManagementDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AllowFormChrome = false;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(369, 135);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(700, 174);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(385, 174);
            this.Name = "LicenseManagementDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage License";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonGroupBox1.ResumeLayout(false);
            this.kryptonGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Chooses where one redirected folder goes. The caller sets Selection (1, 2 or 3), SubFolder and
 * DefaultSubFolder before showing the dialog. On Shown the radio buttons follow Selection, and any
 * value other than 2 or 3 picks the default. Every CheckedChanged calls HandleControlState, which
 * enables the text box only for options 2 and 3. OK validates the text for the chosen option and
 * only then writes Selection back; Cancel leaves Selection unchanged.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Where one redirected folder goes: 1 the folder's default name under the remote path, 2 a
    /// subfolder under the remote path, 3 a full path of its own.
    /// </summary>
    internal class SubFolderDialog : KryptonForm
    {
        private readonly FormValidator validator = new FormValidator();

        private KryptonPanel kryptonPanel1;
        private KryptonRadioButton rbDefault;
        private KryptonRadioButton rbSubFolder;
        private KryptonRadioButton rbFullPath;
        private KryptonTextBox textFolder;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public SubFolderDialog()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            Shown += (_, __) =>
            {
                // With DefaultSubFolder "Documents" this reads "[Remote path]\Documents"; if none
                // is set, only the prefix shows.
                rbDefault.Text = @"[Remote path]\" + DefaultSubFolder;
                rbSubFolder.Checked = Selection == 2;
                rbFullPath.Checked = Selection == 3;
                // Selection 0, 1 or anything else falls through to the default option.
                rbDefault.Checked = !rbSubFolder.Checked && !rbFullPath.Checked;
                HandleControlState();
            };
            rbDefault.CheckedChanged += (_, __) => HandleControlState();
            rbSubFolder.CheckedChanged += (_, __) => HandleControlState();
            rbFullPath.CheckedChanged += (_, __) => HandleControlState();
        }

        public int Selection { get; set; }

        public string SubFolder
        {
            // The text survives a switch to the default option, so callers must check Selection
            // before using it.
            get { return textFolder.Text.Trim(); }
            set { textFolder.Text = value; }
        }

        public string DefaultSubFolder { private get; set; }

        private void HandleControlState()
        {
            textFolder.Enabled = !rbDefault.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (rbSubFolder.Checked)
            {
                // Either failed check returns early, leaving the dialog open and Selection
                // unchanged.
                if (validator.IsEmpty(textFolder, "Subfolder") || validator.IsInvalidSubFolderPath(textFolder, "Subfolder")) return;
                Selection = 2;
            }
            else if (rbFullPath.Checked)
            {
                if (validator.IsEmpty(textFolder, "Path") || validator.IsInvalidPath(textFolder, "Path")) return;
                Selection = 3;
            }
            else
            {
                // The text box contents are ignored for this option.
                Selection = 1;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            kryptonPanel1 = new KryptonPanel();
            rbDefault = new KryptonRadioButton();
            rbSubFolder = new KryptonRadioButton();
            rbFullPath = new KryptonRadioButton();
            textFolder = new KryptonTextBox();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(rbDefault);
            kryptonPanel1.Controls.Add(rbSubFolder);
            kryptonPanel1.Controls.Add(rbFullPath);
            kryptonPanel1.Controls.Add(textFolder);
            kryptonPanel1.Controls.Add(btnOK);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // rbDefault
            // 
            rbDefault.LabelStyle = LabelStyle.NormalControl;
            rbDefault.Location = new System.Drawing.Point(12, 12);
            rbDefault.Name = "rbDefault";
            rbDefault.Size = new System.Drawing.Size(360, 20);
            rbDefault.TabIndex = 0;
            rbDefault.Text = @"[Remote path]\";
            // 
            // rbSubFolder
            // 
            rbSubFolder.LabelStyle = LabelStyle.NormalControl;
            rbSubFolder.Location = new System.Drawing.Point(12, 38);
            rbSubFolder.Name = "rbSubFolder";
            rbSubFolder.Size = new System.Drawing.Size(360, 20);
            rbSubFolder.TabIndex = 1;
            rbSubFolder.Text = @"[Remote path]\ and this subfolder:";
            // 
            // rbFullPath
            // 
            rbFullPath.LabelStyle = LabelStyle.NormalControl;
            rbFullPath.Location = new System.Drawing.Point(12, 64);
            rbFullPath.Name = "rbFullPath";
            rbFullPath.Size = new System.Drawing.Size(360, 20);
            rbFullPath.TabIndex = 2;
            rbFullPath.Text = "This path:";
            // 
            // textFolder
            // 
            textFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textFolder.InputControlStyle = InputControlStyle.Standalone;
            textFolder.Location = new System.Drawing.Point(30, 92);
            textFolder.Name = "textFolder";
            textFolder.Size = new System.Drawing.Size(342, 20);
            textFolder.TabIndex = 3;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Location = new System.Drawing.Point(186, 128);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 4;
            btnOK.Text = "&OK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(282, 128);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "&Cancel";
            // 
            // SubFolderDialog
            // 
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 165);
            Controls.Add(kryptonPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SubFolderDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Redirect To";
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

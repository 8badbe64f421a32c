/*
 * Modal dialog that collects an executable path, an argument string and a case-sensitivity flag.
 * Callers read and write these through the CaseSensitive, SelectedPath and SelectedArguments
 * properties, which go straight to the controls. The OK button is enabled only while both text
 * boxes hold non-whitespace text, and this is rechecked whenever either box changes, including
 * when a caller sets the properties. Browse opens a file picker limited to .exe files, seeded from
 * the current path, and writes the chosen file back into the path box.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public class PrivilegeElevationExeArgumentsDialog : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        protected ComponentFactory.Krypton.Toolkit.KryptonTextBox textPath;
        protected ComponentFactory.Krypton.Toolkit.KryptonTextBox txtArguments;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox cbCaseSensitive;

        public bool CaseSensitive
        {
            get
            {
                return cbCaseSensitive.Checked;
            }
            set
            {
                cbCaseSensitive.Checked = value;
            }
        }

        public string SelectedPath
        {
            get
            {
                return textPath.Text;
            }
            set
            {
                textPath.Text = value;
            }
        }

        public string SelectedArguments
        {
            get
            {
                return txtArguments.Text;
            }
            set
            {
                txtArguments.Text = value;
            }
        }

        /// <summary>
        /// Starting folder for the picker: Program Files when the path is empty, the parent
        /// directory when the path has an extension (C:\Tools\app.exe gives C:\Tools), otherwise
        /// the path itself.
        /// </summary>
        private string SelectedFolder
        {
            get
            {
                string selpath = SelectedPath;
                if (string.IsNullOrEmpty(selpath))
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                if (!String.IsNullOrEmpty(System.IO.Path.GetExtension(selpath)))
                    selpath = System.IO.Path.GetDirectoryName(selpath);
                return selpath;
            }
        }

        /// <summary>
        /// File name to preselect in the picker: app.exe for C:\Tools\app.exe, or an empty string
        /// when the path has no extension.
        /// </summary>
        private string SelectedFile
        {
            get
            {
                string selpath = SelectedPath;
                if (!String.IsNullOrEmpty(System.IO.Path.GetExtension(selpath)))
                    return System.IO.Path.GetFileName(selpath);
                return String.Empty;
            }
        }

        public PrivilegeElevationExeArgumentsDialog()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            // Both boxes start empty, so OK starts disabled until the TextChanged handlers find
            // text in both.
            btnOK.Enabled = false;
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

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = this.Text;
                ofd.FileName = SelectedFile;
                ofd.InitialDirectory = SelectedFolder;
                ofd.Filter = "Executable Files (*.exe)|*.exe";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Assigning here raises textPath's TextChanged, so OK is re-evaluated against
                    // the arguments box.
                    SelectedPath = ofd.FileName;
                }
            }
        }

        private void kryptonTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Trim makes a whitespace-only entry count as empty; the same test runs in
            // textPath_TextChanged so a change in either box can enable or disable OK.
            btnOK.Enabled = textPath.Text.Trim().Length > 0 && txtArguments.Text.Trim().Length > 0;
        }

        private void textPath_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = textPath.Text.Trim().Length > 0 && txtArguments.Text.Trim().Length > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls, hooks the TextChanged and Click handlers, and makes OK
        /// and Cancel the form's Enter and Escape buttons.
        /// </summary>
        private void InitializeComponent()
        {
            btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            txtArguments = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            cbCaseSensitive = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            textPath = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnBrowse.Location = new System.Drawing.Point(394, 8);
            btnBrowse.Margin = new Padding(2);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnBrowse.Size = new System.Drawing.Size(79, 25);
            btnBrowse.TabIndex = 1;
            btnBrowse.Text = "&Browse...";
            btnBrowse.Values.ExtraText = "";
            btnBrowse.Values.Image = null;
            btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
            btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
            btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
            btnBrowse.Values.Text = "&Browse...";
            btnBrowse.Click += btnBrowse_Click;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(314, 65);
            btnOK.Margin = new Padding(2);
            btnOK.Name = "btnOK";
            btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnOK.Size = new System.Drawing.Size(79, 27);
            btnOK.TabIndex = 4;
            btnOK.Text = "&OK";
            btnOK.Values.ExtraText = "";
            btnOK.Values.Image = null;
            btnOK.Values.ImageStates.ImageCheckedNormal = null;
            btnOK.Values.ImageStates.ImageCheckedPressed = null;
            btnOK.Values.ImageStates.ImageCheckedTracking = null;
            btnOK.Values.Text = "&OK";
            btnOK.Click += btnOK_Click;
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(txtArguments);
            kryptonPanel1.Controls.Add(cbCaseSensitive);
            kryptonPanel1.Controls.Add(textPath);
            kryptonPanel1.Controls.Add(kryptonLabel2);
            kryptonPanel1.Controls.Add(btnBrowse);
            kryptonPanel1.Controls.Add(btnOK);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Controls.Add(kryptonLabel1);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            kryptonPanel1.Margin = new Padding(2);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            kryptonPanel1.Size = new System.Drawing.Size(484, 106);
            kryptonPanel1.TabIndex = 1;
            // 
            // txtArguments
            // 
            txtArguments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtArguments.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            txtArguments.Location = new System.Drawing.Point(82, 38);
            txtArguments.Margin = new Padding(2);
            txtArguments.Name = "txtArguments";
            txtArguments.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            txtArguments.Size = new System.Drawing.Size(392, 23);
            txtArguments.TabIndex = 2;
            txtArguments.TextChanged += kryptonTextBox1_TextChanged;
            // 
            // cbCaseSensitive
            // 
            cbCaseSensitive.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            cbCaseSensitive.Location = new System.Drawing.Point(82, 68);
            cbCaseSensitive.Margin = new Padding(2);
            cbCaseSensitive.Name = "cbCaseSensitive";
            cbCaseSensitive.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            cbCaseSensitive.Size = new System.Drawing.Size(163, 20);
            cbCaseSensitive.StateCommon.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisPath;
            cbCaseSensitive.TabIndex = 3;
            cbCaseSensitive.Text = "Case-sensitive arguments";
            cbCaseSensitive.Values.ExtraText = "";
            cbCaseSensitive.Values.Image = null;
            cbCaseSensitive.Values.Text = "Case-sensitive arguments";
            // 
            // textPath
            // 
            textPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textPath.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            textPath.Location = new System.Drawing.Point(82, 8);
            textPath.Margin = new Padding(2);
            textPath.Name = "textPath";
            textPath.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            textPath.Size = new System.Drawing.Size(308, 23);
            textPath.TabIndex = 0;
            textPath.TextChanged += textPath_TextChanged;
            // 
            // kryptonLabel2
            // 
            kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            kryptonLabel2.Location = new System.Drawing.Point(6, 38);
            kryptonLabel2.Margin = new Padding(2);
            kryptonLabel2.Name = "kryptonLabel2";
            kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonLabel2.Size = new System.Drawing.Size(73, 20);
            kryptonLabel2.TabIndex = 5;
            kryptonLabel2.Text = "Arguments:";
            kryptonLabel2.Values.ExtraText = "";
            kryptonLabel2.Values.Image = null;
            kryptonLabel2.Values.Text = "Arguments:";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(394, 65);
            btnCancel.Margin = new Padding(2);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnCancel.Size = new System.Drawing.Size(79, 27);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "&Cancel";
            btnCancel.Values.ExtraText = "";
            btnCancel.Values.Image = null;
            btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel.Values.Text = "&Cancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // kryptonLabel1
            // 
            kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            kryptonLabel1.Location = new System.Drawing.Point(6, 8);
            kryptonLabel1.Margin = new Padding(2);
            kryptonLabel1.Name = "kryptonLabel1";
            kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonLabel1.Size = new System.Drawing.Size(71, 20);
            kryptonLabel1.TabIndex = 0;
            kryptonLabel1.Text = "Executable:";
            kryptonLabel1.Values.ExtraText = "";
            kryptonLabel1.Values.Image = null;
            kryptonLabel1.Values.Text = "Executable:";
            // 
            // PrivilegeElevationExeArgumentsDialog
            // 
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(484, 106);
            Controls.Add(kryptonPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(2);
            Name = "PrivilegeElevationExeArgumentsDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select executable and arguments to elevate";
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            kryptonPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}

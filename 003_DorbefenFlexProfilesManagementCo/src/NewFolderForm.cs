/*
 * Asks for the name of a new folder, or of a silo when isSilo is set, to be created under the
 * given path. Every text change strips characters invalid in file names and keeps the caret in
 * place. OK is enabled only when the cleaned name is not made solely of dots and names no existing
 * file or directory under path. FolderName returns the cleaned text once the dialog closes with
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public class NewFolderForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelName;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textFolderName;

        /// <summary>
        /// Parent directory against which typed names are checked for clashes.
        /// </summary>
        private readonly string path;

        public NewFolderForm(string path, bool isSilo)
        {
            this.path = path;

            this.InitializeComponent();
            DPIHelper.Initialize(this);

            if (isSilo)
            {
                this.labelName.Text = "Silo name:";
                this.Text = "Select name for new silo";
            }

            // Runs the check once on the empty box so OK starts disabled.
            this.textFolderName_TextChanged(this.textFolderName, null);
        }

        public string FolderName
        {
            get
            {
                return this.textFolderName.Text;
            }
        }

        /// <summary>
        /// Returns path with each invalid file-name character removed and sets isValid to false if
        /// any was, e.g. "a/b" gives "ab" and false.
        /// </summary>
        private static string ValidatePath(string path, out bool isValid)
        {
            isValid = true;

            string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars());
            StringBuilder sb = new StringBuilder(path.Length);

            for (int i = 0; i < path.Length; i++)
            {
                char c = path[i];
                if (invalidChars.IndexOf(c) == -1)
                {
                    sb.Append(c);
                }
                else
                {
                    isValid = false;
                }

            }

            return sb.ToString();
        }

        private void textFolderName_TextChanged(object sender, EventArgs e)
        {
            var textBox = (ComponentFactory.Krypton.Toolkit.KryptonTextBox)sender;

            var caretPos = textBox.SelectionStart;

            bool isValid;
            // Assigning Text raises TextChanged again; that nested pass finds nothing left to
            // strip.
            textBox.Text = ValidatePath(textBox.Text, out isValid);

            // A typed invalid character sits just before the caret, so the caret steps back one:
            // typing "?" after "ab" leaves "ab" with the caret at 2 instead of 3.
            textBox.SelectionStart = isValid || caretPos == 0 ? caretPos : caretPos - 1;

            // An empty name or one of only dots such as "." or ".." is rejected here.
            if (textBox.Text.Trim('.').Length == 0)
            {
                isValid = false;
            }

            if (isValid)
            {
                if (File.Exists(System.IO.Path.Combine(path, textBox.Text))
                    || Directory.Exists(System.IO.Path.Combine(path, textBox.Text)))
                {
                    isValid = false;
                }
            }

            this.btnOK.Enabled = isValid && textBox.Text.Length > 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Set explicitly because the designer gives btnOK a DialogResult of Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(components);
            kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            textFolderName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            labelName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.textFolderName);
            this.kryptonPanel.Controls.Add(this.labelName);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(284, 71);
            this.kryptonPanel.TabIndex = 0;
            // 
            // textFolderName
            // 
            this.textFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFolderName.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.textFolderName.Location = new System.Drawing.Point(93, 14);
            this.textFolderName.Name = "textFolderName";
            this.textFolderName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.textFolderName.Size = new System.Drawing.Size(185, 20);
            this.textFolderName.TabIndex = 0;
            this.textFolderName.TextChanged += new System.EventHandler(this.textFolderName_TextChanged);
            // 
            // labelName
            // 
            this.labelName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelName.Location = new System.Drawing.Point(12, 14);
            this.labelName.Name = "labelName";
            this.labelName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelName.Size = new System.Drawing.Size(81, 20);
            this.labelName.TabIndex = 7;
            this.labelName.Text = "Folder name:";
            this.labelName.Values.ExtraText = "";
            this.labelName.Values.Image = null;
            this.labelName.Values.Text = "Folder name:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(93, 41);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(188, 41);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // NewFolderForm
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 71);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(430, 99);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(290, 99);
            this.Name = "NewFolderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select name for new folder";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Lists the folders beside the current user's profile folder and, on OK, loads the selected one as
 * a LoadedProfileInfo. The loaded profile and its folder name are exposed through properties. OK
 * is enabled only while an item is selected, and a load failure shows the error and keeps the
 * dialog open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    /// <summary>
    /// Lets the user pick another user's profile folder (next to the own profile) for profile
    /// browsing; OK loads it as a LoadedProfileInfo.
    /// </summary>
    public class ProfileSelectionForm : KryptonForm
    {
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelProfiles;
        private KryptonListBox listProfiles;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public ProfileSelectionForm()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            try
            {
                // The profiles folder is the parent of the own profile, e.g. C:\Users.
                string profilesFolder = Path.GetDirectoryName(Environment.GetEnvironmentVariable("USERPROFILE") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                // Every subfolder is listed, the own profile included; any failure while finding
                // or reading the folder leaves the list empty.
                foreach (string profile in Directory.GetDirectories(profilesFolder))
                {
                    listProfiles.Items.Add(profile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both properties stay null unless OK loaded a profile.
        /// </summary>
        public ProfileInfo ProfileInfo { get; private set; }

        public string UserProfile { get; private set; }

        private void listProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which keeps OK disabled.
            btnOK.Enabled = listProfiles.SelectedIndex != -1;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string profile = listProfiles.SelectedItem as string;
            try
            {
                ProfileInfo = new LoadedProfileInfo(profile);
                // The last path part is the profile's folder name, so C:\Users\name gives name.
                UserProfile = Path.GetFileName(profile);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The dialog stays open, so another profile can be chosen.
                MessageBox.Show(string.Format("Error loading profile '{0}':\r\n\r\n{1}", profile, ex.Message), "Error loading profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
            this.labelProfiles = new KryptonLabel();
            this.listProfiles = new KryptonListBox();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelProfiles);
            this.kryptonPanel.Controls.Add(this.listProfiles);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(384, 261);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelProfiles
            // 
            this.labelProfiles.LabelStyle = LabelStyle.NormalControl;
            this.labelProfiles.Location = new System.Drawing.Point(9, 9);
            this.labelProfiles.Name = "labelProfiles";
            this.labelProfiles.Size = new System.Drawing.Size(300, 20);
            this.labelProfiles.TabIndex = 3;
            this.labelProfiles.Values.Text = "Select the user profile to use for profile browsing:";
            // 
            // listProfiles
            // 
            this.listProfiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listProfiles.Location = new System.Drawing.Point(12, 32);
            this.listProfiles.Name = "listProfiles";
            this.listProfiles.Size = new System.Drawing.Size(360, 186);
            this.listProfiles.TabIndex = 0;
            this.listProfiles.SelectedIndexChanged += new EventHandler(this.listProfiles_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(186, 226);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(282, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // ProfileSelectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfileSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select User Profile";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

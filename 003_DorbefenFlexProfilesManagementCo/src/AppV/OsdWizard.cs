/*
 * Lets the user pick an App-V OSD file that lies under the configured OSD path, loads it into an
 * OsdFile, and shows its name and version. Integrate then calls AddIntegration with a progress
 * setting taken from the radio buttons. When a package GUID to match is supplied, the picked file
 * must carry that GUID, and the progress group stays hidden. After the dialog closes, callers can
 * read the chosen path and the loaded file through FileName and OsdFile.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    // ReSharper disable InconsistentNaming
    public partial class OsdWizard : KryptonForm
    // ReSharper restore InconsistentNaming
    {
        private readonly Settings settings;
        private readonly string fullIniName;
        private readonly string title;
        private readonly string guidToMatch;
        private readonly bool? verbosity;
        private OsdFile osdFile;

        public OsdWizard(Settings settings, string fullIniName, string title, string guidToMatch, bool? verbosity)
        {
            this.settings = settings;
            this.fullIniName = fullIniName;
            this.title = title;
            this.guidToMatch = guidToMatch;
            this.verbosity = verbosity;

            InitializeComponent();
            DPIHelper.Initialize(this);

            // Integrate stays disabled until btnBrowse_Click has loaded a file that passes every
            // check, so btnNext_Click can rely on osdFile being set.
            btnNext.Enabled = false;
            groupSplashScreen.Visible = false;

            // With a GUID to match, the group is never shown, but the radio buttons are still
            // preset so btnNext_Click passes the caller's verbosity through unchanged. For
            // example, verbosity false checks rbSplashScreenHide, which leads to
            // AddIntegration(false).
            if (guidToMatch != null)
            {
                if (!verbosity.HasValue)
                    rbSplashScreenGlobal.Checked = true;
                else if (verbosity.Value == true)
                    rbSplashScreenShow.Checked = true;
                else
                    rbSplashScreenHide.Checked = true;
            }
        }

        public string FileName
        {
            get { return txtOsdFile.Text; }
        }

        public OsdFile OsdFile
        {
            get { return osdFile; }
        }

        #region Events

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Select OSD file";
                openFileDialog.Filter = "OSD Files (*.OSD)|*.OSD|All Files (*.*)|*.*";
                openFileDialog.CheckFileExists = true;
                openFileDialog.InitialDirectory = settings.OsdPath;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The previous result is cleared before any check runs, so a rejected file
                    // leaves Integrate disabled and no stale name or version on screen.
                    txtOsdFile.Text = labelApplicationName.Text = labelVersion.Text = String.Empty;
                    btnNext.Enabled = groupSplashScreen.Visible = false;

                    // This is a case-insensitive prefix test. With OsdPath "C:\Osd", the file
                    // "c:\osd\app.osd" is accepted.
                    if (!openFileDialog.FileName.StartsWith(settings.OsdPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        MessageBox.Show(String.Format("Please select a file from the configured OSD path ('{0}').", settings.OsdPath), "Invalid OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    try
                    {
                        osdFile = new OsdFile(openFileDialog.FileName, fullIniName, settings);

                        // The GUID is compared ignoring case. On a mismatch, osdFile is already
                        // assigned, but Integrate stays disabled, so the file cannot be used.
                        if (guidToMatch != null && String.Compare(guidToMatch, osdFile.Guid, true) != 0)
                        {
                            MessageBox.Show(String.Format("When integrating multiple OSD files, they all must be from the same App-V 4.x package.\r\n\r\nExpected Package GUID: {0}\r\n\r\nFound Package GUID: {1}", guidToMatch, osdFile.Guid), "Invalid OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        txtOsdFile.Text = openFileDialog.FileName;
                        labelApplicationName.Text = osdFile.Name;
                        labelVersion.Text = osdFile.Version;

                        if (guidToMatch == null)
                            groupSplashScreen.Visible = true;

                        btnNext.Enabled = true;
                    }
                    catch
                    {
                        // Any exception thrown while building the OsdFile is reported as an
                        // invalid file.
                        MessageBox.Show("This is not a valid OSD file.", "Invalid OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
        }

        // ReSharper disable InconsistentNaming
        private void btnNext_Click(object sender, EventArgs e)
        // ReSharper restore InconsistentNaming
        {
            // The radio choice is mapped to a nullable flag: Global gives null, Show gives true,
            // Hide gives false. This mirrors the mapping in the constructor.
            bool? verbosity = null;
            if (rbSplashScreenShow.Checked)
                verbosity = true;
            else if (rbSplashScreenHide.Checked)
                verbosity = false;

            // If AddIntegration returns false, DialogResult is not set to OK, yet the form still
            // closes, so the caller does not see OK.
            if (osdFile.AddIntegration(verbosity))
            {
                MessageBox.Show(String.Format("Successfully added integration between configuration file '{0}' and App-V 4.x application '{1}'.\n\nA backup of the original OSD file has been created: '{2}.FlexProfilesBackup'.", title, labelApplicationName.Text, txtOsdFile.Text), "Successfully integrated with App-V 4.x", MessageBoxButtons.OK, MessageBoxIcon.Information);

                DialogResult = DialogResult.OK;
            }

            Close();
        }

        #endregion

        #region Region - Dispose

        /// <summary>
        /// This disposes the designer container before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
    // ReSharper restore InconsistentNaming
}

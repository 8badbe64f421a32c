using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Provides a space to select specific publishers or a whole series of publishers.
    /// </summary>
    public partial class PublisherDialog : KryptonForm
    {
        /// <summary>
        /// Stores the list of unique publishers extracted from the selected executable.
        /// </summary>
        private List<string> uniquePublishers = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherDialog"/> class.
        /// </summary>
        public PublisherDialog()
        {
            this.InitializeComponent();
            DPIHelper.Initialize(this);

            // Control creation is slow, so wait for dialog to load before proceeding
            this.Opacity = 0;
            // All work runs after Shown while the form is still invisible. With zero or one
            // publisher the dialog closes without ever becoming visible.
            this.Shown += (_, __) =>
            {
                // Without a Mode, the designer heading and title stay in place.
                if (this.Mode != null)
                {
                    labelHeading.Text = string.Format("Select a publisher to {0}:", Mode);
                    this.Text = "Select Publisher";
                }

                if (!BrowseForExecutableAndRetrievePublishers())
                {
                    this.Cancel();
                    return;
                }

                if (uniquePublishers.Count == 0)
                {
                    MessageBox.Show("No publisher information found.", Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Cancel();
                    return;
                }

                // A single signer is accepted without asking, and SelectedPublisher holds its raw
                // name.
                if (uniquePublishers.Count == 1)
                {
                    this.SelectedPublisher = uniquePublishers[0];
                    this.OK();
                    return;
                }

                // Multiple signers found, so we have to allow manual selection
                this.btnOK.Enabled = false;
                // OK stays disabled until a row is selected.
                this.listPublishers.SelectedIndexChanged += (___, ____) => { this.btnOK.Enabled = (this.listPublishers.SelectedIndices.Count > 0); };
                // Double-clicking reuses the OK handler, which does nothing when no string-tagged
                // item is selected.
                this.listPublishers.ListBox.DoubleClick += (_____, ______) => { this.btnOK_Click(null, null); };

                foreach (string publisher in uniquePublishers)
                {
                    // The list is sorted and shows formatted text, so the raw name is kept in Tag
                    // and SelectedPublisher always returns the raw form.
                    this.listPublishers.Items.Add(new KryptonListItem(FormatDistinguishedName(publisher)) { Tag = publisher });
                }

                // The form becomes visible only once it is known that the user must choose.
                this.Opacity = 1;
                return;
            };
        }

        /// <summary>
        /// Gets or sets the mode, which is used to alter texts and be able to reuse this dialog for certain functions.
        /// </summary>
        public string Mode
        {
            private get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected publisher if something has been selected.
        /// </summary>
        public string SelectedPublisher
        {
            get;
            private set;
        }

        /// <summary>
        /// Lets the user select an executable and extracts information about signer(s) and returns a value
        /// indicating whether all retrieval operations have succeeded.
        /// </summary>
        /// <returns><c>false</c> on failure or cancellation; <c>true</c> otherwise.</returns>
        private bool BrowseForExecutableAndRetrievePublishers()
        {
            // Check whether the Flex Engine supports the required functionality
            if (!FlexZip.SupportsIFlexProfilesUem)
            {
                MessageBox.Show("This function depends on FlexEngine functionality that is not available.\r\nPlease repair your installation.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Let the user select an executable (these are needed for embedded signatures)
            using (var openFile = new System.Windows.Forms.OpenFileDialog())
            {
                openFile.Title = "Select executable";
                openFile.Filter = @"Executable Files (*.exe)|*.exe";
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Names that differ only in case are stored once, and the first spelling
                        // is kept. For example, "CN=A, O=B" followed by "cn=a, o=b" leaves one
                        // entry. Any exception shows a message and returns false, which cancels
                        // the dialog.
                        Array.ForEach(FlexZip.GetPublishers(openFile.FileName), (p) =>
                            {
                                if (uniquePublishers.Find((up) => { return string.Compare(p, up, true) == 0; }) == null) uniquePublishers.Add(p);
                            });
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error retrieving publisher information from '{0}':\r\n\r\n{1}",
                            openFile.FileName, ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Reached when the file dialog is dismissed or retrieval failed.
                return false;
            }
        }

        /// <summary>
        /// Executed when the OK button is clicked.
        /// </summary>
        /// <param name="sender">The control which raised the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            KryptonListItem selectedItem = this.listPublishers.SelectedItem as KryptonListItem;
            // The check guards against items added without a string Tag.
            if (selectedItem != null && selectedItem.Tag is string)
            {
                this.SelectedPublisher = selectedItem.Tag as string;
                this.OK();
            }
        }

        /// <summary>
        /// Executed when the Cancel button is clicked.
        /// </summary>
        /// <param name="sender">The control which raised the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Cancel();
        }

        /// <summary>
        /// Executes the actions necessary to accept user selections and close the dialog.
        /// </summary>
        private void OK()
        {
            // DialogResult is set before Close so the caller sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Executes the actions necessary to cancel the dialog and close it.
        /// </summary>
        private void Cancel()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Formats a given distinguished name by extracting and formatting the name.
        /// </summary>
        /// <param name="dn">The distinguished name to format.</param>
        /// <returns>The formatted version of the DN or the input if formatting fails.</returns>
        public static string FormatDistinguishedName(string dn)
        {
            try
            {
                // Format(false) returns the name on a single line. Input that
                // X500DistinguishedName cannot parse is returned unchanged.
                return new X500DistinguishedName(dn).Format(false);
            }
            catch { }
            return dn;
        }
    }
}

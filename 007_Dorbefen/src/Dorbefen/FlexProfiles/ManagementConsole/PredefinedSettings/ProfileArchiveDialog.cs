/*
 * Sets up a small fixed-size dialog for a profile archive, choosing its labels, buttons and size
 * from the archive's mode and whether it is new. Done closes it with OK and Cancel closes it with
 * Cancel, and the add-default-folders button asks the archive to create its default content.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    internal partial class ProfileArchiveDialog : Form
    {
        readonly ProfileArchive profileArchive;

        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            scaleHelper.Update(factor);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this helper already exists when
        /// ScaleControl is called during layout.
        /// </summary>
        readonly ScaleHelper scaleHelper = new ScaleHelper();

        public ProfileArchiveDialog(ProfileArchive profileArchive)
        {
            this.profileArchive = profileArchive;

            InitializeComponent();

            if (profileArchive.ProfileArchiveMode == ProfileArchive.Mode.Registry)
            {

                btnAddDefaultFolders.Visible = false;
                labelTitle.Text = @"Modify the .REG file contents and save the file.";
                Text = @"Modify .REG file";

                // Setting Size, MaximumSize and MinimumSize to one value keeps the size fixed.
                // With the designer minimum of 337x136, the result is 337x110.
                Size = MaximumSize = MinimumSize = new System.Drawing.Size(MinimumSize.Width, MinimumSize.Height - 26);
            }
            else if (profileArchive.ProfileArchiveMode == ProfileArchive.Mode.FilesAndFolders)
            {
                // The button only appears for an archive that already exists.
                btnAddDefaultFolders.Visible = !profileArchive.IsNew;
            }
            else
            {
                // This branch covers every mode other than Registry and FilesAndFolders. It shows
                // both instruction labels and Cancel, then grows the fixed size by scaled amounts
                // to make room for them.
                labelFull1.Visible = labelFull2.Visible = btnCancel.Visible = true;
                labelDone.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);

                Size = MinimumSize = MaximumSize = new System.Drawing.Size(MaximumSize.Width + scaleHelper.ScaleWidth(48), MaximumSize.Height + scaleHelper.ScaleHeight(39)); ;

                if (profileArchive.IsNew)
                {
                    Text = @"Create predefined settings";
                    btnAddDefaultFolders.Visible = false;
                }
                else
                {
                    Text = @"Edit predefined settings";
                }
            }

            // In every mode except Full, Cancel is hidden and Done moves into its right-hand slot,
            // at x 219 in the designer layout.
            if (profileArchive.ProfileArchiveMode != ProfileArchive.Mode.Full)
            {
                btnCancel.Visible = false;
                btnDone.Left = btnCancel.Left;
            }
        }

        void btnAddDefaultFolders_Click(object sender, EventArgs e)
        {
            profileArchive.CreateDefaultContent();
        }

        void btnDone_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close, so the caller's ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void ProfileArchiveDialog_Load(object sender, EventArgs e)
        {
        }


        void ProfileArchiveDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}

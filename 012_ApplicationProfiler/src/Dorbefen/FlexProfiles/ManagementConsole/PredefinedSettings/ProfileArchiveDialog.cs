/*
 * Modal dialog that ProfileArchive.Edit keeps open while the user edits the working folder. Done
 * returns OK and Cancel returns Cancel. Add Default Folders calls back into the archive to
 * recreate its default layout, and that button is hidden for a new archive. The constructor
 * reveals the registry hint and the Cancel button and grows the fixed window size to fit them.
 * ScaleControl feeds the DPI factor to the scale helper that sizes this growth.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    internal partial class ProfileArchiveDialog : Form
    {
        private readonly ProfileArchive profileArchive;
        readonly ScaleHelper scaleHelper = new();

        public ProfileArchiveDialog(ProfileArchive profileArchive)
        {
            this.profileArchive = profileArchive;

            InitializeComponent();
            
            // labelFull2 stays hidden, and only the first hint line is shown.
            labelFull1.Visible = btnCancel.Visible = true;
            labelDone.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // The form is fixed-size, so Size, MinimumSize and MaximumSize are set together. The
            // growth of 48 by 39 units is scaled by the helper's current factor.
            Size = MinimumSize = MaximumSize = new(
                MaximumSize.Width + scaleHelper.ScaleWidth(48),
                MaximumSize.Height + scaleHelper.ScaleHeight(39));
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

        private void btnAddDefaultFolders_Click(object sender, EventArgs e)
        {
            this.profileArchive.CreateDefaultContent();
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // Keeps the helper's factor current, so later ScaleWidth and ScaleHeight calls follow
            // the form's DPI scaling.
            scaleHelper.Update(factor);
        }
    }
}

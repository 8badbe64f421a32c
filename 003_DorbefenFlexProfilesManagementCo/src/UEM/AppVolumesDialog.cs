/*
 * Edits the App Volumes part of a UEM setting through two text boxes, overriding the base dialog's
 * load and save hooks. Loading copies the application and package attributes into the boxes.
 * Saving refuses an empty application and otherwise writes both attributes back, so the package
 * stays optional.
 */
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one App Volumes setting of type "appVolumes": the App Volumes application to deliver
    /// when the conditions are met, and optionally the package of it to use.
    /// </summary>
    internal class AppVolumesDialog : UemSettingsDialog
    {
        /// <summary>
        /// Field label handed to the validator alongside the application box.
        /// </summary>
        private const string FieldApplication = "Application";

        private readonly KryptonTextBox textApplication;
        private readonly KryptonTextBox textPackage;

        internal AppVolumesDialog(string folder) : base(folder)
        {
            Text = "App Volumes";
            xmlType = "appVolumes";

            textApplication = AddTextBox("Application", "Application:");
            textPackage = AddTextBox("Package", "Package:");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textApplication);
                Dispose(textPackage);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            textApplication.Text = setting.GetAttribute("application");
            textPackage.Text = setting.GetAttribute("package");
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // A true result from IsEmpty ends the save with false before any attribute is touched,
            // so no partial write happens.
            if (validator.IsEmpty(textApplication, FieldApplication)) return false;

            SetAttribute("application", textApplication.Text);
            // No check here: the package text is passed on as typed, even when empty.
            SetAttribute("package", textPackage.Text);
            return true;
        }
    }
}

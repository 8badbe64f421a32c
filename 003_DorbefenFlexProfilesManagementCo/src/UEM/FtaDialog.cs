/*
 * Edits a file type association by copying six text boxes to and from the attributes of the base
 * dialog's setting element. LoadUemTypeSpecificAttributes fills each box from its attribute.
 * SaveUemTypeSpecificAttributes requires the extension and program, then writes all six back.
 * Browsing for the program may pick an App-V package, from which HandleAppvSelection can fill the
 * other boxes.
 */
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one file type association stored as an XML element of type "fta" with the attributes
    /// extension, description, path, args, iconPath and iconIndex.
    /// </summary>
    internal class FtaDialog : UemSettingsDialog
    {
        /// <summary>
        /// Field names the validator shows in its messages about empty required boxes.
        /// </summary>
        private const string FieldExtension = "File extension";
        private const string FieldProgram = "Program";

        private readonly KryptonTextBox textExtension;
        private readonly KryptonTextBox textDescription;
        private readonly KryptonTextBox textProgram;
        private readonly KryptonTextBox textArguments;
        private readonly KryptonTextBox textIconPath;
        private readonly KryptonTextBox textIconIndex;

        internal FtaDialog(string folder) : this(folder, false)
        {
        }

        /// <summary>
        /// xmlType names the setting element's type, and IsFileBased is set before any box is
        /// added.
        /// </summary>
        internal FtaDialog(string folder, bool isFileBased) : base(folder)
        {
            IsFileBased = isFileBased;
            Text = "File Type Association";
            xmlType = "fta";

            textExtension = AddTextBox("Extension", "File extension:");
            textDescription = AddTextBox("Description", "Description:");
            textProgram = AddBrowsableTextBox("Program", "Program:", (sender, _) =>
            {
                // An App-V package is read from the chosen path; the box gets the previous text
                // back unless an association is imported from it.
                var previous = textProgram.Text.Trim();
                // The App-V branch runs only after a completed browse, when the trimmed text ends
                // in ".appv" (any case) and FlexZip.CanZip is true; otherwise the chosen file
                // simply stays in the box.
                if (BrowseFile(sender, "Select the program", BuildFilter(null, "Executables (*.exe)|*.exe", "All Files (*.*)|*.*", "App-V 5.x Package Files (*.appv)|*.appv")) &&
                    string.Compare(Path.GetExtension(textProgram.Text.Trim()), ".appv", true) == 0 && FlexZip.CanZip)
                {
                    HandleAppvSelection(previous, textExtension, textProgram, textArguments, textIconPath, textIconIndex, textDescription, true);
                }
            });
            textArguments = AddTextBox("Arguments", "Arguments:");
            textIconPath = AddBrowsableTextBox("IconPath", "Icon path:", (sender, _) => BrowseIcon(sender));
            // The index box is kept narrow and anchored left only, so it does not stretch with the
            // form.
            textIconIndex = AddTextBox("IconIndex", "Icon index:");
            textIconIndex.Width = 50;
            textIconIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // Keystrokes are filtered by the shared number handler.
            textIconIndex.KeyPress += Utilities.TextBoxNumber_KeyPress;
            // BrowseIcon finds the index box through the path box's Tag.
            textIconPath.Tag = textIconIndex;

            ShowRunOnce();
            ShowUndo();
        }

        /// <summary>
        /// The boxes are released only on an explicit dispose, before the base cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textExtension);
                Dispose(textDescription);
                Dispose(textProgram);
                Dispose(textArguments);
                Dispose(textIconPath);
                Dispose(textIconIndex);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so absent
            // values leave the boxes empty.
            textExtension.Text = setting.GetAttribute("extension");
            textDescription.Text = setting.GetAttribute("description");
            textProgram.Text = setting.GetAttribute("path");
            textArguments.Text = setting.GetAttribute("args");
            textIconPath.Text = setting.GetAttribute("iconPath");
            textIconIndex.Text = setting.GetAttribute("iconIndex");
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Validation stops at the first empty required box and returns before any attribute is
            // written, leaving the element unchanged.
            if (validator.IsEmpty(textExtension, FieldExtension)) return false;
            if (validator.IsEmpty(textProgram, FieldProgram)) return false;

            SetAttribute("extension", textExtension.Text);
            SetAttribute("description", textDescription.Text);
            SetAttribute("path", textProgram.Text);
            SetAttribute("args", textArguments.Text);
            SetAttribute("iconPath", textIconPath.Text);
            SetAttribute("iconIndex", textIconIndex.Text);
            return true;
        }
    }
}

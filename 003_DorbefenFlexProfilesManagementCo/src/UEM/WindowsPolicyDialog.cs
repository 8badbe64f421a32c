/*
 * A dialog that edits a "policy" setting as four checkboxes, each tied to one attribute of the
 * setting: "common", "desktop", "control" and "run". It overrides the load and save hooks of
 * UemSettingsDialog. On load it fills the boxes from the attributes and shows a deprecation
 * warning. On save it writes the box states back, and it refuses to save when no box is checked.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM {
    public class WindowsPolicyDialog : UemSettingsDialog {
        readonly KryptonCheckBox noCommonGroups;
        readonly KryptonCheckBox noChangingWallPaper;
        readonly KryptonCheckBox noControlPanel;
        readonly KryptonCheckBox noRun;

        public WindowsPolicyDialog(string folder) : base(folder) {
            Text = "Policy Settings";
            xmlType = "policy";
            noCommonGroups = AddCheckbox("cbNoCommonGroups", "Remove common program groups from Start Menu");
            noChangingWallPaper = AddCheckbox("cbNoChangingWallPaper", "Prevent changing desktop background");
            noControlPanel = AddCheckbox("cbNoControlPanel", "Prohibit access to the Control Panel");
            noRun = AddCheckbox("cbNoRun", "Remove Run command from Start Menu");
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                Dispose(noRun);
                Dispose(noControlPanel);
                Dispose(noChangingWallPaper);
                Dispose(noCommonGroups);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes() {
            // Only the exact value "1" checks a box, so any other value leaves it unchecked.
            noCommonGroups.Checked = setting.GetAttribute("common") == "1";
            noChangingWallPaper.Checked = setting.GetAttribute("desktop") == "1";
            noControlPanel.Checked = setting.GetAttribute("control") == "1";
            noRun.Checked = setting.GetAttribute("run") == "1";
            
            // The warning appears each time this hook runs, after the boxes are filled, and
            // loading still returns true.
            MessageBox.Show("The 'Policy Settings' feature has been deprecated. Please use ADMX-based Settings instead.", "Feature has been deprecated", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName) {
            if (!noCommonGroups.Checked && !noChangingWallPaper.Checked && !noControlPanel.Checked && !noRun.Checked) {
                // No attributes are written here, and the result is the negation of what
                // ShowErrorMessage returns.
                return !validator.ShowErrorMessage("No policies selected.", new string[0]);
            }
            // All four attributes are written on every save, unchecked ones included, under the
            // same names the load hook reads.
            SetAttribute("common", noCommonGroups.Checked);
            SetAttribute("desktop", noChangingWallPaper.Checked);
            SetAttribute("control", noControlPanel.Checked);
            SetAttribute("run", noRun.Checked);
            return true;
        }
    }
}

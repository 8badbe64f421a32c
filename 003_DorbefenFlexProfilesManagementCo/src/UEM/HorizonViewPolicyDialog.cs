/*
 * Edits Horizon Smart Policies as one checkbox per row of Policies, built in the constructor so
 * that index i ties each checkbox to its attribute name. Loading checks a box only when its
 * attribute equals "1". Saving refuses when no box is checked; otherwise it writes every policy.
 * The flag chosen by the protected constructor switches the title and what IsComputerSetting
 * reports to the base; the public constructor passes false.
 */
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Dialog for the "horizonPolicy" UEM type: Horizon Smart Policies as checkboxes stored as
    /// attributes on the setting element. The computer variant edits the same policies.
    /// </summary>
    internal class HorizonViewPolicyDialog : UemSettingsDialog
    {
        // Attribute name and checkbox text of each policy, in display order.
        private static readonly string[,] Policies =
        {
            { "clipboard", "Disable clipboard redirection" },
            { "clientDrive", "Disable client drive redirection" },
            { "printing", "Disable printing" },
            { "usb", "Disable USB redirection" },
        };

        /// <summary>
        /// Same length and order as the rows of Policies; checkBoxes[i] belongs to Policies[i, 0].
        /// </summary>
        private readonly KryptonCheckBox[] checkBoxes;
        private readonly bool isComputer;

        protected override bool IsComputerSetting()
        {
            return isComputer;
        }

        internal HorizonViewPolicyDialog(string folder) : this(folder, false)
        {
        }

        protected HorizonViewPolicyDialog(string folder, bool isComputerSetting) : base(folder)
        {
            isComputer = isComputerSetting;
            Text = isComputer ? "Horizon Smart Computer Policies" : "Horizon Smart Policies";
            xmlType = "horizonPolicy";

            // GetLength(0) counts rows (4), not all elements (8).
            checkBoxes = new KryptonCheckBox[Policies.GetLength(0)];
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                // The control name is "cb" plus the attribute, e.g. "cbclipboard".
                checkBoxes[i] = AddCheckbox("cb" + Policies[i, 0], Policies[i, 1]);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var checkBox in checkBoxes)
                {
                    Dispose(checkBox);
                }
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                // Any value other than exactly "1" leaves the box unchecked.
                checkBoxes[i].Checked = setting.GetAttribute(Policies[i, 0]) == "1";
            }
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (System.Array.TrueForAll(checkBoxes, c => !c.Checked))
            {
                // Nothing is written when all four boxes are clear; the save result is the inverse
                // of what ShowErrorMessage returns.
                return !validator.ShowErrorMessage("No policies selected.");
            }
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                // Every policy is passed to SetAttribute, checked or not.
                SetAttribute(Policies[i, 0], checkBoxes[i].Checked);
            }
            return true;
        }
    }
}

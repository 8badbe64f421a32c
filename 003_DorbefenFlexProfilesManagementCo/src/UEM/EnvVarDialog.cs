using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one environment variable setting stored as an XML element of type "envVar" with the
    /// attributes variable and value. Computer settings set a system variable.
    /// </summary>
    internal class EnvVarDialog : UemSettingsDialog
    {
        private const string FieldName = "Variable name";

        private readonly KryptonTextBox textVariable;
        private readonly KryptonTextBox textValue;
        private readonly bool isComputer;

        protected override bool IsComputerSetting()
        {
            return isComputer;
        }

        internal EnvVarDialog(string folder, bool isFileBased, bool isComputerSetting) : base(folder)
        {
            IsFileBased = isFileBased;
            isComputer = isComputerSetting;
            Text = isComputer ? "System Environment Variable" : "Environment Variable";
            xmlType = "envVar";

            textVariable = AddTextBox("Variable", "Name:");
            textValue = AddTextBox("Value", "Value:");

            // Run once and undo apply to a user's session; a system variable has neither.
            if (!isComputer)
            {
                ShowRunOnce();
                ShowUndo();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textVariable);
                Dispose(textValue);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            textVariable.Text = setting.GetAttribute("variable");
            textValue.Text = setting.GetAttribute("value");
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (validator.IsEmpty(textVariable, FieldName)) return false;
            if (validator.HasInvalidCharacter(textVariable, FieldName, '=')) return false;

            SetAttribute("variable", textVariable.Text);
            SetAttribute("value", textValue.Text);
            return true;
        }
    }
}

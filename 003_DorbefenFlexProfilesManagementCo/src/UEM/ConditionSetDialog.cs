namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one condition set: a "conditions" document whose conditions editor takes the place of
    /// the settings group. The base class loads and saves it once the factory marks it as a
    /// condition set.
    /// </summary>
    internal class ConditionSetDialog : UemSettingsDialog
    {
        internal ConditionSetDialog(string folder) : base(folder)
        {
            Text = "Condition Set";
        }

        // A condition set has no setting element, so this is never called.
        protected override bool LoadUemTypeSpecificAttributes()
        {
            return true;
        }

        // The conditions themselves are written by the base class.
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            return true;
        }
    }
}

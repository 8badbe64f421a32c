namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// What a settings dialog was opened for; the UemSettingsDialog factories set it.
    /// </summary>
    public enum UemActionType
    {
        Add,
        Edit,
        Duplicate
    }
}

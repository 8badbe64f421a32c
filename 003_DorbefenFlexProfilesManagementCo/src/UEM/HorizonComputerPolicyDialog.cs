namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Horizon Smart Policies of the computer environment.
    /// </summary>
    internal class HorizonComputerPolicyDialog : HorizonViewPolicyDialog
    {
        internal HorizonComputerPolicyDialog(string folder) : base(folder, true)
        {
        }
    }
}

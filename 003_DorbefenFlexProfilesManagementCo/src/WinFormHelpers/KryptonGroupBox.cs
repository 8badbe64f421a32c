using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// A group box with the console's look settings; the settings are kept and the box is drawn
    /// as a plain group box.
    /// </summary>
    public class KryptonGroupBox : GroupBox
    {
        public enum BorderMode
        {
            FullCustom
        }

        public BorderMode BorderStyle { get; set; }
        public bool DarkerColors { get; set; }
        public bool DrawBottomLine { get; set; }
        public bool DrawShadows { get; set; }
        public bool ForceTransparent { get; set; }
        public bool PaintDefault { get; set; }
        public bool UseAlternateForeColor { get; set; }
    }
}

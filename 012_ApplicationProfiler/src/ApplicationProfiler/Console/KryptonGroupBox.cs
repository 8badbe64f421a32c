using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// The group boxes of the running-analysis window; the look settings are kept and the plain
    /// group box draws itself.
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

using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// Labels, combo boxes and list items take a single '&amp;' as a mnemonic prefix; doubling it
    /// shows the text as it is.
    /// </summary>
    public static class AmpersandHelper
    {
        public static string Convert(this string text)
        {
            return text?.Replace("&", "&&");
        }

        public static string Revert(this string text)
        {
            return text?.Replace("&&", "&");
        }

        public static void Set(Control control, string text)
        {
            control.Text = Convert(text);
        }
    }
}

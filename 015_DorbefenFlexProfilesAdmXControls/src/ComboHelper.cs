/*
 * Sizes the combo box so its widest item text fits, keeping at least the given width and capping
 * it at 500 pixels.
 */
using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    internal static class ComboHelper
    {
        internal static void SetSizeBasedOnItems(ComboBox combo, int width, int height)
        {
            foreach (string s in combo.Items)
            {
                // Each item is cast to string, so a non-string item throws; the appended "ABC"
                // widens every measurement as a margin.
                width = Math.Max(width, TextRenderer.MeasureText(s + "ABC", combo.Font).Width);
            }

            width = Math.Min(width, 500);

            combo.Size = new System.Drawing.Size(width, height);
        }
    }
}

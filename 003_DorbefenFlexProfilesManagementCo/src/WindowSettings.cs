using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Keeps the place, size and maximized state of a window under the console's settings key, as
    /// "left,top,width,height,maximized".
    /// </summary>
    public static class WindowSettings
    {
        public static void Save(Form form, string valueName)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.SettingsRegistryKey))
            {
                key.SetValue(valueName, string.Format("{0},{1},{2},{3},{4}", bounds.Left, bounds.Top, bounds.Width, bounds.Height,
                    form.WindowState == FormWindowState.Maximized ? 1 : 0));
            }
        }

        /// <summary>
        /// Restores what Save kept (only the size when sizeOnly is set); a place that is on no
        /// screen any more is not used.
        /// </summary>
        public static void Load(Form form, string valueName, bool sizeOnly)
        {
            string value;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.SettingsRegistryKey))
            {
                value = key?.GetValue(valueName) as string;
            }
            string[] parts = value?.Split(',');
            int left, top, width, height, maximized;
            if (parts == null || parts.Length != 5 || !int.TryParse(parts[0], out left) || !int.TryParse(parts[1], out top) ||
                !int.TryParse(parts[2], out width) || !int.TryParse(parts[3], out height) || !int.TryParse(parts[4], out maximized))
            {
                return;
            }
            var bounds = new Rectangle(left, top, width, height);
            if (sizeOnly || !Screen.FromRectangle(bounds).WorkingArea.IntersectsWith(bounds))
            {
                form.Size = bounds.Size;
            }
            else
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
            if (maximized == 1)
            {
                form.WindowState = FormWindowState.Maximized;
            }
        }
    }
}

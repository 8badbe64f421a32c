/*
 * Stores and restores a form's position, size and window state as one comma-separated string. Save
 * writes that string, and Load applies it only when there are exactly five parts and every part
 * parses. Otherwise Load returns before touching the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// A window's place as text, "left,top,width,height,state"; an empty or unreadable text leaves
    /// the window as it is.
    /// </summary>
    public static class WindowSizeInfo
    {
        public static void Load(Form form, string geometry)
        {
            string[] parts = (geometry ?? "").Split(',');
            int left, top, width, height;
            FormWindowState state;
            if (parts.Length != 5 || !int.TryParse(parts[0], out left) || !int.TryParse(parts[1], out top)
                || !int.TryParse(parts[2], out width) || !int.TryParse(parts[3], out height) || !Enum.TryParse(parts[4], out state))
                return;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(left, top, width, height);
            // A window saved while minimized reopens as Normal, so it shows on screen.
            form.WindowState = state == FormWindowState.Minimized ? FormWindowState.Normal : state;
        }

        public static string Save(Form form)
        {
            // While a window is maximized or minimized, Bounds describes that state, so
            // RestoreBounds supplies the normal rectangle. For example, a maximized window saves
            // its restore size plus the state Maximized, and Load then maximizes it over that
            // rectangle.
            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            return string.Format("{0},{1},{2},{3},{4}", r.Left, r.Top, r.Width, r.Height, form.WindowState);
        }
    }
}

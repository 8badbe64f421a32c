/*
 * Builds a borderless window with a fixed 400×120 client area that opens centered on the screen
 * and has no taskbar entry. One docked label fills it and shows a bold, white, two-line title
 * centered on a fixed background color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Shown while the main window is being built.
    /// </summary>
    public class SplashScreen : Form
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 120);
            BackColor = Color.FromArgb(21, 66, 139);
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Arial", 12, FontStyle.Bold),
                Text = "Renvivan Dynamic Environment Manager\nManagement Console"
            });
        }
    }
}

using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Product name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = "About Application Profiler";
            ClientSize = new Size(360, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label
            {
                Text = "Renvivan Dynamic Environment Manager Application Profiler\r\nVersion " + Assembly.GetExecutingAssembly().GetName().Version,
                Location = new Point(12, 12),
                Size = new Size(336, 60)
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 85) };
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ApplicationProfiler.Model;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Writes the deliverables when made, so a failed export throws to the caller. When the
    /// predefined settings archive is larger than the limit and the warning is on, the form shows
    /// the warning; otherwise it closes as soon as it is shown.
    /// </summary>
    public class RunningExportForm : Form
    {
        private const long PredefinedSettingsSizeWarnLimit = 10 * 1024 * 1024;

        public RunningExportForm(string fileName, bool warnIfLarge, ExportType exportType, bool saveIcon, AnalyzedApplication application, List<string> ini, List<string> meta)
        {
            Text = "Export";
            ClientSize = new Size(420, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;

            IniWriter writer = new IniWriter(fileName);
            switch (exportType)
            {
                case ExportType.Export_Ini_Only:
                    writer.Save(application, ini, meta, saveIcon);
                    break;
                case ExportType.Export_Ini_With_Zip:
                    writer.SaveWithZip(application, ini, meta, saveIcon);
                    break;
                case ExportType.Export_Zip_Only:
                    writer.SaveZipOnly(application, ini, meta);
                    break;
            }

            string zip = Path.ChangeExtension(fileName, ".zip");
            long size = exportType != ExportType.Export_Ini_Only && File.Exists(zip) ? new FileInfo(zip).Length : 0;
            if (!warnIfLarge || size <= PredefinedSettingsSizeWarnLimit)
            {
                Shown += (s, e) => Close();
                return;
            }
            Controls.Add(new Label
            {
                Text = string.Format("The predefined settings archive {0} is {1:0.0} MB, which is larger than {2} MB.", zip, size / 1048576.0, PredefinedSettingsSizeWarnLimit / 1048576),
                Location = new Point(12, 12),
                Size = new Size(396, 45)
            });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 65) };
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}

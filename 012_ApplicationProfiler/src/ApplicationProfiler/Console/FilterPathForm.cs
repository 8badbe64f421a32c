using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Edits the file filter: folder names and file name patterns excluded inside the included
    /// paths, one a line; OK writes them back into the lists.
    /// </summary>
    public class FilterPathForm : Form
    {
        public FilterPathForm(List<string> folders, List<string> files)
        {
            Text = "File Filter";
            ClientSize = new Size(500, 360);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = "Folders:", Location = new Point(12, 12), AutoSize = true });
            TextBox folderText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Location = new Point(12, 30), Size = new Size(232, 280), Lines = folders.ToArray() };
            Controls.Add(new Label { Text = "Files:", Location = new Point(256, 12), AutoSize = true });
            TextBox fileText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Location = new Point(256, 30), Size = new Size(232, 280), Lines = files.ToArray() };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(332, 325) };
            ok.Click += (s, e) =>
            {
                SetLines(folders, folderText);
                SetLines(files, fileText);
            };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(413, 325) };
            Controls.AddRange(new Control[] { folderText, fileText, ok, cancel });
            CancelButton = cancel;
        }

        internal static void SetLines(List<string> list, TextBox text)
        {
            list.Clear();
            foreach (string line in text.Lines)
            {
                if (line.Trim().Length > 0)
                    list.Add(line.Trim());
            }
        }
    }
}

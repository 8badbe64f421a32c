using System.Collections.Generic;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    /// <summary>
    /// Lists the outcome of an ADMX import: each template that was imported, skipped, cancelled or
    /// failed (with the reason). Either list may be null.
    /// </summary>
    class ImportResultsDialog : Form
    {
        private ListView _list = new ListView();

        public ImportResultsDialog()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.Columns.Add("ADMX Template", 250);
            _list.Columns.Add("Result", 350);

            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Text = "ADMX Import Results";
            ClientSize = new System.Drawing.Size(620, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = close;
            Controls.Add(_list);
            Controls.Add(close);
            Load += (s, e) => Fill();
        }

        public List<ImportResult> Successes { get; set; }
        public List<ImportResult> Failures { get; set; }

        private void Fill()
        {
            foreach (var results in new[] { Successes, Failures })
            {
                if (results == null)
                    continue;
                foreach (ImportResult result in results)
                {
                    // A template whose copy failed stays in Successes but is listed with Failures.
                    if (results == Successes && !result.Success)
                        continue;
                    string text = result.Cancelled ? "Cancelled"
                        : result.Skipped ? "Skipped"
                        : result.Success ? "Imported"
                        : "Failed: " + result.Reason;
                    _list.Items.Add(new ListViewItem(new[] { System.IO.Path.GetFileName(result.AdmX), text }));
                }
            }
        }
    }
}

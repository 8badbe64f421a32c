using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Dialog that edits the rows of a list element in a grid: single values, or name/value pairs.
    /// The rows are edited in the list handed in, so the caller passes copies and keeps them on OK.
    /// </summary>
    class EditorList : Form
    {
        private DataGridView _grid = new DataGridView();

        public EditorList(string title)
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            _grid.Dock = DockStyle.Fill;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            Text = title;
            ClientSize = new System.Drawing.Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(_grid);
            Controls.Add(buttons);
            // Commits the cell being edited before the dialog closes with OK.
            ok.Click += (s, e) => _grid.EndEdit();
        }

        public void SetDataSource1(List<ValueEntry> values)
        {
            _grid.DataSource = new BindingList<ValueEntry>(values);
        }

        public void SetDataSource2(List<NameValueEntry> nameValues)
        {
            _grid.DataSource = new BindingList<NameValueEntry>(nameValues);
        }
    }
}

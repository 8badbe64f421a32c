/*
 * Lets the user pick an App-V 5.x package, has AppVFile extract its executable targets, and shows
 * them as a checkable list of bare file names. The file picker and the parsing run inside the Load
 * handler. The form closes with Cancel when the user backs out or the package can't be read. On
 * OK, each checked name removes every matching entry from the caller's list box, which this form
 * edits in place, and is then collected into Executables for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    public partial class AppV5Wizard : KryptonForm
    {
        /// <summary>
        /// The caller's list box: ShowExecutables only reads it to build the overwrite remarks,
        /// while RemoveObsoletedExecutables deletes entries from it.
        /// </summary>
        private readonly KryptonListBox listCurrentExecutables;
        private readonly string appV5Path;

        /// <summary>
        /// Bare executable names of the checked rows, filled only when OK is clicked; it stays null
        /// if the form closes any other way.
        /// </summary>
        public List<string> Executables { get; private set; }

        public AppV5Wizard(KryptonListBox listCurrentExecutables, string appV5Path)
        {
            this.listCurrentExecutables = listCurrentExecutables;
            this.appV5Path = appV5Path;

            this.InitializeComponent();

            DPIHelper.Initialize(this);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Runs before closing so that Executables is filled and the caller's list already
            // pruned by the time ShowDialog returns OK.
            this.RemoveObsoletedExecutables();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void AppV5Wizard_Load(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select App-V package file";
                dlg.Filter = "App-V 5.x Package Files (*.appv)|*.appv|All Files (*.*)|*.*";
                dlg.CheckFileExists = true;
                dlg.InitialDirectory = this.appV5Path ?? string.Empty;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // OK stays disabled until a row is checked, when listExecutables_ItemChecked
                    // turns it back on.
                    this.btnOk.Enabled = false;

                    using (AppVFile appvfile = new AppVFile(dlg.FileName))
                    {
                        // AppVFile starts parsing on a background worker as soon as it is built
                        // and closes itself with OK or Abort, so this modal call blocks until
                        // parsing ends.
                        if (appvfile.ShowDialog() == DialogResult.OK)
                        {
                            if (appvfile.Targets.Count > 0)
                            {
                                this.ShowExecutables(appvfile.Targets);
                            }
                            else
                            {
                                // No rows are added on this path, so OK stays disabled.
                                this.labelExecutables1.Text = "No executables found in the .APPV file.";
                                this.labelExecutables2.Text = "Please specify the DirectFlex executables manually.";
                            }

                            return;
                        }

                        MessageBox.Show("Error reading App-V 5.x package file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            // Reached when the picker is cancelled or parsing fails; closing from Load dismisses
            // the wizard before the user can interact with it.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ShowExecutables(List<string> targets)
        {
            this.listExecutables.Items.Clear();

            if (targets.Count == 1)
            {
                this.labelExecutables1.Text = "The following executable was found in the .APPV file. Please select it";
                this.labelExecutables2.Text = "if you want to configure it as DirectFlex executable.";
            }
            else
            {
                this.labelExecutables1.Text = "The following executables were found in the .APPV file. Please select";
                this.labelExecutables2.Text = "the ones you want to configure as DirectFlex executables.";
            }

            // Targets are cut to the text after the last backslash and deduplicated
            // case-insensitively, keeping the first spelling: "[{AppVPackageRoot}]\bin\App.exe"
            // and "[{AppVPackageRoot}]\x86\APP.EXE" both yield one row, "App.exe".
            List<string> unique = new List<string>();
            foreach (string exeTarget in targets)
            {
                string exe = exeTarget;

                int idx = exe.LastIndexOf('\\');
                if (idx != -1)
                {
                    exe = exe.Substring(idx + 1);
                }

                if (unique.Find(s => string.Compare(s, exe, true) == 0) == null)
                {
                    unique.Add(exe);
                }
            }

            unique.Sort();
            foreach (string s in unique)
            {
                ListViewItem item = this.listExecutables.Items.Add(s);

                List<string> existingEntries = new List<string>();
                foreach (object o in this.listCurrentExecutables.Items)
                {
                    KryptonListItem li = o as KryptonListItem;
                    // A backslash must precede the name, so for "App.exe" an entry
                    // "C:\Tools\App.exe" counts but "C:\Tools\MyApp.exe" does not.
                    if (li != null && li.ShortText.EndsWith(@"\" + s, StringComparison.InvariantCultureIgnoreCase))
                    {
                        existingEntries.Add(li.ShortText);
                    }
                }

                if (existingEntries.Count > 0)
                {
                    // Builds the second-column remark. With entries a, b and c, the loop adds only
                    // b, giving "Will overwrite current 'a', 'b' and 'c' entries if selected";
                    // with two entries the loop is skipped, giving "'a' and 'b' entries".
                    System.Text.StringBuilder note = new System.Text.StringBuilder("Will overwrite current ");
                    note.AppendFormat("'{0}'", existingEntries[0]);

                    if (existingEntries.Count == 1)
                    {
                        note.Append(" entry");
                    }
                    else
                    {
                        for (int i = 1; i < existingEntries.Count - 1; i++)
                        {
                            note.AppendFormat(", '{0}'", existingEntries[i]);
                        }

                        note.AppendFormat(" and '{0}' entries", existingEntries[existingEntries.Count - 1]);
                    }

                    note.Append(" if selected");

                    item.SubItems.Add(note.ToString());
                }
            }

            this.listExecutables.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void RemoveObsoletedExecutables()
        {
            this.Executables = new List<string>();

            foreach (ListViewItem item in listExecutables.Items)
            {
                if (item.Checked == true)
                {
                    // The index advances only when nothing is removed, because RemoveAt shifts the
                    // next entry into the current slot.
                    for (int kryptonListIndex = 0; kryptonListIndex < this.listCurrentExecutables.Items.Count; )
                    {
                        KryptonListItem li = this.listCurrentExecutables.Items[kryptonListIndex] as KryptonListItem;
                        if (li != null && (string.Compare(item.Text, li.ShortText, true) == 0 || li.ShortText.EndsWith(@"\" + item.Text, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            this.listCurrentExecutables.Items.RemoveAt(kryptonListIndex);
                        }
                        else
                        {
                            kryptonListIndex++;
                        }
                    }

                    this.Executables.Add(item.Text);
                }
            }
        }

        private void listExecutables_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // ItemChecked fires after the state has changed, so CheckedIndices is current and
            // unchecking the last row disables OK again.
            this.btnOk.Enabled = this.listExecutables.CheckedIndices.Count > 0;
        }
    }
}

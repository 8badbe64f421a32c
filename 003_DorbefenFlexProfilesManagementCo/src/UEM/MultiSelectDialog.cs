/*
 * Lets the user edit one shared set of conditions for several settings files at once. The
 * constructor stores the folder and the sorted item names and builds the titles. On load, each
 * "<name>.xml" is read, its name is listed, and its /userEnvironmentSettings/conditions element
 * must match the first file's by outer XML. A read error or a mismatch closes the dialog before
 * the editor is filled. Save passes the edited conditions to UpdateFiles, which rewrites every
 * file, and closing with unsaved edits asks for confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public partial class MultiSelectDialog : KryptonForm
    {
        /// <summary>
        /// Keyed by the last segment of the folder path, so a folder ending in "Reg" gives the
        /// title "Edit Conditions for Multiple Registry Settings"; any other name falls back to
        /// "Settings".
        /// </summary>
        private static readonly Dictionary<string, string> UserEnvironmentNameMap = new Dictionary<string, string>()
        {
            {@"Drive", @"Drive Mapping Settings"},
            {@"EnvVar", @"Environment Variable Settings"},
            {@"FTA", @"File Type Association Settings"},
            {@"File", @"Files and Folders Settings"},
            {@"Logon", @"Logon Task Settings"},
            {@"Logoff", @"Logoff Task Settings"},
            {@"Printer", @"Printer Mapping Settings"},
            {@"Reg", @"Registry Settings"},
            {@"Shortcut", @"Shortcut Settings"},
            {@"HideDrive", @"Hide Drives Settings"},
            {@"MUI", @"Display Language Settings"},
            {@"Migrate", @"Application Migration Settings"}
        };

        private readonly string folder;
        /// <summary>
        /// Holds item texts without an extension; ".xml" is appended whenever a file is read or
        /// written.
        /// </summary>
        private readonly List<string> fileNames = new List<string>();

        public MultiSelectDialog(string folder, System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems)
        {
            this.folder = folder;
            foreach (ListViewItem item in selectedItems)
            {
                this.fileNames.Add(item.Text);
            }

            // Sorting fixes the display order, the save order, and which file fileNames[0] names
            // in the mismatch message.
            this.fileNames.Sort();

            this.InitializeComponent();

            DPIHelper.Initialize(this);

            // The list is read-only, so entering it hands focus straight on to the conditions
            // editor.
            this.rtbSelectedFiles.Enter += (_, __) => this.conditionsControl.Focus();

            string folderName;
            if (!UserEnvironmentNameMap.TryGetValue(Path.GetFileName(folder), out folderName))
                folderName = @"Settings";

            this.Text = string.Format(@"Edit Conditions for Multiple {0}", folderName);
            this.groupBoxSelectedFiles.Text = folderName;
            this.labelSelectedFiles.Text = string.Format(@"Editing conditions for the following {0} settings:", selectedItems.Count);
        }

        private void MultiSelectDialog_Load(object sender, EventArgs e)
        {
            XmlElement commonConditions = null;
            string message = null;

            this.rtbSelectedFiles.Clear();
            this.rtbSelectedFiles.SelectionStart = 0;

            foreach (var fileName in this.fileNames)
            {
                // A caret still at 0 is treated as an empty list, so line breaks go between names
                // and never before the first.
                if (this.rtbSelectedFiles.SelectionStart != 0)
                    this.rtbSelectedFiles.AddNewLine();
                this.rtbSelectedFiles.Add(RichTextBoxEx.Escape(fileName));

                try
                {
                    // A null resolver keeps the load from fetching any external DTD or entity the
                    // file refers to.
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(Path.Combine(this.folder, fileName) + @".xml");

                    var conditions = doc.SelectSingleNode(@"/userEnvironmentSettings/conditions") as XmlElement;
                    // A file with no conditions is compared as a freshly created empty conditions
                    // element.
                    if (conditions == null)
                        conditions = doc.CreateElement(@"conditions");

                    if (commonConditions == null)
                    {
                        // The first file becomes the reference; later files are compared by raw
                        // OuterXml text, so any textual difference, such as whitespace or
                        // attribute order, counts as a mismatch.
                        commonConditions = conditions.Clone() as XmlElement;
                    }
                    else if (commonConditions.OuterXml != conditions.OuterXml)
                    {
                        message = string.Format(@"Settings '{0}' and '{1}' have different conditions.",
                            fileName, this.fileNames[0]);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    message = string.Format(
                        @"Error reading setting '{0}':

{1}", fileName, ex.Message);
                    break;
                }
            }

            // Any failure closes the dialog before the editor is filled, so nothing can be saved.
            if (message != null)
            {
                MessageBox.Show(message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }

            // commonConditions is still null here only when no items were selected.
            this.conditionsControl.SetConditions(commonConditions);
        }

        private void MultiSelectDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.conditionsControl.IsDirty)
            {
                // Button2 makes "No" the default, so pressing Enter keeps the dialog open with the
                // edits intact.
                if (MessageBox.Show(
                    @"If you cancel this dialog, the changes you made will not be saved.

Are you sure you want to cancel?",
                    @"Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) !=
                    DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.conditionsControl.IsDirty)
            {
                // With unknown content nothing is written, yet the dialog still closes with OK
                // below.
                if (!this.conditionsControl.HasUnknownContent)
                {
                    // Passing null when the editor holds no conditions makes UpdateFiles remove
                    // the element from every file.
                    this.UpdateFiles(this.conditionsControl.HasConditions ? this.conditionsControl.GetConditions() : null);
                }
                else
                {
                    MessageBox.Show(@"Conditions are invalid. Files will not be updated", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Called before Close because the FormClosing handler prompts whenever IsDirty is
            // true.
            this.conditionsControl.SkipDirtyChecking();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Each file is loaded, edited and saved in turn. A read or edit failure returns and skips
        /// all remaining files, while a save failure is reported and the loop moves on, so files
        /// handled earlier keep their new conditions.
        /// </summary>
        private void UpdateFiles(XmlElement newConditions)
        {
            foreach (var fileName in this.fileNames)
            {
                var path = Path.Combine(this.folder, fileName) + @".xml";
                XmlDocument doc;
                XmlElement conditions;
                try
                {
                    doc = new XmlDocument { XmlResolver = null };
                    doc.Load(path);
                    conditions = doc.SelectSingleNode(@"/userEnvironmentSettings/conditions") as XmlElement;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format(
@"Error reading setting '{0}':

{1}

Conditions for this setting will not be updated.", fileName, ex.Message), @"Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    // Four cases: nothing to do, add the element, remove it, or replace its
                    // children.
                    if (conditions == null && newConditions == null)
                    {
                        continue;
                    }
                    else if (conditions == null)
                    {
                        // The imported element is placed as the first child of the root.
                        doc.DocumentElement.InsertBefore(doc.ImportNode(newConditions, true), doc.DocumentElement.FirstChild);
                    }
                    else if (newConditions == null)
                    {
                        conditions.ParentNode.RemoveChild(conditions);
                    }
                    else
                    {
                        // Only the children are replaced, so the existing element keeps its own
                        // attributes and those of newConditions are not copied.
                        while (conditions.ChildNodes.Count > 0)
                        {
                            conditions.RemoveChild(conditions.FirstChild);
                        }

                        foreach (XmlNode newNode in newConditions.ChildNodes)
                        {
                            // ImportNode is needed because the new nodes belong to another
                            // XmlDocument.
                            conditions.AppendChild(doc.ImportNode(newNode, true));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format(
@"Error updating conditions for setting '{0}':

{1}", fileName, ex.Message), @"Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    Utilities.SaveWithUtf8BOM(doc, path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format(
@"Error saving updated setting '{0}':

{1}", fileName, ex.Message), @"Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }
    }
}

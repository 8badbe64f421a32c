/*
 * Lists the *.xml files in one folder under MainForm.FlexRepositoryFolder that match a given
 * XPath. A file is offered only if xpath selects an element in it. The list shows the file name
 * without its extension and the element's "label" attribute, and keeps the full file name in Tag.
 * Files that fail to load or parse are skipped without a message, and a missing folder gives an
 * empty list. OK, and activating an item, both need a selection; ShortName then reads that item's
 * Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Lets the user pick one item of a FlexRepository folder: the *.xml files in it whose
    /// document has the given element.
    /// </summary>
    public class ItemSelectionDialog : Form
    {
        private readonly string description;

        public ItemSelectionDialog(string description, string folderName, string xpath)
        {
            this.description = description;

            InitializeComponent();
            DPIHelper.Initialize(this);

            Text = string.Format("Select {0}", description);
            columnName.Text = description;

            // A null repository folder makes this just folderName, a path relative to the current
            // directory.
            string folder = Path.Combine(MainForm.FlexRepositoryFolder ?? string.Empty, folderName);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    try
                    {
                        // XmlResolver is null, so loading fetches no external DTDs or entities.
                        var document = new XmlDocument { XmlResolver = null };
                        document.Load(file);
                        // When nothing matches, or the match is not an element (e.g. an
                        // attribute), the file is left out.
                        if (document.SelectSingleNode(xpath) is XmlElement element)
                        {
                            var item = listView.Items.Add(Path.GetFileNameWithoutExtension(file));
                            // A missing label attribute leaves this column blank, because
                            // GetAttribute returns an empty string.
                            item.SubItems.Add(element.GetAttribute("label"));
                            // The Tag keeps the extension ("Office.xml") while the list shows
                            // "Office".
                            item.Tag = Path.GetFileName(file);
                        }
                    }
                    catch (Exception)
                    {
                        // An unreadable file is not offered.
                    }
                }
            }
        }

        /// <summary>
        /// The file name of the selected item, as references store it ("Office.xml"), or null.
        /// </summary>
        public string ShortName
        {
            // MultiSelect is off, so at most one item is selected.
            get { return listView.SelectedItems.Count == 0 ? null : (string)listView.SelectedItems[0].Tag; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // ItemActivate also reaches this check, so a double-click follows the same path as OK.
            if (listView.SelectedItems.Count == 0)
            {
                // The description is lower-cased in the message, so "Template" gives "No template
                // is selected.".
                new FormValidator().ShowErrorMessage(listView, "No {0} is selected.", description.ToLower());
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private KryptonPanel kryptonPanel1;
        protected ListView listView;
        private ColumnHeader columnName;
        private ColumnHeader columnLabel;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.listView = new ListView();
            this.columnName = new ColumnHeader();
            this.columnLabel = new ColumnHeader();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.listView);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new Size(384, 301);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // listView
            // 
            this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView.Columns.AddRange(new ColumnHeader[] { this.columnName, this.columnLabel });
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new Point(6, 6);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(372, 258);
            this.listView.Sorting = SortOrder.Ascending;
            this.listView.TabIndex = 0;
            this.listView.View = View.Details;
            this.listView.ItemActivate += new EventHandler(this.btnOK_Click);
            // 
            // columnName
            // 
            this.columnName.Width = 170;
            // 
            // columnLabel
            // 
            this.columnLabel.Text = "Label";
            this.columnLabel.Width = 180;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(192, 270);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(288, 270);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // ItemSelectionDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 301);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 200);
            this.Name = "ItemSelectionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

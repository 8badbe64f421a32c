/*
 * Shows the user environment settings held in one XML string as a list and lets them be added,
 * edited, duplicated and removed through file-based UEM dialogs. SetUemSettings must run first: it
 * parses the string into a document with a userEnvironmentSettings root, or an empty root with
 * IsValid false when parsing fails, and fills the list. Each list item's Tag holds its setting
 * element, so dialog results are imported into that document and replace or follow it there.
 * GetSettings returns the root's XML, or null when nothing is stored, and SettingsChanged fires
 * after every accepted change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// The edit pane's "User Environment" tab: the user environment settings stored inside a Flex
    /// config file (its UemSettings line), created, edited, duplicated and removed through the
    /// file-based UEM dialogs.
    /// </summary>
    public class FileBasedUemControl : UserControl
    {
        /// <summary>
        /// Menu text, dialog type (as GetFileBasedUemDialog names it) and image of each kind of
        /// setting.
        /// </summary>
        private static readonly string[][] SettingKinds =
        {
            new[] { "Drive Mapping", "driveMapping", "1" },
            new[] { "Environment Variable", "envVar", "2" },
            new[] { "File Type Association", "fta", "13" },
            new[] { "Files and Folders", "file", "11" },
            new[] { "Printer Mapping", "printerMapping", "7" },
            new[] { "Registry Settings", "reg", "12" },
            new[] { "Shortcut", "shortcut", "10" },
            new[] { "Task before profile archive import", "PREimportTask", "8" },
            new[] { "Task after profile archive import", "POSTimportTask", "8" },
            new[] { "Task before profile archive export", "PREexportTask", "8" },
            new[] { "Task after profile archive export", "POSTexportTask", "8" },
        };

        /// <summary>
        /// Carries the text shown by ShowToolTip while the panel is disabled.
        /// </summary>
        private readonly ToolTipWrapper toolTipWrapper = new ToolTipWrapper();
        private readonly ContextMenuStrip addMenu = new ContextMenuStrip();
        /// <summary>
        /// Owns every setting element; the list items only point into it.
        /// </summary>
        private XmlDocument document;
        /// <summary>
        /// Path handed to every dialog this control opens.
        /// </summary>
        private string iniFile;
        private bool isReadOnly;

        private KryptonPanel panel;
        private ListView listSettings;
        private ColumnHeader columnName;
        private ColumnHeader columnType;
        private KryptonButton btnAdd;
        private KryptonButton btnEdit;
        private KryptonButton btnDuplicate;
        private KryptonButton btnRemove;

        public event EventHandler SettingsChanged = delegate { };

        public FileBasedUemControl()
        {
            InitializeComponent();

            foreach (string[] kind in SettingKinds)
            {
                // Each menu item opens the add dialog for its kind; the foreach variable gives
                // each lambda its own row.
                addMenu.Items.Add(kind[0] + "...", null, (_, __) => EditSetting(kind[1], null, false));
            }
        }

        public bool IsForDirectFlex { get; set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                // Buttons are refreshed at once so read-only mode takes effect without a new
                // selection.
                UpdateButtons();
            }
        }

        /// <summary>
        /// False when the stored settings could not be read; they are then kept as they are.
        /// </summary>
        public bool IsValid { get; private set; }

        public bool HasSettings
        {
            // Reads the document, so it depends on SetUemSettings having run.
            get { return IsValid && document.DocumentElement.SelectNodes("setting").Count > 0; }
        }

        public void SetUemSettings(string uemSettings, string fullName, ImageList imageList)
        {
            iniFile = fullName;
            listSettings.SmallImageList = imageList;
            // Null resolver keeps the parser from loading external resources named in the stored
            // text.
            document = new XmlDocument { XmlResolver = null };
            try
            {
                // Null or empty input starts an empty root, which counts as valid.
                document.LoadXml(string.IsNullOrEmpty(uemSettings) ? "<userEnvironmentSettings />" : uemSettings);
                IsValid = true;
            }
            catch (XmlException)
            {
                // Unparsable input leaves an empty root with IsValid false, which disables Add and
                // makes HasSettings false.
                document.LoadXml("<userEnvironmentSettings />");
                IsValid = false;
            }
            FillList(null);
        }

        /// <summary>
        /// The UemSettings line to store, or null when there are no settings.
        /// </summary>
        public string GetSettings()
        {
            // Null is returned for an empty list as well, not only for invalid text.
            return HasSettings ? document.DocumentElement.OuterXml : null;
        }

        public void ShowToolTip(string text)
        {
            // Disabling the panel blocks editing while the message is shown; HideToolTip reverses
            // both steps.
            panel.Enabled = false;
            toolTipWrapper.Set(this, text);
        }

        public void HideToolTip()
        {
            panel.Enabled = true;
            toolTipWrapper.Clear(this);
        }

        /// <summary>
        /// The dialog type of a stored setting: tasks carry their phase, settings imported from an
        /// archive their sub type.
        /// </summary>
        private static string GetKind(XmlElement setting)
        {
            string type = setting.GetAttribute("type");
            // Task types are prefixed with their phase: "pre" gives PRE, any other value, a
            // missing one included, gives POST.
            if (type == TaskDialog.XmlTypeImport || type == TaskDialog.XmlTypeExport)
                return (setting.GetAttribute("phase") == "pre" ? "PRE" : "POST") + type;
            // An imported setting is shown and edited as the kind named by its subType.
            if (type == "import")
                return setting.GetAttribute("subType");
            return type;
        }

        private void FillList(XmlElement select)
        {
            listSettings.Items.Clear();
            foreach (XmlElement setting in document.DocumentElement.SelectNodes("setting"))
            {
                // An unknown kind gives no image, index -1, and shows the raw type attribute in
                // the Type column.
                string[] kind = Array.Find(SettingKinds, k => k[1] == GetKind(setting));
                var item = listSettings.Items.Add(setting.GetAttribute("name"), kind == null ? -1 : int.Parse(kind[2]));
                item.SubItems.Add(kind == null ? setting.GetAttribute("type") : kind[0]);
                item.Tag = setting;
                // Re-selects the element passed in, so a newly added or edited setting stays
                // highlighted after the rebuild.
                item.Selected = setting == select;
            }
            UpdateButtons();
        }

        private XmlElement SelectedSetting
        {
            // Null unless exactly one row is selected.
            get { return listSettings.SelectedItems.Count == 1 ? listSettings.SelectedItems[0].Tag as XmlElement : null; }
        }

        private void UpdateButtons()
        {
            btnAdd.Enabled = !isReadOnly && IsValid;
            // Edit stays usable when read-only and becomes View, while add, duplicate and remove
            // need write access.
            btnEdit.Enabled = SelectedSetting != null;
            btnEdit.Values.Text = isReadOnly ? "&View..." : "&Edit...";
            btnDuplicate.Enabled = btnRemove.Enabled = !isReadOnly && SelectedSetting != null;
        }

        private List<string> GetNames()
        {
            // Names of all stored settings, passed to the add and duplicate dialogs.
            var names = new List<string>();
            foreach (XmlElement setting in document.DocumentElement.SelectNodes("setting"))
                names.Add(setting.GetAttribute("name"));
            return names;
        }

        /// <summary>
        /// Adds (setting null), edits or duplicates a setting with its file-based dialog.
        /// </summary>
        private void EditSetting(string kind, XmlElement setting, bool duplicate)
        {
            UemSettingsDialog dialog;
            if (setting == null)
                dialog = UemSettingsDialog.GetFileBasedUemDialogForAdd(kind, iniFile, GetNames(), IsForDirectFlex);
            else if (duplicate)
                dialog = UemSettingsDialog.GetFileBasedUemDialogForDuplicate(kind, iniFile, setting, GetNames(), IsForDirectFlex);
            else
                dialog = UemSettingsDialog.GetFileBasedUemDialogForEdit(kind, iniFile, setting, IsForDirectFlex);

            using (dialog)
            {
                // Set before showing, so a read-only control opens a dialog that cannot save.
                dialog.DisableSave = isReadOnly;
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;

                // Deep-imported because the dialog's element belongs to another document and
                // cannot be inserted here directly.
                var result = (XmlElement)document.ImportNode(dialog.Settings, true);
                result.SetAttribute("name", dialog.FileName);
                // Editing replaces the element in place, keeping its position; adding and
                // duplicating append at the end.
                if (setting != null && !duplicate)
                    document.DocumentElement.ReplaceChild(result, setting);
                else
                    document.DocumentElement.AppendChild(result);
                FillList(result);
                // Raised only after an OK result; a cancelled dialog returns before any change.
                SettingsChanged(this, EventArgs.Empty);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The kind menu opens just below the Add button.
            addMenu.Show(btnAdd, 0, btnAdd.Height);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (SelectedSetting != null)
                EditSetting(GetKind(SelectedSetting), SelectedSetting, false);
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            if (SelectedSetting != null)
                EditSetting(GetKind(SelectedSetting), SelectedSetting, true);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            XmlElement setting = SelectedSetting;
            // No is the default button, so pressing Enter keeps the setting.
            if (setting != null && MessageBox.Show(string.Format("Remove user environment setting '{0}'?", setting.GetAttribute("name")), "Remove setting?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                document.DocumentElement.RemoveChild(setting);
                FillList(null);
                SettingsChanged(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.panel = new KryptonPanel();
            this.listSettings = new ListView();
            this.columnName = new ColumnHeader();
            this.columnType = new ColumnHeader();
            this.btnAdd = new KryptonButton();
            this.btnEdit = new KryptonButton();
            this.btnDuplicate = new KryptonButton();
            this.btnRemove = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.listSettings);
            this.panel.Controls.Add(this.btnAdd);
            this.panel.Controls.Add(this.btnEdit);
            this.panel.Controls.Add(this.btnDuplicate);
            this.panel.Controls.Add(this.btnRemove);
            this.panel.Dock = DockStyle.Fill;
            this.panel.Name = "panel";
            this.panel.PanelBackStyle = PaletteBackStyle.ControlClient;
            this.panel.Size = new System.Drawing.Size(500, 300);
            this.panel.TabIndex = 0;
            // 
            // listSettings
            // 
            this.listSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listSettings.Columns.AddRange(new[] { this.columnName, this.columnType });
            this.listSettings.FullRowSelect = true;
            this.listSettings.HideSelection = false;
            this.listSettings.Location = new System.Drawing.Point(0, 0);
            this.listSettings.MultiSelect = false;
            this.listSettings.Name = "listSettings";
            this.listSettings.Size = new System.Drawing.Size(404, 300);
            this.listSettings.TabIndex = 0;
            this.listSettings.View = View.Details;
            this.listSettings.SelectedIndexChanged += (_, __) => UpdateButtons();
            this.listSettings.DoubleClick += new EventHandler(this.btnEdit_Click);
            this.columnName.Text = "Name";
            this.columnName.Width = 200;
            this.columnType.Text = "Type";
            this.columnType.Width = 180;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.ButtonStyle = ButtonStyle.Standalone;
            this.btnAdd.Location = new System.Drawing.Point(410, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Values.Text = "&Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnEdit.ButtonStyle = ButtonStyle.Standalone;
            this.btnEdit.Location = new System.Drawing.Point(410, 31);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(90, 25);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Values.Text = "&Edit...";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDuplicate.ButtonStyle = ButtonStyle.Standalone;
            this.btnDuplicate.Location = new System.Drawing.Point(410, 62);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(90, 25);
            this.btnDuplicate.TabIndex = 3;
            this.btnDuplicate.Values.Text = "D&uplicate...";
            this.btnDuplicate.Click += new EventHandler(this.btnDuplicate_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnRemove.ButtonStyle = ButtonStyle.Standalone;
            this.btnRemove.Location = new System.Drawing.Point(410, 93);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(90, 25);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Values.Text = "&Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // FileBasedUemControl
            // 
            this.Controls.Add(this.panel);
            this.Name = "FileBasedUemControl";
            this.Size = new System.Drawing.Size(500, 300);
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

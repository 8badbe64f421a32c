/*
 * Edits a private copy of one predefined setting element in a form, then writes its name, label
 * and conditions back into that copy on OK. The constructor imports the source element into its
 * own XmlDocument, fills the fields and hands the same element to a SettingsManager, which drives
 * the two settings group boxes and their archives. The type combo forwards each change to that
 * manager. OK validates the conditions, lets the manager save into the element, then updates the
 * attributes, while any close without a successful OK makes the manager drop its work.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    /// <summary>
    /// Adds, edits or duplicates one predefined setting of a config file: its name, type, label,
    /// the profile archive(s) it applies (through SettingsManager) and its conditions. Xml holds the
    /// resulting &lt;setting n t l i [i2]&gt; element.
    /// </summary>
    public class PredefinedSettingsDialog : KryptonForm
    {
        private static readonly string[] Types = { "p", "c", "m", "pc" };

        /// <summary>
        /// Lives in its own document as an imported deep copy, so the caller's element stays
        /// unchanged when the dialog is cancelled.
        /// </summary>
        private readonly XmlElement xml;
        private readonly SettingsManager settingsManager;
        /// <summary>
        /// With more than one predefined setting, each one needs conditions.
        /// </summary>
        private readonly bool conditionsRequired;
        /// <summary>
        /// Set only after a successful OK; the FormClosed handler reads it to decide whether to
        /// clean up.
        /// </summary>
        private bool saved;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelName;
        private KryptonTextBox textName;
        private KryptonLabel labelType;
        private KryptonComboBox comboType;
        private KryptonLabel labelLabel;
        private KryptonTextBox textLabel;
        private KryptonGroupBox groupSettings;
        private KryptonGroupBox groupRelatedSettings;
        private ConditionsControl conditionsControl;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        private PredefinedSettingsDialog(string iniFile, XmlElement source, bool duplicate, bool conditionsRequired, bool readOnly, string title)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            var document = new XmlDocument { XmlResolver = null };
            // A new setting starts as an empty element and an existing one is deep-copied with
            // ImportNode; AppendChild makes it the document's root, so OwnerDocument can be used
            // later in the OK handler.
            xml = source == null ? document.CreateElement("setting") : (XmlElement)document.ImportNode(source, true);
            document.AppendChild(xml);
            this.conditionsRequired = conditionsRequired;
            Text = readOnly ? "View Predefined Setting" : title;

            foreach (string type in Types)
            {
                comboType.Items.Add(Description(type));
            }

            textName.Text = xml.GetAttribute("n");
            textLabel.Text = xml.GetAttribute("l");
            conditionsControl.SetConditions(xml.SelectSingleNode("conditions") as XmlElement);
            conditionsControl.IsReadOnly = readOnly;

            // The manager is built after xml is populated and before the type is chosen, because
            // HandleTypeChange on the next lines needs it.
            settingsManager = new SettingsManager(iniFile, groupSettings, groupRelatedSettings, xml, duplicate);
            // An unknown or missing type gives -1 and falls back to index 0, so a setting without
            // a type opens as "p"; a stored "pc" opens at index 3.
            int index = Array.IndexOf(Types, xml.GetAttribute("t"));
            comboType.SelectedIndex = index < 0 ? 0 : index;
            settingsManager.HandleTypeChange(Types[comboType.SelectedIndex]);
            // The handler is attached only after the initial selection, so setting SelectedIndex
            // above does not run HandleTypeChange a second time.
            comboType.SelectedIndexChanged += comboType_SelectedIndexChanged;

            textName.Enabled = textLabel.Enabled = comboType.Enabled = groupSettings.Enabled = groupRelatedSettings.Enabled = !readOnly;
            btnOK.Visible = !readOnly;
        }

        /// <summary>
        /// Conditions become required once at least one setting exists; a count of 1 means the new
        /// one would be the second.
        /// </summary>
        public static PredefinedSettingsDialog Add(string iniFile, int count, bool readOnly)
        {
            return new PredefinedSettingsDialog(iniFile, null, false, count > 0, readOnly, "Add Predefined Setting");
        }

        /// <summary>
        /// index is zero-based, and the title shows it plus one, so index 0 reads as #1.
        /// </summary>
        public static PredefinedSettingsDialog Edit(string iniFile, int index, XmlElement xml, bool hasMultiple, bool readOnly)
        {
            return new PredefinedSettingsDialog(iniFile, xml, false, hasMultiple, readOnly, string.Format("Edit Predefined Setting #{0}", index + 1));
        }

        /// <summary>
        /// Same as Add, except that duplicate is passed as true on to the SettingsManager.
        /// </summary>
        public static PredefinedSettingsDialog Duplicate(string iniFile, int count, XmlElement xml, bool readOnly)
        {
            return new PredefinedSettingsDialog(iniFile, xml, true, count > 0, readOnly, "Duplicate Predefined Setting");
        }

        /// <summary>
        /// The display name of a predefined settings type ("p", "c", "m" or the combined "pc").
        /// </summary>
        public static string Description(string type)
        {
            switch (type)
            {
                case "p": return "Predefined Settings";
                case "c": return "Predefined Settings with Changes";
                case "m": return "Mandatory Settings";
                case "pc": return "Predefined Settings and Predefined Settings with Changes";
                // Any other value is shown as it stands, so an unknown "x" displays "x".
                default: return type;
            }
        }

        /// <summary>
        /// The edited copy; it holds the saved values only after the dialog closed with
        /// DialogResult.OK.
        /// </summary>
        public XmlElement Xml
        {
            get { return xml; }
        }

        private void comboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = Types[comboType.SelectedIndex];
            if (!settingsManager.HandleTypeChange(type))
            {
                // The choice of the settings to keep was cancelled: back to the combined type.
                comboType.SelectedIndexChanged -= comboType_SelectedIndexChanged;
                comboType.SelectedIndex = Array.IndexOf(Types, "pc");
                comboType.SelectedIndexChanged += comboType_SelectedIndexChanged;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (conditionsRequired && !conditionsControl.HasConditions)
            {
                MessageBox.Show("With more than one predefined setting, each predefined setting needs conditions.", "No conditions configured", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            XmlElement conditions = conditionsControl.GetConditions();
            // A null from GetConditions or a false from Save leaves the dialog open and the
            // element's attributes untouched.
            if (conditions == null || !settingsManager.Save(xml))
            {
                return;
            }

            // Trimmed values go through SetAttribute, so a name of only spaces removes the
            // attribute instead of storing it.
            SetAttribute("n", textName.Text.Trim());
            SetAttribute("l", textLabel.Text.Trim());
            // Old conditions are always removed; a conditions element without children is not
            // added back, so a setting without conditions has no conditions child.
            if (xml.SelectSingleNode("conditions") is XmlNode oldConditions)
            {
                xml.RemoveChild(oldConditions);
            }
            if (conditions.HasChildNodes)
            {
                // ImportNode copies the node into xml's document, which AppendChild requires,
                // whatever document GetConditions built it in.
                xml.AppendChild(xml.OwnerDocument.ImportNode(conditions, true));
            }

            settingsManager.CleanupOriginalZip();
            saved = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void SetAttribute(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                xml.RemoveAttribute(name);
            else
                xml.SetAttribute(name, value);
        }

        private void PredefinedSettingsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsaved archives (temp files) are dropped.
            if (!saved)
            {
                // Reached on Cancel, the close box or any other close before OK succeeded.
                settingsManager.Cleanup();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SettingsManager reads each group box's children by position: explanation, size,
        /// create/edit button, install/update button.
        /// </summary>
        private static void InitializeSettingsGroupBox(KryptonGroupBox groupBox, string name, int top)
        {
            var explanation = new KryptonLabel { Name = name + "Explanation", LabelStyle = LabelStyle.NormalControl, Location = new System.Drawing.Point(9, 20), Size = new System.Drawing.Size(400, 20) };
            var zipInfo = new KryptonLabel { Name = name + "ZipInfo", LabelStyle = LabelStyle.NormalControl, Location = new System.Drawing.Point(9, 44), Size = new System.Drawing.Size(400, 20) };
            var createOrEdit = new KryptonButton { Name = name + "CreateOrEdit", ButtonStyle = ButtonStyle.Standalone, Location = new System.Drawing.Point(412, 18), Size = new System.Drawing.Size(90, 25) };
            var installOrUpdate = new KryptonButton { Name = name + "InstallOrUpdate", ButtonStyle = ButtonStyle.Standalone, Location = new System.Drawing.Point(412, 46), Size = new System.Drawing.Size(90, 25) };
            // The Add order fixes the child positions SettingsManager relies on, so reordering
            // these lines changes what it reads.
            groupBox.Controls.Add(explanation);
            groupBox.Controls.Add(zipInfo);
            groupBox.Controls.Add(createOrEdit);
            groupBox.Controls.Add(installOrUpdate);
            groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Each box is 80 high. With tops 92 and 178 this leaves a 6-pixel gap (92 + 80 = 172),
            // and the conditions control starts at 264 = 178 + 80 + 6.
            groupBox.Location = new System.Drawing.Point(12, top);
            groupBox.Name = name;
            groupBox.Size = new System.Drawing.Size(512, 80);
        }

        /// <summary>
        /// btnOK sets DialogResult itself after validation, while btnCancel closes through its
        /// DialogResult and the form's CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.labelName = new KryptonLabel();
            this.textName = new KryptonTextBox();
            this.labelType = new KryptonLabel();
            this.comboType = new KryptonComboBox();
            this.labelLabel = new KryptonLabel();
            this.textLabel = new KryptonTextBox();
            this.groupSettings = new KryptonGroupBox();
            this.groupRelatedSettings = new KryptonGroupBox();
            this.conditionsControl = new ConditionsControl();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelName);
            this.kryptonPanel.Controls.Add(this.textName);
            this.kryptonPanel.Controls.Add(this.labelType);
            this.kryptonPanel.Controls.Add(this.comboType);
            this.kryptonPanel.Controls.Add(this.labelLabel);
            this.kryptonPanel.Controls.Add(this.textLabel);
            this.kryptonPanel.Controls.Add(this.groupSettings);
            this.kryptonPanel.Controls.Add(this.groupRelatedSettings);
            this.kryptonPanel.Controls.Add(this.conditionsControl);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(536, 521);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelName, textName
            // 
            this.labelName.LabelStyle = LabelStyle.NormalControl;
            this.labelName.Location = new System.Drawing.Point(9, 14);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(90, 20);
            this.labelName.Values.Text = "Name:";
            this.textName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textName.InputControlStyle = InputControlStyle.Standalone;
            this.textName.Location = new System.Drawing.Point(105, 12);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(419, 20);
            this.textName.TabIndex = 0;
            // 
            // labelType, comboType
            // 
            this.labelType.LabelStyle = LabelStyle.NormalControl;
            this.labelType.Location = new System.Drawing.Point(9, 40);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(90, 20);
            this.labelType.Values.Text = "Type:";
            this.comboType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboType.InputControlStyle = InputControlStyle.Standalone;
            this.comboType.Location = new System.Drawing.Point(105, 38);
            this.comboType.Name = "comboType";
            this.comboType.Size = new System.Drawing.Size(419, 21);
            this.comboType.TabIndex = 1;
            // 
            // labelLabel, textLabel
            // 
            this.labelLabel.LabelStyle = LabelStyle.NormalControl;
            this.labelLabel.Location = new System.Drawing.Point(9, 66);
            this.labelLabel.Name = "labelLabel";
            this.labelLabel.Size = new System.Drawing.Size(90, 20);
            this.labelLabel.Values.Text = "Label:";
            this.textLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textLabel.InputControlStyle = InputControlStyle.Standalone;
            this.textLabel.Location = new System.Drawing.Point(105, 64);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(419, 20);
            this.textLabel.TabIndex = 2;
            // 
            // groupSettings, groupRelatedSettings
            // 
            InitializeSettingsGroupBox(this.groupSettings, "groupSettings", 92);
            this.groupSettings.TabIndex = 3;
            InitializeSettingsGroupBox(this.groupRelatedSettings, "groupRelatedSettings", 178);
            this.groupRelatedSettings.TabIndex = 4;
            // 
            // conditionsControl
            // 
            this.conditionsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.conditionsControl.Location = new System.Drawing.Point(12, 264);
            this.conditionsControl.Name = "conditionsControl";
            this.conditionsControl.Size = new System.Drawing.Size(512, 214);
            this.conditionsControl.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(338, 486);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(434, 486);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // PredefinedSettingsDialog
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(536, 521);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(552, 560);
            this.Name = "PredefinedSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.PredefinedSettingsDialog_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

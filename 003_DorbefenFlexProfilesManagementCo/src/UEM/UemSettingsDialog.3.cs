/*
 * Builds the settings area of an abstract settings dialog and handles the logic shared by its
 * subclasses. Layout helpers create labelled controls and stack them in groupSettings through
 * AddControl. They wire edits to TrackChanges so that isDirty is set. The nextControlPosition
 * field is shared by AddPanel and MoveAllControlsToPanel, which grow and shrink the group to
 * match. Browse handlers find the control they fill through the clicked button's Tag. Condition
 * loading and saving all work on the one shared xml document and the conditions element taken from
 * it, and the run-once and undo boxes block each other.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.ManagementConsole.AppV;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM {
    public abstract partial class UemSettingsDialog : KryptonForm {
        /// <summary>
        /// Creates three controls from one name with the prefixes "label", "text" and "button", so
        /// "Target" gives labelTarget, textTarget and buttonTarget. Typing in the box marks the
        /// dialog dirty.
        /// </summary>
        protected KryptonTextBox AddBrowsableTextBox(string name, string text, EventHandler onClick) {
            var label = CreateLabel("label" + name, text);
            var textBox = CreateTextBox("text" + name, false);
            textBox.TextChanged += TrackChanges;
            var button = CreateBrowseButton("button" + name, textBox, onClick);
            AddControl(label, textBox, button);
            return textBox;
        }

        /// <summary>
        /// Shows the value in a fixed-width label (left 98, 244 by 20, stretching to the right)
        /// instead of a text box, with no dirty tracking attached. The label's Tag points back to
        /// its button, so code that holds only the label can still reach the button.
        /// </summary>
        protected KryptonLabel AddBrowsableLabel(string name, string text, string buttonText, EventHandler onClick) {
            var label = CreateLabel("label" + name, text);
            var clabel = CreateLabel("text" + name, string.Empty);
            clabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clabel.Left = 98;
            clabel.AutoSize = false;
            clabel.Size = new System.Drawing.Size(244, 20);
            var button = CreateBrowseButton("button" + name, clabel, onClick);
            button.Text = buttonText;
            clabel.Tag = button;
            AddControl(label, clabel, button);
            return clabel;
        }

        /// <summary>
        /// The label moves down 2 pixels. The list box starts at a scaled left offset of 62 and
        /// stretches to the right. AllowForOverlappingControls(-5) runs only after both controls
        /// are in the layout.
        /// </summary>
        protected KryptonListBox AddListBox(string name, string text, out KryptonLabel label) {
            label = CreateLabel("label" + name, text);
            label.Top += 2;
            var listBox = new KryptonListBox() {
                Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(62), 0),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(381, 140),
                Name = name
            };
            AddControl(label, listBox);
            AllowForOverlappingControls(-5);
            return listBox;
        }

        /// <summary>
        /// Same as the overload above, but the label is thrown away.
        /// </summary>
        protected KryptonListBox AddListBox(string name, string text) {
            return this.AddListBox(name, text, out _);
        }


        /// <summary>
        /// Puts the drop button on the same row as the given button, 8 pixels to its left. Removing
        /// and re-adding the existing button moves it after the drop button in the group's control
        /// collection, and so behind it in z-order.
        /// </summary>
        protected KryptonDropButton AddDropButton(string name, string text, KryptonButton button) {
            var dropButton = CreateDropButton("button" + name, text);
            dropButton.Top = button.Top;
            dropButton.Left = button.Left - dropButton.Width - 8;
            this.groupSettings.Controls.Remove(button);
            this.groupSettings.Controls.Add(dropButton);
            this.groupSettings.Controls.Add(button);
            return dropButton;
        }

        /// <summary>
        /// Adds the button straight into the group without moving nextControlPosition, so the
        /// caller or CreateButton must set its position.
        /// </summary>
        protected KryptonButton AddRightAlignedButton(string name, string text) {
            var button = CreateButton("button" + name, text);
            this.groupSettings.Controls.Add(button);
            return button;
        }

        protected KryptonLabel AddLabel(string name, string text) {
            var label = CreateLabel("label" + name, text);
            AddControl(label);
            return label;
        }

        /// <summary>
        /// Puts the label on the same row as the control, starting right at its right edge with no
        /// gap. Like AddRightAlignedButton, it does not move the layout position.
        /// </summary>
        protected KryptonLabel AddLabel(string name, string text, Control control) {
            var label = CreateLabel("label" + name, text);
            label.Location = control.Location;
            label.Left = control.Left + control.Width;
            groupSettings.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Drains the group by always taking index 0 until nothing is left, and moves each control
        /// into the panel. The layout of both is suspended during the move so nothing is laid out
        /// halfway.
        /// </summary>
        protected void MoveAllControlsToPanel(KryptonPanel panel) {
            groupSettings.SuspendLayout();
            panel.SuspendLayout();
            while (groupSettings.Controls.Count > 0) {
                var control = groupSettings.Controls[0];
                groupSettings.Controls.RemoveAt(0);
                // Shifts each control into the panel's coordinates. For example, with
                // InitialControlPosition 20, a control at top 60 moves to 40.
                control.Top -= InitialControlPosition;
                panel.Controls.Add(control);
            }

            panel.ResumeLayout(true);
            groupSettings.ResumeLayout(true);
            // Shrinks the group by the space the moved controls used and resets the position, so
            // the next AddControl or AddPanel starts at the top again. For example, initial 20 and
            // next 180 shrink the group by 160.
            groupSettings.Height -= this.nextControlPosition - InitialControlPosition;
            this.nextControlPosition = InitialControlPosition;
        }

        protected void AddPanel(KryptonPanel panel) {
            groupSettings.SuspendLayout();
            // Treats the panel's own Y as an offset from the current position. The group then
            // grows by the panel's height and the position moves down by that height, so later
            // controls go below the panel.
            panel.Location = new System.Drawing.Point(panel.Location.X, panel.Location.Y + this.nextControlPosition);
            groupSettings.Controls.Add(panel);
            groupSettings.Height += panel.Height;
            this.nextControlPosition += panel.Height;
            groupSettings.ResumeLayout(true);
        }

        protected void AddPanelToGroupBox(KryptonPanel panel) {
            // Unlike AddPanel, the group's height and nextControlPosition stay as they are.
            this.groupSettings.Controls.Add(panel);
        }

        /// <summary>
        /// Pair this with ResumeGroupBox around batches of changes to the group.
        /// </summary>
        protected void SuspendGroupBox() {
            this.groupSettings.SuspendLayout();
        }

        protected void ResumeGroupBox(bool performLayout) {
            this.groupSettings.ResumeLayout(performLayout);
        }

        /// <summary>
        /// The name is used as given, with no prefix. Changing the check marks the dialog dirty.
        /// </summary>
        protected KryptonRadioButton AddRadioButton(string name, string text) {
            var button = CreateRadioButton(name, text);
            button.CheckedChanged += TrackChanges;
            AddControl(button);
            return button;
        }

        private static KryptonRadioButton CreateRadioButton(string name, string text) {
            var button = new KryptonRadioButton() {
                Location = new System.Drawing.Point(11, 0),
                PaletteMode = PaletteMode.Global,
                LabelStyle = LabelStyle.NormalControl,
                Size = new System.Drawing.Size(30, 10),
                Name = name,
                Text = text
            };
            return button;
        }

        /// <summary>
        /// Shows the existing run-once box and appends it to the layout. Changes to it mark the
        /// dialog dirty and re-check the run-once and undo rules.
        /// </summary>
        protected void ShowRunOnce() {
            cbRunOnce.Visible = true;
            this.cbRunOnce.CheckedChanged += TrackChanges;
            this.cbRunOnce.CheckedChanged += this.HandleRunOnceUndoDependencies;
            this.AddControl(this.cbRunOnce);
        }

        protected void ShowUndo() {
            cbUndo.Visible = true;
            // Puts the dialog title, in lower case, into the caption. A title of "Drive Mapping"
            // gives "Undo at logoff and refresh during drive mapping refresh".
            this.cbUndo.Text = string.Format("Undo at logoff and refresh during {0} refresh", this.Text.ToLowerInvariant());
            this.cbUndo.CheckedChanged += TrackChanges;
            this.cbUndo.CheckedChanged += this.HandleRunOnceUndoDependencies;
            this.AddControl(this.cbUndo);
        }

        /// <summary>
        /// Unlike run-once and undo, async has no dependency handler; it only tracks changes.
        /// </summary>
        protected void ShowAsync() {
            cbAsync.Visible = true;
            cbAsync.CheckedChanged += TrackChanges;
            this.AddControl(cbAsync);
        }


        private void buttonEditName_Click(object sender, EventArgs e) {
            // A checked run-once box means renaming would apply the setting again, so the user
            // must confirm; No is the default button.
            if (this.cbRunOnce.Visible && this.cbRunOnce.Checked) {
                if (MessageBox.Show("NOTE: Changing the name of this setting with 'Run once' active will apply this setting once again.\r\n\r\nDo you want to change the name?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                    return;
                }
            } else if (this.isConditionSet) {
                // For a condition set, the usage dialog checks whether the set is used with the
                // reason "rename". A cancel, or any use found, stops the rename.
                using (var usageDialog = new ConditionSetUsageDialog(this.FileName, ManagementConsole.Settings.GetSettingsForCurrentEnvironment()) { CheckReason = "rename" }) {
                    if (usageDialog.ShowDialog() != DialogResult.OK || usageDialog.IsInUse) {
                        return;
                    }
                }
            }

            // Switches to editable-name mode, fills the text box from the label's reverted text,
            // and lets HandleNameControls update which name controls show.
            this.nameIsEditable = true;
            this.textName.Text = this.labelName.Text.Revert();
            this.HandleNameControls();
            this.textName.Focus();
        }

        private string GetFullName(string name) {
            // With folderName "C:\Cfg" and name "Foo" this gives "C:\Cfg\Foo.xml". Path.Combine
            // ignores the folder if name is already rooted.
            return Path.Combine(this.folderName, name) + ".xml";
        }

        /// <summary>
        /// One shared handler for every change event wired in this class, so any edit marks the
        /// dialog dirty.
        /// </summary>
        private void TrackChanges(object sender, EventArgs e) {
            MarkDirty();
        }

        protected void MarkDirty() {
            this.isDirty = true;
        }

        protected void SetToolTip(Control control) {
            // A disabled control shows its Tag string as a tooltip explaining why it is off, or an
            // empty tip if Tag is not a string. An enabled control has its tooltip cleared.
            if (control.Enabled) {
                this.toolTipWrapper.Clear(control);
            } else {
                this.toolTipWrapper.Set(control, control.Tag as string ?? string.Empty);
            }
        }

        protected static void BrowseFolder(object sender, string description) {
            // The target control comes from the clicked button's Tag. The folder browser starts at
            // the control's current text, and its result replaces that text.
            Control control = (sender as KryptonButton).Tag as Control;
            control.Text = Utilities.BrowseForFolder(control.Text, description);
        }

        protected static bool BrowsePrinter(object sender, string description) {
            Control control = (sender as KryptonButton).Tag as Control;
            // Any exception from the printer dialog leads to false, just like a cancel. On OK the
            // chosen print queue goes into the target control.
            try {
                using (var dlg = new SelectPrintQueueDialog { SelectButtonText = "&Select", SelectedPrinterText = "&Printer", Title = description }) {
                    if (dlg.ShowDialog() == DialogResult.OK) {
                        control.Text = dlg.PrintQueue;
                        return true;
                    }
                }
            } catch (Exception) { }
            return false;
        }

        protected static bool BrowseFile(object sender, string description, string filter) {
            // Passes the button's target control to Utilities.BrowseFile.
            return Utilities.BrowseFile((sender as KryptonButton).Tag as Control, description, filter);
        }

        protected bool BrowseIcon(object sender) {
            // Follows two Tags: the button's Tag is the path control, and the path control's Tag
            // is the icon index box.
            Control control = ((sender as KryptonButton).Tag as Control);
            KryptonTextBox textBoxIconIndex = control.Tag as KryptonTextBox;
            string path = control.Text.Trim();
            string fudgedPath = null;
            // Applies only to a path text box with exactly one unchecked button spec, a path that
            // starts with %ProgramFiles% and is not found as written, and a file that does exist
            // once "(x86)" is inserted at index 13. Index 13 is right after "%ProgramFiles", so
            // "%ProgramFiles%\App\a.exe" becomes "%ProgramFiles(x86)%\App\a.exe".
            if (control is KryptonTextBox textBox && textBox.ButtonSpecs.Count == 1 &&
                  textBox.ButtonSpecs[0].Checked == ButtonCheckState.Unchecked &&
                  path.StartsWith("%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase) &&
                  !File.Exists(path) && File.Exists(Environment.ExpandEnvironmentVariables(path.Insert(13, "(x86)")))) {
                // source path looks like "%ProgramFiles%\..." but is referring to "%ProgramFiles(x86)%\..." instead.
                fudgedPath = path;
                path = Environment.ExpandEnvironmentVariables(path.Insert(13, "(x86)"));
            }

            // The buffer holds the start path and gets the chosen path back. Its capacity of 512
            // is passed as the size limit. The start index is the integer in the index box, or 0
            // if the box holds no integer.
            var pathBuffer = new StringBuilder(512);
            pathBuffer.Append(path);
            int iconIndex = int.TryParse(textBoxIconIndex.Text.Trim(), out int fileIconIndex) ? fileIconIndex : 0;
            if (PickIconDlg(this.Handle, pathBuffer, pathBuffer.Capacity, ref iconIndex) == 1) {
                // User clicked OK
                string newPath = pathBuffer.ToString();
                // If the user kept the same file (case-insensitive), the original unexpanded
                // %ProgramFiles% text goes back into the control instead of the expanded x86 path.
                if (fudgedPath != null && string.Compare(path, newPath, true) == 0) {
                    // User selected default icon
                    newPath = fudgedPath;
                }
                // On OK both the path and the icon index are written back.
                control.Text = newPath;
                textBoxIconIndex.Text = iconIndex.ToString();
                return true;
            }
            return false;
        }

        protected bool BrowseFlexConfig(object sender, string description, out bool fromSilo) {
            Control textBox = ((sender as KryptonButton).Tag as Control);
            using (var dialog = new FlexConfigFileBrowseDialog(description, this.iniTreeView)) {
                if (dialog.ShowDialog() == DialogResult.OK) {
                    // The extension is dropped, so "Office.ini" becomes "Office". fromSilo passes
                    // on the dialog's choice; a cancel gives false.
                    textBox.Text = Path.ChangeExtension(dialog.ConfigFile, null);
                    fromSilo = dialog.FromSilo;
                    return true;
                }
            }

            fromSilo = false;
            return false;
        }

        protected virtual void HandleRunOnceUndoDependencies(object sender, EventArgs e) {
            // Does nothing unless both boxes are shown, since the rule only links the two of them.
            if (!this.cbRunOnce.Visible || !this.cbUndo.Visible) {
                return;
            }

            try {
                // A checked undo wins, so if both are checked (for example from loaded data),
                // run-once is the one disabled. When neither is checked both are enabled, and the
                // Tag texts left behind no longer show because SetToolTip clears the tip on
                // enabled controls.
                if (this.cbUndo.Checked) {
                    this.cbUndo.Enabled = true;
                    this.cbRunOnce.Enabled = false;
                    this.cbRunOnce.Tag = "'Run once' can not be combined with undo.";
                } else if (this.cbRunOnce.Checked) {
                    this.cbRunOnce.Enabled = true;
                    this.cbUndo.Enabled = false;
                    this.cbUndo.Tag = "Undo can not be combined with 'Run once'.";
                } else {
                    this.cbRunOnce.Enabled = this.cbUndo.Enabled = true;
                }
            } finally {
                // Runs in finally so the tooltips always match the final enabled state, even if an
                // exception occurs.
                SetToolTip(this.cbRunOnce);
                SetToolTip(this.cbUndo);
            }
        }

        private bool LoadConditionSetAttributes() {
            // The document root must be a conditions element; if not, an error shows and false is
            // returned.
            this.setting = this.xml.SelectSingleNode(string.Format("/conditions", this.xmlType)) as XmlElement;
            if (this.setting == null) {
                MessageBox.Show(string.Format("Error loading Condition Set '{0}'.", this.FileName), "Error loading Condition Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            this.textLabel.Text = this.setting.GetAttribute("label");
            this.controlTag.Text = this.setting.GetAttribute("tag");
            // Changes the layout for condition sets: the conditions page is hidden, and
            // conditionsControl replaces groupSettings in the main panel, filling the width and
            // the height above the button panel.
            this.pageConditions.Visible = false;
            this.panelConditions.Controls.Remove(this.conditionsControl);
            this.panelUemSettings.Controls.Remove(this.groupSettings);
            this.panelUemSettings.Controls.Add(this.conditionsControl);
            this.conditionsControl.Top -= 4;
            this.conditionsControl.Height = this.panelUemSettings.Height - this.panelButtons.Height;
            this.conditionsControl.Width = this.panelUemSettings.Width;
            return true;
        }

        private void CollectConditionsInfo() {
            // Conditions are stored in one of three places. A condition set uses the document root
            // itself, and the add-condition-set option is hidden.
            if (this.isConditionSet) {
                this.conditions = this.xml.SelectSingleNode("/conditions") as XmlElement;
                this.conditionsControl.HideAddConditionSet();
            } else if (this.IsFileBased) {
                // Settings stored in a file keep their conditions as an XML string in the
                // "conditions" attribute. An empty string gives a new element not yet in the
                // document; otherwise this.xml is reloaded from the string and its root becomes
                // the conditions element.
                var conditionsString = this.Settings.GetAttribute("conditions");
                if (string.IsNullOrEmpty(conditionsString)) {
                    this.conditions = this.xml.CreateElement("conditions");
                } else {
                    this.xml.LoadXml(conditionsString);
                    this.conditions = this.xml.DocumentElement;
                }
            } else {
                // Other settings keep conditions under /userEnvironmentSettings/conditions. If
                // that element is missing it is created and inserted as the root's first child.
                this.conditions = this.xml.SelectSingleNode("/userEnvironmentSettings/conditions") as XmlElement;
                if (this.conditions == null) {
                    this.conditions = this.xml.CreateElement("conditions");
                    this.xml.DocumentElement.InsertBefore(this.conditions, this.xml.DocumentElement.FirstChild);
                }
            }

            // The control edits this element, is read-only when saving is disabled, and offers
            // only computer conditions for computer settings.
            this.conditionsControl.SetConditions(this.conditions);
            this.conditionsControl.IsReadOnly = this.DisableSave;
            if (this.IsComputerSetting()) {
                this.conditionsControl.OnlyExposeComputerConditions();
            }
        }

        /// <summary>
        /// Gets whether the conditions storage contains at least one condition.
        /// </summary>
        protected bool HasConditions {
            // Unknown content counts as having no conditions, even if the control also reports
            // conditions.
            get { return !this.conditionsControl.HasUnknownContent && this.conditionsControl.HasConditions; }
        }

        /// <summary>
        /// Replaces current conditions with specified conditions.
        /// </summary>
        /// <param name="newConditions">New conditions.</param>
        protected void ReplaceConditions(XmlElement newConditions) {
            // XmlElement.RemoveAll also removes the element's attributes. InnerXml then copies
            // only the new children, so the attributes of newConditions are not carried over.
            this.conditions.RemoveAll();
            this.conditions.InnerXml = newConditions.InnerXml;
            this.conditionsControl.ReplaceConditions(this.conditions);
        }

        /// <summary>
        /// True means saving may go on. An unchanged control, or one with unknown content, leaves
        /// the stored XML as it is.
        /// </summary>
        private bool SaveConditions() {
            if (!this.conditionsControl.IsDirty) {
                return true;
            }

            if (this.conditionsControl.HasUnknownContent) {
                return true;
            }

            // With no conditions, a condition set returns the inverse of what ShowErrorMessage
            // returns. File-based storage gets a new empty element if the old one had children.
            // Otherwise the conditions element is removed from the document.
            if (!this.conditionsControl.HasConditions) {
                if (this.isConditionSet) {
                    return !this.validator.ShowErrorMessage("No conditions are configured.");
                } else if (this.IsFileBased) {
                    if (this.conditions.ChildNodes.Count > 0) {
                        this.conditions = this.xml.CreateElement("conditions");
                    }
                } else {
                    this.conditions.ParentNode.RemoveChild(this.conditions);
                }
                return true;
            }

            // A null result from the control returns false before the stored element is touched.
            XmlElement newConditions = this.conditionsControl.GetConditions();
            if (newConditions == null) {
                return false;
            }
            while (this.conditions.ChildNodes.Count != 0) {
                this.conditions.RemoveChild(this.conditions.FirstChild);
            }
            // ImportNode deep-copies each node into this.xml, because AppendChild needs nodes
            // owned by that document.
            foreach (XmlNode condition in newConditions.ChildNodes) {
                this.conditions.AppendChild(this.xml.ImportNode(condition, true));
            }
            return true;
        }

        /// <summary>
        /// A file-based setting named "Cfg" with base "Printers" gives "Cfg-UEM-Printers.zip";
        /// otherwise the result is "Printers.zip".
        /// </summary>
        protected string BuildArchiveName(string baseName) {
            if (this.IsFileBased) {
                return string.Format("{0}-UEM-{1}.zip", this.FileBasedConfigName, baseName);
            } else {
                return string.Format("{0}.zip", baseName);
            }
        }

        protected static bool HandleAppvSelection(string previous, KryptonTextBox name, KryptonTextBox path, KryptonTextBox arguments, KryptonTextBox iconPath, KryptonTextBox iconIndex, KryptonTextBox description, bool isFta) {
            using (var appvFile = new AppVFile(path.Text.Trim())) {
                // The package is opened from the trimmed path, and the path box goes back to its
                // previous value at once. Only a full successful pick replaces it.
                path.Text = previous;
                if (appvFile.ShowDialog() == DialogResult.OK) {
                    // FTA mode needs at least one file type association and shortcut mode needs at
                    // least one shortcut; if not, the user is told and false is returned.
                    if (isFta && appvFile.Ftas.Count < 1 || !isFta && appvFile.Shortcuts.Count < 1) {
                        MessageBox.Show(string.Format("No {0} found in App-V 5.x package file.", isFta ? "file type associations" : "shortcuts"), string.Format("No {0} found", isFta ? "file type associations" : "shortcuts"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    using (var dialog = new AppV5SettingDialog(appvFile, isFta)) {
                        if (dialog.ShowDialog() == DialogResult.OK) {
                            // On OK six boxes are filled from the chosen item, and the icon index
                            // is reset to "0".
                            name.Text = dialog.ItemName;
                            path.Text = dialog.Target;
                            arguments.Text = dialog.Arguments;
                            description.Text = dialog.Comment;
                            iconPath.Text = dialog.Icon;
                            iconIndex.Text = "0";
                            return true;
                        }
                    }
                } else {
                    MessageBox.Show("Error reading App-V 5.x package file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }
        protected static string BuildFilter(string defaultFilter, params string[] filters) {
            // Always puts default filter at the top to make sure it's pre-selected.
            // See: http://stackoverflow.com/questions/5962645/defaultext-filter-index-in-savefiledialog
            var items = new List<string>(filters);
            if (!string.IsNullOrEmpty(defaultFilter)) {
                // Matches by the suffix "|" plus the default, so the default must equal an entry's
                // whole pattern. With default "*.appv", "App-V|*.appv" moves to the front.
                var itemIndex = items.FindIndex(item => item.EndsWith("|" + defaultFilter, StringComparison.OrdinalIgnoreCase));
                if (itemIndex != -1) {
                    var item = items[itemIndex];
                    items.RemoveAt(itemIndex);
                    items.Insert(0, item);
                }
            }
            // Without zip support the entry ending in "|*.appv" is dropped.
            if (!FlexZip.CanZip) {
                var itemIndex = items.FindIndex(item => item.EndsWith("|*.appv", StringComparison.OrdinalIgnoreCase));
                if (itemIndex != -1) {
                    items.RemoveAt(itemIndex);
                }
            }
            var filter = string.Join("|", items.ToArray());
            if (!FlexZip.CanZip) {
                // Without zip support ";*.appv" is also removed from combined patterns, so
                // "Apps|*.exe;*.appv" becomes "Apps|*.exe".
                filter = filter.Replace(";*.appv", string.Empty);
            }
            return filter;
        }

        /// <summary>
        /// Selects specified versions.
        /// </summary>
        /// <param name="version1">The version to be selected in the left hand side.</param>
        /// <param name="version2">The version to be selected in the right hand side.</param>
        public void SelectVersions(string version1, string version2) {
            // The call is ignored unless a version history exists and setVersionHistory is set.
            if (this.versionHistory != null && this.setVersionHistory) {
                this.versionHistory.SelectVersions(version1, version2);
            }
        }

        /// <summary>
        /// Shows or hides next and previous buttons.
        /// </summary>
        /// <param name="showNext">Whether to show next button or not.</param>
        /// <param name="showPrev">Whether to show previous button or not.</param>
        /// <param name="selectConditionsPage">Whether to select the conditions page or not.</param>
        /// <param name="selectCommentsPage">Whether to select the comments page or not.</param>
        /// <param name="selectAssignmentsPage">Whether to select the assignments page or not.</param>
        /// <param name="selectVersionHistoryPage">Whether to select the version history page or not.</param>
        public void ShowNextPrev(bool showNext, bool showPrev, bool selectConditionsPage, bool selectCommentsPage, bool selectAssignmentsPage, bool selectVersionHistoryPage) {
            // All five next and all five previous buttons are shown if either direction is
            // available. The page-selection flags are stored for later use.
            this.btnNext.Visible = this.btnNext2.Visible = this.btnNext3.Visible = this.btnNext4.Visible = this.btnNext5.Visible = this.btnPrevious.Visible = this.btnPrevious2.Visible = this.btnPrevious3.Visible = this.btnPrevious4.Visible = this.btnPrevious5.Visible = showNext || showPrev;
            this.selectConditionsPage = selectConditionsPage;
            this.selectCommentsPage = selectCommentsPage;
            this.selectAssignmentsPage = selectAssignmentsPage;
            this.selectVersionHistoryPage = selectVersionHistoryPage;
            if (showNext || showPrev) {
                this.btnNext.Enabled = this.btnNext2.Enabled = this.btnNext3.Enabled = this.btnNext4.Enabled = this.btnNext5.Enabled = showNext;
                this.btnPrevious.Enabled = this.btnPrevious2.Enabled = this.btnPrevious3.Enabled = this.btnPrevious4.Enabled = this.btnPrevious5.Enabled = showPrev;
                // The Tags give the disabled buttons their reason, which SetToolTip shows as "At
                // last item." or "At first item.".
                this.btnNext.Tag = this.btnNext2.Tag = this.btnNext3.Tag = this.btnNext4.Tag = this.btnNext5.Tag = "At last item.";
                this.SetToolTip(this.btnNext);
                this.SetToolTip(this.btnNext2);
                this.SetToolTip(this.btnNext3);
                this.SetToolTip(this.btnNext4);
                this.SetToolTip(this.btnNext5);
                // Next buttons step by +1 and previous buttons by -1 through NextPrevClicked. The
                // handlers are added on every call to this method.
                this.btnNext.Click += (_, __) => NextPrevClicked(1);
                this.btnNext2.Click += (_, __) => NextPrevClicked(1);
                this.btnNext3.Click += (_, __) => NextPrevClicked(1);
                this.btnNext4.Click += (_, __) => NextPrevClicked(1);
                this.btnNext5.Click += (_, __) => NextPrevClicked(1);
                this.btnPrevious.Tag = this.btnPrevious2.Tag = this.btnPrevious3.Tag = this.btnPrevious4.Tag = this.btnPrevious5.Tag = "At first item.";
                this.SetToolTip(this.btnPrevious);
                this.SetToolTip(this.btnPrevious2);
                this.SetToolTip(this.btnPrevious3);
                this.SetToolTip(this.btnPrevious4);
                this.SetToolTip(this.btnPrevious5);
                this.btnPrevious.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious2.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious3.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious4.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious5.Click += (_, __) => NextPrevClicked(-1);
            }
        }
    }
}

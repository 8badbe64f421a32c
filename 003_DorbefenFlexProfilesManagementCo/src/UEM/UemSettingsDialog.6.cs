namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using AdmxSpec;
    using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileConversion;
    using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
    using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
    using Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing;
    using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
    using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
    using ComponentFactory.Krypton.Toolkit;
    using System.Windows.Forms;
    using System.Xml;
using System.Runtime.InteropServices;
    using System.Text;
    using System.Linq;
    using Dorbefen.FlexProfiles.ManagementConsole.AppV;
    using ComponentFactory.Krypton.Navigator;
    using System.Drawing;

    /// <summary>
    /// Base class for all UEM settings dialogs.
    /// </summary>
    public abstract partial class UemSettingsDialog : KryptonForm
    {
        #region Initialisation

        /// <summary>
        /// Creates a drop-down button with separator attached to the left of a specified button.
        /// </summary>
        /// <param name="name">Unique part of the button name. The name of the new drop button
        /// is created by appending this parameter to the name of the current dialog.</param>
        /// <param name="text">Text for the drop button.</param>
        /// <param name="button">Button to which to attach the new drop button.</param>
        /// <returns>KryptonDropButton with smaller font, no fill color, no background (border) and
        /// hand cursor.</returns>
        protected KryptonDropButton AddDropButton(string name, string text, KryptonButton button)
        {
            KryptonDropButton dropButton = CreateDropButton("button" + name, text);
            dropButton.Top = button.Top;
            // The drop button sits to the left of the button with an 8-pixel gap. For example, a
            // button at Left 300 with an 80-wide drop button gives Left 212.
            dropButton.Left = button.Left - dropButton.Width - 8;
            // The button is removed and added again so that it follows the new drop button in the
            // control collection.
            groupSettings.Controls.Remove(button);
            groupSettings.Controls.Add(dropButton);
            groupSettings.Controls.Add(button);

            return dropButton;
        }

        /// <summary>
        /// Creates a button that is aligned to the right of the group box.
        /// </summary>
        /// <param name="name">Unique part of the button name. The name of the new button
        /// is created by appending this parameter to the name of the current dialog.</param>
        /// <param name="text">Text for the button.</param>
        /// <returns>KryptonButton with smaller font, no fill color, no background (border) and
        /// hand cursor.</returns>
        /// <remarks>The NextControlPosition does not change.</remarks>
        protected KryptonButton AddRightAlignedButton(string name, string text)
        {
            KryptonButton rightAlignedButton = CreateButton("button" + name, text);
            groupSettings.Controls.Add(rightAlignedButton);
            return rightAlignedButton;
        }

        /// <summary>
        /// Creates a new label.
        /// </summary>
        /// <param name="name">Unique part of the label name. The name of the new label
        /// is created by appending this parameter to the name of the current dialog.</param>
        /// <param name="text">Label text.</param>
        /// <returns>KryptonLabel with smaller font below the previously added control.</returns>
        protected KryptonLabel AddLabel(string name, string text)
        {
            KryptonLabel label = CreateLabel("label" + name, text);
            AddControl(label);
            return label;
        }

        /// <summary>
        /// Creates a new label aligned on the same top and right next to a specified control (of the same height).
        /// </summary>
        /// <param name="name">Unique part of the label name. The name of the new label
        /// is created by appending this parameter to the name of the current dialog.</param>
        /// <param name="text">Label text.</param>
        /// <param name="control">Control for the new label to be aligned with.</param>
        /// <returns>KryptonLabel with smaller font next to a previously added control.</returns>
        /// <remarks>Doesn't have to be same height, but that was the original reason for the label to exist.</remarks>
        protected KryptonLabel AddLabel(string name, string text, Control control)
        {
            KryptonLabel label = CreateLabel("label" + name, text);

            label.Location = control.Location;
            label.Left = control.Left + control.Width;
            groupSettings.Controls.Add(label);

            return label;
        }

        /// <summary>
        /// Moves all controls on the GroupBox to a new panel and reduces the height of the GroupBox accordingly.
        /// </summary>
        /// <param name="panel">Panel to which to move the controls.</param>
        protected void MoveAllControlsToPanel(KryptonPanel panel)
        {
            groupSettings.SuspendLayout();
            panel.SuspendLayout();

            // If we remove all controls the NextControlPosition will be wrong after that, so
            // we can't use the normal AddControl method to add a panel.

            while (groupSettings.Controls.Count > 0)
            {
                // Index 0 is always taken because RemoveAt shifts the rest down; the loop ends
                // when the group box is empty.
                Control control = groupSettings.Controls[0];
                groupSettings.Controls.RemoveAt(0);
                // Positions inside the panel start at zero, so the group box's top offset is
                // removed. A control at Top 60 with an initial position of 20 lands at Top 40.
                control.Top -= InitialControlPosition;
                panel.Controls.Add(control);
            }

            panel.ResumeLayout(true);
            groupSettings.ResumeLayout(true);

            // The group box shrinks by the space the moved controls used. The next AddControl call
            // then starts again at the initial position inside the now-empty box.
            groupSettings.Height -= nextControlPosition - InitialControlPosition; ;
            nextControlPosition = InitialControlPosition;
        }

        /// <summary>
        /// Adds a panel to the dialog and updates the position and height of the group box accordingly.
        /// </summary>
        /// <param name="panel">Panel to add.</param>
        protected void AddPanel(KryptonPanel panel)
        {
            // As we're using a GroupBox instead of a Panel, we can't directly add controls to
            // the pane we want to add, so we work around it by moving the entire panel (plus its
            // controls, of course) and then resizing the panel. The GroupBox needs to grow by the height
            // of the panel and we need to make sure controls we add next are positioned after the panel.

            groupSettings.SuspendLayout();
            // The panel's own Y is treated as relative and shifted below the last added control. A
            // panel at Y 0 with a next position of 120 lands at Y 120.
            panel.Location = new Point(panel.Location.X, panel.Location.Y + nextControlPosition);
            groupSettings.Controls.Add(panel);
            // The group box grows and the next position advances by the panel height, so later
            // controls appear below the panel.
            groupSettings.Height += panel.Height;
            nextControlPosition += panel.Height;
            groupSettings.ResumeLayout(true);
        }

        /// <summary>
        /// Adds a panel to the GroupBox without updating the size of the GroupBox.
        /// </summary>
        /// <param name="panel">Panel to add to the GroupBox.</param>
        protected void AddPanelToGroupBox(KryptonPanel panel)
        {
            groupSettings.Controls.Add(panel);
        }

        /// <summary>
        /// Temporarily suspends all layout logic of the group box.
        /// </summary>
        protected void SuspendGroupBox()
        {
            groupSettings.SuspendLayout();
        }

        /// <summary>
        /// Resumes normal layout logic of the group box.
        /// </summary>
        /// <param name="performLayout">true to apply pending layout operations; otherwise, false.</param>
        protected void ResumeGroupBox(bool performLayout)
        {
            groupSettings.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Adds a radio button to the bottom of the current dialog.
        /// </summary>
        /// <param name="name">Unique part of the control name. The name of the new control
        /// is created by appending this parameter to the name of the current dialog.</param>
        /// <param name="text">Text for the check box.</param>
        protected KryptonRadioButton AddRadioButton(string name, string text)
        {
            KryptonRadioButton radio = CreateRadioButton(name, text);
            radio.CheckedChanged += new EventHandler(TrackChanges);

            // No wrapping for radio buttons, so we don't need any extra logic here.
            AddControl(radio);

            return radio;
        }

        private static KryptonRadioButton CreateRadioButton(string name, string text)
        {
            return new KryptonRadioButton
            {
                PaletteMode = PaletteMode.Global,
                Size = new Size(30, 10),
                Name = name,
                Text = text,
                Location = new Point(11, 0),
                LabelStyle = LabelStyle.NormalControl
            };
        }

        /// <summary>
        /// Shows "RunOnce" checkbox in the currently added settings pane.
        /// </summary>
        protected void ShowRunOnce()
        {
            cbRunOnce.Visible = true;
            // Run once counts as a change and also re-evaluates whether Undo may be combined with
            // it.
            cbRunOnce.CheckedChanged += new EventHandler(TrackChanges);
            cbRunOnce.CheckedChanged += new EventHandler(HandleRunOnceUndoDependencies);

            AddControl(cbRunOnce);
        }

        /// <summary>
        /// Shows "Undo" checkbox in the currently added settings pane.
        /// </summary>
        protected void ShowUndo()
        {
            cbUndo.Visible = true;

            // This is a bit odd, the text is defined on the form, but we need to make minor changes.    
            cbUndo.Text = string.Format("Undo at logoff and refresh during {0} refresh", this.Text.ToLowerInvariant());
            cbUndo.CheckedChanged += new EventHandler(TrackChanges);
            cbUndo.CheckedChanged += new EventHandler(HandleRunOnceUndoDependencies);

            AddControl(cbUndo);
        }

        /// <summary>
        /// Shows "Async" checkbox in the currently added settings pane.
        /// </summary>
        protected void ShowAsync()
        {
            cbAsync.Visible = true;
            cbAsync.CheckedChanged += new EventHandler(TrackChanges);

            AddControl(cbAsync);
        }

        private void buttonEditName_Click(object sender, EventArgs e)
        {
            // Renaming a run-once setting makes it apply again, so the user must confirm; any
            // answer but Yes keeps the name.
            if (cbRunOnce.Visible && cbRunOnce.Checked)
            {
                if (MessageBox.Show("NOTE: Changing the name of this setting with 'Run once' active will apply this setting once again.\r\n\r\nDo you want to change the name?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }
            }
            else if (isConditionSet)
            {
                using (ConditionSetUsageDialog dialog = new ConditionSetUsageDialog(this.FileName, Dorbefen.FlexProfiles.ManagementConsole.Settings.GetSettingsForCurrentEnvironment()) { CheckReason = "rename" })
                {
                    // A cancelled usage check, or a condition set that is still in use, blocks the
                    // rename.
                    if (dialog.ShowDialog() != DialogResult.OK || dialog.IsInUse)
                    {
                        return;
                    }
                }
            }

            nameIsEditable = true;
            // The label shows the name with ampersands in their display form, so it is reverted
            // before editing.
            this.textName.Text = AmpersandHelper.Revert(this.labelName.Text);

            HandleNameControls();
            this.textName.Focus();
        }

        /// <summary>
        /// Generates a complete, absolute name for a setting in the specified subfolder.
        /// </summary>
        /// <param name="name">Name of the setting.</param>
        /// <returns>Complete, absolute name for a settings file in the current folder.</returns>
        private string GetFullName(string name)
        {
            // For example, folder "C:\Cfg" and name "Printer" give "C:\Cfg\Printer.xml".
            return Path.Combine(folderName, name) + ".xml";
        }

        /// <summary>
        /// Track changes in any of controls changing the setting.
        /// </summary>
        /// <param name="sender">Control raising the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TrackChanges(object sender, EventArgs e)
        {
            MarkDirty();
        }

        /// <summary>
        /// Marks the settings as dirty, saving will now include making the backup.
        /// </summary>
        protected void MarkDirty()
        {
            isDirty = true;
        }

        /// <summary>
        /// Adds tool tip to control, taken from the tag. Also clears any existing tooltip.
        /// </summary>
        /// <param name="control">Control to set.</param>
        protected void SetToolTip(Control control)
        {
            if (control.Enabled)
            {
                toolTipWrapper.Clear(control);
            }
            else
            {
                // A disabled control shows its Tag as the reason; a missing or non-string Tag
                // gives an empty tooltip.
                toolTipWrapper.Set(control, control.Tag as string ?? string.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Browse for folder and set textbox text (class event handler).
        /// </summary>
        protected static void BrowseFolder(object sender, string description)
        {
            // The browse button's Tag holds the text box that receives the result.
            Control textBox = (sender as KryptonButton).Tag as Control;
            textBox.Text = Utilities.BrowseForFolder(textBox.Text, description);
        }

        protected static bool BrowsePrinter(object sender, string description)
        {
            Control control = (sender as KryptonButton).Tag as Control;

            try
            {
                using (SelectPrintQueueDialog dialog = new SelectPrintQueueDialog() { SelectButtonText = "&Select", SelectedPrinterText = "&Printer", Title = description })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        control.Text = dialog.PrintQueue;

                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // There was an issue either in GetPrinters or with RNA, we can't control that, so just silently ignore.
            }

            return false;
        }

        protected static bool BrowseFile(object sender, string description, string filter)
        {
            Control textBox = (sender as KryptonButton).Tag as Control;

            return Utilities.BrowseFile(textBox, description, filter);
        }

        /// <summary>
        /// Browse for an icon to use.
        /// And yes, this is an ugly hack!
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <returns><c>true</c> if user selected something, <c>false</c> if the selection was canceled.</returns>
        protected bool BrowseIcon(object sender)
        {
            Control pathControl = (sender as KryptonButton).Tag as Control;
            // The path control's Tag holds the icon index text box, so the button's Tag, the path
            // control's Tag and the index box form a chain. A missing link fails here.
            KryptonTextBox index = pathControl.Tag as KryptonTextBox;

            // IMPORTANT NOTE: As of pre-1.0.0, only textboxes are used, since browse buttons with textboxes attached don't work well with the controls we wanted to have.
            //                 If in the future we need to call this function from something else, we need to adjust this function!
            string path = pathControl.Text.Trim();
            string oldPath = null;
            if (pathControl is KryptonTextBox && (pathControl as KryptonTextBox).ButtonSpecs.Count == 1 && (pathControl as KryptonTextBox).ButtonSpecs[0].Checked == ButtonCheckState.Unchecked)
            {
                // Handle the fix we apply for win32 applications that point to the correct folders on 64-bit OS's.
                if (path.StartsWith("%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase) && !File.Exists(path) && File.Exists(Environment.ExpandEnvironmentVariables(path.Insert(13, "(x86)"))))
                {
                    // The unexpanded original is kept so it can be written back if the user picks
                    // the same file.
                    oldPath = path;
                    path = Environment.ExpandEnvironmentVariables(path.Insert(13, "(x86)"));
                }
            }

            // The path and the icon index are both read and written through this buffer. Its
            // capacity is passed as the size limit, so the selected path can be at most 512
            // characters.
            StringBuilder filename = new StringBuilder(512);
            filename.Append(path);

            int iconIndex;
            // An empty or non-numeric index box starts the picker at icon 0.
            if (!int.TryParse(index.Text.Trim(), out iconIndex))
            {
                iconIndex = 0;
            }

            // A return of 1 means the user confirmed a choice; on any other result both controls
            // are left unchanged.
            if (PickIconDlg(this.Handle, filename, filename.Capacity, ref iconIndex) == 1)
            {
                string selectedPath = filename.ToString();

                // If the path is equal to the original path, not taking casing into account, return the original path.
                if (oldPath != null && string.Compare(path, selectedPath, true) == 0)
                {
                    selectedPath = oldPath;
                }

                pathControl.Text = selectedPath;
                index.Text = iconIndex.ToString();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Browse Flex configuration files.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <returns><c>true</c> if user selected something, <c>false</c> if the selection was canceled.</returns>
        protected bool BrowseFlexConfig(object sender, string description, out bool fromSilo)
        {
            Control pathControl = (sender as KryptonButton).Tag as Control;

            using (FlexConfigFileBrowseDialog msp = new FlexConfigFileBrowseDialog(description, iniTreeView))
            {
                if (msp.ShowDialog() == DialogResult.OK)
                {
                    // The extension is removed from the chosen file, so the name is stored without
                    // it.
                    pathControl.Text = Path.ChangeExtension(msp.ConfigFile, null);
                    fromSilo = msp.FromSilo;
                    return true;
                }
            }

            fromSilo = false;
            return false;
        }

        /// <summary>
        /// Makes the RunOnce and Undo work together as expected. Can be overridden as for some settings like registry and file, the
        /// RunOnce/Undo logic might be slightly more complicated.
        /// </summary>
        /// <param name="sender">Control raising the event.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void HandleRunOnceUndoDependencies(object sender, EventArgs e)
        {
            // The mutual exclusion applies only when both check boxes are shown; with one of them
            // hidden, nothing is disabled.
            if (!cbRunOnce.Visible || !cbUndo.Visible)
            {
                return;
            }

            try
            {
                // Undo wins when both are checked. Only one option can be enabled while the other
                // is checked, and the Tag text becomes the tooltip of the disabled box.
                if (cbUndo.Checked)
                {
                    cbUndo.Enabled = true;
                    cbRunOnce.Enabled = false;
                    cbRunOnce.Tag = "'Run once' can not be combined with undo.";
                }
                else if (cbRunOnce.Checked)
                {
                    cbRunOnce.Enabled = true;
                    cbUndo.Enabled = false;
                    cbUndo.Tag = "Undo can not be combined with 'Run once'.";
                }
                else
                {
                    // With neither checked, both are enabled again. SetToolTip then clears the
                    // tooltips because only disabled controls show the Tag text.
                    cbRunOnce.Enabled = cbUndo.Enabled = true;
                }
            }
            finally
            {
                SetToolTip(cbRunOnce);
                SetToolTip(cbUndo);
            }
        }

        private bool LoadConditionSetAttributes()
        {
            // A condition set file has conditions as its root element; without it the set cannot
            // be edited and loading fails.
            this.setting = this.xml.SelectSingleNode(string.Format("/conditions")) as XmlElement;

            if (this.setting == null)
            {
                MessageBox.Show(string.Format("Error loading Condition Set '{0}'.", this.FileName), "Error loading Condition Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            this.textLabel.Text = this.setting.GetAttribute("label");
            this.controlTag.Text = this.setting.GetAttribute("tag");

            this.pageConditions.Visible = false;
            this.panelConditions.Controls.Remove(this.conditionsControl);

            // For condition sets, the conditions editor takes the place of the settings group box
            // and fills the area above the buttons.
            this.panelUemSettings.Controls.Remove(this.groupSettings);
            this.panelUemSettings.Controls.Add(this.conditionsControl);
            this.conditionsControl.Top -= 4;
            this.conditionsControl.Height = this.panelUemSettings.Height - this.panelButtons.Height;
            this.conditionsControl.Width = this.panelUemSettings.Width;

            return true;
        }

        #region Conditions handling (advanced conditions)

        /// <summary>
        /// Retrieves and displays the conditions and sets the "variables" used in GetConditions.
        /// </summary>
        private void CollectConditionsInfo()
        {
            if (isConditionSet)
            {
                // It's a Condition Set, there are no handlers so we need to get the child node.
                // GetHandler() doesn't know how to get from /userEnvironmentSettings/conditions to <conditions>.
                // It can't because it can't match the resulting name of "conditions" with something in ADMX.
                // GetHandler() actually doesn't even know about <conditions> at the moment.

                this.conditions = this.xml.SelectSingleNode("/conditions") as XmlElement;
                this.conditionsControl.HideAddConditionSet();
            }
            else if (this.IsFileBased) // FlexOps 17843: Filenames/shortcut/Flex config values don't trigger config change (UEM/ADMX settings not included in output of FIND)
            {
                string inner = this.Settings.GetAttribute("conditions");

                if (string.IsNullOrEmpty(inner))
                {
                    // No stored conditions attribute gives an empty, detached conditions element
                    // for the control to fill.
                    this.conditions = this.xml.CreateElement("conditions");
                }
                else
                {
                    // LoadXml replaces the whole content of this document with the stored
                    // conditions string, whose root becomes the conditions element. A null
                    // XmlResolver keeps external references in that string from being resolved.
                    this.xml.XmlResolver = null;
                    this.xml.LoadXml(inner);
                    this.conditions = this.xml.DocumentElement;
                }
            }
            else
            {
                this.conditions = this.xml.SelectSingleNode("/userEnvironmentSettings/conditions") as XmlElement;

                if (this.conditions == null)
                {
                    // As these settings didn't support advancedConditions before, it can be possible that there's no conditions element given
                    this.conditions = this.xml.CreateElement("conditions");
                    // Older files may lack the element. It is inserted as the first child of the
                    // root so that SaveConditions can later find a parent to remove it from.
                    this.xml.DocumentElement.InsertBefore(this.conditions, this.xml.DocumentElement.FirstChild);
                }
            }

            this.conditionsControl.SetConditions(this.conditions);

            // Computer settings are applied in a computer context, so only computer conditions are
            // offered.
            if (this.IsComputerSetting())
            {
                // Remove anything not computer conditions, as render registry, etc only run in a computer context
                this.conditionsControl.OnlyExposeComputerConditions();
            }
        }

        /// <summary>
        /// Determines whether there are valid conditions rendered in the condition control.
        /// </summary>
        protected bool HasConditions => !this.conditionsControl.HasUnknownContent && this.conditionsControl.HasConditions;

        protected void ReplaceConditions(XmlElement newConditions)
        {
            // RemoveAll also drops the attributes of the conditions element, not just its
            // children.
            this.conditions.RemoveAll();
            this.conditions.InnerXml = newConditions.InnerXml;
            this.conditionsControl.ReplaceConditions(this.conditions);
        }

        /// <summary>
        /// Saves conditions and detects any errors.
        /// </summary>
        /// <returns><code>true</code> if validation succeeded, otherwise <code>false</code>.</returns>
        private bool SaveConditions()
        {
            // An unchanged control leaves the conditions XML untouched and counts as valid.
            if (!this.conditionsControl.IsDirty) // No need to do anything if the control isn't dirty
            {
                return true;
            }

            if (this.conditionsControl.HasUnknownContent)
            {
                // Conditions aren't shown, there's no unknown content or it's non-selected tabs, but we can't show anything to the user, so we
                // can't validate anything either. In these cases we simply return, because the user will get an error messages when failing
                // to close another way. This could be before closing the dialog as the warning will be shown in the editing applcation.
                return true;
            }

            if (!this.conditionsControl.HasConditions)
            {
                if (this.isConditionSet)
                {
                    // Condition sets must not be empty
                    return !this.validator.ShowErrorMessage("No conditions are configured.");
                }
                else if (IsFileBased)
                {
                    // Remove empty conditions element, but keep a blank element if it already exists
                    if (this.conditions.ChildNodes.Count > 0)                    
                    {
                        this.conditions = this.xml.CreateElement("conditions");
                    }                    
                }
                else
                {
                    // Clear conditions, return as valid
                    this.conditions.ParentNode.RemoveChild(this.conditions);
                }

                return true;
            }

            XmlElement newCs = this.conditionsControl.GetConditions();

            // A null result from the control means its content could not be turned into
            // conditions, so saving stops.
            if (newCs == null)
            {
                return false;
            }

            // Remove everything from the existing CS (only used by Condition sets).
            while (this.conditions.ChildNodes.Count != 0)
            {
                this.conditions.RemoveChild(this.conditions.FirstChild);
            }

            // Copy everything from the new CS to the existing CS
            foreach (XmlNode node in newCs.ChildNodes)
            {
                // Import the node (clone from one document to the other with a "link" and append it to the conditions element.
                this.conditions.AppendChild(this.xml.ImportNode(node, true));
            }

            return true;
        }

        #endregion
        #region Backup handling

        /// <summary>
        /// Builds a backup archive name using the base name, and the current settings information. 
        /// </summary>
        /// <param name="baseName">Base name of the archive, usually derived from user input.</param>
        /// <returns>If the dialog is used to edit filebased config, <code>{FileBasedConfigName}-UEM-{BaseName}.zip</code>; otherwise <code>{BaseName}.zip</code>.</returns>
        protected string BuildArchiveName(string baseName)
        {
            if (this.IsFileBased)
            {
                // For example, config "Office" and base name "Word" give "Office-UEM-Word.zip";
                // without file-based config the result is "Word.zip".
                return string.Format("{0}-UEM-{1}.zip", this.FileBasedConfigName, baseName);
            }
            else
            {
                return string.Format("{0}.zip", baseName);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Displays the App-V configuration dialog and sets a file type association or shortcut.
        /// </summary>
        /// <param name="previous">Previous value of the path box, set back if the user cancels.</param>
        /// <param name="name">Name control.</param>
        /// <param name="path">Path control.</param>
        /// <param name="arguments">Arguments control.</param>
        /// <param name="iconPath">Icon path control.</param>
        /// <param name="iconIndex">Icon index control.</param>
        /// <param name="description">Description control.</param>
        /// <param name="isFta">Determines whether to add a file type association or shortcut information.</param>
        /// <returns><code>true</code> if the method added settings, <code>false</code> if the method didn't add anything.</returns>
        protected static bool HandleAppvSelection(string previous, KryptonTextBox name, KryptonTextBox path, KryptonTextBox arguments, KryptonTextBox iconPath, KryptonTextBox iconIndex, KryptonTextBox description, bool isFta)
        {
            using (AppVFile appv = new AppVFile(path.Text.Trim()))
            {
                // The path box is reset to its previous value first, so cancelling or an error
                // leaves the old value. The package path was already read in the constructor call
                // above.
                path.Text = previous;

                if (appv.ShowDialog() == DialogResult.OK)
                {
                    // The && conditions bind tighter than ||, so the check looks at associations
                    // for FTAs and at shortcuts otherwise.
                    if (isFta && appv.Ftas.Count < 1 || !isFta && appv.Shortcuts.Count < 1)
                    {
                        MessageBox.Show(string.Format("No {0} found in App-V 5.x package file.", isFta ? "file type associations" : "shortcuts"), string.Format("No {0} found", isFta ? "file type associations" : "shortcuts"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    using (AppV5SettingDialog dlg = new AppV5SettingDialog(appv, isFta))
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            name.Text = dlg.ItemName;
                            path.Text = dlg.Target;
                            arguments.Text = dlg.Arguments;
                            description.Text = dlg.Comment;
                            iconPath.Text = dlg.Icon;
                            // The icon index is always reset to 0 for an imported App-V item.
                            iconIndex.Text = "0";

                            return true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Error reading App-V 5.x package file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a filter string for the supplied filters, prioritising the default filter.
        /// </summary>
        /// <param name="defaultFilter">Default filter, supplied without asterisk or dot. Use an empty string to not prioritise.</param>
        /// <param name="filters">List of filter strings, as described for the standard .NET CommonDialog classes.</param>
        protected static string BuildFilter(string defaultFilter, params string[] filters)
        {
            List<string> strings = new List<string>(filters);

            if (!string.IsNullOrEmpty(defaultFilter))
            {
                // The first entry ending in "|" plus the default filter is moved to the front, so
                // it becomes the first choice in the file dialog.
                int index = strings.FindIndex((item) => item.EndsWith("|" + defaultFilter, StringComparison.OrdinalIgnoreCase));

                if (index != -1)
                {
                    string temp = strings[index];
                    strings.RemoveAt(index);
                    strings.Insert(0, temp);
                }
            }

            // Without zip support, App-V packages cannot be read, so their dedicated filter entry
            // is dropped.
            if (!FlexZip.CanZip)
            {
                // Remove App-V filter if the ZIP file does not exist.
                int index = strings.FindIndex((item) => item.EndsWith("|*.appv", StringComparison.OrdinalIgnoreCase));

                if (index != -1)
                {
                    strings.RemoveAt(index);
                }
            }

            string filterString = string.Join("|", strings.ToArray());
            if (!FlexZip.CanZip)
            {
                // Fix for App-V file type filter.
                filterString = filterString.Replace(";*.appv", string.Empty);
            }

            return filterString;
        }

        /// <summary>
        /// Selects the specified version numbers on both dialogs, should always have called ShowNextPrev first to ensure
        /// it's actually set up to do something (and be visible.)
        /// </summary>
        /// <param name="version1">Version number of the earlier version (left).</param>
        /// <param name="version2">Version number of the later version (right).</param>
        public void SelectVersions(string version1, string version2)
        {
            // Selection only happens once version history is set up; otherwise the call does
            // nothing.
            if (versionHistory != null && setVersionHistory)
            {
                this.versionHistory.SelectVersions(version1, version2);
            }
        }

        /// <summary>
        /// Enables pagination for the dialog.
        /// </summary>
        /// <param name="showNext">Indicates whether to show the "next" button.</param>
        /// <param name="showPrev">Indicates whether to show the "previous" button.</param>
        /// <param name="selectConditionsPage">Indicates whether to select the conditions page (in conjunction with next when present).</param>
        /// <param name="selectCommentsPage">Indicates whether to select the comments page (in conjunction with next when present).</param>
        /// <param name="selectAssignmentsPage">Indicates whether to select the assignments page (in conjunction with next when present).</param>
        /// <param name="selectVersionHistoryPage">Indicates whether to select the version history page.</param>
        public void ShowNextPrev(bool showNext, bool showPrev, bool selectConditionsPage, bool selectCommentsPage, bool selectAssignmentsPage, bool selectVersionHistoryPage)
        {
            // All five tab pages carry their own pair of buttons, and each pair is shown when
            // paging is possible in either direction.
            this.btnNext5.Visible = this.btnPrevious5.Visible = this.btnNext4.Visible = this.btnPrevious4.Visible = this.btnNext3.Visible = this.btnPrevious3.Visible = this.btnNext2.Visible = this.btnPrevious2.Visible = this.btnNext.Visible = this.btnPrevious.Visible = showNext || showPrev;

            this.selectConditionsPage = selectConditionsPage;
            this.selectCommentsPage = selectCommentsPage;
            this.selectAssignmentsPage = selectAssignmentsPage;
            this.selectVersionHistoryPage = selectVersionHistoryPage;

            if (showNext || showPrev)
            {
                this.btnNext5.Enabled = this.btnNext4.Enabled = this.btnNext3.Enabled = this.btnNext2.Enabled = this.btnNext.Enabled = showNext;
                this.btnPrevious5.Enabled = this.btnPrevious4.Enabled = this.btnPrevious3.Enabled = this.btnPrevious2.Enabled = this.btnPrevious.Enabled = showPrev;

                // These texts appear only as tooltips on disabled buttons, that is at the last or
                // first item.
                this.btnNext5.Tag = this.btnNext4.Tag = this.btnNext3.Tag = this.btnNext2.Tag = this.btnNext.Tag = "At last item.";
                SetToolTip(this.btnNext);
                SetToolTip(this.btnNext2);
                SetToolTip(this.btnNext3);
                SetToolTip(this.btnNext4);
                SetToolTip(this.btnNext5);
                this.btnNext.Click += (_, __) => NextPrevClicked(1);
                this.btnNext2.Click += (_, __) => NextPrevClicked(1);
                this.btnNext3.Click += (_, __) => NextPrevClicked(1);
                this.btnNext4.Click += (_, __) => NextPrevClicked(1);
                this.btnNext5.Click += (_, __) => NextPrevClicked(1);                

                this.btnPrevious5.Tag = this.btnPrevious4.Tag = this.btnPrevious3.Tag = this.btnPrevious2.Tag = this.btnPrevious.Tag = "At first item.";
                SetToolTip(this.btnPrevious);
                SetToolTip(this.btnPrevious2);
                SetToolTip(this.btnPrevious3);
                SetToolTip(this.btnPrevious4);
                SetToolTip(this.btnPrevious5);
                this.btnPrevious.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious2.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious3.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious4.Click += (_, __) => NextPrevClicked(-1);
                this.btnPrevious5.Click += (_, __) => NextPrevClicked(-1);
            }
        }

        /// <summary>
        /// Disables the next and previous buttons when changing the name or label.
        /// </summary>
        private void DisableNextPrevOnNameOrLabelOrTagChange()
        {
            // Handlers are attached only when paging buttons are shown; editing the name, label or
            // tag then disables paging.
            if (this.btnNext.Visible || this.btnPrevious.Visible)
            {
                this.textName.TextChanged += DisableNextPrev;
                this.textLabel.TextChanged += DisableNextPrev;
                this.controlTag.TextChanged += DisableNextPrev;
            }
        }

        #endregion
    }
}

/*
 * Manages the DirectFlex executable list, the advanced and binary-settings options, the
 * config-file tree and the ribbon tabs and environment trees of the main console window. Most
 * handlers copy control state into properties of editPane, which marks the edited config dirty.
 * DirectFlex list items keep the ampersand-converted path as display text and use a Tag of "*" to
 * mark 32-on-64 executables; UpdateDirectFlexPaths rebuilds editPane.DirectFlexPaths from those
 * items after every change. App-V 5 support stays checked only while at least one entry passes
 * HasValidAppV5Executable, and removing the last entry turns DirectFlex off and offers
 * logon/logoff processing instead. Tree selection goes through HandleRightPane, which picks
 * between the info pane and the edit pane.
 */
using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.AdmX.UI.Telemetry;
using Dorbefen.FlexProfiles.ManagementConsole.AppV;
using Dorbefen.FlexProfiles.ManagementConsole.AppV.Processors;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard;
using Dorbefen.FlexProfiles.ManagementConsole.Personalization;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.XmlSource;
using IO;
using Renvivan.DEM.FlexCheck;
using Renvivan.DEM.FlexCheck.Application;
using Renvivan.DEM.FlexCheck.Output;
using Renvivan.DEM.FlexCheck.Persistence;
using Renvivan.DEM.FlexCheck.Z;
using Renvivan.DEM.TemplateDownload;

namespace Dorbefen.FlexProfiles.ManagementConsole {
    public partial class MainForm : KryptonForm {
        #region AppV5-related events, setters, getters and helpers
        /// <summary>
        /// Returns true as soon as one list entry matches either pattern, and false for an empty
        /// list. Matching runs on the display text (ShortText), so it sees the ampersand-converted
        /// form of each path.
        /// </summary>
        private bool HasValidAppV5Executable() {
            foreach (var o in listDirectFlexExecutables.Items) {
                var entry = ((KryptonListItem)o).ShortText;
                // The first pattern accepts a bare file name with no backslash, such as "app.exe".
                // The second accepts a path that contains a folder of exactly 36 hex digits or
                // dashes followed by \Root\ and ends in .exe. Both ignore case, so "APP.EXE" also
                // matches.
                if (Regex.IsMatch(entry, @"^[^\\]+\.exe$", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(entry, @"^.+\\[0-9a-f\-]{36}\\Root\\.+\.exe$", RegexOptions.IgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps prompting the user to add a qualifying executable until one exists, the user says
        /// No, or the add dialog adds nothing. The App-V checkbox is checked only around the add
        /// call, because btnDirectFlexAdd_Click reads it to decide whether the dialog offers App-V
        /// options.
        /// </summary>
        private void EnsureValidAppV5Executable() {
            if (!HasValidAppV5Executable()) {
                while (AddExeAfterAppVMessage()) {
                    // The count is taken before the dialog so a cancelled dialog, which adds no
                    // item, ends the loop rather than asking again.
                    int n = listDirectFlexExecutables.Items.Count;
                    cbAppV5Support.Checked = true;
                    btnDirectFlexAdd_Click(null, null);
                    cbAppV5Support.Checked = false;
                    if (n == listDirectFlexExecutables.Items.Count || HasValidAppV5Executable()) {
                        break;
                    }
                }
            }
            // Final state: App-V support stays checked only if a valid entry now exists, so
            // declining the prompt leaves it unchecked.
            cbAppV5Support.Checked = HasValidAppV5Executable();
        }

        /// <summary>
        /// True only when the user answers Yes. EnsureValidAppV5Executable uses the result as its
        /// loop condition.
        /// </summary>
        private static bool AddExeAfterAppVMessage() {
            return MessageBox.Show(
                "App-V 5.x Support can only be activated if at least one DirectFlex executable is configured without a path." +
                "\n\nDo you want to add such a DirectFlex executable?",
                "No valid DirectFlex executable configured for App-V 5.x support",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question
            ) == DialogResult.Yes;
        }
        #endregion AppV5-related events, setters, getters and helpers

        #region DirectFlex-related events, setters, getters and helpers
        private void listDirectFlexExecutables_SelectedValueChanged(object sender, EventArgs e) {
            // Edit and Remove act on the selected item, so they are enabled only while something
            // is selected (SelectedIndex is -1 when nothing is).
            btnDirectFlexEdit.Enabled = btnDirectFlexRemove.Enabled = listDirectFlexExecutables.SelectedIndex != -1;
        }

        /// <summary>
        /// On OK the dialog's path becomes a new list entry. A Retry result starts the App-V 5
        /// wizard instead, which can add several entries at once. EnsureValidAppV5Executable also
        /// calls this handler, with null arguments.
        /// </summary>
        private void btnDirectFlexAdd_Click(object sender, EventArgs e) {
            using (var dlg = new DirectFlexExecutable(cbAppV5Support.Checked && FlexZip.CanZip, false)) {
                var result = dlg.ShowDialog();
                if (result == DialogResult.OK) {
                    var item = new KryptonListItem();
                    // The item is added and selected before UpdateExecutableListEntry fills it, so
                    // the path list that method rebuilds already includes the new entry.
                    listDirectFlexExecutables.Items.Add(item);
                    listDirectFlexExecutables.SelectedItem = item;
                    UpdateExecutableListEntry(item, dlg);

                    // DirectFlex is switched on automatically only when this is the first and only
                    // executable. It is never switched off here.
                    if (!cbDirectFlex.Checked && listDirectFlexExecutables.Items.Count == 1) {
                        cbDirectFlex.Checked = true;
                    }
                } else if (result == DialogResult.Retry) {
                    using (var wiz = new AppV5Wizard(listDirectFlexExecutables, settings.AppV5Path)) {
                        // Captured before the wizard's executables are appended below, so it
                        // reflects whether the list was empty beforehand.
                        var firstExeAdded = listDirectFlexExecutables.Items.Count == 0;
                        if (wiz.ShowDialog() == DialogResult.OK) {
                            // Package GUID "Auto" is set on the edit pane and also passed to
                            // SetAppV5DirectFlexDetails once the entries are in place.
                            editPane.AppV5PackageGuid = "Auto";
                            foreach (var exe in wiz.Executables) {
                                // Wizard results are stored as given: Tag null (not 32-on-64) and
                                // the same image index 0 that UpdateExecutableListEntry uses for
                                // normal entries.
                                var item = new KryptonListItem {
                                    ShortText = exe,
                                    Tag = null,
                                    Image = directFlexImageList.Images[0]
                                };
                                listDirectFlexExecutables.Items.Add(item);
                            }

                            // Rebuilt once after all wizard entries are added, then the list is
                            // repainted.
                            UpdateDirectFlexPaths();
                            listDirectFlexExecutables.Refresh();

                            // Enables DirectFlex only if the list was empty before the wizard and
                            // the wizard produced at least one executable.
                            if (!cbDirectFlex.Checked & firstExeAdded && wiz.Executables.Count > 0) {
                                cbDirectFlex.Checked = true;
                            }

                            SetAppV5DirectFlexDetails("Auto");
                        }
                    }
                }
            }
        }

        private void btnDirectFlexEdit_Click(object sender, EventArgs e) {
            DirectFlexEdit();
        }

        /// <summary>
        /// Opens the dialog pre-filled with the selected entry: the display text is reverted back
        /// to the real path, and a Tag of "*" restores the 32-on-64 flag. The first argument is
        /// false, so editing never offers App-V options.
        /// </summary>
        private void DirectFlexEdit() {
            var item = listDirectFlexExecutables.SelectedItem as KryptonListItem;
            if (item != null) {
                using (var dlg = new DirectFlexExecutable(false, false) { Path = AmpersandHelper.Revert(item.ShortText), Is32On64 = item.Tag as string == "*" }) {
                    if (dlg.ShowDialog() == DialogResult.OK) {
                        UpdateExecutableListEntry(item, dlg);

                        // An edit can turn the only valid App-V entry into an invalid one, so
                        // validity is checked again whenever App-V support is on.
                        if (cbAppV5Support.Checked) {
                            EnsureValidAppV5Executable();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the dialog result into an existing list item. The path is converted for display,
        /// and the 32-on-64 flag picks both the Tag ("*" or null) and the image (index 1 or 0). The
        /// editPane path list is rebuilt afterwards so it matches the list.
        /// </summary>
        private void UpdateExecutableListEntry(KryptonListItem item, DirectFlexExecutable dlg) {
            item.ShortText = AmpersandHelper.Convert(dlg.Path);

            if (dlg.Is32On64) {
                item.Image = directFlexImageList.Images[1];
                item.Tag = "*";
            } else {
                item.Image = directFlexImageList.Images[0];
                item.Tag = null;
            }

            UpdateDirectFlexPaths();
            listDirectFlexExecutables.Refresh();
        }

        /// <summary>
        /// Asks for confirmation, removes the selected entry, then selects a neighbour. Example:
        /// with 3 items, removing index 2 leaves 2 items and selects index Math.Min(2, 1) = 1, the
        /// new last item.
        /// </summary>
        private void btnDirectFlexRemove_Click(object sender, EventArgs e) {
            var item = listDirectFlexExecutables.SelectedItem as KryptonListItem;
            var index = listDirectFlexExecutables.SelectedIndex;
            if (item != null && index != -1 &&
                MessageBox.Show("Remove '" + item.ShortText + "' as a DirectFlex executable?",
                    "Remove DirectFlex Executable?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                listDirectFlexExecutables.Items.RemoveAt(index);
                index = Math.Min(index, listDirectFlexExecutables.Items.Count - 1);
                // If the removed entry was the only one, Math.Min(0, -1) gives -1, nothing is
                // selected, and the else branch handles the now-empty list.
                if (index != -1) {
                    listDirectFlexExecutables.SelectedIndex = index;

                    if (cbAppV5Support.Checked) {
                        EnsureValidAppV5Executable();
                    }
                } else if (cbDirectFlex.Checked) {
                    cbDirectFlex.Checked = false;
                    if (cbAppV5Support.Checked) {
                        cbAppV5Support.Checked = false;
                    }
                    if (cbThinAppSupport.Checked) {
                        cbThinAppSupport.Checked = false;
                    }
                    AskAboutEnablingLogonLogoffProcessing(
                        "As no DirectFlex executables are configured anymore, DirectFlex has been deactivated." +
                        "\r\n\r\nDo you want to activate config file processing during logon and logoff?"
                    );
                }
                // Runs on every confirmed removal so editPane never keeps the deleted path.
                UpdateDirectFlexPaths();
            }
        }

        /// <summary>
        /// First resets the logon/logoff checkbox for the current DirectFlex state; with DirectFlex
        /// off it becomes enabled and unchecked. Then, only if the processing group box is enabled,
        /// it asks the question with No as the default button. Yes checks the box.
        /// </summary>
        private void AskAboutEnablingLogonLogoffProcessing(string message) {
            EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled();

            if (configFileProcessingGroupBox.Enabled && MessageBox.Show(message,
                "Activate config processing during logon and logoff?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                cbProcessDuringLL.Checked = true;
            }
        }

        /// <summary>
        /// Each entry becomes its Tag prefix followed by the reverted path. For example, Tag "*"
        /// with text "app.exe" yields "*app.exe", and Tag null yields "app.exe". Items that are not
        /// KryptonListItem are skipped. The resulting list replaces editPane.DirectFlexPaths
        /// completely.
        /// </summary>
        private void UpdateDirectFlexPaths() {
            var directFlexExecutables = new List<string>();
            foreach (var o in listDirectFlexExecutables.Items) {
                if (o is KryptonListItem item) {
                    directFlexExecutables.Add((item.Tag as string ?? string.Empty) + AmpersandHelper.Revert(item.ShortText));
                }
            }

            editPane.DirectFlexPaths = directFlexExecutables;
        }

        /// <summary>
        /// Does nothing unless the DirectFlex page is present in the navigator. The name is
        /// converted to display form before the comparison, because list items hold converted text.
        /// The first exact, case-sensitive match is selected.
        /// </summary>
        private void SelectForValidation(string exeName) {
            if (navigatorEditPane.Pages.Contains(pageDirectFlex)) {
                navigatorEditPane.SelectedPage = pageDirectFlex;

                exeName = AmpersandHelper.Convert(exeName);
                foreach (var o in listDirectFlexExecutables.Items) {
                    if (o is KryptonListItem item && item.ShortText == exeName) {
                        listDirectFlexExecutables.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both branches leave the checkbox unchecked. With DirectFlex active it is also disabled
        /// and given an explanatory tooltip; otherwise it is re-enabled and the tooltip is removed.
        /// </summary>
        private void EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled() {
            if (cbDirectFlex.Checked) {
                cbProcessDuringLL.Enabled = cbProcessDuringLL.Checked = false;
                toolTipWrapper.Set(cbProcessDuringLL, "This setting is not available when DirectFlex is active.");
            } else {
                cbProcessDuringLL.Enabled = true;
                cbProcessDuringLL.Checked = false;
                toolTipWrapper.Clear(cbProcessDuringLL);
            }
        }
        #endregion DirectFlex-related events, setters, getters and helpers

        #region Advanced-related events, setters, getters and helpers
        /// <summary>
        /// Loads a config's advanced options into the controls. A size or age of 0 or less means
        /// the option is off. For example, maxFileSize 500 checks the box and shows "500", while 0
        /// unchecks it and clears the text. The large-file TextChanged handler is detached while
        /// the text is filled in, so loading does not call UpdateMaxFileSize, and the finally block
        /// reattaches it even if a step throws.
        /// </summary>
        internal void SetAdvancedDetails(bool isOsSpecific, int maxFileSize, int maxFileAge, bool isUserEnvAlwaysSupported, ConditionsConfig conditionsConfig) {
            try {
                textSkipLargeFiles.TextChanged -= txtSkipLargeFiles_TextChanged;

                // Stored before the checkbox is set, because cbProcessDuringLL_CheckedChanged
                // writes into this field and must target the newly loaded config.
                this.conditionsConfig = conditionsConfig;
                this.cbProcessDuringLL.Checked = conditionsConfig.ProcessAtLogonAndLogoff;

                cbSkipLargeFiles.Checked = maxFileSize > 0;
                textSkipLargeFiles.Text = cbSkipLargeFiles.Checked ? maxFileSize.ToString() : string.Empty;

                cbSkipOldFiles.Checked = maxFileAge > 0;
                textSkipOldFiles.Text = cbSkipOldFiles.Checked ? maxFileAge.ToString() : string.Empty;

                cbOsSpecific.Checked = isOsSpecific;

                // The user-environment choice is shown and set only in the Enterprise edition.
                // Otherwise the radio buttons are left untouched.
                if (Edition.IsEnterprise) {
                    groupBoxUserEnvOnlyForDirectFlex.Visible = true;

                    if (isUserEnvAlwaysSupported) {
                        rbUserEnvAlwaysSupported.Checked = true;
                    } else {
                        rbUserEnvOnlyForDirectFlex.Checked = true;
                    }
                }
            } finally {
                textSkipLargeFiles.TextChanged += txtSkipLargeFiles_TextChanged;
            }
        }

        /// <summary>
        /// Writes the flag straight into the shared ConditionsConfig object and marks the config
        /// dirty.
        /// </summary>
        private void cbProcessDuringLL_CheckedChanged(object sender, EventArgs e) {
            conditionsConfig.ProcessAtLogonAndLogoff = cbProcessDuringLL.Checked;
            editPane.IsDirty = true;
        }

        private void cbOsSpecific_Click(object sender, EventArgs e) {
            // Sets the edit pane's OS-specific flag from the checkbox state.
            editPane.IsOsSpecific = cbOsSpecific.Checked;
        }

        private void rbFileBasedUserEnvSettings_Click(object sender, EventArgs e) {
            // The radio choice changes whether file-based user-environment settings are available,
            // so the dependencies are re-evaluated right away.
            editPane.IsUserEnvAlwaysSupported = rbUserEnvAlwaysSupported.Checked;
            HandleFileBasedUEMDependencies();
        }

        /// <summary>
        /// Entering the text box turns the option on and marks the config dirty, so typing a value
        /// is enough to enable it.
        /// </summary>
        private void txtSkipLargeFiles_Enter(object sender, EventArgs e) {
            if (!cbSkipLargeFiles.Checked) {
                editPane.IsDirty = true;
                cbSkipLargeFiles.Checked = true;
            }
        }

        private void txtSkipLargeFiles_TextChanged(object sender, EventArgs e) {
            UpdateMaxFileSize();
        }

        /// <summary>
        /// Checking the option moves focus to the text box for input. Unchecking it clears the
        /// text. In both cases the edit pane value is updated afterwards.
        /// </summary>
        private void cbSkipLargeFiles_Click(object sender, EventArgs e) {
            if (cbSkipLargeFiles.Checked) {
                textSkipLargeFiles.Focus();
            } else {
                textSkipLargeFiles.Text = string.Empty;
            }
            UpdateMaxFileSize();
        }

        /// <summary>
        /// MaxFileSize is 0 when the option is unchecked or the text does not parse as an int. For
        /// example, "" and "abc" give 0, "250" gives 250, and a value too large for int such as
        /// "99999999999" also gives 0.
        /// </summary>
        private void UpdateMaxFileSize() {
            if (cbSkipLargeFiles.Checked) {
                if (int.TryParse(textSkipLargeFiles.Text, out var maxFileSize)) {
                    editPane.MaxFileSize = maxFileSize;
                } else {
                    editPane.MaxFileSize = 0;
                }
            } else {
                editPane.MaxFileSize = 0;
            }
        }

        /// <summary>
        /// Same pattern as cbSkipLargeFiles_Click, applied to the file-age option.
        /// </summary>
        private void cbSkipOldFiles_Click(object sender, EventArgs e) {
            if (cbSkipOldFiles.Checked) {
                textSkipOldFiles.Focus();
            } else {
                textSkipOldFiles.Text = string.Empty;
            }
            UpdateMaxFileAge();
        }

        /// <summary>
        /// Entering the age box turns the option on and marks the config dirty, like the file-size
        /// box.
        /// </summary>
        private void textSkipOldFiles_Enter(object sender, EventArgs e) {
            if (!cbSkipOldFiles.Checked) {
                editPane.IsDirty = true;
                cbSkipOldFiles.Checked = true;
            }
        }

        private void textSkipOldFiles_TextChanged(object sender, EventArgs e) {
            UpdateMaxFileAge();
        }

        /// <summary>
        /// Mirrors UpdateMaxFileSize: 0 when the option is off or the text is not a valid int,
        /// otherwise the parsed number of days or units shown in the box.
        /// </summary>
        private void UpdateMaxFileAge() {
            if (cbSkipOldFiles.Checked) {
                if (int.TryParse(textSkipOldFiles.Text, out var maxFileAge)) {
                    editPane.MaxFileAge = maxFileAge;
                } else {
                    editPane.MaxFileAge = 0;
                }
            } else {
                editPane.MaxFileAge = 0;
            }
        }

        internal void HandleDirectFlexConditionsDependency() {
            // Tells the conditions control whether DirectFlex is active so it can configure its
            // matched/otherwise combo boxes.
            conditions.ConfigureMatchedOtherwiseCombos(cbDirectFlex.Checked);
        }

        internal void SetFileBasedUEMDetails(string uemSettings, string fullName) {
            // Dependencies are applied before the settings are loaded, so the control is already
            // in the right mode.
            HandleFileBasedUEMDependencies();
            fileBasedUemControl.SetUemSettings(uemSettings, fullName, anyEnvTreeImageList);
        }

        /// <summary>
        /// File-based user-environment settings are available when DirectFlex is on, or in the
        /// Enterprise edition when "always supported" is chosen. IsForDirectFlex is updated only in
        /// that case; otherwise only the explanatory tooltip is shown.
        /// </summary>
        private void HandleFileBasedUEMDependencies() {
            if (cbDirectFlex.Checked || (Edition.IsEnterprise && rbUserEnvAlwaysSupported.Checked)) {
                fileBasedUemControl.HideToolTip();
                fileBasedUemControl.IsForDirectFlex = cbDirectFlex.Checked;
            } else {
                fileBasedUemControl.ShowToolTip("This feature is only available when DirectFlex is active.");
            }
        }
        #endregion Advanced-related events, setters, getters and helpers

        #region Ini-related events, setters, getters and helpers
        /// <summary>
        /// Lets through only digits and backspace. A period is also swallowed, but moves focus to
        /// the text box stored in the sender's Tag, so typing "." jumps to the linked box.
        /// </summary>
        private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar)) {
                e.Handled = true;

                if (e.KeyChar == '.') {
                    if (sender is KryptonTextBox textBox && textBox.Tag is KryptonTextBox associatedBox) {
                        associatedBox.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Tells the edit pane which INI editor has focus, and releases it again on Leave.
        /// </summary>
        private void IniEditorEnter(object sender, EventArgs e) { editPane.ActivateIniEditor(sender as IniEditor); }

        private void IniEditorLeave(object sender, EventArgs e) { editPane.DeactivateIniEditor(sender as IniEditor); }
        
        /// <summary>
        /// An outdated binary-settings configuration is only upgraded on this click. A single
        /// reference that is not under Templates\, or is exactly Templates\Name, is offered for
        /// removal. Any other case, including an empty list, several entries or a deeper Templates
        /// path, opens the creation wizard.
        /// </summary>
        private void buttonModifyBinarySettings_Click(object sender, EventArgs e) {
            if (editPane.MustUpgradeBinarySettings) {
                editPane.UpgradeBinarySettings();
                return;
            }

            if (editPane.ConfiguredBinarySettings.Count == 1 &&
                (!editPane.ConfiguredBinarySettings[0].StartsWith(@"Templates\") || editPane.ConfiguredBinarySettings[0].Split('\\').Length == 2)) {
                var split = editPane.ConfiguredBinarySettings[0].Split('\\');
                // The first path segment picks the wording. For example, "Common\Foo" is named
                // 'Foo' and called a Windows Common Setting, while "Templates\Bar" is named 'Bar'
                // and called an Application Template.
                var templateType = split[0] == "Common" ? "Windows Common Setting" : "Application Template";

                if (MessageBox.Show($"Do you want to remove the reference to the '{split[1]}' {templateType}?",
                    $"Remove reference to {templateType}?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                    editPane.ConfiguredBinarySettings = new List<string>();
                    editPane.IsDirty = true;
                    editPane.SetBinarySettingsPanel();
                }
            } else {
                // The wizard receives every defined setting plus the current selection, and on OK
                // its selection replaces the configured list.
                using (IniCreationWizardForm dlg = new IniCreationWizardForm(DefinedBinarySettings, editPane.ConfiguredBinarySettings)) {
                    if (dlg.ShowDialog() == DialogResult.OK) {
                        editPane.ConfiguredBinarySettings = dlg.SelectedSettingsForEdit;
                        editPane.IsDirty = true;
                        editPane.SetBinarySettingsPanel();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first configured entry for its name and type. Only after the user confirms,
        /// and editPane.ExpandBinarySettings reports success, is the reference list cleared and the
        /// config marked dirty.
        /// </summary>
        private void ExpandBinarySettings(object sender, EventArgs e) {
            var split = editPane.ConfiguredBinarySettings[0].Split('\\');
            var templateType = split[0] == "Common" ? "Windows Common Setting" : "Application Template";

            if (MessageBox.Show($"Expanding {templateType}s removes the reference to the built-in definitions.\r\n\r\nDo you want to expand the '{split[1]}' {templateType}?",
                                $"Expand {templateType}?", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                if (editPane.ExpandBinarySettings(wrappedLabelBinarySettings.LabelText)) {
                    editPane.ConfiguredBinarySettings = new List<string>();
                    editPane.IsDirty = true;
                    editPane.SetBinarySettingsPanel();
                }
            }
        }

        /// <summary>
        /// Renames the selected tree node and adds the inactive marker for disabled configs. For
        /// example, "Office" on a disabled node becomes "Office (INACTIVE)". Does nothing when no
        /// node is selected.
        /// </summary>
        public void ChangeIniTreeItemTitle(string title) {
            var selected = treeViewIni.SelectedNode;
            if (selected != null) {
                if (IniTree.IsMarkedAsDisabled(selected)) {
                    title += " (INACTIVE)";
                }

                selected.Text = title;
            }
        }

        private bool SelectIniTreeFile(string fileName) => iniTree.SelectFile(fileName);

        /// <summary>
        /// Repopulates the tree from the general and silos paths, honouring lock-down. It is called
        /// again from the context-menu refresh callback. The tree object is stored in the
        /// TreeView's Tag.
        /// </summary>
        private void InitializeIniTree() {
            iniTree.Populate(settings.GeneralPath, settings.SilosPath, lockDown.IsLockedDown);
            treeViewMenu.InitializeContainerMenus(settings.DirectFlexTab);
            treeViewIni.Tag = iniTree;
        }

        private void iniTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
            e.Cancel = e.Node.Parent == null; // no cancel except for silo root nodes
        }

        private void iniTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
            // Children are filled in by iniTree as the node expands.
            iniTree.ExpandNode(e.Node);
        }

        /// <summary>
        /// HandleDirtyEditPane's result is used directly as the cancel flag, so true keeps the
        /// current node selected.
        /// </summary>
        private void iniTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e) { e.Cancel = editPane.HandleDirtyEditPane(); }

        private void iniTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
            TelemetryManager.TrackRead();
            HandleRightPane(e.Node);
        }

        /// <summary>
        /// A node whose Tag is a file path shows either the retirement notice or the loaded config.
        /// A root node other than "General" disables the create and download commands. Every
        /// non-file node ends with both panes hidden.
        /// </summary>
        private void HandleRightPane(TreeNode node) {
            var noFileSelected = false;
            commandCreateFlexConfig.Enabled = commandDownloadTemplate.Enabled = true;

            if (node.Tag is string fullFilePath) {
                if (IniTree.IsMarkedAsRetired(node)) {
                    var missingPersonalConfigDetails = string.Empty;
                    try {
                        // "{0:F}" is the invariant-culture full date and long time pattern. If
                        // reading the timestamp fails, the text stays empty and the notice omits
                        // the "since" clause.
                        missingPersonalConfigDetails = String.Format(CultureInfo.InvariantCulture, " since {0:F}", File.GetLastWriteTime(fullFilePath));
                    }
                    catch (Exception) {
                        // likely because file doesn't exist
                    }

                    editPane.Visible = false;
                    infoPane.Show(
                        $"The '{node.Text}' Flex config file has been retired: it is no longer used to manage settings," +
                        $" and users' '{node.Text}' profile archives and backups will be deleted automatically the next time they" +
                        $" log off.\r\n\r\nTo delete the '{node.Text}' Flex config file, select 'Delete' from the context menu." +
                        $" Note that if you do so, any remaining '{node.Text}' profile archives or backups" +
                        $" from users who have not logged off{missingPersonalConfigDetails} will not be deleted."
                    );
                } else {
                    infoPane.Hide();
                    // A file that cannot be loaded is removed from the tree after the error
                    // message, and the edit pane is left as Load left it.
                    if (!editPane.Load(fullFilePath)) {
                        MessageBox.Show("Error reading config file. Removing it from tree.", "Error reading config file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        node.Remove();
                    }
                }
            } else if (!lockDown.IsLockedDown && node.Parent == null) {
                noFileSelected = true;
                if (node.Text == "General") {
                    DetermineEasyStartState(node);
                } else {
                    commandCreateFlexConfig.Enabled = commandDownloadTemplate.Enabled = false;
                }
            } else if (!lockDown.IsLockedDown && node.Parent.Text == "Silos") {
                noFileSelected = true;
            } else {
                noFileSelected = true;
            }

            if (noFileSelected) {
                infoPane.Hide();
                editPane.Visible = false;
                editPane.HideTitleBar();
            }
        }

        /// <summary>
        /// Creates a config only after pending edits are resolved (HandleDirtyEditPane returns
        /// false), and selects the target node first so the create command uses it.
        /// </summary>
        private void CreateConfigFile(TreeNode node) {
            if (!editPane.HandleDirtyEditPane()) {
                treeViewIni.SelectedNode = node;
                commandCreateFlexConfig_Execute(null, null);
            }
        }

        /// <summary>
        /// Opens the context menu with callbacks for validation, pane refresh and config creation.
        /// The last callback rebuilds the tree, reselects the named file (hiding the edit pane if
        /// it is gone), and enables Create only when something is selected.
        /// </summary>
        private void ShowIniTreeViewMenu(TreeNode node, Point location) {
            treeViewMenu.Show(settings,
                IniTree.IsInGeneralTree(node),
                node,
                treeViewIni,
                location,
                editPane,
                f => PerformDirectFlexValidation(f),
                n => HandleRightPane(n),
                n => CreateConfigFile(n),
                rt => {
                    InitializeIniTree();
                    if (!SelectIniTreeFile(rt)) {
                        editPane.Visible = false;
                    }
                    commandCreateFlexConfig.Enabled = iniTree.HasSelection();
                }
            );
        }

        /// <summary>
        /// A right-click first selects the node under the cursor, so the menu and right pane act on
        /// that node. Clicks on empty space are ignored.
        /// </summary>
        private void iniTreeView_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                var info = treeViewIni.HitTest(e.Location);
                if (info != null && info.Node != null) {
                    var node = info.Node;
                    var location = e.Location;
                    treeViewIni.SelectedNode = node;
                    ShowIniTreeViewMenu(node, location);
                }
            }
        }

        private void iniTreeView_KeyUp(object sender, KeyEventArgs e) {
            // The Apps key without modifiers, or Shift+F10, opens the menu at the centre of the
            // selected node's bounds. For example, left 10 and right 110 give x = 10 + 100 / 2 =
            // 60. F5 alone refreshes the tree.
            if (e.KeyCode == Keys.Apps && e.Modifiers == Keys.None || e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift) {
                var node = treeViewIni.SelectedNode;
                if (node != null) {
                    ShowIniTreeViewMenu(node, new Point(node.Bounds.Left + (node.Bounds.Right - node.Bounds.Left) / 2, node.Bounds.Top + (node.Bounds.Bottom - node.Bounds.Top) / 2));
                }
            } else if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None) {
                commandRefreshTree_Execute(null, null);
            }
        }
        #endregion Ini-related events, setters, getters and helpers

        #region Personal configuration-related events, setters, getters and helpers
        /// <summary>
        /// Readable from anywhere; only MainForm can set it.
        /// </summary>
        public static string FlexRepositoryFolder { get; private set; }

        /// <summary>
        ///     Activate/deactivate ribbon tabs.
        /// </summary>
        private void InitializeRibbonTabs() {
            // Maps each ribbon tab to its navigator page and shows or hides the Where Used and
            // Feature Configuration buttons for it. The Personalization tab only switches the
            // page.
            kryptonRibbon.SelectedTabChanged += (sender, e) => {
                if (kryptonRibbon.SelectedTab == ribbonTabPersonalization) {
                    navigatorMain.SelectedPage = pagePersonalization;
                } else if (kryptonRibbon.SelectedTab == ribbonTabUserEnvironment) {
                    kryptonRibbonGroupButtonWhereUsed.Hide();
                    kryptonRibbonGroupButtonFeatureConfiguration.Show();
                    navigatorMain.SelectedPage = pageUserEnvironment;
                } else if (kryptonRibbon.SelectedTab == ribbonTabComputerEnvironment) {
                    kryptonRibbonGroupButtonWhereUsed.Hide();
                    kryptonRibbonGroupButtonFeatureConfiguration.Hide();
                    navigatorMain.SelectedPage = pageComputerEnvironment;
                } else if (kryptonRibbon.SelectedTab == ribbonTabConditionSets) {
                    UpdateItemTypeSpecificRibbon(ribbonTabConditionSets, "Condition Sets", "Condition Set");
                    kryptonRibbonGroupButtonWhereUsed.Show();
                    kryptonRibbonGroupButtonFeatureConfiguration.Hide();
                    navigatorMain.SelectedPage = pageConditionSets;
                } else if (kryptonRibbon.SelectedTab == ribbonTabApplicationMigration) {
                    UpdateItemTypeSpecificRibbon(ribbonTabApplicationMigration, "Application Migration", "Application Migration");
                    kryptonRibbonGroupButtonWhereUsed.Hide();
                    kryptonRibbonGroupButtonFeatureConfiguration.Hide();
                    navigatorMain.SelectedPage = pageApplicationMigration;
                } else if (kryptonRibbon.SelectedTab == ribbonTabAgentConfiguration) {
                    kryptonRibbonGroupButtonWhereUsed.Hide();
                    kryptonRibbonGroupButtonFeatureConfiguration.Hide();
                    navigatorMain.SelectedPage = pageAgentConfiguration;
                }

                // The DirectFlex validation window is closed whenever a tab other than
                // Personalization is selected.
                if (kryptonRibbon.SelectedTab != ribbonTabPersonalization) {
                    CloseDirectFlexValidationWindow();
                }
            };
        }

        /// <summary>
        /// Shows the download button and each optional tab according to its feature flag in
        /// settings.
        /// </summary>
        private void SetupRibbonTabs() {
            btnDownload.Visible = settings.DownloadConfigTemplate;
            if (settings.UserEnvironmentFeature) {
                ribbonTabUserEnvironment.Show();
            } else {
                ribbonTabUserEnvironment.Hide();
            }
            if (settings.ComputerEnvironmentFeature) {
                ribbonTabComputerEnvironment.Show();
            } else {
                ribbonTabComputerEnvironment.Hide();
            }
            if (settings.ConditionSetsFeature) {
                ribbonTabConditionSets.Show();
            } else {
                ribbonTabConditionSets.Hide();
            }
            if (settings.ApplicationMigrationFeature) {
                ribbonTabApplicationMigration.Show();
            } else {
                ribbonTabApplicationMigration.Hide();
            }
            if (settings.AgentConfigurationFeature) {
                ribbonTabAgentConfiguration.Show();
            } else {
                ribbonTabAgentConfiguration.Hide();
            }
        }

        /// <summary>
        /// Sorted is off, so nodes keep the order in which they are added. All environment trees
        /// share one image list, and plus/minus glyphs are hidden.
        /// </summary>
        private void InitializeAnyEnvTree(TreeView anyEnvTree) {
            anyEnvTree.Sorted = false;
            anyEnvTree.ImageList = anyEnvTreeImageList;
            anyEnvTree.ShowPlusMinus = false;
        }

        /// <summary>
        /// The nodes appear in exactly the order of these calls, because InitializeAnyEnvTree
        /// turned sorting off.
        /// </summary>
        private void InitializeComputerEnvTree() {
            InitializeAnyEnvTree(treeViewComputerEnv);

            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\ADMX", "ADMX-based Settings", 14);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\EnvVar", "Environment Variables", 2);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\Settings\File", "Files and Folders", 11);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\Horizon", "Horizon Smart Policies", 16);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\Settings\Reg", "Registry Settings", 12);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\Startup", "Startup Tasks", 8);
            AddComputerEnvTreeNode(treeViewComputerEnv.Nodes, @"Computer\Shutdown", "Shutdown Tasks", 8);

            SetUpAnyEnvTreeEvents(treeViewComputerEnv);

            //  to ensure that panel shows list instead of Condition Sets or Ini tab
            treeViewComputerEnv.AfterSelect += (_, __) => { SelectComputerEnvironmentList(true); };
        }

        /// <summary>
        /// Built the same way as the computer environment tree; the node order here is the display
        /// order.
        /// </summary>
        private void InitializeAgentConfigurationTree() {
            InitializeAnyEnvTree(treeViewAgentConfiguration);

            AddAgentConfigurationTreeNode(treeViewAgentConfiguration.Nodes, @"NOAD", "NoAD Mode Configuration", 21);
            AddAgentConfigurationTreeNode(treeViewAgentConfiguration.Nodes, @"AgentConfiguration", "Computer Environment Configuration", 21);
            AddAgentConfigurationTreeNode(treeViewAgentConfiguration.Nodes, @"AgentConfiguration", "Dll Injection Exclusions", 21);

            SetUpAnyEnvTreeEvents(treeViewAgentConfiguration);

            //  to ensure that panel shows list instead of Condition Sets or Ini tab
            treeViewAgentConfiguration.AfterSelect += (_, __) => { SelectAgentConfigurationList(true); };
        }
        #endregion Personal configuration-related events, setters, getters and helpers
    }
}

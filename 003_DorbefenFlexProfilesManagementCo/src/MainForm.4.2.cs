/*
 * Connects several side panels of the config-file editor to editPane: comments, the summary,
 * version history or changelog, the Profile Cleanup conversion button, predefined settings, backup
 * count and DirectFlex options. Each panel has a Set… method that fills its controls from loaded
 * values, and control event handlers that write changes back onto editPane properties. Predefined
 * settings live as XmlElement tags on list view items, and after every add, edit, duplicate,
 * remove, move or activation change the whole list is serialized again into
 * editPane.PredefinedSettings. Version history and changelog share one list view and one navigator
 * page, which is added or removed depending on whether anything renders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Renvivan.DEM.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : KryptonForm
    {
        /// <summary>
        /// Writes the comments box to a .comments XML file beside the config file, or deletes that
        /// file when the box holds only whitespace; for example "C:\cfg\App.ini" maps to
        /// "C:\cfg\App.comments".
        /// </summary>
        public void SaveComments(string fullName)
        {
            var commentsName = Path.ChangeExtension(fullName, ".comments");
            // Whitespace-only text counts as empty, but when there is real content the untrimmed
            // text is what gets saved.
            if (textComments.Text.Trim().Length != 0)
            {
                // With a null XmlResolver the document does not resolve external resources.
                var xmlDoc = new XmlDocument() { XmlResolver = null };
                xmlDoc.LoadXml("<comments />");
                // Setting InnerText escapes characters such as < and &, so any text the user types
                // still produces well-formed XML.
                xmlDoc.DocumentElement.InnerText = textComments.Text;
                Utilities.SaveWithUtf8BOM(xmlDoc, commentsName);
            }
            else
            {
                // Deletion errors are swallowed, so a comments file that cannot be deleted stays
                // on disk without any message.
                try
                {
                    if (File.Exists(commentsName))
                    {
                        File.Delete(commentsName);
                    }
                }
                catch { }
                // Clearing the box keeps whitespace-only content from lingering on screen after
                // the file is removed.
                textComments.Text = string.Empty;
            }
        }

        /// <summary>
        /// Comment edits only mark the pane dirty; the text reaches disk through SaveComments.
        /// </summary>
        private void CommentsTextChanged(object sender, EventArgs e)
        {
            editPane.IsDirty = true;
        }

        /// <summary>
        /// Builds one bullet line per summary entry from editPane, each ending in a newline, and
        /// shows a fixed message when the pane reports nothing.
        /// </summary>
        private void UpdateSummaryDetails()
        {
            StringBuilder builder = new StringBuilder();
            foreach (var line in editPane.CollectSummaryInformation())
            {
                builder.AppendFormat("• {0}\n", line);
            }
            labelSummary.LabelText = builder.ToString();
            // An empty collection produces an empty string, which is the only case that gets the
            // fallback text.
            if (labelSummary.LabelText == string.Empty)
            {
                labelSummary.LabelText = "This config file has no effective content.\n";
            }
            // Hiding and then showing the label again makes it go through its show logic with the
            // new text.
            labelSummary.Visible = false;
            labelSummary.Visible = true;
        }

        private void ApplicationInfoTextChanged(object sender, EventArgs e)
        {
            // Both fields are passed on every change to either one, so editPane always receives
            // the current pair.
            editPane.UpdateTitleAndDescription(textTitle.Text, textDescription.Text);
        }

        /// <summary>
        /// Prepares and shows the history page. With VersionHistory on, versionHistory is set up
        /// once with its buttons, columns and two event handlers, and later calls only refresh the
        /// root path and maximum versions. Otherwise, with ChangelogToDisk on, the page is used for
        /// the changelog only when the current file's changelog has data. In every case the page
        /// stays in the navigator only if RenderVersionHistory reports content.
        /// </summary>
        public void HandleVersionHistory()
        {
            // Starts true when either mode is on; changelog mode overwrites it below with whether
            // any changelog data exists.
            bool visible = settings.VersionHistory || settings.ChangelogToDisk;
            if (settings.VersionHistory)
            {
                // If the VersionHistoryList has not been initialized, initialize it now.
                if (!versionHistory.IsVersionHistoryInitialized)
                {
                    // The handlers below are attached only inside this branch, so repeated calls
                    // after initialization do not subscribe them again.
                    versionHistory.InitializeForVersionHistory(settings.RootPath, settings.MaxVersions, Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning.HistoryType.VersionHistory,
                                listVersionHistory, btnRestoreVersion, btnCompareVersion, btnDeleteVersion,
                                new ColumnHeader[] { columnVersionHistoryVersion, columnVersionHistoryDate, columnVersionHistoryTime, columnVersionHistoryUser });

                    // The restore button state depends on the current EditPane state, so MainForm
                    // decides whether restoring is allowed.
                    VersionHistoryList.RestoreButtonStateEventHandler += (object sender, Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning.VersionHistoryRestoreButtonStateEventArgs e) =>
                    {
                        // The handler is attached through VersionHistoryList rather than through
                        // the versionHistory field, so it checks the sender and answers only for
                        // versionHistory.
                        if (sender == versionHistory)
                        {
                            // Restoring is blocked while the editor has unsaved edits, so a
                            // restore cannot happen underneath pending changes.
                            e.enableRestore = !editPane.IsDirty;
                        }
                    };

                    // After a file has been restored, MainForm reloads the file in the EditPane
                    // and updates the state of the Ini in the tree.
                    versionHistory.VersionHistoryPostRestoreEventHandler += HandleVersionHistoryPostRestoreAction;

                    // The same page also serves the changelog, so its title tells which of the two
                    // it is showing.
                    pageVersionHistory.Text = "Version History";
                }
                else
                {
                    // Already initialized: only the current settings are pushed, so changed
                    // RootPath or MaxVersions values take effect.
                    SetVersionHistoryEnvironment();
                }
            }
            else if (settings.ChangelogToDisk)
            {
                // The changelog is built from the file name of the file currently in the editor;
                // RenderVersionHistory builds its own instance again.
                Changelog changelog = new Changelog(editPane.FileName);
                // The assignment inside the condition is intended: visible becomes HasData, so a
                // file without changelog entries hides the page.
                if (visible = changelog.HasData)
                {
                    // Changelog mode receives only the list and its columns, with no restore,
                    // compare or delete buttons.
                    versionHistory.InitializeForChangelog(listVersionHistory,
                        new ColumnHeader[] { columnVersionHistoryDate, columnVersionHistoryTime, columnChangelogChange, columnVersionHistoryUser });

                    pageVersionHistory.Text = "Changelog";
                }
            }

            if (visible)
            {
                // Even with a mode enabled, a false result from rendering removes the page.
                visible = RenderVersionHistory();
            }

            // Add or remove the page as needed based on whether or not there is anything to render
            if (visible && !(navigatorEditPane.Pages.Contains(pageVersionHistory)))
            {
                // The Contains checks keep the page from being added twice or removed when it is
                // not there.
                navigatorEditPane.Pages.Add(pageVersionHistory);
            }
            else if (!visible && navigatorEditPane.Pages.Contains(pageVersionHistory))
            {
                navigatorEditPane.Pages.Remove(pageVersionHistory);
            }
        }

        // returns true if there is anything to render in Version History
        public bool RenderVersionHistory()
        {
            // Same priority as HandleVersionHistory: when both settings are on, VersionHistory
            // wins and the changelog is not rendered.
            if (settings.VersionHistory)
            {
                return versionHistory.Render(editPane.FileName);
            }
            else if (settings.ChangelogToDisk)
            {
                Changelog changelog = new Changelog(editPane.FileName);
                if (changelog.HasData)
                {
                    // Renders into the same listVersionHistory that version history uses, so only
                    // one of the two ever fills it.
                    changelog.Render(listVersionHistory);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only restores of .INI files cause a reload here; restores of any other file type are
        /// ignored by this handler.
        /// </summary>
        private void HandleVersionHistoryPostRestoreAction(object sender, Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning.VersionHistoryPostRestoreEventArgs e)
        {
            if (e.fileType.Equals(".INI", StringComparison.OrdinalIgnoreCase))
            {
                // The EditPane should not reload a file unless something has instructed it to,
                // in this case, we are leveraging ForceIniReload for this to work.
                editPane.ForceIniReload = true;
                // The path to reload is read from the list view's Tag, so that Tag must already
                // hold the restored file's path when this event fires.
                editPane.Load(listVersionHistory.Tag.ToString());

                // Now the tree view node for the file needs to be updated.
                HandleConfigFileStateRefreshPostRestore();
            }
        }

        /// <summary>
        /// Reads the restored ini from disk again and makes the selected tree node's icons and the
        /// right pane match its restored state.
        /// </summary>
        private void HandleConfigFileStateRefreshPostRestore()
        {
            // Assumes the selected tree node is the file that was restored; its Tag must hold that
            // file's full path.
            var node = treeViewIni.SelectedNode;

            // This will set the state of the node (retired, enabled/disabled)
            IniFile ini = new Dorbefen.FlexProfiles.ManagementConsole.IniFile(node.Tag as string, (List<string>)null);
            // Both flags are applied independently, and each branch also reverses the state,
            // because the restored version can differ either way from what the node showed.
            if (ini.MarkedForDeletion)
            {
                IniTree.MarkAsRetired(node);
            }
            else
            {
                IniTree.MarkAsRevived(node);
            }

            if (ini.Disabled)
            {
                IniTree.MarkAsDisabled(node);
            }
            else
            {
                IniTree.MarkAsEnabled(node);
            }

            // Refreshes the right-hand pane so it reflects the node's new state.
            HandleRightPane(node);
        }

        private void SetVersionHistoryEnvironment()
        {
            // The null check lets this run even when versionHistory has not been created.
            if (versionHistory != null)
            {
                versionHistory.SetRootPath(settings.RootPath);
                versionHistory.SetMaxVersions(settings.MaxVersions);
            }
        }

        /// <summary>
        /// Does work only when forced or when evaluateImportExportContentForProfileCleanup is set,
        /// and clears that flag first so later calls do nothing until it is set again. The checks
        /// run in priority order and the first reason that matches decides the tooltip; for
        /// example, with both Profile Cleanup content and Windows Common Settings present, only the
        /// Profile Cleanup message is shown.
        /// </summary>
        private void ManageProfileCleanupDependencies(bool force)
        {
            if (force || evaluateImportExportContentForProfileCleanup)
            {
                evaluateImportExportContentForProfileCleanup = false;
                if (editPane.HasProfileCleanupContent())
                {
                    wrappedLabelProfileCleanup.ButtonEnabled = false;
                    toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if Profile Cleanup content is already defined.");
                }
                else if (editPane.HasCommonSettings())
                {
                    wrappedLabelProfileCleanup.ButtonEnabled = false;
                    toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if Windows Common Settings are referenced.");
                }
                else if (!editPane.HasImportExportContent())
                {
                    wrappedLabelProfileCleanup.ButtonEnabled = false;
                    toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if no Import/Export content is defined.");
                }
                else
                {
                    // Enabled only when there is no Profile Cleanup content, no Common Settings
                    // reference and some Import/Export content; the tooltip is cleared to match.
                    wrappedLabelProfileCleanup.ButtonEnabled = true;
                    toolTipWrapper.Clear(wrappedLabelProfileCleanup.Button);
                }
            }
        }

        private void wrappedLabelProfileCleanup_ButtonClicked(object sender, EventArgs e)
        {
            // The conversion itself is done by editPane.
            editPane.ConvertImportExportToProfileCleanup();
        }

        /// <summary>
        /// Shows the predefined settings for an ini, first deriving them from the legacy integer
        /// flag when no XML is stored. The return value is the upgrade method's result, and it
        /// stays false whenever XML was supplied.
        /// </summary>
        public bool SetPredefinedSettingsDetails(string fullIniName, string predefinedSettings, int oldSchoolPredefFlag)
        {
            bool upgradeNeeded = false;
            if (string.IsNullOrEmpty(predefinedSettings))
            {
                upgradeNeeded = UpgradeOldSchoolPredefinedSettings(fullIniName, ref predefinedSettings, oldSchoolPredefFlag);
            }
            SetPredefinedSettingsDetails(fullIniName, predefinedSettings);
            return upgradeNeeded;
        }

        /// <summary>
        /// Turns the legacy flag into predefined-settings XML only when a .zip with the ini's base
        /// name exists. Without that zip nothing is generated and the result is true exactly when
        /// the flag is nonzero. With the zip the flag selects the type letter and the result is
        /// false; for example flag 2 gives "&lt;predefined&gt;&lt;setting t='c'
        /// i='0'/&gt;&lt;/predefined&gt;".
        /// </summary>
        private static bool UpgradeOldSchoolPredefinedSettings(string fullIniName, ref string predefinedSettings, int oldSchoolPredefFlag)
        {
            if (!File.Exists(Path.ChangeExtension(fullIniName, ".zip")))
            {
                return oldSchoolPredefFlag != 0;
            }

            string format = "<predefined><setting t='{0}' i='0'/></predefined>";
            string type;
            switch (oldSchoolPredefFlag)
            {
                case 1:
                    type = "m";
                    break;
                case 2:
                    type = "c";
                    break;
                // The default covers flag 0 and any value other than 1 or 2.
                default:
                    type = "p";
                    break;
            }
            predefinedSettings = string.Format(format, type);
            return false;
        }

        private void SetPredefinedSettingsDetails(string fullIniName, string predefinedSettings)
        {
            // The Tag keeps the ini path, which the add, edit, duplicate and remove handlers read
            // later.
            listPredefinedSettings.Items.Clear();
            listPredefinedSettings.Tag = fullIniName;
            if (!string.IsNullOrEmpty(predefinedSettings))
            {
                // A parse error is swallowed; LoadXml fails before any item is added, so the list
                // stays empty.
                try
                {
                    var xmlDoc = new XmlDocument() { XmlResolver = null };
                    xmlDoc.LoadXml(predefinedSettings);
                    // Only setting elements directly under the predefined root are read, and their
                    // document order becomes the list numbering.
                    foreach (XmlNode node in xmlDoc.SelectNodes("/predefined/setting"))
                    {
                        var element = node as XmlElement;
                        if (element != null)
                        {
                            AddPredefinedSettingToList(element);
                        }
                    }
                }
                catch { }
            }
            listPredefinedSettings.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            HandlePredefinedButtonState();
        }

        /// <summary>
        /// Appends one row whose number is one-based and taken from the current count, followed by
        /// the name (n), the description looked up from the type (t) and the label (l). The
        /// XmlElement is kept in Tag, and that Tag is what CreatePredefinedSettingsXmlForIni
        /// serializes.
        /// </summary>
        private ListViewItem AddPredefinedSettingToList(XmlElement element)
        {
            int number = listPredefinedSettings.Items.Count + 1;
            string name = element.GetAttribute("n");
            string description = PredefinedSettingsDialog.Description(element.GetAttribute("t"));
            string label = element.GetAttribute("l");
            var item = new ListViewItem(new string[] { number.ToString(), name, description, label }) { Tag = element };
            RenderPredefinedSettingBasedOnDisabledState(item);
            return listPredefinedSettings.Items.Add(item);
        }

        /// <summary>
        /// Sets the text color from the element: disabled="1" gives DisabledColor, and any other
        /// value or a missing attribute gives the list's normal color. Other methods read the
        /// active state back from ForeColor, so the color has to follow the Tag.
        /// </summary>
        private void RenderPredefinedSettingBasedOnDisabledState(ListViewItem lvi)
        {
            var element = lvi.Tag as XmlElement;
            if (element != null)
            {
                if (element.GetAttribute("disabled") == "1")
                {
                    lvi.ForeColor = DisabledColor;
                }
                else
                {
                    lvi.ForeColor = listPredefinedSettings.ForeColor;
                }
            }
        }

        /// <summary>
        /// Computes the button rules. An empty list allows only Add. When exactly one setting
        /// exists without a conditions child, Add and Duplicate are blocked with an explanatory
        /// tooltip. With nothing selected every item button is off, and Up and Down are off on the
        /// first and last rows respectively.
        /// </summary>
        private void HandlePredefinedButtonState()
        {
            // Tooltips are cleared first so a reason shown earlier disappears once it no longer
            // applies.
            toolTipWrapper.Clear(btnPredefAdd);
            toolTipWrapper.Clear(btnPredefDuplicate);

            if (listPredefinedSettings.Items.Count == 0)
            {
                btnPredefEdit.Enabled = btnPredefDuplicate.Enabled = btnPredefRemove.Enabled = btnPredefUp.Enabled = btnPredefDown.Enabled = false;
                btnPredefAdd.Enabled = true;
                return;
            }

            bool canAdd = true;
            if (listPredefinedSettings.Items.Count == 1)
            {
                var element = listPredefinedSettings.Items[0].Tag as XmlElement;
                // A row whose Tag is not an XmlElement counts as lacking conditions as well.
                if (element == null || element.SelectSingleNode("conditions") == null)
                {
                    canAdd = false;
                    const string conditionsRequired = "Before you can add additional predefined settings, you must first edit this predefined setting and configure conditions.";
                    toolTipWrapper.Set(btnPredefAdd, conditionsRequired);
                    toolTipWrapper.Set(btnPredefDuplicate, conditionsRequired);
                }
            }
            btnPredefAdd.Enabled = canAdd;

            if (listPredefinedSettings.SelectedIndices.Count == 0)
            {
                btnPredefEdit.Enabled = btnPredefDuplicate.Enabled = btnPredefRemove.Enabled = btnPredefUp.Enabled = btnPredefDown.Enabled = false;
                return;
            }

            btnPredefEdit.Enabled = btnPredefRemove.Enabled = true;
            btnPredefDuplicate.Enabled = canAdd;
            // Only the first selected index is used for the Up and Down limits; for example with
            // three rows and row 2 selected, Up is enabled and Down is disabled.
            int index = listPredefinedSettings.SelectedIndices[0];
            btnPredefUp.Enabled = index != 0;
            btnPredefDown.Enabled = index != listPredefinedSettings.Items.Count - 1;
        }

        private void listPredefinedSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            HandlePredefinedButtonState();
        }

        private void listPredefinedSettings_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Enter reuse the click handlers, and only when the matching button is
            // enabled, so the keyboard obeys the same rules as the buttons.
            if (e.KeyCode == Keys.Delete && btnPredefRemove.Enabled)
            {
                btnPredefRemove_Click(null, null);
            }
            else if (e.KeyCode == Keys.Return && btnPredefEdit.Enabled)
            {
                btnPredefEdit_Click(null, null);
            }
        }

        private void btnPredefAdd_Click(object sender, EventArgs e)
        {
            // The dialog receives the ini path stored in the Tag and the current number of
            // settings.
            using (var dialog = PredefinedSettingsDialog.Add(listPredefinedSettings.Tag as string, listPredefinedSettings.Items.Count))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The new row is appended, selected and the columns resized, then the XML for
                    // editPane is rebuilt.
                    UpdatePredefinedList(AddPredefinedSettingToList(dialog.Xml), true);
                }
            }
        }

        private void btnPredefEdit_Click(object sender, EventArgs e)
        {
            // Edit requires exactly one selected row; the Enabled check also covers calls that do
            // not come from the button itself.
            if (btnPredefEdit.Enabled && listPredefinedSettings.SelectedIndices.Count == 1)
            {
                // The last argument is true when more than one setting exists.
                using (var dialog = PredefinedSettingsDialog.Edit(listPredefinedSettings.Tag as string, listPredefinedSettings.SelectedIndices[0], listPredefinedSettings.SelectedItems[0].Tag as XmlElement, listPredefinedSettings.Items.Count > 1))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        XmlElement element = dialog.Xml;
                        ListViewItem item = listPredefinedSettings.SelectedItems[0];
                        // The Tag is replaced with the dialog's element, since serialization reads
                        // Tags rather than the visible columns.
                        item.Tag = element;
                        item.SubItems[1].Text = element.GetAttribute("n");
                        item.SubItems[2].Text = PredefinedSettingsDialog.Description(element.GetAttribute("t"));
                        item.SubItems[3].Text = element.GetAttribute("l");
                        UpdatePredefinedList(item, true);
                        // With version history on and no unsaved edits in the pane, a version of
                        // the ini is created right after the edit; with unsaved edits no version
                        // is made here.
                        if (settings.VersionHistory && !editPane.IsDirty)
                        {
                            var versionCreator = new FileVersionCreator(settings.RootPath, listPredefinedSettings.Tag as string, settings.MaxVersions, false);
                            versionCreator.CreateVersion("", false);
                        }
                    }
                }
            }
        }

        private void btnPredefDuplicate_Click(object sender, EventArgs e)
        {
            if (listPredefinedSettings.SelectedIndices.Count == 1)
            {
                // The duplicate is appended at the end, never inserted next to its source.
                using (var dialog = PredefinedSettingsDialog.Duplicate(listPredefinedSettings.Tag as string, listPredefinedSettings.Items.Count, listPredefinedSettings.SelectedItems[0].Tag as XmlElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        UpdatePredefinedList(AddPredefinedSettingToList(dialog.Xml), true);
                    }
                }
            }
        }

        private void btnPredefRemove_Click(object sender, EventArgs e)
        {
            if (listPredefinedSettings.SelectedIndices.Count == 1)
            {
                ListViewItem item = listPredefinedSettings.SelectedItems[0];
                string question;
                // The confirmation names the setting when it has a name; the default button is No.
                if (string.IsNullOrEmpty(item.SubItems[1].Text))
                {
                    question = "Do you want to remove this predefined setting?";
                }
                else
                {
                    question = string.Format("Do you want to remove predefined setting '{0}'?", item.SubItems[1].Text);
                }

                if (MessageBox.Show(question, "Remove predefined settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // RemoveZips runs with the ini path and the setting's element before the row
                    // is removed from the list.
                    SettingsManager.RemoveZips(listPredefinedSettings.Tag as string, item.Tag as XmlElement);
                    // The index is captured before removal so the row that takes its place can be
                    // selected.
                    int index = item.Index;
                    listPredefinedSettings.Items.Remove(item);
                    if (listPredefinedSettings.Items.Count != 0)
                    {
                        // When the last row was removed, the selection moves to the new last row;
                        // for example removing index 2 of 3 rows leaves 2 rows and selects index
                        // 1.
                        if (index == listPredefinedSettings.Items.Count)
                        {
                            index--;
                        }
                        // Only rows from the removed position onward are renumbered; for example
                        // removing the second of four rows turns the former numbers 3 and 4 into 2
                        // and 3.
                        for (int i = index; i < listPredefinedSettings.Items.Count; i++)
                        {
                            listPredefinedSettings.Items[i].Text = (i + 1).ToString();
                        }
                        item = listPredefinedSettings.Items[index];
                    }
                    else
                    {
                        // With the list empty nothing is selected, and the rebuild below stores an
                        // empty string in editPane.
                        item = null;
                    }
                    UpdatePredefinedList(item, true);
                }
            }
        }

        private void btnPredefDown_Click(object sender, EventArgs e)
        {
            SwapListItems(1);
        }

        private void btnPredefUp_Click(object sender, EventArgs e)
        {
            SwapListItems(-1);
        }

        /// <summary>
        /// Moves a setting by swapping contents rather than moving rows: the Tags and columns 1 to
        /// 3 trade places, while the number column stays in place so numbering remains in order.
        /// The bounds check turns Up on the first row or Down on the last row into nothing.
        /// </summary>
        private void SwapListItems(int offset)
        {
            if (listPredefinedSettings.SelectedIndices.Count == 1)
            {
                var items = listPredefinedSettings.Items;
                int sourceIndex = listPredefinedSettings.SelectedIndices[0];
                int targetIndex = sourceIndex + offset;
                if (sourceIndex >= 0 && targetIndex >= 0 && sourceIndex < items.Count && targetIndex < items.Count)
                {
                    ListViewItem source = items[sourceIndex];
                    ListViewItem target = items[targetIndex];

                    object tag = source.Tag;
                    source.Tag = target.Tag;
                    target.Tag = tag;

                    for (int column = 1; column <= 3; column++)
                    {
                        string text = source.SubItems[column].Text;
                        source.SubItems[column].Text = target.SubItems[column].Text;
                        target.SubItems[column].Text = text;
                    }

                    // Colors are rendered again because they follow the Tags, which have just been
                    // swapped.
                    RenderPredefinedSettingBasedOnDisabledState(source);
                    RenderPredefinedSettingBasedOnDisabledState(target);
                    // Selecting the target makes the selection follow the moved setting; no resize
                    // is requested because the set of texts in the list is unchanged.
                    UpdatePredefinedList(target, false);
                }
            }
        }

        /// <summary>
        /// Common tail for every list change: select and focus the given row if any, optionally
        /// resize columns, refresh the buttons and rebuild the XML.
        /// </summary>
        private void UpdatePredefinedList(ListViewItem lvi, bool resize)
        {
            if (lvi != null)
            {
                lvi.Selected = true;
                lvi.Focused = true;
            }
            if (resize)
            {
                listPredefinedSettings.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
            listPredefinedSettings.Focus();
            HandlePredefinedButtonState();
            // The XML is rebuilt last, so editPane receives the list in its final order.
            CreatePredefinedSettingsXmlForIni();
        }

        /// <summary>
        /// Serializes the list in display order into editPane.PredefinedSettings; an empty list
        /// becomes an empty string rather than an empty predefined element.
        /// </summary>
        private void CreatePredefinedSettingsXmlForIni()
        {
            if (listPredefinedSettings.Items.Count == 0)
            {
                editPane.PredefinedSettings = string.Empty;
                return;
            }

            var xmlDoc = new XmlDocument() { XmlResolver = null };
            xmlDoc.LoadXml("<predefined/>");
            foreach (ListViewItem item in listPredefinedSettings.Items)
            {
                // ImportNode with deep copy is needed because each element belongs to a different
                // XmlDocument than this one.
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(item.Tag as XmlElement, true));
            }
            editPane.PredefinedSettings = xmlDoc.OuterXml;
        }

        /// <summary>
        /// Builds the Activate and Deactivate context menu; both items share one handler, which
        /// tells them apart by their text.
        /// </summary>
        private void InitializePredefinedSettingsContextMenu()
        {
            enableDisableMenu = new ContextMenuStrip();
            enableDisableMenu.ShowImageMargin = enableDisableMenu.ShowCheckMargin = false;
            enableDisableMenu.Items.Add("Activate", (Image)null, EnableDisablePredefinedSetting);
            enableDisableMenu.Items.Add("Deactivate", (Image)null, EnableDisablePredefinedSetting);
            enableDisableMenu.Opening += (object _, CancelEventArgs e) =>
            {
                // Opening is cancelled when nothing is selected.
                e.Cancel = listPredefinedSettings.SelectedItems.Count == 0;
                if (!e.Cancel)
                {
                    // The state of each row is read from its ForeColor. A mixed selection enables
                    // both items, and a uniform one enables only the opposite action; for example,
                    // when all selected rows are active, only Deactivate is enabled.
                    bool? active = null;
                    foreach (ListViewItem item in listPredefinedSettings.SelectedItems)
                    {
                        bool itemActive = item.ForeColor != DisabledColor;
                        if (!active.HasValue)
                        {
                            active = itemActive;
                        }
                        else if (active.Value != itemActive)
                        {
                            enableDisableMenu.Items[0].Enabled = enableDisableMenu.Items[1].Enabled = true;
                            return;
                        }
                    }
                    enableDisableMenu.Items[0].Enabled = !active.Value;
                    enableDisableMenu.Items[1].Enabled = active.Value;
                }
            };
            listPredefinedSettings.ContextMenuStrip = enableDisableMenu;
        }

        /// <summary>
        /// Applies the chosen action only to rows whose current state differs from the target,
        /// writing or removing the disabled attribute and rebuilding the XML after each changed
        /// row.
        /// </summary>
        private void EnableDisablePredefinedSetting(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem != null && listPredefinedSettings.SelectedItems.Count != 0)
            {
                // The action is recognized by the menu item's text, so that text must match the
                // string used when the menu is built.
                bool disable = menuItem.Text == "Deactivate";
                foreach (ListViewItem item in listPredefinedSettings.SelectedItems)
                {
                    if ((item.ForeColor == DisabledColor) != disable)
                    {
                        var element = item.Tag as XmlElement;
                        if (element != null)
                        {
                            if (disable)
                            {
                                element.SetAttribute("disabled", "1");
                            }
                            else
                            {
                                element.RemoveAttribute("disabled");
                            }
                            RenderPredefinedSettingBasedOnDisabledState(item);
                            CreatePredefinedSettingsXmlForIni();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the backup controls: a null count selects the global option, 0 selects none, and
        /// any other value selects override with that number in the box. TextChanged is detached
        /// while filling so loading the value does not push it back into editPane, and the finally
        /// block attaches it again even if something throws.
        /// </summary>
        public void SetBackupDetails(int? backupCount, bool hideFromSelfSupport)
        {
            cbHideSelfSupport.Checked = hideFromSelfSupport;
            textBackupCount.TextChanged -= BackupCount_Changed;
            try
            {
                // The box is cleared first so the global and none options leave it empty.
                textBackupCount.Text = string.Empty;
                if (!backupCount.HasValue)
                {
                    rbBackupGlobal.Checked = true;
                }
                else if (backupCount.Value == 0)
                {
                    rbBackupNone.Checked = true;
                }
                else
                {
                    rbBackupOverride.Checked = true;
                    textBackupCount.Text = backupCount.ToString();
                }
            }
            finally
            {
                textBackupCount.TextChanged += BackupCount_Changed;
            }
        }

        private void textBackupCount_Enter(object sender, EventArgs e)
        {
            // Entering the count box switches to override and marks the pane dirty; entering it
            // while override is already checked changes nothing.
            if (!rbBackupOverride.Checked)
            {
                editPane.IsDirty = true;
                rbBackupOverride.Checked = true;
            }
        }

        private void BackupSettings_Click(object sender, EventArgs e)
        {
            // Choosing override moves focus to the box; the other options clear it.
            if (sender == rbBackupOverride)
            {
                textBackupCount.Focus();
            }
            else
            {
                textBackupCount.Text = string.Empty;
            }
            // Clearing the text already raises BackupCount_Changed, so the count may be computed
            // twice, with the same result.
            UpdateBackupCount();
        }

        private void BackupCount_Changed(object sender, EventArgs e)
        {
            UpdateBackupCount();
        }

        /// <summary>
        /// Maps the controls to editPane.BackupCount: global gives null, none gives 0, and override
        /// gives the parsed number. Any text that int.TryParse accepts is stored as it is; text it
        /// rejects, such as an empty box or "abc", falls back to null, just as with the global
        /// option.
        /// </summary>
        private void UpdateBackupCount()
        {
            if (rbBackupGlobal.Checked)
            {
                editPane.BackupCount = null;
            }
            else if (rbBackupNone.Checked)
            {
                editPane.BackupCount = 0;
            }
            else
            {
                int count;
                if (int.TryParse(textBackupCount.Text, out count))
                {
                    editPane.BackupCount = count;
                }
                else
                {
                    editPane.BackupCount = null;
                }
            }
        }

        private void cbHideSelfSupport_Click(object sender, EventArgs e)
        {
            editPane.HideFromSelfSupport = cbHideSelfSupport.Checked;
        }

        /// <summary>
        /// Fills the DirectFlex panel. The export moment uses index 0 for null, 1 for false and 2
        /// for true, the inverse of comboFlexExportMoment_SelectedIndexChanged.
        /// </summary>
        public void SetDirectFlexDetails(bool directFlexEnabled, bool? onlyExportAtLogoff, List<string> directFlexPaths, string appV5PackageGuid, bool thinApp)
        {
            cbDirectFlex.Checked = directFlexEnabled;
            if (!onlyExportAtLogoff.HasValue)
            {
                comboFlexExportMoment.SelectedIndex = 0;
            }
            else if (onlyExportAtLogoff.Value)
            {
                comboFlexExportMoment.SelectedIndex = 2;
            }
            else
            {
                comboFlexExportMoment.SelectedIndex = 1;
            }

            SetAppV5DirectFlexDetails(appV5PackageGuid);
            SetThinAppDirectFlexDetails(thinApp);

            // Image 0 marks plain executables and image 1 marks wildcard entries.
            Image executableImage = directFlexImageList.Images[0];
            Image wildcardImage = directFlexImageList.Images[1];
            listDirectFlexExecutables.Items.Clear();
            foreach (string path in directFlexPaths)
            {
                var listItem = new KryptonListItem();
                // Entries starting with "*%ProgramFiles%" are wildcard entries: the leading
                // asterisk is dropped for display and kept as a "*" Tag instead, so
                // "*%ProgramFiles%\x.exe" is shown as "%ProgramFiles%\x.exe".
                if (path.StartsWith("*%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase))
                {
                    listItem.ShortText = AmpersandHelper.Convert(path.Substring(1));
                    listItem.Image = wildcardImage;
                    listItem.Tag = "*";
                }
                else
                {
                    listItem.ShortText = AmpersandHelper.Convert(path);
                    listItem.Image = executableImage;
                }
                listDirectFlexExecutables.Items.Add(listItem);
            }
            // Called directly with null arguments to refresh whatever depends on the list's
            // selection after the list is replaced.
            listDirectFlexExecutables_SelectedValueChanged(null, null);
            HandleFileBasedUEMDependencies();
        }

        private void SetAppV5DirectFlexDetails(string appV5PackageGuid)
        {
            cbAppV5Support.Checked = !string.IsNullOrEmpty(appV5PackageGuid);
        }

        private void SetThinAppDirectFlexDetails(bool thinApp)
        {
            cbThinAppSupport.Checked = thinApp;
        }

        private void cbDirectFlexEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is stored first, then the file-based UEM, logon/logoff and conditions
            // dependencies are updated from it.
            editPane.DirectFlexEnabled = cbDirectFlex.Checked;
            HandleFileBasedUEMDependencies();
            EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled();
            HandleDirectFlexConditionsDependency();
        }

        private void cbDirectFlexEnabled_Click(object sender, EventArgs e)
        {
            // Turning DirectFlex on with no executables unchecks it and opens the add dialog; if
            // the list is still empty afterwards, the user is asked about logon and logoff
            // processing.
            if (cbDirectFlex.Checked && listDirectFlexExecutables.Items.Count == 0)
            {
                cbDirectFlex.Checked = false;
                btnDirectFlexAdd_Click(null, null);
                if (listDirectFlexExecutables.Items.Count == 0)
                {
                    AskAboutEnablingLogonLogoffProcessing("As no DirectFlex executables are configured, DirectFlex has been deactivated.\r\n\r\nDo you want to activate config file processing during logon and logoff?");
                }
            }
            else if (!cbDirectFlex.Checked)
            {
                AskAboutEnablingLogonLogoffProcessing("Now that you have deactivated DirectFlex for this config file, do you want to activate config file processing during logon and logoff?");
            }

            // App-V 5 and ThinApp support are cleared whenever DirectFlex ends up off, the
            // counterpart of their click handlers, which switch DirectFlex on.
            if (!cbDirectFlex.Checked)
            {
                if (cbAppV5Support.Checked)
                {
                    cbAppV5Support.Checked = false;
                }
                if (cbThinAppSupport.Checked)
                {
                    cbThinAppSupport.Checked = false;
                }
            }
        }

        private void comboFlexExportMoment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index other than 0 or 1, including -1, maps to true.
            if (comboFlexExportMoment.SelectedIndex == 0)
            {
                editPane.OnlyExportAtLogoff = null;
            }
            else if (comboFlexExportMoment.SelectedIndex == 1)
            {
                editPane.OnlyExportAtLogoff = false;
            }
            else
            {
                editPane.OnlyExportAtLogoff = true;
            }
        }

        private void cbAppV5Support_CheckedChanged(object sender, EventArgs e)
        {
            // Checking stores the string "Auto" rather than a real GUID; SetAppV5DirectFlexDetails
            // treats any non-empty value as checked.
            editPane.AppV5PackageGuid = cbAppV5Support.Checked ? "Auto" : null;
        }

        private void cbAppV5Support_Click(object sender, EventArgs e)
        {
            if (cbAppV5Support.Checked)
            {
                // With a valid App-V executable, DirectFlex is switched on. Otherwise, if
                // HasDirectFlexExecutable finds or adds an executable, EnsureValidAppV5Executable
                // is called; if it does not, that method has already unchecked this box.
                if (HasValidAppV5Executable())
                {
                    if (!cbDirectFlex.Checked)
                    {
                        cbDirectFlex.Checked = true;
                    }
                }
                else if (HasDirectFlexExecutable(cbAppV5Support))
                {
                    EnsureValidAppV5Executable();
                }
            }
        }

        private void cbThinAppSupport_CheckedChanged(object sender, EventArgs e)
        {
            editPane.ThinApp = cbThinAppSupport.Checked;
        }

        private void cbThinAppSupport_Click(object sender, EventArgs e)
        {
            // ThinApp shares the general rule: checking it switches DirectFlex on once at least
            // one executable exists.
            HandleDirectFlexExecutableLogic(cbThinAppSupport);
        }

        private void HandleDirectFlexExecutableLogic(KryptonCheckBox checkBox)
        {
            // The && short-circuits, so unchecking never opens the add dialog.
            if (checkBox.Checked && HasDirectFlexExecutable(checkBox))
            {
                if (!cbDirectFlex.Checked)
                {
                    cbDirectFlex.Checked = true;
                }
            }
        }

        /// <summary>
        /// True when the executable list is non-empty; otherwise the add dialog is opened, and if
        /// the list is still empty the given check box is unchecked and false is returned.
        /// </summary>
        private bool HasDirectFlexExecutable(KryptonCheckBox checkBox)
        {
            if (listDirectFlexExecutables.Items.Count == 0)
            {
                btnDirectFlexAdd_Click(null, null);
                if (listDirectFlexExecutables.Items.Count == 0)
                {
                    checkBox.Checked = false;
                    return false;
                }
            }
            return true;
        }
    }
}

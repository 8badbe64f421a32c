/*
 * Backs a settings dialog for one settings item. It loads the item's XML into the form's controls,
 * writes the edited values back on OK, keeps a comments file next to the item, and records renames
 * and edits in the changelog. It decides whether a Version History or Changelog page is shown and
 * switches the accept button as the user changes pages. It also has builders that stack generated
 * controls in groupSettings row by row, driven by the shared nextControlPosition and
 * ControlHeight. InitializeControls fills the form from the XML; Save validates, writes the XML
 * and comments, and handles renames; SetAttribute is the single place where values reach the
 * setting element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public abstract partial class UemSettingsDialog : KryptonForm
    {
        /// <summary>
        /// Shows the history page only when editing a non-file-based item. Version history is
        /// preferred over the changelog. historyAvailable is assigned inside each condition, so it
        /// ends up false whenever the chosen source is off or, for the changelog, has no data. When
        /// that happens the page is removed from the navigator.
        /// </summary>
        private void HandleVersionHistory(bool selectPage)
        {
            bool historyAvailable = false;

            // Add and file-based dialogs never reach either branch, so for them historyAvailable
            // stays false and the page is removed below.
            if (UemAction == UemActionType.Edit && !IsFileBased)
            {
                // Use Version History if available...
                if (historyAvailable = MainForm.Settings.VersionHistory)
                {
                    // Passes the list view, buttons and columns to versionHistory, which fills
                    // them from the item's history kept under RootPath.
                    versionHistory.InitializeForVersionHistory(
                        MainForm.Settings.RootPath,
                        MainForm.Settings.MaxVersions,
                        HistoryType.VersionHistory,
                        listView,
                        btnRestoreVersion,
                        btnCompareVersion,
                        btnDeleteVersion,
                        columnVersionHistoryVersion,
                        columnVersionHistoryDate,
                        columnVersionHistoryTime,
                        columnVersionHistoryUser
                    );

                    // A dialog that cannot save also cannot restore, so the history list is made
                    // read-only.
                    versionHistory.IsReadOnly = DisableSave;

                    // The handler checks sender, so it only changes the restore state for this
                    // dialog's versionHistory.
                    VersionHistoryList.RestoreButtonStateEventHandler += (sender, e) =>
                    {
                        if (sender == (object)versionHistory)
                        {
                            // Restore is only allowed while neither the form nor the conditions
                            // control has unsaved edits, because restoring reloads the form from
                            // disk and would discard them.
                            e.enableRestore = !isDirty && !conditionsControl.IsDirty;
                        }
                    };

                    // After a restore, HandleVersionHistoryPostRestoreAction reloads the form from
                    // the restored file.
                    versionHistory.VersionHistoryPostRestoreEventHandler += HandleVersionHistoryPostRestoreAction;
                    pageVersionHistory.Text = "Version History";
                }

                // ...or Changelog if available
                else if(historyAvailable = MainForm.Settings.ChangelogToDisk)
                {
                    // The changelog is read from the item's full path; the page is only kept if
                    // the changelog already holds entries.
                    Changelog changelog = new Changelog(GetFullName(FileName));

                    if(historyAvailable = changelog.HasData)
                    {
                        versionHistory.InitializeForChangelog(
                            listView,
                            columnVersionHistoryDate,
                            columnVersionHistoryTime,
                            columnChangelogChange,
                            columnVersionHistoryUser
                        );

                        pageVersionHistory.Text = "Changelog";
                    }
                }
            }

            // Filled whenever history is available, even if the page is not selected.
            if(historyAvailable)
            {
                RenderVersionHistory();
            }

            if (historyAvailable && selectPage)
            {
                navigator.SelectedPage = pageVersionHistory;

                // setVersionHistory requests a one-time preselection of a version range; clearing
                // it stops later calls from selecting the range again.
                if(setVersionHistory)
                {
                    SelectVersions(lowestVersionToSelect, highestVersionToSelect);
                    setVersionHistory = false;
                }
            }
            else if(!historyAvailable)
            {
                // If no Version History or Changelog exists, then don't show it
                navigator.Pages.Remove(pageVersionHistory);
            }
        }

        /// <summary>
        /// Fills the history list using the same order of precedence as HandleVersionHistory. A new
        /// Changelog is built on each call, so calling this again after a restore shows the current
        /// contents on disk.
        /// </summary>
        private void RenderVersionHistory()
        {
            if (MainForm.Settings.VersionHistory)
            {
                versionHistory.Render(GetFullName(FileName));
            }
            else if (MainForm.Settings.ChangelogToDisk)
            {
                Changelog changelog = new Changelog(GetFullName(FileName));

                if(changelog.HasData)
                {
                    changelog.Render(listView);
                }
            }
        }

        /// <summary>
        /// Only restores of .xml files reload the form; restores of other file types leave the
        /// dialog as it is.
        /// </summary>
        private void HandleVersionHistoryPostRestoreAction(object sender, VersionHistoryPostRestoreEventArgs e)
        {
            if (e.fileType.Equals(".xml", StringComparison.OrdinalIgnoreCase))
            {
                // Reload the completely updated file from disk
                if (!InitializeControls())
                {
                    // The restored file has no usable setting node, so the dialog cannot show it
                    // and closes.
                    Close();
                    return;
                }

                // Reload the restored conditions
                CollectConditionsInfo();

                // Update the version history list with the restored revision
                RenderVersionHistory();

                // The current form is now identical to the restored file
                isDirty = false;
            }
        }

        /// <summary>
        /// Each page has its own OK button, and the matching one becomes AcceptButton so Enter acts
        /// on the page in view. Some pages also move focus to a control on that page.
        /// </summary>
        private void navigator_Selected(object sender, KryptonPageEventArgs e)
        {
            if ((object)e.Item == pageSettings)
            {
                base.AcceptButton = btnOK;
            }
            else if((object)e.Item == pageConditions)
            {
                base.AcceptButton = btnOK2;
            }
            else if ((object)e.Item == pageComments)
            {
                base.AcceptButton = btnOK3;
                textComments.Focus();
            }
            else if ((object)e.Item == pageAssignments)
            {
                base.AcceptButton = btnOK4;
                lblAssignmentHeader.Focus();
            }
            else if ((object)e.Item == pageVersionHistory)
            {
                base.AcceptButton = btnOK5;
                lblAssignmentHeader.Focus();

                if (MainForm.Settings.VersionHistory)
                {
                    // Refreshes the restore button's tooltip to reflect whether the form or the
                    // conditions have unsaved changes.
                    versionHistory.HandleRestoreButtonToolTip(isDirty || conditionsControl.IsDirty);
                }

                listView.Focus();
            }
        }

        /// <summary>
        /// Fills the form from the XML. Returns false only when the setting element cannot be
        /// found; in that case LoadUemAttributes has already shown an error. Condition sets read
        /// their own attributes instead of the setting's attributes.
        /// </summary>
        private bool InitializeControls()
        {
            // A file-based item being edited already has its setting element, so nothing is loaded
            // for it here; new items always start from a generated document.
            if (!IsFileBased || UemAction == UemActionType.Add)
            {
                if (UemAction == UemActionType.Add)
                {
                    // Add starts from a generated skeleton, while edit reads the existing file;
                    // comments exist only for non-file-based items.
                    InitializeXml();
                }
                else
                {
                    LoadXml();

                    if (!IsFileBased)
                    {
                        LoadComments();
                    }
                }
            }

            if (IsAgentConfiguration())
            {
                pageConditions.Visible = false;
                // With conditions set to null, Save skips the whole conditions block for agent
                // configurations.
                conditions = null;
            }

            if (!isConditionSet)
            {
                return LoadUemAttributes();
            }

            return LoadConditionSetAttributes();
        }

        /// <summary>
        /// Load errors are swallowed here and not reported. Any failure shows up later, when
        /// LoadUemAttributes cannot find a matching setting node.
        /// </summary>
        private void LoadXml()
        {
            try
            {
                xml.Load(GetFullName(FileName));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Comments live in a separate file, "&lt;folderName&gt;\&lt;FileName&gt;.comments", whose
        /// root element text is the comment. With XmlResolver set to null, no external resources
        /// are resolved while loading.
        /// </summary>
        private void LoadComments()
        {
            try
            {
                string fileName = Path.Combine(folderName, FileName) + ".comments";

                if (File.Exists(fileName))
                {
                    XmlDocument document = new XmlDocument { XmlResolver = null };
                    document.Load(fileName);
                    textComments.Text = document.DocumentElement.InnerText;
                }
                else
                {
                    // An item without a comments file shows an empty comment box, which clears any
                    // text left from a previous load.
                    textComments.Text = string.Empty;
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a minimal document for a new item. For example, root "R", xmlType "T" and
        /// defaultXmlAttributes "a='1'" give "&lt;R&gt;&lt;setting type='T' a='1'/&gt;&lt;/R&gt;".
        /// defaultXmlAttributes is inserted as raw text, so it must already be valid attribute
        /// markup; an empty string gives "&lt;setting type='T' /&gt;".
        /// </summary>
        private void InitializeXml()
        {
            // Conditions files don't have a 'setting' node
            if (isConditionSet)
            {
                // A new condition set starts as an empty conditions root marked static='1'.
                xml.LoadXml("<conditions static='1' />");
                return;
            }

            // Create empty config with passed-in default attributes
            string rootElement = SettingsFile.GetRootElementName(xmlType);

            xml.LoadXml(string.Format("<{0}><setting type='{1}' {2}/></{0}>",
                rootElement, xmlType, defaultXmlAttributes));
        }

        /// <summary>
        /// Finds the setting element whose type attribute equals xmlType under the expected root,
        /// then copies the common attributes into the controls. The checkboxes are checked only
        /// when the attribute is exactly "1", so a missing attribute, which reads as an empty
        /// string, leaves them unchecked.
        /// </summary>
        private bool LoadUemAttributes()
        {
            // Get setting if we have not already got it (FileBased types already have it)
            if (!IsFileBased || setting == null)
            {
                string rootElement = SettingsFile.GetRootElementName(xmlType);
                // For root "R" and type "T" the query is "/R/setting[@type='T']"; the first match
                // is used.
                setting = xml.SelectSingleNode(string.Format("/{0}/setting[@type='{1}']", rootElement, xmlType))
                    as XmlElement;
                if(setting == null)
                {
                    MessageBox.Show(
                        string.Format("Error loading User Environment settings file '{0}'.", FileName),
                        "Error loading User Environment settings file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            textLabel.Text = setting.GetAttribute("label");
            controlTag.Text = setting.GetAttribute("tag");
            cbRunOnce.Checked = setting.GetAttribute("runOnce") == "1";
            cbUndo.Checked = setting.GetAttribute("undo") == "1";
            cbAsync.Checked = setting.GetAttribute("async") == "1";

            // Type-specific fields are loaded by the derived dialog, and its result decides
            // whether loading succeeded.
            return LoadUemTypeSpecificAttributes();
        }

        /// <summary>
        /// On a failed save the dialog stays open with the user's edits intact.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Save())
            {
                // Clearing isDirty before Close stops the dialog from treating the just-saved form
                // as unsaved.
                isDirty = false;

                // Stop the conditions control possibly complaining about unsaved changes when closing
                conditionsControl.SkipDirtyChecking();

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <returns>false if error occurs, true otherwise</returns>
        private bool Save()
        {
            // Validate name

            Control textControlToValidate = textName.Visible ? (Control)textName : labelName;

            // The name is taken from textName when it is visible, otherwise from the read-only
            // labelName. It must be non-empty and a valid file name before anything else is
            // checked.
            if (validator.IsEmpty(textControlToValidate, "Name"))
            {
                return false;
            }

            if (validator.IsInvalidFileName(textControlToValidate, "Name", false))
            {
                return false;
            }

            string oldName = null;

            // The name is trimmed, so "  Foo " is saved as "Foo".
            string name = (textName.Visible ? textName.Text : AmpersandHelper.Revert(labelName.Text)).Trim();

            // An empty FileName means a new item. A name that differs only in case, such as "foo"
            // versus "Foo", is neither a rename nor checked for duplicates.
            if (string.IsNullOrEmpty(FileName) || string.Compare(FileName, name, true) != 0)
            {
                if (IsFileBased)
                {
                    // Check that name is not already in use
                    if (fileBasedNames.Find(s => string.Compare(s, name, true) == 0) != null)
                    {
                        // Duplicate file-based names are compared case-insensitively against
                        // fileBasedNames, and the save stops if one matches.
                        return !validator.ShowErrorMessage(textName, "Name '{0}' is already in use.", name);
                    }

                    // Conflicts with predefined filed based names
                    if (this is RegistryFilesFoldersDialog)
                    {
                        // Rejects names such as "PD-#12" or "pd-#3". Names like "PD-#" or "PD-#1a"
                        // do not match the pattern and are allowed.
                        if (Regex.IsMatch(name, @"^PD-#\d+$", RegexOptions.IgnoreCase))
                        {
                            return !validator.ShowErrorMessage(textName, "Name '{0}' might conflict with predefined settings file names.", name);
                        }
                    }
                }
                else
                {
                    // Check that file does not already exist
                    if (File.Exists(GetFullName(name)))
                    {
                        // For file-backed items, a duplicate is detected by an existing file at
                        // the target path.
                        return !validator.ShowErrorMessage(textName, "{0} '{1}' already exists.", Text, name);
                    }
                }

                // Applying filters in the 'Default Choices' - Registry AGC will result in non-functional configuration.
                if (isNoADAgentConfiguration && string.Equals(FileName, "noad", StringComparison.OrdinalIgnoreCase))
                {
                    // If the user declines, the name falls back to FileName and oldName stays
                    // null, so the item is saved under its current name without a rename.
                    if (MessageBox.Show("Renaming this configuration will prevent the settings from being applied. Do you still want to proceed?", "Rename NoAD", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        name = FileName;
                    }
                    else
                    {
                        oldName = FileName;
                    }
                }
                else
                {
                    // A non-null oldName marks a rename, which later drives the changelog entry,
                    // HandleRename and deletion of the old files.
                    oldName = FileName;
                }
            }

            if (!IsFileBased)
            {
                // Ensure folders exist
                try
                {
                    // Failures creating the folder are ignored here; writing the XML later reports
                    // its own error.
                    if (!Directory.Exists(folderName))
                    {
                        Directory.CreateDirectory(folderName);
                    }
                }
                catch { }
            }

            // Type-specific options
            if (!SaveUemTypeSpecificAttributes(name))
            {
                return false;
            }

            // Conditions...

            if (isConditionSet && !conditionsControl.HasConditions)
            {
                // A condition set with no conditions cannot be saved.
                return !validator.ShowErrorMessage("No conditions are configured.");
            }

            // Conditions are only written back when the conditions control reports edits.
            if (conditionsControl.IsDirty && !SaveConditions())
            {
                return false;
            }

            if (conditions != null)
            {
                if (IsFileBased)
                {
                    // File-based items keep their conditions as serialized XML in an attribute. An
                    // empty list yields an empty string, which SetAttribute then removes unless
                    // deleteOnEmpty applies.
                    SetAttribute("conditions", conditions.ChildNodes.Count == 0 ? string.Empty : conditions.OuterXml);
                }
                else
                {
                    // Remove if empty
                    if (conditions.ChildNodes.Count == 0 && conditions.ParentNode != null)
                    {
                        // An emptied condition set is replaced and the save is refused, because a
                        // conditions file needs at least one condition.
                        if (isConditionSet)
                        {
                            // If this is a conditions config, replace it with an empty one
                            ReplaceConditions(conditions);

                            return !validator.ShowErrorMessage("No conditions are configured.");
                        }

                        // For a non-conditions UEM setting, it's acceptable for there
                        // not to be any conditions in the config. Remove the (empty) node
                        conditions.ParentNode.RemoveChild(conditions);
                    }
                }
            }

            // Comments...
            if (!IsFileBased)
            {
                // The comments file is named after the new name, so a rename writes the comments
                // under the new name and the old file is deleted further down.
                string fileName = Path.Combine(folderName, name) + ".comments";

                // Comments made only of whitespace count as empty, and any existing comments file
                // is deleted.
                if (textComments.Text.Trim().Length != 0)
                {
                    XmlDocument document = new XmlDocument { XmlResolver = null };
                    document.LoadXml("<comments />");

                    // Setting InnerText escapes the text, so characters such as < or & in a
                    // comment are stored correctly.
                    document.DocumentElement.InnerText = textComments.Text;

                    try
                    {
                        Utilities.SaveWithUtf8BOM(document, fileName);
                    }
                    catch (Exception error)
                    {
                        return !validator.ShowErrorMessage(
                            "Error saving comments for {0} '{1}':\r\n\r\n{2}", this.Text, name, error.Message);
                    }
                }
                else
                {
                    // Remove comments file if it exists (has become empty after editing)
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch { }
                }
            }

            // Label and tag are written for every item type, including agent configurations.
            SetAttribute("label", textLabel.Text);
            SetAttribute("tag", controlTag.Text);

            if (!IsAgentConfiguration())
            {
                // A flag is stored as "1" only when its checkbox is visible, enabled and checked.
                // A hidden or disabled checkbox clears the flag even if it is checked.
                SetAttribute("runOnce", cbRunOnce.Visible && cbRunOnce.Enabled && cbRunOnce.Checked);
                SetAttribute("async", cbAsync.Visible && cbAsync.Enabled && cbAsync.Checked);
                SetAttribute("undo", cbUndo.Visible && cbUndo.Enabled && cbUndo.Checked);
            }

            if (!IsFileBased)
            {
                // Save XML
                try
                {
                    // The XML is written under the new name before the old file is deleted, so a
                    // failed write leaves the original file in place.
                    Utilities.SaveWithUtf8BOM(xml, GetFullName(name));

                    // Log the file's changes in the changelog
                    if (!string.IsNullOrEmpty(oldName))
                    {
                        // A rename is logged as a move from the old path to the new one. Otherwise
                        // an edit is logged as Updated and an add as Created.
                        Changelog.LogRename(GetFullName(oldName), GetFullName(name));
                    }
                    else if(UemAction == UemActionType.Edit)
                    {
                        Changelog.LogChange(GetFullName(name), Changelog.ChangeEvent.Updated);
                    }
                    else
                    {
                        Changelog.LogChange(GetFullName(name), Changelog.ChangeEvent.Created);
                    }

                }
                catch (Exception error)
                {
                    return !validator.ShowErrorMessage(
                        "Error saving {0} '{1}':\r\n\r\n{2}", this.Text, name, error.Message);
                }
            }

            // If the configuration was renamed, update the file assignments.
            if (!string.IsNullOrEmpty(oldName))
            {
                // Assignments are updated for every rename; the old XML and comments files are
                // only deleted for file-backed items.
                HandleRename(oldName, name);
                if (!IsFileBased)
                {
                    try
                    {
                        // A failure to delete the old file is reported but does not fail the save,
                        // because the new file has already been written.
                        File.Delete(GetFullName(oldName));
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(string.Format(
                            "Error deleting old {0} '{1}':\r\n\r\n{2}", this.Text, oldName, error.Message),
                            "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    try
                    {
                        string path = Path.Combine(folderName, oldName) + ".comments";
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(string.Format(
                            "Error deleting comments for old {0} '{1}':\r\n\r\n{2}", Text, oldName, error.Message),
                            "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            // Later saves in the same dialog compare against the new name, so a second OK is not
            // treated as another rename.
            FileName = name;

            return true;
        }

        /// <summary>
        /// Trims the value, then either sets or removes the attribute on setting. Empty label and
        /// tag are always removed. Other empty attributes are kept as empty strings in NoAD and
        /// CompEnv agent configurations and removed otherwise. For example, an unchecked runOnce
        /// stays as runOnce="" in NoAD but is dropped elsewhere.
        /// </summary>
        protected void SetAttribute(string name, string value)
        {
            value = value.Trim();
            bool deleteOnEmpty = !(name == "label" || name == "tag") && (isNoADAgentConfiguration || isCompEnvAgentConfiguration);
            if (value.Length > 0 || deleteOnEmpty)
            {
                setting.SetAttribute(name, value);
            }
            else
            {
                // Remove empty attributes
                setting.RemoveAttribute(name);
            }
        }

        /// <summary>
        /// True is stored as "1" and false as an empty string, which SetAttribute then removes or
        /// keeps according to the rules above.
        /// </summary>
        protected void SetAttribute(string name, bool value)
        {
            SetAttribute(name, value ? "1" : string.Empty);
        }

        /// <summary>
        /// Placed at row offset 0; AddControl later shifts the Y position down to the current row.
        /// </summary>
        private static KryptonCheckBox CreateCheckBox(string name, string text)
        {
            KryptonCheckBox checkBox = new KryptonCheckBox
            {
                Location = new System.Drawing.Point(11, 0),
                LabelStyle = LabelStyle.NormalControl,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(132, 20),
                Name = name,
                Text = text,
            };

            return checkBox;
        }

        /// <summary>
        /// The X position and width are scaled for display DPI, while DropDownWidth is not. Y is -1
        /// so the box lines up with the row's label.
        /// </summary>
        private KryptonComboBox CreateComboBox(string name)
        {
            KryptonComboBox comboBox = new KryptonComboBox
            {
                Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(102), -1),
                DropBackStyle = PaletteBackStyle.ControlClient,
                DropButtonStyle = ButtonStyle.InputControl,
                DropDownStyle = ComboBoxStyle.DropDownList,
                DropDownWidth = 121,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(scaleHelper.ScaleHorizontal(67), 21),
                Name = name,
                InputControlStyle = InputControlStyle.Standalone,
                ItemStyle = ButtonStyle.ListItem,
            };

            return comboBox;
        }

        /// <summary>
        /// A full-width box is 341 wide, otherwise 244. Only the X position is scaled; the width
        /// stays fixed and is stretched later by the right anchor.
        /// </summary>
        private KryptonTextBox CreateTextBox(string name, bool fullWidth)
        {
            KryptonTextBox textBox = new KryptonTextBox
            {
                Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(102), 0),
                Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right),
                InputControlStyle = InputControlStyle.Standalone,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(fullWidth ? 341 : 244, 20),
                Name = name,
            };

            return textBox;
        }

        /// <summary>
        /// Same layout as CreateTextBox, but starting at scaled X 98 instead of 102.
        /// </summary>
        private KryptonNumericUpDown CreateNumericUpDown(string name, bool fullWidth)
        {
            KryptonNumericUpDown numericUpDown = new KryptonNumericUpDown
            {
                Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(98), 0),
                Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right),
                InputControlStyle = InputControlStyle.Standalone,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(fullWidth ? 341 : 244, 20),
                Name = name,
            };

            return numericUpDown;
        }

        /// <summary>
        /// Anchored to the right edge of the group; the linked control is stored in Tag and onClick
        /// is attached here. AutoSize is on only when scaling is needed.
        /// </summary>
        private KryptonButton CreateBrowseButton(string name, Control linkedControl, EventHandler onClick)
        {
            KryptonButton button = new KryptonButton
                                       {
                                           Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(353), -3),
                                           Anchor = ((AnchorStyles.Top | AnchorStyles.Right)),
                                           ButtonStyle = ButtonStyle.Standalone,
                                           PaletteMode = PaletteMode.Global,
                                           Size = new System.Drawing.Size(90, 25),
                                           Name = name,
                                           Tag = linkedControl,
                                           Text = "Browse...",
                                           AutoSize = scaleHelper.NeedsScaling
                                       };
            button.Click += onClick;

            return button;
        }

        /// <summary>
        /// Sits at Y 19, one row below a browse button placed at Y -3.
        /// </summary>
        private KryptonButton CreateButton(string name, string text)
        {
            KryptonButton button = new KryptonButton
            {
                Location = new System.Drawing.Point(scaleHelper.ScaleHorizontal(353), 19),
                Anchor = ((AnchorStyles.Top | AnchorStyles.Right)),
                ButtonStyle = ButtonStyle.Standalone,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(90, 25),
                Name = name,
                Text = text,
                AutoSize = scaleHelper.NeedsScaling
            };

            return button;
        }

        /// <summary>
        /// A drop button without a splitter, placed at a fixed, unscaled position near the left
        /// edge.
        /// </summary>
        private KryptonDropButton CreateDropButton(string name, string text)
        {
            KryptonDropButton button = new KryptonDropButton
            {
                Location = new System.Drawing.Point(6, -3),
                Anchor = ((AnchorStyles.Top | AnchorStyles.Right)),
                ButtonStyle = ButtonStyle.Standalone,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(90, 25),
                Name = name,
                Splitter = false,
                Text = text,
                AutoSize = scaleHelper.NeedsScaling
            };

            return button;
        }

        /// <summary>
        /// Labels are left out of the tab order.
        /// </summary>
        private static KryptonLabel CreateLabel(string name, string text)
        {
            KryptonLabel label = new KryptonLabel
            {
                Location = new System.Drawing.Point(6, 0),
                LabelStyle = LabelStyle.NormalControl,
                PaletteMode = PaletteMode.Global,
                Size = new System.Drawing.Size(73, 20),
                TabStop = false,
                Name = name,
                Text = text,
            };

            return label;
        }

        /// <summary>
        /// Size is taken from the group at the time of the call, so the group must already have its
        /// final size. A 460×200 group gives a 444×171 panel.
        /// </summary>
        protected KryptonPanel CreatePanel()
        {
            KryptonPanel panel = new KryptonPanel
            {
                AutoScroll = true,
                Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right,
                PaletteMode = PaletteMode.Global,
                PanelBackStyle = PaletteBackStyle.PanelClient,
                Location = new System.Drawing.Point(3, 19),
                Margin = new System.Windows.Forms.Padding(0),
                Width = GroupWidth - 16,
                Height = GroupHeight - 29
            };

            panel.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);

            return panel;
        }

        /// <summary>
        /// Adds all given controls as a single row. Each control's Y is offset by
        /// nextControlPosition, then the group and nextControlPosition both grow by one
        /// ControlHeight, however many controls were passed. The Nth call without rollbacks
        /// therefore places its row at (N-1)×ControlHeight.
        /// </summary>
        private void AddControl(params Control[] controls)
        {
            // Suspending layout lets the controls and the height change apply in one layout pass.
            groupSettings.SuspendLayout();

            foreach (Control control in controls)
            {
                control.Location = new System.Drawing.Point(control.Location.X, control.Location.Y + nextControlPosition);
                groupSettings.Controls.Add(control);
            }

            groupSettings.Height += ControlHeight;
            nextControlPosition += ControlHeight;

            groupSettings.ResumeLayout(true);
        }

        /// <summary>
        /// Rolls back controlCount rows, so the rows added next occupy the same space as earlier
        /// ones. With controlCount 2, the next AddControl lands two rows higher.
        /// </summary>
        protected void AllowForOverlappingControls(int controlCount)
        {
            groupSettings.Height -= controlCount * ControlHeight;
            nextControlPosition -= controlCount * ControlHeight;
        }

        protected int GroupHeight
        {
            get { return groupSettings.Height; }
            set { groupSettings.Height = value; }
        }

        protected int GroupWidth
        {
            get { return groupSettings.Width; }
        }

        /// <summary>
        /// Takes a row of its own; any check change is routed to TrackChanges.
        /// </summary>
        protected KryptonCheckBox AddCheckbox(string name, string text)
        {
            KryptonCheckBox checkBox = CreateCheckBox(name, text);
            checkBox.CheckedChanged += TrackChanges;

            AddControl(checkBox);

            return checkBox;
        }

        /// <summary>
        /// Placed just right of control on that control's row. It is added directly, not through
        /// AddControl, so it does not take a new row.
        /// </summary>
        protected KryptonCheckBox AddCheckbox(string name, string text, Control control)
        {
            KryptonCheckBox checkBox = CreateCheckBox(name, text);
            checkBox.CheckedChanged += TrackChanges;

            // Overlay over the supplied control
            checkBox.Location = control.Location;
            checkBox.Left = control.Left + control.Width;
            groupSettings.Controls.Add(checkBox);

            return checkBox;
        }

        /// <summary>
        /// The label is named "label"+name and the box "cb"+name. SelectionChangeCommitted fires
        /// only for changes made by the user.
        /// </summary>
        protected KryptonComboBox AddComboBox(string name, string text)
        {
            KryptonLabel label = CreateLabel("label" + name, text);
            KryptonComboBox comboBox = CreateComboBox("cb" + name);
            comboBox.SelectionChangeCommitted += TrackChanges;

            AddControl(label, comboBox);

            return comboBox;
        }

        /// <summary>
        /// Shrinks the box by the distance from its default Left to control's right edge, then
        /// moves it to start at that edge, so its right edge stays at default Left + 337. With an
        /// unscaled Left of 102 and a control at 6 with width 90, the width becomes 343, Left
        /// becomes 96 and the right edge stays at 439.
        /// </summary>
        protected KryptonComboBox AddComboBox(string name, Control control)
        {
            KryptonComboBox comboBox = CreateComboBox("combo" + name);
            comboBox.TextChanged += TrackChanges;
            comboBox.SelectedIndexChanged += TrackChanges;

            // Overlay over the supplied control : must be displayed left of the control though since the control is a right-bound browse button
            comboBox.Width = 337;
            comboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            comboBox.Width -= control.Left + control.Width - comboBox.Left;
            comboBox.DropDownWidth = comboBox.Width;
            comboBox.Location = control.Location;
            comboBox.Left = control.Left + control.Width;
            groupSettings.Controls.Add(comboBox);

            return comboBox;
        }

        /// <summary>
        /// A label and a full-width text box form one row; the names are prefixed with "label" and
        /// "text".
        /// </summary>
        protected KryptonTextBox AddTextBox(string name, string text)
        {
            KryptonLabel label = CreateLabel("label" + name, text);
            KryptonTextBox textBox = CreateTextBox("text" + name, true);
            textBox.TextChanged += TrackChanges;

            AddControl(label, textBox);

            return textBox;
        }

        /// <summary>
        /// Makes a text box about four rows tall. It adds two empty label rows and a dummy text box
        /// row through AddControl, then stretches the real box down to the dummy's bottom. The
        /// dummies are removed afterwards, but the extra group height and nextControlPosition stay
        /// reserved.
        /// </summary>
        protected KryptonTextBox AddMultiLineTextBox(string name, string text)
        {
            KryptonLabel label = CreateLabel("label" + name, text);
            KryptonTextBox textBox = CreateTextBox("text" + name, true);
            textBox.Multiline = textBox.AcceptsReturn = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.TextChanged += TrackChanges;

            AddControl(label, textBox);

            // add some fake controls
            int previousControlCount = groupSettings.Controls.Count;

            // The dummies are the only controls added after previousControlCount was taken, so the
            // loop below removes exactly those.
            for (int i = 0; i < 2; i++)
            {
                KryptonLabel fakeLabel = CreateLabel("fakeLabel" + i.ToString(), string.Empty);
                AddControl(fakeLabel);
            }

            KryptonTextBox fakeTextBox = CreateTextBox("textFake"+ name, true);
            AddControl(fakeTextBox);

            // resize our textbox to span to the fake control
            textBox.Height += fakeTextBox.Bottom - textBox.Bottom;

            // remove those fake controls
            while (groupSettings.Controls.Count > previousControlCount)
            {
                groupSettings.Controls.RemoveAt(groupSettings.Controls.Count - 1);
            }

            return textBox;
        }

        /// <summary>
        /// Uses the same right-edge-preserving overlay as AddComboBox. Unscaled, with a label at 6
        /// and width 73, the width becomes 364 and Left becomes 79, keeping the right edge at 443.
        /// </summary>
        protected KryptonTextBox AddTextBox(string name, Control control)
        {
            KryptonTextBox textBox = CreateTextBox("text" + name, true);
            textBox.TextChanged += TrackChanges;

            // Overlay over the supplied control
            textBox.Width -= control.Left + control.Width - textBox.Left;
            textBox.Location = control.Location;
            textBox.Left = control.Left + control.Width;
            groupSettings.Controls.Add(textBox);

            return textBox;
        }

        /// <summary>
        /// Uses the same overlay as AddTextBox, keeping the right edge at the default Left (98
        /// unscaled) plus 341.
        /// </summary>
        protected KryptonNumericUpDown AddNumericUpDown(string name, Control control)
        {
            KryptonNumericUpDown numericUpDown = CreateNumericUpDown("num" + name, true);
            numericUpDown.NumericUpDown.TextChanged += TrackChanges;
            
            // Overlay over the supplied control
            numericUpDown.Width -= control.Left + control.Width - numericUpDown.Left;
            numericUpDown.Location = control.Location;
            numericUpDown.Left = control.Left + control.Width;
            groupSettings.Controls.Add(numericUpDown);

            return numericUpDown;
        }

        /// <summary>
        /// The button is aligned 2 pixels above control's top and widened by 30 to the left, so its
        /// right edge stays where CreateButton put it. It is added directly and takes no new row.
        /// </summary>
        protected KryptonButton AddButton(string name, string text, Control control)
        {
            KryptonButton button = CreateButton(name, text);

            // Overlay over the supplied control (with extra width)
            button.Top = control.Top - 2;
            button.Width += 30;
            button.Left -= 30;
            groupSettings.Controls.Add(button);

            return button;
        }
    }
}

/*
 * Builds and drives part of a tabbed settings dialog. It sets the default button for each page,
 * loads a settings XML document and an optional comments file into the form, and on OK checks the
 * name and writes the edited attributes back. It then saves the settings, comments and changelog
 * entries and cleans up after a rename. The second half builds labelled input rows in
 * groupSettings, stacking each row through the shared nextControlPosition counter and growing the
 * group by ControlHeight per row. InitializeControls has to run before Save, since Save writes
 * into the setting element that loading locates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.FlexConfig;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
   public abstract partial class UemSettingsDialog
   {
      #region Event Handlers

      /// <summary>
      /// Makes Enter press the OK button that belongs to the page just selected, and moves focus to
      /// a sensible control on some pages.
      /// </summary>
      private void navigator_Selected(object sender, KryptonPageEventArgs e)
      {
         if (e.Item == pageSettings)
         {
            AcceptButton = btnOK;
         }
         else if (e.Item == pageConditions)
         {
            AcceptButton = btnOK2;
         }
         else if (e.Item == pageComments)
         {
            AcceptButton = btnOK3;
            textComments.Focus();
         }
         else if (e.Item == pageAssignments)
         {
            AcceptButton = btnOK4;
            lblAssignmentHeader.Focus();
         }
         else if (e.Item == pageVersionHistory)
         {
            AcceptButton = btnOK5;
            lblAssignmentHeader.Focus();

            // The Restore button state is refreshed only when version history is enabled, and it
            // depends on whether the dialog or the conditions editor holds unsaved edits.
            if (MainForm.Settings.VersionHistory)
            {
               // Update the state of Restore button based on the current selection
               versionHistory.HandleRestoreButtonToolTip(isDirty || conditionsControl.IsDirty);
            }

            listView.Focus();
         }
      }

      #endregion

      #region Init

      /// <summary>
      /// Returns false only when the setting element cannot be found. New items get a fresh
      /// document, while existing non-file-based items are read from disk with their comments.
      /// Existing file-based items load nothing here and rely on the setting they already have.
      /// </summary>
      private bool InitializeControls()
      {
         if (!IsFileBased || UemAction == UemActionType.New)
         {
            if (UemAction == UemActionType.New)
            {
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

         // No need for conditions for Agent Configurations
         if (IsAgentConfiguration())
         {
            pageConditions.Visible = false;
            // Clearing conditions makes Save skip the whole conditions block later on.
            conditions = null;
         }

         if (!isConditionSet)
         {
            return LoadUemAttributes();
         }

         return LoadConditionSetAttributes();
      }

      /// <summary>
      /// Load errors are swallowed here. If the document then lacks the expected setting element,
      /// LoadUemAttributes reports it to the user.
      /// </summary>
      private void LoadXml()
      {
         try
         {
            xml.Load(GetFullName(FileName));
         }
         catch
         {
            // Ignored
         }
      }

      /// <summary>
      /// Comments live in a sidecar file next to the settings file; for example, a FileName of
      /// Drives gives folderName\Drives.comments, and its root element's inner text becomes the
      /// comments box text.
      /// </summary>
      private void LoadComments()
      {
         try
         {
            string commentsFile = System.IO.Path.Combine(folderName, FileName) + ".comments";

            if (System.IO.File.Exists(commentsFile))
            {
               // A null XmlResolver stops the loader from fetching external DTDs or entities.
               XmlDocument doc = new XmlDocument { XmlResolver = null };

               doc.Load(commentsFile);

               textComments.Text = doc.DocumentElement.InnerText;
            }
            else
            {
               // A missing sidecar file clears the box, while a read or parse error leaves its
               // current text as it is.
               textComments.Text = string.Empty;
            }
         }
         catch
         {
            // Ignored
         }
      }

      /// <summary>
      /// A new condition set starts as an empty static conditions element. Other types get a root
      /// element chosen by xmlType, wrapping one setting element whose type is xmlType.
      /// defaultXmlAttributes is inserted raw, so it must be empty or well-formed attribute text,
      /// or LoadXml throws.
      /// </summary>
      private void InitializeXml()
      {
         if (isConditionSet)
         {
            xml.LoadXml("<conditions static='1' />");

            return;
         }

         string rootElementName = SettingsFile.GetRootElementName(xmlType);

         xml.LoadXml(String.Format("<{0}><setting type='{1}' {2}/></{0}>", rootElementName, xmlType, defaultXmlAttributes));
      }

      private bool LoadUemAttributes()
      {
         // There's no existing file for new registry keys (.reg imports)
         if (!IsFileBased || setting == null)
         {
            string rootElementName = SettingsFile.GetRootElementName(xmlType);

            // The XPath has to match both the root name and the type attribute, so a file whose
            // root element belongs to a different xmlType yields null and fails the load.
            setting = xml.SelectSingleNode(String.Format("/{0}/setting[@type='{1}']", rootElementName, xmlType)) as XmlElement;

            if (setting == null)
            {
               MessageBox.Show($"Error loading User Environment settings file '{FileName}'.", "Error loading User Environment settings file",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
               return false;
            }
         }

         textLabel.Text = setting.GetAttribute("label");
         controlTag.Text = setting.GetAttribute("tag");

         // Only the exact value "1" checks a box; an absent attribute or any other value leaves it
         // unchecked.
         cbRunOnce.Checked = setting.GetAttribute("runOnce") == "1";
         cbUndo.Checked = setting.GetAttribute("undo") == "1";
         cbAsync.Checked = (setting.GetAttribute("async") == "1");

         return LoadUemTypeSpecificAttributes();
      }

      #endregion

      #region OK

      /// <summary>
      /// Dirty flags are cleared only after a successful save, and before Close, so the dialog
      /// closes with no pending changes recorded.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         if (Save())
         {
            isDirty = false;
            conditionsControl.SkipDirtyChecking();
            DialogResult = DialogResult.OK;
            Close();
         }
      }

      /// <summary>
      /// Checks the name, then writes type-specific data, conditions, comments and common
      /// attributes, saves and logs the file, and finally tidies up after a rename. Error paths
      /// return the negation of the validator's result, and FileName is updated only at the very
      /// end.
      /// </summary>
      private bool Save()
      {
         // The name is editable in textName when that box is visible; otherwise it is shown
         // read-only in labelName.
         Control nameField = textName.Visible ? textName : (Control)labelName;

         // Check name
         if (validator.IsEmpty(nameField, "Name") || validator.IsInvalidFileName(nameField, "Name", false))
         {
            return false;
         }

         string oldName = null;
         string name = (textName.Visible ? textName.Text : labelName.Text.Revert()).Trim();

         // The comparison ignores case, so renaming Foo to foo is not treated as a rename. An
         // empty FileName means a new item, which always goes through the duplicate checks.
         if (string.IsNullOrEmpty(FileName) || string.Compare(FileName, name, true) != 0)
         {
            if (IsFileBased)
            {
               // File-based names are checked against fileBasedNames without regard to case,
               // rather than against files on disk.
               if (fileBasedNames.Find(delegate (string s) { return string.Compare(s, name, true) == 0; }) != null)
               {
                  return !validator.ShowErrorMessage(textName, "Name '{0}' is already in use.", name);
               }

               // Names like PD-#12 or pd-#3 are rejected for this dialog type, while PD-# with no
               // digits passes.
               if (this is RegistryFilesFoldersDialog && System.Text.RegularExpressions.Regex.IsMatch(name, @"^PD-#\d+$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
               {
                  return !validator.ShowErrorMessage(textName, "Name '{0}' might conflict with predefined settings file names.", name);
               }
            }
            else if (System.IO.File.Exists(GetFullName(name)))
            {
               return !validator.ShowErrorMessage(textName, "{0} '{1}' already exists.", Text, name);
            }

            // Answering No keeps the original name, so oldName stays null and no rename happens.
            // Answering Yes records the old name.
            if (isNoADAgentConfiguration && string.Equals(FileName, "noad", StringComparison.OrdinalIgnoreCase))
            {
               if (MessageBox.Show("Renaming this configuration will prevent the settings from being applied. Do you still want to proceed?",
                     "Rename NoAD", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
               {
                  // Change name back to the original name
                  name = FileName;
               }
               else
               {
                  oldName = FileName;
               }
            }
            else
            {
               // For a new item FileName is null or empty here, so oldName stays empty and the
               // rename steps further down are skipped.
               oldName = FileName;
            }
         }

         // Create folder to store settings file (just in case it has been deleted)
         if (!IsFileBased)
         {
            // Folder creation errors are ignored; if the folder is still missing, the later save
            // of the XML file fails and reports the error.
            try
            {
               if (!System.IO.Directory.Exists(folderName))
               {
                  System.IO.Directory.CreateDirectory(folderName);
               }
            }
            catch
            {
               // Ignored
            }
         }

         // Call type-specific code first as this might involve using conditions editor (pre-req to assignments)
         if (!SaveUemTypeSpecificAttributes(name))
         {
            return false;
         }

         // A condition set with no conditions cannot be saved.
         if (isConditionSet && !conditionsControl.HasConditions)
         {
            return !validator.ShowErrorMessage("No conditions are configured.");
         }

         // Conditions are written back only when the editor reports changes.
         if (conditionsControl.IsDirty && !SaveConditions())
         {
            return false;
         }

         if (conditions != null)
         {
            if (IsFileBased)
            {
               // File-based settings store the conditions as serialized XML in an attribute. An
               // empty string removes the attribute unless it is force-written.
               SetAttribute("conditions", conditions.ChildNodes.Count == 0 ? string.Empty : conditions.OuterXml);
            }
            else if (conditions.ChildNodes.Count == 0 && conditions.ParentNode != null)
            {
               if (isConditionSet)
               {
                  // Re-add placeholder conditions to prevent it being deleted from the XML
                  ReplaceConditions(conditions);

                  return !validator.ShowErrorMessage("No conditions are configured.");
               }

               conditions.ParentNode.RemoveChild(conditions);
            }
         }

         if (!IsFileBased)
         {
            // The comments file is named after the new name, so a renamed item writes its comments
            // under the new name.
            string commentsFile = System.IO.Path.Combine(folderName, name) + ".comments";

            // Whitespace-only comments count as empty and delete the file. Non-empty comments are
            // saved untrimmed.
            if (textComments.Text.Trim().Length > 0)
            {
               XmlDocument doc = new XmlDocument { XmlResolver = null };

               doc.LoadXml("<comments />");
               doc.DocumentElement.InnerText = textComments.Text;

               try
               {
                  Utilities.SaveWithUtf8BOM(doc, commentsFile);
               }
               catch (Exception ex)
               {
                  return !validator.ShowErrorMessage("Error saving comments for {0} '{1}':\r\n\r\n{2}", Text, name, ex.Message);
               }
            }
            else
            {
               try
               {
                  if (System.IO.File.Exists(commentsFile))
                  {
                     System.IO.File.Delete(commentsFile);
                  }
               }
               catch
               {
                  // Ignored
               }
            }
         }

         // Label and tag are never force-written, so clearing them removes the attributes.
         SetAttribute("label", textLabel.Text);
         SetAttribute("tag", controlTag.Text);

         if (!IsAgentConfiguration())
         {
            // A flag is stored as "1" only when its box is visible, enabled and checked. In every
            // other case it goes through the empty-value path.
            SetAttribute("runOnce", cbRunOnce.Visible && cbRunOnce.Enabled && cbRunOnce.Checked);
            SetAttribute("async", cbAsync.Visible && cbAsync.Enabled && cbAsync.Checked);
            SetAttribute("undo", cbUndo.Visible && cbUndo.Enabled && cbUndo.Checked);
         }

         if (!IsFileBased)
         {
            try
            {
               // The changelog entry depends on the case: a rename when oldName is set, an update
               // for edits, and a creation otherwise.
               Utilities.SaveWithUtf8BOM(xml, GetFullName(name));

               if (!string.IsNullOrEmpty(oldName))
               {
                  Changelog.LogRename(GetFullName(oldName), GetFullName(name));
               }
               else if (UemAction == UemActionType.Edit)
               {
                  Changelog.LogChange(GetFullName(name), Changelog.ChangeEvent.Updated);
               }
               else
               {
                  Changelog.LogChange(GetFullName(name), Changelog.ChangeEvent.Created);
               }
            }
            catch (Exception ex)
            {
               return !validator.ShowErrorMessage("Error saving {0} '{1}':\r\n\r\n{2}", Text, name, ex.Message);
            }
         }


         // Rename cleanup runs only after the new file has been written. Delete failures are shown
         // to the user but do not fail the save.
         if (!string.IsNullOrEmpty(oldName))
         {
            HandleRename(oldName, name);

            if (!IsFileBased)
            {
               try
               {
                  System.IO.File.Delete(GetFullName(oldName));
               }
               catch (Exception ex)
               {
                  MessageBox.Show(string.Format("Error deleting old {0} '{1}':\r\n\r\n{2}", Text, oldName, ex.Message), "Error deleting",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
               }

               try
               {
                  string commentsFile = System.IO.Path.Combine(folderName, oldName) + ".comments";

                  if (System.IO.File.Exists(commentsFile))
                  {
                     System.IO.File.Delete(commentsFile);
                  }
               }
               catch (Exception ex)
               {
                  MessageBox.Show(string.Format("Error deleting comments for old {0} '{1}':\r\n\r\n{2}", Text, oldName, ex.Message), "Error deleting",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
            }
         }

         // FileName changes last, so every earlier step that uses FileName still sees the old
         // name.
         FileName = name;

         return true;
      }

      /// <summary>
      /// Trims the value, then writes non-empty values and removes empty ones. The NoAD and CompEnv
      /// agent configurations keep an empty attribute for everything except label and tag. For
      /// example, SetAttribute("runOnce", false) removes runOnce on a normal item but writes
      /// runOnce="" on NoAD.
      /// </summary>
      protected void SetAttribute(string name, string value)
      {
         value = value.Trim();

         // Always write certain attributes for certain built-in files
         bool forceWrite = name != "label" && name != "tag"
            && (isNoADAgentConfiguration || isCompEnvAgentConfiguration);

         if (value.Length > 0 || forceWrite)
         {
            setting.SetAttribute(name, value);
         }
         else
         {
            setting.RemoveAttribute(name);
         }
      }

      /// <summary>
      /// true becomes "1" and false becomes empty, which then follows the remove-or-force rule of
      /// the string overload.
      /// </summary>
      protected void SetAttribute(string name, bool value)
      {
         SetAttribute(name, value ? "1" : string.Empty);
      }

      #endregion

      #region Controls

      /// <summary>
      /// Y positions in these factories are relative to the row. AddControl shifts them by
      /// nextControlPosition, and only some X positions pass through scaleHelper.
      /// </summary>
      private static KryptonCheckBox CreateCheckBox(string name, string text)
      {
         return new KryptonCheckBox
            {
               PaletteMode = PaletteMode.Global,
               Size = new Size(132, 20),
               Location = new Point(11, 0),
               Name = name,
               Text = text,
               LabelStyle = LabelStyle.NormalControl
            };
      }

      /// <summary>
      /// DropDownList lets the user pick only from the listed items, with no free typing.
      /// </summary>
      private KryptonComboBox CreateComboBox(string name)
      {
         return new KryptonComboBox
            {
               PaletteMode = PaletteMode.Global,
               Size = new Size(scaleHelper.ScaleHorizontal(67), 21),
               Name = name,
               Location = new Point(scaleHelper.ScaleHorizontal(102), -1),
               DropBackStyle = PaletteBackStyle.InputControlStandalone,
               DropButtonStyle = ButtonStyle.InputControl,
               DropDownStyle = ComboBoxStyle.DropDownList,
               DropDownWidth = 121,
               InputControlStyle = InputControlStyle.Standalone,
               ItemStyle = ButtonStyle.ListItem
            };
      }

      /// <summary>
      /// The full width of 341 fills the row, while the narrow width of 244 leaves room for a
      /// Browse button on the right.
      /// </summary>
      private KryptonTextBox CreateTextBox(string name, bool fullWidth)
      {
         return new KryptonTextBox
            {
               PaletteMode = PaletteMode.Global,
               Size = new Size(fullWidth ? 341 : 244, 20),
               Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
               Name = name,
               Location = new Point(scaleHelper.ScaleHorizontal(102), 0),
               InputControlStyle = InputControlStyle.Standalone
            };
      }

      private KryptonNumericUpDown CreateNumericUpDown(string name, bool fullWidth)
      {
         return new KryptonNumericUpDown
         {
            PaletteMode = PaletteMode.Global,
            Size = new Size(fullWidth ? 341 : 244, 20),
            Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
            Name = name,
            Location = new Point(scaleHelper.ScaleHorizontal(98), 0),
            InputControlStyle = InputControlStyle.Standalone
         };
      }

      /// <summary>
      /// Tag links the button to its field so a click handler can reach that field through the
      /// sender.
      /// </summary>
      private KryptonButton CreateBrowseButton(string name, Control linkedControl, EventHandler onClick)
      {
         KryptonButton button = new KryptonButton
            {
               PaletteMode = PaletteMode.Global,
               Size = new Size(90, 25),
               Text = "Browse...",
               Anchor = (AnchorStyles.Top | AnchorStyles.Right),
               Name = name,
               Tag = linkedControl,
               ButtonStyle = ButtonStyle.Standalone,
               Location = new Point(scaleHelper.ScaleHorizontal(353), -3),
               AutoSize = scaleHelper.NeedsScaling
            };

         button.Click += onClick;

         return button;
      }

      /// <summary>
      /// Placed at Y 19 rather than -3, so it sits lower in its row than a Browse button does.
      /// </summary>
      private KryptonButton CreateButton(string name, string text)
      {
         KryptonButton button = new KryptonButton
         {
            PaletteMode = PaletteMode.Global,
            Size = new Size(90, 25),
            Text = text,
            Anchor = (AnchorStyles.Top | AnchorStyles.Right),
            Name = name,
            ButtonStyle = ButtonStyle.Standalone,
            Location = new Point(scaleHelper.ScaleHorizontal(353), 19),
            AutoSize = scaleHelper.NeedsScaling
         };

         return button;
      }

      private KryptonDropButton CreateDropButton(string name, string text)
      {
         KryptonDropButton button = new KryptonDropButton
         {
            PaletteMode = PaletteMode.Global,
            Size = new Size(90, 25),
            Text = text,
            Anchor = (AnchorStyles.Top | AnchorStyles.Right),
            Name = name,
            ButtonStyle = ButtonStyle.Standalone,
            Location = new Point(6, -3),
            Splitter = false,
            AutoSize = scaleHelper.NeedsScaling
         };

         return button;
      }

      private static KryptonLabel CreateLabel(string name, string text)
      {
         return new KryptonLabel
            {
               PaletteMode = PaletteMode.Global,
               Size = new Size(73, 20),
               Name = name,
               Text = text,
               TabStop = false,
               Location = new Point(6, 0),
               LabelStyle = LabelStyle.NormalControl
            };
      }

      /// <summary>
      /// Sized from the current group size; a 400×300 group gives a 384×271 panel at (3,19).
      /// </summary>
      protected KryptonPanel CreatePanel()
      {
         return new KryptonPanel
            {
               PaletteMode = PaletteMode.Global,
               AutoScroll = true,
               PanelBackStyle = PaletteBackStyle.PanelClient,
               Location = new Point(3, 19),
               Width = GroupWidth - 16,
               Height = GroupHeight - 29,
               Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
               Margin = new Padding(0),
               StateCommon = { Color1 = Color.FromArgb(214, 228, 245) }
            };
      }

      /// <summary>
      /// Adds one row. Every control passed in shifts down by nextControlPosition, and the group
      /// grows by a single ControlHeight per call, however many controls the row holds.
      /// </summary>
      private void AddControl(params Control[] controls)
      {
         // Prevent flickering of controls during dynamic resizing
         groupSettings.SuspendLayout();

         foreach (Control c in controls)
         {
            c.Location = new Point(c.Location.X, c.Location.Y + nextControlPosition);

            groupSettings.Controls.Add(c);
         }

         groupSettings.Height += ControlHeight;

         nextControlPosition += ControlHeight;
         groupSettings.ResumeLayout(true);
      }

      /// <summary>
      /// Steps the layout back by controlCount rows so later rows overlap earlier ones. A negative
      /// count reserves extra rows instead.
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

      #endregion

      #region Controls with labels

      protected KryptonCheckBox AddCheckbox(string name, string text)
      {
         KryptonCheckBox checkBox = CreateCheckBox(name, text);
         checkBox.CheckedChanged += TrackChanges;

         AddControl(checkBox);

         return checkBox;
      }

      /// <summary>
      /// Places the checkbox just right of an existing control on that control's row, without
      /// adding a new row.
      /// </summary>
      protected KryptonCheckBox AddCheckbox(string name, string text, Control control)
      {
         KryptonCheckBox checkBox = CreateCheckBox(name, text);
         checkBox.CheckedChanged += TrackChanges;
         checkBox.Location = control.Location;
         checkBox.Left = control.Left + control.Width;

         groupSettings.Controls.Add(checkBox);

         return checkBox;
      }

      #region Comboboxes

      protected KryptonComboBox AddComboBox(string name, string text)
      {
         KryptonLabel lbl = CreateLabel("label" + name, text);
         KryptonComboBox cb = CreateComboBox("cb" + name);
         // Only committed selection changes mark the dialog dirty.
         cb.SelectionChangeCommitted += TrackChanges;

         AddControl(lbl, cb);

         return cb;
      }

      /// <summary>
      /// Fills the rest of an existing control's row, naming the box "combo" plus the name.
      /// </summary>
      protected KryptonComboBox AddComboBox(string name, Control control)
      {
         KryptonComboBox cb = CreateComboBox("combo" + name);
         cb.TextChanged += TrackChanges;
         cb.SelectedIndexChanged += TrackChanges;

         cb.Width = 337;
         cb.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
         // This keeps the right edge where a 337-wide box at its default X would end. For example,
         // a control at 6 with width 73 ends at 79; with an unscaled default Left of 102, the
         // width becomes 337 − (79 − 102) = 360, and 79 + 360 = 439 = 102 + 337.
         cb.Width = cb.Width - (control.Left + control.Width - cb.Left);
         cb.DropDownWidth = cb.Width;
         cb.Location = control.Location;
         cb.Left = control.Left + control.Width;

         groupSettings.Controls.Add(cb);

         return cb;
      }

      #endregion

      #region Textboxes

      protected KryptonTextBox AddTextBox(string name, string text)
      {
         KryptonLabel lbl = CreateLabel("label" + name, text);
         KryptonTextBox txt = CreateTextBox("text" + name, true);
         txt.TextChanged += TrackChanges;

         AddControl(lbl, txt);

         return txt;
      }

      /// <summary>
      /// Makes a tall text box by measuring rather than computing. Two empty label rows and a dummy
      /// text box are added below, the real box is stretched to the dummy's bottom edge, and then
      /// the dummies are removed. Because AddControl's row advances are not undone, the box ends up
      /// spanning four rows of reserved space.
      /// </summary>
      protected KryptonTextBox AddMultiLineTextBox(string name, string text)
      {
         KryptonLabel lbl = CreateLabel("label" + name, text);
         KryptonTextBox txt = CreateTextBox("text" + name, true);
         txt.Multiline = true;
         txt.AcceptsReturn = true;
         txt.ScrollBars = ScrollBars.Vertical;
         txt.TextChanged += TrackChanges;

         AddControl(lbl, txt);

         int controlCountBeforeFake = groupSettings.Controls.Count;

         // Determine the full height of this textbox based on the controls directly underneath
         // Start by adding some fake fields
         for (int i = 0; i < 2; i++)
         {
            KryptonLabel fakeLbl = CreateLabel("fakeLabel" + i, string.Empty);

            AddControl(fakeLbl);
         }

         KryptonTextBox txtFake = CreateTextBox("textFake" + name, true);

         AddControl(txtFake);

         txt.Height += txtFake.Bottom - txt.Bottom;

         // The dummies are the last controls added, so removing from the end down to the earlier
         // count takes away exactly them.
         while (groupSettings.Controls.Count > controlCountBeforeFake)
         {
            groupSettings.Controls.RemoveAt(groupSettings.Controls.Count - 1);
         }

         return txt;
      }

      /// <summary>
      /// Uses the same right-edge-preserving width formula as AddComboBox, starting from the full
      /// 341 width.
      /// </summary>
      protected KryptonTextBox AddTextBox(string name, Control control)
      {
         KryptonTextBox txt = CreateTextBox("text" + name, true);
         txt.TextChanged += TrackChanges;

         txt.Width = txt.Width - (control.Left + control.Width - txt.Left);
         txt.Location = control.Location;
         txt.Left = control.Left + control.Width;

         groupSettings.Controls.Add(txt);

         return txt;
      }

      #endregion

      #region Numeric updown

      protected KryptonNumericUpDown AddNumericUpDown(string name, Control control)
      {
         KryptonNumericUpDown numUpDown = CreateNumericUpDown("num" + name, true);
         // Change tracking is hooked on the inner NumericUpDown's text, so typed values also mark
         // the dialog dirty.
         numUpDown.NumericUpDown.TextChanged += TrackChanges;

         numUpDown.Width -= (control.Left + control.Width - numUpDown.Left);
         numUpDown.Location = control.Location;
         numUpDown.Left = control.Left + control.Width;

         groupSettings.Controls.Add(numUpDown);

         return numUpDown;
      }

      #endregion

      #region Buttons

      /// <summary>
      /// Aligns the button 2 pixels above the given control. Widening by 30 and shifting left by 30
      /// keeps its right edge fixed.
      /// </summary>
      protected KryptonButton AddButton(string name, string text, Control control)
      {
         KryptonButton button = CreateButton(name, text);
         button.Top = control.Top - 2;
         button.Width += 30;
         button.Left -= 30;
         groupSettings.Controls.Add(button);

         return button;
      }

      #endregion

      #region Browsable

      /// <summary>
      /// Adds a row with a label, a narrow text box and a Browse button that is linked to the text
      /// box.
      /// </summary>
      protected KryptonTextBox AddBrowsableTextBox(string name, string text, EventHandler onClick)
      {
         KryptonLabel lbl = CreateLabel("label" + name, text);
         KryptonTextBox txt = CreateTextBox("text" + name, false);
         txt.TextChanged += TrackChanges;

         KryptonButton button = CreateBrowseButton("button" + name, txt, onClick);

         AddControl(lbl, txt, button);

         return txt;
      }

      /// <summary>
      /// The label and its button point at each other through Tag, so either one can find the
      /// other. The label shows the chosen value and is not editable.
      /// </summary>
      protected KryptonLabel AddBrowsableLabel(string name, string text, string buttonText, EventHandler onClick)
      {
         KryptonLabel lbl = CreateLabel("label" + name, text);
         KryptonLabel lblBrowsable = CreateLabel("text" + name, string.Empty);
         lblBrowsable.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
         lblBrowsable.Left = 98;
         lblBrowsable.AutoSize = false;
         lblBrowsable.Size = new Size(244, 20);

         KryptonButton button = CreateBrowseButton("button" + name, lblBrowsable, onClick);
         button.Text = buttonText;
         lblBrowsable.Tag = button;

         AddControl(lbl, lblBrowsable, button);

         return lblBrowsable;
      }

	  #endregion

	  #region List boxes

	  /// <summary>
	  /// The 140-pixel-tall list needs more than one row. Passing -5 to AllowForOverlappingControls
	  /// reserves five extra rows below it.
	  /// </summary>
	  protected KryptonListBox AddListBox(string name, string text, out KryptonLabel label)
	  {
		 label = CreateLabel("label" + name, text);
		 label.Top += 2;
		 KryptonListBox listBox = new KryptonListBox
		 {
			PaletteMode = PaletteMode.Global,
			Size = new Size(381, 140),
			Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
			Name = name,
			Location = new Point(scaleHelper.ScaleHorizontal(62), 0),
		 };

		 AddControl(label, listBox);

		 AllowForOverlappingControls(-5);

		 return listBox;
	  }

	  protected KryptonListBox AddListBox(string name, string text)
	  {
		 // Same as the overload above, without handing back the label.
		 return AddListBox(name, text, out _);
	  }

	  #endregion

	  #endregion
   }
}

/*
 * Shared machinery for dialogs that edit application control lists. A derived dialog builds the
 * type combo with SetComboDetails and each list with SetUpListBox. The Add, Edit and Remove
 * buttons then go through BrowseItem, which picks a hash, publisher, path-with-arguments or plain
 * path browser from the virtual hooks and the combo selection. Each list item keeps its stored
 * setting in Tag and shows formatted, ampersand-converted text, and the StringToListBox and
 * ListBoxToString pairs convert between the "|"-joined attribute and those items.
 * HandleTypeControls runs after adds, removes, selection and type changes to keep the button
 * states and the elevated task controls in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Base of the application control dialogs: a type combo and one or two lists (allow, block
    /// or elevate) of paths, hashes, publishers, paths with arguments or an elevated task. Each
    /// list is "|"-separated in one attribute; a '|' inside an entry is stored as [Flex#%PiPe%].
    /// </summary>
    internal abstract class AppControlShared : UemSettingsDialog
    {
        protected const string TypePath = "path";
        protected const string TypeHash = "hash";
        protected const string TypePublisher = "publisher";
        protected const string TypePathArguments = "patharguments";
        protected const string TypeElevatedTasks = "elevatedtasks";

        /// <summary>
        /// Compared by exact, case-sensitive equality in IsElevatedTasksItem; HandleTypeControls
        /// also looks for it in the combo to decide whether the timeout controls are created at
        /// all.
        /// </summary>
        private const string ElevatedTaskItem = "Elevated task";
        /// <summary>
        /// Substituted only inside the argument text of path-with-arguments entries, so that Split
        /// on '|' cannot cut one entry in two.
        /// </summary>
        private const string Pipe = "[Flex#%PiPe%]";

        /// <summary>
        /// Null until SetComboDetails runs; IsElevatedTasksItem and HandleTypeControls both
        /// tolerate that.
        /// </summary>
        protected KryptonComboBox comboType;
        /// <summary>
        /// Set by the derived dialog; ClearListBoxes tolerates null, but LoadElevatedTaskSettings
        /// and SaveElevatedTask use listA without a check.
        /// </summary>
        protected KryptonListBox listA;
        protected KryptonListBox listB;
        /// <summary>
        /// Controls built in code are collected here so that Dispose(bool) releases them together
        /// with the form.
        /// </summary>
        protected readonly List<Control> controlsToDispose = new List<Control>();

        /// <summary>
        /// The lists set up with buttons, each with whether it allows (elevates) or blocks.
        /// </summary>
        private readonly Dictionary<KryptonListBox, bool> forAllowLists = new Dictionary<KryptonListBox, bool>();
        /// <summary>
        /// Each array is in the order Add, Edit, Remove; HandleTypeControls relies on index 0 for
        /// Add and on 1 and 2 for Edit and Remove.
        /// </summary>
        private readonly Dictionary<KryptonListBox, KryptonButton[]> listButtons = new Dictionary<KryptonListBox, KryptonButton[]>();
        /// <summary>
        /// Both stay null until HandleTypeControls first finds the elevated task item in the combo.
        /// </summary>
        private KryptonLabel labelTimeout;
        private KryptonTextBox textTimeout;

        protected AppControlShared(string folder) : base(folder)
        {
        }

        /// <summary>
        /// BrowseItem and RemoveItem test the hash hook before the publisher hook, so the first one
        /// returning true wins; when all return false, entries are treated as plain paths.
        /// </summary>
        protected virtual bool IsPathWithArgumentsBased() => false;
        protected virtual bool IsHashBased() => false;
        protected virtual bool IsPublisherBased() => false;
        protected virtual bool GetPathBrowserFolderOnly() => false;

        protected abstract string GetPathBrowserTitle(bool forAllow);
        protected abstract string GetPathRemoveMessage(KryptonListItem listItem, bool forAllow);
        /// <summary>Null when the path may be added to the list.</summary>
        protected abstract string GetErrorMessageForNonUniquePath(string path, KryptonListBox list);
        protected abstract HashItem BrowseForHash(bool forAllow, HashItem hashItem);
        protected abstract string GetHashRemoveMessage(HashItem hashItem, bool forAllow);
        /// <summary>existingItem is already in a list; action says what that list does ("allowed" or "blocked").</summary>
        protected abstract string GetHashValidationError(HashItem existingItem, string already, string action);
        protected abstract string GetPublisherBrowserMode(bool forAllow);
        protected abstract string GetPublisherRemoveMessage(KryptonListItem listItem, bool forAllow);
        /// <summary>
        /// Called with "already" and "allowed" or "blocked", in the same way as
        /// GetHashValidationError.
        /// </summary>
        protected abstract string GetPublisherValidationError(string publisher, string already, string action);

        protected bool IsElevatedTasksItem()
        {
            // False when no combo was set up, so dialogs without a type choice never take the
            // elevated task branches.
            return comboType != null && comboType.SelectedItem as string == ElevatedTaskItem;
        }

        protected void SetComboDetails(int width, string[] items)
        {
            comboType = AddComboBox("Type", "Type:");
            // The width is given in unscaled units and scaled for the current DPI.
            comboType.Width = scaleHelper.ScaleHorizontal(width);
            comboType.Items.AddRange(items);
            // SelectedIndexChanged also fires when code sets the selection, for example while
            // loading settings, so it only refreshes the controls; SelectionChangeCommitted fires
            // only for a choice made by the user.
            comboType.SelectedIndexChanged += (_, __) => HandleTypeControls();
            // The entries of one type mean nothing to another, so a type chosen by the user
            // starts with empty lists.
            comboType.SelectionChangeCommitted += (_, __) =>
            {
                ClearListBoxes();
                HandleTypeControls();
            };
            controlsToDispose.Add(comboType);
        }

        /// <summary>
        /// Adds the Add, Edit and Remove buttons on a row below the list.
        /// </summary>
        protected void SetUpListBox(KryptonListBox list, bool forAllow)
        {
            // Only lists registered here are searched by FindInLists for duplicates.
            forAllowLists[list] = forAllow;

            KryptonLabel row = AddLabel(list.Name + "Buttons", string.Empty);
            KryptonButton remove = AddButton("buttonRemove" + list.Name, "Remove", row);
            KryptonButton edit = AddButton("buttonEdit" + list.Name, "Edit...", row);
            // Buttons are laid out right to left: Edit sits 8 pixels left of Remove and Add 8
            // pixels left of Edit, so Remove ends up rightmost.
            edit.Left = remove.Left - edit.Width - 8;
            KryptonButton add = AddButton("buttonAdd" + list.Name, "Add...", row);
            add.Left = edit.Left - add.Width - 8;
            listButtons[list] = new[] { add, edit, remove };
            controlsToDispose.AddRange(new Control[] { row, add, edit, remove });

            add.Click += (_, __) => AddItem(list, forAllow);
            edit.Click += (_, __) => EditItem(list, forAllow);
            remove.Click += (_, __) => RemoveItem(list, forAllow);
            // A double-click does the same as the Edit button.
            list.DoubleClick += (_, __) => EditItem(list, forAllow);
            // A selection change refreshes whether Edit and Remove are enabled.
            list.SelectedIndexChanged += (_, __) => HandleTypeControls();
        }

        protected void ClearListBoxes()
        {
            listA?.Items.Clear();
            listB?.Items.Clear();
            // The timeout is cleared as well, so a type switch leaves no value from the previous
            // type.
            if (textTimeout != null)
            {
                textTimeout.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows the elevated task options for that type only, and enables the list buttons: an
        /// elevated task takes one entry.
        /// </summary>
        protected void HandleTypeControls()
        {
            bool isTask = IsElevatedTasksItem();
            // The null check makes this block run once, so the async handler below is attached
            // once; only a combo that offers the elevated task type gets the timeout controls.
            if (textTimeout == null && comboType != null && comboType.Items.Contains(ElevatedTaskItem))
            {
                ShowAsync();
                // While async is checked, the timeout cannot be edited, because SaveElevatedTask
                // then stores an empty timeout.
                cbAsync.CheckedChanged += (_, __) => textTimeout.Enabled = !cbAsync.Checked;
                labelTimeout = AddLabel("Timeout", "Timeout:");
                textTimeout = AddTextBox("Timeout", labelTimeout);
                textTimeout.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
                labelTimeout.Tag = textTimeout;
                controlsToDispose.AddRange(new Control[] { labelTimeout, textTimeout });
            }

            if (textTimeout != null)
            {
                cbAsync.Visible = labelTimeout.Visible = textTimeout.Visible = isTask;
                textTimeout.Enabled = !cbAsync.Checked;
            }

            foreach (var pair in listButtons)
            {
                // Add is disabled only for the elevated task type once its list holds an entry;
                // for any other type it stays enabled. Edit and Remove need a selected item.
                pair.Value[0].Enabled = !(isTask && pair.Key.Items.Count > 0);
                pair.Value[1].Enabled = pair.Value[2].Enabled = pair.Key.SelectedIndex != -1;
            }
        }

        private void AddItem(KryptonListBox list, bool forAllow)
        {
            KryptonListItem item = BrowseItem(list, forAllow, null);
            if (item != null)
            {
                list.Items.Add(item);
                list.SelectedItem = item;
                // The item is selected first, so Edit and Remove become usable at once.
                MarkDirty();
                HandleTypeControls();
            }
        }

        private void EditItem(KryptonListBox list, bool forAllow)
        {
            if (list.SelectedItem is KryptonListItem selected)
            {
                KryptonListItem item = BrowseItem(list, forAllow, selected);
                if (item != null)
                {
                    // The existing item is updated in place instead of being replaced, and writing
                    // it back to its own index lets the list show the changed text.
                    selected.ShortText = item.ShortText;
                    selected.Tag = item.Tag;
                    list.Items[list.SelectedIndex] = selected;
                    MarkDirty();
                }
            }
        }

        private void RemoveItem(KryptonListBox list, bool forAllow)
        {
            if (list.SelectedItem is KryptonListItem selected)
            {
                string message = IsHashBased() ? GetHashRemoveMessage((HashItem)selected.Tag, forAllow)
                    : IsPublisherBased() ? GetPublisherRemoveMessage(selected, forAllow)
                    : GetPathRemoveMessage(selected, forAllow);
                // No is the default button, so pressing Enter does not remove the entry.
                if (MessageBox.Show(message, "Remove?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    int index = list.SelectedIndex;
                    list.Items.RemoveAt(index);
                    // The selection moves to the item that took the removed one's place, or to the
                    // new last item. Removing index 2 of 3 gives Min(2, 1) = 1; removing the only
                    // item gives Min(0, -1) = -1, so nothing is selected.
                    list.SelectedIndex = Math.Min(index, list.Items.Count - 1);
                    MarkDirty();
                    HandleTypeControls();
                }
            }
        }

        /// <summary>
        /// Opens the browser of the current type, preset from the item being edited (null when
        /// adding), and returns the new list item, or null when cancelled or refused.
        /// </summary>
        private KryptonListItem BrowseItem(KryptonListBox list, bool forAllow, KryptonListItem edited)
        {
            if (IsHashBased())
            {
                // When adding, the browser gets an empty HashItem to start from.
                HashItem hashItem = BrowseForHash(forAllow, edited?.Tag as HashItem ?? new HashItem(string.Empty));
                if (hashItem == null)
                {
                    return null;
                }
                // The edited item itself is skipped, so saving an item with its own hash is not a
                // duplicate. Hashes are compared without regard to case across all registered
                // lists, so one hash cannot be both allowed and blocked.
                KryptonListItem existing = FindInLists(edited, tag => string.Equals((tag as HashItem)?.Hash, hashItem.Hash, StringComparison.OrdinalIgnoreCase), out bool existingForAllow);
                if (existing != null)
                {
                    ShowSkipped(GetHashValidationError((HashItem)existing.Tag, "already", existingForAllow ? "allowed" : "blocked"));
                    return null;
                }
                return CreateHashItem(hashItem);
            }

            if (IsPublisherBased())
            {
                using (var dialog = new PublisherDialog { Mode = GetPublisherBrowserMode(forAllow) })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    string publisher = dialog.SelectedPublisher;
                    // The duplicate check compares the publisher strings stored in Tag, ignoring
                    // case, across all registered lists.
                    if (FindInLists(edited, tag => string.Equals(tag as string, publisher, StringComparison.OrdinalIgnoreCase), out bool existingForAllow) != null)
                    {
                        ShowSkipped(GetPublisherValidationError(publisher, "already", existingForAllow ? "allowed" : "blocked"));
                        return null;
                    }
                    return CreatePublisherItem(publisher);
                }
            }

            // The elevated task type uses this dialog even in dialogs that are not otherwise
            // path-with-arguments based.
            if (IsPathWithArgumentsBased() || IsElevatedTasksItem())
            {
                using (var dialog = new PrivilegeElevationExeArgumentsDialog { Text = GetPathBrowserTitle(forAllow) })
                {
                    if (edited != null)
                    {
                        // The split happens at the first '*' only, so any '*' in the arguments is
                        // kept. For "app.exe*N-a", the path is "app.exe", case sensitivity is off
                        // and the arguments are "-a"; task entries have no flag character.
                        string[] parts = ((string)edited.Tag).Split(new[] { '*' }, 2);
                        string arguments = parts.Length == 2 ? parts[1] : string.Empty;
                        if (!IsElevatedTasksItem() && arguments.Length > 0)
                        {
                            dialog.CaseSensitive = arguments[0] == 'Y';
                            arguments = arguments.Substring(1);
                        }
                        dialog.SelectedPath = parts[0];
                        // The stored pipe marker is turned back into '|' so that the user edits
                        // the real text.
                        dialog.SelectedArguments = arguments.Replace(Pipe, "|");
                    }
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    string flag = IsElevatedTasksItem() ? string.Empty : dialog.CaseSensitive ? "Y" : "N";
                    // For a path " app.exe ", case-sensitive arguments "a|b" and a non-task type,
                    // this stores "app.exe*Ya[Flex#%PiPe%]b".
                    return CreatePathWithArgumentsItem(dialog.SelectedPath.Trim() + "*" + flag + dialog.SelectedArguments.Replace("|", Pipe));
                }
            }

            using (var dialog = new GenericFileOrFolderBrowserDialog(GetPathBrowserTitle(forAllow)) { FolderOnly = GetPathBrowserFolderOnly() })
            {
                // Plain path items have no Tag; the path is read back from the display text by
                // undoing the ampersand conversion.
                string oldPath = edited == null ? null : AmpersandHelper.Revert(edited.ShortText);
                dialog.SelectedPath = oldPath ?? string.Empty;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                string path = dialog.SelectedPath.Trim();
                // An edit that leaves the path unchanged apart from letter case yields null, so
                // nothing is marked dirty. When adding, oldPath is null and never matches.
                if (string.Equals(path, oldPath, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                // The derived dialog decides whether the path is a duplicate and is given the
                // target list.
                string error = GetErrorMessageForNonUniquePath(path, list);
                if (error != null)
                {
                    ShowSkipped(error);
                    return null;
                }
                return new KryptonListItem(AmpersandHelper.Convert(path));
            }
        }

        /// <summary>
        /// Looks through the lists set up with buttons for another item whose Tag matches.
        /// </summary>
        private KryptonListItem FindInLists(KryptonListItem edited, Func<object, bool> matches, out bool forAllow)
        {
            foreach (var pair in forAllowLists)
            {
                // The edited item is excluded by reference; the first match in any list is
                // returned.
                KryptonListItem found = pair.Key.Items.OfType<KryptonListItem>().FirstOrDefault(item => item != edited && matches(item.Tag));
                if (found != null)
                {
                    forAllow = pair.Value;
                    return found;
                }
            }
            // When nothing is found, the out value is false; it only has meaning alongside a
            // non-null result.
            forAllow = false;
            return null;
        }

        private void ShowSkipped(string message)
        {
            // The dialog's own title is used as the caption.
            MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static KryptonListItem CreateHashItem(HashItem hashItem)
        {
            // The HashItem itself is kept in Tag, so saving uses its ToSetting form rather than
            // the display text.
            return new KryptonListItem(AmpersandHelper.Convert(hashItem.ToString())) { Tag = hashItem };
        }

        private static KryptonListItem CreatePublisherItem(string publisher)
        {
            // Tag keeps the raw publisher setting, while the list shows the formatted name.
            return new KryptonListItem(AmpersandHelper.Convert(FormatPublisherSetting(publisher))) { Tag = publisher };
        }

        /// <summary>
        /// "app.exe*Y-x" shows as "app.exe -x (case-sensitive arguments)"; a task "task.exe*-x"
        /// as "task.exe -x".
        /// </summary>
        private KryptonListItem CreatePathWithArgumentsItem(string setting)
        {
            // This parses the entry in the same way as BrowseItem; a leading Y or N flag is
            // expected only for non-task types.
            string[] parts = setting.Split(new[] { '*' }, 2);
            string text = parts[0];
            string arguments = parts.Length == 2 ? parts[1] : string.Empty;
            bool caseSensitive = false;
            if (!IsElevatedTasksItem() && arguments.Length > 0)
            {
                caseSensitive = arguments[0] == 'Y';
                arguments = arguments.Substring(1);
            }
            if (arguments.Length > 0)
            {
                text += " " + arguments.Replace(Pipe, "|");
            }
            if (caseSensitive)
            {
                text += " (case-sensitive arguments)";
            }
            // Tag keeps the whole setting unchanged, so saving writes back exactly what was loaded
            // or browsed.
            return new KryptonListItem(AmpersandHelper.Convert(text)) { Tag = setting };
        }

        private static IEnumerable<string> Split(string setting)
        {
            // Empty pieces are dropped before trimming, so "a || b" gives "a" and "b", while "a|
            // |b" still yields an empty middle entry.
            return setting.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());
        }

        private static void Select(KryptonListBox list)
        {
            if (list.Items.Count > 0)
            {
                // The first entry is selected so that Edit and Remove are usable right after
                // loading.
                list.SelectedIndex = 0;
            }
        }

        protected static void HashStringToListBox(string setting, KryptonListBox list)
        {
            foreach (string hash in Split(setting))
            {
                list.Items.Add(CreateHashItem(new HashItem(hash)));
            }
            Select(list);
        }

        protected static string ListBoxToHashString(KryptonListBox list)
        {
            // Each entry is written through HashItem.ToSetting, which is not necessarily the text
            // shown in the list.
            return string.Join("|", list.Items.OfType<KryptonListItem>().Select(item => ((HashItem)item.Tag).ToSetting()));
        }

        protected static void PublisherStringToListBox(string setting, KryptonListBox list)
        {
            foreach (string publisher in Split(setting))
            {
                list.Items.Add(CreatePublisherItem(publisher));
            }
            Select(list);
        }

        protected static string ListBoxToPublisherString(KryptonListBox list)
        {
            return string.Join("|", list.Items.OfType<KryptonListItem>().Select(item => (string)item.Tag));
        }

        /// <summary>
        /// Not static, because CreatePathWithArgumentsItem checks the combo; the type must be
        /// selected before the entries are loaded, or task entries are parsed as having a flag.
        /// </summary>
        protected void PathWithArgumentsStringToListBox(string setting, KryptonListBox list)
        {
            foreach (string pathWithArguments in Split(setting))
            {
                list.Items.Add(CreatePathWithArgumentsItem(pathWithArguments));
            }
            Select(list);
        }

        protected static string ListBoxToPathWithArgumentsString(KryptonListBox list)
        {
            return string.Join("|", list.Items.OfType<KryptonListItem>().Select(item => (string)item.Tag));
        }

        /// <summary>
        /// An elevated task is one "task*arguments" entry in "elevate", with "timeout" (seconds)
        /// unless it runs asynchronously.
        /// </summary>
        protected void LoadElevatedTaskSettings()
        {
            string task = setting.GetAttribute("elevate");
            if (task.Length > 0)
            {
                listA.Items.Add(CreatePathWithArgumentsItem(task));
                Select(listA);
            }
            // HandleTypeControls must run before the next line because it creates the timeout box;
            // that box exists only when the combo offers the elevated task type.
            HandleTypeControls();
            textTimeout.Text = setting.GetAttribute("timeout");
        }

        protected void SaveElevatedTask()
        {
            // Requires listA to hold at least one entry, since its first item's Tag is saved as
            // the task.
            SetAttribute("elevate", (string)((KryptonListItem)listA.Items[0]).Tag);
            // An async task is stored with an empty timeout, whatever the text box holds.
            SetAttribute("timeout", cbAsync.Checked ? string.Empty : textTimeout.Text);
        }

        public static string FormatHashSetting(string setting)
        {
            // Gives the same text the list items show for a hash, without the ampersand
            // conversion.
            return new HashItem(setting).ToString();
        }

        public static string FormatPublisherSetting(string setting)
        {
            return PublisherDialog.FormatDistinguishedName(setting);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each control made by the setup methods is passed to the Dispose(Control) helper
                // before the base form disposes itself.
                foreach (Control control in controlsToDispose)
                {
                    Dispose(control);
                }
            }

            base.Dispose(disposing);
        }
    }
}

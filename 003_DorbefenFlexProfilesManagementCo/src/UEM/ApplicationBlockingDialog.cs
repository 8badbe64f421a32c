/*
 * Edits an application blocking setting whose entries are paths, hashes or publishers, chosen by
 * the type combo and kept in an allow list and a block list. Most list handling lives in
 * AppControlShared; this class supplies its messages, the hash browser and the allow and block
 * wording. Load clears both lists, sets the combo from subType and then parses each attribute with
 * the parser for that type. Save requires at least one entry and writes allow, block and subType
 * with one serializer, so both lists always share one format.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one application blocking setting of type "applicationBlocking": paths, hashes or
    /// publishers (subType) to allow and to block, kept in the allow and block attributes.
    /// </summary>
    internal class ApplicationBlockingDialog : AppControlShared
    {
        internal ApplicationBlockingDialog(string folder) : base(folder)
        {
            Text = "Application Blocking";
            xmlType = "applicationBlocking";
            // The order gives the indices used below: 0 path, 1 hash, 2 publisher.
            SetComboDetails(200, new[] { "Path-based", "Hash-based", "Publisher-based" });
            // Load and save map listA to "allow" and listB to "block", and messages call listA
            // "allowed", so the two lists must not swap.
            listA = AddListBox("listAllow", "Allow:");
            SetUpListBox(listA, true);
            listB = AddListBox("listBlock", "Block:");
            SetUpListBox(listB, false);
        }

        protected override bool IsHashBased()
        {
            // The null check lets these run before SetComboDetails has created the combo.
            return comboType != null && comboType.SelectedIndex == 1;
        }

        protected override bool IsPublisherBased()
        {
            return comboType != null && comboType.SelectedIndex == 2;
        }

        /// <summary>
        /// Shared by the browser titles, remove prompts and the mode handed to the hash and
        /// publisher browsers.
        /// </summary>
        private static string Verb(bool forAllow)
        {
            return forAllow ? "allow" : "block";
        }

        protected override string GetPathBrowserTitle(bool forAllow)
        {
            return string.Format("Select path to {0}", Verb(forAllow));
        }

        protected override string GetPathRemoveMessage(KryptonListItem listItem, bool forAllow)
        {
            return string.Format("Remove '{0}' as a path to {1}?", AmpersandHelper.Revert(listItem.ShortText), Verb(forAllow));
        }

        /// <summary>
        /// Ignores the list argument and checks both lists case-insensitively; for example, adding
        /// "c:\app" to allow while "C:\App" is blocked gives "Path 'c:\app' is already blocked.
        /// Skipping.", and null means the path is new.
        /// </summary>
        protected override string GetErrorMessageForNonUniquePath(string path, KryptonListBox list)
        {
            // A path is either allowed or blocked, so both lists are searched.
            foreach (var other in new[] { listA, listB })
            {
                if (GetListBoxPaths(other).Exists(s => string.Compare(s, path, true) == 0))
                {
                    return string.Format("Path '{0}' is already {1}. Skipping.", path, other == listA ? "allowed" : "blocked");
                }
            }
            return null;
        }

        protected override HashItem BrowseForHash(bool forAllow, HashItem hashItem)
        {
            // The browser opens on the hash and file of the item passed in, and Mode carries
            // "allow" or "block".
            using (var hashDialog = new HashDialog { SelectedHash = hashItem.Hash, SelectedPath = hashItem.FileName, Mode = Verb(forAllow) })
            {
                if (hashDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A fresh item is returned on OK; cancel falls through to null.
                    return new HashItem(string.Empty) { Hash = hashDialog.SelectedHash, FileName = hashDialog.SelectedPath };
                }
            }
            return null;
        }

        protected override string GetHashRemoveMessage(HashItem hashItem, bool forAllow)
        {
            // A hash with a known file is named by its file, a bare hash by its value.
            return string.IsNullOrEmpty(hashItem.FileName)
                ? string.Format("Remove '{0}' as a hash to {1}?", hashItem.Hash, Verb(forAllow))
                : string.Format("Remove hash for '{0}'?", hashItem.FileName);
        }

        protected override string GetHashValidationError(HashItem existingItem, string already, string action)
        {
            return string.IsNullOrEmpty(existingItem.FileName)
                ? string.Format("Hash {0} is {1} {2}. Skipping.", existingItem.Hash, already, action)
                : string.Format("Hash for '{0}' is {1} {2}. Skipping.", existingItem.FileName, already, action);
        }

        protected override string GetPublisherBrowserMode(bool forAllow)
        {
            return Verb(forAllow);
        }

        protected override string GetPublisherRemoveMessage(KryptonListItem listItem, bool forAllow)
        {
            return string.Format("Remove '{0}' as a publisher to {1}?", AmpersandHelper.Revert(listItem.ShortText), Verb(forAllow));
        }

        protected override string GetPublisherValidationError(string publisher, string already, string action)
        {
            return string.Format("Publisher '{0}' is {1} {2}. Skipping.", publisher, already, action);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // Cleared first so loading again does not add to entries already shown.
            ClearListBoxes();
            string subType = setting.GetAttribute("subType");
            // A missing or unknown subType loads as path-based.
            comboType.SelectedIndex = subType == TypeHash ? 1 : subType == TypePublisher ? 2 : 0;
            foreach (var list in new[] { listA, listB })
            {
                string value = setting.GetAttribute(list == listA ? "allow" : "block");
                if (IsHashBased())
                {
                    HashStringToListBox(value, list);
                }
                else if (IsPublisherBased())
                {
                    PublisherStringToListBox(value, list);
                }
                else
                {
                    PathStringToListBox(value, list);
                }
            }
            // Runs only once the combo and both lists are filled.
            HandleTypeControls();
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            string subType = IsHashBased() ? TypeHash : IsPublisherBased() ? TypePublisher : TypePath;
            // Both lists empty blocks the save; the negated ShowErrorMessage result is returned,
            // so the save fails only when that call returns true.
            if (listA.Items.Count == 0 && listB.Items.Count == 0)
            {
                return !validator.ShowErrorMessage(string.Format("Please configure at least one {0} to allow or block.", subType));
            }

            foreach (var list in new[] { listA, listB })
            {
                // The serializer follows the current combo, so entries are written in the format
                // the type selects.
                SetAttribute(list == listA ? "allow" : "block",
                    IsHashBased() ? ListBoxToHashString(list) : IsPublisherBased() ? ListBoxToPublisherString(list) : ListBoxToPathString(list));
            }
            SetAttribute("subType", subType);
            return true;
        }
    }
}

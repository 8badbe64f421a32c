/*
 * Edits one privilege-elevation setting held as XML attributes, on top of the shared
 * application-control dialog. A six-entry type combo drives everything: its selected index decides
 * which Is*Based predicate holds, which load or save helper moves the "elevate" attribute in or
 * out of listA, and which elevationType, subType and tree values are written. Loading maps the
 * stored attributes to a combo index and then fills the list. Saving first rejects an empty list
 * and then writes the attributes back. Static helpers turn a stored setting into search field text
 * and a telemetry type name, using the same six display strings as the combo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class PrivilegeElevationDialog : AppControlShared
    {
        /// <summary>
        /// Values of the elevationType attribute. Saving writes "uia" for combo index 4, "et" for
        /// index 5 and "ea" for every other index.
        /// </summary>
        private const string TypeEa = "ea";
        private const string TypeUia = "uia";
        private const string TypeEt = "et";

        /// <summary>
        /// Hidden while combo index 4 is selected. At that index the note label below is shown in
        /// its place.
        /// </summary>
        private readonly KryptonCheckBox cbElevateChildProcesses;
        private readonly KryptonLabel labelUiaElevateChildProcesses;

        /// <summary>
        /// Field names for the search index. SearchFieldAlsoElevate is also the checkbox caption
        /// and the value stored under that field.
        /// </summary>
        private const string SearchFieldType = "Type";
        private const string SearchFieldElevate = "Elevate";
        private const string SearchFieldAlsoElevate = "Also elevate child processes";

        private void LoadPathWithArgumentsBasedSettings()
        {
            PathWithArgumentsStringToListBox(setting.GetAttribute("elevate"), listA);
        }

        private void SavePathWithArgumentsBasedSettings()
        {
            SetAttribute("elevate", ListBoxToPathWithArgumentsString(listA));
        }

        /// <summary>
        /// Index 0 is "Argument-based elevated application". This returns false while comboType is
        /// null, which is also true of the other index predicates.
        /// </summary>
        protected override bool IsPathWithArgumentsBased()
        {
            return comboType != null && comboType.SelectedIndex == 0;
        }

        protected override string GetHashRemoveMessage(HashItem hashItem, bool forAllow)
        {
            // A hash item with no file name is identified by its hash value instead.
            if (String.IsNullOrEmpty(hashItem.FileName))
            {
                return String.Format("Remove '{0}' as a hash to elevate?", hashItem.Hash);
            }

            return String.Format("Remove hash for '{0}'?", hashItem.FileName);
        }

        protected override string GetHashValidationError(HashItem existingItem, string already, string action)
        {
            if (!String.IsNullOrEmpty(existingItem.FileName))
            {
                return String.Format("Hash is already configured for '{0}'. Skipping.", existingItem.FileName);
            }

            return String.Format("Hash {0} is already configured. Skipping.", existingItem.Hash);
        }

        /// <summary>
        /// Only edits an existing item: with a null hashItem no dialog opens and null is returned.
        /// A cancelled dialog also returns null. An accepted one yields a new HashItem built from
        /// the dialog's hash and path.
        /// </summary>
        protected override HashItem BrowseForHash(bool forAllow, HashItem hashItem)
        {
            if (hashItem != null)
            {
                using (HashDialog hashDialog = new HashDialog { SelectedHash = hashItem.Hash, SelectedPath = hashItem.FileName, Mode = "elevate" })
                {
                    if (hashDialog.ShowDialog() == DialogResult.OK)
                    {
                        return new HashItem(string.Empty) { Hash = hashDialog.SelectedHash, FileName = hashDialog.SelectedPath };
                    }
                }
            }

            return null;
        }

        private void LoadHashBasedSettings()
        {
            HashStringToListBox(setting.GetAttribute("elevate"), listA);
        }

        private void SaveHashBasedSettings()
        {
            SetAttribute("elevate", ListBoxToHashString(listA));
        }

        protected override bool IsHashBased()
        {
            return comboType != null && comboType.SelectedIndex == 1;
        }

        protected override string GetPathBrowserTitle(bool forAllow)
        {
            return "Select path to elevate";
        }

        /// <summary>
        /// Index 4, the user-installed application type, browses for folders rather than files.
        /// </summary>
        protected override bool GetPathBrowserFolderOnly()
        {
            return comboType != null && comboType.SelectedIndex == 4;
        }

        protected override string GetPathRemoveMessage(KryptonListItem listItem, bool forAllow)
        {
            return String.Format("Remove '{0}' as a path to elevate?", AmpersandHelper.Revert(listItem.ShortText));
        }

        protected override string GetErrorMessageForNonUniquePath(string path, KryptonListBox list)
        {
            // Checks listA whatever list is passed, comparing without regard to case. A null
            // return means the path is not yet in the list.
            if (UemSettingsDialog.GetListBoxPaths(listA).Exists(s => String.Compare(s, path, true) == 0))
            {
                return String.Format("Path '{0}' is already configured. Skipping.", path);
            }

            return null;
        }

        private void LoadPathBasedSettings()
        {
            UemSettingsDialog.PathStringToListBox(setting.GetAttribute("elevate"), listA);
        }

        private void SavePathBasedSettings()
        {
            SetAttribute("elevate", UemSettingsDialog.ListBoxToPathString(listA));
        }

        protected override string GetPublisherRemoveMessage(KryptonListItem listItem, bool forAllow)
        {
            return String.Format("Remove '{0}' as a publisher to elevate?", AmpersandHelper.Revert(listItem.ShortText));
        }

        protected override string GetPublisherBrowserMode(bool forAllow)
        {
            return "elevate";
        }

        protected override string GetPublisherValidationError(string publisher, string already, string action)
        {
            return String.Format("Publisher '{0}' is already configured. Skipping.", publisher);
        }

        private void LoadPublisherBasedSettings()
        {
            PublisherStringToListBox(setting.GetAttribute("elevate"), listA);
        }

        private void SavePublisherBasedSettings()
        {
            SetAttribute("elevate", ListBoxToPublisherString(listA));
        }

        protected override bool IsPublisherBased()
        {
            return comboType != null && comboType.SelectedIndex == 3;
        }

        internal PrivilegeElevationDialog(string folder) : base(folder)
        {
            Text = "Privilege Elevation";
            xmlType = "privilegeElevation";
            // The order of these entries fixes the indexes used throughout: 0 argument, 1 hash, 2
            // path, 3 publisher, 4 user-installed path, 5 elevated task.
            SetComboDetails(250, new[] { "Argument-based elevated application", "Hash-based elevated application", "Path-based elevated application", "Publisher-based elevated application", "Path-based user-installed application", "Elevated task" });
            comboType.SelectedIndexChanged += (_, __) =>
            {
                // Child-process elevation cannot be set for user-installed applications, so the
                // checkbox and the note swap visibility on each type change.
                cbElevateChildProcesses.Visible = comboType.SelectedIndex != 4;
                labelUiaElevateChildProcesses.Visible = !cbElevateChildProcesses.Visible;
            };
            listA = AddListBox("listElevate", "Elevate:");
            SetUpListBox(listA, true);

            cbElevateChildProcesses = AddCheckbox("cbElevateChildProcesses", SearchFieldAlsoElevate);
            controlsToDispose.Add(cbElevateChildProcesses);
            AllowForOverlappingControls(1);

            labelUiaElevateChildProcesses = AddLabel("labelUiaElevateChildProcesses", "NOTE: Child process elevation is controlled via Global Configuration.");
            // Starts hidden, matching the checkbox being visible for every index except 4.
            labelUiaElevateChildProcesses.Visible = false;
            controlsToDispose.Add(labelUiaElevateChildProcesses);

            listB = new KryptonListBox();
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // Cleared first so entries from a previously loaded setting do not carry over into
            // this one.
            ClearListBoxes();

            string elevationType = setting.GetAttribute("elevationType");
            string subType = setting.GetAttribute("subType");
            // Only the exact value "1" checks the box. A missing attribute reads as empty and
            // counts as false.
            bool elevateChildProcesses = setting.GetAttribute("tree") == "1";

            // elevationType is tested before subType, so "uia" and "et" win over any stored
            // subType. "uia" also forces the path subtype and turns child elevation off.
            if (elevationType == TypeUia)
            {
                comboType.SelectedIndex = 4;
                subType = TypePath;
                elevateChildProcesses = false;
            }
            else if (elevationType == TypeEt)
            {
                comboType.SelectedIndex = 5;
            }
            else if (subType == TypeHash)
            {
                comboType.SelectedIndex = 1;
            }
            else if (subType == TypePublisher)
            {
                comboType.SelectedIndex = 3;
            }
            else if (subType == TypePathArguments)
            {
                comboType.SelectedIndex = 0;
            }
            else
            {
                // Any other subType, including a missing one, falls back to path-based.
                comboType.SelectedIndex = 2;
            }

            // Set after the index is chosen, because the uia branch overrides the stored tree
            // flag.
            cbElevateChildProcesses.Checked = elevateChildProcesses;

            // The predicates read the index just set. Indexes 2 and 4 match none of the hash,
            // publisher or argument checks, so both end in the plain path loader unless they are
            // elevated-task items.
            if (IsHashBased())
            {
                LoadHashBasedSettings();
            }
            else if (IsPublisherBased())
            {
                LoadPublisherBasedSettings();
            }
            else if (IsPathWithArgumentsBased())
            {
                LoadPathWithArgumentsBasedSettings();
            }
            else if (IsElevatedTasksItem())
            {
                LoadElevatedTaskSettings();
            }
            else
            {
                LoadPathBasedSettings();
            }

            HandleTypeControls();

            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // itemTip only changes the wording of the empty-list error. Hash, publisher and path
            // types fall back to their subType value.
            string subType;
            string itemTip = null;

            if (IsHashBased())
            {
                subType = TypeHash;
            }
            else if (IsPublisherBased())
            {
                subType = TypePublisher;
            }
            else if (IsElevatedTasksItem())
            {
                subType = TypeElevatedTasks;
                itemTip = "task";
            }
            else if (IsPathWithArgumentsBased())
            {
                subType = TypePathArguments;
                itemTip = "path with arguments";
            }
            else
            {
                subType = TypePath;
            }

            // Nothing is written when the list is empty. For example, an argument-based item
            // produces "Please configure at least one path with arguments to elevate." and the
            // save returns false.
            if (listA.Items.Count == 0)
            {
                if (String.IsNullOrEmpty(itemTip))
                {
                    itemTip = subType;
                }

                validator.ShowErrorMessage(String.Format("Please configure at least one {0} to elevate.", itemTip));
                return false;
            }

            if (IsHashBased())
            {
                SaveHashBasedSettings();
            }
            else if (IsPublisherBased())
            {
                SavePublisherBasedSettings();
            }
            else if (IsPathWithArgumentsBased())
            {
                SavePathWithArgumentsBasedSettings();
            }
            else if (IsElevatedTasksItem())
            {
                SaveElevatedTask();
            }
            else
            {
                SavePathBasedSettings();
            }

            // Index 4 always stores tree as false, whatever the hidden checkbox holds. Its subType
            // comes from the path branch above, which matches how loading forces TypePath for
            // "uia".
            if (comboType.SelectedIndex == 4)
            {
                SetAttribute("elevationType", TypeUia);
                SetAttribute("tree", false);
            }
            else if (comboType.SelectedIndex == 5)
            {
                SetAttribute("elevationType", TypeEt);
                SetAttribute("tree", cbElevateChildProcesses.Checked);
            }
            else
            {
                SetAttribute("elevationType", TypeEa);
                SetAttribute("tree", cbElevateChildProcesses.Checked);
            }

            SetAttribute("subType", subType);

            return true;
        }

        private static IList<string> GetSearchFields()
        {
            return new[] { SearchFieldType, SearchFieldElevate, SearchFieldAlsoElevate };
        }

        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            // Mirrors the precedence used in LoadUemTypeSpecificAttributes, so search text agrees
            // with what the dialog would show.
            Dictionary<string, string> fieldValues = new Dictionary<string, string>();

            // Every branch below calls this exactly once, so both the Type and Elevate fields are
            // always present.
            Action<string, string> add = (type, elevate) =>
            {
                fieldValues[SearchFieldType] = type;
                fieldValues[SearchFieldElevate] = elevate;
            };

            string elevationType = setting.GetAttribute("elevationType");
            string subType = setting.GetAttribute("subType");
            string elevate = setting.GetAttribute("elevate");
            bool elevateChildProcesses = setting.GetAttribute("tree") == "1";

            if (elevationType == TypeUia)
            {
                add("Path-based user-installed application", SearchUtilities.MultipleValuesToText(elevate));
                elevateChildProcesses = false;
            }
            else if (elevationType == TypeEt)
            {
                add("Elevated task", FormatElevatedTaskSetting(setting));
            }
            else if (subType == TypeHash)
            {
                add("Hash-based elevated application", SearchUtilities.MultipleValuesToText(elevate, AppControlShared.FormatHashSetting));
            }
            else if (subType == TypePublisher)
            {
                add("Publisher-based elevated application", SearchUtilities.MultipleValuesToText(elevate, AppControlShared.FormatPublisherSetting));
            }
            else if (subType == TypePathArguments)
            {
                add("Argument-based elevated application", SearchUtilities.MultipleValuesToText(elevate, FormatArgumentBasedSetting));
            }
            else
            {
                add("Path-based elevated application", SearchUtilities.MultipleValuesToText(elevate));
            }

            // The "also elevate" field exists only when tree is "1" and the type is not
            // user-installed. Its value repeats the field name.
            if (elevateChildProcesses)
            {
                fieldValues[SearchFieldAlsoElevate] = SearchFieldAlsoElevate;
            }

            return fieldValues;
        }

        private static string FormatElevatedTaskSetting(XmlElement setting)
        {
            string elevate = setting.GetAttribute("elevate");
            // The value is split at the first '*' into the command and its arguments. The
            // placeholder token in the arguments is turned back into "|". For example,
            // "app.exe*-x[Flex#%PiPe%]y" becomes "app.exe -x|y".
            string[] fp = elevate.Split(new[] { '*' }, 2);
            if (fp.Length == 2)
            {
                elevate = fp[0];

                if (fp[1].Length > 0)
                {
                    elevate += " " + fp[1].Replace("[Flex#%PiPe%]", "|");
                }

                // async "1" takes priority, and the timeout is shown only when the task is not
                // asynchronous and the attribute exists.
                if (setting.GetAttribute("async") == "1")
                {
                    elevate += " (Run asynchronously)";
                }
                else if (setting.HasAttribute("timeout"))
                {
                    elevate += String.Format(" (Timeout: {0} seconds)", setting.GetAttribute("timeout"));
                }
            }

            // Without a '*' the raw value is returned unchanged and async and timeout are not
            // shown. A CRLF is appended in both cases.
            return elevate + "\r\n";
        }

        private static string FormatArgumentBasedSetting(string pathWithArguments)
        {
            // After the '*', the first character is a flag and the remainder is the arguments. 'Y'
            // marks the arguments as case-sensitive. For example, "c:\a.exe*Y-q" becomes "c:\a.exe
            // -q (case-sensitive arguments)".
            string[] fp = pathWithArguments.Split(new[] { '*' }, 2);
            // At least one character must follow the flag. "c:\a.exe*N" is therefore returned as
            // it is.
            if (fp.Length == 2 && fp[1].Length > 1)
            {
                pathWithArguments = String.Format("{0} {1}{2}", fp[0], fp[1].Substring(1).Replace("[Flex#%PiPe%]", "|"), fp[1][0] == 'Y' ? " (case-sensitive arguments)" : String.Empty);
            }

            return pathWithArguments;
        }

        /// <summary>
        /// Uses the same precedence as loading, but is stricter at the end. Missing or unrecognised
        /// attributes return null here, where the dialog would treat them as path-based.
        /// </summary>
        public static string GetTypeForTelemetry(string elevationType, string subType)
        {
            if (elevationType == TypeUia)
            {
                return "Path-based user-installed application";
            }

            if (elevationType == TypeEt)
            {
                return "Elevated task";
            }

            if (subType == TypeHash)
            {
                return "Hash-based elevated application";
            }

            if (subType == TypePublisher)
            {
                return "Publisher-based elevated application";
            }

            if (subType == TypePathArguments)
            {
                return "Argument-based elevated application";
            }

            if (elevationType == TypeEa && subType == TypePath)
            {
                return "Path-based elevated application";
            }

            return null;
        }

        /// <summary>
        /// Accepts exactly the six display names returned by GetTypeForTelemetry, compared with
        /// case sensitivity. Any other string, null included, is rejected.
        /// </summary>
        public static bool IsValidSetting(string item)
        {
            switch (item)
            {
                case "Path-based user-installed application":
                case "Elevated task":
                case "Hash-based elevated application":
                case "Publisher-based elevated application":
                case "Argument-based elevated application":
                case "Path-based elevated application":
                    return true;
                default:
                    return false;
            }
        }
    }
}

/*
 * Lets the settings dialog step to the next or previous list view item, and converts
 * pipe-separated path strings to and from list boxes. When navigation buttons are shown and saving
 * is allowed, editing the name, label or tag turns off every next and previous button. A
 * navigation click stores an offset, may prompt to save, and closes the dialog. The caller then
 * calls PrevOrNext, which uses that offset to move the list view selection and reports which tab
 * page was open.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public abstract partial class UemSettingsDialog : KryptonForm
    {
        /// <summary>
        /// Buttons are disabled when name or label has been changed during
        /// add prompt and then pressing previous or next. It stays disabled
        /// as long the screen is open
        /// </summary>
        private void DisableNextPrevOnNameOrLabelOrTagChange()
        {
            // Handlers are attached only when a navigation button is visible and DisableSave is
            // false, because with DisableSave set a navigation click closes without ever prompting
            // to save.
            if (btnNext.Visible || btnPrevious.Visible)
            {
                if (!this.DisableSave)
                {
                    textName.TextChanged += DisableNextPrev;
                    textLabel.TextChanged += DisableNextPrev;
                    controlTag.TextChanged += DisableNextPrev;
                }
            }
        }

        private void DisableNextPrev(object sender, EventArgs e)
        {
            // For example, a change in textLabel gives "Not available after changing label."; any
            // sender other than the name or label box is reported as tag.
            string message = string.Format("Not available after changing {0}.", sender == textName ? "name" : (sender == textLabel ? "label" : "tag"));
            // Only the first change does any work: once btnNext is disabled this block is skipped,
            // so later keystrokes change nothing.
            if (btnNext.Enabled)
            {
                btnNext2.Tag = btnNext3.Tag = btnNext4.Tag = btnNext5.Tag = btnNext.Tag = message;
                btnNext5.Enabled = btnNext4.Enabled = btnNext3.Enabled = btnNext2.Enabled = btnNext.Enabled = false;
                SetToolTip(this.btnNext);
                SetToolTip(this.btnNext2);
                SetToolTip(this.btnNext3);
                SetToolTip(this.btnNext4);
                SetToolTip(this.btnNext5);
            }
            if (btnPrevious.Enabled)
            {
                btnPrevious5.Tag = btnPrevious4.Tag = btnPrevious3.Tag = btnPrevious2.Tag = btnPrevious.Tag = message;
                btnPrevious5.Enabled = btnPrevious4.Enabled = btnPrevious3.Enabled = btnPrevious2.Enabled = btnPrevious.Enabled = false;
                SetToolTip(this.btnPrevious);
                SetToolTip(this.btnPrevious2);
                SetToolTip(this.btnPrevious3);
                SetToolTip(this.btnPrevious4);
                SetToolTip(this.btnPrevious5);
            }
        }

        /// <summary>
        /// The offset is 1 for next and -1 for previous, as PrevOrNext reads it. It is stored
        /// before the prompt so the caller can read it after Close. It is reset to 0 on a failed
        /// save or Cancel, which keeps the dialog open and makes PrevOrNext move nothing.
        /// </summary>
        private void NextPrevClicked(int offset)
        {
            this.indexOffset = offset;
            if (this.DisableSave)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else if (this.isDirty || this.conditionsControl.IsDirty)
            {
                // The default button is the third one (Cancel), so pressing Enter keeps the dialog
                // open.
                switch (MessageBox.Show("Do you want to save your changes?", "Do you want to save your changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3))
                {
                    case DialogResult.Yes:
                        if (Save())
                        {
                            this.isDirty = false;
                            conditionsControl.SkipDirtyChecking();
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        else
                        {
                            this.indexOffset = 0;
                        }
                        break;
                    case DialogResult.No:
                        this.isDirty = false;
                        conditionsControl.SkipDirtyChecking();
                        // Discarding changes closes with Cancel, the same result as navigating
                        // with nothing dirty.
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                    default:
                        this.indexOffset = 0;
                        break;
                }
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// The ref flags report which navigator page was selected. The method returns the helper's
        /// result for an offset of 1 or -1, and false for any other offset, such as 0 after a
        /// cancelled prompt.
        /// </summary>
        public bool PrevOrNext(ListViewItem selectedItem, ref bool onConditionsPage, ref bool onCommentsPage, ref bool onAssignmentsPage, ref bool onVersionHistoryPage)
        {
            onConditionsPage = navigator.SelectedPage == pageConditions;
            onCommentsPage = navigator.SelectedPage == pageComments;
            onAssignmentsPage = navigator.SelectedPage == pageAssignments;
            onVersionHistoryPage = navigator.SelectedPage == pageVersionHistory;
            if (this.indexOffset == 1)
            {
                return ListViewHelpers.SelectNextItem(selectedItem);
            }
            else if (this.indexOffset == -1)
            {
                return ListViewHelpers.SelectPreviousItem(selectedItem);
            }
            return false;
        }

        protected void MakeGroupResizable()
        {
            // OR-ing adds Bottom to the existing anchors, so the settings group also stretches
            // with the form's height.
            this.groupSettings.Anchor |= System.Windows.Forms.AnchorStyles.Bottom;
        }

        internal static void PathStringToListBox(string paths, KryptonListBox listBox)
        {
            // For example, "a||b" gives two items, because empty segments are dropped. Each entry
            // is trimmed and passed through AmpersandHelper.Convert, and items are appended to
            // whatever the list already holds.
            string[] items = paths.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string path in items)
            {
                KryptonListItem item = new KryptonListItem(AmpersandHelper.Convert(path.Trim()));
                listBox.Items.Add(item);
            }

            // The first item is selected only when the list is non-empty, counting any items that
            // were already there.
            if (listBox.Items.Count > 0)
            {
                listBox.SelectedIndex = 0;
            }
        }

        internal static string ListBoxToPathString(KryptonListBox listBox)
        {
            // This is the reverse of PathStringToListBox, but trimmed spaces and dropped empty
            // segments are not restored. An empty list gives an empty string.
            return string.Join("|", UemSettingsDialog.GetListBoxPaths(listBox).ToArray());
        }

        internal static List<string> GetListBoxPaths(KryptonListBox listBox)
        {
            List<string> paths = new List<string>();
            foreach (var item in listBox.Items)
            {
                // Entries that are not KryptonListItem are skipped. ShortText goes through
                // AmpersandHelper.Revert, the counterpart of the Convert used on load.
                if (item is KryptonListItem)
                {
                    paths.Add(AmpersandHelper.Revert((item as KryptonListItem).ShortText));
                }
            }
            return paths;
        }
    }
}

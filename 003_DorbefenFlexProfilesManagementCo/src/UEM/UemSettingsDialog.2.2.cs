/*
 * Moves the dialog between neighbouring list items and converts pipe-separated path strings to and
 * from list boxes. NextPrevClicked stores the step in indexOffset, asks whether to save any
 * unsaved changes, and closes the dialog. PrevOrNext later reads that offset to move the list
 * selection, so NextPrevClicked must run first. DisableNextPrev turns off all navigation buttons
 * once a name, label or tag edit starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM;

public abstract partial class UemSettingsDialog : KryptonForm
{
    // prevents possibility of next or previous click working before save prompt
    private void DisableNextPrev(object sender, EventArgs e)
    {
        // The tag text depends on the sender: textName gives "name", textLabel gives "label", and
        // any other sender gives "tag".
        var tag = $"Not available after changing {(sender == textName ? "name" : sender == textLabel ? "label" : "tag")}.";

        // Only btnNext is checked, so the five next buttons are treated as one group that always
        // shares its enabled state.
        if (btnNext.Enabled)
        {
            btnNext.Tag = btnNext2.Tag = btnNext3.Tag = btnNext4.Tag = btnNext5.Tag = tag;
            btnNext.Enabled = btnNext2.Enabled = btnNext3.Enabled = btnNext4.Enabled = btnNext5.Enabled = false;

            SetToolTip(btnNext);
            SetToolTip(btnNext2);
            SetToolTip(btnNext3);
            SetToolTip(btnNext4);
            SetToolTip(btnNext5);
        }

        if (btnPrevious.Enabled)
        {
            // As with the next buttons, the message is stored in each Tag before SetToolTip is
            // called on every button.
            btnPrevious.Tag = btnPrevious2.Tag = btnPrevious3.Tag = btnPrevious4.Tag = btnPrevious5.Tag = tag;
            btnPrevious.Enabled = btnPrevious2.Enabled = btnPrevious3.Enabled = btnPrevious4.Enabled = btnPrevious5.Enabled = false;

            SetToolTip(btnPrevious);
            SetToolTip(btnPrevious2);
            SetToolTip(btnPrevious3);
            SetToolTip(btnPrevious4);
            SetToolTip(btnPrevious5);
        }
    }

    // save changes before editing previous or next if changes have been made
    private void NextPrevClicked(int offset)
    {
        // The offset is stored before the prompt so PrevOrNext can read it after the dialog
        // closes. A cancelled prompt or a failed save resets it to 0, so no item is selected.
        indexOffset = offset;
        if (isDirty || conditionsControl.IsDirty)
        {
            // Button3 (Cancel) is the default, so pressing Enter keeps the dialog open without
            // moving.
            switch (MessageBox.Show("Do you want to save your changes?", "Do you want to save your changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3))
            {
                case DialogResult.Yes:
                    if (Save())
                    {
                        isDirty = false;
                        // The dirty state is cleared on both the form and the conditions control
                        // before Close, which then returns the chosen result.
                        conditionsControl.SkipDirtyChecking();
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }
                    else
                    {
                        indexOffset = 0;
                        return;
                    }
                case DialogResult.No:
                    isDirty = false;
                    conditionsControl.SkipDirtyChecking();
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                default:
                    indexOffset = 0;
                    return;
            }
        }
        // With no unsaved changes, the dialog closes as Cancel but keeps the nonzero offset.
        DialogResult = DialogResult.Cancel;
        Close();
    }


    public Boolean PrevOrNext(ListViewItem selectedItem, ref Boolean onConditionsPage, ref Boolean onCommentsPage, ref Boolean onAssignmentsPage, ref Boolean onVersionHistoryPage)
    {
        // All four page flags are written on every call, even when the offset is 0.
        onConditionsPage = navigator.SelectedPage == pageConditions;
        onCommentsPage = navigator.SelectedPage == pageComments;
        onAssignmentsPage = navigator.SelectedPage == pageAssignments;
        onVersionHistoryPage = navigator.SelectedPage == pageVersionHistory;
        // An offset of 1 selects the next item and -1 the previous one. Any other value, such as
        // the 0 left by a cancel, returns false.
        if (indexOffset == 1)
        {
            return selectedItem.SelectNextItem();
        }
        else if (indexOffset == -1)
        {
            return selectedItem.SelectPreviousItem();
        }
        else
        {
            return false;
        }
    }

    protected void MakeGroupResizable()
    {
        // The OR keeps the existing anchors and adds Bottom.
        groupSettings.Anchor |= AnchorStyles.Bottom;
    }


    internal static void PathStringToListBox(String paths, KryptonListBox listBox)
    {
        // For example, "a||b" yields "a" and "b". Only empty entries are dropped, so " " survives
        // and is trimmed to "" before Convert.
        var splittedPaths = paths.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var splittedPath in splittedPaths)
        {
            KryptonListItem listItem = new KryptonListItem(splittedPath.Trim().Convert());
            listBox.Items.Add(listItem);
        }

        // Items are appended, not replaced. The first item is selected only if the list box has
        // any items.
        if (listBox.Items.Count > 0)
        {
            listBox.SelectedIndex = 0;
        }
    }

    internal static String ListBoxToPathString(KryptonListBox listBox)
    {
        // An empty list box gives an empty string.
        return String.Join("|", GetListBoxPaths(listBox).ToArray());
    }

    internal static List<String> GetListBoxPaths(KryptonListBox listBox)
    {
        var ret = new List<String>();

        foreach (var i in listBox.Items)
        {
            // Items that are not KryptonListItem are skipped.
            if (i is KryptonListItem item)
            {
                ret.Add(item.ShortText.Revert());
            }
        }

        return ret;
    }
}

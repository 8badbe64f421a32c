/*
 * Drives the editor's predefined-settings, backup, DirectFlex and advanced tabs, moving values
 * both ways between the WinForms controls and the edit pane. Each Set*Details method fills the
 * controls from a loaded config, and the click or changed handlers write each edit back into
 * editPane properties. Predefined settings live as XmlElement objects in the ListViewItem tags.
 * After every change, UpdatePredefinedList serializes them into editPane.PredefinedSettings.
 * DirectFlex executables are list items whose Tag "*" marks a 32-on-64 path, and
 * UpdateDirectFlexPaths turns them back into editPane.DirectFlexPaths. DirectFlex, App-V, ThinApp
 * and logon/logoff processing checkboxes keep each other consistent: the add dialog is offered
 * when a feature needs an executable, and enabling DirectFlex unchecks logon/logoff processing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : KryptonForm
    {
        #region Predefined settings

        /// <summary>
        /// The Add dialog gets the list's Tag string and the current item count. The returned XML
        /// is appended through AddPredefinedSettingToList, and that new item then goes through
        /// UpdatePredefinedList so it is selected and the pane XML is rebuilt.
        /// </summary>
        private void btnPredefAdd_Click( object sender, EventArgs e )
        {
            using ( PredefinedSettings.PredefinedSettingsDialog dlg = PredefinedSettings.PredefinedSettingsDialog.Add( listPredefinedSettings.Tag as string, listPredefinedSettings.Items.Count, IsPersonalizationReadOnly ) )
            {
                if ( dlg.ShowDialog() == DialogResult.OK )
                {
                    UpdatePredefinedList( AddPredefinedSettingToList( dlg.Xml ), true );
                }
            }
        }

        private void btnPredefEdit_Click( object sender, EventArgs e )
        {
            // Editing needs both the button to be enabled and exactly one selected item; otherwise
            // the handler does nothing.
            if ( btnPredefEdit.Enabled && listPredefinedSettings.SelectedIndices.Count == 1 )
            {
                // Besides the selected index and element, the dialog is told whether the list
                // holds more than one item.
                using ( PredefinedSettings.PredefinedSettingsDialog dlg = PredefinedSettings.PredefinedSettingsDialog.Edit( listPredefinedSettings.Tag as string, listPredefinedSettings.SelectedIndices[ 0 ], listPredefinedSettings.SelectedItems[ 0 ].Tag as XmlElement, listPredefinedSettings.Items.Count > 1, IsPersonalizationReadOnly ) )
                {
                    if ( dlg.ShowDialog() == DialogResult.OK )
                    {
                        XmlElement xml = dlg.Xml;

                        // The existing ListViewItem is reused, so column 0, the 1-based position,
                        // stays as it is. Only the tag and sub-items 1 to 3 are refreshed from the
                        // "n", "t" (through Description) and "l" attributes.
                        ListViewItem item = listPredefinedSettings.SelectedItems[ 0 ];
                        item.Tag = xml;
                        item.SubItems[ 1 ].Text = xml.GetAttribute( "n" );
                        item.SubItems[ 2 ].Text = PredefinedSettings.PredefinedSettingsDialog.Description( xml.GetAttribute( "t" ) );
                        item.SubItems[ 3 ].Text = xml.GetAttribute( "l" );

                        UpdatePredefinedList( item, true );

                        // When version history is on and the edit pane reports no unsaved changes,
                        // a version is created straight after the edit. It uses the settings root,
                        // the list's Tag string and the maximum version count.
                        if ( settings.VersionHistory && ! editPane.IsDirty )
                        {
                            FileVersionCreator creator = new FileVersionCreator( settings.RootPath, listPredefinedSettings.Tag as string, settings.MaxVersions, false );
                            creator.CreateVersion( "", false );
                        }
                    }
                }
            }
        }

        private void btnPredefDuplicate_Click( object sender, EventArgs e )
        {
            if ( listPredefinedSettings.SelectedIndices.Count == 1 )
            {
                // Unlike Edit, Duplicate checks only the selection count and not the button state.
                // The copy is added at the end of the list like a new setting.
                using ( PredefinedSettings.PredefinedSettingsDialog dlg = PredefinedSettings.PredefinedSettingsDialog.Duplicate( listPredefinedSettings.Tag as string, listPredefinedSettings.Items.Count, listPredefinedSettings.SelectedItems[ 0 ].Tag as XmlElement, IsPersonalizationReadOnly ) )
                {
                    if ( dlg.ShowDialog() == DialogResult.OK )
                    {
                        UpdatePredefinedList( AddPredefinedSettingToList( dlg.Xml ), true );
                    }
                }
            }
        }

        private void btnPredefRemove_Click( object sender, EventArgs e )
        {
            if ( listPredefinedSettings.SelectedIndices.Count == 1 )
            {
                ListViewItem item = listPredefinedSettings.SelectedItems[ 0 ];
                string message;
                // The confirmation names the setting only when sub-item 1 holds a name. The
                // default button is No.
                if ( string.IsNullOrEmpty( item.SubItems[ 1 ].Text ) )
                {
                    message = string.Format( "Do you want to remove this predefined setting?" );
                }
                else
                {
                    message = string.Format( "Do you want to remove predefined setting '{0}'?", item.SubItems[ 1 ].Text );
                }

                if ( MessageBox.Show( message, "Remove predefined settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
                {
                    // Zips tied to the setting are removed before its list item goes, while the
                    // element is still reachable through item.Tag.
                    PredefinedSettings.SettingsManager.RemoveZips( listPredefinedSettings.Tag as string, item.Tag as XmlElement );

                    // After removal the selection stays at the same position, or moves back one if
                    // the last item was removed. Items from that position on are renumbered.
                    // Example: removing index 1 of 4 leaves 3 items; items 1 and 2 become "2" and
                    // "3", and index 1 is selected. Removing index 3 of 4 makes index equal to the
                    // count 3, so index 2 is selected.
                    int index = item.Index;
                    listPredefinedSettings.Items.Remove( item );
                    if ( listPredefinedSettings.Items.Count != 0 )
                    {
                        if ( index == listPredefinedSettings.Items.Count )
                        {
                            index--;
                        }

                        for ( int i = index; i < listPredefinedSettings.Items.Count; i++ )
                        {
                            listPredefinedSettings.Items[ i ].Text = ( i + 1 ).ToString();
                        }

                        item = listPredefinedSettings.Items[ index ];
                    }
                    else
                    {
                        // With an empty list nothing is selected, but UpdatePredefinedList still
                        // runs so the pane's predefined XML is cleared.
                        item = null;
                    }

                    UpdatePredefinedList( item, true );
                }
            }
        }

        private void btnPredefDown_Click( object sender, EventArgs e )
        {
            SwapListItems( +1 );
        }

        private void btnPredefUp_Click( object sender, EventArgs e )
        {
            SwapListItems( -1 );
        }

        /// <summary>
        /// Moves the selected setting by swapping the tags and sub-item texts of two neighbouring
        /// items, not the items themselves, so column 0 numbering stays correct. The bounds check
        /// ignores moves past either end. Example: index 0 with offset -1 gives idxSwap2 = -1, and
        /// nothing happens.
        /// </summary>
        private void SwapListItems( int offset )
        {
            if ( listPredefinedSettings.SelectedIndices.Count == 1 )
            {
                ListView.ListViewItemCollection items = listPredefinedSettings.Items;

                int idxSwap1 = listPredefinedSettings.SelectedIndices[ 0 ];
                int idxSwap2 = idxSwap1 + offset;
                if ( idxSwap1 >= 0 && idxSwap2 >= 0 && idxSwap1 < items.Count && idxSwap2 < items.Count )
                {
                    // Do the actual swap
                    ListViewItem item1 = items[ idxSwap1 ];
                    ListViewItem item2 = items[ idxSwap2 ];

                    // Swap all sub items
                    object tmp = item1.Tag;
                    item1.Tag = item2.Tag;
                    item2.Tag = tmp;

                    string text = item1.SubItems[ 1 ].Text;
                    item1.SubItems[ 1 ].Text = item2.SubItems[ 1 ].Text;
                    item2.SubItems[ 1 ].Text = text;

                    text = item1.SubItems[ 2 ].Text;
                    item1.SubItems[ 2 ].Text = item2.SubItems[ 2 ].Text;
                    item2.SubItems[ 2 ].Text = text;

                    text = item1.SubItems[ 3 ].Text;
                    item1.SubItems[ 3 ].Text = item2.SubItems[ 3 ].Text;
                    item2.SubItems[ 3 ].Text = text;

                    // Both items get new tags, so their disabled or active look is recomputed from
                    // the swapped data.
                    RenderPredefinedSettingBasedOnDisabledState( item1 );
                    RenderPredefinedSettingBasedOnDisabledState( item2 );

                    // item2 now holds the moved setting, so it becomes the selected item. Columns
                    // are not resized because only texts were exchanged.
                    UpdatePredefinedList( item2, false );
                }
            }
        }

        /// <summary>
        /// Every change to the predefined list passes through here. It selects and focuses the
        /// given item (null selects nothing), optionally resizes columns to their headers,
        /// refreshes the button states and regenerates the pane XML, so editPane.PredefinedSettings
        /// follows the list order.
        /// </summary>
        private void UpdatePredefinedList( ListViewItem lvi, bool resize )
        {
            if ( lvi != null )
            {
                lvi.Selected = true;
                lvi.Focused = true;
            }

            if ( resize ) listPredefinedSettings.AutoResizeColumns( ColumnHeaderAutoResizeStyle.HeaderSize );

            listPredefinedSettings.Focus();

            HandlePredefinedButtonState();

            CreatePredefinedSettingsXmlForIni();
        }

        /// <summary>
        /// An empty list gives an empty string rather than an empty &lt;predefined/&gt; root.
        /// </summary>
        private void CreatePredefinedSettingsXmlForIni()
        {
            if ( listPredefinedSettings.Items.Count == 0 )
            {
                editPane.PredefinedSettings = string.Empty;
                return;
            }

            XmlDocument document = new XmlDocument();
            // With no resolver set, the document resolves no external resources while loading.
            document.XmlResolver = null;
            document.LoadXml( "<predefined/>" );

            // Each tag element is deep-imported because it belongs to another document. Example:
            // two items give a <predefined> root with their two elements as children in list
            // order.
            foreach ( ListViewItem item in listPredefinedSettings.Items )
            {
                document.DocumentElement.AppendChild( document.ImportNode( item.Tag as XmlElement, true ) );
            }

            editPane.PredefinedSettings = document.OuterXml;
        }

        #endregion

        #region Predefined settings context menu

        /// <summary>
        /// Builds the Activate/Deactivate context menu. Opening is cancelled when nothing is
        /// selected. State comes from each item's ForeColor compared with DisabledColor. If all
        /// selected items are active, only Deactivate is enabled; if all are inactive, only
        /// Activate; a mix enables both. In read-only mode the list gets no menu.
        /// </summary>
        private void InitializePredefinedSettingsContextMenu() {
            enableDisableMenu = new ContextMenuStrip();
            enableDisableMenu.ShowImageMargin = enableDisableMenu.ShowCheckMargin = false;
            enableDisableMenu.Items.Add( "Activate", null, EnableDisablePredefinedSetting );
            enableDisableMenu.Items.Add( "Deactivate", null, EnableDisablePredefinedSetting );
            enableDisableMenu.Opening += ( _, e ) => {
                e.Cancel = listPredefinedSettings.SelectedItems.Count == 0;
                if ( !e.Cancel ) {
                    bool? enable = null;
                    foreach ( ListViewItem item in listPredefinedSettings.SelectedItems ) {
                        if ( !enable.HasValue )
                            enable = item.ForeColor != DisabledColor;
                        else if ( enable != (item.ForeColor != DisabledColor) ) {
                            // Mixed selection found: both entries are enabled and the handler
                            // returns early, skipping the all-same assignments below.
                            enableDisableMenu.Items[ 0 ].Enabled = enableDisableMenu.Items[ 1 ].Enabled = true;
                            return;
                        }
                    }
                    enableDisableMenu.Items[ 0 ].Enabled = !enable.Value;
                    enableDisableMenu.Items[ 1 ].Enabled = enable.Value;
                }
            };
            listPredefinedSettings.ContextMenuStrip = IsPersonalizationReadOnly ? null : enableDisableMenu;
        }

        /// <summary>
        /// The action follows the clicked entry's text. Items already in the target state are
        /// skipped. Each changed item gets disabled="1" set on or removed from its element, is
        /// redrawn, and the pane XML is regenerated.
        /// </summary>
        private void EnableDisablePredefinedSetting( object sender, EventArgs e ) {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if ( item != null && listPredefinedSettings.SelectedItems.Count != 0 ) {
                bool disable = item.Text == "Deactivate";
                foreach ( ListViewItem lvi in listPredefinedSettings.SelectedItems ) {
                    if ( ( lvi.ForeColor == DisabledColor ) != disable ) {
                        XmlElement dom = lvi.Tag as XmlElement;
                        if ( dom != null ) {
                            if ( disable ) {
                                dom.SetAttribute( "disabled", "1" );
                            } else {
                                dom.RemoveAttribute( "disabled" );
                            }

                            RenderPredefinedSettingBasedOnDisabledState( lvi );
                            CreatePredefinedSettingsXmlForIni();
                        }
                    }
                }
            }
        }

        #endregion


        #region Backup-Settings

        /// <summary>
        /// Maps the backup count onto the radio buttons: null selects global, 0 selects none, and
        /// any other value selects override and shows the number.
        /// </summary>
        public void SetBackupDetails( int? backupCount, bool hideFromSelfSupport ) {
            cbHideSelfSupport.Checked = hideFromSelfSupport;

            // TextChanged is detached while the controls are filled, so UpdateBackupCount does not
            // write the loaded value back into the pane. The finally block reattaches it even if
            // filling throws.
            textBackupCount.TextChanged -= BackupCount_Changed;
            try {
                textBackupCount.Text = string.Empty;
                if ( !backupCount.HasValue )
                    rbBackupGlobal.Checked = true;
                else if ( backupCount == 0 )
                    rbBackupNone.Checked = true;
                else {
                    rbBackupOverride.Checked = true;
                    textBackupCount.Text = backupCount.ToString();
                }
            }
            finally {
                textBackupCount.TextChanged += BackupCount_Changed;
            }
        }

        /// <summary>
        /// Typing a count implies an override, so entering the box selects that option and marks
        /// the pane dirty.
        /// </summary>
        private void textBackupCount_Enter( object sender, EventArgs e ) {
            if ( !rbBackupOverride.Checked ) {
                editPane.IsDirty = true;
                rbBackupOverride.Checked = true;
            }
        }

        /// <summary>
        /// By the time this click runs, the clicked radio button is checked. Choosing global or
        /// none clears the count text; override moves focus to the box. The pane value is then
        /// recomputed from the new state.
        /// </summary>
        private void BackupSettings_Click( object sender, EventArgs e ) {
            if ( sender == rbBackupOverride )
                textBackupCount.Focus();
            else
                textBackupCount.Text = string.Empty;
            UpdateBackupCount();
        }

        private void BackupCount_Changed( object sender, EventArgs e ) =>
              UpdateBackupCount();

        /// <summary>
        /// Override text that does not parse, such as "" or "abc", is stored as null, the same as
        /// global. "5" stores 5, and "0" stores 0, the same value as none.
        /// </summary>
        private void UpdateBackupCount() {
            if ( rbBackupGlobal.Checked )
                editPane.BackupCount = null;
            else if ( rbBackupNone.Checked )
                editPane.BackupCount = 0;
            else {
                if ( int.TryParse( textBackupCount.Text, out int nr ) )
                    editPane.BackupCount = nr;
                else
                    editPane.BackupCount = null;
            }
        }

        private void cbHideSelfSupport_Click( object sender, EventArgs e ) =>
            editPane.HideFromSelfSupport = cbHideSelfSupport.Checked;

        #endregion

        #region DirectFlex

        /// <summary>
        /// Fills the DirectFlex tab from a loaded config.
        /// </summary>
        public void SetDirectFlexDetails( bool directFlexEnabled, bool? onlyExportAtLogoff, List<string> directFlexPaths, string appV5PackageGuid, bool thinApp )
        {
            // Set main option to activate DirectFlex
            cbDirectFlex.Checked = directFlexEnabled;

            // Set the export moment
            if ( ! onlyExportAtLogoff.HasValue ) comboFlexExportMoment.SelectedIndex = 0;
            else if ( onlyExportAtLogoff.Value ) comboFlexExportMoment.SelectedIndex = 2;
            else comboFlexExportMoment.SelectedIndex = 1;

            // Set App-V direct flex options
            SetAppV5DirectFlexDetails( appV5PackageGuid );
            SetThinAppDirectFlexDetails( thinApp );

            // Set the direct flex executables
            Image imgNormal = directFlexImageList.Images[ 0 ];
            Image imgX64 = directFlexImageList.Images[ 1 ];

            listDirectFlexExecutables.Items.Clear();
            foreach ( string path in directFlexPaths )
            {
                KryptonListItem item = new KryptonListItem();
                // Only paths starting with "*%ProgramFiles%" (any case) are treated as 32-on-64.
                // They lose the leading "*", get image 1 and Tag "*", and UpdateDirectFlexPaths
                // adds the prefix back. Any other path keeps its full text.
                if ( path.StartsWith( "*%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase ) )
                {
                    item.ShortText = path.Substring( 1 ).Convert();
                    item.Image = imgX64;
                    item.Tag = "*";
                }
                else
                {
                    item.ShortText = path.Convert();
                    item.Image = imgNormal;
                }

                listDirectFlexExecutables.Items.Add( item );
            }

            // Called directly with null arguments to set the Add, Edit and Remove button states
            // for the new list.
            listDirectFlexExecutables_SelectedValueChanged( null, null );

            // Activate UI controls
            btnDirectFlexAdd.Enabled = !IsPersonalizationReadOnly;

            HandleFileBasedUEMDependencies();
        }

        private void SetAppV5DirectFlexDetails( string appV5PackageGuid )
        {
            cbAppV5Support.Checked = ! string.IsNullOrEmpty( appV5PackageGuid );
        }

        private void SetThinAppDirectFlexDetails( bool thinApp )
        {
            cbThinAppSupport.Checked = thinApp;
        }


        /// <summary>
        /// CheckedChanged fires for code-driven changes too. Every change of cbDirectFlex therefore
        /// reaches the pane and reapplies the logon/logoff restriction and the dependent
        /// conditions.
        /// </summary>
        private void cbDirectFlexEnabled_CheckedChanged( object sender, EventArgs e )
        {
            editPane.DirectFlexEnabled = cbDirectFlex.Checked;
            HandleFileBasedUEMDependencies();
            EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled();
            HandleDirectFlexConditionsDependency();
        }

        /// <summary>
        /// Turning DirectFlex on with no executables is undone first, and the add dialog is shown
        /// instead. Adding the first executable there checks cbDirectFlex again. If the list is
        /// still empty, or the user unchecked the box, the user is asked about logon/logoff
        /// processing.
        /// </summary>
        private void cbDirectFlexEnabled_Click( object sender, EventArgs e )
        {
            // Check that at least one direct flex executable is defined
            if ( cbDirectFlex.Checked && listDirectFlexExecutables.Items.Count == 0 )
            {
                // Ask the user to add executables
                cbDirectFlex.Checked = false;
                btnDirectFlexAdd_Click( null, null );

                // If still nothing set, disable the option
                if ( listDirectFlexExecutables.Items.Count == 0 )
                {
                    AskAboutEnablingLogonLogoffProcessing( "As no DirectFlex executables are configured, DirectFlex has been deactivated.\r\n\r\nDo you want to activate config file processing during logon and logoff?" );
                }
            }
            else if ( ! cbDirectFlex.Checked )
            {
                // DirectFlex has been disabled
                AskAboutEnablingLogonLogoffProcessing( "Now that you have deactivated DirectFlex for this config file, do you want to activate config file processing during logon and logoff?" );
            }

            // If DirectFlex is not enabled, also App-V/ThinApp support cannot be enabled
            if ( ! cbDirectFlex.Checked )
            {
                // App-V and ThinApp support depend on DirectFlex, so both are cleared whenever it
                // ends up off.
                if ( cbAppV5Support.Checked )
                {
                    cbAppV5Support.Checked = false;
                }
                if ( cbThinAppSupport.Checked )
                {
                    cbThinAppSupport.Checked = false;
                }
            }
        }

        private void comboFlexExportMoment_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( comboFlexExportMoment.SelectedIndex == 0 ) editPane.OnlyExportAtLogoff = null;
            else if ( comboFlexExportMoment.SelectedIndex == 1 ) editPane.OnlyExportAtLogoff = false;
            else editPane.OnlyExportAtLogoff = true;
        }

        /// <summary>
        /// The checkbox stores only the marker "Auto" or null. On load, any non-empty package GUID
        /// checks it.
        /// </summary>
        private void cbAppV5Support_CheckedChanged( object sender, EventArgs e )
        {
            editPane.AppV5PackageGuid = cbAppV5Support.Checked ? "Auto" : null;
        }

        /// <summary>
        /// Checking App-V succeeds at once if a qualifying executable exists, and then also turns
        /// DirectFlex on. Otherwise at least one executable is required, or the box is unchecked.
        /// EnsureValidAppV5Executable then prompts until a qualifying one exists or the user stops.
        /// </summary>
        private void cbAppV5Support_Click(object sender, EventArgs e)
        {
            if (cbAppV5Support.Checked)
            {
                if (HasValidAppV5Executable())
                {
                    if (! cbDirectFlex.Checked)
                    {
                        cbDirectFlex.Checked = true;
                    }
                    return;
                }

                if (!HasDirectFlexExecutable(cbAppV5Support))
                {
                    return;
                }

                // Ask the user to add executables
                EnsureValidAppV5Executable();
            }
        }

        private void cbThinAppSupport_CheckedChanged(object sender, EventArgs e)
        {
            editPane.ThinApp = cbThinAppSupport.Checked;
        }

        private void cbThinAppSupport_Click(object sender, EventArgs e)
        {
            HandleDirectFlexExecutableLogic(cbThinAppSupport);
        }

        /// <summary>
        /// Checking the box requires at least one executable and then forces DirectFlex on.
        /// Unchecking needs no action here.
        /// </summary>
        private void HandleDirectFlexExecutableLogic(KryptonCheckBox checkBox)
        {
            if (checkBox.Checked)
            {
                if (!HasDirectFlexExecutable(checkBox))
                {
                    return;
                }

                if (!cbDirectFlex.Checked)
                {
                    cbDirectFlex.Checked = true;
                }
            }
        }

        /// <summary>
        /// With an empty list the add dialog is shown. If it is still empty afterwards, the given
        /// checkbox is unchecked and false is returned. A non-empty list returns true without any
        /// dialog.
        /// </summary>
        private bool HasDirectFlexExecutable(KryptonCheckBox checkBox)
        {
            if (listDirectFlexExecutables.Items.Count == 0)
            {
                btnDirectFlexAdd_Click(null, null);

                // If still nothing set, disable the option
                if (listDirectFlexExecutables.Items.Count == 0)
                {
                    checkBox.Checked = false;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An item qualifies if its ShortText is a bare file name ending in .exe, such as
        /// "app.exe", or a path with a 36-character hex-and-hyphen folder followed by \Root\ and an
        /// .exe. "C:\Tools\app.exe" matches neither pattern.
        /// </summary>
        private bool HasValidAppV5Executable()
        {
            foreach (KryptonListItem listItem in listDirectFlexExecutables.Items)
            {
                string exePath = listItem.ShortText;

                if (Regex.IsMatch(exePath, @"^[^\\]+\.exe$", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(exePath, @"^.+\\[0-9a-f\-]{36}\\Root\\.+\.exe$", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Repeats the prompt and add dialog while the user answers Yes and no qualifying
        /// executable exists. The loop also stops when a dialog adds nothing, because the item
        /// count is unchanged. The checkbox finally shows whether a qualifying executable exists.
        /// </summary>
        private void EnsureValidAppV5Executable()
        {
            if (!HasValidAppV5Executable())
            {
                // Ask the user to add executables
                while (AddExeAfterAppVMessage())
                {
                    int itemCount = listDirectFlexExecutables.Items.Count;

                    // App-V is checked only for the add dialog, because btnDirectFlexAdd_Click
                    // reads it to decide on template extraction. Each toggle also writes
                    // AppV5PackageGuid through CheckedChanged.
                    cbAppV5Support.Checked = true;
                    btnDirectFlexAdd_Click(null, null);
                    cbAppV5Support.Checked = false;

                    if (itemCount == listDirectFlexExecutables.Items.Count || HasValidAppV5Executable())
                    {
                        break;
                    }
                }
            }

            cbAppV5Support.Checked = HasValidAppV5Executable();
        }

        private static bool AddExeAfterAppVMessage()
        {
            return MessageBox.Show("App-V 5.x Support can only be activated if at least one DirectFlex executable is configured without a path.\n\nDo you want to add such a DirectFlex executable?",
                "No valid DirectFlex executable configured for App-V 5.x support", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.Yes;
        }

        /// <summary>
        /// In read-only mode all three buttons are disabled. Otherwise Add is always available, and
        /// Edit and Remove need a selected item.
        /// </summary>
        private void listDirectFlexExecutables_SelectedValueChanged( object sender, EventArgs e )
        {
            if (IsPersonalizationReadOnly)
            {
                btnDirectFlexAdd.Enabled =
                    btnDirectFlexEdit.Enabled =
                    btnDirectFlexRemove.Enabled = false;
                return;
            }
            btnDirectFlexAdd.Enabled = true;
            btnDirectFlexEdit.Enabled =
                btnDirectFlexRemove.Enabled = listDirectFlexExecutables.SelectedIndex != -1;
        }

        private void btnDirectFlexAdd_Click( object sender, EventArgs e )
        {
            // Templates are extracted only when App-V support is checked and FlexZip reports that
            // zipping is possible.
            bool extractTemplates = cbAppV5Support.Checked && PredefinedSettings.FlexZip.CanZip;
            using ( DirectFlex.DirectFlexExecutable dlg = new DirectFlex.DirectFlexExecutable( extractTemplates, false ) )
            {
                DialogResult result = dlg.ShowDialog();
                if ( result == DialogResult.OK )
                {
                    KryptonListItem item = new KryptonListItem();
                    // The item is added and selected before it is filled, so
                    // UpdateExecutableListEntry already includes it when it rebuilds the pane
                    // paths.
                    listDirectFlexExecutables.Items.Add( item );
                    listDirectFlexExecutables.SelectedItem = item;

                    UpdateExecutableListEntry( item, dlg );

                    // Adding the very first executable turns DirectFlex on automatically.
                    if ( ! cbDirectFlex.Checked && listDirectFlexExecutables.Items.Count == 1 )
                    {
                        cbDirectFlex.Checked = true;
                    }
                }
                else if ( result == DialogResult.Retry )
                {
                    using ( AppV.AppV5Wizard appVDlg = new AppV.AppV5Wizard( listDirectFlexExecutables, settings.AppV5Path ) )
                    {
                        // Emptiness is captured before the wizard runs because the wizard is
                        // handed the list itself. DirectFlex is auto-enabled only if the list was
                        // empty before and the wizard returned executables.
                        bool directFlexEmpty = listDirectFlexExecutables.Items.Count == 0;
                        if ( appVDlg.ShowDialog() == DialogResult.OK )
                        {
                            editPane.AppV5PackageGuid = "Auto";

                            // Add the App-V executables as DirectFlex executables
                            foreach ( string appvExe in appVDlg.Executables )
                            {
                                KryptonListItem item = new KryptonListItem();
                                item.ShortText = appvExe;
                                item.Tag = null;
                                // Wizard executables are added as plain entries: image 0, no "*"
                                // tag, and their text stored as returned.
                                item.Image = directFlexImageList.Images[ 0 ];
                                listDirectFlexExecutables.Items.Add( item );
                            }

                            UpdateDirectFlexPaths();
                            listDirectFlexExecutables.Refresh();

                            if ( ! cbDirectFlex.Checked & directFlexEmpty && appVDlg.Executables.Count > 0 )
                            {
                                cbDirectFlex.Checked = true;
                            }

                            // Checking the App-V box also raises CheckedChanged, which writes
                            // "Auto" again.
                            SetAppV5DirectFlexDetails( "Auto" );
                        }
                    }
                }
            }
        }

        private void btnDirectFlexEdit_Click( object sender, EventArgs e )
        {
            DirectFlexEdit();
        }

        /// <summary>
        /// Edits the selected executable unless the tab is read-only. The dialog is pre-filled with
        /// the reverted path and the 32-on-64 flag taken from the "*" tag.
        /// </summary>
        private void DirectFlexEdit()
        {
            if (IsPersonalizationReadOnly)
            {
                return;
            }

            KryptonListItem item = listDirectFlexExecutables.SelectedItem as KryptonListItem;
            if (item != null)
            {
                DirectFlex.DirectFlexExecutable dlg = new DirectFlex.DirectFlexExecutable( false, false );
                dlg.Path = item.ShortText.Revert();
                dlg.Is32On64 = item.Tag as string == "*";

                // The dialog is built outside the using block so it can be pre-filled, and using
                // only disposes it.
                using (dlg)
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        UpdateExecutableListEntry(item, dlg);

                        // An edit can turn the only qualifying App-V executable into a
                        // non-qualifying one, so validity is checked again while App-V is on.
                        if (cbAppV5Support.Checked)
                        {
                            EnsureValidAppV5Executable();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the dialog result into the item: 32-on-64 gets image 1 and Tag "*", anything else
        /// gets image 0 and a null tag. The pane paths are then rebuilt and the list redrawn.
        /// </summary>
        private void UpdateExecutableListEntry(KryptonListItem item, DirectFlex.DirectFlexExecutable dlg)
        {
            item.ShortText = dlg.Path.Convert();
            if (dlg.Is32On64)
            {
                item.Image = directFlexImageList.Images[1];
                item.Tag = "*";
            }
            else
            {
                item.Image = directFlexImageList.Images[0];
                item.Tag = null;
            }

            UpdateDirectFlexPaths();
            listDirectFlexExecutables.Refresh();
        }

        private void btnDirectFlexRemove_Click( object sender, EventArgs e )
        {
            KryptonListItem item = listDirectFlexExecutables.SelectedItem as KryptonListItem;
            int idx = listDirectFlexExecutables.SelectedIndex;
            if ( item != null && idx != -1 )
            {
                if ( MessageBox.Show( string.Format( "Remove '{0}' as a DirectFlex executable?", item.ShortText ), "Remove DirectFlex Executable?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) == DialogResult.Yes )
                {
                    // The selection stays at the same index, or moves to the new last item.
                    // Example: with 3 items, removing index 2 gives Min(2, 1) = 1. Removing the
                    // only item gives Min(0, -1) = -1.
                    listDirectFlexExecutables.Items.RemoveAt( idx );
                    idx = Math.Min( idx, listDirectFlexExecutables.Items.Count - 1 );
                    if ( idx != -1 )
                    {
                        listDirectFlexExecutables.SelectedIndex = idx;

                        // After a removal the App-V requirement is checked again, which may prompt
                        // or clear the App-V box.
                        if ( cbAppV5Support.Checked )
                        {
                            EnsureValidAppV5Executable();
                        }
                    }
                    else if ( cbDirectFlex.Checked )
                    {
                        // An empty list switches DirectFlex off together with App-V and ThinApp,
                        // then offers logon/logoff processing instead.
                        cbDirectFlex.Checked = false;

                        if ( cbAppV5Support.Checked )
                        {
                            cbAppV5Support.Checked = false;
                        }
                        if ( cbThinAppSupport.Checked )
                        {
                            cbThinAppSupport.Checked = false;
                        }

                        AskAboutEnablingLogonLogoffProcessing( "As no DirectFlex executables are configured anymore, DirectFlex has been deactivated.\r\n\r\nDo you want to activate config file processing during logon and logoff?" );
                    }
                    
                    // Runs after every confirmed removal, including the one that empties the list,
                    // so the pane never keeps a removed path.
                    UpdateDirectFlexPaths();
                }
            }
        }

        /// <summary>
        /// The logon/logoff checkbox is reset before asking, and the question appears only if its
        /// group box is enabled. The default button is No.
        /// </summary>
        private void AskAboutEnablingLogonLogoffProcessing( string message )
        {
            EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled();

            if ( configFileProcessingGroupBox.Enabled &&
                 MessageBox.Show( message, "Activate config processing during logon and logoff?",
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
            {
                cbProcessDuringLL.Checked = true;
            }
        }

        /// <summary>
        /// Rebuilds the pane's path list in list order. An item tagged "*" with text X becomes "*"
        /// followed by X.Revert(); an untagged item becomes just X.Revert(). This is the inverse of
        /// the prefix handling in SetDirectFlexDetails.
        /// </summary>
        private void UpdateDirectFlexPaths()
        {
            List<string> paths = new List<string>();

            foreach ( object item in listDirectFlexExecutables.Items )
            {
                KryptonListItem li = item as KryptonListItem;
                if ( li != null )
                {
                    paths.Add( string.Format( "{0}{1}", li.Tag as string ?? string.Empty, li.ShortText.Revert() ) );
                }
            }

            editPane.DirectFlexPaths = paths;
        }

        /// <summary>
        /// Does nothing unless the DirectFlex page is part of the navigator. Otherwise it shows
        /// that page and selects the first item whose ShortText exactly equals the converted name,
        /// using a case-sensitive comparison.
        /// </summary>
        private void SelectForValidation( string exeName )
        {
            if ( navigatorEditPane.Pages.Contains( pageDirectFlex ) )
            {
                navigatorEditPane.SelectedPage = pageDirectFlex;

                exeName = exeName.Convert();
                foreach ( object item in listDirectFlexExecutables.Items )
                {
                    KryptonListItem kl = item as KryptonListItem;
                    if ( kl != null && kl.ShortText == exeName )
                    {
                        listDirectFlexExecutables.SelectedItem = kl;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both branches uncheck logon/logoff processing. The checkbox can be used again only while
        /// DirectFlex is off, and a tooltip explains why it is disabled. If the value actually
        /// changes, its CheckedChanged handler updates conditionsConfig and marks the pane dirty.
        /// </summary>
        private void EnforceNoProcessAtLogonLogoffIfDirectFlexEnabled() {
            if ( cbDirectFlex.Checked ) {
                cbProcessDuringLL.Enabled = cbProcessDuringLL.Checked = false;
                toolTipWrapper.Set( cbProcessDuringLL, @"This setting is not available when DirectFlex is active." );
            }
            else {
                cbProcessDuringLL.Enabled = true;
                cbProcessDuringLL.Checked = false;
                toolTipWrapper.Clear( cbProcessDuringLL );
            }
        }

        #endregion DirectFlex

        #region Advanced

        /// <summary>
        /// Fills the advanced tab. Only the large-files text box has its TextChanged detached while
        /// filling, and the finally block reattaches it.
        /// </summary>
        internal void SetAdvancedDetails(
                bool isOsSpecific,
                int maxFileSize,
                int maxFileAge,
                bool isUserEnvAlwaysSupported,
                Conditions.ConditionsConfig conditionsConfig ) {
            try {
                textSkipLargeFiles.TextChanged -= txtSkipLargeFiles_TextChanged;

                // The conditions object is stored before the checkbox is set, because a change of
                // cbProcessDuringLL.Checked writes straight into this field.
                this.conditionsConfig = conditionsConfig;

                cbProcessDuringLL.Checked = conditionsConfig.ProcessAtLogonAndLogoff;

                // A size or age of 0 or less leaves the option unchecked with an empty text box; a
                // positive value checks it and shows the number.
                cbSkipLargeFiles.Checked = maxFileSize > 0;
                textSkipLargeFiles.Text = cbSkipLargeFiles.Checked ? maxFileSize.ToString() : string.Empty;

                cbSkipOldFiles.Checked = maxFileAge > 0;
                textSkipOldFiles.Text = cbSkipOldFiles.Checked ? maxFileAge.ToString() : string.Empty;

                cbOsSpecific.Checked = isOsSpecific;

                // The user-environment choice is shown and set only for the Enterprise edition;
                // otherwise the group's visibility is left as it is.
                if ( Edition.IsEnterprise ) {
                    groupBoxUserEnvOnlyForDirectFlex.Visible = true;
                    if ( isUserEnvAlwaysSupported )
                        rbUserEnvAlwaysSupported.Checked = true;
                    else
                        rbUserEnvOnlyForDirectFlex.Checked = true;
                }
            }
            finally {
                textSkipLargeFiles.TextChanged += txtSkipLargeFiles_TextChanged;
            }
        }

        /// <summary>
        /// Writes into the conditions object from SetAdvancedDetails and flags the pane as changed.
        /// </summary>
        private void cbProcessDuringLL_CheckedChanged( object sender, EventArgs e ) {
            conditionsConfig.ProcessAtLogonAndLogoff = cbProcessDuringLL.Checked;
            editPane.IsDirty = true;
        }

        private void cbOsSpecific_Click( object sender, EventArgs e ) =>
            editPane.IsOsSpecific = cbOsSpecific.Checked;

        private void rbFileBasedUserEnvSettings_Click( object sender, EventArgs e ) {
            editPane.IsUserEnvAlwaysSupported = rbUserEnvAlwaysSupported.Checked;
            HandleFileBasedUEMDependencies();
        }

        /// <summary>
        /// Typing a size implies the limit is wanted, so entering the box checks the option and
        /// marks the pane dirty.
        /// </summary>
        private void txtSkipLargeFiles_Enter( object sender, EventArgs e ) {
            if ( !cbSkipLargeFiles.Checked ) {
                editPane.IsDirty = true;
                cbSkipLargeFiles.Checked = true;
            }
        }

        private void txtSkipLargeFiles_TextChanged( object sender, EventArgs e ) =>
            UpdateMaxFileSize();

        /// <summary>
        /// Same pattern as the backup radio buttons: checking moves focus to the size box,
        /// unchecking clears its text, and the pane value is recomputed in both cases.
        /// </summary>
        private void cbSkipLargeFiles_Click( object sender, EventArgs e ) {
            if ( cbSkipLargeFiles.Checked ) {
                textSkipLargeFiles.Focus();
            }
            else {
                textSkipLargeFiles.Text = string.Empty;
            }
            UpdateMaxFileSize();
        }

        #endregion Advanced
    }
}

/*
 * Implements the main window's command handlers and the navigation that ties the ribbon, the
 * config-file tree, the edit pane and the modeless dialogs together. Most commands first give the
 * edit pane a chance to deal with unsaved changes, and go on only when HandleDirtyEditPane returns
 * false. They then open a modal wizard or dialog, and on OK rebuild the tree and reselect the
 * affected file. RefreshAfterConfigChange is the central re-initialisation path after
 * configuration or environment changes: it rebuilds the tabs, tree, ribbon, lockdown state and
 * telemetry, and if the environment grants no access it falls back to other environments. The
 * search and DirectFlex validation windows are single-instance, held in fields that are reset when
 * the window reports itself closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.Admx;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.ProofOfConcept;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.Telemetry;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Renvivan.DEM.TemplateDownload;

namespace Dorbefen.FlexProfiles.ManagementConsole
    {
    public partial class MainForm : KryptonForm
        {
        /// <summary>
        /// Lets other components enable or disable the Save command. commandSave_Execute checks
        /// this flag before saving, so a disabled command also blocks a save that was triggered
        /// without the button.
        /// </summary>
        public void SetSaveCommandState(bool enabled)
            { commandSave.Enabled = enabled; }

        /// <summary>
        /// Does nothing under a lockdown that denies personalization, so callers can use it without
        /// checking lockdown first. The comparison avoids reassigning the ribbon tab when it is
        /// already selected.
        /// </summary>
        public void EnsurePersonalizationTabIsVisible()
            {
            // Make sure "Personalization" tab is visible
            if (lockDown.IsLockedDown && !lockDown.AllowPersonalization)
                return;
            if (kryptonRibbon.SelectedTab != ribbonTabPersonalization)
                kryptonRibbon.SelectedTab = ribbonTabPersonalization;
            }

        /// <summary>
        /// Closing the form goes through the normal form-closing path rather than ending the
        /// process directly.
        /// </summary>
        private void commandExit_Execute(object sender, EventArgs e)
            { this.Close(); }

        /// <summary>
        /// Opens the template download dialog for the folder or file selected in the tree, then
        /// reloads the tree so the result can be selected.
        /// </summary>
        private void commandDownloadTemplate_Execute(object sender, EventArgs e)
            {
            // The deprecation warning appears only on the first use, because the flag is cleared
            // right after the message box.
            if (displayTemplateDownloadDeprecationMessage) {
                MessageBox.Show("This feature has been deprecated and will be removed from the product in the future.\r\n\r\nPlease refer to the product documentation for more details.",
                                "Download Configuration Templates", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                displayTemplateDownloadDeprecationMessage = false;
                }
            // With no tree selection there is no target path, so the command disables itself
            // instead of opening the dialog.
            if (iniTree.HasSelection()) {
                if (!editPane.HandleDirtyEditPane()) {
                // The relative path of the selected item is resolved against the General root or
                // the Silos root, depending on which tree it belongs to.
                string selectedFilePath = Path.Combine(iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath, iniTree.GetRelativePathForSelectedItem());
                using (TemplateDownloadForm templateDownload = new TemplateDownloadForm(selectedFilePath, settings, treeImageList))
                    {
                    // The dialog reports at most one result that is used here: a saved template
                    // file takes precedence over a newly created folder.
                    if (templateDownload.ShowDialog() == DialogResult.OK)
                        {
                        // Template was saved?
                        if (templateDownload.FirstSavedTemplate != null)
                            {
                            // Reload the tree and select the new file
                            InitializeIniTree();
                            // InitializeIniTree must run before selection so that the new file
                            // exists as a tree node.
                            SelectIniTreeFile(templateDownload.FirstSavedTemplate);
                            }
                        else if (templateDownload.CreatedFolder != null)
                            {
                            // No Template was saved, but a folder was created
                            InitializeIniTree();
                            // Invent a filename that won't exist (Guid)
                            SelectIniTreeFile(Path.Combine(templateDownload.CreatedFolder, Guid.NewGuid().ToString()));
                            }
                        }
                    }
                }
                }
            else
            {
                // Disable menu item 
                commandDownloadTemplate.Enabled = false;
            }
            }

        /// <summary>
        /// Runs the config-file creation wizard against the selected tree location, then records
        /// telemetry, reloads the tree and selects the new file.
        /// </summary>
        private void commandCreateFlexConfig_Execute(object sender, EventArgs e)
            {
            // As with template download, a missing selection disables the command rather than
            // showing an error.
            if (iniTree.HasSelection())
                {
                if (!editPane.HandleDirtyEditPane())
                {
                // Example: with an item selected in the Silos tree at relative path "Apps\Office",
                // the wizard receives SilosPath combined with "Apps\Office".
                string selectedFilePath = Path.Combine(iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath, iniTree.GetRelativePathForSelectedItem());
                // The wizard is given the binary settings definitions and their manager, together
                // with the image list, so it can build its own view of the settings. The using
                // block disposes it whatever the dialog result.
                using (IniCreationWizard.IniCreationWizardForm wizard = new IniCreationWizard.IniCreationWizardForm(DefinedBinarySettings, selectedFilePath, BinarySettingsManager, settings, treeImageList))
                    {
                    if (wizard.ShowDialog() == DialogResult.OK)
                        {
                        // Telemetry, tree reload and selection happen only on OK, so a cancelled
                        // wizard leaves the tree untouched.
                        TelemetryManager.TrackCreate();
                        InitializeIniTree();
                        SelectIniTreeFile(wizard.FileName);
                        // An initial version snapshot is taken only when version history is on and
                        // the wizard started from a template; files created from scratch get no
                        // version here.
                        if (settings.VersionHistory && wizard.IsTemplateUsed)
                            {
                            // The fourth argument, named isPreMarker in commandSave_Execute, is
                            // false here.
                            FileVersionCreator fileVersionCreator = new FileVersionCreator(settings.RootPath,
                                                                                           wizard.FileName,
                                                                                           settings.MaxVersions,
                                                                                           false);
                            fileVersionCreator.CreateVersion("", false);
                            }
                        }
                    }
                }
                }
            else
            {
                // Disable menu item 
                commandCreateFlexConfig.Enabled = false;
            }
            }

        /// <summary>
        /// Saves the edit pane and, when version history is enabled, stores a version of the saved
        /// file.
        /// </summary>
        private void commandSave_Execute(object sender, EventArgs e)
            {
            // Stays null when version history is off, which the later null check uses to skip
            // versioning.
            FileVersionCreator fileVersionCreator = null;
            if (settings.VersionHistory)
                {
                // The version creator is built before editPane.Save runs, with isPreMarker set.
                fileVersionCreator = new FileVersionCreator(settings.RootPath,
                                                            editPane.FileName,
                                                            settings.MaxVersions,
                                                            isPreMarker: true);
                }
            // Re-checked here because the handler can be reached while the command is disabled; in
            // that case nothing is saved, tracked or versioned.
            if (commandSave.Enabled)
                {
                editPane.Save();
                TelemetryManager.TrackUpdate();
                if (fileVersionCreator != null)
                    {
                    // Runs only after a successful Save call returns; if Save throws, no version
                    // is created.
                    fileVersionCreator.CreateVersion("", isPostMarker: false);
                    }
                // Called after the version is written, so the version history view can include the
                // new entry.
                HandleVersionHistory();
                }
            }

        /// <summary>
        /// Manual tree refresh, allowed only when the edit pane has no unsaved changes to lose.
        /// </summary>
        private void commandRefreshTree_Execute(object sender, EventArgs e)
            {
            if (!editPane.HandleDirtyEditPane())
                {
                // After the reload the old selection may no longer exist, so the create command's
                // enabled state is re-evaluated.
                ReloadTree();
                commandCreateFlexConfig.Enabled = iniTree.HasSelection();
                }
            }

        /// <summary>
        /// Rebuilds the tree while keeping the edit pane on the file it was showing.
        /// </summary>
        private void ReloadTree()
            {
            // Uses wall-clock time since the last completed reload. Example: a second call 150 ms
            // after the first gives 150, which is not greater than 200, so the call is ignored.
            TimeSpan timeSpan = DateTime.Now - lastReloadTime;
            if (timeSpan.TotalMilliseconds > 200) // Ignore reload attempts occuring within 200ms to avoid duplicate reloads
                {
                // Captured before InitializeIniTree, which rebuilds the nodes, so the file can be
                // reselected afterwards.
                string fileName = editPane.FileName;
                InitializeIniTree();
                // Workaround for "highlighting not visible" after tree save
                treeViewFind.Refresh();
                // A null file name means no file was open, so there is nothing to reselect and the
                // edit pane is left as it is.
                if (fileName != null)
                    {
                    // SelectIniTreeFile returns False if file has gone. We want to hide the Edit Pane in this case.
                    if (!SelectIniTreeFile(fileName))
                        editPane.Visible = false;
                    }
                // Set only when a reload actually ran, so ignored calls do not extend the 200 ms
                // window.
                lastReloadTime = DateTime.Now;
                }
            }

        /// <summary>
        /// Rebuilds the edit pane's tab list from the feature settings. Import/Export is always
        /// added first and Information always last.
        /// </summary>
        private void SetupTabs()
            {
            // Clearing first lets this run repeatedly, for example after each configuration
            // change, without duplicating pages.
            navigatorEditPane.Pages.Clear();
            // Import/Export
            navigatorEditPane.Pages.Add(pageImportExport);
            // Profile cleanup
            if (settings.ProfileCleanupTab)
                navigatorEditPane.Pages.Add(pageProfileCleanup);
            // Predefined
            if (settings.PredefinedSettingsTab)
                navigatorEditPane.Pages.Add(pagePredefinedSettings);
            // Backups
            if (settings.BackupsTab)
                navigatorEditPane.Pages.Add(pageBackups);
            // DirectFlex
            if (settings.DirectFlexTab)
                {
                // The App-V checkbox follows the AppV5Support setting, while the ThinApp checkbox
                // is always shown whenever the DirectFlex tab is present.
                navigatorEditPane.Pages.Add(pageDirectFlex);
                // Visibility must be set before the layout below, which places the checkboxes from
                // the same setting.
                cbAppV5Support.Visible = settings.AppV5Support;
                // Only ThinApp is shown unconditionally, so it is always counted in checkboxCount.
                cbThinAppSupport.Visible = true;

                // Layout the AppV and Thin App checkboxes to not overlap
                int checkboxCount = (settings.AppV5Support ? 1 : 0) + 1;
                // The checkboxes share a fixed 780-pixel row, split evenly between the visible
                // checkboxes.
                int totalWidth = 780;
                // Example: with App-V support on, checkboxCount is 2, so boxWidth is 390; App-V
                // sits at left 8 and ThinApp at 398. With it off, ThinApp sits at 8.
                int boxWidth = totalWidth / checkboxCount;

                // Starting offset of the first visible checkbox; it advances by one box width for
                // each checkbox placed before ThinApp.
                int cbLeft = 8;
                // The App-V checkbox is positioned only when it is visible, so ThinApp takes the
                // first slot otherwise.
                if (settings.AppV5Support)
                    {
                    // Placed in the first slot, before cbLeft is advanced for ThinApp.
                    cbAppV5Support.Left = cbLeft;
                    // Advancing here puts ThinApp in the second half of the 780-pixel row.
                    cbLeft += boxWidth;
                    }
                // Always set, so ThinApp lands in slot one or slot two depending on App-V support.
                cbThinAppSupport.Left = cbLeft;
                }
            // The DirectFlex ribbon group is shown or hidden together with the tab, including when
            // the tab is turned off.
            groupDirectFlex.Visible = settings.DirectFlexTab;
            // Advanced
            if (settings.AdvancedTab)
                navigatorEditPane.Pages.Add(pageAdvanced);
            // Conditions
            if (settings.ConditionsTab)
                navigatorEditPane.Pages.Add(pageConditions);
            // File-based UEM
            if (settings.UserEnvironmentTab)
                navigatorEditPane.Pages.Add(pageFileBasedUEM);
            // Information
            navigatorEditPane.Pages.Add(pageInformation);
            }

        /// <summary>
        /// The settings dialog opens only if unsaved edits were handled. RefreshAfterConfigChange
        /// runs only on OK, thanks to short-circuit evaluation.
        /// </summary>
        private void commandConfigure_Click(object sender, System.EventArgs e)
            {
            if (!editPane.HandleDirtyEditPane() &&
                settings.ShowDialog() == DialogResult.OK)
                RefreshAfterConfigChange();
            }

        /// <summary>
        /// Runs the proof-of-concept wizard against the General path. On OK it refreshes the tree
        /// and brings the user to the first root node.
        /// </summary>
        private void commandEasyStart_Execute(object sender, System.EventArgs e)
            {
            // The wizard is disposed by the using block whether or not it returned OK.
            using (PoCWizard wizard = new PoCWizard(settings.GeneralPath))
                {
                // Show proof of concept wizard
                if (wizard.ShowDialog() == DialogResult.OK)
                    {
                    // Reload ini tree
                    commandRefreshTree_Execute(null, null);
                    // Ensure "Personalization" tab is visible
                    EnsurePersonalizationTabIsVisible();
                    // Expand first node and select
                    if (treeViewIni.Nodes.Count > 0)
                        {
                        // Only the first root node is expanded and selected; any other root nodes
                        // are left as they were.
                        TreeNode node = treeViewIni.Nodes[0];
                        // ExpandAll opens every descendant, not just the direct children, so the
                        // whole first branch is visible.
                        node.ExpandAll();
                        // EnsureVisible scrolls the tree so the node is on screen before it is
                        // selected.
                        node.EnsureVisible();
                        // Setting SelectedNode raises the tree's selection handling, which loads
                        // whatever the node represents.
                        treeViewIni.SelectedNode = node;
                        // Moves keyboard focus to the tree so the selection highlight is visible.
                        treeViewIni.Select();
                        }
                    }
                }
            }

        /// <summary>
        /// Opens the administration guide in the default browser through the shell. The query
        /// string carries the current tick count, which differs on each call, and the application's
        /// product version.
        /// </summary>
        private void commandAdminGuide_Click(object sender, EventArgs e)
            { Process.Start(String.Format("https://renvivan.link/DEM{0}AG?cb={1}&v={2}", "2606", DateTime.Now.Ticks, Application.ProductVersion)); }

        /// <summary>
        /// Opens the environment configuration dialog and updates environment-related commands from
        /// the resulting environment count.
        /// </summary>
        private void commandConfigureEnvironments_Execute(object sender, EventArgs e)
            {
            // Guarded like other commands so that unsaved edits are handled before environments
            // can change.
            if (!editPane.HandleDirtyEditPane())
                {
                // The dialog works on the shared settings object, so its changes are visible here
                // once it returns.
                using (Environments.ConfigureEnvironments dialog = new Environments.ConfigureEnvironments(settings))
                    {
                    // Command states and the initial environment switch are updated only when the
                    // dialog returns OK.
                    if (dialog.ShowDialog() == DialogResult.OK)
                        {
                        // Enable commands, depending on whether there is more than one environment
                        commandImport.Enabled = commandSwitchEnvironment.Enabled = settings.EnvironmentCount > 1;
                        // If no environment is already selected, switch to it.
                        if (settings.SelectedEnvironment == null)
                            {
                            // Used when the dialog leaves no environment selected. Refresh and
                            // title update happen only if the switch reports success.
                            if (settings.SwitchEnvironment())
                                {
                                // The whole UI is re-initialised for the newly selected
                                // environment.
                                RefreshAfterConfigChange();
                                // Runs after the refresh, which may itself have switched to
                                // another environment.
                                SetTitleBarForEnvironment();
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Switches to another environment and re-initialises the UI for it.
        /// </summary>
        private void commandSwitchEnvironment_Execute(object sender, EventArgs e)
            {
            // The cheap state checks come first, so the unsaved-changes handling and the switch
            // itself run only when the command is actually available.
            if (commandSwitchEnvironment.Enabled           && 
                menuItemSwitchEnvironment.Visible          && 
                !editPane.HandleDirtyEditPane()            &&
                settings.SwitchEnvironment())
                {
                // Refresh and title update happen only after SwitchEnvironment returns true.
                RefreshAfterConfigChange();
                // Title is updated after the refresh, so it reflects the environment that the
                // refresh settled on.
                SetTitleBarForEnvironment();
                }
            }

        /// <summary>
        /// Re-initialises the window for the current configuration and returns true on success. If
        /// lockdown leaves no usable feature, it retries in other environments while more than one
        /// exists and a switch succeeds, and otherwise returns whatever Exit returns.
        /// </summary>
        private bool RefreshAfterConfigChange()
            {
            // The search dialog is closed first because its results belong to the old
            // configuration.
            CloseSearchDialog();
            // Each pass rebuilds everything for the currently selected environment; a pass that
            // ends without returning true tries the next environment.
            do
                {
                // The current page and ribbon tab are remembered before SetupTabs and
                // SetupRibbonTabs change them, so they can be restored afterwards.
                KryptonPage selectedPage = navigatorMain.SelectedPage;
                // Paired with the page above; both must be non-null for the earlier selection to
                // be restored.
                KryptonRibbonTab selectedTab = kryptonRibbon.SelectedTab;

                // Order matters: tabs, then tree, then ribbon, so that later steps see the rebuilt
                // tab pages and tree.
                SetupTabs();
                // Keeps the open file selected if it still exists after the reload.
                ReloadTree();
                // The create command needs a tree selection, so it is re-evaluated after the
                // reload.
                commandCreateFlexConfig.Enabled = iniTree.HasSelection();
                // The ribbon tabs are rebuilt here, which can hide the tab captured before the
                // rebuild.
                SetupRibbonTabs();

                // Statically pin this location to the FlexRepository subfolder of the GPO share
                FlexRepositoryFolder = Path.Combine(settings.GeneralPath, "FlexRepository");

                // Clear the GPO object cache to avoid stale data 
                ClearGpoCache();

                // We want to hide as much UI as possible if no feature is available, but only try once
                if (!lockDown.IsLockedDown || HandleLockdown())
                    {
                    // A null tab, or one hidden by the rebuilt ribbon, means the previous
                    // selection cannot be restored, so Personalization becomes the target page
                    // instead.
                    if (selectedTab == null || !selectedTab.Visible)
                        {
                        // This fallback replaces only the page; selectedTab is still null or
                        // hidden at this point.
                        selectedPage = pagePersonalization; // Tabs had changed, pick "Personalization" page in that case
                        // Under a lockdown without personalization there is no fallback page, so
                        // nothing is restored.
                        if (lockDown.IsLockedDown && !lockDown.AllowPersonalization)
                            selectedPage = null;
                        }
                    // The selection is restored only when both the tab and the page are known.
                    if (selectedTab != null && selectedPage != null)
                        { 
                        // The tab is selected before the page so the navigator shows the page
                        // under the right tab.
                        kryptonRibbon.SelectedTab = selectedTab;
                        // Restores the page captured before the rebuild, or the Personalization
                        // fallback.
                        navigatorMain.SelectedPage = selectedPage;
                        // The selection handler is invoked directly so that page-specific
                        // initialisation runs even if SelectedPage did not change.
                        navigatorMain_Selected(navigatorMain, new KryptonPageEventArgs(selectedPage, 0));
                        }

                    // Parse assignments
                    ParseAssignments(settings.GeneralPath);

                    // Show UI after everything has been loaded
                    ShowUI();

                    // Lookup Licensing and CEIP Usage Metrics setting
                    LicenseDialog.ShowIfRequired(settings.GeneralPath, lockDown.IsLockedDown);
                    // An empty or null share id is treated as telemetry being off for this
                    // configuration share.
                    string newConfigShareId = CeipOptIn.GetConfigShareId(settings.GeneralPath, lockDown.IsLockedDown);
                    // Telemetry is processed when either the new share or the previous one had it
                    // enabled. Example: switching from an enabled share to one without an id still
                    // calls Process once, then leaves the timer stopped.
                    if(isCeipEnabledForPreviousConfigShare || !String.IsNullOrEmpty(newConfigShareId))
                    {
                        // The timer is stopped before processing so no tick can run against the
                        // old share during the update.
                        timerForTelemetry.Stop();
                        // Updates the telemetry manager
                        telemetryManager.Process(settings, newConfigShareId, sessionStartTime, false);
                        // The timer is restarted only when the new share has an id.
                        if(!String.IsNullOrEmpty(newConfigShareId))
                            timerForTelemetry.Start();
                        // Remembered for the next refresh, which uses it to decide whether to
                        // process a share that now has no id.
                        isCeipEnabledForPreviousConfigShare = !String.IsNullOrEmpty(newConfigShareId);
                    }
                    // The success path returns from inside the loop, so further environment
                    // switches happen only after a lockdown failure.
                    return true;
                    } 
                else
                    {
                    // The UI is hidden before the message so that no features stay reachable in an
                    // environment that grants none.
                    HideUI();
                    MessageBox.Show("Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features in this environment." +
                                    "\r\n\r\nPlease select another environment.", "Renvivan Dynamic Environment Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                // If we get here, something went wrong. If multiple environments are defined, switch to another one
                } while (settings.EnvironmentCount > 1 && settings.SwitchEnvironment());
            // Exit
            return Exit();
            }

        /// <summary>
        /// Opens the helpdesk support tool editor for a fixed file name under the root path, or
        /// reports why the file cannot be edited.
        /// </summary>
        private void commandSupportTool_Execute(object sender, EventArgs e)
            {
            // The file name is fixed and resolved against RootPath, not against the General path.
            String configFilePath = Path.Combine(settings.RootPath, "Dorbefen Flex+ Helpdesk Support Tool.xml");
            // Constructing ConfigFile sets IsValid and ErrorMessage, which decide between editing
            // and error reporting.
            HelpdeskSupportTool.ConfigFile configFile = new HelpdeskSupportTool.ConfigFile(configFilePath);
            // The dialog opens only for a valid file; otherwise the parse error is shown together
            // with the file path.
            if (configFile.IsValid)
                {
                // Modal dialog, disposed by the using statement once it closes.
                using (HelpdeskSupportTool.HelpdeskSupportDialog dialog = new HelpdeskSupportTool.HelpdeskSupportDialog(configFile))
                    dialog.ShowDialog();
                }
            else
                {
                // The ErrorMessage reported by ConfigFile is included so the user can see what
                // failed.
                MessageBox.Show(String.Format("File '{0}' is in a format that cannot be edited using the Management Console.\r\n\r\nError details: '{1}'.", configFilePath, configFile.ErrorMessage),
                                "Error processing Helpdesk Support Tool configuration file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        /// <summary>
        /// Shows the license dialog on demand, passing the lockdown state as
        /// RefreshAfterConfigChange does for ShowIfRequired.
        /// </summary>
        private void commandLicense_Execute(object sender, EventArgs e)
            { LicenseDialog.Show(settings.GeneralPath, lockDown.IsLockedDown); }

        /// <summary>
        /// Modal About box, disposed when it closes.
        /// </summary>
        private void commandAbout_Execute(object sender, EventArgs e)
            {
            // The using block disposes the form after ShowDialog returns.
            using (AboutBox box = new AboutBox())
                box.ShowDialog();
            }

        /// <summary>
        /// The clicked ribbon button is passed to the edit pane; a sender that is not a ribbon
        /// group button arrives as null through the as cast.
        /// </summary>
        private void btnProfileBrowsing_Click(object sender, EventArgs e)
            { editPane.SetProfileInfo(sender as KryptonRibbonGroupButton); }

        /// <summary>
        /// Validates every config file: the window is shown or reused first, then ValidateAll runs
        /// on it.
        /// </summary>
        private void commandValidateDirectFlex_Execute(object sender, EventArgs e)
            {
            // Must run before ValidateAll, because it guarantees that the directFlexValidation
            // field is not null.
            ShowDirectFlexValidationWindow();
            // Runs on the window that ShowDirectFlexValidationWindow just guaranteed to exist.
            directFlexValidation.ValidateAll();
            }

        /// <summary>
        /// Keeps at most one validation window: a window that reports IsClosed is released and
        /// recreated, and an open one is brought to the front.
        /// </summary>
        private void ShowDirectFlexValidationWindow()
            {
            // A window the user has closed can still be referenced here, so IsClosed decides
            // whether it can be reused.
            if (directFlexValidation != null && directFlexValidation.IsClosed)
                {
                // Close is called on the closed window before the reference is dropped.
                directFlexValidation.Close();
                // Clearing the field makes the next check create a fresh window.
                directFlexValidation = null;
                }
            // True both on first use and after a closed window was released above.
            if (directFlexValidation == null)
                {
                // The window is modeless and owned by this form, receiving the shared settings.
                directFlexValidation = new DirectFlexValidation(this, settings);
                // Show, not ShowDialog, so the main window stays usable while validation runs.
                directFlexValidation.Show();
                }
            else
                directFlexValidation.BringToFront();
            }

        /// <summary>
        /// Closes and forgets the validation window if one exists; safe to call when none was ever
        /// opened.
        /// </summary>
        private void CloseDirectFlexValidationWindow()
            {
            // Nothing to do when no window was created.
            if (directFlexValidation != null)
                {
                // Closed before the reference is dropped, so no window is left open without a
                // reference.
                directFlexValidation.Close();
                // Clearing the field lets the next show create a new window.
                directFlexValidation = null;
                }
            }

        /// <summary>
        /// Prepares the DirectFlex validation context menu each time it opens, adding an entry for
        /// the current tree selection when the edit pane is hidden.
        /// </summary>
        private void menuDirectFlexValidation_Opening(object sender, System.ComponentModel.CancelEventArgs e)
            {
           // Hidden by default, and shown again only when a usable selection is found below.
           menuItemDirectFlexSelected.Visible = false;

            // Display silo items in context menu?
            menuItemDirectFlexGeneral.Visible = menuItemDirectFlexSilo.Visible = settings.SiloSupport;
            // Entry for selected tree node?
            if (iniTree.HasSelection() && !editPane.Visible)
                {
                // An empty relative path produces no entry.
                String relativePath = iniTree.GetRelativePathForSelectedItem();
                // Without a relative path there is nothing to name in the menu text or to
                // validate.
                if (!String.IsNullOrEmpty(relativePath))
                    {
                    // A path with a backslash is a nested folder, and its last segment is shown. A
                    // top-level path is labelled "Silo" when it is in the Silos tree, and "Folder"
                    // otherwise.
                    string selectItemInTree = "Folder";
                    // Example: "Apps\Office" becomes "Office" with the label Folder, giving
                    // "Validate Config Files in Folder 'Office'".
                    if (relativePath.Contains(@"\")) 
                        relativePath = Path.GetFileName(relativePath);
                    else
                        if (!iniTree.IsSelectedItemInGeneralTree())
                        selectItemInTree = "Silo";

                    // Add a menu item for the current selection
                    menuItemDirectFlexSelected.Text = String.Format("Validate Config Files in {0} '{1}'", selectItemInTree, relativePath);
                    // Made visible only after its text and tag are set for the current selection.
                    menuItemDirectFlexSelected.Visible = true;
                    // The tag holds the full path, which menuItemDirectFlex_Click passes to
                    // PerformDirectFlexValidation.
                    menuItemDirectFlexSelected.Tag = Path.Combine((iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath), iniTree.GetRelativePathForSelectedItem());
            }
                }
            }

        /// <summary>
        /// The clicked item's tag decides what is validated; a null tag does nothing.
        /// </summary>
        private void menuItemDirectFlex_Click(object sender, EventArgs e)
            { PerformDirectFlexValidation(Utilities.GetMenuItemTag(sender)); }

        /// <summary>
        /// Dispatches a validation request: "All", "General" and "Silo" select whole scopes, and
        /// any other non-null string is validated as a path.
        /// </summary>
        private void PerformDirectFlexValidation(String path)
            {
            // A null path returns without opening the validation window.
            if (path != null)
                {
                // The window is guaranteed to exist before one of the validation methods is called
                // on it.
                ShowDirectFlexValidationWindow();
                // String equality is case-sensitive here, so only these exact values select the
                // whole-scope validations.
                if (path == "All")
                    directFlexValidation.ValidateAll();
                else
                if (path == "General")
                    directFlexValidation.ValidateGeneral();
                else
                if (path == "Silo")
                    directFlexValidation.ValidateSilos();
                else
                    directFlexValidation.ValidatePath(path);
                }
            }

        /// <summary>
        /// Shows the Easy Start group only when the node has no children and zipping is available.
        /// It does nothing while locked down.
        /// </summary>
        private void DetermineEasyStartState(TreeNode node)
            {
            // Under lockdown the check is skipped entirely, so the group keeps whatever visibility
            // it had.
            if (!lockDown.IsLockedDown) // Don't call if locked, as we may access .ZIP files!
                if (ribbonGroupEasyStart.Visible != (node.Nodes.Count == 0 && FlexZip.CanZip))
                    {
                    // Toggling is correct here because the enclosing condition ensures the current
                    // visibility differs from the target.
                    ribbonGroupEasyStart.Visible = !ribbonGroupEasyStart.Visible;

                    // And hide/show the application migration tab
                    ribbonTabApplicationMigration.Hide();
                    // Evaluated only when the Easy Start visibility actually changed; otherwise
                    // the migration tab is left untouched.
                    if (settings.ApplicationMigrationFeature)
                        ribbonTabApplicationMigration.Show();
                    }
            }

        #region ADMX-based Settings

        /// <summary>
        /// Opens the ADMX template browser on a folder under FlexRepositoryFolder, creating the
        /// folder if needed, and clears the GPO cache afterwards.
        /// </summary>
        private void ManageAdmxTemplates_Click(object sender, EventArgs e)
            {
            // Declared outside the try so the folder computed inside can be passed to the browser
            // after it.
            string folder;
            // Assigned from the category tree before the browser opens and passed to it.
            Dictionary<string, int> referenceDictionary;

            // Path building and folder creation share one handler, so any failure shows the
            // message and returns without opening the browser.
            try
                {
                // FlexRepositoryFolder is set in RefreshAfterConfigChange from the General path.
                folder = Path.Combine(FlexRepositoryFolder, "ADMX Templates");

                // CreateDirectory is called only when the folder is missing.
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                }
            catch (Exception ex)
                {
                // The exception's message is shown to the user instead of being rethrown.
                MessageBox.Show($"Error creating directory:\r\n\r\n{ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here means the browser never opens on a missing folder.
                return;
                }

            // The loader is obtained after the folder exists; its category tree and template
            // factory feed the browser.
            GpoLoader gpoLoader = GetGpoLoader();

            // Computed from the loader's category tree and handed to the browser together with its
            // template factory.
            referenceDictionary = AdmxReferences.GetReferences(gpoLoader.TreeOfCategories);
            
            // The browser works in the folder prepared above and is disposed after it closes.
            using (TemplateBrowser form = new TemplateBrowser(gpoLoader.TemplateFactory, referenceDictionary, folder))
                _ = form.ShowDialog();

            // The cache is cleared after the browser closes, whatever its result, so later loads
            // do not reuse data from before any changes made there.
            ClearGpoCache();
            }

        /// <summary>
        /// Opens the global configuration dialog for the feature folder stored in the Configure
        /// Feature command's tag, and refreshes the list on OK.
        /// </summary>
        private void ConfigureFeature_Click(object sender, EventArgs e)
            {
            // Taken from the command's tag; a missing or non-string tag gives null.
            string path;

            // Assigned one of two dialog types below, so it is typed as their common base.
            GlobalConfigBase dialog;

            // Reading the tag and creating the folder share one handler; an empty path returns
            // from inside the try without a message.
            try
                {
                // The as cast yields null for a non-string tag, which the next check treats like
                // an empty path.
                path = commandConfigureFeature.Tag as string;

                // Empty or null ends the handler silently, before any directory is touched.
                if (string.IsNullOrEmpty(path))
                    return;

                // The folder is created on demand so the dialog always has a location to work in.
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                }
            catch (Exception ex)
                {
                // Same error reporting as for the ADMX folder.
                MessageBox.Show($"Error creating directory:\r\n\r\n{ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here means no dialog is created.
                return;
                }

            // The folder decides which dialog type is used: application blocking, or privilege
            // elevation otherwise.
            if (GlobalConfigBase.IsApplicationBlocking(path))
                dialog = new ApplicationBlockingGlobalConfigDialog(path);

            else
                dialog = new PrivilegeElevationGlobalConfigDialog(path);

            // The using statement disposes whichever dialog was created. The SelectList result is
            // discarded.
            using (dialog)
                if (dialog.ShowDialog() == DialogResult.OK)
                    _ = SelectList(false);
            }

        #endregion

        #region Search

        /// <summary>
        /// Opens or reuses the single modeless search dialog, once unsaved edits have been handled.
        /// </summary>
        private void commandSearch_Click(object sender, EventArgs e)
            {
            // Nothing happens while the edit pane reports unsaved changes that were not resolved.
            if (!editPane.HandleDirtyEditPane())
                {
                // Close the search dialog if it can no longer execute a search
                if (searchDialog != null && searchDialog.IsClosed)
                    {
                    // A closed dialog is closed and dropped so it can be replaced.
                    searchDialog.Close();
                    // Clearing the field makes the next check create a fresh dialog.
                    searchDialog = null;
                    }
                // True on first use and after a closed dialog was discarded above.
                if (searchDialog == null)
                    {
                    // The dialog receives this form, the settings and the lockdown state.
                    searchDialog = new SearchDialog(this, settings, lockDown);
                    // Modeless, so the user can keep working in the main window while searching.
                    searchDialog.Show();
                    }
                else
                    searchDialog.BringToFront();
                }
            }

        /// <summary>
        /// Closes and forgets the search dialog; RefreshAfterConfigChange calls it so results from
        /// an old configuration are discarded.
        /// </summary>
        private void CloseSearchDialog()
            {
            // No-op when no search dialog was created.
            if (searchDialog != null)
                {
                // Close is called before the reference is dropped.
                searchDialog.Close();
                // Clearing the field lets commandSearch_Click create a new dialog next time.
                searchDialog = null;
                }
            }

        /// <summary>
        /// Maps the section where a search hit was found to an edit pane page, falling back to
        /// Import/Export.
        /// </summary>
        private void SelectPersonalizationTab(string foundIn)
            {
            // Initial fallback before the map is consulted.
            KryptonPage selectedpage = pageImportExport;
            // Select tab in personalization tree
            try
                {
                // Find section name in list
                if (personalizationTabMap == null)
                    personalizationTabMap = new Dictionary<string, KryptonPage>()
                        {
                        { "Import/Export", pageImportExport        },
                        { "Profile Cleanup", pageProfileCleanup    },
                        { "Predefined Settings", pagePredefinedSettings },
                        { "Backups", pageBackups                   },
                        { "DirectFlex", pageDirectFlex             },
                        { "Advanced", pageAdvanced                 },
                        { "Conditions", pageConditions             },
                        { "User Environment", pageFileBasedUEM     },
                        { "Information", pageInformation           },
                        { "Name", pageImportExport                 },
                        { "Title", pageInformation                 },
                        { "Description", pageInformation           },
                        { "Comments", pageInformation              },
                        { "Version History", pageVersionHistory    }
                        };
                // A missing key, or a page hidden by the current tab settings, falls back to
                // Import/Export. Example: "Title" maps to the Information page; "Backups" with the
                // Backups tab off gives Import/Export.
                if (!personalizationTabMap.TryGetValue(foundIn, out selectedpage) || !selectedpage.Visible)
                    selectedpage = pageImportExport;
                // Any exception from the lookup or selection is swallowed, leaving the current
                // page unchanged.
                navigatorEditPane.SelectedPage = selectedpage;
                }
            catch (Exception)
                {
                }
            }
        // This function follows the user's selection of a search result and takes them to the selected
        // setting, loading the associated config file, setting, or whatever needed to show it.
        public void SelectSearchHit(string group, string item, string foundIn, string version1, string version2)
            {
            // Null group or item ignores the request.
            if (group != null && item != null)
                {
                // A search hit is followed only after any unsaved edits have been dealt with.
                if (!editPane.HandleDirtyEditPane())
                    {
                    // Condition sets, migration entries and environment settings are selected by
                    // file name without extension. Personalization hits use the full item path.
                    String itemName = Path.GetFileNameWithoutExtension(item);
                    // Both personalization groups are handled the same way, because the tree
                    // resolves General and Silos items itself.
                    if (group == "Personalization" || group == "Personalization (Silos)")
                        {
                        // The Personalization ribbon tab is selected before the file, so the tree
                        // is on screen when selection runs.
                        kryptonRibbon.SelectedTab = ribbonTabPersonalization;
                        // Try to select the item and tab in the personalization ini tree
                        bool fileExists = iniTree.SelectFile(item);
                        // Select tree tab if the item was found
                        SelectPersonalizationTab(foundIn);
                        // Version selection is attempted only when the file was found and the
                        // version history list exists.
                        if (fileExists && foundIn == "Version History" && versionHistory != null)
                            versionHistory.SelectVersions(version1, version2);
                        }
                    else
                    if (group == "Condition Sets")
                        {
                        // Switching the ribbon tab first makes the info pane show condition sets
                        // before the file is selected.
                        kryptonRibbon.SelectedTab = ribbonTabConditionSets;
                        // Select the condition set if it exists
                        infoPane.SelectFile(itemName, version1, version2);
                        }
                    else
                    if (group == "Application Migration")
                        {
                        // Migration entries use the same info pane selection as condition sets,
                        // under their own ribbon tab.
                        kryptonRibbon.SelectedTab = ribbonTabApplicationMigration;
                        // Select the condition set (migration source) if it exists
                        infoPane.SelectFile(itemName, version1, version2);
                        }
                    // Select the User Environment settings
                    else
                    if (SearchOrchestrator.UserEnvironmentSettings.ContainsKey(group))
                        {
                        // Groups present in the UserEnvironmentSettings map select the User
                        // Environment tab, and the map gives the node key to look for.
                        kryptonRibbon.SelectedTab = ribbonTabUserEnvironment;
                        // The map value is the node key searched for in the User Environment tree
                        // below.
                        string tabName = SearchOrchestrator.UserEnvironmentSettings[group];
                        // Nodes.Find matches node keys, not display text, and the true argument
                        // searches the whole tree.
                        TreeNode[] nodes = treeViewUserEnv.Nodes.Find(tabName, true);
                        // Only an exact single match is acted on; zero or several matches leave
                        // the selection unchanged.
                        if (nodes.Length == 1)
                            {
                            // Selecting the node switches the info pane to that setting type
                            // before the file is selected.
                            treeViewUserEnv.SelectedNode = nodes[0];
                            // A version-history hit on a global Config.xml opens the global
                            // configuration dialog with the two versions preselected, instead of
                            // selecting the file directly.
                            if (item.EndsWith(@"\Global\Config.xml", StringComparison.InvariantCultureIgnoreCase) && foundIn == "Version History")
                                {
                                // The dialog is opened on the folder that contains Config.xml, the
                                // same way ConfigureFeature_Click uses its folder.
                                string folder = Path.GetDirectoryName(item);
                                // One of two dialog types, chosen from the folder as in
                                // ConfigureFeature_Click.
                                GlobalConfigBase dialog;

                                // The folder decides between the application blocking and
                                // privilege elevation dialogs.
                                if (GlobalConfigBase.IsApplicationBlocking(folder))
                                    dialog = new ApplicationBlockingGlobalConfigDialog(folder);

                                else
                                    dialog = new PrivilegeElevationGlobalConfigDialog(folder);

                                // The using block disposes the dialog after it closes.
                                using (dialog)
                                    {
                                    // The versions are selected before the dialog is shown
                                    // modally, so it opens with them already selected.
                                    dialog.SelectVersionHistory(version1, version2);
                                    // ShowDialog blocks until the user closes the dialog; its
                                    // result is not used.
                                    dialog.ShowDialog();
                                    }
                                // Runs once the modal dialog has closed, still passing both
                                // versions to the info pane.
                                if (foundIn == "Version History")
                                    infoPane.SelectFile(itemName, version1, version2);
                                }
                            else
                                infoPane.SelectFile(itemName, version1, version2);
                            }
                        }
                    // Select the computer environment settings
                    else
                    if (SearchOrchestrator.ComputerEnvironmentSettings.ContainsKey(group))
                        {
                        // Computer environment hits follow the same key lookup as user environment
                        // hits, without the global configuration case.
                        kryptonRibbon.SelectedTab = ribbonTabComputerEnvironment;
                        // The map value is the node key searched for in the Computer Environment
                        // tree.
                        string tabName = SearchOrchestrator.ComputerEnvironmentSettings[group];
                        // The true argument searches the whole tree for nodes with this key.
                        TreeNode[] nodes = treeViewComputerEnv.Nodes.Find(tabName, true);
                        // As for user environment, only an exact single match is used.
                        if (nodes.Length == 1)
                            {
                            // The node is selected before the info pane selects the file.
                            treeViewComputerEnv.SelectedNode = nodes[0];
                            // Both version arguments are passed through to the info pane.
                            infoPane.SelectFile(itemName, version1, version2);
                            }
                        }
                    // Select the Agent Configuration settings
                    else
                    if (SearchOrchestrator.AgentConfigurationSettings.ContainsKey(group))
                        {
                        // Agent configuration nodes are matched by display text against the group
                        // name, and only among top-level nodes.
                        kryptonRibbon.SelectedTab = ribbonTabAgentConfiguration;
                        // Only direct children of the tree are scanned; nested nodes are not
                        // searched.
                        foreach (TreeNode node in treeViewAgentConfiguration.Nodes)
                            {
                            // Exact text comparison with the group name.
                            if (node.Text == group)
                                {
                                // Selecting the node first puts the info pane in the right
                                // context.
                                treeViewAgentConfiguration.SelectedNode = node;
                                // The file is selected inside the matching node's branch.
                                infoPane.SelectFile(itemName, version1, version2);
                                // The first matching node wins, and the loop stops.
                                break;
                                }
                            }
                        }
                    }
                }
            }

        #endregion

        /// <summary>
        /// One-time setup of personalization page helpers; it also creates the version history list
        /// used by search hits and page selection.
        /// </summary>
        private void InitializePersonalizationTabs()
            {
            // Sets up the context menu used on the Predefined Settings page.
            InitializePredefinedSettingsContextMenu();
            // Applies the helper to the multiline comments box.
            textComments.FixSelectAllForMultilineTextBox();
            // Entering the assignments box moves focus straight to its header label, so the box
            // never keeps keyboard focus.
            rtbAssignments.Enter += (_, __) => { lblAssignmentHeader.Focus(); };

            // Created here so that SelectSearchHit and navigatorEditPane_Selected find a list to
            // work with.
            versionHistory = new VersionHistoryList();
            }

        /// <summary>
        /// Focuses the first control on the newly selected page and runs page-specific updates.
        /// </summary>
        private void navigatorEditPane_Selected(object sender, KryptonPageEventArgs e)
            {
            // The cast assumes each item of this navigator is a KryptonPage.
            Control.ControlCollection controls = ((KryptonPage)e.Item).Controls;
            // Pages without controls are skipped, so Focus is never called on a missing control.
            if (controls.Count > 0)
                controls[0].Focus();

            // Import/Export and Predefined Settings need no extra work when selected.
            if (e.Item == pageImportExport)
                {
                }
            else if (e.Item == pageProfileCleanup)
                {
                // Called with false on page selection; ProfileCleanupContentChanged calls it with
                // true.
                ManageProfileCleanupDependencies(false);
                }
            else if (e.Item == pagePredefinedSettings)
                {
                }
            else if (e.Item == pageInformation)
                UpdateSummaryDetails();
            else if (e.Item == pageVersionHistory && settings.VersionHistory)
                {
                // The restore button tooltip depends on whether the edit pane has unsaved changes,
                // so it is refreshed on each visit.
                versionHistory.HandleRestoreButtonToolTip(editPane.IsDirty);
                // Focus goes to the version list after the first-control focus above, overriding
                // it.
                listVersionHistory.Focus();
                }
            }

            /// <summary>
            /// Only sets a flag; the Import/Export content is not evaluated here for profile
            /// cleanup.
            /// </summary>
            private void ImportExportContentChanged(object sender, EventArgs e)
            {
            // The flag is set on every change and is not cleared in this handler.
            evaluateImportExportContentForProfileCleanup = true;
            }

            /// <summary>
            /// Content changes on the Profile Cleanup page run the dependency handling immediately.
            /// </summary>
            private void ProfileCleanupContentChanged(object sender, EventArgs e)
            {
            // Passes true, unlike the page-selection path, which passes false.
            ManageProfileCleanupDependencies(true);
            }

        /// <summary>
        /// Fills the Information page for a file and refreshes the summary. Under lockdown the path
        /// is shortened so the share location is not shown.
        /// </summary>
        public void SetInformationDetails(String fullName, String title, String description)
            {
            // Assigned one of four forms below, depending on lockdown and the path prefix.
            String location;

            // Without lockdown the full path is shown unchanged.
            if (lockDown.IsLockedDown)
                {
                // Silos are checked before General, case-insensitively. Example: with SilosPath
                // "\\srv\Silos", "\\srv\Silos\App\x.ini" is shown as "Silos\App\x.ini". A path
                // under neither root shows only the file name.
                if (settings.SiloSupport && fullName.StartsWith(settings.SilosPath, StringComparison.InvariantCultureIgnoreCase))
                    location = @"Silos" + fullName.Substring(settings.SilosPath.Length);
                else
                    if (fullName.StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
                    location = @"General" + fullName.Substring(settings.GeneralPath.Length);
                else
                    location = Path.GetFileName(fullName);
                }
            else
                location = fullName;

            // Display location of ini file in 'Location' text block.
            labelInformationIniLocation.Set(location);
            // Title and description are written as given, without any trimming.
            textTitle.Text = title;
            // Set before UpdateSummaryDetails runs, so the summary reflects the new values.
            textDescription.Text = description;
            // Replaces any comments shown for a previously selected file.
            LoadComments(fullName);
            // Runs last so the summary sees the location, title, description and comments just
            // set.
            UpdateSummaryDetails();
            }

        /// <summary>
        /// Shows the Assignments page only for files referenced by at least one assignment, and
        /// removes it otherwise.
        /// </summary>
        public void HandleAssignments(String fullName)
            {
            // No reference means the page is removed if present.
            if (AssignedItems.Contains(fullName))
                {
                // The rendered count drives the header wording. Example: 1 gives "assignment", 0
                // or 3 gives "assignments".
                int count = AssignedItems.RenderOutput(fullName, rtbAssignments);
                // Pluralisation is based on the count returned by RenderOutput.
                lblAssignmentHeader.Text = $"This setting is referenced by the following assignment{(count == 1 ? String.Empty : "s")}:";
                // The page is added at most once, however many files are selected in turn.
                if (!navigatorEditPane.Pages.Contains(pageAssignments))
                    navigatorEditPane.Pages.Add(pageAssignments);
                }
            else
                if (navigatorEditPane.Pages.Contains(pageAssignments))
                navigatorEditPane.Pages.Remove(pageAssignments);
            }

        /// <summary>
        /// Loads the text of the matching .comments XML file into the comments box. The box stays
        /// empty if the file is missing or cannot be read.
        /// </summary>
        private void LoadComments(String fullName)
            {
            // Example: "Office.ini" becomes "Office.comments" in the same folder.
            String commentsFileName = Path.ChangeExtension(fullName, ".comments");

            // Cleared first so comments from a previously shown file never remain when loading
            // fails.
            textComments.Text = String.Empty;
            // Load and parse errors are swallowed, leaving the box empty.
            try
                {
                // A missing comments file is a normal case and simply leaves the box empty.
                if (File.Exists(commentsFileName))
                    {
                    // A null XmlResolver keeps the XML loader from resolving external resources
                    // while reading the file.
                    System.Xml.XmlDocument file = new System.Xml.XmlDocument { XmlResolver = null };
                    // Load throws on malformed XML, which the empty catch turns into an empty
                    // comments box.
                    file.Load(commentsFileName);
                    // All text under the root element is shown, concatenated, without any of the
                    // XML markup.
                    textComments.Text = file.DocumentElement.InnerText;
                    }
                }
            catch
                {}
            }
        }
    }

/*
 * Hosts the main window's ribbon command handlers and the helpers they share. Most commands that
 * change what is shown first ask the edit pane about unsaved edits and go ahead only when
 * HandleDirtyEditPane returns false, then reload the config tree and reselect a file so the view
 * matches disk. RefreshAfterConfigChange is the common path after settings, environment or
 * lockdown changes: it rebuilds the tabs, tree and ribbon, loops through environments until
 * lockdown leaves one usable, and then restores the selection and restarts telemetry. The
 * DirectFlex validation window and the search dialog are single, non-modal instances kept in
 * fields and recreated once closed. Search hits are routed back to the right ribbon tab, tree node
 * and page, and built-in setting references are checked across every config file found under the
 * configured paths.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.UI;
using Microsoft.Win32;
using System.Collections;
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Navigator;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Mainform of the tool.
    /// </summary>
    public partial class MainForm : KryptonForm
	{
        public void SetSaveCommandState(bool enabled)
        {
            // Saving is allowed only when the caller enables it and personalization is not
            // read-only, so a read-only state always wins over the caller's flag.
            this.commandSave.Enabled = enabled && !this.IsPersonalizationReadOnly;
        }

        internal void UpdateEditActionUi(bool canEdit, string itemLabel = null)
        {
            // The edit button reads "Edit" or "View"; its tooltip body is rewritten only when a
            // label is passed, e.g. canEdit false with "file" gives "View the selected file(s).",
            // otherwise the previous body stays.
            string editActionText = canEdit ? "Edit" : "View";
            this.commandEdit.TextLine1 = editActionText;
            this.ribbonGroupButtonEdit.ToolTipTitle = editActionText;
            if (!String.IsNullOrEmpty(itemLabel))
            {
                this.ribbonGroupButtonEdit.ToolTipBody = String.Format("{0} the selected {1}(s).", editActionText, itemLabel);
            }
            // Not being able to edit shows the read-only ribbon group and disables built-in
            // settings validation.
            this.UpdateRibbonReadOnlyStatus(!canEdit);
        }

        internal void UpdateRibbonReadOnlyStatus(bool isReadOnly)
        {
            // The read-only indicator and the validate-built-in-settings command always move in
            // opposite directions.
            this.ribbonGroupReadOnlyStatus.Visible = isReadOnly;
            this.commandValidateBuiltInSettings.Enabled = !isReadOnly;
        }

        public void EnsurePersonalizationTabIsVisible()
        {
            // Under a lockdown that hides personalization the tab is left alone, so callers can
            // invoke this without checking the policy first.
            if (lockDown.IsLockedDown && !lockDown.AllowPersonalization)
            {
                return;
            }

            // Only assigns when the tab differs, so an already selected tab is not reselected.
            if (this.kryptonRibbon.SelectedTab != this.ribbonTabPersonalization)
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabPersonalization;
            }
        }

        #region Commands
		private void commandExit_Execute(object sender, EventArgs e)
		{
			Close();
		}

		private void commandDownloadTemplate_Execute(object sender, EventArgs e)
		{
            // The deprecation warning is shown on every click, before any selection check.
            MessageBox.Show("This feature has been deprecated and will be removed from the product in the next release.", 
                "Download Configuration Templates", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // With nothing selected in the tree the command disables itself instead of opening the
            // dialog.
            if (this.iniTree.HasSelection())
            {
                // A true result from HandleDirtyEditPane means the action must not go ahead; every
                // command in this class proceeds only on false.
                if (this.editPane.HandleDirtyEditPane() == false)
                {
                    // The target folder is the selected item's relative path resolved against the
                    // general root or the silos root, depending on which tree holds the selection.
                    string path = Path.Combine(this.iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath, this.iniTree.GetRelativePathForSelectedItem());
                    using (var dialog = new TemplateDownloadForm(path, settings, this.treeImageList))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // The tree is rebuilt from disk before selecting, so newly saved
                            // templates have nodes to select.
                            if (dialog.FirstSavedTemplate != null)
                            {
                                // Refresh the selected items
                                this.InitializeIniTree();
                                // Only the first saved template is selected even if the dialog
                                // saved several.
                                this.SelectIniTreeFile(dialog.FirstSavedTemplate);
                            }

                            // Even if nothing was saved, somebody might have created a folder with a template. Select that folder.
                            else if (dialog.CreatedFolder != null)
                            {
                                // Refresh the selected items
                                this.InitializeIniTree();
                                //select folder
                                this.SelectIniTreeFile(Path.Combine(dialog.CreatedFolder, Guid.NewGuid().ToString()));
                            }
                        }
                    }
                }

            }
            else
            {
                // Disabling here keeps the ribbon consistent with the empty selection found at
                // click time.
                this.commandDownloadTemplate.Enabled = false;
            }
		}

		private void commandCreateFlexConfig_Execute(object sender, EventArgs e)
		{
            if (this.iniTree.HasSelection())
            {
                if (this.editPane.HandleDirtyEditPane() == false)
                {
                    // Same path resolution as the template download: general or silos root plus
                    // the selected item's relative path.
                    string path = Path.Combine(this.iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath, this.iniTree.GetRelativePathForSelectedItem());
                    using (ManagementConsole.IniCreationWizard.IniCreationWizardForm dialog = new ManagementConsole.IniCreationWizard.IniCreationWizardForm(this.DefinedBinarySettings, path, this.BinarySettingsManager, settings, this.treeImageList))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Telemetry is recorded only when the wizard finishes with OK.
                            TelemetryManager.TrackCreate();

                            //Refresh the selected items
                            this.InitializeIniTree();
                            // The tree is rebuilt first so the file the wizard just wrote can be
                            // found and selected.
                            this.SelectIniTreeFile(dialog.FileName);

                            // An initial version is recorded only when version history is on and
                            // the wizard started from a template; a file built from scratch gets
                            // no version here.
                            if (settings.VersionHistory && dialog.IsTemplateUsed)
                            {
                                // Unlike the save command, the last constructor argument is false
                                // here.
                                FileVersionCreator creator = new FileVersionCreator(settings.RootPath, dialog.FileName, settings.MaxVersions, false);
                                creator.CreateVersion("", false);
                            }
                        }
                    }
                }
            }
            else
            {
                this.commandCreateFlexConfig.Enabled = false;
            }
		}

        void commandSave_Execute(object sender, EventArgs e)
        {
            // The version creator is built before Save runs; a version is recorded only if the
            // save then succeeds.
            FileVersionCreator creator = null;
            if (settings.VersionHistory)
            {
                creator = new FileVersionCreator(settings.RootPath, editPane.FileName, settings.MaxVersions, true);
            }

            // The handler checks the command's own enabled state, so it does nothing while saving
            // is disabled, e.g. for read-only personalization set through SetSaveCommandState.
            if (this.commandSave.Enabled)
            {
                if (this.editPane.Save())
                {
                    TelemetryManager.TrackUpdate();

                    if (creator != null)
                    {
                        creator.CreateVersion("", false);
                    }

                    // Runs after every successful save, whether or not version history is enabled.
                    HandleVersionHistory();
                }
            }
        }

        private void commandRefreshTree_Execute(object sender, EventArgs e)
        {
            // Pending edits must be resolved before reloading, because the reload reselects the
            // edit pane's file from disk.
            if (this.editPane.HandleDirtyEditPane() == false)
            {
                this.ReloadTree();
                // The create command's state follows whether the reload left something selected.
                this.commandCreateFlexConfig.Enabled = this.iniTree.HasSelection();
            }
        }

        private void ReloadTree()
        {
            // Calls arriving within 200 ms of the last completed reload are ignored, e.g. two
            // queued calls 50 ms apart reload once.
            DateTime now = DateTime.Now;

            // Once we were called via queued events.
            if ((now - this.lastReloadTime).TotalMilliseconds > 200)
            {
                // The open file is remembered before the tree is rebuilt so it can be reselected
                // afterwards.
                string selectedFile = this.editPane.FileName;

                this.InitializeIniTree();

                // The find tree is refreshed together with the config tree so both show the same
                // data.
                treeViewFind.Refresh();

                // Refresh the selected items
                if (selectedFile != null && !this.SelectIniTreeFile(selectedFile))
                    this.editPane.Visible = false;

                // The timestamp is taken after the reload finishes, so the 200 ms window starts at
                // the end of the work, not the start.
                this.lastReloadTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Selectively show tabs depending which tabs the user has elected to be shown in Configure | Tab Visibility.
        /// </summary>
        private void SetupTabs()
        {
            // Pages are removed and re-added in a fixed order, so the tab order stays the same
            // whichever optional pages are turned on.
            this.navigatorEditPane.Pages.Clear();

            // Import/Export is added first and Information last, with no setting check, so both
            // are always present.
            this.navigatorEditPane.Pages.Add(this.pageImportExport);

            if (settings.ProfileCleanupTab)
                this.navigatorEditPane.Pages.Add(pageProfileCleanup);

            if (settings.PredefinedSettingsTab)
                this.navigatorEditPane.Pages.Add(this.pagePredefinedSettings);

            if (settings.BackupsTab)
                this.navigatorEditPane.Pages.Add(this.pageBackups);

            if (settings.DirectFlexTab)
            {
                // The DirectFlex page also positions its support check boxes, spacing them evenly
                // across a 780-pixel width.
                this.navigatorEditPane.Pages.Add(this.pageDirectFlex);
                this.cbAppV5Support.Visible = settings.AppV5Support;
                // ThinApp support is always visible on this page, while App-V 5 support depends on
                // its setting.
                this.cbThinAppSupport.Visible = true;

                // Set the visible Left coordinate for the DirectFlex components
                int iShowNewSettings = (settings.AppV5Support ? 1 : 0) + 1;
                // With App-V 5 on there are 2 visible settings, so each gets 390 pixels: App-V 5
                // at Left 8 and ThinApp at 398; with it off ThinApp sits at 8.
                int iPageWidth = 780;
                int spacePerNewFeature = iPageWidth / iShowNewSettings;
                int start = 8; // The initial Left coordinate for the first visible setting
                // Show and set the start for App-V5
                if (settings.AppV5Support)
                {
                    this.cbAppV5Support.Left = start;
                    start += spacePerNewFeature;
                }

                // Show and set the start for ThinApp
                this.cbThinAppSupport.Left = start;
            }

            // The DirectFlex group follows the tab setting even when the tab itself is not added.
            this.groupDirectFlex.Visible = settings.DirectFlexTab;

            if (settings.AdvancedTab)
                this.navigatorEditPane.Pages.Add(this.pageAdvanced);

            if (settings.ConditionsTab)
                this.navigatorEditPane.Pages.Add(this.pageConditions);

            if (settings.UserEnvironmentTab)
                this.navigatorEditPane.Pages.Add(this.pageFileBasedUEM);

            this.navigatorEditPane.Pages.Add(this.pageInformation);
        }

        /// <summary>
		/// Open the configuration dialog.
        /// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void commandConfigure_Click(object sender, EventArgs e)
		{
			// The configuration dialog is opened only once pending edits are resolved, since
			// applying new settings reloads everything.
			if (this.editPane.HandleDirtyEditPane() == false)
			{
				if (settings.ShowDialog() == DialogResult.OK)
				{
                    // Its return value, which can end the application, is not used here.
                    this.RefreshAfterConfigChange();
				}
			}
		}

        /// <summary>
        /// Open the PoC dialog without closing the management console window
        /// </summary>
        private void commandEasyStart_Execute(object sender, EventArgs e)
        {
            // The wizard is given the general config path, and its result is applied by refreshing
            // the tree.
            using (ProofOfConcept.PoCWizard dialog = new ProofOfConcept.PoCWizard(settings.GeneralPath))
    		{
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    //Refresh the selected items
                    commandRefreshTree_Execute(null, null);

                    this.EnsurePersonalizationTabIsVisible();

                    // The first root node is expanded, scrolled into view, selected and focused so
                    // the newly created content is shown at once.
                    if (this.treeViewIni.Nodes.Count > 0)
                    {
                        TreeNode node = this.treeViewIni.Nodes[0];
                        node.ExpandAll();
                        node.EnsureVisible();
                        this.treeViewIni.SelectedNode = node;
                        this.treeViewIni.Select();
                    }
                }
            }
            
        }

        private void commandAdminGuide_Click(object sender, EventArgs e)
        {
            // The help link carries the current tick count and the application version as query
            // values.
            Process.Start(string.Format("https://docs.example/DEM{0}AG?cb={1}&v={2}", "2609", DateTime.Now.Ticks, Application.ProductVersion));
        }

        private void commandConfigureEnvironments_Execute(object sender, EventArgs e)
        {
            // Pending edits must be resolved first because the environment list and the current
            // environment may change.
            if (editPane.HandleDirtyEditPane() == false)
            {
                using (Environments.ConfigureEnvironments dialog = new Environments.ConfigureEnvironments(settings))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Import needs another environment to import from, and switching needs
                        // more than one environment.
                        commandImport.Enabled = CanImportFromAnotherEnvironment();
                        commandSwitchEnvironment.Enabled = settings.EnvironmentCount > 1;
                        // When the current environment no longer exists after editing, another one
                        // is chosen and the console is refreshed and retitled only if that switch
                        // succeeds.
                        if (settings.SelectedEnvironment == null)
                        {
                            if (settings.SwitchEnvironment())
                            {
                                RefreshAfterConfigChange();
                                SetTitleBarForEnvironment();
                            }
                        }
                    }
                }
            }
        }

        private void commandSwitchEnvironment_Execute(object sender, EventArgs e)
        {
            // The handler can be reached while the command is disabled or its menu item is hidden;
            // in either case it does nothing.
            if (!commandSwitchEnvironment.Enabled || !menuItemSwitchEnvironment.Visible)
            {
                return;
            }
            if (editPane.HandleDirtyEditPane())
            {
                return;
            }
            // The console is refreshed and retitled only when a different environment was actually
            // selected.
            if (settings.SwitchEnvironment())
            {
                RefreshAfterConfigChange();
                SetTitleBarForEnvironment();
            }
        }

        /// <summary>
        /// Refreshes the Management Console after a config change (such as an environment change, config change, or lockdown policy change)
        /// </summary>
        bool RefreshAfterConfigChange()
        {
            // The selected page and ribbon tab are captured inside the loop, so after environment
            // switches they belong to the last environment tried.
            KryptonPage selectedPage;
            KryptonRibbonTab selectedTab;
            bool foundUsableEnvironment = false;

            // Save currently selected tab
            CloseSearchDialog();
            // Each pass rebuilds tabs, tree and ribbon for the current environment and stops as
            // soon as lockdown leaves something usable.
            do
            {
                selectedPage = this.navigatorMain.SelectedPage;
                selectedTab = this.kryptonRibbon.SelectedTab;

                //Refresh the selected items
                SetupTabs();
                ReloadTree();
                commandCreateFlexConfig.Enabled = iniTree.HasSelection();
                SetupRibbonTabs();

                // Re-initialize Related Data module's custom controls
                FlexRepositoryFolder = Path.Combine(settings.GeneralPath, "FlexRepository");
                // The ADMX data is tied to the repository folder, which may have just moved with
                // the general path.
                ClearGpoCache();

                // A usable environment is one without lockdown, or one where HandleLockdown
                // returns true.
                if (!lockDown.IsLockedDown || HandleLockdown())
                {
                    foundUsableEnvironment = true;
                    break;
                }

                // If in this environment, we're hiding everything and lock down is enabled, try to switch to another one. Stay in the loop if we successfully 
                // find a usable environment. Otherwise, exit the application if no other environments are available.
                this.HideUI();
                MessageBox.Show("Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features in this environment." +
                    "\r\n\r\nPlease select another environment.", "Renvivan Dynamic Environment Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            while (settings.EnvironmentCount > 1 && settings.SwitchEnvironment());
            if (!foundUsableEnvironment)
            {
                // With no usable environment the refresh ends through Exit, and its result is
                // returned.
                return Exit();
            }

            // Default to the personalization page if the selected tab is no longer visible
            if (selectedTab == null || !selectedTab.Visible)
            {
                selectedPage = this.pagePersonalization;
                if (lockDown.IsLockedDown && !lockDown.AllowPersonalization)
                {
                    selectedPage = null;
                }
            }

            // Restore currently selected tab if it's valid
            if (selectedTab != null && selectedPage != null)
            {
                this.kryptonRibbon.SelectedTab = selectedTab;
                this.navigatorMain.SelectedPage = selectedPage;
                // Setting the page alone may not run the selection logic, so the handler is called
                // directly with the restored page.
                this.navigatorMain_Selected(this.navigatorMain, new KryptonPageEventArgs(selectedPage, 0));
            }

            // Assignments are parsed from the new general path before the UI is shown again.
            ParseAssignments(settings.GeneralPath);
            ShowUI();
            Licensing.LicenseDialog.ShowIfRequired(settings.GeneralPath, lockDown.IsLockedDown);

            // Stop current timer
            string ceipConfigShareId = Telemetry.CeipOptIn.GetConfigShareId(settings.GeneralPath, lockDown.IsLockedDown);
            // Telemetry is processed when the previous config share had it enabled or the new one
            // has an id; e.g. enabled before and empty now stops the timer, processes once and
            // leaves it stopped.
            if (isCeipEnabledForPreviousConfigShare || !String.IsNullOrEmpty(ceipConfigShareId))
            {
                timerForTelemetry.Stop();
                telemetryManager.Process(settings, ceipConfigShareId, sessionStartTime, lockDown.PolicyStateForTelemetry, false);
                if (!String.IsNullOrEmpty(ceipConfigShareId))
                {
                    // The timer restarts only for a share with an id, and the flag records that
                    // for the next refresh.
                    timerForTelemetry.Start();
                    isCeipEnabledForPreviousConfigShare = true;
                }
                else
                {
                    isCeipEnabledForPreviousConfigShare = false;
                }
            }
            // Reaching here means an environment passed the lockdown check.
            return true; // Success
        }

        private void commandSupportTool_Execute(object sender, EventArgs e)
        {
            // The support tool's configuration is a fixed-name XML file in the root path.
            string file = Path.Combine(settings.RootPath, "Dorbefen Flex+ Helpdesk Support Tool.xml");
            var config = new ManagementConsole.HelpdeskSupportTool.ConfigFile(file);
            // Invalid files are not opened; the error names the file and shows the parser's
            // message instead.
            if (config.IsValid)
            {
                using (ManagementConsole.HelpdeskSupportTool.HelpdeskSupportDialog dialog = new ManagementConsole.HelpdeskSupportTool.HelpdeskSupportDialog(config))
                {
                    dialog.ShowDialog();
                }  // using
            }
            else
            {
                MessageBox.Show(
                    string.Format("File '{0}' is in a format that cannot be edited using the Management Console.\r\n\r\nError details: '{1}'.", file, config.ErrorMessage),                    
                    "Error processing Helpdesk Support Tool configuration file",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void commandLicense_Execute(object sender, EventArgs e)
        {
            Licensing.LicenseDialog.Show(settings.GeneralPath, lockDown.IsLockedDown);
        }

        private void commandAbout_Execute(object sender, EventArgs e)
        {
            using (AboutBox dialog = new AboutBox())
            {
                dialog.ShowDialog();
            }
        }

        private void btnProfileBrowsing_Click(object sender, EventArgs e)
        {
            // The sender is cast with as, so anything other than a ribbon group button arrives as
            // null.
            this.editPane.SetProfileInfo(sender as KryptonRibbonGroupButton);
        }

        private void commandValidateBuiltInSettings_Execute(object sender, EventArgs e)
        {
            // The ribbon command reuses the built-in settings validation handler, passing its
            // arguments through.
            ValidateBuiltInSettingsReferences_Click(sender, e);
        }

        /// <summary>
        /// Validate all config files
        /// </summary>
        private void commandValidateDirectFlex_Execute(object sender, EventArgs e)
        {
            // Show window
            ShowDirectFlexValidationWindow();

            // Do validation
            directFlexValidation.ValidateAll();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// One validation window is kept per form: a closed one is disposed and replaced, an open
        /// one is brought forward.
        /// </summary>
        private void ShowDirectFlexValidationWindow()
        {
            // If the window isn't null but its closed, then clear it out first
            if (directFlexValidation != null && directFlexValidation.IsClosed)
            {
                directFlexValidation.Close();
                // A closed form cannot be shown again, so the field is cleared to force a new
                // window.
                directFlexValidation = null; // Clear this out so it can be recreated, since the window was closed
            }

            // The window doesn't exist, create it
            if (directFlexValidation == null)
            {
                // The validation window receives this form and the settings, and the method
                // returns early because a fresh window is already on top.
                directFlexValidation = new DirectFlex.DirectFlexValidation(this, settings);
                directFlexValidation.Show();
                return;
            }

            // Bring the already-created window to the front
            directFlexValidation.BringToFront();
        }

        /// <summary>
        /// Closes the DirectFlex Validation window
        /// </summary>
        private void CloseDirectFlexValidationWindow()
        {
            // Safe to call when no window exists; the field is cleared so the next show creates a
            // new one.
            if (directFlexValidation != null)
            {
                directFlexValidation.Close();
                directFlexValidation = null;
            }
        }

        private void menuDirectFlexValidation_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The selected-item entry starts hidden and is shown only when a config folder is
            // selected and the edit pane is hidden.
            this.menuItemDirectFlexSelected.Visible = false;

            // The general and silo entries appear only with silo support.
            this.menuItemDirectFlexGeneral.Visible = this.menuItemDirectFlexSilo.Visible = settings.SiloSupport;
            if (this.iniTree.HasSelection())
            {
                // We have an item selected. Set its value to be displayed.
                if (!editPane.Visible)
                {
                    // A file open in the edit pane hides the entry, so it targets folders rather
                    // than files.
                    string path = this.iniTree.GetRelativePathForSelectedItem();

                    if (!String.IsNullOrEmpty(path))
                    {

                        // Nested paths show only their last segment and count as a folder, e.g.
                        // "Apps\\Office" shows "Office"; a top-level item is a silo when it is in
                        // the silos tree and a folder otherwise.
                        string kind = "Folder";
                        if (path.Contains("\\"))
                            path = Path.GetFileName(path);
                        else if (!this.iniTree.IsSelectedItemInGeneralTree())
                            kind = "Silo";

                        this.menuItemDirectFlexSelected.Text = String.Format("Validate Config Files in {0} '{1}'", kind, path);
                        this.menuItemDirectFlexSelected.Visible = true;
                        // The tag holds the full path on disk, which the click handler passes on
                        // to validation.
                        this.menuItemDirectFlexSelected.Tag = Path.Combine(this.iniTree.IsSelectedItemInGeneralTree() ? settings.GeneralPath : settings.SilosPath, this.iniTree.GetRelativePathForSelectedItem());
                    }
                }
            }
        }

        private void menuItemDirectFlex_Click(object sender, EventArgs e)
        {
            // The clicked item's tag selects what to validate; a null tag does nothing.
            PerformDirectFlexValidation(Utilities.GetMenuItemTag(sender));
        }

        /// <summary>
        /// Perform DirectFlex validation on the specified path
        /// </summary>
        /// <param name="path"></param>
        private void PerformDirectFlexValidation(string path)
        {
            if (path != null)
            {
                // Show window
                ShowDirectFlexValidationWindow();

                // "All", "General" and "Silo" are keywords for whole trees; any other string is
                // treated as a path.
                if (path == "All")         // Special keyword for all config files (i.e.: both generalPath and SilosPath)
                {
                    directFlexValidation.ValidateAll();
                }
                else if (path == "General")
                {
                    directFlexValidation.ValidateGeneral();
                }
                else if (path == "Silo")
                {
                    directFlexValidation.ValidateSilos();
                }
                else
                {
                    // Validate the path they specified
                    directFlexValidation.ValidatePath(path);
                }
            }
        }

        /// <summary>
        /// Shows the easy start group only if the specified node is empty and the predefined settings can be zipped.
        /// </summary>
        private void DetermineEasyStartState(TreeNode node)
        {
            // Under lockdown the easy start group keeps whatever visibility it already has.
            if (lockDown.IsLockedDown)
            {
                return;
            }

            // Easy start is offered only for an empty node, and only when predefined settings can
            // be zipped.
            bool showEasyStart = (node.Nodes.Count == 0) && PredefinedSettings.FlexZip.CanZip;

            if (this.ribbonGroupEasyStart.Visible != showEasyStart)
            {
                // Visibility is flipped only when it differs from the wanted state, which makes it
                // equal to showEasyStart.
                this.ribbonGroupEasyStart.Visible = !this.ribbonGroupEasyStart.Visible;
                // Whenever the easy start group changes, the application migration tab is hidden
                // and shown again only if that feature is enabled.
                this.ribbonTabApplicationMigration.Hide();

                if (settings.ApplicationMigrationFeature)
                    this.ribbonTabApplicationMigration.Show();
            }
        }

        private void ManageAdmxTemplates_Click(object sender, EventArgs e)
        {
            string templateFolder;

            // Find the ADMX templates folder, and create a directory if it doesn't exist
            try
            {
                // The templates folder lives under the repository folder, which
                // RefreshAfterConfigChange sets from the general path.
                templateFolder = Path.Combine(FlexRepositoryFolder, "ADMX Templates");
                if (!Directory.Exists(templateFolder))
                {
                    Directory.CreateDirectory(templateFolder);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error creating directory:\r\n\r\n{0}", ex.Message),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // When the folder cannot be found or created the browser is not opened.
                return;
            }

			var loader = GetGpoLoader();
			// References are built from the loader's category tree and handed to the browser with
			// the template factory.
			var references = Admx.AdmxReferences.GetReferences(loader.TreeOfCategories);

			// Pop the Template Browser dialog
			using (TemplateBrowser browser = new TemplateBrowser(loader.TemplateFactory, references, templateFolder))
			{
                browser.ShowDialog();
			}	// using

            // The GPO cache is cleared once the browser closes, whatever the dialog result.
            ClearGpoCache();
        }
       
        private void ConfigureFeature_Click(object sender, EventArgs e)
        {
            string path;
            UEM.GlobalConfigBase dialog;
            bool disableSave;

            try
            {
                // The feature's folder comes from the command's tag; a missing or empty tag ends
                // the click quietly.
                path = this.commandConfigureFeature.Tag as string;
                if (String.IsNullOrEmpty(path))
                {
                    return;
                }

                if (!Directory.Exists(path))
                {
                    // The folder is created before the dialog opens, and a failure is reported
                    // without opening it.
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error creating directory:\r\n\r\n{0}", ex.Message),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Pop the appropriate Global Config dialog
            if (UEM.GlobalConfigBase.IsApplicationBlocking(path))
            {
                dialog = new UEM.ApplicationBlockingGlobalConfigDialog(path);
                // Saving is disabled when lockdown does not allow editing the matching feature.
                disableSave = !lockDown.CanEdit(false, "ApplicationBlocking");
            }
            else
            {
                dialog = new UEM.PrivilegeElevationGlobalConfigDialog(path);
                disableSave = !lockDown.CanEdit(false, "PrivilegeElevation");
            } 
            
            dialog.DisableSave = disableSave;
			using (dialog)
			{
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The list is reloaded only after OK, so a cancelled dialog leaves it as it
                    // was.
                    this.SelectList(false);
                }
			}   // using
        }
        #endregion

        private void commandSearch_Click(object sender, EventArgs e)
        {
            // The search dialog is opened only after pending edits are resolved; it is non-modal
            // and follows the same reuse rules as the validation window.
            if (this.editPane.HandleDirtyEditPane() == false)
            {
                // If the window isn't null but its closed, then clear it out first
                if (this.searchDialog != null && this.searchDialog.IsClosed)
                {
                    this.searchDialog.Close();
                    // A closed form cannot be shown again, so the field is cleared to force a new
                    // dialog.
                    this.searchDialog = null; // Clear this out so it can be recreated, since the window was closed
                }

                // The window doesn't exist, create it
                if (this.searchDialog == null)
                {
                    // Search gets this form, the settings and the lockdown state.
                    this.searchDialog = new Search.SearchDialog(this, settings, lockDown);
                    this.searchDialog.Show();
                    return;
                }

                // Bring the already-created window to the front
                this.searchDialog.BringToFront();
            }
        }

        /// <summary>
        /// Closes the Search dialog
        /// </summary>
        private void CloseSearchDialog()
        {
            // Safe to call without an open dialog; clears the field so the next search creates a
            // new one.
            if (this.searchDialog != null)
            {
                this.searchDialog.Close();
                this.searchDialog = null;
            }
        }

        private void SelectPersonalizationTab(string foundIn)
        {
            // Import/Export is the fallback page whenever the hit's location has no mapping or its
            // page is hidden.
            KryptonPage page = this.pageImportExport;

            try
            {
                // The map is built on first use and reused afterwards; several field names share
                // pages, e.g. "Name" opens Import/Export and "Title" opens Information.
                if (personalizationTabMap == null)
                {
                    personalizationTabMap = new Dictionary<string, KryptonPage>()
                    {
                        {"Import/Export",       this.pageImportExport},
                        {"Profile Cleanup",     this.pageProfileCleanup},
                        {"Predefined Settings", this.pagePredefinedSettings},
                        {"Backups",             this.pageBackups},
                        {"DirectFlex",          this.pageDirectFlex},
                        {"Advanced",            this.pageAdvanced},
                        {"Conditions",          this.pageConditions},
                        {"User Environment",    this.pageFileBasedUEM},
                        {"Information",         this.pageInformation},
                        {"Name",                this.pageImportExport},
                        {"Title",               this.pageInformation},
                        {"Description",         this.pageInformation},
                        {"Comments",            this.pageInformation},
                        {"Version History",     this.pageVersionHistory}
                    };
                }

                // A hidden page, e.g. one turned off in tab visibility, is never selected.
                if (!personalizationTabMap.TryGetValue(foundIn, out page) || !page.Visible)
                {
                    page = this.pageImportExport;
                }

                // A null foundIn makes the lookup throw, which is swallowed, leaving the selected
                // page unchanged.
                this.navigatorEditPane.SelectedPage = page;
            }
            catch (Exception)
            {
            }
        }

        public void SelectSearchHit(string group, string item, string foundIn, string version1, string version2)
        {
            // Hits without a group or item are ignored, and pending edits must be resolved before
            // anything is selected.
            if (group == null || item == null)
                return;

            if (this.editPane.HandleDirtyEditPane())
            {
                return;
            }

            // File-name-based panes get the item's name without folder or extension.
            string fileName = Path.GetFileNameWithoutExtension(item);
            // Personalization hits select the file in the config tree, then the page where the
            // text was found.
            if (group == "Personalization" || group == "Personalization (Silos)")
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabPersonalization;
                bool foundFile = this.iniTree.SelectFile(item);

                SelectPersonalizationTab(foundIn);

                // Show version history
                if (foundFile && foundIn == "Version History" && this.versionHistory != null)
                {
                    this.versionHistory.SelectVersions(version1, version2);
                }

                return;
            }

            if (group == "Condition Sets")
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabConditionSets;
                this.infoPane.SelectFile(fileName, version1, version2);
                return;
            }

            if (group == "Application Migration")
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabApplicationMigration;
                this.infoPane.SelectFile(fileName, version1, version2); 
                return;
            }

            // User environment hits map the group to a folder name and search the whole tree for
            // nodes with that key; only exactly one match is selected.
            if (Search.SearchOrchestrator.UserEnvironmentSettings.ContainsKey(group))
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabUserEnvironment;
                string folderName = Search.SearchOrchestrator.UserEnvironmentSettings[group];
                TreeNode[] nodes = this.treeViewUserEnv.Nodes.Find(folderName, true);
                if (nodes.Length == 1)
                {
                    this.treeViewUserEnv.SelectedNode = nodes[0];

                    // A version history hit on a global Config.xml opens that feature's dialog
                    // with the versions preselected, before the info pane is updated.
                    if (item.EndsWith("\\Global\\Config.xml",StringComparison.InvariantCultureIgnoreCase) && foundIn == "Version History")
                    {
                        string path = Path.GetDirectoryName(item);
                        UEM.GlobalConfigBase dialog;
                        if (UEM.GlobalConfigBase.IsApplicationBlocking(path))
                        {
                            dialog = new UEM.ApplicationBlockingGlobalConfigDialog(path);
                        }
                        else
                        {
                            dialog = new UEM.PrivilegeElevationGlobalConfigDialog(path);
                        }
                        using (dialog)
                        {
                            // Show version history for this file
                            dialog.SelectVersionHistory(version1, version2);
                            dialog.ShowDialog();
                        }  // using
                    }    // if foundIn == "Version History"

                    if (foundIn == "Version History")
                    {
                        this.infoPane.SelectFile(fileName, version1, version2);
                        return;
                    }
                    this.infoPane.SelectFile(fileName, version1, version2);
                    return;
                }
            }
            else if (Search.SearchOrchestrator.ComputerEnvironmentSettings.ContainsKey(group))
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabComputerEnvironment;
                string folderName = Search.SearchOrchestrator.ComputerEnvironmentSettings[group];
                TreeNode[] nodes = this.treeViewComputerEnv.Nodes.Find(folderName, true);
                if (nodes.Length == 1)
                {
                    this.treeViewComputerEnv.SelectedNode = nodes[0];
                    this.infoPane.SelectFile(fileName, version1, version2);
                    return;
                }
            }
            else if (Search.SearchOrchestrator.AgentConfigurationSettings.ContainsKey(group))
            {
                this.kryptonRibbon.SelectedTab = this.ribbonTabAgentConfiguration;
                foreach (TreeNode node in this.treeViewAgentConfiguration.Nodes)
                {
                    if (node.Text == group)
                    {
                        this.treeViewAgentConfiguration.SelectedNode = node;
                        this.infoPane.SelectFile(fileName, version1, version2);
                        return;
                    }
                }
            }
        }
        #region Built-in Setting References

        private void ValidateBuiltInSettingsReferences_Click(object sender, EventArgs e)
        {
            // Pending edits must be resolved first, because outdated references may be rewritten
            // in files on disk.
            if (this.editPane.HandleDirtyEditPane())
            {
                return;
            }
            var outdatedSettingReferences = this.GetOutdatedSettingsReferencesWithProgress();
            // A null result ends the command without a message; an empty one reports that nothing
            // was found.
            if (outdatedSettingReferences == null)
            {
                return;
            }
            if (outdatedSettingReferences.Count == 0)
            {
                MessageBox.Show("No config files found with references to outdated built-in settings.", "Built-in Settings References", MessageBoxButtons.OK, MessageBoxIcon.Information);                
                return;
            }
            // Files are updated only when the user answers Yes in the dialog listing them.
            if (this.ShowOutdatedSettingsReferencesDialog(outdatedSettingReferences) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            this.UpdateAllOutdatedSettings(outdatedSettingReferences);
        }

        /// <summary>
        /// Collects all config files from the general path and, with silo support, the silos path, reporting progress while collecting.
        /// </summary>
        private IEnumerable<string> GetAllIniFiles(WinFormHelpers.ProgressDialog progressDialog)
        {
            // The counter lives in the closure and each found file bumps it, so the progress text
            // reads e.g. "... 3 found"; the percentage stays 0.
            int collectedCount = 0;
            var reportFoundFile = new Action(() => progressDialog.ReportProgress(0, String.Format("Collecting config files... {0} found", ++collectedCount)));

            // Both searches run eagerly here, so progress is reported while collecting, not when
            // the result is enumerated.
            var filesFromGeneralPath = EnumerateIniFilesSafe(settings.GeneralPath, reportFoundFile);
            var filesFromSilosPath = settings.SiloSupport ? EnumerateIniFilesSafe(settings.SilosPath, reportFoundFile) : Enumerable.Empty<string>();

            // Paths found under both roots appear once, compared without regard to case; the
            // progress count is taken before this and includes such duplicates.
            return filesFromGeneralPath.Concat(filesFromSilosPath).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        private static IEnumerable<string> EnumerateIniFilesSafe(string path, Action reportFoundFile)
        {
            // A missing or empty root yields no files instead of an error.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return Enumerable.Empty<string>();
            }
            var list = new List<string>();
            EnumerateIniFilesSafe(path, list, reportFoundFile);
            return list;
        }

        private static void EnumerateIniFilesSafe(string directory, ICollection<string> iniFiles, Action reportFoundFile)
        {
            //get files in the current directory
            try
            {
                // Only .ini files in this directory are added; a folder that cannot be read is
                // skipped along with its subtree.
                var files = new DirectoryInfo(directory).GetFiles("*.ini"); // that might generate an exception if we don't have access right
                foreach (var fileInfo in files)
                {
                    iniFiles.Add(Path.Combine(directory, fileInfo.Name));

                    // report the progress by calling the callback
                    reportFoundFile();
                }

                //enumerate subdirectories
                var subdirectories = new DirectoryInfo(directory).GetDirectories();
                foreach (var subdirectory in subdirectories)
                {
                    // Each subdirectory has its own catch, so one unreadable folder does not stop
                    // its siblings.
                    EnumerateIniFilesSafe(Path.Combine(directory, subdirectory.Name), iniFiles, reportFoundFile);
                }
            }
            catch (Exception)
            {
                // ignore directories we are not allowed to access
                return;
            }
        }

        #endregion
    }
}

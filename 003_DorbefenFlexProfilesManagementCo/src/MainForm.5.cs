/*
 * Handles part of the main window's behaviour: it keeps the edit pane's file size and age limits
 * in step with their checkbox and textbox pairs, and routes binary-settings and INI-editor events
 * to the edit pane. It drives the config-file tree (selection, right pane, context menu, keyboard
 * shortcuts) and switches ribbon tabs to their navigator pages. It also builds the user, computer
 * and agent-configuration environment trees. Selecting a node flows into HandleRightPane or
 * SelectAnyEnvironmentList, which load files or folders into editPane or infoPane and decide which
 * ribbon commands are enabled. Shared state such as lockDown, IsPersonalizationReadOnly, settings
 * and the edit pane's dirty flag shapes every step, and the dirty flag is consulted before the
 * config tree may change its selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard;
using static Dorbefen.FlexProfiles.ManagementConsole.Panes.InfoPane;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole;

public partial class MainForm : KryptonForm
{
  #region UpdateMaxFileSize
  /// <summary>
  /// Pushes the size limit into editPane.MaxFileSize. Zero is written both when the checkbox is
  /// cleared and when the text fails int.TryParse, so "250" gives 250 while "", "abc" or a value
  /// above int.MaxValue all give 0.
  /// </summary>
  private void UpdateMaxFileSize()
  {
    if (this.cbSkipLargeFiles.Checked)
    {
      if (int.TryParse(this.textSkipLargeFiles.Text, out var mfs))
      {
        this.editPane.MaxFileSize = mfs;
      }
      else
      {
        this.editPane.MaxFileSize = 0;
      }
    }
    else
    {
      this.editPane.MaxFileSize = 0;
    }
  }

  /// <summary>
  /// Checking moves focus to the age box so a value can be typed right away; unchecking clears the
  /// text. Either way the age is then recalculated from the new checkbox state, which with the box
  /// unchecked always yields 0.
  /// </summary>
  private void cbSkipOldFiles_Click(object sender, EventArgs e)
  {
    if (this.cbSkipOldFiles.Checked)
    {
      this.textSkipOldFiles.Focus();
    }
    else
    {
      this.textSkipOldFiles.Text = string.Empty;
    }

    this.UpdateMaxFileAge();
  }

  /// <summary>
  /// Entering the age box while the checkbox is off opts in implicitly: the pane is marked dirty
  /// and the checkbox turned on, so typing a value here doesn't need a separate click.
  /// </summary>
  private void textSkipOldFiles_Enter(object sender, EventArgs e)
  {
    if (!this.cbSkipOldFiles.Checked)
    {
      this.editPane.IsDirty = true;
      this.cbSkipOldFiles.Checked = true;
    }
  }

  private void textSkipOldFiles_TextChanged(object sender, EventArgs e)
  {
    this.UpdateMaxFileAge();
  }

  /// <summary>
  /// Same rule as UpdateMaxFileSize, applied to editPane.MaxFileAge: checked with "30" gives 30;
  /// unchecked, blank or non-numeric text gives 0.
  /// </summary>
  private void UpdateMaxFileAge()
  {
    if (this.cbSkipOldFiles.Checked)
    {
      if (int.TryParse(this.textSkipOldFiles.Text, out var mfa))
      {
        this.editPane.MaxFileAge = mfa;
      }
      else
      {
        this.editPane.MaxFileAge = 0;
      }
    }
    else
    {
      this.editPane.MaxFileAge = 0;
    }
  }
  #endregion

  /// <summary>
  /// Forwards the current DirectFlex checkbox state to the conditions control's matched/otherwise
  /// combo configuration.
  /// </summary>
  internal void HandleDirectFlexConditionsDependency()
  {
    this.conditions.ConfigureMatchedOtherwiseCombos(this.cbDirectFlex.Checked);
  }

  /// <summary>
  /// Read-only state, DirectFlex mode and tooltip are applied first; then the settings text and
  /// file name are handed over together with the image list shared by the environment trees.
  /// </summary>
  internal void SetFileBasedUEMDetails(string uemSettings, string fullName)
  {
    this.HandleFileBasedUEMDependencies();
    this.fileBasedUemControl.SetUemSettings(uemSettings, fullName, this.anyEnvTreeImageList);
  }

  /// <summary>
  /// The feature is usable when DirectFlex is checked, or in the Enterprise edition when the
  /// 'always supported' user-environment radio button is selected. IsForDirectFlex is only written
  /// in the usable branch, so in the tooltip branch it keeps whatever value it had before.
  /// </summary>
  private void HandleFileBasedUEMDependencies()
  {
    this.fileBasedUemControl.IsReadOnly = IsPersonalizationReadOnly;
    // Example: Enterprise edition, DirectFlex unchecked, radio selected: the tooltip is hidden and
    // IsForDirectFlex is set to false.
    if (this.cbDirectFlex.Checked || (Edition.IsEnterprise && (this.rbUserEnvAlwaysSupported.Checked)))
    {
      this.fileBasedUemControl.HideToolTip();
      this.fileBasedUemControl.IsForDirectFlex = this.cbDirectFlex.Checked;
    }
    else
    {
      this.fileBasedUemControl.ShowToolTip("This feature is only available when DirectFlex is active.");
    }
  }

  #region NumericTextBox_KeyPress
  /// <summary>
  /// Shared KeyPress filter for numeric boxes: digits and backspace (0x08) pass, every other
  /// character is swallowed. A '.' additionally moves focus to the text box stored in the sender's
  /// Tag; if Tag holds no KryptonTextBox the dot is simply dropped.
  /// </summary>
  private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e)
  {
    if (e.KeyChar != 0x08 && !char.IsDigit(e.KeyChar))
    {
      e.Handled = true;

      if (e.KeyChar == '.')
      {
        if (sender is KryptonTextBox tb2 && tb2.Tag is KryptonTextBox tb1)
        {
          tb1.Focus();
        }
      }
    }
  }
  #endregion

  #region Binary Settings

  /// <summary>
  /// Tells the edit pane which IniEditor gained focus; the 'as' cast passes null when the sender
  /// isn't an IniEditor.
  /// </summary>
  private void IniEditorEnter(object? sender, EventArgs e)
  {
    this.editPane.ActivateIniEditor(sender as IniEditor);
  }

  /// <summary>
  /// Counterpart of IniEditorEnter, with the same null behaviour for a non-IniEditor sender.
  /// </summary>
  private void IniEditorLeave(object? sender, EventArgs e)
  {
    this.editPane.DeactivateIniEditor(sender as IniEditor);
  }

  /// <summary>
  /// Three outcomes, checked in order: a pending binary-settings upgrade is performed and nothing
  /// else happens; a single built-in reference is offered for removal instead of opening the
  /// wizard; otherwise the wizard opens.
  /// </summary>
  private void buttonModifyBinarySettings_Click(object sender, EventArgs e)
  {
    // Upgrade bin settings?
    if (this.editPane.MustUpgradeBinarySettings)
    {
      this.editPane.UpgradeBinarySettings();
      return;
    }
    
    // If there's a single built-in setting selected, confirm we want to remove the reference. Parent folder won't
    // exist if it's a built-in setting. We only check for one level... won't be a built-in setting more than 1
    // level deep from Common\... or Templates\...
    if (this.editPane.ConfiguredBinarySettings.Count == 1)
    {
      // Passes for any entry not under Templates\ and for Templates\ entries with exactly two
      // segments (the count is compared as the string "2"). Example: "Common\Office" and
      // "Templates\Office" pass, "Templates\Office\Word" splits into three parts and goes on to
      // the wizard.
      if (!this.editPane.ConfiguredBinarySettings[0].StartsWith(@"Templates\") ||
          string.Equals(this.editPane.ConfiguredBinarySettings[0].Split('\\').Length.ToString(), "2"))
      {
        var settingsPair = this.editPane.ConfiguredBinarySettings[0].Split('\\');
        // Any first segment other than "Common" is labelled as an Application Template.
        var settingsTypeString = settingsPair[0] == "Common"
          ? "Windows Common Setting"
          : "Application Template";

        // Button2 (No) is the default button, so pressing Enter keeps the reference. On Yes the
        // list becomes empty, the pane is marked dirty and the panel rebuilt; either answer
        // returns without opening the wizard.
        if (MessageBox.Show(string.Format("Do you want to remove the reference to the '{0}' {1}?", settingsPair[1], settingsTypeString),
          string.Format("Remove reference to {0}?", settingsTypeString),
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
        {
          this.editPane.ConfiguredBinarySettings = new List<string>();
          this.editPane.IsDirty = true;
          this.editPane.SetBinarySettingsPanel();
        }
        
        return;
      }
    }

    // The wizard gets the defined settings plus the current selection and is disposed by the using
    // block; its selection replaces the configured list only when it closes with OK.
    using (IniCreationWizardForm iniCreationWizardForm = new IniCreationWizardForm(this.DefinedBinarySettings, this.editPane.ConfiguredBinarySettings))
    {
      if (iniCreationWizardForm.ShowDialog() == DialogResult.OK)
      {
        this.editPane.ConfiguredBinarySettings = iniCreationWizardForm.SelectedSettingsForEdit;
        this.editPane.IsDirty = true;
        this.editPane.SetBinarySettingsPanel();
      }
    }
  }

  /// <summary>
  /// Works on ConfiguredBinarySettings[0] and its second path segment without checks, so it expects
  /// exactly one built-in reference of the form "Common\Name" or "Templates\Name" to be configured.
  /// </summary>
  private void ExpandBinarySettings(object? sender, EventArgs e)
  {
    // If there's a single built-in setting selected, confirm we want to expand. Confirming will remove the references and expand the single build in setting.
    
    var settingsPair = this.editPane.ConfiguredBinarySettings[0].Split('\\');
    var settingsTypeString = settingsPair[0] == "Common"
      ? "Windows Common Setting"
      : "Application Template";
    
    // Format slots: {0} newline, {1} setting type, {2} name; "Common\Office" yields "...Do you
    // want to expand the 'Office' Windows Common Setting?". The && short-circuits: expansion runs
    // only after Yes, and references are cleared only when ExpandBinarySettings returns true,
    // otherwise they stay.
    if ((MessageBox.Show(string.Format("Expanding {1}s removes the reference to the built-in definitions.{0}{0}Do you want to expand the '{2}' {1}?", Environment.NewLine,
                         settingsTypeString, settingsPair[1]), string.Format("Expand {0}?", settingsTypeString),
      MessageBoxButtons.YesNo) == DialogResult.Yes) && this.editPane.ExpandBinarySettings(this.wrappedLabelBinarySettings.LabelText))
    {
      this.editPane.ConfiguredBinarySettings = new List<string>();
      this.editPane.IsDirty = true;
      this.editPane.SetBinarySettingsPanel();
    }
  }

  #endregion

  /// <summary>
  /// Renames the selected config node; a node marked disabled gets " (INACTIVE)" appended, so
  /// "Office" becomes "Office (INACTIVE)". With no selection nothing happens.
  /// </summary>
  public void ChangeIniTreeItemTitle(string title)
  {
    TreeNode? node = this.treeViewIni.SelectedNode;
    if (node != null)
    {
      if (IniTree.IsMarkedAsDisabled(node))
      {
        title += " (INACTIVE)";
      }
      node.Text = title;
    }
  }

  private bool SelectIniTreeFile(string fileName)
  {
    return this.iniTree.SelectFile(fileName);
  }

  /// <summary>
  /// Rebuilds the config tree from the general and silos paths with the current lock-down state.
  /// The menu's read-only flag and container menus are set here, and iniTree is stored in the
  /// TreeView's Tag.
  /// </summary>
  private void InitializeIniTree()
  {
    this.treeViewMenu.PersonalizationReadOnly = IsPersonalizationReadOnly;
    this.iniTree.Populate(settings.GeneralPath, settings.SilosPath, this.lockDown.IsLockedDown);
    this.treeViewMenu.InitializeContainerMenus(settings.DirectFlexTab);
    this.treeViewIni.Tag = this.iniTree;
  }

  private void iniTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
  {
    // Prevent the root nodes from collapsing
    e.Cancel = e.Node!.Parent == null;
  }

  /// <summary>
  /// Expansion work is delegated to iniTree before the node opens.
  /// </summary>
  private void iniTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
  {
    this.iniTree.ExpandNode(e.Node);
  }

  private void iniTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
  {
    // Cancel the node change if the currently selected node's edit pane is dirty and not successfully saved.
    e.Cancel = this.editPane.HandleDirtyEditPane();
  }

  private void iniTreeView_AfterSelect(object? sender, TreeViewEventArgs e)
  {
    // Track read (number of Flex refreshes)
    TelemetryManager.TrackRead();
    this.HandleRightPane(e.Node!);
  }

  /// <summary>
  /// Decides what the right side shows for a config-tree node. Nodes whose Tag is a string are
  /// files: retired ones get an explanation in infoPane, others load into editPane. All other nodes
  /// end with both panes hidden.
  /// </summary>
  private void HandleRightPane(TreeNode node)
  {
    var hide = false;

    // Both commands are first reset from the read-only flag, so the branches below can only turn
    // them off, never on.
    this.commandCreateFlexConfig.Enabled =
      this.commandDownloadTemplate.Enabled = !IsPersonalizationReadOnly;
      
    var filePath = node.Tag as string;
    if (filePath != null)
    {
      if (IniTree.IsMarkedAsRetired(node))
      {
        var retiredHint = string.Empty;
        try
        {
          // The invariant culture's full date/time pattern keeps the hint independent of the
          // user's locale.
          retiredHint = string.Format(CultureInfo.InvariantCulture, " since {0:F}", System.IO.File.GetLastWriteTime(filePath));
        }
        catch (Exception)
        {
          // Leave the hint empty if the last write time can't be read.
        }
        this.editPane.Visible = false;
        // {0} is the node text, {1} a newline used twice to form a blank line, {2} the optional "
        // since ..." hint, which stays empty if the write time couldn't be read.
        this.infoPane.Show(string.Format(
          "The '{0}' Flex config file has been retired: it is no longer used to manage settings, and users' '{0}' profile archives and backups will be deleted automatically the next time they log off.{1}{1}" +
          "To delete the '{0}' Flex config file, select 'Delete' from the context menu. Note that if you do so, any remaining '{0}' profile archives or backups from users who have not logged off{2} will not be deleted.",
          node.Text, Environment.NewLine, retiredHint));
      }
      else
      {
        this.infoPane.Hide();

        // If we fail to read an ini, remove the node from the tree.
        if (!this.editPane.Load(filePath))
        {
          MessageBox.Show(
            "Error reading config file. Removing it from tree.",
            "Error reading config file",
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
          // Only the tree node is removed; the file on disk isn't touched by this call.
          node.Remove();
        }
      }
    }
    // General
    else if (!this.lockDown.IsLockedDown && node.Parent == null)
    {
      hide = true;
      if (node.Text == "General")
      {
        this.DetermineEasyStartState(node);
      }
      else
      {
        this.commandCreateFlexConfig.Enabled =
          this.commandDownloadTemplate.Enabled = false;
      }
    }
    // Silos
    else if (!this.lockDown.IsLockedDown && node.Parent.Text == "Silos")
    {
      hide = true;
    }
    else
    {
      // Under lock-down, and for any non-file node outside the cases above, the panes are simply
      // hidden.
      hide = true;
    }

    if (hide)
    {
      this.infoPane.Hide();
      this.editPane.Visible = false;
      this.editPane.HideTitleBar();
    }
  }

  /// <summary>
  /// Used as the tree menu's create callback. HandleDirtyEditPane returns true when the pending
  /// change should block leaving the node, so only on false is the target node selected and the
  /// create command run with null arguments.
  /// </summary>
  private void CreateConfigFile(TreeNode node)
  {
    if (!this.editPane.HandleDirtyEditPane())
    {
      this.treeViewIni.SelectedNode = node;
      this.commandCreateFlexConfig_Execute(null, null);
    }
  }

  /// <summary>
  /// Gives the tree menu its callbacks: validation, right-pane refresh, create, and an on-removed
  /// callback that rebuilds the tree, reselects the given file and hides the editor when that file
  /// can't be found.
  /// </summary>
  private void ShowIniTreeViewMenu(TreeNode node, Point location)
  {
    this.treeViewMenu.Show(settings, IniTree.IsInGeneralTree(node), node, this.treeViewIni, location, this.editPane,
      this.PerformDirectFlexValidation, this.HandleRightPane, this.CreateConfigFile, selectedFile =>
      {
        // On 'Removed' callback.
        this.InitializeIniTree();
        if (!this.SelectIniTreeFile(selectedFile))
        {
          this.editPane.Visible = false;
        }
        // After the rebuild, create stays enabled only if the tree still has a selected node.
        this.commandCreateFlexConfig.Enabled = this.iniTree.HasSelection();
      });
  }

  /// <summary>
  /// Selecting the clicked node goes through BeforeSelect, so a dirty edit pane is handled before
  /// the menu opens. Right-clicks on empty space show nothing.
  /// </summary>
  private void iniTreeView_MouseUp(object sender, MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Right)
    {
      // Select the clicked node
      TreeViewHitTestInfo info = this.treeViewIni.HitTest(e.Location);
      if (info != null && info.Node != null)
      {
        TreeNode node = info.Node;
        Point location = e.Location;
        this.treeViewIni.SelectedNode = node;
        this.ShowIniTreeViewMenu(node, location);
      }
    }
  }

  /// <summary>
  /// The Applications key alone or Shift+F10 opens the menu at the centre of the selected node's
  /// bounds: Left 20, Right 120, Top 40, Bottom 58 give the point (70, 49). F5 without modifiers
  /// refreshes the tree.
  /// </summary>
  private void iniTreeView_KeyUp(object? sender, KeyEventArgs e)
  {
    if ((e.KeyCode == Keys.Apps && e.Modifiers == 0) || (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift))
    {
      var node = this.treeViewIni.SelectedNode;
      if (node != null)
      {
        this.ShowIniTreeViewMenu(node, new Point(node.Bounds.Left + (node.Bounds.Right - node.Bounds.Left) / 2,
          node.Bounds.Top + (node.Bounds.Bottom - node.Bounds.Top) / 2));
      }
    }
    else if (e.KeyCode == Keys.F5 && e.Modifiers == 0)
    {
      this.commandRefreshTree_Execute(null, null);
    }
  }

  /// <summary>
  /// Root folder combined with each environment node's Name to build folder paths. Only MainForm
  /// can assign it, and it is dereferenced with '!', so it must be set before any environment node
  /// is used.
  /// </summary>
  public static string? FlexRepositoryFolder { get; private set; }

  #region Ribbon tab management

  /// <summary>
  /// Registers one handler that maps each ribbon tab to its navigator page and toggles the Where
  /// Used and Feature Configuration buttons per tab.
  /// </summary>
  void InitializeRibbonTabs()
  {
    this.kryptonRibbon.SelectedTabChanged += (_, _) =>
    {
      if (this.kryptonRibbon.SelectedTab == this.ribbonTabPersonalization)
      {
        this.navigatorMain.SelectedPage = this.pagePersonalization;
        this.UpdateRibbonReadOnlyStatus(IsPersonalizationReadOnly);
      }
      else if (this.kryptonRibbon.SelectedTab == this.ribbonTabUserEnvironment)
      {
        this.kryptonRibbonGroupButtonWhereUsed.Hide();
        // Shown on entering this tab; SelectAnyEnvironmentList later narrows it through
        // ManageGlobalConfigurationControlVisibility.
        this.kryptonRibbonGroupButtonFeatureConfiguration.Show();
        this.navigatorMain.SelectedPage = this.pageUserEnvironment;
      }
      else if (this.kryptonRibbon.SelectedTab == this.ribbonTabComputerEnvironment)
      {
        this.kryptonRibbonGroupButtonWhereUsed.Hide();
        this.kryptonRibbonGroupButtonFeatureConfiguration.Hide();
        this.navigatorMain.SelectedPage = this.pageComputerEnvironment;
      }
      else if (this.kryptonRibbon.SelectedTab == this.ribbonTabConditionSets)
      {
        this.UpdateItemTypeSpecificRibbon(this.ribbonTabConditionSets, "Condition Sets", "Condition Set");
        this.kryptonRibbonGroupButtonWhereUsed.Show();
        this.kryptonRibbonGroupButtonFeatureConfiguration.Hide();
        this.navigatorMain.SelectedPage = this.pageConditionSets;
      }
      else if (this.kryptonRibbon.SelectedTab == this.ribbonTabApplicationMigration)
      {
        this.UpdateItemTypeSpecificRibbon(this.ribbonTabApplicationMigration, "Application Migration", "Application Migration");
        this.kryptonRibbonGroupButtonWhereUsed.Hide();
        this.kryptonRibbonGroupButtonFeatureConfiguration.Hide();
        this.navigatorMain.SelectedPage = this.pageApplicationMigration;
      }
      else if (this.kryptonRibbon.SelectedTab == this.ribbonTabAgentConfiguration)
      {
        this.kryptonRibbonGroupButtonWhereUsed.Hide();
        this.kryptonRibbonGroupButtonFeatureConfiguration.Hide();
        this.navigatorMain.SelectedPage = this.pageAgentConfiguration;
      }

      // Leaving Personalization closes the DirectFlex validation window and refreshes the
      // read-only banner.
      if (this.kryptonRibbon.SelectedTab != this.ribbonTabPersonalization)
      {
        this.CloseDirectFlexValidationWindow();
        this.UpdatePersonalizationReadOnlyBanner();
      }
    };
  }

  #endregion

  /// <summary>
  /// Each optional ribbon tab is shown or hidden from its own settings flag; the download button
  /// follows DownloadConfigTemplate.
  /// </summary>
  void SetupRibbonTabs()
  {
    this.btnDownload.Visible = settings.DownloadConfigTemplate;

    if (settings.UserEnvironmentFeature)
    {
      this.ribbonTabUserEnvironment.Show();
    }
    else
    {
      this.ribbonTabUserEnvironment.Hide();
    }
    if (settings.ComputerEnvironmentFeature)
    {
      this.ribbonTabComputerEnvironment.Show();
    }
    else
    {
      this.ribbonTabComputerEnvironment.Hide();
    }
    if (settings.ConditionSetsFeature)
    {
      this.ribbonTabConditionSets.Show();
    }
    else
    {
      this.ribbonTabConditionSets.Hide();
    }
    if (settings.ApplicationMigrationFeature)
    {
      this.ribbonTabApplicationMigration.Show();
    }
    else
    {
      this.ribbonTabApplicationMigration.Hide();
    }
    if (settings.AgentConfigurationFeature)
    {
      this.ribbonTabAgentConfiguration.Show();
    }
    else
    {
      this.ribbonTabAgentConfiguration.Hide();
    }
  }

  /// <summary>
  /// Shared setup for all environment trees: unsorted so nodes keep their insertion order, the
  /// common image list, and no plus/minus glyphs.
  /// </summary>
  void InitializeAnyEnvTree(TreeView anyEnvTree)
  {
    anyEnvTree.Sorted = false;
    anyEnvTree.ImageList = this.anyEnvTreeImageList;
    anyEnvTree.ShowPlusMinus = false;
  }

  #region Computer Env tree setup

  /// <summary>
  /// Each node's Name is the repository sub-folder and Text its caption; lock-down checks only the
  /// last key segment, so "Computer\Settings\Reg" is checked as "Reg".
  /// </summary>
  void InitializeComputerEnvTree()
  {
    this.InitializeAnyEnvTree(this.treeViewComputerEnv);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\ADMX", "ADMX-based Settings", 14);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\EnvVar", "Environment Variables", 2);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\Settings\File", "Files and Folders", 11);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\Horizon", "Horizon Smart Policies", 16);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\Settings\Reg", "Registry Settings", 12);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\Startup", "Startup Tasks", 8);
    this.AddComputerEnvTreeNode(this.treeViewComputerEnv.Nodes, @"Computer\Shutdown", "Shutdown Tasks", 8);

    SetUpAnyEnvTreeEvents(this.treeViewComputerEnv);

    // Subscribed after SetUpAnyEnvTreeEvents made its initial selection, so that first selection
    // doesn't trigger a list load from here.
    this.treeViewComputerEnv.AfterSelect += (_, _) =>
    {
      this.SelectComputerEnvironmentList(true);
    };
  }

  #endregion

  #region Agent Configuration tree setup

  /// <summary>
  /// All three nodes pass lock-down through AllowAgentConfiguration alone. Two share the key
  /// "AgentConfiguration" and so read the same folder; SelectAgentConfigurationList tells them
  /// apart by their Text.
  /// </summary>
  void InitializeAgentConfigurationTree()
  {
    this.InitializeAnyEnvTree(this.treeViewAgentConfiguration);
    this.AddAgentConfigurationTreeNode(this.treeViewAgentConfiguration.Nodes, @"NOAD", "NoAD Mode Configuration", 21);
    this.AddAgentConfigurationTreeNode(this.treeViewAgentConfiguration.Nodes, @"AgentConfiguration", "Computer Environment Configuration", 21);
    this.AddAgentConfigurationTreeNode(this.treeViewAgentConfiguration.Nodes, @"AgentConfiguration", "Dll Injection Exclusions", 21);

    SetUpAnyEnvTreeEvents(this.treeViewAgentConfiguration);

    this.treeViewAgentConfiguration.AfterSelect += (_, _) =>
    {
      this.SelectAgentConfigurationList(true);
    };
  }

  #endregion

  #region User Env tree setup

  void InitializeUserEnvTree()
  {
    InitializeAnyEnvTree(this.treeViewUserEnv);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"ADMX", "ADMX-based Settings", 14);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"AppVolumes", "App Volumes", 20);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"ApplicationBlocking", "Application Blocking", 18);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Drive", "Drive Mappings", 1);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"EnvVar", "Environment Variables", 2);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"FTA", "File Type Associations", 13);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Settings\File", "Files and Folders", 11);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"FolderRedirection", "Folder Redirection", 17);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Horizon", "Horizon Smart Policies", 16);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Logon", "Logon Tasks", 8);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Logoff", "Logoff Tasks", 8);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Printer", "Printer Mappings", 7);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"PrivilegeElevation", "Privilege Elevation", 19);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Settings\Reg", "Registry Settings", 12);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Shortcut", "Shortcuts", MaxChangesToDisplay);
    this.AddUserEnvTreeNode(this.treeViewUserEnv.Nodes, @"Trigger", "Triggered Tasks", 8);
    // Grouping node with no Name; it is added only if at least one child survived the edition and
    // lock-down filters, and expanded because collapsing is blocked and no glyphs are shown.
    var windowsSettings = new TreeNode("Windows Settings", 9, 9);
    this.AddUserEnvTreeNode(windowsSettings.Nodes, @"Settings\MUI", "Display Language", 5);
    this.AddUserEnvTreeNode(windowsSettings.Nodes, @"HideDrive", "Hide Drives", 3);

    if (windowsSettings.Nodes.Count > 0)
    {
      this.treeViewUserEnv.Nodes.Add(windowsSettings);
      windowsSettings.Expand();
    }

    SetUpAnyEnvTreeEvents(this.treeViewUserEnv);

    this.treeViewUserEnv.AfterSelect += (_, _) =>
    {
      this.SelectUserEnvironmentList(true);
    };
  }

  #endregion

  /// <summary>
  /// Pre-selects the first leaf, meaning the first node or, if it has children, its first child.
  /// This happens before the handlers below are attached, so that selection doesn't run them.
  /// </summary>
  void SetUpAnyEnvTreeEvents(TreeView anyEnvTree)
  {
    if (anyEnvTree.Nodes.Count == 0)
    {
      return;
    }
    anyEnvTree.SelectedNode = anyEnvTree.Nodes[0]; // select the first node
    if (anyEnvTree.SelectedNode.Nodes.Count > 0)
    {
      anyEnvTree.SelectedNode = anyEnvTree.SelectedNode.Nodes[0]; // select its first child
    }

    anyEnvTree.BeforeSelect += (_, e) =>
    {
      // Alt+Shift while selecting opens Explorer on the node's folder, falling back to the
      // repository root when that folder doesn't exist.
      if (!this.lockDown.IsLockedDown && Utilities.AltShiftPressed)
      {
        var node = e.Node;
        if (node != null && !string.IsNullOrEmpty(node.Name))
        {
          var path = Path.Combine(FlexRepositoryFolder!, node.Name);
          if (!Directory.Exists(path))
          {
            path = FlexRepositoryFolder;
          }
          // The Process object is disposed at once; this only releases the handle and leaves the
          // Explorer window open.
          using (var process = Process.Start("explorer.exe", $"/e,{path}")) {}
        }
      }

      // Group nodes can't be selected. Coming from outside the group, selection jumps to its first
      // child; coming from one of its children (for example pressing Up from the first child), it
      // moves to the node before the group, and stays put if there is none.
      if (e.Node != null && e.Node.Nodes.Count > 0)
      {
        e.Cancel = true;
        var selectedNode = anyEnvTree.SelectedNode;
        if (selectedNode != null)
        {
          if (!e.Node.Nodes.Contains(selectedNode))
          {
            anyEnvTree.SelectedNode = e.Node.Nodes[0];
          }
          else if (e.Node.PrevNode != null)
          {
            anyEnvTree.SelectedNode = e.Node.PrevNode;
          }
        }
      }
    };

    // Every collapse is cancelled, so group nodes always stay expanded.
    anyEnvTree.BeforeCollapse += (_, e) => e.Cancel = true;

    anyEnvTree.MouseUp += this.anyEnvTreeView_MouseUp;
    anyEnvTree.KeyUp += this.anyEnvTreeView_KeyUp;
  }

  /// <summary>
  /// Adds a node only if the edition allows the folder key and, under lock-down, only if
  /// lockDownCheck accepts it; without lock-down the check is never called. Name carries the key
  /// for later path building.
  /// </summary>
  void AddAnyEnvTreeNode(TreeNodeCollection nodes, string key, string text, int imageIndex, Predicate<string> lockDownCheck)
  {
    if (Edition.IsAllowedFlexRepositoryFolder(key))
    {
      if (this.lockDown.IsLockedDown && !lockDownCheck(key))
      {
        return;
      }
      var node = new TreeNode(text, imageIndex, imageIndex) {Name = key};
      nodes.Add(node);
    }
  }

  void AddUserEnvTreeNode(TreeNodeCollection nodes, string key, string text, int imageIndex)
  {
    // User nodes are checked with the computer flag false and the key's last segment, so
    // "Settings\File" is checked as "File".
    this.AddAnyEnvTreeNode(nodes, key, text, imageIndex, k => this.lockDown.IsAllowed(false, Path.GetFileName(k)));
  }

  void AddComputerEnvTreeNode(TreeNodeCollection nodes, string key, string text, int imageIndex)
  {
    // Same as the user variant but with the computer flag true.
    this.AddAnyEnvTreeNode(nodes, key, text, imageIndex, k => this.lockDown.IsAllowed(true, Path.GetFileName(k)));
  }

  void AddAgentConfigurationTreeNode(TreeNodeCollection nodes, string key, string text, int imageIndex)
  {
    this.AddAnyEnvTreeNode(nodes, key, text, imageIndex, _ => this.lockDown.AllowAgentConfiguration);
  }

  /// <summary>
  /// Loads the selected environment folder into infoPane's list and updates the ribbon commands. A
  /// null node or one without a Name, such as the Windows Settings group, takes the else branch,
  /// which disables commands and hides both panes.
  /// </summary>
  void SelectAnyEnvironmentList(TreeNode? selectedNode, string environmentType, bool resetSortOrder)
  {
    if ((selectedNode != null) && !string.IsNullOrEmpty(selectedNode.Name))
    {
      var path = Path.Combine(FlexRepositoryFolder!, selectedNode.Name);

      // Which tree owns the node decides computer or user scope for lock-down, the ribbon tab and
      // the ADMX group refresh.
      var isComputerEnv = selectedNode.TreeView == this.treeViewComputerEnv;
      var canEdit = this.lockDown.CanEdit(isComputerEnv, Path.GetFileName(selectedNode.Name));

      var itemsOverrides = new Dictionary<string, List<string>>();
      // itemsOverrides starts empty and is handed both to ReadFolder and to ShowList.
      var itemNodes = SettingsFile.ReadFolder(path, @"/userEnvironmentSettings/setting", itemsOverrides, "programsMenu");
      this.infoPane.ShowList(selectedNode.Text, string.Format("{0} setting", environmentType), itemNodes, path,
        resetSortOrder, this.treeViewIni, itemsOverrides);
      // The ribbon group is rebuilt only when its caption differs from the node text; when it
      // already matches, only the ADMX group visibility is refreshed.
      if (this.ribbonGroupUem.TextLine1 != selectedNode.Text)
      {
        var ribbonTab = isComputerEnv ?
          (KryptonRibbonTab)this.ribbonTabComputerEnvironment:
          (KryptonRibbonTab)this.ribbonTabUserEnvironment;
        this.UpdateItemTypeSpecificRibbon(ribbonTab, selectedNode.Text, selectedNode.Text);
      }
      else
      {
        this.RefreshAdmxGroupVisibility(isComputerEnv, selectedNode.Text);
      }

      this.ManageGlobalConfigurationControlVisibility(selectedNode.Text);
      
      this.commandRefreshList.Enabled = true;
      this.commandCreate.Enabled = canEdit;
      
      // Visible only for Application Blocking or Privilege Elevation with view rights. Then path
      // moves to the Global sub-folder (for example ...\ApplicationBlocking\Global), create and
      // import also need global config to be enabled, and the configure command receives that path
      // through Tag.
      if (this.kryptonRibbonGroupButtonFeatureConfiguration.Visible)
      {
        path = Path.Combine(path, "Global");
        var isGlobalConfigEnabled = GlobalConfigBase.IsEnabled(path);
        this.commandCreate.Enabled &= isGlobalConfigEnabled;
        this.commandImport.Enabled = canEdit && isGlobalConfigEnabled && this.CanImportFromAnotherEnvironment();
        this.commandConfigureFeature.Tag = path;
        this.infoPane.ShowFeatureInfo(selectedNode.Text, isGlobalConfigEnabled);
      }
      else
      {
        this.commandImport.Enabled = canEdit && this.CanImportFromAnotherEnvironment();
      }
    }
    else
    {
      // This branch always targets the user-environment tab, whichever tree called it.
      this.UpdateItemTypeSpecificRibbon(this.ribbonTabUserEnvironment, environmentType, environmentType);
      this.commandRefreshList.Enabled = 
        this.commandCreate.Enabled = 
        this.commandEdit.Enabled = 
        this.commandDuplicate.Enabled = 
        this.commandExport.Enabled =
        this.commandRemove.Enabled = false;
      this.infoPane.Hide();
      this.editPane.Visible = false;
    }
  }

  void SelectUserEnvironmentList(bool resetSortOrder)
  {
    this.SelectAnyEnvironmentList(this.treeViewUserEnv.SelectedNode, "User Environment", resetSortOrder);
  }

  /// <summary>
  /// Expects a selected node, since SelectedNode is dereferenced directly. NoAD nodes hold
  /// user-environment settings and use that XPath; the other two read agentConfiguration entries.
  /// </summary>
  void SelectAgentConfigurationList(bool resetSortOrder)
  {
    var path = Path.Combine(FlexRepositoryFolder!, this.treeViewAgentConfiguration.SelectedNode.Name);

    var fileName = this.treeViewAgentConfiguration.SelectedNode.Text;

    var itemsOverrides = new Dictionary<string, List<string>>();
    var xPath = fileName == @"NoAD Mode Configuration"
      ? @"/userEnvironmentSettings/setting"
      : @"/agentConfiguration/setting";
    var itemNodes = SettingsFile.ReadFolder(path, xPath, itemsOverrides);

    var canEdit = this.lockDown.CanEdit(LockDown.AccessScope.AgentConfiguration);
    this.commandCreate.Enabled =
      this.commandDuplicate.Enabled = canEdit;
    this.commandImport.Enabled = canEdit && this.CanImportFromAnotherEnvironment();
    this.commandGroupByTag.Enabled = true;
    // These two nodes hold one item each: duplicate is off, and create is turned off once an item
    // named "Computer" or "DllInjection" exists, compared case-insensitively.
    if ((fileName == @"Computer Environment Configuration") || (fileName == @"Dll Injection Exclusions"))
    {
      this.commandDuplicate.Enabled = false;
      var name = fileName == @"Computer Environment Configuration" ? @"Computer" : @"DllInjection";
      foreach (var item in itemNodes)
      {
        if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
        {
          this.commandCreate.Enabled = false;
          break;
        }
      }
    }
    this.infoPane.ShowList(fileName, "Agent Configuration", itemNodes, path,
      resetSortOrder, this.treeViewIni, itemsOverrides);

    this.UpdateItemTypeSpecificRibbon(this.ribbonTabAgentConfiguration, fileName, fileName);
  }

  /// <summary>
  /// The button is visible only for Application Blocking or Privilege Elevation when lock-down
  /// allows viewing that feature; '&amp;' evaluates both bools but gives the same result as
  /// '&amp;&amp;'. "Privilege Elevation" produces the title "Configure Privilege Elevation.".
  /// </summary>
  void ManageGlobalConfigurationControlVisibility(string title)
  {
    var needConfiguration = title == "Application Blocking" || title == "Privilege Elevation";
    var canConfigure =
      (title == "Application Blocking" && this.lockDown.CanView(false, "ApplicationBlocking")) ||
      (title == "Privilege Elevation" && this.lockDown.CanView(false, "PrivilegeElevation"));
    this.kryptonRibbonGroupButtonFeatureConfiguration.Visible = needConfiguration & canConfigure;
    if (this.kryptonRibbonGroupButtonFeatureConfiguration.Visible)
    {
      this.kryptonRibbonGroupButtonFeatureConfiguration.ToolTipBody = string.Format("Overall configuration for {0}.", title);
      this.kryptonRibbonGroupButtonFeatureConfiguration.ToolTipTitle = string.Format("Configure {0}.", title);
    }
  }
  
  /// <summary>
  /// Force a ribbon refresh by removing and re-adding a group.
  /// </summary>
  public void ForceRefreshRibbonGroupUem()
  {
    // Refreshes whichever ribbon tab is currently selected.
    this.ForceRefreshRibbonGroupUem(this.kryptonRibbon.SelectedTab);
  }

  /// <summary>
  /// Removing and re-inserting at index 1 always places the group second among the tab's groups,
  /// whatever position it held before.
  /// </summary>
  void ForceRefreshRibbonGroupUem(KryptonRibbonTab ribbonTab)
  {
    ribbonTab.Groups.Remove(this.ribbonGroupUem);
    ribbonTab.Groups.Insert(1, this.ribbonGroupUem);
  }
}

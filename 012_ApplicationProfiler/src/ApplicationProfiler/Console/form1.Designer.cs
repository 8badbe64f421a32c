namespace ApplicationProfiler.Console
{
  partial class Form1
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.panelFill = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
      this._splitMain = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
      this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
      this._syntaxINI = new Dorbefen.FlexProfiles.ManagementConsole.Editor.IniEditor();
      this.kryptonHeaderGroup2 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
      this._listViewMessages = new System.Windows.Forms.ListView();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.saveToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.forwardToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.deleteToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.exitToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonRibbon = new ComponentFactory.Krypton.Ribbon.KryptonRibbon();
      this._mnuStartAnalysis = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuSeparator11 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
      this._mnuSave = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this._mnuSaveWithZip = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this._mnuSaveZipOnly = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuSeparator12 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
      this._mnuLoadProject = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this._mnuSaveProject = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuSeparator1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
      this._mnuAbout = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this._mnuExit = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonRibbonRecentDoc1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc6 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc7 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.kryptonRibbonRecentDoc8 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
      this.tabMessage = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
      this._groupAnalysis = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.clipboard1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this._btnStartAnalysis = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._btnSaveINI = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._mnuSavePopUp = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
      this.kryptonContextMenuHeading3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
      this.kryptonContextMenuItems4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
      this.kryptonContextMenuItem15 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem16 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem17 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this._groupRegistry = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupLines5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._chkOptimizeRegistryPaths = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._numRegistryLevel = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupNumericUpDown();
      this._btnRegistryExclusions = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._groupFileSystem = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupLines4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._chkOptimizeFilePaths = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._numFileLevel = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupNumericUpDown();
      this._btnFileExclusions = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._groupEdit = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupTriple2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this._btnInsertSection = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._menuSection = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
      this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
      this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
      this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
      this.kryptonContextMenuItems2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
      this._btnInsertFolderToken = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._menuFolderToken = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
      this.kryptonContextMenuItems3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
      this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem7 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem8 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem9 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem10 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem11 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem12 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem13 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonContextMenuItem14 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonRibbonGroup1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupTriple4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this._editZip = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this.kryptonRibbonTab1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
      this._adminGuide = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this.kryptonRibbonGroupAdminGuide = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupTripleAdminGuide = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this._groupAdvanced = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.clipboard2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._chkUseDeepestPaths = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkSupportAppV = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkWarnIfProjectNotSaved1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this.tripleExclusions = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._chkEnableRegistryExclusions = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkEnableFileExclusions = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkEnableUnsupportedFileAccess1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._groupPreferences = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupTriple1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this._btnSetDefaultSavePath = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this.kryptonRibbonGroupLines2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._chkSaveIcon = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkBrowseLocalProfile = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this._chkWarnZipEnabled = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this.kryptonRibbonGroup2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
      this.kryptonRibbonGroupLines3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines();
      this._btnFileFilter = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._chkFileSystemFilterEnable = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox();
      this.qatUndo = new ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton();
      this.qatRedo = new ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton();
      this.qatQuickPrint = new ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton();
      this.qatForward = new ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton();
      this.qatDelete = new ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton();
      this.todayToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.tomorrowToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.thisWeekToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.nextWeekToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.noDateToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.customToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.addReminderToolStripMenuItem = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
      this.kryptonRibbonGroupTriple23 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
      this.kryptonRibbonGroupButton8 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this.kryptonRibbonGroupButton10 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      this._statusStrip = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.editorDropdownImageList = new System.Windows.Forms.ImageList(this.components);
      this.kryptonContextMenuCheckButton1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckButton();
      this.kryptonRibbonGroupButton1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
      ((System.ComponentModel.ISupportInitialize)(this.panelFill)).BeginInit();
      this.panelFill.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._splitMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._splitMain.Panel1)).BeginInit();
      this._splitMain.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._splitMain.Panel2)).BeginInit();
      this._splitMain.Panel2.SuspendLayout();
      this._splitMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
      this.kryptonHeaderGroup1.Panel.SuspendLayout();
      this.kryptonHeaderGroup1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2.Panel)).BeginInit();
      this.kryptonHeaderGroup2.Panel.SuspendLayout();
      this.kryptonHeaderGroup2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonRibbon)).BeginInit();
      this._statusStrip.SuspendLayout();
      this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelFill
      // 
      this.panelFill.Controls.Add(this._splitMain);
      this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelFill.Location = new System.Drawing.Point(0, 0);
      this.panelFill.Margin = new System.Windows.Forms.Padding(2);
      this.panelFill.Name = "panelFill";
      this.panelFill.Padding = new System.Windows.Forms.Padding(2);
      this.panelFill.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this.panelFill.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
      this.panelFill.Size = new System.Drawing.Size(836, 440);
      this.panelFill.TabIndex = 0;
      // 
      // _splitMain
      // 
      this._splitMain.ContainerBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
      this._splitMain.Cursor = System.Windows.Forms.Cursors.Default;
      this._splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this._splitMain.Location = new System.Drawing.Point(2, 2);
      this._splitMain.Margin = new System.Windows.Forms.Padding(2);
      this._splitMain.Name = "_splitMain";
      this._splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this._splitMain.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      // 
      // _splitMain.Panel1
      // 
      this._splitMain.Panel1.Controls.Add(this.kryptonHeaderGroup1);
      this._splitMain.Panel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this._splitMain.Panel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
      // 
      // _splitMain.Panel2
      // 
      this._splitMain.Panel2.Controls.Add(this.kryptonHeaderGroup2);
      this._splitMain.Panel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this._splitMain.Panel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
      this._splitMain.SeparatorStyle = ComponentFactory.Krypton.Toolkit.SeparatorStyle.LowProfile;
      this._splitMain.Size = new System.Drawing.Size(832, 436);
      this._splitMain.SplitterDistance = 126;
      this._splitMain.TabIndex = 7;
      // 
      // kryptonHeaderGroup1
      // 
      this.kryptonHeaderGroup1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
      this.kryptonHeaderGroup1.CollapseTarget = ComponentFactory.Krypton.Toolkit.HeaderGroupCollapsedTarget.CollapsedToPrimary;
      this.kryptonHeaderGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.kryptonHeaderGroup1.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
      this.kryptonHeaderGroup1.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
      this.kryptonHeaderGroup1.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
      this.kryptonHeaderGroup1.HeaderStyleSecondary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
      this.kryptonHeaderGroup1.HeaderVisibleSecondary = false;
      this.kryptonHeaderGroup1.Location = new System.Drawing.Point(0, 0);
      this.kryptonHeaderGroup1.Margin = new System.Windows.Forms.Padding(2);
      this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
      this.kryptonHeaderGroup1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      // 
      // kryptonHeaderGroup1.Panel
      // 
      this.kryptonHeaderGroup1.Panel.Controls.Add(this._syntaxINI);
      this.kryptonHeaderGroup1.Size = new System.Drawing.Size(832, 126);
      this.kryptonHeaderGroup1.TabIndex = 6;
      this.kryptonHeaderGroup1.Text = "Flex Config File";
      this.kryptonHeaderGroup1.ValuesPrimary.Description = "";
      this.kryptonHeaderGroup1.ValuesPrimary.Heading = "Flex Config File";
      this.kryptonHeaderGroup1.ValuesPrimary.Image = null;
      this.kryptonHeaderGroup1.ValuesSecondary.Description = "";
      this.kryptonHeaderGroup1.ValuesSecondary.Heading = "Description";
      this.kryptonHeaderGroup1.ValuesSecondary.Image = null;
      // 
      // _syntaxINI
      // 
      this._syntaxINI.Dock = System.Windows.Forms.DockStyle.Fill;
      this._syntaxINI.Lines = new string[] {
        ""};
      this._syntaxINI.Location = new System.Drawing.Point(0, 0);
      this._syntaxINI.Margin = new System.Windows.Forms.Padding(2);
      this._syntaxINI.Mode = Dorbefen.FlexProfiles.ManagementConsole.Editor.IniEditor.EditorMode.ImportExport;
      this._syntaxINI.ModifedByUser = true;
      this._syntaxINI.Name = "_syntaxINI";
      this._syntaxINI.ProfileInfo = null;
      this._syntaxINI.Saved = false;
      this._syntaxINI.Size = new System.Drawing.Size(830, 94);
      this._syntaxINI.TabIndex = 6;
      // 
      // kryptonHeaderGroup2
      // 
      this.kryptonHeaderGroup2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
      this.kryptonHeaderGroup2.CollapseTarget = ComponentFactory.Krypton.Toolkit.HeaderGroupCollapsedTarget.CollapsedToPrimary;
      this.kryptonHeaderGroup2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.kryptonHeaderGroup2.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
      this.kryptonHeaderGroup2.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
      this.kryptonHeaderGroup2.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
      this.kryptonHeaderGroup2.HeaderStyleSecondary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
      this.kryptonHeaderGroup2.HeaderVisibleSecondary = false;
      this.kryptonHeaderGroup2.Location = new System.Drawing.Point(0, 0);
      this.kryptonHeaderGroup2.Margin = new System.Windows.Forms.Padding(2);
      this.kryptonHeaderGroup2.Name = "kryptonHeaderGroup2";
      this.kryptonHeaderGroup2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      // 
      // kryptonHeaderGroup2.Panel
      // 
      this.kryptonHeaderGroup2.Panel.Controls.Add(this._listViewMessages);
      this.kryptonHeaderGroup2.Size = new System.Drawing.Size(832, 305);
      this.kryptonHeaderGroup2.TabIndex = 7;
      this.kryptonHeaderGroup2.Text = "Debug Messages";
      this.kryptonHeaderGroup2.ValuesPrimary.Description = "";
      this.kryptonHeaderGroup2.ValuesPrimary.Heading = "Debug Messages";
      this.kryptonHeaderGroup2.ValuesPrimary.Image = null;
      this.kryptonHeaderGroup2.ValuesSecondary.Description = "";
      this.kryptonHeaderGroup2.ValuesSecondary.Heading = "Description";
      this.kryptonHeaderGroup2.ValuesSecondary.Image = null;
      // 
      // _listViewMessages
      // 
      this._listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.columnHeader2});
      this._listViewMessages.Dock = System.Windows.Forms.DockStyle.Fill;
      this._listViewMessages.Location = new System.Drawing.Point(0, 0);
      this._listViewMessages.Margin = new System.Windows.Forms.Padding(2);
      this._listViewMessages.Name = "_listViewMessages";
      this._listViewMessages.Size = new System.Drawing.Size(830, 273);
      this._listViewMessages.TabIndex = 1;
      this._listViewMessages.UseCompatibleStateImageBehavior = false;
      this._listViewMessages.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Message";
      this.columnHeader2.Width = 600;
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Image = global::ApplicationProfiler.Properties.Resources.QATSaveSmall;
      this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.saveToolStripMenuItem.Text = "Save";
      // 
      // forwardToolStripMenuItem
      // 
      this.forwardToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.forwardToolStripMenuItem.Text = "Forward";
      // 
      // deleteToolStripMenuItem
      // 
      this.deleteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.deleteToolStripMenuItem.Text = "Delete";
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.exitToolStripMenuItem.Text = "Exit";
      // 
      // kryptonRibbon
      // 
      this.kryptonRibbon.Name = "kryptonRibbon";
      this.kryptonRibbon.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this.kryptonRibbon.QATLocation = ComponentFactory.Krypton.Ribbon.QATLocation.Hidden;
      this.kryptonRibbon.RibbonAppButton.AppButtonImage = ((System.Drawing.Image)(resources.GetObject("kryptonRibbon.RibbonAppButton.AppButtonImage")));
      this.kryptonRibbon.RibbonAppButton.AppButtonMenuItems.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this._mnuStartAnalysis,
        this.kryptonContextMenuSeparator11,
        this._mnuSave,
        this._mnuSaveWithZip,
        this._mnuSaveZipOnly,
        this.kryptonContextMenuSeparator12,
        this._mnuLoadProject,
        this._mnuSaveProject,
        this.kryptonContextMenuSeparator1,
        this._mnuAbout,
        this._mnuExit});
      this.kryptonRibbon.RibbonAppButton.AppButtonMinRecentSize = new System.Drawing.Size(300, 200);
      this.kryptonRibbon.RibbonAppButton.AppButtonRecentDocs.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc[] {
        this.kryptonRibbonRecentDoc1,
        this.kryptonRibbonRecentDoc2,
        this.kryptonRibbonRecentDoc3,
        this.kryptonRibbonRecentDoc4,
        this.kryptonRibbonRecentDoc5,
        this.kryptonRibbonRecentDoc6,
        this.kryptonRibbonRecentDoc7,
        this.kryptonRibbonRecentDoc8});
      this.kryptonRibbon.RibbonStrings.RecentDocuments = "Recently Analyzed Processes";
      this.kryptonRibbon.RibbonTabs.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab[] {
        this.tabMessage,
        this.kryptonRibbonTab1});
      this.kryptonRibbon.SelectedTab = this.tabMessage;
      this.kryptonRibbon.Size = new System.Drawing.Size(836, 115);
      this.kryptonRibbon.TabIndex = 0;
      this.kryptonRibbon.AppButtonMenuOpening += new System.ComponentModel.CancelEventHandler(this.kryptonRibbon_AppButtonMenuOpening);
      // 
      // _mnuStartAnalysis
      // 
      this._mnuStartAnalysis.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuStartAnalysis.Text = "Start Sessio&n";
      // 
      // _mnuSave
      // 
      this._mnuSave.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuSave.Text = "&Save Config File";
      // 
      // _mnuSaveWithZip
      // 
      this._mnuSaveWithZip.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuSaveWithZip.Text = "Save Config File with &Predefined Settings";
      // 
      // _mnuSaveZipOnly
      // 
      this._mnuSaveZipOnly.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuSaveZipOnly.Text = "Save Predefined Settings &Only";
      // 
      // _mnuLoadProject
      // 
      this._mnuLoadProject.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuLoadProject.Text = "Load Project";
      // 
      // _mnuSaveProject
      // 
      this._mnuSaveProject.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuSaveProject.Text = "Save Project";
      // 
      // _mnuAbout
      // 
      this._mnuAbout.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuAbout.Text = "About";
      // 
      // _mnuExit
      // 
      this._mnuExit.ImageTransparentColor = System.Drawing.Color.Empty;
      this._mnuExit.Text = "&Exit";
      // 
      // kryptonRibbonRecentDoc1
      // 
      this.kryptonRibbonRecentDoc1.Tag = null;
      this.kryptonRibbonRecentDoc1.Text = "Mail Message";
      // 
      // kryptonRibbonRecentDoc2
      // 
      this.kryptonRibbonRecentDoc2.Tag = null;
      this.kryptonRibbonRecentDoc2.Text = "Appointment";
      // 
      // kryptonRibbonRecentDoc3
      // 
      this.kryptonRibbonRecentDoc3.Tag = null;
      this.kryptonRibbonRecentDoc3.Text = "Meeting Request";
      // 
      // kryptonRibbonRecentDoc4
      // 
      this.kryptonRibbonRecentDoc4.Tag = null;
      this.kryptonRibbonRecentDoc4.Text = "Contact";
      // 
      // kryptonRibbonRecentDoc5
      // 
      this.kryptonRibbonRecentDoc5.Tag = null;
      this.kryptonRibbonRecentDoc5.Text = "Distribution List";
      // 
      // kryptonRibbonRecentDoc6
      // 
      this.kryptonRibbonRecentDoc6.Tag = null;
      this.kryptonRibbonRecentDoc6.Text = "Task";
      // 
      // kryptonRibbonRecentDoc7
      // 
      this.kryptonRibbonRecentDoc7.Tag = null;
      this.kryptonRibbonRecentDoc7.Text = "Note";
      // 
      // kryptonRibbonRecentDoc8
      // 
      this.kryptonRibbonRecentDoc8.Tag = null;
      this.kryptonRibbonRecentDoc8.Text = "Choose Form";
      // 
      // tabMessage
      // 
      this.tabMessage.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
        this._groupAnalysis,
        this._groupRegistry,
        this._groupFileSystem,
        this._groupEdit,
        this.kryptonRibbonGroup1,
        this.kryptonRibbonGroupAdminGuide});
      this.tabMessage.KeyTip = "P";
      this.tabMessage.Tag = null;
      this.tabMessage.Text = "Program Analysis";
      // 
      // _groupAnalysis
      // 
      this._groupAnalysis.AllowCollapsed = false;
      this._groupAnalysis.DialogBoxLauncher = false;
      this._groupAnalysis.Image = ((System.Drawing.Image)(resources.GetObject("_groupAnalysis.Image")));
      this._groupAnalysis.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.clipboard1});
      this._groupAnalysis.KeyTipDialogLauncher = "FO";
      this._groupAnalysis.Tag = null;
      this._groupAnalysis.TextLine1 = "Analysis";
      // 
      // clipboard1
      // 
      this.clipboard1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._btnStartAnalysis,
        this._btnSaveINI});
      this.clipboard1.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
      this.clipboard1.Tag = null;
      // 
      // _btnStartAnalysis
      // 
      this._btnStartAnalysis.ImageLarge = ((System.Drawing.Image)(resources.GetObject("_btnStartAnalysis.ImageLarge")));
      this._btnStartAnalysis.ImageSmall = ((System.Drawing.Image)(resources.GetObject("_btnStartAnalysis.ImageSmall")));
      this._btnStartAnalysis.KeyTip = "N";
      this._btnStartAnalysis.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
      this._btnStartAnalysis.Tag = null;
      this._btnStartAnalysis.TextLine1 = "Start";
      this._btnStartAnalysis.TextLine2 = "Session";
      this._btnStartAnalysis.ToolTipBody = "Start new analysis session.";
      this._btnStartAnalysis.ToolTipTitle = "Start Session";
      this._btnStartAnalysis.Click += new System.EventHandler(this._startAnalysis_Click);
      // 
      // _btnSaveINI
      // 
      this._btnSaveINI.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
      this._btnSaveINI.ImageLarge = ((System.Drawing.Image)(resources.GetObject("_btnSaveINI.ImageLarge")));
      this._btnSaveINI.ImageSmall = ((System.Drawing.Image)(resources.GetObject("_btnSaveINI.ImageSmall")));
      this._btnSaveINI.KeyTip = "S";
      this._btnSaveINI.KryptonContextMenu = this._mnuSavePopUp;
      this._btnSaveINI.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this._btnSaveINI.Tag = null;
      this._btnSaveINI.TextLine1 = "Save";
      this._btnSaveINI.ToolTipBody = "Save config file to disk.";
      this._btnSaveINI.ToolTipTitle = "Save Config File";
      this._btnSaveINI.Click += new System.EventHandler(this._saveINI_Click);
      // 
      // _mnuSavePopUp
      // 
      this._mnuSavePopUp.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this.kryptonContextMenuHeading3,
        this.kryptonContextMenuItems4});
      this._mnuSavePopUp.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this._mnuSavePopUp.Tag = null;
      // 
      // kryptonContextMenuHeading3
      // 
      this.kryptonContextMenuHeading3.ExtraText = "";
      this.kryptonContextMenuHeading3.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuHeading3.Text = "Save Options";
      // 
      // kryptonContextMenuItems4
      // 
      this.kryptonContextMenuItems4.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this.kryptonContextMenuItem15,
        this.kryptonContextMenuItem16,
        this.kryptonContextMenuItem17});
      // 
      // kryptonContextMenuItem15
      // 
      this.kryptonContextMenuItem15.Image = global::ApplicationProfiler.Properties.Resources.diskette_16;
      this.kryptonContextMenuItem15.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem15.Text = "&Save Config File";
      // 
      // kryptonContextMenuItem16
      // 
      this.kryptonContextMenuItem16.Image = global::ApplicationProfiler.Properties.Resources.diskette_16;
      this.kryptonContextMenuItem16.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem16.Text = "Save Config File with Predefined Settings";
      // 
      // kryptonContextMenuItem17
      // 
      this.kryptonContextMenuItem17.Image = global::ApplicationProfiler.Properties.Resources.diskette_16;
      this.kryptonContextMenuItem17.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem17.Text = "Save Predefined Settings Only";
      // 
      // _groupRegistry
      // 
      this._groupRegistry.AllowCollapsed = false;
      this._groupRegistry.DialogBoxLauncher = false;
      this._groupRegistry.Image = ((System.Drawing.Image)(resources.GetObject("_groupRegistry.Image")));
      this._groupRegistry.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupLines5});
      this._groupRegistry.KeyTipDialogLauncher = "AP";
      this._groupRegistry.KeyTipGroup = "ZC";
      this._groupRegistry.Tag = null;
      this._groupRegistry.TextLine1 = "Registry";
      // 
      // kryptonRibbonGroupLines5
      // 
      this.kryptonRibbonGroupLines5.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._chkOptimizeRegistryPaths,
        this._numRegistryLevel,
        this._btnRegistryExclusions});
      this.kryptonRibbonGroupLines5.Tag = null;
      // 
      // _chkOptimizeRegistryPaths
      // 
      this._chkOptimizeRegistryPaths.KeyTip = "R";
      this._chkOptimizeRegistryPaths.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkOptimizeRegistryPaths.Tag = null;
      this._chkOptimizeRegistryPaths.TextLine1 = "Optimization Level";
      this._chkOptimizeRegistryPaths.ToolTipBody = "Enable registry path optimization.";
      this._chkOptimizeRegistryPaths.ToolTipTitle = "Optimize Registry Paths";
      this._chkOptimizeRegistryPaths.Click += new System.EventHandler(this._chkOptimizeRegistryPaths_Click);
      // 
      // _numRegistryLevel
      // 
      this._numRegistryLevel.KeyTip = "L";
      this._numRegistryLevel.Maximum = new decimal(new int[] {
        10,
        0,
        0,
        0});
      this._numRegistryLevel.MaximumSize = new System.Drawing.Size(50, 0);
      this._numRegistryLevel.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this._numRegistryLevel.MinimumSize = new System.Drawing.Size(50, 0);
      this._numRegistryLevel.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._numRegistryLevel.Tag = null;
      this._numRegistryLevel.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this._numRegistryLevel.ValueChanged += new System.EventHandler(this._numRegistryLevel_ValueChanged);
      // 
      // _btnRegistryExclusions
      // 
      this._btnRegistryExclusions.ImageLarge = global::ApplicationProfiler.Properties.Resources.manage_registry_exclusions;
      this._btnRegistryExclusions.ImageSmall = global::ApplicationProfiler.Properties.Resources.manage_registry_exclusions;
      this._btnRegistryExclusions.KeyTip = "E";
      this._btnRegistryExclusions.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnRegistryExclusions.Tag = null;
      this._btnRegistryExclusions.TextLine1 = "Manage Exclusions";
      this._btnRegistryExclusions.ToolTipBody = "Exclude specific registry paths from config file.";
      this._btnRegistryExclusions.ToolTipTitle = "Manage Registry Exclusions";
      this._btnRegistryExclusions.Click += new System.EventHandler(this._btnRegistryExclusions_Click);
      // 
      // _groupFileSystem
      // 
      this._groupFileSystem.AllowCollapsed = false;
      this._groupFileSystem.DialogBoxLauncher = false;
      this._groupFileSystem.Image = ((System.Drawing.Image)(resources.GetObject("_groupFileSystem.Image")));
      this._groupFileSystem.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupLines4});
      this._groupFileSystem.KeyTipGroup = "ZN";
      this._groupFileSystem.Tag = null;
      this._groupFileSystem.TextLine1 = "File System";
      // 
      // kryptonRibbonGroupLines4
      // 
      this.kryptonRibbonGroupLines4.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._chkOptimizeFilePaths,
        this._numFileLevel,
        this._btnFileExclusions});
      this.kryptonRibbonGroupLines4.Tag = null;
      // 
      // _chkOptimizeFilePaths
      // 
      this._chkOptimizeFilePaths.KeyTip = "F";
      this._chkOptimizeFilePaths.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkOptimizeFilePaths.Tag = null;
      this._chkOptimizeFilePaths.TextLine1 = "Optimization Level";
      this._chkOptimizeFilePaths.ToolTipBody = "Enable file path optimization.";
      this._chkOptimizeFilePaths.ToolTipTitle = "Optimize File Paths";
      this._chkOptimizeFilePaths.Click += new System.EventHandler(this._chkOptimizeFilePaths_Click);
      // 
      // _numFileLevel
      // 
      this._numFileLevel.KeyTip = "K";
      this._numFileLevel.Maximum = new decimal(new int[] {
        10,
        0,
        0,
        0});
      this._numFileLevel.MaximumSize = new System.Drawing.Size(50, 0);
      this._numFileLevel.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this._numFileLevel.MinimumSize = new System.Drawing.Size(50, 0);
      this._numFileLevel.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._numFileLevel.Tag = null;
      this._numFileLevel.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
      this._numFileLevel.ValueChanged += new System.EventHandler(this._numFileLevel_ValueChanged);
      // 
      // _btnFileExclusions
      // 
      this._btnFileExclusions.ImageLarge = global::ApplicationProfiler.Properties.Resources.manage_file_exclusions;
      this._btnFileExclusions.ImageSmall = global::ApplicationProfiler.Properties.Resources.manage_file_exclusions;
      this._btnFileExclusions.KeyTip = "W";
      this._btnFileExclusions.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnFileExclusions.Tag = null;
      this._btnFileExclusions.TextLine1 = "Manage Exclusions";
      this._btnFileExclusions.ToolTipBody = "Exclude specific file paths from config file.";
      this._btnFileExclusions.ToolTipTitle = "Manage File Exclusions";
      this._btnFileExclusions.Click += new System.EventHandler(this._btnFileExclusions_Click);
      // 
      // _groupEdit
      // 
      this._groupEdit.AllowCollapsed = false;
      this._groupEdit.DialogBoxLauncher = false;
      this._groupEdit.Image = ((System.Drawing.Image)(resources.GetObject("_groupEdit.Image")));
      this._groupEdit.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupTriple2});
      this._groupEdit.Tag = null;
      this._groupEdit.TextLine1 = "Editor";
      // 
      // kryptonRibbonGroupTriple2
      // 
      this.kryptonRibbonGroupTriple2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._btnInsertSection,
        this._btnInsertFolderToken});
      this.kryptonRibbonGroupTriple2.Tag = null;
      // 
      // _btnInsertSection
      // 
      this._btnInsertSection.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
      this._btnInsertSection.ImageLarge = global::ApplicationProfiler.Properties.Resources.record2_32;
      this._btnInsertSection.ImageSmall = global::ApplicationProfiler.Properties.Resources.record2_16;
      this._btnInsertSection.KeyTip = "I";
      this._btnInsertSection.KryptonContextMenu = this._menuSection;
      this._btnInsertSection.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnInsertSection.Tag = null;
      this._btnInsertSection.TextLine1 = "Section";
      this._btnInsertSection.ToolTipBody = "Insert a file-related or registry-related section into the config file.";
      this._btnInsertSection.ToolTipTitle = "Section";
      // 
      // _menuSection
      // 
      this._menuSection.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this.kryptonContextMenuHeading1,
        this.kryptonContextMenuItems1,
        this.kryptonContextMenuHeading2,
        this.kryptonContextMenuItems2});
      this._menuSection.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this._menuSection.Tag = null;
      // 
      // kryptonContextMenuHeading1
      // 
      this.kryptonContextMenuHeading1.ExtraText = "";
      this.kryptonContextMenuHeading1.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuHeading1.Text = "Registry-related sections";
      // 
      // kryptonContextMenuHeading2
      // 
      this.kryptonContextMenuHeading2.ExtraText = "";
      this.kryptonContextMenuHeading2.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuHeading2.Text = "File-related sections";
      // 
      // _btnInsertFolderToken
      // 
      this._btnInsertFolderToken.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
      this._btnInsertFolderToken.ImageLarge = global::ApplicationProfiler.Properties.Resources.folder_level_32;
      this._btnInsertFolderToken.ImageSmall = global::ApplicationProfiler.Properties.Resources.folder_level_16;
      this._btnInsertFolderToken.KeyTip = "T";
      this._btnInsertFolderToken.KryptonContextMenu = this._menuFolderToken;
      this._btnInsertFolderToken.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnInsertFolderToken.Tag = null;
      this._btnInsertFolderToken.TextLine1 = "Folder";
      this._btnInsertFolderToken.TextLine2 = "Token";
      this._btnInsertFolderToken.ToolTipBody = "Insert a folder token into a file-related section of the config file.";
      this._btnInsertFolderToken.ToolTipTitle = "Folder Token";
      // 
      // _menuFolderToken
      // 
      this._menuFolderToken.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this.kryptonContextMenuItems3});
      this._menuFolderToken.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
      this._menuFolderToken.Tag = null;
      // 
      // kryptonContextMenuItems3
      // 
      this.kryptonContextMenuItems3.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
        this.kryptonContextMenuItem1,
        this.kryptonContextMenuItem2,
        this.kryptonContextMenuItem3,
        this.kryptonContextMenuItem4,
        this.kryptonContextMenuItem5,
        this.kryptonContextMenuItem6,
        this.kryptonContextMenuItem7,
        this.kryptonContextMenuItem8,
        this.kryptonContextMenuItem9,
        this.kryptonContextMenuItem10,
        this.kryptonContextMenuItem11,
        this.kryptonContextMenuItem12,
        this.kryptonContextMenuItem13,
        this.kryptonContextMenuItem14});
      // 
      // kryptonContextMenuItem1
      // 
      this.kryptonContextMenuItem1.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem1.Text = "AppData";
      this.kryptonContextMenuItem1.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem2
      // 
      this.kryptonContextMenuItem2.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem2.Text = "Cookies";
      this.kryptonContextMenuItem2.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem3
      // 
      this.kryptonContextMenuItem3.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem3.Text = "Desktop";
      this.kryptonContextMenuItem3.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem4
      // 
      this.kryptonContextMenuItem4.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem4.Text = "Favorites";
      this.kryptonContextMenuItem4.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem5
      // 
      this.kryptonContextMenuItem5.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem5.Text = "LocalAppData";
      this.kryptonContextMenuItem5.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem6
      // 
      this.kryptonContextMenuItem6.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem6.Text = "NetHood";
      this.kryptonContextMenuItem6.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem7
      // 
      this.kryptonContextMenuItem7.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem7.Text = "Personal";
      this.kryptonContextMenuItem7.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem8
      // 
      this.kryptonContextMenuItem8.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem8.Text = "PrintHood";
      this.kryptonContextMenuItem8.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem9
      // 
      this.kryptonContextMenuItem9.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem9.Text = "ProgramsMenu";
      this.kryptonContextMenuItem9.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem10
      // 
      this.kryptonContextMenuItem10.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem10.Text = "RecentFiles";
      this.kryptonContextMenuItem10.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem11
      // 
      this.kryptonContextMenuItem11.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem11.Text = "SendTo";
      this.kryptonContextMenuItem11.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem12
      // 
      this.kryptonContextMenuItem12.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem12.Text = "StartMenu";
      this.kryptonContextMenuItem12.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem13
      // 
      this.kryptonContextMenuItem13.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem13.Text = "StartupMenu";
      this.kryptonContextMenuItem13.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonContextMenuItem14
      // 
      this.kryptonContextMenuItem14.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuItem14.Text = "UserProfile";
      this.kryptonContextMenuItem14.Click += new System.EventHandler(this.InsertFolderToken);
      // 
      // kryptonRibbonGroup1
      // 
      this.kryptonRibbonGroup1.DialogBoxLauncher = false;
      this.kryptonRibbonGroup1.Image = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroup1.Image")));
      this.kryptonRibbonGroup1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupTriple4});
      this.kryptonRibbonGroup1.MinimumWidth = 100;
      this.kryptonRibbonGroup1.Tag = null;
      this.kryptonRibbonGroup1.TextLine1 = " ";
      // 
      // kryptonRibbonGroupTriple4
      // 
      this.kryptonRibbonGroupTriple4.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Center;
      this.kryptonRibbonGroupTriple4.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._editZip});
      this.kryptonRibbonGroupTriple4.Tag = null;
      // 
      // _editZip
      // 
      this._editZip.ImageLarge = ((System.Drawing.Image)(resources.GetObject("_editZip.ImageLarge")));
      this._editZip.ImageSmall = ((System.Drawing.Image)(resources.GetObject("_editZip.ImageSmall")));
      this._editZip.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._editZip.Tag = null;
      this._editZip.TextLine1 = "Edit";
      this._editZip.TextLine2 = " Profile Archive";
      this._editZip.ToolTipBody = "Extract profile archive for viewing and editing.";
      this._editZip.ToolTipTitle = "Edit Profile Archive";
      this._editZip.Click += new System.EventHandler(this._editZip_Click);
      // 
      // kryptonRibbonTab1
      // 
      this.kryptonRibbonTab1.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
        this._groupAdvanced,
        this._groupPreferences,
        this.kryptonRibbonGroup2,
        this.kryptonRibbonGroupAdminGuide});
      this.kryptonRibbonTab1.KeyTip = "S";
      this.kryptonRibbonTab1.Tag = null;
      this.kryptonRibbonTab1.Text = "Settings";
      // 
      // kryptonRibbonGroupAdminGuide
      // 
      this.kryptonRibbonGroupAdminGuide.DialogBoxLauncher = false;
      this.kryptonRibbonGroupAdminGuide.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupTripleAdminGuide});
      this.kryptonRibbonGroupAdminGuide.MinimumWidth = 50;
      this.kryptonRibbonGroupAdminGuide.Tag = null;
      this.kryptonRibbonGroupAdminGuide.TextLine1 = " ";
      // 
      // kryptonRibbonGroupTripleAdminGuide
      // 
      this.kryptonRibbonGroupTripleAdminGuide.ItemAlignment = ComponentFactory.Krypton.Ribbon.RibbonItemAlignment.Center;
      this.kryptonRibbonGroupTripleAdminGuide.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._adminGuide});
      this.kryptonRibbonGroupTripleAdminGuide.Tag = null;
      // 
      // _adminGuide
      // 
      this._adminGuide.ImageLarge = ((System.Drawing.Image)(resources.GetObject("__adminGuide.ImageLarge")));
      this._adminGuide.ImageSmall = ((System.Drawing.Image)(resources.GetObject("__adminGuide.ImageSmall")));
      this._adminGuide.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._adminGuide.Tag = null;
      this._adminGuide.TextLine1 = "Admin";
      this._adminGuide.TextLine2 = "Guide";
      this._adminGuide.ToolTipBody = "Open Dynamic Environment Manager Application Profiler Administration Guide in the default browser.";
      this._adminGuide.ToolTipTitle = "Administration Guide";
      this._adminGuide.Click += new System.EventHandler(this._adminGuide_Click);
      // 
      // _groupAdvanced
      // 
      this._groupAdvanced.AllowCollapsed = false;
      this._groupAdvanced.DialogBoxLauncher = false;
      this._groupAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("_groupAdvanced.Image")));
      this._groupAdvanced.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.clipboard2,
        this.tripleExclusions});
      this._groupAdvanced.KeyTipDialogLauncher = "FN";
      this._groupAdvanced.KeyTipGroup = "ZB";
      this._groupAdvanced.Tag = null;
      this._groupAdvanced.TextLine1 = "Advanced Settings";
      // 
      // clipboard2
      // 
      this.clipboard2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._chkUseDeepestPaths,
        this._chkSupportAppV,
        this._chkWarnIfProjectNotSaved1});
      this.clipboard2.MaximumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Small;
      this.clipboard2.Tag = null;
      // 
      // _chkUseDeepestPaths
      // 
      this._chkUseDeepestPaths.KeyTip = "D";
      this._chkUseDeepestPaths.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkUseDeepestPaths.Tag = null;
      this._chkUseDeepestPaths.TextLine1 = "Use Deepest Registry Path";
      this._chkUseDeepestPaths.ToolTipBody = "Only keep \'deepest\' registry paths, filtering out intermediate paths.";
      this._chkUseDeepestPaths.ToolTipTitle = "Use Deepest Registry Path";
      this._chkUseDeepestPaths.Click += new System.EventHandler(this._chkUseDeepestPaths_Click);
      // 
      // _chkSupportAppV
      // 
      this._chkSupportAppV.KeyTip = "H";
      this._chkSupportAppV.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkSupportAppV.Tag = null;
      this._chkSupportAppV.TextLine1 = "Support HKLM";
      this._chkSupportAppV.ToolTipBody = "Include access to HKEY_LOCAL_MACHINE registry hive in analysis results.";
      this._chkSupportAppV.ToolTipTitle = "Support HKLM";
      this._chkSupportAppV.Click += new System.EventHandler(this._chkSupportAppV_Click);
      // 
      // _chkWarnIfProjectNotSaved1
      // 
      this._chkWarnIfProjectNotSaved1.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkWarnIfProjectNotSaved1.Tag = null;
      this._chkWarnIfProjectNotSaved1.TextLine1 = "Warn If Project Not Saved";
      this._chkWarnIfProjectNotSaved1.ToolTipBody = "Warn when closing or starting new session in case project file is not saved.";
      this._chkWarnIfProjectNotSaved1.ToolTipTitle = "Warn If Project Not Saved";
      this._chkWarnIfProjectNotSaved1.CheckedChanged += new System.EventHandler(this._chkWarnIfProjectNotSaved_CheckedChanged);
      // 
      // tripleExclusions
      // 
      this.tripleExclusions.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._chkEnableRegistryExclusions,
        this._chkEnableFileExclusions,
        this._chkEnableUnsupportedFileAccess1});
      this.tripleExclusions.MaximumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Small;
      this.tripleExclusions.Tag = null;
      // 
      // _chkEnableRegistryExclusions
      // 
      this._chkEnableRegistryExclusions.KeyTip = "R";
      this._chkEnableRegistryExclusions.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkEnableRegistryExclusions.Tag = null;
      this._chkEnableRegistryExclusions.TextLine1 = "Enable Registry Exclusions";
      this._chkEnableRegistryExclusions.ToolTipBody = "Control whether registry exclusions are applied.";
      this._chkEnableRegistryExclusions.ToolTipTitle = "Enable Registry Exclusions";
      this._chkEnableRegistryExclusions.Click += new System.EventHandler(this._chkEnableRegistryExclusions_Click);
      // 
      // _chkEnableFileExclusions
      // 
      this._chkEnableFileExclusions.KeyTip = "F";
      this._chkEnableFileExclusions.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkEnableFileExclusions.Tag = null;
      this._chkEnableFileExclusions.TextLine1 = "Enable File Exclusions";
      this._chkEnableFileExclusions.ToolTipBody = "Control whether file system exclusions are applied.";
      this._chkEnableFileExclusions.ToolTipTitle = "Enable File Exclusions";
      this._chkEnableFileExclusions.Click += new System.EventHandler(this._chkEnableFileExclusions_Click);
      // 
      // _chkEnableUnsupportedFileAccess1
      // 
      this._chkEnableUnsupportedFileAccess1.KeyTip = "X";
      this._chkEnableUnsupportedFileAccess1.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkEnableUnsupportedFileAccess1.Tag = null;
      this._chkEnableUnsupportedFileAccess1.TextLine1 = "Show Unsupported File Access";
      this._chkEnableUnsupportedFileAccess1.ToolTipBody = "Include access to files outside the user profile in analysis results.";
      this._chkEnableUnsupportedFileAccess1.ToolTipTitle = "Show Unsupported File Access";
      this._chkEnableUnsupportedFileAccess1.Click += new System.EventHandler(this._chkEnableUnsupportedFileAccess_Click);
      // 
      // _groupPreferences
      // 
      this._groupPreferences.AllowCollapsed = false;
      this._groupPreferences.DialogBoxLauncher = false;
      this._groupPreferences.Image = ((System.Drawing.Image)(resources.GetObject("_groupPreferences.Image")));
      this._groupPreferences.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupTriple1,
        this.kryptonRibbonGroupLines2});
      this._groupPreferences.Tag = null;
      this._groupPreferences.TextLine1 = "Preferences";
      // 
      // kryptonRibbonGroupTriple1
      // 
      this.kryptonRibbonGroupTriple1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._btnSetDefaultSavePath});
      this.kryptonRibbonGroupTriple1.Tag = null;
      // 
      // _btnSetDefaultSavePath
      // 
      this._btnSetDefaultSavePath.ImageLarge = global::ApplicationProfiler.Properties.Resources.DefaultSavePath32;
      this._btnSetDefaultSavePath.ImageSmall = ((System.Drawing.Image)(resources.GetObject("_btnSetDefaultSavePath.ImageSmall")));
      this._btnSetDefaultSavePath.KeyTip = "P";
      this._btnSetDefaultSavePath.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnSetDefaultSavePath.Tag = null;
      this._btnSetDefaultSavePath.TextLine1 = "Default";
      this._btnSetDefaultSavePath.TextLine2 = "Save Path";
      this._btnSetDefaultSavePath.ToolTipBody = "Configure a default location for the \'Save As\' dialog.";
      this._btnSetDefaultSavePath.ToolTipTitle = "Default Save Path";
      this._btnSetDefaultSavePath.Click += new System.EventHandler(this._btnSetDefaultSavePath_Click);
      // 
      // kryptonRibbonGroupLines2
      // 
      this.kryptonRibbonGroupLines2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._chkSaveIcon,
        this._chkBrowseLocalProfile,
        this._chkWarnZipEnabled});
      this.kryptonRibbonGroupLines2.MaximumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Small;
      this.kryptonRibbonGroupLines2.Tag = null;
      // 
      // _chkSaveIcon
      // 
      this._chkSaveIcon.KeyTip = "I";
      this._chkSaveIcon.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkSaveIcon.Tag = null;
      this._chkSaveIcon.TextLine1 = "Save Icon";
      this._chkSaveIcon.ToolTipBody = "Extract icon of analyzed application.";
      this._chkSaveIcon.ToolTipTitle = "Save Icon";
      this._chkSaveIcon.Click += new System.EventHandler(this._chkSaveIcon_Click);
      // 
      // _chkBrowseLocalProfile
      // 
      this._chkBrowseLocalProfile.KeyTip = "L";
      this._chkBrowseLocalProfile.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkBrowseLocalProfile.Tag = null;
      this._chkBrowseLocalProfile.TextLine1 = "Browse Local Profile";
      this._chkBrowseLocalProfile.ToolTipBody = "Enable auto-completion of registry and file system paths.";
      this._chkBrowseLocalProfile.ToolTipTitle = "Browse Local Profile";
      this._chkBrowseLocalProfile.Click += new System.EventHandler(this._chkBrowseLocalProfile_Click);
      // 
      // _chkWarnZipEnabled
      // 
      this._chkWarnZipEnabled.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkWarnZipEnabled.Tag = null;
      this._chkWarnZipEnabled.TextLine1 = "Display Predefined Settings Size";
      this._chkWarnZipEnabled.ToolTipBody = "Display size of generated predefined settings.";
      this._chkWarnZipEnabled.ToolTipTitle = "Display Predefined Settings Size";
      this._chkWarnZipEnabled.Click += new System.EventHandler(this._chkWarnZipEnabled_Click);
      // 
      // kryptonRibbonGroup2
      // 
      this.kryptonRibbonGroup2.AllowCollapsed = false;
      this.kryptonRibbonGroup2.DialogBoxLauncher = false;
      this.kryptonRibbonGroup2.Image = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroup2.Image")));
      this.kryptonRibbonGroup2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
        this.kryptonRibbonGroupLines3});
      this.kryptonRibbonGroup2.Tag = null;
      this.kryptonRibbonGroup2.TextLine1 = "File System Auto Excludes";
      // 
      // kryptonRibbonGroupLines3
      // 
      this.kryptonRibbonGroupLines3.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this._btnFileFilter,
        this._chkFileSystemFilterEnable});
      this.kryptonRibbonGroupLines3.Tag = null;
      // 
      // _btnFileFilter
      // 
      this._btnFileFilter.ImageLarge = global::ApplicationProfiler.Properties.Resources.manage_file_exclusions;
      this._btnFileFilter.ImageSmall = global::ApplicationProfiler.Properties.Resources.manage_file_exclusions;
      this._btnFileFilter.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._btnFileFilter.Tag = null;
      this._btnFileFilter.TextLine1 = "Manage Excludes";
      this._btnFileFilter.Click += new System.EventHandler(this._btnFileFilter_Click);
      // 
      // _chkFileSystemFilterEnable
      // 
      this._chkFileSystemFilterEnable.ShortcutKeys = System.Windows.Forms.Keys.None;
      this._chkFileSystemFilterEnable.Tag = null;
      this._chkFileSystemFilterEnable.TextLine1 = "Auto Exclude Sections        ";
      this._chkFileSystemFilterEnable.Click += new System.EventHandler(this._chkFileSystemFilterEnable_Click);
      // 
      // qatUndo
      // 
      this.qatUndo.Image = ((System.Drawing.Image)(resources.GetObject("qatUndo.Image")));
      this.qatUndo.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.qatUndo.Tag = null;
      this.qatUndo.Text = "Undo";
      // 
      // qatRedo
      // 
      this.qatRedo.Image = ((System.Drawing.Image)(resources.GetObject("qatRedo.Image")));
      this.qatRedo.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.qatRedo.Tag = null;
      this.qatRedo.Text = "Redo";
      // 
      // qatQuickPrint
      // 
      this.qatQuickPrint.Image = ((System.Drawing.Image)(resources.GetObject("qatQuickPrint.Image")));
      this.qatQuickPrint.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.qatQuickPrint.Tag = null;
      this.qatQuickPrint.Text = "Quick Print";
      // 
      // qatForward
      // 
      this.qatForward.Image = ((System.Drawing.Image)(resources.GetObject("qatForward.Image")));
      this.qatForward.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.qatForward.Tag = null;
      this.qatForward.Text = "Forward";
      this.qatForward.Visible = false;
      // 
      // qatDelete
      // 
      this.qatDelete.Image = ((System.Drawing.Image)(resources.GetObject("qatDelete.Image")));
      this.qatDelete.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.qatDelete.Tag = null;
      this.qatDelete.Text = "Delete";
      this.qatDelete.Visible = false;
      // 
      // todayToolStripMenuItem
      // 
      this.todayToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.todayToolStripMenuItem.Text = "Today";
      // 
      // tomorrowToolStripMenuItem
      // 
      this.tomorrowToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.tomorrowToolStripMenuItem.Text = "Tomorrow";
      // 
      // thisWeekToolStripMenuItem
      // 
      this.thisWeekToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.thisWeekToolStripMenuItem.Text = "This Week";
      // 
      // nextWeekToolStripMenuItem
      // 
      this.nextWeekToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.nextWeekToolStripMenuItem.Text = "Next Week";
      // 
      // noDateToolStripMenuItem
      // 
      this.noDateToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.noDateToolStripMenuItem.Text = "No Date";
      // 
      // customToolStripMenuItem
      // 
      this.customToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.customToolStripMenuItem.Text = "Custom...";
      // 
      // addReminderToolStripMenuItem
      // 
      this.addReminderToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Empty;
      this.addReminderToolStripMenuItem.Text = "Add Reminder...";
      // 
      // kryptonRibbonGroupTriple23
      // 
      this.kryptonRibbonGroupTriple23.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
        this.kryptonRibbonGroupButton8,
        this.kryptonRibbonGroupButton10});
      this.kryptonRibbonGroupTriple23.Tag = null;
      // 
      // kryptonRibbonGroupButton8
      // 
      this.kryptonRibbonGroupButton8.ImageLarge = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton8.ImageLarge")));
      this.kryptonRibbonGroupButton8.ImageSmall = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton8.ImageSmall")));
      this.kryptonRibbonGroupButton8.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.kryptonRibbonGroupButton8.Tag = null;
      this.kryptonRibbonGroupButton8.TextLine1 = "Optimize";
      this.kryptonRibbonGroupButton8.TextLine2 = "Files";
      // 
      // kryptonRibbonGroupButton10
      // 
      this.kryptonRibbonGroupButton10.ImageLarge = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton10.ImageLarge")));
      this.kryptonRibbonGroupButton10.ImageSmall = ((System.Drawing.Image)(resources.GetObject("kryptonRibbonGroupButton10.ImageSmall")));
      this.kryptonRibbonGroupButton10.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.kryptonRibbonGroupButton10.Tag = null;
      this.kryptonRibbonGroupButton10.TextLine1 = "Optimize";
      this.kryptonRibbonGroupButton10.TextLine2 = "Registry";
      // 
      // _statusStrip
      // 
      this._statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this._statusStrip.Font = new System.Drawing.Font("Segoe UI", 9F);
      this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripStatusLabel2});
      this._statusStrip.Location = new System.Drawing.Point(0, 0);
      this._statusStrip.Name = "_statusStrip";
      this._statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
      this._statusStrip.ShowItemToolTips = true;
      this._statusStrip.Size = new System.Drawing.Size(836, 22);
      this._statusStrip.TabIndex = 3;
      this._statusStrip.Text = "_statusStrip";
      // 
      // toolStripStatusLabel2
      // 
      this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
      this.toolStripStatusLabel2.Size = new System.Drawing.Size(0, 17);
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
      // 
      // toolStripContainer1
      // 
      // 
      // toolStripContainer1.BottomToolStripPanel
      // 
      this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this._statusStrip);
      // 
      // toolStripContainer1.ContentPanel
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.panelFill);
      this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(836, 440);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 115);
      this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(2);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(836, 487);
      this.toolStripContainer1.TabIndex = 4;
      this.toolStripContainer1.Text = "toolStripContainer1";
      // 
      // editorDropdownImageList
      // 
      this.editorDropdownImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("editorDropdownImageList.ImageStream")));
      this.editorDropdownImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.editorDropdownImageList.Images.SetKeyName(0, "record2_16.png");
      this.editorDropdownImageList.Images.SetKeyName(1, "folder_level_16.png");
      this.editorDropdownImageList.Images.SetKeyName(2, "folder_16.png");
      this.editorDropdownImageList.Images.SetKeyName(3, "document_16.png");
      this.editorDropdownImageList.Images.SetKeyName(4, "Registry Value.png");
      // 
      // kryptonContextMenuCheckButton1
      // 
      this.kryptonContextMenuCheckButton1.ImageTransparentColor = System.Drawing.Color.Empty;
      this.kryptonContextMenuCheckButton1.Text = "CheckButton";
      // 
      // kryptonRibbonGroupButton1
      // 
      this.kryptonRibbonGroupButton1.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.Check;
      this.kryptonRibbonGroupButton1.ImageLarge = global::ApplicationProfiler.Properties.Resources.show_log;
      this.kryptonRibbonGroupButton1.ImageSmall = global::ApplicationProfiler.Properties.Resources.show_log;
      this.kryptonRibbonGroupButton1.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.kryptonRibbonGroupButton1.Tag = null;
      this.kryptonRibbonGroupButton1.TextLine1 = "Show";
      this.kryptonRibbonGroupButton1.TextLine2 = "Log";
      // 
      // Form1
      // 
      this.ClientSize = new System.Drawing.Size(836, 602);
      this.Controls.Add(this.toolStripContainer1);
      this.Controls.Add(this.kryptonRibbon);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(2);
      this.MinimumSize = new System.Drawing.Size(902, 640);
      this.Name = "Form1";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.StateCommon.Header.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
      this.StateCommon.Header.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
      this.Text = "Renvivan Dynamic Environment Manager Application Profiler";
      this.Shown += new System.EventHandler(this.Form1_Shown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.panelFill)).EndInit();
      this.panelFill.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._splitMain.Panel1)).EndInit();
      this._splitMain.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._splitMain.Panel2)).EndInit();
      this._splitMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._splitMain)).EndInit();
      this._splitMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
      this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
      this.kryptonHeaderGroup1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2.Panel)).EndInit();
      this.kryptonHeaderGroup2.Panel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).EndInit();
      this.kryptonHeaderGroup2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kryptonRibbon)).EndInit();
      this._statusStrip.ResumeLayout(false);
      this._statusStrip.PerformLayout();
      this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ComponentFactory.Krypton.Ribbon.KryptonRibbon kryptonRibbon;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab tabMessage;
    private ComponentFactory.Krypton.Toolkit.KryptonPanel panelFill;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupAnalysis;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupAdvanced;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupFileSystem;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupRegistry;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple clipboard1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines clipboard2;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem todayToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem tomorrowToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem thisWeekToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem nextWeekToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem noDateToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem customToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem addReminderToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem saveToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem forwardToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem deleteToolStripMenuItem;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem exitToolStripMenuItem;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton qatUndo;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton qatRedo;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton qatQuickPrint;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton qatForward;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonQATButton qatDelete;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuStartAnalysis;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator11;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuSave;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator12;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuExit;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc2;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc3;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc4;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc5;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc6;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc7;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc kryptonRibbonRecentDoc8;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnStartAnalysis;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnSaveINI;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple23;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton8;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton10;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines4;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupNumericUpDown _numFileLevel;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines5;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnRegistryExclusions;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupNumericUpDown _numRegistryLevel;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkUseDeepestPaths;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkSupportAppV;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkOptimizeFilePaths;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnFileExclusions;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkOptimizeRegistryPaths;
    private System.Windows.Forms.StatusStrip _statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
    private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer _splitMain;
    private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
    private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup2;
    private System.Windows.Forms.ListView _listViewMessages;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private Dorbefen.FlexProfiles.ManagementConsole.Editor.IniEditor _syntaxINI;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupEdit;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple2;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnInsertSection;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnInsertFolderToken;
    private System.Windows.Forms.ImageList editorDropdownImageList;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _menuSection;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _menuFolderToken;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading2;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems2;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems3;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem1;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem2;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem3;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem4;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem5;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem6;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem7;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem8;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem9;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem10;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem11;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem12;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem13;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem14;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab kryptonRibbonTab1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines tripleExclusions;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkEnableFileExclusions;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkEnableRegistryExclusions;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuSaveWithZip;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuSaveZipOnly;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _mnuSavePopUp;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading3;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems4;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem15;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem16;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckButton kryptonContextMenuCheckButton1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton kryptonRibbonGroupButton1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup _groupPreferences;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnSetDefaultSavePath;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines2;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkSaveIcon;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkBrowseLocalProfile;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuAbout;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkWarnZipEnabled;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroup1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple4;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _editZip;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _adminGuide;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroupAdminGuide;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTripleAdminGuide;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuLoadProject;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _mnuSaveProject;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator1;
    private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem17;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup kryptonRibbonGroup2;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupLines kryptonRibbonGroupLines3;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton _btnFileFilter;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkFileSystemFilterEnable;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkWarnIfProjectNotSaved1;
    private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupCheckBox _chkEnableUnsupportedFileAccess1;
  }
}

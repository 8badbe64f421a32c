using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Telemetry;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
#pragma warning disable CS0612, CS0618, CA1416, IDE1006
namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// main window of this application
    /// </summary>
    public partial class MainForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Readonly, so editPane and infoPane can only be assigned in a field initializer or a
        /// constructor, and each form keeps the same pane object for its whole lifetime.
        /// </summary>
        private readonly EditPane editPane;
        private readonly InfoPane infoPane;
        /// <summary>
        /// Static, so one Settings object is shared by every MainForm instance. Outside code reads
        /// it only through the Settings property, which has no setter.
        /// </summary>
        private static Settings settings;
        /// <summary>
        /// Static integration configuration, shared across all instances in the same way as
        /// settings. It stays null until code in this class assigns it.
        /// </summary>
        private static WSOneIntegration.WSOneIntegrationConfig wsoneIntegrationConfig;
        /// <summary>
        /// Not readonly, unlike the panes above, so it can be replaced after construction.
        /// IsLockedDown dereferences it without a check and throws NullReferenceException while it
        /// is still null.
        /// </summary>
        private LockDown lockDown;
        /// <summary>
        /// Readonly splash screen reference. It is fixed at construction, like the other readonly
        /// fields.
        /// </summary>
        private readonly SplashScreen splashScreen;
        private readonly ToolTipWrapper toolTipWrapper;
        /// <summary>
        /// Readonly tree-view search helper. It is set once at construction, together with the
        /// panes.
        /// </summary>
        private readonly Find.TreeViewFind treeViewFind;
        /// <summary>
        /// Fully qualified to keep it apart from the Windows Forms timer at 84. A
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject is
        /// set, so its handlers must marshal to the UI thread before they touch controls. Being
        /// static, it is shared by all instances.
        /// </summary>
        private static System.Timers.Timer timerForTelemetry;
        /// <summary>
        /// Static DateTime, which holds DateTime.MinValue until it is assigned. Code that measures
        /// session length from it gets a very large span if it reads the field before that.
        /// </summary>
        private static System.DateTime sessionStartTime;
        /// <summary>
        /// Static flag, false by default. The value is kept once for the process, not per form.
        /// </summary>
        private static bool isCeipEnabledForPreviousConfigShare;
        /// <summary>
        /// Backing field for the static TelemetryManager property. Nothing outside this class can
        /// set it.
        /// </summary>
        private static TelemetryManager telemetryManager;
        /// <summary>
        /// Instance flag, false until set.
        /// </summary>
        private bool personalizationReadOnlyBlinkVisible;
        /// <summary>
        /// Standard WinForms container for non-control components. It is null unless something
        /// creates it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private StatusStrip statusStrip;
        private KryptonRibbon kryptonRibbon;
        private KryptonPanel kryptonPanel;
        private KryptonPanel hideEverything;
        private KryptonCommand commandCreateFlexConfig;
        private KryptonCommand commandDownloadTemplate;
        private KryptonCommand commandSave;
        private KryptonSplitContainer splitTopLevel;
        private TreeView treeViewIni;
        private ImageList treeImageList;
        private KryptonContextMenu menuSection;
        private KryptonContextMenu menuFolderToken;
        private KryptonContextMenuHeading kryptonContextMenuHeading1;
        private KryptonContextMenuItems kryptonContextMenuItems1;
        private KryptonContextMenuItem kryptonContextMenuItem1;
        private KryptonContextMenuItems kryptonContextMenuItems2;
        private KryptonContextMenuHeading kryptonContextMenuHeading2;
        private KryptonContextMenuItems kryptonContextMenuItems3;
        private KryptonContextMenuItems kryptonContextMenuItems4;
        private KryptonContextMenuItem kryptonContextMenuItem12;
        private KryptonContextMenuItem kryptonContextMenuItem13;
        private KryptonContextMenuItem kryptonContextMenuItem14;
        private KryptonContextMenuItem kryptonContextMenuItem15;
        private KryptonContextMenuItem kryptonContextMenuItem16;
        private KryptonContextMenuItem kryptonContextMenuItem17;
        private KryptonContextMenuItem kryptonContextMenuItem18;
        private KryptonContextMenuItem kryptonContextMenuItem19;
        private KryptonContextMenuItem kryptonContextMenuItem20;
        private KryptonContextMenuItem kryptonContextMenuItem21;
        private KryptonContextMenuItem kryptonContextMenuItem22;
        private KryptonContextMenuItem kryptonContextMenuItem23;
        private KryptonNavigator navigatorEditPane;
        private KryptonManager kryptonManager;
        private Editor.IniEditor editorImportExport;
        private KryptonRibbonGroup groupTree;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
        private KryptonCommand commandRefreshTree;
        private ImageList validationImageList;
        private KryptonContextMenuItem kryptonContextMenuItem24;
        private KryptonContextMenuSeparator kryptonContextMenuSeparator3;
        private KryptonContextMenuSeparator kryptonContextMenuSeparator4;
        private KryptonPage pageProfileCleanup;
        private KryptonPage pagePredefinedSettings;
        private KryptonPage pageInformation;
        private ToolStripStatusLabel toolStripStatusLabel;
        private KryptonLabel labelTitleBar;
        private KryptonPanel panelTitleBar;
        private KryptonPanel personalizationReadOnlyBanner;
        private PictureBox personalizationReadOnlyBannerIcon;
        private KryptonLabel personalizationReadOnlyBannerText;
        /// <summary>
        /// Windows Forms timer. Unlike the System.Timers.Timer at 28, it raises Tick on the UI
        /// thread, so its handler can change controls directly.
        /// </summary>
        private System.Windows.Forms.Timer personalizationReadOnlyBlinkTimer;
        private KryptonRibbonGroup ribbonGroupReadOnlyStatus;
        private KryptonRibbonGroupLabel readOnlyStatusRibbonIconLabel;
        private KryptonPanel panelProfileCleanup;
        private KryptonPanel panelPredefinedSettings;
        private KryptonPanel panelInformationTab;
        private KryptonTextBox textDescription;
        private KryptonTextBox textTitle;
        private KryptonCheckBox cbOsSpecific;
        private KryptonLabel labelInformationIniLocation;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private KryptonLabel kryptonLabel5;
        private KryptonPage pageBackups;
        private KryptonPanel panelBackups;
        private KryptonTextBox textBackupCount;
        private KryptonRadioButton rbBackupOverride;
        private KryptonRadioButton rbBackupNone;
        private KryptonRadioButton rbBackupGlobal;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox4;
        private WrappedLabel wrappedLabelBinarySettings;
        private WrappedLabel wrappedLabelProfileCleanup;
        private WinFormHelpers.KryptonGroupBox predefinedSettingsGroupBox;
        private KryptonPage pageImportExport;
        private KryptonPanel panelInformation;
        private KryptonPanel kryptonPanel1;
        private WrappedLabel labelRootHeader;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple4;
        private KryptonContextMenuItems kryptonContextMenuItems5;
        private KryptonContextMenuItem kryptonContextMenuItem29;
        private KryptonContextMenuItem kryptonContextMenuItem27;
        private KryptonContextMenuItem kryptonContextMenuItem28;
        private KryptonPage pageAdvanced;
        private KryptonPanel panelAdvanced;
        private WinFormHelpers.KryptonGroupBox groupBoxSkipLargeFiles;
        private KryptonCheckBox cbSkipLargeFiles;
        private KryptonTextBox textSkipLargeFiles;
        private WinFormHelpers.KryptonGroupBox configFileProcessingGroupBox;
        private KryptonPanel panelPathInfo;
        private KryptonLabel labelInfoConfigFilePath;
        private KryptonLabel labelInfoConfigFileDescription;
        private KryptonLabel kryptonLabel10;
        private KryptonLabel kryptonLabel13;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox10;
        private WrappedLabel labelSummary;
        private Editor.IniEditor editorProfileCleanup;
        private KryptonLabel kryptonLabel15;
        private KryptonLabel kryptonLabel14;
        private KryptonLabel kryptonLabel18;
        private KryptonLabel kryptonLabel19;
        private KryptonContextMenuItem kryptonContextMenuItem2;
        private WrappedLabel labelRootFooter;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox11;
        private ImageList editorDropdownImageList;
        private KryptonPage pageDirectFlex;
        private KryptonPanel panelDirectFlex;
        private WinFormHelpers.KryptonGroupBox directFlexGroupBox;
        private WinFormHelpers.KryptonGroupBox groupBoxDirectFlexExecutables;
        private KryptonCheckBox cbDirectFlex;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox18;
        private KryptonButton btnDirectFlexAdd;
        private KryptonButton btnDirectFlexEdit;
        private KryptonButton btnDirectFlexRemove;
        private KryptonListBox listDirectFlexExecutables;
        private ImageList directFlexImageList;
        private KryptonLabel kryptonLabel12;
        private KryptonRibbonGroup groupDirectFlex;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple5;
        private KryptonCommand commandValidateBuiltInSettings;
        private KryptonCommand commandValidateDirectFlex;
        private KryptonContextMenu menuDirectFlexValidation;
        private KryptonContextMenuItems kryptonContextMenuItems6;
        private KryptonContextMenuItem menuItemDirectFlexAll;
        private KryptonContextMenuItem menuItemDirectFlexGeneral;
        private KryptonContextMenuItem menuItemDirectFlexSilo;
        private KryptonContextMenuItem menuItemDirectFlexSelected;
        private KryptonCheckBox cbProcessDuringLL;
        private WinFormHelpers.KryptonGroupBox groupBoxOsSpecificSettings;
        /// <summary>
        /// The main navigator. Its pages (personalization, user and computer environment, condition
        /// sets, application migration, agent configuration) are declared just below it.
        /// </summary>
        private KryptonNavigator navigatorMain;
        private KryptonPage pagePersonalization;
        private KryptonPage pageUserEnvironment;
        private KryptonPage pageComputerEnvironment;
        private KryptonPage pageConditionSets;
        private KryptonPage pageApplicationMigration;
        private KryptonPage pageAgentConfiguration;
        /// <summary>
        /// One TreeView per environment page, alongside treeViewIni at 42.
        /// </summary>
        private TreeView treeViewUserEnv;
        private TreeView treeViewComputerEnv;
        private TreeView treeViewAgentConfiguration;
        private KryptonPanel panelItemList;
        private WinFormHelpers.KryptonGroupBox itemListBox;
        /// <summary>
        /// The list of items shown in panelItemList. The two column headers keep their names
        /// exactly as spelled here.
        /// </summary>
        private ListView listUemItems;
        private ColumnHeader columHeaderName;
        private ColumnHeader columHeaderLabel;
        private ImageList anyEnvTreeImageList;
        private KryptonTextBox textSkipOldFiles;
        private KryptonLabel kryptonLabel6;
        private KryptonCheckBox cbSkipOldFiles;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox3;
        private KryptonCheckBox cbHideSelfSupport;
        private KryptonPage pageConditions;
        private KryptonPanel panelConditionsTab;
        private Conditions.ConditionsControl conditions;
        private KryptonPage pageFileBasedUEM;
        private KryptonPanel panelFileBasedUEM;
        private UEM.FileBasedUemControl fileBasedUemControl;
        private KryptonCommand commandConfigure;
        private KryptonRibbonGroup groupConfigure;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple7;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton3;
        private KryptonRibbonTab ribbonTabUserEnvironment;
        private KryptonRibbonTab ribbonTabComputerEnvironment;
        private KryptonRibbonTab ribbonTabAgentConfiguration;
        private KryptonRibbonGroup ribbonGroupUem;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple6;
        private KryptonRibbonGroupButton ribbonGroupButtonCreate;
        private KryptonRibbonGroupButton ribbonGroupButtonEdit;
        private KryptonCommand commandEdit;
        private KryptonCommand commandRemove;
        private KryptonRibbonGroup ribbonGroupConfigure;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple9;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton9;
        private KryptonRibbonGroup ribbonGroupList;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple10;
        private KryptonRibbonGroupButton ribbonGroupButtonRefreshList;
        private KryptonRibbonGroupButton ribbonGroupButtonDuplicate;
        private KryptonCommand commandCreate;
        private KryptonCommand commandRefreshList;
        private KryptonRibbonTab ribbonTabConditionSets;
        private KryptonRibbonTab ribbonTabApplicationMigration;
        private KryptonCommand commandWhereUsed;
        private KryptonCommand commandConfigureFeature;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple8;
        private KryptonRibbonGroupButton kryptonRibbonGroupButtonWhereUsed;
        private KryptonRibbonGroupButton kryptonRibbonGroupButtonFeatureConfiguration;
        private KryptonRibbonTab ribbonTabPersonalization;
        private KryptonRibbonGroupButton ribbonGroupButtonRemove;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton6;
        private KryptonCommand commandDuplicate;
        private KryptonRibbonGroupButton ribbonGroupButtonExport;
        private KryptonRibbonGroupButton ribbonGroupButtonImport;
        private KryptonCommand commandExport;
        private KryptonCommand commandImport;
        private KryptonLabel kryptonLabel7;
        private KryptonComboBox comboFlexExportMoment;
        private WinFormHelpers.KryptonGroupBox groupBoxApplicationVirtualization;
        private KryptonCheckBox cbAppV5Support;
        private KryptonCheckBox cbThinAppSupport;
        private KryptonRibbonGroup ribbonGroupEasyStart;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple11;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton5;
        private KryptonCommand commandEasyStart;
        private KryptonCommand commandGroupByTag;
        private KryptonRibbonGroupButton ribbonGroupButtonGroupByTag;
        private KryptonRibbonGroup ribbonGroupAdmX;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple12;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple13;
        private KryptonRibbonGroupButton ribbonGroupButtonAdmX;
        private KryptonButton btnPredefAdd;
        private KryptonButton btnPredefEdit;
        private KryptonButton btnPredefDuplicate;
        /// <summary>
        /// List view with four column headers (4 to 7). The buttons above it add, edit, duplicate,
        /// remove and move entries up or down.
        /// </summary>
        private ListView listPredefinedSettings;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private KryptonButton btnPredefRemove;
        private KryptonButton btnPredefDown;
        private KryptonButton btnPredefUp;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox1;
        private KryptonTextBox textComments;
        private KryptonPage pageAssignments;
        private KryptonPanel panelAssignments;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox5;
        private RichTextBoxEx rtbAssignments;
        private KryptonLabel lblAssignmentHeader;
        private KryptonPage pageVersionHistory;
        private KryptonPanel panelVersionHistory;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox6;
        private KryptonButton btnRestoreVersion;
        private KryptonButton btnCompareVersion;
        private KryptonButton btnDeleteVersion;
        /// <summary>
        /// Version history list with five columns: version, date, time, change and user.
        /// </summary>
        private ListView listVersionHistory;
        private ColumnHeader columnVersionHistoryVersion;
        private ColumnHeader columnVersionHistoryDate;
        private ColumnHeader columnVersionHistoryTime;
        private ColumnHeader columnChangelogChange;
        private ColumnHeader columnVersionHistoryUser;
        private KryptonContextMenuHeading menuHeadingDemConfigProfile;
        private KryptonContextMenuHeading menuHeadingEnvironments;
        private KryptonContextMenuHeading menuHeadingSupportTool;
        private KryptonContextMenuItem menuItemSwitchEnvironment;
        private KryptonContextMenuItem menuItemConfigureEnvironments;
        private KryptonContextMenuItem menuItemSupportTool;
        private KryptonContextMenuItem menuItemNewDemConfigProfile;
        private KryptonContextMenuItem menuItemOpenDemConfigProfile;
        private KryptonContextMenuItem menuItemSaveDemConfigProfile;
        private KryptonContextMenuItem menuItemSaveAsDemConfigProfile;
        private KryptonContextMenuItem menuItemExtractDemConfigProfile;
        private KryptonContextMenuItem menuItemImportNoAD;
        private KryptonContextMenuItem menuItemLicense;
        private KryptonCommand commandSwitchEnvironment;
        private KryptonCommand commandConfigureEnvironments;
        private KryptonCommand commandSupportTool;
        private KryptonCommand commandAbout;
        private KryptonCommand commandExit;
        private KryptonCommand commandNewDemConfigProfile;
        private KryptonCommand commandOpenDemConfigProfile;
        private KryptonCommand commandSaveDemConfigProfile;
        private KryptonCommand commandSaveAsDemConfigProfile;
        private KryptonCommand commandExtractDemConfigProfile;
        private KryptonCommand commandImportNoAD;
        private KryptonCommand commandLicense;
        private KryptonCommand commandSearch;
        private KryptonCommand commandAdminGuide;
        private KryptonRibbonGroup ribbonGroupSearch;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTripleSearch;
        private KryptonRibbonGroupButton kryptonRibbonGroupButtonSearch;
        private KryptonRibbonGroup ribbonGroupAdminGuide;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTripleAdminGuide;
        private KryptonRibbonGroupButton kryptonRibbonGroupButtonAdminGuide;
        private KryptonRibbonGroupButton btnDownload;
        private WinFormHelpers.KryptonGroupBox groupBoxUserEnvOnlyForDirectFlex;
        private KryptonRadioButton rbUserEnvOnlyForDirectFlex;
        private KryptonRadioButton rbUserEnvAlwaysSupported;
        /// <summary>
        /// Single DirectFlexValidation object. It stays null until assigned.
        /// </summary>
        private DirectFlex.DirectFlexValidation directFlexValidation;
        /// <summary>
        /// No access modifier, so it is private by default, like every class member without one. It
        /// holds DateTime.MinValue until a reload time is stored.
        /// </summary>
        DateTime lastReloadTime;
        private Search.SearchDialog searchDialog;
        /// <summary>
        /// Maps a string key to a personalization KryptonPage. It is null until the dictionary is
        /// created. With the default comparer, keys are matched ordinally and case-sensitively, and
        /// the indexer throws KeyNotFoundException for a missing key, while TryGetValue returns
        /// false.
        /// </summary>
        private Dictionary<string, KryptonPage> personalizationTabMap;
        /// <summary>
        /// Private by default, since it has no modifier.
        /// </summary>
        ContextMenuStrip enableDisableMenu;
        private Conditions.ConditionsConfig conditionsConfig;
        /// <summary>
        /// Version history list. It stays null until it is loaded.
        /// </summary>
        private ConfigFileVersioning.VersionHistoryList versionHistory;
        /// <summary>
        /// Readonly, so the IniTree reference is fixed at construction.
        /// </summary>
        private readonly IniTree iniTree;
        /// <summary>
        /// Static, so a single GpoLoader reference is shared by all MainForm instances for the life
        /// of the process.
        /// </summary>
        private static GpoLoader GpoLoaderInstance;
        /// <summary>
        /// FileDialog filter string made of description|pattern pairs joined by pipes. Here that is
        /// two entries: "DEM Config Profiles" matching *.DEMConfig, and "All Files" matching *.*.
        /// FilterIndex is 1-based, so index 1 selects the DEMConfig entry and index 2 selects all
        /// files.
        /// </summary>
        private const string DemConfigFilter = "DEM Config Profiles (*.DEMConfig)|*.DEMConfig|All Files (*.*)|*.*";
        /// <summary>
        /// Compile-time constant of 10. Uses inside the assembly get the literal value baked in
        /// when they are compiled.
        /// </summary>
        private const int MaxChangesToDisplay = 10;
        /// <summary>
        /// Path or name of the profile currently in use. It is null until one is set, so code
        /// reading it must handle that case.
        /// </summary>
        private string activeDemConfigProfile;
        /// <summary>
        /// Static read-only accessor for the shared telemetry manager. It returns null until the
        /// field is assigned.
        /// </summary>
        public static TelemetryManager TelemetryManager
        {
            get { return telemetryManager; }
        }
        /// <summary>
        /// Auto-property with a public setter, so any caller can replace the manager. It is null by
        /// default, and DefinedBinarySettings depends on it.
        /// </summary>
        public BinarySettings.Manager BinarySettingsManager { get; set; }
        /// <summary>
        /// Static, with a private setter: any code can read the assigned items, but only this class
        /// can replace the object.
        /// </summary>
        public static Assignments.AssignedItems AssignedItems { get; private set; }
        /// <summary>
        /// Static read-only view of the shared settings field.
        /// </summary>
        public static Settings Settings { get { return settings; } }
        /// <summary>
        /// Reads DefinedSettings from BinarySettingsManager on every access, and throws
        /// NullReferenceException if the manager has not been set. A SortedDictionary&lt;string,
        /// string&gt; with the default comparer enumerates keys in culture-sensitive sorted order.
        /// </summary>
        public SortedDictionary<string, string> DefinedBinarySettings { get { return BinarySettingsManager.DefinedSettings; } }
        /// <summary>
        /// Exposes the image list used by editor drop-downs so other code can share the same
        /// images.
        /// </summary>
        public ImageList EditorDropdownImageList { get { return editorDropdownImageList; } }
        /// <summary>
        /// These properties hand out the KryptonCommand objects themselves. A command can be
        /// attached to several ribbon buttons and menu items, which take their enabled state and
        /// execute handling from it, so changing Enabled on one command affects every control bound
        /// to it.
        /// </summary>
        public KryptonCommand CommandRefreshList { get { return commandRefreshList; } }
        public KryptonCommand CommandGroupByTag { get { return commandGroupByTag; } }
        public KryptonCommand CommandCreate { get { return commandCreate; } }
        public KryptonCommand CommandEdit { get { return commandEdit; } }
        public KryptonCommand CommandDuplicate { get { return commandDuplicate; } }
        public KryptonCommand CommandExport { get { return commandExport; } }
        public KryptonCommand CommandImport { get { return commandImport; } }
        public KryptonCommand CommandRemove { get { return commandRemove; } }
        /// <summary>
        /// Last of the command accessors. Like the others, it returns the field directly and has no
        /// setter.
        /// </summary>
        public KryptonCommand CommandWhereUsed { get { return commandWhereUsed; } }
        /// <summary>
        /// Forwards to lockDown.IsLockedDown each time it is read. There is no cached value and no
        /// null check.
        /// </summary>
        public bool IsLockedDown { get { return lockDown.IsLockedDown; } }
    }
}

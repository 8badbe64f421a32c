/*
 * Declares the state of the main console window: its panes, ribbon commands, navigator pages, tree
 * views, lists, context menus and option controls, plus a few static values shared by every
 * MainForm instance. These static values are the loaded settings, the WS One integration config,
 * the telemetry manager and timer, the session start time, the assigned items and a GpoLoader.
 * Read-only properties expose selected commands, settings and telemetry to other classes without
 * handing out the fields themselves. Several properties read these fields directly, so the fields
 * must be assigned before the properties are used.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.Assignments;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.Find;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
  public partial class MainForm : KryptonForm
  {
    /// <summary>
    /// Readonly, so the edit pane can only be assigned in a constructor or initializer and stays
    /// the same object for the form's lifetime.
    /// </summary>
    private readonly EditPane editPane;
    /// <summary>
    /// Readonly like the edit pane; the info pane reference cannot be swapped after construction.
    /// </summary>
    private readonly InfoPane infoPane;
    /// <summary>
    /// Static, so every MainForm instance shares one settings object. The Settings and
    /// IntegrationMode properties read this field, and it stays null until some code assigns it.
    /// </summary>
    private static Settings settings;
    /// <summary>
    /// Static WS One integration configuration, shared across all instances like the settings field
    /// above.
    /// </summary>
    private static WSOneIntegrationConfig wsoneIntegrationConfig;
    /// <summary>
    /// Not readonly, so it can be replaced after construction. IsLockedDown dereferences it without
    /// a null check, so it must be assigned before that property is read.
    /// </summary>
    private LockDown lockDown;
    /// <summary>
    /// Readonly splash screen reference, fixed once the constructor finishes.
    /// </summary>
    private readonly SplashScreen splashScreen;
    private readonly Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.ToolTipWrapper toolTipWrapper;
    /// <summary>
    /// Readonly tree search helper, fixed for the form's lifetime.
    /// </summary>
    private readonly TreeViewFind treeViewFind;
    /// <summary>
    /// Static System.Timers.Timer shared by all instances. Its Elapsed event runs on a thread-pool
    /// thread unless SynchronizingObject is set, so any handler that touches controls must marshal
    /// back to the UI thread.
    /// </summary>
    private static System.Timers.Timer timerForTelemetry;
    /// <summary>
    /// Static, so one session start time is kept per process rather than per window.
    /// </summary>
    private static DateTime sessionStartTime;
    /// <summary>
    /// Static flag shared across instances, kept beside the other telemetry state.
    /// </summary>
    private static bool isCeipEnabledForPreviousConfigShare;
    /// <summary>
    /// Static telemetry manager exposed read-only through the TelemetryManager property.
    /// </summary>
    private static Dorbefen.FlexProfiles.ManagementConsole.Telemetry.TelemetryManager telemetryManager;
    /// <summary>
    /// Container field declared with the form's controls.
    /// </summary>
    private IContainer components;
    private StatusStrip statusStrip;
    private KryptonRibbon kryptonRibbon;
    private KryptonPanel kryptonPanel;
    private KryptonPanel hideEverything;
    /// <summary>
    /// Ribbon commands declared from here on can be shared by several ribbon buttons and menu
    /// items.
    /// </summary>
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
    /// <summary>
    /// Navigator that hosts the edit-pane pages declared below, such as information, backups,
    /// profile cleanup and advanced.
    /// </summary>
    private KryptonNavigator navigatorEditPane;
    private KryptonManager kryptonManager;
    /// <summary>
    /// Two separate IniEditor instances are kept, this one and editorProfileCleanup further down.
    /// </summary>
    private IniEditor editorImportExport;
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
    private IniEditor editorProfileCleanup;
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
    /// Main navigator whose pages hold the personalization, user environment, computer environment,
    /// condition sets, application migration and agent configuration views.
    /// </summary>
    private KryptonNavigator navigatorMain;
    private KryptonPage pagePersonalization;
    private KryptonPage pageUserEnvironment;
    private KryptonPage pageComputerEnvironment;
    private KryptonPage pageConditionSets;
    private KryptonPage pageApplicationMigration;
    private KryptonPage pageAgentConfiguration;
    private TreeView treeViewUserEnv;
    private TreeView treeViewComputerEnv;
    private TreeView treeViewAgentConfiguration;
    private KryptonPanel panelItemList;
    private WinFormHelpers.KryptonGroupBox itemListBox;
    /// <summary>
    /// UEM item list with name and label columns, declared with its two headers.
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
    private ConditionsControl conditions;
    private KryptonPage pageFileBasedUEM;
    private KryptonPanel panelFileBasedUEM;
    private FileBasedUemControl fileBasedUemControl;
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
    /// Predefined settings list with four columns. The add, edit, duplicate, remove, up and down
    /// buttons around it act on this list.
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
    /// Version history list whose columns are version, date, time, change and user.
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
    private DirectFlexValidation directFlexValidation;
    /// <summary>
    /// A DateTime field defaults to DateTime.MinValue, so it holds that value until some code
    /// assigns a reload time.
    /// </summary>
    private DateTime lastReloadTime;
    private SearchDialog searchDialog;
    /// <summary>
    /// Maps string keys to navigator pages. It is not readonly and has no initializer, so it is
    /// null until assigned.
    /// </summary>
    private Dictionary<string, KryptonPage> personalizationTabMap;
    private ContextMenuStrip enableDisableMenu;
    private ConditionsConfig conditionsConfig;
    private VersionHistoryList versionHistory;
    /// <summary>
    /// Readonly, so the IniTree instance is fixed once construction completes.
    /// </summary>
    private readonly IniTree iniTree;
    /// <summary>
    /// Static loader shared by all MainForm instances.
    /// </summary>
    private static GpoLoader GpoLoaderInstance;
    /// <summary>
    /// File dialog filter made of description|pattern pairs joined by "|". It has two entries,
    /// *.DEMConfig files first and all files second, so FilterIndex 1 selects the DEMConfig entry.
    /// </summary>
    private const string DemConfigFilter = "DEM Config Profiles (*.DEMConfig)|*.DEMConfig|All Files (*.*)|*.*";
    /// <summary>
    /// Compile-time constant of 10; changing it needs a rebuild of this class.
    /// </summary>
    private const int MaxChangesToDisplay = 10;
    /// <summary>
    /// Holds the current DEM config profile as a string and is null until one is assigned.
    /// </summary>
    private string activeDemConfigProfile;

    #region Public Properties
    /// <summary>
    /// Static accessor for the shared telemetry manager. It returns null until the static field has
    /// been set.
    /// </summary>
    public static Dorbefen.FlexProfiles.ManagementConsole.Telemetry.TelemetryManager TelemetryManager
    {
      get
      {
        return telemetryManager;
      }
    }

    /// <summary>
    /// Public and settable, so other code can replace the manager at any time.
    /// DefinedBinarySettings reads through whatever instance is current.
    /// </summary>
    public Dorbefen.FlexProfiles.ManagementConsole.BinarySettings.Manager BinarySettingsManager { get; set; }

    /// <summary>
    /// Static with a private setter, so only MainForm code can assign it, while all instances and
    /// outside callers read the same value.
    /// </summary>
    public static AssignedItems AssignedItems { get; private set; }

    /// <summary>
    /// Returns the shared static settings field unchanged, including null before settings are
    /// loaded.
    /// </summary>
    public static Dorbefen.FlexProfiles.ManagementConsole.Settings Settings
    {
      get
      {
        return settings;
      }
    }

    /// <summary>
    /// Evaluated on every read through the current BinarySettingsManager. If the manager is null,
    /// reading this property throws NullReferenceException.
    /// </summary>
    public SortedDictionary<string, string> DefinedBinarySettings => BinarySettingsManager.DefinedSettings;

    /// <summary>
    /// Exposes the form's dropdown image list so editor controls can show the same icons.
    /// </summary>
    public ImageList EditorDropdownImageList
    {
      get
      {
        return editorDropdownImageList;
      }
    }

    /// <summary>
    /// The command properties from here on hand out the ribbon commands read-only, so other classes
    /// can use them without being able to replace them.
    /// </summary>
    public KryptonCommand CommandRefreshList
    {
      get
      {
        return commandRefreshList;
      }
    }

    /// <summary>
    /// Returns the group-by-tag ribbon command.
    /// </summary>
    public KryptonCommand CommandGroupByTag
    {
      get
      {
        return commandGroupByTag;
      }
    }

    /// <summary>
    /// Returns the create command, matching the Create ribbon button.
    /// </summary>
    public KryptonCommand CommandCreate
    {
      get
      {
        return commandCreate;
      }
    }

    /// <summary>
    /// Returns the edit command used for the selected item.
    /// </summary>
    public KryptonCommand CommandEdit
    {
      get
      {
        return commandEdit;
      }
    }

    /// <summary>
    /// Returns the duplicate command for the selected item.
    /// </summary>
    public KryptonCommand CommandDuplicate
    {
      get
      {
        return commandDuplicate;
      }
    }

    /// <summary>
    /// Returns the export command used by the Export ribbon button.
    /// </summary>
    public KryptonCommand CommandExport
    {
      get
      {
        return commandExport;
      }
    }

    /// <summary>
    /// Returns the import command used by the Import ribbon button.
    /// </summary>
    public KryptonCommand CommandImport
    {
      get
      {
        return commandImport;
      }
    }

    /// <summary>
    /// Returns the remove command used by the Remove ribbon button.
    /// </summary>
    public KryptonCommand CommandRemove
    {
      get
      {
        return commandRemove;
      }
    }

    /// <summary>
    /// Returns the where-used command from the ribbon.
    /// </summary>
    public KryptonCommand CommandWhereUsed
    {
      get
      {
        return commandWhereUsed;
      }
    }

    /// <summary>
    /// Passes the value straight through from the lockDown object. It throws NullReferenceException
    /// if lockDown has not been assigned yet.
    /// </summary>
    public bool IsLockedDown
    {
      get
      {
        return this.lockDown.IsLockedDown;
      }
    }

    /// <summary>
    /// Static and null-safe. The &amp;&amp; short-circuits, so with settings null it returns false
    /// without reading the flag. With settings loaded and WsOneUemIntegrationEnabled true it
    /// returns true, and with that flag false it returns false.
    /// </summary>
    public static bool IntegrationMode
    {
      get
      {
        return settings != null && settings.WsOneUemIntegrationEnabled;
      }
    }

    #endregion
  }
}

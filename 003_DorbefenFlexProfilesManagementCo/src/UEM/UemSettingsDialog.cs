/*
 * An abstract Krypton dialog for editing one user-environment setting held as XML. Static factory
 * methods pick a concrete derived dialog, either from the last segment of a settings folder path
 * or from a file-based type string, and then stamp it with the action (Add, Edit or Duplicate)
 * and, where given, the file name. When the form is shown, Settings_Shown runs the derived hook
 * DialogShown, swaps in a tag combo box, chooses the starting page and calls InitializeControls,
 * which closes the dialog with Abort if it returns false. It then decides whether the name can be
 * edited and sets up the version history, assignments and name controls, in that order. Edits set
 * isDirty through TrackChanges, isDirty is cleared once setup is finished, and closing while dirty
 * asks for confirmation unless DisableSave is set.
 */
using ActiproSoftware.SyntaxEditor;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Properties;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Newtonsoft.Json;
using Renvivan.DEM.Changelog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Icon = System.Drawing.Icon;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public abstract partial class UemSettingsDialog : KryptonForm
    {
        /// <summary>
        /// Parser-side document for this dialog; its XmlResolver is cleared in the constructor.
        /// </summary>
        private readonly XmlDocument xml;
        private XmlElement conditions;
        private KryptonComboBox comboTag;
        private Control controlTag;

        /// <summary>
        /// The XML element of the setting being edited; the Settings property only ever hands out
        /// or takes in clones of it.
        /// </summary>
        protected XmlElement setting;
        protected string xmlType;
        protected string defaultXmlAttributes;

        protected readonly string folderName;

        const int InitialControlPosition = 22;
        private int nextControlPosition = InitialControlPosition;

        /// <summary>
        /// Height of one row of controls; HandleTagControls shrinks the general group box by this
        /// amount when it hides the tag row.
        /// </summary>
        protected const int ControlHeight = 26;
        /// <summary>
        /// These three check boxes are created in code and hidden in the constructor, so a derived
        /// dialog has to make them visible to use them. A visible, checked cbRunOnce also makes the
        /// name read-only when editing.
        /// </summary>
        protected KryptonCheckBox cbRunOnce;
        protected KryptonCheckBox cbUndo;
        protected KryptonCheckBox cbAsync;

        private readonly ToolTipWrapper toolTipWrapper = new();
        protected readonly FormValidator validator;
        protected readonly ScaleHelper scaleHelper = new();

        /// <summary>
        /// Agent-configuration flags are set only by GetUemDialog from the selected tree node, and
        /// at most one of them is true for a dialog.
        /// </summary>
        private bool nameIsEditable;
        private bool isDirty;
        private bool isConditionSet;
        private bool isNoADAgentConfiguration;
        private bool isCompEnvAgentConfiguration;
        private bool isDllExcluAgentConfiguration;

        // Assignment pages
        private bool selectConditionsPage;
        private bool selectCommentsPage;
        private bool selectAssignmentsPage;
        private bool selectVersionHistoryPage;
        private TreeView iniTreeView;

        /// <summary>
        /// Existing names passed in by the file-based Add and Duplicate factories; it is null for
        /// file-based Edit and for folder-based dialogs.
        /// </summary>
        private List<string> fileBasedNames;

        /// <summary>
        /// Set by the Edit and Duplicate factories, or from the setting's name attribute for
        /// file-based dialogs. It is forced to "Computer" or "DllInjection" for two agent
        /// configurations. After a Duplicate it is cleared and its old value moves to
        /// DuplicateSourceFileName.
        /// </summary>
        public string FileName { get; private set; }
        public string DuplicateSourceFileName { get; private set; }

        /// <summary>
        /// Both accessors clone, so the caller and the dialog never share one element. Setting
        /// null, or reading before a setting exists, raises NullReferenceException.
        /// </summary>
        public XmlElement Settings
        {
            get => setting.Clone() as XmlElement;
            set => setting = value.Clone() as XmlElement;
        }

        /// <summary>
        /// Only the "tag" entry is read in the code shown; a non-empty list there turns the tag
        /// text box into a combo box.
        /// </summary>
        public Dictionary<string, List<string>> ValueMap { get; set; }
        /// <summary>
        /// Can be written but not read from outside. In Add mode a string value is passed to
        /// CreateFromDragAndDrop once the form is shown.
        /// </summary>
        public object CreationData { private get; set; }
        /// <summary>
        /// When true, all five OK buttons and the name edit button are disabled, the
        /// unsaved-changes prompt is skipped, and the blinking read-only banner is shown.
        /// </summary>
        public bool DisableSave { get; set; }

        /// <summary>
        /// Flipped on each blink timer tick to show and hide the banner icon.
        /// </summary>
        private bool isReadOnlyBannerVisible;

        protected bool IsFileBased { get; set; }
        /// <summary>
        /// The ini file name without its extension, e.g. "Apps.ini" becomes "Apps".
        /// </summary>
        protected string FileBasedConfigName { get; private set; }

        // We try to remember the last settings dialog opened and use this as
        // the size of subsequently opened dialogs. For this we use
        // hasBeenShownAlready to determine if we've been opened before.
        // We keep this flag static in order to tell if the user set
        // cancelled out of the first launch of the dialog.
        private static bool hasBeenShownAlready;
        private VersionHistoryList versionHistory;
        private string lowestVersionToSelect;
        private string highestVersionToSelect;
        private bool setVersionHistory;
        private int indexOffset;

        private IContainer components;
        private KryptonManager kryptonManager;
        private KryptonPanel kryptonPanel;
        private KryptonButton btnCancel;
        private KryptonButton btnOK;
        private KryptonNavigator navigator;
        private KryptonPage pageSettings;
        private KryptonPage pageConditions;
        private KryptonPanel kryptonPanel2;
        private KryptonGroupBox kryptonGeneralSettings;
        private KryptonPanel panelConditions;
        private KryptonButton btnOK2;
        private KryptonButton btnCancel2;
        private KryptonGroupBox groupSettings;
        private KryptonPanel uemReadOnlyBanner;
        private PictureBox uemReadOnlyBannerIcon;
        private KryptonLabel uemReadOnlyBannerText;
        private System.Windows.Forms.Timer uemReadOnlyBlinkTimer;
        private KryptonLabel kryptonLabel1;
        private KryptonLabel labelName;
        private KryptonButton buttonEditName;
        protected KryptonTextBox textName;
        private KryptonTextBox textLabel;
        private KryptonLabel kryptonLabel2;
        private KryptonPanel panelGeneralSettings;
        private KryptonPanel panelUemSettings;
        private KryptonPanel panelButtons;
        private KryptonPanel kryptonPanel4;
        private ConditionsControl conditionsControl;
        private KryptonContextMenuCheckBox kryptonContextMenuCheckBox1;
        private KryptonButton btnNext;
        private KryptonButton btnPrevious;
        private KryptonButton btnNext2;
        private KryptonButton btnPrevious2;
        private KryptonTextBox textTag;
        private KryptonLabel labelTag;
        private KryptonPage pageComments;
        private KryptonPanel kryptonPanel5;
        private KryptonButton btnNext3;
        private KryptonButton btnPrevious3;
        private KryptonButton btnOK3;
        private KryptonButton btnCancel3;
        private KryptonPanel kryptonPanel3;
        private KryptonGroupBox kryptonGroupBox1;
        private KryptonTextBox textComments;
        private KryptonPage pageAssignments;
        private KryptonPanel kryptonPanel6;
        private KryptonButton btnNext4;
        private KryptonButton btnPrevious4;
        private KryptonButton btnOK4;
        private KryptonButton btnCancel4;
        private KryptonPanel kryptonPanel7;
        private KryptonGroupBox kryptonGroupBox2;
        private RichTextBoxEx rtbAssignments;
        private KryptonLabel lblAssignmentHeader;
        private KryptonPage pageVersionHistory;
        private KryptonPanel kryptonPanel8;
        private KryptonButton btnNext5;
        private KryptonButton btnPrevious5;
        private KryptonButton btnOK5;
        private KryptonButton btnCancel5;
        private KryptonPanel kryptonPanel9;
        private KryptonLabel lblVersionHistoryFocusGrabber;
        private KryptonGroupBox kryptonGroupBox3;
        private KryptonButton btnRestoreVersion;
        private KryptonButton btnCompareVersion;
        private KryptonButton btnDeleteVersion;
        private ListView listView;
        private ColumnHeader columnVersionHistoryVersion;
        private ColumnHeader columnVersionHistoryDate;
        private ColumnHeader columnVersionHistoryTime;
        private ColumnHeader columnChangelogChange;
        private ColumnHeader columnVersionHistoryUser;

        /// <summary>
        /// Win32 icon picker from shell32. The StringBuilder carries the icon file path in and out,
        /// nMaxFile is its capacity in characters, and lpdwIconIndex receives the chosen icon
        /// index.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "PickIconDlg", CharSet = CharSet.Unicode)]
        private static extern int PickIconDlg(IntPtr hwndOwner, StringBuilder lpstrFile, int nMaxFile, ref int lpdwIconIndex);

        /// <summary>
        /// Each derived dialog fills its own controls from the setting; the bool it returns reports
        /// success.
        /// </summary>
        protected abstract bool LoadUemTypeSpecificAttributes();

        /// <summary>
        /// Each derived dialog writes its own attributes for fileName; the bool it returns reports
        /// success.
        /// </summary>
        protected abstract bool SaveUemTypeSpecificAttributes(string fileName);

        protected virtual void HandleRename(string oldName, string newName)
        {
        }

        protected virtual void DialogShown()
        {
        }

        /// <summary>
        /// Its result is copied into AddConditionEventArgs.ExtraData just before the conditions
        /// control adds a condition; by default it is null.
        /// </summary>
        protected virtual string GetExtraDataForNewCondition()
        {
            return null;
        }

        /// <summary>
        /// Called from Settings_Shown only in Add mode, and only when CreationData is a string.
        /// </summary>
        protected virtual void CreateFromDragAndDrop(string fileName)
        {
        }

        protected virtual bool IsComputerSetting()
        {
            return false;
        }

        /// <summary>
        /// Set only by the static factories, right after construction.
        /// </summary>
        protected UemActionType UemAction { get; private set; }

        protected UemSettingsDialog(string folder)
        {
            folderName = folder;
            defaultXmlAttributes = string.Empty;

            // With a null XmlResolver, the document does not resolve external entities or DTD
            // references while loading.
            xml = new XmlDocument { XmlResolver = null };

            // InitializeComponent has to run first, because everything after it uses controls the
            // designer creates.
            InitializeComponent();
            DPIHelper.Initialize(this);

            cbRunOnce = CreateCheckBox("cbRunOnce", "Run once");
            cbRunOnce.Visible = false;
            cbUndo = CreateCheckBox("cbUndo", "Undo at logoff");
            cbUndo.Visible = false;
            cbAsync = CreateCheckBox("cbAsync", "Run asynchronously");
            cbAsync.Visible = false;

            // Every text edit marks the dialog dirty. Settings_Shown resets isDirty at its end, so
            // filling these boxes during setup does not count as a user change.
            textName.TextChanged += TrackChanges;
            textLabel.TextChanged += TrackChanges;
            textTag.TextChanged += TrackChanges;
            textComments.TextChanged += TrackChanges;

            Utilities.FixSelectAllForMultilineTextBox(textComments);

            validator = new FormValidator(navigator);
            // All next and previous buttons start hidden.
            ShowNextPrev(false, false, false, false, false, false);

            // Agent configurations get a fixed width of 800. Other dialogs restore the saved
            // window preferences only if a settings dialog has already been shown in this process.
            // The static flag is set in both cases.
            Load += delegate
            {
                if (IsAgentConfiguration())
                {
                    Width = 800; // Enough so that both groupbox lines go until the end of dialog
                }
                else
                {
                    if (hasBeenShownAlready)
                    {
                        WindowSettings.Load(this, "UEM Settings Dialog Preferences", false);
                    }
                }
                hasBeenShownAlready = true;
            };

            Shown += delegate
            {
                UpdateUemReadOnlyStatusIndicator(DisableSave);
            };

            // Window preferences are saved on every close, whether the dialog was confirmed or
            // cancelled.
            FormClosing += delegate
            {
                WindowSettings.Save(this, "UEM Settings Dialog Preferences");
            };

            conditionsControl.BeforeAddCondition += delegate (object _, ConditionsControl.AddConditionEventArgs args)
            {
                args.ExtraData = GetExtraDataForNewCondition();
            };

            // The tag text box is the default tag control; HandleTagControls may replace it with a
            // combo box.
            controlTag = textTag;

            versionHistory = new();
        }

        /// <summary>
        /// Stores two version bounds and sets setVersionHistory, so they must be set before the
        /// dialog is shown to have any effect on it.
        /// </summary>
        public void SetVersionsToSelect(string version1, string version2)
        {
            lowestVersionToSelect = version1;
            highestVersionToSelect = version2;
            setVersionHistory = true;
        }

        /// <summary>
        /// comboTag and the three check boxes are created in code rather than by the designer, so
        /// they are disposed here explicitly, together with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();

                Dispose(comboTag);
                Dispose(cbRunOnce);
                Dispose(cbUndo);
                Dispose(cbAsync);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Accepts null, which matters for comboTag: it exists only when tag values were supplied.
        /// </summary>
        protected static void Dispose(IDisposable control)
        {
            if (control != null)
            {
                control.Dispose();
            }
        }
        /// <summary>
        /// After the base scaling, the same factor is passed on to scaleHelper so it can track the
        /// current scale.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            scaleHelper.Update(factor);
        }

        /// <summary>
        /// The three folder-based factories differ only in the action they set and whether they
        /// store the file name; Add leaves FileName null.
        /// </summary>
        public static UemSettingsDialog GetUemDialogForAdd(
            string folder,
            TreeView iniTreeView,
            string selectedTreeNode = "")
        {
            var dialog = GetUemDialog(folder, iniTreeView, selectedTreeNode);
            dialog.UemAction = UemActionType.Add;
            return dialog;
        }

        public static UemSettingsDialog GetUemDialogForEdit(
            string folder,
            TreeView iniTreeView,
            string fileName,
            string selectedTreeNode = "")
        {
            var dialog = GetUemDialog(folder, iniTreeView, selectedTreeNode);
            dialog.UemAction = UemActionType.Edit;
            dialog.FileName = fileName;
            return dialog;
        }

        public static UemSettingsDialog GetUemDialogForDuplicate(
            string folder,
            TreeView iniTreeView,
            string fileName,
            string selectedTreeNode = "")
        {
            var dialog = GetUemDialog(folder, iniTreeView, selectedTreeNode);
            dialog.UemAction = UemActionType.Duplicate;
            dialog.FileName = fileName;
            return dialog;
        }

        /// <summary>
        /// The last segment of the folder path chooses the dialog type. isComputerSetting is true
        /// when the parent directory ends in "\Computer" or "\Computer\Settings", ignoring case.
        /// Example: "...\Computer\Settings\EnvVar" gives folderName "EnvVar" and isComputerSetting
        /// true.
        /// </summary>
        private static UemSettingsDialog GetUemDialog(string folder, TreeView iniTreeView, string selectedTreeNode = "")
        {
            UemSettingsDialog dialog = null;

            var folderName = Path.GetFileName(folder);
            var isComputerSetting = false;
            var directoryName = Path.GetDirectoryName(folder);
            isComputerSetting = directoryName.EndsWith(Path.DirectorySeparatorChar + "Computer", StringComparison.OrdinalIgnoreCase) || directoryName.EndsWith(Path.Combine(Path.DirectorySeparatorChar + "Computer", "Settings"), StringComparison.OrdinalIgnoreCase);

            // Folder names are compared exactly and are case-sensitive, unlike the
            // parent-directory check above.
            if (folderName == "Drive")
            {
                dialog = new DriveMappingDialog(folder);
            }
            else if (folderName == "Printer")
            {
                dialog = new PrinterMappingDialog(folder);
            }
            else if (folderName == "EnvVar")
            {
                dialog = new EnvVarDialog(folder, false, isComputerSetting);
            }
            else if (folderName == "Shortcut")
            {
                dialog = new ShortcutDialog(folder);
            }
            else if (folderName == "FTA")
            {
                dialog = new FtaDialog(folder);
            }
            else if (folderName == "Logon" || folderName == "Logoff")
            {
                dialog = new TaskDialog(folder, folderName == "Logon");
            }
            else if (folderName == "HideDrive")
            {
                dialog = new HideDrivesDialog(folder);
            }
            else if (folderName == "Reg" || folderName == "File")
            {
                dialog = new RegistryFilesFoldersDialog(folder, folderName == "File", false, isComputerSetting);
            }
            else if (folderName == "MUI")
            {
                dialog = new DisplayLanguageDialog(folder);
            }
            else if (folderName == "ConditionSet")
            {
                dialog = new ConditionSetDialog(folder);
                // A condition set keeps its name read-only when edited and never shows the
                // assignments page.
                dialog.isConditionSet = true;
            }
            else if (folderName == "Migrate")
            {
                dialog = new MigrateDialog(folder);
                // Only the migrate dialog receives the tree view.
                dialog.iniTreeView = iniTreeView;
            }
            else if (folderName == "Trigger")
            {
                dialog = new TriggeredTaskDialog(folder);
            }
            else if (folderName == "ADMX")
            {
                dialog = new GpoDialog(folder, isComputerSetting);
            }
            else if (folderName == "Horizon")
            {
                // Horizon uses the computer dialog under a Computer directory and the view dialog
                // everywhere else.
                if (isComputerSetting)
                {
                    dialog = new HorizonComputerPolicyDialog(folder);
                }
                else
                {
                    dialog = new HorizonViewPolicyDialog(folder);
                }
            }
            else if (folderName == "FolderRedirection")
            {
                dialog = new FolderRedirectionDialog(folder);
            }
            else if (folderName == "ApplicationBlocking")
            {
                dialog = new ApplicationBlockingDialog(folder);
            }
            else if (folderName == "PrivilegeElevation")
            {
                dialog = new PrivilegeElevationDialog(folder);
            }
            else if (folderName == "AppVolumes")
            {
                dialog = new AppVolumesDialog(folder);
            }
            else if (folderName == "Startup")
            {
                // Startup and Shutdown reuse TaskDialog with the last argument true, and differ
                // only in the second argument.
                dialog = new TaskDialog(folder, true, false, false, true);
            }
            else if (folderName == "Shutdown")
            {
                dialog = new TaskDialog(folder, false, false, false, true);
            }
            else if (selectedTreeNode == "NoAD Mode Configuration" || selectedTreeNode == "Computer Environment Configuration")
            {
                var isNoADMode = selectedTreeNode == "NoAD Mode Configuration";
                dialog = new AgentConfigurationDialogDataGrid(folder, isNoADMode);
                dialog.isCompEnvAgentConfiguration = !isNoADMode;
                dialog.isNoADAgentConfiguration = isNoADMode;
            }
            else if (selectedTreeNode == "Dll Injection Exclusions")
            {
                dialog = new AgentConfigurationDllInjectionDialog(folder);
                dialog.isDllExcluAgentConfiguration = true;
            }
            else
            {
                // Any folder or node not listed above is rejected here.
                throw new ArgumentException("Invalid user environment type");
            }

            return dialog;
        }

        /// <summary>
        /// The Add factory passes no definition but does pass existing names, Edit passes a
        /// definition without names, and Duplicate passes both.
        /// </summary>
        public static UemSettingsDialog GetFileBasedUemDialogForAdd(
            string uemType,
            string iniFile,
            List<string> names,
            bool forDirectFlex)
        {
            var dialog = GetFileBasedUemDialog(uemType, iniFile, null, names, forDirectFlex);
            dialog.UemAction = UemActionType.Add;
            return dialog;
        }

        public static UemSettingsDialog GetFileBasedUemDialogForEdit(
            string uemType,
            string iniFile,
            XmlElement settingDefinition,
            bool forDirectFlex)
        {
            var dialog = GetFileBasedUemDialog(uemType, iniFile, settingDefinition, null, forDirectFlex);
            dialog.UemAction = UemActionType.Edit;
            return dialog;
        }

        public static UemSettingsDialog GetFileBasedUemDialogForDuplicate(
            string uemType,
            string iniFile,
            XmlElement settingDefinition,
            List<string> names,
            bool forDirectFlex)
        {
            var dialog = GetFileBasedUemDialog(uemType, iniFile, settingDefinition, names, forDirectFlex);
            dialog.UemAction = UemActionType.Duplicate;
            return dialog;
        }

        private static UemSettingsDialog GetFileBasedUemDialog(
            string uemType,
            string iniFile,
            XmlElement settingDefinition,
            List<string> names,
            bool forDirectFlex)
        {
            UemSettingsDialog dialog = null;

            // The dialog's folder is the directory holding the ini file.
            var folder = Path.GetDirectoryName(iniFile);
            if (uemType == "driveMapping")
            {
                dialog = new DriveMappingDialog(folder, true);
            }
            else if (uemType == "printerMapping")
            {
                dialog = new PrinterMappingDialog(folder, true);
            }
            else if (uemType.EndsWith("importTask") || uemType.EndsWith("exportTask"))
            {
                dialog = new TaskDialog(folder, uemType.EndsWith("importTask"), true, uemType.StartsWith("PRE"));
            }
            else if (uemType == "reg" || uemType == "file")
            {
                dialog = new RegistryFilesFoldersDialog(folder, uemType == "file", true, false);
            }
            else if (uemType == "shortcut")
            {
                dialog = new ShortcutDialog(folder, true);
            }
            else if (uemType == "fta")
            {
                dialog = new FtaDialog(folder, true);
            }
            else if (uemType == "envVar")
            {
                dialog = new EnvVarDialog(folder, true, false);
            }
            else
            {
                throw new ArgumentException("Invalid user environment type");
            }

            dialog.FileBasedConfigName = Path.ChangeExtension(Path.GetFileName(iniFile), null);

            // When a definition is supplied it is cloned into Settings and its name attribute
            // becomes FileName. A missing attribute reads as an empty string and so also throws.
            if (settingDefinition != null)
            {
                dialog.Settings = settingDefinition;
                dialog.FileName = settingDefinition.GetAttribute("name");
                if (string.IsNullOrEmpty(dialog.FileName))
                {
                    throw new ArgumentException("Name is missing or empty");
                }
            }
            else
            {
                dialog.FileName = null;
            }

            dialog.fileBasedNames = names;

            // The label of the undo check box depends on whether the dialog is for DirectFlex.
            dialog.cbUndo.Text = forDirectFlex ? "Undo at application exit" : "Undo at logoff";

            return dialog;
        }

        private bool IsAgentConfiguration()
        {
            return isNoADAgentConfiguration || isCompEnvAgentConfiguration || isDllExcluAgentConfiguration;
        }

        /// <summary>
        /// The order of steps matters here. The tag control must exist before controls are filled,
        /// FileName must be settled before the name controls are set up, and isDirty is cleared
        /// last so that none of the setup counts as a user edit.
        /// </summary>
        private void Settings_Shown(object sender, EventArgs e)
        {
            DialogShown();

            HandleTagControls();

            // Appends " Settings" to the title and then removes doubled wording. For example,
            // "Drive Settings" becomes "Drive Settings Settings" and then "Drive Settings", and
            // "Horizon Policies" becomes "Horizon Policy Settings".
            groupSettings.Text = $@"{Text} Settings";
            groupSettings.Text = groupSettings.Text.Replace(" Settings Settings", " Settings");
            groupSettings.Text = groupSettings.Text.Replace(" Policies Settings", " Policy Settings");

            // Page priority: file-based dialogs always open on settings with comments hidden, then
            // conditions, then comments, then settings.
            if (IsFileBased)
            {
                navigator.SelectedPage = pageSettings;
                pageComments.Visible = false; // Not supported in file-based
            }
            else if (selectConditionsPage)
            {
                navigator.SelectedPage = pageConditions;
            }
            else if (selectCommentsPage)
            {
                navigator.SelectedPage = pageComments;
            }
            else
            {
                navigator.SelectedPage = pageSettings;
            }

            // If initialization fails, isDirty is cleared first so the closing handler does not
            // ask for confirmation, and the Abort result tells the caller nothing was saved.
            if (!InitializeControls())
            {
                isDirty = false;
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }

            if (UemAction == UemActionType.Edit)
            {
                Text = $@"{FileName} - {Text}";
            }

            CollectConditionsInfo();

            if (IsFileBased)
            {
                nameIsEditable = UemAction != UemActionType.Edit;
            }
            else if (isCompEnvAgentConfiguration)
            {
                FileName = "Computer";
                nameIsEditable = false;
            }
            else if (isDllExcluAgentConfiguration)
            {
                FileName = "DllInjection";
                nameIsEditable = false;
            }
            else
            {
                // Add and Duplicate always allow naming. Edit allows it unless this is a condition
                // set or run once is visible and checked.
                nameIsEditable = UemAction != UemActionType.Edit || (!isConditionSet && !(cbRunOnce.Visible && cbRunOnce.Checked));
            }

            HandleVersionHistory(selectVersionHistoryPage); // needs to be before the AssignedItems stuff
            HandleAssignments(selectAssignmentsPage);
            HandleNameControls();

            if (UemAction == UemActionType.Add && CreationData is string)
            {
                CreateFromDragAndDrop(CreationData as string);
            }

            // Duplicate prefixes "Copy of " and selects exactly those 8 characters, so "Outlook"
            // becomes "Copy of Outlook" with the prefix highlighted. FileName is then cleared, so
            // the copy is not treated as the source file, which is kept in
            // DuplicateSourceFileName.
            if (nameIsEditable)
            {
                if (string.IsNullOrEmpty(textName.Text))
                {
                    textName.Text = FileName ?? string.Empty;
                }
                textName.Focus();

                if (UemAction == UemActionType.Duplicate)
                {
                    textName.Text = "Copy of " + textName.Text;
                    textName.SelectionStart = 0;
                    textName.SelectionLength = 8;
                    DuplicateSourceFileName = FileName;
                    FileName = null;
                }
            }
            else
            {
                // A read-only name is shown in the label after passing through
                // AmpersandHelper.Convert, and focus moves to the display label box.
                labelName.Text = AmpersandHelper.Convert(FileName ?? string.Empty);
                textLabel.Focus();
            }

            // Tooltips are installed only after every control has been created and shown or
            // hidden.
            toolTipWrapper.Install(this);
            DisableNextPrevOnNameOrLabelOrTagChange();
            isDirty = false;
            SetSaveButtonsState();

            // If the version history page ended up selected, the list takes focus.
            if (navigator.SelectedPage == pageVersionHistory)
            {
                listView.Focus();
            }
        }

        private void SetSaveButtonsState()
        {
            // Each page has its own OK button, so all five are switched together.
            var saveButtons = new[] { btnOK, btnOK2, btnOK3, btnOK4, btnOK5 };

            foreach (var button in saveButtons)
            {
                button.Enabled = !DisableSave;
            }
        }

        private void uemReadOnlyBlinkTimer_Tick(object sender, EventArgs e)
        {
            isReadOnlyBannerVisible = !isReadOnlyBannerVisible;
            uemReadOnlyBannerIcon.Visible = isReadOnlyBannerVisible;
        }

        private void UpdateUemReadOnlyStatusIndicator(bool isReadOnly)
        {
            // Showing the banner moves the navigator down by the banner height and shortens it by
            // the same amount. For example, a 30 px banner in a 500 px client area puts the
            // navigator at y 30 with a height of 470. Hiding the banner restores the full area.
            uemReadOnlyBannerIcon.Visible = isReadOnlyBannerVisible = isReadOnly;
            if (isReadOnly)
            {
                uemReadOnlyBanner.BringToFront();
                uemReadOnlyBanner.Show();
                uemReadOnlyBlinkTimer.Start();

                var bannerHeight = uemReadOnlyBanner.Height;
                navigator.Location = new Point(0, bannerHeight);
                navigator.Height = navigator.Parent.ClientSize.Height - bannerHeight;
            }
            else
            {
                uemReadOnlyBlinkTimer.Stop();
                uemReadOnlyBanner.Hide();
                navigator.Location = new Point(0, 0);
                navigator.Height = navigator.Parent.ClientSize.Height;
            }
        }

        private void HandleTagControls()
        {
            // File-based settings have no tag, so the row is hidden and the group box shrinks by
            // one row.
            if (IsFileBased)
            {
                textTag.Visible = labelTag.Visible = false;
                kryptonGeneralSettings.Height -= ControlHeight;
            }
            else
            {
                // A combo box replaces the text box only when the "tag" list exists and is
                // non-empty. It keeps the text box's position, width and tab order, stays
                // editable, and lists the known tags sorted.
                if (ValueMap != null && ValueMap.Count > 0 && ValueMap.ContainsKey("tag") && ValueMap["tag"].Count > 0)
                {
                    comboTag = CreateComboBox("comboTag");
                    comboTag.Left = textTag.Left;
                    comboTag.Top = textTag.Top;
                    comboTag.Width = textTag.Width;
                    comboTag.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // This was necessary. The width on the KryptonComboBox was directly set/copied/modified and it destroyed the anchoring
                    comboTag.DropDownStyle = ComboBoxStyle.DropDown;
                    comboTag.TextChanged += TrackChanges; // We still want to know if values changed in combo
                    comboTag.Sorted = true;
                    comboTag.Items.AddRange(ValueMap["tag"].ToArray());
                    // Copy TabIndex from existing text box
                    var tabIndex = textTag.TabIndex;
                    // The text box is hidden and disabled rather than removed, and controlTag
                    // points at the combo box from now on.
                    textTag.Enabled = textTag.Visible = false;
                    comboTag.TabIndex = tabIndex;
                    textTag.Parent.Controls.Add(comboTag);
                    controlTag = comboTag;
                }
            }
        }

        /// <summary>
        /// Confirmation is asked only when saving is allowed and either this dialog or the
        /// conditions control is dirty. The default button is No, and any answer other than Yes
        /// keeps the form open.
        /// </summary>
        private void Settings_Closing(object sender, FormClosingEventArgs e)
        {
            if (!DisableSave)
            {
                if (isDirty || conditionsControl.IsDirty)
                {
                    if (MessageBox.Show(
                            @"If you cancel this dialog, the changes you made will not be saved.

Are you sure you want to cancel?",
                            @"Are you sure?",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2
                        ) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void HandleNameControls()
        {
            textName.Visible = nameIsEditable;
            labelName.Visible = buttonEditName.Visible = !nameIsEditable;

            // These dialogs use fixed or file-driven names, so a read-only name gets no edit
            // button and its label takes the text box's full width.
            if (IsFileBased || isCompEnvAgentConfiguration || isDllExcluAgentConfiguration)
            {
                if (!nameIsEditable)
                {
                    //no name edit function here: its a default name and there is no 'Edit' button
                    buttonEditName.Visible = false;

                    labelName.Width = textName.Width;
                }
            }

            if (DisableSave)
            {
                buttonEditName.Enabled = false;
            }
        }

        private void HandleAssignments(bool selectPage)
        {
            // The assignments page stays only when editing a folder-based setting that is not a
            // condition set and appears in the assigned items. A render count of 1 switches the
            // header to the singular wording.
            if (UemAction == UemActionType.Edit &&
                !isConditionSet &&
                !IsFileBased &&
                MainForm.AssignedItems.Contains(GetFullName(FileName)))
            {
                if (MainForm.AssignedItems.RenderOutput(GetFullName(FileName), rtbAssignments) == 1)
                {
                    lblAssignmentHeader.Text = "This setting is referenced by the following assignment:";
                }

                if (selectPage)
                {
                    navigator.SelectedPage = pageAssignments;
                }
                // Entering the rich text box passes focus straight to the header label, so the box
                // never keeps the caret.
                rtbAssignments.Enter += (_, __) => lblAssignmentHeader.Focus();
            }
            else
            {
                // Only shown if this setting is referenced by an assignment
                navigator.Pages.Remove(pageAssignments);
            }
        }
    }
}

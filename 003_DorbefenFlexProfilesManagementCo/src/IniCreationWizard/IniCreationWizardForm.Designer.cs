namespace Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard
{
    using ComponentFactory.Krypton.Toolkit;

    partial class IniCreationWizardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private KryptonPanel kryptonPanel;
        private KryptonButton btnNext;
        private KryptonButton btnCancel;
        private KryptonButton btnPrevious;
        private KryptonPanel captionPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private KryptonLabel txtWizardStep;
        private KryptonLabel txtWizardCaption;
        private KryptonPanel panelChooseType;
        private KryptonRadioButton rbAppTemplate;
        private KryptonRadioButton rbCommonSetting;
        private KryptonRadioButton rbCreateEmpty;
        private KryptonLabel kryptonLabel1;
        private KryptonPanel panelBinarySettings;
        private BinarySettingsList binarySettingsList;
        private KryptonLabel binarySettingsCaption;
        private KryptonPanel panelMetadata;
        private KryptonLabel kryptonLabel6;
        private KryptonLabel kryptonLabel5;
        private KryptonLabel kryptonLabel4;
        private KryptonLabel kryptonLabel3;
        private KryptonTextBox tbDescription;
        private KryptonTextBox tbTitle;
        private KryptonManager kryptonManager;
        private KryptonButton btnBrowseForLocation;
        private KryptonTextBox tbIniFile;
        private KryptonLabel kryptonLabel11;
        private System.Windows.Forms.ProgressBar progressBar;
        private KryptonLabel labelLocation;
        private KryptonLabel kryptonLabel2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(IniCreationWizardForm));
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelChooseType = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.rbAppTemplate = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.rbCommonSetting = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.rbCreateEmpty = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.panelMetadata = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.labelLocation = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel11 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnBrowseForLocation = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tbIniFile = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.tbDescription = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.tbTitle = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.panelBinarySettings = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.binarySettingsList = new Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard.BinarySettingsList();
            this.binarySettingsCaption = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.captionPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.txtWizardStep = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtWizardCaption = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnPrevious = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(
                this.components);
            this.progressBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelChooseType)).BeginInit();
            this.panelChooseType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelMetadata)).BeginInit();
            this.panelMetadata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelBinarySettings)).BeginInit();
            this.panelBinarySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.captionPanel)).BeginInit();
            this.captionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.panelChooseType);
            this.kryptonPanel.Controls.Add(this.panelMetadata);
            this.kryptonPanel.Controls.Add(this.panelBinarySettings);
            this.kryptonPanel.Controls.Add(this.captionPanel);
            this.kryptonPanel.Controls.Add(this.btnPrevious);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Controls.Add(this.btnNext);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(507, 339);
            this.kryptonPanel.TabIndex = 0;
            // 
            // panelChooseType
            // 
            this.panelChooseType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelChooseType.Controls.Add(this.kryptonLabel1);
            this.panelChooseType.Controls.Add(this.rbAppTemplate);
            this.panelChooseType.Controls.Add(this.rbCommonSetting);
            this.panelChooseType.Controls.Add(this.rbCreateEmpty);
            this.panelChooseType.Location = new System.Drawing.Point(4, 70);
            this.panelChooseType.Name = "panelChooseType";
            this.panelChooseType.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelChooseType.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.panelChooseType.Size = new System.Drawing.Size(498, 226);
            this.panelChooseType.TabIndex = 1;
            this.panelChooseType.VisibleChanged += new System.EventHandler(this.panelChooseType_VisibleChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(9, 4);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(149, 20);
            this.kryptonLabel1.TabIndex = 4;
            this.kryptonLabel1.Text = "What do you want to do?";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "What do you want to do?";
            // 
            // rbAppTemplate
            // 
            this.rbAppTemplate.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.rbAppTemplate.Location = new System.Drawing.Point(22, 79);
            this.rbAppTemplate.Name = "rbAppTemplate";
            this.rbAppTemplate.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbAppTemplate.Size = new System.Drawing.Size(179, 20);
            this.rbAppTemplate.TabIndex = 2;
            this.rbAppTemplate.Text = "Use an Application &Template";
            this.rbAppTemplate.Values.ExtraText = "";
            this.rbAppTemplate.Values.Image = null;
            this.rbAppTemplate.Values.Text = "Use an Application &Template";
            this.rbAppTemplate.CheckedChanged += new System.EventHandler(this.IniTypeChanged);
            // 
            // rbCommonSetting
            // 
            this.rbCommonSetting.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.rbCommonSetting.Location = new System.Drawing.Point(22, 54);
            this.rbCommonSetting.Name = "rbCommonSetting";
            this.rbCommonSetting.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbCommonSetting.Size = new System.Drawing.Size(202, 20);
            this.rbCommonSetting.TabIndex = 1;
            this.rbCommonSetting.Text = "Use a Windows Common &Setting";
            this.rbCommonSetting.Values.ExtraText = "";
            this.rbCommonSetting.Values.Image = null;
            this.rbCommonSetting.Values.Text = "Use a Windows Common &Setting";
            this.rbCommonSetting.CheckedChanged += new System.EventHandler(this.IniTypeChanged);
            // 
            // rbCreateEmpty
            // 
            this.rbCreateEmpty.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.rbCreateEmpty.Location = new System.Drawing.Point(22, 29);
            this.rbCreateEmpty.Name = "rbCreateEmpty";
            this.rbCreateEmpty.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbCreateEmpty.Size = new System.Drawing.Size(168, 20);
            this.rbCreateEmpty.TabIndex = 0;
            this.rbCreateEmpty.Text = "Create a c&ustom config file";
            this.rbCreateEmpty.Values.ExtraText = "";
            this.rbCreateEmpty.Values.Image = null;
            this.rbCreateEmpty.Values.Text = "Create a c&ustom config file";
            this.rbCreateEmpty.CheckedChanged += new System.EventHandler(this.IniTypeChanged);
            // 
            // panelMetadata
            // 
            this.panelMetadata.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMetadata.Controls.Add(this.labelLocation);
            this.panelMetadata.Controls.Add(this.kryptonLabel2);
            this.panelMetadata.Controls.Add(this.kryptonLabel11);
            this.panelMetadata.Controls.Add(this.btnBrowseForLocation);
            this.panelMetadata.Controls.Add(this.tbIniFile);
            this.panelMetadata.Controls.Add(this.tbDescription);
            this.panelMetadata.Controls.Add(this.tbTitle);
            this.panelMetadata.Controls.Add(this.kryptonLabel6);
            this.panelMetadata.Controls.Add(this.kryptonLabel5);
            this.panelMetadata.Controls.Add(this.kryptonLabel4);
            this.panelMetadata.Controls.Add(this.kryptonLabel3);
            this.panelMetadata.Location = new System.Drawing.Point(4, 70);
            this.panelMetadata.Name = "panelMetadata";
            this.panelMetadata.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelMetadata.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.panelMetadata.Size = new System.Drawing.Size(498, 226);
            this.panelMetadata.TabIndex = 8;
            this.panelMetadata.VisibleChanged += new System.EventHandler(this.panelMetadata_VisibleChanged);
            // 
            // labelLocation
            // 
            this.labelLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLocation.AutoSize = false;
            this.labelLocation.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelLocation.Location = new System.Drawing.Point(88, 26);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelLocation.Size = new System.Drawing.Size(288, 20);
            this.labelLocation.StateCommon.ShortText.Trim =
                ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisPath;
            this.labelLocation.TabIndex = 14;
            this.labelLocation.Text = "Location:";
            this.labelLocation.Values.ExtraText = "";
            this.labelLocation.Values.Image = null;
            this.labelLocation.Values.Text = "Location:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(9, 26);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(60, 20);
            this.kryptonLabel2.TabIndex = 13;
            this.kryptonLabel2.Text = "Location:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Location:";
            // 
            // kryptonLabel11
            // 
            this.kryptonLabel11.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel11.Location = new System.Drawing.Point(9, 91);
            this.kryptonLabel11.Name = "kryptonLabel11";
            this.kryptonLabel11.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel11.Size = new System.Drawing.Size(186, 20);
            this.kryptonLabel11.TabIndex = 12;
            this.kryptonLabel11.Text = "Optional additional information:";
            this.kryptonLabel11.Values.ExtraText = "";
            this.kryptonLabel11.Values.Image = null;
            this.kryptonLabel11.Values.Text = "Optional additional information:";
            // 
            // btnBrowseForLocation
            // 
            this.btnBrowseForLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseForLocation.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowseForLocation.Location = new System.Drawing.Point(395, 23);
            this.btnBrowseForLocation.Name = "btnBrowseForLocation";
            this.btnBrowseForLocation.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowseForLocation.Size = new System.Drawing.Size(90, 25);
            this.btnBrowseForLocation.TabIndex = 0;
            this.btnBrowseForLocation.Text = "&Browse...";
            this.btnBrowseForLocation.Values.ExtraText = "";
            this.btnBrowseForLocation.Values.Image = null;
            this.btnBrowseForLocation.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowseForLocation.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowseForLocation.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowseForLocation.Values.Text = "&Browse...";
            this.btnBrowseForLocation.Click += new System.EventHandler(this.BrowseForIniFileClicked);
            // 
            // tbIniFile
            // 
            this.tbIniFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbIniFile.InputControlStyle =
                ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.tbIniFile.Location = new System.Drawing.Point(92, 51);
            this.tbIniFile.Name = "tbIniFile";
            this.tbIniFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.tbIniFile.Size = new System.Drawing.Size(393, 20);
            this.tbIniFile.TabIndex = 1;
            this.tbIniFile.TextChanged += new System.EventHandler(this.IniFileNameChanged);
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.InputControlStyle =
                ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.tbDescription.Location = new System.Drawing.Point(92, 138);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.tbDescription.Size = new System.Drawing.Size(393, 20);
            this.tbDescription.TabIndex = 3;
            // 
            // tbTitle
            // 
            this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTitle.InputControlStyle =
                ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.tbTitle.Location = new System.Drawing.Point(92, 113);
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.tbTitle.Size = new System.Drawing.Size(393, 20);
            this.tbTitle.TabIndex = 2;
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel6.Location = new System.Drawing.Point(9, 51);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel6.Size = new System.Drawing.Size(65, 20);
            this.kryptonLabel6.TabIndex = 3;
            this.kryptonLabel6.Text = "File name:";
            this.kryptonLabel6.Values.ExtraText = "";
            this.kryptonLabel6.Values.Image = null;
            this.kryptonLabel6.Values.Text = "File name:";
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel5.Location = new System.Drawing.Point(9, 138);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel5.Size = new System.Drawing.Size(75, 20);
            this.kryptonLabel5.TabIndex = 2;
            this.kryptonLabel5.Text = "Description:";
            this.kryptonLabel5.Values.ExtraText = "";
            this.kryptonLabel5.Values.Image = null;
            this.kryptonLabel5.Values.Text = "Description:";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel4.Location = new System.Drawing.Point(9, 113);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel4.Size = new System.Drawing.Size(36, 20);
            this.kryptonLabel4.TabIndex = 1;
            this.kryptonLabel4.Text = "Title:";
            this.kryptonLabel4.Values.ExtraText = "";
            this.kryptonLabel4.Values.Image = null;
            this.kryptonLabel4.Values.Text = "Title:";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel3.Location = new System.Drawing.Point(9, 4);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel3.Size = new System.Drawing.Size(245, 20);
            this.kryptonLabel3.TabIndex = 0;
            this.kryptonLabel3.Text = "Where do you want to save this config file?";
            this.kryptonLabel3.Values.ExtraText = "";
            this.kryptonLabel3.Values.Image = null;
            this.kryptonLabel3.Values.Text = "Where do you want to save this config file?";
            // 
            // panelBinarySettings
            // 
            this.panelBinarySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBinarySettings.Controls.Add(this.binarySettingsList);
            this.panelBinarySettings.Controls.Add(this.binarySettingsCaption);
            this.panelBinarySettings.Location = new System.Drawing.Point(4, 70);
            this.panelBinarySettings.Name = "panelBinarySettings";
            this.panelBinarySettings.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelBinarySettings.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.panelBinarySettings.Size = new System.Drawing.Size(498, 226);
            this.panelBinarySettings.TabIndex = 6;
            this.panelBinarySettings.VisibleChanged += new System.EventHandler(this.panelBinarySettings_VisibleChanged);
            // 
            // binarySettingsList
            // 
            this.binarySettingsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.binarySettingsList.Location = new System.Drawing.Point(13, 29);
            this.binarySettingsList.Name = "binarySettingsList";
            this.binarySettingsList.SelectedSettings =
                ((System.Collections.Generic.List<string>)(resources.GetObject(
                    "binarySettingsList.SelectedSettings")));
            this.binarySettingsList.Size = new System.Drawing.Size(472, 185);
            this.binarySettingsList.TabIndex = 1;
            // 
            // binarySettingsCaption
            // 
            this.binarySettingsCaption.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.binarySettingsCaption.Location = new System.Drawing.Point(9, 4);
            this.binarySettingsCaption.Name = "binarySettingsCaption";
            this.binarySettingsCaption.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.binarySettingsCaption.Size = new System.Drawing.Size(345, 20);
            this.binarySettingsCaption.TabIndex = 0;
            this.binarySettingsCaption.Text = "Which Windows Common Settings would you like to include?";
            this.binarySettingsCaption.Values.ExtraText = "";
            this.binarySettingsCaption.Values.Image = null;
            this.binarySettingsCaption.Values.Text = "Which Windows Common Settings would you like to include?";
            // 
            // captionPanel
            // 
            this.captionPanel.Controls.Add(this.txtWizardStep);
            this.captionPanel.Controls.Add(this.txtWizardCaption);
            this.captionPanel.Controls.Add(this.pictureBox1);
            this.captionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.captionPanel.Location = new System.Drawing.Point(0, 0);
            this.captionPanel.Name = "captionPanel";
            this.captionPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.captionPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.captionPanel.Size = new System.Drawing.Size(507, 63);
            this.captionPanel.StateCommon.Color1 = System.Drawing.SystemColors.Window;
            this.captionPanel.TabIndex = 3;
            // 
            // txtWizardStep
            // 
            this.txtWizardStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWizardStep.AutoSize = false;
            this.txtWizardStep.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtWizardStep.Location = new System.Drawing.Point(394, 37);
            this.txtWizardStep.Name = "txtWizardStep";
            this.txtWizardStep.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtWizardStep.Size = new System.Drawing.Size(108, 25);
            this.txtWizardStep.StateCommon.ShortText.TextH =
                ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.txtWizardStep.TabIndex = 5;
            this.txtWizardStep.TabStop = false;
            this.txtWizardStep.Text = "Step 1";
            this.txtWizardStep.Values.ExtraText = "";
            this.txtWizardStep.Values.Image = null;
            this.txtWizardStep.Values.Text = "Step 1";
            // 
            // txtWizardCaption
            // 
            this.txtWizardCaption.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.txtWizardCaption.Location = new System.Drawing.Point(66, 12);
            this.txtWizardCaption.Name = "txtWizardCaption";
            this.txtWizardCaption.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtWizardCaption.Size = new System.Drawing.Size(154, 16);
            this.txtWizardCaption.StateCommon.ShortText.Font =
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                        System.Drawing.FontStyle.Bold,
                                        System.Drawing.GraphicsUnit.Point,
                                        ((byte)(0)));
            this.txtWizardCaption.TabIndex = 4;
            this.txtWizardCaption.TabStop = false;
            this.txtWizardCaption.Text = "Config File Creation Wizard";
            this.txtWizardCaption.Values.ExtraText = "";
            this.txtWizardCaption.Values.Image = null;
            this.txtWizardCaption.Values.Text = "Config File Creation Wizard";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(57, 57);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.btnPrevious.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious.Location = new System.Drawing.Point(194, 302);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious.TabIndex = 0;
            this.btnPrevious.Text = "< &Previous";
            this.btnPrevious.Values.ExtraText = "";
            this.btnPrevious.Values.Image = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious.Values.Text = "< &Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(405, 302);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext.Location = new System.Drawing.Point(290, 302);
            this.btnNext.Name = "btnNext";
            this.btnNext.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext.Size = new System.Drawing.Size(90, 25);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next >";
            this.btnNext.Values.ExtraText = "";
            this.btnNext.Values.Image = null;
            this.btnNext.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext.Values.Text = "&Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(13, 276);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(482, 14);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 13;
            this.progressBar.Visible = false;
            // 
            // IniCreationWizardForm
            // 
            this.AcceptButton = this.btnNext;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(507, 339);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(440, 312);
            this.Name = "IniCreationWizardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Config File";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelChooseType)).EndInit();
            this.panelChooseType.ResumeLayout(false);
            this.panelChooseType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelMetadata)).EndInit();
            this.panelMetadata.ResumeLayout(false);
            this.panelMetadata.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelBinarySettings)).EndInit();
            this.panelBinarySettings.ResumeLayout(false);
            this.panelBinarySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.captionPanel)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.captionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private enum CreationMode
        {
            NotSpecified = 0,
            Empty = 1,
            CommonSettings = 2,
            ApplicationTemplate = 3
        }

        private enum WizardStep
        {
            ChooseType = 0,
            SelectCommonSettings = 1,
            SelectApplicationTemplate = 2,
            SpecifyMetadata = 3
        }
    }
}

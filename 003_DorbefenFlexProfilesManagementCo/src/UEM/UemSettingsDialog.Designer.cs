namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public abstract partial class UemSettingsDialog
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(components);
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.navigator = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.pageSettings = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelButtons = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnPrevious = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.panelUemSettings = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.groupSettings = new WinFormHelpers.KryptonGroupBox();
            this.panelGeneralSettings = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonGeneralSettings = new WinFormHelpers.KryptonGroupBox();
            this.textTag = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelTag = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.textName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.labelName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.buttonEditName = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.textLabel = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.pageConditions = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel4 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnNext2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnPrevious2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.panelConditions = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.conditionsControl = new Conditions.ConditionsControl();
            this.pageComments = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel5 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnNext3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnPrevious3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPanel3 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonGroupBox1 = new WinFormHelpers.KryptonGroupBox();
            this.textComments = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonContextMenuCheckBox1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuCheckBox();
            this.pageAssignments = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel6 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnNext4 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnPrevious4 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK4 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel4 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPanel7 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.lblAssignmentHeader = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.rtbAssignments = new WinFormHelpers.RichTextBoxEx();
            this.pageVersionHistory = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.lblVersionHistoryFocusGrabber = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonPanel8 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnNext5 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnPrevious5 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK5 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel5 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPanel9 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonGroupBox3 = new WinFormHelpers.KryptonGroupBox();
            this.btnRestoreVersion = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCompareVersion = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnDeleteVersion = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.listView = new System.Windows.Forms.ListView();
            this.columnVersionHistoryVersion = new System.Windows.Forms.ColumnHeader();
            this.columnVersionHistoryDate = new System.Windows.Forms.ColumnHeader();
            this.columnVersionHistoryTime = new System.Windows.Forms.ColumnHeader();
            this.columnChangelogChange = new System.Windows.Forms.ColumnHeader();
            this.columnVersionHistoryUser = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigator)).BeginInit();
            this.navigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageSettings)).BeginInit();
            this.pageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUemSettings)).BeginInit();
            this.panelUemSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelGeneralSettings)).BeginInit();
            this.panelGeneralSettings.SuspendLayout();
            this.kryptonGeneralSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageConditions)).BeginInit();
            this.pageConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).BeginInit();
            this.kryptonPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelConditions)).BeginInit();
            this.panelConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageComments)).BeginInit();
            this.pageComments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel5)).BeginInit();
            this.kryptonPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
            this.kryptonPanel3.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageAssignments)).BeginInit();
            this.pageAssignments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel6)).BeginInit();
            this.kryptonPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel7)).BeginInit();
            this.kryptonPanel7.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageVersionHistory)).BeginInit();
            this.pageVersionHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel8)).BeginInit();
            this.kryptonPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel9)).BeginInit();
            this.kryptonPanel9.SuspendLayout();
            this.kryptonGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.navigator);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel.Size = new System.Drawing.Size(470, 627);
            this.kryptonPanel.TabIndex = 0;
            // 
            // navigator
            // 
            this.navigator.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.OneNote;
            this.navigator.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.navigator.Button.CloseButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.navigator.Button.CloseButton.ExtraText = "";
            this.navigator.Button.CloseButton.Image = null;
            this.navigator.Button.CloseButton.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.navigator.Button.CloseButton.Text = "";
            this.navigator.Button.CloseButton.UniqueName = "E9A7228E85AA460FE9A7228E85AA460F";
            this.navigator.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.navigator.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.navigator.Button.ContextButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.navigator.Button.ContextButton.ExtraText = "";
            this.navigator.Button.ContextButton.Image = null;
            this.navigator.Button.ContextButton.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.navigator.Button.ContextButton.Text = "";
            this.navigator.Button.ContextButton.UniqueName = "33207DF46CCC40A333207DF46CCC40A3";
            this.navigator.Button.NextButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.navigator.Button.NextButton.ExtraText = "";
            this.navigator.Button.NextButton.Image = null;
            this.navigator.Button.NextButton.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.navigator.Button.NextButton.Text = "";
            this.navigator.Button.NextButton.UniqueName = "846A7E4FD6B741C5846A7E4FD6B741C5";
            this.navigator.Button.PreviousButton.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this.navigator.Button.PreviousButton.ExtraText = "";
            this.navigator.Button.PreviousButton.Image = null;
            this.navigator.Button.PreviousButton.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.navigator.Button.PreviousButton.Text = "";
            this.navigator.Button.PreviousButton.UniqueName = "2FFC1953750A4C3C2FFC1953750A4C3C";
            this.navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigator.Header.HeaderValuesPrimary.Description = "";
            this.navigator.Header.HeaderValuesPrimary.Heading = "(Empty)";
            this.navigator.Header.HeaderValuesPrimary.Image = null;
            this.navigator.Header.HeaderValuesSecondary.Description = "";
            this.navigator.Header.HeaderValuesSecondary.Heading = " ";
            this.navigator.Header.HeaderValuesSecondary.Image = null;
            this.navigator.Location = new System.Drawing.Point(0, 0);
            this.navigator.Name = "navigator";
            this.navigator.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageSettings,
            this.pageConditions,
            this.pageComments,
            this.pageAssignments,
            this.pageVersionHistory});
            this.navigator.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.navigator.SelectedIndex = 0;
            this.navigator.Size = new System.Drawing.Size(478, 635);
            this.navigator.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.navigator.StateCommon.Tab.Back.Color2 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.navigator.TabIndex = 5;
            this.navigator.Text = "kryptonNavigator1";
            this.navigator.Selected += new System.EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageEventArgs>(this.navigator_Selected);
            // 
            // pageSettings
            // 
            this.pageSettings.Controls.Add(this.kryptonPanel2);
            this.pageSettings.LastVisibleSet = true;
            this.pageSettings.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageSettings.Name = "pageSettings";
            this.pageSettings.Size = new System.Drawing.Size(468, 600);
            this.pageSettings.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.pageSettings.Text = "Settings";
            this.pageSettings.ToolTipTitle = "Page ToolTip";
            this.pageSettings.UniqueName = "20CE909071BC46A520CE909071BC46A5";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.panelButtons);
            this.kryptonPanel2.Controls.Add(this.panelUemSettings);
            this.kryptonPanel2.Controls.Add(this.panelGeneralSettings);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel2.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel2.Size = new System.Drawing.Size(468, 600);
            this.kryptonPanel2.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel2.TabIndex = 0;
            // 
            // panelButtons
            // 
            this.panelButtons.AutoSize = true;
            this.panelButtons.Controls.Add(this.btnNext);
            this.panelButtons.Controls.Add(this.btnPrevious);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 561);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(4);
            this.panelButtons.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelButtons.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.panelButtons.Size = new System.Drawing.Size(468, 39);
            this.panelButtons.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.panelButtons.TabIndex = 6;
            // 
            // btnNext
            // 
            this.btnNext.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext.Location = new System.Drawing.Point(103, 7);
            this.btnNext.Name = "btnNext";
            this.btnNext.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext.Size = new System.Drawing.Size(90, 25);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "&Next";
            this.btnNext.Values.ExtraText = "";
            this.btnNext.Values.Image = null;
            this.btnNext.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext.Values.Text = "&Next";
            // 
            // btnPrevious
            // 
            this.btnPrevious.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious.Location = new System.Drawing.Point(7, 7);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious.TabIndex = 2;
            this.btnPrevious.Text = "&Previous";
            this.btnPrevious.Values.ExtraText = "";
            this.btnPrevious.Values.Image = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious.Values.Text = "&Previous";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(275, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&Save";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&Save";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(371, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // panelUemSettings
            // 
            this.panelUemSettings.AutoSize = true;
            this.panelUemSettings.Controls.Add(this.groupSettings);
            this.panelUemSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUemSettings.Location = new System.Drawing.Point(0, 119);
            this.panelUemSettings.Name = "panelUemSettings";
            this.panelUemSettings.Padding = new System.Windows.Forms.Padding(4);
            this.panelUemSettings.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelUemSettings.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.panelUemSettings.Size = new System.Drawing.Size(468, 481);
            this.panelUemSettings.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.panelUemSettings.TabIndex = 5;
            // 
            // groupSettings
            // 
            this.groupSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupSettings.BackColor = System.Drawing.Color.Transparent;
            this.groupSettings.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.groupSettings.DarkerColors = true;
            this.groupSettings.DrawBottomLine = false;
            this.groupSettings.DrawShadows = false;
            this.groupSettings.ForceTransparent = true;
            this.groupSettings.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.groupSettings.Location = new System.Drawing.Point(4, 0);
            this.groupSettings.Name = "groupSettings";
            this.groupSettings.PaintDefault = false;
            this.groupSettings.Size = new System.Drawing.Size(461, 28);
            this.groupSettings.TabIndex = 1;
            this.groupSettings.TabStop = false;
            this.groupSettings.Text = "User Environment Settings";
            this.groupSettings.UseAlternateForeColor = false;
            // 
            // panelGeneralSettings
            // 
            this.panelGeneralSettings.AutoSize = true;
            this.panelGeneralSettings.Controls.Add(this.kryptonGeneralSettings);
            this.panelGeneralSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGeneralSettings.Location = new System.Drawing.Point(0, 0);
            this.panelGeneralSettings.Name = "panelGeneralSettings";
            this.panelGeneralSettings.Padding = new System.Windows.Forms.Padding(4);
            this.panelGeneralSettings.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelGeneralSettings.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.panelGeneralSettings.Size = new System.Drawing.Size(468, 119);
            this.panelGeneralSettings.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.panelGeneralSettings.TabIndex = 4;
            // 
            // kryptonGeneralSettings
            // 
            this.kryptonGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGeneralSettings.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGeneralSettings.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGeneralSettings.Controls.Add(this.textTag);
            this.kryptonGeneralSettings.Controls.Add(this.labelTag);
            this.kryptonGeneralSettings.Controls.Add(this.textName);
            this.kryptonGeneralSettings.Controls.Add(this.labelName);
            this.kryptonGeneralSettings.Controls.Add(this.buttonEditName);
            this.kryptonGeneralSettings.Controls.Add(this.textLabel);
            this.kryptonGeneralSettings.Controls.Add(this.kryptonLabel2);
            this.kryptonGeneralSettings.Controls.Add(this.kryptonLabel1);
            this.kryptonGeneralSettings.DarkerColors = true;
            this.kryptonGeneralSettings.DrawBottomLine = false;
            this.kryptonGeneralSettings.DrawShadows = false;
            this.kryptonGeneralSettings.ForceTransparent = true;
            this.kryptonGeneralSettings.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.kryptonGeneralSettings.Location = new System.Drawing.Point(4, 4);
            this.kryptonGeneralSettings.Name = "kryptonGeneralSettings";
            this.kryptonGeneralSettings.PaintDefault = false;
            this.kryptonGeneralSettings.Size = new System.Drawing.Size(461, 108);
            this.kryptonGeneralSettings.TabIndex = 0;
            this.kryptonGeneralSettings.TabStop = false;
            this.kryptonGeneralSettings.Text = "General Settings";
            this.kryptonGeneralSettings.UseAlternateForeColor = false;
            // 
            // textTag
            // 
            this.textTag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTag.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.textTag.Location = new System.Drawing.Point(54, 74);
            this.textTag.Name = "textTag";
            this.textTag.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.textTag.Size = new System.Drawing.Size(391, 20);
            this.textTag.TabIndex = 3;
            // 
            // labelTag
            // 
            this.labelTag.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelTag.Location = new System.Drawing.Point(6, 74);
            this.labelTag.Name = "labelTag";
            this.labelTag.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelTag.Size = new System.Drawing.Size(33, 20);
            this.labelTag.TabIndex = 6;
            this.labelTag.TabStop = false;
            this.labelTag.Text = "Tag:";
            this.labelTag.Values.ExtraText = "";
            this.labelTag.Values.Image = null;
            this.labelTag.Values.Text = "Tag:";
            // 
            // textName
            // 
            this.textName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textName.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.textName.Location = new System.Drawing.Point(54, InitialControlPosition);
            this.textName.Name = "textName";
            this.textName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.textName.Size = new System.Drawing.Size(391, 20);
            this.textName.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelName.AutoSize = false;
            this.labelName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelName.Location = new System.Drawing.Point(51, 20);
            this.labelName.Name = "labelName";
            this.labelName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelName.Size = new System.Drawing.Size(298, 25);
            this.labelName.TabIndex = 5;
            this.labelName.Values.ExtraText = "";
            this.labelName.Values.Image = null;
            this.labelName.Values.Text = "";
            // 
            // buttonEditName
            // 
            this.buttonEditName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditName.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.buttonEditName.Location = new System.Drawing.Point(356, 19);
            this.buttonEditName.Name = "buttonEditName";
            this.buttonEditName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.buttonEditName.Size = new System.Drawing.Size(90, 25);
            this.buttonEditName.TabIndex = 1;
            this.buttonEditName.Text = "&Edit...";
            this.buttonEditName.Values.ExtraText = "";
            this.buttonEditName.Values.Image = null;
            this.buttonEditName.Values.ImageStates.ImageCheckedNormal = null;
            this.buttonEditName.Values.ImageStates.ImageCheckedPressed = null;
            this.buttonEditName.Values.ImageStates.ImageCheckedTracking = null;
            this.buttonEditName.Values.Text = "&Edit...";
            this.buttonEditName.Click += new System.EventHandler(this.buttonEditName_Click);
            // 
            // textLabel
            // 
            this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLabel.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.textLabel.Location = new System.Drawing.Point(54, 48);
            this.textLabel.Name = "textLabel";
            this.textLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.textLabel.Size = new System.Drawing.Size(391, 20);
            this.textLabel.TabIndex = 2;
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(6, 48);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(42, 20);
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Text = "Label:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Label:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(6, InitialControlPosition);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(46, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Text = "Name:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Name:";
            // 
            // pageConditions
            // 
            this.pageConditions.Controls.Add(this.kryptonPanel4);
            this.pageConditions.Controls.Add(this.panelConditions);
            this.pageConditions.LastVisibleSet = true;
            this.pageConditions.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageConditions.Name = "pageConditions";
            this.pageConditions.Size = new System.Drawing.Size(458, 573);
            this.pageConditions.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.pageConditions.Text = "Conditions";
            this.pageConditions.ToolTipTitle = "Page ToolTip";
            this.pageConditions.UniqueName = "EF3B5DB002CB43F1EF3B5DB002CB43F1";
            // 
            // kryptonPanel4
            // 
            this.kryptonPanel4.AutoSize = true;
            this.kryptonPanel4.Controls.Add(this.btnNext2);
            this.kryptonPanel4.Controls.Add(this.btnPrevious2);
            this.kryptonPanel4.Controls.Add(this.btnOK2);
            this.kryptonPanel4.Controls.Add(this.btnCancel2);
            this.kryptonPanel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel4.Location = new System.Drawing.Point(0, 534);
            this.kryptonPanel4.Name = "kryptonPanel4";
            this.kryptonPanel4.Padding = new System.Windows.Forms.Padding(4);
            this.kryptonPanel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel4.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel4.Size = new System.Drawing.Size(458, 39);
            this.kryptonPanel4.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel4.TabIndex = 7;
            // 
            // btnNext2
            // 
            this.btnNext2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext2.Location = new System.Drawing.Point(103, 7);
            this.btnNext2.Name = "btnNext2";
            this.btnNext2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext2.Size = new System.Drawing.Size(90, 25);
            this.btnNext2.TabIndex = 4;
            this.btnNext2.Text = "&Next";
            this.btnNext2.Values.ExtraText = "";
            this.btnNext2.Values.Image = null;
            this.btnNext2.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext2.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext2.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext2.Values.Text = "&Next";
            // 
            // btnPrevious2
            // 
            this.btnPrevious2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious2.Location = new System.Drawing.Point(7, 7);
            this.btnPrevious2.Name = "btnPrevious2";
            this.btnPrevious2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious2.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious2.TabIndex = 3;
            this.btnPrevious2.Text = "&Previous";
            this.btnPrevious2.Values.ExtraText = "";
            this.btnPrevious2.Values.Image = null;
            this.btnPrevious2.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious2.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious2.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious2.Values.Text = "&Previous";
            // 
            // btnOK2
            // 
            this.btnOK2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK2.Location = new System.Drawing.Point(265, 7);
            this.btnOK2.Name = "btnOK2";
            this.btnOK2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK2.Size = new System.Drawing.Size(90, 25);
            this.btnOK2.TabIndex = 5;
            this.btnOK2.Text = "&Save";
            this.btnOK2.Values.ExtraText = "";
            this.btnOK2.Values.Image = null;
            this.btnOK2.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK2.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK2.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK2.Values.Text = "&Save";
            this.btnOK2.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel2
            // 
            this.btnCancel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel2.Location = new System.Drawing.Point(361, 7);
            this.btnCancel2.Name = "btnCancel2";
            this.btnCancel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel2.Size = new System.Drawing.Size(90, 25);
            this.btnCancel2.TabIndex = 6;
            this.btnCancel2.Text = "&Cancel";
            this.btnCancel2.Values.ExtraText = "";
            this.btnCancel2.Values.Image = null;
            this.btnCancel2.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel2.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel2.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel2.Values.Text = "&Cancel";
            // 
            // panelConditions
            // 
            this.panelConditions.Controls.Add(this.conditionsControl);
            this.panelConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConditions.Location = new System.Drawing.Point(0, 0);
            this.panelConditions.Name = "panelConditions";
            this.panelConditions.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.panelConditions.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.panelConditions.Size = new System.Drawing.Size(458, 573);
            this.panelConditions.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.panelConditions.TabIndex = 0;
            // 
            // conditionsControl
            // 
            this.conditionsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.conditionsControl.BackColor = System.Drawing.Color.Transparent;
            this.conditionsControl.Location = new System.Drawing.Point(0, 0);
            this.conditionsControl.MinimumSize = new System.Drawing.Size(442, 250);
            this.conditionsControl.Name = "conditionsControl";
            this.conditionsControl.Otherwise = 0;
            this.conditionsControl.Padding = new System.Windows.Forms.Padding(4, 4, 3, 3);
            this.conditionsControl.Size = new System.Drawing.Size(458, 535);
            this.conditionsControl.TabIndex = 1;
            this.conditionsControl.WhenMatched = 0;
            // 
            // pageComments
            // 
            this.pageComments.Controls.Add(this.kryptonPanel5);
            this.pageComments.Controls.Add(this.kryptonPanel3);
            this.pageComments.LastVisibleSet = true;
            this.pageComments.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageComments.Name = "pageComments";
            this.pageComments.Size = new System.Drawing.Size(458, 573);
            this.pageComments.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.pageComments.Text = "Comments";
            this.pageComments.ToolTipTitle = "Page ToolTip";
            this.pageComments.UniqueName = "214029A0ADE54D5F214029A0ADE54D5F";
            // 
            // kryptonPanel5
            // 
            this.kryptonPanel5.AutoSize = true;
            this.kryptonPanel5.Controls.Add(this.btnNext3);
            this.kryptonPanel5.Controls.Add(this.btnPrevious3);
            this.kryptonPanel5.Controls.Add(this.btnOK3);
            this.kryptonPanel5.Controls.Add(this.btnCancel3);
            this.kryptonPanel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel5.Location = new System.Drawing.Point(0, 534);
            this.kryptonPanel5.Name = "kryptonPanel5";
            this.kryptonPanel5.Padding = new System.Windows.Forms.Padding(4);
            this.kryptonPanel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel5.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel5.Size = new System.Drawing.Size(458, 39);
            this.kryptonPanel5.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel5.TabIndex = 8;
            // 
            // btnNext3
            // 
            this.btnNext3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext3.Location = new System.Drawing.Point(103, 7);
            this.btnNext3.Name = "btnNext3";
            this.btnNext3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext3.Size = new System.Drawing.Size(90, 25);
            this.btnNext3.TabIndex = 4;
            this.btnNext3.Text = "&Next";
            this.btnNext3.Values.ExtraText = "";
            this.btnNext3.Values.Image = null;
            this.btnNext3.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext3.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext3.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext3.Values.Text = "&Next";
            // 
            // btnPrevious3
            // 
            this.btnPrevious3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious3.Location = new System.Drawing.Point(7, 7);
            this.btnPrevious3.Name = "btnPrevious3";
            this.btnPrevious3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious3.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious3.TabIndex = 3;
            this.btnPrevious3.Text = "&Previous";
            this.btnPrevious3.Values.ExtraText = "";
            this.btnPrevious3.Values.Image = null;
            this.btnPrevious3.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious3.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious3.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious3.Values.Text = "&Previous";
            // 
            // btnOK3
            // 
            this.btnOK3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK3.Location = new System.Drawing.Point(265, 7);
            this.btnOK3.Name = "btnOK3";
            this.btnOK3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK3.Size = new System.Drawing.Size(90, 25);
            this.btnOK3.TabIndex = 5;
            this.btnOK3.Text = "&Save";
            this.btnOK3.Values.ExtraText = "";
            this.btnOK3.Values.Image = null;
            this.btnOK3.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK3.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK3.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK3.Values.Text = "&Save";
            this.btnOK3.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel3
            // 
            this.btnCancel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel3.Location = new System.Drawing.Point(361, 7);
            this.btnCancel3.Name = "btnCancel3";
            this.btnCancel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel3.Size = new System.Drawing.Size(90, 25);
            this.btnCancel3.TabIndex = 6;
            this.btnCancel3.Text = "&Cancel";
            this.btnCancel3.Values.ExtraText = "";
            this.btnCancel3.Values.Image = null;
            this.btnCancel3.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel3.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel3.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel3.Values.Text = "&Cancel";
            // 
            // kryptonPanel3
            // 
            this.kryptonPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonPanel3.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel3.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel3.Name = "kryptonPanel3";
            this.kryptonPanel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel3.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel3.Size = new System.Drawing.Size(458, 573);
            this.kryptonPanel3.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel3.TabIndex = 1;
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGroupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox1.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox1.Controls.Add(this.textComments);
            this.kryptonGroupBox1.DarkerColors = true;
            this.kryptonGroupBox1.DrawBottomLine = false;
            this.kryptonGroupBox1.DrawShadows = false;
            this.kryptonGroupBox1.ForceTransparent = true;
            this.kryptonGroupBox1.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.kryptonGroupBox1.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            this.kryptonGroupBox1.PaintDefault = false;
            this.kryptonGroupBox1.Size = new System.Drawing.Size(451, 528);
            this.kryptonGroupBox1.TabIndex = 2;
            this.kryptonGroupBox1.TabStop = false;
            this.kryptonGroupBox1.Text = "Comments";
            this.kryptonGroupBox1.UseAlternateForeColor = false;
            // 
            // textComments
            // 
            this.textComments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textComments.AcceptsReturn = true;
            this.textComments.AcceptsTab = true;
            this.textComments.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.textComments.Location = new System.Drawing.Point(7, InitialControlPosition);
            this.textComments.Multiline = true;
            this.textComments.Name = "textComments";
            this.textComments.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.textComments.Size = new System.Drawing.Size(436, 498);
            this.textComments.TabIndex = 0;
            // 
            // kryptonContextMenuCheckBox1
            // 
            this.kryptonContextMenuCheckBox1.ExtraText = "";
            this.kryptonContextMenuCheckBox1.ImageTransparentColor = System.Drawing.Color.Empty;
            // 
            // pageAssignments
            // 
            this.pageAssignments.Controls.Add(this.kryptonPanel6);
            this.pageAssignments.Controls.Add(this.kryptonPanel7);
            this.pageAssignments.LastVisibleSet = true;
            this.pageAssignments.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageAssignments.Name = "pageAssignments";
            this.pageAssignments.Size = new System.Drawing.Size(476, 608);
            this.pageAssignments.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.pageAssignments.Text = "Assignments";
            this.pageAssignments.ToolTipTitle = "Page ToolTip";
            this.pageAssignments.UniqueName = "0483ECB5F1574F740483ECB5F1574F74";
            // 
            // kryptonPanel6
            // 
            this.kryptonPanel6.AutoSize = true;
            this.kryptonPanel6.Controls.Add(this.btnNext4);
            this.kryptonPanel6.Controls.Add(this.btnPrevious4);
            this.kryptonPanel6.Controls.Add(this.btnOK4);
            this.kryptonPanel6.Controls.Add(this.btnCancel4);
            this.kryptonPanel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel6.Location = new System.Drawing.Point(0, 569);
            this.kryptonPanel6.Name = "kryptonPanel6";
            this.kryptonPanel6.Padding = new System.Windows.Forms.Padding(4);
            this.kryptonPanel6.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel6.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel6.Size = new System.Drawing.Size(476, 39);
            this.kryptonPanel6.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel6.TabIndex = 9;
            // 
            // btnNext4
            // 
            this.btnNext4.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext4.Location = new System.Drawing.Point(103, 7);
            this.btnNext4.Name = "btnNext4";
            this.btnNext4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext4.Size = new System.Drawing.Size(90, 25);
            this.btnNext4.TabIndex = 4;
            this.btnNext4.Text = "&Next";
            this.btnNext4.Values.ExtraText = "";
            this.btnNext4.Values.Image = null;
            this.btnNext4.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext4.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext4.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext4.Values.Text = "&Next";
            // 
            // btnPrevious4
            // 
            this.btnPrevious4.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious4.Location = new System.Drawing.Point(7, 7);
            this.btnPrevious4.Name = "btnPrevious4";
            this.btnPrevious4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious4.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious4.TabIndex = 3;
            this.btnPrevious4.Text = "&Previous";
            this.btnPrevious4.Values.ExtraText = "";
            this.btnPrevious4.Values.Image = null;
            this.btnPrevious4.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious4.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious4.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious4.Values.Text = "&Previous";
            // 
            // btnOK4
            // 
            this.btnOK4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK4.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK4.Location = new System.Drawing.Point(283, 7);
            this.btnOK4.Name = "btnOK4";
            this.btnOK4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK4.Size = new System.Drawing.Size(90, 25);
            this.btnOK4.TabIndex = 5;
            this.btnOK4.Text = "&Save";
            this.btnOK4.Values.ExtraText = "";
            this.btnOK4.Values.Image = null;
            this.btnOK4.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK4.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK4.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK4.Values.Text = "&Save";
            this.btnOK4.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel4
            // 
            this.btnCancel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel4.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel4.Location = new System.Drawing.Point(379, 7);
            this.btnCancel4.Name = "btnCancel4";
            this.btnCancel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel4.Size = new System.Drawing.Size(90, 25);
            this.btnCancel4.TabIndex = 6;
            this.btnCancel4.Text = "&Cancel";
            this.btnCancel4.Values.ExtraText = "";
            this.btnCancel4.Values.Image = null;
            this.btnCancel4.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel4.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel4.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel4.Values.Text = "&Cancel";
            // 
            // kryptonPanel7
            // 
            this.kryptonPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonPanel7.Controls.Add(this.kryptonGroupBox2);
            this.kryptonPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel7.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel7.Name = "kryptonPanel7";
            this.kryptonPanel7.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel7.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel7.Size = new System.Drawing.Size(476, 608);
            this.kryptonPanel7.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel7.TabIndex = 10;
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGroupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox2.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox2.Controls.Add(this.rtbAssignments);
            this.kryptonGroupBox2.Controls.Add(this.lblAssignmentHeader);
            this.kryptonGroupBox2.DarkerColors = true;
            this.kryptonGroupBox2.DrawBottomLine = false;
            this.kryptonGroupBox2.DrawShadows = false;
            this.kryptonGroupBox2.ForceTransparent = true;
            this.kryptonGroupBox2.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.PaintDefault = false;
            this.kryptonGroupBox2.Size = new System.Drawing.Size(469, 563);
            this.kryptonGroupBox2.TabIndex = 2;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Assignments";
            this.kryptonGroupBox2.UseAlternateForeColor = false;
            // 
            // lblAssignmentHeader
            // 
            this.lblAssignmentHeader.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblAssignmentHeader.Location = new System.Drawing.Point(6, InitialControlPosition);
            this.lblAssignmentHeader.Name = "lblAssignmentHeader";
            this.lblAssignmentHeader.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblAssignmentHeader.Size = new System.Drawing.Size(311, 20);
            this.lblAssignmentHeader.TabIndex = 1;
            this.lblAssignmentHeader.Text = "This setting is referenced by the following assignments:";
            this.lblAssignmentHeader.Values.ExtraText = "";
            this.lblAssignmentHeader.Values.Image = null;
            this.lblAssignmentHeader.Values.Text = "This setting is referenced by the following assignments:";
            // 
            // rtbAssignments
            // 
            this.rtbAssignments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbAssignments.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.rtbAssignments.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.rtbAssignments.Location = new System.Drawing.Point(7, 48);
            this.rtbAssignments.Name = "rtbAssignments";
            this.rtbAssignments.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rtbAssignments.ReadOnly = true;
            this.rtbAssignments.Size = new System.Drawing.Size(454, 507);
            this.rtbAssignments.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.rtbAssignments.StateCommon.Content.Color1 = System.Drawing.Color.FromArgb(21, 66, 139);
            this.rtbAssignments.StateCommon.Content.Padding = new System.Windows.Forms.Padding(3);
            this.rtbAssignments.TabIndex = 2;
            this.rtbAssignments.WordWrap = false;
            // 
            // pageVersionHistory
            // 
            this.pageVersionHistory.Controls.Add(this.kryptonPanel8);
            this.pageVersionHistory.Controls.Add(this.kryptonPanel9);
            this.pageVersionHistory.LastVisibleSet = true;
            this.pageVersionHistory.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageVersionHistory.Name = "pageVersionHistory";
            this.pageVersionHistory.Size = new System.Drawing.Size(468, 600);
            this.pageVersionHistory.StateCommon.Metrics.PageButtonSpecPadding = new System.Windows.Forms.Padding(-1);
            this.pageVersionHistory.Text = "Version History";
            this.pageVersionHistory.ToolTipTitle = "Page ToolTip";
            this.pageVersionHistory.UniqueName = "6ADA5BD5FAC1441F6ADA5BD5FAC1441F";
            // 
            // kryptonPanel8
            // 
            this.kryptonPanel8.AutoSize = true;
            this.kryptonPanel8.Controls.Add(this.btnNext5);
            this.kryptonPanel8.Controls.Add(this.btnPrevious5);
            this.kryptonPanel8.Controls.Add(this.btnOK5);
            this.kryptonPanel8.Controls.Add(this.btnCancel5);
            this.kryptonPanel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel8.Location = new System.Drawing.Point(0, 561);
            this.kryptonPanel8.Name = "kryptonPanel8";
            this.kryptonPanel8.Padding = new System.Windows.Forms.Padding(4);
            this.kryptonPanel8.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel8.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel8.Size = new System.Drawing.Size(468, 39);
            this.kryptonPanel8.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel8.TabIndex = 10;
            // 
            // btnNext5
            // 
            this.btnNext5.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnNext5.Location = new System.Drawing.Point(103, 7);
            this.btnNext5.Name = "btnNext5";
            this.btnNext5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnNext5.Size = new System.Drawing.Size(90, 25);
            this.btnNext5.TabIndex = 4;
            this.btnNext5.Text = "&Next";
            this.btnNext5.Values.ExtraText = "";
            this.btnNext5.Values.Image = null;
            this.btnNext5.Values.ImageStates.ImageCheckedNormal = null;
            this.btnNext5.Values.ImageStates.ImageCheckedPressed = null;
            this.btnNext5.Values.ImageStates.ImageCheckedTracking = null;
            this.btnNext5.Values.Text = "&Next";
            // 
            // btnPrevious5
            // 
            this.btnPrevious5.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnPrevious5.Location = new System.Drawing.Point(7, 7);
            this.btnPrevious5.Name = "btnPrevious5";
            this.btnPrevious5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnPrevious5.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious5.TabIndex = 3;
            this.btnPrevious5.Text = "&Previous";
            this.btnPrevious5.Values.ExtraText = "";
            this.btnPrevious5.Values.Image = null;
            this.btnPrevious5.Values.ImageStates.ImageCheckedNormal = null;
            this.btnPrevious5.Values.ImageStates.ImageCheckedPressed = null;
            this.btnPrevious5.Values.ImageStates.ImageCheckedTracking = null;
            this.btnPrevious5.Values.Text = "&Previous";
            // 
            // btnOK5
            // 
            this.btnOK5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK5.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK5.Location = new System.Drawing.Point(275, 7);
            this.btnOK5.Name = "btnOK5";
            this.btnOK5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK5.Size = new System.Drawing.Size(90, 25);
            this.btnOK5.TabIndex = 5;
            this.btnOK5.Text = "&Save";
            this.btnOK5.Values.ExtraText = "";
            this.btnOK5.Values.Image = null;
            this.btnOK5.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK5.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK5.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK5.Values.Text = "&Save";
            this.btnOK5.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel5
            // 
            this.btnCancel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel5.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel5.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel5.Location = new System.Drawing.Point(371, 7);
            this.btnCancel5.Name = "btnCancel5";
            this.btnCancel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel5.Size = new System.Drawing.Size(90, 25);
            this.btnCancel5.TabIndex = 6;
            this.btnCancel5.Text = "&Cancel";
            this.btnCancel5.Values.ExtraText = "";
            this.btnCancel5.Values.Image = null;
            this.btnCancel5.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel5.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel5.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel5.Values.Text = "&Cancel";
            // 
            // kryptonPanel9
            // 
            this.kryptonPanel9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonPanel9.Controls.Add(this.kryptonGroupBox3);
            this.kryptonPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel9.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel9.Name = "kryptonPanel9";
            this.kryptonPanel9.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel9.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel9.Size = new System.Drawing.Size(468, 600);
            this.kryptonPanel9.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            this.kryptonPanel9.TabIndex = 11;
            // 
            // kryptonGroupBox3
            // 
            this.kryptonGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGroupBox3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kryptonGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox3.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox3.Controls.Add(this.listView);
            this.kryptonGroupBox3.Controls.Add(this.btnRestoreVersion);
            this.kryptonGroupBox3.Controls.Add(this.btnCompareVersion);
            this.kryptonGroupBox3.Controls.Add(this.btnDeleteVersion);
            this.kryptonGroupBox3.Controls.Add(this.lblVersionHistoryFocusGrabber);
            this.kryptonGroupBox3.DarkerColors = true;
            this.kryptonGroupBox3.DrawBottomLine = false;
            this.kryptonGroupBox3.DrawShadows = false;
            this.kryptonGroupBox3.ForceTransparent = true;
            this.kryptonGroupBox3.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.kryptonGroupBox3.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox3.Name = "kryptonGroupBox3";
            this.kryptonGroupBox3.PaintDefault = false;
            this.kryptonGroupBox3.Size = new System.Drawing.Size(461, 555);
            this.kryptonGroupBox3.TabIndex = 2;
            this.kryptonGroupBox3.TabStop = false;
            this.kryptonGroupBox3.Text = "Changelog";
            this.kryptonGroupBox3.UseAlternateForeColor = false;
            // 
            // lblVersionHistoryFocusGrabber
            // 
            this.lblVersionHistoryFocusGrabber.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblVersionHistoryFocusGrabber.Location = new System.Drawing.Point(6, InitialControlPosition);
            this.lblVersionHistoryFocusGrabber.Name = "lblVersionHistoryFocusGrabber";
            this.lblVersionHistoryFocusGrabber.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblVersionHistoryFocusGrabber.Size = new System.Drawing.Size(0, 0);
            this.lblVersionHistoryFocusGrabber.TabIndex = 1;
            this.lblVersionHistoryFocusGrabber.Text = "";
            this.lblVersionHistoryFocusGrabber.Values.ExtraText = "";
            this.lblVersionHistoryFocusGrabber.Values.Image = null;
            this.lblVersionHistoryFocusGrabber.Values.Text = "";
            // 
            // btnCompareVersion
            // 
            this.btnCompareVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCompareVersion.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCompareVersion.Location = new System.Drawing.Point(163, 522);
            this.btnCompareVersion.Name = "btnCompareVersion";
            this.btnCompareVersion.Enabled = false;
            this.btnCompareVersion.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCompareVersion.Size = new System.Drawing.Size(90, 25);
            this.btnCompareVersion.TabIndex = 3;
            this.btnCompareVersion.Text = "Co&mpare...";
            this.btnCompareVersion.Values.ExtraText = "";
            this.btnCompareVersion.Values.Image = null;
            this.btnCompareVersion.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCompareVersion.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCompareVersion.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCompareVersion.Values.Text = "Co&mpare";
            this.btnCompareVersion.Visible = true;
            // 
            // btnRestoreVersion
            // 
            this.btnRestoreVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreVersion.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnRestoreVersion.Location = new System.Drawing.Point(263, 522);
            this.btnRestoreVersion.Name = "btnRestoreVersion";
            this.btnRestoreVersion.Enabled = false;
            this.btnRestoreVersion.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnRestoreVersion.Size = new System.Drawing.Size(90, 25);
            this.btnRestoreVersion.TabIndex = 4;
            this.btnRestoreVersion.Text = "&Restore...";
            this.btnRestoreVersion.Values.ExtraText = "";
            this.btnRestoreVersion.Values.Image = null;
            this.btnRestoreVersion.Values.ImageStates.ImageCheckedNormal = null;
            this.btnRestoreVersion.Values.ImageStates.ImageCheckedPressed = null;
            this.btnRestoreVersion.Values.ImageStates.ImageCheckedTracking = null;
            this.btnRestoreVersion.Values.Text = "&Restore...";
            this.btnRestoreVersion.Visible = false;
            // 
            // btnDeleteVersion
            // 
            this.btnDeleteVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteVersion.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnDeleteVersion.Location = new System.Drawing.Point(363, 522);
            this.btnDeleteVersion.Name = "btnDeleteVersion";
            this.btnDeleteVersion.Enabled = false;
            this.btnDeleteVersion.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnDeleteVersion.Size = new System.Drawing.Size(90, 25);
            this.btnDeleteVersion.TabIndex = 5;
            this.btnDeleteVersion.Text = "&Delete...";
            this.btnDeleteVersion.Values.ExtraText = "";
            this.btnDeleteVersion.Values.Image = null;
            this.btnDeleteVersion.Values.ImageStates.ImageCheckedNormal = null;
            this.btnDeleteVersion.Values.ImageStates.ImageCheckedPressed = null;
            this.btnDeleteVersion.Values.ImageStates.ImageCheckedTracking = null;
            this.btnDeleteVersion.Values.Text = "&Delete...";
            this.btnDeleteVersion.Visible = false;
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnVersionHistoryVersion,
            this.columnVersionHistoryDate,
            this.columnVersionHistoryTime,
            this.columnChangelogChange,
            this.columnVersionHistoryUser});
            this.listView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(7, InitialControlPosition);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(446, 524);
            this.listView.TabIndex = 2;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnVersionHistoryVersion
            // 
            this.columnVersionHistoryVersion.Text = "Version";
            // 
            // columnVersionHistoryDate
            // 
            this.columnVersionHistoryDate.Text = "Date";
            // 
            // columnVersionHistoryTime
            // 
            this.columnVersionHistoryTime.Text = "Time";
            // 
            // columnChangelogChange
            // 
            this.columnChangelogChange.Text = "Change";
            // 
            // columnVersionHistoryUser
            // 
            this.columnVersionHistoryUser.Text = "User";
            // 
            // UemSettingsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(470, 627);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(486, 666);
            this.Name = "UemSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UEM";
            this.Shown += new System.EventHandler(this.Settings_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navigator)).EndInit();
            this.navigator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageSettings)).EndInit();
            this.pageSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelUemSettings)).EndInit();
            this.panelUemSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelGeneralSettings)).EndInit();
            this.panelGeneralSettings.ResumeLayout(false);
            this.kryptonGeneralSettings.ResumeLayout(false);
            this.kryptonGeneralSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageConditions)).EndInit();
            this.pageConditions.ResumeLayout(false);
            this.pageConditions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).EndInit();
            this.kryptonPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelConditions)).EndInit();
            this.panelConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageComments)).EndInit();
            this.pageComments.ResumeLayout(false);
            this.pageComments.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel5)).EndInit();
            this.kryptonPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
            this.kryptonPanel3.ResumeLayout(false);
            this.kryptonGroupBox1.ResumeLayout(false);
            this.kryptonGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageAssignments)).EndInit();
            this.pageAssignments.ResumeLayout(false);
            this.pageAssignments.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel6)).EndInit();
            this.kryptonPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel7)).EndInit();
            this.kryptonPanel7.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageVersionHistory)).EndInit();
            this.pageVersionHistory.ResumeLayout(false);
            this.pageVersionHistory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel8)).EndInit();
            this.kryptonPanel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel9)).EndInit();
            this.kryptonPanel9.ResumeLayout(false);
            this.kryptonGroupBox3.ResumeLayout(false);
            this.kryptonGroupBox3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

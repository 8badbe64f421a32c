/*
 * Builds the tabbed layout shared by the settings dialogs: five pages for settings, conditions,
 * comments, assignments and version history, each with its own button bar. A hidden read-only
 * banner sits beside the pages, and all five Save buttons share one click handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Properties;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Base class for UEM settings dialogs.
    /// Contains the common layout for Name, Label, Tag, conditions,
    /// comments, assignments and version history.
    /// </summary>
    public abstract partial class UemSettingsDialog : KryptonForm
    {
        #region Designer Layout

        /// <summary>
        /// Suspends layout on every container before setting properties and resumes it only at the
        /// end, so docking and anchoring are computed once; InitialControlPosition sets the top
        /// row's position on several pages.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            kryptonManager = new KryptonManager(components);
            kryptonPanel = new KryptonPanel();
            navigator = new KryptonNavigator();
            pageSettings = new KryptonPage();
            kryptonPanel2 = new KryptonPanel();
            panelButtons = new KryptonPanel();
            btnNext = new KryptonButton();
            btnPrevious = new KryptonButton();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            panelUemSettings = new KryptonPanel();
            groupSettings = new WinFormHelpers.KryptonGroupBox();
            uemReadOnlyBanner = new KryptonPanel();
            uemReadOnlyBannerIcon = new PictureBox();
            uemReadOnlyBannerText = new KryptonLabel();
            uemReadOnlyBlinkTimer = new Timer(components);
            panelGeneralSettings = new KryptonPanel();
            kryptonGeneralSettings = new WinFormHelpers.KryptonGroupBox();
            textTag = new KryptonTextBox();
            labelTag = new KryptonLabel();
            textName = new KryptonTextBox();
            labelName = new KryptonLabel();
            buttonEditName = new KryptonButton();
            textLabel = new KryptonTextBox();
            kryptonLabel2 = new KryptonLabel();
            kryptonLabel1 = new KryptonLabel();
            pageConditions = new KryptonPage();
            kryptonPanel4 = new KryptonPanel();
            btnNext2 = new KryptonButton();
            btnPrevious2 = new KryptonButton();
            btnOK2 = new KryptonButton();
            btnCancel2 = new KryptonButton();
            panelConditions = new KryptonPanel();
            conditionsControl = new ConditionsControl();
            pageComments = new KryptonPage();
            kryptonPanel5 = new KryptonPanel();
            btnNext3 = new KryptonButton();
            btnPrevious3 = new KryptonButton();
            btnOK3 = new KryptonButton();
            btnCancel3 = new KryptonButton();
            kryptonPanel3 = new KryptonPanel();
            kryptonGroupBox1 = new WinFormHelpers.KryptonGroupBox();
            textComments = new KryptonTextBox();
            kryptonContextMenuCheckBox1 = new KryptonContextMenuCheckBox();
            pageAssignments = new KryptonPage();
            kryptonPanel6 = new KryptonPanel();
            btnNext4 = new KryptonButton();
            btnPrevious4 = new KryptonButton();
            btnOK4 = new KryptonButton();
            btnCancel4 = new KryptonButton();
            kryptonPanel7 = new KryptonPanel();
            kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            lblAssignmentHeader = new KryptonLabel();
            rtbAssignments = new WinFormHelpers.RichTextBoxEx();
            pageVersionHistory = new KryptonPage();
            lblVersionHistoryFocusGrabber = new KryptonLabel();
            kryptonPanel8 = new KryptonPanel();
            btnNext5 = new KryptonButton();
            btnPrevious5 = new KryptonButton();
            btnOK5 = new KryptonButton();
            btnCancel5 = new KryptonButton();
            kryptonPanel9 = new KryptonPanel();
            kryptonGroupBox3 = new WinFormHelpers.KryptonGroupBox();
            btnRestoreVersion = new KryptonButton();
            btnCompareVersion = new KryptonButton();
            btnDeleteVersion = new KryptonButton();
            listView = new ListView();
            columnVersionHistoryVersion = new ColumnHeader();
            columnVersionHistoryDate = new ColumnHeader();
            columnVersionHistoryTime = new ColumnHeader();
            columnChangelogChange = new ColumnHeader();
            columnVersionHistoryUser = new ColumnHeader();
            ((ISupportInitialize)kryptonPanel).BeginInit();
            kryptonPanel.SuspendLayout();
            ((ISupportInitialize)navigator).BeginInit();
            navigator.SuspendLayout();
            ((ISupportInitialize)pageSettings).BeginInit();
            pageSettings.SuspendLayout();
            ((ISupportInitialize)kryptonPanel2).BeginInit();
            kryptonPanel2.SuspendLayout();
            ((ISupportInitialize)panelButtons).BeginInit();
            panelButtons.SuspendLayout();
            ((ISupportInitialize)panelUemSettings).BeginInit();
            panelUemSettings.SuspendLayout();
            ((ISupportInitialize)uemReadOnlyBanner).BeginInit();
            uemReadOnlyBanner.SuspendLayout();
            ((ISupportInitialize)uemReadOnlyBannerIcon).BeginInit();
            ((ISupportInitialize)panelGeneralSettings).BeginInit();
            panelGeneralSettings.SuspendLayout();
            kryptonGeneralSettings.SuspendLayout();
            ((ISupportInitialize)pageConditions).BeginInit();
            pageConditions.SuspendLayout();
            ((ISupportInitialize)kryptonPanel4).BeginInit();
            kryptonPanel4.SuspendLayout();
            ((ISupportInitialize)panelConditions).BeginInit();
            panelConditions.SuspendLayout();
            ((ISupportInitialize)pageComments).BeginInit();
            pageComments.SuspendLayout();
            ((ISupportInitialize)kryptonPanel5).BeginInit();
            kryptonPanel5.SuspendLayout();
            ((ISupportInitialize)kryptonPanel3).BeginInit();
            kryptonPanel3.SuspendLayout();
            kryptonGroupBox1.SuspendLayout();
            ((ISupportInitialize)pageAssignments).BeginInit();
            pageAssignments.SuspendLayout();
            ((ISupportInitialize)kryptonPanel6).BeginInit();
            kryptonPanel6.SuspendLayout();
            ((ISupportInitialize)kryptonPanel7).BeginInit();
            kryptonPanel7.SuspendLayout();
            kryptonGroupBox2.SuspendLayout();
            ((ISupportInitialize)pageVersionHistory).BeginInit();
            pageVersionHistory.SuspendLayout();
            ((ISupportInitialize)kryptonPanel8).BeginInit();
            kryptonPanel8.SuspendLayout();
            ((ISupportInitialize)kryptonPanel9).BeginInit();
            kryptonPanel9.SuspendLayout();
            kryptonGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            kryptonPanel.Controls.Add(navigator);
            kryptonPanel.Controls.Add(uemReadOnlyBanner);
            kryptonPanel.Dock = DockStyle.Fill;
            kryptonPanel.Location = new Point(0, 0);
            kryptonPanel.Name = "kryptonPanel";
            kryptonPanel.PaletteMode = PaletteMode.Global;
            kryptonPanel.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel.Size = new Size(470, 627);
            kryptonPanel.TabIndex = 0;
            // 
            // navigator
            // 
            navigator.Bar.TabStyle = TabStyle.OneNote;
            navigator.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            navigator.Button.CloseButton.Edge = PaletteRelativeEdgeAlign.Inherit;
            navigator.Button.CloseButton.ExtraText = "";
            navigator.Button.CloseButton.Image = null;
            navigator.Button.CloseButton.Orientation = PaletteButtonOrientation.Inherit;
            navigator.Button.CloseButton.Text = "";
            navigator.Button.CloseButton.UniqueName = "E9A7228E85AA460FE9A7228E85AA460F";
            navigator.Button.CloseButtonAction = CloseButtonAction.None;
            navigator.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            navigator.Button.ContextButton.Edge = PaletteRelativeEdgeAlign.Inherit;
            navigator.Button.ContextButton.ExtraText = "";
            navigator.Button.ContextButton.Image = null;
            navigator.Button.ContextButton.Orientation = PaletteButtonOrientation.Inherit;
            navigator.Button.ContextButton.Text = "";
            navigator.Button.ContextButton.UniqueName = "33207DF46CCC40A333207DF46CCC40A3";
            navigator.Button.NextButton.Edge = PaletteRelativeEdgeAlign.Inherit;
            navigator.Button.NextButton.ExtraText = "";
            navigator.Button.NextButton.Image = null;
            navigator.Button.NextButton.Orientation = PaletteButtonOrientation.Inherit;
            navigator.Button.NextButton.Text = "";
            navigator.Button.NextButton.UniqueName = "846A7E4FD6B741C5846A7E4FD6B741C5";
            navigator.Button.PreviousButton.Edge = PaletteRelativeEdgeAlign.Inherit;
            navigator.Button.PreviousButton.ExtraText = "";
            navigator.Button.PreviousButton.Image = null;
            navigator.Button.PreviousButton.Orientation = PaletteButtonOrientation.Inherit;
            navigator.Button.PreviousButton.Text = "";
            navigator.Button.PreviousButton.UniqueName = "2FFC1953750A4C3C2FFC1953750A4C3C";
            navigator.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            navigator.Header.HeaderValuesPrimary.Description = "";
            navigator.Header.HeaderValuesPrimary.Heading = "(Empty)";
            navigator.Header.HeaderValuesPrimary.Image = null;
            navigator.Header.HeaderValuesSecondary.Description = "";
            navigator.Header.HeaderValuesSecondary.Heading = " ";
            navigator.Header.HeaderValuesSecondary.Image = null;
            navigator.Location = new Point(0, 0);
            navigator.Name = "navigator";
            navigator.Pages.AddRange(new KryptonPage[] { pageSettings, pageConditions, pageComments, pageAssignments, pageVersionHistory });
            navigator.PaletteMode = PaletteMode.Global;
            navigator.SelectedIndex = 0;
            navigator.Size = new Size(470, 603);
            navigator.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            navigator.StateCommon.Tab.Back.Color2 = Color.FromArgb(214, 228, 245);
            navigator.TabIndex = 5;
            navigator.Text = "kryptonNavigator1";
            navigator.Selected += new EventHandler<KryptonPageEventArgs>(navigator_Selected);
            // 
            // pageSettings
            // 
            pageSettings.Controls.Add(kryptonPanel2);
            pageSettings.LastVisibleSet = true;
            pageSettings.MinimumSize = new Size(50, 50);
            pageSettings.Name = "pageSettings";
            pageSettings.Size = new Size(468, 600);
            pageSettings.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            pageSettings.Text = "Settings";
            pageSettings.ToolTipTitle = "Page ToolTip";
            pageSettings.UniqueName = "20CE909071BC46A520CE909071BC46A5";
            // 
            // kryptonPanel2
            // 
            kryptonPanel2.Controls.Add(panelButtons);
            kryptonPanel2.Controls.Add(panelUemSettings);
            kryptonPanel2.Controls.Add(panelGeneralSettings);
            kryptonPanel2.Dock = DockStyle.Fill;
            kryptonPanel2.Location = new Point(0, 0);
            kryptonPanel2.Name = "kryptonPanel2";
            kryptonPanel2.PaletteMode = PaletteMode.Global;
            kryptonPanel2.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel2.Size = new Size(468, 600);
            kryptonPanel2.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel2.TabIndex = 0;
            // 
            // panelButtons
            // 
            panelButtons.AutoSize = true;
            panelButtons.Controls.Add(btnNext);
            panelButtons.Controls.Add(btnPrevious);
            panelButtons.Controls.Add(btnOK);
            panelButtons.Controls.Add(btnCancel);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Location = new Point(0, 561);
            panelButtons.Name = "panelButtons";
            panelButtons.Padding = new Padding(4);
            panelButtons.PaletteMode = PaletteMode.Global;
            panelButtons.PanelBackStyle = (PaletteBackStyle)52;
            panelButtons.Size = new Size(468, 39);
            panelButtons.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            panelButtons.TabIndex = 6;
            // 
            // btnNext
            // 
            btnNext.ButtonStyle = ButtonStyle.Standalone;
            btnNext.Location = new Point(103, 7);
            btnNext.Name = "btnNext";
            btnNext.PaletteMode = PaletteMode.Global;
            btnNext.Size = new Size(90, 25);
            btnNext.TabIndex = 3;
            btnNext.Text = "&Next";
            btnNext.Values.ExtraText = "";
            btnNext.Values.Image = null;
            btnNext.Values.ImageStates.ImageCheckedNormal = null;
            btnNext.Values.ImageStates.ImageCheckedPressed = null;
            btnNext.Values.ImageStates.ImageCheckedTracking = null;
            btnNext.Values.Text = "&Next";
            // 
            // btnPrevious
            // 
            btnPrevious.ButtonStyle = ButtonStyle.Standalone;
            btnPrevious.Location = new Point(7, 7);
            btnPrevious.Name = "btnPrevious";
            btnPrevious.PaletteMode = PaletteMode.Global;
            btnPrevious.Size = new Size(90, 25);
            btnPrevious.TabIndex = 2;
            btnPrevious.Text = "&Previous";
            btnPrevious.Values.ExtraText = "";
            btnPrevious.Values.Image = null;
            btnPrevious.Values.ImageStates.ImageCheckedNormal = null;
            btnPrevious.Values.ImageStates.ImageCheckedPressed = null;
            btnPrevious.Values.ImageStates.ImageCheckedTracking = null;
            btnPrevious.Values.Text = "&Previous";
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Location = new Point(275, 7);
            btnOK.Name = "btnOK";
            btnOK.PaletteMode = PaletteMode.Global;
            btnOK.Size = new Size(90, 25);
            btnOK.TabIndex = 4;
            btnOK.Text = "&Save";
            btnOK.Values.ExtraText = "";
            btnOK.Values.Image = null;
            btnOK.Values.ImageStates.ImageCheckedNormal = null;
            btnOK.Values.ImageStates.ImageCheckedPressed = null;
            btnOK.Values.ImageStates.ImageCheckedTracking = null;
            btnOK.Values.Text = "&Save";
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(371, 7);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = PaletteMode.Global;
            btnCancel.Size = new Size(90, 25);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "&Cancel";
            btnCancel.Values.ExtraText = "";
            btnCancel.Values.Image = null;
            btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel.Values.Text = "&Cancel";
            // 
            // panelUemSettings
            // 
            panelUemSettings.AutoSize = true;
            panelUemSettings.AutoScroll = true;
            panelUemSettings.Controls.Add(groupSettings);
            panelUemSettings.Dock = DockStyle.Fill;
            panelUemSettings.Location = new Point(0, 119);
            panelUemSettings.Name = "panelUemSettings";
            panelUemSettings.Padding = new Padding(4);
            panelUemSettings.PaletteMode = PaletteMode.Global;
            panelUemSettings.PanelBackStyle = (PaletteBackStyle)52;
            panelUemSettings.Size = new Size(468, 481);
            panelUemSettings.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            panelUemSettings.TabIndex = 5;
            // 
            // groupSettings
            // 
            groupSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            groupSettings.BackColor = Color.Transparent;
            groupSettings.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            groupSettings.DarkerColors = true;
            groupSettings.DrawBottomLine = false;
            groupSettings.DrawShadows = false;
            groupSettings.ForceTransparent = true;
            groupSettings.ForeColor = Color.FromArgb(21, 66, 139);
            groupSettings.Location = new Point(4, 0);
            groupSettings.Name = "groupSettings";
            groupSettings.PaintDefault = false;
            groupSettings.Size = new Size(461, 28);
            groupSettings.TabIndex = 1;
            groupSettings.TabStop = false;
            groupSettings.Text = "User Environment Settings";
            groupSettings.UseAlternateForeColor = false;
            // 
            // uemReadOnlyBanner
            // 
            uemReadOnlyBanner.Dock = DockStyle.Top;
            uemReadOnlyBanner.Controls.Add(uemReadOnlyBannerIcon);
            uemReadOnlyBanner.Controls.Add(uemReadOnlyBannerText);
            uemReadOnlyBanner.Location = new Point(0, 0);
            uemReadOnlyBanner.Name = "uemReadOnlyBanner";
            uemReadOnlyBanner.PaletteMode = PaletteMode.Global;
            uemReadOnlyBanner.PanelBackStyle = (PaletteBackStyle)52;
            uemReadOnlyBanner.Size = new Size(470, 24);
            uemReadOnlyBanner.StateCommon.Color1 = Color.FromArgb(255, 248, 210);
            uemReadOnlyBanner.StateCommon.Color2 = Color.FromArgb(255, 248, 210);
            uemReadOnlyBanner.TabIndex = 2;
            uemReadOnlyBanner.Visible = false;
            // 
            // uemReadOnlyBannerIcon
            // 
            uemReadOnlyBannerIcon.BackColor = Color.Transparent;
            uemReadOnlyBannerIcon.Image = Resources.Lock16;
            uemReadOnlyBannerIcon.Location = new Point(10, 4);
            uemReadOnlyBannerIcon.Name = "uemReadOnlyBannerIcon";
            uemReadOnlyBannerIcon.Size = new Size(16, 16);
            uemReadOnlyBannerIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            uemReadOnlyBannerIcon.TabIndex = 0;
            uemReadOnlyBannerIcon.TabStop = false;
            // 
            // uemReadOnlyBannerText
            // 
            uemReadOnlyBannerText.LabelStyle = LabelStyle.NormalControl;
            uemReadOnlyBannerText.Location = new Point(31, 2);
            uemReadOnlyBannerText.Name = "uemReadOnlyBannerText";
            uemReadOnlyBannerText.PaletteMode = PaletteMode.Global;
            uemReadOnlyBannerText.Size = new Size(75, 20);
            uemReadOnlyBannerText.StateNormal.ShortText.Color1 = Color.FromArgb(140, 84, 0);
            uemReadOnlyBannerText.TabIndex = 1;
            uemReadOnlyBannerText.Text = "Read-only";
            uemReadOnlyBannerText.Values.ExtraText = "";
            uemReadOnlyBannerText.Values.Image = null;
            uemReadOnlyBannerText.Values.Text = "Read-only";
            // 
            // uemReadOnlyBlinkTimer
            // 
            uemReadOnlyBlinkTimer.Interval = 500;
            uemReadOnlyBlinkTimer.Tick += new EventHandler(uemReadOnlyBlinkTimer_Tick);
            // 
            // panelGeneralSettings
            // 
            panelGeneralSettings.AutoSize = true;
            panelGeneralSettings.Controls.Add(kryptonGeneralSettings);
            panelGeneralSettings.Dock = DockStyle.Top;
            panelGeneralSettings.Location = new Point(0, 0);
            panelGeneralSettings.Name = "panelGeneralSettings";
            panelGeneralSettings.Padding = new Padding(4);
            panelGeneralSettings.PaletteMode = PaletteMode.Global;
            panelGeneralSettings.PanelBackStyle = (PaletteBackStyle)52;
            panelGeneralSettings.Size = new Size(468, 119);
            panelGeneralSettings.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            panelGeneralSettings.TabIndex = 4;
            // 
            // kryptonGeneralSettings
            // 
            kryptonGeneralSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            kryptonGeneralSettings.BackColor = Color.Transparent;
            kryptonGeneralSettings.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            kryptonGeneralSettings.Controls.Add(textTag);
            kryptonGeneralSettings.Controls.Add(labelTag);
            kryptonGeneralSettings.Controls.Add(textName);
            kryptonGeneralSettings.Controls.Add(labelName);
            kryptonGeneralSettings.Controls.Add(buttonEditName);
            kryptonGeneralSettings.Controls.Add(textLabel);
            kryptonGeneralSettings.Controls.Add(kryptonLabel2);
            kryptonGeneralSettings.Controls.Add(kryptonLabel1);
            kryptonGeneralSettings.DarkerColors = true;
            kryptonGeneralSettings.DrawBottomLine = false;
            kryptonGeneralSettings.DrawShadows = false;
            kryptonGeneralSettings.ForceTransparent = true;
            kryptonGeneralSettings.ForeColor = Color.FromArgb(21, 66, 139);
            kryptonGeneralSettings.Location = new Point(4, 4);
            kryptonGeneralSettings.Name = "kryptonGeneralSettings";
            kryptonGeneralSettings.PaintDefault = false;
            kryptonGeneralSettings.Size = new Size(461, 108);
            kryptonGeneralSettings.TabIndex = 0;
            kryptonGeneralSettings.TabStop = false;
            kryptonGeneralSettings.Text = "General Settings";
            kryptonGeneralSettings.UseAlternateForeColor = false;
            // 
            // textTag
            // 
            textTag.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textTag.InputControlStyle = InputControlStyle.Standalone;
            textTag.Location = new Point(54, 74);
            textTag.Name = "textTag";
            textTag.PaletteMode = PaletteMode.Global;
            textTag.Size = new Size(391, 20);
            textTag.TabIndex = 3;
            // 
            // labelTag
            // 
            labelTag.LabelStyle = LabelStyle.NormalControl;
            labelTag.Location = new Point(6, 74);
            labelTag.Name = "labelTag";
            labelTag.PaletteMode = PaletteMode.Global;
            labelTag.Size = new Size(33, 20);
            labelTag.TabIndex = 6;
            labelTag.TabStop = false;
            labelTag.Text = "Tag:";
            labelTag.Values.ExtraText = "";
            labelTag.Values.Image = null;
            labelTag.Values.Text = "Tag:";
            // 
            // textName
            // 
            textName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textName.InputControlStyle = InputControlStyle.Standalone;
            textName.Location = new Point(54, InitialControlPosition);
            textName.Name = "textName";
            textName.PaletteMode = PaletteMode.Global;
            textName.Size = new Size(391, 20);
            textName.TabIndex = 0;
            // 
            // labelName
            // 
            labelName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelName.AutoSize = false;
            labelName.LabelStyle = LabelStyle.NormalControl;
            labelName.Location = new Point(51, 20);
            labelName.Name = "labelName";
            labelName.PaletteMode = PaletteMode.Global;
            labelName.Size = new Size(298, 25);
            labelName.TabIndex = 5;
            labelName.Values.ExtraText = "";
            labelName.Values.Image = null;
            labelName.Values.Text = "";
            // 
            // buttonEditName
            // 
            buttonEditName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonEditName.ButtonStyle = ButtonStyle.Standalone;
            buttonEditName.Location = new Point(356, 19);
            buttonEditName.Name = "buttonEditName";
            buttonEditName.PaletteMode = PaletteMode.Global;
            buttonEditName.Size = new Size(90, 25);
            buttonEditName.TabIndex = 1;
            buttonEditName.Text = "&Edit...";
            buttonEditName.Values.ExtraText = "";
            buttonEditName.Values.Image = null;
            buttonEditName.Values.ImageStates.ImageCheckedNormal = null;
            buttonEditName.Values.ImageStates.ImageCheckedPressed = null;
            buttonEditName.Values.ImageStates.ImageCheckedTracking = null;
            buttonEditName.Values.Text = "&Edit...";
            buttonEditName.Click += new EventHandler(buttonEditName_Click);
            // 
            // textLabel
            // 
            textLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textLabel.InputControlStyle = InputControlStyle.Standalone;
            textLabel.Location = new Point(54, 48);
            textLabel.Name = "textLabel";
            textLabel.PaletteMode = PaletteMode.Global;
            textLabel.Size = new Size(391, 20);
            textLabel.TabIndex = 2;
            // 
            // kryptonLabel2
            // 
            kryptonLabel2.LabelStyle = LabelStyle.NormalControl;
            kryptonLabel2.Location = new Point(6, 48);
            kryptonLabel2.Name = "kryptonLabel2";
            kryptonLabel2.PaletteMode = PaletteMode.Global;
            kryptonLabel2.Size = new Size(42, 20);
            kryptonLabel2.TabIndex = 1;
            kryptonLabel2.Text = "Label:";
            kryptonLabel2.Values.ExtraText = "";
            kryptonLabel2.Values.Image = null;
            kryptonLabel2.Values.Text = "Label:";
            // 
            // kryptonLabel1
            // 
            kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
            kryptonLabel1.Location = new Point(6, InitialControlPosition);
            kryptonLabel1.Name = "kryptonLabel1";
            kryptonLabel1.PaletteMode = PaletteMode.Global;
            kryptonLabel1.Size = new Size(46, 20);
            kryptonLabel1.TabIndex = 0;
            kryptonLabel1.Text = "Name:";
            kryptonLabel1.Values.ExtraText = "";
            kryptonLabel1.Values.Image = null;
            kryptonLabel1.Values.Text = "Name:";
            // 
            // pageConditions
            // 
            pageConditions.Controls.Add(kryptonPanel4);
            pageConditions.Controls.Add(panelConditions);
            pageConditions.LastVisibleSet = true;
            pageConditions.MinimumSize = new Size(50, 50);
            pageConditions.Name = "pageConditions";
            pageConditions.Size = new Size(458, 573);
            pageConditions.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            pageConditions.Text = "Conditions";
            pageConditions.ToolTipTitle = "Page ToolTip";
            pageConditions.UniqueName = "EF3B5DB002CB43F1EF3B5DB002CB43F1";
            // 
            // kryptonPanel4
            // 
            kryptonPanel4.AutoSize = true;
            kryptonPanel4.Controls.Add(btnNext2);
            kryptonPanel4.Controls.Add(btnPrevious2);
            kryptonPanel4.Controls.Add(btnOK2);
            kryptonPanel4.Controls.Add(btnCancel2);
            kryptonPanel4.Dock = DockStyle.Bottom;
            kryptonPanel4.Location = new Point(0, 534);
            kryptonPanel4.Name = "kryptonPanel4";
            kryptonPanel4.Padding = new Padding(4);
            kryptonPanel4.PaletteMode = PaletteMode.Global;
            kryptonPanel4.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel4.Size = new Size(458, 39);
            kryptonPanel4.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel4.TabIndex = 7;
            // 
            // btnNext2
            // 
            btnNext2.ButtonStyle = ButtonStyle.Standalone;
            btnNext2.Location = new Point(103, 7);
            btnNext2.Name = "btnNext2";
            btnNext2.PaletteMode = PaletteMode.Global;
            btnNext2.Size = new Size(90, 25);
            btnNext2.TabIndex = 4;
            btnNext2.Text = "&Next";
            btnNext2.Values.ExtraText = "";
            btnNext2.Values.Image = null;
            btnNext2.Values.ImageStates.ImageCheckedNormal = null;
            btnNext2.Values.ImageStates.ImageCheckedPressed = null;
            btnNext2.Values.ImageStates.ImageCheckedTracking = null;
            btnNext2.Values.Text = "&Next";
            // 
            // btnPrevious2
            // 
            btnPrevious2.ButtonStyle = ButtonStyle.Standalone;
            btnPrevious2.Location = new Point(7, 7);
            btnPrevious2.Name = "btnPrevious2";
            btnPrevious2.PaletteMode = PaletteMode.Global;
            btnPrevious2.Size = new Size(90, 25);
            btnPrevious2.TabIndex = 3;
            btnPrevious2.Text = "&Previous";
            btnPrevious2.Values.ExtraText = "";
            btnPrevious2.Values.Image = null;
            btnPrevious2.Values.ImageStates.ImageCheckedNormal = null;
            btnPrevious2.Values.ImageStates.ImageCheckedPressed = null;
            btnPrevious2.Values.ImageStates.ImageCheckedTracking = null;
            btnPrevious2.Values.Text = "&Previous";
            // 
            // btnOK2
            // 
            btnOK2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK2.ButtonStyle = ButtonStyle.Standalone;
            btnOK2.Location = new Point(265, 7);
            btnOK2.Name = "btnOK2";
            btnOK2.PaletteMode = PaletteMode.Global;
            btnOK2.Size = new Size(90, 25);
            btnOK2.TabIndex = 5;
            btnOK2.Text = "&Save";
            btnOK2.Values.ExtraText = "";
            btnOK2.Values.Image = null;
            btnOK2.Values.ImageStates.ImageCheckedNormal = null;
            btnOK2.Values.ImageStates.ImageCheckedPressed = null;
            btnOK2.Values.ImageStates.ImageCheckedTracking = null;
            btnOK2.Values.Text = "&Save";
            btnOK2.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel2
            // 
            btnCancel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel2.ButtonStyle = ButtonStyle.Standalone;
            btnCancel2.DialogResult = DialogResult.Cancel;
            btnCancel2.Location = new Point(361, 7);
            btnCancel2.Name = "btnCancel2";
            btnCancel2.PaletteMode = PaletteMode.Global;
            btnCancel2.Size = new Size(90, 25);
            btnCancel2.TabIndex = 6;
            btnCancel2.Text = "&Cancel";
            btnCancel2.Values.ExtraText = "";
            btnCancel2.Values.Image = null;
            btnCancel2.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel2.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel2.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel2.Values.Text = "&Cancel";
            // 
            // panelConditions
            // 
            panelConditions.Controls.Add(conditionsControl);
            panelConditions.Dock = DockStyle.Fill;
            panelConditions.Location = new Point(0, 0);
            panelConditions.Name = "panelConditions";
            panelConditions.PaletteMode = PaletteMode.Global;
            panelConditions.PanelBackStyle = (PaletteBackStyle)52;
            panelConditions.Size = new Size(458, 573);
            panelConditions.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            panelConditions.TabIndex = 0;
            // 
            // conditionsControl
            // 
            conditionsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            conditionsControl.BackColor = Color.Transparent;
            conditionsControl.Location = new Point(0, 0);
            conditionsControl.MinimumSize = new Size(442, 250);
            conditionsControl.Name = "conditionsControl";
            conditionsControl.Otherwise = 0;
            conditionsControl.Padding = new Padding(4, 4, 3, 3);
            conditionsControl.Size = new Size(458, 535);
            conditionsControl.TabIndex = 1;
            conditionsControl.WhenMatched = 0;
            // 
            // pageComments
            // 
            pageComments.Controls.Add(kryptonPanel5);
            pageComments.Controls.Add(kryptonPanel3);
            pageComments.LastVisibleSet = true;
            pageComments.MinimumSize = new Size(50, 50);
            pageComments.Name = "pageComments";
            pageComments.Size = new Size(458, 573);
            pageComments.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            pageComments.Text = "Comments";
            pageComments.ToolTipTitle = "Page ToolTip";
            pageComments.UniqueName = "214029A0ADE54D5F214029A0ADE54D5F";
            // 
            // kryptonPanel5
            // 
            kryptonPanel5.AutoSize = true;
            kryptonPanel5.Controls.Add(btnNext3);
            kryptonPanel5.Controls.Add(btnPrevious3);
            kryptonPanel5.Controls.Add(btnOK3);
            kryptonPanel5.Controls.Add(btnCancel3);
            kryptonPanel5.Dock = DockStyle.Bottom;
            kryptonPanel5.Location = new Point(0, 534);
            kryptonPanel5.Name = "kryptonPanel5";
            kryptonPanel5.Padding = new Padding(4);
            kryptonPanel5.PaletteMode = PaletteMode.Global;
            kryptonPanel5.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel5.Size = new Size(458, 39);
            kryptonPanel5.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel5.TabIndex = 8;
            // 
            // btnNext3
            // 
            btnNext3.ButtonStyle = ButtonStyle.Standalone;
            btnNext3.Location = new Point(103, 7);
            btnNext3.Name = "btnNext3";
            btnNext3.PaletteMode = PaletteMode.Global;
            btnNext3.Size = new Size(90, 25);
            btnNext3.TabIndex = 4;
            btnNext3.Text = "&Next";
            btnNext3.Values.ExtraText = "";
            btnNext3.Values.Image = null;
            btnNext3.Values.ImageStates.ImageCheckedNormal = null;
            btnNext3.Values.ImageStates.ImageCheckedPressed = null;
            btnNext3.Values.ImageStates.ImageCheckedTracking = null;
            btnNext3.Values.Text = "&Next";
            // 
            // btnPrevious3
            // 
            btnPrevious3.ButtonStyle = ButtonStyle.Standalone;
            btnPrevious3.Location = new Point(7, 7);
            btnPrevious3.Name = "btnPrevious3";
            btnPrevious3.PaletteMode = PaletteMode.Global;
            btnPrevious3.Size = new Size(90, 25);
            btnPrevious3.TabIndex = 3;
            btnPrevious3.Text = "&Previous";
            btnPrevious3.Values.ExtraText = "";
            btnPrevious3.Values.Image = null;
            btnPrevious3.Values.ImageStates.ImageCheckedNormal = null;
            btnPrevious3.Values.ImageStates.ImageCheckedPressed = null;
            btnPrevious3.Values.ImageStates.ImageCheckedTracking = null;
            btnPrevious3.Values.Text = "&Previous";
            // 
            // btnOK3
            // 
            btnOK3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK3.ButtonStyle = ButtonStyle.Standalone;
            btnOK3.Location = new Point(265, 7);
            btnOK3.Name = "btnOK3";
            btnOK3.PaletteMode = PaletteMode.Global;
            btnOK3.Size = new Size(90, 25);
            btnOK3.TabIndex = 5;
            btnOK3.Text = "&Save";
            btnOK3.Values.ExtraText = "";
            btnOK3.Values.Image = null;
            btnOK3.Values.ImageStates.ImageCheckedNormal = null;
            btnOK3.Values.ImageStates.ImageCheckedPressed = null;
            btnOK3.Values.ImageStates.ImageCheckedTracking = null;
            btnOK3.Values.Text = "&Save";
            btnOK3.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel3
            // 
            btnCancel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel3.ButtonStyle = ButtonStyle.Standalone;
            btnCancel3.DialogResult = DialogResult.Cancel;
            btnCancel3.Location = new Point(361, 7);
            btnCancel3.Name = "btnCancel3";
            btnCancel3.PaletteMode = PaletteMode.Global;
            btnCancel3.Size = new Size(90, 25);
            btnCancel3.TabIndex = 6;
            btnCancel3.Text = "&Cancel";
            btnCancel3.Values.ExtraText = "";
            btnCancel3.Values.Image = null;
            btnCancel3.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel3.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel3.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel3.Values.Text = "&Cancel";
            // 
            // kryptonPanel3
            // 
            kryptonPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonPanel3.Controls.Add(kryptonGroupBox1);
            kryptonPanel3.Dock = DockStyle.Fill;
            kryptonPanel3.Location = new Point(0, 0);
            kryptonPanel3.Name = "kryptonPanel3";
            kryptonPanel3.PaletteMode = PaletteMode.Global;
            kryptonPanel3.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel3.Size = new Size(458, 573);
            kryptonPanel3.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel3.TabIndex = 1;
            // 
            // kryptonGroupBox1
            // 
            kryptonGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            kryptonGroupBox1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonGroupBox1.BackColor = Color.Transparent;
            kryptonGroupBox1.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            kryptonGroupBox1.Controls.Add(textComments);
            kryptonGroupBox1.DarkerColors = true;
            kryptonGroupBox1.DrawBottomLine = false;
            kryptonGroupBox1.DrawShadows = false;
            kryptonGroupBox1.ForceTransparent = true;
            kryptonGroupBox1.ForeColor = Color.FromArgb(21, 66, 139);
            kryptonGroupBox1.Location = new Point(4, 4);
            kryptonGroupBox1.Name = "kryptonGroupBox1";
            kryptonGroupBox1.PaintDefault = false;
            kryptonGroupBox1.Size = new Size(451, 528);
            kryptonGroupBox1.TabIndex = 2;
            kryptonGroupBox1.TabStop = false;
            kryptonGroupBox1.Text = "Comments";
            kryptonGroupBox1.UseAlternateForeColor = false;
            // 
            // textComments
            // 
            textComments.AcceptsReturn = true;
            textComments.AcceptsTab = true;
            textComments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textComments.InputControlStyle = InputControlStyle.Standalone;
            textComments.Location = new Point(7, InitialControlPosition);
            textComments.Multiline = true;
            textComments.Name = "textComments";
            textComments.PaletteMode = PaletteMode.Global;
            textComments.Size = new Size(436, 498);
            textComments.TabIndex = 0;
            // 
            // kryptonContextMenuCheckBox1
            // 
            kryptonContextMenuCheckBox1.ExtraText = "";
            kryptonContextMenuCheckBox1.ImageTransparentColor = Color.Empty;
            // 
            // pageAssignments
            // 
            pageAssignments.Controls.Add(kryptonPanel6);
            pageAssignments.Controls.Add(kryptonPanel7);
            pageAssignments.LastVisibleSet = true;
            pageAssignments.MinimumSize = new Size(50, 50);
            pageAssignments.Name = "pageAssignments";
            pageAssignments.Size = new Size(476, 608);
            pageAssignments.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            pageAssignments.Text = "Assignments";
            pageAssignments.ToolTipTitle = "Page ToolTip";
            pageAssignments.UniqueName = "0483ECB5F1574F740483ECB5F1574F74";
            // 
            // kryptonPanel6
            // 
            kryptonPanel6.AutoSize = true;
            kryptonPanel6.Controls.Add(btnNext4);
            kryptonPanel6.Controls.Add(btnPrevious4);
            kryptonPanel6.Controls.Add(btnOK4);
            kryptonPanel6.Controls.Add(btnCancel4);
            kryptonPanel6.Dock = DockStyle.Bottom;
            kryptonPanel6.Location = new Point(0, 569);
            kryptonPanel6.Name = "kryptonPanel6";
            kryptonPanel6.Padding = new Padding(4);
            kryptonPanel6.PaletteMode = PaletteMode.Global;
            kryptonPanel6.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel6.Size = new Size(476, 39);
            kryptonPanel6.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel6.TabIndex = 9;
            // 
            // btnNext4
            // 
            btnNext4.ButtonStyle = ButtonStyle.Standalone;
            btnNext4.Location = new Point(103, 7);
            btnNext4.Name = "btnNext4";
            btnNext4.PaletteMode = PaletteMode.Global;
            btnNext4.Size = new Size(90, 25);
            btnNext4.TabIndex = 4;
            btnNext4.Text = "&Next";
            btnNext4.Values.ExtraText = "";
            btnNext4.Values.Image = null;
            btnNext4.Values.ImageStates.ImageCheckedNormal = null;
            btnNext4.Values.ImageStates.ImageCheckedPressed = null;
            btnNext4.Values.ImageStates.ImageCheckedTracking = null;
            btnNext4.Values.Text = "&Next";
            // 
            // btnPrevious4
            // 
            btnPrevious4.ButtonStyle = ButtonStyle.Standalone;
            btnPrevious4.Location = new Point(7, 7);
            btnPrevious4.Name = "btnPrevious4";
            btnPrevious4.PaletteMode = PaletteMode.Global;
            btnPrevious4.Size = new Size(90, 25);
            btnPrevious4.TabIndex = 3;
            btnPrevious4.Text = "&Previous";
            btnPrevious4.Values.ExtraText = "";
            btnPrevious4.Values.Image = null;
            btnPrevious4.Values.ImageStates.ImageCheckedNormal = null;
            btnPrevious4.Values.ImageStates.ImageCheckedPressed = null;
            btnPrevious4.Values.ImageStates.ImageCheckedTracking = null;
            btnPrevious4.Values.Text = "&Previous";
            // 
            // btnOK4
            // 
            btnOK4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK4.ButtonStyle = ButtonStyle.Standalone;
            btnOK4.Location = new Point(283, 7);
            btnOK4.Name = "btnOK4";
            btnOK4.PaletteMode = PaletteMode.Global;
            btnOK4.Size = new Size(90, 25);
            btnOK4.TabIndex = 5;
            btnOK4.Text = "&Save";
            btnOK4.Values.ExtraText = "";
            btnOK4.Values.Image = null;
            btnOK4.Values.ImageStates.ImageCheckedNormal = null;
            btnOK4.Values.ImageStates.ImageCheckedPressed = null;
            btnOK4.Values.ImageStates.ImageCheckedTracking = null;
            btnOK4.Values.Text = "&Save";
            btnOK4.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel4
            // 
            btnCancel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel4.ButtonStyle = ButtonStyle.Standalone;
            btnCancel4.DialogResult = DialogResult.Cancel;
            btnCancel4.Location = new Point(379, 7);
            btnCancel4.Name = "btnCancel4";
            btnCancel4.PaletteMode = PaletteMode.Global;
            btnCancel4.Size = new Size(90, 25);
            btnCancel4.TabIndex = 6;
            btnCancel4.Text = "&Cancel";
            btnCancel4.Values.ExtraText = "";
            btnCancel4.Values.Image = null;
            btnCancel4.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel4.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel4.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel4.Values.Text = "&Cancel";
            // 
            // kryptonPanel7
            // 
            kryptonPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonPanel7.Controls.Add(kryptonGroupBox2);
            kryptonPanel7.Dock = DockStyle.Fill;
            kryptonPanel7.Location = new Point(0, 0);
            kryptonPanel7.Name = "kryptonPanel7";
            kryptonPanel7.PaletteMode = PaletteMode.Global;
            kryptonPanel7.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel7.Size = new Size(476, 608);
            kryptonPanel7.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel7.TabIndex = 10;
            // 
            // kryptonGroupBox2
            // 
            kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            kryptonGroupBox2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonGroupBox2.BackColor = Color.Transparent;
            kryptonGroupBox2.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            kryptonGroupBox2.Controls.Add(rtbAssignments);
            kryptonGroupBox2.Controls.Add(lblAssignmentHeader);
            kryptonGroupBox2.DarkerColors = true;
            kryptonGroupBox2.DrawBottomLine = false;
            kryptonGroupBox2.DrawShadows = false;
            kryptonGroupBox2.ForceTransparent = true;
            kryptonGroupBox2.ForeColor = Color.FromArgb(21, 66, 139);
            kryptonGroupBox2.Location = new Point(4, 4);
            kryptonGroupBox2.Name = "kryptonGroupBox2";
            kryptonGroupBox2.PaintDefault = false;
            kryptonGroupBox2.Size = new Size(469, 563);
            kryptonGroupBox2.TabIndex = 2;
            kryptonGroupBox2.TabStop = false;
            kryptonGroupBox2.Text = "Assignments";
            kryptonGroupBox2.UseAlternateForeColor = false;
            // 
            // lblAssignmentHeader
            // 
            lblAssignmentHeader.LabelStyle = LabelStyle.NormalControl;
            lblAssignmentHeader.Location = new Point(6, InitialControlPosition);
            lblAssignmentHeader.Name = "lblAssignmentHeader";
            lblAssignmentHeader.PaletteMode = PaletteMode.Global;
            lblAssignmentHeader.Size = new Size(311, 20);
            lblAssignmentHeader.TabIndex = 1;
            lblAssignmentHeader.Text = "This setting is referenced by the following assignments:";
            lblAssignmentHeader.Values.ExtraText = "";
            lblAssignmentHeader.Values.Image = null;
            lblAssignmentHeader.Values.Text = "This setting is referenced by the following assignments:";
            // 
            // rtbAssignments
            // 
            rtbAssignments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rtbAssignments.Cursor = Cursors.Arrow;
            rtbAssignments.InputControlStyle = InputControlStyle.Standalone;
            rtbAssignments.Location = new Point(7, 48);
            rtbAssignments.Name = "rtbAssignments";
            rtbAssignments.PaletteMode = PaletteMode.Global;
            rtbAssignments.ReadOnly = true;
            rtbAssignments.Size = new Size(454, 507);
            rtbAssignments.StateCommon.Back.Color1 = Color.FromArgb(214, 228, 245);
            rtbAssignments.StateCommon.Content.Color1 = Color.FromArgb(21, 66, 139);
            rtbAssignments.StateCommon.Content.Padding = new Padding(3);
            rtbAssignments.TabIndex = 2;
            rtbAssignments.WordWrap = false;
            // 
            // pageVersionHistory
            // 
            pageVersionHistory.Controls.Add(kryptonPanel8);
            pageVersionHistory.Controls.Add(kryptonPanel9);
            pageVersionHistory.LastVisibleSet = true;
            pageVersionHistory.MinimumSize = new Size(50, 50);
            pageVersionHistory.Name = "pageVersionHistory";
            pageVersionHistory.Size = new Size(468, 600);
            pageVersionHistory.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
            pageVersionHistory.Text = "Version History";
            pageVersionHistory.ToolTipTitle = "Page ToolTip";
            pageVersionHistory.UniqueName = "6ADA5BD5FAC1441F6ADA5BD5FAC1441F";
            // 
            // kryptonPanel8
            // 
            kryptonPanel8.AutoSize = true;
            kryptonPanel8.Controls.Add(btnNext5);
            kryptonPanel8.Controls.Add(btnPrevious5);
            kryptonPanel8.Controls.Add(btnOK5);
            kryptonPanel8.Controls.Add(btnCancel5);
            kryptonPanel8.Dock = DockStyle.Bottom;
            kryptonPanel8.Location = new Point(0, 561);
            kryptonPanel8.Name = "kryptonPanel8";
            kryptonPanel8.Padding = new Padding(4);
            kryptonPanel8.PaletteMode = PaletteMode.Global;
            kryptonPanel8.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel8.Size = new Size(468, 39);
            kryptonPanel8.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel8.TabIndex = 10;
            // 
            // btnNext5
            // 
            btnNext5.ButtonStyle = ButtonStyle.Standalone;
            btnNext5.Location = new Point(103, 7);
            btnNext5.Name = "btnNext5";
            btnNext5.PaletteMode = PaletteMode.Global;
            btnNext5.Size = new Size(90, 25);
            btnNext5.TabIndex = 4;
            btnNext5.Text = "&Next";
            btnNext5.Values.ExtraText = "";
            btnNext5.Values.Image = null;
            btnNext5.Values.ImageStates.ImageCheckedNormal = null;
            btnNext5.Values.ImageStates.ImageCheckedPressed = null;
            btnNext5.Values.ImageStates.ImageCheckedTracking = null;
            btnNext5.Values.Text = "&Next";
            // 
            // btnPrevious5
            // 
            btnPrevious5.ButtonStyle = ButtonStyle.Standalone;
            btnPrevious5.Location = new Point(7, 7);
            btnPrevious5.Name = "btnPrevious5";
            btnPrevious5.PaletteMode = PaletteMode.Global;
            btnPrevious5.Size = new Size(90, 25);
            btnPrevious5.TabIndex = 3;
            btnPrevious5.Text = "&Previous";
            btnPrevious5.Values.ExtraText = "";
            btnPrevious5.Values.Image = null;
            btnPrevious5.Values.ImageStates.ImageCheckedNormal = null;
            btnPrevious5.Values.ImageStates.ImageCheckedPressed = null;
            btnPrevious5.Values.ImageStates.ImageCheckedTracking = null;
            btnPrevious5.Values.Text = "&Previous";
            // 
            // btnOK5
            // 
            btnOK5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK5.ButtonStyle = ButtonStyle.Standalone;
            btnOK5.Location = new Point(275, 7);
            btnOK5.Name = "btnOK5";
            btnOK5.PaletteMode = PaletteMode.Global;
            btnOK5.Size = new Size(90, 25);
            btnOK5.TabIndex = 5;
            btnOK5.Text = "&Save";
            btnOK5.Values.ExtraText = "";
            btnOK5.Values.Image = null;
            btnOK5.Values.ImageStates.ImageCheckedNormal = null;
            btnOK5.Values.ImageStates.ImageCheckedPressed = null;
            btnOK5.Values.ImageStates.ImageCheckedTracking = null;
            btnOK5.Values.Text = "&Save";
            btnOK5.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel5
            // 
            btnCancel5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel5.ButtonStyle = ButtonStyle.Standalone;
            btnCancel5.DialogResult = DialogResult.Cancel;
            btnCancel5.Location = new Point(371, 7);
            btnCancel5.Name = "btnCancel5";
            btnCancel5.PaletteMode = PaletteMode.Global;
            btnCancel5.Size = new Size(90, 25);
            btnCancel5.TabIndex = 6;
            btnCancel5.Text = "&Cancel";
            btnCancel5.Values.ExtraText = "";
            btnCancel5.Values.Image = null;
            btnCancel5.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel5.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel5.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel5.Values.Text = "&Cancel";
            // 
            // kryptonPanel9
            // 
            kryptonPanel9.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonPanel9.Controls.Add(kryptonGroupBox3);
            kryptonPanel9.Dock = DockStyle.Fill;
            kryptonPanel9.Location = new Point(0, 0);
            kryptonPanel9.Name = "kryptonPanel9";
            kryptonPanel9.PaletteMode = PaletteMode.Global;
            kryptonPanel9.PanelBackStyle = (PaletteBackStyle)52;
            kryptonPanel9.Size = new Size(468, 600);
            kryptonPanel9.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            kryptonPanel9.TabIndex = 11;
            // 
            // kryptonGroupBox3
            // 
            kryptonGroupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            kryptonGroupBox3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            kryptonGroupBox3.BackColor = Color.Transparent;
            kryptonGroupBox3.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            kryptonGroupBox3.Controls.Add(listView);
            kryptonGroupBox3.Controls.Add(btnRestoreVersion);
            kryptonGroupBox3.Controls.Add(btnCompareVersion);
            kryptonGroupBox3.Controls.Add(btnDeleteVersion);
            kryptonGroupBox3.Controls.Add(lblVersionHistoryFocusGrabber);
            kryptonGroupBox3.DarkerColors = true;
            kryptonGroupBox3.DrawBottomLine = false;
            kryptonGroupBox3.DrawShadows = false;
            kryptonGroupBox3.ForceTransparent = true;
            kryptonGroupBox3.ForeColor = Color.FromArgb(21, 66, 139);
            kryptonGroupBox3.Location = new Point(4, 4);
            kryptonGroupBox3.Name = "kryptonGroupBox3";
            kryptonGroupBox3.PaintDefault = false;
            kryptonGroupBox3.Size = new Size(461, 555);
            kryptonGroupBox3.TabIndex = 2;
            kryptonGroupBox3.TabStop = false;
            kryptonGroupBox3.Text = "Changelog";
            kryptonGroupBox3.UseAlternateForeColor = false;
            // 
            // lblVersionHistoryFocusGrabber
            // 
            lblVersionHistoryFocusGrabber.LabelStyle = LabelStyle.NormalControl;
            lblVersionHistoryFocusGrabber.Location = new Point(6, InitialControlPosition);
            lblVersionHistoryFocusGrabber.Name = "lblVersionHistoryFocusGrabber";
            lblVersionHistoryFocusGrabber.PaletteMode = PaletteMode.Global;
            lblVersionHistoryFocusGrabber.Size = new Size(0, 0);
            lblVersionHistoryFocusGrabber.TabIndex = 1;
            lblVersionHistoryFocusGrabber.Text = "";
            lblVersionHistoryFocusGrabber.Values.ExtraText = "";
            lblVersionHistoryFocusGrabber.Values.Image = null;
            lblVersionHistoryFocusGrabber.Values.Text = "";
            // 
            // btnCompareVersion
            // 
            btnCompareVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCompareVersion.ButtonStyle = ButtonStyle.Standalone;
            btnCompareVersion.Location = new Point(163, 522);
            btnCompareVersion.Name = "btnCompareVersion";
            btnCompareVersion.Enabled = false;
            btnCompareVersion.PaletteMode = PaletteMode.Global;
            btnCompareVersion.Size = new Size(90, 25);
            btnCompareVersion.TabIndex = 3;
            btnCompareVersion.Text = "Co&mpare...";
            btnCompareVersion.Values.ExtraText = "";
            btnCompareVersion.Values.Image = null;
            btnCompareVersion.Values.ImageStates.ImageCheckedNormal = null;
            btnCompareVersion.Values.ImageStates.ImageCheckedPressed = null;
            btnCompareVersion.Values.ImageStates.ImageCheckedTracking = null;
            btnCompareVersion.Values.Text = "Co&mpare";
            btnCompareVersion.Visible = true;
            // 
            // btnRestoreVersion
            // 
            btnRestoreVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnRestoreVersion.ButtonStyle = ButtonStyle.Standalone;
            btnRestoreVersion.Location = new Point(263, 522);
            btnRestoreVersion.Name = "btnRestoreVersion";
            btnRestoreVersion.Enabled = false;
            btnRestoreVersion.PaletteMode = PaletteMode.Global;
            btnRestoreVersion.Size = new Size(90, 25);
            btnRestoreVersion.TabIndex = 4;
            btnRestoreVersion.Text = "&Restore...";
            btnRestoreVersion.Values.ExtraText = "";
            btnRestoreVersion.Values.Image = null;
            btnRestoreVersion.Values.ImageStates.ImageCheckedNormal = null;
            btnRestoreVersion.Values.ImageStates.ImageCheckedPressed = null;
            btnRestoreVersion.Values.ImageStates.ImageCheckedTracking = null;
            btnRestoreVersion.Values.Text = "&Restore...";
            btnRestoreVersion.Visible = false;
            // 
            // btnDeleteVersion
            // 
            btnDeleteVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnDeleteVersion.ButtonStyle = ButtonStyle.Standalone;
            btnDeleteVersion.Location = new Point(363, 522);
            btnDeleteVersion.Name = "btnDeleteVersion";
            btnDeleteVersion.Enabled = false;
            btnDeleteVersion.PaletteMode = PaletteMode.Global;
            btnDeleteVersion.Size = new Size(90, 25);
            btnDeleteVersion.TabIndex = 5;
            btnDeleteVersion.Text = "&Delete...";
            btnDeleteVersion.Values.ExtraText = "";
            btnDeleteVersion.Values.Image = null;
            btnDeleteVersion.Values.ImageStates.ImageCheckedNormal = null;
            btnDeleteVersion.Values.ImageStates.ImageCheckedPressed = null;
            btnDeleteVersion.Values.ImageStates.ImageCheckedTracking = null;
            btnDeleteVersion.Values.Text = "&Delete...";
            btnDeleteVersion.Visible = false;
            // 
            // listView
            // 
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listView.Columns.AddRange(new ColumnHeader[] { columnVersionHistoryVersion, columnVersionHistoryDate, columnVersionHistoryTime, columnChangelogChange, columnVersionHistoryUser });
            listView.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            listView.FullRowSelect = true;
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView.Location = new Point(7, InitialControlPosition);
            listView.MultiSelect = false;
            listView.Name = "listView";
            listView.Size = new Size(446, 524);
            listView.TabIndex = 2;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            // 
            // columnVersionHistoryVersion
            // 
            columnVersionHistoryVersion.Text = "Version";
            // 
            // columnVersionHistoryDate
            // 
            columnVersionHistoryDate.Text = "Date";
            // 
            // columnVersionHistoryTime
            // 
            columnVersionHistoryTime.Text = "Time";
            // 
            // columnChangelogChange
            // 
            columnChangelogChange.Text = "Change";
            // 
            // columnVersionHistoryUser
            // 
            columnVersionHistoryUser.Text = "User";
            // 
            // UemSettingsDialog
            // 
            this.AcceptButton = btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoSize = true;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(470, 627);
            this.Controls.Add(kryptonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(486, 666);
            this.Name = "UemSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "UEM";
            this.Shown += new EventHandler(Settings_Shown);
            this.FormClosing += new FormClosingEventHandler(Settings_Closing);
            ((ISupportInitialize)kryptonPanel).EndInit();
            kryptonPanel.ResumeLayout(false);
            ((ISupportInitialize)navigator).EndInit();
            navigator.ResumeLayout(false);
            ((ISupportInitialize)pageSettings).EndInit();
            pageSettings.ResumeLayout(false);
            ((ISupportInitialize)kryptonPanel2).EndInit();
            kryptonPanel2.ResumeLayout(false);
            kryptonPanel2.PerformLayout();
            ((ISupportInitialize)panelButtons).EndInit();
            panelButtons.ResumeLayout(false);
            ((ISupportInitialize)panelUemSettings).EndInit();
            panelUemSettings.ResumeLayout(false);
            ((ISupportInitialize)uemReadOnlyBanner).EndInit();
            uemReadOnlyBanner.ResumeLayout(false);
            uemReadOnlyBanner.PerformLayout();
            ((ISupportInitialize)uemReadOnlyBannerIcon).EndInit();
            ((ISupportInitialize)panelGeneralSettings).EndInit();
            panelGeneralSettings.ResumeLayout(false);
            kryptonGeneralSettings.ResumeLayout(false);
            kryptonGeneralSettings.PerformLayout();
            ((ISupportInitialize)pageConditions).EndInit();
            pageConditions.ResumeLayout(false);
            pageConditions.PerformLayout();
            ((ISupportInitialize)kryptonPanel4).EndInit();
            kryptonPanel4.ResumeLayout(false);
            ((ISupportInitialize)panelConditions).EndInit();
            panelConditions.ResumeLayout(false);
            ((ISupportInitialize)pageComments).EndInit();
            pageComments.ResumeLayout(false);
            pageComments.PerformLayout();
            ((ISupportInitialize)kryptonPanel5).EndInit();
            kryptonPanel5.ResumeLayout(false);
            ((ISupportInitialize)kryptonPanel3).EndInit();
            kryptonPanel3.ResumeLayout(false);
            kryptonGroupBox1.ResumeLayout(false);
            kryptonGroupBox1.PerformLayout();
            ((ISupportInitialize)pageAssignments).EndInit();
            pageAssignments.ResumeLayout(false);
            pageAssignments.PerformLayout();
            ((ISupportInitialize)kryptonPanel6).EndInit();
            kryptonPanel6.ResumeLayout(false);
            ((ISupportInitialize)kryptonPanel7).EndInit();
            kryptonPanel7.ResumeLayout(false);
            kryptonGroupBox2.ResumeLayout(false);
            kryptonGroupBox2.PerformLayout();
            ((ISupportInitialize)pageVersionHistory).EndInit();
            pageVersionHistory.ResumeLayout(false);
            pageVersionHistory.PerformLayout();
            ((ISupportInitialize)kryptonPanel8).EndInit();
            kryptonPanel8.ResumeLayout(false);
            ((ISupportInitialize)kryptonPanel9).EndInit();
            kryptonPanel9.ResumeLayout(false);
            kryptonGroupBox3.ResumeLayout(false);
            kryptonGroupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

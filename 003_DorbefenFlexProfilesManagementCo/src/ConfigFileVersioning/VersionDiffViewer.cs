/*
 * Shows the differences between two saved versions of a config file. The constructor asks
 * VersionComparerManager for differences grouped by section key. If there are none, or the
 * comparison throws, it shows a message, builds no controls and leaves IsVersionHistoryInitialized
 * false, so callers must check that flag before showing the form. Otherwise BindDataToControls
 * creates one DiffDisplayGroup per section inside backPanel, renders each difference into it and
 * sizes the form to the content. The expand-all and collapse-all handlers walk diffDisplayGroups,
 * and window placement is restored on load and saved on closing under one key.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionDiffViewer : KryptonForm
    {
        /// <summary> Checks to identify whether the version details of config file are initialized or not</summary>
        public bool IsVersionHistoryInitialized { get; private set; }

        /// <summary>
        /// Maps each section key to the differences found in it; filled once by the constructor and
        /// read by BindDataToControls.
        /// </summary>
        private Dictionary<string, List<DifferenceDetails>> versionInfoDifferences;

        /// <summary> To maintain list of differences inside the base panel</summary>
        private List<DiffDisplayGroup> diffDisplayGroups = new List<DiffDisplayGroup>();

        /// <summary>
        /// Used for both client dimensions and the minimum width, so the form opens as an 800 by
        /// 800 square.
        /// </summary>
        private const int DefaultFormSize = 800;

        private IContainer components = null;
        private StatusStrip footerStatus;
        private ToolStripStatusLabel footerStatusLabel;
        private KryptonHeader collapseAll;
        private KryptonHeader expandAll;
        private KryptonPanel backPanel;

        /// <summary>
        /// Constructor to render the VersionDiffViewer
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="configFile"></param>
        /// <param name="version1"></param>
        /// <param name="version2"></param>
        /// <param name="binarySettingsManager">binaryCategories</param>
        public VersionDiffViewer(string rootPath, string configFile, int version1, int version2, BinarySettings.Manager binarySettingsManager = null)
        {
            try
            {
                // Compare the differences between the two versions
                versionInfoDifferences = VersionComparerManager.CompareConfigFileVersions(rootPath, configFile, version1, version2, binarySettingsManager);
                // An empty result means there is nothing to show, so the form is left without
                // controls and the flag stays false.
                if (versionInfoDifferences.Count == 0)
                {
                    MessageBox.Show("Selected versions are identical", "Compare Versions", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                InitializeComponent();
                Text = string.Format("{0} - Comparison of Versions {1} and {2}", Path.GetFileName(configFile), version1, version2);
                BindDataToControls();

                Load += delegate (object _, EventArgs __)
                {
                    WindowSettings.Load(this, "VersionDifference", true);
                };

                FormClosing += delegate (object _, FormClosingEventArgs __)
                {
                    WindowSettings.Save(this, "VersionDifference");
                };
                // Set last, so any exception above leaves it false and the caller does not show
                // the form.
                IsVersionHistoryInitialized = true;
            }
            catch (Exception ex)
            {
                // The failure is logged and reported here rather than rethrown, and the half-built
                // form stays uninitialized.
                VersioningLogger.Log("Exception while comparing the selected versions of " + configFile + " file : " + ex.Message);
                MessageBox.Show("Failed to compare selected versions", "Compare Versions", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

       

        /// <summary>
        /// Binds controls to data to get the differences
        /// </summary>
        private void BindDataToControls()
        {
            SuspendLayout();

            foreach (var item in versionInfoDifferences)
            {

                DiffDisplayGroup diffDisplayGroup = new DiffDisplayGroup(backPanel, VersionComparerManager.GetSectionNameToDisplay(item.Key));

                // The switch-view button is added for an Import/Export section holding exactly one
                // difference, or for a Profile Cleanup section with any count; it is bound to the
                // first difference.
                if ((item.Value.Count == 1 && item.Key == "Import/Export") || item.Key == "Profile Cleanup")
                {
                    diffDisplayGroup.AddSwitchViewButton(SwitchViewButton_Click, item.Value[0]);

                }
                diffDisplayGroups.Add(diffDisplayGroup);
                foreach (var diff in item.Value)
                {
                    VersionComparerManager.RenderContent(item.Key, diff, diffDisplayGroup);
                }



                // The group's height is derived from the form's client width at this point, before
                // any saved window size is loaded.
                diffDisplayGroup.SetPreferredHeight(ClientSize.Width);



                diffDisplayGroup.BringToFront();
            }



            // With a single section there is nothing to expand or collapse in bulk, so the group's
            // own button and both header controls are hidden; otherwise the handlers are attached
            // only here.
            if (diffDisplayGroups.Count == 1)
            {
                diffDisplayGroups[0].HideCollapseButton();
                collapseAll.Visible = false;
                expandAll.Visible = false;
            }
            else
            {
                collapseAll.Click += new EventHandler(CollapseAll_Click);
                expandAll.Click += new EventHandler(ExpandAll_Click);
            }

            // Counts sections, not individual differences: three sections holding ten differences
            // show "3 Items".
            footerStatusLabel.Text = string.Format("{0} Items", versionInfoDifferences.Count);

            // Sizes the form to its content: the bottom of the control at index 0 in backPanel,
            // plus the footer height, plus a 50-pixel margin, e.g. 610 + 22 + 50 = 682.
            Height = (backPanel.Controls[0].Bottom + footerStatus.Height) + 50;
            // Caps the height at that content height while keeping the screen-wide width limit
            // from InitializeComponent, so the form can shrink but not grow taller than its diff
            // content.
            MaximumSize = new Size(MaximumSize.Width, Height);
            ResumeLayout(false);
        }

        /// <summary>
        /// To switch between original and effective settings on clicking <compare Effective/original settings> button
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event args</param>
        private void SwitchViewButton_Click(object sender, EventArgs e)
        {
            ButtonSpecHeaderGroup buttonSpecHeaderGroup = sender as ButtonSpecHeaderGroup;
            string group = string.Empty;
            try
            {
                // Strips the prefix for use in messages, e.g. "Compare effective settings" becomes
                // "effective settings".
                group = buttonSpecHeaderGroup.Text.Replace("Compare ", "");
                // The button's Tag carries the target display group and both the original and
                // effective settings to render.
                EffectiveConfigurationDetails effectiveConfigurationDetails = buttonSpecHeaderGroup.Tag as EffectiveConfigurationDetails;
                DiffDisplayGroup diffDisplayGroup = effectiveConfigurationDetails.DisplayGroup;
                diffDisplayGroup.RtfLeft.Clear();
                diffDisplayGroup.RtfRight.Clear();

                // The button text doubles as the toggle state: it names the view that the next
                // click will switch to.
                if (buttonSpecHeaderGroup.Text == "Compare effective settings")
                {
                    VersionComparerManager.RenderContent(effectiveConfigurationDetails.Key, effectiveConfigurationDetails.EffectiveSettings, diffDisplayGroup);
                    buttonSpecHeaderGroup.Text = "Compare original settings";
                }
                else
                {
                    VersionComparerManager.RenderContent(effectiveConfigurationDetails.Key, effectiveConfigurationDetails.OriginalSettings, diffDisplayGroup);
                    buttonSpecHeaderGroup.Text = "Compare effective settings";
                }
            }
            catch (Exception ex)
            {
                VersioningLogger.Log("Exception while comparing the " + group + " : " + ex.Message);
                MessageBox.Show(string.Format("Failed to compare {0}", group), "Compare Versions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any failure while switching ends the whole comparison by closing the form.
                Close();
            }
        }


        /// <summary>
        /// Close Version Diff Viewer on press Esc
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks Escape as handled, so it goes no further.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Expands the all strips.
        /// </summary>
        /// <param name="sender">The invoker</param>
        /// <param name="e">Event arguments.</param>
        private void ExpandAll_Click(object sender, EventArgs e)
        {
            // Suspending layout around the loop lets the panel lay out all groups in one pass when
            // layout resumes, instead of once per group.
            backPanel.SuspendLayout();
            foreach (DiffDisplayGroup diffDisplayGroup in diffDisplayGroups)
            {
                diffDisplayGroup.ExpandGroup();
            }
            backPanel.PerformLayout();
            backPanel.ResumeLayout();
        }

        /// <summary>
        /// Collapses all strips.
        /// </summary>
        /// <param name="sender">The invoker</param>
        /// <param name="e">Event arguments.</param>
        private void CollapseAll_Click(object sender, EventArgs e)
        {
            backPanel.SuspendLayout();
            foreach (DiffDisplayGroup diffDisplayGroup in diffDisplayGroups)
            {
                diffDisplayGroup.CollapseGroup();
            }
            backPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            backPanel = new KryptonPanel();
            footerStatus = new StatusStrip();
            footerStatusLabel = new ToolStripStatusLabel();
            collapseAll = new KryptonHeader();
            expandAll = new KryptonHeader();
            Controls.Add(backPanel);
            Controls.Add(footerStatus);

            // Collapse all header
            ButtonSpecHeaderGroup collapseAllButtonSpec = new ButtonSpecHeaderGroup
            {
                Type = PaletteButtonSpecStyle.ArrowUp,
                Text = "Collapse All",
                Checked = ButtonCheckState.NotCheckButton,
                Style = PaletteButtonStyle.BreadCrumb
            };
            collapseAll.Values.Description = "";
            collapseAll.Values.Heading = "";
            collapseAll.Values.Image = null;
            collapseAll.ButtonSpecs.Add(collapseAllButtonSpec);
            ToolStripControlHost collapseAllHost = new ToolStripControlHost(collapseAll);
            collapseAllHost.Margin = new Padding(2, 3, 0, 2);

            // Expand all header
            ButtonSpecHeaderGroup expandAllButtonSpec = new ButtonSpecHeaderGroup
            {
                Type = PaletteButtonSpecStyle.ArrowDown,
                Text = "Expand All",
                Checked = ButtonCheckState.NotCheckButton,
                Style = PaletteButtonStyle.BreadCrumb
            };
            expandAll.Values.Description = "";
            expandAll.Values.Heading = "";
            expandAll.Values.Image = null;
            expandAll.ButtonSpecs.Add(expandAllButtonSpec);
            ToolStripControlHost expandAllHost = new ToolStripControlHost(expandAll);
            expandAllHost.Margin = new Padding(2, 3, 0, 2);

            // Footer status
            footerStatus.Dock = DockStyle.Bottom;
            footerStatus.TabStop = false;
            footerStatus.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            footerStatus.Items.AddRange(new ToolStripItem[] { collapseAllHost, expandAllHost, footerStatusLabel });
            footerStatus.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;

            // Back panel
            backPanel.AutoScroll = true;
            backPanel.Location = new Point(0, 0);
            backPanel.Size = Size;
            backPanel.Dock = DockStyle.Fill;
            backPanel.Padding = new Padding(3);

            footerStatusLabel.Alignment = ToolStripItemAlignment.Right;

            // Form
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(DefaultFormSize, DefaultFormSize);
            MinimumSize = new Size(DefaultFormSize, 120);
            MaximumSize = new Size(Screen.FromControl(this).WorkingArea.Width, Screen.FromControl(this).WorkingArea.Height);
            Name = "VersionDiffViewer";
            Text = "VersionDiffViewer";
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
            ControlBox = true;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            AllowFormChrome = false;
            ResumeLayout(false);
        }

    }
}

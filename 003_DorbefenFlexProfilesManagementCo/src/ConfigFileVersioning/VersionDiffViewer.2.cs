/*
 * Shows a dialog comparing two stored versions of a config file, one collapsible group per
 * differing section. The constructor asks VersionComparerManager for the differences and stops
 * early if there are none or the comparison throws, leaving IsVersionHistoryInitialized false.
 * Otherwise it builds the controls, then BindDataToControls renders each section into a
 * DiffDisplayGroup and sizes the form to its content. Some sections get a button that toggles
 * between effective and original settings. Expand All and Collapse All act on every group at once.
 */
using ComponentFactory.Krypton.Toolkit;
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
        /// <summary>
        /// Section key mapped to that section's differences; each entry becomes one display group.
        /// </summary>
        private readonly Dictionary<string, List<DifferenceDetails>> versionInfoDifferences;
        /// <summary>
        /// Used for both client width and height, and as the minimum width.
        /// </summary>
        private const int DefaultFormSize = 800;

        /// <summary>
        /// Set true only when the comparison found differences and the form was fully built;
        /// callers check it before showing the dialog.
        /// </summary>
        public bool IsVersionHistoryInitialized { get; private set; }

        /// <summary>
        /// Kept so Expand All and Collapse All can reach every group.
        /// </summary>
        private List<DiffDisplayGroup> diffDisplayGroups = new List<DiffDisplayGroup>();

        public VersionDiffViewer(string rootPath, string configFile, int version1, int version2)
        {
            try
            {
                this.versionInfoDifferences = VersionComparerManager.CompareConfigFileVersions(rootPath, configFile, version1, version2);

                // With no differences, InitializeComponent is never called and the flag stays
                // false, so the form is never shown.
                if (this.versionInfoDifferences.Count == 0)
                {
                    MessageBox.Show("Selected versions are identical", "Compare Versions",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                InitializeComponent();

                this.Text = string.Format("{0} - Comparison of Versions {1} and {2}", Path.GetFileName(configFile), version1, version2);

                BindDataToControls();

                // Window placement is stored under the "VersionDifference" key: restored on Load
                // and saved on FormClosing.
                this.Load += delegate { WindowSettings.Load(this, "VersionDifference", true); };
                this.FormClosing += delegate { WindowSettings.Save(this, "VersionDifference"); };

                this.IsVersionHistoryInitialized = true;
            }
            catch (Exception exp)
            {
                VersioningLogger.Log("Exception while comparing the selected versions of " + configFile + " file : " + exp.Message);
                MessageBox.Show("Failed to compare selected versions", "Compare Versions",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BindDataToControls()
        {
            this.SuspendLayout();
            foreach (var section in this.versionInfoDifferences)
            {
                var diffDisplayGroup = new DiffDisplayGroup(this.backPanel, VersionComparerManager.GetSectionNameToDisplay(section.Key));

                // Only an "Import/Export" section with exactly one difference, or any "Profile
                // Cleanup" section, gets the toggle button, which receives the section's first
                // difference.
                if ((section.Value.Count == 1 && section.Key == "Import/Export")
                    || section.Key == "Profile Cleanup")
                {
                    diffDisplayGroup.AddSwitchViewButton(this.SwitchViewButton_Click, section.Value[0]);
                }

                this.diffDisplayGroups.Add(diffDisplayGroup);

                foreach (var diffDetail in section.Value)
                {
                    VersionComparerManager.RenderContent(section.Key, diffDetail, diffDisplayGroup);
                }
                // Group height is computed from the client width, so text wrapping matches the
                // form's width.
                diffDisplayGroup.SetPreferredHeight(this.ClientSize.Width);
                diffDisplayGroup.BringToFront();
            }

            // With a single group, collapsing it makes no sense, so its collapse button and both
            // bulk buttons are hidden and no click handlers are attached.
            if (this.diffDisplayGroups.Count == 1)
            {
                this.diffDisplayGroups[0].HideCollapseButton();
                this.collapseAll.Visible = false;
                this.expandAll.Visible = false;
            }
            else
            {
                this.collapseAll.Click += this.CollapseAll_Click;
                this.expandAll.Click += this.ExpandAll_Click;
            }
            // Counts sections, not individual differences: three differing sections give "3 Items"
            // however many lines each holds.
            this.footerStatusLabel.Text = string.Format("{0} Items", versionInfoDifferences.Count);

            //// Decide the form's height based on the content
            this.Height = this.backPanel.Controls[0].Bottom + this.footerStatus.Height + 50;
            // Caps the maximum height at the fitted height, so the user can shrink the form but
            // not stretch it taller than its content.
            this.MaximumSize = new Size(this.MaximumSize.Width, this.Height);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The button text acts as the toggle state: "Compare effective settings" renders the
        /// effective settings and relabels the button, and any other text renders the original
        /// settings.
        /// </summary>
        private void SwitchViewButton_Click(object sender, EventArgs e)
        {
            var kryptonButton = sender as ButtonSpecHeaderGroup;

            string leftFile = string.Empty;
            try
            {
                // Stripping "Compare " yields the subject used in the error message, e.g. "Compare
                // original settings" becomes "original settings".
                leftFile = kryptonButton.Text.Replace("Compare ", "");

                var details = kryptonButton.Tag as EffectiveConfigurationDetails;

                var displayGroup = details.DisplayGroup;

                // Both panes are cleared first so the new rendering replaces the old one instead
                // of being appended to it.
                displayGroup.RtfLeft.Clear();
                displayGroup.RtfRight.Clear();

                if (kryptonButton.Text == "Compare effective settings")
                {
                    VersionComparerManager.RenderContent(details.Key, details.EffectiveSettings, displayGroup);
                    kryptonButton.Text = "Compare original settings";
                }
                else
                {
                    VersionComparerManager.RenderContent(details.Key, details.OriginalSettings, displayGroup);
                    kryptonButton.Text = "Compare effective settings";
                }
            }
            catch (Exception exp)
            {
                VersioningLogger.Log("Exception while comparing the " + leftFile + " : " + exp.Message);
                MessageBox.Show(string.Format("Failed to compare {0}", leftFile), "Compare Versions",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed toggle closes the whole dialog rather than leaving half-cleared panes.
                this.Close();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Works because KeyPreview is set, so Escape reaches the form even when a child
            // control has focus.
            if (keyData == Keys.Escape)
            {
                // close the dialog
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void ExpandAll_Click(object sender, EventArgs e)
        {
            this.backPanel.SuspendLayout();
            foreach (var group in this.diffDisplayGroups)
            {
                group.ExpandGroup();
            }
            // Layout is suspended while every group changes, then one explicit layout pass runs
            // before resuming.
            this.backPanel.PerformLayout();
            this.backPanel.ResumeLayout();
        }

        private void CollapseAll_Click(object sender, EventArgs e)
        {
            this.backPanel.SuspendLayout();
            foreach (var group in this.diffDisplayGroups)
            {
                group.CollapseGroup();
            }
            this.backPanel.ResumeLayout(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip footerStatus;
        private System.Windows.Forms.ToolStripStatusLabel footerStatusLabel;
        private KryptonHeader collapseAll;
        private KryptonHeader expandAll;
        private KryptonPanel backPanel;

        /// <summary>
        /// The collapse and expand headers sit inside the status strip through
        /// ToolStripControlHost, next to the right-aligned item count. The maximum size starts at
        /// the screen's working area, and BindDataToControls later lowers the height cap.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // backpanel
            //
            this.backPanel = new KryptonPanel();

            //
            // footstatus
            //
            this.footerStatus = new System.Windows.Forms.StatusStrip();
            this.footerStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();

            //
            //collapseall
            //
            this.collapseAll = new KryptonHeader();
            var toolStripControlHost1 = new System.Windows.Forms.ToolStripControlHost(this.collapseAll);
            toolStripControlHost1.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);

            //
            //expandall
            //
            this.expandAll = new KryptonHeader();
            var toolStripControlHost2 = new ToolStripControlHost(this.expandAll);
            toolStripControlHost2.Margin = new Padding(2, 3, 0, 2);

            // 
            // versionDiffPanel
            // 
            this.Controls.Add(this.backPanel);

            // 
            // versionDiffStatusStrip
            //  
            this.footerStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerStatus.TabStop = false;
            this.footerStatus.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.footerStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    toolStripControlHost1,
                    toolStripControlHost2,
                    this.footerStatusLabel });
            this.footerStatus.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.Controls.Add(this.footerStatus);

            // 
            // backPanel
            //  
            this.backPanel.AutoScroll = true;
            this.backPanel.Location = new System.Drawing.Point(0, 0);
            this.backPanel.Size = this.Size;
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backPanel.Padding = new System.Windows.Forms.Padding(3);

            //
            // Collapse all button
            // 

            var collapseAllButton = new ButtonSpecHeaderGroup()
            {
                Type = PaletteButtonSpecStyle.ArrowUp,
                Text = "Collapse All",
                Checked = ButtonCheckState.NotCheckButton,
                Style = PaletteButtonStyle.BreadCrumb // Making the buttons appear as links
            };
            this.collapseAll.Values.Description = "";
            this.collapseAll.Values.Heading = "";
            this.collapseAll.Values.Image = null;
            this.collapseAll.ButtonSpecs.Add(collapseAllButton);

            //
            // Expand all button
            // 
            var expandAllButton = new ButtonSpecHeaderGroup()
            {
                Type = PaletteButtonSpecStyle.ArrowDown,
                Text = "Expand All",
                Checked = ButtonCheckState.NotCheckButton,
                Style = PaletteButtonStyle.BreadCrumb // Making the buttons appear as links
            };
            this.expandAll.Values.Description = "";
            this.expandAll.Values.Heading = "";
            this.expandAll.Values.Image = null;
            this.expandAll.ButtonSpecs.Add(expandAllButton);

            // 
            // FooterStatusLabel
            //
            this.footerStatusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            //
            //Version Diff window
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(DefaultFormSize, DefaultFormSize);
            this.MinimumSize = new Size(DefaultFormSize, 120);
            this.MaximumSize = new Size(Screen.FromControl(this).WorkingArea.Width, Screen.FromControl(this).WorkingArea.Height);
            this.Name = "VersionDiffViewer";
            this.Text = "VersionDiffViewer";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.StartPosition = FormStartPosition.CenterParent;
            this.KeyPreview = true;
            this.ControlBox = true;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.AllowFormChrome = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Builds one collapsible comparison panel per setting: a header group holding a split container
 * with two read-only rich text boxes, one for each version. The constructor wires an arrow button
 * that collapses the group. AddSwitchViewButton adds a second header button that is enabled only
 * when effective and original content differ. ArrowUpDownClick then keeps that button's enabled
 * state and tooltip in step with collapsing. Callers fill RtfLeft and RtfRight, then call
 * SetPreferredHeight so the group fits the taller of the two texts.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using Dorbefen.FlexProfiles.AdmX.Controls;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// Payload stored in the switch button's Tag, so the click handler receives both content sets,
    /// the owning panel and the group title as a key.
    /// </summary>
    internal class EffectiveConfigurationDetails
    {
       public DifferenceDetails OriginalSettings;
       public DifferenceDetails EffectiveSettings;
       public DiffDisplayGroup DisplayGroup;
       public string Key;
    }

    public class DiffDisplayGroup
    {
        /// <summary>
        /// Exposed so callers can write each version's text into its own side.
        /// </summary>
        public RtfDifference.ModernRichTextBox RtfLeft => rtfLeft;

        public RtfDifference.ModernRichTextBox RtfRight => rtfRight;

        private readonly KryptonHeaderGroup group;
        private readonly RtfDifference.ModernRichTextBox rtfLeft;
        private readonly KryptonSplitContainer splitContainer;
        private readonly RtfDifference.ModernRichTextBox rtfRight;
        /// <summary>
        /// Set by AddSwitchViewButton; tells ArrowUpDownClick whether the switch button may be
        /// re-enabled when the group state changes.
        /// </summary>
        private bool defaultSwitchButtonState;
        /// <summary>
        /// Explanation of why the switch is disabled; ArrowUpDownClick restores it as the tooltip.
        /// </summary>
        private string expandToolTipText;
        private const string toolTipIdenticalSettings = "Effective settings are identical";
        private const string toolTipCollapsedSettings = "Enabled upon expansion";
        private const string toolTipEitherRtfEmptySettings = "Cannot compare because one of the versions is empty";
        private const string toolTipEffectiveEqualsOriginal = "Original and effective settings are identical for both versions";

        public DiffDisplayGroup(Control parent, string title)
        {
            rtfLeft = new RtfDifference.ModernRichTextBox
            {
                Dock = DockStyle.Fill,
                ScrollBars = RichTextBoxScrollBars.Horizontal,
                TabStop = false,
                WordWrap = false,
                ReadOnly = true,
                DetectUrls = false,
                BackColor = Color.White,
                Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, 0),
            };

            rtfRight = new RtfDifference.ModernRichTextBox
            {
                Dock = DockStyle.Fill,
                ScrollBars = RichTextBoxScrollBars.Horizontal,
                TabStop = false,
                WordWrap = false,
                ReadOnly = true,
                DetectUrls = false,
                BackColor = Color.White,
                Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, 0)
            };

            splitContainer = new KryptonSplitContainer
            {
                TabStop = false,
                Dock = DockStyle.Top,
                SplitterIncrement = 10
            };
            // Splits at half of the container's width as it is now, before docking into the group
            // resizes it.
            splitContainer.SplitterDistance = splitContainer.Width / 2;
            splitContainer.Panel1.Controls.Add(rtfLeft);
            splitContainer.Panel2.Controls.Add(rtfRight);

            group = new KryptonHeaderGroup
            {
                TabStop = false,
                Text = title,
                AutoSize = true,
                CollapseTarget = HeaderGroupCollapsedTarget.CollapsedToPrimary,
                Dock = DockStyle.Top,
                HeaderVisibleSecondary = false,
                HeaderStylePrimary = HeaderStyle.DockInactive,
            };

            var headerButtonslegacyWBig = new ButtonSpecHeaderGroup
            {
                Edge = PaletteRelativeEdgeAlign.Inherit,
                Type = PaletteButtonSpecStyle.ArrowUp,
                UniqueName = "arrowUpButton"
            };

            headerButtonslegacyWBig.Click += (sender, args) => ArrowUpDownClick();

            // Covers Type changes made in code by CollapseGroup and ExpandGroup, so the switch
            // button is refreshed even without a click.
            headerButtonslegacyWBig.ButtonSpecPropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(headerButtonslegacyWBig.Type))
                {
                    ArrowUpDownClick();
                }
            };

            group.ButtonSpecs.Add(headerButtonslegacyWBig);
            group.Panel.Padding = new Padding(3, 3, 3, 4);
            group.Panel.Controls.Add(splitContainer);
            group.ValuesPrimary.Image = null;
            group.ToolTipManager.ShowInterval = 10;
            parent.Controls.Add(group);
        }

        /// <summary>
        /// Does nothing until AddSwitchViewButton has added "switchButton". While the group reports
        /// not collapsed, the switch is disabled with the "Enabled upon expansion" tooltip.
        /// Otherwise it is re-enabled if its default state was enabled, or else it gets back its
        /// saved reason tooltip.
        /// </summary>
        private void ArrowUpDownClick()
        {
            var switchButton = group.ButtonSpecs["switchButton"];
            if (switchButton is null)
            {
                return;
            }
            if (!group.Collapsed)
            {
                switchButton.Enabled = ButtonEnabled.False;
                switchButton.ToolTipBody = toolTipCollapsedSettings;
                group.AllowButtonSpecToolTips = true;
            }
            else if (defaultSwitchButtonState)
            {
                switchButton.Enabled = ButtonEnabled.True;
                group.AllowButtonSpecToolTips = false;
            }
            else
            {
                switchButton.ToolTipBody = expandToolTipText;
            }
        }

        public void AddSwitchViewButton(EventHandler eventHandler, DifferenceDetails originalDifferenceDetails)
        {
            // Works out the effective version of both sides, so it can be compared with the
            // original lines below.
            DifferenceDetails effectiveDifferenceDetails = VersionComparerManager.GetEffectiveContent(originalDifferenceDetails);

            // True when either version's effective lines differ from its original lines.
            bool isEffectiveSettingsDifferent =
                !originalDifferenceDetails.value1.SequenceEqual(effectiveDifferenceDetails.value1) ||
                !originalDifferenceDetails.value2.SequenceEqual(effectiveDifferenceDetails.value2);
            // Compares the two versions' effective contents with each other.
            bool areOriginalSettingsDifferent = !effectiveDifferenceDetails.value1.SequenceEqual(effectiveDifferenceDetails.value2);
            bool isEitherRtfEmpty = originalDifferenceDetails.value1.Count == 0 || originalDifferenceDetails.value2.Count == 0;

            var headerButtonsNotCollapsed = new ButtonSpecHeaderGroup
            {
                Edge = PaletteRelativeEdgeAlign.Far,
                Text = "Compare effective settings",
                Checked = ButtonCheckState.NotCheckButton,
                UniqueName = "switchButton"
            };
            // The switch is live only when all three hold: effective differs from original, the
            // versions' effective contents differ, and neither side is empty.
            if (isEffectiveSettingsDifferent && areOriginalSettingsDifferent && !isEitherRtfEmpty)
            {
                defaultSwitchButtonState = true;
                group.AllowButtonSpecToolTips = false;
                headerButtonsNotCollapsed.Click += eventHandler;
                headerButtonsNotCollapsed.Tag = new EffectiveConfigurationDetails()
                {
                    OriginalSettings = originalDifferenceDetails,
                    EffectiveSettings = effectiveDifferenceDetails,
                    DisplayGroup = this,
                    Key = group.Text
                };
            }
            else
            {
                headerButtonsNotCollapsed.Enabled = ButtonEnabled.False;
                // Picks the first reason that applies, with empty input checked first. For
                // example, an empty left side gives the "one of the versions is empty" text even
                // if the other checks would also fail.
                expandToolTipText = isEitherRtfEmpty ?
                    toolTipEitherRtfEmptySettings :
                    !isEffectiveSettingsDifferent ? toolTipEffectiveEqualsOriginal :
                    !areOriginalSettingsDifferent ? toolTipIdenticalSettings : string.Empty;
                headerButtonsNotCollapsed.ToolTipBody = expandToolTipText;
                defaultSwitchButtonState = false;
                group.AllowButtonSpecToolTips = true;
            }

            group.ButtonSpecs.Add(headerButtonsNotCollapsed);
        }

        public void BringToFront()
        {
            group.BringToFront();
        }

        private bool ContainsSpecialCharacters(RtfDifference.ModernRichTextBox rtf)
        {
            if (rtf.Text == "")
            {
                return false;
            }
            // Matches any character outside 7-bit ASCII, except U+2007 (figure space) and U+200B
            // (zero-width space).
            return System.Text.RegularExpressions.Regex.IsMatch(rtf.Text, @"[^\x00-\x7F\u2007\u200B]");
        }

        public void SetPreferredHeight(int clientSizeWidth)
        {
            // Height is measured at the current width with no height limit, and width with no
            // width limit; the larger value of the two boxes wins each time.
            int maxHeight = Math.Max(
                rtfLeft.GetPreferredSize(new Size(rtfLeft.Width, int.MaxValue)).Height,
                rtfRight.GetPreferredSize(new Size(rtfRight.Width, int.MaxValue)).Height);

            int maxWidth = Math.Max(
                rtfLeft.GetPreferredSize(new Size(int.MaxValue, rtfLeft.Height)).Width,
                rtfRight.GetPreferredSize(new Size(int.MaxValue, rtfRight.Height)).Width);

            if (ContainsSpecialCharacters(rtfLeft) || ContainsSpecialCharacters(rtfRight))
            {
                // Adds 20 pixels when either side holds characters outside that range.
                maxHeight += 20;
            }
            // If the widest text fits in half the client width less 20, no horizontal scroll bar
            // is needed, so its height is removed. For example, client width 1000 gives a limit of
            // 480, so a width of 400 subtracts the scroll bar height.
            maxHeight = maxWidth < clientSizeWidth / 2 - 20 ? maxHeight - SystemInformation.HorizontalScrollBarHeight : maxHeight;
            group.Height = splitContainer.Height = maxHeight;
        }

        public void HideCollapseButton()
        {
            // Relies on the "arrowUpButton" added in the constructor.
            group.ButtonSpecs["arrowUpButton"].Visible = false;
        }

        /// <summary>
        /// Setting the arrow Type raises ButtonSpecPropertyChanged, which runs ArrowUpDownClick
        /// before Collapsed changes.
        /// </summary>
        public void CollapseGroup()
        {
            ((ButtonSpecAny)group.ButtonSpecs["arrowUpButton"]).Type = PaletteButtonSpecStyle.ArrowDown;
            group.Collapsed = true;
        }

        public void ExpandGroup()
        {
            ((ButtonSpecAny)group.ButtonSpecs["arrowUpButton"]).Type = PaletteButtonSpecStyle.ArrowUp;
            group.Collapsed = false;
        }
    }
}

/*
 * Builds and drives a modal editor for one triggered task setting, and converts between its
 * controls and the attributes of the setting's XML element. The constructor creates every control
 * in a fixed order and records the layout height after each action's control group; the
 * SelectedIndexChanged handlers of the two combo boxes then show only the group that matches the
 * selection and place the message panel below it. LoadUemTypeSpecificAttributes fills the controls
 * from the element, and SaveUemTypeSpecificAttributes validates them and writes them back, failing
 * on the first invalid field. The static GetSearchFields, GetSearchValues, GetTypeForTelemetry and
 * IsValidSetting methods work on the XML alone, with no dialog instance. All of these share the
 * same codes: one letter per trigger, and an action string made of a prefix letter plus, for
 * refreshes, a decimal bit mask.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Modal dialog class, containing the available configuration items for
    /// "Triggered Task" UEM Settings.
    /// </summary>
    /// <seealso cref="UemSettingsDialog" />
    internal class TriggeredTaskDialog : UemSettingsDialog
    {
        /// <summary>
        /// Message controls are assigned in InitializeMessageControls rather than in the
        /// constructor body, so unlike the fields below they cannot be readonly.
        /// </summary>
        private KryptonPanel messagePanel;
        private KryptonTextBox textCaption;
        private KryptonTextBox textMessage;
        private KryptonCheckBox cbAutoClose;
        private KryptonTextBox textTimeout;
        private KryptonLabel labelTimeout;
        private KryptonCheckBox cbAllowUserClose;
        private KryptonCheckBox cbMessage;

        private readonly KryptonComboBox comboTrigger;
        private readonly KryptonCheckBox cbOnlyIfIpChanged;
        private readonly KryptonLabel labelRunEvery;
        private readonly KryptonTextBox textInterval;
        private readonly KryptonLabel labelMinutes1;
        private readonly KryptonCheckBox cbUseOffset;
        private readonly KryptonTextBox textOffset;
        private readonly KryptonLabel labelMinutes2;
        private readonly KryptonComboBox comboTask;
        private readonly KryptonTextBox textCustomCommand;
        private readonly KryptonTextBox textArguments;
        private readonly KryptonLabel labelRefresh;
        private readonly KryptonCheckBox cbADMX;
        private readonly KryptonCheckBox cbFTA;
        private readonly KryptonCheckBox cbHorizonView;
        private readonly KryptonCheckBox cbPrinters;
        private readonly KryptonCheckBox cbShortcuts;
        private readonly KryptonCheckBox cbEnvVars;
        private readonly KryptonCheckBox cbDrives;
        private readonly KryptonCheckBox cbApplicationBlocking;
        private readonly KryptonCheckBox cbTriggeredTasks;
        private readonly KryptonCheckBox cbPrivilegeElevation;
        private readonly KryptonLabel labelComputerRefresh;
        private readonly KryptonCheckBox cbComputerADMX;
        private readonly KryptonCheckBox cbComputerHorizonView;
        private readonly KryptonCheckBox cbComputerEnvVars;

        /// <summary>
        /// Maps each stored trigger code to its display text; GetSearchValues uses it to turn the
        /// "t" attribute into a readable trigger name.
        /// </summary>
        private static Dictionary<string, string> TriggerTypes = new Dictionary<string, string>()
        {
            { "l", "Workstation locked" },
            { "u", "Workstation unlocked" },
            { "d", "Session disconnected" },
            { "c", "Session reconnected" },
            { "a", "App Volumes logon-time apps delivered" },
            { "s", "Schedule" }
        };

        /// <summary>
        /// Each trigger index holds the value returned by comboTrigger.Items.Add, so it stays
        /// correct if items are added in a different order.
        /// </summary>
        private readonly int IndexTriggerLock;
        private readonly int IndexTriggerUnlock;
        private readonly int IndexTriggerDisconnect;
        private readonly int IndexTriggerReconnect;
        private readonly int IndexTriggerAppVolumes;
        private readonly int IndexTriggerSchedule;

        /// <summary>
        /// Maps each stored trigger code to its comboTrigger index; it is built in the constructor
        /// because the indexes are only known once the items have been added.
        /// </summary>
        private readonly Dictionary<string, int> TriggerMap;

        /// <summary>
        /// Entry i names the refresh type for bit 1 &lt;&lt; i of a refresh mask, and HandleRefresh
        /// depends on that. Entries 0 to 9 match the user refresh bits 1 to 512, and entries 10 to
        /// 12 match the computer refresh bits 1024, 2048 and 4096, in the same order as the
        /// checkboxes in LoadUemTypeSpecificAttributes.
        /// </summary>
        private static string[] RefreshTypes = new[]
        {
            "File Type Associations",
            "Shortcuts",
            "Printer Mappings",
            "ADMX-based Settings",
            "Environment Variables",
            "Drive Mappings",
            "Horizon Smart Policies",
            "Application Blocking Settings",
            "Triggered Task Settings",
            "Privilege Elevation Settings",
            "Horizon Smart Policies",
            "ADMX-based Settings",
            "Environment Variables"
        };

        /// <summary>
        /// Action indexes come from comboTask.Items.Add and also index groupHeight, so they must
        /// stay in the range 0 to 4.
        /// </summary>
        private readonly int IndexTaskDirectFlexRefresh;
        private readonly int IndexTaskUserEnvironmentRefresh;
        private readonly int IndexTaskComputerEnvironmentRefresh;
        private readonly int IndexTaskRunCustomCommand;
        private readonly int IndexTaskDisplayMessage;

        /// <summary>
        /// These constants are the keys of the search dictionary; several also serve as the visible
        /// checkbox text, so each search key matches the label the user sees.
        /// </summary>
        private const string SearchFieldTrigger = "Trigger";
        private const string SearchFieldIfIpChange = "Only applies if IP has changed since workstation was locked";
        private const string SearchFieldIfEndpointIpChange = "Only applies if endpoint IP has changed since session was disconnected";
        private const string SearchFieldScheduleConfiguration = "Schedule-related settings";
        private const string SearchFieldAction = "Action";
        private const string SearchFieldRefresh = "Refresh";
        private const string SearchFieldCommand = "Command";
        private const string SearchFieldArguments = "Arguments";
        private const string SearchFieldMessageCaption = "Caption";
        private const string SearchFieldMessage = "Message";
        private const string SearchFieldMessageAutoDismiss = "Close message automatically";
        private const string SearchFieldMessageUserDismiss = "Also allow user to dismiss message";

        /// <summary>
        /// Connected to textCustomCommand at the end of the constructor, so that edits to the
        /// command path mark the dialog as dirty.
        /// </summary>
        private readonly ProgramFiles32on64Helper pf32on64Helper = new ProgramFiles32on64Helper();
        /// <summary>
        /// Each list holds the controls of one action's group, sliced from the parent's control
        /// collection right after they are created, so a whole group can be shown or hidden in one
        /// call.
        /// </summary>
        private readonly List<Control> CustomCommandControls = new List<Control>();
        private readonly List<Control> UserEnvironmentRefreshControls = new List<Control>();
        private readonly List<Control> ComputerEnvironmentRefreshControls = new List<Control>();
        /// <summary>
        /// Stores the layout height recorded after each action's group is built, one slot per
        /// comboTask item, so selecting an action can restore GroupHeight without recomputing the
        /// layout.
        /// </summary>
        private readonly int[] groupHeight = new int[5];

        /// <summary>
        /// Used only by the telemetry methods, to map a trigger code to an English name and to
        /// check names against that set.
        /// </summary>
        private static Dictionary<string, string> triggerMap = new Dictionary<string, string>
        {
            { "l", "Workstation locked" },
            { "u", "Workstation unlocked" },
            { "d", "Session disconnected" },
            { "c", "Session reconnected" },
            { "a", "App Volumes logon-time apps delivered" },
            { "s", "Schedule" }
        };

        /// <summary>
        /// The order of steps matters: the message controls are built first, then the trigger and
        /// schedule rows, then each action group, then the handlers, and the message panel is added
        /// last.
        /// </summary>
        internal TriggeredTaskDialog(string folder) : base(folder)
        {
            // initialize modal dialog
            Text = "Triggered Task";
            // Selects the XML setting type this dialog reads and writes through the base class.
            xmlType = "triggeredTask";

            // initialize messaging controls
            InitializeMessageControls();

            // create and configure combo box for initiation trigger
            comboTrigger = AddComboBox("comboTrigger", "Trigger:");
            // Widths pass through scaleHelper, so the layout follows the display scaling.
            comboTrigger.Width = scaleHelper.ScaleHorizontal(250);
            IndexTriggerLock = comboTrigger.Items.Add("Workstation locked");
            IndexTriggerUnlock = comboTrigger.Items.Add("Workstation unlocked");
            IndexTriggerDisconnect = comboTrigger.Items.Add("Session disconnected");
            IndexTriggerReconnect = comboTrigger.Items.Add("Session reconnected");
            IndexTriggerAppVolumes = comboTrigger.Items.Add("App Volumes logon-time apps delivered");
            IndexTriggerSchedule = comboTrigger.Items.Add("Schedule");

            TriggerMap = new Dictionary<string, int>()
            {
                { "l", IndexTriggerLock },
                { "u", IndexTriggerUnlock },
                { "d", IndexTriggerDisconnect },
                { "c", IndexTriggerReconnect },
                { "a", IndexTriggerAppVolumes },
                { "s", IndexTriggerSchedule }
            };

            // handle case where IP change checkbox only applies in certain
            // trigger situations, controlling its visibility and updating
            // the checkbox text to be context-specific.
            cbOnlyIfIpChanged = AddCheckbox("onlyIfIpChanged", "...");
            // Hidden until the unlock or reconnect trigger is selected; the handler on
            // comboTrigger also replaces the placeholder text.
            cbOnlyIfIpChanged.Visible = false;

            // for better left alignment of the schedule controls, allow it
            // to overlap with the IP change checkbox, which is hidden
            // unless relevant.
            AllowForOverlappingControls(1);
            // The schedule row shares vertical space with the hidden IP checkbox because of the
            // overlap allowed just above.
            labelRunEvery = AddLabel("labelRunEvery", "Run every:");

            textInterval = AddTextBox("textInterval", labelRunEvery);
            // The width is fixed and not anchored to the right, so these small number boxes keep
            // their size when the dialog is resized.
            textInterval.Width = 40;
            textInterval.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // A shared key filter from Utilities restricts what can be typed;
            // SaveUemTypeSpecificAttributes still validates the value.
            textInterval.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;

            labelMinutes1 = AddLabel("labelMinutes1", "minutes,", textInterval);

            // pass labelMinutes1 to AddCheckbox as 'to the right of'
            // control, to allow the schedule sub-items to overlap,
            // and so prevent odd left alignment of this checkbox.
            cbUseOffset = AddCheckbox("cbUseOffset", "With random delay of up to:", labelMinutes1);

            textOffset = AddTextBox("textOffset", cbUseOffset);
            textOffset.Width = 40;
            textOffset.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            textOffset.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
            // The checkbox follows whether the text parses as an integer: typing "10" checks it
            // and clearing the box unchecks it. "-3" also parses and checks it, but saving then
            // rejects the minus sign. LoadUemTypeSpecificAttributes relies on this handler to
            // restore the checkbox from the "offset" attribute alone.
            textOffset.TextChanged += (_, __) =>
            {
                // 'derive' whether the offset is used, using integer success
                // as a proxy for success
                cbUseOffset.Checked = int.TryParse(textOffset.Text, out int _);
            };
            // Clicking the checkbox on moves the focus to the delay box so a value can be typed at
            // once; clicking it off leaves the text as it is.
            cbUseOffset.Click += (_, __) =>
            {
                if (cbUseOffset.Checked)
                {
                    textOffset.Focus();
                }
            };

            labelMinutes2 = AddLabel("labelMinutes2", "minutes", textOffset);

            // The schedule row starts hidden and only appears when the Schedule trigger is
            // selected.
            HandleScheduleControlVisibility(false);

            // create and configure combo box for triggered task action
            comboTask = AddComboBox("comboTask", "Action:");
            comboTask.Width = scaleHelper.ScaleHorizontal(200);
            IndexTaskDirectFlexRefresh = comboTask.Items.Add("DirectFlex refresh");
            IndexTaskUserEnvironmentRefresh = comboTask.Items.Add("User Environment refresh");
            IndexTaskComputerEnvironmentRefresh = comboTask.Items.Add("Computer Environment refresh");
            IndexTaskRunCustomCommand = comboTask.Items.Add("Run custom command");
            IndexTaskDisplayMessage = comboTask.Items.Add("Display message");
            // Every group below is sliced from the end of this collection, so all of them must be
            // added to the same parent as comboTask.
            var controls = comboTask.Parent.Controls;

            // The refresh action with index 0 and the display message action have no controls of
            // their own, so both use the height recorded before any group is added.
            groupHeight[IndexTaskDirectFlexRefresh] =
                groupHeight[IndexTaskDisplayMessage] = GroupHeight;

            // create and configure controls for run custom command dependency
            textCustomCommand = AddBrowsableTextBox("textCustomCommand", "Command:", (sender, _) =>
            {
                // The file filter offers executables first and all files second.
                BrowseFile(sender, "Select the custom command", "Executables (*.exe)|*.exe|All Files (*.*)|*.*");
            });

            textArguments = AddTextBox("textArguments", "Arguments:");

            // Takes the last five controls added to the parent, which must be exactly the controls
            // created by the two calls above. If those helpers ever create a different number of
            // controls, this count has to change or the wrong controls will be shown and hidden.
            for (int last = controls.Count, first = last - 5; first < last; first++)
            {
                CustomCommandControls.Add(controls[first]);
            }
            // The group starts hidden, and its height is recorded while it is still laid out.
            ManageControlSetVisibility(CustomCommandControls, false);
            groupHeight[IndexTaskRunCustomCommand] = GroupHeight;

            // create and configure controls for user environment refresh dependency
            AllowForOverlappingControls(2);
            // Horizontal offset of the second checkbox column; each right-hand checkbox overlaps
            // its left-hand partner's row and is shifted by this amount.
            int TabWidth = scaleHelper.ScaleHorizontal(190);
            labelRefresh = AddLabel("labelRefresh", "Refresh:");

            cbADMX = AddCheckbox("cbADMX", "ADMX-based Settings", labelRefresh);
            // Left-hand checkboxes line up with comboTask rather than sitting after the label.
            cbADMX.Left = comboTask.Left;

            AllowForOverlappingControls(1);
            cbHorizonView = AddCheckbox("cbHorizonView", "Horizon Smart Policies");
            // Copying the top of cbADMX puts this checkbox on the same row, in the second column.
            cbHorizonView.Top = cbADMX.Top;
            cbHorizonView.Left = cbADMX.Left + TabWidth;

            cbApplicationBlocking = AddCheckbox("cbApplicationBlocking", "Application Blocking Settings");
            cbApplicationBlocking.Left = comboTask.Left;

            AllowForOverlappingControls(1);
            cbPrinters = AddCheckbox("cbPrinters", "Printer Mappings");
            cbPrinters.Top = cbApplicationBlocking.Top;
            cbPrinters.Left = cbApplicationBlocking.Left + TabWidth;

            cbDrives = AddCheckbox("cbDrives", "Drive Mappings");
            cbDrives.Left = cbADMX.Left;

            AllowForOverlappingControls(1);
            cbPrivilegeElevation = AddCheckbox("cbPrivilegeElevation", "Privilege Elevation Settings");
            cbPrivilegeElevation.Top = cbDrives.Top;
            cbPrivilegeElevation.Left = cbDrives.Left + TabWidth;

            cbEnvVars = AddCheckbox("cbEnvVars", "Environment Variables");
            cbEnvVars.Left = cbADMX.Left;

            AllowForOverlappingControls(1);
            cbShortcuts = AddCheckbox("cbShortcuts", "Shortcuts");
            cbShortcuts.Top = cbEnvVars.Top;
            cbShortcuts.Left = cbEnvVars.Left + TabWidth;

            cbFTA = AddCheckbox("cbFTA", "File Type Associations");
            cbFTA.Left = cbADMX.Left;

            AllowForOverlappingControls(1);
            cbTriggeredTasks = AddCheckbox("cbTriggeredTasks", "Triggered Task Settings");
            cbTriggeredTasks.Top = cbFTA.Top;
            cbTriggeredTasks.Left = cbFTA.Left + TabWidth;

            // Eleven controls make up the user refresh group: labelRefresh plus ten checkboxes.
            // This count must change whenever a checkbox is added or removed.
            for (int last = controls.Count, first = last - 11; first < last; first++)
            {
                UserEnvironmentRefreshControls.Add(controls[first]);
            }
            ManageControlSetVisibility(UserEnvironmentRefreshControls, false);
            groupHeight[IndexTaskUserEnvironmentRefresh] = GroupHeight;

            // create and configure controls for computer environment refresh dependency
            AllowForOverlappingControls(5);
            labelComputerRefresh = AddLabel("labelComputerRefresh", "Refresh:");

            cbComputerADMX = AddCheckbox("cbComputerADMX", "ADMX-based Settings", labelComputerRefresh);
            cbComputerADMX.Left = comboTask.Left;

            AllowForOverlappingControls(1);
            cbComputerEnvVars = AddCheckbox("cbComputerEnvVars", "Environment Variables");
            cbComputerEnvVars.Top = cbComputerADMX.Top;
            cbComputerEnvVars.Left = cbComputerADMX.Left + TabWidth;

            cbComputerHorizonView = AddCheckbox("cbComputerHorizonView", "Horizon Smart Policies");
            cbComputerHorizonView.Left = cbComputerADMX.Left;

            // Four controls make up the computer refresh group: the label plus three checkboxes.
            for (int last = controls.Count, first = last - 4; first < last; first++)
            {
                ComputerEnvironmentRefreshControls.Add(controls[first]);
            }
            ManageControlSetVisibility(ComputerEnvironmentRefreshControls, false);
            groupHeight[IndexTaskComputerEnvironmentRefresh] = GroupHeight;

            // The IP checkbox applies only to the unlock and reconnect triggers, and its text
            // changes to describe which IP is compared. For other triggers it is hidden but keeps
            // its checked state, which is still saved.
            comboTrigger.SelectedIndexChanged += (_, __) =>
            {
                // handle IP change checkbox
                cbOnlyIfIpChanged.Visible =
                    comboTrigger.SelectedIndex == IndexTriggerUnlock ||
                    comboTrigger.SelectedIndex == IndexTriggerReconnect;
                if (comboTrigger.SelectedIndex == IndexTriggerUnlock)
                {
                    cbOnlyIfIpChanged.Text =
                        SearchFieldIfIpChange;
                }
                else if (comboTrigger.SelectedIndex == IndexTriggerReconnect)
                {
                    cbOnlyIfIpChanged.Text =
                        SearchFieldIfEndpointIpChange;
                }

                // handle schedule-related control visibility
                HandleScheduleControlVisibility(comboTrigger.SelectedIndex == IndexTriggerSchedule);
            };

            // handle related options behaviour as action changes
            comboTask.SelectedIndexChanged += (_, __) =>
            {
                // No selection occurs while the dialog is being set up, and groupHeight[-1] would
                // throw, so the handler stops here.
                if (comboTask.SelectedIndex == -1)
                {
                    return;
                }

                // toggle visibility of custom command controls
                ManageControlSetVisibility(CustomCommandControls, comboTask.SelectedIndex == IndexTaskRunCustomCommand);

                // toggle visibility of user environment refresh controls
                ManageControlSetVisibility(UserEnvironmentRefreshControls, comboTask.SelectedIndex == IndexTaskUserEnvironmentRefresh);

                // toggle visibility of computer environment refresh controls
                ManageControlSetVisibility(ComputerEnvironmentRefreshControls, comboTask.SelectedIndex == IndexTaskComputerEnvironmentRefresh);

                // adjust GroupHeight based on control visibility
                GroupHeight = groupHeight[comboTask.SelectedIndex];
                if (comboTask.SelectedIndex == IndexTaskDirectFlexRefresh)
                {
                    // The refresh action with index 0 offers no message, so both the checkbox and
                    // the panel are hidden.
                    cbMessage.Visible = messagePanel.Visible = false;
                }
                else
                {
                    if (comboTask.SelectedIndex == IndexTaskDisplayMessage)
                    {
                        // The display message action always needs the message, so the panel
                        // appears without the checkbox. For example, with a stored height of 200
                        // and a panel height of 120, the panel top is 194 and GroupHeight becomes
                        // 314.
                        messagePanel.Top = GroupHeight - 6;
                        GroupHeight += messagePanel.Height - 6;  // vertically overlap with below
                        cbMessage.Visible = false;
                        messagePanel.Visible = true;
                    }
                    else
                    {
                        // Other actions put the optional checkbox 26 pixels above the panel. With
                        // the same numbers, the checkbox top is 194, the panel top is 220 and
                        // GroupHeight becomes 340.
                        cbMessage.Top = GroupHeight - 6;
                        messagePanel.Top = cbMessage.Top + 26;
                        GroupHeight += messagePanel.Height - 6 + 26;  // vertically overlap with below
                        cbMessage.Visible = messagePanel.Visible = true;
                        // Giving the checkbox the panel's tab index keeps it in the tab order next
                        // to the panel it controls.
                        cbMessage.TabIndex = messagePanel.TabIndex;
                    }
                    // adjust indent of message to better align with other elements
                    if (comboTask.SelectedIndex == IndexTaskDisplayMessage)
                    {
                        // A panel Left of 0 means the panel is not indented, and each branch only
                        // acts when the current state needs to change, so selecting the same
                        // action twice leaves the layout unchanged. Moving the panel and moving
                        // its child controls in opposite directions keeps the text boxes in place
                        // on screen.
                        if (messagePanel.Left != 0)
                        {
                            AdjustControlIndent(messagePanel, -25);
                            AdjustControlIndent(textCaption, 25);
                            AdjustControlIndent(textMessage, 25);
                            AdjustControlIndent(cbAllowUserClose, 25);
                        }
                    }
                    else if (messagePanel.Left == 0)
                    {
                        AdjustControlIndent(messagePanel, 25);
                        AdjustControlIndent(textCaption, -25);
                        AdjustControlIndent(textMessage, -25);
                        AdjustControlIndent(cbAllowUserClose, -25);
                    }
                }
                // finally, handle dependencies
                HandleDependencies();
            };

            // finalize some aspects of the modal
            AddPanel(messagePanel);
            messagePanel.Visible = false;
            // Starts with the height of the action at index 0, which adds no controls.
            GroupHeight = groupHeight[0];

            // Any change in the custom command box marks the setting as modified.
            pf32on64Helper.Install(
                new EventHandler((_, __) => MarkDirty()),
                textCustomCommand);
        }

        /// <summary>
        /// The six controls of the schedule row are always shown or hidden together.
        /// </summary>
        private void HandleScheduleControlVisibility(bool visible)
        {
            labelRunEvery.Visible = textInterval.Visible = labelMinutes1.Visible =
                cbUseOffset.Visible = textOffset.Visible = labelMinutes2.Visible =
                visible;
        }

        /// <summary>
        /// The panel is enabled when the user checked "Show message", or always when the action
        /// itself displays the message.
        /// </summary>
        private void HandleDependencies()
        {
            // ensure the message section is not viewed as disabled, when it
            // is actually a prerequisite for the DisplayMessage action
            if (messagePanel != null && cbMessage != null && comboTask != null)
            {
                messagePanel.Enabled =
                    cbMessage.Checked || comboTask.SelectedIndex == IndexTaskDisplayMessage;
            }
        }

        /// <summary>
        /// The control grows on the left while its right edge stays in place. For example, Left 0
        /// and Width 400 with an indent of 25 become Left 25 and Width 375, and an indent of -25
        /// reverses this.
        /// </summary>
        private static void AdjustControlIndent(Control control, int indent)
        {
            control.Left += indent;
            control.Width -= indent;
        }

        /// <summary>
        /// Adds a modified version of the base UemNotificationDialog message
        /// setup. They are intentionally repainted per the DirectFlex Console,
        /// since they will be used in a different manner at the target.
        /// </summary>
        private void InitializeMessageControls()
        {
            // create new panel, styled per DirectFlex console
            messagePanel = new KryptonPanel();
            // Anchored left and right so the panel stretches with the dialog; its width starts at
            // GroupWidth.
            messagePanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            messagePanel.Location = new Point(0, 0);
            messagePanel.Name = "messagePanel";
            messagePanel.PaletteMode = PaletteMode.Inherit;
            messagePanel.PanelBackStyle = PaletteBackStyle.ControlAlternate;
            messagePanel.Size = new Size(GroupWidth, 20);
            messagePanel.Padding = new Padding(6, 0, 6, 0);
            messagePanel.StateCommon.Color1 = Color.Transparent;

            // Records the layout height before the message controls are added, so the difference
            // gives the panel's height.
            int height = GroupHeight;

            // Caption
            textCaption = AddTextBox("textCaption", "Caption:");

            // Message
            textMessage = AddMultiLineTextBox("textMessage", "Message:");

            // Auto-close
            cbAutoClose = AddCheckbox("cbAutoClose", "Close automatically after");

            // The timeout box works like the random delay box: the checkbox follows whether the
            // text parses as an integer, and clicking the checkbox moves the focus into the box.
            textTimeout = AddTextBox("textTimeout", cbAutoClose);
            textTimeout.Width = 50;
            textTimeout.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            labelTimeout = AddLabel("labelTimeout", "seconds", textTimeout);
            textTimeout.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
            textTimeout.TextChanged += (_, __) =>
            {
                // 'derive' whether the checkbox would need to be checked, using integer success
                // as a proxy for success
                cbAutoClose.Checked = int.TryParse(textTimeout.Text, out int _);
            };
            cbAutoClose.Click += (_, __) =>
            {
                if (cbAutoClose.Checked)
                {
                    textTimeout.Focus();
                }
            };

            // Also allow user to close
            cbAllowUserClose = AddCheckbox("cbAllowUserClose", SearchFieldMessageUserDismiss);
            cbAllowUserClose.Left = textMessage.Left;
            // Letting the user dismiss the message only makes sense together with automatic
            // closing, so this checkbox stays disabled until cbAutoClose is checked.
            cbAllowUserClose.Enabled = false;

            cbAutoClose.CheckedChanged += (_, __) =>
            {
                cbAllowUserClose.Enabled = cbAutoClose.Checked;
            };

            // Restore indent and create panel
            messagePanel.Height = GroupHeight - height;
            MoveAllControlsToPanel(messagePanel);

            // 'message to user' standard dialog checkbox, repurposed for this dialog
            cbMessage = AddCheckbox("cbMessage", "Show message");
            // Checking the box enables the panel through HandleDependencies and moves the focus to
            // the caption box.
            cbMessage.CheckedChanged += (_, __) =>
            {
                HandleDependencies();
                if (cbMessage.Checked)
                {
                    textCaption.Focus();
                }
            };
            cbMessage.Visible = false;
            // Switching to true and then to false fires CheckedChanged twice and leaves the
            // checkbox unchecked before any setting is loaded.
            cbMessage.Checked = true;
            cbMessage.Checked = false;
            // Lets the next control added, comboTrigger, share this row with the hidden checkbox.
            AllowForOverlappingControls(1);
        }

        /// <summary>
        /// Shared by all three action groups.
        /// </summary>
        private static void ManageControlSetVisibility(IEnumerable<Control> set, bool visible)
        {
            foreach (var control in set)
            {
                control.Visible = visible;
            }
        }

        /// <summary>
        /// Releases the Krypton controls held in fields before the base class disposes its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(messagePanel);
                Dispose(textCaption);
                Dispose(textMessage);
                Dispose(cbAutoClose);
                Dispose(textTimeout);
                Dispose(labelTimeout);
                Dispose(cbAllowUserClose);

                Dispose(comboTrigger);
                Dispose(cbOnlyIfIpChanged);
                Dispose(labelRunEvery);
                Dispose(textInterval);
                Dispose(labelMinutes1);
                Dispose(cbUseOffset);
                Dispose(textOffset);
                Dispose(labelMinutes2);
                Dispose(comboTask);
                Dispose(labelRefresh);
                Dispose(cbHorizonView);
                Dispose(cbFTA);
                Dispose(cbADMX);
                Dispose(cbPrinters);
                Dispose(cbShortcuts);
                Dispose(cbOnlyIfIpChanged);
                Dispose(textArguments);
                Dispose(cbEnvVars);
                Dispose(cbDrives);
                Dispose(cbApplicationBlocking);
                Dispose(cbTriggeredTasks);
                Dispose(cbPrivilegeElevation);
                Dispose(labelComputerRefresh);
                Dispose(cbComputerADMX);
                Dispose(cbComputerHorizonView);
                Dispose(cbComputerEnvVars);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting the combo indexes here fires their SelectedIndexChanged handlers, so the layout
        /// is rebuilt as the values load. XmlElement.GetAttribute returns an empty string for a
        /// missing attribute, so an absent action code matches no branch and leaves comboTask as it
        /// was.
        /// </summary>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            GetTriggerType();
            // Only the exact value "1" checks the IP-change box.
            cbOnlyIfIpChanged.Checked = setting.GetAttribute("i") == "1";
            textInterval.Text = setting.GetAttribute("interval");
            // The offset checkbox is never loaded directly; it follows this text through the
            // TextChanged handler.
            textOffset.Text = setting.GetAttribute("offset");

            string command = setting.GetAttribute("c");
            // The uppercase "C" is tested before the lowercase "c" and the test is case-sensitive,
            // so computer refresh and custom command stay separate.
            if (command == "d")
            {
                comboTask.SelectedIndex = IndexTaskDirectFlexRefresh;
            }
            else if (command.StartsWith("u"))
            {
                comboTask.SelectedIndex = IndexTaskUserEnvironmentRefresh;

                // The digits after "u" are a bit mask. For "u9", 9 = 1 + 8, which checks cbFTA and
                // cbADMX and nothing else. If the digits do not parse, no checkbox is changed.
                if (int.TryParse(command.Substring(1), out int refreshFlags))
                {
                    cbFTA.Checked = (refreshFlags & 1) == 1;
                    cbShortcuts.Checked = (refreshFlags & 2) == 2;
                    cbPrinters.Checked = (refreshFlags & 4) == 4;
                    cbADMX.Checked = (refreshFlags & 8) == 8;
                    cbEnvVars.Checked = (refreshFlags & 16) == 16;
                    cbDrives.Checked = (refreshFlags & 32) == 32;
                    cbHorizonView.Checked = (refreshFlags & 64) == 64;
                    cbApplicationBlocking.Checked = (refreshFlags & 128) == 128;
                    cbTriggeredTasks.Checked = (refreshFlags & 256) == 256;
                    cbPrivilegeElevation.Checked = (refreshFlags & 512) == 512;
                }
            }
            else if (command.StartsWith("C"))
            {
                comboTask.SelectedIndex = IndexTaskComputerEnvironmentRefresh;
                if (command == "C")
                {
                    // A plain "C" with no digits is read like mask 1024, the same as in
                    // GetSearchValues.
                    cbComputerHorizonView.Checked = true;
                }
                else if (int.TryParse(command.Substring(1), out int refreshFlags))
                {
                    cbComputerHorizonView.Checked = (refreshFlags & 1024) == 1024;
                    cbComputerADMX.Checked = (refreshFlags & 2048) == 2048;
                    cbComputerEnvVars.Checked = (refreshFlags & 4096) == 4096;
                }
            }
            else if (command.StartsWith("c"))
            {
                comboTask.SelectedIndex = IndexTaskRunCustomCommand;
                // The path after the "c" prefix goes through the helper, which reverses the
                // conversion applied by Get32on64Path when saving.
                ProgramFiles32on64Helper.Set32on64Path(textCustomCommand, command.Substring(1));
                textArguments.Text = setting.GetAttribute("a");
            }
            else if (command == "m")
            {
                comboTask.SelectedIndex = IndexTaskDisplayMessage;
            }

            // Clearing the controls first keeps values from an earlier load from surviving.
            // Setting the timeout text to empty also unchecks cbAutoClose through its TextChanged
            // handler.
            cbMessage.Checked = cbAllowUserClose.Checked = cbAutoClose.Checked = false;
            textTimeout.Text = string.Empty;
            textCaption.Text = setting.GetAttribute("caption");
            textMessage.Text = setting.GetAttribute("message");
            // The message counts as configured only when both the caption and the message are
            // non-empty; otherwise "Show message" stays unchecked.
            if (!string.IsNullOrEmpty(textCaption.Text) && !string.IsNullOrEmpty(textMessage.Text))
            {
                textTimeout.Text = setting.GetAttribute("timeout");
                // This sets auto-close explicitly from whether a timeout exists, replacing the
                // integer test the TextChanged handler just made.
                cbAutoClose.Checked = !string.IsNullOrEmpty(textTimeout.Text);
                if (cbAutoClose.Checked)
                {
                    // Any value other than "n", including a missing attribute, lets the user
                    // dismiss the message.
                    cbAllowUserClose.Checked = setting.GetAttribute("button") != "n";
                }
                cbMessage.Checked = true;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order and the first failure ends the save with false. Validation failures
        /// return the negated result of ShowErrorMessage, so the trigger and action must be
        /// selected before any other field is checked.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (comboTrigger.SelectedItem == null)
            {
                return !validator.ShowErrorMessage(comboTrigger,
                    "Please select a trigger.");
            }

            if (comboTask.SelectedItem == null)
            {
                return !validator.ShowErrorMessage(comboTask,
                    "Please select an action to perform.");
            }

            // The interval must be non-empty, numeric, non-zero and without a minus sign; the
            // delay only goes through the same checks when its checkbox is ticked.
            if (comboTrigger.SelectedIndex == IndexTriggerSchedule)
            {
                if (validator.IsEmpty(textInterval, "Schedule interval"))
                {
                    return false;
                }

                if (validator.IsNonNumeric(textInterval, "Schedule interval"))
                {
                    return false;
                }

                if (validator.IsZero(textInterval, "Schedule interval"))
                {
                    return false;
                }

                if (textInterval.Text.Contains("-"))
                {
                    return !validator.ShowErrorMessage(textInterval,
                        "Schedule interval can not be negative");
                }

                if (cbUseOffset.Checked)
                {
                    if (validator.IsEmpty(textOffset, "Random delay"))
                    {
                        return false;
                    }

                    if (validator.IsNonNumeric(textOffset, "Random delay"))
                    {
                        return false;
                    }

                    if (validator.IsZero(textOffset, "Random delay"))
                    {
                        return false;
                    }

                    if (textOffset.Text.Contains("-"))
                    {
                        return !validator.ShowErrorMessage(textOffset,
                            "Random delay can not be negative");
                    }
                }
                else
                {
                    // Without a random delay the offset text is cleared, so an empty "offset"
                    // attribute is written.
                    textOffset.Text = string.Empty;
                }

                SetAttribute("interval", textInterval.Text);
                SetAttribute("offset", textOffset.Text);
            }

            // A checked but hidden "Show message" box does not count, so the refresh action with
            // index 0 never saves a message.
            if ((cbMessage.Visible && cbMessage.Checked) ||
                comboTask.SelectedIndex == IndexTaskDisplayMessage)
            {
                if (validator.IsEmpty(textCaption, SearchFieldMessageCaption))
                {
                    return false;
                }

                if (validator.IsEmpty(textMessage, SearchFieldMessage))
                {
                    return false;
                }

                if (cbAutoClose.Checked)
                {
                    if (validator.IsEmpty(textTimeout, "Timeout"))
                    {
                        return false;
                    }

                    if (validator.IsNonNumeric(textTimeout, "Timeout"))
                    {
                        return false;
                    }

                    if (validator.IsZero(textTimeout, "Timeout"))
                    {
                        return false;
                    }

                    if (textTimeout.Text.Contains("-"))
                    {
                        return !validator.ShowErrorMessage(textTimeout,
                            "Timeout can not be negative");
                    }
                }
                else
                {
                    textTimeout.Text = string.Empty;
                }

                SetAttribute("caption", textCaption.Text);
                SetAttribute("message", textMessage.Text);
                SetAttribute("timeout", textTimeout.Text);
                if (cbAutoClose.Checked)
                {
                    // "a" allows the user to dismiss the message and "n" does not; without
                    // auto-close the attribute is written empty.
                    SetAttribute("button", cbAllowUserClose.Enabled &&
                        cbAllowUserClose.Checked ? "a" : "n");
                }
                else
                {
                    SetAttribute("button", string.Empty);
                }
            }
            else
            {
                // These calls use the SetAttribute overload that takes a bool, passing false, for
                // all four message attributes.
                SetAttribute("caption", false);
                SetAttribute("message", false);
                SetAttribute("timeout", false);
                SetAttribute("button", false);
            }

            if (comboTask.SelectedIndex == IndexTaskDirectFlexRefresh)
            {
                SetAttribute("c", "d");
                SetAttribute("a", false);
            }
            else if (comboTask.SelectedIndex == IndexTaskUserEnvironmentRefresh)
            {
                // at least one refresh option must be selected
                if (!cbADMX.Checked && !cbApplicationBlocking.Checked &&
                    !cbDrives.Checked && !cbEnvVars.Checked && !cbFTA.Checked &&
                    !cbHorizonView.Checked && !cbShortcuts.Checked &&
                    !cbPrinters.Checked && !cbTriggeredTasks.Checked && !cbPrivilegeElevation.Checked)
                {
                    return !validator.ShowErrorMessage(comboTask,
                        "Please select at least one User Environment settings type to refresh.");
                }

                // additional check for Horizon refresh and trigger mismatch
                if (cbHorizonView.Checked && comboTrigger.SelectedIndex != IndexTriggerReconnect &&
                    MessageBox.Show("Refreshing Horizon Smart Policies is best performed at the 'Session reconnected' trigger, to ensure that the Horizon remote desktop experience components pick up the new policies.\r\n\r\n" +
                        string.Format("Would you like to save the settings as currently configured, using the '{0}' trigger?", comboTrigger.Text),
                        "Triggered Task", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    comboTrigger.Focus();
                    return false;
                }

                // Encodes each checked box as its bit. For example, cbFTA and cbADMX give 1 + 8 =
                // 9 and write "u9", which LoadUemTypeSpecificAttributes decodes back the same way.
                SetAttribute("c", string.Format("u{0}",
                    ((cbFTA.Checked ? 1 : 0) + (cbShortcuts.Checked ? 2 : 0) +
                    (cbPrinters.Checked ? 4 : 0) + (cbADMX.Checked ? 8 : 0) +
                    (cbEnvVars.Checked ? 16 : 0) + (cbDrives.Checked ? 32 : 0) +
                    (cbHorizonView.Checked ? 64 : 0) + (cbApplicationBlocking.Checked ? 128 : 0) +
                    (cbTriggeredTasks.Checked ? 256 : 0) + (cbPrivilegeElevation.Checked ? 512 : 0))));
                SetAttribute("a", false);
            }
            else if (comboTask.SelectedIndex == IndexTaskComputerEnvironmentRefresh)
            {
                // at least one refresh option must be selected
                if (!cbComputerADMX.Checked && !cbComputerHorizonView.Checked && !cbComputerEnvVars.Checked)
                {
                    return !validator.ShowErrorMessage(comboTask,
                        "Please select at least one Computer Environment settings type to refresh.");
                }

                // Computer refresh bits begin at 1024 so that they line up with entries 10 to 12
                // of RefreshTypes; for example, ADMX plus environment variables gives 2048 + 4096,
                // written as "C6144".
                SetAttribute("c", string.Format("C{0}",
                    ((cbComputerHorizonView.Checked ? 1024 : 0) + (cbComputerADMX.Checked ? 2048 : 0) +
                    (cbComputerEnvVars.Checked ? 4096 : 0))));
                SetAttribute("a", false);
            }
            else if (comboTask.SelectedIndex == IndexTaskRunCustomCommand)
            {
                if (validator.IsEmpty(textCustomCommand, SearchFieldCommand))
                {
                    return false;
                }

                // The command path must pass the validator's path check before it is stored.
                if (validator.IsInvalidPathName(textCustomCommand, SearchFieldCommand, true))
                {
                    return false;
                }

                SetAttribute("c", string.Format("c{0}",
                    ProgramFiles32on64Helper.Get32on64Path(textCustomCommand)));
                SetAttribute("a", textArguments.Text);
            }
            else if (comboTask.SelectedIndex == IndexTaskDisplayMessage)
            {
                SetAttribute("c", "m");
                SetAttribute("a", false);
            }

            // The trigger code and the IP flag are written only after every check has passed; the
            // IP flag is written for every trigger, even while its checkbox is hidden.
            SetTriggerType();
            SetAttribute("i", cbOnlyIfIpChanged.Checked);
            return true;
        }

        private void GetTriggerType()
        {
            // An unknown or missing trigger code matches no entry, so the combo box keeps its
            // current selection.
            string trigger = setting.GetAttribute("t");

            foreach (var pair in TriggerMap)
            {
                if (trigger == pair.Key)
                {
                    comboTrigger.SelectedIndex = pair.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the code whose combo index matches the selection; the earlier null check on
        /// SelectedItem ensures that one matches.
        /// </summary>
        private void SetTriggerType()
        {
            int index = comboTrigger.SelectedIndex;

            foreach (var pair in TriggerMap)
            {
                if (index == pair.Value)
                {
                    SetAttribute("t", pair.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns an array of localized names, one for each searchable
        /// field name.
        /// </summary>
        /// <returns>
        /// An array of localized names, one for each searchable field name.
        /// </returns>
        /// <remarks>
        /// This is a static method called via reflection. It *MUST*
        /// return an array, sorted by 'most likely to be displayed
        /// tray *last* (i.e., direct matches on UEM Setting names first,
        /// then setting-specific values, with very generic value names like
        /// 'Computer name' *last*.) The last match will remain selected in the
        /// tree.
        /// </remarks>
        private static IList<string> GetSearchFields()
        {
            // The order of this list is the display priority described above.
            return new []
            {
                SearchFieldTrigger,
                SearchFieldIfIpChange,
                SearchFieldIfEndpointIpChange,
                SearchFieldScheduleConfiguration,
                SearchFieldAction,
                SearchFieldRefresh,
                SearchFieldCommand,
                SearchFieldArguments,
                SearchFieldMessageCaption,
                SearchFieldMessage,
                SearchFieldMessageAutoDismiss,
                SearchFieldMessageUserDismiss
            };
        }

        /// <summary>
        /// Returns a dictionary of values that are associated to searchable
        /// field names, from the UEM Setting's XML element.
        /// </summary>
        /// <param name="setting">
        /// The UEM Setting's XmlElement.
        /// </param>
        /// <returns>
        /// Dictionary with search field value/search field description pairs.
        /// </returns>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            // Keys are search field names and values are the text shown for a match; only the
            // parts present in the element are added.
            var dictionary = new Dictionary<string, string>();

            // trigger
            if (TriggerTypes.TryGetValue(
                setting.GetAttribute("t"), out string trigger))
            {
                dictionary[SearchFieldTrigger] = trigger;
                // The IP flag adds a search entry only for the unlock and reconnect triggers, with
                // the wording that matches each one.
                if (setting.GetAttribute("i") == "1")
                {
                    // determine proper description to use, based on event trigger
                    if (trigger == TriggerTypes["u"])
                    {
                        dictionary[SearchFieldIfIpChange] = SearchFieldIfIpChange;
                    }
                    else if (trigger == TriggerTypes["c"])
                    {
                        dictionary[SearchFieldIfEndpointIpChange] = SearchFieldIfEndpointIpChange;
                    }
                }

                if (trigger == TriggerTypes["s"])
                {
                    // schedule-based triggers
                    string interval = setting.GetAttribute("interval");
                    if (!string.IsNullOrEmpty(interval))
                    {
                        // For example, an interval of "15" and an offset of "5" give "Run every:
                        // 15 minutes, With random delay of up to: 5 minutes".
                        string description = string.Format("Run every: {0} minutes", interval);
                        string offset = setting.GetAttribute("offset");
                        if (!string.IsNullOrEmpty(offset))
                        {
                            description += string.Format(", With random delay of up to: {0} minutes", offset);
                        }
                        dictionary[SearchFieldScheduleConfiguration] = description;
                    }
                }
            }

            // action
            string command = setting.GetAttribute("c");
            if (command == "d")  // DirectFlex refresh
            {
                dictionary[SearchFieldAction] = "DirectFlex refresh";
            }
            else if (command.StartsWith("u"))  // user environment refresh
            {
                dictionary[SearchFieldAction] = "User Environment refresh";
                HandleRefresh(dictionary, command.Substring(1));
            }
            else if (command.StartsWith("C"))  // computer environment refresh
            {
                dictionary[SearchFieldAction] = "Computer Environment refresh";
                if (command == "C")
                {
                    HandleRefresh(dictionary, "1024");
                }
                else
                {
                    HandleRefresh(dictionary, command.Substring(1));
                }
            }
            else if (command.StartsWith("c"))  // custom command
            {
                dictionary[SearchFieldAction] = "Run custom command";
                // The command is stored exactly as it appears after the "c" prefix, without the
                // 32-on-64 conversion used by the dialog.
                dictionary[SearchFieldCommand] = command.Substring(1);
                dictionary[SearchFieldArguments] = setting.GetAttribute("a");
            }
            else if (command == "m")  // display message
            {
                dictionary[SearchFieldAction] = "Display message";
            }

            // message to user
            string caption = setting.GetAttribute("caption");
            string message = setting.GetAttribute("message");
            // As in LoadUemTypeSpecificAttributes, a message is listed only when both the caption
            // and the message are present.
            if (!string.IsNullOrEmpty(caption) && !string.IsNullOrEmpty(message))
            {
                dictionary[SearchFieldMessageCaption] = caption;
                dictionary[SearchFieldMessage] = message;

                string timeout = setting.GetAttribute("timeout");
                if (!string.IsNullOrEmpty(timeout))
                {
                    dictionary[SearchFieldMessageAutoDismiss] = string.Format("Close automatically after {0} seconds", timeout);
                    if (setting.GetAttribute("button") != "n")
                    {
                        dictionary[SearchFieldMessageUserDismiss] = SearchFieldMessageUserDismiss;
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Walks the mask one bit at a time, shifting right after each test, for all 13
        /// RefreshTypes entries. For "9": bit 0 adds "File Type Associations", bits 1 and 2 are
        /// clear, and bit 3 adds "ADMX-based Settings", giving "File Type Associations, ADMX-based
        /// Settings". A value that does not parse adds no Refresh entry.
        /// </summary>
        private static void HandleRefresh(Dictionary<string, string> dictionary, string refreshFlags)
        {
            if (int.TryParse(refreshFlags, out int refresh))
            {
                var parts = new List<string>();
                for (int i = 0; i < RefreshTypes.Length; i++)
                {
                    if ((refresh & 1) == 1)
                    {
                        parts.Add(RefreshTypes[i]);
                    }
                    refresh >>= 1;
                }

                dictionary[SearchFieldRefresh] = string.Join(", ", parts.ToArray());
            }
        }

        /// <summary>
        /// This is a public (static) method called via reflection. It returns
        /// a telemetry type value for the given UEM Setting type value, or
        /// null if there is no matching telemetry type value.
        /// </summary>
        /// <param name="item">
        /// The UEM Setting type value for which to get a telemetry type value.
        /// </param>
        /// <returns>The telemetry type value or null.</returns>
        /// <remarks>Reporting should be done using English language values.</remarks>
        public static string GetTypeForTelemetry(string item)
        {
            // Dictionary lookups throw ArgumentNullException for a null key, so item must not be
            // null.
            if (!triggerMap.ContainsKey(item))
                return null;

            return triggerMap[item];
        }

        /// <summary>
        /// Returns whether the given value is a known telemetry type value.
        /// </summary>
        /// <param name="item">
        /// The telemetry type value to check.
        /// </param>
        /// <returns>True if the value is known; otherwise false.</returns>
        public static bool IsValidSetting(string item)
        {
            // Checks the English trigger names, the values of triggerMap, not the one-letter
            // codes.
            return triggerMap.ContainsValue(item);
        }
    }
}

/*
 * Builds and drives an edit dialog for a command-line task setting that serves four variants:
 * user-side import/export (logon/logoff) tasks and computer-side startup/shutdown tasks, chosen by
 * the isComputer and isLogon constructor flags. The constructor adds controls in layout order,
 * picks the window title and XML type, and wires change handlers into HandleDependencies, which
 * keeps the asynchronous, run-once and timeout options mutually consistent. Load and save
 * overrides move values between the controls and the setting's XML attributes; computer settings
 * take separate, simpler paths with their own timeout range check. Static helpers turn a setting
 * element into field/value pairs for search.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using static Dorbefen.FlexProfiles.ManagementConsole.Panes.InfoPane;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    class TaskDialog : UemSettingsDialog
    {
        #region Fields

        /// <summary>
        /// Registered on the command box in the constructor with a callback that marks the dialog
        /// dirty; the static Set/Get helpers are used on load and save to convert the stored
        /// command path.
        /// </summary>
        private readonly ProgramFiles32on64Helper pf32on64Helper = new ProgramFiles32on64Helper();

        private readonly ComponentFactory.Krypton.Toolkit.KryptonTextBox textCommand;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonCheckBox cbTimeout;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonTextBox textTimeout;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonLabel labelTimeout;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonComboBox comboPhase;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonLabel labelPhase;
        private readonly ComponentFactory.Krypton.Toolkit.KryptonCheckBox cbElevatedTask;
        /// <summary>
        /// Only created when Edition.IsEnterprise holds and the dialog is not for a computer;
        /// otherwise this and cbElevatedTask stay null, so every use is guarded by the same
        /// enterprise check.
        /// </summary>
        private readonly ComponentFactory.Krypton.Toolkit.KryptonComboBox comboElevatedTask;
        private readonly bool isLogon;
        private readonly bool isComputer;
        /// <summary>
        /// Appended to the phase label and to the asynchronous-option tooltip; it is set only for
        /// non-computer dialogs.
        /// </summary>
        private readonly string profileArchivePortMessage;

        public const string XmlTypeImport = "importTask";
        public const string XmlTypeExport = "exportTask";
        public const string XmlTypeStartupTask = "computerStartupTask";
        public const string XmlTypeShutdownTask = "computerShutdownTask";

        private const string SearchFieldForComputerCommand = "Command";
        private const string SearchFieldForComputerTimeout = "Timeout";
        private const string SearchFieldCommand = "Command";
        private const string SearchFieldElevatedTask = "Elevated task";
        private const string SearchFieldTimeout = "Timeout";
        private const string SearchFieldRunTask = "Run task";

        #endregion

        #region C'tors & D'tor

        internal TaskDialog(string folder, bool isLogon)
          : this(folder, isLogon, false, false, false)
        {
        }

        internal TaskDialog(string folder, bool isLogon, bool isFileBased, bool isPre)
          : this(folder, isLogon, isFileBased, isPre, false)
        {
        }

        /// <summary>
        /// Control creation order matters because each Add call places its control below the
        /// previous one; the command box comes first, the elevated-task row next (enterprise only),
        /// then timeout, phase, run-once and asynchronous.
        /// </summary>
        internal TaskDialog(string folder, bool isLogon, bool isFileBased, bool isPre, bool isComputer)
          : base(folder)
        {
            this.textCommand = AddTextBox("testCommand", "Command:");
            this.pf32on64Helper.Install((_, __) => MarkDirty(), this.textCommand);
            // the remaining controls are added in the order given below

            this.isComputer = isComputer;
            this.isLogon = isLogon;

            if (isComputer)
            {
                if (isLogon)
                {
                    // For computer settings isLogon selects startup (true) or shutdown (false)
                    // rather than logon or logoff.
                    this.Text = "Startup Task";
                    xmlType = XmlTypeStartupTask;
                }
                else
                {
                    this.Text = "Shutdown Task";
                    xmlType = XmlTypeShutdownTask;
                }
            }
            else
            {
                IsFileBased = isFileBased;
                if (isPre)
                {
                    // A pre-phase task gets phase='pre' as its default attribute string, matching
                    // what LoadUemTypeSpecificAttributes reads back as the "Before" entry.
                    defaultXmlAttributes = "phase='pre'";
                }

                if (isLogon)
                {
                    this.Text = IsFileBased ? "Import Task" : "Logon Task";
                    xmlType = XmlTypeImport;
                    profileArchivePortMessage = "profile archive import";
                }
                else
                {
                    this.Text = IsFileBased ? "Export Task" : "Logoff Task";
                    xmlType = XmlTypeExport;
                    profileArchivePortMessage = "profile archive export";
                }


                if (Edition.IsEnterprise)
                {
                    cbElevatedTask = AddCheckbox("cbElevatedTask", "Elevated task:");
                    comboElevatedTask = AddComboBox("comboElevatedTask", cbElevatedTask);
                    comboElevatedTask.Enabled = false;
                    comboElevatedTask.DropDownStyle = ComboBoxStyle.DropDown;
                    // Widens the combo box so its right edge lines up with the command box's right
                    // edge.
                    comboElevatedTask.Width += textCommand.Right - comboElevatedTask.Right;

                    // Shifts the command box's left edge to the combo's left edge while keeping
                    // its right edge fixed; e.g. combo left 120 and command left 100 give diff 20,
                    // so the command box moves to 120 and loses 20 pixels of width.
                    int diff = comboElevatedTask.Left - textCommand.Left;
                    textCommand.Left += diff;
                    textCommand.Width -= diff;

                    // The checkbox toggles which input is active: either an elevated task chosen
                    // from the combo or a free command line, never both at once.
                    cbElevatedTask.Click += (_, __) =>
                    {
                        if (cbElevatedTask.Checked)
                        {
                            comboElevatedTask.Enabled = true;
                            textCommand.Enabled = false;
                            comboElevatedTask.Focus();
                        }
                        else
                        {
                            comboElevatedTask.Enabled = false;
                            textCommand.Enabled = true;
                            textCommand.Focus();
                        }
                    };

                    try
                    {
                        // Collects the names of enabled settings whose subtype is "elevatedtasks"
                        // from the PrivilegeElevation folder of the repository; because the combo
                        // is DropDown, the user can still type a name that is not listed.
                        IList<InfoPane.ListItem> execElevationTasks = SettingsFile.ReadFolder(Path.Combine(MainForm.FlexRepositoryFolder, "PrivilegeElevation"), "/userEnvironmentSettings/setting", null);
                        foreach (InfoPane.ListItem e in execElevationTasks)
                        {
                            if (e.SubType == "elevatedtasks" && !e.Disabled)
                            {
                                comboElevatedTask.Items.Add(e.Name);
                            }
                        }
                    }
                    catch { }
                }
            }

            cbTimeout = AddCheckbox("cbTimeout", "Timeout:");
            textTimeout = AddTextBox("textTimeout", cbTimeout);
            textTimeout.Left = textCommand.Left;
            textTimeout.Width = 50;
            textTimeout.Anchor = AnchorStyles.Left | AnchorStyles.Top; // don't fill remaining height when in multiline mode
            labelTimeout = AddLabel("labelTimeout", "seconds", textTimeout);
            textTimeout.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
            // The checkbox follows whether the text parses as an integer: "30" checks it, while an
            // empty box unchecks it. Loading a waitTime value therefore also sets the checkbox.
            textTimeout.TextChanged += (_, __) =>
            {
                int value;
                cbTimeout.Checked = int.TryParse(textTimeout.Text, out value);
            };
            cbTimeout.Click += (_, __) =>
            {
                if (cbTimeout.Checked)
                {
                    textTimeout.Focus();
                }
            };

            // User tasks get the phase combo and run-once option; computer shutdown tasks return
            // here with no asynchronous option, so HandleDependencies is never wired for them;
            // computer startup tasks skip to the asynchronous option.
            if (!isComputer)
            {
                comboPhase = AddComboBox("comboPhase", "Run task:");
                comboPhase.Items.Add("Before");
                comboPhase.Items.Add("After");
                comboPhase.SelectedIndexChanged += HandleDependencies;
                comboPhase.Left = textTimeout.Left;
                labelPhase = AddLabel("labelPhase", profileArchivePortMessage, comboPhase);

                ShowRunOnce();
                cbRunOnce.CheckedChanged += HandleDependencies;
            }
            else if (!isLogon)
            {
                return;
            }

            ShowAsync();
            cbAsync.CheckedChanged += HandleDependencies;
        }

        /// <summary>
        /// comboPhase, labelPhase and the elevated-task controls may never have been created for
        /// some variants; the enterprise check at least pairs the elevated-task disposal with their
        /// creation condition.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textCommand);
                Dispose(cbTimeout);
                Dispose(textTimeout);
                Dispose(labelTimeout);
                Dispose(comboPhase);
                Dispose(labelPhase);
                if (Edition.IsEnterprise)
                {
                    Dispose(cbElevatedTask);
                    Dispose(comboElevatedTask);
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region UemSettingsDialog

        protected override bool IsComputerSetting()
        {
            return isComputer;
        }

        /// <summary>
        /// Runs on phase, run-once and asynchronous changes. The !isComputer test comes first so
        /// comboPhase, which is null for computer dialogs, is not read. When a box is disabled its
        /// Tag holds the reason, and the finally block refreshes tooltips from the current state
        /// even if a branch throws.
        /// </summary>
        private void HandleDependencies(object sender, EventArgs e)
        {
            try
            {
                // check if 'Run asynchronously' can be enabled
                if (!isComputer && comboPhase.SelectedIndex == 0) // run before arachive import/export
                {
                    cbAsync.Enabled = false;
                    cbRunOnce.Enabled = true;
                    cbAsync.Tag = $"'Run asynchronously' is only supported for tasks that run after {profileArchivePortMessage}.";
                }
                else if (!isLogon)
                {
                    if (cbAsync.Checked)
                    {
                        cbAsync.Enabled = true;
                        cbRunOnce.Enabled = false;
                        cbRunOnce.Tag = "'Run once' can not be combined with 'Run asynchronously'.";
                    }
                    else if (cbRunOnce.Checked)
                    {
                        cbRunOnce.Enabled = true;
                        cbAsync.Enabled = false;
                        cbAsync.Tag = "'Run asynchronously' can not be combined with 'Run once'.";
                    }
                    else
                    {
                        cbAsync.Enabled = cbRunOnce.Enabled = true;
                    }
                }
                else
                {
                    cbAsync.Enabled = cbRunOnce.Enabled = true;
                }
            }
            finally
            {
                SetToolTip(cbAsync);
                SetToolTip(cbRunOnce);

                // A timeout is only editable when the asynchronous run is not in effect; a checked
                // but disabled asynchronous box leaves timeout enabled.
                if (cbAsync.Enabled && cbAsync.Checked)
                {
                    cbTimeout.Enabled = textTimeout.Enabled = false;
                    cbTimeout.Tag = textTimeout.Tag = "Timeout does not apply for 'Run asynchronously'.";
                }
                else
                {
                    cbTimeout.Enabled = textTimeout.Enabled = true;
                }
                SetToolTip(cbTimeout);
                SetToolTip(textTimeout);
            }
        }

        /// <summary>
        /// Computer dialogs delegate entirely to LoadComputerSpecificAttributes. For user tasks a
        /// non-empty elevatedTask attribute in the enterprise edition wins over the command
        /// attribute and puts the dialog into elevated mode.
        /// </summary>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            if (isComputer)
            {
                return LoadComputerSpecificAttributes();
            }

            string elevatedTaskCommandLine = setting.GetAttribute("elevatedTask");
            if (Edition.IsEnterprise && !string.IsNullOrEmpty(elevatedTaskCommandLine))
            {
                comboElevatedTask.Text = elevatedTaskCommandLine;
                cbElevatedTask.Checked = true;
                comboElevatedTask.Enabled = true;
                textCommand.Enabled = false;
            }
            else
            {
                ProgramFiles32on64Helper.Set32on64Path(textCommand, setting.GetAttribute("command"));
            }
            
            textTimeout.Text = setting.GetAttribute("waitTime");
            cbTimeout.Checked = !string.IsNullOrEmpty(textTimeout.Text);

            // Only the exact value "pre" selects "Before"; a missing or any other phase value
            // selects "After".
            if (setting.GetAttribute("phase") == "pre")
            {
                comboPhase.SelectedIndex = 0;
            }
            else
            {
                comboPhase.SelectedIndex = 1;
            }
            return true;
        }

        /// <summary>
        /// Validates first and writes attributes only when every check passes, so a false return
        /// leaves the setting's attributes untouched. The elevated task and the command are
        /// exclusive: the one not in use is written as an empty string.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (isComputer)
            {
                return SaveComputerSettings();
            }

            string elevationTaskCommandLine = null;
            if (Edition.IsEnterprise && cbElevatedTask.Checked)
            {
                elevationTaskCommandLine = comboElevatedTask.Text.Trim();
                if (string.IsNullOrEmpty(elevationTaskCommandLine))
                {
                    // Shows the error and returns the negation of what ShowErrorMessage reports.
                    return !validator.ShowErrorMessage(comboElevatedTask, "Select an elevated task.");
                }
            }
            else if (validator.IsEmpty(textCommand, SearchFieldCommand))
            {
                return false;
            }

            // The timeout is validated only while the checkbox is both checked and enabled;
            // otherwise the text is cleared so an empty waitTime is saved. For user tasks zero is
            // rejected and no upper limit is applied.
            if (cbTimeout.Checked && cbTimeout.Enabled)
            {
                if (validator.IsEmpty(textTimeout, SearchFieldTimeout))
                {
                    return false;
                }
                if (validator.IsNonNumeric(textTimeout, SearchFieldTimeout))
                {
                    return false;
                }
                if (validator.IsZero(textTimeout, SearchFieldTimeout))
                {
                    return false;
                }
                // Reached after the empty, numeric and zero checks, so a value like "-5" is
                // rejected here with its own message.
                if (textTimeout.Text.Contains("-"))
                {
                    return !validator.ShowErrorMessage(textTimeout, "Timeout can not be negative");
                }
            }
            else
            {
                textTimeout.Text = string.Empty;
            }

            if (Edition.IsEnterprise && cbElevatedTask.Checked)
            {
                SetAttribute("elevatedTask", elevationTaskCommandLine);
                SetAttribute("command", "");
            }
            else
            {
                SetAttribute("command", ProgramFiles32on64Helper.Get32on64Path(textCommand));
                SetAttribute("elevatedTask", "");
            }
            SetAttribute("waitTime", textTimeout.Text);
            // Index 0 stores "pre"; "After" or no selection stores an empty phase, which loads
            // back as "After".
            SetAttribute("phase", comboPhase.SelectedIndex == 0 ? "pre" : string.Empty);

            // Clears any option that is checked but disabled by HandleDependencies, so a
            // combination the dialog forbade is not kept as checked.
            cbRunOnce.Checked &= cbRunOnce.Enabled;
            cbAsync.Checked &= cbAsync.Enabled;

            return true;
        }

        #endregion

        #region Computer specifics

        /// <summary>
        /// Timeout checkbox state is not set here; the TextChanged handler on textTimeout derives
        /// it from whether the loaded waitTime parses as an integer.
        /// </summary>
        private bool LoadComputerSpecificAttributes()
        {
            ProgramFiles32on64Helper.Set32on64Path(textCommand, setting.GetAttribute("command"));
            textTimeout.Text = setting.GetAttribute("waitTime");
            return true;
        }

        /// <summary>
        /// Unlike the user-task path, the command attribute is written before the timeout is
        /// validated, and the timeout must lie between 1 and 32000 seconds; a disabled or unchecked
        /// timeout saves an empty waitTime.
        /// </summary>
        private bool SaveComputerSettings()
        {
            if (validator.IsEmpty(textCommand, SearchFieldCommand))
            {
                return false;
            }

            SetAttribute("command", ProgramFiles32on64Helper.Get32on64Path(textCommand));

            if (cbTimeout.Checked && cbTimeout.Enabled)
            {
                if (validator.IsEmpty(textTimeout, SearchFieldTimeout))
                {
                    return false;
                }
                if (validator.IsNonNumeric(textTimeout, SearchFieldTimeout))
                {
                    return false;
                }
                if (textTimeout.Text.Contains("-"))
                {
                    return !validator.ShowErrorMessage(textTimeout, "Timeout can not be negative");
                }
                if (validator.IsNotInRange(textTimeout, SearchFieldTimeout, 1, 32000))
                {
                    return false;
                }
            }
            else
            {
                textTimeout.Text = string.Empty;
            }
            SetAttribute("waitTime", textTimeout.Text);
            return true;
        }

        private static IList<string> GetSearchFieldsForComputer()
        {
            return new[] { SearchFieldForComputerCommand, SearchFieldForComputerTimeout };
        }

        /// <summary>
        /// The command is always present, even when empty; the timeout entry is added only when
        /// waitTime parses as an integer, e.g. "45" becomes "45 seconds".
        /// </summary>
        private static Dictionary<string, string> GetSearchValuesForComputer(XmlElement setting)
        {
            Dictionary<string, string> fieldValues = new Dictionary<string, string> { { SearchFieldForComputerCommand, setting.GetAttribute("command") } }; // command
            int intVal;
            if (int.TryParse(setting.GetAttribute("waitTime"), out intVal))
            {
                fieldValues[SearchFieldForComputerTimeout] = string.Format("{0} seconds", intVal);
            }
            return fieldValues;
        }

        #endregion

        #region Scripts & Apps, Persona Management

        private static IList<string> GetSearchFields()
        {
            return SearchMediator.ExtendSearchFields(new[] { SearchFieldCommand, SearchFieldElevatedTask, SearchFieldTimeout, SearchFieldRunTask }, true, false, true);
        }

        /// <summary>
        /// Mirrors the load logic: in the enterprise edition a non-empty elevatedTask is reported
        /// instead of the command, never both.
        /// </summary>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            Dictionary<string, string> fieldValues = new Dictionary<string, string>();

            string elevatedTaskCommandLine = setting.GetAttribute("elevatedTask");
            if (Edition.IsEnterprise && !string.IsNullOrEmpty(elevatedTaskCommandLine))
            {
                fieldValues[SearchFieldElevatedTask] = elevatedTaskCommandLine;
            }
            else
            {
                fieldValues[SearchFieldCommand] = setting.GetAttribute("command");
            }

            int intVal;
            if (int.TryParse(setting.GetAttribute("waitTime"), out intVal))
            {
                fieldValues[SearchFieldTimeout] = string.Format("{0} seconds", intVal);
            }

            // Only the exportTask type yields "ex"; any other type yields "im". For example, phase
            // "pre" with type exportTask gives "Before profile archive export".
            bool isFileBased = setting.GetAttribute("type") == XmlTypeExport;
            fieldValues[SearchFieldRunTask] = string.Format("{0} profile archive {1}port", setting.GetAttribute("phase") == "pre" ? "Before" : "After", isFileBased ? "ex" : "im");

            // Adds the shared search values to the same dictionary, matching the extra fields
            // appended in GetSearchFields.
            SearchMediator.ExtendSearchValues(setting, fieldValues, true, null, true);

            return fieldValues;
        }

        #endregion
    }
}

/*
 * Edits one printer mapping entry. The constructor builds controls for a UNC printer path, an
 * optional per-entry timeout with an action, and a default-printer flag, and also shows the base
 * dialog's run-once, undo and async options. LoadUemTypeSpecificAttributes copies the XML
 * attributes into the controls and records the async state. SaveUemTypeSpecificAttributes
 * validates the controls and writes them back, asking about async if the user has turned it off.
 * Two static helpers describe the entry for search, turning the stored one-letter timeout codes
 * back into the combo box texts.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.ManagementConsole.Search;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    class PrinterMappingDialog : UemSettingsDialog
    {
        private readonly KryptonTextBox textUnc;
        private readonly KryptonCheckBox defaultPrinter;
        /// <summary>
        /// Holds cbAsync as it was when Load ran, so Save warns only when async was on then and is
        /// off now.
        /// </summary>
        private bool asyncEnabledOnLoad;
        private readonly KryptonTextBox textTimeout;
        private readonly KryptonLabel labelTimeout;
        private readonly KryptonComboBox comboAction;
        private readonly KryptonLabel labelTimeoutOptions;
        private readonly KryptonRadioButton rbGlobalSettings;
        private readonly KryptonRadioButton rbLocalSettings;


        public const string XmlType = "printerMapping";

        /// <summary>
        /// These are the search field names and dictionary keys. SearchFieldDefault is also the
        /// checkbox caption and the value stored for a default printer.
        /// </summary>
        private const string SearchFieldRemotePath = "Remote path";
        private const string SearchFieldTimeout = "Timeout options";
        private const string SearchFieldDefault = "Default printer";

        internal PrinterMappingDialog(string folder) : this(folder, false) { }
        internal PrinterMappingDialog(string folder, bool isFileBased)
            : base(folder)
        {
            base.IsFileBased = isFileBased;
            Text = "Printer Mapping";

            xmlType = XmlType;
            // The base dialog gets async set to 1 as its default attribute text.
            defaultXmlAttributes = "async='1'";

            textUnc = AddBrowsableTextBox("textUnc", "Remote path:", (sender, _) => UemSettingsDialog.BrowsePrinter(sender, "Please select a printer."));

            labelTimeoutOptions = AddLabel("labelOptions", "Timeout options:");

            rbGlobalSettings = AddRadioButton("rbGlobalSettings", "Use global settings");
            // The indent places both radio buttons beneath the "Timeout options:" label.
            rbGlobalSettings.Left += 6;
            rbGlobalSettings.Click += new EventHandler(Timeoutsettings_Click);

            rbLocalSettings = AddRadioButton("rbLocalSettings", "If mapping takes more than");
            rbLocalSettings.Left += 6;
            rbLocalSettings.Click += new EventHandler(Timeoutsettings_Click);

            // The text box, "seconds," label and action combo are each placed after the previous
            // control, so the row reads "If mapping takes more than N seconds, action".
            textTimeout = AddTextBox("textTimeout", rbLocalSettings);
            textTimeout.Left = rbLocalSettings.Right;
            textTimeout.Top = rbLocalSettings.Top;
            textTimeout.Width = 29;
            textTimeout.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // The key filter only limits typing, so Save still checks for empty, non-numeric,
            // negative and zero values.
            textTimeout.KeyPress += new KeyPressEventHandler(Utilities.TextBoxPositiveNumber_KeyPress);

            labelTimeout = AddLabel("labelTimeout", "seconds,", textTimeout);

            comboAction = AddComboBox("comboAction", labelTimeout);
            // The item order matters: indices 0, 1 and 2 match the codes r, l and t in both Load
            // and Save.
            comboAction.Items.Add("Continue in background");
            comboAction.Items.Add("Continue at reduced priority");
            comboAction.Items.Add("Terminate");
            comboAction.SelectedIndex = 0;
            comboAction.DropDownStyle = ComboBoxStyle.DropDownList;
            comboAction.Width = scaleHelper.ScaleHorizontal(171);

            // The checkbox is bound to the "default" attribute in Load and Save.
            defaultPrinter = AddCheckbox("cbSkipIfExists", SearchFieldDefault);
            base.ShowRunOnce();
            base.ShowUndo();
            base.ShowAsync();
        }

        private void Timeoutsettings_Click(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so the sender decides whether the local
            // timeout controls are enabled.
            if (sender == rbLocalSettings)
            {
                textTimeout.Enabled = true;
                comboAction.Enabled = true;
                textTimeout.Focus();
            }
            else
            {
                textTimeout.Enabled = false;
                comboAction.Enabled = false;
                // Clearing the text means that switching back to local makes Save's empty check
                // require a new timeout.
                textTimeout.Text = string.Empty;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UemSettingsDialog.Dispose(textUnc);
                UemSettingsDialog.Dispose(defaultPrinter);

                UemSettingsDialog.Dispose(textTimeout);
                UemSettingsDialog.Dispose(labelTimeout);
                UemSettingsDialog.Dispose(comboAction);
                UemSettingsDialog.Dispose(labelTimeoutOptions);
                UemSettingsDialog.Dispose(rbGlobalSettings);
                UemSettingsDialog.Dispose(rbLocalSettings);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            textUnc.Text = setting.GetAttribute("remote");
            defaultPrinter.Checked = (setting.GetAttribute("default") == "1");
            // This reads cbAsync as it stands when the method runs, so the snapshot depends on the
            // async box already holding the stored value.
            asyncEnabledOnLoad = cbAsync.Checked;

            textTimeout.Text = (setting.GetAttribute("waitTime"));
            string onTimeout = setting.GetAttribute("timeoutAction");
            // Both controls are enabled first, and only the global-settings branch disables them
            // again.
            textTimeout.Enabled = comboAction.Enabled = true;

            // For example, timeoutAction "l" selects index 1 and checks the local radio button. A
            // missing or unknown code selects global settings.
            comboAction.SelectedIndex = 0;
            if (onTimeout == "t")
            {
                comboAction.SelectedIndex = 2;
                rbLocalSettings.Checked = true;
            }
            else if (onTimeout == "l")
            {
                comboAction.SelectedIndex = 1;
                rbLocalSettings.Checked = true;
            }
            else if (onTimeout == "r")
            {
                comboAction.SelectedIndex = 0;
                rbLocalSettings.Checked = true;
            }
            else
            {
                rbGlobalSettings.Checked = true;
                textTimeout.Enabled = false;
                comboAction.Enabled = false;
            }

            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // All trailing backslashes are removed and written back to the box. A path ending in
            // `printer\` becomes one ending in `printer`, and a value of only backslashes becomes
            // empty and fails the next check.
            textUnc.Text = textUnc.Text.TrimEnd(new char[] { '\\' });
            // Each validator returns true when its check fails, and Save then stops by returning
            // false.
            if (validator.IsEmpty(textUnc, SearchFieldRemotePath))
                return false;
            if (validator.IsNoUncPath(textUnc, SearchFieldRemotePath))
                return false;
            if (validator.IsInvalidPathName(textUnc, SearchFieldRemotePath, true))
                return false;

            // We notify the administrator to switch to async mode.
            if (!cbAsync.Checked && asyncEnabledOnLoad)
            {
                // Cancel is the default button. Yes turns async on and continues, No keeps the
                // synchronous mapping, and Cancel aborts the save.
                DialogResult result = MessageBox.Show(
                    "NOTE: It is strongly recommended to map printers asynchronously. Not doing so might degrade logon performance or result in hangs when a user logs on.\r\n\r\n" +
                    "Do you want to change the printer mapping to run asynchronously?",
                    "Change printer mapping to run asynchronously?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);

                if (result == DialogResult.Yes)
                {
                    cbAsync.Checked = true;
                }
                else if (result == DialogResult.Cancel)
                {
                    return false;
                }
            }

            if (rbLocalSettings.Checked)
            {
                if (validator.IsEmpty(textTimeout, "Timeout"))
                    return false;
                if (validator.IsNonNumeric(textTimeout, "Timeout"))
                    return false;
                // Any minus sign in the text is rejected with its own message.
                if (textTimeout.Text.Contains("-"))
                    return !validator.ShowErrorMessage(textTimeout, "Timeout can not be negative", new string[0]);
                if (validator.IsZero(textTimeout, "Timeout"))
                    return false;
                SetAttribute("waitTime", textTimeout.Text);
                // Indices map to codes in the reverse of Load's mapping: 0 to r, 1 to l and 2 to
                // t.
                if (comboAction.SelectedIndex == 0)
                    SetAttribute("timeoutAction", "r");
                else if (comboAction.SelectedIndex == 1)
                    SetAttribute("timeoutAction", "l");
                else if (comboAction.SelectedIndex == 2)
                    SetAttribute("timeoutAction", "t");
            }
            else
            {
                // Empty values are what Load and GetSearchValues treat as "Use global settings".
                SetAttribute("timeoutAction", string.Empty);
                SetAttribute("waitTime", string.Empty);
            }
            SetAttribute("remote", textUnc.Text);
            // Load shows the box as checked only when the stored value is "1".
            SetAttribute("default", defaultPrinter.Checked);

            return true;
        }

        private static IList<string> GetSearchFields()
        {
            // The three field names are passed to SearchMediator.ExtendSearchFields, and its
            // result is returned.
            return SearchMediator.ExtendSearchFields(new string[] { SearchFieldRemotePath, SearchFieldTimeout, SearchFieldDefault }, true, true, true);
        }

        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            var searchValues = new Dictionary<string, string>()
            {
                { SearchFieldRemotePath, setting.GetAttribute("remote") },
            };
            string timeoutAction;
            // This table mirrors the combo box texts. For example, code "t" with waitTime "30"
            // gives "If mapping takes more than 30 seconds, Terminate".
            if (new Dictionary<string, string>()
            {
                { "t", "Terminate" },
                { "l", "Continue at reduced priority" },
                { "r", "Continue in background" },
            }.TryGetValue(setting.GetAttribute("timeoutAction"), out timeoutAction))
            {
                timeoutAction = string.Format("If mapping takes more than {0} seconds, {1}", setting.GetAttribute("waitTime"), timeoutAction);
            }
            else
            {
                // Empty or unknown codes, including those written by the global branch of Save,
                // fall here.
                timeoutAction = "Use global settings";
            }
            searchValues[SearchFieldTimeout] = timeoutAction;
            // The default field is added only for "1", so a missing key means the mapping is not
            // the default printer.
            if (setting.GetAttribute("default") == "1")
            {
                searchValues[SearchFieldDefault] = SearchFieldDefault;
            }
            // The filled dictionary and the setting go to SearchMediator.ExtendSearchValues before
            // the dictionary is returned.
            SearchMediator.ExtendSearchValues(setting, searchValues, true, "printer mapping", true);
            return searchValues;
        }
    }
}

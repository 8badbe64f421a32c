/*
 * Edits one printer mapping setting in a UEM settings dialog. The constructor builds the controls
 * for the remote path, the timeout options and the default printer flag.
 * LoadUemTypeSpecificAttributes copies the XML attributes remote, default, waitTime and
 * timeoutAction into those controls, and SaveUemTypeSpecificAttributes validates the controls and
 * writes them back. The two methods share asyncEnabledOnLoad. The static GetSearchFields and
 * GetSearchValues turn the same attributes into searchable text, using the same labels and the
 * same letter codes for the timeout action.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class PrinterMappingDialog : UemSettingsDialog
    {
        public const string XmlType = @"printerMapping";

        /// <summary>
        /// Search field labels. SearchFieldDefault is also the checkbox caption and the search
        /// value stored for a default printer.
        /// </summary>
        private const string SearchFieldRemotePath = @"Remote path";
        private const string SearchFieldTimeout = @"Timeout options";
        private const string SearchFieldDefault = @"Default printer";

        private readonly KryptonTextBox textUnc = null;
        private readonly KryptonCheckBox defaultPrinter = null;

        /// <summary>
        /// Captured by Load so that Save warns only when async was on at load and has since been
        /// switched off. A setting that was already synchronous is not warned about again.
        /// </summary>
        private bool asyncEnabledOnLoad = false;

        private readonly KryptonTextBox textTimeout;
		private readonly KryptonLabel labelTimeout;
		private readonly KryptonComboBox comboAction = null;
        private readonly KryptonLabel labelTimeoutOptions = null;
        private readonly KryptonRadioButton rbGlobalSettings = null;
        private readonly KryptonRadioButton rbLocalSettings = null;

        internal PrinterMappingDialog(string folder) : this(folder, false)
        {
        }

        internal PrinterMappingDialog(string folder, bool isFileBased) : base(folder)
        {
            IsFileBased = isFileBased;

            Text = "Printer Mapping";
            xmlType = XmlType;
            // Default attribute text handed to the base dialog, with async set to 1.
            defaultXmlAttributes = @"async='1'";

            textUnc = AddBrowsableTextBox("textUnc", @"Remote path:", (sender, e) =>
            {
                BrowsePrinter(sender, "Please select a printer.");
            });

            labelTimeoutOptions = AddLabel("labelOptions", @"Timeout options:");
            rbGlobalSettings = AddRadioButton("rbGlobalSettings", @"Use global settings");
            // Both radio buttons are shifted 6 pixels right, which indents them under the "Timeout
            // options" label.
            rbGlobalSettings.Left += 6;
            rbGlobalSettings.Click += Timeoutsettings_Click;

            rbLocalSettings = AddRadioButton("rbLocalSettings", @"If mapping takes more than");
            rbLocalSettings.Left += 6;
            rbLocalSettings.Click += Timeoutsettings_Click;

            textTimeout = AddTextBox("textTimeout", rbLocalSettings);
            // The timeout box sits on the same row as rbLocalSettings, directly to its right, so
            // that the radio button's caption reads on into the box.
            textTimeout.Left = rbLocalSettings.Right;
            textTimeout.Top = rbLocalSettings.Top;
            textTimeout.Width = 29;
            textTimeout.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            // The key filter limits typing, but Save still rejects empty, non-numeric, negative
            // and zero values.
            textTimeout.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;

            labelTimeout = AddLabel("labelTimeout", "seconds,", textTimeout);

            // Item order matters. Indices 0, 1 and 2 map to the codes "r", "l" and "t" in Load,
            // Save and GetSearchValues, so reordering the items changes what gets stored.
            comboAction = AddComboBox("comboAction", labelTimeout);
            comboAction.Items.Add(@"Continue in background");
            comboAction.Items.Add(@"Continue at reduced priority");
            comboAction.Items.Add(@"Terminate");
            comboAction.SelectedIndex = 0;
            comboAction.DropDownStyle = ComboBoxStyle.DropDownList;
            comboAction.Width = scaleHelper.ScaleHorizontal(171);

            // The checkbox is named cbSkipIfExists, but it reads and writes the "default"
            // attribute.
            defaultPrinter = AddCheckbox("cbSkipIfExists", SearchFieldDefault);

            ShowRunOnce();
            ShowUndo();
            ShowAsync();
        }

        /// <summary>
        /// Choosing local settings enables the timeout inputs and focuses the box. Choosing global
        /// settings disables them and clears the seconds.
        /// </summary>
        private void Timeoutsettings_Click(object sender, EventArgs e)
        {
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
                textTimeout.Text = string.Empty;

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textUnc);
                Dispose(defaultPrinter);
                Dispose(textTimeout);
                Dispose(labelTimeout);
                Dispose(comboAction);
                Dispose(labelTimeoutOptions);
                Dispose(rbGlobalSettings);
                Dispose(rbLocalSettings);
            }

            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            textUnc.Text = setting.GetAttribute("remote");
            defaultPrinter.Checked = (setting.GetAttribute("default") == "1");

            // Remember async option on open
            asyncEnabledOnLoad = cbAsync.Checked;

            // initialize printer timeout time
            textTimeout.Text = setting.GetAttribute("waitTime");
            string timeoutValue = setting.GetAttribute("timeoutAction");

            // Both inputs are enabled first, and only the fallback branch disables them again. Any
            // timeoutAction other than "t", "l" or "r", including an empty one, selects global
            // settings.
            textTimeout.Enabled = comboAction.Enabled = true;
            comboAction.SelectedIndex = 0; // initialize timeout action to "continue in background"
            if (timeoutValue == "t") // "Terminate"
            {
                comboAction.SelectedIndex = 2;
                rbLocalSettings.Checked = true;
            }
            else if (timeoutValue == "l") // "Continue at reduced priority"
            {
                comboAction.SelectedIndex = 1;
                rbLocalSettings.Checked = true;
            }
            else if (timeoutValue == "r") // "Continue in background"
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

        /// <summary>
        /// Every check that can return false runs before the first SetAttribute call. A rejected
        /// save therefore leaves the attributes unwritten, although the trimmed path and any async
        /// change stay in the controls.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Remove trailing backslashes
            textUnc.Text = textUnc.Text.TrimEnd('\\');

            // Validate the information before we save/overwrite the configuration file
            if (validator.IsEmpty(textUnc, SearchFieldRemotePath)) return false;
            // The path must be non-empty, a UNC path and a valid path name, checked in that order
            // against the already trimmed text.
            if (validator.IsNoUncPath(textUnc, SearchFieldRemotePath)) return false;
            if (validator.IsInvalidPathName(textUnc, SearchFieldRemotePath, true)) return false;

            // Check whether user is aware that async = False is not recommended
            if (!cbAsync.Checked && asyncEnabledOnLoad)
            {
                // The default button is Cancel. Yes switches async back on, No keeps the mapping
                // synchronous and continues saving, and Cancel aborts the save.
                DialogResult res = MessageBox.Show("NOTE: It is strongly recommended to map printers asynchronously. Not doing so might degrade logon performance or result in hangs when a user logs on.\r\n\r\nDo you want to change the printer mapping to run asynchronously?",
                                "Change printer mapping to run asynchronously?",
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (res == DialogResult.Yes)
                {
                    cbAsync.Checked = true;
                }
                else if (res == DialogResult.Cancel)
                {
                    return false;
                }
            }

            if (rbLocalSettings.Checked)
            {
                if (validator.IsEmpty(textTimeout, "Timeout")) return false;
                if (validator.IsNonNumeric(textTimeout, "Timeout")) return false;
                if (textTimeout.Text.Contains("-")) return !validator.ShowErrorMessage(textTimeout, "Timeout can not be negative");
                if (validator.IsZero(textTimeout, "Timeout")) return false;
                    // waitTime is stored exactly as typed, for example "30".
                    SetAttribute("waitTime", textTimeout.Text);

                if (comboAction.SelectedIndex == 0)
                    SetAttribute("timeoutAction", "r");
                else if (comboAction.SelectedIndex == 1)
                    SetAttribute("timeoutAction", "l");
                else if (comboAction.SelectedIndex == 2)
                    SetAttribute("timeoutAction", "t");
            }

            else
            {
                // With global settings, both timeout attributes are written as empty strings. Load
                // reads an empty timeoutAction as global settings.
                SetAttribute("timeoutAction", string.Empty);
                SetAttribute("waitTime", string.Empty);
            }

            SetAttribute("remote", textUnc.Text);
            // Load treats only the value "1" as checked.
            SetAttribute("default", defaultPrinter.Checked);
            return true;
        }

        /// <summary>
        /// Returns the three printer-specific labels, extended by SearchMediator with the shared
        /// search fields.
        /// </summary>
        private static IList<string> GetSearchFields()
        {
            return SearchMediator.ExtendSearchFields(new string[] { SearchFieldRemotePath, SearchFieldTimeout, SearchFieldDefault }, true, true, true);
        }

        /// <summary>
        /// Builds the searchable text for one setting. For example, timeoutAction "l" with waitTime
        /// "30" becomes "If mapping takes more than 30 seconds, Continue at reduced priority".
        /// </summary>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            var values = new Dictionary<string, string>
            {
                { SearchFieldRemotePath, setting.GetAttribute("remote") }
            };

            var timeoutTranslations = new Dictionary<string, string>
            {
                {"t", @"Terminate" },
                {"l", @"Continue at reduced priority" },
                {"r", @"Continue in background" }
            };

            string timeoutValue;
            // An unknown or empty code falls through to "Use global settings", matching Load's
            // fallback.
            if (timeoutTranslations.TryGetValue(setting.GetAttribute("timeoutAction"), out timeoutValue))
            {
                timeoutValue = string.Format("If mapping takes more than {0} seconds, {1}", setting.GetAttribute("waitTime"), timeoutValue);
            }
            else
            {
                timeoutValue = @"Use global settings";
            }
            values[SearchFieldTimeout] = timeoutValue;

            // The default printer entry is added only when the attribute is "1". Otherwise that
            // key is absent from the dictionary.
            if (setting.GetAttribute("default") == "1")
            {
                values[SearchFieldDefault] = SearchFieldDefault;
            }

            // Adds the shared search values, passing "printer mapping" as the label for this
            // setting type.
            SearchMediator.ExtendSearchValues(setting, values, true, "printer mapping", true);
            return values;
        }
    }
}

/*
 * Edits one global privilege-elevation setting. On Shown it loads the XML element and conditions
 * through the base class, copies the attributes into the checkboxes and text boxes, and then
 * applies the enable rules. On OK it writes the controls back as attributes, checks the message
 * fields only when they are needed, and closes only if SaveXml reports success. A ChangeTracker
 * watches the dialog and is stopped before a successful close. Static helpers list the search
 * field names and build their display values from a setting element.
 */
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    public partial class PrivilegeElevationGlobalConfigDialog : GlobalConfigBase
    {
        private readonly ChangeTracker changeTracker;
        /// <summary>
        /// Holds whether the setting was active when it was loaded. OK uses it to warn only on an
        /// inactive-to-active switch, and passes it to SaveXml.
        /// </summary>
        private bool enabledOnOpen;

        private const string SearchFieldActivate = "Activate privilege elevation";
        private const string SearchFieldAlsoElevateChildren = "Also elevate all child processes";
        private const string SearchFieldAskUser = "Ask user to elevate";
        private const string SearchFieldMessageTitle = "Message title";
        private const string SearchFieldMessageText = "Message text";

        public PrivilegeElevationGlobalConfigDialog(string folder) : base(folder)
        {
            this.InitializeComponent();

            DPIHelper.Initialize(this);

            // dialog changes tracker
            changeTracker = new ChangeTracker(this, () => DisableSave);
            // Edits to the conditions list reach the tracker through its ConditionsChanged event.
            conditionsControl.ConditionsChanged += changeTracker.TrackChange;
            AddTabs(changeTracker);

            // Only the message checkbox passes true, so focus jumps to the title box only when
            // that box is clicked.
            cbEnable.Click += (_,__) => HandleControlState(false);
            cbElevateMessage.Click += (_,__) => HandleControlState(true);
        }

        /// <summary>
        /// The conditions, UIA and message areas follow cbEnable. The two text boxes follow
        /// cbElevateMessage on their own, so that state is kept even while the whole message group
        /// is disabled.
        /// </summary>
        private void HandleControlState(bool focusMessage)
        {
            conditionsControl.Enabled = groupMessage.Enabled = groupUia.Enabled = cbEnable.Checked;
            textMessageTitle.Enabled = textMessageText.Enabled = cbElevateMessage.Checked;

            // if the 'Message' checkbox has just been checked,
            // move the focus to the 'Title' textbox
            if (focusMessage && textMessageTitle.Enabled)
            {
                textMessageTitle.Focus();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Button2 makes Cancel the default choice. Choosing Cancel returns before any
            // attribute is written, and the dialog stays open.
            if (cbEnable.Checked && !enabledOnOpen)
            {
                if (MessageBox.Show(
                    "Activating privilege elevation could provide opportunity for malicious use of this feature to gain further elevated access." +
                    "\r\n\r\n" +
                    "See the Renvivan\u00A0Dynamic\u00A0Environment\u00A0Manager Administration Guide for details.",
                    "Privilege Elevation",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
            }

            SetAttribute("disabled", !cbEnable.Checked);
            SetAttribute("askToElevate", cbElevateMessage.Checked);
            SetAttribute("elevateUiaChildProcesses", cbUiaChildProcessElevate.Checked);

            // Empty title and text are accepted when either checkbox is unchecked. If validation
            // fails, the three flag attributes above have already been set on the element.
            if (cbEnable.Checked && cbElevateMessage.Checked)
            {
                // validate entered elements
                var validator = new FormValidator();
                if (validator.IsEmpty(textMessageTitle, SearchFieldMessageTitle)) return;
                if (validator.IsEmpty(textMessageText, SearchFieldMessageText)) return;
            }

            SetAttribute("messageTitle", textMessageTitle.Text);
            SetAttribute("messageText", textMessageText.Text);

            // When SaveXml returns false the dialog stays open and the tracker keeps running.
            if (SaveXml(conditionsControl, enabledOnOpen, cbEnable.Checked))
            {
                changeTracker.Stop();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The control states are applied last so they reflect the values just loaded.
        /// </summary>
        private void PrivilegeElevationGlobalConfigDialog_Shown(object sender, EventArgs e)
        {
            LoadXml(conditionsControl);
            // When DisableSave is set, OK is disabled and the conditions become read-only.
            btnOk.Enabled = !DisableSave;
            conditionsControl.IsReadOnly = DisableSave;

            // get data from XML element
            enabledOnOpen = cbEnable.Checked = setting.GetAttribute("disabled") != "1";
            cbElevateMessage.Checked =  setting.GetAttribute("askToElevate") == "1";
            cbUiaChildProcessElevate.Checked = setting.GetAttribute("elevateUiaChildProcesses") == "1";
            textMessageTitle.Text = setting.GetAttribute("messageTitle");
            textMessageText.Text = setting.GetAttribute("messageText");

            HandleControlState(false);
        }

        private static IList<string> GetSearchFields()
        {
            return new string[] {
                SearchFieldActivate,
                SearchFieldAlsoElevateChildren,
                SearchFieldAskUser,
                SearchFieldMessageTitle,
                SearchFieldMessageText
                };
        }

        /// <summary>
        /// Fields are added only when they apply. With disabled="1", askToElevate="1" and
        /// messageTitle="T", the result maps Activate to "Privilege Elevation is not active", adds
        /// the ask entry, maps the title to "T" and maps the text to an empty string. The
        /// child-process entry is left out.
        /// </summary>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            var values = new Dictionary<string, string>();

            values[SearchFieldActivate] = string.Format("Privilege Elevation is {0}active",
                setting.GetAttribute("disabled") != "1" ? "" : "not ");

            if (setting.GetAttribute("elevateUiaChildProcesses") == "1")
            {
                values[SearchFieldAlsoElevateChildren] = SearchFieldAlsoElevateChildren;
            }

            if (setting.GetAttribute("askToElevate") == "1")
            {
                values[SearchFieldAskUser] = SearchFieldAskUser;
                values[SearchFieldMessageTitle] = setting.GetAttribute("messageTitle");
                values[SearchFieldMessageText] = setting.GetAttribute("messageText");
            }

            return values;
        }
    }
}

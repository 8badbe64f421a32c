using System;
using System.Windows.Forms;
using Krypton = ComponentFactory.Krypton;

namespace Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard
{
    /// <summary>
    /// Event args to be used for event OnSettingsChanged.
    /// </summary>
    public class SettingsEventArgs : System.EventArgs
    {
        public bool SettingSelected { get; private set; }

        internal SettingsEventArgs(bool settingSelected)
        {
            this.SettingSelected = settingSelected;
        }
    }

    internal class SuiteInfo
    {
        // Some pages need "indirect" handling, e.g. when triggered from a link label. Careless handling of event propagation can lead to weird effects where event handlers are called endlessly.
        // This indicator helps to determine where a page change is in fact due to the fact that a checkbox just got checked, or whether it appeared due to making the whole group visible.
        private bool justGotChecked;

        /// <summary>
        /// Panel containing the check boxes of e.g. User Profile Management
        /// </summary>
        private readonly Krypton.Toolkit.KryptonPanel panel;

        private SuiteInfo(Krypton.Toolkit.KryptonPanel panel)
        {
            this.panel = panel;
        }

        /// <summary>
        /// Connects a radio button with the corresponding panel
        /// </summary>
        internal static void Connect(Krypton.Toolkit.KryptonPanel panel, Krypton.Toolkit.KryptonRadioButton radioButton)
        {
            // The two Tags point at each other: the panel holds its radio button and the radio
            // button holds the SuiteInfo. Buttons whose Tag is not a SuiteInfo are ignored by
            // every handler.
            panel.Tag = radioButton;
            radioButton.Tag = new SuiteInfo(panel);
        }

        /// <summary>
        /// Processes change events from a given radio button.
        /// </summary>
        /// <param name="radioButton">radio button whose some state has just been changed</param>
        internal static void ProcessRadioButtonChange(Krypton.Toolkit.KryptonRadioButton radioButton)
        {
            SuiteInfo suiteInfo = radioButton.Tag as SuiteInfo;
            if (suiteInfo != null)
            {
                // Recorded before the checkboxes are touched so that the following click handler
                // can tell a fresh check from a repeat click.
                suiteInfo.justGotChecked = radioButton.Checked;
                DetermineVisibility(radioButton);

                // Forward change to all checkboxes in panel
                foreach (Control c in suiteInfo.panel.Controls)
                {
                    if (c is Krypton.Toolkit.KryptonCheckBox)
                    {
                        ((Krypton.Toolkit.KryptonCheckBox)c).Checked = radioButton.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures correct visibility of the panel tied to the given radio button.
        /// </summary>
        internal static void DetermineVisibility(Krypton.Toolkit.KryptonRadioButton radioButton)
        {
            SuiteInfo suiteInfo = radioButton.Tag as SuiteInfo;
            if (suiteInfo != null)
            {
                // The panel is shown only while its radio button is checked. Unchecking hides it
                // again.
                suiteInfo.panel.Visible = radioButton.Checked;
            }
        }

        /// <summary>
        /// Processes click events from a given radio button.
        /// </summary>
        /// <param name="radioButton">radio button which has been clicked</param>
        internal static void ProcessRadioButtonClick(Krypton.Toolkit.KryptonRadioButton radioButton)
        {
            SuiteInfo suiteInfo = radioButton.Tag as SuiteInfo;
            if (suiteInfo != null)
            {
                // A click on an unchecked button fires CheckedChanged first, setting
                // justGotChecked to true, so the button stays on. A click on a button that was
                // already checked leaves the flag false, so it is unchecked here, which lets the
                // user clear a chosen option.
                if (!suiteInfo.justGotChecked)
                {
                    radioButton.Checked = false;
                }
                // Reset so the next click on this already checked button counts as a second click
                // and clears it.
                suiteInfo.justGotChecked = false;
            }
        }
    }
}

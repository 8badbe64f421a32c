/*
 * Shows a scrollable list of settings as checkboxes and reports selection changes through the
 * SelectionChanged event. The host sets SettingsType, then Settings to build the controls, and may
 * then set SelectedSettings; each control's Tag holds the dictionary value, and those values are
 * what SelectedSettings returns. In ApplicationTemplates mode a key of the form suite\item becomes
 * a checkbox inside a hidden panel for its suite, headed by a radio button with an image, and a
 * key with no backslash becomes a top-level radio button; SuiteInfo links each suite panel to its
 * radio button. The raiseSelectionChangedEvent flag keeps the event quiet while controls are built
 * or checked in code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard
{
    public partial class BinarySettingsList : UserControl
    {
        public BinarySettingsList()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
        }

        /// <summary>
        /// Must be set before Settings, because AddItems reads it to pick the layout; changing it
        /// later does not rebuild the list.
        /// </summary>
        public SettingsType SettingsType { private get; set; }

        /// <summary>
        /// Write-only: each assignment throws away all existing controls and builds new ones from
        /// the keys (shown text) and values (stored in Tag); no SelectionChanged is raised while
        /// this runs.
        /// </summary>
        public SortedDictionary<string, string> Settings
        {
            set
            {
                try
                { 
                    raiseSelectionChangedEvent = false;
                    topPanel.Controls.Clear();
                    topPanel.SuspendLayout();
                    AddItems(value);
                    topPanel.ResumeLayout(false);
                }
                finally
                {
                    raiseSelectionChangedEvent = true;
                }
            }
        }

        /// <summary>
        /// Walks nested panels and checks every control whose Tag is in the list, then calls its
        /// click handler by hand, because setting Checked in code does not raise Click, so the
        /// suite radio button and SuiteInfo are kept in step.
        /// </summary>
        private void SelectItems(Control panel, List<string> selectedItems)
        {
            foreach (Control control in panel.Controls)
            {
                if (control is KryptonPanel)
                {
                    SelectItems(control, selectedItems);
                }
                else if (selectedItems.Contains(control.Tag as string))
                {
                    if (control is KryptonRadioButton)
                    {
                        ((KryptonRadioButton)control).Checked = true;
                        rb_Click(control, EventArgs.Empty);
                    }
                    else
                    {
                        ((KryptonCheckBox)control).Checked = true;
                        cb_Click(control, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Suite header radio buttons have a null Tag, so only top-level radio buttons and
        /// checkboxes add their values; the order follows the Controls collections.
        /// </summary>
        private static void CollectSelectedItems(Control panel, List<string> selectedItems)
        {
            foreach (Control control in panel.Controls)
            {
                if (control is KryptonPanel)
                {
                    CollectSelectedItems(control, selectedItems);
                }
                else if (control is KryptonRadioButton && control.Tag != null && control.Tag is string)
                {
                    if (((KryptonRadioButton)control).Checked)
                    {
                        selectedItems.Add(control.Tag as string);
                    }
                }
                else if (control is KryptonCheckBox && ((KryptonCheckBox)control).Checked)
                {
                    selectedItems.Add(control.Tag as string);
                }
            }
        }

        public List<string> SelectedSettings
        {
            get
            {
                List<string> selectedSettings = new List<string>();
                CollectSelectedItems(topPanel, selectedSettings);

                return selectedSettings;
            }
            // A null list is ignored, and items not in the list keep whatever state they already
            // have. The event is held back while items are checked and then raised once with true,
            // only if something ended up selected.
            set
            {
                if (value != null)
                {
                    try
                    {
                        raiseSelectionChangedEvent = false;
                        SelectItems(topPanel, value);
                    }
                    finally
                    {
                        raiseSelectionChangedEvent = true;
                    }

                    if (IsAtLeastOneItemSelected(topPanel.Controls))
                    {
                        OnSelectionChanged(true);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the suite panel being built: pairs the SuspendLayout from AddSuitePanel with
        /// ResumeLayout, adds its header radio button to topPanel and clears suitePanel so a second
        /// call does nothing.
        /// </summary>
        private void FinalizeSuitePanel()
        {
            if (suitePanel != null)
            {
                // A 32-pixel strip on the left of the suite panel, so its checkboxes sit indented
                // under the header radio button.
                KryptonPanel leftPadPanel = new KryptonPanel
                {
                    Dock = DockStyle.Left,
                    Size = new System.Drawing.Size(32, 0)
                };
                leftPadPanel.StateCommon.Color1 = suitePanel.StateCommon.Color1;
                suitePanel.Controls.Add(leftPadPanel);

                // Added to topPanel after the suite panel itself; its null Tag keeps it out of
                // SelectedSettings.
                KryptonRadioButton rb = AddRadioButton(topPanel, suitePanel.Text, null);
                rb.Values.Image = imageList.Images[0];
                rb.StateCommon.Image.ImageH = PaletteRelativeAlign.Center;

                SuiteInfo.Connect(suitePanel, rb);

                suitePanel.ResumeLayout(false);
                suitePanel = null;
            }
        }

        /// <summary>
        /// Keys are walked from last to first, and controls docked to the top are added in that
        /// order; SetTabOrder walks each Controls collection in the same reverse order.
        /// </summary>
        private void AddItems(IDictionary<string, string> settings)
        {
            string[] settingsKeys = new string[settings.Count];
            settings.Keys.CopyTo(settingsKeys, 0);

            for (int j = settingsKeys.Length - 1; j >= 0; --j)
            {
                string key = settingsKeys[j];

                if (SettingsType == SettingsType.ApplicationTemplates)
                {
                    // Splits at the first backslash only, so "Suite\Sub\Item" gives suite "Suite"
                    // and item text "Sub\Item".
                    string[] parts = key.Split(new char[] { '\\' }, 2);

                    if (parts.Length == 2)
                    {
                        string suiteNameOfKey = parts[0];

                        // A suite panel is reused only while consecutive keys share its prefix; a
                        // new prefix closes the open panel and starts another.
                        if (suitePanel == null || suitePanel.Text != suiteNameOfKey)
                        {
                            FinalizeSuitePanel();

                            AddSuitePanel(topPanel, suiteNameOfKey);
                        }

                        AddCheckbox(suitePanel, parts[1], settings[key]);
                    }
                    else
                    {
                        FinalizeSuitePanel();

                        AddRadioButton(topPanel, key, settings[key]);
                    }
                }
                else
                {
                    AddCheckbox(topPanel, key, settings[key]);
                }
            }

            // The last suite panel is still open after the loop and has to be closed here.
            if (SettingsType == SettingsType.ApplicationTemplates)
            {
                FinalizeSuitePanel();
            }

            // Numbering starts at 1 for topPanel itself.
            SetTabOrder(topPanel, 1);
        }

        private KryptonCheckBox AddCheckbox(KryptonPanel parentPanel, string text, string tag)
        {
            KryptonCheckBox cb = new KryptonCheckBox
            {
                Dock = DockStyle.Top,
                Text = text,
                Tag = tag
            };

            parentPanel.Controls.Add(cb);

            cb.Click += cb_Click;

            return cb;
        }

        private KryptonRadioButton AddRadioButton(KryptonPanel parentPanel, string text, string tag)
        {
            KryptonRadioButton rb = new KryptonRadioButton
            {
                Dock = DockStyle.Top,
                Text = text,
                Tag = tag
            };

            parentPanel.Controls.Add(rb);

            rb.Click += rb_Click;
            rb.CheckedChanged += rb_CheckedChanged;

            return rb;
        }

        private void AddSuitePanel(KryptonPanel parentPanel, string suiteName)
        {
            suitePanel = new KryptonPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Text = suiteName,
                Visible = false
            };
            suitePanel.StateCommon.Color1 = parentPanel.StateCommon.Color1;
            suitePanel.SuspendLayout();

            parentPanel.Controls.Add(suitePanel);
        }

        /// <summary>
        /// Depth first: a panel takes the next index before its children, and the returned value is
        /// the next free index. For example, topPanel with a checkbox and a suite panel holding two
        /// checkboxes gives indices 1 to 5.
        /// </summary>
        private static int SetTabOrder(Control panel, int tabIndex)
        {
            panel.TabStop = true;
            panel.TabIndex = tabIndex++;

            for (int j = panel.Controls.Count - 1; j >= 0; --j)
            {
                Control control = panel.Controls[j];

                if (control is KryptonPanel)
                {
                    tabIndex = SetTabOrder(control, tabIndex);
                }
                else
                {
                    control.TabStop = true;
                    control.TabIndex = tabIndex++;
                }
            }

            return tabIndex;
        }

        private static bool IsAtLeastOneItemSelected(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is KryptonPanel && IsAtLeastOneItemSelected(control.Controls))
                {
                    return true;
                }

                if (control is KryptonCheckBox && ((KryptonCheckBox)control).Checked)
                {
                    return true;
                }

                if (control is KryptonRadioButton && ((KryptonRadioButton)control).Checked)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the clicked box's siblings are checked, that is the suite panel in template mode or
        /// topPanel otherwise.
        /// </summary>
        private void cb_Click(object sender, EventArgs e)
        {
            KryptonCheckBox cb = sender as KryptonCheckBox;

            bool isAtLeastOneItemSelected = IsAtLeastOneItemSelected(cb.Parent.Controls);

            if (SettingsType == SettingsType.ApplicationTemplates)
            {
                // In template mode every checkbox sits in a suite panel whose Tag is expected to
                // hold the suite's radio button.
                KryptonRadioButton rb = cb.Parent.Tag as KryptonRadioButton;

                // The radio button follows whether any checkbox in its suite is checked;
                // rb_CheckedChanged is unhooked while it is set so that handler does not run for
                // this change, and the event is raised only when the suite's state really flips.
                if (rb.Checked != isAtLeastOneItemSelected)
                {
                    rb.CheckedChanged -= rb_CheckedChanged;
                    rb.Checked = isAtLeastOneItemSelected;
                    SuiteInfo.DetermineVisibility(rb);
                    rb.CheckedChanged += rb_CheckedChanged;
                    OnSelectionChanged(isAtLeastOneItemSelected);
                }
            }
            else
            {
                OnSelectionChanged(isAtLeastOneItemSelected);
            }
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            KryptonRadioButton rb = sender as KryptonRadioButton;

            SuiteInfo.ProcessRadioButtonChange(rb);

            OnSelectionChanged(rb.Checked);
        }

        private static void rb_Click(object sender, EventArgs e)
        {
            SuiteInfo.ProcessRadioButtonClick(sender as KryptonRadioButton);
        }

        /// <summary>
        /// Does nothing while raiseSelectionChangedEvent is false; the handler is copied to a local
        /// before the null check and the call.
        /// </summary>
        private void OnSelectionChanged(bool settingSelected)
        {
            if (raiseSelectionChangedEvent)
            {
                EventHandler<SettingsEventArgs> th = SelectionChanged;
                if (th != null)
                {
                    th(this, new SettingsEventArgs(settingSelected));
                }
            }
        }

        public event EventHandler<SettingsEventArgs> SelectionChanged;

        private bool raiseSelectionChangedEvent = true;
    }
}

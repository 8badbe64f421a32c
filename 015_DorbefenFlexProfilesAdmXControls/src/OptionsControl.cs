/*
 * Builds an editor for one policy by turning each presentation element into a ControlBase subclass
 * hosted in a top-down flow panel. It relays each child's change as SettingChanged and forwards
 * load, validation and save to every child in presentation order. EditPolicy2 must run first,
 * since the other calls only reach the controls it built. The counters and the ignore-reason list
 * summarise the same children for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Model;
using IElement = Dorbefen.FlexProfiles.AdmX.Model.Presentation.IElement;
using TextBox = Dorbefen.FlexProfiles.AdmX.Model.Presentation.TextBox;
using CheckBox = Dorbefen.FlexProfiles.AdmX.Model.Presentation.CheckBox;
using ComboBox = Dorbefen.FlexProfiles.AdmX.Model.Presentation.ComboBox;
using ListBox = Dorbefen.FlexProfiles.AdmX.Model.Presentation.ListBox;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public partial class OptionsControl : UserControl
    {
        public delegate void OnSettingChanged(EventArgs e);

        public enum PolicyStatus
        {
            Enabled,
            Disabled,
            NotConfigured
        }

        /// <summary>
        /// Holds the same children that were added to _panel. Loading, saving, validation and the
        /// counters all iterate this list.
        /// </summary>
        private List<ControlBase> _controls = new List<ControlBase>();

        public OptionsControl()
        {
            InitializeComponent();

            DPIHelper.Initialize(this);

            _panel.FlowDirection = FlowDirection.TopDown;

            this.MouseMove += new MouseEventHandler(OptionsControl_MouseMove);
        }

        /// <summary>
        /// GetChildAtPoint only looks at direct children. The tooltip of the child under the cursor
        /// is shown at that child's centre.
        /// </summary>
        void OptionsControl_MouseMove(object sender, MouseEventArgs e)
        {
            Control currentControl = GetChildAtPoint(e.Location);
            if (currentControl != null)
            {
                string stringToShow = _toolTip.GetToolTip(currentControl);
                _toolTip.ShowAlways = true;
                _toolTip.Show(stringToShow, currentControl, currentControl.Width / 2, currentControl.Height / 2);
            }
        }

        /// <summary>
        /// Counts every activated control, ignored ones included. CountOfActivatedControls leaves
        /// the ignored ones out, so three activated controls with one ignored give 3 here and 2
        /// there.
        /// </summary>
        public long ControlsToActivate
        {
            get
            {
                long controlsToActivateCount = 0;

                foreach (ControlBase control in _controls)
                {
                    if (control.ControlActivated)
                        controlsToActivateCount++;
                }

                return controlsToActivateCount;
            }
        }

        public long CountOfActivatedControls
        {
            get
            {
                long activatedControls = 0;
                foreach (ControlBase control in _controls)
                {
                    if (control.ControlActivated && !control.ControlIgnored)
                        activatedControls++;
                }

                return activatedControls;
            }
        }

        /// <summary>
        /// Builds a new list on each call, filled only from controls that report themselves
        /// ignored.
        /// </summary>
        public List<IgnoreReasons> IgnoreReasons
        {
            get
            {
                List<IgnoreReasons> reasons = new List<IgnoreReasons>();

                foreach (ControlBase cnt in _controls)
                {
                    if (cnt.ControlIgnored)
                        cnt.CopyIgnoredReason(reasons);
                }

                return reasons;
            }
        }

        public void EditPolicy2(Policy policy)
        {
            // Clearing both collections first means a second call replaces the previous policy's
            // editors instead of adding to them. A policy without presentation elements leaves the
            // editor empty.
            _panel.Controls.Clear();
            _controls.Clear();

            if (policy.Presentation == null || policy.Presentation.Count == 0)
                return;

            foreach (IElement presentation in policy.Presentation)
            {
                ControlBase newControl = null;

                // The first matching type test wins. Each constructor gets the panel's control
                // collection as its parent, and elements of any other type produce no control.
                if (presentation is Text)
                    newControl = new LabelControl(_panel.Controls, presentation as Text);
                else if (presentation is DecimalTextBox)
                    newControl = new DecimalControl(_panel.Controls, presentation as DecimalTextBox, policy.Key);
                else if (presentation is LongDecimalTextBox)
                    newControl = new LongDecimalControl(_panel.Controls, presentation as LongDecimalTextBox, policy.Key);
                else if (presentation is TextBox)
                    newControl = new TextBoxControl(_panel.Controls, presentation as TextBox, policy.Key);
                else if (presentation is MultiTextBox)
                    newControl = new MultiTextBoxControl(_panel.Controls, presentation as MultiTextBox, policy.Key);
                else if (presentation is CheckBox)
                    newControl = new CheckBoxControl(_panel.Controls, presentation as CheckBox, policy.Key);
                else if (presentation is ComboBox)
                    newControl = new ComboBoxControl(_panel.Controls, presentation as ComboBox, policy.Key);
                else if (presentation is ListBox)
                    newControl = new ListBoxControl(_panel.Controls, presentation as ListBox, policy.Key);
                else if (presentation is DropdownList)
                    newControl = new EnumerationControl(_panel.Controls, presentation as DropdownList, policy.Key);

                if (newControl != null)
                {
                    // This subscription lets every child's change surface as this control's
                    // SettingChanged event.
                    newControl.ControlChanged += new ControlBase.OnControlChanged(ControlChangedEvent);
                    _controls.Add(newControl);
                }
            }

            _panel.PerformLayout();
        }

        /// <summary>
        /// Only controls built by EditPolicy2 are loaded, so it must have run for the same policy.
        /// </summary>
        public void LoadFromStorage(IGpoSetting settings)
        {
            foreach (ControlBase cnt in _controls)
            {
                cnt.LoadFromStorage(settings);
            }
        }

        public event OnSettingChanged SettingChanged;

        /// <summary>
        /// The null check lets the event be raised when nobody has subscribed.
        /// </summary>
        private void FireChanged(EventArgs e)
        {
            if (SettingChanged != null)
                SettingChanged(e);
        }

        private void ControlChangedEvent(EventArgs e)
        {
            FireChanged(e);
        }

        public void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            // Nothing is written when no controls were built, for example after EditPolicy2 with a
            // policy lacking presentation elements.
            if (_panel.Controls.Count == 0)
                return;
           
            foreach (ControlBase cnt in _controls)
            {
                cnt.SaveIntoStorage(status, settings);
            }
        }

        internal bool ValidatePolicy(PolicyState status)
        {
            // The message is shared by ref across controls. Only the first failing control's
            // message is shown, that control gets focus, and the remaining controls are not
            // checked.
            string errorMessage = "";

            foreach (ControlBase cnt in _controls)
            {
                if (cnt.Validate(status, ref errorMessage) == false)
                {
                    System.Windows.Forms.MessageBox.Show(errorMessage);
                    cnt.SetFocus();
                    return false;
                }
            }

            return true;
        }

    }
}

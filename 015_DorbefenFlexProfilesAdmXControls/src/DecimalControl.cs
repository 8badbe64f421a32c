/*
 * Builds a labelled NumericUpDown for one decimal policy element and moves its value between the
 * form and a GPO setting. The constructor sizes the spinner and fits its range from the element's
 * limits. ControlIgnored decides whether the control takes part at all: the validate, key press,
 * value change, save and load paths all return early when it is true. LoadFromStorage raises
 * _ignoreChange while it fills the spinner, so loading fires no change. StoreAsText picks whether
 * the value is saved as text or as a DWORD.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Data;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Edits one 32-bit (DWORD) decimal value: the twin of LongDecimalControl for a decimalTextBox
    /// bound to a decimal element.
    /// </summary>
    class DecimalControl : ControlBase
    {
        private Dorbefen.FlexProfiles.AdmX.Model.Presentation.DecimalTextBox _presentation;
        private System.Windows.Forms.NumericUpDown _upDown;

        public DecimalControl(Control.ControlCollection parent, Dorbefen.FlexProfiles.AdmX.Model.Presentation.DecimalTextBox presentation, string policyKey) : base(parent, presentation.RefID, policyKey)
        {
            _presentation = presentation;
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.AutoSize = true;
            label.Name = "label" + _presentation.RefID;
            label.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label.TabIndex = 0;
            label.Text = presentation.Label;
            label.Visible = true;
            label.Size = new System.Drawing.Size(200, 100);
            label.UseMnemonic = false;
            // ControlIgnored reads _presentation, assigned just above, and records its reasons in
            // _ignoreReasons as a side effect. An ignored control is drawn in red.
            if (this.ControlIgnored)
            {
                label.ForeColor = Color.Red;
            }

            // Every later member reads Decimal, so it must be present. ControlIgnored above
            // returns false when it is null.
            if (_presentation.Decimal == null)
                throw new Exception("Cannot render Decimal control without Decimal Element");

            _upDown = new ValidatedNumericUpDown(_presentation.Spin);
            _upDown.BeginInit();
            _upDown.Name = "upDown" + _presentation.RefID;
            _upDown.TabIndex = 1;
            _upDown.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            _upDown.Maximum = presentation.Decimal.MaxValue;
            _upDown.Minimum = presentation.Decimal.MinValue;
            // An empty range is widened by one so the spinner still has room. For example, Min 10
            // and Max 10 give Max 11. ControlIgnored separately flags a Min above Max.
            if (_upDown.Maximum <= _upDown.Minimum)
                _upDown.Maximum = _upDown.Minimum + 1;
            _upDown.Increment = presentation.SpinStep;

            // The width is measured from the text of Maximum in an 11-point font on a throwaway
            // 1x1 bitmap, with 70 as the floor.
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                SizeF size = g.MeasureString(_upDown.Maximum.ToString(), new Font("Segoe UI", 11, FontStyle.Regular, GraphicsUnit.Point));
                _upDown.Size = new Size(Math.Max((int)size.Width, 70), 20);
            }

            // Only the lower bound is clamped here. A default below Minimum starts at Minimum.
            if (presentation.DefaultValue < _upDown.Minimum)
                _upDown.Value = _upDown.Minimum;
            else
                _upDown.Value = presentation.DefaultValue;
            _upDown.ValueChanged += new EventHandler(upDown_ValueChanged);
            _upDown.KeyPress += new KeyPressEventHandler(upDown_KeyPress);
            _upDown.EndInit();
            if (this.ControlIgnored)
            {
                _upDown.ForeColor = Color.Red;
            }

            _panel.Controls.Add(label);
            _panel.Controls.Add(_upDown);
            _panel.ResumeLayout(false);
            _panel.PerformLayout();
        }

        /// <summary>
        /// The element's own key wins. A null or empty key falls back to the policy key given to
        /// the constructor.
        /// </summary>
        private string Key
        {
            get { return string.IsNullOrEmpty(_presentation.Decimal.Key) ? _policyKey : _presentation.Decimal.Key; }
        }

        /// <summary>
        /// The checks run in order and the first hit returns true, adding its reason at most once.
        /// With a null Decimal the control is never ignored.
        /// </summary>
        public override bool ControlIgnored
        {
            get
            {
                if (_presentation.Decimal != null)
                {
                    if (_presentation.Decimal.ClientExtension.Length > 0)
                    {
                        if (!_ignoreReasons.Contains(IgnoreReasons.ClientSideExtensionIsNotSupported))
                            _ignoreReasons.Add(IgnoreReasons.ClientSideExtensionIsNotSupported);
                        return true;
                    }

                    if (!Locations.IsGpoLocation(Key))
                    {
                        if (!_ignoreReasons.Contains(IgnoreReasons.UnsupportedRegistryLocation))
                            _ignoreReasons.Add(IgnoreReasons.UnsupportedRegistryLocation);
                        return true;
                    }

                    if (_presentation.Decimal.MinValue > _presentation.Decimal.MaxValue)
                    {
                        if (!_ignoreReasons.Contains(IgnoreReasons.InvalidGroupPolicyDefinition))
                            _ignoreReasons.Add(IgnoreReasons.InvalidGroupPolicyDefinition);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only an enabled policy on a control that is not ignored is checked. ForceOnLostFocus
        /// commits any typed text first. If the spinner's value no longer matches the last text
        /// typed, the value was adjusted, so the text is reset and a second Validate call passes.
        /// </summary>
        public override bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            if (ControlIgnored || status != PolicyState.Enabled)
                return true;

            ValidatedNumericUpDown vnd = (ValidatedNumericUpDown)_upDown;
            vnd.ForceOnLostFocus();
            decimal val = _upDown.Value;
            if ((vnd.LastTextEntered != null) && (vnd.LastTextEntered != val.ToString()))
            {
                messageIfValidationFailed = "The value has been adjusted to fit within the limits specified for this field.";
                vnd.LastTextEntered = val.ToString();
                return false;
            }
            // These bounds are the element's own limits, not the spinner's. After the widening in
            // the constructor, the spinner can hold a value outside them.
            if (val < _presentation.Decimal.MinValue)
            {
                messageIfValidationFailed = string.Format("The value you entered is too small. It must be {0} or greater.", _presentation.Decimal.MinValue);
                return false;
            }
            if (val > _presentation.Decimal.MaxValue)
            {
                messageIfValidationFailed = string.Format("The value you entered is too large. It must be {0} or smaller.", _presentation.Decimal.MaxValue);
                return false;
            }
            return true;
        }

        void upDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.ControlIgnored)
                return;
            // Only digit keys raise a change here. Other edits reach FireChanged through
            // ValueChanged.
            if (Char.IsDigit(e.KeyChar))
            {
                FireChanged(e);
            }
        }

        void upDown_ValueChanged(object sender, EventArgs e)
        {
            if (_ignoreChange || ControlIgnored)
                return;
            FireChanged(e);
        }

        /// <summary>
        /// The element is found or created by RefID and its actions are cleared, so each save
        /// replaces the earlier one. NotConfigured still adds an action with none of its fields
        /// set, while an unknown state returns before anything is added.
        /// </summary>
        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if (this.ControlIgnored)
                return;
            IGpoSettingElement e = settings.Elements.FindOrCreate(_presentation.RefID);
            e.Enabled = true;
            e.Name = _presentation.Label;
            e.Actions.Clear();
            IGpoSettingAction action = e.Actions.CreateNewAction();

            switch (status)
            {
                case PolicyState.Enabled:
                    action.Action = GpoSettingActionType.AddValue;
                    action.Key = Key;
                    action.ValueName = _presentation.Decimal.ValueName;
                    action.Soft = _presentation.Decimal.Soft;
                    if (_presentation.Decimal.StoreAsText)
                    {
                        action.ValueType = RegistryValueKind.String;
                        action.ValueDataAsString = _upDown.Value.ToString();
                    }
                    else
                    {
                        action.ValueType = RegistryValueKind.DWord;
                        // The cast drops any fractional part toward zero.
                        action.ValueDataAsLong = (long)_upDown.Value;
                    }
                    break;
                case PolicyState.NotConfigured:
                    break;
                case PolicyState.Disabled:
                    action.Action = GpoSettingActionType.RemoveValue;
                    action.Key = Key;
                    action.ValueName = _presentation.Decimal.ValueName;
                    break;
                default:
                    return;
            }

            e.Actions.Add(action);
            settings.Elements.Add(e);
        }

        /// <summary>
        /// Only the first action is read. Stored text that does not parse as UInt32 becomes 0.
        /// </summary>
        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            _ignoreChange = true;
            try
            {
                IGpoSettingElement e = settings.Elements.Find(_presentation.RefID);
                if (e == null)
                    return;
                if (_presentation.Decimal.StoreAsText)
                {
                    UInt32 val;
                    if (!UInt32.TryParse(e.Actions.GetAt(0).ValueDataAsString, out val))
                        val = 0;
                    _upDown.Value = val;
                }
                else
                    _upDown.Value = e.Actions.GetAt(0).ValueDataAsLong;
            }
            finally
            {
                // This runs in finally, so an early return for a missing element or a throwing
                // assignment still lets later edits fire changes.
                _ignoreChange = false;
            }
        }
    }
}

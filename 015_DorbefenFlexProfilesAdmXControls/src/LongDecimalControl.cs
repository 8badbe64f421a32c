/*
 * Renders a long-decimal policy element as a label and a ValidatedNumericUpDown spinner, and
 * stores its value in a GPO setting element keyed by the presentation's RefID. The constructor
 * requires a Decimal element, copies its bounds, step and default into the spinner and sizes it to
 * fit the largest value. ControlIgnored rejects client extensions, keys outside GPO locations and
 * inverted bounds; an ignored control is shown in red and its other methods do nothing. Digit keys
 * and value changes raise ControlChanged, except while LoadFromStorage sets _ignoreChange.
 * SaveIntoStorage writes the value as a QWord or as text for an enabled policy and a RemoveValue
 * action for a disabled one.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Model;
using System.ComponentModel;
using Dorbefen.FlexProfiles.AdmX.Data;
using Microsoft.Win32;




namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Holds the LongDecimalTextBox presentation and the spinner built from it; the field is typed
    /// NumericUpDown but always holds a ValidatedNumericUpDown.
    /// </summary>
    class LongDecimalControl : ControlBase
    {
        private Dorbefen.FlexProfiles.AdmX.Model.Presentation.LongDecimalTextBox _presentation;
        private System.Windows.Forms.NumericUpDown _upDown;

        #region Constructor and Destructor
        public LongDecimalControl(Control.ControlCollection parent, Dorbefen.FlexProfiles.AdmX.Model.Presentation.LongDecimalTextBox presentation, string policyKey) : base(parent, presentation.RefID, policyKey)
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
            // ControlIgnored runs before the Decimal null check below; for a null Decimal it
            // simply returns false.
            if (this.ControlIgnored)
            {
                label.ForeColor = Color.Red;
            }

            if (_presentation.Decimal == null)
                throw new Exception("Cannot render Long Decimal control without Decimal Element");

            _upDown = new ValidatedNumericUpDown(_presentation.Spin);
            _upDown.BeginInit();
            _upDown.Name = "upDown" + _presentation.RefID;
            _upDown.TabIndex = 1;
            _upDown.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            // Equal or reversed bounds are widened so the spinner has a range: MinValue 10 and
            // MaxValue 10 give a Maximum of 11.
            _upDown.Maximum = presentation.Decimal.MaxValue;
            _upDown.Minimum = presentation.Decimal.MinValue;
            if (_upDown.Maximum <= _upDown.Minimum)
                _upDown.Maximum = _upDown.Minimum + 1;
            _upDown.Increment = presentation.SpinStep;

            // Measures the Maximum's text in 11 point Segoe UI on a throwaway 1x1 bitmap; the
            // width is truncated to an int and raised to at least 70, with a fixed height of 20.
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {

                SizeF size = g.MeasureString(_upDown.Maximum.ToString(), new Font("Segoe UI", 11, FontStyle.Regular, GraphicsUnit.Point));
                int w = (int)size.Width;
                if (w < 70)
                {
                    w = 70;
                }

                _upDown.Size = new Size(w, 20); 
            }


            // A default below Minimum is raised to Minimum; any other default is assigned as it
            // is.
            if (presentation.DefaultValue < _upDown.Minimum)
                _upDown.Value = _upDown.Minimum;
            else
                _upDown.Value = presentation.DefaultValue;
            // Handlers are attached after the initial Value is set, so filling the control raises
            // no change.
            _upDown.ValueChanged += new EventHandler(upDown_ValueChanged);
            
            _upDown.LostFocus += new EventHandler(upDown_LostFocus);
            // Only digit keys report a change; Handled stays false so every key still reaches the
            // spinner.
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

        #endregion
        #region Properties

        /// <summary>
        /// All checks apply only when a Decimal element exists, in this order: client extension,
        /// registry location (its Key or the policy key), then MinValue above MaxValue. Equal
        /// bounds are not ignored; the constructor widens them instead.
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

                    if (!Locations.IsGpoLocation(string.IsNullOrEmpty(_presentation.Decimal.Key) ? _policyKey : _presentation.Decimal.Key))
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
        #endregion
        #region Utility Methods

        /// <summary>
        /// Checks only an enabled, handled control. After ForceOnLostFocus, a typed text that
        /// differs from the resulting value fails once with the adjustment message, and
        /// LastTextEntered is updated to the value's text. Otherwise the value is checked against
        /// the element's bounds: with MinValue 5, a value of 3 fails with "It must be 5 or
        /// greater". Any exception gives the invalid text message.
        /// </summary>
        public override bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            if (ControlIgnored)
                return true;
            if (status != PolicyState.Enabled)
                return true;

            try
            {
                if (_presentation.Decimal != null)
                {
                    ((ValidatedNumericUpDown)_upDown).ForceOnLostFocus();
                    decimal val = _upDown.Value;
                    ValidatedNumericUpDown vnd = _upDown as ValidatedNumericUpDown;
                    if ((vnd != null) && (vnd.LastTextEntered != null) && (vnd.LastTextEntered != val.ToString()))
                    {
                        messageIfValidationFailed = "The value has been adjusted to fit within the limits specified for this field.";
                        vnd.LastTextEntered = val.ToString();
                        return false;
                    }

                    if (val < _presentation.Decimal.MinValue)
                    {
                        messageIfValidationFailed = string.Format("The value you entered is too small. It must be {0} or greater.", _presentation.Decimal.MinValue);
                        return false;
                    }
                    if (val  > _presentation.Decimal.MaxValue)
                    {
                        messageIfValidationFailed = string.Format("The value you entered is too large. It must be {0} or smaller.", _presentation.Decimal.MaxValue);
                        return false;
                    }
                }
            }
            catch //conversion failure
            {
                messageIfValidationFailed = "Decimal Control Text is Invalid";
                return false;
            }
            return true;
        }
      
        void upDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.ControlIgnored)
                return;
            if (Char.IsDigit(e.KeyChar))
            {
                FireChanged(e);
            }
            e.Handled = false;
        }

        void upDown_LostFocus(object sender, EventArgs e)
        {
            if (this.ControlIgnored)
                return;
           
         }

        /// <summary>
        /// _ignoreChange is checked first so loading never reaches FireChanged.
        /// </summary>
        void upDown_ValueChanged(object sender, EventArgs e)
        {
            if (_ignoreChange)
                return;
            if (ControlIgnored)
                return;
            FireChanged(e);
        }

        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if (this.ControlIgnored)
                return;
            // The element is found or created under the presentation's RefID, and its earlier
            // actions are cleared so only the new action remains.
            IGpoSettingElement e = settings.Elements.FindOrCreate(_presentation.RefID);
            e.Enabled = true;

            e.Name = _presentation.Label;
            e.Actions.Clear();
            // One action is created for every state, but NotConfigured leaves it unset yet still adds
            // it below.
            IGpoSettingAction action = e.Actions.CreateNewAction();

          
            switch (status)
            {
                case PolicyState.Enabled:
                    action.Action = GpoSettingActionType.AddValue;
                    action.Key = string.IsNullOrEmpty(_presentation.Decimal.Key) ? _policyKey : _presentation.Decimal.Key;
                    action.ValueName = _presentation.Decimal.ValueName;
                    action.Soft = _presentation.Decimal.Soft;
                    // StoreAsText writes the decimal's text as a String; otherwise the value is
                    // cast to long for a QWord, which drops any fraction (12.7 becomes 12).
                    if (_presentation.Decimal.StoreAsText)
                    {
                        action.ValueType = RegistryValueKind.String;
                        action.ValueDataAsString = _upDown.Value.ToString();
                    }
                    else
                    {
                        action.ValueType = Microsoft.Win32.RegistryValueKind.QWord;
                        action.ValueDataAsLong = (long)_upDown.Value;
                    }
                    break;
                case PolicyState.NotConfigured:
                    break;
                case PolicyState.Disabled:
                    /*
                    * If this policy is disabled, and the sub-setting exists, remove it
                    */

                    action.Action = GpoSettingActionType.RemoveValue;
                    action.Key = string.IsNullOrEmpty(_presentation.Decimal.Key) ? _policyKey : _presentation.Decimal.Key;
                    action.ValueName = _presentation.Decimal.ValueName;

                    break;
                // Other states return before the action and element are added.
                default:
                    /*
                     * If any other state, don't do anything
                     */
                    return;
            }

            e.Actions.Add(action);
            settings.Elements.Add(e);

        }

        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // Suppresses ValueChanged while the stored value is written; the finally block resets
            // the flag even when no element is found.
            _ignoreChange = true;
            try
            {
                IGpoSettingElement e = settings.Elements.Find(_presentation.RefID);
                if (e == null)
                    return;
                if (_presentation.Decimal != null)
                {
                    // Text values are parsed as UInt64 and any text that fails, such as "-5" or
                    // "abc", loads as 0; otherwise the first action's long value is used directly.
                    if (_presentation.Decimal.StoreAsText)
                    {
                        UInt64 val = 0;
                        if (!UInt64.TryParse(e.Actions.GetAt(0).ValueDataAsString, out val))
                            val = 0;
                        _upDown.Value = val;
                    }
                    else
                        _upDown.Value = e.Actions.GetAt(0).ValueDataAsLong;
                }
            }
            finally
            {
                _ignoreChange = false;
            }
        }
        #endregion
    }
    }

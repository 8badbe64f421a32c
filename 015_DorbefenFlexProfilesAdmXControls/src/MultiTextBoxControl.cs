/*
 * Shows one multi-string policy element as a label and a multi-line text box on the base panel,
 * and moves its value between the box and a GPO setting. Each edit is passed on through
 * FireChanged, except while LoadFromStorage fills the box (_ignoreChange) or while the control is
 * ignored. Validate runs its checks only for an enabled policy. SaveIntoStorage swaps the
 * element's actions for a single remove or add action, and LoadFromStorage splits the stored data
 * back into lines. ControlIgnored is worked out again on every read and records its reason in
 * _ignoreReasons.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Edits one multi-string (REG_MULTI_SZ) value: one string per line of a multi-line text box.
    /// The strings are stored joined by "\n".
    /// </summary>
    internal class MultiTextBoxControl : ControlBase
    {
        System.Windows.Forms.TextBox _textBox = new System.Windows.Forms.TextBox();
        Model.Presentation.MultiTextBox _presentation;

        public MultiTextBoxControl(Control.ControlCollection parent, Model.Presentation.MultiTextBox presentation, string policyKey)
            : base(parent, presentation.RefID, policyKey)
        {
            // The check runs before anything else because ControlIgnored and Key both read
            // Element.
            if (presentation.Element == null)
                throw new Exception("Cannot render MultiTextBoxControl with NULL presentation element");

            _presentation = presentation;

            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            label1.AutoSize = true;
            label1.Name = "label" + _presentation.RefID;
            label1.Padding = new Padding(0, 5, 0, 0);
            label1.TabIndex = 0;
            label1.Text = _presentation.Label;
            label1.UseMnemonic = false;

            _textBox.Name = "textBox" + _presentation.RefID;
            _textBox.Multiline = true;
            _textBox.ScrollBars = ScrollBars.Both;
            _textBox.AcceptsReturn = true;
            _textBox.Size = new System.Drawing.Size(220, 80);
            _textBox.TabIndex = 1;

            // Reading ControlIgnored here also records its reason, and red text shows the value
            // will not be applied.
            if (ControlIgnored)
            {
                label1.ForeColor = System.Drawing.Color.Red;
                _textBox.ForeColor = System.Drawing.Color.Red;
            }

            _panel.Controls.Add(label1);
            _panel.Controls.Add(_textBox);
            _panel.ResumeLayout(false);
            _panel.PerformLayout();

            _textBox.TextChanged += new EventHandler(textBox_TextChanged);
        }

        private string Key
        {
            // The element's own key wins over the policy key, and an empty key counts as unset:
            // Key "" with policy key "Software\P" gives "Software\P".
            get { return String.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key; }
        }

        public override bool ControlIgnored
        {
            get
            {
                // A client extension is checked first, so when it is present the location check
                // does not run on that call; each reason is added at most once.
                if (_presentation.Element.ClientExtension.Length > 0)
                {
                    if (!_ignoreReasons.Contains(IgnoreReasons.ClientSideExtensionIsNotSupported))
                        _ignoreReasons.Add(IgnoreReasons.ClientSideExtensionIsNotSupported);
                    return true;
                }

                if (!Model.Locations.IsGpoLocation(Key))
                {
                    if (!_ignoreReasons.Contains(IgnoreReasons.UnsupportedRegistryLocation))
                        _ignoreReasons.Add(IgnoreReasons.UnsupportedRegistryLocation);
                    return true;
                }

                return false;
            }
        }

        void textBox_TextChanged(object sender, EventArgs e)
        {
            // _ignoreChange is true only inside LoadFromStorage, so filling the box from storage
            // does not count as a user change.
            if (_ignoreChange || ControlIgnored)
                return;

            FireChanged(e);
        }

        public override bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            // An ignored control, or a policy that is disabled or not configured, always passes.
            if (ControlIgnored || status != PolicyState.Enabled)
                return true;

            string[] lines = _textBox.Lines;
            // The required check fails only on an empty Text; a box holding just a line break
            // passes it.
            if (_textBox.Text.Length == 0 && _presentation.Element.Required)
            {
                messageIfValidationFailed = "This field is mandatory. Please enter a value.";
                return false;
            }

            // Blank lines count as strings, so with MaxStrings 3 a four-line entry fails even if
            // one line is empty.
            if (lines.Length > _presentation.Element.MaxStrings)
            {
                messageIfValidationFailed = string.Format("Too many strings. Only {0} strings are allowed.", _presentation.Element.MaxStrings);
                return false;
            }

            foreach (string line in lines)
            {
                // MaxLength limits each line separately, not the total, and the first line that is
                // too long gives the message.
                if (line.Length > _presentation.Element.MaxLength)
                {
                    messageIfValidationFailed = string.Format("The value you entered is too long. Only {0} characters are allowed.", _presentation.Element.MaxLength);
                    return false;
                }
            }

            return true;
        }

        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // Clearing the actions of the found element makes a repeated save replace the earlier
            // action rather than add to it.
            IGpoSettingElement el = settings.Elements.FindOrCreate(_presentation.Element.ID);
            el.Actions.Clear();
            el.Name = _presentation.Label;

            IGpoSettingAction action = el.Actions.CreateNewAction();
            action.Key = Key;
            action.ValueName = _presentation.Element.ValueName;
            // Disabled and NotConfigured both remove the value; only Enabled writes data.
            switch (status)
            {
                case PolicyState.Disabled:
                case PolicyState.NotConfigured:
                    action.Action = GpoSettingActionType.RemoveValue;
                    break;

                case PolicyState.Enabled:
                    action.Action = GpoSettingActionType.AddValue;
                    action.ValueType = RegistryValueKind.MultiString;
                    // The lines are joined with "\n", not the box's "\r\n", so ["a","b"] is stored
                    // as "a\nb"; LoadFromStorage splits on the same character.
                    action.ValueDataAsString = string.Join("\n", _textBox.Lines);
                    action.Soft = _presentation.Element.Soft;
                    break;

                default:
                    // Any other state returns after the actions were cleared but before the new
                    // action and the element are added.
                    return;
            }
            el.Actions.Add(action);
            settings.Elements.Add(el);
        }

        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // The flag is reset in finally, so it is cleared even on the early return or an
            // exception.
            this._ignoreChange = true;
            try
            {
                IGpoSettingElement el = settings.Elements.Find(_presentation.Element.ID);
                // With no stored element the box keeps its current text.
                if (el == null)
                    return;

                // Only the first action is read, and null data becomes one empty line: "a\nb"
                // gives the lines "a" and "b".
                _textBox.Lines = (el.Actions.GetAt(0).ValueDataAsString ?? "").Split('\n');
            }
            finally
            {
                this._ignoreChange = false;
            }
        }

        public override void SetFocus()
        {
            _textBox.Focus();
        }
    }
}

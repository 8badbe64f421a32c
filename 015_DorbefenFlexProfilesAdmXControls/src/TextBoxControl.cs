/*
 * Edits one text presentation element through a labelled WinForms TextBox. When the policy is
 * enabled it checks the required flag and the maximum length. On save it writes a registry add or
 * remove action into the setting element with the same ID, and on load it reads the first action's
 * data back. The control is ignored when the element has a client extension or its key is not a
 * GPO location. An ignored control is still shown in red but never raises changes, validates,
 * loads or saves.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Microsoft.Win32;
using Dorbefen.FlexProfiles.AdmX.Model;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    internal class TextBoxControl : ControlBase
    {
        System.Windows.Forms.TextBox _textBox = new System.Windows.Forms.TextBox();
        Model.Presentation.TextBox _presentation;

        public TextBoxControl(System.Windows.Forms.Control.ControlCollection parent, 
            Model.Presentation.TextBox presentation, string policyKey)
            : base(parent, presentation.RefID, policyKey)
        {
            // The element supplies MaxLength, key, value name and flags used throughout, so a
            // presentation without one is rejected at construction.
            if (presentation.Element == null)
                throw new Exception("Cannot render TextBoxControl with NULL presentation element");

            _presentation = presentation;

            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();

            //
            // label1
            //
            label1.AutoSize = true;
            label1.Name = "label" + _presentation.RefID;
            // Top padding of 5 pixels pushes the label text down. UseMnemonic set to false keeps
            // an ampersand in the label shown literally.
            label1.Padding = new Padding(0,5,0,0);
            label1.TabIndex = 0;
            label1.Text = _presentation.Label;
            label1.Visible = true;
            label1.Size = new System.Drawing.Size(200, 100);
            label1.UseMnemonic = false;

            //
            // textBox1
            //
            
            _textBox.Name = "textBox" + _presentation.RefID;
            _textBox.Size = new System.Drawing.Size(220, 20);
            _textBox.TabIndex = 1;
            // MaxLength limits typing, but Validate still checks the length of whatever text is
            // present.
            _textBox.MaxLength = _presentation.Element.MaxLength;
            _textBox.Text = _presentation.DefaultValue;

            if (ControlIgnored)
            {
                label1.ForeColor = System.Drawing.Color.Red;
                _textBox.ForeColor = System.Drawing.Color.Red;
            }

            _panel.Controls.Add(label1);
            _panel.Controls.Add(_textBox);

            _panel.ResumeLayout(false);
            _panel.PerformLayout();

            // The handler is attached after the default text is set, so that initial value does
            // not raise a change.
            _textBox.TextChanged += new EventHandler(textBox_TextChanged);
        }

        /// <summary>
        /// Besides answering, the getter records why the control is ignored and adds each reason at
        /// most once. The client extension test comes first, so an element failing both tests
        /// records only that reason.
        /// </summary>
        public override bool ControlIgnored 
        { 
            get
            {
                // ignore controls with user defined scripts
                if (_presentation.Element.ClientExtension.Length > 0)
                {
                    if (!_ignoreReasons.Contains(IgnoreReasons.ClientSideExtensionIsNotSupported))
                        _ignoreReasons.Add(IgnoreReasons.ClientSideExtensionIsNotSupported);

                    return true;
                }

                // ignore all not-GPO locations
                string key = String.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                if (!Model.Locations.IsGpoLocation(key))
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
            // This flag is set while LoadFromStorage writes the box, so a loaded value is not
            // reported as a user edit.
            if (_ignoreChange)
                return;

            // ignore controls with user defined scripts
            if (ControlIgnored)
                return;

            FireChanged(e);
        }

        public override bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            if (ControlIgnored)
                return true;

            // Only an enabled policy needs a value. Disabled or unconfigured policies pass
            // whatever the box holds.
            if (status != PolicyState.Enabled)
                return true;

            // validate not empty
            string curText = _textBox.Text;
            if (curText.Length == 0 && _presentation.Element.Required)
            {
                messageIfValidationFailed = "This field is mandatory. Please enter a value.";
                return false;
            }

            // For example, with MaxLength 10 an 11-character text fails with a message naming 10.
            if (curText.Length > _presentation.Element.MaxLength)
            {
                messageIfValidationFailed = string.Format("The value you entered is too long. Only {0} characters are allowed.", _presentation.Element.MaxLength);
                return false;
            }

            return true;
        }

        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            // ignore controls with user defined scripts
            if (ControlIgnored)
                return;

            IGpoSettingElement el = settings.Elements.FindOrCreate(_presentation.Element.ID);
            // Existing actions are cleared so that repeated saves replace the action instead of
            // accumulating them.
            el.Actions.Clear();
            el.Name = _presentation.Label;

            IGpoSettingAction action = el.Actions.CreateNewAction();
            switch (status)
            {
                // Both the disabled and the unconfigured state write a removal of the value.
                case PolicyState.Disabled:
                case PolicyState.NotConfigured:
                    {
                        action.Action = GpoSettingActionType.RemoveValue;
                        action.Key = String.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                        action.ValueName = _presentation.Element.ValueName;
                    }
                    break;

                case PolicyState.Enabled:
                    {
                        action.Action = GpoSettingActionType.AddValue;
                        action.Key = String.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                        action.ValueName = _presentation.Element.ValueName;
                        // Expandable elements are stored as an expandable string, all others as a
                        // plain string.
                        action.ValueType = _presentation.Element.Expandable ? RegistryValueKind.ExpandString : RegistryValueKind.String;
                        action.ValueDataAsString = _textBox.Text;
                        action.Soft = _presentation.Element.Soft;
                    }
                    break;

                // Any other state returns before the action and element are added.
                default:
                    return;
            }
            el.Actions.Add(action);
            settings.Elements.Add(el);
        }

        public override void LoadFromStorage(IGpoSetting settings)
        {
            // ignore controls with user defined scripts
            if (ControlIgnored)
                return;

            this._ignoreChange = true;
            // The finally block clears the flag on the early return too, so later user edits raise
            // changes again.
            try
            {
                IGpoSettingElement el = settings.Elements.Find(_presentation.Element.ID);
                if (el == null)
                    return;

                // Reads the first action, which is the one SaveIntoStorage writes for this element
                // ID.
                _textBox.Text = el.Actions.GetAt(0).ValueDataAsString;
            }
            finally
            {
                this._ignoreChange = false;
            }
        }

        /// <summary>
        /// OptionsControl.ValidatePolicy calls this to move the user to the field that failed.
        /// </summary>
        public override void SetFocus()
        {
            _textBox.Focus();
        }
    }
}

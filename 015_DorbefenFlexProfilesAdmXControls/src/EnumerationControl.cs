/*
 * Renders an ADMX dropdown-list presentation as an optional label plus a read-only combo box, and
 * turns the chosen item into registry actions on a GPO setting. The constructor fills the combo
 * from the element's items and selects the default item. ControlIgnored decides whether the
 * element can be handled at all, and it gates event forwarding, saving and loading.
 * SaveIntoStorage finds the selected item by display name and writes add actions when the policy
 * is enabled, or remove actions otherwise. LoadFromStorage restores the stored index while
 * _ignoreChange keeps that programmatic selection from raising Changed.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Data;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    class EnumerationControl : ControlBase
    {
        private DropdownList _presentation = null;
        private ComboBox _combo = new ComboBox();

        /// <summary>
        /// Both the element key and the policy key are read later, so the element must be present
        /// before anything else runs.
        /// </summary>
        public EnumerationControl(Control.ControlCollection parent, DropdownList presentation, string policyKey) : base(parent, presentation.RefID, policyKey)
        {
            if (presentation.Element == null)
                throw new Exception("Cannot render EnumerationControl with NULL presentation element");

            // Must be assigned before ControlIgnored is first read below, because that getter
            // dereferences _presentation.Element.
            _presentation = presentation;
            
            Label label = null;

            // A label is created only for non-empty presentation text; otherwise only the combo is
            // added to the panel.
            if (presentation.Text.Length > 0)
            {
                label = new Label();
                label.AutoSize = true;
                label.Name = "label" + presentation.RefID;
                label.Padding = new Padding(0, 5, 0, 0);
                label.TabIndex = 0;
                label.Text = presentation.Text;
                label.Visible = true;
                label.Size = new System.Drawing.Size(200, 100);
                // With mnemonics off, an '&' in the policy text is shown literally rather than as
                // an access key.
                label.UseMnemonic = false;
                
                // Red text marks a control whose element cannot be handled; the same check makes
                // save and load do nothing.
                if (ControlIgnored)
                    label.ForeColor = System.Drawing.Color.Red;
            }

            _combo.DropDownStyle = ComboBoxStyle.DropDownList;
            _combo.FormattingEnabled = true;
            // When sorting is on, combo indexes no longer follow the element's item order, which
            // is why SaveIntoStorage matches the selected item by display name.
            _combo.Sorted = !presentation.NoSort;

            foreach (EnumerationElementItem i in presentation.Element.Items)
                _combo.Items.Add(i.DisplayName);
            
            _combo.Location = new System.Drawing.Point(78, 57);
            _combo.Name = "combo" + presentation.RefID;
            _combo.Size = new System.Drawing.Size(120, 20);
            _combo.TabIndex = 1;
            // This index applies to the combo's list, which may be sorted. It is set before the
            // handler is attached, so the initial selection raises no Changed.
            _combo.SelectedIndex = (int)presentation.DefaultItem;
            _combo.SelectedIndexChanged += new EventHandler(_combo_SelectedIndexChanged);

            if (ControlIgnored)
                _combo.ForeColor = System.Drawing.Color.Red;

            if (label != null)
                _panel.Controls.Add(label);
            
            _panel.Controls.Add(_combo);

            // HACK: force size change
            _panel.ResumeLayout(false);
            _panel.PerformLayout();
        }

        public override bool ControlIgnored
        {
            get
            {
                // A client-side extension takes precedence: when both conditions hold, only
                // ClientSideExtensionIsNotSupported is recorded.
                if (_presentation.Element.ClientExtension.Length > 0)
                {
                    // The Contains check keeps each reason once, however often the getter is
                    // called.
                    if (!_ignoreReasons.Contains(IgnoreReasons.ClientSideExtensionIsNotSupported))
                        _ignoreReasons.Add(IgnoreReasons.ClientSideExtensionIsNotSupported);

                    return true;
                }

                if (!Locations.IsGpoLocation(string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key))
                {
                    if (!_ignoreReasons.Contains(IgnoreReasons.UnsupportedRegistryLocation))
                        _ignoreReasons.Add(IgnoreReasons.UnsupportedRegistryLocation);

                    return true;
                }

                return false;
            }
        }

        private void _combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ControlIgnored)
                return;

            // Set only while LoadFromStorage restores a stored selection, so loading does not look
            // like a user edit.
            if (_ignoreChange)
                return;
            
            FireChanged(e);
        }

        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // Actions are cleared next, so saving twice replaces the element's actions rather than
            // appending to them.
            IGpoSettingElement el = settings.Elements.FindOrCreate(_presentation.Element.ID);
            el.Enabled = true;

            // Stores the combo index, which may refer to the sorted order; LoadFromStorage
            // restores the same index into the same combo.
            el.SelectedIndex = _combo.SelectedIndex;
            el.Name = _presentation.Text;
            el.Actions.Clear();

            // find the item
            EnumerationElementItem item = null;

            string comboSelectedString = (string)_combo.SelectedItem;
            // The loop does not break, so if two items share a display name (case-insensitive),
            // the last one is used.
            foreach (EnumerationElementItem i in _presentation.Element.Items)
            {
                if (i.DisplayName.Equals(comboSelectedString, StringComparison.OrdinalIgnoreCase))
                {
                    item = i;
                }
            }

            // Reached when nothing is selected, because SelectedItem is then null and no display
            // name equals it.
            if (item == null)
                throw new Exception("** PANIC: cannot find combobox item ***");

            switch (status)
            {
                // The item's single value goes to the element's key and value name. Each entry in
                // its value list goes to that entry's own key and value name.
                case PolicyState.Enabled:
                    if (item.Value != null)
                    {
                        IGpoSettingAction action = CreateStorageActionFromValue(el.Actions, item.Value);
                        action.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                        action.ValueName = _presentation.Element.ValueName;

                        el.Actions.Add(action);
                    }

                    if (item.ValueList != null)
                    {
                        foreach (ValueItem vi in item.ValueList)
                        {
                            foreach (Value v in vi)
                            {
                                IGpoSettingAction action = this.CreateStorageActionFromValue(el.Actions, v);
                                action.Key = vi.Key;
                                action.ValueName = vi.ValueName;

                                el.Actions.Add(action);
                            }
                        }
                    }
                    break;

                // Both states remove the same locations that Enabled would write, whatever the
                // value types are.
                case PolicyState.Disabled:
                case PolicyState.NotConfigured:
                    if (item.Value != null)
                    {
                        IGpoSettingAction action = el.Actions.CreateNewAction();
                        action.Action = GpoSettingActionType.RemoveValue;
                        action.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                        action.ValueName = _presentation.Element.ValueName;

                        el.Actions.Add(action);
                    }

                    if (item.ValueList != null)
                    {
                        foreach (ValueItem vi in item.ValueList)
                        {
                            foreach (Value v in vi)
                            {
                                IGpoSettingAction action = el.Actions.CreateNewAction();
                                action.Action = GpoSettingActionType.RemoveValue;
                                action.Key = vi.Key;
                                action.ValueName = vi.ValueName;

                                el.Actions.Add(action);
                            }
                        }
                    }
                    break;

                // Any other state returns before the element is added below.
                default:
                    return;
            }

            // The element is added only after its actions have been rebuilt for the chosen state.
            settings.Elements.Add(el);
        }

        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            _ignoreChange = true;
            try
            {
                IGpoSettingElement el = settings.Elements.Find(_presentation.Element.ID);
                // With no stored element, the combo keeps its current selection.
                if (el == null)
                    return;

                _combo.SelectedIndex = el.SelectedIndex;
            }
            finally
            {
                // Runs in finally so that an exception while setting the index cannot leave
                // Changed suppressed.
                _ignoreChange = false;
            }
        }

        private IGpoSettingAction CreateStorageActionFromValue(
            IGpoSettingActions actions,
            Value v
            )
        {
            IGpoSettingAction action = actions.CreateNewAction();

            // Decimal values become DWord add actions and string values become String add actions.
            // Delete values become remove actions with no data. Any other type returns the new
            // action with nothing set.
            switch (v.ValueType)
            {
                case Value.Type.DecimalValue:
                    action.Action = GpoSettingActionType.AddValue;
                    action.ValueType = Microsoft.Win32.RegistryValueKind.DWord;
                    action.ValueDataAsLong = (decimal)v.AsDecimal;
                    break;

                case Value.Type.StringValue:
                    action.Action = GpoSettingActionType.AddValue;
                    action.ValueType = Microsoft.Win32.RegistryValueKind.String;
                    action.ValueDataAsString = v.AsString;
                    break;

                case Value.Type.DeleteValue:
                    action.Action = GpoSettingActionType.RemoveValue;
                    break;

                default:
                    break;
            }
            return action;
        }
    }
}

/*
 * Binds one checkbox from an ADMX presentation to a WinForms CheckBox on its ControlBase panel and
 * turns the checkbox state into registry actions on a GPO setting element. The constructor reads
 * the presentation's text and default state. User changes are passed on through FireChanged unless
 * the control is ignored or a load is in progress. SaveIntoStorage maps the policy state and the
 * box state to add or remove actions against the key from GetKey. LoadFromStorage only restores
 * the element's Enabled flag into the box. ControlIgnored is checked again on each use and records
 * its reasons in _ignoreReasons.
 */
using System.Drawing;
using System.Windows.Forms;
using ModelChkBox = Dorbefen.FlexProfiles.AdmX.Model.Presentation.CheckBox;
using ModelCommon = Dorbefen.FlexProfiles.AdmX.Model;
using StorageAction = Dorbefen.FlexProfiles.AdmX.Data.GpoSettingActionType;
using StorageGpo = Dorbefen.FlexProfiles.AdmX.Data.IGpoSetting;
using StorageValueKind = Microsoft.Win32.RegistryValueKind;
using StorageValueName = Dorbefen.FlexProfiles.AdmX.Data.IGpoSettingElement;



namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    class CheckBoxControl : ControlBase
    {
        private ModelChkBox _presentation;

        private CheckBox _chk = new CheckBox();

        /// <summary>
        /// presentation.RefID goes to the base as the control's id and also names the checkbox.
        /// policyKey is the fallback key that GetKey uses when the element has none.
        /// </summary>
        public CheckBoxControl(Control.ControlCollection parent, ModelChkBox presentation, string policyKey)
            : base(parent, presentation.RefID, policyKey)
        {
            _presentation = presentation;

            _chk.AutoSize = true;
            _chk.Location = new Point(177, 95);
            _chk.Name = "checkBox" + _presentation.RefID;
            _chk.Size = new Size(98, 21);
            _chk.TabIndex = 0;
            _chk.Text = _presentation.Text;
            _chk.UseVisualStyleBackColor = true;
            _chk.Checked = _presentation.DefaultChecked;
            _chk.CheckedChanged += new System.EventHandler(chk_CheckedChanged);

            // Reading ControlIgnored here also records its reasons. An ignored box is shown in
            // red, and its change events and storage calls are skipped.
            if (ControlIgnored)
            {
                _chk.ForeColor = System.Drawing.Color.Red;
            }

            _panel.Controls.Add(_chk);
            _panel.ResumeLayout(false);
            _panel.PerformLayout();
        }

        /// <summary>
        /// Reading this property records the reason in _ignoreReasons without duplicates. The
        /// client extension test comes first and ends the check, so UnsupportedRegistryLocation is added only
        /// when there is no client extension.
        /// </summary>
        public override bool ControlIgnored
        {
            get
            {
                // With no Element, the null-conditional makes this comparison false, so only the
                // location test runs, on the empty key that GetKey returns.
                if (_presentation.Element?.ClientExtension.Length > 0)
                {
                    if (_ignoreReasons.Contains(ModelCommon.IgnoreReasons.ClientSideExtensionIsNotSupported) == false)
                    {
                        _ignoreReasons.Add(ModelCommon.IgnoreReasons.ClientSideExtensionIsNotSupported);
                    }
                    return true;
                }

                if (ModelCommon.Locations.IsGpoLocation(GetKey()) == false)
                {
                    if (_ignoreReasons.Contains(ModelCommon.IgnoreReasons.UnsupportedRegistryLocation) == false)
                    {
                        _ignoreReasons.Add(ModelCommon.IgnoreReasons.UnsupportedRegistryLocation);
                    }
                    return true;
                }

                return false;
            }
        }

        private void chk_CheckedChanged(object sender, System.EventArgs e)
        {
            // _ignoreChange is set while LoadFromStorage writes the box, so restoring saved state
            // is not reported as a user edit.
            if (_ignoreChange || ControlIgnored == true)
            {
                return;
            }

            FireChanged(e);
        }

        public override void SaveIntoStorage(Data.PolicyState status, Data.IGpoSetting settings)
        {
            // Nothing is written for an ignored control or for one without a registry element.
            if (ControlIgnored || _presentation.Element == null)
            {
                return;
            }

            // Actions are rebuilt from scratch on each save so earlier ones do not pile up. The
            // element's display name is the checkbox text.
            Data.IGpoSettingElement se = settings.Elements.FindOrCreate(_presentation.Element.ID);
            se.Actions.Clear();
            se.Name = _presentation.Text;

            switch(status)
            {
                // Disabled removes the element's named value at the control key. One removal is
                // added for each of TrueValue and FalseValue that is set, giving up to two
                // identical actions, or none when both are null.
                case Data.PolicyState.Disabled:
                    {
                        if (_presentation.Element.TrueValue != null)
                        {
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Action = StorageAction.RemoveValue;
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;
                            se.Actions.Add(sa);
                        }
                        if (_presentation.Element.FalseValue != null)
                        {
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Action = StorageAction.RemoveValue;
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;
                            se.Actions.Add(sa);
                        }
                    }
                    break;

                case Data.PolicyState.Enabled:
                    {
                        // The stored Enabled flag mirrors the box, and it is the only thing
                        // LoadFromStorage reads back.
                        se.Enabled = _chk.Checked;

                        // update the attribute of specific registry value
                        ModelCommon.Value value = _chk.Checked ? _presentation.Element.TrueValue : _presentation.Element.FalseValue;
                        // Maps the value type to a registry kind: DecimalValue becomes DWord,
                        // LongDecimalValue becomes QWord, StringValue becomes String, and
                        // DeleteValue becomes a removal. Example: a checked box whose TrueValue is
                        // decimal 1 adds DWord 1 under GetKey() and ValueName.
                        if (value != null)
                        {
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;

                            switch(value.ValueType)
                            {
                                case ModelCommon.Value.Type.DecimalValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.DWord;
                                        sa.ValueDataAsLong = (decimal)value.AsDecimal;
                                        break;
                                    }

                                case ModelCommon.Value.Type.LongDecimalValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.QWord;
                                        sa.ValueDataAsLong = (decimal)value.AsDecimal;
                                        break;
                                    }

                                case ModelCommon.Value.Type.StringValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.String;
                                        sa.ValueDataAsString = value.AsString;
                                        break;
                                    }

                                case ModelCommon.Value.Type.DeleteValue:
                                    {
                                        sa.Action = StorageAction.RemoveValue;
                                        break;
                                    }
                            }

                            se.Actions.Add(sa);
                        }

                        // delete a list of registry values
                        ModelCommon.ValueList list = _chk.Checked ? _presentation.Element.TrueList : _presentation.Element.FalseList;
                        // Each value in each list item becomes its own action, written at the
                        // item's own key and value name rather than the control's.
                        if (list != null)
                        {
                            foreach(ModelCommon.ValueItem item in list)
                            {
                                foreach(ModelCommon.Value val in item)
                                {
                                    Data.IGpoSettingAction sa = CreateStorageActionFromValue(se.Actions, val);
                                    sa.Key = item.Key;
                                    sa.ValueName = item.ValueName;
                                    se.Actions.Add(sa);
                                }
                            }
                        }

                        // checkbox is checked or value is deleted.
                        if (value == null && list == null)
                        {
                            // With no true or false value and no list, a checked box writes DWord
                            // 1 and an unchecked box removes the value.
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;

                            if (_chk.Checked)
                            {
                                sa.Action = StorageAction.AddValue;
                                sa.ValueType = StorageValueKind.DWord;
                                sa.ValueDataAsLong = 1;
                            }
                            else
                            {
                                sa.Action = StorageAction.RemoveValue;
                            }

                            se.Actions.Add(sa);
                        }
                    }
                    break;

                case Data.PolicyState.NotConfigured:
                    {
                        // Not configured stores the presentation default as Enabled and writes the
                        // false branch with neutral data. A decimal false value becomes DWord 0
                        // whatever its number, and a string one becomes an empty string, while a
                        // long decimal keeps its own number.
                        se.Enabled = _presentation.DefaultChecked;

                        ModelCommon.Value val = _presentation.Element.FalseValue;

                        if (val != null)
                        {
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;

                            switch (val.ValueType)
                            {
                                case ModelCommon.Value.Type.DecimalValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.DWord;
                                        sa.ValueDataAsLong = 0;
                                        break;
                                    }
                                case ModelCommon.Value.Type.LongDecimalValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.QWord;
                                        sa.ValueDataAsLong = (decimal) val.AsDecimal;
                                        break;
                                    }
                                case ModelCommon.Value.Type.StringValue:
                                    {
                                        sa.Action = StorageAction.AddValue;
                                        sa.ValueType = StorageValueKind.String;
                                        sa.ValueDataAsString = "";
                                        break;
                                    }
                                case ModelCommon.Value.Type.DeleteValue:
                                    {
                                        sa.Action = StorageAction.RemoveValue;
                                        break;
                                    }
                            }

                            se.Actions.Add(sa);
                        }

                        ModelCommon.ValueList list = _presentation.Element.FalseList;
                        // Every value in the false list is removed here rather than written, one
                        // removal per value, so an item with several values produces repeated
                        // removals of the same key and name.
                        if (list != null)
                        {
                            foreach (ModelCommon.ValueItem item in list)
                            {
                                foreach (ModelCommon.Value val2 in item)
                                {
                                    Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                                    sa.Action = StorageAction.RemoveValue;
                                    sa.Key = item.Key;
                                    sa.ValueName = item.ValueName;
                                    se.Actions.Add(sa);
                                }
                            }
                        }

                        // With neither a false value nor a false list, the control's value is
                        // removed.
                        if ((val == null) && (list == null))
                        {
                            Data.IGpoSettingAction sa = se.Actions.CreateNewAction();
                            sa.Key = GetKey();
                            sa.ValueName = _presentation.Element.ValueName;

                            sa.Action = StorageAction.RemoveValue;

                            se.Actions.Add(sa);
                        }
                    }
                    break;

                default:
                    // Any other state returns before the element is added to settings.
                    return;
            }

            // Reached only for the disabled, enabled and not configured states.
            settings.Elements.Add(se);
        }

        /// <summary>
        /// Builds an action for one list value using the DecimalValue, StringValue and DeleteValue
        /// mappings above. The caller sets the key and value name.
        /// </summary>
        Data.IGpoSettingAction CreateStorageActionFromValue(Data.IGpoSettingActions actions, ModelCommon.Value v)
        {
            Data.IGpoSettingAction sa = actions.CreateNewAction();

            switch (v.ValueType)
            {
                case ModelCommon.Value.Type.DecimalValue:
                    {
                        sa.Action = StorageAction.AddValue;
                        sa.ValueType = StorageValueKind.DWord;
                        sa.ValueDataAsLong = (decimal)v.AsDecimal;
                        break;
                    }

                case ModelCommon.Value.Type.StringValue:
                    {
                        sa.Action = StorageAction.AddValue;
                        sa.ValueType = StorageValueKind.String;
                        sa.ValueDataAsString = v.AsString;
                        break;
                    }

                case ModelCommon.Value.Type.DeleteValue:
                    {
                        sa.Action = StorageAction.RemoveValue;
                        break;
                    }
            }

            return sa;
        }

        /// <summary>
        /// The element's own key wins; an empty or null element key falls back to the policy key,
        /// and a missing element gives an empty string.
        /// </summary>
        string GetKey()
        {
            if (_presentation.Element == null)
            {
                return "";
            }
            else
            {
                if (string.IsNullOrEmpty(_presentation.Element.Key))
                {
                    return _policyKey;
                }
                else
                {
                    return _presentation.Element.Key;
                }
            }
        }


        public override void LoadFromStorage(Data.IGpoSetting settings)
        {
            // Ignored controls are left untouched. Only the element's Enabled flag is read, not
            // its actions, and a missing element leaves the box at its default.
            if (ControlIgnored)
            {
                return;
            }

            // The flag is set before the try so that the finally clears it on every path,
            // including the early returns.
            _ignoreChange = true;
            try
            {
                if (_presentation.Element == null)
                {
                    return;
                }

                Data.IGpoSettingElement se = settings.Elements.Find(_presentation.Element.ID);
                if (se == null)
                {
                    return;
                }

                // Changing CheckState can raise CheckedChanged, which the flag turns into a no-op.
                _chk.CheckState = se.Enabled ? CheckState.Checked : CheckState.Unchecked;
            }
            finally
            {
                _ignoreChange = false;
            }
        }
    }
}

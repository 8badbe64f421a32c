/*
 * Edits a list-valued policy element. A label and a "Show ..." button open an EditorList dialog
 * over copies of the entries, and an accepted dialog replaces the stored list. The element's
 * ExplicitValue flag chooses between name/value pairs and plain values, and every method branches
 * on it through IsListOfNameValues. Validate checks the list for the Enabled state,
 * SaveIntoStorage turns it into registry add or remove actions, and LoadFromStorage rebuilds it
 * from stored AddValue actions. Each of these returns early when ControlIgnored reports the
 * element as unusable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// One row of a list whose entries carry both a registry value name and its data. Clone gives
    /// the editor dialog its own object, so the stored row changes only when the dialog is
    /// accepted.
    /// </summary>
    public class NameValueEntry
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public NameValueEntry Clone()
        {
            return new NameValueEntry()
            {
                Name = Name,
                Value = Value
            };
        }
    }

    /// <summary>
    /// One row of a plain value list. Whether the value also serves as the registry value name
    /// depends on the element's ValuePrefix.
    /// </summary>
    public class ValueEntry
    {
        public string Value { get; set; }

        public ValueEntry Clone()
        {
            return new ValueEntry()
            {
                Value = Value
            };
        }
    }

    class ListBoxControl : ControlBase
    {
        Dorbefen.FlexProfiles.AdmX.Model.Presentation.ListBox _presentation;
        /// <summary>
        /// Only one of these two lists is used for a given element, picked by IsListOfNameValues;
        /// the methods below never touch the other.
        /// </summary>
        private List<NameValueEntry> _listOfNameValues = new List<NameValueEntry>();
        private List<ValueEntry> _listOfValues = new List<ValueEntry>();

        Button _btn = new Button();

        /// <summary>
        /// A presentation without an element is rejected here, because ControlIgnored, which runs
        /// later in this constructor, and every save, load and validate path dereference
        /// presentation.Element.
        /// </summary>
        public ListBoxControl(System.Windows.Forms.Control.ControlCollection parent, Dorbefen.FlexProfiles.AdmX.Model.Presentation.ListBox presentation, string policyKey) : base(parent, presentation.RefID, policyKey)
        {
            if (presentation.Element == null)
                throw new Exception("Cannot render ListBoxControl with NULL presentation element");

            _presentation = presentation;


            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.AutoSize = true;
            label.Name = "label" + presentation.RefID;
            label.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label.TabIndex = 0;
            label.Text = presentation.Text;
            label.Visible = true;
            label.Size = new System.Drawing.Size(200, 100);
            label.UseMnemonic = false;


            // Reading ControlIgnored also records the reason in _ignoreReasons, so building the
            // control already fills that list. Ignored controls are drawn in red but stay visible.
            if (ControlIgnored)
                label.ForeColor = System.Drawing.Color.Red;

            _btn.AutoSize = true;
            _btn.Location = new System.Drawing.Point(177, 95);
            _btn.Name = "button" + presentation.RefID;
            _btn.Size = new System.Drawing.Size(98, 21);
            _btn.TabIndex = 0;
            _btn.Text = "Show ...";
            _btn.UseVisualStyleBackColor = true;
            // Clicks on an ignored control still reach _btn_Click, which returns without opening
            // the dialog.
            _btn.Click += _btn_Click;
            if (ControlIgnored)
                _btn.ForeColor = System.Drawing.Color.Red;


            _panel.Controls.Add(label);
            _panel.Controls.Add(_btn);
            _panel.ResumeLayout(false);
            _panel.PerformLayout();

        }

        /// <summary>
        /// Checks run in order, and a client-side extension on the element wins over the registry
        /// check, so at most one reason is added per call. A reason already in the list is not
        /// added twice. The key tested is the element's own Key, or the policy key when that is
        /// empty.
        /// </summary>
        public override bool ControlIgnored
        {
            get
            {
                // 1. check supported by client ...
                // 2. ... by reg key !!!!
                if (_presentation.Element.ClientExtension.Length > 0)
                {
                    if (!_ignoreReasons.Contains(Model.IgnoreReasons.ClientSideExtensionIsNotSupported))
                        _ignoreReasons.Add(Model.IgnoreReasons.ClientSideExtensionIsNotSupported);
                    return true;
                }

				//if control points to HKCU we cannot apply it per policy
				//it is still possible per preferences !!!
				if (!Model.Locations.IsGpoLocation(string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key))
				{
					if (!_ignoreReasons.Contains(Model.IgnoreReasons.UnsupportedRegistryLocation))
						_ignoreReasons.Add(Model.IgnoreReasons.UnsupportedRegistryLocation);
					return true;
				}
				return false;
            }
        }
        private void _btn_Click(object sender, EventArgs e)
        {
            if (ControlIgnored)
                return;

            EditorList dlg = new EditorList(_presentation.Text);


            // The dialog gets cloned entries. Its edits reach the stored lists only on OK, when
            // the list handed to the dialog is swapped in; on cancel the stored lists stay as they
            // were.
            List<NameValueEntry> dlgListNameValue = new List<NameValueEntry>();
            foreach (NameValueEntry nme in _listOfNameValues)
            {
                dlgListNameValue.Add(nme.Clone());
            }

            List<ValueEntry> dlgListValue = new List<ValueEntry>();
            foreach (ValueEntry val in _listOfValues)
            {
                dlgListValue.Add(val.Clone());
            }

            if (IsListOfNameValues())
                dlg.SetDataSource2(dlgListNameValue);
            else
                dlg.SetDataSource1(dlgListValue);

            // The dialog is modal, with the panel's parent as owner. FireChanged is raised on OK
            // even if nothing was edited.
            if (dlg.ShowDialog(_panel.Parent) == System.Windows.Forms.DialogResult.OK)
            {
                if (IsListOfNameValues())
                    _listOfNameValues = dlgListNameValue;
                else
                    _listOfValues = dlgListValue;

                FireChanged(e);
            }
        }

		/// <summary>
		/// ExplicitValue selects name/value pairs; otherwise the entries are plain values.
		/// </summary>
		bool IsListOfNameValues()
		{
			return (_presentation.Element.ExplicitValue ? true : false);
		}

		/// <summary>
		/// Only an enabled, non-ignored element is checked, and any other state passes. An empty
		/// list fails, and so does a value name repeated regardless of case, so names "Path" and
		/// "PATH" fail together.
		/// </summary>
		public override bool Validate(Data.PolicyState status, ref string messageIfValidationFailed)
        {
            if (ControlIgnored)
                return true;

            if (status != PolicyState.Enabled)
                return true;

            if (IsListOfNameValues())
            {
                if (_listOfNameValues.Count == 0)
                {
                    messageIfValidationFailed = "This field is mandatory. Please enter a value.";
                    return false;
                }

                List<string> possibleValueNames = new List<string>();
                foreach (NameValueEntry nme in _listOfNameValues)
                {
                    string possibleValueName = nme.Name;
                    if (possibleValueNames.FindIndex(x => x.Equals(possibleValueName, StringComparison.OrdinalIgnoreCase)) != -1)
                    {
                        messageIfValidationFailed = "Value names must be unique.";
                        return false;
                    }

                    possibleValueNames.Add(possibleValueName);
                }
            }
            else
            {
                if (_listOfValues.Count == 0)
                {
                    messageIfValidationFailed = "This field is mandatory. Please enter a value.";
                    return false;
                }

                List<string> possibleValueNames = new List<string>();
                int o = 0;
                foreach (ValueEntry val in _listOfValues)
                {
                    string possibleValueName = "";

                    // With a ValuePrefix, names are generated as the prefix plus a 1-based
                    // counter, so prefix "Item" gives Item1, Item2 and these never collide.
                    // Without one, each value is its own name, so two equal values fail.
                    if (!String.IsNullOrEmpty(_presentation.Element.ValuePrefix))
                    {
                        possibleValueName = _presentation.Element.ValuePrefix + (o + 1).ToString();
                        o++;
                    }
                    else
                        possibleValueName = val.Value;


                    if (possibleValueNames.FindIndex(x => x.Equals(possibleValueName, StringComparison.OrdinalIgnoreCase)) != -1)
                    {
                        messageIfValidationFailed = "Value names must be unique.";
                        return false;
                    }

                    possibleValueNames.Add(possibleValueName);
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the element's setting from scratch: it is marked enabled and named, its actions
        /// are cleared, then refilled according to the state. It is added back to settings.Elements
        /// for Enabled, Disabled and NotConfigured; NotConfigured adds it with no actions.
        /// </summary>
        public override void SaveIntoStorage(Data.PolicyState status, IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // The setting is looked up by element ID, so clearing its actions below drops whatever
            // an earlier save stored for this element.
            IGpoSettingElement setting = settings.Elements.FindOrCreate(_presentation.Element.ID);

            setting.Enabled = true;
            setting.Name = _presentation.Text;
            setting.Actions.Clear();

            switch (status)
            {
                case PolicyState.Enabled:
                    {
						//if user hasn't set option additive we need to delete the whole key before adding values
						if (!_presentation.Element.Additive)
						{
							// Unless the element is Additive, RemoveAllValues on the key is queued
							// before the add actions, so values from an earlier list are not kept
							// beside the new ones.
							IGpoSettingAction deleteKey = setting.Actions.CreateNewAction();
							deleteKey.Action = GpoSettingActionType.RemoveAllValues;
							deleteKey.Key =string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
							setting.Actions.Add(deleteKey);

						}

						if (IsListOfNameValues())
						{
                         

							foreach (NameValueEntry nme in _listOfNameValues)
							{
                                    IGpoSettingAction actionElement = setting.Actions.CreateNewAction();

                                    actionElement.Action = GpoSettingActionType.AddValue;
                                    actionElement.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;


                                    actionElement.ValueName = nme.Name;
                                    // Each value is written as String, or as ExpandString when the
                                    // element is Expandable. Null data is stored as an empty
                                    // string.
                                    actionElement.ValueType = _presentation.Element.Expandable ? Microsoft.Win32.RegistryValueKind.ExpandString : Microsoft.Win32.RegistryValueKind.String;
                                    actionElement.ValueDataAsString = String.IsNullOrEmpty(nme.Value) ? "" : nme.Value;

                                    setting.Actions.Add(actionElement);

                                
                            }
                        }
                        else
                        {
                            int valCounter = 0;
                            foreach (ValueEntry val in _listOfValues)
                            {
                                IGpoSettingAction actionElement = setting.Actions.CreateNewAction();

                                actionElement.Action = GpoSettingActionType.AddValue;
                                actionElement.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;

                                // With a non-null prefix, values are named prefix1, prefix2 and so
                                // on in list order. Without a prefix, each value's data is also
                                // used as its name.
                                if (_presentation.Element.ValuePrefix != null)
                                {
                                    actionElement.ValueName = _presentation.Element.ValuePrefix + (valCounter +1).ToString();
                                }
                                else
                                    actionElement.ValueName = val.Value;

                                actionElement.ValueType = _presentation.Element.Expandable ? Microsoft.Win32.RegistryValueKind.ExpandString : Microsoft.Win32.RegistryValueKind.String;
                                actionElement.ValueDataAsString = val.Value;

                                setting.Actions.Add(actionElement);
                                valCounter++;
                            }
                        }
                    }
                    break;
                // Disabled queues the same optional RemoveAllValues first, then one RemoveValue
                // per stored entry naming the value to delete.
                case PolicyState.Disabled:
					//if user hasn't set option additive we need to delete the whole key
					if (!_presentation.Element.Additive)
					{
						IGpoSettingAction deleteKey = setting.Actions.CreateNewAction();
						deleteKey.Action = GpoSettingActionType.RemoveAllValues;
						deleteKey.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
						setting.Actions.Add(deleteKey);
					}

					if (IsListOfNameValues())
                    {
						foreach (NameValueEntry nme in _listOfNameValues)
							{
								IGpoSettingAction actionElement = setting.Actions.CreateNewAction();

								actionElement.Action = GpoSettingActionType.RemoveValue;
                            actionElement.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;

                            actionElement.ValueName = nme.Name;
								setting.Actions.Add(actionElement);
							}
						
						}
						else
						{
							int valCounter = 0;
							foreach (ValueEntry val in _listOfValues)
							{
								IGpoSettingAction actionElement = setting.Actions.CreateNewAction();

								actionElement.Action = GpoSettingActionType.RemoveValue;
                             actionElement.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
   
                             // Removal names are built from ValuePrefix and the 1-based counter,
                             // so prefix "Item" with three values gives Item1, Item2, Item3.
                             actionElement.ValueName = _presentation.Element.ValuePrefix + (valCounter +1).ToString();
								setting.Actions.Add(actionElement);
								valCounter++;
							}
						}

					break;
                case PolicyState.NotConfigured:
                    break;
                // Any state other than the three above returns before the setting is added back.
                default:
                    return;
            }

            settings.Elements.Add(setting);
        }

        /// <summary>
        /// Only AddValue actions are read, so a setting saved as Disabled loads as an empty list.
        /// When no setting is stored, the current list is left untouched.
        /// </summary>
        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // _ignoreChange is held true while the lists are rebuilt. The finally block resets it,
            // including on the early return when no setting is found.
            _ignoreChange = true;
            try
            {

                IGpoSettingElement setting = settings.Elements.Find(_presentation.Element.ID);
                if (setting == null)
                    return;

                if (IsListOfNameValues())
                {
                    _listOfNameValues.Clear();
                    foreach (IGpoSettingAction action in setting.Actions)
                    {
                        if (action.Action == GpoSettingActionType.AddValue)
                        {

                            NameValueEntry nme = new NameValueEntry();
                            nme.Name = action.ValueName;
                            nme.Value = action.ValueDataAsString;

                            // Actions without a value name are dropped.
                            if (!String.IsNullOrEmpty(nme.Name))
                                _listOfNameValues.Add(nme);
                        }
                    }
                }
                else
                {
                    _listOfValues.Clear();
                    foreach (IGpoSettingAction action in setting.Actions)
                    {
                        if (action.Action == GpoSettingActionType.AddValue)
                        {
                            ValueEntry val = new ValueEntry();
                            // Only the data is read back. Generated names such as Item1 are not
                            // kept, because SaveIntoStorage derives them again from list order.
                            // Empty data is dropped.
                            val.Value = action.ValueDataAsString;


                            if (!String.IsNullOrEmpty(val.Value))
                                _listOfValues.Add(val);
                        }
                    }
                }

            }
            finally
            {
                _ignoreChange = false;
            }
        }


    }
}

/*
 * A WinForms user control that edits one ADMX policy. It offers three radio buttons (Not
 * Configured, Enabled, Disabled), an options panel, a help panel and a "Supported on" label.
 * EditPolicy loads a policy and its stored setting into these controls and reports whether the
 * policy has to be skipped. SavePolicy later writes the radio choice and the option values back
 * into the storage that EditPolicy kept, turning the policy's enabled and disabled values and
 * lists into registry add and remove actions. PolicyChanged is raised for user edits but not while
 * EditPolicy is loading.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Data;
using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public class PolicyControl : UserControl
    {
        /// <summary>
        /// Raised through FireChanged when an option or a radio button changes, unless
        /// _ignoreChange is set.
        /// </summary>
        public delegate void OnPolicyChanged(EventArgs e);
        public event OnPolicyChanged PolicyChanged;

        /// <summary>
        /// _policy and _storage are assigned only by EditPolicy, so SavePolicy depends on an
        /// earlier EditPolicy call.
        /// </summary>
        Policy _policy;
        IGpoContents _storage;
        /// <summary>
        /// Set for the whole of EditPolicy, so that setting Checked and Enabled in code does not
        /// raise PolicyChanged.
        /// </summary>
        bool _ignoreChange;

        private IContainer components;
        private HelpControl _help;
        private OptionsControl _settings;
        private KryptonPanel kryptonPanel1;
        private KryptonRadioButton _radioNotConfigured;
        private KryptonRadioButton _radioEnabled;
        private KryptonRadioButton _radioDisabled;
        private KryptonLabel _lblSupportedOn;
        private KryptonSplitContainer kryptonSplitContainer1;

        public PolicyControl()
        {
            InitializeComponent();
            Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.DPIHelper.Initialize(this);
            // Option edits in the options panel reach PolicyChanged through FireChanged, just as
            // radio clicks do.
            _settings.SettingChanged += new OptionsControl.OnSettingChanged(_settings_SettingChanged);
        }
        /// <summary>
        /// True only when the options panel has controls to activate but activated a different
        /// number of them. For example, 3 to activate and 2 activated gives true; 0 to activate
        /// always gives false.
        /// </summary>
        public bool SomeControlsAreIgnored
        {
            get { 
                long countOfActiveControls = _settings.CountOfActivatedControls;
                long activatedControls = _settings.ControlsToActivate;
                if (activatedControls > 0 && activatedControls != countOfActiveControls)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True when at least one control was to be activated and none was. For example, 3 to
        /// activate and 0 activated gives true, while 3 and 1 gives false.
        /// </summary>
        public bool AllControlsAreIgnored
        {
            get
            {
                long countOfActiveControls = _settings.CountOfActivatedControls;
                if ((_settings.ControlsToActivate > 0) && (countOfActiveControls == 0))
                {
                    return true;
                }
                return false;
            }
        }
        public List<IgnoreReasons> ControlsIgnoreReasons
        {
            get
            {
                return _settings.IgnoreReasons;
            }
        }
        /// <summary>
        /// Returns true when the policy is ignored, which leaves every input disabled and Not
        /// Configured checked. Reasons are appended to the caller's unsupportedReasons list: a
        /// policy-level reason is added only if absent, while the options panel's reasons are added
        /// with AddRange.
        /// </summary>
        public bool EditPolicy(IGpoContents storage,Category category, Policy policy, List<IgnoreReasons> unsupportedReasons)
        {
            _ignoreChange = true;
            try
            {
                _policy = policy;
                _storage = storage;
                // Null when nothing is stored for this category and policy name, which later
                // selects Not Configured.
                IGpoSetting regValue = storage.Settings.Find(category.Name, policy.Name);
                _help.EditPolicy(policy);
                if (string.IsNullOrEmpty(policy.SupportedOn))
                {
                    _lblSupportedOn.Text = string.Empty;
                }
                else
                {
                    // Doubling "&" makes the label show the character itself instead of treating
                    // it as a mnemonic prefix.
                    _lblSupportedOn.Text = "Supported on: " + policy.SupportedOn.Replace("&", "&&");
                }
                _settings.EditPolicy2(policy);
                long countOfActiveControls = _settings.CountOfActivatedControls;
                long activatedControls = _settings.ControlsToActivate;
                bool activeIgnore = false;
                // activeIgnore means the policy has options, but none of them could be activated.
                if (activatedControls > 0 && countOfActiveControls == 0)
                {
                    activeIgnore = true;
                }
                bool ignore = false;
                IgnoreReasons reason = IgnoreReasons.Unknown;
                if (!Policy.IsPolicySupported(policy, ref reason))
                {
                    ignore = true;
                    if (!unsupportedReasons.Contains(reason))
                    {
                        unsupportedReasons.Add(reason);
                    }
                }
                else if (activeIgnore)
                {
                    // A policy whose options are all unusable is still editable if it has its own
                    // value name, an enabled or disabled value, or an enabled or disabled list.
                    // Only when all five are null is it ignored.
                    if(policy.ValueName == null && policy.EnabledValue == null && policy.EnabledList == null && policy.DisabledValue == null && policy.DisabledList == null)
                    {
                        ignore = true;
                        unsupportedReasons.AddRange(_settings.IgnoreReasons);
                    } 
                    else
                    {
                        ignore = false;
                    }
                }
                // Returns early, before any stored state is applied, so an ignored policy always
                // shows Not Configured.
                if (ignore)
                {
                    _help.Enabled = false;
                    _settings.Enabled = false;
                    _radioNotConfigured.Checked = true;
                    _radioNotConfigured.Enabled = false;
                    _radioEnabled.Enabled = false;
                    _radioDisabled.Enabled = false;
                    return true;
                }
                _radioNotConfigured.Enabled = true;
                _radioEnabled.Enabled = true;
                _radioDisabled.Enabled = true;
                _help.Enabled = true;
                // With no stored setting, the policy shows as Not Configured and its options stay
                // disabled.
                if (regValue == null)
                {
                    _radioNotConfigured.Checked = true;
                    _settings.Enabled = false;
                    return false;
                }

                switch (regValue.Status)
                {
                    // Only an Enabled setting loads option values into the panel, and only when
                    // the policy has a presentation.
                    case PolicyState.Enabled: _radioEnabled.Checked = true; _settings.Enabled = true; if(policy.Presentation != null)_settings.LoadFromStorage(regValue); break;
                    case PolicyState.Disabled: _radioDisabled.Checked = true; _settings.Enabled = false; break;
                    default: _radioNotConfigured.Checked = true; _settings.Enabled = false; break;
                }

                return false;
            }
            finally
            {
                // Runs even when loading throws, so later user edits still raise PolicyChanged.
                _ignoreChange = false;
            }
        }
        void FireChanged(EventArgs e)
        {
            if (_ignoreChange) return;
            if (PolicyChanged != null) PolicyChanged(e);
        }
        void _settings_SettingChanged(EventArgs e)
        {
            FireChanged(e);
        }
        /// <summary>
        /// Checking Enabled is the only radio path that enables the options panel; the other two
        /// disable it.
        /// </summary>
        void _radioEnabled_CheckedChanged(object sender, EventArgs e)
        {
            _settings.Enabled = true;
            FireChanged(e);
        }
        void _radioNotConfigured_CheckedChanged(object sender, EventArgs e)
        {
            _settings.Enabled = false;
            FireChanged(e);
        }

        void _radioDisabled_CheckedChanged(object sender, EventArgs e)
        {
            _settings.Enabled = false;
            FireChanged(e);
        }
        /// <summary>
        /// Returns true after saving or after removing the setting. Returns false when option
        /// validation fails, or when an exception occurs, whose message is shown in a message box.
        /// </summary>
        public bool SavePolicy(TreeNode node)
        {
            try
            {
                IGpoSetting setting = _storage.Settings.Find(node.Category.Name, _policy.Name);
                // Not Configured is stored as no setting at all, so any existing entry is removed.
                if (_radioNotConfigured.Checked)
                {
                    if (setting != null)
                    {
                        _storage.Settings.Remove(setting);
                    }
                    return true;
                }

                // A new setting gets its identity fields here; an existing one keeps them, apart
                // from PathToRootCategory, which SaveIntoStorage overwrites.
                if (setting == null)
                {
                    setting = _storage.Settings.CreateNewSetting();
                    setting.AdmX = _policy.AdmX_FileName;
                    setting.CategoryName = node.Category.Name;
                    setting.CategoryNameStr = node.Category.NameString;
                    setting.PathToRootCategory = _policy.PathToRootCategoryHumanReadable;
                    setting.PolicyName = _policy.Name;
                    setting.PolicyNameStr = _policy.NameString;
                }

                // Past this point the state is never NotConfigured: anything other than Disabled
                // is saved as Enabled.
                PolicyState state = PolicyState.NotConfigured;
                if (_radioDisabled.Checked)
                {
                    setting.Status = state = PolicyState.Disabled;                    
                }
                else
                {
                    setting.Status = state = PolicyState.Enabled;
                }

                // When validation fails nothing more is written, but Status has already been
                // assigned on the setting object.
                if (!_settings.ValidatePolicy(state))
                {
                    return false;
                }

                // Option values are written first, then the policy's own registry actions.
                _settings.SaveIntoStorage(state, setting);

                SaveIntoStorage(state, setting);

                // Add is called for both new and existing settings.
                _storage.Settings.Add(setting);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the policy element's registry actions from the policy definition. It does
        /// nothing when the policy has no key. Clearing Actions first means repeated saves replace
        /// the actions instead of piling them up.
        /// </summary>
        private void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if(string.IsNullOrEmpty(_policy.Key))
            {
                return;
            }
            IGpoSettingElement policy = null;
            if (settings.PolicyElement == null)
            {
                // The element is created once and reused on later saves of the same setting.
                settings.PolicyElement = settings.Elements.CreateNewElement(_policy.Name);
            }
            policy = settings.PolicyElement;
            policy.Actions.Clear();
            policy.Name = _policy.NameString;
            settings.PathToRootCategory = _policy.PathToRootCategoryHumanReadable;
            switch (status)
            {
                case PolicyState.Enabled:
                    // Each ValueItem holds several values that share its own key and value name,
                    // giving one action per value.
                    if (_policy.EnabledList != null)
                    {
                        foreach (ValueItem items in _policy.EnabledList)
                        {
                            foreach (Value value in items)
                            {
                                IGpoSettingAction regValue = ValueToAction(policy.Actions, items.Key, items.ValueName, value);
                                policy.Actions.Add(regValue);
                            }
                        }
                    }
                    // With no explicit enabled value but an existing value name, Enabled is
                    // written as a DWORD value of 1 under the policy key.
                    if (_policy.EnabledValue == null)
                    {
                        if (_policy.ValueNameExists)
                        {
                            IGpoSettingAction regValue = policy.Actions.CreateNewAction();
                            regValue.Action = GpoSettingActionType.AddValue;
                            regValue.Key = _policy.Key;
                            regValue.ValueName = _policy.ValueName;
                            regValue.ValueType = Microsoft.Win32.RegistryValueKind.DWord;
                            regValue.ValueDataAsLong = decimal.One;
                            policy.Actions.Add(regValue);
                        }
                    }
                    else
                    {
                        IGpoSettingAction regValue = ValueToAction(policy.Actions, _policy.Key, _policy.ValueName, _policy.EnabledValue);
                        policy.Actions.Add(regValue);
                    }
                    break;
                case PolicyState.Disabled:
                    // Disabled uses the disabled list when there is one. Otherwise it turns every
                    // enabled-list value into a RemoveValue action for the same key and value
                    // name.
                    if (_policy.DisabledList != null)
                    {
                        foreach (ValueItem items in _policy.DisabledList)
                        {
                            foreach (Value value in items)
                            {
                                IGpoSettingAction regValue = ValueToAction(policy.Actions, items.Key, items.ValueName, value);
                                policy.Actions.Add(regValue);
                            }
                        }
                    }
                    else if (_policy.EnabledList != null)
                    {
                        foreach (ValueItem items in _policy.EnabledList)
                        {
                            foreach (Value value in items)
                            {
                                IGpoSettingAction regValue = ValueToAction(policy.Actions, items.Key, items.ValueName, value);
                                regValue.Action = GpoSettingActionType.RemoveValue;
                                policy.Actions.Add(regValue);
                            }
                        }
                    }

                    // With no explicit disabled value, both the enabled value and the plain value
                    // name are removed, so two remove actions can target the same value.
                    if (_policy.DisabledValue == null)
                    {

                        if (_policy.EnabledValue != null)
                        {
                            IGpoSettingAction regValue = ValueToAction(policy.Actions, _policy.Key, _policy.ValueName, _policy.EnabledValue);
                            regValue.Action = GpoSettingActionType.RemoveValue;
                            policy.Actions.Add(regValue);
                        }

                        if (_policy.ValueNameExists)
                        {
                            IGpoSettingAction regValue = policy.Actions.CreateNewAction();
                            regValue.Action = GpoSettingActionType.RemoveValue;
                            regValue.Key = _policy.Key;
                            regValue.ValueName = _policy.ValueName;
                            policy.Actions.Add(regValue);
                        }
                    }
                    else
                    {
                        // An explicit disabled value is written as given, which may be an add or,
                        // for a DeleteValue, a removal.
                        IGpoSettingAction regValue = ValueToAction(policy.Actions, _policy.Key, _policy.ValueName, _policy.DisabledValue);
                        policy.Actions.Add(regValue);
                    }
                    break;
            }
            settings.PolicyElement = policy;
        }

        /// <summary>
        /// Builds an action without adding it, leaving that to the caller. DecimalValue maps to a
        /// DWORD, LongDecimalValue to a QWORD, StringValue to a string, and DeleteValue to
        /// RemoveValue with no data. Any other type leaves Action and the value fields unset.
        /// </summary>
        private IGpoSettingAction ValueToAction(IGpoSettingActions actions, string key, string valueName, Value value)
        {
            IGpoSettingAction ret = actions.CreateNewAction();
            ret.Key = key;
            ret.ValueName = valueName;
            switch (value.ValueType)
            {
                case Value.Type.DecimalValue:
                    ret.Action = GpoSettingActionType.AddValue;
                    ret.ValueType = Microsoft.Win32.RegistryValueKind.DWord;
                    ret.ValueDataAsLong = value.AsDecimal;
                    break;
                case Value.Type.LongDecimalValue:
                    ret.Action = GpoSettingActionType.AddValue;
                    ret.ValueType = Microsoft.Win32.RegistryValueKind.QWord;
                    ret.ValueDataAsLong = value.AsDecimal;
                    break;
                case Value.Type.StringValue:
                    ret.Action = GpoSettingActionType.AddValue;
                    ret.ValueType = Microsoft.Win32.RegistryValueKind.String;
                    ret.ValueDataAsString = value.AsString;
                    break;
                case Value.Type.DeleteValue:
                    ret.Action = GpoSettingActionType.RemoveValue;
                    break;
            }
            return ret;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the radio buttons stacked at the top, a split container with options on the
        /// left and help on the right, and the supported-on label anchored to the bottom. The radio
        /// CheckedChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this._lblSupportedOn = new KryptonLabel();
            this.kryptonSplitContainer1 = new KryptonSplitContainer();
            this._settings = new OptionsControl();
            this._help = new HelpControl();
            this._radioDisabled = new KryptonRadioButton();
            this._radioEnabled = new KryptonRadioButton();
            this._radioNotConfigured = new KryptonRadioButton();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)(this.kryptonSplitContainer1)).BeginInit();
            ((ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).BeginInit();
            this.kryptonSplitContainer1.Panel1.SuspendLayout();
            ((ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).BeginInit();
            this.kryptonSplitContainer1.Panel2.SuspendLayout();
            this.kryptonSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._lblSupportedOn);
            this.kryptonPanel1.Controls.Add(this.kryptonSplitContainer1);
            this.kryptonPanel1.Controls.Add(this._radioDisabled);
            this.kryptonPanel1.Controls.Add(this._radioEnabled);
            this.kryptonPanel1.Controls.Add(this._radioNotConfigured);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = (PaletteBackStyle)52;
            this.kryptonPanel1.Size = new Size(626, 384);
            this.kryptonPanel1.TabIndex = 10;
            // 
            // _lblSupportedOn
            // 
            this._lblSupportedOn.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this._lblSupportedOn.AutoSize = false;
            this._lblSupportedOn.LabelStyle = LabelStyle.NormalControl;
            this._lblSupportedOn.Location = new Point(9, 353);
            this._lblSupportedOn.Name = "_lblSupportedOn";
            this._lblSupportedOn.PaletteMode = PaletteMode.Global;
            this._lblSupportedOn.Size = new Size(605, 20);
            this._lblSupportedOn.TabIndex = 9;
            this._lblSupportedOn.Text = "Supported on:";
            this._lblSupportedOn.Values.ExtraText = "";
            this._lblSupportedOn.Values.Image = null;
            this._lblSupportedOn.Values.Text = "Supported on:";
            // 
            // kryptonSplitContainer1
            // 
            this.kryptonSplitContainer1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.kryptonSplitContainer1.ContainerBackStyle = (PaletteBackStyle)52;
            this.kryptonSplitContainer1.Cursor = Cursors.Default;
            this.kryptonSplitContainer1.Location = new Point(9, 86);
            this.kryptonSplitContainer1.Name = "kryptonSplitContainer1";
            this.kryptonSplitContainer1.PaletteMode = PaletteMode.Global;
            // 
            // kryptonSplitContainer1.Panel1
            // 
            this.kryptonSplitContainer1.Panel1.Controls.Add(this._settings);
            this.kryptonSplitContainer1.Panel1.PaletteMode = PaletteMode.Global;
            this.kryptonSplitContainer1.Panel1.PanelBackStyle = (PaletteBackStyle)52;
            // 
            // kryptonSplitContainer1.Panel2
            // 
            this.kryptonSplitContainer1.Panel2.Controls.Add(this._help);
            this.kryptonSplitContainer1.Panel2.PaletteMode = PaletteMode.Global;
            this.kryptonSplitContainer1.Panel2.PanelBackStyle = (PaletteBackStyle)52;
            this.kryptonSplitContainer1.SeparatorStyle = SeparatorStyle.LowProfile;
            this.kryptonSplitContainer1.Size = new Size(614, 261);
            this.kryptonSplitContainer1.SplitterDistance = 237;
            this.kryptonSplitContainer1.SplitterWidth = 3;
            this.kryptonSplitContainer1.TabIndex = 7;
            // 
            // _settings
            // 
            this._settings.BackColor = SystemColors.GradientActiveCaption;
            this._settings.Dock = DockStyle.Fill;
            this._settings.Location = new Point(0, 0);
            this._settings.Margin = new Padding(3, 2, 1, 2);
            this._settings.Name = "_settings";
            this._settings.Size = new Size(237, 261);
            this._settings.TabIndex = 0;
            // 
            // _help
            // 
            this._help.BackColor = SystemColors.Highlight;
            this._help.Dock = DockStyle.Fill;
            this._help.Location = new Point(0, 0);
            this._help.Margin = new Padding(3, 2, 1, 2);
            this._help.Name = "_help";
            this._help.Size = new Size(374, 261);
            this._help.TabIndex = 0;
            // 
            // _radioDisabled
            // 
            this._radioDisabled.LabelStyle = LabelStyle.NormalControl;
            this._radioDisabled.Location = new Point(9, 57);
            this._radioDisabled.Name = "_radioDisabled";
            this._radioDisabled.PaletteMode = PaletteMode.Global;
            this._radioDisabled.Size = new Size(70, 20);
            this._radioDisabled.TabIndex = 2;
            this._radioDisabled.Text = "Disabled";
            this._radioDisabled.Values.ExtraText = "";
            this._radioDisabled.Values.Image = null;
            this._radioDisabled.Values.Text = "Disabled";
            this._radioDisabled.CheckedChanged += new EventHandler(this._radioDisabled_CheckedChanged);
            // 
            // _radioEnabled
            // 
            this._radioEnabled.LabelStyle = LabelStyle.NormalControl;
            this._radioEnabled.Location = new Point(9, 31);
            this._radioEnabled.Name = "_radioEnabled";
            this._radioEnabled.PaletteMode = PaletteMode.Global;
            this._radioEnabled.Size = new Size(66, 20);
            this._radioEnabled.TabIndex = 1;
            this._radioEnabled.Text = "Enabled";
            this._radioEnabled.Values.ExtraText = "";
            this._radioEnabled.Values.Image = null;
            this._radioEnabled.Values.Text = "Enabled";
            this._radioEnabled.CheckedChanged += new EventHandler(this._radioEnabled_CheckedChanged);
            // 
            // _radioNotConfigured
            // 
            this._radioNotConfigured.LabelStyle = LabelStyle.NormalControl;
            this._radioNotConfigured.Location = new Point(9, 5);
            this._radioNotConfigured.Name = "_radioNotConfigured";
            this._radioNotConfigured.PaletteMode = PaletteMode.Global;
            this._radioNotConfigured.Size = new Size(108, 20);
            this._radioNotConfigured.TabIndex = 0;
            this._radioNotConfigured.Text = "Not Configured";
            this._radioNotConfigured.Values.ExtraText = "";
            this._radioNotConfigured.Values.Image = null;
            this._radioNotConfigured.Values.Text = "Not Configured";
            this._radioNotConfigured.CheckedChanged += new EventHandler(this._radioNotConfigured_CheckedChanged);
            // 
            // PolicyControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "PolicyControl";
            this.Size = new Size(626, 384);
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).EndInit();
            this.kryptonSplitContainer1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).EndInit();
            this.kryptonSplitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.kryptonSplitContainer1)).EndInit();
            this.kryptonSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

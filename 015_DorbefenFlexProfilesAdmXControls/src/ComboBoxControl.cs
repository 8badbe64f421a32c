/*
 * Builds a free-text combo box with an optional label for one policy element inside the panel from
 * ControlBase, and moves its text between the form and a GPO setting element. The constructor
 * fills the suggestions and default text. ControlIgnored decides whether the element can be
 * handled at all and records why in _ignoreReasons; when it is true the controls turn red and
 * every other method returns early. Typing raises ControlChanged, except while LoadFromStorage is
 * filling the box. Validate checks the text only for an enabled policy, and SaveIntoStorage turns
 * that state into one AddValue or RemoveValue registry action. Two small event-argument classes
 * carry category tree selection and check counts.
 */
using System;
using Microsoft.Win32;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Model;
using System.ComponentModel;
using Dorbefen.FlexProfiles.AdmX.Data;




namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Wraps a presentation ComboBox, keeping it in _presentation so ControlIgnored and the storage
    /// methods can read its Element.
    /// </summary>
    internal class ComboBoxControl : ControlBase
    {
        private Dorbefen.FlexProfiles.AdmX.Model.Presentation.ComboBox _presentation;
        private System.Windows.Forms.ComboBox _combo = new System.Windows.Forms.ComboBox();

        #region Constructor and Destructor
        public ComboBoxControl(Control.ControlCollection parent, Dorbefen.FlexProfiles.AdmX.Model.Presentation.ComboBox presentation, string policyKey) : base(parent, presentation.RefID, policyKey)
        {


            _presentation = presentation;
            System.Windows.Forms.Label label = null;
            // With an empty label text no label is built, so label stays null and only the combo
            // box is added to the panel further down.
            if (presentation.Label.Length > 0)
            {
                label = new System.Windows.Forms.Label();
                label.AutoSize = true;
                label.Name = "label" + presentation.RefID;
                label.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
                label.TabIndex = 0;
                label.Text = presentation.Label;
                label.Visible = true;
                label.Size = new System.Drawing.Size(200, 100);
                label.UseMnemonic = false;
                // ControlIgnored reads _presentation, so the assignment above must come before
                // this check.
                if (this.ControlIgnored)
                {
                    label.ForeColor = Color.Red;
                }
            }

            // DropDown style lets the user type any text as well as pick a suggestion; the list is
            // sorted unless the presentation sets NoSort.
            _combo.DropDownStyle = ComboBoxStyle.DropDown;
            _combo.FormattingEnabled = true;
            _combo.Sorted = !presentation.NoSort;

            foreach (var text in presentation.Suggestions)
                _combo.Items.Add(text);
            _combo.Location = new System.Drawing.Point(78, 57);
            _combo.Name = "combo" + presentation.RefID;
            _combo.Size = new System.Drawing.Size(120, 20);
            _combo.TabIndex = 1;

            // The default text is set before the TextChanged handler is attached, so it raises no
            // change event.
            if (!string.IsNullOrEmpty(presentation.DefaultValue))
                _combo.Text = presentation.DefaultValue;

            _combo.MaxLength = _presentation.Element.MaxLength;
            _combo.TextChanged += new EventHandler(_combo_TextChanged);
            if (this.ControlIgnored)
            {
                _combo.ForeColor = Color.Red;
            }
            if (label!=null)
                _panel.Controls.Add(label);
            _panel.Controls.Add(_combo);
            // Ends the SuspendLayout started on the panel in the base constructor, now that both
            // children are in place.
            _panel.ResumeLayout(false);
            _panel.PerformLayout();

        }

        /// <summary>
        /// No change is reported for an ignored element or while LoadFromStorage has _ignoreChange
        /// set.
        /// </summary>
        void _combo_TextChanged(object sender, EventArgs e)
        {
            if (ControlIgnored)
                return;
            if (_ignoreChange)
                return;
            FireChanged(e);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Tests the client extension first, then the registry location, which is the element's own
        /// Key or the policy key when Key is empty. Each reason is added only if it is not already
        /// in the list, because this getter runs on every event and storage call.
        /// </summary>
        public override bool ControlIgnored
        {
            get
            {
                if (_presentation.Element.ClientExtension.Length > 0)
                {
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
        #endregion
        #region Utility Methods

        /// <summary>
        /// An empty value with Required set fails with the mandatory message; otherwise the length
        /// is checked, so with MaxLength 5 the text "abcdef" (6 characters) fails and the message
        /// names 5.
        /// </summary>
        public override bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            if (ControlIgnored)
                return true;
            // Only an enabled policy writes a value, so Disabled and NotConfigured always pass.
            if (status != PolicyState.Enabled)
                return true;

            string val = _combo.Text;
            if ((val.Length == 0) && (_presentation.Element.Required))
            {
                messageIfValidationFailed = "This field is mandatory. Please enter a value.";
                return false;
            }
            if (val.Length > _presentation.Element.MaxLength)
            {
                messageIfValidationFailed = string.Format("The value you entered is too long. Only {0} characters are allowed.", _presentation.Element.MaxLength);
                return false;
            }
            return true;
        }

        public override void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
            if (this.ControlIgnored)
                return;

            // Any earlier actions of the element are cleared below, so each save leaves exactly
            // one action for Enabled, Disabled or NotConfigured.
            IGpoSettingElement e = settings.Elements.FindOrCreate(_presentation.Element.ID);
            e.Enabled = true;

            // SelectedIndex is -1 when the text was typed rather than picked from the list.
            e.SelectedIndex = _combo.SelectedIndex;
            e.Name = _presentation.Label;
            e.Actions.Clear();
            String val = _combo.Text;
            switch (status)
            {
                case PolicyState.Enabled:

                    IGpoSettingAction a = e.Actions.CreateNewAction();
                    a.Action = GpoSettingActionType.AddValue;
                    // Same key fallback as in ControlIgnored: the element's Key, or _policyKey
                    // when it is empty.
                    a.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                    a.ValueName = _presentation.Element.ValueName;
                    // Expandable elements are stored as ExpandString, all others as a plain
                    // String.
                    a.ValueType = _presentation.Element.Expandable ? RegistryValueKind.ExpandString : RegistryValueKind.String;
                    a.ValueDataAsString = val;
                    e.Actions.Add(a);
                    break;

                case PolicyState.NotConfigured:
                case PolicyState.Disabled:
                    /*
                     * If this policy is not configured, and the sub-setting exists, remove it
                     */

                    IGpoSettingAction a1 = e.Actions.CreateNewAction();
                    a1.Action = GpoSettingActionType.RemoveValue;
                    a1.Key = string.IsNullOrEmpty(_presentation.Element.Key) ? _policyKey : _presentation.Element.Key;
                    a1.ValueName = _presentation.Element.ValueName;
                    e.Actions.Add(a1);
                    break;
                // Other states return before the element is added to settings, though its actions
                // were already cleared above.
                default:
                    /*
                     * If any other state, don't do anything
                     */
                    return;

            }
            settings.Elements.Add(e);
        }

        public override void LoadFromStorage(IGpoSetting settings)
        {
            if (ControlIgnored)
                return;

            // Suppresses TextChanged while the stored text is written; the finally block resets
            // the flag even when no element is found.
            _ignoreChange = true;
            try
            {
                IGpoSettingElement e = settings.Elements.Find(_presentation.Element.ID);
                if (e == null)
                    return;
                // The selection is cleared and the text comes from the first stored action; the
                // saved SelectedIndex is not read back.
                _combo.SelectedIndex = -1;
                _combo.Text = e.Actions.GetAt(0).ValueDataAsString;
            }
            finally
            {
                _ignoreChange = false;
            }
        

        }
        #endregion
    }



    /// <summary>
    /// Carries the tree view's selection arguments with two flags on whether the selected node and
    /// its children are configured; all three are set only in the constructor.
    /// </summary>
    public class CategorySelectedEventArgs : System.EventArgs
    {
        TreeViewEventArgs _tvargs;
        bool _nodeIsConfigured;
        bool _nodeHasConfiguredChildren;

        public CategorySelectedEventArgs(TreeViewEventArgs tvargs, bool nodeIsConfigured, bool nodeHasConfiguredChildren)
        {
            _tvargs = tvargs;
            _nodeIsConfigured = nodeIsConfigured;
            _nodeHasConfiguredChildren = nodeHasConfiguredChildren;
        }

        public TreeViewEventArgs TreeViewEventArguments
        {
            get
            {
                return _tvargs;
            }
        }

        public bool NodeIsConfigured
        {
            get
            {
                return _nodeIsConfigured;
            }
        }

        public bool NodeHasConfiguredChildren
        {
            get
            {
                return _nodeHasConfiguredChildren;
            }
        }

    }


    /// <summary>
    /// Carries how many categories are checked; the count is set only in the constructor.
    /// </summary>
    public class CategoryCheckedEventArgs : System.EventArgs
    {
        int _checkedCategoriesCount;

        public CategoryCheckedEventArgs(int checkedCategoriesCount)
        {
            _checkedCategoriesCount=checkedCategoriesCount;
        }
        public int CheckedCategoriesCount
        {
            get
            {
                return _checkedCategoriesCount;
            }
        }
    }
    
}

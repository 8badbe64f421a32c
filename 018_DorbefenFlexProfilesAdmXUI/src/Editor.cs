using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Controls;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;


namespace Dorbefen.FlexProfiles.AdmX.UI
{
    /// <summary>
    /// This form represents the policy editor. It contains an instance of the
    /// PolicyControl on which all supported policy settings are edited.
    /// </summary>
    public partial class Editor
        : KryptonForm
    {
        #region Private fields

        private TreeNode _node = null;
        private Policy _policy = null;
        private IGpoContents _storage;

        /// <summary>
        /// The _dirty flag is set to true when the policy has been changed and the _btnApply button is enabled.
        /// </summary>
        private bool _dirty = false;

        /// <summary>
        /// Gets or sets the parent container object, that holds the Edit() method.
        /// This container, here the parent, it notified when the next or previous button
        /// are clicked.
        /// </summary>
        private IEditorParent _parent;

        #endregion

        #region Delegates and Events
        public delegate void OnPolicyChanged(EventArgs e);
        public event OnPolicyChanged PolicyChanged = null;
        #endregion

        #region Constructor

        /// <summary>
        /// This new PolicyEditor sets up form elements and starts editing the given policy.
        /// </summary>
        public Editor(IEditorParent parent, TreeNode node, IGpoContents storage, Policy policy, bool enablePrevious, bool enableNext)
        {
            this.InitializeComponent();

            DPIHelper.Initialize(this);

            _node = node;

            this._parent = parent;
            this._policy = policy;
            this._policyControl.PolicyChanged += new PolicyControl.OnPolicyChanged(_policyControl_PolicyChanged);

            // The policy control's change handler is hooked before the first load so edits made
            // during loading reach this form.
            EditPolicy(node, storage, policy, enablePrevious, enableNext);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Constructs tooltip of reasons, why the policy is not supported.
        /// For example if we are unaware of a control type.
        /// </summary>
        private string ConstructToolTip(List<IgnoreReasons> unsupportedReasons)
        {
            // Returns an empty string when every reason is Unknown or the list is empty, which clears
            // the tooltip.
            string tooltip = "";
            bool first = true;

            foreach (IgnoreReasons item in unsupportedReasons)
            {
                // Unknown entries are skipped so they add no text and no stray separator.
                if (item != IgnoreReasons.Unknown)
                {
                    if (first)
                        first = false;
                    else
                        tooltip += ", ";

                    tooltip += IgnoreReasonsSerializer.ToString(item); 
                }
            }
            return tooltip;
        }

        /// <summary>
        /// Shows the given policy in this editor.
        /// </summary>
        /// <param name="node">The tree node the policy belongs to.</param>
        /// <param name="storage">The storage holding the policy contents.</param>
        /// <param name="policy">The policy information.</param>
        /// <param name="enablePrevious">True to enable the previous setting button.</param>
        /// <param name="enableNext">True to enable the next setting button.</param>
        public void EditPolicy(TreeNode node, IGpoContents storage, Policy policy, bool enablePrevious, bool enableNext)
        {
            _node = node;
            this._storage = storage;
            _policy = policy;
            Text = _policy.NameString;

            // A single ampersand in a label marks a mnemonic and would be hidden; doubling it
            // shows the name as written, e.g. "A & B" becomes "A && B" and displays "A & B".
            _lblTitle.Text = _policy.NameString.Replace("&", "&&");
            _btnPrevious.Enabled = enablePrevious;
            _btnNext.Enabled = enableNext;

            List<IgnoreReasons> unsupportedReasons = new List<IgnoreReasons>();

            bool editDisabled = _policyControl.EditPolicy(this._storage, node.Category, _policy, unsupportedReasons);
            // Loading a policy into the control may raise PolicyChanged; Apply is switched off
            // afterwards so a freshly shown setting starts clean.
            _btnApply.Enabled = false;

            IgnoreReasons reason = IgnoreReasons.Unknown;

            // The reason from IsPolicySupported is added only once, because the policy control may
            // already have reported it. When support is missing or editing is disabled, OK stays
            // off and the dialog can only be left by Cancel or Escape.
            if (!Policy.IsPolicySupported(policy, ref reason) || editDisabled)
            {
                if (!unsupportedReasons.Contains(reason))
                {
                    unsupportedReasons.Add(reason);
                }

                ConfigurePolicyTitle(unsupportedReasons);
                
                _btnOk.Enabled = false;
            }
            else
            {
                if (this._policyControl.SomeControlsAreIgnored)
                {
                    ConfigurePolicyTitle(this._policyControl.ControlsIgnoreReasons);
                }
                else
                {
                    ConfigurePolicyTitle();
                }


                _btnOk.Enabled = true;
            }
        }

        private void ConfigurePolicyTitle()
        {
            // The colour comes from the current global palette so a cleared warning matches the
            // active theme instead of staying red.
            _lblTitle.StateCommon.ShortText.Color1 = KryptonManager.CurrentGlobalPalette.ColorTable.ToolStripText;
            _toolTip.SetToolTip(_lblTitle, String.Empty);
        }

        private void ConfigurePolicyTitle(List<IgnoreReasons> unsupportedReasons)
        {
            // This appends to the title set in EditPolicy, so it must run after _lblTitle.Text is
            // assigned there; EditPolicy resets the text each time, so the suffix never stacks
            // across settings.
            _lblTitle.Text += " (policy contains unsupported settings)";
            _lblTitle.StateCommon.ShortText.Color1 = Color.Red;

            _toolTip.SetToolTip(_lblTitle, ConstructToolTip(unsupportedReasons));
        }

        private void _btnApply_Click(object sender, EventArgs e)
        {
            // On a failed save the flag and Apply stay set so the user can retry; the same
            // assignment clears both in one step.
            if(_policyControl.SavePolicy(this._node))
                _btnApply.Enabled = _dirty = false;
        }

        private void _btnOk_Click(object sender, EventArgs e)
        {
            // save policy also
            if (_btnApply.Enabled)
            {
                if (_policyControl.SavePolicy(this._node))
                    _btnApply.Enabled = _dirty = false;
                else
                    return;
            }

            this.Close();
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            if (_dirty)
            {
                // Yes saves and closes only on success, No closes without saving, Cancel keeps the
                // dialog open.
                switch(AskUserOfChanges())
                {
                    case DialogResult.No:
                        // Close without applying policy
                        break;
                    case DialogResult.Yes:
                        // Apply policy
                        if (!_policyControl.SavePolicy(this._node))
                            return;
                        else
                            _dirty = false;
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }
            this.Close();
        }

        private void _policyControl_PolicyChanged(EventArgs e)
        {
            // Any edit in the control marks the dialog dirty and enables Apply before listeners on
            // this form are told.
            _btnApply.Enabled = _dirty = true;

            if (PolicyChanged != null)
            {
                PolicyChanged(e);
            }
        }

        private void _btnNext_Click(object sender, EventArgs e)
        {
            if (_dirty)
            {
                switch (AskUserOfChanges())
                {
                    case DialogResult.No:
                        // Continue without applying policy
                        break;
                    case DialogResult.Yes:
                        // Apply policy
                        if (!_policyControl.SavePolicy(this._node))
                            return;
                        break;
                    // Cancel and any other answer keep the user on the current setting.
                    default:
                        return;
                }
            }
            // The parent is asked to move before the flag is cleared, so the answer given to the
            // save prompt cannot leak into the next setting's state; on Yes the save already
            // succeeded, on No the changes are dropped.
            this._parent.Next();
            _dirty = false;
        }

        private void _btnPrevious_Click(object sender, EventArgs e)
        {
            if (_dirty)
            {
                switch (AskUserOfChanges())
                {
                    case DialogResult.No:
                        // Continue without applying policy
                        break;
                    case DialogResult.Yes:
                        // Apply policy
                        if (!_policyControl.SavePolicy(this._node))
                            return;
                        break;
                    default:
                        return;
                }
            }

            // Same order as Next: navigate first, then clear the flag, whether the user saved or
            // chose to discard.
            this._parent.Previous();
            _dirty = false;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Shows message about unsaved settings if the user
        /// navigates to another form.
        /// </summary>
        /// <returns>The answer of the user.</returns>
        private DialogResult AskUserOfChanges()
        {
            DialogResult result = MessageBox.Show(this,
                "The settings have been changed. Do you want to save your changes?",
                "Do you want to save your changes?",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

            return result;
        }

        private void Editor_Load(object sender, EventArgs e)
        {
            // Growing the form by one pixel after load forces a layout pass at the current size.
            int height = this.Height + 1;
            int width = this.Width + 1;

            this.Size = new Size(width, height);
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape runs the Cancel path so unsaved changes still trigger the save prompt;
                // KeyPreview lets the form see the key before child controls.
                this._btnCancel_Click(sender, e);
            }
        }

        #endregion

        private void _btnDebug_Click(object sender, EventArgs e)
        {
            PolicyDebug dbg = new PolicyDebug(_policy);
            dbg.ShowDialog(this);
        }

        private void _lblTitle_MouseClick(object sender, MouseEventArgs e)
        {
            // The hidden debug dialog opens only when Shift and Alt are both held while clicking
            // the title.
            if ((ModifierKeys & (Keys.Shift | Keys.Alt)) == (Keys.Shift | Keys.Alt))
            {
                this._btnDebug_Click(sender, e);
            }
        }

    }
}

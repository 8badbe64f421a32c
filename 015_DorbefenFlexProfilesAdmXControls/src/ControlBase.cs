using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// The base class for all control base classes.
    /// </summary>
    /// 
    internal class ControlBase
    {
        /// <summary>
        /// Set while LoadFromStorage writes values into a control, so the change handlers do not
        /// raise ControlChanged for programmatic updates.
        /// </summary>
        protected bool _ignoreChange = false;
        protected string _policyKey = "";
        /// <summary>
        /// Filled lazily by the ControlIgnored getters in derived classes; duplicates are kept out
        /// there.
        /// </summary>
        protected List<IgnoreReasons> _ignoreReasons = new List<IgnoreReasons>();
        protected FlowLayoutPanel _panel = new FlowLayoutPanel();

        public ControlBase(Control.ControlCollection parent, string refID, string policyKey)
        {

            _policyKey = policyKey;
            // Layout stays suspended until the derived constructor has added its child controls
            // and calls ResumeLayout, so the panel is laid out once rather than per child.
            _panel.SuspendLayout();
            _panel.Dock = System.Windows.Forms.DockStyle.Fill;
            _panel.Size = new System.Drawing.Size(20, 10);
            _panel.AutoSize = true;
            _panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _panel.Margin = new Padding(0);
            _panel.Padding = new Padding(0);
            _panel.FlowDirection = FlowDirection.TopDown;
            _panel.Name = "flowLayoutPanel" + refID;
            _panel.Visible = true;
            // The panel joins the parent here, before any child exists; derived constructors fill
            // it afterwards.
            parent.Add(_panel);
        }

        #region Virtual Methods

        /// <summary>
        /// Perform data validation. Override in derived classes.
        /// </summary>
        /// <param name="messageIfValidationFailed">If validation fails, this is the optional text that will be displayed.</param>
        /// <returns></returns>
        public virtual bool Validate(PolicyState status, ref string messageIfValidationFailed)
        {
            return true;
        }

        /// <summary>
        /// Returns true if the control cannot be rendered or handled properly. Clients can't opt out of this.
        /// </summary>
        public virtual bool ControlIgnored
        {
            get
            {
                return false;
            }
        }

        public virtual bool ControlActivated
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Merges this control's reasons into the caller's list without adding a reason the list
        /// already holds, so one list can gather reasons from many controls.
        /// </summary>
        public void CopyIgnoredReason(List<IgnoreReasons> reasons)
        {
            foreach (var r in _ignoreReasons)
            {
                if (!reasons.Contains(r))
                {
                    reasons.Add(r);
                }
            }
        }


        /// <summary>
        /// When the Control is displayed, the form calls this function. Derived classes can implement this to provide custom focus (when provided AcceptsTab property is turned on)
        /// </summary>
        public virtual void SetFocus()
        {
            //do nothing by default
        }

        #endregion

        #region Events

        /// <summary>
        /// Implement events so that client controls can offer this functionality. Use this event to trigger isDirty in the hosting file
        /// </summary>
        /// 
        public delegate void OnControlChanged(System.EventArgs e);
        /// <summary>
        /// Handlers are invoked directly; with no subscriber FireChanged does nothing.
        /// </summary>
        public event OnControlChanged ControlChanged;
        protected void FireChanged(System.EventArgs e)
        {
            if (ControlChanged!=null)
                ControlChanged(e);
        }

        #endregion

        #region Serialization and Votalization

        /// <summary>
        /// Load setting into the control
        /// </summary>
        /// <param name="settings"></param>
        public virtual void LoadFromStorage(IGpoSetting settings)
        {
        }

        /// <summary>
        /// Collect data from control and store in ini/XML file
        /// </summary>
        /// <param name="settings"></param>
        public virtual void SaveIntoStorage(PolicyState status, IGpoSetting settings)
        {
        }

        #endregion
    }

}

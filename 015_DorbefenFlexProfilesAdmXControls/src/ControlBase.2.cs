/*
 * Defines the shared base for policy presentation controls. Subclasses decide through
 * ControlIgnored whether they can be handled, recording why in _ignoreReasons. They implement
 * saving to and loading from a GPO setting, and raise the shared Changed event through
 * FireChanged.
 */
using System;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Data;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public delegate void ChangedEventHandler(object sender, EventArgs e);

    public abstract partial class ControlBase : IPresentationControl
    {
        #region private stuff
        /// <summary>
        /// Filled by subclasses' ControlIgnored getters; each reason is added once, however often
        /// the getter runs.
        /// </summary>
        protected List<IgnoreReasons> _ignoreReasons = new List<IgnoreReasons>();

        protected string _policyKey = null;

        public bool ControlHasPolicyName
        {
            get
            {
                if (string.IsNullOrEmpty(_policyKey))
                    return false;

                // A whitespace-only key counts as having no name, so "  " gives false.
                return (_policyKey.Trim().Length > 0);
            }
        }

        #endregion

        #region Public stuff

        public abstract bool ControlIgnored { get; }

        public string ControlRefID { get; private set; }

        public event ChangedEventHandler Changed;

        public void FireChanged(EventArgs e)
        {
            // With no subscribers the call does nothing.
            if (Changed != null)
                Changed(this, e);
        }

        public abstract void SaveIntoStorage(PolicyState status, IGpoSetting settings);

        public abstract void LoadFromStorage(IGpoSetting settings);
       
        #endregion
    }
}

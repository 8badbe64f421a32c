using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// NumericUpDown that remembers the text the user typed before it was parsed and clamped to
    /// the limits, so the owner can tell the user that the value was adjusted. Without spin the
    /// up/down buttons and arrow keys do not change the value.
    /// </summary>
    class ValidatedNumericUpDown : NumericUpDown
    {
        private readonly bool _spin;

        public ValidatedNumericUpDown(bool spin)
        {
            _spin = spin;
        }

        public string LastTextEntered { get; set; }

        /// <summary>
        /// Commits the typed text the same way leaving the control does.
        /// </summary>
        public void ForceOnLostFocus()
        {
            ValidateEditText();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Only text typed by the user is kept; the text the control writes back after
            // parsing is not a user edit.
            if (UserEdit)
                LastTextEntered = Text;
            base.OnTextChanged(e);
        }

        public override void UpButton()
        {
            if (_spin)
                base.UpButton();
        }

        public override void DownButton()
        {
            if (_spin)
                base.DownButton();
        }
    }
}

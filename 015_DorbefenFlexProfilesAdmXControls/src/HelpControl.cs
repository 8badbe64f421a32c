/*
 * Shows a policy's explain text in a read-only multiline text box that sits inside a bordered flow
 * panel, and keeps the text box fitted to that panel whenever the control is resized. EditPolicy
 * loads the text.
 */
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;
using Dorbefen.FlexProfiles.AdmX.Model;
using System;
using CF = ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public partial class HelpControl : System.Windows.Forms.UserControl
    {
        public HelpControl()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            TextBoxInterop.SendMessage(_text.Handle, TextBoxInterop.EM_SETMARGINS, (IntPtr)3, (IntPtr)3);
        }


        internal void EditPolicy(Policy policy)
        {
            string helpText = policy.ExplainText;

            // A multiline TextBox breaks lines only at CR LF, so bare LF separators are converted.
            // Text that already holds any CR is left as it is, so "a\nb" becomes "a\r\nb".
            if (!helpText.Contains("\r"))
                helpText = helpText.Replace("\n", "\r\n");

            _text.Text = helpText;
        }

        private void HelpControl_Resize(object sender, EventArgs e)
        {
            SuspendLayout();

            var panelPaddingX = 3;
            var panelPaddingY = 5;


            //optimize textbox area
            var newWidth = (_panel.Width) - _text.Left - panelPaddingX;
            var newHeight = (_panel.Height) - panelPaddingY;



            _text.Width = newWidth;
            _text.Height = newHeight;

            ResumeLayout();


        }
    }
}

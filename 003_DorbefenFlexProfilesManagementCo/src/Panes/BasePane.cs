/*
 * Base for panes of the main form. The constructor resolves the shared title bar panel, title
 * label and information spacer from the main form by control name. Derived panes then use these
 * helpers to set the title text and to show or hide the bar.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Panes
{
    class BasePane
    {
        protected readonly MainForm form;

        private readonly KryptonPanel panelTitleBar;
        private readonly KryptonLabel labelTitleBar;
        private readonly KryptonPanel panelInformationSpacer;

        protected BasePane(MainForm form)
        {
            this.form = form;
            FindChildControl("panelTitleBar", out panelTitleBar);
            FindChildControl("labelTitleBar", out labelTitleBar);
            FindChildControl("panelInformationSpacer", out panelInformationSpacer);
        }

        protected void FindChildControl<T>(string controlName, out T control) where T : class
        {
            Utilities.FindChildControl(form, controlName, out control);
        }

        protected void SetTitleBarText(string text)
        {
            AmpersandHelper.Set(labelTitleBar, text);
        }

        protected void ShowTitleBar()
        {
            // The spacer is switched together with the title bar, so the two are shown or hidden
            // as a pair.
            panelInformationSpacer.Visible = panelTitleBar.Visible = true;
        }

        public void HideTitleBar()
        {
            panelInformationSpacer.Visible = panelTitleBar.Visible = false;
        }
    }
}

/*
 * Provides the base for find-as-you-type search boxes built on a Krypton text box whose first
 * button spec acts as a "Next" button. Subclasses supply HasItemsToSearch and FindNext(string).
 * The base wires Enter, Escape and the button click to a guarded FindNext, and recomputes the
 * button state after any other key release. The button's state lives entirely in its
 * KryptonCommand: null means enabled, one disabled command keeps the normal label, and another
 * shows "Not found".
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    internal abstract class BaseSearcher
    {
        private readonly KryptonTextBox searchBox;
        private readonly ButtonSpec nextButton;
        private readonly KryptonCommand cmdNextButtonDisabled;
        private readonly KryptonCommand cmdNotFound;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        protected static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam);

        protected abstract bool HasItemsToSearch { get; }
        protected abstract void FindNext(string searchString);


        protected BaseSearcher(KryptonTextBox searchBox)
        {
            this.searchBox = searchBox;
            // Sends a window message carrying "Find" to the inner native text box.
            SendMessage(searchBox.TextBox.Handle, 0x1501, IntPtr.Zero, "Find");
            // Relies on CreateSearchBox having added the Next button as the first spec.
            nextButton = searchBox.ButtonSpecs[0];
            nextButton.Click += delegate { FindNext(); };
            cmdNextButtonDisabled = new KryptonCommand {Text = nextButton.Text, Enabled = false};
            cmdNotFound = new KryptonCommand {Text = "Not found", Enabled = false};
            DisableNextButton();

            searchBox.KeyUp += delegate(object _, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                    searchBox.Text = string.Empty;
                else if (e.KeyCode == Keys.Enter)
                {
                    // Returns before recomputing the button state, so a "Not found" label set by
                    // the search stays visible.
                    FindNext();
                    return;
                }
                    
                HandleNextButtonState();
            };
        }


        protected static KryptonTextBox CreateSearchBox(Control controlToSearch)
        {
            KryptonTextBox searchBox = new KryptonTextBox {InputControlStyle = InputControlStyle.Standalone};
            searchBox.PaletteMode = PaletteMode.Global;
            searchBox.Text = "";
            // The post-increment gives the box the control's old tab index and moves the control
            // one later, so tabbing reaches the box first.
            searchBox.TabIndex = controlToSearch.TabIndex++;
            KryptonTextBox.TextBoxButtonSpecCollection buttonSpecs = searchBox.ButtonSpecs;
            buttonSpecs.Add(new ButtonSpecAny {Edge = PaletteRelativeEdgeAlign.Far, 
                                               Style = PaletteButtonStyle.BreadCrumb, 
                                               Text = "Next", 
                                               Type = PaletteButtonSpecStyle.Next});

            controlToSearch.KeyUp += delegate(object _, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.F && e.Control)
                    searchBox.Focus();
            };

            return searchBox;
        }


        public void Refresh()
        {
            HandleNextButtonState();
        }

        private void HandleNextButtonState()
        {
            if (string.IsNullOrEmpty(searchBox.Text) || !HasItemsToSearch)
                DisableNextButton();
            else
                EnableNextButton();
        }

        private void EnableNextButton()
        {
            nextButton.KryptonCommand = null;
        }

        /// <summary>
        /// This is true for both the disabled and the "Not found" command, so after a failed search
        /// Next does nothing until a key release or Refresh re-enables it.
        /// </summary>
        private bool NextButtonIsDisabled
        {
            get { return nextButton.KryptonCommand != null; }
        }

        private void DisableNextButton()
        {
            nextButton.KryptonCommand = cmdNextButtonDisabled;
        }

        protected void ShowNotFound()
        {
            nextButton.KryptonCommand = cmdNotFound;
            searchBox.SelectAll();
            searchBox.Focus();
        }

        private void FindNext()
        {
            if (NextButtonIsDisabled)
                return;

            FindNext(searchBox.Text);
        }

        /// <summary>
        /// Returns false for a null or empty haystack; otherwise it is a case-insensitive substring
        /// test, e.g. "Profile" matches "myprofile.ini".
        /// </summary>
        protected static bool IsMatch(string haystack, string needle)
        {
            return !string.IsNullOrEmpty(haystack) && haystack.IndexOf(needle, StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
}

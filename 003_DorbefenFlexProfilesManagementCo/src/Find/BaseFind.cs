/*
 * Provides the shared find box behaviour for list and tree views. CreateFindBox builds a Krypton
 * text box with a Next button and makes Ctrl+F on the searched control focus it. A subclass's
 * Create places that box and passes it to the constructor. Return or a Next click runs the
 * subclass's FindNext, which calls ShowNotFound on failure. The Next button's state is held
 * entirely in which KryptonCommand is attached: a greyed "Next" command, a greyed "Not found"
 * command, or none for enabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.Find
{
    internal abstract class BaseFind
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode, SetLastError = true)]
        protected static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam);

        private readonly KryptonTextBox findBox;
        private readonly ButtonSpec nextButton;

        private readonly KryptonCommand cmdNextButtonDisabled;
        private readonly KryptonCommand cmdNotFound;

        protected BaseFind(KryptonTextBox findBox)
        {
            this.findBox = findBox;

            // 0x1501 is EM_SETCUEBANNER, which shows "Find" as grey placeholder text while the box
            // is empty. Only Windows text boxes have cue banners.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SendMessage(findBox.TextBox.Handle, 0x1501, IntPtr.Zero, "Find");

            // Relies on the Next button that CreateFindBox adds being the box's first button spec.
            nextButton = findBox.ButtonSpecs[0];
            nextButton.Click += (_, __) => FindNext();

            cmdNextButtonDisabled = new KryptonCommand { Text = nextButton.Text, Enabled = false };
            cmdNotFound = new KryptonCommand { Text = "Not found", Enabled = false };
            // The box starts empty, so the button starts disabled.
            DisableNextButton();

            // Return searches and then returns early, so a "Not found" state set by the search is
            // not immediately replaced by HandleNextButtonState. Escape clears the box, and any
            // other key re-evaluates the button.
            findBox.KeyUp += (object _, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    findBox.Text = string.Empty;
                else if (e.KeyCode == Keys.Return)
                {
                    FindNext();
                    return;
                }
                HandleNextButtonState();
            };
        }

        protected static KryptonTextBox CreateFindBox(Control controlToFindItemIn)
        {
            var findBox = new KryptonTextBox
            {
                InputControlStyle = InputControlStyle.Standalone,
                PaletteMode = PaletteMode.Inherit,
                Text = "",
                TabIndex = controlToFindItemIn.TabIndex++
            };
            findBox.ButtonSpecs.Add(new ButtonSpecAny
            {
                Edge = PaletteRelativeEdgeAlign.Far,
                Style = PaletteButtonStyle.BreadCrumb,
                Text = "Next",
                Type = PaletteButtonSpecStyle.Next
            });

            controlToFindItemIn.KeyUp += (_, e) =>
            {
                if (e.KeyCode == Keys.F && e.Control)
                    findBox.Focus();
            };
            return findBox;
        }

        /// <summary>
        /// Callers use this after the searched content changes, so the button reflects whether
        /// there is anything to search.
        /// </summary>
        public void Refresh()
        {
            HandleNextButtonState();
        }

        private void HandleNextButtonState()
        {
            if (string.IsNullOrEmpty(findBox.Text) || !HasItemsToProcess)
                DisableNextButton();
            else
                EnableNextButton();
        }

        private void EnableNextButton()
        {
            nextButton.KryptonCommand = null;
        }

        /// <summary>
        /// Both the greyed Next and the Not found commands count as disabled. After a failed
        /// search, Return does nothing until another key re-evaluates the button.
        /// </summary>
        private bool NextButtonIsDisabled { get { return nextButton.KryptonCommand != null; } }

        private void DisableNextButton()
        {
            nextButton.KryptonCommand = cmdNextButtonDisabled;
        }

        protected void ShowNotFound()
        {
            nextButton.KryptonCommand = cmdNotFound;
            // Selecting the text lets the next keystroke replace the failed search text.
            findBox.SelectAll();
            findBox.Focus();
        }

        private void FindNext()
        {
            if (NextButtonIsDisabled) return;
            FindNext(findBox.Text);
        }

        protected abstract bool HasItemsToProcess { get; }
        protected abstract void FindNext(string findWhat);

        /// <summary>
        /// Case-insensitive substring test under the invariant culture. For example,
        /// "MyProfile.ini" matches "prof". A null or empty haystack never matches.
        /// </summary>
        protected static bool IsMatch(string haystack, string needle)
        {
            return !string.IsNullOrEmpty(haystack) &&
                   haystack.IndexOf(needle, StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
}

/*
 * Checks the text of WinForms controls on a settings form. Each check trims the text and returns
 * true only when the input fails, because the test is joined to ShowErrorMessage with &&. That
 * call shows an error box, moves focus to the control and always returns true. When a navigator is
 * given, a failure also switches it to its first page.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class FormValidator
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and then failures never change
        /// pages.
        /// </summary>
        readonly KryptonNavigator navigator;

        public FormValidator() : this(null) { }

        public FormValidator(KryptonNavigator navigator)
        {
            this.navigator = navigator;
        }

        public bool IsEmpty(Control control, string label)
        {
            // Text that is only whitespace counts as empty.
            return string.IsNullOrEmpty(control.Text.Trim()) && ShowErrorMessage(control,"{0} can not be empty.", label);
        }

        public bool IsInvalidFileName(Control control, string label, bool allowRefs = true)
        {
            return HasInvalidCharacter(control, label, allowRefs, Path.GetInvalidFileNameChars());
        }
        public bool IsInvalidPathName(Control control, string label, bool allowRefs = true)
        {
            return HasInvalidCharacter(control, label, allowRefs, Path.GetInvalidPathChars());
        }
        public bool HasInvalidCharacter(Control control, string label, char disallowedCharacter)
        {
            return HasInvalidCharacter(control, label, true, disallowedCharacter);
        }
        public bool HasInvalidCharacter(Control control, string label, bool allowRefs, params char[] disallowedCharacters)
        {
            var text = control.Text.Trim();
            // With allowRefs set, the text is first passed by ref through
            // Utilities.RemoveAnyReferences, and only the result is scanned.
            if (allowRefs)
            {
                Utilities.RemoveAnyReferences(ref text);
            }

            var index = text.IndexOfAny(disallowedCharacters);
            // Only the first disallowed character is reported. For example, "a|b" with '|'
            // disallowed reports "|".
            return index != -1 && ShowErrorMessage(control,"{0} contains invalid character: {1}.", label, text.Substring(index, 1));
        }

        public bool IsInvalidPath(Control control, string label)
        {
            // Only the start of the text is anchored, so it passes on a drive root such as "c:\",
            // a "\\server\share" prefix, or a %NAME% token anywhere. Anything after these is not
            // checked.
            return !Regex.IsMatch(control.Text.Trim(), @"^([a-z]:\\|\\\\[^\\]+\\[^\\]+|.*%[^%]+%)", RegexOptions.IgnoreCase) && ShowErrorMessage(control, "{0} is an invalid path.", label);
        }

        public bool IsInvalidSubFolderPath(Control control, string label)
        {
            // Accepts relative segments joined by single backslashes with no colon, so "a\b"
            // passes while "\a", "a\\b" and an empty string fail, unless a %NAME% token appears.
            return !Regex.IsMatch(control.Text.Trim(), @"^([^\\:]+(\\[^\\:]+)*|.*%[^%]+%)$", RegexOptions.IgnoreCase) && ShowErrorMessage(control, "{0} is an invalid path.", label);
        }
        
        public bool IsNoUncPath(Control control, string label)
        {
            return !Regex.IsMatch(control.Text.Trim(), @"^(\\\\[^\\]+\\[^\\]+|.*%[^%]+%)") && ShowErrorMessage(control, "{0} must be a UNC path.", label);
        }

        public bool IsNoUncAndNoWebDevPath(Control control, string label)
        {
            return !Regex.IsMatch(control.Text.Trim(), @"^(\\\\[^\\]+\\[^\\]+|https?://[^/]+|.*%[^%]+%)") && ShowErrorMessage(control, "{0} must be a UNC or WebDAV path.", label);
        }

        public bool IsNonNumeric(Control control, string label)
        {
            int value;
            return !int.TryParse(control.Text.Trim(), out value) && ShowErrorMessage(control, "{0} must be a number.", label);
        }

        public bool IsZero(Control control, string label)
        {
            int value;
            // Text that is not a number is not flagged here, so IsNonNumeric must catch it.
            return int.TryParse(control.Text.Trim(), out value) && value == 0 && ShowErrorMessage(control,"{0} cannot be zero.", label);
        }

        public bool DoesNotMatch(Control control, string regex, string message)
        {
            // The message is passed as a format argument, not as the format itself, so braces in
            // it are shown literally.
            return !Regex.IsMatch(control.Text.Trim(), regex, RegexOptions.IgnoreCase) && ShowErrorMessage(control,"{0}", message);
        }

        public bool ShowErrorMessage(string message, params string[] parameters)
        {
            return ShowErrorMessage(null, message, parameters);
        }

        public bool ShowErrorMessage(Control control, string message, params string[] parameters)
        {
            MessageBox.Show(string.Format(message, parameters), @"Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Error);

            if (control != null)
            {
                // Pages[0] is selected before Focus is called.
                if ((navigator != null) && (navigator.SelectedPage != navigator.Pages[0]))
                {
                    navigator.SelectedPage = navigator.Pages[0];
                }

                control.Focus();
            }

            return true;
        }

        public bool IsNotInRange(Control control, string label, int low, int high)
        {
            // Empty text passes, so the value is optional. The bounds are inclusive: with low 1
            // and high 10, "10" passes and "0" fails.
            if (string.IsNullOrEmpty(control.Text.Trim())) return false;

            int n;
            if (!int.TryParse(control.Text.Trim(), out n)) return ShowErrorMessage(control,"{0} must be a number.", label);

            return (n < low || n > high) && ShowErrorMessage(control,"{0} must be between {1} and {2}.", label, low.ToString(), high.ToString());
        }
    }
}

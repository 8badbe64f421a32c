/*
 * Renders plain-text messages into a RichTextBox as RTF. The public setters escape their text, and
 * the private Set overloads add bold and paragraph control words. The params overload wraps every
 * part in a fixed prologue and epilogue, then encodes non-ASCII characters. A placeholder value
 * can be merged into a message and shown in the second colour-table entry.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    class HeaderMessage
    {
        private static string RtfPrologue = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Microsoft Sans Serif;}}{\colortbl ;\red89\green144\blue14" + 
            @";}\viewkind4\uc1\pard\f0";
        private static string RtfEpilogue = "}";
        private static string RtfBold = @"\b";
        private static string RtfRegular = @"\b0";
        private static string RtfSpaceAfter = @"\sa30";
        /// <summary>
        /// \fs counts half-points, so 17 means 8.5 pt.
        /// </summary>
        private static string RtfFontSizeNormal = @"\fs17";
        private static string RtfFontSizeLarge = @"\fs17";
        private static string RtfParagraph = @"\par";
        private static string RtfColor1 = @"\cf1 ";
        private static string RtfColor0 = @"\cf0 ";

        private readonly RichTextBox headerControl;

        public HeaderMessage(RichTextBox headerBox)
        {
            headerControl = headerBox;
        }

        public void SetMessage(string message)
        {
            Set(RtfEscape(message));
        }

        public void SetMessageWithHeader(string header, string message)
        {
            Set(RtfEscape(header), RtfEscape(message));
        }

        public void SetMessageWithHeader(string header, string message, string placeHolderValue)
        {
            Set(RtfEscape(header), Merge(message, placeHolderValue));
        }

        private void Set(params string[] messageParts)
        {
            headerControl.Rtf = UnicodeEncode(String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}",
                RtfPrologue, string.Join(string.Empty, messageParts), RtfEpilogue));
        }

        private void Set(string message)
        {
            // The lone space ends the \b control word and is not displayed.
            Set(RtfFontSizeNormal, RtfBold, " ", message, RtfRegular);
        }

        private void Set(string header, string message)
        {
            Set(RtfFontSizeLarge, RtfBold, " ", header, RtfSpaceAfter, RtfParagraph, RtfRegular, RtfFontSizeNormal, " ", message);
        }

        private static string UnicodeEncode(string message)
        {
            var encoded = new StringBuilder();
            foreach (char character in message.ToCharArray())
            {
                if (character <= '~')
                {
                    encoded.Append(character);
                }
                else
                {
                    encoded.AppendFormat(@"\u{0}?", (short)character);
                }
            }
            return encoded.ToString();
        }

        // This only checks for escape sequences in {0} format strings (not in values to be set into these strings) !
        private static string RtfEscape(string message)
        {
            return message.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
        }

        private static string Merge(string message, string placeHolderValue)
        {
            placeHolderValue = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", RtfColor1, RtfEscape(placeHolderValue), RtfColor0);

            var messages = message.Split(new string[] { "{0}" }, StringSplitOptions.None);
            for (int i = 0; i < messages.Length; i++)
            {
                messages[i] = RtfEscape(messages[i]);
                // Doubling the braces keeps string.Format from reading the escaped RTF braces as
                // format items: 'a{b {0}' becomes 'a\{{b {0}' and formats back to 'a\{b ' followed
                // by the coloured value.
                messages[i] = messages[i].Replace("{", "{{").Replace("}", "}}");
            }
            message = String.Join("{0}", messages);

            return string.Format(CultureInfo.CurrentCulture, message, placeHolderValue);
        }
    }
}

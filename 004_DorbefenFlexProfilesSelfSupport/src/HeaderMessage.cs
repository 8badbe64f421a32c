using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// This is class helps to convert text messages in normal format into rich text format to be displayed in a label.
    /// </summary>
    internal class HeaderMessage
    {
        /// <summary>
        /// Color table entry 1 is the one selected by RtfColor1 for placeholder values. The group
        /// opened here stays open until RtfEpilogue closes it.
        /// </summary>
        private static string RtfPrologue = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}{\\colortbl ;\\red89\\green144\\blue14;}\\viewkind4\\uc1\\pard\\f0";
        private static string RtfEpilogue = "}";
        private static string RtfBold = "\\b";
        private static string RtfRegular = "\\b0";
        private static string RtfSpaceAfter = "\\sa30";
        private static string RtfFontSizeNormal = "\\fs17";
        private static string RtfFontSizeLarge = "\\fs17";
        private static string RtfParagraph = "\\par";
        /// <summary>
        /// The trailing space ends the control word, so following text is not read as part of it.
        /// </summary>
        private static string RtfColor1 = "\\cf1 ";
        private static string RtfColor0 = "\\cf0 ";

        private readonly RichTextBox headerControl;

        /// <summary>
        /// This is the constructor of the HeaderMessage class.
        /// </summary>
        /// <param name="headerBox">RichTextBox control for displaying the messages.</param>
        public HeaderMessage(RichTextBox headerBox)
        {
            this.headerControl = headerBox;
        }

        /// <summary>
        /// This method is used for displaying the simple message.
        /// </summary>
        /// <param name="message">Message to be displayed.</param>
        public void SetMessage(string message)
        {
            this.Set(RtfEscape(message));
        }

        /// <summary>
        /// This method is used to display the message with header.
        /// </summary>
        /// <param name="header">Header of the message body.</param>
        /// <param name="message">Message body.</param>
        public void SetMessageWithHeader(string header, string message)
        {
            this.Set(RtfEscape(header), RtfEscape(message));
        }

        /// <summary>
        /// This method is used to merge place holders values into the message.
        /// </summary>
        /// <param name="header">Header of the message body.</param>
        /// <param name="message">Message body.</param>
        /// <param name="placeHolderValue">Place holder value.</param>
        public void SetMessageWithHeader(string header, string message, string placeHolderValue)
        {
            // The message is not escaped here because Merge escapes it around the placeholder.
            this.Set(RtfEscape(header), Merge(message, placeHolderValue));
        }

        /// <summary>
        /// This is common function called for setting the rich text in the header label.
        /// </summary>
        /// <param name="messageParts">Message parts that are to be put together and show.</param>
        private void Set(params string[] messageParts)
        {
            // UnicodeEncode runs after all escaping, so the backslashes it adds are not doubled;
            // the prologue is pure ASCII and passes through unchanged.
            this.headerControl.Rtf = UnicodeEncode(string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", RtfPrologue, string.Join(string.Empty, messageParts), RtfEpilogue));
        }

        private void Set(string message)
        {
            this.Set(RtfFontSizeNormal, RtfBold, " ", message, RtfRegular);
        }

        private void Set(string header, string message)
        {
            this.Set(RtfFontSizeLarge, RtfBold, " ", header, RtfSpaceAfter, RtfParagraph, RtfRegular, RtfFontSizeNormal, " ", message);
        }

        private static string UnicodeEncode(string message)
        {
            var builder = new StringBuilder();
            foreach (char character in message)
            {
                if (character <= '~')
                {
                    builder.Append(character);
                }
                else
                {
                    builder.AppendFormat("\\u{0}?", (short)character);
                }
            }
            return builder.ToString();
        }

        private static string RtfEscape(string message)
        {
            // Backslashes must be doubled first, or the ones added before braces would be doubled
            // too.
            return message.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
        }

        private static string Merge(string message, string placeHolderValue)
        {
            placeHolderValue = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", RtfColor1, RtfEscape(placeHolderValue), RtfColor0);
            // Splits on the literal "{0}" before escaping so the placeholder survives; "{1}" and
            // other braces are treated as plain text.
            var parts = message.Split(new[] { "{0}" }, StringSplitOptions.None);
            for (var index = 0; index < parts.Length; index++)
            {
                parts[index] = RtfEscape(parts[index]);
                // Braces left after RTF escaping are doubled so string.Format keeps them literal
                // and only fills every "{0}". Example: "Reset {0}?" with "A{b}" gives "Reset \cf1
                // A\{b\}\cf0 ?".
                parts[index] = parts[index].Replace("{", "{{").Replace("}", "}}");
            }
            message = string.Join("{0}", parts);
            return string.Format(CultureInfo.CurrentCulture, message, placeHolderValue);
        }
    }
}

using DiffPlex;
using DiffPlex.Chunkers;
using DiffPlex.DiffBuilder.Model;
using DiffPlex.DiffBuilder;
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RtfDifference
{
    internal static class RtfDiff
    {
        const char figureSpace = '\u2007';
        const string zeroWidthSpace = "\u200B";

        static Color DiffGreen = Color.FromArgb(16, 160, 16);
        static string LeadingSpaces;
        static bool ShowUnchanged;
        static bool IsPolicySetting;

        public static void Render(ModernRichTextBox rtbOld, string oldContent, ModernRichTextBox rtbNew, string newContent, int indent = 0, bool showLineNumber = false, bool showUnchanged = true, bool isPolicySetting = false)
        {
            ShowUnchanged = showUnchanged;
            IsPolicySetting = isPolicySetting;
            // Default tokenizer does not capture our full command options as one word.
            // "--delete requires --comment" is handled as "--delete requires --comment"
            // This makes sure options like "--exclude" are handled as "--exclude"
            var runtimeChunker = new DelimiterChunker(new[] { ' ', '\t', '.', '(', ')', '{', '}', ',', '!', '?', ';', '\\' });
            // The two boolean arguments are DiffPlex options for whitespace and case handling; the
            // custom chunker is used for sub-line pieces.
            var diff = SideBySideDiffBuilder.Diff(Differ.Instance, oldContent, newContent, true, false, null, runtimeChunker);
            int numberOfLines = Math.Max(diff.OldText.Lines.Count, diff.NewText.Lines.Count);
            // Line numbers are padded to the width of the largest count; 120 lines gives three
            // figure spaces.
            LeadingSpaces = new string(figureSpace, numberOfLines.ToString().Length);

            // Must run before rendering so both boxes start at the same line.
            AlignRichTextBoxLines(rtbOld, rtbNew);

            // Figure spaces keep digit width, so indentation lines up with the line numbers.
            string indentation = new string(figureSpace, indent);
            RenderDiffs(rtbOld, diff.OldText, showLineNumber, indentation);
            RenderDiffs(rtbNew, diff.NewText, showLineNumber, indentation);
        }

        // NOTE :We have two different rich text boxes and we try
        // to display diff between the contents. We need to make sure
        // that line content of 1 is aligned with other.So if one lineCount
        // is incremented then we need to add corresponding lineBreak on the
        // other rich-text-box
        private static void AlignRichTextBoxLines(ModernRichTextBox rtbOld, ModernRichTextBox rtbNew)
        {
            int oldLineCount = rtbOld.Lines.Length;
            int newLineCount = rtbNew.Lines.Length;
            int difference = Math.Abs(oldLineCount - newLineCount);
            if (difference == 0)
            {
                return;
            }

            if (oldLineCount < newLineCount)
            {
                // Pads the shorter box with blank lines so new content begins at the same line in
                // both.
                rtbOld.AppendText(new string('\n', difference));
            }
            else
            {
                rtbNew.AppendText(new string('\n', difference));
            }
        }

        private static void RenderDiffs(ModernRichTextBox rtb, DiffPaneModel diffPaneModel, bool applyLineNumberToAll, string indentation)
        {
            HandleImaginaryLeadsAndTrails(rtb, diffPaneModel);

            foreach (var line in diffPaneModel.Lines)
            {
                if (!ShowUnchanged && line.Type == ChangeType.Unchanged)
                {
                    // skip unchanged lines
                    continue;
                }

                // A line break is added only after the box holds visible text, so there is no
                // blank first line.
                if (!IsNullOrWhiteSpace(rtb.Text))
                {
                    // keeps line breaks intact
                    rtb.AppendText(Environment.NewLine);
                }

                rtb.AppendText(indentation);

                // Imaginary filler lines have no position and so get no number.
                if (line.Position.HasValue && applyLineNumberToAll)
                {
                    RenderLineNumber(rtb, line.Position.Value);
                }

                // Modified lines carry word-level pieces, which are styled one by one; other lines
                // are styled whole.
                if (line.SubPieces.Count > 0)
                {
                    foreach (var subPiece in line.SubPieces)
                    {
                        RenderDiffPiece(rtb, subPiece);
                    }
                }
                else
                {
                    RenderDiffPiece(rtb, line);
                }
            }
        }

        /// <param name="diffPaneModel"> list of items in each rich text box</param>
        private static void HandleImaginaryLeadsAndTrails(ModernRichTextBox rtb, DiffPaneModel diffPaneModel)
        {
            int lastIndex = diffPaneModel.Lines.FindLastIndex(line => line.Text != null);
            // Always true: this removes trailing lines with no text, or nothing when the last line
            // has text. If no line has text, lastIndex is -1 and every line is removed.
            if (lastIndex <= diffPaneModel.Lines.Count - 1)
            {
                diffPaneModel.Lines.RemoveRange(lastIndex + 1, diffPaneModel.Lines.Count - lastIndex - 1);
            }

            int firstIndex = diffPaneModel.Lines.FindIndex(line => line.Text != null);

            if (firstIndex > 0)
            {
                // NOTE :If we have a imaginary line at the start
                // we will maintain the position by adding equal number of lineBreaks
                // So  the corresponding diff is displayed at the same line number in
                // the richLeft as well as right.
                diffPaneModel.Lines.RemoveRange(0, firstIndex);
                // Leading imaginary lines are dropped from the model and replaced by bare line
                // breaks, keeping the vertical position.
                rtb.AppendText(new string('\n', firstIndex));
            }
        }

        private static void RenderLineNumber(ModernRichTextBox rtb, int lineNumber)
        {
            var leading = string.Empty;
            string lineNumberStr = lineNumber.ToString();
            // When white colour numbers are getting incremented based on
            // decrement or removal of lines at the end add leading that number
            // takes only one space
            if (lineNumberStr.Length < LeadingSpaces.Length)
            {
                // Pads shorter numbers on the left; with width 3, line 7 gets two figure spaces.
                leading = LeadingSpaces.Substring(lineNumberStr.Length);
            }
            AppendText(rtb, $"{leading}{lineNumberStr}{figureSpace}", Color.Gray);
        }

        private static void RenderDiffPiece(ModernRichTextBox rtb, DiffPiece diffPiece)
        {
            switch (diffPiece.Type)
            {
                case ChangeType.Unchanged:
                    AppendText(rtb, diffPiece.Text, Color.Black);
                    break;
                case ChangeType.Deleted:
                    AppendText(rtb, diffPiece.Text, Color.Red, strikethrough: true, underline: true);
                    break;
                case ChangeType.Inserted:
                    AppendText(rtb, diffPiece.Text, DiffGreen, underline: true);
                    break;
            }
        }

        private static void AppendText(ModernRichTextBox rtb, string text, Color color, bool strikethrough = false, bool underline = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Escaped before any RTF control words are added, so only text from the diff is
            // escaped.
            text = RtfEscape(text);
            // Moves the caret to the end with an empty selection, so SelectedRtf appends rather
            // than replaces.
            rtb.SelectionStart = rtb.TextLength;
            rtb.SelectionLength = 0;

            rtb.SelectionColor = color;

            // NOTE:If something is changed at index 0 we need to relocate the leadingSpace in given string.
            // Example "Format" changed to "formAt" then the change to style should apply to this above text.
            // formAt should be showned with normal style and "A" should be showned as underline. but expected is shows as leadingSpace then text
            string leadingSpaces = string.Empty;
            if (IsPolicySetting)
            {
                // Leading spaces are turned into figure spaces and moved outside the underline and
                // strikethrough markup, so the style starts at the first non-space character.
                leadingSpaces = new string(figureSpace, CountLeadingSpaces(text));
                if (leadingSpaces != string.Empty)
                {
                    text = text.Substring(leadingSpaces.Length);
                }
            }

            if (strikethrough)
            {
                text = @"\strike " + text + @"\strike0";
            }
            if (underline)
            {
                text = @"\ul " + text + @"\ulnone";
            }

            // NOTE:Append zero width space(\u200b) at.We need to end all style, above this case none of the style characters
            // will be wrapped in same string only. So we need to append zero width space(\u200b) at the last
            // whether that provided empty customString or changes.
            if (strikethrough || underline)
            {
                // The trailing zero-width space gives the closing control word a character to end
                // on, so the style does not run into the next append.
                text += zeroWidthSpace;
            }
            // NOTE:Join leadingSpaces and text so both will have same style but the text doesnt contain \ul or \strike
            // since we can't add them to string which has leading space.
            text = leadingSpaces + text;
            Add(rtb, text); // append new text
            // Resets color so later plain AppendText calls are not tinted.
            rtb.SelectionColor = rtb.ForeColor; // reset
        }

        private static bool IsNullOrWhiteSpace(string value)
        {
            if (value == null)
            {
                return true;
            }

            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c))
                {
                    return false;
                }
            }

            return true;
        }

        // NOTE:this is just a helper method which allows for Unicode, Color, And Strikethrough/underline attributes
        // documentation of RTF available at https://en.wikipedia.org/wiki/Rich_Text_Format
        private static void Add(ModernRichTextBox rtb, string rtf)
        {
            var sb = new StringBuilder();
            foreach (var c in rtf.ToCharArray())
            {
                // Characters below 127 pass through unchanged, so RTF markup added earlier stays
                // valid.
                if (c < 127)
                {
                    // normal ASCII is plainly added
                    sb.Append(c);
                }
                else
                {
                    // if it is outside of ASCII range then write it like this \u<numeric value>?
                    sb.AppendFormat(@"\u{0}?", (short)c);
                }
            }
            rtb.SelectedRtf = @"{\rtf1\ansi " + sb.ToString() + "}";
        }

        private static string RtfEscape(string text)
        {
            // The backslash is escaped first; doing it after the braces would double the
            // backslashes added for them.
            return text.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
        }

        // NOTE:We are directly appending leadingSpace before every text on every rich textbbox
        // based on indentation. But after computing the diff there will be some cases
        // where changes or style are applied at 0th index.
        // In such scenario leading spaces will move after style applied char.
        // so Eg: modifcation after computing diff
        // default policy setting: \u2007\u2007\u2007if (error index is > loop.Count)
        // changed policy setting : \u2007if (error index is > loop.Count)
        // Expected Diff
        // default policy setting : \u2007\u2007\u2007\style=ul|i(e) thick underline|ulnoneif (error index is >loop Count)
        // changed policy setting : \style=ul|i thick underline|ulnone\u2007if (error index is >loop Count)
        // In order to get first diff ouput and can customly check for this leading publicce
        // CountLeadingSpaces method returns number of leadingSpaces.
        private static int CountLeadingSpaces(string text)
        {
            int count = 0;
            // Counts only ASCII spaces; tabs and figure spaces end the count.
            while (count < text.Length && text[count] == ' ')
            {
                count++;
            }
            return count;
        }


        public static void AddLineBreak(ModernRichTextBox rtbOld, ModernRichTextBox rtbNew)
        {
            rtbOld.AppendText(Environment.NewLine);
            rtbNew.AppendText(Environment.NewLine);
        }

        public static void RenderTextWithoutDiffPlex(ModernRichTextBox rtbOld, ModernRichTextBox rtbNew, string header, string oldValue, string newValue)
        {
            if (!IsNullOrWhiteSpace(rtbOld.Text))
            {
                rtbOld.AppendText(Environment.NewLine);
            }

            if (!IsNullOrWhiteSpace(rtbNew.Text))
            {
                rtbNew.AppendText(Environment.NewLine);
            }

            rtbOld.AppendText(header);
            rtbNew.AppendText(header);

            // Comparing with string.Empty lets null through, but AppendText ignores both null and
            // empty anyway.
            if (oldValue != string.Empty)
            {
                AppendText(rtbOld, oldValue, Color.Red, strikethrough: true, underline: true);
            }
            if (newValue != string.Empty)
            {
                AppendText(rtbNew, newValue, DiffGreen, underline: true);
            }
        }
    }
}

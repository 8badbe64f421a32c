// Stand-in for ActiproSoftware SyntaxEditor's IntelliPrompt member list (a ListBox popup at the caret), written from the callers (INI editors of 003 and 012).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class IntelliPromptMemberListItem
    {
        public IntelliPromptMemberListItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        /// <summary>The description (a tooltip in the original) is not shown.</summary>
        public IntelliPromptMemberListItem(string text, int imageIndex, string description)
            : this(text, imageIndex)
        {
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, object tag)
            : this(text, imageIndex)
        {
            Tag = tag;
        }

        /// <summary>Choosing this item enters autoCompletePreText + autoCompletePostText instead of its text.</summary>
        public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText)
            : this(text, imageIndex)
        {
            InsertText = autoCompletePreText + autoCompletePostText;
        }

        public string Text { get; }
        public object Tag { get; }
        internal int ImageIndex { get; }
        internal string InsertText { get; }
    }

    /// <summary>
    /// Shown at the caret. Typing letters, digits, '_', '-', '.' or space selects the first item starting with the
    /// text typed since Show; Up/Down move; Enter, Tab, a double-click or any other typed character commit the
    /// selected item (it replaces that typed text); Escape, moving the caret before that text or leaving the editor
    /// cancel. Closing and then Closed are raised with Cancel telling whether the list was cancelled.
    /// </summary>
    public class IntelliPromptMemberList
    {
        private readonly SyntaxEditor editor;
        private readonly List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>();
        private readonly ListBox popup;
        private int startOffset;

        internal IntelliPromptMemberList(SyntaxEditor editor)
        {
            this.editor = editor;
            popup = new ListBox { Visible = false, TabStop = false, IntegralHeight = false, DrawMode = DrawMode.OwnerDrawFixed };
            popup.DrawItem += DrawItem;
            popup.DoubleClick += (sender, e) => Close(false);
            popup.Click += (sender, e) => editor.Box.Focus();
            editor.Controls.Add(popup);
        }

        public ImageList ImageList { get; set; }
        public bool Sorted { get; set; }
        public int Count { get { return items.Count; } }
        public IntelliPromptMemberListItem SelectedItem { get { return popup.SelectedItem as IntelliPromptMemberListItem; } }

        internal bool Visible { get { return popup.Visible; } }

        internal static bool IsAllowed(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == ' ';
        }

        /// <summary>The characters that keep filtering are fixed (see IsAllowed), so there is nothing to reset.</summary>
        public void ResetAllowedCharacters()
        {
        }

        public void Clear()
        {
            items.Clear();
        }

        public void Add(IntelliPromptMemberListItem item)
        {
            items.Add(item);
        }

        public void Show()
        {
            RichTextBox box = editor.Box;
            popup.Items.Clear();
            popup.Items.AddRange((Sorted ? items.OrderBy(i => i.Text, StringComparer.OrdinalIgnoreCase) : items.AsEnumerable()).ToArray());
            popup.ItemHeight = Math.Max(box.Font.Height, ImageList == null ? 0 : ImageList.ImageSize.Height) + 2;
            popup.Font = box.Font;
            popup.Width = Math.Max(120, items.Select(i => TextRenderer.MeasureText(i.Text, box.Font).Width).DefaultIfEmpty(0).Max() + popup.ItemHeight + 24);
            popup.Height = Math.Min(10, Math.Max(1, items.Count)) * popup.ItemHeight + 4;
            startOffset = box.SelectionStart;
            Point caret = box.GetPositionFromCharIndex(startOffset);
            // Below the caret line, moved up or left where the editor is too small.
            int x = Math.Max(0, Math.Min(caret.X, editor.ClientSize.Width - popup.Width));
            int y = caret.Y + box.Font.Height + 2;
            if (y + popup.Height > editor.ClientSize.Height)
                y = Math.Max(0, caret.Y - popup.Height);
            popup.Location = new Point(x, y);
            popup.SelectedIndex = popup.Items.Count > 0 ? 0 : -1;
            popup.Visible = true;
            popup.BringToFront();
        }

        internal void Close(bool cancel)
        {
            if (!popup.Visible)
                return;
            popup.Visible = false;
            CancelEventArgs e = new CancelEventArgs(cancel || SelectedItem == null);
            editor.OnMemberListClosing(e);
            if (!e.Cancel)
            {
                int caret = editor.Box.SelectionStart;
                editor.Document.Replace(startOffset, Math.Max(0, caret - startOffset), SelectedItem.InsertText ?? SelectedItem.Text, null, false);
            }
            editor.OnMemberListClosed(e);
        }

        /// <summary>Keys the open list takes from the editor; returns whether the key was used.</summary>
        internal bool HandleKey(Keys key)
        {
            if (!popup.Visible)
                return false;
            switch (key)
            {
                case Keys.Up:
                case Keys.Down:
                    int index = popup.SelectedIndex + (key == Keys.Up ? -1 : 1);
                    if (index >= 0 && index < popup.Items.Count)
                        popup.SelectedIndex = index;
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    Close(false);
                    return true;
                case Keys.Escape:
                    Close(true);
                    return true;
            }
            return false;
        }

        /// <summary>Selects the first item that starts with the text typed since Show, or cancels when the caret left it.</summary>
        internal void CaretMoved()
        {
            if (!popup.Visible)
                return;
            string text = editor.Box.Text;
            int caret = editor.Box.SelectionStart;
            if (caret < startOffset || caret > text.Length || text.IndexOf('\n', startOffset, caret - startOffset) >= 0)
            {
                Close(true);
                return;
            }
            string typed = text.Substring(startOffset, caret - startOffset);
            popup.SelectedIndex = popup.Items.Cast<IntelliPromptMemberListItem>().ToList()
                .FindIndex(i => i.Text.StartsWith(typed, StringComparison.OrdinalIgnoreCase));
        }

        private void DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            IntelliPromptMemberListItem item = (IntelliPromptMemberListItem)popup.Items[e.Index];
            int x = e.Bounds.X + 2;
            if (ImageList != null)
            {
                if (item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
                    ImageList.Draw(e.Graphics, x, e.Bounds.Y + 1, item.ImageIndex);
                x += ImageList.ImageSize.Width + 2;
            }
            TextRenderer.DrawText(e.Graphics, item.Text, e.Font, new Point(x, e.Bounds.Y + 1), e.ForeColor);
        }
    }
}

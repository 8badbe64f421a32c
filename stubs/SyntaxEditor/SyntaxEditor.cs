// Stand-in for ActiproSoftware's SyntaxEditor control on a RichTextBox, written from the callers (INI editors of 003 and 012).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public delegate void KeyTypingEventHandler(object sender, KeyTypingEventArgs e);
    public delegate void KeyTypedEventHandler(object sender, KeyTypedEventArgs e);
    public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

    /// <summary>Raised before a typed character enters the document; Cancel keeps it out.</summary>
    public class KeyTypingEventArgs : CancelEventArgs
    {
        internal KeyTypingEventArgs(char keyChar) { KeyChar = keyChar; }
        public char KeyChar { get; }
    }

    /// <summary>Raised after a typed character has entered the document.</summary>
    public class KeyTypedEventArgs : EventArgs
    {
        internal KeyTypedEventArgs(char keyChar) { KeyChar = keyChar; }
        public char KeyChar { get; }
    }

    /// <summary>
    /// This stub's event args carry no data, while SyntaxEditor's DocumentModificationEventArgs
    /// exposes the modification (its type, offset and text), so handlers of this stub's
    /// DocumentTextChanged cannot tell what changed.
    /// </summary>
    public class DocumentModificationEventArgs : EventArgs { }

    public class SelectionEventArgs : EventArgs { }

    public enum ScrollBarType
    {
        None
    }

    public class Caret
    {
        private readonly RichTextBox box;
        internal Caret(RichTextBox box) { this.box = box; }
        /// <summary>
        /// This stub always gives the selection start as the offset, while SyntaxEditor gives the
        /// offset where the caret stands, which can be the end of a selection.
        /// </summary>
        public int Offset { get { return box.SelectionStart; } }
    }

    public class Selection
    {
        private readonly RichTextBox box;
        internal Selection(RichTextBox box) { this.box = box; }
        public int Length { get { return box.SelectionLength; } }
        public TextRange TextRange { get { return new TextRange(box.SelectionStart, box.SelectionStart + box.SelectionLength); } }
    }

    public class EditorView
    {
        internal EditorView(RichTextBox box) { Selection = new Selection(box); }
        public Selection Selection { get; }
    }

    public class IntelliPrompt
    {
        internal IntelliPrompt(SyntaxEditor editor) { MemberList = new IntelliPromptMemberList(editor); }
        public IntelliPromptMemberList MemberList { get; }
    }

    /// <summary>
    /// A plain-text editor whose text lives in its Document. Printable keys go through KeyTyping / KeyTyped and
    /// the document; other edits (Enter, Backspace, Delete, paste) are done by the RichTextBox and read back.
    /// </summary>
    public class SyntaxEditor : Control
    {
        private readonly RichTextBox box;
        private Document document;
        private ScrollBarType scrollBarType;
        private bool syncing;

        public SyntaxEditor()
        {
            box = new RichTextBox { Dock = DockStyle.Fill, WordWrap = false, DetectUrls = false, AcceptsTab = true };
            Controls.Add(box);
            Caret = new Caret(box);
            SelectedView = new EditorView(box);
            IntelliPrompt = new IntelliPrompt(this);
            box.KeyDown += BoxKeyDown;
            box.KeyPress += BoxKeyPress;
            box.TextChanged += BoxTextChanged;
            box.SelectionChanged += BoxSelectionChanged;
            Document = new Document();
        }

        public event KeyTypingEventHandler KeyTyping;
        public event KeyTypedEventHandler KeyTyped;
        public event DocumentModificationEventHandler DocumentTextChanged;
        public event SelectionEventHandler SelectionChanged;
        public event CancelEventHandler IntelliPromptMemberListClosing;
        public event CancelEventHandler IntelliPromptMemberListClosed;

        public Caret Caret { get; }
        public EditorView SelectedView { get; }
        public IntelliPrompt IntelliPrompt { get; }

        // Display settings of the original control; the plain editor keeps them without effect.
        public bool IndentationGuidesVisible { get; set; }
        public bool IndicatorMarginVisible { get; set; }
        public int SelectionMarginWidth { get; set; }

        public ScrollBarType ScrollBarType
        {
            get { return scrollBarType; }
            set { scrollBarType = value; box.ScrollBars = RichTextBoxScrollBars.None; }
        }

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                    document.Changed -= DocumentChanged;
                document = value;
                document.Changed += DocumentChanged;
                syncing = true;
                box.Text = document.Content;
                box.Select(0, 0);
                syncing = false;
            }
        }

        internal RichTextBox Box { get { return box; } }

        internal void OnMemberListClosing(CancelEventArgs e) { IntelliPromptMemberListClosing?.Invoke(this, e); }
        internal void OnMemberListClosed(CancelEventArgs e) { IntelliPromptMemberListClosed?.Invoke(this, e); }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            box.Focus();
        }

        protected override void OnLeave(EventArgs e)
        {
            IntelliPrompt.MemberList.Close(true);
            base.OnLeave(e);
        }

        private void DocumentChanged(object sender, DocumentChange change)
        {
            if (change.Origin != this)
            {
                // A caret at or inside the replaced text ends up after the new text (so inserting at the caret
                // moves it on); a caret after it keeps its place in the text; a loaded file starts at 0.
                int caret = box.SelectionStart;
                if (change.Load)
                    caret = 0;
                else if (caret > change.Offset + change.Length)
                    caret += change.Text.Length - change.Length;
                else if (caret >= change.Offset)
                    caret = change.Offset + change.Text.Length;
                syncing = true;
                box.Select(change.Offset, change.Length);
                box.SelectedText = change.Text;
                box.Select(caret, 0);
                syncing = false;
                SelectionChanged?.Invoke(this, new SelectionEventArgs());
            }
            DocumentTextChanged?.Invoke(this, new DocumentModificationEventArgs());
        }

        private void BoxTextChanged(object sender, EventArgs e)
        {
            if (!syncing)
                document.Replace(0, document.Content.Length, box.Text, this, false);
        }

        private void BoxSelectionChanged(object sender, EventArgs e)
        {
            if (syncing)
                return;
            IntelliPrompt.MemberList.CaretMoved();
            SelectionChanged?.Invoke(this, new SelectionEventArgs());
        }

        private void BoxKeyDown(object sender, KeyEventArgs e)
        {
            if (IntelliPrompt.MemberList.HandleKey(e.KeyCode))
                e.Handled = e.SuppressKeyPress = true;
        }

        private void BoxKeyPress(object sender, KeyPressEventArgs e)
        {
            char keyChar = e.KeyChar;
            if (e.Handled || char.IsControl(keyChar))
                return;
            e.Handled = true;
            IntelliPromptMemberList memberList = IntelliPrompt.MemberList;
            bool listWasOpen = memberList.Visible;
            KeyTypingEventArgs typing = new KeyTypingEventArgs(keyChar);
            KeyTyping?.Invoke(this, typing);
            // A character that can't be part of an item's name commits the open list before it is entered.
            if (listWasOpen && memberList.Visible && !IntelliPromptMemberList.IsAllowed(keyChar))
                memberList.Close(false);
            if (typing.Cancel)
                return;
            document.Replace(box.SelectionStart, box.SelectionLength, keyChar.ToString(), null, false);
            KeyTyped?.Invoke(this, new KeyTypedEventArgs(keyChar));
            memberList.CaretMoved();
        }
    }
}

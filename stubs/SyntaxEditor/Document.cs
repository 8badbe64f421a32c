// Stand-in for ActiproSoftware SyntaxEditor's Document (text, lines, edits, tokens), written from the callers (INI editors of 003 and 012).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>The callers tag their edits with these; the values match the casts in 012's IniEditor.</summary>
    public enum DocumentModificationType
    {
        IntelliSenseInsert = 20,
        Replace = 29
    }

    public class DocumentLine
    {
        internal DocumentLine(string text) { Text = text; }
        public string Text { get; }
    }

    public class TextRange
    {
        internal TextRange(int startOffset, int endOffset) { StartOffset = startOffset; EndOffset = endOffset; }
        internal int StartOffset { get; }
        internal int EndOffset { get; }
    }

    /// <summary>Reads the character at an offset; '\0' past the end.</summary>
    public class TextStream : IDisposable
    {
        private readonly string text;
        private readonly int offset;
        internal TextStream(string text, int offset) { this.text = text; this.offset = offset; }
        public char Character { get { return offset >= 0 && offset < text.Length ? text[offset] : '\0'; } }
        public void Dispose() { }
    }

    internal class DocumentChange : EventArgs
    {
        public int Offset, Length;
        public string Text;
        public object Origin;
        public bool Load;
    }

    /// <summary>
    /// The text is kept with "\n" line ends only (CR LF and CR become LF), so offsets agree with the RichTextBox.
    /// </summary>
    public class Document
    {
        private string text = string.Empty;
        private SyntaxLanguage language = SyntaxLanguage.PlainText;
        private List<IToken> tokens;

        public Document()
        {
            Tokens = new TokenCollection(this);
        }

        internal event EventHandler<DocumentChange> Changed;
        internal string Content { get { return text; } }

        public IList<DocumentLine> Lines
        {
            get { return text.Split('\n').Select(line => new DocumentLine(line)).ToList(); }
        }

        public TokenCollection Tokens { get; }

        public void LoadFile(Stream stream, Encoding encoding)
        {
            using (StreamReader reader = new StreamReader(stream, encoding))
                Replace(0, text.Length, reader.ReadToEnd(), null, true);
        }

        /// <summary>Reads a language definition (see SyntaxImportExport.xml) and re-tokenizes with it.</summary>
        public void LoadLanguageFromXml(Stream stream, int options)
        {
            language = SyntaxLanguage.Load(stream);
            tokens = null;
        }

        public string GetSubstring(int offset, int length)
        {
            return text.Substring(offset, length);
        }

        public TextStream GetTextStream(int offset)
        {
            return new TextStream(text, offset);
        }

        public TokenStream GetTokenStream(IToken token)
        {
            List<IToken> list = GetTokens();
            int index = list.IndexOf(token);
            if (index < 0)
                index = Math.Max(0, list.FindIndex(t => t.StartOffset >= token.StartOffset));
            return new TokenStream(list, index);
        }

        /// <summary>
        /// The modification type argument is ignored in this stub, while ActiproSoftware
        /// SyntaxEditor's Document keeps the type with each modification and reports it to change
        /// handlers.
        /// </summary>
        public void ReplaceText(DocumentModificationType type, TextRange range, string newText)
        {
            Replace(range.StartOffset, range.EndOffset - range.StartOffset, newText, null, false);
        }

        public void ReplaceText(DocumentModificationType type, int offset, int length, string newText)
        {
            Replace(offset, length, newText, null, false);
        }

        public void InsertText(DocumentModificationType type, int offset, string newText)
        {
            Replace(offset, 0, newText, null, false);
        }

        internal void Replace(int offset, int length, string newText, object origin, bool load)
        {
            newText = newText.Replace("\r\n", "\n").Replace('\r', '\n');
            text = text.Substring(0, offset) + newText + text.Substring(offset + length);
            tokens = null;
            Changed?.Invoke(this, new DocumentChange { Offset = offset, Length = length, Text = newText, Origin = origin, Load = load });
        }

        internal List<IToken> GetTokens()
        {
            if (tokens == null)
                tokens = language.Tokenize(text);
            return tokens;
        }
    }
}

// Stand-in for ActiproSoftware SyntaxEditor's tokens and XML-defined languages, written from the callers (INI editors of 003 and 012).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ActiproSoftware.SyntaxEditor
{
    public interface IToken
    {
        string Key { get; }
        int StartOffset { get; }
        int EndOffset { get; }
        LexicalState LexicalState { get; }
        SyntaxLanguage Language { get; }
    }

    internal class Token : IToken
    {
        public Token(string key, int start, int end, LexicalState state, SyntaxLanguage language)
        {
            Key = key; StartOffset = start; EndOffset = end; LexicalState = state; Language = language;
        }
        public string Key { get; }
        public int StartOffset { get; }
        public int EndOffset { get; set; }
        public LexicalState LexicalState { get; }
        public SyntaxLanguage Language { get; }
    }

    public class TokenCollection
    {
        private readonly Document document;
        internal TokenCollection(Document document) { this.document = document; }

        /// <summary>The token covering the offset; at or past the end, the DocumentEndToken.</summary>
        public IToken GetTokenAtOffset(int offset)
        {
            List<IToken> tokens = document.GetTokens();
            return tokens.FirstOrDefault(t => offset < t.EndOffset) ?? tokens[tokens.Count - 1];
        }
    }

    /// <summary>Stands on one token; Position is that token's start and ReadReverse steps to the token before it.</summary>
    public class TokenStream
    {
        private readonly List<IToken> tokens;
        private int index;
        internal TokenStream(List<IToken> tokens, int index) { this.tokens = tokens; this.index = index; }

        public int Position { get { return tokens[index].StartOffset; } }

        public IToken ReadReverse()
        {
            if (index > 0)
                index--;
            return tokens[index];
        }
    }

    public class LexicalState
    {
        internal LexicalState(string key) { Key = key; }
        public string Key { get; }
        internal readonly List<Rule> Rules = new List<Rule>();
    }

    internal class Rule
    {
        public string Key, Next;
        public Regex Pattern;
        public LexicalState State;
    }

    /// <summary>
    /// A language read from XML: a Language element (Key; a child language also has Start and End, zero-width
    /// patterns where it begins and ends) holding State elements, whose Token elements (Key, Pattern, optional
    /// LexicalState for the token and Next state) are tried in order at each position, and child Language elements.
    /// </summary>
    public class SyntaxLanguage
    {
        internal static readonly SyntaxLanguage PlainText = new SyntaxLanguage("PlainText");

        private readonly List<LexicalState> states = new List<LexicalState>();
        private readonly List<SyntaxLanguage> children = new List<SyntaxLanguage>();
        private Regex start, end;

        private SyntaxLanguage(string key)
        {
            Key = key;
            states.Add(new LexicalState("DefaultState"));
        }

        public string Key { get; }

        /// <summary>
        /// This stub reads only the Language/State/Token layout described on the class, not
        /// SyntaxEditor's own dynamic language XML (a SyntaxLanguage root with lexical states and
        /// pattern groups).
        /// </summary>
        internal static SyntaxLanguage Load(Stream stream)
        {
            return Parse(XDocument.Load(stream).Root);
        }

        private static SyntaxLanguage Parse(XElement element)
        {
            SyntaxLanguage language = new SyntaxLanguage((string)element.Attribute("Key"));
            language.start = Anchored((string)element.Attribute("Start"));
            language.end = Anchored((string)element.Attribute("End"));
            language.states.Clear();
            foreach (XElement stateElement in element.Elements("State"))
            {
                LexicalState state = new LexicalState((string)stateElement.Attribute("Key"));
                foreach (XElement tokenElement in stateElement.Elements("Token"))
                {
                    string tokenState = (string)tokenElement.Attribute("LexicalState");
                    state.Rules.Add(new Rule
                    {
                        Key = (string)tokenElement.Attribute("Key"),
                        Pattern = Anchored((string)tokenElement.Attribute("Pattern")),
                        State = tokenState == null ? state : new LexicalState(tokenState),
                        Next = (string)tokenElement.Attribute("Next")
                    });
                }
                language.states.Add(state);
            }
            foreach (XElement child in element.Elements("Language"))
                language.children.Add(Parse(child));
            return language;
        }

        private static Regex Anchored(string pattern)
        {
            return pattern == null ? null : new Regex(@"\G(?:" + pattern + ")");
        }

        /// <summary>
        /// Splits the text into tokens, ending with a zero-length DocumentEndToken. Text that no rule matches
        /// becomes a DefaultToken.
        /// </summary>
        internal List<IToken> Tokenize(string text)
        {
            List<IToken> tokens = new List<IToken>();
            SyntaxLanguage language = this;
            LexicalState state = states[0];
            int position = 0;
            while (position < text.Length)
            {
                if (language != this && language.end.IsMatch(text, position))
                {
                    language = this;
                    state = states[0];
                }
                else if (language == this)
                {
                    SyntaxLanguage child = children.FirstOrDefault(c => c.start.IsMatch(text, position));
                    if (child != null)
                    {
                        language = child;
                        state = child.states[0];
                    }
                }

                Match match = null;
                Rule rule = state.Rules.FirstOrDefault(r => (match = r.Pattern.Match(text, position)).Success && match.Length > 0);
                if (rule == null)
                {
                    Token last = tokens.LastOrDefault() as Token;
                    if (last != null && last.Key == "DefaultToken" && last.Language == language)
                        last.EndOffset++;
                    else
                        tokens.Add(new Token("DefaultToken", position, position + 1, state, language));
                    position++;
                    continue;
                }
                tokens.Add(new Token(rule.Key, position, position + match.Length, rule.State, language));
                position += match.Length;
                if (rule.Next != null)
                    state = language.states.First(s => s.Key == rule.Next);
            }
            tokens.Add(new Token("DocumentEndToken", text.Length, text.Length, states[0], this));
            return tokens;
        }
    }
}

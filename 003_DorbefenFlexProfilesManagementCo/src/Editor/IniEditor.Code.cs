/*
 * Wraps a syntax-highlighting editor that edits INI-style rule text and adds completion lists that
 * depend on where the caret is. The editor mode picks an embedded language definition. Its token
 * and lexical-state keys drive the caret checks that decide whether a section header or a folder
 * token may be inserted. Key handlers open lists for '[', '<' and backslash. Path completion keeps
 * the partial path in intelliSensePath, extends it each time a list item is accepted, and hands
 * the registry or folder lookup to ProfileInfo. Accepting an item can append its closing character
 * and chain straight into the next list.
 */
using ActiproSoftware.SyntaxEditor;
using Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Editor
{
    public partial class IniEditor : UserControl
    {
        /// <summary>
        /// Chooses both the embedded language resource and the section names offered when '[' is
        /// typed.
        /// </summary>
        public enum EditorMode
        {
            ImportExport,
            ProfileCleanup
        }

        /// <summary>
        /// The same Document instance that the constructor assigns to the control, so token queries
        /// and edits here act on the text the user sees.
        /// </summary>
        private readonly Document document;
        private EditorMode mode;
        /// <summary>
        /// Partial path typed so far, held without a trailing backslash, such as HKCU\Software;
        /// null when no path completion is pending.
        /// </summary>
        private string intelliSensePath;
        /// <summary>
        /// True while a path list is open; KeyTyping checks it so a backslash typed during the list
        /// does not restart path detection.
        /// </summary>
        private volatile bool inIntelliSenseDropdown;
        /// <summary>
        /// Character from the latest KeyTyping event; the list-closed handler compares it with an
        /// item's closing character so that character is not added twice.
        /// </summary>
        private char lastCharTyped;

        /// <summary>
        /// Builds the resource name from the enum name, for example SyntaxImportExport.xml or
        /// SyntaxProfileCleanup.xml under the Editor namespace, so every token key tested below
        /// depends on Mode.
        /// </summary>
        private void SetLanguage(EditorMode mode)
        {
            string languageResourceFile = String.Format("Dorbefen.FlexProfiles.ManagementConsole.Editor.Syntax{0}.xml", mode.ToString());
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(languageResourceFile))
            {
                document.LoadLanguageFromXml(stream, 0);
            }
        }

        /// <summary>
        /// Initialized with empty handlers so they can be raised without a null check.
        /// </summary>
        public event EventHandler TextChanged = delegate { };
        public event EventHandler SelectionChanged = delegate { };

        public IniEditor()
        {
            InitializeComponent();
            WinFormHelpers.DPIHelper.Initialize(this);
            // A new Document replaces the one InitializeComponent set, and the field keeps a
            // reference to it.
            document = syntaxEditor.Document = new Document();
        }

        public ProfileInfo ProfileInfo { get; set; }

        [Description("Editor mode")]
        public EditorMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                // The language is reloaded on every set, even when the value is unchanged.
                mode = value;
                SetLanguage(mode);
            }
        }

        /// <summary>
        /// Image list given to every completion list this control shows.
        /// </summary>
        public ImageList DropdownImageList { private get; set; }

        public string[] Lines
        {
            get
            {
                // One entry per document line, in document order.
                string[] lines = new string[syntaxEditor.Document.Lines.Count];
                for (int n = 0; n < lines.Length; n++)
                    lines[n] = syntaxEditor.Document.Lines[n].Text;
                return lines;
            }
            set
            {
                // Joins the lines with CR LF (bytes 13 and 10) between them and none after the
                // last, then loads the UTF-8 bytes as the whole document. For {"a","b"} the stream
                // holds a, CR, LF, b; an empty array loads an empty document.
                using (MemoryStream stream = new MemoryStream())
                {
                    for (int n = 0; n < value.Length; n++)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(value[n]);
                        stream.Write(bytes, 0, bytes.Length);
                        if (n < value.Length - 1)
                        {
                            stream.WriteByte(13);
                            stream.WriteByte(10);
                        }
                    }
                    // Rewinds so LoadFile reads from the first byte that was written.
                    stream.Seek(0, SeekOrigin.Begin);
                    syntaxEditor.Document.LoadFile(stream, Encoding.UTF8);
                }
            }
        }

        public bool CanInsertFolderToken
        {
            get
            {
                // Offset 0 checks the caret position itself.
                return CanInsertFolderTokenAtOffset(0);
            }
        }

        public bool CanInsertSection
        {
            get
            {
                return CanInsertSectionAtOffset(0);
            }
        }

        /// <summary>
        /// Decides whether the caret, shifted by cursorOffset, is at the start of a line apart from
        /// whitespace, by walking tokens backwards. KeyTyped passes -1 because '[' has already been
        /// inserted, so the check starts at the typed character.
        /// </summary>
        private bool CanInsertSectionAtOffset(int cursorOffset)
        {
            int cursorPos = syntaxEditor.Caret.Offset + cursorOffset;
            IToken token = document.Tokens.GetTokenAtOffset(cursorPos);
            // No insertion is offered inside a comment.
            if (token.LexicalState.Key == "CommentState")
                return false;
            TokenStream stream = document.GetTokenStream(token);
            // On a line terminator: true at the document start, after a comment, or when the
            // previous token is another terminator, meaning the line is empty.
            if (token.Key == "LineTerminatorToken")
            {
                if (stream.Position == 0)
                    return true;
                else
                    token = stream.ReadReverse();
                if (token.Key == "CommentToken")
                    return true;
                else
                    return token.Key == "LineTerminatorToken";
            }
            // Walking backwards, whitespace or a token starting exactly at the check position is
            // skipped; reaching a terminator or comment returns true, and any other content before
            // the position returns false. Reaching the stream start returns true.
            while (stream.Position > 0)
            {
                if (token.LexicalState.Key == "CommentState" || token.Key == "LineTerminatorToken")
                    return true;
                else if (token.Key == "InvalidContent")
                    return cursorPos == token.StartOffset;
                if (token.Key != "WhitespaceToken" && cursorPos != token.StartOffset)
                    return false;
                token = stream.ReadReverse();
            }
            return true;
        }

        /// <summary>
        /// Same backward scan as CanInsertSectionAtOffset, but only inside a file or folder
        /// section.
        /// </summary>
        private bool CanInsertFolderTokenAtOffset(int cursorOffset)
        {
            if (!CursorInFileSystemSection)
                return false;
            int cursorPos = syntaxEditor.Caret.Offset + cursorOffset;
            IToken token = document.Tokens.GetTokenAtOffset(cursorPos);
            if (token.LexicalState.Key == "CommentState")
                return false;
            TokenStream stream = document.GetTokenStream(token);
            if (token.Key == "LineTerminatorToken")
            {
                if (stream.Position == 0)
                    return true;
                else
                    token = stream.ReadReverse();
                if (token.Key == "CommentToken")
                    return true;                
                else
                    return token.Key == "LineTerminatorToken";
            }                
            while (stream.Position > 0)
            {
                if (token.LexicalState.Key == "CommentState" || token.Key == "LineTerminatorToken")
                    return true;
                else if (token.Key == "InvalidContent")
                    return cursorPos == token.StartOffset;
                if (token.Key != "WhitespaceToken" && cursorPos != token.StartOffset)
                    return false;
                token = stream.ReadReverse();
            }
            return true;
        }

        /// <summary>
        /// Returns the language key of the token at the caret. When that is the mode's root
        /// language and the caret is past 0, it uses the token before the caret, so a caret just
        /// after a section's text still counts as inside that section.
        /// </summary>
        private string GetLanguageNameAtCaretPosition()
        {
            int cursorPos = syntaxEditor.Caret.Offset;
            string tokenLanguage = document.Tokens.GetTokenAtOffset(cursorPos).Language.Key;
            if (cursorPos > 0)
            {
                if (tokenLanguage == "FlexImportExport" || tokenLanguage == "FlexProfileCleanup")
                    tokenLanguage = document.Tokens.GetTokenAtOffset(cursorPos - 1).Language.Key;
            }
            return tokenLanguage;
        }

        private bool CursorInFileSystemSection
        {
            get
            {
                string tokenLanguage = GetLanguageNameAtCaretPosition();
                return tokenLanguage == "FlexFileSection" || tokenLanguage == "FlexFolderSection";
            }
        }

        private bool CursorInFileSection
        {
            get
            {
                return GetLanguageNameAtCaretPosition() == "FlexFileSection";
            }
        }

        private bool CursorInRegistrySection
        {
            get
            {
                return GetLanguageNameAtCaretPosition() == "FlexRegistrySection";
            }
        }

        /// <summary>
        /// Scans backwards from the caret, remembering the end offset of the last section-name end
        /// token seen. The next start token found yields the text between them, delimiters
        /// included, such as [DeleteRegistryValues]. Returns an empty string when no header
        /// precedes the caret.
        /// </summary>
        private string CurrentSectionHeader
        {
            get
            {
                string sectionName = String.Empty;
                int cursorPos = syntaxEditor.Caret.Offset;
                IToken token = document.Tokens.GetTokenAtOffset(cursorPos);
                TokenStream stream = document.GetTokenStream(token);
                int sectionNameEnd = -1;
                while (stream.Position != 0)
                {
                    token = stream.ReadReverse();
                    if (token.Key == "SectionNameEndToken")
                        sectionNameEnd = token.EndOffset;
                    else if (sectionNameEnd != -1 && token.Key == "SectionNameStartToken")
                    {
                        sectionName = document.GetSubstring(token.StartOffset, sectionNameEnd - token.StartOffset);
                        break;
                    }
                }
                return sectionName;
            }
        }

        private void Insert(string text)
        {
            // Replaces the selection if there is one, otherwise inserts at the caret, then gives
            // the editor focus again.
            EditorView view = syntaxEditor.SelectedView;
            if (view.Selection.Length > 0)
                document.ReplaceText(DocumentModificationType.Replace, view.Selection.TextRange, text);
            else
                document.InsertText(DocumentModificationType.Replace, syntaxEditor.Caret.Offset, text);
            syntaxEditor.Focus();
        }

        public void InsertSection(string sectionName)
        {
            // The trailing newline puts the auto-completed content on the line after the header.
            string sectionText = String.Format("[{0}]\n", sectionName);
            Insert(sectionText);
            AutoCompleteSectionContent(sectionName);
        }

        public void InsertFolderToken(string folderToken)
        {
            Insert(String.Format("<{0}>", folderToken));
        }

        private void syntaxEditor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            // Re-raises the editor's event as this control's own, with this control as sender.
            TextChanged(this, EventArgs.Empty);
        }

        private void syntaxEditor_SelectionChanged(object sender, SelectionEventArgs e)
        {
            SelectionChanged(this, EventArgs.Empty);
        }

        private void syntaxEditor_KeyTyped(object sender, KeyTypedEventArgs e)
        {
            // KeyTyped runs after the character is in the document, hence offset -1 for the typed
            // '['.
            if (e.KeyChar == '[' && CanInsertSectionAtOffset(-1))
            {
                IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;
                memberList.ResetAllowedCharacters();
                memberList.ImageList = DropdownImageList;
                // Left unsorted so the names appear in the order they are added.
                memberList.Sorted = false;
                memberList.Clear();
                if (Mode == EditorMode.ImportExport)
                {
                    // Each item's tag is the closing character that the closed handler appends
                    // when the item is accepted.
                    memberList.Add(new IntelliPromptMemberListItem("IncludeRegistryTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeFolderTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeIndividualRegistryKeys", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeIndividualRegistryValues", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeIndividualFolders", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeFiles", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("IncludeFilesRecursively", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeRegistryTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeIndividualRegistryKeys", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeIndividualRegistryValues", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeFolderTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeIndividualFolders", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("ExcludeFiles", 0, ']'));
                }
                else
                {
                    memberList.Add(new IntelliPromptMemberListItem("DeleteRegistryTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("DeleteRegistryValues", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("DeleteFolderTrees", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("DeleteFiles", 0, ']'));
                    memberList.Add(new IntelliPromptMemberListItem("DeleteFilesRecursively", 0, ']'));
                }
                memberList.Show();
            }
            else if (e.KeyChar == '<' && CanInsertFolderTokenAtOffset(-1))
            {
                DisplayFolderTokenDropdown();
            }
            else if (e.KeyChar == '\\' && intelliSensePath != null)
            {
                inIntelliSenseDropdown = ShowDropdown(intelliSensePath);
                if (!inIntelliSenseDropdown)
                    intelliSensePath = null;
            }
        }

        /// <summary>
        /// Offers folder tokens that each close with '&gt;'. Used both for a typed '&lt;' and for
        /// section auto-completion.
        /// </summary>
        private void DisplayFolderTokenDropdown()
        {
            IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;
            memberList.ResetAllowedCharacters();
            memberList.ImageList = DropdownImageList;
            memberList.Sorted = true;
            memberList.Clear();
            memberList.Add(new IntelliPromptMemberListItem("AppData", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("Cookies", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("Desktop", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("Favorites", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("LocalAppData", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("NetHood", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("Personal", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("PrintHood", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("ProgramsMenu", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("RecentFiles", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("SendTo", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("StartMenu", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("StartupMenu", 1, '>'));
            memberList.Add(new IntelliPromptMemberListItem("UserProfile", 1, '>'));
            memberList.Show();
        }

        private void syntaxEditor_IntelliPromptMemberListClosing(object sender, CancelEventArgs e)
        {
            // A cancelled close drops the pending path. An accepted one extends it with the chosen
            // item, so HKCU plus Software becomes HKCU\Software.
            if (e.Cancel)
                intelliSensePath = null;
            else if (intelliSensePath != null)
                intelliSensePath = intelliSensePath + "\\" + syntaxEditor.IntelliPrompt.MemberList.SelectedItem.Text;
            inIntelliSenseDropdown = false;
        }

        /// <summary>
        /// Runs before the backslash is inserted, so the captured text ends at the caret without
        /// it. If that text is a complete registry or file-system path for the current section, it
        /// becomes pending, and KeyTyped opens the list once the backslash lands.
        /// </summary>
        private void syntaxEditor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            if (!inIntelliSenseDropdown && e.KeyChar == '\\')
            {
                int cursorPos = syntaxEditor.Caret.Offset;
                IToken token = document.Tokens.GetTokenAtOffset(cursorPos);
                // On a separator or end token, step back one token to reach the path just typed.
                if (token.Key == "CommentToken" || token.Key == "LineTerminatorToken" || token.Key == "WhitespaceToken" || token.Key == "DocumentEndToken")
                {
                    TokenStream stream = document.GetTokenStream(token);
                    if (stream.Position != 0)
                        token = stream.ReadReverse();
                }
                if (token.Key == "FileSystemPathToken" || token.Key == "RegistryPathToken" || token.Key == "InvalidContent")
                {
                    // Only the text from the token start up to the caret is examined.
                    if (cursorPos > token.StartOffset && cursorPos <= token.EndOffset)
                    {
                        string content = document.GetSubstring(token.StartOffset, cursorPos - token.StartOffset);
                        if (CursorInRegistrySection && IsRegistryPathToken(content))
                            intelliSensePath = content;
                        else if (CursorInFileSystemSection && IsFileSystemPathToken(content))
                            intelliSensePath = content;
                        else if (content.EndsWith(@"\"))
                        {
                            // If the text already ends with a backslash, a second backslash opens
                            // the list for the path without it and cancels the keystroke, so no
                            // doubled separator is inserted.
                            content = content.Substring(0, content.Length - 1);
                            if (CursorInRegistrySection && IsRegistryPathToken(content))
                            {
                                inIntelliSenseDropdown = ShowDropdown(content);
                                e.Cancel = true;
                            }
                            else if (CursorInFileSystemSection && IsFileSystemPathToken(content))
                            {
                                inIntelliSenseDropdown = ShowDropdown(content);
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
            lastCharTyped = e.KeyChar;
        }

        private static bool IsRegistryPathToken(string content)
        {
            // Matches HKCU or HKLM in any case, followed by zero or more backslash-separated
            // segments free of backslash, '#', ';' and newline. HKLM\Software matches; HKCR does
            // not.
            return Regex.IsMatch(content, @"^HK(CU|LM)(\\[^\\#;\n]+)*$", RegexOptions.IgnoreCase);
        }

        private static bool IsFileSystemPathToken(string content)
        {
            // Matches one of the listed folder tokens or a drive token such as <C-Drive>, in any
            // case, followed by backslash-separated segments that avoid the excluded characters.
            return Regex.IsMatch(content, @"^<(AppData|Cookies|Desktop|[A-Z]-Drive|Favorites|LocalAppData|NetHood|Personal|PrintHood|ProgramData|ProgramsMenu|RecentFiles|SendTo|StartMenu|StartupMenu|UserProfile)>(\\[^\\#;\n<>:\|/\*\?\t]+)*$", RegexOptions.IgnoreCase);
        }

        private bool ShowDropdown(string path)
        {
            // Splits at the first backslash only: HKLM\Software\Classes gives head HKLM and tail
            // Software\Classes, while <Desktop> alone gives an empty tail. The head picks a hive
            // case-insensitively; anything else is treated as a folder token. The result tells
            // callers whether a list is now open.
            string[] split = path.Split(new char[] { '\\' }, 2);
            string head = split[0];
            string tail = split.Length == 1 ? String.Empty : split[1];
            if (String.Compare(head, "HKLM", true) == 0)
                return ShowRegistryDropdown(true, tail);
            else if (String.Compare(head, "HKCU", true) == 0)
                return ShowRegistryDropdown(false, tail);
            else
                return ShowFileSystemDropdown(head, tail);
        }

        private bool ShowRegistryDropdown(bool useLocalMachine, string subKeyPath)
        {
            syntaxEditor.IntelliPrompt.MemberList.ImageList = DropdownImageList;
            // The last argument is true when the current header ends with Values], for example
            // [DeleteRegistryValues].
            return ProfileInfo.ShowRegistryDropdown(syntaxEditor.IntelliPrompt.MemberList, useLocalMachine, subKeyPath, CurrentSectionHeader.EndsWith("Values]"));
        }

        private bool ShowFileSystemDropdown(string folderToken, string subPath)
        {
            syntaxEditor.IntelliPrompt.MemberList.ImageList = DropdownImageList;
            // The last argument is true only inside a file section.
            return ProfileInfo.ShowFileSystemDropdown(syntaxEditor.IntelliPrompt.MemberList, folderToken, subPath, CursorInFileSection);
        }

        private void syntaxEditor_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
        {
            // On acceptance, the item's closing character is appended unless it was the last key
            // typed or already follows the caret.
            if (!e.Cancel)
            {
                IntelliPromptMemberListItem item = syntaxEditor.IntelliPrompt.MemberList.SelectedItem;
                // Items without a tag get nothing appended.
                if (item.Tag != null)
                {
                    char addendum = (char)item.Tag;
                    if (lastCharTyped != addendum)
                    {
                        int cursorPos = syntaxEditor.Caret.Offset;
                        using (TextStream stream = document.GetTextStream(cursorPos))
                        {
                            if (stream.Character != addendum)
                            {
                                document.ReplaceText(DocumentModificationType.IntelliSenseInsert, syntaxEditor.Caret.Offset, 0, String.Format("{0}", addendum));
                                if (addendum == ']')
                                {
                                    // A closed section header also gets a newline and then the
                                    // section's first path seeded.
                                    document.ReplaceText(DocumentModificationType.IntelliSenseInsert, syntaxEditor.Caret.Offset, 0, "\n");
                                    AutoCompleteSectionContent(item.Text);
                                }
                                else if (addendum == '>')
                                {
                                    // After a backslash, an accepted folder token becomes the
                                    // pending path and that folder's contents are listed at once.
                                    if (lastCharTyped == '\\')
                                    {
                                        intelliSensePath = String.Format("<{0}>", item.Text);
                                        inIntelliSenseDropdown = ShowDropdown(intelliSensePath);
                                        if (!inIntelliSenseDropdown)
                                            intelliSensePath = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registry sections get HKCU\ inserted, with HKCU pending and its subkey list opened.
        /// Other sections except ExcludeFiles get '&lt;' and the folder-token list. For example,
        /// DeleteFiles inserts '&lt;', and ExcludeFiles inserts nothing.
        /// </summary>
        private void AutoCompleteSectionContent(string sectionHeader)
        {
            if (sectionHeader.Contains("Registry"))
            {
                document.ReplaceText(DocumentModificationType.IntelliSenseInsert, syntaxEditor.Caret.Offset, 0, @"HKCU\");
                intelliSensePath = "HKCU";
                inIntelliSenseDropdown = ShowDropdown(intelliSensePath);
                if (!inIntelliSenseDropdown)
                    intelliSensePath = null;
            }
            else if (sectionHeader != "ExcludeFiles")
            {
                document.ReplaceText(DocumentModificationType.IntelliSenseInsert, syntaxEditor.Caret.Offset, 0, "<");
                DisplayFolderTokenDropdown();
            }
        }
    }
}

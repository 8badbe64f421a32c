/*
 * Hosts a syntax-highlighting editor for profile definition text and adds completion on top of it.
 * Typing '[' at a line start offers section names. Typing '<' in a file or folder section offers
 * folder tokens. Typing '\' after a registry or folder path lists the next level of subkeys,
 * values, directories or files, which the assigned ProfileInfo supplies. KeyTyping runs before a
 * character lands and records the path typed so far in intelliSensePath; KeyTyped then shows the
 * dropdown, the closing handler appends the chosen name to that path, and the closed handler adds
 * the postfix and may seed the next section line. Text and selection changes are re-raised as the
 * control's own events and mark the content unsaved.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using ActiproSoftware.SyntaxEditor;

namespace Dorbefen.FlexProfiles.ManagementConsole.Editor
{
    public class IniEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Modification types handed to the document: the first for text placed by Insert, the
        /// second for text added while finishing a completion.
        /// </summary>
        private const DocumentModificationType InsertModificationType = (DocumentModificationType)29;
        private const DocumentModificationType CompletionModificationType = (DocumentModificationType)20;

        /// <summary>
        /// The same Document the constructor assigns to syntaxEditor; all token lookups and edits
        /// go through it.
        /// </summary>
        private readonly Document document;
        private EditorMode mode;
        /// <summary>
        /// Set by every document text change and cleared only by assigning ModifedByUser.
        /// </summary>
        private bool _modifiedByUser;
        /// <summary>
        /// Path text that the next typed backslash will expand, such as "HKCU\Software"; null when
        /// no path completion is pending.
        /// </summary>
        private string intelliSensePath;
        /// <summary>
        /// True while a path dropdown is open, so KeyTyping does not treat a backslash typed into
        /// it as the start of a new path.
        /// </summary>
        private volatile bool inIntelliSenseDropdown;
        /// <summary>
        /// Written at the end of every KeyTyping call and read when a member list closes, so a
        /// postfix the user already typed is not added twice.
        /// </summary>
        private char lastCharTyped;

        private System.ComponentModel.IContainer components;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor;

        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event EventHandler TextChanged = (sender, e) => { };
        public event EventHandler SelectionChanged = (sender, e) => { };

        public enum EditorMode
        {
            ImportExport
        }

        /// <summary>
        /// Loads the highlighting language from an embedded resource named after the mode; for
        /// example, ImportExport gives "ApplicationProfiler.SyntaxImportExport.xml".
        /// </summary>
        private void SetLanguage(EditorMode mode)
        {
            string resourceName = String.Format("ApplicationProfiler.Syntax{0}.xml", mode.ToString());
            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                document.LoadLanguageFromXml(resourceStream, 0);
            }
        }

        /// <summary>
        /// DPIHelper.Configure runs before the designer code creates the child editor, and
        /// DPIHelper.Initialize runs after it. No language is loaded until Mode is set.
        /// </summary>
        public IniEditor()
        {
            DPIHelper.Configure(this);

            InitializeComponent();

            DPIHelper.Initialize(this);

            // Replaces the document the designer code attached and keeps a reference to it in the
            // readonly field.
            document = syntaxEditor.Document = new Document();
        }

        /// <summary>
        /// Source of registry and file system listings; it must be assigned before any path
        /// dropdown opens, since it is dereferenced without a check.
        /// </summary>
        public ProfileInfo ProfileInfo { get; set; }

        [System.ComponentModel.Description("Editor mode")]
        public EditorMode Mode
        {
            get { return mode; }
            // Each assignment reloads the language, even when the value is unchanged.
            set
            {
                mode = value;
                SetLanguage(mode);
            }
        }

        public bool ModifedByUser
        {
            get { return _modifiedByUser; }
            // Setting true also clears Saved; setting false leaves Saved as it is.
            set
            {
                _modifiedByUser = value;
                if (_modifiedByUser) _saved = false;
            }
        }

        private bool _saved = true;
        public bool Saved
        {
            get { return _saved; }
            set { _saved = value;}
        }

        /// <summary>
        /// Images indexed by the member list items: 0 for section names, 1 for folder tokens, 2 for
        /// directories and subkeys, 3 for files and 4 for registry values.
        /// </summary>
        public System.Windows.Forms.ImageList DropdownImageList
        {
            private get;
            set;
        }

        public string[] Lines
        {
            // Copies each document line's text into one array entry per line.
            get
            {
                var lines = new string[syntaxEditor.Document.Lines.Count];
                for (int i = 0; i < lines.Length; i++)
                    lines[i] = syntaxEditor.Document.Lines[i].Text;
                return lines;
            }
            // Joins the lines with CRLF but adds none after the last, so {"a", "b"} loads as
            // "a\r\nb". It then loads the UTF-8 bytes through LoadFile, replacing the whole
            // document; an empty array writes no bytes.
            set
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    for (int x = 0; x < value.Length; x++)
                    {
                        byte[] buffer = Encoding.UTF8.GetBytes(value[x]);
                        stream.Write(buffer, 0, buffer.Length);
                        if (x < value.Length - 1)
                        {
                           stream.WriteByte((byte) '\r');
                           stream.WriteByte((byte) '\n');
                        }
                    }
                    stream.Seek(0, SeekOrigin.Begin);
                    syntaxEditor.Document.LoadFile(stream, Encoding.UTF8);
                }
            }
        }

        /// <summary>
        /// Decides whether a typed '[' may open the section list. cursorOffset is added to the
        /// caret, and KeyTyped passes -1 so the check looks at the character just typed. Inside a
        /// comment the answer is no. On a line terminator the answer is yes at the start of the
        /// stream or when the token before is a comment or another line terminator. Otherwise
        /// tokens are read backwards: reaching a comment or line break means yes, while a
        /// non-whitespace token that does not start at the offset itself means no. So only
        /// whitespace may precede the bracket on its line.
        /// </summary>
        private bool CanInsertSectionAtOffset(int cursorOffset)
        {
            int offset = syntaxEditor.Caret.Offset + cursorOffset;
            var token = document.Tokens.GetTokenAtOffset(offset);
            if (token.LexicalState.Key == "CommentState")
                return false;

            var tkStream = document.GetTokenStream(token);
            if (token.Key == "LineTerminatorToken")
            {
                if (tkStream.Position == 0)
                    return true;

                token = tkStream.ReadReverse();
                if (token.Key == "CommentToken" )
                    return true;
                return token.Key == "LineTerminatorToken";
            }

            while (tkStream.Position > 0)
            {
                if (token.LexicalState.Key == "CommentState" || token.Key == "LineTerminatorToken")
                    return true;
    
                if (token.Key == "InvalidContent")
                    return offset == token.StartOffset;

                if (token.Key != "WhitespaceToken" && offset != token.StartOffset)
                    return false;
    
                token = tkStream.ReadReverse();
            }
            return true;
        }

        /// <summary>
        /// Uses the same backward token walk as CanInsertSectionAtOffset, applied to a typed
        /// '&lt;', but first requires the caret to be in a file or folder section.
        /// </summary>
        private bool CanInsertFolderTokenAtOffset(int cursorOffset)
        {
            if (!CursorInFileSystemSection)
                return false;

            int offset = syntaxEditor.Caret.Offset + cursorOffset;
            var token = document.Tokens.GetTokenAtOffset(offset);
            if (token.LexicalState.Key == "CommentState")
                return false;

            var tkStream = document.GetTokenStream(token);
            if (token.Key == "LineTerminatorToken")
            {
                if (tkStream.Position == 0)
                    return true;

                token = tkStream.ReadReverse();
                if (token.Key == "CommentToken")
                    return true;
                return token.Key == "LineTerminatorToken";
            }

            while (tkStream.Position > 0)
            {
                if (token.LexicalState.Key == "CommentState" || token.Key == "LineTerminatorToken")
                    return true;

                if (token.Key == "InvalidContent")
                    return offset == token.StartOffset;

                if (token.Key != "WhitespaceToken" && offset != token.StartOffset)
                    return false;

                token = tkStream.ReadReverse();
            }
            return true;
        }

        /// <summary>
        /// Returns the Language key of the token at the caret, such as "FlexRegistrySection".
        /// </summary>
        private string GetLanguageNameAtCaretPosition()
        {
            int offset = syntaxEditor.Caret.Offset;
            string language = document.Tokens.GetTokenAtOffset(offset).Language.Key;

            // at the end of a section the token at the caret may belong to the enclosing
            // language, so the character before the caret determines the actual section
            if (offset > 0 && language == "FlexImportExport")
                language = document.Tokens.GetTokenAtOffset(offset - 1).Language.Key;

            return language;
        }

        private bool CursorInFileSystemSection
        {
            get
            {
                string language = GetLanguageNameAtCaretPosition();
                return (language == "FlexFileSection" || language == "FlexFolderSection");
            }
        }

        private bool CursorInFileSection
        {
            get { return GetLanguageNameAtCaretPosition() == "FlexFileSection"; }
        }

        private bool CursorInRegistrySection
        {
            get { return GetLanguageNameAtCaretPosition() == "FlexRegistrySection"; }
        }

        /// <summary>
        /// Walks back from the caret to the nearest section header. The first end token met marks
        /// where the header ends, and the start token before it gives the beginning, so the text
        /// spans both delimiters. Returns an empty string when no header lies before the caret.
        /// </summary>
        private string CurrentSectionHeader
        {
            get
            {
                string sectionName = string.Empty;

                var token = document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
                var tkStream = document.GetTokenStream(token);
                int startOffset = -1;
                while (tkStream.Position != 0)
                {
                    token = tkStream.ReadReverse();
                    if (token.Key == "SectionNameEndToken")
                    {
                        startOffset = token.EndOffset;
                        continue;
                    }
                    if (startOffset != -1 && token.Key == "SectionNameStartToken")
                    {
                        sectionName = document.GetSubstring(token.StartOffset, startOffset - token.StartOffset);
                        break;
                    }
                }
                return sectionName;
            }
        }

        /// <summary>
        /// Replaces the selection when one exists, otherwise inserts at the caret, and then returns
        /// keyboard focus to the editor.
        /// </summary>
        private void Insert(string text)
        {
            var view = syntaxEditor.SelectedView;
            if (view.Selection.Length > 0)
                document.ReplaceText(InsertModificationType, view.Selection.TextRange, text);
            else
                document.InsertText(InsertModificationType, syntaxEditor.Caret.Offset, text);
            syntaxEditor.Focus();
        }

        /// <summary>
        /// Writes the bracketed name plus a line break, then AutoCompleteSectionContent starts the
        /// new section's first entry at the caret.
        /// </summary>
        public void InsertSection(string sectionName)
        {
            Insert(string.Format("[{0}]\n", sectionName));
            AutoCompleteSectionContent(sectionName);
        }

        public void InsertFolderToken(string folderToken)
        {
            Insert(string.Format("<{0}>", folderToken));
        }

        /// <summary>
        /// Writes the fields directly instead of through ModifedByUser, with the same effect, and
        /// then re-raises the change.
        /// </summary>
        private void syntaxEditor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            _modifiedByUser = true;
            _saved = false;
            TextChanged(this, EventArgs.Empty);
        }

        private void syntaxEditor_SelectionChanged(object sender, SelectionEventArgs e)
        {
            SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles the three completion triggers, and each branch shows at most one list. The -1
        /// offsets point at the character that was just typed.
        /// </summary>
        private void syntaxEditor_KeyTyped(object sender, KeyTypedEventArgs e)
        {
            if ((e.KeyChar == '[') && CanInsertSectionAtOffset(-1))
            {
                var memberList = syntaxEditor.IntelliPrompt.MemberList;
                memberList.ResetAllowedCharacters();
                memberList.ImageList = DropdownImageList;
                memberList.Sorted = false;
                memberList.Clear();

                // Section items carry ']' as their postfix, so the closed handler can finish the
                // header.
                if (Mode == EditorMode.ImportExport) 
                {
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
                return;
            }

            if ((e.KeyChar == '<') && CanInsertFolderTokenAtOffset(-1))
            {
                DisplayFolderTokenDropdown();
                return;
            }

            // KeyTyping stored the path before this backslash was inserted; if the profile has
            // nothing to list, the pending path is dropped.
            if ((e.KeyChar == '\\') && intelliSensePath != null)
            {
                inIntelliSenseDropdown = ShowDropdown(intelliSensePath);
                if (!inIntelliSenseDropdown)
                    intelliSensePath = null;
            }
        }
        
        /// <summary>
        /// Lists the fourteen folder tokens sorted, each with '&gt;' as its postfix. It runs for a
        /// typed '&lt;' and after a file or folder section header.
        /// </summary>
        private void DisplayFolderTokenDropdown()
        {
            var memberList = syntaxEditor.IntelliPrompt.MemberList;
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

        /// <summary>
        /// On accept, the chosen name is appended to the pending path, so "HKCU" plus "Software"
        /// gives "HKCU\Software" and the next backslash lists one level deeper. On cancel, path
        /// completion stops. Either way the dropdown flag is cleared.
        /// </summary>
        private void syntaxEditor_IntelliPromptMemberListClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (e.Cancel)
                intelliSensePath = null;
            else
            {
                if (intelliSensePath != null)
                    intelliSensePath = intelliSensePath + "\\" + syntaxEditor.IntelliPrompt.MemberList.SelectedItem.Text;
            }

            inIntelliSenseDropdown = false;
        }

        /// <summary>
        /// Runs before a backslash is inserted and works out whether it follows a registry or
        /// folder path. If the caret sits on a comment, line break, whitespace or document end, the
        /// token before it is used instead. The path is the token text from its start up to the
        /// caret.
        /// </summary>
        private void syntaxEditor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            if (!inIntelliSenseDropdown && (e.KeyChar == '\\'))
            {
                int offset = syntaxEditor.Caret.Offset;
                var token = document.Tokens.GetTokenAtOffset(offset);
                if (token.Key == "CommentToken" || token.Key == "LineTerminatorToken" || 
                    token.Key == "WhitespaceToken" || token.Key == "DocumentEndToken")
                {
                    var tkStream = document.GetTokenStream(token);
                    if (tkStream.Position != 0)
                        token = tkStream.ReadReverse();
                }

                if ((token.Key == "FileSystemPathToken") || (token.Key == "RegistryPathToken") || (token.Key == "InvalidContent"))
                {
                    if ((offset > token.StartOffset) && (offset <= token.EndOffset))
                    {
                        var tokenContent = document.GetSubstring(token.StartOffset, offset - token.StartOffset);
                        // A registry path counts only in a registry section, and a folder path
                        // only in a file or folder section. A valid path such as "HKCU\Software"
                        // is stored, so KeyTyped can list its children once the backslash is in.
                        // Text already ending in a backslash, such as "HKCU\", fails both patterns
                        // because they forbid empty segments. In that case the trailing backslash
                        // is stripped, the list for "HKCU" opens now and the keystroke is
                        // cancelled, leaving a single backslash.
                        if (CursorInRegistrySection && IsRegistryPathToken(tokenContent))
                            intelliSensePath = tokenContent;
                        else
                            if (CursorInFileSystemSection && IsFileSystemPathToken(tokenContent))
                                intelliSensePath = tokenContent;
                            else
                                if (tokenContent.EndsWith(@"\"))
                                {
                                    tokenContent = tokenContent.Substring(0, tokenContent.Length - 1);

                                    if (CursorInRegistrySection && IsRegistryPathToken(tokenContent))
                                    {
                                        inIntelliSenseDropdown = ShowDropdown(tokenContent);
                                        e.Cancel = true;
                                    }
                                    else
                                        if (CursorInFileSystemSection && IsFileSystemPathToken(tokenContent))
                                        {
                                            inIntelliSenseDropdown = ShowDropdown(tokenContent);
                                            e.Cancel = true;
                                        }
                                }
                    }
                }
            }
            // Recorded for every key, even when the keystroke was cancelled.
            lastCharTyped = e.KeyChar;
        }

        /// <summary>
        /// Accepts HKCU or HKLM in any case, followed by zero or more "\segment" parts with no
        /// backslash, '#', ';' or newline. "HKLM\Software" matches; "HKCU\" does not.
        /// </summary>
        private static bool IsRegistryPathToken(string content)
        {
            return Regex.IsMatch(content, @"^HK(CU|LM)(\\[^\\#;\n]+)*$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Accepts one of the fourteen folder tokens in angle brackets, in any case. It may be
        /// followed by "\segment" parts free of backslash, '#', ';', newline, tab and the
        /// characters &lt; &gt; : | / * ?. "&lt;AppData&gt;\Foo" matches.
        /// </summary>
        private static bool IsFileSystemPathToken(string content)
        {
            return Regex.IsMatch(content, @"^<(AppData|Cookies|Desktop|Favorites|LocalAppData|NetHood|Personal|PrintHood|ProgramsMenu|RecentFiles|SendTo|StartMenu|StartupMenu|UserProfile)>(\\[^\\#;\n<>:\|/\*\?\t]+)*$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Splits only at the first backslash, so "HKLM\Software\Classes" gives root "HKLM" and sub
        /// path "Software\Classes", while "&lt;Desktop&gt;" alone gives an empty sub path. The root
        /// is compared with HKLM and HKCU ignoring case, and any other root is treated as a folder
        /// token. Returns whether a list was shown.
        /// </summary>
        private bool ShowDropdown(string path)
        {
            string[] parts = path.Split(new[] {'\\'}, 2);
            string subPath = parts.Length == 1 ? string.Empty : parts[1];

            if (string.Compare(parts[0], "HKLM", true) == 0)
                return ShowRegistryDropdown(true, subPath);

            if (string.Compare(parts[0], "HKCU", true) == 0)
                return ShowRegistryDropdown(false, subPath);

            return ShowFileSystemDropdown(parts[0], subPath);
        }

        private bool ShowRegistryDropdown(bool useLocalMachine, string subKeyPath)
        {
            syntaxEditor.IntelliPrompt.MemberList.ImageList = DropdownImageList;

            // Values are listed only in sections whose header text ends with "Values]".
            bool showValues = CurrentSectionHeader.EndsWith("Values]");

            return ProfileInfo.ShowRegistryDropdown(syntaxEditor.IntelliPrompt.MemberList, useLocalMachine, subKeyPath, showValues);
        }

        private bool ShowFileSystemDropdown(string folderToken, string subPath)
        {
            syntaxEditor.IntelliPrompt.MemberList.ImageList = DropdownImageList;
            // Files are listed only in a file section; folder sections list directories only.
            return ProfileInfo.ShowFileSystemDropdown(syntaxEditor.IntelliPrompt.MemberList, folderToken, subPath, CursorInFileSection);
        }

        /// <summary>
        /// Finishes an accepted item whose Tag holds a postfix character. The postfix is added only
        /// if it was not the last key typed and is not already the character at the caret. A ']'
        /// also gets a line break and seeds the new section's first entry. A '&gt;' chosen when a
        /// backslash was the last key typed starts path completion under that token at once.
        /// </summary>
        private void syntaxEditor_IntelliPromptMemberListClosed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // commit completion
            if (!e.Cancel)
            {
                var item = syntaxEditor.IntelliPrompt.MemberList.SelectedItem;
                if (item.Tag != null)
                {
                    char postfix = (char)item.Tag;
                    if (lastCharTyped != postfix)
                    {
                        int offset = syntaxEditor.Caret.Offset;
                        using (var textStream = this.document.GetTextStream(offset))
                        {
                            if (textStream.Character != postfix)
                            {
                                document.ReplaceText(CompletionModificationType, offset, 0, string.Format("{0}", postfix));
                                if (postfix == ']')
                                {
                                    document.ReplaceText(CompletionModificationType, syntaxEditor.Caret.Offset, 0, "\n");
                                    AutoCompleteSectionContent(item.Text);
                                }
                                else
                                    if ((postfix == '>') && (lastCharTyped == '\\'))
                                    {
                                        intelliSensePath = string.Format("<{0}>", item.Text);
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

        /// <summary>
        /// sectionHeader is the bare name without brackets. Names containing "Registry" get "HKCU\"
        /// and the HKCU subkey list. Every other name except "ExcludeFiles", such as
        /// "IncludeFolderTrees", gets '&lt;' and the folder token list. "ExcludeFiles" gets
        /// nothing.
        /// </summary>
        private void AutoCompleteSectionContent(string sectionHeader)
        {
            if (sectionHeader.Contains("Registry"))
            {
                document.ReplaceText(CompletionModificationType, syntaxEditor.Caret.Offset, 0, @"HKCU\");
                intelliSensePath = "HKCU";
                inIntelliSenseDropdown = ShowDropdown(intelliSensePath);
                if (!inIntelliSenseDropdown)
                    intelliSensePath = null;
            }
            else
                if (sectionHeader != "ExcludeFiles")
                {
                    document.ReplaceText(CompletionModificationType, syntaxEditor.Caret.Offset, 0, "<");
                    DisplayFolderTokenDropdown();
                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup that also subscribes the six editor event handlers, so renaming
        /// a handler means changing its line here too.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.SuspendLayout();
            // 
            // syntaxEditor
            // 
            this.syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syntaxEditor.Document = document1;
            this.syntaxEditor.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.syntaxEditor.IndentationGuidesVisible = false;
            this.syntaxEditor.IndicatorMarginVisible = false;
            this.syntaxEditor.Location = new System.Drawing.Point(0, 0);
            this.syntaxEditor.Name = "syntaxEditor";
            this.syntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
            this.syntaxEditor.SelectionMarginWidth = 3;
            this.syntaxEditor.Size = new System.Drawing.Size(150, 150);
            this.syntaxEditor.TabIndex = 0;
            this.syntaxEditor.IntelliPromptMemberListClosing += new System.ComponentModel.CancelEventHandler(this.syntaxEditor_IntelliPromptMemberListClosing);
            this.syntaxEditor.KeyTyping += new ActiproSoftware.SyntaxEditor.KeyTypingEventHandler(this.syntaxEditor_KeyTyping);
            this.syntaxEditor.DocumentTextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(this.syntaxEditor_DocumentTextChanged);
            this.syntaxEditor.SelectionChanged += new ActiproSoftware.SyntaxEditor.SelectionEventHandler(this.syntaxEditor_SelectionChanged);
            this.syntaxEditor.KeyTyped += new ActiproSoftware.SyntaxEditor.KeyTypedEventHandler(this.syntaxEditor_KeyTyped);
            this.syntaxEditor.IntelliPromptMemberListClosed += new System.ComponentModel.CancelEventHandler(this.syntaxEditor_IntelliPromptMemberListClosed);
            // 
            // IniEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.syntaxEditor);
            this.Name = "IniEditor";
            this.ResumeLayout(false);
        }
    }
}

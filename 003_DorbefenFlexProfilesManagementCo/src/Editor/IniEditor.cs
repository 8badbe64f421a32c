/*
 * Designer-generated half of the editor control. It creates the docked syntax editor with a
 * fixed-width font and no scroll bars, and wires its typing, list-closing, text and selection
 * events to the handlers in the other half.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.Editor
{
    partial class IniEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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

        #endregion

        private ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor;
    }
}

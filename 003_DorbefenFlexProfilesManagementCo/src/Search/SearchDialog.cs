/*
 * A modeless search window owned by the main form. The Search button builds a SearchConfiguration
 * from the text box, the three check boxes and the scope combo, then runs
 * SearchOrchestrator.Search. Each hit becomes a row in the list, and the whole hit is kept in the
 * row's Tag. Double-clicking a row hands that hit to mainForm.SelectSearchHit. IsClosed becomes
 * true once the form has closed, so a holder of the window can tell it is gone.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    /// <summary>
    /// The console's search window (modeless): searches the configuration for a text and lists
    /// the hits; double-clicking a hit shows it in the main window.
    /// </summary>
    internal class SearchDialog : KryptonForm
    {
        /// <summary>
        /// Target of double-clicked hits, and also the form's Owner.
        /// </summary>
        private readonly MainForm mainForm;
        /// <summary>
        /// Passed unchanged, together with lockDown, into every SearchConfiguration built by
        /// btnSearch_Click.
        /// </summary>
        private readonly Settings settings;
        private readonly LockDown lockDown;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelSearch;
        private KryptonTextBox textSearch;
        private KryptonComboBox comboScope;
        private KryptonCheckBox cbMatchCase;
        private KryptonCheckBox cbWholeWord;
        private KryptonCheckBox cbRegex;
        private KryptonButton btnSearch;
        private ListView listResults;
        private ColumnHeader columnGroup;
        private ColumnHeader columnItem;
        private ColumnHeader columnFoundIn;
        private ColumnHeader columnText;
        private KryptonLabel labelStatus;

        public SearchDialog(MainForm mainForm, Settings settings, LockDown lockDown)
        {
            this.mainForm = mainForm;
            this.settings = settings;
            this.lockDown = lockDown;

            InitializeComponent();
            DPIHelper.Initialize(this);

            // The scope strings are the SearchOrchestrator constants that InScope compares by
            // exact equality, so these items must not be reworded; index 0 is ScopeAll, so the
            // default searches everything.
            comboScope.Items.AddRange(new object[] { SearchOrchestrator.ScopeAll, SearchOrchestrator.ScopePersonalization, SearchOrchestrator.ScopeUserEnvironment,
                SearchOrchestrator.ScopeComputerEnvironment, SearchOrchestrator.ScopeConditionSets, SearchOrchestrator.ScopeApplicationMigration, SearchOrchestrator.ScopeAgentConfiguration });
            comboScope.SelectedIndex = 0;
            // As an owned form the window stays in front of the main form.
            Owner = mainForm;
            // Set once and never reset; a closed dialog is not reopened through this instance.
            FormClosed += (_, __) => IsClosed = true;
        }

        public bool IsClosed { get; private set; }

        private void textSearch_TextChanged(object sender, EventArgs e)
        {
            // Only a non-empty text enables Search, and the button starts disabled in
            // InitializeComponent, so a search with empty text cannot be started.
            btnSearch.Enabled = textSearch.Text.Length > 0;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            var configuration = new SearchConfiguration(settings, lockDown, textSearch.Text, cbRegex.Checked, cbMatchCase.Checked, cbWholeWord.Checked,
                comboScope.SelectedItem as string, null);
            // Cleared before searching, so a search that fails shows an empty list beside the
            // error text.
            listResults.Items.Clear();
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (SearchOrchestrator.SearchHit hit in SearchOrchestrator.Search(configuration))
                {
                    // Only the file name without folder or extension is shown, e.g.
                    // "...\Drive\Home.xml" shows "Home"; the full path stays in hit.Item inside
                    // the Tag.
                    string item = System.IO.Path.GetFileNameWithoutExtension(hit.Item);
                    listResults.Items.Add(new ListViewItem(new[] { hit.Group, item, hit.FoundIn, hit.Text }) { Tag = hit });
                }
                // Pluralises the count: 1 gives "1 hit found.", 0 gives "0 hits found.", 3 gives
                // "3 hits found.".
                labelStatus.Values.Text = string.Format("{0} hit{1} found.", listResults.Items.Count, listResults.Items.Count == 1 ? string.Empty : "s");
            }
            catch (ArgumentException ex)
            {
                // An invalid regular expression.
                labelStatus.Values.Text = ex.Message;
            }
            finally
            {
                // Runs on success and on error, so the wait cursor never stays.
                Cursor = Cursors.Default;
            }
            // Runs after an error too; the columns are sized to whatever rows are present.
            listResults.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void listResults_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is false, so this holds whenever a row is selected; the pattern match
            // also skips a row without a hit in its Tag.
            if (listResults.SelectedItems.Count == 1 && listResults.SelectedItems[0].Tag is SearchOrchestrator.SearchHit hit)
            {
                // Passes the full file path, not the shortened name shown in the row.
                mainForm.SelectSearchHit(hit.Group, hit.Item, hit.FoundIn, null, null);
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

        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.labelSearch = new KryptonLabel();
            this.textSearch = new KryptonTextBox();
            this.comboScope = new KryptonComboBox();
            this.cbMatchCase = new KryptonCheckBox();
            this.cbWholeWord = new KryptonCheckBox();
            this.cbRegex = new KryptonCheckBox();
            this.btnSearch = new KryptonButton();
            this.listResults = new ListView();
            this.columnGroup = new ColumnHeader();
            this.columnItem = new ColumnHeader();
            this.columnFoundIn = new ColumnHeader();
            this.columnText = new ColumnHeader();
            this.labelStatus = new KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelSearch);
            this.kryptonPanel.Controls.Add(this.textSearch);
            this.kryptonPanel.Controls.Add(this.comboScope);
            this.kryptonPanel.Controls.Add(this.cbMatchCase);
            this.kryptonPanel.Controls.Add(this.cbWholeWord);
            this.kryptonPanel.Controls.Add(this.cbRegex);
            this.kryptonPanel.Controls.Add(this.btnSearch);
            this.kryptonPanel.Controls.Add(this.listResults);
            this.kryptonPanel.Controls.Add(this.labelStatus);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(684, 421);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelSearch
            // 
            this.labelSearch.LabelStyle = LabelStyle.NormalControl;
            this.labelSearch.Location = new System.Drawing.Point(9, 14);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(70, 20);
            this.labelSearch.Values.Text = "Find what:";
            // 
            // textSearch
            // 
            this.textSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textSearch.InputControlStyle = InputControlStyle.Standalone;
            this.textSearch.Location = new System.Drawing.Point(85, 12);
            this.textSearch.Name = "textSearch";
            this.textSearch.Size = new System.Drawing.Size(395, 20);
            this.textSearch.TabIndex = 0;
            this.textSearch.TextChanged += new EventHandler(this.textSearch_TextChanged);
            // 
            // comboScope
            // 
            this.comboScope.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboScope.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboScope.InputControlStyle = InputControlStyle.Standalone;
            this.comboScope.Location = new System.Drawing.Point(486, 12);
            this.comboScope.Name = "comboScope";
            this.comboScope.Size = new System.Drawing.Size(186, 21);
            this.comboScope.TabIndex = 1;
            // 
            // cbMatchCase, cbWholeWord, cbRegex
            // 
            this.cbMatchCase.Location = new System.Drawing.Point(85, 40);
            this.cbMatchCase.Name = "cbMatchCase";
            this.cbMatchCase.Size = new System.Drawing.Size(110, 20);
            this.cbMatchCase.TabIndex = 2;
            this.cbMatchCase.Values.Text = "Match case";
            this.cbWholeWord.Location = new System.Drawing.Point(200, 40);
            this.cbWholeWord.Name = "cbWholeWord";
            this.cbWholeWord.Size = new System.Drawing.Size(150, 20);
            this.cbWholeWord.TabIndex = 3;
            this.cbWholeWord.Values.Text = "Match whole word only";
            this.cbRegex.Location = new System.Drawing.Point(355, 40);
            this.cbRegex.Name = "cbRegex";
            this.cbRegex.Size = new System.Drawing.Size(150, 20);
            this.cbRegex.TabIndex = 4;
            this.cbRegex.Values.Text = "Regular expression";
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSearch.ButtonStyle = ButtonStyle.Standalone;
            this.btnSearch.Enabled = false;
            this.btnSearch.Location = new System.Drawing.Point(582, 38);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(90, 25);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Values.Text = "&Search";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // listResults
            // 
            this.listResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listResults.Columns.AddRange(new[] { this.columnGroup, this.columnItem, this.columnFoundIn, this.columnText });
            this.listResults.FullRowSelect = true;
            this.listResults.Location = new System.Drawing.Point(12, 70);
            this.listResults.MultiSelect = false;
            this.listResults.Name = "listResults";
            this.listResults.Size = new System.Drawing.Size(660, 318);
            this.listResults.TabIndex = 6;
            this.listResults.View = View.Details;
            this.listResults.DoubleClick += new EventHandler(this.listResults_DoubleClick);
            this.columnGroup.Text = "Type";
            this.columnItem.Text = "Name";
            this.columnFoundIn.Text = "Found in";
            this.columnText.Text = "Text";
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelStatus.LabelStyle = LabelStyle.NormalControl;
            this.labelStatus.Location = new System.Drawing.Point(9, 394);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(660, 20);
            this.labelStatus.Values.Text = "";
            // 
            // SearchDialog
            // 
            this.AcceptButton = this.btnSearch;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(684, 421);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Search";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

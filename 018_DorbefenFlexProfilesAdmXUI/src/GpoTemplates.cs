using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Controls;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using CheckedCategories = Dorbefen.FlexProfiles.AdmX.Controls.CheckedCategories;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    /// <summary>
    /// Dialog to select ADMX templates we are managing.
    /// </summary>
    public partial class GpoTemplates : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// The root node of all ADMX templates.
        /// </summary>
        private Tree _root;

        /// <summary>
        /// The tree the template touches.
        /// </summary>
        private Tree _our;

        /// <summary>
        /// The storage for the tree.
        /// </summary>
        private IGpoContents _storage;

        /// <summary>
        /// The variable to record the selected search result records.
        /// </summary>
        private List<System.Windows.Forms.TreeNode> _matchedNodes;

        /// <summary>
        /// The index of the selected search records.
        /// </summary>
        private int _index;

        /// <summary>
        /// Represents whether the search is the first searching.
        /// </summary>
        private bool _beforeSearch = true;

        /// <summary>
        /// Initializes a new instance of the GpoTemplates class.
        /// </summary>
        /// <param name="storage">The storage.</param>
        /// <param name="root">The root.</param>
        /// <param name="our">Our.</param>
        public GpoTemplates(IGpoContents storage, Tree root, Tree our)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
            this._root = root;
            this._our = our;
            this._storage = storage;
            // These handlers are attached after InitializeComponent because _treeEx is created
            // there.
            this._treeEx.CategorySelected += this._treeEx_CategorySelected;
            this._treeEx.CategoryChecked += this._treeEx_CategoryChecked;
        }

        /// <summary>
        /// Handles the Load event of the GpoTemplates control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GpoTemplates_Load(object sender, EventArgs e)
        {
            // The collection is cleared first so that loading the form again does not add the same
            // categories twice.
            this._categories.Clear();
            // With no managed tree nothing starts ticked, the count shows 0, and OK stays
            // disabled.
            if (this._our != null)
            {
                this.GetCheckedCategories(this._our, this._categories);
            }

            // The same collection is handed to the tree and later returned by CheckedCategories.
            this._treeEx.Display(this._root, this._categories);
            this._lblCount.Text = this._categories.Count.ToString();
            // OK needs at least one selected category.
            this._btnOk.Enabled = this._categories.Count == 0
                                      ? false
                                      : true;
        }

        /// <summary>
        /// Handles the CategoryChecked event of the _treeEx control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _treeEx_CategoryChecked(object sender, EventArgs e)
        {
            CategoryCheckedEventArgs args = e as CategoryCheckedEventArgs;
            if (args != null)
            {
                this._lblCount.Text = args.CheckedCategoriesCount.ToString();

                // This keeps the same rule as Load: OK is enabled only while the count is above
                // zero.
                if (args.CheckedCategoriesCount == 0)
                {
                    this._btnOk.Enabled = false;
                    return;
                }

                this._btnOk.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the CategorySelected event of the _treeEx control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _treeEx_CategorySelected(object sender, EventArgs e)
        {
            CategorySelectedEventArgs args = e as CategorySelectedEventArgs;
            if (args != null)
            {
                // A category's own configuration is checked before its children's, so its message
                // takes precedence when both apply.
                if (args.NodeIsConfigured)
                {
                    this._err.SetError(
                        this._lblWarning, "This category is in use and cannot be unchecked.");
                    return;
                }

                if (args.NodeHasConfiguredChildren)
                {
                    this._err.SetError(
                        this._lblWarning, "One or more child categories are in use, so this category cannot be unchecked.");
                    return;
                }

                // Neither condition applies, so any earlier warning is cleared.
                this._err.SetError(
                        this._lblWarning, string.Empty);
            }
        }

        /// <summary>
        /// Gets the checked categories recursive.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="categories">The categories.</param>
        private void GetCheckedCategoriesRecursive(Model.TreeNode node, CheckedCategories categories)
        {
            // Either the User or the Machine root may be null, and a null root is simply skipped.
            if (node == null)
            {
                return;
            }

            // Entries are keyed by category name, so a name seen under User is not added again
            // under Machine. The first occurrence and its configured flag are the ones kept.
            if (node.Category != null && !categories.ContainsKey(node.Category.Name))
            {
                // The third argument records whether the category holds settings, which the tree
                // uses to report that it cannot be unticked.
                categories.Add(node.Category.Debug_AdmX_Path, node.Category.Name, this.IsCategoryConfigured(this._storage, node));
            }

            foreach (var child in node.Children)
            {
                this.GetCheckedCategoriesRecursive(child, categories);
            }
        }

        /// <summary>
        /// Gets the checked categories.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="categories">The categories.</param>
        private void GetCheckedCategories(Tree tree, CheckedCategories categories)
        {
            // User is walked before Machine, so User entries take priority for names that appear
            // in both.
            this.GetCheckedCategoriesRecursive(tree.User, categories);
            this.GetCheckedCategoriesRecursive(tree.Machine, categories);
        }

        /// <summary>
        /// Determines whether the category is configured.
        /// </summary>
        /// <param name="storage">The storage.</param>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   <c>true</c> if this category is configured; otherwise, <c>false</c>.
        /// </returns>
        private bool IsCategoryConfigured(IGpoContents storage, Model.TreeNode node)
        {
            // Without storage, no category counts as configured and every one can be unticked.
            if (storage == null)
            {
                return false;
            }

            foreach (var policy in node.Policies)
            {
                // A category counts as configured when any of its own policies has a stored
                // setting. Policies in child categories are not considered here.
                if (storage.Settings.Find(node.Category.Name, policy.Name) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether child categories node is configured.
        /// </summary>
        /// <param name="storage">The storage.</param>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   <c>true</c> if this child category node is configured; otherwise, <c>false</c>.
        /// </returns>
        private bool IsChildCategoryConfigured(IGpoContents storage, Model.TreeNode node)
        {
            foreach (Model.TreeNode child in node.Children)
            {
                if (IsCategoryConfigured(storage, child))
                {
                    return true;
                }
                else
                {
                    return IsChildCategoryConfigured(storage, child);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the checked categories.
        /// </summary>
        /// <value>
        /// The checked categories.
        /// </value>
        public CheckedCategories CheckedCategories
        {
            // This returns the live collection the tree updated, not a copy, so it reflects the
            // final ticks when the dialog closes.
            get { return this._categories; }
        }

        /// <summary>
        /// Handles the Click event of the _btnOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _btnOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the TextChanged event of the _txtSearch control.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void _txtSearch_TextChanged(object sender, EventArgs e)
        {
            this._lblSearchRecord.Hide();
            // Any edit invalidates the current matches, so the next Next or Enter searches again.
            this._beforeSearch = true;

            if (this._txtSearch.Text.Length > 0)
            {
                this._btnNext.Enabled = true;
            }
            else
            {
                this._btnNext.Enabled = false;
            }

            // Previous stays disabled until a search has produced matches.
            this._btnPrevious.Enabled = false;
        }

        /// <summary>
        /// Does the search.
        /// </summary>
        private void DoSearch()
        {
            // The index is reset before the new results arrive so it never points past the end of
            // a shorter list.
            this._index = 0;
            if (this._matchedNodes != null)
            {
                this._matchedNodes.Clear();
            }

            this._beforeSearch = false;
            this._matchedNodes = this._treeEx.SearchNodes(this._txtSearch.Text);
            if (this._matchedNodes.Count == 0)
            {
                // When nothing matches, the label still appears below and reads "No matches".
                MessageBox.Show("No matches found.");
            }

            this._lblSearchRecord.Show();
            this.UpdateSearchButtons();
        }

        /// <summary>
        /// Updates the search buttons.
        /// </summary>
        private void UpdateSearchButtons()
        {
            this._btnNext.Enabled = false;
            this._btnPrevious.Enabled = false;

            if (this._matchedNodes.Count < 1)
            {
                this._btnNext.Enabled = false;
                this._btnPrevious.Enabled = false;
            }
            else
            {
                if (this._index < this._matchedNodes.Count)
                {
                    this._btnNext.Enabled = true;
                }

                if (this._index >= 0)
                {
                    this._btnPrevious.Enabled = true;
                }

                // This is only reached with a non-empty list, and Next and Previous keep the index
                // between 0 and Count - 1.
                this._treeEx.HightLightNode(this._matchedNodes[this._index]);
            }

            if (this._matchedNodes.Count == 0)
            {
                this._lblSearchRecord.Text = "No matches";
            }
            else
            {
                // The index is zero-based but shown one-based. Index 1 of 3 matches reads "Match 2
                // of 3".
                this._lblSearchRecord.Text = string.Format("Match {0} of {1}", this._index + 1, this._matchedNodes.Count);
            }

            this._lblSearchRecord.Show();
        }

        /// <summary>
        /// Handles the Click event of the _btnPrevious control.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void _btnPrevious_Click(object sender, EventArgs e)
        {
            if (this._matchedNodes == null || this._matchedNodes.Count < 1)
            {
                return;
            }
            else
            {
                // Previous wraps around. With 3 matches, going back from index 0 lands on index 2.
                if (this._index == 0)
                {
                    this._index = this._matchedNodes.Count - 1;
                }
                else
                {
                    this._index--;
                }

                this.UpdateSearchButtons();
            }
        }

        /// <summary>
        /// Handles the Click event of the _btnNext control.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void _btnNext_Click(object sender, EventArgs e)
        {
            // After any edit the first Next runs a fresh search and shows match 1 rather than
            // advancing through stale results.
            if (this._beforeSearch)
            {
                this.DoSearch();
                return;
            }

            if (this._matchedNodes == null || this._matchedNodes.Count < 1)
            {
                return;
            }
            else
            {
                // Next wraps around. With 3 matches, going forward from index 2 returns to index
                // 0.
                if (this._index >= this._matchedNodes.Count - 1)
                {
                    this._index = 0;
                }
                else
                {
                    this._index++;
                }

                this.UpdateSearchButtons();
            }
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the _txtSearch control.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PreviewKeyDownEventArgs" /> instance containing the event data.</param>
        private void _txtSearch_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter is marked as an input key so it reaches the text box's KeyDown instead of
            // pressing the form's AcceptButton (OK). Any other key reverts to the default
            // handling.
            e.IsInputKey = e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter ? true : false;
        }

        /// <summary>
        /// Handles the KeyDown event of the _txtSearch control.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        private void _txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;

            if (key == Keys.Return)
            {
                if (this._txtSearch.Text.Length > 0)
                {
                    // Enter goes through the Next handler. The first Enter after an edit runs the
                    // search, and each later Enter steps to the next match.
                    this._btnNext_Click(null, null);
                }

                // Enter is marked handled even with an empty search box, so it never falls through
                // to the default key processing.
                e.Handled = true;
            }
        }

        private void kryptonPanel1_Paint(object sender, PaintEventArgs e)
        {
            
        }
    }
}

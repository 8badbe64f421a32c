/*
 * Shows one GPO's policy categories as a tree on the left and the selected category's policies on
 * the right, both taken from a pruned copy of a shared global tree. RePopulate builds that copy:
 * ConstructFilter gathers the GPO's chosen categories, its settings, the filter text, the
 * configured-only toggle and the search-scope flags, and RebuildTree prunes the machine and user
 * branches with them. Most controls rebuild through RepopulateSavingTreeViewPresentation, which
 * keeps expanded nodes and the selection across the rebuild. Choosing a policy opens a modal
 * Editor whose changes are re-raised as this form's PolicyChanged event. _filter and the four menu
 * checkbox fields are first set in SettingForm_Load, so the handlers that use them rely on Load
 * having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Controls;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;
using CheckedCategory = Dorbefen.FlexProfiles.AdmX.Data.CheckedCategory;
using CheckedCategories = Dorbefen.FlexProfiles.AdmX.Data.CheckedCategories;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    public partial class GpoForm : KryptonForm, IEditorParent
    {
        /// <summary>
        /// The GPO being edited; its Categories and Settings feed every filter, and the category
        /// dialog replaces its Categories.
        /// </summary>
        private IGpoContents _gpo = null;
        /// <summary>
        /// Unpruned source tree; each rebuild prunes from this, so earlier filtering never narrows
        /// later results.
        /// </summary>
        private Tree _globalTree = null;
        /// <summary>
        /// Pruned tree currently displayed, replaced on every RePopulate.
        /// </summary>
        private Tree _ourTree = null;
        /// <summary>
        /// Last filter built; it is the only place the search-scope flags live between rebuilds,
        /// because ConstructFilter copies them from the old filter.
        /// </summary>
        private TreeFilter _filter = null;
        KryptonContextMenuCheckBox _chkSearchInPolicyName = null;
        KryptonContextMenuCheckBox _chkSearchInPolicyOptions = null;
        KryptonContextMenuCheckBox _chkSearchInHelp = null;
        KryptonContextMenuCheckBox _chkSearchInCategorName = null;
        /// <summary>
        /// Non-null only while the modal Editor dialog is open.
        /// </summary>
        Editor _editor = null;

        /// <summary>
        /// Only stores its arguments; nothing is built or displayed until Load.
        /// </summary>
        public GpoForm(Tree globalTree, IGpoContents gpo)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            _gpo = gpo;
            _globalTree = globalTree;
        }

        /// <summary>
        /// Finds the policy by display name within the selected category, ignoring case and taking
        /// the first match; with no selected category or no match it does nothing.
        /// </summary>
        private void _policiesList_ViewPolicy(object sender, string policyDisplayName, bool enablePrevious, bool enableNext)
        {
            TreeNode category = _categoryTree.SelectedCategory;
            if (category == null)
                return;

            // Find the policy
            Policy currentPolicy = null;
            foreach (Policy p in category.Policies)
            {
                if (p.NameString.Equals(policyDisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    currentPolicy = p;
                    break;
                }
            }
            if (currentPolicy == null)
                return;

            // ShowDialog blocks until the editor closes, and only then is the field cleared; a
            // request arriving while it is open retargets the existing editor instead of opening a
            // second one.
            if (_editor == null)
            {
                _editor = new Editor(this, category, _gpo, currentPolicy, enablePrevious, enableNext);
                _editor.PolicyChanged += new Editor.OnPolicyChanged(_editor_PolicyChanged);
                _editor.ShowDialog(this);
                _editor = null;
            }
            else
                _editor.EditPolicy(category, _gpo, currentPolicy, enablePrevious, enableNext);

            // Runs after the dialog closes or after a retarget, so the list reflects settings the
            // editor changed.
            _policiesList.RefreshCategory();
        }

        public delegate void OnPolicyChanged(EventArgs e);

        public event OnPolicyChanged PolicyChanged;
        /// <summary>
        /// Forwards the editor's change notification to whoever subscribed to this form.
        /// </summary>
        private void _editor_PolicyChanged(EventArgs e)
        {
            if (PolicyChanged != null)
                PolicyChanged(e);
        }

        private void _policiesList_ViewCategory(object sender, string name)
        {
            _categoryTree.SelectCategory(name);
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            // Prefixes the title with the GPO name, e.g. "Sales - ADMX-based Settings"; an empty
            // name leaves the title unchanged.
            if (!String.IsNullOrEmpty(_gpo.Name))
            {
                Text = String.Format("{0} - {1}", _gpo.Name, Text);
            }

            // Must run before the menu handlers are attached, since _filterMenu_Opening and the
            // checkbox handlers read _filter.
            RePopulate();

            _categoryTree.CategoryAfterSelect += new EventHandler(_categoryTree_CategoryAfterSelect);
            _policiesList.ViewCategory += new PoliciesList.ViewCategoryHandler(_policiesList_ViewCategory);
            _policiesList.ViewPolicy += new PoliciesList.ViewPolicyHandler(_policiesList_ViewPolicy);
            _policiesList.DebugPolicy += new PoliciesList.DebugPolicyHandler(_policiesList_DebugPolicy);

            // Checkboxes are taken by position, with index 0 being the heading; reordering the
            // menu items in the designer would bind the wrong flags.
            _chkSearchInPolicyName = _filterMenu.Items[1] as KryptonContextMenuCheckBox;
            _chkSearchInPolicyOptions = _filterMenu.Items[2] as KryptonContextMenuCheckBox;
            _chkSearchInHelp = _filterMenu.Items[3] as KryptonContextMenuCheckBox;
            _chkSearchInCategorName = _filterMenu.Items[4] as KryptonContextMenuCheckBox;

            _chkSearchInPolicyName.Click += new EventHandler(_chkSearchInPolicyName_Click);
            _chkSearchInPolicyOptions.Click += new EventHandler(_chkSearchInPolicyOptions_Click);
            _chkSearchInHelp.Click += new EventHandler(_chkSearchInHelp_Click);
            _chkSearchInCategorName.Click += new EventHandler(_chkSearchInCategorName_Click);
        }

        /// <summary>
        /// Uses the same name lookup as ViewPolicy, then shows the policy in a modal debug dialog.
        /// </summary>
        private void _policiesList_DebugPolicy(object sender, string policyDisplayName)
        {
            TreeNode category = _categoryTree.SelectedCategory;
            if (category == null)
                return;
            // Find the policy
            Policy currentPolicy = null;
            foreach (Policy p in category.Policies)
            {
                if (p.NameString.Equals(policyDisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    currentPolicy = p;
                    break;
                }
            }
            if (currentPolicy == null)
                return;

            PolicyDebug dialog = new PolicyDebug(currentPolicy);
            dialog.ShowDialog(this);

        }

        private TreeFilter ConstructFilter(TreeFilter old)
        {
            TreeFilter result = new TreeFilter();
            result.ListOfCategories = new List<string>();

            // Deduplicates category names, e.g. GPO entries A, A, B give the list A, B.
            foreach (CheckedCategory cat in _gpo.Categories)
                if (!result.ListOfCategories.Contains(cat.Name))
                    result.ListOfCategories.Add(cat.Name);

            result.Storage = _gpo.Settings;
            result.FilterText = _txtFilter.Text;
            result.ShowConfiguredOnly = _btnShowConfiguredSettings.Checked;

            // Only the scope flags carry over; with no old filter they keep TreeFilter's defaults.
            if (old != null)
            {
                result.SearchInHelp = old.SearchInHelp;
                result.SearchInPolicyName = old.SearchInPolicyName;
                result.SearchInPolicyOptions = old.SearchInPolicyOptions;
                result.SearchInCategoryName = old.SearchInCategoryName;

            }

            return result;
        }

        private Tree RebuildTree(IGpoContents gpo)
        {
            // Replaces _filter as a side effect, so every rebuild refreshes the filter from the
            // current controls before the machine and user roots are pruned separately.
            _filter = ConstructFilter(_filter);
            return new Tree(Factory.PruneTree(_globalTree.Machine, _filter), Factory.PruneTree(_globalTree.User, _filter));
        }

        private void _categoryTree_CategoryAfterSelect(object sender, EventArgs e)
        {
            // Reads the text box directly rather than _filter, so text typed without pressing
            // Enter already counts as filtered here.
            bool isFiltered = _txtFilter.Text.Length > 0;

            TreeNode category = _categoryTree.SelectedCategory;

            if (category == null)
            {
                _policiesList.ShowCategory(_ourTree, _gpo.Settings, category, isFiltered);
                return;
            }

            _policiesList.ShowCategory(_ourTree, _gpo.Settings, category, isFiltered);
        }

        /// <summary>
        /// The editor's next and previous navigation moves through the policy list rather than the
        /// editor itself.
        /// </summary>
        void IEditorParent.Next()
        {
            _policiesList.Next();
        }

        void IEditorParent.Previous()
        {
            _policiesList.Previous();
        }

        private void admXFilesUsedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void RepopulateSavingTreeViewPresentation()
        {
            // Captured before RePopulate because DisplayTree redraws the tree and would lose
            // expansion and selection.
            List<string> expanded = _categoryTree.GetExpandedNodes();
            TreeNode selectedNode = _categoryTree.SelectedCategory;

            RePopulate();

            _categoryTree.ExpandNodes(expanded);
            // If nothing was selected, or the old category no longer survives the new filter, the
            // list is shown with no category.
            if (selectedNode == null || !_categoryTree.MakeSelected(selectedNode.Category.Name))
                _policiesList.ShowCategory(_ourTree, _gpo.Settings, null, _filter.FilterText.Length > 0);

        }

        private void RePopulate()
        {
            _ourTree = RebuildTree(_gpo);
            // Comes after RebuildTree, which guarantees _filter is non-null.
            bool hasFilter = _filter.FilterText.Length > 0;
            _categoryTree.DisplayTree(_ourTree, hasFilter);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            RepopulateSavingTreeViewPresentation();
        }


        private void showConfiguredSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void _txtFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter rebuilds; other keys just edit the text, so the tree stays as it is until
            // Enter is pressed.
            if (e.KeyChar == '\r')
                button1_Click(sender, e);
        }

        private void _btnClear_Click(object sender, EventArgs e)
        {
            _txtFilter.Text = "";
            button1_Click(sender, e);
        }

        /// <summary>
        /// Syncs the checkboxes from _filter each time the menu opens, since the filter is the
        /// source of truth.
        /// </summary>
        private void _filterMenu_Opening(object sender, CancelEventArgs e)
        {
            _chkSearchInPolicyName.Checked = _filter.SearchInPolicyName;
            _chkSearchInPolicyOptions.Checked = _filter.SearchInPolicyOptions;
            _chkSearchInHelp.Checked = _filter.SearchInHelp;
            _chkSearchInCategorName.Checked = _filter.SearchInCategoryName;
        }

        private void _chkSearchInCategorName_Click(object sender, EventArgs e)
        {
            // Flips the flag on _filter and mirrors it to the checkbox; the rebuild keeps it
            // because ConstructFilter copies scope flags from the old filter.
            _filter.SearchInCategoryName = _chkSearchInCategorName.Checked = !_filter.SearchInCategoryName;
            RepopulateSavingTreeViewPresentation();
            _filterMenu.Close(ToolStripDropDownCloseReason.AppFocusChange);
        }

        private void _chkSearchInHelp_Click(object sender, EventArgs e)
        {
            _filter.SearchInHelp = _chkSearchInHelp.Checked = !_filter.SearchInHelp;
            RepopulateSavingTreeViewPresentation();
            _filterMenu.Close(ToolStripDropDownCloseReason.AppFocusChange);
        }

        private void _chkSearchInPolicyOptions_Click(object sender, EventArgs e)
        {
            _filter.SearchInPolicyOptions = _chkSearchInPolicyOptions.Checked = !_filter.SearchInPolicyOptions;
            RepopulateSavingTreeViewPresentation();
            _filterMenu.Close(ToolStripDropDownCloseReason.AppFocusChange);
        }

        private void _chkSearchInPolicyName_Click(object sender, EventArgs e)
        {
            _filter.SearchInPolicyName = _chkSearchInPolicyName.Checked = !_filter.SearchInPolicyName;
            RepopulateSavingTreeViewPresentation();
            _filterMenu.Close(ToolStripDropDownCloseReason.AppFocusChange);
        }

        /// <summary>
        /// The close button inside the filter box clears the text and rebuilds.
        /// </summary>
        private void buttonSpecAny1_Click(object sender, EventArgs e)
        {
            _btnClear_Click(sender, e);
        }

        /// <summary>
        /// Clicking the drop button rebuilds with the current filter text even without Enter.
        /// </summary>
        private void kryptonDropButton1_Click(object sender, EventArgs e)
        {
            RepopulateSavingTreeViewPresentation();
        }

        private void _btnShowConfiguredSettings_Click(object sender, EventArgs e)
        {
            RepopulateSavingTreeViewPresentation();
        }

        private void _btnManageCategories_Click(object sender, EventArgs e)
        {
            Tree ourTree = null;
            // A separate filter with empty text and default scope, so the dialog sees every
            // category the GPO has selected regardless of the current search; _filter is left
            // untouched.
            TreeFilter filter = new TreeFilter();
            filter.ListOfCategories = new List<string>();

            foreach (CheckedCategory cat in _gpo.Categories)
                if (!filter.ListOfCategories.Contains(cat.Name))
                    filter.ListOfCategories.Add(cat.Name);

            filter.Storage = _gpo.Settings;
            filter.FilterText = "";

            ourTree = new Tree(Factory.PruneTree(_globalTree.Machine, filter), Factory.PruneTree(_globalTree.User, filter));



            using (GpoTemplates dialog = new GpoTemplates(_gpo, _globalTree, ourTree))
            {
                // Cancelling leaves the GPO's categories and the displayed tree unchanged.
                if (DialogResult.OK != dialog.ShowDialog(this))
                    return;

                CheckedCategories categories = new CheckedCategories();

                // Converts the dialog's checked entries into data-layer entries, copying name and
                // AdmX only.
                foreach (Controls.CheckedCategory cat in dialog.CheckedCategories)
                {
                    CheckedCategory c = new CheckedCategory();
                    c.Name = cat.CategoryName;
                    c.AdmX = cat.AdmX;
                    categories.Add(c);
                }

                // Replaces the GPO's category list as a whole, so categories unchecked in the
                // dialog are dropped.
                _gpo.Categories = categories;

                RepopulateSavingTreeViewPresentation();
            }
        }
    }
}

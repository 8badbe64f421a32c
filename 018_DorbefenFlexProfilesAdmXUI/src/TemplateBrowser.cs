/*
 * Presents the ADMX templates held by an ITemplateFactory in a sortable list, marks the ones
 * counted as in use in the configured-info map, and lets the user import a folder or a single
 * file, remove templates that are not in use, or validate the set. Imports go through Importer,
 * then CopyToTemplateStorage, which asks about name clashes and adds each accepted file to the
 * factory. Every add or remove sets the dirty flag, and adds rebuild the list through LoadList.
 * Validation loads a separate GpoLoader, classifies each template and writes its reasons into the
 * third column. The caller reads Dirty and LastAddedFolder after the dialog closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Templates;
using System.Linq;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    public class TemplateBrowser : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Storage folder the factory's templates live in. Add File rejects picks from this exact
        /// folder, Add Folder starts browsing here, and validation loads from its parent.
        /// </summary>
        private readonly string _templateFolder;
        private ITemplateFactory _templateFactory;

        private DelayedProgressForm progressForm;
        /// <summary>
        /// Configured-info map keyed by template file name. LoadList shows the "x" only when the
        /// count is above zero, but removal and the overwrite prompt treat any present key as in
        /// use.
        /// </summary>
        private Dictionary<string, int> _configuredInfo;
        private string _lastAddedFolder = "";

        /// <summary>
        /// Shared with _list as its ListViewItemSorter, so every _list.Sort() call orders by this
        /// sorter's column and direction.
        /// </summary>
        private TemplateBrowserSorter _sorter;
        
        /// <summary>
        /// Set by every import and remove attempt, even one that changed nothing, and read by the
        /// owner through Dirty.
        /// </summary>
        private bool _dirty = false;
        private Dictionary<string, string> _dangling = new Dictionary<string, string>();

        private System.ComponentModel.IContainer components;
        private ListView _list;
        private ColumnHeader columnHeader1;
        private OpenFileDialog _ofn;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnAddFolder;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnAddFile;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnCancel;
        private ColumnHeader columnHeader4;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnRemoveAdmX;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnValidate;
        private ColumnHeader columnHeader2;

        public TemplateBrowser(ITemplateFactory templateFactory, Dictionary<string, int> configuredInfo, string templateFolder)
        {
            InitializeComponent();

            DPIHelper.Initialize(this);
            _templateFactory = templateFactory;
            _configuredInfo = configuredInfo;
            _templateFolder = templateFolder;

            // The sorter must be attached before LoadList runs, because LoadList sets its column
            // and then calls Sort.
            _sorter = new TemplateBrowserSorter();
            _list.ListViewItemSorter = _sorter;
        }

        private void Browser_Load(object sender, EventArgs e)
        {
            LoadList();
        }

        /// <summary>
        /// Rebuilds every row from the factory: the text is the template's relative path, the tag
        /// holds its full path, subitem 1 is the "In Use" mark and subitem 2 is an empty slot that
        /// validation fills later.
        /// </summary>
        private void LoadList()
        {
            try
            {
                _list.BeginUpdate();
                _list.Items.Clear();

                foreach (ITemplate template in _templateFactory.Templates)
                {
                    string fileName = template.AdmX.RelativePath;
                    ListViewItem item = new ListViewItem();
                    item.Text = fileName;
                    item.Tag = template.AdmX.FullPath;

                    // A key with a count of zero still leaves the column blank here.
                    if (_configuredInfo.ContainsKey(fileName) && _configuredInfo[fileName] > 0)
                    {
                        item.SubItems.Add("x");
                    }
                    else
                    {
                        item.SubItems.Add(string.Empty);
                    }

                    // Placeholder for the validation text, so validation can always write
                    // SubItems[2] without adding it.
                    item.SubItems.Add("");
                    _list.Items.Add(item);
                }

                // Sort by filename
                _sorter.SortColumn = 0;
                _sorter.Order = SortOrder.Ascending;
                _list.Sort();
            }
            finally
            {
                // Runs in finally so the list is always unfrozen and Validate reflects the row
                // count even if reading a template throws; an empty list disables Validate.
                _list.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                _list.EndUpdate();
                _btnValidate.Enabled = _list.Items.Count > 0;
            }
        }

        public string LastAddedFolder
        {
            get { return _lastAddedFolder; }
            set { _lastAddedFolder = value; }
        }

        /// <summary>
        /// Progress callback passed to the importer and called per file by CopyToTemplateStorage.
        /// When no progress form exists or it is already disposed, as in the Add File path, this
        /// does nothing.
        /// </summary>
        private void ShowProgress(string message)
        {
            if (progressForm != null && !progressForm.IsDisposed)
            {
                try
                {
                    progressForm.ShowProgress(message);
                }
                catch
                {
                    // cater for really fast operations. In this case ignore and continue without progress UI
                }
            }
        }

        /// <summary>
        /// Imports every template in a chosen folder inside a DelayedProgressForm, then shows
        /// successes and failures and reloads the list, even when the user cancelled every clash
        /// prompt.
        /// </summary>
        private void _btnAddFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialogEx dialog = new FolderBrowserDialogEx(_templateFolder))
            {
                DialogResult result = dialog.ShowDialog();
                if (result != DialogResult.OK) return;
                
                // Remember where we browsed last
                LastAddedFolder = dialog.SelectedPath;

                var failures = new List<ImportResult>();
                var successes = new List<ImportResult>();

                // The import action might take some time so we need UI feedback
                progressForm = new DelayedProgressForm(delegate {
                    var importer = new Importer();
                    
                    importer.ImportFolder(dialog.SelectedPath, ref successes, ref failures, ShowProgress);

                    if( successes.Count == 0 && failures.Count == 0 ) {
                        MessageBox.Show($"Could not find any ADMX templates in folder '{dialog.SelectedPath}'");
                        // Returns only from the delegate, so the results dialog below still opens,
                        // with both lists empty.
                        return;
                    }
                    
                    var operationFailures = CopyToTemplateStorage(successes);
                    if( operationFailures.Count > 0 ) {
                        failures.AddRange( operationFailures );
                    }
                });

                // Assigned to the field first so ShowProgress can reach the form while it runs.
                // The using disposes it afterwards, so later ShowProgress calls find it disposed
                // and do nothing.
                using (progressForm)
                {
                    progressForm.ShowDialog();
                }

                ShowImportResult(successes, failures);
                _dirty = true;
                LoadList();
            }
        }

        /// <summary>
        /// Imports one .admx file. A file already in the storage folder is refused, because it
        /// would be copied onto itself.
        /// </summary>
        private void _btnAddFile_Click(object sender, EventArgs e)
        {
            // Start browsing at the last location
            _ofn.InitialDirectory = LastAddedFolder;

            _ofn.Filter = "ADMX files (*.admx)|*.admx";
            if (_ofn.ShowDialog() != DialogResult.OK)
                return;

            // Remember where we browsed last
            LastAddedFolder = Path.GetDirectoryName(_ofn.FileName);

            // Compares directory paths as text, ignoring case only, so two different spellings of
            // the same folder are not caught.
            if (this._templateFolder.Equals(Path.GetDirectoryName(this._ofn.FileName), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show($"Please select a file from another folder than the ADMX storage folder '{this._templateFolder}'", 
                    "Error", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
                return;
            }

            var importer = new Importer();
            ImportResult result = importer.ImportSingleFile(this._ofn.FileName);

            var failures = new List<ImportResult>();

            // A failed parse is reported without copying. A good parse goes through the same clash
            // handling as a folder import, and its copy errors replace the failure list.
            if (result.Success == false)
            {
                failures.Add(result);
            }
            else
            {
                var results = new List<ImportResult>();
                results.Add(result);

                failures = CopyToTemplateStorage(results);
            }

            // Unlike the folder path, the results dialog appears only when something failed, and
            // it gets null for successes.
            if (failures.Count > 0)
            {
                ShowImportResult(null, failures);
            }

            _dirty = true;
            LoadList();
        }

        private void ShowImportResult(List<ImportResult> successes, List<ImportResult> failures)
        {
            using (ImportResultsDialog dialog = new ImportResultsDialog { Successes = successes, Failures = failures })
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Adds each imported template to the factory and returns only the items whose add threw or
        /// returned null, with Success set false and Reason holding the message. Skipped and
        /// cancelled items are flagged on the result but not returned. The four flags persist
        /// across the loop and are tracked separately for in-use and unused files.
        /// </summary>
        private List<ImportResult> CopyToTemplateStorage(List<ImportResult> results)
        {
            var allErrors = new List<ImportResult>();

            var doAllAdd = false;
            var doAllOverwrite = false;
            var doAllAddInUse = false;
            var doAllOverwriteInUse = false;
            var cancelled = false;

            foreach (var res in results)
            {
                try
                {
                    ShowProgress($"Processing ADMX template '{res.AdmX}'");
                    // After Cancel, every remaining item is marked cancelled without any prompt or
                    // copy.
                    if (cancelled)
                    {
                        res.Cancelled = true;
                        continue;
                    }

                    var fileName = Path.GetFileName(res.AdmX);

                    // Is this already in the template storage folder? If yes then ask what to do
                    if (_templateFactory.FindTemplate(fileName) != null)
                    {
                        // Only overwrite in-use templates if that is explicitly asked for
                        var inUse = _configuredInfo.ContainsKey(fileName);
                        // These flags are set by SkipAll, so later clashing files of the same
                        // in-use kind are skipped silently.
                        if ((inUse && doAllOverwriteInUse) ||
                            (!inUse && doAllOverwrite))
                        {
                            res.Skipped = true;
                            continue;
                        }

                        // These flags are set by OverwriteAll, so once set, later clashes of that
                        // kind skip the prompt and fall through to AddNewTemplate.
                        if ((inUse && !doAllAddInUse) || (!inUse && !doAllAdd))
                        {
                            Model.Templates.TemplateOverrideForm.FormResult formResult;
                            using (var dialog = new Model.Templates.TemplateOverrideForm { FileName = fileName, InUse = inUse })
                            {
                                dialog.ShowDialog(this);
                                formResult = dialog.Result;
                            }

                            // Overwrite and OverwriteAll leave the switch and reach
                            // AddNewTemplate. SkipAll, Cancel and any other result move on to the
                            // next file.
                            switch (formResult)
                            {
                                case Model.Templates.TemplateOverrideForm.FormResult.Overwrite:
                                    break; // default code continued below switch statement
                                
                                case Model.Templates.TemplateOverrideForm.FormResult.OverwriteAll:
                                    if (inUse) doAllAddInUse = true; else doAllAdd = true;
                                    break;

                                case Model.Templates.TemplateOverrideForm.FormResult.SkipAll:
                                    if (inUse) doAllOverwriteInUse = true; else doAllOverwrite = true;
                                    res.Skipped = true;
                                    continue;

                                case Model.Templates.TemplateOverrideForm.FormResult.Cancel:
                                    res.Cancelled = cancelled = true;
                                    continue;

                                default:
                                    res.Skipped = true;
                                    continue;
                            }
                        }
                    }
                
                    var admx = _templateFactory.AddNewTemplate(res.AdmX, res.AdmL);
                    if (admx == null) {
                        // A null return is turned into an exception so it is recorded by the catch
                        // below, just like an add that throws.
                        throw new Exception("return value is null");
                    }

                } catch (Exception exc) {
                    res.Reason = exc.Message;
                    res.Success = false;
                    allErrors.Add(res);
                }
            } // foreach 

            return allErrors;
        }

        private void _btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Removes the selected rows after a Yes/No confirmation that defaults to No; the title is
        /// pluralised when more than one row is selected. Rows whose file name is in the
        /// configured-info map are left alone. A row is removed from the list even when the factory
        /// no longer knows the template.
        /// </summary>
        private void _mnuRemoveSelected_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, $"Remove selected ADMX template{(_list.SelectedItems.Count == 1 ? string.Empty : "s")}?", "Remove ADMX Templates", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            _dirty = true;

            try
            {
                _list.BeginUpdate();
                foreach (ListViewItem item in _list.SelectedItems)
                {
                    // The tag holds the full path, so the bare file name is extracted to match the
                    // map and factory keys.
                    var fileName = Path.GetFileName((string) item.Tag);
                    if (_configuredInfo.ContainsKey(fileName) == false)
                    {
                        var tmpl = _templateFactory.FindTemplate(fileName);
                        if (tmpl != null)
                        {
                            _templateFactory.EraseExistingTemplate(tmpl);
                        }

                        _list.Items.Remove(item);
                    }
                }
            }
            finally
            {
                _list.EndUpdate();
            }
        }



        public bool Dirty
        {
            get { return _dirty; }
        }

        #region SortableList
        /// <summary>
        /// Clicking the current sort column flips its direction. Clicking another column sorts by
        /// that column, starting ascending.
        /// </summary>
        private void _list_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == _sorter.SortColumn)
            {
                if (_sorter.Order == SortOrder.Ascending)
                    _sorter.Order = SortOrder.Descending;
                else
                    _sorter.Order = SortOrder.Ascending;
            }
            else
            {
                _sorter.SortColumn = e.Column;
                _sorter.Order = SortOrder.Ascending;
            }

            _list.Sort();
        }
        #endregion
        /// <summary>
        /// Enables Remove only when at least one row is selected and none of the selected file
        /// names is in the configured-info map. This mirrors the skip rule in the remove handler.
        /// </summary>
        private void _list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_list.SelectedItems.Count == 0)
            {
                _btnRemoveAdmX.Enabled = false;
                return;
            }

            // Are any of the selected items configured? If yes then don't allow to delete
            Boolean configured = false;

            foreach (var key in _list.SelectedItems)
            {
                var item = (ListViewItem)key;

                var fileName = new FileInfo((string)item.Tag).Name;
                if(_configuredInfo.ContainsKey(fileName))
                {
                    configured = true;
                    break;
                }
            }

            _btnRemoveAdmX.Enabled = !configured;
        }
        #region Categories and Policies Validation
        /// <summary>
        /// Collects categories and policies. MainCategoryIsAtRoot is true as soon as any category
        /// has a null or empty ParentCategory, and false for an empty list.
        /// </summary>
        private class Info
        {
            public List<Category> Categories = new List<Category>();
            public List<Policy> Policies = new List<Policy>();

            public bool MainCategoryIsAtRoot()
            {
                foreach (var cat in this.Categories)
                {
                    if (string.IsNullOrEmpty(cat.ParentCategory))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion 
        /// <summary>
        /// Breadth-first search of the user branch of the tree only. A node with an AdmX matches on
        /// an exact file name, on its category's Debug_AdmX_Path, or on any policy path ending with
        /// the given name, ignoring case. Nodes without an AdmX are not tested, but their children
        /// are still searched.
        /// </summary>
        private bool FoundInTree(Tree tree, string admx)
        {
            var q = new Queue<Model.TreeNode>();
            q.Enqueue(tree.User);

            while (q.Count > 0)
            {
                Model.TreeNode node = q.Dequeue();
                if (node.AdmX != null)
                {
                    if (node.AdmX.FileName.Equals(admx, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    if (node.Category.Debug_AdmX_Path.Equals(admx, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    foreach (var policy in node.Policies)
                    {
                        if (policy.Debug_AdmX_Path.EndsWith(admx, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }

                }

                foreach (var child in node.Children)
                {
                    q.Enqueue(child);
                }
            }

            return false;
        }

        /// <summary>
        /// Classifies the templates loaded by a fresh GpoLoader, not the ones in _templateFactory.
        /// A template with external references is OK at once. One missing from the tree, with no
        /// policies, or whose policies are all unsupported gets reasons and goes to the unsupported
        /// list. Otherwise it is OK. Namespace clashes are applied afterwards and override earlier
        /// results.
        /// </summary>
        private void _btnValidate_Click(object sender, EventArgs e)
        {
            // Loads from the parent of the storage folder, so the loader sees that folder as a
            // subdirectory.
            var loader = new GpoLoader(Path.GetDirectoryName(this._templateFolder));
            var tree = loader.TreeOfCategories;

            var unsupportedReasons = new Dictionary<string, List<IgnoreReasons>>();
            var advices = new Dictionary<string, string>();

            var unsupported = new List<string>();

            // OK = templates that can be used
            var okTemplates = new List<ITemplate>();

            // Unsupported/External
            var unsupportedTemplates = new List<ITemplate>();

            // All templates with the same namespace
            var namespaces = new Dictionary<string, List<ITemplate>>();

            // Find all entries in the templates that have no main category or a main category is found in other ADMX files
            foreach (var template in loader.TemplateFactory.Templates)
            {
                var admx = new Model.AdmX(template);

                var reasons = new List<IgnoreReasons>();

                // Groups every template by its target namespace before any classification, so
                // clashes are found even among templates rejected below.
                var targetNamespace = admx.Namespaces.Target.Namespace;
                if (namespaces.ContainsKey(targetNamespace))
                {
                    namespaces[targetNamespace].Add(template);
                }
                else
                {
                    namespaces[targetNamespace] = new List<ITemplate>(new[] { template });
                }

                var validator = new Validator(tree);
                if (validator.HasExternalReferences(admx))
                {
                    okTemplates.Add(template);
                    continue;
                }

                if (!this.FoundInTree(tree, template.AdmX.RelativePath))
                {
                    unsupportedTemplates.Add(template);

                    // Policies present but no node in the tree gives NonReferencedCategoriesFound.
                    // Only categories, or nothing at all, gives
                    // ContentsDoNotContainCategoriesOrPolicies, added once by each of the two
                    // checks when the template is empty.
                    if (admx.Policies.Count > 0)
                    {
                        reasons.Add(IgnoreReasons.NonReferencedCategoriesFound);
                    }
                    else
                    {
                        // mostly for templates with categories only in English or other unwanted languages
                        if (admx.Categories.Count > 0)
                        {
                            reasons.Add(IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies);
                        }
                    }

                    if ((0 == admx.Policies.Count) && (0 == admx.Categories.Count))
                        reasons.Add(IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies);

                    unsupportedReasons[template.AdmX.RelativePath] = reasons;
                    continue;
                }

                // mostly for templates with categories only in English or other unwanted languages
                if (0 == admx.Policies.Count)
                {
                    if (admx.Categories.Keys.Count == 0)
                    {
                        reasons.Add(IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies);
                    }
                    else
                    {
                        reasons.Add(IgnoreReasons.ContentsDoNotContainCategoriesOrPolicies);
                    }
                    unsupportedReasons[template.AdmX.RelativePath] = reasons;

                    unsupportedTemplates.Add(template);
                    continue;
                }

                var allUnsupportedPolicyReasons = new List<IgnoreReasons>();
                if (validator.AllPoliciesNotSupported(admx, allUnsupportedPolicyReasons))
                {
                    reasons.AddRange(allUnsupportedPolicyReasons);

                    unsupportedReasons[template.AdmX.RelativePath] = reasons;

                    unsupportedTemplates.Add(template);
                    continue;
                }

                // Template is OK, add for further possible processing
                okTemplates.Add(template);
            }

            // Add all conflicting namespaces to the unsupported list
            foreach (var templates in namespaces.Values)
            {
                // For example, if a.admx and b.admx share a namespace, both become unsupported for
                // NonUniqueTargetNamespace alone. The advice for a.admx is "'b.admx'" and for
                // b.admx is "'a.admx'". With three sharers, each lists the other two, separated by
                // ", ".
                if (templates.Count == 1 )continue;

                foreach (var template in templates)
                {
                    if (okTemplates.Remove(template)) // Move to unsupported list only if it is in the supported list
                    {
                        unsupportedTemplates.Add(template);
                    }

                    // Replaces any earlier reasons, so a clashing template shows only the
                    // namespace reason.
                    unsupportedReasons[template.AdmX.RelativePath] = new List<IgnoreReasons>(new[] { IgnoreReasons.NonUniqueTargetNamespace });

                    var names = string.Empty;
                    foreach (var t in templates)
                    {
                        if (template == t) continue;

                        if (names.Length > 0)
                        {
                            names += ", ";
                        }
                        names += $"'{t.AdmX.RelativePath}'";
                    }
                    advices[template.AdmX.RelativePath] = names;
                }
            }

            foreach (var template in unsupportedTemplates)
            {
                unsupported.Add(template.AdmX.RelativePath);
            }

            // Dropped by name, so it is neither counted nor annotated even when classified as
            // unsupported.
            unsupported.RemoveAll(val => val.Equals("windowsproducts.admx", StringComparison.OrdinalIgnoreCase)); // Has no categories

            if (unsupported.Count > 0)
            {
                try
                {
                    _list.BeginUpdate();
                    foreach (ListViewItem item in _list.Items)
                    {
                        // Rows are matched on their text, which is the relative path used as the
                        // key above. Rows of templates the loader did not classify keep their
                        // previous text.
                        if (unsupported.Contains(item.Text))
                        {
                            if (unsupportedReasons.ContainsKey(item.Text))
                            {
                                var s = "";
                                var reasons = unsupportedReasons[item.Text];
                                // Sorted by enum value so the text order is stable. The advice is
                                // appended after every reason, but clashing templates carry
                                // exactly one reason, so it appears once.
                                reasons.Sort();

                                foreach (var reason in reasons)
                                {
                                    if (s.Length > 0)
                                    {
                                        s += ", ";
                                    }
                                    s += IgnoreReasonsSerializer.ToStringOfValidation(reason);
                                    if (advices.ContainsKey(item.Text))
                                    {
                                        s += advices[item.Text];
                                    }
                                }

                                item.SubItems[2].Text = s;

                            }
                            else
                            {
                                item.SubItems[2].Text = "Unknown";
                            }
                        }
                    }
                }
                finally
                {
                    _list.EndUpdate();
                }
                MessageBox.Show(this, $"{unsupported.Count} unsupported ADMX template{(unsupported.Count == 1 ? string.Empty : "s")} found.", "ADMX Templates", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(this, "All ADMX templates are OK.", "ADMX Templates", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Forces a collection once the loader, tree and AdmX models built here are no longer
            // referenced.
            GC.Collect();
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
        /// Designer layout. The three columns line up with subitem indices 0, 1 and 2 written by
        /// LoadList and validation. Remove starts disabled until a valid selection is made. Close
        /// has DialogResult Cancel and is the form's CancelButton, so clicking it or pressing Esc
        /// closes the dialog. Load is wired to LoadList.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateBrowser));
            this._list = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this._ofn = new System.Windows.Forms.OpenFileDialog();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._btnValidate = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnRemoveAdmX = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnAddFile = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnAddFolder = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _list
            // 
            this._list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader4,
            this.columnHeader2});
            this._list.FullRowSelect = true;
            this._list.Location = new System.Drawing.Point(7, 11);
            this._list.Name = "_list";
            this._list.Size = new System.Drawing.Size(625, 425);
            this._list.TabIndex = 0;
            this._list.View = System.Windows.Forms.View.Details;
            this._list.SelectedIndexChanged += new System.EventHandler(this._list_SelectedIndexChanged);
            this._list.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._list_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ADMX Template";
            this.columnHeader1.Width = 174;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "In Use";
            this.columnHeader4.Width = 129;
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Additional Information";
            this.columnHeader2.Width = 342;
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._btnValidate);
            this.kryptonPanel1.Controls.Add(this._btnRemoveAdmX);
            this.kryptonPanel1.Controls.Add(this._btnCancel);
            this.kryptonPanel1.Controls.Add(this._list);
            this.kryptonPanel1.Controls.Add(this._btnAddFile);
            this.kryptonPanel1.Controls.Add(this._btnAddFolder);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel1.Size = new System.Drawing.Size(641, 476);
            this.kryptonPanel1.TabIndex = 8;
            // 
            // _btnValidate
            // 
            this._btnValidate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnValidate.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnValidate.Location = new System.Drawing.Point(301, 441);
            this._btnValidate.Name = "_btnValidate";
            this._btnValidate.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnValidate.Size = new System.Drawing.Size(91, 25);
            this._btnValidate.TabIndex = 4;
            this._btnValidate.Text = "Validate";
            this._btnValidate.Values.ExtraText = "";
            this._btnValidate.Values.Image = null;
            this._btnValidate.Values.ImageStates.ImageCheckedNormal = null;
            this._btnValidate.Values.ImageStates.ImageCheckedPressed = null;
            this._btnValidate.Values.ImageStates.ImageCheckedTracking = null;
            this._btnValidate.Values.Text = "Validate";
            this._btnValidate.Click += new System.EventHandler(this._btnValidate_Click);
            // 
            // _btnRemoveAdmX
            // 
            this._btnRemoveAdmX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnRemoveAdmX.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnRemoveAdmX.Enabled = false;
            this._btnRemoveAdmX.Location = new System.Drawing.Point(204, 441);
            this._btnRemoveAdmX.Name = "_btnRemoveAdmX";
            this._btnRemoveAdmX.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnRemoveAdmX.Size = new System.Drawing.Size(91, 25);
            this._btnRemoveAdmX.TabIndex = 3;
            this._btnRemoveAdmX.Text = "Remove";
            this._btnRemoveAdmX.Values.ExtraText = "";
            this._btnRemoveAdmX.Values.Image = null;
            this._btnRemoveAdmX.Values.ImageStates.ImageCheckedNormal = null;
            this._btnRemoveAdmX.Values.ImageStates.ImageCheckedPressed = null;
            this._btnRemoveAdmX.Values.ImageStates.ImageCheckedTracking = null;
            this._btnRemoveAdmX.Values.Text = "Remove";
            this._btnRemoveAdmX.Click += new System.EventHandler(this._mnuRemoveSelected_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(541, 441);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnCancel.Size = new System.Drawing.Size(91, 25);
            this._btnCancel.TabIndex = 5;
            this._btnCancel.Text = "Close";
            this._btnCancel.Values.ExtraText = "";
            this._btnCancel.Values.Image = null;
            this._btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this._btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this._btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this._btnCancel.Values.Text = "Close";
            // 
            // _btnAddFile
            // 
            this._btnAddFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnAddFile.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnAddFile.Location = new System.Drawing.Point(107, 441);
            this._btnAddFile.Name = "_btnAddFile";
            this._btnAddFile.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnAddFile.Size = new System.Drawing.Size(91, 25);
            this._btnAddFile.TabIndex = 2;
            this._btnAddFile.Text = "Add File...";
            this._btnAddFile.Values.ExtraText = "";
            this._btnAddFile.Values.Image = null;
            this._btnAddFile.Values.ImageStates.ImageCheckedNormal = null;
            this._btnAddFile.Values.ImageStates.ImageCheckedPressed = null;
            this._btnAddFile.Values.ImageStates.ImageCheckedTracking = null;
            this._btnAddFile.Values.Text = "Add File...";
            this._btnAddFile.Click += new System.EventHandler(this._btnAddFile_Click);
            // 
            // _btnAddFolder
            // 
            this._btnAddFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnAddFolder.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnAddFolder.Location = new System.Drawing.Point(10, 441);
            this._btnAddFolder.Name = "_btnAddFolder";
            this._btnAddFolder.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnAddFolder.Size = new System.Drawing.Size(91, 25);
            this._btnAddFolder.TabIndex = 1;
            this._btnAddFolder.Text = "Add Folder...";
            this._btnAddFolder.Values.ExtraText = "";
            this._btnAddFolder.Values.Image = null;
            this._btnAddFolder.Values.ImageStates.ImageCheckedNormal = null;
            this._btnAddFolder.Values.ImageStates.ImageCheckedPressed = null;
            this._btnAddFolder.Values.ImageStates.ImageCheckedTracking = null;
            this._btnAddFolder.Values.Text = "Add Folder...";
            this._btnAddFolder.Click += new System.EventHandler(this._btnAddFolder_Click);
            // 
            // TemplateBrowser
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(641, 476);
            this.Controls.Add(this.kryptonPanel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(546, 233);
            this.Name = "TemplateBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage ADMX Templates";
            this.Load += new System.EventHandler(this.Browser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

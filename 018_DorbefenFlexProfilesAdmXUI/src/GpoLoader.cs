/*
 * Builds and caches a tree of policy categories from the templates in the "ADMX Templates"
 * subfolder, and can prune a copy of that tree down to one GPO's categories. TreeOfCategories,
 * TemplateFactory and FilterTreeOfCategoriesForSpecificGpo each call RebuildGlobalTree when _tree
 * is null. That load runs inside a modal DelayedProgressForm, and ShowProgress passes status
 * messages to it. Clear drops all cached state, so the next access reloads everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Templates;
using Dorbefen.FlexProfiles.AdmX.Data;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    public class GpoLoader
    {
        private Tree       _tree;
        private ITemplateFactory _templateFactory;
        private List<ITemplate>  _templates;
        private DelayedProgressForm progressForm;
        private string     _flexFolder;
        private string     _admxStorage;

        /// <summary>
        /// Only works out the storage path here; nothing is read from disk until the tree is first
        /// needed.
        /// </summary>
        public GpoLoader(string flexFolder)
        {
            _flexFolder = flexFolder;
            _admxStorage = Path.Combine(flexFolder, "ADMX Templates");
        }

        public void Clear()
        {
            _tree = null;
            _templateFactory = null;
            _templates = null;
        }

        public Tree TreeOfCategories
        {
            get
            {
                if (_tree == null)
                {
                    RebuildGlobalTree();
                }

                return _tree;
            }
        }

        public Tree FilterTreeOfCategoriesForSpecificGpo(IGpoContents gpo)
        {
            if(_tree == null)
            {
                RebuildGlobalTree();
            }

            return RebuildTree(gpo);
        }

        public ITemplateFactory TemplateFactory
        {
            get
            {
                if (_tree == null)
                {
                    RebuildGlobalTree();
                }

                return _templateFactory;
            }
        }

        void RebuildGlobalTree()
        {
            // ShowDialog blocks until the lambda has finished the rebuild. The field is set so
            // that ShowProgress can reach the open form while templates load.
            using (var progressForm = new DelayedProgressForm((_, __) => { RebuildGlobalTreeInternal(); }))
            {
                this.progressForm = progressForm;
                progressForm.ShowDialog();
            }
        }

        void ShowProgress(string message)
        {
            if(progressForm != null)
            {
                // Errors from the progress display are swallowed so that a reporting failure does
                // not abort template loading.
                try
                {
                    progressForm.ShowProgress(message);
                }
                catch
                { }
            }
        }

        void RebuildGlobalTreeInternal()
        {
            // Templates are loaded once and reused on later rebuilds; after Clear both fields are
            // null, so they are read from disk again.
            if (_templateFactory == null || _templates == null)
            {
                ConstructTemplates();
            }

            _tree = Factory.CreateTree(_templates);
        }

        public string AdmXStorage
        {
            get
            {
                return _admxStorage;
            }
        }

        void ConstructTemplates()
        {
            // Creates the folder first, so TemplateManager is always given a directory that
            // exists.
            if (!Directory.Exists(AdmXStorage))
            {
                Directory.CreateDirectory(AdmXStorage);
            }

            // ShowProgress is passed as the callback for reporting progress on the open form.
            var manager = new TemplateManager(AdmXStorage, ShowProgress);
            _templateFactory = manager.Factory;
            _templates = _templateFactory.Templates;
        }

        Tree RebuildTree(IGpoContents gpo)
        {
            var filter = new TreeFilter();
            filter.ListOfCategories = new List<string>();
            // Repeated names collapse, so categories A, B, A give the filter list [A, B].
            foreach (CheckedCategory container in (List<CheckedCategory>)gpo.Categories)
            {
                if (!filter.ListOfCategories.Contains(container.Name))
                {
                    filter.ListOfCategories.Add(container.Name);
                }
            }
            filter.Storage = gpo.Settings;
            filter.FilterText = "";
            // Machine and User halves are pruned separately with the same filter. The filter uses
            // the GPO's settings as its storage and an empty text filter.
            return new Tree(Factory.PruneTree(_tree.Machine, filter), Factory.PruneTree(_tree.User, filter));
        }
    }
}

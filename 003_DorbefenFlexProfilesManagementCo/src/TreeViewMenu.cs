/*
 * Show stores the caller's settings, node, tree and callbacks in fields, then refills one shared
 * ContextMenuStrip. Items are chosen by node kind and by the read-only, hide and silos-root flags.
 * A node whose Tag is a string is treated as a config file path; any other node is a folder whose
 * path is rebuilt from the tree. Item handlers read the fields, so they act on the node from the
 * latest Show. Each action first lets the edit pane handle unsaved edits and stops if it returns
 * true. Changes are then written to disk and to the changelog, and a path is passed to the removed
 * callback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.ImportExport;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Context menu of the personalization tree. Folders (and the roots) offer create, new folder
    /// or silo, import, DirectFlex validation and delete; config files offer export, activate or
    /// deactivate, revive and delete (or retire).
    /// </summary>
    internal class TreeViewMenu
    {
        /// <summary>
        /// Reused for every Show; its items are cleared and rebuilt each time.
        /// </summary>
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private bool directFlexTab;

        /// <summary>
        /// Replaced on each Show and read later by the item handlers.
        /// </summary>
        private Settings settings;
        private bool isInGeneralTree;
        private TreeNode node;
        private TreeView treeView;
        private EditPane editPane;
        private Action<string> performDirectFlexValidation;
        private Action<TreeNode> handleRightPane;
        private Action<TreeNode> createConfigFile;
        private Action<string> removed;

        /// <summary>
        /// Set by the owner and read only when Show builds the items.
        /// </summary>
        public bool HideImport { get; set; }
        public bool HideExport { get; set; }
        public bool ForceFolderExportOnly { get; set; }
        public bool LockedDown { get; set; }
        public bool PersonalizationReadOnly { get; set; }

        /// <summary>
        /// Called after each tree population; DirectFlex validation is offered on folders only
        /// while the DirectFlex tab is shown.
        /// </summary>
        public void InitializeContainerMenus(bool directFlexTab)
        {
            // Takes effect at the next Show.
            this.directFlexTab = directFlexTab;
        }

        public void Show(Settings settings, bool isInGeneralTree, TreeNode node, TreeView treeView, Point location, EditPane editPane,
            Action<string> performDirectFlexValidation, Action<TreeNode> handleRightPane, Action<TreeNode> createConfigFile, Action<string> removed)
        {
            this.settings = settings;
            this.isInGeneralTree = isInGeneralTree;
            this.node = node;
            this.treeView = treeView;
            this.editPane = editPane;
            this.performDirectFlexValidation = performDirectFlexValidation;
            this.handleRightPane = handleRightPane;
            this.createConfigFile = createConfigFile;
            this.removed = removed;

            menu.Items.Clear();
            string file = node.Tag as string;
            if (file != null)
            {
                if (!HideExport)
                    menu.Items.Add("Export...", null, (_, __) => Export(file));
                if (!PersonalizationReadOnly)
                {
                    // A retired file gets only Revive, even if it is also disabled. A disabled
                    // file gets Activate; any other file gets Deactivate.
                    if (IniTree.IsMarkedAsRetired(node))
                        menu.Items.Add("Revive", null, (_, __) => ChangeState(file, ini => ini.MarkedForDeletion = false, Changelog.ChangeEvent.Revived));
                    else if (IniTree.IsMarkedAsDisabled(node))
                        menu.Items.Add("Activate", null, (_, __) => ChangeState(file, ini => ini.Disabled = false, Changelog.ChangeEvent.Enabled));
                    else
                        menu.Items.Add("Deactivate", null, (_, __) => ChangeState(file, ini => ini.Disabled = true, Changelog.ChangeEvent.Disabled));
                    menu.Items.Add("Delete...", null, (_, __) => DeleteFile(file));
                }
            }
            else
            {
                // Only a top-level node titled RootTitleSilos counts as the silos root. It offers
                // New Silo but not Create or Import.
                bool isSilosRoot = node.Parent == null && node.Text == IniTree.RootTitleSilos;
                // Computed once here and captured by the folder item handlers.
                string folder = GetFolder();
                if (!PersonalizationReadOnly)
                {
                    if (!isSilosRoot)
                        menu.Items.Add("Create Flex Config File...", null, (_, __) => createConfigFile(node));
                    menu.Items.Add(isSilosRoot ? "New Silo..." : "New Folder...", null, (_, __) => NewFolder(folder, isSilosRoot));
                    if (!HideImport && !isSilosRoot)
                        menu.Items.Add("Import...", null, (_, __) => Import(folder));
                }
                // Offered even when personalization is read-only.
                if (directFlexTab)
                    menu.Items.Add("Validate DirectFlex Config Files", null, (_, __) => performDirectFlexValidation(folder));
                // Root nodes, which have no parent, cannot be deleted.
                if (!PersonalizationReadOnly && node.Parent != null)
                    menu.Items.Add("Delete...", null, (_, __) => DeleteFolder(folder));
            }

            // A read-only file node with HideExport set gets no items, and no menu is shown.
            if (menu.Items.Count > 0)
                menu.Show(treeView, location);
        }

        private string GetFolder()
        {
            // A root node has an empty relative path and maps to the tree's root folder itself.
            string root = isInGeneralTree ? settings.GeneralPath : settings.SilosPath;
            string relative = Utilities.GetRelativePath(node);
            return string.IsNullOrEmpty(relative) ? root : Path.Combine(root, relative);
        }

        private void NewFolder(string folder, bool isSilo)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var dialog = new NewFolderForm(folder, isSilo))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                // The new folder is created directly below the clicked folder.
                string newFolder = Path.Combine(folder, dialog.FolderName);
                try
                {
                    Directory.CreateDirectory(newFolder);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error creating folder '{0}':\r\n\r\n{1}", newFolder, ex.Message), "Error creating folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Changelog.LogFolderChange(newFolder, Changelog.ChangeEvent.Created);
                // Rebuilds the tree and selects the new folder (a file that does not exist leaves
                // the deepest existing folder selected).
                removed(Path.Combine(newFolder, Guid.NewGuid().ToString()));
            }
        }

        private void Import(string folder)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var importer = new ImportItem(LockedDown))
            {
                string imported = importer.ImportFlexConfigFile(settings, folder);
                // Null means nothing was imported, and the tree is left untouched.
                if (imported != null)
                    removed(imported);
            }
        }

        private void Export(string file)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var exporter = new ExportItem(LockedDown, ForceFolderExportOnly))
            {
                // Passes whether the file comes from the silos tree rather than the general tree.
                exporter.ExportFlexConfigFile(settings, file, !isInGeneralTree, treeView.ImageList);
            }
        }

        private void ChangeState(string file, Action<IniFile> change, Changelog.ChangeEvent changeEvent)
        {
            // Uses the reload variant of the unsaved-edits check, unlike the other actions.
            if (editPane.HandleDirtyEditPaneWithReload())
                return;

            FileVersionCreator creator = settings.VersionHistory ? new FileVersionCreator(settings.RootPath, file, settings.MaxVersions, true) : null;
            var iniFile = new IniFile(file);
            change(iniFile);
            // If saving fails, no flag file, version, changelog entry or tree update follows.
            if (!iniFile.Save())
                return;
            iniFile.HandleFlagFile();
            creator?.CreateVersion("", false);
            Changelog.LogChange(file, changeEvent);

            // Node marks follow the saved state. Reviving a retired file that is also disabled
            // calls MarkAsRevived and then MarkAsDisabled.
            if (iniFile.MarkedForDeletion)
                IniTree.MarkAsRetired(node);
            else
            {
                if (changeEvent == Changelog.ChangeEvent.Revived)
                    IniTree.MarkAsRevived(node);
                if (iniFile.Disabled)
                    IniTree.MarkAsDisabled(node);
                else if (IniTree.IsMarkedAsDisabled(node))
                    IniTree.MarkAsEnabled(node);
            }

            // Reselects the node so the right pane and its changelog show the new state.
            treeView.SelectedNode = node;
            handleRightPane(node);
            editPane.RefreshChangelog(file);
        }

        private void DeleteFile(string file)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var dialog = new DeleteConfirmationForm(node))
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.Retry)
                {
                    // Retiring goes through ChangeState, which checks for unsaved edits a second
                    // time.
                    ChangeState(file, ini => ini.MarkedForDeletion = true, Changelog.ChangeEvent.Retired);
                }
                else if (result == DialogResult.Yes)
                {
                    try
                    {
                        // Related files, the flag file and the .comments file are removed first;
                        // the config file itself is removed last.
                        foreach (string related in dialog.RelatedFilesToDelete)
                            Utilities.DeleteFile(related);
                        Utilities.DeleteFile(file + Constants.FlagFileExtension);
                        Utilities.DeleteFile(Path.ChangeExtension(file, ".comments"));
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error deleting config file '{0}':\r\n\r\n{1}", file, ex.Message), "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The changelog entry and the tree update come after the try/catch, so they
                    // run whether or not the deletion succeeded.
                    Changelog.LogChange(file, Changelog.ChangeEvent.Deleted);
                    removed(file);
                }
            }
        }

        private void DeleteFolder(string folder)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            // Counts .ini files at every depth. Every file is parsed here to count the retired
            // ones.
            string[] files = Directory.GetFiles(folder, "*.ini", SearchOption.AllDirectories);
            int retired = 0;
            foreach (string file in files)
            {
                if (new IniFile(file).MarkedForDeletion)
                    retired++;
            }

            // A folder with 2 subfolders and 5 files, 2 of them retired, gives the arguments 2, 3
            // and 3; the 1 adds the folder itself.
            using (var dialog = new DeleteConfirmationForm(retired, files.Length - retired, 1 + Directory.GetDirectories(folder, "*", SearchOption.AllDirectories).Length))
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.Retry)
                {
                    // Retire marks only files not yet retired. A file whose save fails is skipped
                    // without a message, and all folders remain.
                    foreach (string file in files)
                    {
                        var iniFile = new IniFile(file);
                        if (!iniFile.MarkedForDeletion)
                        {
                            iniFile.MarkedForDeletion = true;
                            if (iniFile.Save())
                            {
                                iniFile.HandleFlagFile();
                                Changelog.LogChange(file, Changelog.ChangeEvent.Retired);
                            }
                        }
                    }
                    // A path that does not exist leaves the deepest existing folder, this one,
                    // selected after the rebuild.
                    removed(Path.Combine(folder, Guid.NewGuid().ToString()));
                }
                else if (result == DialogResult.Yes)
                {
                    try
                    {
                        // Version history is removed and deletions are logged for each file before
                        // the directory is deleted. If Directory.Delete then throws, those entries
                        // are already written.
                        foreach (string file in files)
                        {
                            if (settings.VersionHistory)
                                FileVersionDeleter.DeleteVersioningHistoryForConfigFile(settings.RootPath, file);
                            Changelog.LogChange(file, Changelog.ChangeEvent.Deleted);
                        }
                        Directory.Delete(folder, true);
                        Changelog.LogFolderChange(folder, Changelog.ChangeEvent.Deleted);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error deleting folder '{0}':\r\n\r\n{1}", folder, ex.Message), "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Runs even after an error, so the tree is rebuilt from whatever remains on
                    // disk.
                    removed(folder);
                }
            }
        }
    }
}

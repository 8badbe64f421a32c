/*
 * Builds and maintains a WinForms TreeView of .ini config files under a general folder and an
 * optional silos folder, loading subfolders only when they are opened. Populate clears the tree,
 * trims the image list back to the built-in icons, adds one or two root nodes and installs a
 * sorter. Each folder node gets a placeholder child holding its path plus a marker tag, and
 * ExpandNode swaps that placeholder for the real contents on demand. File nodes carry their full
 * path as a string Tag, which is how the sorter, the selection helpers and MarkAsRevived tell
 * files from folders. SelectFile walks a path relative to the stored root directories, expanding
 * nodes as it goes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    class IniTree
    {
        class FileAfterDirectorySorter : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                var first = x as TreeNode;
                var second = y as TreeNode;

                // A string Tag marks a file node; folder nodes carry null or the int
                // JustInTimeMarker.
                bool isFirstFile = first.Tag is string;
                bool isSecondFile = second.Tag is string;

                // Top-level nodes put General first and Silos last. For example, General against
                // Silos returns -1 on the first test, and Silos against General returns +1.
                if (first.Parent == null && second.Parent == null)
                {
                    if (first.Text == second.Text) return 0;
                    if (first.Text == RootTitleGeneral) return -1;
                    if (first.Text == RootTitleSilos) return +1;
                    return second.Text == RootTitleGeneral ? +1 : -1;
                }

                // When exactly one node is a file, it sorts after the folder. Two nodes of the
                // same kind fall back to a culture-sensitive text comparison.
                if (isFirstFile ^ isSecondFile) return isFirstFile ? +1 : -1;

                return string.Compare(first.Text, second.Text);
            }
        }

        private readonly TreeView treeView;
        private readonly ImageList imageList;
        /// <summary>
        /// StorePaths stores these with a trailing backslash, so SelectFile can cut the prefix and
        /// be left with a path that has no leading separator.
        /// </summary>
        private string generalDirectory;
        private string silosDirectory;

        public IniTree(TreeView treeView)
        {
            this.treeView = treeView;
            // This is the tree's own image list. Icons loaded from .ico files are appended after
            // the first IconCount built-in images.
            this.imageList = treeView.ImageList;
        }

        /// <summary>
        /// silosDirectory may be null, and then only the General root exists. When isLockedDown is
        /// set, the root tooltips that reveal folder paths are left unset.
        /// </summary>
        public void Populate(string generalDirectory, string silosDirectory, bool isLockedDown)
        {
            StorePaths(generalDirectory, silosDirectory);

            treeView.BeginUpdate();
            treeView.Sorted = true;
            treeView.Nodes.Clear();

            // Drops icons added by earlier GetImageIndex calls. This keeps indices 0 to
            // IconCount-1 as the built-in icons and stops per-file icons from piling up across
            // repopulations.
            while (imageList.Images.Count > IconCount)
                imageList.Images.RemoveAt(IconCount);

            // General lists its top-level .ini files and skips a FlexRepository subfolder, while
            // Silos lists only subfolders.
            TreeNode generalRootNode = PopulateOneLevel(treeView.Nodes, RootTitleGeneral, generalDirectory, true, true);
            if (!isLockedDown)
            {
                generalRootNode.ToolTipText = string.Format("Config files from folder '{0}'", generalDirectory);
            }
            generalRootNode.ImageIndex = generalRootNode.SelectedImageIndex = FlexIcon;

            generalRootNode.Expand();

            if (silosDirectory != null)
            {
                TreeNode silosRootNode = PopulateOneLevel(treeView.Nodes, RootTitleSilos, silosDirectory, false, false);
                if (!isLockedDown)
                {
                    silosRootNode.ToolTipText = string.Format("Config files from folder '{0}'", silosDirectory);
                }
                silosRootNode.ImageIndex = silosRootNode.SelectedImageIndex = FlexIcon;

                silosRootNode.Expand();
            }

            treeView.EndUpdate();

            // Assigning TreeViewNodeSorter makes the control re-sort every node with
            // FileAfterDirectorySorter.
            this.Sort();

            this.treeView.SelectedNode = generalRootNode;
        }

        private void StorePaths(string generalDirectory, string silosDirectory)
        {
            // For example, C:\Cfg becomes C:\Cfg\, while C:\Cfg\ is kept as it is.
            if (!generalDirectory.EndsWith("\\")) generalDirectory += "\\";
            if (silosDirectory != null && !silosDirectory.EndsWith("\\")) silosDirectory += "\\";
            this.generalDirectory = generalDirectory;
            this.silosDirectory = silosDirectory;
        }

        public void Sort()
        {
            treeView.TreeViewNodeSorter = new FileAfterDirectorySorter();
        }

        public static bool IsMarkedAsDisabled(TreeNode node)
        {
            // Disabled and retired nodes both use silver text. The retired state is told apart by
            // its icon, so it is excluded here.
            return node.ForeColor == Color.Silver && !IsMarkedAsRetired(node);
        }

        public static void MarkAsDisabled(TreeNode node)
        {
            node.ForeColor = Color.Silver;
            // MarkAsEnabled strips exactly this suffix, so the two strings must stay identical.
            node.Text += " (INACTIVE)";
        }

        public static void MarkAsEnabled(TreeNode node)
        {
            // The suffix is removed only when present, so enabling a node that is already enabled
            // leaves its text unchanged.
            node.ForeColor = node.TreeView.ForeColor;
            if (node.Text.EndsWith(" (INACTIVE)"))
                node.Text = node.Text.Substring(0, node.Text.Length - " (INACTIVE)".Length);
        }

        public static bool IsMarkedAsRetired(TreeNode node)
        {
            return (node.ImageIndex == MarkedAsRetiredIcon);
        }

        public static void MarkAsRetired(TreeNode node)
        {
            node.ImageIndex = node.SelectedImageIndex = MarkedAsRetiredIcon;

            node.ForeColor = Color.Silver;
        }

        public static void MarkAsRevived(TreeNode node)
        {
            // Recomputes the icon from the file path in Tag. If a matching .ico exists, it is
            // loaded again and appended to the image list.
            node.ImageIndex = node.SelectedImageIndex = GetImageIndex(node.TreeView.ImageList, node.Tag as string);

            node.ForeColor = node.TreeView.ForeColor;
        }


        private TreeNode PopulateOneLevel(TreeNodeCollection nodes, string title, string directory, bool showFiles, bool checkForFlexRepository)
        {
            TreeNode rootNode = AddFolder(nodes, title);
            PopulateOneLevel(rootNode, directory, showFiles, checkForFlexRepository);
            return rootNode;
        }

        /// <summary>
        /// Adds .ini file nodes when showFiles is set, then one lazily filled folder node per
        /// subdirectory. Any exception, such as an unreadable directory, ends the listing quietly
        /// and keeps the nodes already added. The previous cursor is restored in every case.
        /// </summary>
        private void PopulateOneLevel(TreeNode rootNode, string directory, bool showFiles, bool checkForFlexRepository)
        {
            DirectoryInfo di = new DirectoryInfo(directory);

            Cursor previousCursor = treeView.Cursor;
            try
            {
                treeView.Cursor = Cursors.WaitCursor;

                if (showFiles)
                {
                    List<TreeNode> lstNodes = new List<TreeNode>();
                    FileInfo[] files = di.GetFiles("*.ini");
                    foreach (FileInfo fileInfo in files)
                    {
                        TreeNode node = CreateNode(fileInfo);
                        if (node != null)
                            lstNodes.Add(node);
                    }
                    // Nodes are added in one batch. CreateNode returns null for files to leave
                    // out, and those are skipped.
                    rootNode.Nodes.AddRange(lstNodes.ToArray());
                }

                DirectoryInfo[] dirs = di.GetDirectories();
                foreach (DirectoryInfo dirInfo in dirs)
                {
                    // The name match ignores case. Clearing the flag means only the first such
                    // folder at this level is skipped, and ExpandNode passes false, so deeper
                    // folders with this name are shown.
                    if (checkForFlexRepository && String.Compare(dirInfo.Name, "FlexRepository", true) == 0)
                    {
                        checkForFlexRepository = false; // exclude legacy per-user repositories from tree
                        continue;
                    }

                    TreeNode folderNode = AddFolder(rootNode.Nodes, dirInfo.Name);
                    // The placeholder's text is the directory's full path, which ExpandNode reads
                    // back; having a child also gives the node an expand button.
                    folderNode.Nodes.Add(dirInfo.FullName);
                    folderNode.Tag = JustInTimeMarker;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                treeView.Cursor = previousCursor;
            }
        }

        public void ExpandNode(TreeNode rootNode)
        {
            // The marker is cleared before repopulating, so a second call does nothing. Lazily
            // expanded levels always show files and never skip FlexRepository.
            if (NodeIsNotYetJitExpanded(rootNode))
            {
                string directory = rootNode.Nodes[0].Text;
                rootNode.Nodes.Clear();
                rootNode.Tag = null;
                PopulateOneLevel(rootNode, directory, true, false);
            }
        }

        public static bool NodeIsNotYetJitExpanded(TreeNode node)
        {
            // Casting to int? yields null for string or null Tags, so only the marker value
            // matches.
            return (node.Tag as int?) == JustInTimeMarker;
        }

        private const int JustInTimeMarker = 1192296514; // some random value

        /// <summary>
        /// Number of built-in images at the start of the image list, which the index constants
        /// below point into.
        /// </summary>
        private static int IconCount = 5;

        public const string RootTitleGeneral = "General";
        public const string RootTitleSilos = "Silos";

        const int FlexIcon = 0;
        const int FolderIcon = 1;
        const int DefaultIcon = 2;
        public const int SiloIcon = 3;
        const int MarkedAsRetiredIcon = 4;

        /// <summary>
        /// Returns null for Explorer desktop.ini files and for any file IniFile fails to load. When
        /// the file defines a Title, that title becomes the node text and the file name moves to
        /// the tooltip.
        /// </summary>
        private TreeNode CreateNode(FileInfo fileInfo)
        {
            if (Utilities.IsFileExplorerDesktopIniFile(fileInfo))
                return null;

            string title = Path.GetFileNameWithoutExtension(fileInfo.Name);
            string tooltip = null;
            bool disabled = false;
            bool markedAsRetired = false;

            try
            {
                IniFile ini = new IniFile(fileInfo.FullName, (List<string>)null);

                disabled = ini.Disabled;
                // Disabled takes precedence: a file that is both disabled and marked for deletion
                // is shown only as disabled.
                markedAsRetired = !disabled && ini.MarkedForDeletion;

                string titleText = ini.Title;
                if (titleText == null)
                {
                    titleText = title;
                }
                else
                {
                    tooltip = title;
                    title = titleText;
                }
            }
            catch (System.Exception)
            { //not a FlexConfig file
                return null;
            }

            // Retired nodes skip the icon lookup because MarkAsRetired overwrites the image index
            // anyway.
            int nodeImageIndex = markedAsRetired ? DefaultIcon : GetImageIndex(imageList, fileInfo.FullName);

            var node = new TreeNode(title)
            {
                Tag = fileInfo.FullName,
                ImageIndex = nodeImageIndex,
                SelectedImageIndex = nodeImageIndex,
                ToolTipText = tooltip,
                Name = fileInfo.Name // needed by TreeNodeCollection.Find()
            };

            if (disabled)
                MarkAsDisabled(node);
            else if (markedAsRetired)
                MarkAsRetired(node);

            return node;
        }

        /// <summary>
        /// Looks for an .ico file with the same base name, e.g. C:\Cfg\Word.ini gives
        /// C:\Cfg\Word.ico. If found, it is appended to the list and its new index returned; a
        /// missing or unreadable icon yields DefaultIcon. Each call appends another image, even for
        /// a file seen before.
        /// </summary>
        private static int GetImageIndex(ImageList imageList, string configFileName)
        {
            int imageIndex = DefaultIcon; // default icon
            string iconFileName = Path.ChangeExtension(configFileName, ".ico");
            if (File.Exists(iconFileName))
            {
                try
                {
                    using (Icon icon = new Icon(iconFileName))
                        imageList.Images.Add(icon);

                    imageIndex = (imageList.Images.Count - 1);
                }
                catch (System.Exception)
                {
                    // ignore corrupt icon file; use default icon
                }
            }
            return imageIndex;
        }

        public bool SelectFile(string fileName)
        {
            // Uses a case-insensitive prefix test against the stored root. The remainder, e.g.
            // Office\Word.ini, is then walked from the matching root node.
            if (fileName.StartsWith(generalDirectory, StringComparison.InvariantCultureIgnoreCase))
                return SelectFile(fileName.Substring(generalDirectory.Length), treeView.Nodes[0]);

            // The Silos root is Nodes[1] only when both roots exist.
            if (silosDirectory != null && treeView.Nodes.Count == 2 && fileName.StartsWith(silosDirectory, StringComparison.InvariantCultureIgnoreCase))
                return SelectFile(fileName.Substring(silosDirectory.Length), treeView.Nodes[1]);

            return false;
        }

        /// <summary>
        /// Each segment is matched against node Name, which is the file name with extension for
        /// files and the folder name for folders. Lazy folders are expanded first. If a segment is
        /// missing, the deepest match stays selected and false is returned. If a match is
        /// ambiguous, false is returned and the last unique match stays selected.
        /// </summary>
        private bool SelectFile(string relativeName, TreeNode node)
        {
            foreach (var part in relativeName.Split('\\'))
            {
                ExpandNode(node);
                TreeNode[] found = node.Nodes.Find(part, false);
                if (found.Length == 0)
                {
                    treeView.SelectedNode = node;
                    return false;
                }
                if (found.Length > 1)
                {
                    return false;
                }
                treeView.SelectedNode = node = found[0];
            }

            return true;
        }

        public string GetRelativePathForSelectedItem()
        {
            string relativePath = String.Empty;

            TreeNode node = treeView.SelectedNode;
            if (node != null)
            {
                // For a file node, the path of its containing folder is returned.
                if (node.Tag is string)
                    node = node.Parent;

                relativePath = Utilities.GetRelativePath(node);
            }

            return relativePath;
        }

        public bool HasSelection()
        {
            return (treeView.SelectedNode != null);
        }

        public bool IsSelectedItemInGeneralTree()
        {
            return IsInGeneralTree(treeView.SelectedNode);
        }

        public static bool IsInGeneralTree(TreeNode node)
        {
            // Climbs to the root node. A null node would throw here, so
            // IsSelectedItemInGeneralTree needs a selection.
            for (; node.Parent != null; node = node.Parent)
            { }

            return (node.Text == IniTree.RootTitleGeneral);
        }


        public static TreeNode AddFolder(TreeNodeCollection nodes, string title)
        {
            TreeNode folderNode = nodes.Add(title);
            folderNode.Name = title; // make searchable by find any node

            // Only direct children of the Silos root get the silo icon. Root nodes get the folder
            // icon, which Populate then replaces with FlexIcon.
            if (folderNode.Parent != null && folderNode.Parent.Text == RootTitleSilos)
                folderNode.ImageIndex = folderNode.SelectedImageIndex = SiloIcon;
            else
                folderNode.ImageIndex = folderNode.SelectedImageIndex = FolderIcon;

            return folderNode;
        }

        public static ImageList CopyDefaultImages(ImageList source)
        {
            // Copies clones of up to IconCount leading images into a fresh 32-bit list.
            ImageList list = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

            for (int i = 0; i < IconCount && i < source.Images.Count; ++i)
                list.Images.Add(source.Images[i].Clone() as Image);

            return list;
        }

        public static TreeNode AddFolder(TreeNode parentNode, string title, string folder)
        {
            // Creates a folder node that fills lazily, built the same way PopulateOneLevel builds
            // one, with the folder path held in its placeholder child.
            TreeNode folderNode = AddFolder(parentNode.Nodes, title);

            folderNode.Nodes.Add(folder);
            folderNode.Tag = JustInTimeMarker;

            return folderNode;
        }
    }
}

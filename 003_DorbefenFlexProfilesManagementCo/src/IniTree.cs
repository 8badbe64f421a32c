/*
 * Builds and maintains a WinForms tree of .ini config files from a general folder and an optional
 * silos folder. Populate stores normalised root paths, clears the tree and any per-file icons,
 * then fills each root one level deep. Each subfolder gets a placeholder child holding its full
 * path and an int marker in Tag; ExpandNode later swaps that placeholder for the folder's real
 * contents. File nodes carry their full path as a string Tag, which the sorter,
 * GetRelativePathForSelectedItem and the marker check use to tell files from folders. Static
 * helpers record disabled and retired states through colour, a text suffix and the icon index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    class IniTree
    {
        public const string RootTitleGeneral = "General";
        public const string RootTitleSilos = "Silos";
        /// <summary>
        /// Tag set to this int marks a folder whose contents have not been loaded yet. A string Tag
        /// means a file node; a null Tag means a root or an already expanded folder.
        /// </summary>
        const int JustInTimeMarker = 1192296514;
        const int FlexIcon = 0;
        const int FolderIcon = 1;
        const int DefaultIcon = 2;
        public const int SiloIcon = 3;
        const int MarkedAsRetiredIcon = 4;
        /// <summary>
        /// Images at this index and above are per-file icons added by GetImageIndex. Populate
        /// removes them, and CopyDefaultImages copies only the ones below.
        /// </summary>
        static int IconCount = 5;

        readonly TreeView treeView;
        readonly ImageList imageList;
        string generalDirectory, silosDirectory;

        public IniTree(TreeView treeView)
        {
            this.treeView = treeView;
            // The image list is taken once from the tree, so the tree's ImageList must be set
            // before construction. Per-file icons are appended to this same list.
            imageList = treeView.ImageList;
        }

        public void Populate(string generalDirectory, string silosDirectory, bool isLockedDown)
        {
            StorePaths(generalDirectory, silosDirectory);

            treeView.BeginUpdate();
            treeView.Sorted = true;
            treeView.Nodes.Clear();
            // Drops the per-file icons from the previous population so the list does not grow with
            // each call, while the five default images at the start stay.
            while (imageList.Images.Count > IconCount)
                imageList.Images.RemoveAt(IconCount);

            // The general root lists files and skips the first subfolder named as in
            // PopulateOneLevel's comparison. The silos root lists only subfolders at its top
            // level.
            var generalConfigRoot = PopulateOneLevel(treeView.Nodes, RootTitleGeneral, generalDirectory, true, true);
            if (!isLockedDown)
                generalConfigRoot.ToolTipText = $"Config files from folder '{generalDirectory}'";
            generalConfigRoot.ImageIndex = generalConfigRoot.SelectedImageIndex = FlexIcon;
            generalConfigRoot.Expand();

            if (silosDirectory != null)
            {
                // Subfolders of the silos folder are created through AddFolder under the Silos
                // root, which gives them SiloIcon instead of FolderIcon.
                var silosConfigRoot = PopulateOneLevel(treeView.Nodes, RootTitleSilos, silosDirectory, false, false);
                if (!isLockedDown)
                    silosConfigRoot.ToolTipText = $"Config files from folder '{silosDirectory}'";
                silosConfigRoot.ImageIndex = silosConfigRoot.SelectedImageIndex = FlexIcon;
                silosConfigRoot.Expand();
            }

            treeView.EndUpdate();
            // Sorting runs after EndUpdate, so General ends up first. SelectFile relies on that
            // when it uses Nodes[0] and Nodes[1].
            Sort();

            treeView.SelectedNode = generalConfigRoot;
        }

        /// <summary>
        /// The trailing separator makes SelectFile's prefix test stop at a folder boundary and
        /// leaves no leading separator. For example, "C:\cfg" is stored as "C:\cfg\", so
        /// "C:\cfg\A\b.ini" becomes "A\b.ini", while "C:\cfg2\x.ini" does not match.
        /// </summary>
        void StorePaths(string generalDirectory, string silosDirectory)
        {
            // Full paths, the form of the file nodes' paths (FileInfo.FullName).
            generalDirectory = Path.GetFullPath(generalDirectory);
            silosDirectory = silosDirectory == null ? null : Path.GetFullPath(silosDirectory);
            if (!generalDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                generalDirectory += Path.DirectorySeparatorChar;
            if (silosDirectory != null && !silosDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                silosDirectory += Path.DirectorySeparatorChar;
            this.generalDirectory = generalDirectory;
            this.silosDirectory = silosDirectory;
        }

        /// <summary>
        /// Each call assigns a fresh comparer, and assigning TreeViewNodeSorter makes the TreeView
        /// re-sort all of its nodes.
        /// </summary>
        public void Sort()
        {
            treeView.TreeViewNodeSorter = new FileAfterDirectorySorter();
        }

        /// <summary>
        /// Top-level nodes put General first and Silos last. Among siblings below the roots,
        /// folders come before files, and ties are broken by a culture-sensitive comparison of
        /// display text. For example, folder "Zeta" sorts before file "alpha".
        /// </summary>
        class FileAfterDirectorySorter : IComparer
        {
            public int Compare(object x, object y)
            {
                TreeNode a = x as TreeNode;
                TreeNode b = y as TreeNode;

                // Only file nodes hold a string Tag; folders hold null or the int marker.
                bool aIsFile = a.Tag is string;
                bool bIsFile = b.Tag is string;

                if (a.Parent == null && b.Parent == null)
                {
                    if (a.Text == b.Text)
                        return 0;

                    if (a.Text == RootTitleGeneral)
                        return -1;

                    if (a.Text == RootTitleSilos)
                        return 1;

                    if (b.Text == RootTitleGeneral)
                        return 1;

                    return -1;
                }

                // True when exactly one of the pair is a file. The folder then sorts first.
                if (aIsFile ^ bIsFile)
                {
                    if (!aIsFile)
                        return -1;
                    else
                        return 1;
                }

                return String.Compare(a.Text, b.Text);
            }
        }

        public static bool IsMarkedAsDisabled(TreeNode node)
        {
            // Retired nodes are also drawn in Silver, so the icon check keeps them from counting
            // as disabled.
            return node.ForeColor == Color.Silver && !IsMarkedAsRetired(node);
        }

        public static void MarkAsDisabled(TreeNode node)
        {
            node.ForeColor = Color.Silver;
            // The suffix is part of the display text, which is why MarkAsEnabled strips it again
            // by its exact length.
            node.Text += " (INACTIVE)";
        }

        public static void MarkAsEnabled(TreeNode node)
        {
            node.ForeColor = node.TreeView.ForeColor;
            if (node.Text.EndsWith(" (INACTIVE)"))
                node.Text = node.Text.Substring(0, node.Text.Length - " (INACTIVE)".Length);
        }

        public static bool IsMarkedAsRetired(TreeNode node)
        {
            // The retired state is stored only in the icon index. Resetting the icon through any
            // other path also clears it.
            return node.ImageIndex == MarkedAsRetiredIcon;
        }

        public static void MarkAsRetired(TreeNode node)
        {
            node.ImageIndex = node.SelectedImageIndex = MarkedAsRetiredIcon;
            node.ForeColor = Color.Silver;
        }

        public static void MarkAsRevived(TreeNode node)
        {
            // The icon is recomputed from the file path in Tag. If Tag is not a string, the path
            // is null, File.Exists fails and DefaultIcon is used.
            node.ImageIndex = node.SelectedImageIndex = GetImageIndex(node.TreeView.ImageList, node.Tag as string);
            node.ForeColor = node.TreeView.ForeColor;
        }

        TreeNode PopulateOneLevel(TreeNodeCollection nodes, string title, string directory, bool showFiles, bool checkForFlexRepository)
        {
            TreeNode rootNode = AddFolder(nodes, title);
            PopulateOneLevel(rootNode, directory, showFiles, checkForFlexRepository);
            return rootNode;
        }

        /// <summary>
        /// Adds *.ini file nodes first (only when showFiles), then one lazy folder node per
        /// subfolder. Any exception, such as a missing or unreadable folder, is swallowed. Nodes
        /// added before the failure stay, and the saved cursor is restored in finally.
        /// </summary>
        void PopulateOneLevel(TreeNode rootNode, string directory, bool showFiles, bool checkForFlexRepository)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            Cursor savedCursor = treeView.Cursor;
            try
            {
                treeView.Cursor = Cursors.WaitCursor;

                if (showFiles)
                {
                    List<TreeNode> fileNodes = new List<TreeNode>();

                    FileInfo[] fileInfos = directoryInfo.GetFiles("*.ini");
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        TreeNode node = CreateNode(fileInfo);
                        if (node != null)
                            fileNodes.Add(node);
                    }
                    rootNode.Nodes.AddRange(fileNodes.ToArray());
                }
                
                DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
                foreach (DirectoryInfo d in directoryInfos)
                {
                    // The name test is case-insensitive. Clearing the flag after the first match
                    // stops later subfolders from being compared.
                    if (checkForFlexRepository && string.Compare(d.Name, "FlexRepository", true) == 0)
                    {
                        checkForFlexRepository = false; // skip the FlexRepository folder
                    }
                    else
                    {
                        TreeNode node = AddFolder(rootNode.Nodes, d.Name);
                        // The placeholder's text is the folder's full path. ExpandNode reads it
                        // back as the directory to load.
                        node.Nodes.Add(d.FullName);     // Add the folder path as a placeholder child
                        node.Tag = JustInTimeMarker;    //  to be able to show the +
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                treeView.Cursor = savedCursor;
            }
        }

        /// <summary>
        /// Acts only on folders still carrying the marker. Clearing Tag makes repeated calls do
        /// nothing. The reload shows files and does not skip the repository folder at deeper
        /// levels.
        /// </summary>
        public void ExpandNode(TreeNode rootNode)
        {
            if (NodeIsNotYetJitExpanded(rootNode))
            {
                string oldValue = rootNode.Nodes[0].Text;
                rootNode.Nodes.Clear();
                rootNode.Tag = null;
                PopulateOneLevel(rootNode, oldValue, true, false);
            }
        }

        public static bool NodeIsNotYetJitExpanded(TreeNode node)
        {
            // A null or string Tag converts to a null int?, so the comparison is false for roots,
            // expanded folders and files.
            return node.Tag as int? == JustInTimeMarker;
        }

        /// <summary>
        /// Returns null for the Explorer desktop.ini and for any file IniFile fails to read, so
        /// those files get no node. The display text is the config Title, or the file name without
        /// extension when Title is null. When a title is present, the file name becomes the
        /// tooltip: "Word.ini" titled "Word settings" shows "Word settings" with tooltip "Word".
        /// Name keeps the full file name, which SelectFile matches.
        /// </summary>
        TreeNode CreateNode(FileInfo fileInfo)
        {
            if (Utilities.IsFileExplorerDesktopIniFile(fileInfo)) // this is windows own desktop.ini and not one of our
                return null;                                      //  config files

            string name = Path.GetFileNameWithoutExtension(fileInfo.Name);
            bool isDisabled = false;
            bool isMarkedForDeletion = false;

            string config;
            string comment = null;
            try
            {
                IniFile config1 = new IniFile(fileInfo.FullName, null);
                isDisabled = config1.Disabled;
                // The disabled state wins: a disabled file is never also treated as marked for
                // deletion.
                isMarkedForDeletion = !isDisabled && config1.MarkedForDeletion;
                config = config1.Title;

                if (config == null)
                    config = name;
                else
                    comment = name;
            }
            catch (Exception)
            {
                return null;
            }

            // Files marked for deletion skip loading a custom icon, because MarkAsRetired replaces
            // the index anyway.
            int index = isMarkedForDeletion ? DefaultIcon : GetImageIndex(imageList, fileInfo.FullName);
            TreeNode node = new TreeNode(config) { Tag = fileInfo.FullName, ImageIndex = index, SelectedImageIndex = index, ToolTipText = comment, Name = fileInfo.Name };
            if (isDisabled)
                MarkAsDisabled(node);
            else if (isMarkedForDeletion)
                MarkAsRetired(node);
            return node;
        }

        /// <summary>
        /// Looks for an icon next to the config with the same base name, for example
        /// "C:\cfg\Word.ini" gives "C:\cfg\Word.ico". The icon is appended to the list and its new
        /// last index is returned. A missing or unreadable icon yields DefaultIcon.
        /// </summary>
        private static int GetImageIndex(ImageList imageList, string configFileName)
        {
            int index = DefaultIcon;
            string iconFile = Path.ChangeExtension(configFileName, ".ico");
            if (File.Exists(iconFile))
            {
                try
                {
                    using (var icon = new Icon(iconFile))
                    {
                        imageList.Images.Add(icon);
                    }
                    index = imageList.Images.Count - 1;
                }
                catch (Exception)
                {
                    // ignore exception, use default icon instead
                }
            }
            return index;
        }

        public bool SelectFile(string fileName)
        {
            fileName = Path.GetFullPath(fileName);
            // Prefix tests are case-insensitive against the stored paths, which end in a
            // separator. The silos root is searched only when both roots exist.
            if (fileName.StartsWith(generalDirectory, StringComparison.InvariantCultureIgnoreCase))
            {
                return SelectFile(fileName.Substring(generalDirectory.Length), treeView.Nodes[0]);
            }
            if (silosDirectory != null &&
                treeView.Nodes.Count == 2 &&
                fileName.StartsWith(silosDirectory, StringComparison.InvariantCultureIgnoreCase))
            {
                return SelectFile(fileName.Substring(silosDirectory.Length), treeView.Nodes[1]);
            }
            return false;
        }

        /// <summary>
        /// Splits on backslash and the platform separator, then walks one segment per level by node
        /// Name, expanding each level first. For "A\b.ini" it expands the root, finds "A", expands
        /// "A", then finds "b.ini". If a segment is missing, the deepest node reached stays
        /// selected and the result is false. If a segment matches more than one node, the result is
        /// false.
        /// </summary>
        bool SelectFile(string relativeName, TreeNode node)
        {
            string[] subs = relativeName.Split('\\', Path.DirectorySeparatorChar);
            foreach (string sub in subs)
            {
                ExpandNode(node);
                TreeNode[] nodes = node.Nodes.Find(sub, false);
                if (nodes.Length == 0)
                {
                    treeView.SelectedNode = node;
                    return false;
                }
                if (nodes.Length > 1)
                    return false;
                treeView.SelectedNode = node = nodes[0];
            }
            return true;
        }

        /// <summary>
        /// For a selected file, the relative path of its parent folder is returned. With nothing
        /// selected, the result is an empty string.
        /// </summary>
        public string GetRelativePathForSelectedItem()
        {
            string relativeName = string.Empty;

            TreeNode node = treeView.SelectedNode;
            if (node != null)
            {
                if (node.Tag is string)
                    node = node.Parent;

                relativeName = Utilities.GetRelativePath(node);
            }
            return relativeName;
        }

        public bool HasSelection()
        {
            return treeView.SelectedNode != null;
        }

        public bool IsSelectedItemInGeneralTree()
        {
            return IsInGeneralTree(treeView.SelectedNode);
        }

        public static bool IsInGeneralTree(TreeNode node)
        {
            while (node.Parent != null)
                node = node.Parent;

            return node.Text == RootTitleGeneral;
        }

        /// <summary>
        /// Name equals the title so that SelectFile's Find can locate folders. Direct children of
        /// the Silos root get SiloIcon. Roots have no parent here and get FolderIcon, which
        /// Populate then replaces.
        /// </summary>
        public static TreeNode AddFolder(TreeNodeCollection nodes, string title)
        {
            TreeNode node = nodes.Add(title);
            node.Name = title;
            if (node.Parent != null && node.Parent.Text == RootTitleSilos)
            {
                node.ImageIndex = node.SelectedImageIndex = SiloIcon;
            } 
            else
            {
                node.ImageIndex = node.SelectedImageIndex = FolderIcon;
            }
            return node;
        }

        /// <summary>
        /// Copies at most the five default images, cloning each one into a new 32-bit list. A
        /// source with fewer images yields a shorter list.
        /// </summary>
        public static ImageList CopyDefaultImages(ImageList source)
        {
            ImageList imageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };
            for (int i = 0; i < IconCount && i < source.Images.Count; i++)
                imageList.Images.Add((Image)source.Images[i].Clone());
            return imageList;
        }

        /// <summary>
        /// Produces the same lazy shape as PopulateOneLevel's subfolders: a placeholder child with
        /// the folder path plus the marker Tag, so ExpandNode can fill it later.
        /// </summary>
        public static TreeNode AddFolder(TreeNode parentNode, string title, string folder)
        {
            TreeNode node = AddFolder(parentNode.Nodes, title);
            node.Nodes.Add(folder);
            node.Tag = JustInTimeMarker;
            return node;
        }
    }
}

/*
 * Shows the General and Silos config folders as a tree built by IniTree and lets the user pick a
 * config file or, in export mode, a folder, then returns the choice as root-relative and absolute
 * paths. Callers set IsExport, InitialPath and FromSilo before showing the form. The tree is
 * filled only in the Shown handler, which then opens InitialPath segment by segment. OK climbs
 * from the selected node to its root, and the root's text decides FromSilo and which base path the
 * absolute folder is built on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Browses the General and Silos config folders, as the personalization tree shows them, for a
    /// Flex config file or, for an export, a folder. Paths are returned relative to the root
    /// they were chosen in (below Silos they start with the silo), joined with '\'.
    /// </summary>
    internal class FlexConfigFileBrowseDialog : KryptonForm
    {
        private readonly string generalPath;
        private readonly string silosPath;
        private readonly IniTree iniTree;

        private KryptonPanel kryptonPanel1;
        private KryptonLabel labelHeading;
        private TreeView treeView;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        /// <summary>
        /// Browses the folders of the current environment for a config file.
        /// </summary>
        public FlexConfigFileBrowseDialog(string title, TreeView iniTreeView)
            : this(title, MainForm.Settings.GeneralPath, MainForm.Settings.SilosPath, iniTreeView?.ImageList)
        {
        }

        public FlexConfigFileBrowseDialog(string title, string generalPath, string silosPath, ImageList imageList)
        {
            this.generalPath = generalPath;
            this.silosPath = silosPath;

            InitializeComponent();
            DPIHelper.Initialize(this);

            Text = title;
            // The tree gets an image list built from the given one, or an empty list when none is
            // passed; the first constructor passes null when its tree view is null.
            treeView.ImageList = imageList != null ? IniTree.CopyDefaultImages(imageList) : new ImageList();
            iniTree = new IniTree(treeView);

            // Every expansion goes through IniTree.ExpandNode, which SelectInitialPath also calls
            // before it searches a node's children.
            treeView.BeforeExpand += (_, e) => iniTree.ExpandNode(e.Node);
            // OK is enabled only when the node's kind matches the mode: with IsExport false a
            // string-tagged node gives false != true, which enables it; with IsExport true the
            // same node gives true != true, which disables it.
            treeView.AfterSelect += (_, __) => btnOK.Enabled = treeView.SelectedNode != null && (IsExport != treeView.SelectedNode.Tag is string);
            treeView.NodeMouseDoubleClick += (_, e) =>
            {
                // In export mode this never confirms, because OK is enabled there only for nodes
                // whose Tag is not a string.
                if (btnOK.Enabled && e.Node.Tag is string)
                {
                    btnOK_Click(null, null);
                }
            };

            // Populating here, not in the constructor, means IsExport, InitialPath and FromSilo
            // set after construction are honoured.
            Shown += (_, __) =>
            {
                labelHeading.Text = IsExport ? "Select a folder:" : "Select a Flex config file:";
                iniTree.Populate(generalPath, silosPath, false);
                SelectInitialPath();
            };
        }

        /// <summary>
        /// Set to choose a folder rather than a config file.
        /// </summary>
        public bool IsExport { private get; set; }

        /// <summary>
        /// Folder to select first, relative to the root that FromSilo names.
        /// </summary>
        public string InitialPath { private get; set; }

        /// <summary>
        /// Whether the choice was made under Silos; when set before showing, where InitialPath is.
        /// </summary>
        public bool FromSilo { get; set; }

        /// <summary>
        /// The chosen config file, e.g. "Office\Word.ini" or "Silo1\Office\Word.ini".
        /// </summary>
        public string ConfigFile { get; private set; }

        /// <summary>
        /// The chosen folder, relative to its root.
        /// </summary>
        public string ConfigFileFolder { get; private set; }

        public string AbsoluteConfigFileFolder { get; private set; }

        private void SelectInitialPath()
        {
            // The second root is the Silos root; with fewer than two roots the first is used
            // whatever FromSilo says.
            TreeNode node = FromSilo && treeView.Nodes.Count > 1 ? treeView.Nodes[1] : treeView.Nodes[0];
            treeView.SelectedNode = node;
            // Segments may be split by either separator and empty ones are dropped, so
            // "Office//Word" opens Office, then Word. The walk stops at the first name that does
            // not match exactly one child, leaving the deepest match selected.
            foreach (string name in (InitialPath ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Children must be loaded before Find can see them.
                iniTree.ExpandNode(node);
                TreeNode[] found = node.Nodes.Find(name, false);
                if (found.Length != 1)
                {
                    break;
                }
                treeView.SelectedNode = node = found[0];
            }
            treeView.SelectedNode?.EnsureVisible();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            TreeNode node = treeView.SelectedNode;
            var names = new List<string>();
            // Prepending each Name while climbing gives root-relative order without the root
            // itself, e.g. Silos > Silo1 > Office > Word.ini yields Silo1, Office, Word.ini; the
            // loop leaves node on the root.
            for (; node.Parent != null; node = node.Parent)
            {
                names.Insert(0, node.Name);
            }
            // This overwrites any FromSilo value the caller set before showing.
            FromSilo = node.Text == IniTree.RootTitleSilos;

            if (IsExport)
            {
                ConfigFileFolder = string.Join("\\", names);
                // Folds Path.Combine over the names starting from the root's path, e.g.
                // silosPath\Silo1\Office.
                AbsoluteConfigFileFolder = names.Aggregate(FromSilo ? silosPath : generalPath, Path.Combine);
            }
            else
            {
                ConfigFile = string.Join("\\", names);
                // Drops the file name, so the example gives "Silo1\Office"; a file directly under
                // a root gives an empty folder and the bare root path.
                ConfigFileFolder = string.Join("\\", names.Take(names.Count - 1));
                AbsoluteConfigFileFolder = names.Take(names.Count - 1).Aggregate(FromSilo ? silosPath : generalPath, Path.Combine);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            kryptonPanel1 = new KryptonPanel();
            labelHeading = new KryptonLabel();
            treeView = new TreeView();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(labelHeading);
            kryptonPanel1.Controls.Add(treeView);
            kryptonPanel1.Controls.Add(btnOK);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // labelHeading
            // 
            labelHeading.LabelStyle = LabelStyle.NormalControl;
            labelHeading.Location = new System.Drawing.Point(8, 12);
            labelHeading.Name = "labelHeading";
            labelHeading.Size = new System.Drawing.Size(360, 20);
            // 
            // treeView
            // 
            treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeView.HideSelection = false;
            treeView.Location = new System.Drawing.Point(12, 35);
            treeView.Name = "treeView";
            treeView.Size = new System.Drawing.Size(360, 268);
            treeView.TabIndex = 0;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Enabled = false;
            btnOK.Location = new System.Drawing.Point(186, 309);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "&OK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(282, 309);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&Cancel";
            // 
            // FlexConfigFileBrowseDialog
            // 
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 346);
            Controls.Add(kryptonPanel1);
            MinimizeBox = false;
            Name = "FlexConfigFileBrowseDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

/*
 * Logging on runs inside a TemplateDownloadStatusForm, which passes in an update callback; when
 * that callback returns false, the remaining steps are skipped. The templates that come back fill
 * a tree built from their slash-separated categories. Checking nodes turns the Save button on or
 * off. Save gives the checked templates to a TemplateCopyStatusForm, which downloads each one and
 * asks what to do with files that already exist. The MarketplaceClient is created at the first
 * log-on, reused after that and disposed with the form. FirstSavedTemplate and CreatedFolder
 * decide whether the form closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Renvivan.DEM.TemplateDownload;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Downloads configuration templates from the Marketplace into a folder of the personalization
    /// tree: log on, check templates in the category tree, save. Each template becomes a Flex
    /// config file in its category's folder below the target folder.
    /// </summary>
    public class TemplateDownloadForm : KryptonForm
    {
        /// <summary>
        /// Root of every target path; each template's category path and file name are appended to
        /// it.
        /// </summary>
        private readonly string path;
        /// <summary>
        /// Stays null until the first log-on. Save can only run after a log-on has filled and
        /// enabled the tree, so by then this is set.
        /// </summary>
        private MarketplaceClient client;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelUserName;
        private KryptonTextBox textUserName;
        private KryptonLabel labelPassword;
        private KryptonTextBox textPassword;
        private KryptonButton btnLogOn;
        private TreeView treeTemplates;
        private KryptonLabel labelDescription;
        private KryptonButton btnSave;
        private KryptonButton btnCancel;

        public TemplateDownloadForm(string path, Settings settings, ImageList treeImageList)
        {
            this.path = path;

            InitializeComponent();
            DPIHelper.Initialize(this);

            // Template nodes use image index 0 and category nodes use index 1.
            treeTemplates.ImageList = IniTree.CopyDefaultImages(treeImageList);
            // Trailing separators are trimmed so that a path such as "C:\Share\Apps\" gives "Apps"
            // in the title rather than an empty name.
            Text = string.Format("Download Configuration Templates to '{0}'", Path.GetFileName(path.TrimEnd('\\', '/')));
        }

        /// <summary>
        /// The first template file saved, or null.
        /// </summary>
        public string FirstSavedTemplate { get; private set; }

        /// <summary>
        /// The first category folder created, or null.
        /// </summary>
        public string CreatedFolder { get; private set; }

        /// <summary>
        /// Shows text (and the messages of the exception's inner exceptions) in rtb; returns how
        /// many pixels the box must grow to show it all.
        /// </summary>
        public static int RenderErrorMessage(RichTextBoxEx rtb, string text, Exception exception)
        {
            // Appends the messages of the inner exceptions only; the outer exception's own message
            // is not added. For an exception wrapping A, which wraps B, the result is text, then
            // A, then B, each on its own line.
            for (Exception inner = exception?.InnerException; inner != null; inner = inner.InnerException)
            {
                text += Environment.NewLine + inner.Message;
            }
            rtb.Text = text;
            // Measures the text wrapped to the client width less 6 pixels, with no height limit.
            // If the text needs 52 pixels and the box is 40 high, 52 + 6 − 40 = 18 is returned; a
            // result below zero becomes 0.
            Size size = TextRenderer.MeasureText(text, rtb.Font, new Size(rtb.ClientSize.Width - 6, int.MaxValue), TextFormatFlags.WordBreak);
            return Math.Max(0, size.Height + 6 - rtb.ClientSize.Height);
        }

        private void btnLogOn_Click(object sender, EventArgs e)
        {
            // Set only inside the work delegate, so it stays null when the work stops before the
            // last step.
            IList<MarketplaceTemplate> templates = null;
            // The text box values are copied into locals before the status dialog runs the work
            // delegate.
            string userName = textUserName.Text, password = textPassword.Text;
            using (var status = new TemplateDownloadStatusForm(update =>
            {
                if (!update("Connecting to the Marketplace…")) return;
                if (client == null) client = new MarketplaceClient();
                if (!update("Logging on…")) return;
                client.LogOn(userName, password);
                if (!update("Retrieving templates…")) return;
                templates = client.GetTemplates();
            }))
            {
                // A failed or stopped log-on leaves the current tree as it is.
                if (status.ShowDialog(this) != DialogResult.OK || templates == null)
                {
                    // Refused credentials are asked for again.
                    if (status.ErrorLoggingOn)
                    {
                        textPassword.Focus();
                    }
                    return;
                }
            }

            // A new log-on replaces everything shown in the tree.
            treeTemplates.Nodes.Clear();
            foreach (MarketplaceTemplate template in templates)
            {
                TreeNodeCollection nodes = treeTemplates.Nodes;
                // A category such as "Office//Word/" becomes the nested nodes Office and Word;
                // empty pieces are dropped. A template with an empty category is placed at the top
                // level.
                foreach (string category in template.Category.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Looks for the category by key (the category text) on this level only and
                    // reuses the first match; if there is none, it adds a category node with image
                    // 1.
                    TreeNode[] found = nodes.Find(category, false);
                    nodes = (found.Length > 0 ? found[0] : nodes.Add(category, category, 1, 1)).Nodes;
                }
                // The Tag is what GetCheckedTemplates and treeTemplates_AfterSelect use to tell
                // template nodes from category nodes.
                nodes.Add(new TreeNode(template.Name, 0, 0) { Tag = template, ToolTipText = template.Description });
            }
            treeTemplates.ExpandAll();
            treeTemplates.Enabled = true;
        }

        private void treeTemplates_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checking a category checks its templates.
            if (e.Action != TreeViewAction.Unknown)
            {
                // Check changes made in code raise AfterCheck with TreeViewAction.Unknown, so only
                // a user's click spreads to the children, and the child events do not spread it
                // again.
                CheckAll(e.Node.Nodes, e.Node.Checked);
            }
            // Rescans the whole tree on every check event, including the ones raised by CheckAll.
            btnSave.Enabled = GetCheckedTemplates(treeTemplates.Nodes).Count > 0;
        }

        /// <summary>
        /// Sets every descendant, depth first, to the same state.
        /// </summary>
        private static void CheckAll(TreeNodeCollection nodes, bool check)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = check;
                CheckAll(node.Nodes, check);
            }
        }

        /// <summary>
        /// Returns the checked template nodes at any depth, in tree order. Unchecked categories are
        /// still searched; checked categories add nothing themselves.
        /// </summary>
        private static List<MarketplaceTemplate> GetCheckedTemplates(TreeNodeCollection nodes)
        {
            var templates = new List<MarketplaceTemplate>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag is MarketplaceTemplate template)
                {
                    templates.Add(template);
                }
                templates.AddRange(GetCheckedTemplates(node.Nodes));
            }
            return templates;
        }

        private void treeTemplates_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Category nodes have no template in their Tag, so they clear the description.
            var template = e.Node.Tag as MarketplaceTemplate;
            AmpersandHelper.Set(labelDescription, template == null ? string.Empty : template.Description ?? string.Empty);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            List<MarketplaceTemplate> templates = GetCheckedTemplates(treeTemplates.Nodes);
            using (var copy = new TemplateCopyStatusForm(templates.Count, (progress, askExists) =>
            {
                // Holds OverwriteAll or SkipAll once the user picks one; None means the user is
                // asked at each conflict.
                FileExistsAction all = FileExistsAction.None;
                foreach (MarketplaceTemplate template in templates)
                {
                    progress(string.Format("Saving '{0}'", template.Name));
                    // Category "Office/Word" with name "Settings" gives
                    // path\Office\Word\Settings.ini.
                    string target = Path.Combine(path, template.Category.Replace('/', Path.DirectorySeparatorChar), template.Name + ".ini");
                    string folder = Path.GetDirectoryName(target);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                        Changelog.LogFolderChange(folder, Changelog.ChangeEvent.Created);
                        // Keeps only the first folder created during this form's lifetime.
                        if (CreatedFolder == null) CreatedFolder = folder;
                    }

                    if (File.Exists(target))
                    {
                        // If the first conflict is answered with OverwriteAll, all later conflicts
                        // are overwritten without asking.
                        FileExistsAction action = all != FileExistsAction.None ? all : askExists(string.Format("Flex config file '{0}' already exists.", Path.GetFileName(target)));
                        // Cancel ends the whole loop; files saved before that stay on disk.
                        if (action == FileExistsAction.Cancel) return;
                        if (action == FileExistsAction.OverwriteAll || action == FileExistsAction.SkipAll) all = action;
                        // Overwrite and OverwriteAll fall through and download over the existing
                        // file.
                        if (action == FileExistsAction.Skip || action == FileExistsAction.SkipAll) continue;
                    }

                    client.DownloadTemplate(template, target);
                    // Saving again marks the file as a downloaded template.
                    new IniFile(target) { IsDownloadedTemplate = true }.Save();
                    Changelog.LogChange(target, Changelog.ChangeEvent.Downloaded);
                    if (FirstSavedTemplate == null) FirstSavedTemplate = target;
                }
            }))
            {
                // The dialog result is not used; the outcome is read from FirstSavedTemplate and
                // CreatedFolder instead.
                copy.ShowDialog(this);
            }

            // Closes with OK if anything was written, even when the copy was cancelled partway.
            // Otherwise the form stays open.
            if (FirstSavedTemplate != null || CreatedFolder != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                // Also disposes the client, which is created outside the designer's components
                // container.
                client?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers Log On and Escape closes with Cancel. The tree starts disabled until a
        /// log-on fills it, and Save starts disabled until a template is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.labelUserName = new KryptonLabel();
            this.textUserName = new KryptonTextBox();
            this.labelPassword = new KryptonLabel();
            this.textPassword = new KryptonTextBox();
            this.btnLogOn = new KryptonButton();
            this.treeTemplates = new TreeView();
            this.labelDescription = new KryptonLabel();
            this.btnSave = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelUserName);
            this.kryptonPanel.Controls.Add(this.textUserName);
            this.kryptonPanel.Controls.Add(this.labelPassword);
            this.kryptonPanel.Controls.Add(this.textPassword);
            this.kryptonPanel.Controls.Add(this.btnLogOn);
            this.kryptonPanel.Controls.Add(this.treeTemplates);
            this.kryptonPanel.Controls.Add(this.labelDescription);
            this.kryptonPanel.Controls.Add(this.btnSave);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(484, 441);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelUserName, textUserName
            // 
            this.labelUserName.LabelStyle = LabelStyle.NormalControl;
            this.labelUserName.Location = new System.Drawing.Point(9, 14);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(80, 20);
            this.labelUserName.Values.Text = "User name:";
            this.textUserName.InputControlStyle = InputControlStyle.Standalone;
            this.textUserName.Location = new System.Drawing.Point(95, 12);
            this.textUserName.Name = "textUserName";
            this.textUserName.Size = new System.Drawing.Size(150, 20);
            this.textUserName.TabIndex = 0;
            // 
            // labelPassword, textPassword
            // 
            this.labelPassword.LabelStyle = LabelStyle.NormalControl;
            this.labelPassword.Location = new System.Drawing.Point(9, 40);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(80, 20);
            this.labelPassword.Values.Text = "Password:";
            this.textPassword.InputControlStyle = InputControlStyle.Standalone;
            this.textPassword.Location = new System.Drawing.Point(95, 38);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '●';
            this.textPassword.Size = new System.Drawing.Size(150, 20);
            this.textPassword.TabIndex = 1;
            // 
            // btnLogOn
            // 
            this.btnLogOn.ButtonStyle = ButtonStyle.Standalone;
            this.btnLogOn.Location = new System.Drawing.Point(251, 36);
            this.btnLogOn.Name = "btnLogOn";
            this.btnLogOn.Size = new System.Drawing.Size(90, 25);
            this.btnLogOn.TabIndex = 2;
            this.btnLogOn.Values.Text = "&Log On";
            this.btnLogOn.Click += new EventHandler(this.btnLogOn_Click);
            // 
            // treeTemplates
            // 
            this.treeTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeTemplates.CheckBoxes = true;
            this.treeTemplates.Enabled = false;
            this.treeTemplates.HideSelection = false;
            this.treeTemplates.Location = new System.Drawing.Point(12, 70);
            this.treeTemplates.Name = "treeTemplates";
            this.treeTemplates.ShowNodeToolTips = true;
            this.treeTemplates.Size = new System.Drawing.Size(460, 280);
            this.treeTemplates.Sorted = true;
            this.treeTemplates.TabIndex = 3;
            this.treeTemplates.AfterCheck += new TreeViewEventHandler(this.treeTemplates_AfterCheck);
            this.treeTemplates.AfterSelect += new TreeViewEventHandler(this.treeTemplates_AfterSelect);
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelDescription.AutoSize = false;
            this.labelDescription.LabelStyle = LabelStyle.NormalControl;
            this.labelDescription.Location = new System.Drawing.Point(9, 356);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(463, 40);
            this.labelDescription.Values.Text = "";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.ButtonStyle = ButtonStyle.Standalone;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(286, 406);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Values.Text = "&Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(382, 406);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // TemplateDownloadForm
            // 
            this.AcceptButton = this.btnLogOn;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 441);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "TemplateDownloadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

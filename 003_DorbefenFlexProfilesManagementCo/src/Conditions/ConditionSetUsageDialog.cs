/*
 * Shows a small form that runs ConditionSetUsage on a BackgroundWorker and then lists the
 * referrers as a tree. The form starts fully transparent, and Shown starts the scan. With no
 * CheckReason the form becomes visible at once; otherwise a one-second timer delays that, so a
 * quick check that finds nothing can close with OK without ever appearing. Progress messages go to
 * labelProgress. On completion the dialog either closes or builds the tree and switches its single
 * button from Cancel to OK by setting the button's Tag. Callers read DialogResult and IsInUse.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    public partial class ConditionSetUsageDialog : Form
    {
        private readonly BackgroundWorker backgroundWorker;
        private readonly ConditionSetUsage conditionSetUsage;
        private readonly string conditionSet;
        private readonly Font boldFont;
        private readonly Font italicFont;

        public ConditionSetUsageDialog(string conditionSet, Settings settings)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            treeView.Visible = false;
            backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            backgroundWorker.ProgressChanged += HandleProgress;
            backgroundWorker.RunWorkerCompleted += HandleCompletion;
            backgroundWorker.DoWork += DoWork;
            this.conditionSet = conditionSet;
            conditionSetUsage = new ConditionSetUsage(conditionSet, settings);
            // TreeView is a plain WinForms control, so its colours are taken from the Krypton
            // palette to match the other controls.
            treeView.BackColor = kryptonPalette.GetBackColor1(PaletteBackStyle.PanelClient, PaletteState.Normal);
            treeView.ForeColor = kryptonPalette.GetContentLongTextColor1(PaletteContentStyle.HeaderForm, PaletteState.Normal);
            boldFont = new Font(treeView.Font, FontStyle.Bold);
            italicFont = new Font(treeView.Font, FontStyle.Italic);
            Opacity = 0;
        }

        /// <summary>
        /// The form doesn't take focus when shown; MakeVisible activates it later.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// A verb phrase inserted into the header, e.g. "delete" gives "Can not delete 'X'. It is
        /// used by:". When it is empty, the dialog only reports usage.
        /// </summary>
        public string CheckReason { get; set; }

        public bool IsInUse { get; private set; }

        private void HandleProgress(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string text)
            {
                labelProgress.Text = text;
            }
        }

        private void HandleCompletion(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error is not null)
            {
                MessageBox.Show($"Failed to determine which conditions refer to Condition Set '{conditionSet}'\r\n\r\nError: {e.Error.Message}.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!e.Cancelled && e.Result is bool result && result)
            {
                IsInUse = conditionSetUsage.References.Count > 0;
                if (string.IsNullOrEmpty(CheckReason))
                {
                    AmpersandHelper.Set(labelHeader, IsInUse ? $"Condition Set '{conditionSet}' is used by:" : $"Condition Set '{conditionSet}' is not used.");
                }
                else
                {
                    // In check mode an unused set closes the dialog with OK, possibly before the
                    // timer has made it visible.
                    if (!IsInUse)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }

                    AmpersandHelper.Set(labelHeader, $"Can not {CheckReason} '{conditionSet}'. It is used by:");
                }

                if (IsInUse)
                {
                    ShowTree();
                }

                MakeVisible();
                labelProgress.Visible = false;
                // A non-null Tag switches btn_Click from cancelling to closing.
                btn.Tag = btn.Text = "&OK";
                btn.Enabled = true;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Called only when IsInUse is true, so Nodes[0] exists. First-level nodes are made bold,
        /// and nodes one level below them that have children are made italic. Spaces are appended
        /// to leave room for the wider styled text, and blank nodes are inserted between
        /// first-level nodes as spacers.
        /// </summary>
        private void ShowTree()
        {
            foreach (var entry in conditionSetUsage.References)
            {
                AddNode(treeView.Nodes, entry);
            }

            var root = treeView.Nodes[0];
            do
            {
                root.NodeFont = boldFont;
                root.Text += "          ";
                foreach (TreeNode tn in root.Nodes)
                {
                    if (tn.Nodes.Count > 0)
                    {
                        tn.NodeFont = italicFont;
                        tn.Text += "          ";
                    }
                }

                root = root.NextNode;
                if (root is not null)
                {
                    treeView.Nodes.Insert(root.Index, string.Empty);
                }
            } while (root is not null);

            // Move Personalization, User Environment and Computer Environment level up
            foreach (var title in new string[] { "Personalization", "User Environment", "Computer Environment" })
            {
                // Keys are the upper-cased first path segments set by AddNode. The search covers
                // only first-level nodes, and the blank spacers have no key.
                var found = treeView.Nodes.Find(title.ToUpperInvariant(), false);
                if (found.Length is 1)
                {
                    root = found[0];
                    var children = new TreeNode[root.Nodes.Count];
                    root.Nodes.CopyTo(children, 0);
                    for (var i = 0; i < children.Length; i++)
                    {
                        children[i].Remove();
                        treeView.Nodes.Insert(root.Index + 1 + i, children[i]);
                    }
                }
            }

            // The tree acts as a read-only list: first-level nodes can't be collapsed and nothing
            // can be selected.
            treeView.BeforeCollapse += (_, e) => e.Cancel = e.Node.Parent is null;
            treeView.BeforeSelect += (_, e) => e.Cancel = true;
            treeView.ExpandAll();
            treeView.Visible = true;
            // The size limits and position are adjusted so the resizable form has room to show the
            // tree.
            MaximumSize = new Size(MaximumSize.Width, MaximumSize.Height + 2000);
            MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + 200);
            Top -= 100;
        }

        /// <summary>
        /// Splits the path at the first backslash and recurses on the remainder. Siblings are
        /// matched by an upper-cased key, so paths sharing a prefix merge into one branch
        /// regardless of case.
        /// </summary>
        private static void AddNode(TreeNodeCollection nodes, string path)
        {
            var parts = path.Split(["\\"], 2, StringSplitOptions.None);
            var key = parts[0].ToUpperInvariant();
            var index = nodes.IndexOfKey(key);
            TreeNode nn;
            if (index is -1)
            {
                nn = nodes.Add(key, parts[0]);
                index = nn.Index;
            }
            else
            {
                nn = nodes[index];
            }

            if (parts.Length > 1)
            {
                AddNode(nn.Nodes, parts[1]);
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; ConditionSetUsage reports progress and checks for
            // cancellation through the same worker.
            e.Result = conditionSetUsage.Collect(sender as BackgroundWorker);
        }

        private void ConditionSetUsageDialog_Shown(object sender, EventArgs ea)
        {
            if (string.IsNullOrEmpty(CheckReason))
            {
                MakeVisible();
            }
            else
            {
                timer.Interval = 1000;
                timer.Start();
            }

            AmpersandHelper.Set(labelHeader, $"Determining where Condition Set '{conditionSet}' is used...");
            backgroundWorker.RunWorkerAsync();
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // A null Tag means the scan is still running. The button is disabled and cancellation
            // requested, and HandleCompletion then closes the dialog with Cancel.
            if (btn.Tag is null)
            {
                btn.Enabled = false;
                backgroundWorker.CancelAsync();
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Also releases the worker and the two fonts created in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
                backgroundWorker.Dispose();
                boldFont.Dispose();
                italicFont.Dispose();
            }

            base.Dispose(disposing);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            MakeVisible();
        }

        private void MakeVisible()
        {
            // Disabling the timer makes the delayed reveal fire only once, even when completion
            // has already shown the form.
            timer.Enabled = false;
            Opacity = 1;
            Activate();
        }
    }
}

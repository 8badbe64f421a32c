/*
 * Runs a caller-supplied copy job on a background thread while showing its progress, and lets that
 * job ask the user what to do about an existing file. The constructor wraps the callback in a
 * BackgroundWorker and hands it UpdateProgress and RequestFileExistsAction, both of which marshal
 * to the UI thread. RequestFileExistsAction blocks the worker on an AutoResetEvent until a button
 * click stores the chosen action and signals it. The form stays transparent until one second has
 * passed or a prompt appears. A clean finish closes it with OK, while an error is shown in the
 * text box with a Close button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public class TemplateCopyStatusForm : KryptonForm
    {
        private readonly BackgroundWorker backgroundWorker;
        /// <summary>
        /// Each Set releases one WaitOne and resets, so each prompt consumes exactly one click.
        /// </summary>
        private readonly AutoResetEvent buttonClickSignal = new AutoResetEvent(false);
        /// <summary>
        /// Written on the UI thread by HandleButtonClick and read by the worker after the event
        /// wakes it.
        /// </summary>
        private FileExistsAction selectedAction;
        /// <summary>
        /// One step per UpdateProgress call, measured against progressBar.Maximum, which the
        /// constructor sets to itemCount.
        /// </summary>
        private int progressStep;

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOverwrite;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSkipAll;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSkip;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOverwriteAll;
        private System.Windows.Forms.ProgressBar progressBar;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProgress;
        private System.Windows.Forms.Timer timer;
        private Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.RichTextBoxEx rtbError;

        public TemplateCopyStatusForm(int itemCount, Action<Action<string>, Func<string, FileExistsAction>> callback)
        {
            // DPI Scaling
            DPIHelper.Configure(this);
            InitializeComponent();
            // DPI Scaling
            DPIHelper.Initialize(this);
            progressBar.Maximum = itemCount;

            backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            // The worker is started from the Shown handler, so this runs on the UI thread; an
            // exception thrown by the callback arrives in e.Error.
            backgroundWorker.RunWorkerCompleted += (_, e) =>
            {
                var error = e.Error;
                if (error == null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    DisplayErrorMessage(error.Message, error);
                    // On error the form stays open, and the Cancel button, relabelled Close, ends
                    // the dialog with Cancel.
                    btnCancel.DialogResult = DialogResult.Cancel;
                }
            };
            backgroundWorker.DoWork += (_, __) => callback(UpdateProgress, RequestFileExistsAction);

            // Hidden until a prompt or an error needs it.
            btnCancel.Visible = false;
            // HandleButtonClick reads these tags to know which action was chosen.
            btnOverwrite.Tag = FileExistsAction.Overwrite;
            btnOverwriteAll.Tag = FileExistsAction.OverwriteAll;
            btnSkip.Tag = FileExistsAction.Skip;
            btnSkipAll.Tag = FileExistsAction.SkipAll;
            btnCancel.Tag = FileExistsAction.Cancel;

            // The form is shown but invisible, so a job that finishes quickly never flashes on
            // screen.
            Opacity = 0;
        }


        protected override bool ShowWithoutActivation => true;

        private void UpdateProgress(string status)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the worker waits until the label and bar are updated.
                Invoke((Action)(() => UpdateProgress(status)));
            }
            else
            {
                progressBar.Value = ++progressStep;
                AmpersandHelper.Set(lblProgress, status);
            }
        }

        private void HandleRequest(string message, bool visible)
        {
            if (InvokeRequired)
            {
                Invoke((Action)(() => HandleRequest(message, visible)));
                return;
            }

            MakeFormVisible();

            btnSkipAll.Visible = btnCancel.Visible =
                btnSkip.Visible =
                    btnOverwriteAll.Visible =
                        btnOverwrite.Visible = visible;
            if (visible)
            {
                AmpersandHelper.Set(lblProgress, message);
            }
        }

        /// <summary>
        /// Runs on the worker thread; waiting here on the UI thread would block the clicks that
        /// release the wait.
        /// </summary>
        private FileExistsAction RequestFileExistsAction(string message)
        {
            HandleRequest(message, true);
            buttonClickSignal.WaitOne();
            HandleRequest(null, false);

            return selectedAction;
        }

        private void DisplayErrorMessage(string text, Exception exception)
        {
            // Display error notification
            btnCancel.Text = @"&Close";
            btnCancel.Visible = true;
            progressBar.Visible = false;

            // Display error message
            var size = TemplateDownloadForm.RenderErrorMessage(rtbError, text, exception);
            // RenderErrorMessage returns the extra height needed; for example, 40 grows the form
            // by 40 and moves it up by 20, keeping it centred.
            if (size > 0)
            {
                Height += size;
                Top -= size / 2;
            }
        }

        private void TemplateOverrideForm_Shown(object sender, EventArgs e)
        {
            // Shrinks the form to its minimum before the timer can reveal it.
            Size = MinimumSize;

            backgroundWorker.RunWorkerAsync();

            // Show only if the action takes some time
            timer.Interval = 1000;
            // If the job completes within 1000 ms, the form closes before this tick makes it
            // visible.
            timer.Tick += (_, __) =>
            {
                timer.Enabled = false;
                MakeFormVisible();
            };
            timer.Start();
        }

        private void HandleButtonClick(object sender, EventArgs e)
        {
            var button = sender as KryptonButton;
            // The as-cast yields null for any sender that is not a KryptonButton, and the click is
            // then ignored.
            if (button?.Tag != null)
            {
                selectedAction = (FileExistsAction)button.Tag;
                buttonClickSignal.Set();
            }
        }


        private void MakeFormVisible()
        {
            Opacity = 1;
            Activate();
        }

        private void rtbError_Enter(object sender, EventArgs e)
        {
            // Moves focus off the read-only error box so it never holds the caret.
            lblProgress.Focus();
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
        /// Designer layout: every button except Cancel starts hidden, and Shown is wired to start
        /// the worker.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(components);
            kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            progressBar = new System.Windows.Forms.ProgressBar();
            lblProgress = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnSkipAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnSkip = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnOverwriteAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnOverwrite = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            timer = new System.Windows.Forms.Timer(components);
            rtbError = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.RichTextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel)).BeginInit();
            kryptonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel
            // 
            kryptonPanel.Controls.Add(progressBar);
            kryptonPanel.Controls.Add(lblProgress);
            kryptonPanel.Controls.Add(rtbError);
            kryptonPanel.Controls.Add(btnCancel);
            kryptonPanel.Controls.Add(btnSkipAll);
            kryptonPanel.Controls.Add(btnSkip);
            kryptonPanel.Controls.Add(btnOverwriteAll);
            kryptonPanel.Controls.Add(btnOverwrite);
            kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            kryptonPanel.Location = new System.Drawing.Point(0, 0);
            kryptonPanel.Margin = new System.Windows.Forms.Padding(4);
            kryptonPanel.Name = "kryptonPanel";
            kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            kryptonPanel.Size = new System.Drawing.Size(474, 131);
            kryptonPanel.TabIndex = 0;
            // 
            // progressBar
            // 
            progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            progressBar.Location = new System.Drawing.Point(12, 42);
            progressBar.MarqueeAnimationSpeed = 25;
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(450, 13);
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            progressBar.TabIndex = 7;
            // 
            // lblProgress
            // 
            lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            lblProgress.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            lblProgress.Location = new System.Drawing.Point(13, 12);
            lblProgress.Name = "lblProgress";
            lblProgress.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            lblProgress.Size = new System.Drawing.Size(57, 20);
            lblProgress.TabIndex = 8;
            lblProgress.Text = "Progress";
            lblProgress.Values.ExtraText = "";
            lblProgress.Values.Image = null;
            lblProgress.Values.Text = "Progress";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnCancel.Location = new System.Drawing.Point(377, 94);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnCancel.Size = new System.Drawing.Size(85, 25);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "&Cancel";
            btnCancel.Values.ExtraText = "";
            btnCancel.Values.Image = null;
            btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel.Values.Text = "&Cancel";
            btnCancel.Click += HandleButtonClick;
            // 
            // btnSkipAll
            // 
            btnSkipAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnSkipAll.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnSkipAll.Location = new System.Drawing.Point(286, 94);
            btnSkipAll.Name = "btnSkipAll";
            btnSkipAll.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnSkipAll.Size = new System.Drawing.Size(85, 25);
            btnSkipAll.TabIndex = 3;
            btnSkipAll.Text = "Skip &All";
            btnSkipAll.Values.ExtraText = "";
            btnSkipAll.Values.Image = null;
            btnSkipAll.Values.ImageStates.ImageCheckedNormal = null;
            btnSkipAll.Values.ImageStates.ImageCheckedPressed = null;
            btnSkipAll.Values.ImageStates.ImageCheckedTracking = null;
            btnSkipAll.Values.Text = "Skip &All";
            btnSkipAll.Visible = false;
            btnSkipAll.Click += HandleButtonClick;
            // 
            // btnSkip
            // 
            btnSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnSkip.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnSkip.Location = new System.Drawing.Point(195, 94);
            btnSkip.Name = "btnSkip";
            btnSkip.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnSkip.Size = new System.Drawing.Size(85, 25);
            btnSkip.TabIndex = 2;
            btnSkip.Text = "&Skip";
            btnSkip.Values.ExtraText = "";
            btnSkip.Values.Image = null;
            btnSkip.Values.ImageStates.ImageCheckedNormal = null;
            btnSkip.Values.ImageStates.ImageCheckedPressed = null;
            btnSkip.Values.ImageStates.ImageCheckedTracking = null;
            btnSkip.Values.Text = "&Skip";
            btnSkip.Visible = false;
            btnSkip.Click += HandleButtonClick;
            // 
            // btnOverwriteAll
            // 
            btnOverwriteAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOverwriteAll.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnOverwriteAll.Location = new System.Drawing.Point(104, 94);
            btnOverwriteAll.Name = "btnOverwriteAll";
            btnOverwriteAll.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnOverwriteAll.Size = new System.Drawing.Size(85, 25);
            btnOverwriteAll.TabIndex = 1;
            btnOverwriteAll.Text = "Overwrite All";
            btnOverwriteAll.Values.ExtraText = "";
            btnOverwriteAll.Values.Image = null;
            btnOverwriteAll.Values.ImageStates.ImageCheckedNormal = null;
            btnOverwriteAll.Values.ImageStates.ImageCheckedPressed = null;
            btnOverwriteAll.Values.ImageStates.ImageCheckedTracking = null;
            btnOverwriteAll.Values.Text = "Overwrite All";
            btnOverwriteAll.Visible = false;
            btnOverwriteAll.Click += HandleButtonClick;
            // 
            // btnOverwrite
            // 
            btnOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOverwrite.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            btnOverwrite.Location = new System.Drawing.Point(13, 94);
            btnOverwrite.Name = "btnOverwrite";
            btnOverwrite.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            btnOverwrite.Size = new System.Drawing.Size(85, 25);
            btnOverwrite.TabIndex = 0;
            btnOverwrite.Text = "Overwrite";
            btnOverwrite.Values.ExtraText = "";
            btnOverwrite.Values.Image = null;
            btnOverwrite.Values.ImageStates.ImageCheckedNormal = null;
            btnOverwrite.Values.ImageStates.ImageCheckedPressed = null;
            btnOverwrite.Values.ImageStates.ImageCheckedTracking = null;
            btnOverwrite.Values.Text = "Overwrite";
            btnOverwrite.Visible = false;
            btnOverwrite.Click += HandleButtonClick;
            // 
            // rtbError
            // 
            rtbError.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            rtbError.Cursor = System.Windows.Forms.Cursors.Arrow;
            rtbError.DetectUrls = false;
            rtbError.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            rtbError.Location = new System.Drawing.Point(13, 38);
            rtbError.Name = "rtbError";
            rtbError.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            rtbError.ReadOnly = true;
            rtbError.Size = new System.Drawing.Size(449, 50);
            rtbError.StateCommon.Back.Color1 = Color.FromArgb(191, 219, 255);
            rtbError.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.None;
            rtbError.StateCommon.Content.Color1 = Color.FromArgb(21, 66, 139);
            rtbError.StateCommon.Content.Padding = new System.Windows.Forms.Padding(3);
            rtbError.TabIndex = 0;
            rtbError.TabStop = false;
            rtbError.Enter += rtbError_Enter;
            // 
            // TemplateCopyStatusForm
            // 
            AllowFormChrome = false;
            ClientSize = new System.Drawing.Size(474, 131);
            ControlBox = false;
            Controls.Add(kryptonPanel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(490, 170);
            Name = "TemplateCopyStatusForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Saving Configuration Templates";
            this.Shown += new System.EventHandler(TemplateOverrideForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            kryptonPanel.ResumeLayout(false);
            kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

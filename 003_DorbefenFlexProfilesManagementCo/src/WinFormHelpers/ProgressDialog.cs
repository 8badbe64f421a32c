/*
 * Shows a progress bar and status label for work done on the BackgroundWorker that callers reach
 * through Worker. The worker starts when the dialog is shown and is disposed when the form closes.
 * Progress reaches the UI through ReportProgress and the ProgressChanged handler. SetMaximum may
 * be called from any thread and forwards itself to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class ProgressDialog : KryptonForm
    {
        private readonly BackgroundWorker backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// DoWork handlers must be attached before the dialog is shown, because Shown starts the
        /// worker.
        /// </summary>
        public BackgroundWorker Worker => backgroundWorker;

        private int maxValue;

        private IContainer components;
        private KryptonLabel labelStatus;
        private ProgressBar progressBar;

        public ProgressDialog(
            string title,
            int max)
        {
            InitializeComponent();

            DPIHelper.Initialize(this);

            Text = title;
            maxValue = max;

            // ProgressBar initialization
            progressBar.Minimum = 0;
            progressBar.Maximum = maxValue;
            progressBar.Value = 0;

            // BackgroundWorker initialization
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

            Shown += delegate
            {
                // The worker is started only if it isn't already running, for example when the
                // caller started it before showing the dialog.
                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                }
            };

            FormClosed += delegate
            {
                backgroundWorker.Dispose();
            };
        }

        public void ReportProgress(
            int value,
            string message)
        {
            if (backgroundWorker.WorkerReportsProgress)
            {
                // The value is treated as an absolute bar position from 0 to the maximum, not as a
                // percentage.
                backgroundWorker.ReportProgress(value, message);
            }
        }

        public void SetMaximum(
            int max)
        {
            // The maximum is at least 1, so 0 or a negative value becomes 1. The clamp runs before
            // marshalling, so the UI-thread call gets the clamped value.
            int newMax = Math.Max(1, max);

            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(SetMaximum), newMax);
                return;
            }

            maxValue = newMax;
            progressBar.Maximum = newMax;

            // Lowering the maximum below the current value pulls the bar down. For example, value
            // 8 with a new maximum of 5 gives 5.
            if (progressBar.Value > newMax)
            {
                progressBar.Value = newMax;
            }
        }

        private void BackgroundWorker_ProgressChanged(
            object sender,
            ProgressChangedEventArgs e)
        {
            // Update ProgressBar value
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= maxValue)
            {
                progressBar.Value = e.ProgressPercentage;
            }

            // Update label with message string
            if (e.UserState is string message && !string.IsNullOrEmpty(message))
            {
                labelStatus.Text = message;
            }
        }

        protected override void Dispose(
            bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelStatus = new KryptonLabel();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            //
            // labelStatus
            //
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new Point(15, 15);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(80, 13);
            this.labelStatus.TabIndex = 0;
            //
            // progressBar
            //
            this.progressBar.Location = new Point(15, 40);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(320, 23);
            this.progressBar.TabIndex = 1;
            this.progressBar.Style = ProgressBarStyle.Continuous;
            //
            // ProgressDialog
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ClientSize = new Size(350, 80);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    } // class
} // namespace

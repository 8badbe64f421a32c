/*
 * A progress window that starts its BackgroundWorker when first shown and displays the progress
 * values and status text the work reports. The DoWork handlers attached through Worker before the
 * form is shown are what runs. ReportProgress forwards to the worker, whose ProgressChanged
 * handler updates the bar and the label. The worker is disposed when the form closes.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class ProgressDialog : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private readonly BackgroundWorker backgroundWorker = new BackgroundWorker();
        private readonly int maxValue;

        public BackgroundWorker Worker => backgroundWorker;

        public ProgressDialog(string title, int max)
        {
            InitializeComponent();
            // InitializeComponent has already set the 6x13 dimensions that Initialize checks.
            DPIHelper.Initialize(this);

            Text = title;
            maxValue = max;

            progressBar.Minimum = 0;
            progressBar.Maximum = max;
            progressBar.Value = 0;

            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

            Shown += (_, __) =>
            {
                // IsBusy prevents a second start, since RunWorkerAsync throws while the worker is
                // still running.
                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                }
            };

            FormClosed += (_, __) => backgroundWorker.Dispose();
        }

        public void ReportProgress(int value, string message)
        {
            // Dialog / Worker may be disposed when running unit tests 
            if (backgroundWorker.WorkerReportsProgress)
            {
                // ProgressChanged is raised on the thread that called RunWorkerAsync, which here
                // is the UI thread via Shown, so the handler can update controls.
                backgroundWorker.ReportProgress(value, message);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Out-of-range values are ignored, because ProgressBar.Value would throw for them. For
            // example, with max 50 a value of 60 leaves the bar unchanged but still updates the
            // label.
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= maxValue)
            {
                progressBar.Value = e.ProgressPercentage;
            }

            if (e.UserState is string statusText && !string.IsNullOrEmpty(statusText))
            {
                this.labelStatus.Text = statusText;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelStatus;
        private System.Windows.Forms.ProgressBar progressBar;

        private void InitializeComponent()
        {
            this.labelStatus = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(15, 15);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(80, 13);
            this.labelStatus.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 40);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(320, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 80);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

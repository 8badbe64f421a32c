using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// Runs BackgroundWorker while shown modally; the window becomes visible only when the work
    /// takes longer than Delay milliseconds. The caller closes it from RunWorkerCompleted.
    /// </summary>
    internal class ProgressDialog : Form
    {
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, Height = 36 };
        private readonly Timer delayTimer = new Timer();

        public BackgroundWorker BackgroundWorker { get; } = new BackgroundWorker { WorkerReportsProgress = true };

        public string Description
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        public int Delay { get; set; }

        public ProgressDialog()
        {
            Text = Constants.WindowCaption;
            ClientSize = new Size(360, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Padding = new Padding(10);
            Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee });
            Controls.Add(descriptionLabel);
            delayTimer.Tick += (sender, e) => { delayTimer.Stop(); Opacity = 1; };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Opacity = 0;
            delayTimer.Interval = Math.Max(1, Delay);
            delayTimer.Start();
            BackgroundWorker.RunWorkerAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                delayTimer.Dispose();
                BackgroundWorker.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Shows a small modal-style progress window whose timer, started once the window is shown, raises
 * TimerTick so the caller can poll work and stop polling by setting Cancel. Closing the window
 * stops the timer and hands focus back to the owner.
 */
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using ComponentFactory.Krypton.Toolkit;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.Support
{
    public partial class ProgressDialog : KryptonForm
    {
        /// <summary>
        /// Returning true lets the dialog appear without taking focus from the window that is
        /// active at that moment.
        /// </summary>
        override protected bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        public string Caption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public string Description
        {
            get
            {
                return DescriptionLabel.Text;
            }
            set
            {
                DescriptionLabel.Text = value;
            }
        }

        /// <summary>
        /// The value is in milliseconds and should be set before the dialog is shown, since the
        /// timer starts in OnShown.
        /// </summary>
        public int Interval
        {
            get
            {
                return Timer.Interval;
            }
            set
            {
                Timer.Interval = value;
            }
        }

        public event EventHandler<CancelEventArgs> TimerTick;

        public ProgressDialog()
        {
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);

            this.DialogResult = DialogResult.OK;
            this.Timer.Tick += OnTimerTick;
        }

        public ProgressDialog(string caption, string description) : this()
        {
            this.Caption = caption;
            this.Description = description;
            // Marquee style animates the bar continuously, so this constructor needs no progress
            // values.
            this.ProgressBar.Style = ProgressBarStyle.Marquee;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The owner is captured before the base closing handlers run, and it is re-activated
            // only if no handler cancelled the close.
            var owner = this.Owner;

            base.OnClosing(e);

            if (!e.Cancel)
            {
                Timer.Stop();

                if (owner != null)
                {
                    owner.Activate();
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            Timer.Start();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            var handler = TimerTick;
            if (handler != null)
            {
                var args = new CancelEventArgs();
                handler(sender, args);
                // Once a handler sets Cancel the timer stays stopped, since only OnShown starts it
                // again.
                if (args.Cancel)
                {
                    Timer.Stop();
                }
            }
        }
    }
}

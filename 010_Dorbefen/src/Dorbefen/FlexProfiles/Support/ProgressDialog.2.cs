/*
 * Shows a small fixed-size tool window with a caption, a description text and a progress bar, and
 * drives periodic work through a timer. The timer starts once the form is shown and raises
 * TimerTick on each interval. A handler that sets Cancel stops the timer. A close that is not
 * cancelled stops the timer and activates the owner form again.
 */
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.Support
{
    public class ProgressDialog : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        #region Private Variables

        private IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonManager KryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel DescriptionPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel DescriptionLabel;
        private ProgressBar ProgressBar;
        private Timer Timer;

        #endregion

        #region Events

        public event EventHandler<CancelEventArgs> TimerTick;

        #endregion

        #region Public Properties

        /// <summary>
        /// Lets the dialog appear without taking focus from the window that was active.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Description
        {
            get { return DescriptionLabel.Text; }
            set { DescriptionLabel.Text = value; }
        }

        /// <summary>
        /// Milliseconds between TimerTick events, passed straight to the WinForms timer.
        /// </summary>
        public int Interval
        {
            get { return Timer.Interval; }
            set { Timer.Interval = value; }
        }

        #endregion

        #region Constructors

        public ProgressDialog()
        {
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);
            // Starts as OK, so a caller reading DialogResult after closing gets OK unless
            // something changes it.
            DialogResult = DialogResult.OK;
            Timer.Tick += new EventHandler(OnTimerTick);
        }

        public ProgressDialog(string caption, string description) : this()
        {
            Caption = caption;
            Description = description;
            // Marquee animates without a progress value, which this class never sets.
            ProgressBar.Style = ProgressBarStyle.Marquee;
        }

        #endregion

        #region Events

        protected override void OnClosing(CancelEventArgs e)
        {
            var owner = Owner;
            base.OnClosing(e);
            // Only a close that no handler cancelled stops the timer and activates the owner; a
            // cancelled close leaves ticks running.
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
            // Starting here rather than in the constructor keeps TimerTick from firing before the
            // form is visible.
            Timer.Start();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            var timerTick = TimerTick;
            if (timerTick != null)
            {
                var args = new CancelEventArgs();
                timerTick(sender, args);
                // All handlers share one CancelEventArgs, so Cancel set by any of them stops the
                // timer.
                if (args.Cancel)
                {
                    Timer.Stop();
                }
            }
        }
        #endregion

        #region Component Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            KryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(components);
            DescriptionPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ProgressBar = new ProgressBar();
            DescriptionLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            Timer = new Timer(components);
            ((System.ComponentModel.ISupportInitialize)(DescriptionPanel)).BeginInit();
            DescriptionPanel.SuspendLayout();
            SuspendLayout();
            // 
            // DescriptionPanel
            // 
            DescriptionPanel.Controls.Add(ProgressBar);
            DescriptionPanel.Controls.Add(DescriptionLabel);
            DescriptionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            DescriptionPanel.Location = new System.Drawing.Point(0, 0);
            DescriptionPanel.Name = "DescriptionPanel";
            DescriptionPanel.Padding = new System.Windows.Forms.Padding(11);
            DescriptionPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            DescriptionPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelCustom2;
            DescriptionPanel.Size = new System.Drawing.Size(344, 76);
            DescriptionPanel.TabIndex = 0;
            // 
            // ProgressBar
            // 
            ProgressBar.Dock = DockStyle.Bottom;
            ProgressBar.Location = new System.Drawing.Point(11, 42);
            ProgressBar.Name = "ProgressBar";
            ProgressBar.Size = new System.Drawing.Size(322, 23);
            ProgressBar.TabIndex = 0;
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.AutoSize = false;
            DescriptionLabel.CausesValidation = false;
            DescriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            DescriptionLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            DescriptionLabel.Location = new System.Drawing.Point(11, 11);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            DescriptionLabel.Size = new System.Drawing.Size(322, 33);
            DescriptionLabel.TabIndex = 0;
            DescriptionLabel.TabStop = false;
            DescriptionLabel.Text = "Description";
            DescriptionLabel.Values.ExtraText = "";
            DescriptionLabel.Values.Image = null;
            DescriptionLabel.Values.Text = "Description";
            // 
            // ProgressDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            CausesValidation = false;
            ClientSize = new System.Drawing.Size(344, 76);
            ControlBox = false;
            Controls.Add(DescriptionPanel);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(350, 100);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(350, 100);
            Name = "ProgressDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Caption";
            ((System.ComponentModel.ISupportInitialize)(DescriptionPanel)).EndInit();
            DescriptionPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Runs a caller-supplied DoWork handler on a background worker once the form is shown, and closes
 * the form when that work completes. The form starts fully transparent. It becomes visible at once
 * when Delay is zero, or otherwise on the first timer tick after Delay milliseconds. Messages
 * passed to ShowProgress reach the label through the worker's progress event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
namespace Dorbefen.FlexProfiles.AdmX.UI
{
	public class DelayedProgressForm : Form
	{
		private IContainer components;
		private global::ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
		private global::ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
		private global::ComponentFactory.Krypton.Toolkit.KryptonLabel labelProgress;
		private BackgroundWorker worker;
		private Timer timer;
		/// <summary>
		/// Milliseconds before the form appears; zero means immediately.
		/// </summary>
		public int Delay
		{
			private get;
			set;
		}
		/// <summary>
		/// With a delay, showing the transparent form doesn't steal focus; MakeVisible activates it
		/// later.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get
			{
				return this.Delay != 0;
			}
		}
		public DelayedProgressForm(DoWorkEventHandler doWork)
		{
			this.InitializeComponent();
			DPIHelper.Initialize(this);
			base.Opacity = 0.0;
			this.worker.DoWork += doWork;
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			this.worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
		}
		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			base.Close();
		}
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			string text = e.UserState as string;
			if (!string.IsNullOrEmpty(text))
			{
				// Doubling ampersands makes the label show them literally, not as mnemonic
				// markers.
				this.labelProgress.Text = text.Replace("&", "&&");
			}
		}
		public void ShowProgress(string message)
		{
			this.worker.ReportProgress(0, message);
		}
		private void timer_Tick(object sender, EventArgs e)
		{
			this.MakeVisible();
		}
		private void DelayedProgressForm_Shown(object sender, EventArgs e)
		{
			if (this.Delay != 0)
			{
				this.timer.Interval = this.Delay;
				this.timer.Start();
			}
			else
			{
				this.MakeVisible();
			}
			// The worker starts only from Shown, so its progress events run on the UI thread.
			this.worker.RunWorkerAsync();
		}
		private void MakeVisible()
		{
			base.Opacity = 1.0;
			base.Activate();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new Container();
			this.kryptonManager = new global::ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
			this.kryptonPanel = new global::ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.labelProgress = new global::ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.worker = new BackgroundWorker();
			this.timer = new Timer(this.components);
			((System.ComponentModel.ISupportInitialize)this.kryptonPanel).BeginInit();
			this.kryptonPanel.SuspendLayout();
			base.SuspendLayout();
			this.kryptonPanel.Controls.Add(this.labelProgress);
			this.kryptonPanel.Dock = DockStyle.Fill;
			this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel.Name = "kryptonPanel";
			this.kryptonPanel.PaletteMode = global::ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonPanel.PanelBackStyle = global::ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
			this.kryptonPanel.Size = new System.Drawing.Size(444, 61);
			this.kryptonPanel.TabIndex = 2;
			this.labelProgress.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.labelProgress.AutoSize = false;
			this.labelProgress.LabelStyle = global::ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.labelProgress.Location = new System.Drawing.Point(8, 12);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.PaletteMode = global::ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.labelProgress.Size = new System.Drawing.Size(424, 20);
			this.labelProgress.TabIndex = 4;
			this.labelProgress.Text = "Initializing";
			this.labelProgress.Values.ExtraText = "";
			this.labelProgress.Values.Image = null;
			this.labelProgress.Values.Text = "Initializing";
			this.worker.WorkerReportsProgress = true;
			this.timer.Tick += new EventHandler(this.timer_Tick);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.ClientSize = new System.Drawing.Size(444, 61);
			base.ControlBox = false;
			base.Controls.Add(this.kryptonPanel);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.MinimumSize = new System.Drawing.Size(450, 90);
			base.Name = "DelayedProgressForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Please wait...";
			base.Shown += new EventHandler(this.DelayedProgressForm_Shown);
			((System.ComponentModel.ISupportInitialize)this.kryptonPanel).EndInit();
			this.kryptonPanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}

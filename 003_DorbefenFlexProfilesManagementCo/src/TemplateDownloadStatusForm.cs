/*
 * Runs a caller-supplied action on a background worker while this modal dialog shows its status
 * text and a marquee bar. The action gets UpdateStatus, which moves each message to the UI thread
 * and returns false once the user cancels, so the action can stop. When the work ends, the form
 * closes with OK or Cancel, or it stays open and shows the error in a grown panel with a Close
 * button.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Renvivan.DEM.TemplateDownload;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
	public class TemplateDownloadStatusForm : ComponentFactory.Krypton.Toolkit.KryptonForm
	{
		public bool ErrorLoggingOn { get; private set; }

		private delegate bool Updater(string status);

		private readonly BackgroundWorker backgroundWorker;
		private bool canceled;

		private IContainer components;
		private KryptonManager kryptonManager;
		private KryptonPanel kryptonPanel;
		private KryptonButton btnCancel;
		private ProgressBar progressBar;
		private KryptonLabel lblStatusText;
		private RichTextBoxEx rtbError;

		public TemplateDownloadStatusForm(Action<Func<string, bool>> callback)
		{
			DPIHelper.Configure(this);
			InitializeComponent();
			DPIHelper.Initialize(this);

			backgroundWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			backgroundWorker.RunWorkerCompleted += (_, e) =>
				{
					// Cancellation is checked before the error, so a failure after Cancel still
					// closes the form with Cancel.
					if (canceled)
					{
						DialogResult = DialogResult.Cancel;
						this.Close();
						return;
					}

					var error = e.Error;
					if (error == null)
					{
						DialogResult = DialogResult.OK;
						this.Close();
						return;
					}

					// A logon failure shows a fixed credentials message with no exception details
					// and sets ErrorLoggingOn for the caller.
					if (error is MarketplaceLogonException)
					{
						DisplayErrorMessage("Error logging on – Invalid credentials", null);
						ErrorLoggingOn = true;
					}
					else
					{
						DisplayErrorMessage(error.Message, error);
					}
				};

			// The worker's CancellationPending is never read; cancellation reaches the action only
			// through UpdateStatus returning false.
			backgroundWorker.DoWork += (_, __) => callback(UpdateStatus);

			btnCancel.Click += (_, __) =>
			{
				// A hidden progress bar means an error is showing, so the button works as Close.
				if (!this.progressBar.Visible)
				{
					this.DialogResult = DialogResult.Cancel;
					this.Close();
				}
				else
				{
					btnCancel.Enabled = false;
					backgroundWorker.CancelAsync();
					canceled = true;
				}
			};
		}

		private bool UpdateStatus(string status)
		{
			if (InvokeRequired)
			{
				// Invoke blocks the worker until the label is set and hands back the cancel flag.
				return (bool)Invoke(new Updater(UpdateStatus), new object[] { status });
			}

			AmpersandHelper.Set(lblStatusText, status);

			return !canceled;
		}

		private void DisplayErrorMessage(string text, Exception exception)
		{
			btnCancel.Text = "&Close";
			btnCancel.Enabled = btnCancel.Visible = true;
			progressBar.Visible = false;

			var newHeight = TemplateDownloadForm.RenderErrorMessage(rtbError, text, exception);

			if (newHeight > 0)
			{
				// For example, a newHeight of 40 makes the form 40 taller and moves it up 20, so
				// it stays centred.
				Height += newHeight;
				Top -= newHeight / 2;
			}
		}

		private void TemplateOverrideForm_Shown(object sender, EventArgs e)
		{
			Size = this.MinimumSize;
			// The work starts only once the form is visible, so status updates have a label to
			// show in.
			backgroundWorker.RunWorkerAsync();
		}

		private void rtbError_Enter(object sender, EventArgs e)
		{
			this.lblStatusText.Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.kryptonManager = new KryptonManager(this.components);
			this.kryptonPanel = new KryptonPanel();
			this.progressBar = new ProgressBar();
			this.lblStatusText = new KryptonLabel();
			this.btnCancel = new KryptonButton();
			this.rtbError = new RichTextBoxEx();
			((ISupportInitialize)(this.kryptonPanel)).BeginInit();
			this.kryptonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonPanel
			// 
			this.kryptonPanel.Controls.Add(this.progressBar);
			this.kryptonPanel.Controls.Add(this.lblStatusText);
			this.kryptonPanel.Controls.Add(this.btnCancel);
			this.kryptonPanel.Controls.Add(this.rtbError);
			this.kryptonPanel.Dock = DockStyle.Fill;
			this.kryptonPanel.Location = new Point(0, 0);
			this.kryptonPanel.Margin = new Padding(4);
			this.kryptonPanel.Name = "kryptonPanel";
			this.kryptonPanel.PaletteMode = PaletteMode.Global;
			this.kryptonPanel.PanelBackStyle = PaletteBackStyle.PanelClient;
			this.kryptonPanel.Size = new Size(474, 108);
			this.kryptonPanel.TabIndex = 0;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar.Location = new Point(12, 42);
			this.progressBar.MarqueeAnimationSpeed = 25;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(450, 13);
			this.progressBar.Style = ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 7;
			// 
			// lblStatusText
			// 
			this.lblStatusText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblStatusText.AutoSize = false;
			this.lblStatusText.LabelStyle = LabelStyle.NormalControl;
			this.lblStatusText.Location = new Point(13, 12);
			this.lblStatusText.Name = "lblStatusText";
			this.lblStatusText.PaletteMode = PaletteMode.Global;
			this.lblStatusText.Size = new Size(449, 20);
			this.lblStatusText.TabIndex = 6;
			this.lblStatusText.Values.ExtraText = "";
			this.lblStatusText.Values.Image = null;
			this.lblStatusText.Values.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
			this.btnCancel.DialogResult = DialogResult.None;
			this.btnCancel.Location = new Point(377, 71);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.PaletteMode = PaletteMode.Global;
			this.btnCancel.Size = new Size(85, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Values.ExtraText = "";
			this.btnCancel.Values.Image = null;
			this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
			this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
			this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
			this.btnCancel.Values.Text = "&Cancel";
			// 
			// rtbError
			// 
			this.rtbError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.rtbError.Cursor = Cursors.Arrow;
			this.rtbError.DetectUrls = false;
			this.rtbError.InputControlStyle = InputControlStyle.Standalone;
			this.rtbError.Location = new Point(13, 38);
			this.rtbError.Name = "rtbError";
			this.rtbError.PaletteMode = PaletteMode.Global;
			this.rtbError.ReadOnly = true;
			this.rtbError.Size = new Size(449, 27);
			this.rtbError.StateCommon.Back.Color1 = Color.FromArgb(191, 219, 255);
			this.rtbError.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
			this.rtbError.StateCommon.Content.Color1 = Color.FromArgb(21, 66, 139);
			this.rtbError.StateCommon.Content.Padding = new Padding(3);
			this.rtbError.TabIndex = 11;
			this.rtbError.Enter += new EventHandler(this.rtbError_Enter);
			// 
			// TemplateDownloadStatusForm
			// 
			this.AcceptButton = this.btnCancel;
			this.AllowFormChrome = false;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(474, 108);
			this.ControlBox = false;
			this.Controls.Add(this.kryptonPanel);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(490, 147);
			this.Name = "TemplateDownloadStatusForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Retrieving Configuration Templates from Repository";
			this.Shown += new EventHandler(this.TemplateOverrideForm_Shown);
			((ISupportInitialize)(this.kryptonPanel)).EndInit();
			this.kryptonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

/*
 * Runs one DEM Config Profile save or extract on a BackgroundWorker while the dialog shows a
 * marquee bar and status text. The caller sets FolderName, ProfileName and IsExtract before
 * showing the form, and Shown starts the worker. The Profile call reports progress through
 * ReportProgress and errors through a callback that fills errorMessage. While the worker runs, a
 * close request only sets canceled, and the completion handler picks the DialogResult and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using EvteTo.DEM.DEMConfig;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    /// <summary>
    /// Saves the configuration folder FolderName as DEM Config Profile ProfileName, or with
    /// IsExtract extracts the profile into the folder, in the background while showing progress.
    /// Closes with OK on success; with Cancel when cancelled or after showing the error.
    /// </summary>
    public class ConfigProfileForm : KryptonForm
    {
        private readonly BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Set on the UI thread by FormClosing and read on the worker thread by ReportProgress;
        /// once true it stays true.
        /// </summary>
        private bool canceled;
        /// <summary>
        /// Last error text, from the profile's error callback or, if DoWork threw, from the
        /// completion handler; null means none was reported.
        /// </summary>
        private string errorMessage;

        private IContainer components;
        private KryptonPanel kryptonPanel;
        private KryptonLabel lblStatusText;
        private ProgressBar progressBar;
        private KryptonButton btnCancel;

        public ConfigProfileForm()
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            backgroundWorker.DoWork += (_, e) =>
            {
                // With message "Access denied" and an exception whose Message is "x", errorMessage
                // becomes "Access denied", a blank line, then "x"; a null exception or an empty
                // Message keeps the message alone.
                var profile = new Profile(new Callback(ReportProgress, (message, exception) =>
                    errorMessage = exception == null || string.IsNullOrEmpty(exception.Message) ? message : string.Format("{0}\r\n\r\n{1}", message, exception.Message)));
                e.Result = IsExtract ? profile.Load(ProfileName, FolderName) : profile.Save(FolderName, ProfileName);
            };
            backgroundWorker.RunWorkerCompleted += (_, e) =>
            {
                if (e.Error != null)
                {
                    errorMessage = e.Error.Message;
                }

                // e.Error is tested before e.Result because reading Result throws when DoWork
                // threw; a false result also counts as failure.
                if (!canceled && e.Error == null && (bool)e.Result)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    if (!canceled)
                    {
                        MessageBox.Show(this, errorMessage ?? "The operation did not complete.",
                            IsExtract ? "Error extracting DEM Config Profile" : "Error saving DEM Config Profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    DialogResult = DialogResult.Cancel;
                }
                // The worker is no longer busy here, so FormClosing lets this close through.
                Close();
            };
        }

        public string FolderName { get; set; }
        public string ProfileName { get; set; }
        public bool IsExtract { get; set; }

        /// <summary>
        /// Runs on the worker thread; false tells the profile code to stop.
        /// </summary>
        private bool ReportProgress(string progress)
        {
            // Invoke blocks the worker until the UI thread has set the label.
            Invoke((Action)(() => AmpersandHelper.Set(lblStatusText, progress)));
            return !canceled;
        }

        private void ConfigProfileForm_Shown(object sender, EventArgs e)
        {
            Text = IsExtract ? "Extracting DEM Config Profile" : "Saving DEM Config Profile";
            backgroundWorker.RunWorkerAsync();
        }

        private void ConfigProfileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form stays open until the worker has finished.
            if (backgroundWorker.IsBusy)
            {
                // The Cancel button and Escape both end up here, since btnCancel carries
                // DialogResult.Cancel and is the form's CancelButton.
                canceled = true;
                btnCancel.Enabled = false;
                e.Cancel = true;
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

        private void InitializeComponent()
        {
            this.components = new Container();
            this.kryptonPanel = new KryptonPanel();
            this.lblStatusText = new KryptonLabel();
            this.progressBar = new ProgressBar();
            this.btnCancel = new KryptonButton();
            ((ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.lblStatusText);
            this.kryptonPanel.Controls.Add(this.progressBar);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.kryptonPanel.Size = new Size(474, 108);
            this.kryptonPanel.TabIndex = 0;
            // 
            // lblStatusText
            // 
            this.lblStatusText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatusText.AutoSize = false;
            this.lblStatusText.LabelStyle = LabelStyle.NormalControl;
            this.lblStatusText.Location = new Point(13, 12);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new Size(449, 20);
            this.lblStatusText.TabIndex = 6;
            this.lblStatusText.Values.Text = "";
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
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(377, 71);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // ConfigProfileForm
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(474, 108);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigProfileForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DEM Config Profile";
            this.Shown += new EventHandler(this.ConfigProfileForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.ConfigProfileForm_FormClosing);
            ((ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

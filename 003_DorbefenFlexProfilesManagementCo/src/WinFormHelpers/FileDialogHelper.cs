/*
 * Runs a standard open or save file dialog from inside an invisible form. Callers set the
 * properties and show the form. On Shown, the form builds the concrete dialog through GetDialog,
 * runs it, copies its result into the form's DialogResult and the chosen path into FileName, and
 * closes itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public abstract class FileDialogAdapterForm : Form
    {
        private IContainer components;

        protected abstract FileDialog GetDialog();

        /// <summary>
        /// When the user confirms, this holds the chosen path. On cancel it keeps its earlier
        /// value.
        /// </summary>
        public string FileName { get; set; }

        // Fields match those of .NET FileDialog
        public string Filter { get; set; }
        public string Title { get; set; }
        public string DefaultExt { get; set; }
        public string InitialDirectory { get; set; }
        public bool CheckFileExists { get; set; }

        protected FileDialogAdapterForm()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // Make the dialog form invisible, but still present it to enable exit when the parent dies
            Opacity = 0;
            Shown += delegate
            {
                // Handles pending window messages before the dialog's modal loop takes over the
                // thread.
                Application.DoEvents();

                using (var dialog = GetDialog())
                {
                    // The adapter reports the same DialogResult as the dialog, so a caller's
                    // ShowDialog on the adapter returns the user's choice.
                    if ((DialogResult = dialog.ShowDialog()) == DialogResult.OK)
                    {
                        FileName = dialog.FileName;
                    }

                    Close();
                }
            };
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(284, 44);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FileDialogAdapterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FileDialogAdapterForm";
            this.ResumeLayout(false);
        }
    }

    public class OpenFileDialogAdapter : FileDialogAdapterForm
    {
        protected override FileDialog GetDialog()
        {
            // The open variant passes the file name, filter, title and existence check.
            return new OpenFileDialog
            {
                FileName = FileName,
                Filter = Filter,
                Title = Title,
                CheckFileExists = CheckFileExists,
            };
        }
    }

    public class SaveFileDialogAdapter : FileDialogAdapterForm
    {
        protected override FileDialog GetDialog()
        {
            // The save variant passes the default extension, initial directory, filter, title and
            // existence check. It does not pass the file name.
            return new SaveFileDialog
            {
                DefaultExt = DefaultExt,
                InitialDirectory = InitialDirectory,
                Filter = Filter,
                Title = Title,
                CheckFileExists = CheckFileExists,
            };
        }
    }
}

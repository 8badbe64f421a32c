/*
 * Marks a form dirty when a supported input control under it changes, and asks for confirmation
 * before the form closes with unsaved changes. The constructor hooks change events across the
 * whole control tree and clears the dirty flag when the form is shown, so changes made while
 * loading don't count. It then turns tracking on. Stop turns off the close prompt, and callers can
 * wire TrackChange to other events.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class ChangeTracker
    {
        private bool isDirty;
        private bool isTracking;
        private readonly Func<bool> isReadOnly;

        public ChangeTracker(
            Form form,
            Func<bool> isReadOnly = null)
        {
            // A null predicate means the form is never read-only, so the prompt depends only on
            // tracking and dirtiness.
            this.isReadOnly = isReadOnly ?? (() => false);

            form.Shown += delegate
            {
                isDirty = false;
            };

            form.FormClosing += delegate (
                object _,
                FormClosingEventArgs e)
            {
                // Closing is cancelled unless the user picks Yes. The default button is No, so
                // pressing Enter keeps the form open. Read-only forms, and forms after Stop, close
                // without asking.
                if (isTracking && isDirty && !this.isReadOnly() &&
                    MessageBox.Show(
                        "If you cancel this dialog, the changes you made will not be saved.\r\n" +
                        "\r\n" +
                        "Are you sure you want to cancel?",
                        "Are you sure?",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            };

            AddChangeTracking(form.Controls);

            isTracking = true;
        }

        public bool IsDirty()
        {
            return isDirty;
        }

        public void TrackChange(
            object sender,
            EventArgs e)
        {
            isDirty = true;
        }

        /// <summary>
        /// Only the close prompt stops. Change events still set isDirty, so IsDirty keeps reporting
        /// changes.
        /// </summary>
        public void Stop()
        {
            isTracking = false;
        }

        /*
            "Unfortunately, there is no base class for web server controls".
            - https://msdn.microsoft.com/en-us/library/aa479045.aspx
        */
        private void AddChangeTracking(
            Control.ControlCollection controls)
        {
            // Recognised input controls get a handler and are not searched further. Every other
            // control, containers included, is searched recursively. Controls added after
            // construction are not tracked.
            if (controls != null)
            {
                foreach (Control control in controls)
                {
                    if (control is KryptonTextBox)
                    {
                        ((KryptonTextBox)control).TextChanged += TrackChange;
                    }
                    else if (control is KryptonComboBox)
                    {
                        ((KryptonComboBox)control).SelectedIndexChanged += TrackChange;
                        ((KryptonComboBox)control).TextChanged += TrackChange;
                    }
                    else if (control is KryptonCheckBox)
                    {
                        ((KryptonCheckBox)control).CheckedChanged += TrackChange;
                    }
                    else if (control is KryptonRadioButton)
                    {
                        ((KryptonRadioButton)control).CheckedChanged += TrackChange;
                    }
                    else if (control is DateTimePicker)
                    {
                        // DateTimePicker is the only standard WinForms control handled, and it
                        // uses its base TextChanged event.
                        control.TextChanged += TrackChange;
                    }
                    else
                    {
                        AddChangeTracking(control.Controls);
                    }
                }
            }
        }
    } // class ChangeTracker
} // Namespace

/*
 * Marks a form dirty when the user edits a supported input control, and asks for confirmation
 * before the form closes with unsaved edits. The constructor hooks the form's Shown and
 * FormClosing events, then walks the control tree once to attach TrackChange. Stop turns off the
 * closing prompt, while edits are still recorded.
 */
using System;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class ChangeTracker
    {
        private bool isDirty;
        private bool isTracking;

        public ChangeTracker(Form form)
        {
            // Clears changes raised while the form was filled before it appeared, so only edits
            // made after it is shown count.
            form.Shown += (_, __) =>
            {
                isDirty = false;
            };

            form.FormClosing += (_, e) =>
            {
                if (isTracking && isDirty)
                {
                    // No is the default button; any answer other than Yes cancels the close and
                    // keeps the form open.
                    if (MessageBox.Show("If you cancel this dialog, the changes you made will not be saved.\r\n\r\nAre you sure you want to cancel?",
                                        "Are you sure?",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            };

            AddChangeTracking(form.Controls);

            // Set after the control walk; while it is false the closing handler never prompts.
            isTracking = true;
        }

        public bool IsDirty()
        {
            return isDirty;
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be attached to any further event that should
        /// count as an edit.
        /// </summary>
        public void TrackChange(object sender, EventArgs e)
        {
            isDirty = true;
        }

        public void Stop()
        {
            isTracking = false;
        }

        /// <summary>
        /// Recurses only into controls that are not a tracked type, so children of a tracked
        /// control are not visited, and controls added after construction are not tracked. Combo
        /// boxes count both picked and typed changes.
        /// </summary>
        private void AddChangeTracking(Control.ControlCollection controls)
        {
            if (controls != null)
            {
                foreach (Control control in controls)
                {
                    if (control is ComponentFactory.Krypton.Toolkit.KryptonTextBox)
                    {
                        ((ComponentFactory.Krypton.Toolkit.KryptonTextBox)control).TextChanged += TrackChange;
                    }
                    else if (control is ComponentFactory.Krypton.Toolkit.KryptonComboBox)
                    {
                        ((ComponentFactory.Krypton.Toolkit.KryptonComboBox)control).SelectedIndexChanged += TrackChange;
                        ((ComponentFactory.Krypton.Toolkit.KryptonComboBox)control).TextChanged += TrackChange;
                    }
                    else if (control is ComponentFactory.Krypton.Toolkit.KryptonCheckBox)
                    {
                        ((ComponentFactory.Krypton.Toolkit.KryptonCheckBox)control).CheckedChanged += TrackChange;
                    }
                    else if (control is ComponentFactory.Krypton.Toolkit.KryptonRadioButton)
                    {
                        ((ComponentFactory.Krypton.Toolkit.KryptonRadioButton)control).CheckedChanged += TrackChange;
                    }
                    else if (control is DateTimePicker)
                    {
                        control.TextChanged += TrackChange;
                    }
                    else
                    {
                        AddChangeTracking(control.Controls);
                    }
                }
            }
        }
    }
}

/*
 * Lets a Windows Forms control accept one dropped file. The constructor hooks the drag events
 * once, with dropping switched off. Enable supplies the callback and filename check and switches
 * dropping on, and Disable switches it off again. A drop reaches the callback only for a single
 * file the check accepts.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public class DragAndDrop
    {
        private readonly Control control;
        private Action<object> DropAction;
        private Predicate<string> FilenameValidator;

        public DragAndDrop(Control control)
        {
            this.control = control;
            // Drops stay refused until Enable supplies a validator and a callback.
            control.AllowDrop = false;
            control.DragEnter += (_, e) => HandleDragEnter(e);
            control.DragDrop += (_, e) => HandleDragDrop(e);
        }

        public void Disable()
        {
            // The stored callback and validator are kept, so a later Enable simply replaces them.
            control.AllowDrop = false;
        }

        public void Enable(Action<object> dropAction, Predicate<string> filenameValidator)
        {
            DropAction = dropAction;
            FilenameValidator = filenameValidator;
            control.AllowDrop = true;
        }

        private void HandleDragEnter(DragEventArgs e)
        {
            if (GetDraggedFileName(e) != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void HandleDragDrop(DragEventArgs e)
        {
            string fileName = GetDraggedFileName(e);
            if (DropAction != null && fileName != null)
            {
                // Posting runs the callback after the drop event returns; if this thread has no
                // synchronization context, the drop is ignored.
                SynchronizationContext.Current?
                    .Post(_ => DropAction(fileName), null);
            }
        }

        private string GetDraggedFileName(DragEventArgs e)
        {
            if (FilenameValidator != null && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Dropping two files together yields null, as does any path the validator rejects.
                if (e.Data.GetData(DataFormats.FileDrop) is string[] files &&
                    files.Length == 1 && FilenameValidator(files[0]))
                {
                    return files[0];
                }
            }
            return null;
        }
    }
}

/*
 * Lets a control accept a single dropped file. The constructor hooks DragEnter and DragDrop once
 * and leaves dropping off, Enable supplies the filename check and callback and turns dropping on,
 * and Disable turns it off again. A drop is accepted only when exactly one file is dragged and the
 * validator approves it. The callback is posted to the current synchronization context rather than
 * run inside the drop event.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public class DragAndDrop
    {
        private readonly Control control;
        Action<object> DropAction;
        Predicate<string> FilenameValidator;

        public DragAndDrop(Control control)
        {
            this.control = control;
            control.AllowDrop = false;
            control.DragEnter += (_, e) => HandleDragEnter(e);
            control.DragDrop += (_, e) => HandleDragDrop(e);
        }

        public void Disable()
        {
            // The callback and validator are kept, and a later Enable call replaces them.
            control.AllowDrop = false;
        }

        public void Enable(Action<object> dropAction, Predicate<string> filenameValidator)
        {
            this.DropAction = dropAction;
            this.FilenameValidator = filenameValidator;
            control.AllowDrop = true;
        }

        private void HandleDragEnter(DragEventArgs e)
        {
            var fileName = GetDraggedFileName(e);
            if (fileName != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void HandleDragDrop(DragEventArgs e)
        {
            var fileName = GetDraggedFileName(e);
            if (DropAction != null && fileName != null)
            {
                // Unsure whether this use of SynchronizationContext.Current is valid, but I really don't want to add a dependency just for BeginInvoke...
                SynchronizationContext.Current?.Post(_ => DropAction(fileName), null);
            }
        }

        private String GetDraggedFileName(DragEventArgs e)
        {
            // Returns null when Enable hasn't supplied a validator, when no file list is dragged,
            // or when more than one file is dragged.
            if (FilenameValidator != null && e.Data.GetDataPresent(DataFormats.FileDrop)
                && (e.Data.GetData(DataFormats.FileDrop) is string[] array && array.Length == 1 && FilenameValidator(array[0])))
            {
                return array[0];
            }
            else
            {
                return null;
            }
        }

    }
}

/*
 * Gives the FileDialogAdapterForm base a SaveFileDialog, built fresh on each call from DefaultExt,
 * InitialDirectory, Filter, Title and CheckFileExists.
 */
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class SaveFileDialogAdapter : FileDialogAdapterForm
    {
        protected override FileDialog GetDialog()
        {
            return new SaveFileDialog
            {
                DefaultExt = DefaultExt,
                InitialDirectory = InitialDirectory,
                Filter = Filter,
                Title = Title,
                CheckFileExists = CheckFileExists
            };
        }
    }
}

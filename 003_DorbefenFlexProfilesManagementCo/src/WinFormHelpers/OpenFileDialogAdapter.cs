/*
 * Gives the FileDialogAdapterForm base an OpenFileDialog, built fresh on each call from the
 * adapter's FileName, Filter, Title and CheckFileExists.
 */
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class OpenFileDialogAdapter : FileDialogAdapterForm
    {
        protected override FileDialog GetDialog()
        {
            return new OpenFileDialog
            {
                FileName = FileName,
                Filter = Filter,
                Title = Title,
                CheckFileExists = CheckFileExists
            };
        }
    }
}

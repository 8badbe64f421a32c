/*
 * Shows the Windows common file-open dialog so the user can pick one printer queue, and returns
 * that item's parsing name in PrintQueue. RunDialog applies the caption texts, allows non-file
 * items, starts in a fixed shell folder when that folder resolves, and filters items through
 * ShellItemFilter. A cancel returns false, and any other failure HRESULT is thrown as an
 * exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.NativeComInterfaces;

namespace Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing {
    [DefaultProperty("PrintQueue")]
    public class SelectPrintQueueDialog : CommonDialog {
        private const int S_OK        = 0;
        /// <summary>
        /// HRESULT that Show returns when the user cancels; it maps to a false result instead of an
        /// exception.
        /// </summary>
        private const int E_CANCELLED = unchecked((int) 0x800704C7);

        private string _printQueue;
        private string _selectButtonText;
        private string _selectedPrinterText;
        private string _title;

        public string PrintQueue {
            get { return _printQueue; }
        }

        public string SelectButtonText {
            get { return _selectButtonText; }

            set { _selectButtonText = value; }
        }

        public string SelectedPrinterText {
            get { return _selectedPrinterText; }

            set { _selectedPrinterText = value; }
        }

        public string Title {
            get { return _title; }

            set { _title = value; }
        }


        public override void Reset()
        {
            _printQueue         = null;
            _selectButtonText   = null;
            _selectedPrinterText = null;
            _title              = null;
        }

        protected override bool RunDialog(IntPtr hwndOwner) {
            IFileOpenDialog dialog = new FileOpenDialog();
            dialog.SetTitle(_title);
            dialog.SetOkButtonLabel(_selectButtonText);
            dialog.SetFileNameLabel(_selectedPrinterText);

            var dialogOptions =
                dialog.GetOptions() |
                FILEOPENDIALOGOPTIONS.FILEOPENDIALOGOPTIONS_ALLNONSTORAGEITEMS |
                FILEOPENDIALOGOPTIONS.FILEOPENDIALOGOPTIONS_DONTADDTORECENT;

            dialog.SetOptions(dialogOptions);

            var iid = typeof(IShellItem).GUID;
            // If the parsing name does not resolve to an IShellItem, SetFolder is skipped and the
            // dialog keeps its own starting folder.
            SafeNativeMethods.SHCreateItemFromParsingName("::{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}",
                                                         null,
                                                        ref iid,
                                                         out object iShellItem);

            if (iShellItem is IShellItem item) {
                dialog.SetFolder(item);
            }

            var shellItemFilter = new ShellItemFilter();
            dialog.SetFilter(shellItemFilter);

            int hresult = dialog.Show(hwndOwner);

            if (hresult == S_OK) {
                var results = dialog.GetResults();

                if (results != null) {
                    // Walks the results from last to first, for example indices 2, 1, 0 for a
                    // count of 3, and takes the name of the first non-null item it meets.
                    for (uint resultIndex = results.GetCount(); resultIndex > 0; resultIndex--) {
                        var result = results.GetItemAt(resultIndex - 1);

                        if (result != null) {
                            _printQueue = result.GetNameFromShellItem(SHGDNF.SHGDN_FORPARSING);
                            return true;
                        }
                    }
                }
            } else if (hresult == E_CANCELLED) {
                return false;
            } else {
                throw Marshal.GetExceptionForHR(hresult);
            }

            // Reached when Show succeeded but produced no result list or no non-null item;
            // PrintQueue then keeps its earlier value.
            return false;
        }
    }
}

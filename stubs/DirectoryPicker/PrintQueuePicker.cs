// Stand-in for the Windows shell's file open dialog used as print-queue picker (IFileOpenDialog, COM): no print server is here, so the queue path the user types (\\server\printer) is the picked item.
using System;

namespace Microsoft.Win32.NativeComInterfaces
{
    [Flags]
    public enum FILEOPENDIALOGOPTIONS : uint
    {
        FILEOPENDIALOGOPTIONS_ALLNONSTORAGEITEMS = 0x80,
        FILEOPENDIALOGOPTIONS_DONTADDTORECENT = 0x2000000,
    }

    public enum SHGDNF : uint
    {
        SHGDN_FORPARSING = 0x8000,
    }

    public interface IShellItem
    {
        string GetNameFromShellItem(SHGDNF flags);
    }

    public interface IShellItemArray
    {
        uint GetCount();
        IShellItem GetItemAt(uint index);
    }

    public interface IFileOpenDialog
    {
        void SetTitle(string title);
        void SetOkButtonLabel(string text);
        void SetFileNameLabel(string label);
        FILEOPENDIALOGOPTIONS GetOptions();
        void SetOptions(FILEOPENDIALOGOPTIONS options);
        void SetFolder(IShellItem folder);
        void SetFilter(ShellItemFilter filter);
        int Show(IntPtr hwndOwner);
        IShellItemArray GetResults();
    }

    internal class ShellItem : IShellItem, IShellItemArray
    {
        readonly string parsingName;

        public ShellItem(string parsingName) { this.parsingName = parsingName; }
        public string GetNameFromShellItem(SHGDNF flags) { return parsingName; }
        public uint GetCount() { return 1; }
        public IShellItem GetItemAt(uint index) { return this; }
    }

    /// <summary>Lets only print queues through: UNC names of a printer on a server.</summary>
    public class ShellItemFilter
    {
        public bool IncludeItem(IShellItem item)
        {
            string[] parts = item.GetNameFromShellItem(SHGDNF.SHGDN_FORPARSING).Split('\\');
            return parts.Length == 4 && parts[0].Length == 0 && parts[1].Length == 0 && parts[2].Length > 0 && parts[3].Length > 0;
        }
    }

    public class FileOpenDialog : IFileOpenDialog
    {
        const int S_OK = 0;
        const int E_CANCELLED = unchecked((int)0x800704C7);

        string title, fileNameLabel;
        FILEOPENDIALOGOPTIONS options;
        ShellItemFilter filter;
        ShellItem result;

        public void SetTitle(string title) { this.title = title; }
        /// <summary>
        /// Empty here, so the label is dropped, unlike the Windows dialog, which shows the given
        /// text on its OK button.
        /// </summary>
        public void SetOkButtonLabel(string text) { }
        public void SetFileNameLabel(string label) { fileNameLabel = label; }
        public FILEOPENDIALOGOPTIONS GetOptions() { return options; }
        public void SetOptions(FILEOPENDIALOGOPTIONS options) { this.options = options; }
        /// <summary>
        /// Ignored here; the Windows dialog opens in the folder it is given.
        /// </summary>
        public void SetFolder(IShellItem folder) { }
        public void SetFilter(ShellItemFilter filter) { this.filter = filter; }
        public IShellItemArray GetResults() { return result; }

        /// <summary>Asks again while the typed name is no item the filter lets through.</summary>
        public int Show(IntPtr hwndOwner)
        {
            for (;;)
            {
                string typed = NamePrompt.Ask(title ?? "Select Printer", (fileNameLabel ?? "Printer").Replace("&", string.Empty) + @" (\\server\printer):");
                if (string.IsNullOrEmpty(typed))
                    return E_CANCELLED;
                result = new ShellItem(typed);
                if (filter == null || filter.IncludeItem(result))
                    return S_OK;
            }
        }
    }
}

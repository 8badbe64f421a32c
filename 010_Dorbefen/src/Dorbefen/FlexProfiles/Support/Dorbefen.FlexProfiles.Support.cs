using System;
using System.Text;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using ComponentFactory.Krypton.Toolkit;
using System.Reflection;

namespace Dorbefen.FlexProfiles.Support
{
    #region AboutBox
    static class AboutBox
    {
        // Code snippet from
        // https://learn.microsoft.com/en-us/archive/msdn-magazine/2012/february/windows-with-c-adding-an-about-box-to-your-net-application
        // Constants defining the "about" message for sys menu interception
        const Int32 WM_SYSCOMMAND = 0x0112;
        const Int32 MF_STRING = 0x0;
        const Int32 MF_SEPARATOR = 0x800;
        /// <summary>
        /// This id comes back in WParam of WM_SYSCOMMAND when the item is chosen, so ProcessMessage
        /// must test the same value.
        /// </summary>
        const Int32 SYSMENU_ABOUT_ID = 0x1;
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private extern static IntPtr GetSystemMenu(IntPtr hWnd, Boolean bRevert);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private extern static Boolean AppendMenu(
           IntPtr hMenu,
           Int32 uFlags,
           Int32 uIDNewItem,
           String lpNewItem);

        /// <summary>
        /// Add "About" menu item to window context menu.
        /// </summary>
        /// <param name="handle"></param>
        public static void AddMenuItem(IntPtr handle)
        {
            // Get a handle for a copy of this window's system menu(for our menu modification)
            IntPtr hSysMenu = GetSystemMenu(handle, false);
            // Add the About menu item and seperator to the system menu
            AppendMenu(hSysMenu, MF_SEPARATOR, 0, String.Empty);
            // The separator is appended first so About sits apart from the standard items; each
            // call appends another separator and About pair.
            AppendMenu(hSysMenu, MF_STRING, (Int32)SYSMENU_ABOUT_ID, "&About");
        }

        /// <summary>
        /// Returns the first attribute of type T found on the assembly, searching inherited ones
        /// too, or null when there is none, so callers must check for null.
        /// </summary>
        private static T GetAssemblyAttribute<T>(Assembly assembly)
            where T: Attribute
        {
            T attribute = null;
            Object[] attributes = assembly.GetCustomAttributes(typeof(T), true);
            if ((attributes != null) && (attributes.Length > 0))
                attribute = attributes[0] as T;
            return attribute;
        }

        /// <summary>
        /// Intercept system menu "About" selection.
        /// </summary>
        /// <param name="m"></param>
        public static void ProcessMessage(Message m)
        {
            // Only the About command is handled; every other message is ignored here.
            if (m.Msg == WM_SYSCOMMAND && (IntPtr)m.WParam == (IntPtr)SYSMENU_ABOUT_ID)
            {
                // Any failure while reading attributes or showing the box is swallowed, so
                // choosing About never throws into the window's message handling.
                try
                {
                    // Show about dialog
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    AssemblyTitleAttribute titleAttribute =
                        GetAssemblyAttribute<AssemblyTitleAttribute>(assembly);
                    AssemblyCopyrightAttribute copyrightAttribute =
                        GetAssemblyAttribute<AssemblyCopyrightAttribute>(assembly);
                    String title = titleAttribute == null ? null : titleAttribute.Title;
                    String copyright = copyrightAttribute == null ? null : copyrightAttribute.Copyright;
                    if (!String.IsNullOrEmpty(title) && !String.IsNullOrEmpty(copyright))
                    {
                        copyright = copyright.Replace(
                            "Renvivan, LLC",
                            "Renvivan. All rights reserved. " +
                            "This product is protected by copyright and intellectual property laws " +
                            "in the United States and other countries as well as by international treaties. " +
                            "Renvivan products are covered by one or more patents listed at: " +
                            "https://www.renvivan.com/renvivan-patent-information/. " +
                            "Renvivan products are also covered by general and offering-specific legal terms, " +
                            "as well as the privacy and open-source software notices hosted on the " +
                            "Renvivan Legal Center at: https://www.renvivan.com/legal-center/. " +
                            "Renvivan, the Renvivan Logo, Workspace ONE, and Horizon are registered trademarks " +
                            "or trademarks of Renvivan in the United States and other jurisdictions. " +
                            "All other marks and names mentioned herein may be trademarks of their respective companies. " +
                            "“Renvivan” refers to Renvivan, LLC, Renvivan International Unlimited Company, " +
                            "and/or their subsidiaries.");

                        MessageBox.Show(string.Format("{0} {1}\n\n{2}",
                            title, Application.ProductVersion, copyright), title);
                    }
                }
                catch { }
            }
        }
    }
    #endregion

    #region FlexDebug
    /// <summary>
    /// Binds a checkbox to a marker file named FlexDebug.txt in the log file's directory, where
    /// checked means the file exists.
    /// </summary>
    class FlexDebug
    {
        KryptonCheckBox checkBox;

        /// <summary>
        /// Moves the Click handler from the old checkbox to the new one, so only the current box
        /// drives OnClick; null just detaches it.
        /// </summary>
        public KryptonCheckBox Control
        {
            set
            {
                if (checkBox != null)
                    checkBox.Click -= OnClick;
                checkBox = value;
                if (checkBox != null)
                    checkBox.Click += OnClick;
            }
        }

        string flexDebugTxtPath;
        /// <summary>
        /// Keeps only the directory of the given file: a value of C:\logs\app.log yields
        /// C:\logs\FlexDebug.txt. Nothing happens while no checkbox is attached, and an empty value
        /// or a failure in path handling leaves the path null.
        /// </summary>
        public string LogFilePath
        {
            set
            {
                if (checkBox == null)
                    return;
                flexDebugTxtPath = null;
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        flexDebugTxtPath = Path.Combine(
                            Path.GetDirectoryName(value), "FlexDebug.txt");
                    }
                    catch {}
                }
            }
        }

        public bool Enabled
        {
            set
            {
                // Needs Control to be set. Resetting both flags first leaves the box unchecked and
                // disabled whenever enabling is refused, the path is missing, or the existence
                // check throws.
                checkBox.Checked = checkBox.Enabled = false;
                if (value && !String.IsNullOrEmpty(flexDebugTxtPath))
                {
                    try
                    {
                        // Checked mirrors whether the marker exists on disk, not any stored flag.
                        checkBox.Checked = File.Exists(flexDebugTxtPath);
                        checkBox.Enabled = true;
                    }
                    catch {}
                }
            }
        }

        void OnClick(object sender, EventArgs e)
        {
            try
            {
                // XOR acts only when disk and checkbox disagree: checked with no file creates it,
                // unchecked with a file deletes it, and agreement does nothing.
                if (File.Exists(flexDebugTxtPath) ^ checkBox.Checked)
                {
                    if (checkBox.Checked)
                    {
                        // Only the file's existence is tested by this code; its contents are never
                        // read.
                        File.WriteAllText(flexDebugTxtPath, "# Created by Renvivan DEM Helpdesk Support Tool");
                    }
                    else
                        File.Delete(flexDebugTxtPath);
                }
            }
            catch (Exception ex)
            {
                // The verb follows the checkbox state, which gives the action that was attempted.
                MessageBox.Show(string.Format("Error {0} file '{1}':\n\n{2}",
                    checkBox.Checked ? "creating" : "deleting",
                    flexDebugTxtPath, ex.Message),
                    "caption", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Rerunning the Enabled setter resyncs the box with the disk, so after a failed create
            // or delete the box shows the file's actual state.
            Enabled = true;
        }
    }
    #endregion

    #region KryptonToolkitHelper
    static class KryptonToolkitHelper
    {
        #region Set Cue Banner (placeholder text)
        // https://stackoverflow.com/questions/545637/c-sharp-clean-way-to-show-a-details-prompt-that-is-on-the-inside-of-a-textbox-u
        internal static void SetCueBanner(this KryptonTextBox that, string cueBanner, bool showAlways)
        {
            // Child windows can only be enumerated once the handle exists; multiline boxes are
            // left unchanged.
            if (that.IsHandleCreated && !that.Multiline)
            {
                // A single 260-character buffer is reused for every child's class name, and
                // GetClassName is bounded by its capacity.
                var sb = new StringBuilder(260);

                // Walks the text box's child windows looking for one whose class name contains
                // EDIT, and sends the cue banner to that native window.
                UnsafeNativeMethods.EnumChildWindows(
                    new HandleRef(that, that.Handle),
                    (hWnd, lParam) => {
                        UnsafeNativeMethods.GetClassName(
                            new HandleRef(null, hWnd), sb, sb.Capacity);

                        if (sb.ToString().IndexOf("EDIT", System.StringComparison.Ordinal) != -1)
                        {
                            // The banner is copied to unmanaged memory for the message, and the
                            // handle is disposed when the block ends, after SendMessage returns.
                            using (SafeGlobalHandle handle =
                                new SafeGlobalHandle(Marshal.StringToHGlobalUni(cueBanner), true))
                            {
                                // showAlways goes in wParam: when true, the banner stays visible
                                // while the control has focus.
                                UnsafeNativeMethods.SendMessage(hWnd, NativeMethods.EM_SETCUEBANNER, showAlways, handle.DangerousGetHandle());
                            }

                            return false; // <-- DONE, end of enumeration
                        }

                        return true; // continue enumeration
                    }, NativeMethods.NullHandleRef);
            }
        }
        #endregion Set Cue Banner (placeholder text)
    }
    #endregion

    #region ConfigNameComparer
    /// <summary>
    /// Orders path strings one segment at a time, and a path that ends at a level sorts after one
    /// that goes deeper. Example: comparing z\b with a, at segment 0 only a is last, so the result
    /// is -1 and z\b sorts first; when both end at the same level, their last segments are compared
    /// as plain strings.
    /// </summary>
    class ConfigNameComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            string[] x1 = (x as string).Split(Path.DirectorySeparatorChar);
            string[] y1 = (y as string).Split(Path.DirectorySeparatorChar);

            for (int i = 0; i < x1.Length && i < y1.Length; i++)
            {
                bool x1_last = (i == (x1.Length-1));
                bool y1_last = (i == (y1.Length-1));
                // The default string.Compare is used, which is culture-sensitive and
                // case-sensitive.
                int r = string.Compare(x1[i], y1[i]);
                if (x1_last && y1_last)
                    return r;
                else if (x1_last)
                    return 1;
                else if (y1_last)
                    return -1;
                else if (r != 0)
                    return r;
            }
            return 0;
        }

        /// <summary>
        /// The comparer keeps no state, so this one shared instance can serve every sort.
        /// </summary>
        public static ConfigNameComparer Compare = new ConfigNameComparer();
    }
    #endregion

    #region ColumnComparer
    // https://learn.microsoft.com/en-us/previous-versions/ms996467(v=msdn.10)
    // https://learn.microsoft.com/en-us/previous-versions/ms996471(v=msdn.10)
    // https://learn.microsoft.com/en-us/previous-versions/ms996476(v=msdn.10)
    abstract class ColumnComparer : IComparer
    {
        /// <summary>
        /// Index into ListViewItem.SubItems; it must be in range for every item being sorted.
        /// </summary>
        readonly int column;
        IComparer comparer;
        SortOrder sorting;

        /// <summary>
        /// A null comparer is rejected here, so Compare never has to check for it.
        /// </summary>
        protected ColumnComparer(int column, SortOrder sorting, IComparer comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");

            this.column = column;
            this.comparer = comparer;
            this.sorting = sorting;
        }

        public int Column
        {
            get { return column; }
        }

        public IComparer Comparer
        {
            get { return comparer; }
        }

        public SortOrder Sorting
        {
            get { return sorting; }
            // Only the direction can change on an existing instance; the column and inner comparer
            // stay fixed.
            set { sorting = value; }
        }

        public abstract int Compare(object x, object y);
    }

    class ColumnTagComparer : ColumnComparer
    {
        public ColumnTagComparer(int column, SortOrder sorting, IComparer comparer)
            : base(column, sorting, comparer)
        {}

        /// <summary>
        /// Compares the Tag objects of the column's sub-items, so a value stored behind the
        /// displayed text decides the order. None, or an argument that is not a ListViewItem, makes
        /// the pair compare equal, and Descending negates the result: 3 becomes -3.
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (Sorting == SortOrder.None)
                return 0;

            ListViewItem item_x = x as ListViewItem;
            ListViewItem item_y = y as ListViewItem;
            if (item_x == null || item_y == null)
                return 0;

            int val = Comparer.Compare(item_x.SubItems[Column].Tag,
                item_y.SubItems[Column].Tag);
            switch (Sorting)
            {
                case SortOrder.Ascending:
                    return val;
                case SortOrder.Descending:
                    return -val;
                default:
                    return 0;
            }
        }
    }

    class ColumnTextComparer : ColumnComparer
    {
        public ColumnTextComparer(int column, SortOrder sorting, IComparer comparer)
            : base(column, sorting, comparer)
        { }

        /// <summary>
        /// Works like the tag comparer but on the displayed sub-item text, so the order depends
        /// entirely on how the inner comparer treats strings.
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (Sorting == SortOrder.None)
                return 0;

            ListViewItem item_x = x as ListViewItem;
            ListViewItem item_y = y as ListViewItem;
            if (item_x == null || item_y == null)
                return 0;

            int val = Comparer.Compare(item_x.SubItems[Column].Text,
                item_y.SubItems[Column].Text);
            switch (Sorting)
            {
                case SortOrder.Ascending:
                    return val;
                case SortOrder.Descending:
                    return -val;
                default:
                    return 0;
            }
        }
    }
    #endregion
}

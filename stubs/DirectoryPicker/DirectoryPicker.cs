// Stand-in for the Windows directory object picker (objsel.dll, COM): Active Directory isn't here, so the name the user types is the picked object, resolved by StandInDirectory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Win32.NativeComInterfaces
{
    [Flags]
    public enum DSOP_SCOPE_TYPE : uint
    {
        DSOP_SCOPE_TYPE_TARGET_COMPUTER = 0x1,
        DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN = 0x2,
        DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN = 0x4,
        DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN = 0x8,
        DSOP_SCOPE_TYPE_GLOBAL_CATALOG = 0x10,
        DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN = 0x20,
        DSOP_SCOPE_TYPE_EXTERNAL_DOWNLEVEL_DOMAIN = 0x40,
        DSOP_SCOPE_TYPE_WORKGROUP = 0x80,
        DSOP_SCOPE_TYPE_USER_ENTERED_UPLEVEL_SCOPE = 0x100,
        DSOP_SCOPE_TYPE_USER_ENTERED_DOWNLEVEL_SCOPE = 0x200,
    }

    [Flags]
    public enum DSOP_SCOPE_FLAG : uint
    {
        DSOP_SCOPE_FLAG_STARTING_SCOPE = 0x1,
        DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS = 0x80,
        DSOP_SCOPE_FLAG_DEFAULT_FILTER_GROUPS = 0x100,
        DSOP_SCOPE_FLAG_DEFAULT_FILTER_COMPUTERS = 0x200,
        DSOP_SCOPE_FLAG_DEFAULT_FILTER_CONTACTS = 0x400,
        DSOP_SCOPE_FLAG_WANT_DOWNLEVEL_BUILTIN_PATH = 0x4000,
    }

    [Flags]
    public enum DSOP_FILTER : uint
    {
        DSOP_FILTER_USERS = 0x2,
        DSOP_FILTER_BUILTIN_GROUPS = 0x4,
        DSOP_FILTER_WELL_KNOWN_PRINCIPALS = 0x8,
        DSOP_FILTER_UNIVERSAL_GROUPS_SE = 0x100,
        DSOP_FILTER_GLOBAL_GROUPS_SE = 0x400,
        DSOP_FILTER_COMPUTERS = 0x800,
        DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE = 0x1000,
        DSOP_FILTER_CONTACTS = 0x400000,
    }

    [Flags]
    public enum DSOP_DOWNLEVEL_FILTER : uint
    {
        DSOP_DOWNLEVEL_FILTER_USERS = 0x80000001,
        DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = 0x80000002,
        DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = 0x80000004,
        DSOP_DOWNLEVEL_FILTER_COMPUTERS = 0x80000008,
        DSOP_DOWNLEVEL_FILTER_EXCLUDE_BUILTIN_GROUPS = 0x80008000,
        DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS = 0x80020000,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_UPLEVEL_FILTER_FLAGS
    {
        public DSOP_FILTER flBothModes;
        public DSOP_FILTER flMixedModeOnly;
        public DSOP_FILTER flNativeModeOnly;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_FILTER_FLAGS
    {
        public DSOP_UPLEVEL_FILTER_FLAGS Uplevel;
        public DSOP_DOWNLEVEL_FILTER flDownlevel;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DSOP_SCOPE_INIT_INFO
    {
        public uint cbSize;
        public DSOP_SCOPE_TYPE flType;
        public DSOP_SCOPE_FLAG flScope;
        public DSOP_FILTER_FLAGS FilterFlags;
        public string pwzDcName;
        public string pwzADsPath;
        public int hr;
    }

    public class DsObjectPickerInitializationInfo
    {
        public bool AllowSelectMultipleObjects { get; set; }
        public string[] AttributeNames { get; set; }
        public DSOP_SCOPE_INIT_INFO[] Scopes { get; set; }
        public bool SkipTargetComputerDCCheck { get; set; }
        public string TargetComputer { get; set; }
    }

    public class DsObjectPickerSelection
    {
        public string Name { get; internal set; }
        public DSOP_SCOPE_TYPE Scope { get; internal set; }
        public string UserPrincipalName { get; internal set; }
        public object[] Attributes { get; internal set; }
    }

    public class DsObjectPickerSelectionList : IEnumerable<DsObjectPickerSelection>
    {
        readonly List<DsObjectPickerSelection> items = new List<DsObjectPickerSelection>();

        internal void Add(DsObjectPickerSelection selection) { items.Add(selection); }
        public IEnumerator<DsObjectPickerSelection> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public interface IDsObjectPicker
    {
        void Initialize(DsObjectPickerInitializationInfo info);
        DsObjectPickerSelectionList InvokeDialog(IntPtr hwndParent);
    }

    public interface IDsObjectPickerCredentials : IDsObjectPicker
    {
        void SetCredentials(string userName, string password);
    }

    /// <summary>
    /// Asks for the object's name ("name" or "DOMAIN\name"); the object is the stand-in
    /// directory's account of that name, in the starting scope.
    /// </summary>
    public class DsObjectPickerClass : IDsObjectPicker
    {
        DsObjectPickerInitializationInfo info;

        public void Initialize(DsObjectPickerInitializationInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// Unlike the Windows object picker, which searches the configured scopes under its filters
        /// and is owned by hwndParent, this stub ignores hwndParent and only prompts for a name. It
        /// reads just the starting scope and its default user filter; with no starting scope it
        /// falls back to a zeroed scope and asks for a group.
        /// </summary>
        public DsObjectPickerSelectionList InvokeDialog(IntPtr hwndParent)
        {
            DSOP_SCOPE_INIT_INFO scope = Array.Find(info.Scopes ?? new DSOP_SCOPE_INIT_INFO[0],
                s => (s.flScope & DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_STARTING_SCOPE) != 0);
            bool users = (scope.flScope & DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS) != 0;
            string typed = NamePrompt.Ask(users ? "Select User" : "Select Group", "Enter the object name:");
            if (string.IsNullOrEmpty(typed))
                return null;

            var list = new DsObjectPickerSelectionList();
            string account = StandInDirectory.Register(typed, users);
            string name = account.Substring(account.IndexOf('\\') + 1);
            // Only objectSid and sAMAccountName are filled here, while any other requested
            // attribute stays null, unlike the Windows picker, which fetches every attribute asked
            // for.
            var attributes = new object[info.AttributeNames == null ? 0 : info.AttributeNames.Length];
            for (int i = 0; i < attributes.Length; i++)
            {
                string attribute = info.AttributeNames[i];
                if (string.Equals(attribute, "objectSid", StringComparison.OrdinalIgnoreCase))
                    attributes[i] = StandInDirectory.SidOf(account);
                else if (string.Equals(attribute, "sAMAccountName", StringComparison.OrdinalIgnoreCase))
                    attributes[i] = name;
            }
            list.Add(new DsObjectPickerSelection
            {
                Name = name,
                Scope = scope.flType,
                UserPrincipalName = users ? name + "@" + StandInDirectory.Domain : null,
                Attributes = attributes
            });
            return list;
        }
    }

    /// <summary>The credentials only matter to a real directory: they are kept, not checked.</summary>
    public class DsObjectPickerCredentialsClass : DsObjectPickerClass, IDsObjectPickerCredentials
    {
        /// <summary>
        /// The body is empty in this stub and the credentials are dropped, whereas the Windows
        /// picker uses the credentials it is given to connect to the directory.
        /// </summary>
        public void SetCredentials(string userName, string password)
        {
        }
    }

    /// <summary>A one-line name prompt, the stand-in pickers' window.</summary>
    internal static class NamePrompt
    {
        public static string Ask(string title, string label)
        {
            using (var form = new Form { Name = "NamePrompt", Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(360, 90), MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var text = new TextBox { Name = "txtName", Location = new Point(10, 28), Size = new Size(340, 20) };
                var ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 58) };
                var cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 58) };
                form.Controls.AddRange(new Control[] { new Label { Text = label, Location = new Point(10, 8), AutoSize = true }, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? text.Text.Trim() : null;
            }
        }
    }
}

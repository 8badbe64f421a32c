// Stand-in for the Win32 calls NetUtils and the pickers make (advapi32, netapi32, kernel32, shell32): computer names come from the managed calls, the domain, its controller and its accounts from StandInDirectory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32.NativeComInterfaces;

namespace Microsoft.Win32
{
    internal static class SafeNativeMethods
    {
        internal const int NERR_SUCCESS = 0;
        internal const int ERROR_INSUFFICIENT_BUFFER = 122;
        const int ERROR_NOT_SUPPORTED = 50;
        const int ERROR_NONE_MAPPED = 1332;
        const int NERR_DCNotFound = 2453;

        internal enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer,
            SidTypeLabel
        }

        internal enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified
        }

        internal enum NETSETUP_JOIN_STATUS
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHARE_INFO_1
        {
            public string shi1_netname;
            public uint shi1_type;
            public string shi1_remark;
        }

        /// <summary>
        /// Resolves the stand-in directory's accounts; sizes and last error as the Win32 call gives
        /// them (the lengths asked for count the terminating null).
        /// </summary>
        internal static bool LookupAccountSid(string systemName, byte[] sid, StringBuilder name, ref uint cchName,
            StringBuilder referencedDomainName, ref uint cchReferencedDomainName, out SID_NAME_USE use)
        {
            use = SID_NAME_USE.SidTypeUnknown;
            // Only SIDs handed out through StandInDirectory.Register resolve here, while
            // LookupAccountSid resolves any account the system or its domain knows, including
            // well-known SIDs such as Everyone.
            string account = StandInDirectory.AccountOf(new SecurityIdentifier(sid, 0).Value, out bool isUser);
            if (account == null)
                return Fail(ERROR_NONE_MAPPED);

            int slash = account.IndexOf('\\');
            string domain = account.Substring(0, slash), user = account.Substring(slash + 1);
            if (cchName <= user.Length || cchReferencedDomainName <= domain.Length)
            {
                cchName = (uint)user.Length + 1;
                cchReferencedDomainName = (uint)domain.Length + 1;
                return Fail(ERROR_INSUFFICIENT_BUFFER);
            }
            name.Clear().Append(user);
            referencedDomainName.Clear().Append(domain);
            cchName = (uint)user.Length;
            cchReferencedDomainName = (uint)domain.Length;
            use = isUser ? SID_NAME_USE.SidTypeUser : SID_NAME_USE.SidTypeGroup;
            return true;
        }

        internal static bool GetComputerNameEx(COMPUTER_NAME_FORMAT format, char[] buffer, ref int length)
        {
            string host = Dns.GetHostName(), domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string value;
            switch (format)
            {
                case COMPUTER_NAME_FORMAT.ComputerNameNetBIOS:
                case COMPUTER_NAME_FORMAT.ComputerNamePhysicalNetBIOS:
                    value = Environment.MachineName;
                    break;
                case COMPUTER_NAME_FORMAT.ComputerNameDnsDomain:
                case COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsDomain:
                    value = domain;
                    break;
                case COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified:
                case COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsFullyQualified:
                    value = string.IsNullOrEmpty(domain) ? host : host + "." + domain;
                    break;
                default:
                    value = host;
                    break;
            }
            if (buffer == null || buffer.Length <= value.Length)
            {
                length = value.Length + 1;
                // The last error here is ERROR_INSUFFICIENT_BUFFER, whereas GetComputerNameEx
                // reports ERROR_MORE_DATA when the buffer is too small.
                return Fail(ERROR_INSUFFICIENT_BUFFER);
            }
            value.CopyTo(0, buffer, 0, value.Length);
            length = value.Length;
            return true;
        }

        internal static int NetGetJoinInformation(string computer, out string name, out NETSETUP_JOIN_STATUS status)
        {
            // The computer argument is ignored and the result is always a join to the user domain,
            // whereas NetGetJoinInformation reports the named computer's actual status, which can
            // be unjoined or a workgroup.
            name = StandInDirectory.Domain;
            status = NETSETUP_JOIN_STATUS.NetSetupDomainName;
            return NERR_SUCCESS;
        }

        internal static int NetGetDCName(string server, string domain, out string bufPtr)
        {
            bufPtr = null;
            if (!string.IsNullOrEmpty(domain) && !string.Equals(domain, StandInDirectory.Domain, StringComparison.OrdinalIgnoreCase))
                return NERR_DCNotFound;
            bufPtr = @"\\" + StandInDirectory.DomainController;
            return NERR_SUCCESS;
        }

        /// <summary>No file server is here: every share is unknown to it.</summary>
        internal static int NetShareGetInfo(string server, string share, int level, out IntPtr bufPtr)
        {
            bufPtr = IntPtr.Zero;
            return ERROR_NOT_SUPPORTED;
        }

        internal static int NetApiBufferFree(HandleRef buffer)
        {
            // Frees nothing here; the Win32 call releases a buffer that a Net function allocated.
            return NERR_SUCCESS;
        }

        /// <summary>Only the printers folder (the print-queue picker's start) is known.</summary>
        internal static int SHCreateItemFromParsingName(string path, object pbc, ref Guid riid, out object ppv)
        {
            // Any path gives an item and success here, and riid and the bind context are ignored;
            // the Windows call fails for a name it cannot parse.
            ppv = new ShellItem(path);
            return 0;
        }

        static bool Fail(int error)
        {
            // Mono keeps the last Win32 error per thread and sets it through this internal call.
            typeof(Marshal).GetMethod("SetLastWin32Error", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(null, new object[] { error });
            return false;
        }
    }

    /// <summary>
    /// The directory the stand-ins answer from: the domain is this machine's user domain, its
    /// controller this machine, and an account exists once a picker has handed it out. Its SID is
    /// fixed by the domain and account names, so the same name always gives the same SID.
    /// </summary>
    internal static class StandInDirectory
    {
        static readonly Dictionary<string, KeyValuePair<string, bool>> accounts = new Dictionary<string, KeyValuePair<string, bool>>();

        public static string Domain { get { return Environment.UserDomainName; } }
        public static string DomainController { get { return Environment.MachineName; } }

        /// <summary>"name" or "DOMAIN\name" to the account "DOMAIN\name", known from now on.</summary>
        public static string Register(string typed, bool isUser)
        {
            string account = typed.Contains("\\") ? typed : Domain + "\\" + typed;
            lock (accounts)
                accounts[Sid(account).Value] = new KeyValuePair<string, bool>(account, isUser);
            return account;
        }

        public static byte[] SidOf(string account)
        {
            SecurityIdentifier sid = Sid(account);
            var bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);
            return bytes;
        }

        public static string AccountOf(string sid, out bool isUser)
        {
            KeyValuePair<string, bool> entry;
            lock (accounts)
            {
                bool found = accounts.TryGetValue(sid, out entry);
                isUser = entry.Value;
                return found ? entry.Key : null;
            }
        }

        static SecurityIdentifier Sid(string account)
        {
            int slash = account.IndexOf('\\');
            byte[] domain = Hash(account.Substring(0, slash)), name = Hash(account.Substring(slash + 1));
            uint rid = 1000 + BitConverter.ToUInt32(name, 0) % 0x3FFFFFFF;
            return new SecurityIdentifier(string.Format("S-1-5-21-{0}-{1}-{2}-{3}",
                BitConverter.ToUInt32(domain, 0), BitConverter.ToUInt32(domain, 4), BitConverter.ToUInt32(domain, 8), rid));
        }

        static byte[] Hash(string text)
        {
            using (var md5 = MD5.Create())
                return md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToUpperInvariant()));
        }
    }
}

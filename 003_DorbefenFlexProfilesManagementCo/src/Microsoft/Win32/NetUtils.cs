/*
 * Wraps Win32 account, computer-name and network-management calls in managed methods that return
 * strings, enums or a share record, and turns error codes into Win32Exception. Account lookup and
 * computer-name lookup use two calls: the first passes no buffer to learn the size needed, and the
 * second fills a buffer of that size. The Net wrappers compare the returned status to NERR_SUCCESS
 * and throw otherwise. The share query frees its native buffer in a finally block. The credential
 * helpers are plain managed code.
 */
using System;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Microsoft.Win32
{
    public static class NetUtils
    {
        #region NetUtils Methods

        /// <summary>
        /// Returns DOMAIN\name when the lookup reports a domain and the bare name otherwise; a null
        /// system name has the local machine resolve the SID.
        /// </summary>
        public static string GetAccountName(byte[] sid)
        {
            StringBuilder name = new StringBuilder();
            UInt32 cchName = 0;

            StringBuilder referencedDomainName = new StringBuilder();
            UInt32 cchReferencedDomainName = 0;

            SafeNativeMethods.SID_NAME_USE use;

            // This sizing call passes zero lengths. It is expected to fail and report the needed
            // sizes in cchName and cchReferencedDomainName, so any error other than
            // ERROR_INSUFFICIENT_BUFFER is thrown.
            SafeNativeMethods.LookupAccountSid(null, sid, name, ref cchName, referencedDomainName, ref cchReferencedDomainName, out use);
            int lastWin32Error = Marshal.GetLastWin32Error();
            if (lastWin32Error != SafeNativeMethods.ERROR_INSUFFICIENT_BUFFER)
            {
                throw new Win32Exception(lastWin32Error);
            }

            name.EnsureCapacity((int)cchName);
            referencedDomainName.EnsureCapacity((int)cchReferencedDomainName);

            // This is the real lookup, into buffers grown to the capacities reported by the sizing
            // call.
            if (!SafeNativeMethods.LookupAccountSid(null, sid, name, ref cchName, referencedDomainName, ref cchReferencedDomainName, out use))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            if (referencedDomainName.Length > 0)
            {
                return String.Format("{0}\\{1}", referencedDomainName, name);
            }

            return name.ToString();
        }

        public static string GetComputerName(ComputerName name)
        {
            // Only values that exist in COMPUTER_NAME_FORMAT are passed on; any other value
            // returns null.
            if (Enum.IsDefined(typeof(SafeNativeMethods.COMPUTER_NAME_FORMAT), Convert.ToInt32(name)))
            {
                Int32 length = 0;
                // A null buffer makes this call fail and set length to the size needed; if it
                // succeeds instead, nothing is read and null is returned.
                if (!SafeNativeMethods.GetComputerNameEx((SafeNativeMethods.COMPUTER_NAME_FORMAT)name, null, ref length))
                {
                    char[] buffer = new char[length];
                    if (SafeNativeMethods.GetComputerNameEx((SafeNativeMethods.COMPUTER_NAME_FORMAT)name, buffer, ref length))
                    {
                        // After the second call, length holds the number of characters written, so
                        // only that part of the buffer becomes the string; a zero length returns
                        // null.
                        if (length > 0)
                        {
                            return new string(buffer, 0, length);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a user name at its first backslash into domain and user: CORP\alice gives domain
        /// CORP and user alice, while alice alone leaves domain null. A null credential, or one
        /// with an empty user name, yields a credential whose user, password and domain are all
        /// null.
        /// </summary>
        public static NetworkCredential GetCredentialWithDomain(NetworkCredential credential)
        {
            if (credential == null)
            {
                return new NetworkCredential(null, (string)null);
            }
            else
            {
                string userName = credential.UserName;
                string actualUserName = null;
                string password = null;
                string domain = null;

                if (!String.IsNullOrEmpty(userName))
                {
                    int index = userName.IndexOf("\\");
                    if (index != -1)
                    {
                        domain = userName.Substring(0, index);
                        actualUserName = userName.Substring(index + 1);
                    }
                    else
                    {
                        actualUserName = userName;
                    }

                    // The password is carried over only when a user name is present.
                    password = credential.Password;
                }

                return new NetworkCredential(actualUserName, password, domain);
            }
        }

        public static string GetDomainControllerName(string server, string domain)
        {
            string bufPtr;

            int retVal = SafeNativeMethods.NetGetDCName(server, domain, out bufPtr);

            if (retVal != SafeNativeMethods.NERR_SUCCESS)
            {
                throw new Win32Exception(retVal);
            }

            return bufPtr;
        }

        /// <summary>
        /// Throws on a non-success status. Any join status other than the three mapped ones becomes
        /// Unknown, and name is filled by the native call.
        /// </summary>
        public static ComputerJoinStatus GetJoinInformation(string computer, out string name)
        {
            SafeNativeMethods.NETSETUP_JOIN_STATUS status = SafeNativeMethods.NETSETUP_JOIN_STATUS.NetSetupUnknownStatus;

            int retVal = SafeNativeMethods.NetGetJoinInformation(computer, out name, out status);
            if (retVal != SafeNativeMethods.NERR_SUCCESS)
            {
                throw new Win32Exception(retVal);
            }

            switch (status)
            {
                case SafeNativeMethods.NETSETUP_JOIN_STATUS.NetSetupUnjoined:
                    return ComputerJoinStatus.Unjoined;
                case SafeNativeMethods.NETSETUP_JOIN_STATUS.NetSetupWorkgroupName:
                    return ComputerJoinStatus.Workgroup;
                case SafeNativeMethods.NETSETUP_JOIN_STATUS.NetSetupDomainName:
                    return ComputerJoinStatus.Domain;
                default:
                    return ComputerJoinStatus.Unknown;
            }
        }

        public static ShareInformation GetShareInformation(string server, string share)
        {
            IntPtr bufPtr = IntPtr.Zero;

            int retVal = 0;
            try
            {
                // Level 1 requests the SHARE_INFO_1 layout that is read back below.
                retVal = SafeNativeMethods.NetShareGetInfo(server, share, 1, out bufPtr);

                if (retVal != SafeNativeMethods.NERR_SUCCESS)
                {
                    throw new Win32Exception(retVal);
                }

                // Copies the native record into a managed struct, so its values survive the buffer
                // being released in finally.
                SafeNativeMethods.SHARE_INFO_1 info = (SafeNativeMethods.SHARE_INFO_1)Marshal.PtrToStructure(bufPtr, typeof(SafeNativeMethods.SHARE_INFO_1));

                return new ShareInformation
                {
                    Name = info.shi1_netname,
                    Remark = info.shi1_remark,
                    Type = (ShareType)Convert.ChangeType(info.shi1_type, typeof(ShareType))
                };
            }
            finally
            {
                // Runs on both success and failure, and the buffer is released only if the call
                // handed one back.
                if (bufPtr != IntPtr.Zero)
                {
                    retVal = SafeNativeMethods.NetApiBufferFree(new HandleRef(null, bufPtr));
                    if (retVal != SafeNativeMethods.NERR_SUCCESS)
                    {
                        throw new Win32Exception(retVal);
                    }
                }
            }
        }

        public static bool IsCredentialUserNameSet(NetworkCredential credential)
        {
            return credential != null && !String.IsNullOrEmpty(credential.UserName);
        }

        public static bool IsCredentialUserNameAndPasswordSet(NetworkCredential credential)
        {
            // Both user name and password must be non-empty, and a null credential gives false.
            return credential != null && !String.IsNullOrEmpty(credential.UserName) && !String.IsNullOrEmpty(credential.Password);
        }

        #endregion
    }
}

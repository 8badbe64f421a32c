using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Text;

namespace System.Net
{
    #region Enums & Structs

    /// <summary>Contains DNS API flags.</summary>
    [Flags]
    public enum DnsOptions : uint
    {
        /// <summary>
        /// Standard has the same value 0 as None, so the two are interchangeable.
        /// </summary>
        None = 0,
        Standard = 0x00000000,
        AcceptTruncated = 0x00000001,
        UseWire = 0x00000002,
        Unicast_Only = 0x00000004,
        NoRecursion = 0x00000008,
        DisableCache = 0x00000080,
        DisableRecursion = 0x00000100,
        DisableWire = 0x00000400,
        DisableUnicast = 0x00000800,
        TreatAsFile = 0x00001000,
        DisableNetbios = 0x00020000,
        /// <summary>
        /// This covers the high 16 bits. Combining it with other options sets bits the native API
        /// keeps for itself.
        /// </summary>
        ReservedFlags = 0xFFFF0000
    }

    /// <summary>Specifies how to free data returned by the <see cref="DnsApi.Query"/> method.</summary>
    public enum DnsFree
    {
        /// <summary>Frees each record and then the record list itself.</summary>
        RecordList = 1,
        /// <summary>Frees the data as a single flat block.</summary>
        Flat = 0,
        /// <summary>Calls the DnsApiFree function for each record and then the <see langword="LocalFree"/> function for @pRecordList.</summary>
        Parsed = 2
    }

    /// <summary>DNS Record flags.</summary>
    public struct DnsRecordFlags
    {
        private Int32 Value;

        /// <summary>DNS record character set.</summary>
        public DnsCharSet CharSet
        {
            // The character set sits in bits 3 and 4 of the record flags. For example, Value 0x10
            // gives (0x10 & 0x18) >> 3 = 2.
            get { return (DnsCharSet)((Value & 0x18) >> 3); }
        }
    }

    /// <summary>A DNS A Record.</summary>
    public struct DnsAData : IDnsData
    {
        /// <summary>IP address.</summary>
        public IPAddress IpAddress
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS AAAA Record.</summary>
    public struct DnsAaaaData : IDnsData
    {
        /// <summary>IPv6 address.</summary>
        public IPAddress Ip6Address
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS CName Record.</summary>
    public struct DnsCnameData : IDnsData
    {
        /// <summary>Canonical name (or alias).</summary>
        public String NameHost
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS MX record.</summary>
    public struct DnsMxData : IDnsData
    {
        /// <summary>Fully qualified domain name of the host behind this mail-exchange object.</summary>
        public String NameExchange
        {
            get;
            internal set;
        }

        /// <summary>Preference: lower value means more preferred.</summary>
        public Int16 Preference
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS PTR record.</summary>
    public struct DnsPtrData : IDnsData
    {
        /// <summary>Domain name of the PTR record.</summary>
        public String NameHost
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS SOA record.</summary>
    public struct DnsSoaData : IDnsData
    {
        /// <summary>Time, in seconds, how long the record should be kept in cache.</summary>
        public Int32 DefaultTtl
        {
            get;
            internal set;
        }

        /// <summary>Time, in seconds, before zone contents become expired.</summary>
        public Int32 Expire
        {
            get;
            internal set;
        }

        /// <summary>Domain name of the person responsible for zone administration.</summary>
        public String NameAdministrator
        {
            get;
            internal set;
        }

        /// <summary>Fully qualified host name of the primary NS server for the zone.</summary>
        public String NamePrimaryServer
        {
            get;
            internal set;
        }

        /// <summary>Time, in seconds, before zone should be refreshed.</summary>
        public Int32 Refresh
        {
            get;
            internal set;
        }

        /// <summary>Time, in seconds, the secondary server waits to check again if retrieving the zone from the primary server failed.</summary>
        public Int32 Retry
        {
            get;
            internal set;
        }

        /// <summary>The zone serial number, which should be incremented by the administrator each time the zone changes.</summary>
        public Int32 SerialNo
        {
            get;
            internal set;
        }
    }

    /// <summary>A DNS SRV record.</summary>
    public struct DnsSrvData : IDnsData
    {
        /// <summary>Fully qualified domain name of the service host.</summary>
        public String NameTarget
        {
            get;
            internal set;
        }

        /// <summary>Port number of the host.</summary>
        public Int16 Port
        {
            get;
            internal set;
        }

        /// <summary>The record priority.</summary>
        public Int16 Priority
        {
            get;
            internal set;
        }

        /// <summary>The weight for the record.</summary>
        public Int16 Weight
        {
            get;
            internal set;
        }
    }

    /// <summary>A TXT record.</summary>
    public struct DnsTxtData : IDnsData
    {
        /// <summary>The text string.</summary>
        public String[] StringArray
        {
            get;
            internal set;
        }
    }

    /// <summary>A single DNS record.</summary>
    public sealed class DnsRecord
    {
        /// <summary>DNS data.</summary>
        public IDnsData Data
        {
            get;
            internal set;
        }

        /// <summary>Resource Record flags.</summary>
        public DnsFlags Flags
        {
            get;
            internal set;
        }

        /// <summary>Owner name of the resource record.</summary>
        public String Name
        {
            get;
            internal set;
        }

        /// <summary>Length, in seconds, of the standard Time-to-Live (TTL) parameter.</summary>
        public Int32 Ttl
        {
            get;
            internal set;
        }

        /// <summary>DNS type.</summary>
        public DnsType Type
        {
            get;
            internal set;
        }

        public DnsRecord()
        {
            // A new record starts with empty data, so a record of a type the switch in ToDnsRecord
            // does not handle still has non-null Data.
            Data = new DnsZeroData();
        }
    }

    /// <summary>Wraps a record set returned by <see cref="DnsApi.Query"/>.</summary>
    public sealed class DnsRecordSet : SafeHandle
    {
        /// <summary>Gets a value indicating whether the handle is invalid.</summary>
        public override Boolean IsInvalid
        {
            get { return (handle == IntPtr.Zero); }
        }

        /// <summary>Initializes a new instance of the <see cref="DnsRecordSet"/> class.</summary>
        private DnsRecordSet() : base(IntPtr.Zero, true)
        {
        }

        #region Structs

        /// <summary>A DNS record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsRecord
        {
            /// <summary>
            /// Type-specific data starts right after this fixed header, so this size is the offset
            /// added to a record's address to reach its data union.
            /// </summary>
            private static readonly Int32 DNS_RECORD_FIXED_SIZE = Marshal.SizeOf(typeof(_DnsRecord));

            /// <summary>Pointer to the next record in the set.</summary>
            internal IntPtr pNext;
            /// <summary>
            /// The field order and sizes must match the native DNS_RECORD layout exactly. Every
            /// offset below, and DNS_RECORD_FIXED_SIZE, depends on it.
            /// </summary>
            private IntPtr pName;
            [MarshalAs(UnmanagedType.U2)]
            private DnsType wType;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 wDataLength;
            private DnsFlags fFlags;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwTtl;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwReserved;

            /// <summary>Converts this structure to a <see cref="DnsRecord"/>.</summary>
            /// <param name="pThis">Address of this struct.</param>
            /// <returns>A converted <see cref="DnsRecord"/>.</returns>
            public DnsRecord ToDnsRecord(IntPtr pThis)
            {
                // Each record carries its own character set in its flags, and every name string in
                // the record, including its data, is decoded with it.
                DnsCharSet charSet = fFlags.S.CharSet;

                DnsRecord result = new DnsRecord();

                result.Flags = fFlags;
                result.Ttl = dwTtl;
                result.Type = wType;

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.Name = Marshal.PtrToStringUni(pName);
                        break;
                    case DnsCharSet.Utf8:
                        result.Name = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pName));
                        break;
                    case DnsCharSet.Ansi:
                        result.Name = Marshal.PtrToStringAnsi(pName);
                        break;
                    default:
                        // An unrecognized character set means the strings cannot be decoded, so
                        // this is reported as a record-format error.
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                switch (result.Type)
                {
                    case DnsType.Host:
                        // The data union is read in place from the native buffer, so the record
                        // set must stay unreleased while records are converted.
                        _DnsAData __dataA = (_DnsAData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsAData));
                        result.Data = (DnsAData)__dataA;
                        break;
                    case DnsType.Alias:
                        _DnsCnameData __dataC = (_DnsCnameData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsCnameData));
                        result.Data = __dataC.ToDnsCnameData(charSet);
                        break;
                    case DnsType.StartOfAuthority:
                        _DnsSoaData __dataS = (_DnsSoaData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsSoaData));
                        result.Data = __dataS.ToDnsSoaData(charSet);
                        break;
                    case DnsType.Pointer:
                        _DnsPtrData __dataP = (_DnsPtrData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsPtrData));
                        result.Data = __dataP.ToDnsPtrData(charSet);
                        break;
                    case DnsType.MailExchanger:
                        _DnsMxData __dataM = (_DnsMxData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsMxData));
                        result.Data = __dataM.ToDnsMxData(charSet);
                        break;
                    case DnsType.Text:
                        // The TXT string pointers follow the count inline, so the converter needs
                        // the data's address as well as the copied count.
                        IntPtr pData = new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE);
                        _DnsTxtData __dataT = (_DnsTxtData)Marshal.PtrToStructure(pData, typeof(_DnsTxtData));
                        result.Data = __dataT.ToDnsTxtData(pData, charSet);
                        break;
                    case DnsType.Host6:
                        _DnsAaaaData __dataAaaa = (_DnsAaaaData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsAaaaData));
                        result.Data = (DnsAaaaData)__dataAaaa;
                        break;
                    case DnsType.Service:
                        _DnsSrvData __dataSrv = (_DnsSrvData)Marshal.PtrToStructure(new IntPtr(pThis.ToInt64() + DNS_RECORD_FIXED_SIZE), typeof(_DnsSrvData));
                        result.Data = __dataSrv.ToDnsSrvData(charSet);
                        break;
                    case DnsType.Zero:
                        break;
                }

                return result;
            }
        }

        /// <summary>A DNS A record.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct _DnsAData
        {
            [MarshalAs(UnmanagedType.U4)]
            private Int32 IpAddress;

            /// <summary>Converts this struct to a <see cref="DnsAData"/>.</summary>
            /// <param name="_data"></param>
            /// <returns></returns>
            public static implicit operator DnsAData(_DnsAData _data)
            {
                // BitConverter returns the bytes in machine order. On little-endian Windows this
                // matches the network-order address stored in memory.
                return new DnsAData() { IpAddress = new IPAddress(BitConverter.GetBytes(_data.IpAddress)) };
            }
        }

        /// <summary>A DNS AAAA record.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct _DnsAaaaData
        {
            /// <summary>
            /// Exactly 16 bytes are copied, matching the fixed-size IPv6 address in the native
            /// record.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            private Byte[] Ip6Address;

            /// <summary>Converts this struct to a <see cref="DnsAaaaData"/>.</summary>
            /// <param name="_data"></param>
            /// <returns></returns>
            public static implicit operator DnsAaaaData(_DnsAaaaData _data)
            {
                return new DnsAaaaData() { Ip6Address = new IPAddress(_data.Ip6Address) };
            }
        }

        /// <summary>A CNAME record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsCnameData
        {
            private IntPtr pNameHost;

            internal DnsCnameData ToDnsCnameData(DnsCharSet charSet)
            {
                DnsCnameData result = new DnsCnameData();

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.NameHost = Marshal.PtrToStringUni(pNameHost);
                        break;
                    case DnsCharSet.Utf8:
                        result.NameHost = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNameHost));
                        break;
                    case DnsCharSet.Ansi:
                        result.NameHost = Marshal.PtrToStringAnsi(pNameHost);
                        break;
                    default:
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                return result;
            }
        }

        /// <summary>A DNS MX record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsMxData
        {
            private IntPtr pNameExchange;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 wPreference;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 Pad;

            internal DnsMxData ToDnsMxData(DnsCharSet charSet)
            {
                DnsMxData result = new DnsMxData();

                result.Preference = wPreference;

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.NameExchange = Marshal.PtrToStringUni(pNameExchange);
                        break;
                    case DnsCharSet.Utf8:
                        result.NameExchange = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNameExchange));
                        break;
                    case DnsCharSet.Ansi:
                        result.NameExchange = Marshal.PtrToStringAnsi(pNameExchange);
                        break;
                    default:
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                return result;
            }
        }

        /// <summary>A DNS PTR record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsPtrData
        {
            private IntPtr pNameHost;

            internal DnsPtrData ToDnsPtrData(DnsCharSet charSet)
            {
                DnsPtrData result = new DnsPtrData();

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.NameHost = Marshal.PtrToStringUni(pNameHost);
                        break;
                    case DnsCharSet.Utf8:
                        result.NameHost = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNameHost));
                        break;
                    case DnsCharSet.Ansi:
                        result.NameHost = Marshal.PtrToStringAnsi(pNameHost);
                        break;
                    default:
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                return result;
            }
        }

        /// <summary>A DNS SRV record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsSrvData
        {
            private IntPtr pNameTarget;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 wPriority;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 wWeight;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 wPort;
            [MarshalAs(UnmanagedType.U2)]
            private Int16 Pad;

            internal DnsSrvData ToDnsSrvData(DnsCharSet charSet)
            {
                DnsSrvData result = new DnsSrvData();

                // Values are copied as signed 16-bit integers. Port, priority or weight above
                // 32767 therefore come back negative; for example, port 40000 reads as -25536.
                result.Port = wPort;
                result.Priority = wPriority;
                result.Weight = wWeight;

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.NameTarget = Marshal.PtrToStringUni(pNameTarget);
                        break;
                    case DnsCharSet.Utf8:
                        result.NameTarget = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNameTarget));
                        break;
                    case DnsCharSet.Ansi:
                        result.NameTarget = Marshal.PtrToStringAnsi(pNameTarget);
                        break;
                    default:
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                return result;
            }
        }

        /// <summary>A DNS SOA record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsSoaData
        {
            private IntPtr pNamePrimaryServer;
            private IntPtr pNameAdministrator;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwSerialNo;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwRefresh;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwRetry;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwExpire;
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwDefaultTtl;

            internal DnsSoaData ToDnsSoaData(DnsCharSet charSet)
            {
                DnsSoaData result = new DnsSoaData();

                result.DefaultTtl = dwDefaultTtl;
                result.Expire = dwExpire;
                result.Refresh = dwRefresh;
                result.Retry = dwRetry;
                result.SerialNo = dwSerialNo;

                switch (charSet)
                {
                    case DnsCharSet.Unicode:
                        result.NameAdministrator = Marshal.PtrToStringUni(pNameAdministrator);
                        result.NamePrimaryServer = Marshal.PtrToStringUni(pNamePrimaryServer);
                        break;
                    case DnsCharSet.Utf8:
                        result.NameAdministrator = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNameAdministrator));
                        result.NamePrimaryServer = Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(pNamePrimaryServer));
                        break;
                    case DnsCharSet.Ansi:
                        result.NameAdministrator = Marshal.PtrToStringAnsi(pNameAdministrator);
                        result.NamePrimaryServer = Marshal.PtrToStringAnsi(pNamePrimaryServer);
                        break;
                    default:
                        throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                }

                return result;
            }
        }

        /// <summary>A TXT record.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct _DnsTxtData
        {
            [MarshalAs(UnmanagedType.U4)]
            private Int32 dwStringCount;

            internal DnsTxtData ToDnsTxtData(IntPtr pData, DnsCharSet charSet)
            {
                DnsTxtData result = new DnsTxtData();

                List<String> stringArray = new List<String>(dwStringCount);

                // The string pointer array starts right after the 4-byte count. On 64-bit this
                // relies on no padding between the count and the first pointer.
                IntPtr ptr1 = new IntPtr(pData.ToInt64() + (Int64)Marshal.SizeOf(typeof(Int32)));

                for (Int32 i = 0; i < dwStringCount; i++)
                {
                    // Each entry is pointer-sized, so the i-th pointer is at ptr1 + i *
                    // IntPtr.Size.
                    IntPtr ptr2 = Marshal.ReadIntPtr(new IntPtr(ptr1.ToInt64() + IntPtr.Size * i));

                    switch (charSet)
                    {
                        case DnsCharSet.Unicode:
                            stringArray.Add(Marshal.PtrToStringUni(ptr2));
                            break;
                        case DnsCharSet.Utf8:
                            stringArray.Add(Convert.ToString(StringToUTF8Marshaler.GetInstance(null).MarshalNativeToManaged(ptr2)));
                            break;
                        case DnsCharSet.Ansi:
                            stringArray.Add(Marshal.PtrToStringAnsi(ptr2));
                            break;
                        default:
                            throw new Win32Exception(DNS_ERROR_RECORD_FORMAT);
                    }
                }

                result.StringArray = stringArray.ToArray();

                return result;
            }
        }

        #endregion

        #region Native functions

        private const String DNSAPI = "Dnsapi";

        /// <summary>
        /// This DNS error code is thrown by the converters when a record's character set cannot be
        /// decoded.
        /// </summary>
        private const Int32 DNS_ERROR_RECORD_FORMAT = 9702;

        /// <summary>Releases DNS records obtained by <see cref="DnsApi.Query"/>.</summary>
        /// <param name="pRecordList">Pointer to a DNS_RECORD structure that is the head of a linked list of DNS records that are to be freed.</param>
        /// <param name="FreeType">A <see cref="DnsFree"/> value; this value specifies how to free the memory buffer.</param>
        [DllImport(DNSAPI, ExactSpelling = true, SetLastError = false)]
        static extern void DnsRecordListFree([In] IntPtr pRecordList, [In] DnsFree FreeType);

        #endregion

        /// <summary>Gets the network error (if any) returned by <see cref="DnsApi.Query"/> when it created this record set.</summary>
        public Exception Error
        {
            get;
            internal set;
        }

        /// <summary>Gets an enumerator list of all records in this set.</summary>
        public IEnumerable<DnsRecord> Records
        {
            get
            {
                // This iterator is lazy. It reads native memory only while being enumerated, so
                // enumerating after the set is disposed reads freed memory.
                _DnsRecord __record;
                IntPtr pThis = handle;

                while (pThis != IntPtr.Zero)
                {
                    __record = (_DnsRecord)Marshal.PtrToStructure(pThis, typeof(_DnsRecord));

                    yield return __record.ToDnsRecord(pThis);

                    // The native list is singly linked, and a zero pNext ends the enumeration.
                    pThis = __record.pNext;
                }
            }
        }

        /// <summary>When overridden in a derived class, executes the code required to free the handle.</summary>
        /// <returns>true if the handle is released successfully; otherwise, in the event of a catastrophic failure, false.</returns>
        protected override Boolean ReleaseHandle()
        {
            // RecordList frees each record and then the list, matching how the query API allocates
            // it.
            DnsRecordListFree(handle, DnsFree.RecordList);
            // The handle is marked invalid so no later release attempt runs on this memory.
            SetHandleAsInvalid();
            return true;
        }
    }

    #endregion

    /// <summary>Query any DNS record.</summary>
    public static class DnsApi
    {
        private const String DNSAPI = "Dnsapi";

        #region Native functions

        /// <summary>The DnsQuery_A function queries DNS for information about a specific DNS name. This function can be required to query for a variety of record types, such as the address record (A), service records (SRV), pointer records (PTR), mail exchange records (MX), name server records (NS), and start of authority (SOA) records.</summary>
        /// <param name="pszName"></param>
        /// <param name="wType"></param>
        /// <param name="fOptions"></param>
        /// <param name="aipServers"></param>
        /// <param name="ppQueryResults"></param>
        /// <param name="pReserved"></param>
        /// <returns></returns>
        /// <remarks>Allows internally specifying charset with its Win32 descriptor. <para/>Use this if you need the - very unusual - ANSI function.</remarks>
        [DllImport(DNSAPI, SetLastError = false, ExactSpelling = true, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        private static extern Int32 DnsQuery_A(
            [In][MarshalAs(UnmanagedType.LPStr)] String pszName,
            [In][MarshalAs(UnmanagedType.U2)] DnsType wType,
            [In][MarshalAs(UnmanagedType.U4)] DnsOptions fOptions,
            [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Net.DnsApi+IPAddressArrayMarshaler")] IPAddress[] aipServers,
            [Out] out DnsRecordSet ppQueryResults,
            [In] IntPtr pReserved);

        /// <summary>The DnsQuery_UTF8 function queries DNS for information about a specific DNS name. This function can be required to query for a variety of record types, such as the address record (A), service records (SRV), pointer records (PTR), mail exchange records (MX), name server records (NS), and start of authority (SOA) records.</summary>
        /// <param name="pszName"></param>
        /// <param name="wType"></param>
        /// <param name="fOptions"></param>
        /// <param name="aipServers"></param>
        /// <param name="ppQueryResults"></param>
        /// <param name="pReserved"></param>
        /// <returns></returns>
        /// <remarks>Allows internally specifying charset with its Win32 descriptor.</remarks>
        [DllImport(DNSAPI, SetLastError = false, ExactSpelling = true, BestFitMapping = false, ThrowOnUnmappableChar = false)]
        private static extern Int32 DnsQuery_UTF8(
            [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.StringToUTF8Marshaler")] String pszName,
            [In][MarshalAs(UnmanagedType.U2)] DnsType wType,
            [In][MarshalAs(UnmanagedType.U4)] DnsOptions fOptions,
            [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Net.DnsApi+IPAddressArrayMarshaler")] IPAddress[] aipServers,
            [Out] out DnsRecordSet ppQueryResults,
            [In] IntPtr pReserved);

        /// <summary>The DnsQuery_W function queries DNS for information about a specific DNS name. This function can be required to query for a variety of record types, such as the address record (A), service records (SRV), pointer records (PTR), mail exchange records (MX), name server records (NS), and start of authority (SOA) records.</summary>
        /// <param name="pszName"></param>
        /// <param name="wType"></param>
        /// <param name="fOptions"></param>
        /// <param name="aipServers"></param>
        /// <param name="ppQueryResults"></param>
        /// <param name="pReserved"></param>
        /// <returns></returns>
        /// <remarks>Allows internally specifying charset with its Win32 descriptor.</remarks>
        [DllImport(DNSAPI, SetLastError = false, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        private static extern Int32 DnsQuery_W(
            [In][MarshalAs(UnmanagedType.LPWStr)] String pszName,
            [In][MarshalAs(UnmanagedType.U2)] DnsType wType,
            [In][MarshalAs(UnmanagedType.U4)] DnsOptions fOptions,
            [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Net.DnsApi+IPAddressArrayMarshaler")] IPAddress[] aipServers,
            [Out] out DnsRecordSet ppQueryResults,
            [In] IntPtr pReserved);

        #endregion

        /// <summary>Sends a query the DNS domain name system for resource records (RR) of the specified domain and type.</summary>
        /// <param name="domain">Domain name for which to query.</param>
        /// <param name="type">Type of records to return.</param>
        /// <param name="options">Specifies the query options.</param>
        /// <returns>Returns a DnsRecordSet containing the query result.</returns>
        /// <remarks>This query uses the default set of DNS resolver servers, and Unicode character set.</remarks>
        public static DnsRecordSet Query(String domain, DnsType type, DnsOptions options)
        {
            // Unknown falls through to the default branch of the full overload, so this uses the
            // Unicode query function.
            return Query(domain, type, options, DnsCharSet.Unknown, null);
        }

        /// <summary>Sends a query the DNS domain name system for resource records (RR) of the specified domain and type.</summary>
        /// <param name="domain">Domain name for which to query.</param>
        /// <param name="type">Type of records to return.</param>
        /// <param name="options">Specifies the query options.</param>
        /// <param name="charSet">Character set to use in remote procedure call.</param>
        /// <param name="servers">IP addresses of DNS servers to query, if you don't want to use the configured ones.</param>
        /// <returns>Returns a DnsRecordSet containing the query result; a native error is reported through its Error property.</returns>
        public static DnsRecordSet Query(String domain, DnsType type, DnsOptions options, DnsCharSet charSet, params IPAddress[] servers)
        {
            DnsRecordSet result;
            Int32 nError;

            switch (charSet)
            {
                case DnsCharSet.Ansi:
                    // The ANSI function is declared with ThrowOnUnmappableChar, so a domain with
                    // characters the ANSI code page cannot represent throws before the call.
                    nError = DnsQuery_A(domain, type, options, servers, out result, IntPtr.Zero);
                    break;
                case DnsCharSet.Utf8:
                    nError = DnsQuery_UTF8(domain, type, options, servers, out result, IntPtr.Zero);
                    break;
                default:
                    // Every charset other than Ansi and Utf8, including Unicode and Unknown, uses
                    // the wide-character function.
                    nError = DnsQuery_W(domain, type, options, servers, out result, IntPtr.Zero);
                    break;
            }

            // A nonzero status does not throw. The native call still fills result, and the error
            // is attached to it for the caller to check.
            if (nError != 0)
            {
                // No exception, because it may not be an error; the caller can test for Error != null.
                result.Error = new System.ComponentModel.Win32Exception(nError);
            }

            return result;
        }


        // Use custom marshaler to pass an array of IPAddress type instances to
        // the native function, which expects an IP4_ADDRESS struct with size
        // followed by an array of IP4_ADDRESS structs with actual values.
        private sealed class IPAddressArrayMarshaler : ICustomMarshaler
        {
            /// <summary>
            /// A single shared instance is created lazily, as in StringToUTF8Marshaler. The race
            /// here is harmless because the marshaler keeps no state.
            /// </summary>
            private static IPAddressArrayMarshaler Marshaler;

            private IPAddressArrayMarshaler()
            {
            }

            public void CleanUpManagedData(object ManagedObj)
            {
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
                if (pNativeData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pNativeData);
                }
            }

            public static ICustomMarshaler GetInstance(String cookie)
            {
                if (Marshaler == null)
                {
                    Marshaler = new IPAddressArrayMarshaler();
                }

                return Marshaler;
            }

            public int GetNativeDataSize()
            {
                return -1;
            }

            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                if (ManagedObj == null)
                {
                    throw new ArgumentNullException("ManagedObj");
                }
                IPAddress[] IPArray = ManagedObj as IPAddress[];

                if (IPArray == null)
                {
                    throw new ArgumentException("Unsupported managed object type.", "ManagedObj");
                }

                // An empty server list becomes a null pointer, so the resolver uses its configured
                // servers.
                if (IPArray.Length == 0)
                {
                    return IntPtr.Zero;
                }

                List<Byte> l = new List<Byte>();

                // The native layout is a 4-byte count followed by the addresses. For two IPv4
                // servers that is 4 + 2 × 4 = 12 bytes.
                l.AddRange(BitConverter.GetBytes(IPArray.Length));

                for (Int32 i = 0; i < IPArray.Length; i++)
                {
                    // Only 4-byte IPv4 addresses fit the expected array. An IPv6 address would add
                    // 16 bytes and break the layout.
                    l.AddRange(IPArray[i].GetAddressBytes());
                }

                IntPtr ptr = Marshal.AllocHGlobal(l.Count);

                Marshal.Copy(l.ToArray(), 0, ptr, l.Count);

                return ptr;
            }

            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                throw new NotSupportedException();
            }
        }
    }
}

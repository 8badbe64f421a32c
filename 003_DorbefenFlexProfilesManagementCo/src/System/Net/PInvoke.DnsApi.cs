using System;
using System.Runtime.InteropServices;

namespace System.Net
{  
   /// <summary>
   /// Byte-sized to match a one-byte field; values are positional from 0, so order must not change.
   /// </summary>
   public enum DnsCharSet : byte
   {
      Unknown,
      Unicode,
      Utf8,
      Ansi
   }

   /// <summary>
   /// Implicit values 0, 1, 2; reordering changes what each name means.
   /// </summary>
   public enum DnsFree
   {
      Flat,
      RecordList,
      ParsedMessageFields
   }

   /// <summary>
   /// contains various Resource Record (RR) types. Each RR type has
   /// corresponding RFCs which defines the meaning of that RR type.
   /// Additional information about each type can be obtained via nslookup,
   /// using command such as 'set type=mx' and lookup.
   /// </summary>
   public enum DnsType : short
   {
      /// <summary>
      /// Numbers are the wire type codes; gaps (22, 23, 26, 27, 29, 31, 32) are simply unlisted
      /// types.
      /// </summary>
      Zero = 0,
      Host = 1,
      NameServer = 2,
      MailDestination = 3,    // obsolete
      MailForwarder = 4,    // obsolete
      Alias = 5,
      StartOfAuthority = 6,
      Mailbox = 7,    // obsolete
      MailGroup = 8,    // obsolete
      RenamedMailbox = 9,    // obsolete
      Null = 10,
      WellKnownServices = 11,
      Pointer = 12,
      HostInformation = 13,
      MailboxInformation = 14,   // not widely used
      MailExchanger = 15,
      Text = 16,
      ResponsiblePerson = 17,
      AndrewFileSystemDataBase = 18,   // not widely used
      Xdot25 = 19,
      ISDN = 20,    // not widely used
      RouteThrough = 21,
      Signature = 24,
      Key = 25,
      Host6 = 28,
      NextDomain = 30,  // not widely used
      /// <summary>
      /// Used to locate servers such as domain controllers by service name.
      /// </summary>
      Service = 33,  // Windows service discovery
      AsynchronousTransferModeAddress = 34,
      NamingAuthorityPointer = 35,
   }

   /// <summary>
   /// DNS Query options used for various DnsQuery(...) calls
   /// </summary>
   [Flags]
   public enum DnsOptions
   {
      /// <summary>
      /// Standard is 0, so combining it with other flags changes nothing.
      /// </summary>
      Standard = 0x00000000,
      AcceptTruncatedResponse = 0x00000001,
      UseTCPOnly = 0x00000002,
      NoRecursion = 0x00000004,
      ByPassCache = 0x00000008,
      NoWireQuery = 0x00000010,
      NoLocalName = 0x00000020,
      NoHostsFile = 0x00000040,
      NoNetBT = 0x00000080,
      WireOnly = 0x00000100,
      ReturnMessage = 0x00000200,
      MulticastOnly = 0x00000400,
      NoMulticast = 0x00000800,
      /// <summary>
      /// Bits 13 to 16 are skipped; the multicast flags continue at 0x20000.
      /// </summary>
      TreatAsFQDN = 0x00001000,
      MulticastWait = 0x00020000,
      MulticastVerify = 0x00040000,
      DontResetTTLValues = 0x00100000,
      AppendMultiLabel = 0x00800000,
      /// <summary>
      /// unchecked because 0xf0000000 exceeds int's range; it marks the top four bits.
      /// </summary>
      Reserved = unchecked((int)0xf0000000),
   }

   /// <summary>
   /// Both fields start at offset 0 and share the same four bytes, so writing DW changes S and the
   /// reverse.
   /// </summary>
   [StructLayout(LayoutKind.Explicit)]
   public struct DnsFlags
   {
      /// <summary>
      /// Raw 32-bit view of the flags, for setting or reading them all at once.
      /// </summary>
      [FieldOffset(0)]
      public Int32 DW;
      [FieldOffset(0)]
      public DnsRecordFlags S;
   }
}

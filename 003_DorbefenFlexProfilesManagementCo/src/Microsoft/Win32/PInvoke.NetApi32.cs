/*
 * Defines data shapes for network shares and computer naming: a share record, share type codes,
 * join states and name kinds.
 */
using System;

namespace Microsoft.Win32
{
   public struct ShareInformation
   {
      public String Name;
      public ShareType Type;
      public String Remark;
   }

   /// <summary>
   /// DiskDrive is zero, so HasFlag(DiskDrive) is true for every value; the codes 0 to 3 are
   /// separate values, while Temporary and Special are high bits.
   /// </summary>
   [Flags]
   public enum ShareType
   {
      DiskDrive = 0x00000000,
      PrintQueue = 0x00000001,
      CommunicationDevice = 0x00000002,
      InterprocessCommunication = 0x00000003,
      Temporary = unchecked((int)0x40000000),
      /// <summary>
      /// 0x80000000 is larger than int.MaxValue, so the unchecked cast turns it into the sign bit,
      /// a negative int.
      /// </summary>
      Special = unchecked((int)0x80000000),
   }

   public enum ComputerJoinStatus
   {
      Unknown = 0,
      Unjoined = 1,
      Workgroup = 2,
      Domain = 3
   }

   public enum ComputerName
   {
      NetBIOS,
      DnsHostname,
      DnsDomain,
      DnsFullyQualified,
      PhysicalNetBIOS,
      PhysicalDnsHostname,
      PhysicalDnsDomain,
      PhysicalDnsFullyQualified
   }
}

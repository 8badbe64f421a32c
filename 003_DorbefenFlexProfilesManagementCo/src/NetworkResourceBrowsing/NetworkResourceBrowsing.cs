using System;
using System.Security;

namespace Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing
{
   /// <summary>
   /// Members are single bits, so several locations can be combined with |; Unknown (0) means none.
   /// </summary>
   [Flags]
   public enum DirectoryObjectLocation {
      Unknown = 0,

      /// <summary>
      /// NetBIOS PCname. e.g. "ALPH49239D0B9D0"
      /// </summary>
      Computer = 0x0000001,

      /// <summary>
      /// NetBIOS name. e.g. "AMERICAS" 
      /// </summary>
      Workgroup = 0x0000002,

      /// <summary>
      /// DNS name in mixed case e.g. "Americas.example.com" 
      /// </summary>
      Domain = 0x0000004,

      /// <summary>
      /// DNS name in mixed case. e.g. "NorthAmerica.Americas.example.com"
      /// </summary>
      Enterprise = 0x0000008,

      /// <summary>
      /// DNS name in mixed case. e.g. "global.example.com"
      /// </summary>
      GlobalCatalog = 0x0000010,

      /// <summary>
      /// DNS name, e.g. "example.com"
      /// </summary>
      Forest = 0x0000020,

      /// <summary>
      /// Next bit after Forest; a new member must use another unused bit.
      /// </summary>
      UserDefined = 0x0000040,
   }


   /// <summary>
   /// Bit values allow mixed selections, e.g. Users | Groups gives 0x3.
   /// </summary>
   [Flags]
   public enum DirectoryObjectType {
      Users = 0x00000001,
      Groups = 0x00000002,
      Computers = 0x00000004,
      Contacts = 0x00000008,
   }
}

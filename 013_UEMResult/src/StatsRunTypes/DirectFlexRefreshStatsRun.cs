/*
 * Creates a run object only when the type string is exactly "DirectFlex refresh", and returns null
 * for any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class DirectFlexRefreshStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "DirectFlex refresh")
         {
            return null;
         }
         return new DirectFlexRefreshStatsRun(statsXml);
      }

      private DirectFlexRefreshStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

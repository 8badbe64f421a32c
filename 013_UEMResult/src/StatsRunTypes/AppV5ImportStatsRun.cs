/*
 * Creates a run object only when the type string is exactly "AppV5 Import", and returns null for
 * any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class AppV5ImportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "AppV5 Import")
         {
            return null;
         }
         return new AppV5ImportStatsRun(statsXml);
      }

      private AppV5ImportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

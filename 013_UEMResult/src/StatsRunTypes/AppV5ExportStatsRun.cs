/*
 * Creates a run object only when the type string is exactly "AppV5 Export", and returns null for
 * any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class AppV5ExportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "AppV5 Export")
         {
            return null;
         }
         return new AppV5ExportStatsRun(statsXml);
      }

      private AppV5ExportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

/*
 * Creates a run object only when the type string is exactly "ThinApp Export", and returns null for
 * any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class ThinAppExportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "ThinApp Export")
         {
            return null;
         }
         return new ThinAppExportStatsRun(statsXml);
      }

      private ThinAppExportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

/*
 * Creates a run object only when the type string is exactly "Path-based Export", and returns null
 * for any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class PathBasedExportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "Path-based Export")
         {
            return null;
         }
         return new PathBasedExportStatsRun(statsXml);
      }

      private PathBasedExportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

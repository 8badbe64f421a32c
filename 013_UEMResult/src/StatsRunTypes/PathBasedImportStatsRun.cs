using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   /// <summary>
   /// Creates a run object only when the type string is exactly "Path-based Import", and returns
   /// null otherwise. Its constructor is public, so callers can also build one directly.
   /// </summary>
   public class PathBasedImportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "Path-based Import")
         {
            return null;
         }
         return new PathBasedImportStatsRun(statsXml);
      }

      public PathBasedImportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

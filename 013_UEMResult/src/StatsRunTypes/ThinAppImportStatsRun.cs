/*
 * Creates a run object only when the type string is exactly "ThinApp Import", and returns null for
 * any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class ThinAppImportStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "ThinApp Import")
         {
            return null;
         }
         return new ThinAppImportStatsRun(statsXml);
      }

      private ThinAppImportStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

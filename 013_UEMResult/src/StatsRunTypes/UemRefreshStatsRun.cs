/*
 * Creates a run object only for the type "User environment settings refresh", and returns null for
 * any other type; the file name is not used.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class UemRefreshStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "User environment settings refresh")
         {
            return null;
         }
         return new UemRefreshStatsRun(statsXml);
      }

      private UemRefreshStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }
   }
}

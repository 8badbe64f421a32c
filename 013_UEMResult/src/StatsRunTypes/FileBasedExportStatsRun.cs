/*
 * Creates a file-based export run for the type "File-based Export" or "DirectFlex Export" and
 * returns null for any other type. It passes the file name on so that the base class can set
 * IsDirectFlex.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class FileBasedExportStatsRun : FileBasedStatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if ((type != "File-based Export") &&
             (type != "DirectFlex Export"))
         {
            return null;
         }
         return new FileBasedExportStatsRun(statsXml, fileName);
      }

      private FileBasedExportStatsRun(XmlDocument statsXml, String fileName) : base(statsXml, fileName)
      {
         // base ctor does the job
      }
   }
}

/*
 * Creates a file-based import run for the type "File-based Import" or "DirectFlex Import" and
 * returns null for any other type. It passes the file name on so that the base class can set
 * IsDirectFlex.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class FileBasedImportStatsRun : FileBasedStatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if ((type != "File-based Import") &&
             (type != "DirectFlex Import"))
         {
            return null;
         }
         return new FileBasedImportStatsRun(statsXml, fileName);
      }

      private FileBasedImportStatsRun(XmlDocument statsXml, String fileName) : base(statsXml, fileName)
      {
         // base ctor does the job
      }
   }
}

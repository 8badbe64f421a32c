using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UEMResult.StatsRunTypes;

namespace UEMResult
{
   /// <summary>
   /// Merges the stats files that the agent leaves in the flag folder into one result,
   /// UEMResult.xml in the same folder. The stats files are read in file name order and are left
   /// in place, so each run merges them all again.
   /// </summary>
   internal class Collector
   {
      private const String ResultFileName = "UEMResult.xml";

      private delegate StatsRun Factory(String type, String fileName, XmlDocument statsXml);

      private static readonly Factory[] Factories =
      {
         AppV5ExportStatsRun.Factory, AppV5ImportStatsRun.Factory, AsyncStatsRun.Factory,
         DirectFlexRefreshStatsRun.Factory, FileBasedExportStatsRun.Factory, FileBasedImportStatsRun.Factory,
         PathBasedExportStatsRun.Factory, PathBasedImportStatsRun.Factory, ThinAppExportStatsRun.Factory,
         ThinAppImportStatsRun.Factory, UemRefreshStatsRun.Factory,
      };

      public void Collect(String folder)
      {
         List<StatsRun> runs = Load(folder);
         Correlate(runs);
         XmlDocument result = new XmlDocument();
         result.AppendChild(result.CreateElement("UEMResult"));
         foreach (StatsRun run in runs)
         {
            result.DocumentElement.AppendChild(result.ImportNode(StatsRun.GetXml(run).DocumentElement, true));
         }
         result.Save(Path.Combine(folder, ResultFileName));
      }

      /// <summary>
      /// The run type is the root's type attribute; the first factory that accepts it makes the run.
      /// </summary>
      private static List<StatsRun> Load(String folder)
      {
         String[] files = Directory.GetFiles(folder, "*.xml");
         Array.Sort(files, StringComparer.Ordinal);
         List<StatsRun> runs = new List<StatsRun>();
         foreach (String file in files)
         {
            String fileName = Path.GetFileName(file);
            if (String.Equals(fileName, ResultFileName, StringComparison.OrdinalIgnoreCase))
            {
               continue;
            }
            XmlDocument statsXml = new XmlDocument();
            statsXml.Load(file);
            String type = statsXml.DocumentElement.GetAttribute("type");
            StatsRun run = null;
            foreach (Factory factory in Factories)
            {
               run = run ?? factory(type, fileName, statsXml);
            }
            if (run == null)
            {
               Logger.LogError(1, "Unknown stats type '{0}' in {1}", type, fileName);
            }
            else
            {
               runs.Add(run);
            }
         }
         return runs;
      }

      /// <summary>
      /// An async run goes into the latest earlier run that has Scheduled items. A DirectFlex run
      /// goes into the first file-based run of its kind not yet taken by another DirectFlex run;
      /// a DirectFlex export that follows a path-based export goes into that export instead. Runs
      /// that are fully merged are dropped.
      /// </summary>
      private static void Correlate(List<StatsRun> runs)
      {
         List<StatsRun> taken = new List<StatsRun>();
         for (int i = 0; i < runs.Count; i++)
         {
            StatsRun run = runs[i];
            StatsRun target = null;
            if (run is AsyncStatsRun)
            {
               for (int j = i - 1; (j >= 0) && (target == null); j--)
               {
                  if (StatsRun.GetXml(runs[j]).SelectSingleNode("/stats/stats/item[@result='Scheduled']") != null)
                  {
                     target = runs[j];
                  }
               }
            }
            else if ((run as FileBasedStatsRun)?.IsDirectFlex == true)
            {
               for (int j = i - 1; (j >= 0) && (target == null) && (run is FileBasedExportStatsRun); j--)
               {
                  target = runs[j] as PathBasedExportStatsRun;
               }
               if (target == null)
               {
                  target = runs.Find(other => (other.GetType() == run.GetType()) &&
                                              !((FileBasedStatsRun)other).IsDirectFlex && !taken.Contains(other));
                  taken.Add(target);
               }
            }
            if ((target != null) && run.IncorporateInfoInto(target))
            {
               runs.RemoveAt(i--);
            }
         }
      }
   }
}

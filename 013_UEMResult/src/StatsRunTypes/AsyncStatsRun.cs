/*
 * Merges the results of an "Async" run into another run's XML, changing both documents in place.
 * For each typed stats section it looks for the section of the same type in the target. Within
 * that section, an item with no Scheduled target item of the same name is marked Unmatched.
 * Otherwise the item's time and result are copied onto that target item as asyncTime and
 * asyncResult, and the item is removed from this run.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public class AsyncStatsRun : StatsRun
   {
      public static StatsRun Factory(String type, String fileName, XmlDocument statsXml)
      {
         if (type != "Async")
         {
            return null;
         }
         return new AsyncStatsRun(statsXml);
      }

      private AsyncStatsRun(XmlDocument statsXml) : base(statsXml)
      {
         // base ctor does the job
      }

      public override bool IncorporateInfoInto(StatsRun otherRun)
      {
         CorrelateRuns(otherRun);
         XmlDocument otherStatsXml = StatsRun.GetXml(otherRun);
         foreach (XmlNode fragment in statsXml.SelectNodes("/stats/stats[@type]"))
         {
            string type = fragment.Attributes["type"].Value;
            XmlNode otherFragment = otherStatsXml.SelectSingleNode(string.Format(
                                        "/stats/stats[@type='{0}']", type));
            // A missing target section is logged as error 18, and every item in that section stays
            // in this run.
            if (otherFragment == null)
            {
               Logger.LogError(18, "No corresponding <stats type='{0}' /> element in target...", type);
            }
            else
            {
               foreach (XmlNode item in fragment.SelectNodes("item[@name][@time][@result]"))
               {
                  string name = item.Attributes["name"].Value;
                  XmlNode otherItem = otherFragment.SelectSingleNode(string.Format(
                                          "item[@name='{0}'][@result='Scheduled']", name));
                  // An unmatched item keeps its place in this run, so the method will return
                  // false.
                  if (otherItem == null)
                  {
                     XmlAttribute unmatched = statsXml.CreateAttribute("mergeResult");
                     unmatched.Value = "Unmatched";
                     item.Attributes.Append(unmatched);
                  }
                  else
                  {
                     XmlAttribute time = otherStatsXml.CreateAttribute("asyncTime");
                     time.Value = item.Attributes["time"].Value;
                     otherItem.Attributes.Append(time);
                     XmlAttribute result = otherStatsXml.CreateAttribute("asyncResult");
                     result.Value = item.Attributes["result"].Value;
                     otherItem.Attributes.Append(result);
                     // Removing the merged item is what allows the final item count to reach zero.
                     item.ParentNode.RemoveChild(item);
                  }
               }
            }
         }
         // True only when no item is left under any section. Items that lack name, time or result
         // are never selected above, so they also keep this false.
         return (statsXml.SelectNodes("/stats/stats/item").Count == 0);
      }
   }
}

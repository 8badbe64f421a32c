/*
 * Shared base for file-based import and export runs. It records whether the file name mentions
 * "-DirectFlex" and merges this run's single Config item into another run. When a file-based
 * export goes into a path-based export, the item becomes a DirectFlexPendingExport entry in the
 * target. In any other pairing, the target's Config item is renamed to the source silo name,
 * provided the source result starts with "Delegated-". A failed check logs a numbered error and
 * returns false.
 */
using System;
using System.Xml;

namespace UEMResult.StatsRunTypes
{
   public abstract class FileBasedStatsRun : StatsRun
   {
      public bool IsDirectFlex { get; private set; }

      protected FileBasedStatsRun(XmlDocument statsXml, String fileName) : base(statsXml)
      {
         // Case-insensitive substring test, e.g. "Export-DirectFlex.xml" and
         // "export-directflex.xml" both give true.
         IsDirectFlex = (-1 != fileName.IndexOf("-DirectFlex", StringComparison.InvariantCultureIgnoreCase));
      }

      public override bool IncorporateInfoInto(StatsRun otherRun)
      {
         // This pairing is checked first and skips the Delegated- and name-suffix checks below.
         if (this is FileBasedExportStatsRun && otherRun is PathBasedExportStatsRun)
         {
            return IncorporateFileBasedExportIntoPathBasedExport(otherRun);
         }
         XmlNodeList configNodes = statsXml.SelectNodes("/stats/stats[@type='Config']/item[@name][@result]");
         // Exactly one Config item with both name and result is required; zero items and several
         // items are both rejected as error 4.
         if (configNodes.Count != 1)
         {
            Logger.LogError(4, "Unexpected source XML");
            return false;
         }
         XmlNode configNode = configNodes[0];
         if (!configNode.Attributes["result"].Value.StartsWith("Delegated-", StringComparison.InvariantCultureIgnoreCase))
         {
            Logger.LogError(5, "Unexpected result in source XML");
            return false;
         }
         XmlDocument otherStatsXml = StatsRun.GetXml(otherRun);
         XmlNodeList otherConfigNodes = otherStatsXml.SelectNodes("/stats/stats[@type='Config']/item[@name]");
         if (otherConfigNodes.Count != 1)
         {
            Logger.LogError(6, "Unexpected target XML");
            return false;
         }
         XmlNode otherConfigNode = otherConfigNodes[0];
         string realSiloName = configNode.Attributes["name"].Value;
         // The target name must end with the source name, ignoring case: target "Prefix Silo1"
         // with source "silo1" passes, and the target name then becomes exactly "silo1".
         if (!otherConfigNode.Attributes["name"].Value.EndsWith(realSiloName, StringComparison.InvariantCultureIgnoreCase))
         {
            Logger.LogError(7, "Target name does not end with source name");
            return false;
         }
         otherConfigNode.Attributes["name"].Value = realSiloName;
         // fromSilo is copied only when the source item carries it.
         if (configNode.Attributes["fromSilo"] != null)
         {
            XmlAttribute fromSilo = otherStatsXml.CreateAttribute("fromSilo");
            fromSilo.Value = configNode.Attributes["fromSilo"].Value;
            otherConfigNode.Attributes.Append(fromSilo);
         }
         configNode.ParentNode.RemoveChild(configNode);
         // True only when this run has no item left in any section.
         return (statsXml.SelectNodes("/stats/stats/item").Count == 0);
      }

      private bool IncorporateFileBasedExportIntoPathBasedExport(StatsRun pathBasedExportRun)
      {
         XmlNodeList configNodes = statsXml.SelectNodes("/stats/stats[@type='Config']/item[@name][@result]");
         if (configNodes.Count != 1)
         {
            Logger.LogError(4, "Unexpected source XML");
            return false;
         }
         XmlNode configNode = configNodes[0];
         string realSiloName = configNode.Attributes["name"].Value;
         XmlDocument otherStatsXml = StatsRun.GetXml(pathBasedExportRun);
         // Only target Config items whose result is DirectFlexPendingExport are candidates; if
         // there are none, error 8 is logged.
         XmlNodeList otherConfigNodes = otherStatsXml.SelectNodes("/stats/stats[@type='Config']/item[@name][@result='DirectFlexPendingExport']");
         if (otherConfigNodes.Count == 0)
         {
            Logger.LogError(8, "Unexpected target XML");
            return false;
         }
         String launchTime = null;
         // The first candidate whose name matches exactly (case-sensitive) gives up its time and
         // is removed. If none matches, launchTime stays null and no launchTime attribute is
         // added.
         foreach (XmlNode node in otherConfigNodes)
         {
            if (node.Attributes["name"].Value == realSiloName)
            {
               launchTime = node.Attributes["time"].Value;
               node.ParentNode.RemoveChild(node);
               break;
            }
         }
         configNode.ParentNode.RemoveChild(configNode);
         // The node taken from this run's document is imported deeply into the target document,
         // because a node can only be appended within its owner document.
         configNode = otherStatsXml.DocumentElement.OwnerDocument.ImportNode(configNode, true);
         XmlAttribute directFlexPendingExport = otherStatsXml.CreateAttribute("type");
         directFlexPendingExport.Value = "DirectFlexPendingExport";
         configNode.Attributes.Append(directFlexPendingExport);
         if (launchTime != null)
         {
            XmlAttribute time = otherStatsXml.CreateAttribute("launchTime");
            time.Value = launchTime;
            configNode.Attributes.Append(time);
         }
         otherStatsXml.SelectSingleNode("stats/stats[@type='Config']").AppendChild(configNode);
         return (statsXml.SelectNodes("/stats/stats/item").Count == 0);
      }
   }
}

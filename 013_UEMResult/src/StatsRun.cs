using System;
using System.Xml;

namespace UEMResult
{
   /// <summary>
   /// One stats file left by the agent: a &lt;stats type='...'&gt; root holding one
   /// &lt;stats type='...'&gt; fragment per kind of action, each with its items.
   /// </summary>
   public abstract class StatsRun
   {
      protected readonly XmlDocument statsXml;

      protected StatsRun(XmlDocument statsXml)
      {
         this.statsXml = statsXml;
      }

      /// <summary>
      /// Merges this run's information into otherRun. Returns true when nothing is left here, so
      /// this run can be dropped; run types that merge into no other run keep everything.
      /// </summary>
      public virtual bool IncorporateInfoInto(StatsRun otherRun)
      {
         return false;
      }

      /// <summary>
      /// Gives both runs the same correlationId, so whatever stays in this run can be traced to
      /// otherRun in the result.
      /// </summary>
      protected void CorrelateRuns(StatsRun otherRun)
      {
         XmlElement otherRoot = otherRun.statsXml.DocumentElement;
         if (!otherRoot.HasAttribute("correlationId"))
         {
            otherRoot.SetAttribute("correlationId", Guid.NewGuid().ToString());
         }
         statsXml.DocumentElement.SetAttribute("correlationId", otherRoot.GetAttribute("correlationId"));
      }

      /// <summary>
      /// Another run's XML, which a derived type cannot reach through a StatsRun reference.
      /// </summary>
      protected internal static XmlDocument GetXml(StatsRun run)
      {
         return run.statsXml;
      }
   }
}

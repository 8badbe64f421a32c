/*
 * Declares contracts for conditions that load themselves from an XmlElement and write themselves
 * back out as XML.
 */
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
   internal interface ICondition
   {
      /// <summary>
      /// The bool result lets a caller see whether the element was accepted.
      /// </summary>
      bool Initialize(XmlElement element);
      XmlElement GetXml();
   }

   internal interface IConditionWithExtraData : ICondition
   {
      void SetExtraData(string extraData);
   }
}

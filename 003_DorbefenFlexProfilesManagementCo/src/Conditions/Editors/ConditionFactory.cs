/*
 * Opens a modal editor form for a condition and turns the user's input into a NodeInfo that holds
 * the condition XML and a readable description. ConditionsHelper.GetConditionForm picks the form
 * by condition type, and by the existing element's name when editing. Forms that do not implement
 * ICondition are skipped and give null or false. The using blocks dispose each form after its
 * dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    static class ConditionFactory
    {
        
        /// <summary>
        /// Returns null if the form is not an ICondition or the user cancels. Null or empty
        /// extraData is ignored, and extraData goes only to forms that also implement
        /// IConditionWithExtraData.
        /// </summary>
        public static NodeInfo AddCondition(string conditionType, string extraData, bool forComputerSetting)
        {
            using(Form form = ConditionsHelper.GetConditionForm(conditionType, forComputerSetting))
            {
                ICondition condition = form as ICondition;
                if (condition != null)
                {
                    if (!String.IsNullOrEmpty(extraData))
                    {
                        IConditionWithExtraData extraDataCondition = form as IConditionWithExtraData;
                        if (extraDataCondition != null)
                        {
                            extraDataCondition.SetExtraData(extraData);
                        }
                    }
                    // This runs after SetExtraData so the form opens with the extra data already
                    // applied.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        XmlElement xml = condition.GetXml();
                        return new NodeInfo() { Xml = xml, Text = ConditionsHelper.DescribeCondition(xml) };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false and leaves nodeInfo unchanged if Initialize rejects the XML or the dialog
        /// is cancelled.
        /// </summary>
        public static bool EditCondition(NodeInfo nodeInfo, bool forComputerSetting)
        {
            using (Form form = ConditionsHelper.GetConditionForm(nodeInfo.Xml.Name, forComputerSetting))
            {
                ICondition condition = form as ICondition;
                // Short-circuit order matters: the dialog is shown only when Initialize accepts
                // the existing XML.
                if (condition != null
                    && condition.Initialize(nodeInfo.Xml)
                    && form.ShowDialog() == DialogResult.OK)
                {
                    nodeInfo.Xml = condition.GetXml();
                    nodeInfo.Text = ConditionsHelper.DescribeCondition(nodeInfo.Xml);
                    return true;
                }
            }
            return false;
        }
    }
}

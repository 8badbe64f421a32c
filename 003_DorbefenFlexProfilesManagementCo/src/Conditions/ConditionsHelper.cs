/*
 * Maps each condition's XML element name to the type that handles it, a menu caption, and whether
 * it may be used in a computer setting. One table serves four jobs. It builds the editor form for
 * a name through reflection. It describes an element by calling that type's Describe method. It
 * fills a context menu with captions sorted alphabetically and tagged with the element name. It
 * disables menu items whose condition is not allowed for computer settings. All lookups use the
 * exact, case-sensitive element name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    internal static class ConditionsHelper
    {
        /// <summary>
        /// Table entry for one condition element. A null Description marks an entry that gets no
        /// menu item and whose form is created through a parameterless constructor.
        /// </summary>
        private class CI
        {
            public Type Type { get; private set; }
            public bool NeedsTypeArgument { get; private set; }
            public bool SupportsComputerUsage { get; private set; }
            public string Description { get; private set; }

            /// <summary>
            /// Used for entries without a caption: no description, computer usage allowed and no
            /// type argument.
            /// </summary>
            public CI(Type type)
                : this(null, type, true, false)
            {
            }

            public CI(string description, Type type, bool supportsComputerUsage)
                : this(description, type, supportsComputerUsage, false)
            {
            }

            /// <summary>
            /// ctorNeedsTypeArgument means the editor constructor also receives the element name,
            /// which lets one type, such as IpCondition or RegistryCondition, serve several names.
            /// </summary>
            public CI(string description, Type type, bool supportsComputerUsage, bool ctorNeedsTypeArgument)
            {
                Type = type;
                Description = description;
                SupportsComputerUsage = supportsComputerUsage;
                NeedsTypeArgument = ctorNeedsTypeArgument;
            }
        }

        #region conditions

        /// <summary>
        /// Keys are element names as they appear in the conditions XML. Each Type is used in two
        /// ways by reflection: it is instantiated as the editor form, and its public Describe
        /// method is invoked with the element and no instance.
        /// </summary>
        private static Dictionary<string, CI> conditionMap = new Dictionary<string, CI>
        {
            // <ads />
            { "ads", new CI("Active Directory Attribute", typeof(ADsCondition), true) },
            // <member />
            { "member", new CI("Group Membership", typeof(MembershipCondition), true) },
            // <adSiteName />
            { "adSiteName", new CI("Active Directory Site Name", typeof(ADSiteNameCondition), true) },
            // <b />
            { "b", new CI("Operating System Architecture", typeof(BitnessCondition), true) },
            // <battery />
            { "battery", new CI("Battery", typeof(BatteryCondition), true) },                    
            // <cmd />
            { "cmd", new CI("Exit Code", typeof(ExitCodeCondition), true) },
            // <dayOfWeek />
            { "dayOfWeek", new CI("Day of the Week", typeof(DayOfWeekCondition), true) },
            // <displayProtocol />
            { "displayProtocol", new CI("Remote Display Protocol", typeof(RemoteDisplayProtocolCondition), false) },
            // <dn />
            { "dn", new CI("Organizational Unit", typeof(OuCondition), true) },
            // <endpointPlatform />
            { "endpointPlatform", new CI("Endpoint Platform", typeof(EndpointPlatformCondition), false) },
            // <env />
            { "env", new CI("Environment Variable", typeof(EnvVarCondition), true) },
            // <ip />
            { "ip", new CI("IP Address", typeof(IpCondition), true, true) },
            // <key />
            { "key", new CI("Registry Key", typeof(RegistryCondition), true, true) },
            // <os />
            { "os", new CI("Operating System", typeof(OsCondition), true) },
            // <path />
            { "path", new CI("File or Folder", typeof(PathCondition), true) },
            // <ref />
            { "ref", new CI(typeof(ConditionSetReference)) },
            // <riskScore />
            { "riskScore", new CI("Risk Score", typeof(RiskScoreCondition), false) },
            // <timeRange />
            { "timeRange", new CI("Time Range", typeof(TimeRangeCondition), true) },            
            // <tsclient />
            { "tsclient", new CI("Endpoint Name", typeof(TsClientNameCondition), false) },
            // <tsip />
            { "tsip", new CI("Endpoint IP Address", typeof(IpCondition), false, true) },
            // <userName />
            { "userName", new CI("User Name", typeof(UserNameCondition), false) },            
            // <val />
            { "val", new CI("Registry Value", typeof(RegistryCondition), true, true) },
            // <ver />
            { "ver", new CI("File Version", typeof(FileVersionCondition), true) },
            // <viewClientProp />
            { "viewClientProp", new CI("Horizon Client Property", typeof(ViewPropertyCondition), false) },
        };

        /// <summary>
        /// Picks the constructor from the entry: (forComputerSetting, conditionType) when a type
        /// argument is needed, (forComputerSetting) when the entry has a description, otherwise
        /// none. For example, "tsip" creates IpCondition with forComputerSetting and "tsip". The
        /// result is null for an unknown name or when the created object is not a Form.
        /// </summary>
        public static Form GetConditionForm(string conditionType, bool forComputerSetting)
        {
            Form form = null;
            CI ci;
            if (conditionMap.TryGetValue(conditionType, out ci))
            {
                if (ci.NeedsTypeArgument)
                {
                    form = Activator.CreateInstance(ci.Type, forComputerSetting, conditionType) as Form;
                }
                else if (ci.Description != null)
                {
                    // Without the cast to object, the call would bind to the CreateInstance(Type,
                    // bool nonPublic) overload and run the parameterless constructor instead of
                    // passing the flag.
                    form = Activator.CreateInstance(ci.Type, (object)forComputerSetting) as Form;
                }
                else
                {
                    form = Activator.CreateInstance(ci.Type) as Form;
                }
            }

            return form;
        }

        /// <summary>
        /// Returns null for a name not in the table, which ConditionsParser treats as unknown
        /// content. Otherwise it returns the string produced by the type's Describe method for this
        /// element.
        /// </summary>
        public static string DescribeCondition(XmlElement element)
        {
            CI ci;
            if (conditionMap.TryGetValue(element.Name, out ci))
                return ci.Type.GetMethod("Describe").Invoke(null, new object[] { element }) as string;

            return null;
        }
        
        public static void PopulateMenuItems(KryptonContextMenuItemCollection items)
        {
            // The sorted dictionary orders captions alphabetically. The "ref" entry has no caption
            // and is left out. If two entries shared a caption, the one enumerated later would
            // replace the earlier one.
            SortedDictionary<string, string> sorter = new SortedDictionary<string, string>();
            foreach (var kvp in conditionMap)
            {
                if (kvp.Value.Description != null)
                    sorter[kvp.Value.Description] = kvp.Key;
            }

            // The pre-increment inserts the first item at index 1, then 2 and so on, so the sorted
            // items follow whatever already sits at index 0 of the collection.
            int i = 0;
            foreach (var description in sorter.Keys)
            {
                items.Insert(
                    ++i,
                    new KryptonContextMenuItem
                    {
                        Text = description,
                        Tag = sorter[description],
                        ImageTransparentColor = System.Drawing.Color.Empty
                    });
            }
        }

        /// <summary>
        /// Only ever disables. Items tagged with an unknown name, or with a condition allowed for
        /// computers, are left unchanged, and nothing here sets Enabled back to true.
        /// </summary>
        public static void DisableIfNotSupportedForComputerSetting(KryptonContextMenuItem menuItem)
        {
            if (menuItem != null && menuItem.Tag is string)
            {
                CI ci;
                if (conditionMap.TryGetValue((string)menuItem.Tag, out ci) && !ci.SupportsComputerUsage)
                    menuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Exact key match against the table, so the "and", "or" and "not" elements are not valid
        /// conditions here.
        /// </summary>
        public static bool IsValidCondition(string item)
        {
            return conditionMap.ContainsKey(item);
        }

        #endregion conditions
    }
}

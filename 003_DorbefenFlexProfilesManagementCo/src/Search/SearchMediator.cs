/*
 * Links each setting type's display name to the dialog class that edits it, and uses reflection to
 * call that class's static GetSearchFields or GetSearchValues method. For a computer type, a
 * "ForComputer" variant is tried first. Any missing piece yields an empty field list or an empty
 * value map: an unknown or null type, a class not found in the UEM namespace, or a method not
 * found or returning another type. The two Extend methods are for the dialogs' own search methods
 * to call; they append the common run once, undo and async options to a field list and to a value
 * map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    /// <summary>
    /// Gives the search fields and values of a setting type. Each settings dialog keeps its own
    /// private static GetSearchFields and GetSearchValues (computer settings may have ...ForComputer
    /// variants), found here by the type's display name.
    /// </summary>
    internal static class SearchMediator
    {
        /// <summary>
        /// Each constant is both a field name and, for run once and async, also the value text
        /// stored when the option is set.
        /// </summary>
        private const string SearchFieldRunOnce = "Run once";
        private const string SearchFieldUndo = "Undo at logoff";
        private const string SearchFieldAsync = "Run asynchronously";

        /// <summary>
        /// Display name of a setting type to the dialog class that edits it, and whether it is a
        /// computer setting.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, bool>> Dialogs = new Dictionary<string, Tuple<string, bool>>
        {
            { "ADMX-based Settings", Tuple.Create("GpoDialog", false) },
            { "App Volumes", Tuple.Create("AppVolumesDialog", false) },
            { "Application Blocking", Tuple.Create("ApplicationBlockingDialog", false) },
            { "Application Blocking - Global Config", Tuple.Create("ApplicationBlockingGlobalConfigDialog", false) },
            { "Drive Mappings", Tuple.Create("DriveMappingDialog", false) },
            { "Environment Variables", Tuple.Create("EnvVarDialog", false) },
            { "File Type Associations", Tuple.Create("FtaDialog", false) },
            { "Files and Folders", Tuple.Create("RegistryFilesFoldersDialog", false) },
            { "Folder Redirection", Tuple.Create("FolderRedirectionDialog", false) },
            { "Horizon Smart Policies", Tuple.Create("HorizonViewPolicyDialog", false) },
            { "Logon Tasks", Tuple.Create("TaskDialog", false) },
            { "Logoff Tasks", Tuple.Create("TaskDialog", false) },
            { "Printer Mappings", Tuple.Create("PrinterMappingDialog", false) },
            { "Privilege Elevation", Tuple.Create("PrivilegeElevationDialog", false) },
            { "Privilege Elevation - Global Config", Tuple.Create("PrivilegeElevationGlobalConfigDialog", false) },
            { "Registry Settings", Tuple.Create("RegistryFilesFoldersDialog", false) },
            { "Shortcuts", Tuple.Create("ShortcutDialog", false) },
            { "Triggered Tasks", Tuple.Create("TriggeredTaskDialog", false) },
            { "Display Language", Tuple.Create("DisplayLanguageDialog", false) },
            { "Hide Drives", Tuple.Create("HideDrivesDialog", false) },
            { "Application Migration", Tuple.Create("MigrateDialog", false) },
            { "ADMX-based Computer Settings", Tuple.Create("GpoDialog", true) },
            { "System Environment Variables", Tuple.Create("EnvVarDialog", true) },
            { "Computer Files and Folders", Tuple.Create("RegistryFilesFoldersDialog", true) },
            { "Horizon Smart Computer Policies", Tuple.Create("HorizonComputerPolicyDialog", true) },
            { "Computer Registry Settings", Tuple.Create("RegistryFilesFoldersDialog", true) },
            { "Startup Tasks", Tuple.Create("TaskDialog", true) },
            { "Shutdown Tasks", Tuple.Create("TaskDialog", true) },
            { "NoAD Mode Configuration", Tuple.Create("AgentConfigurationDialogDataGrid", false) },
            { "Computer Environment Configuration", Tuple.Create("AgentConfigurationDialogDataGrid", false) },
            { "Dll Injection Exclusions", Tuple.Create("AgentConfigurationDllInjectionDialog", false) },
        };

        /// <summary>
        /// GetSearchFields is invoked with no arguments, so a dialog's method must take none; any
        /// other return type becomes an empty list.
        /// </summary>
        public static IList<string> GetFields(string settingType)
        {
            return Invoke("GetSearchFields", settingType) as IList<string> ?? new List<string>();
        }

        /// <summary>
        /// The setting element is the single argument; a result that is not a Dictionary&lt;string,
        /// string&gt; becomes an empty map.
        /// </summary>
        public static Dictionary<string, string> GetValues(string settingType, XmlElement setting)
        {
            return Invoke("GetSearchValues", settingType, setting) as Dictionary<string, string> ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds the fields of the common options a dialog shows.
        /// </summary>
        public static IList<string> ExtendSearchFields(IEnumerable<string> fields, bool runOnce, bool undo, bool async)
        {
            // Copies into a new list, so the caller's sequence is untouched; order is the given
            // fields, then run once, undo and async.
            var extended = new List<string>(fields);
            if (runOnce) extended.Add(SearchFieldRunOnce);
            if (undo) extended.Add(SearchFieldUndo);
            if (async) extended.Add(SearchFieldAsync);
            return extended;
        }

        /// <summary>
        /// Adds the common options set in the setting, each with its own text as value. undoType
        /// names what is refreshed, as the dialog's undo option says; null when there is no undo.
        /// </summary>
        public static void ExtendSearchValues(XmlElement setting, Dictionary<string, string> values, bool runOnce, string undoType, bool async)
        {
            // Only the attribute value "1" counts; a missing attribute gives an empty string and
            // adds nothing.
            if (runOnce && setting.GetAttribute("runOnce") == "1")
            {
                values[SearchFieldRunOnce] = SearchFieldRunOnce;
            }
            if (undoType != null && setting.GetAttribute("undo") == "1")
            {
                // With undoType "X" the value is "Undo at logoff and refresh during X refresh"; a
                // null undoType skips undo whatever the attribute says.
                values[SearchFieldUndo] = string.Format("Undo at logoff and refresh during {0} refresh", undoType);
            }
            if (async && setting.GetAttribute("async") == "1")
            {
                values[SearchFieldAsync] = SearchFieldAsync;
            }
        }

        private static object Invoke(string methodName, string settingType, params object[] arguments)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key.
            if (settingType == null || !Dialogs.TryGetValue(settingType, out Tuple<string, bool> dialog))
            {
                return null;
            }

            // Builds the full name from the fixed UEM namespace and the mapped class name;
            // Assembly.GetType returns null when no such type exists.
            Type type = typeof(SearchMediator).Assembly.GetType("Dorbefen.FlexProfiles.ManagementConsole.UEM." + dialog.Item1);
            if (type == null)
            {
                return null;
            }

            // Static methods are found whether public or private.
            const BindingFlags Flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            // For a computer type such as "Startup Tasks" (TaskDialog, true),
            // GetSearchValuesForComputer is tried first and GetSearchValues is the fallback; user
            // types go straight to the base name.
            MethodInfo method = (dialog.Item2 ? type.GetMethod(methodName + "ForComputer", Flags) : null) ?? type.GetMethod(methodName, Flags);
            // The target is null because the methods are static. An exception thrown inside the
            // method arrives wrapped in TargetInvocationException, and SearchSettings' per-file
            // catch swallows it.
            return method?.Invoke(null, arguments);
        }
    }
}

/*
 * Keeps the console's user preferences in the current user's registry. The constructor loads each
 * stored value over the field defaults, Save writes them all back, and Reset deletes the stored
 * tree together with four option lists. Booleans are stored as 1 or 0, and recent applications as
 * numbered subkeys. RecentApps holds that list in order and can move an entry to the end.
 * BlackListedApps and WhiteListedApps load name lists once, when they are made.
 */
using System;
using System.Collections.Generic;
using ApplicationProfiler.Utility;
using Microsoft.Win32;

namespace ApplicationProfiler.Model
{
    /// <summary>
    /// The window's settings, read from the current user's Console key when made and written back
    /// by Save. FirstTimeRun is written as soon as it is set.
    /// </summary>
    public class ProfilingSettings
    {
        /// <summary>
        /// The field initializers are the defaults. The constructor keeps each one whose value is
        /// missing, and keeps all of them when the key is absent.
        /// </summary>
        public bool SaveIcon = true;
        public bool BrowseLocalProfile;
        public bool EnablePredefinedSettingsSizeWarnLimit = true;
        public bool WarnIfProjectNotSaved = true;
        public bool EnableFileExclusions = true;
        public bool EnableRegistryExclusions = true;
        public bool EnableFileFilter;
        public bool DeepestRegistryPath = true;
        public bool SupportAppV;
        public bool ShowUnsupportedFileAccess;
        public bool ShowAnalysisCompleteDialog = true;
        public string DefaultSavePath = "";
        public string Geometry = "";
        public RecentApps RecentApps = new RecentApps();

        public ProfilingSettings()
        {
            // The key is opened read-only. A missing key, for example after Reset, leaves every
            // default in place.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.RegistryPath.ProfilingConsole))
            {
                if (key == null)
                    return;
                SaveIcon = Read(key, "SaveIcon", SaveIcon);
                BrowseLocalProfile = Read(key, "BrowseLocalProfile", BrowseLocalProfile);
                EnablePredefinedSettingsSizeWarnLimit = Read(key, "EnablePredefinedSettingsSizeWarnLimit", EnablePredefinedSettingsSizeWarnLimit);
                WarnIfProjectNotSaved = Read(key, "WarnIfProjectNotSaved", WarnIfProjectNotSaved);
                EnableFileExclusions = Read(key, "EnableFileExclusions", EnableFileExclusions);
                EnableRegistryExclusions = Read(key, "EnableRegistryExclusions", EnableRegistryExclusions);
                EnableFileFilter = Read(key, "EnableFileFilter", EnableFileFilter);
                DeepestRegistryPath = Read(key, "DeepestRegistryPath", DeepestRegistryPath);
                SupportAppV = Read(key, "SupportAppV", SupportAppV);
                ShowUnsupportedFileAccess = Read(key, "ShowUnsupportedFileAccess", ShowUnsupportedFileAccess);
                ShowAnalysisCompleteDialog = Read(key, "ShowAnalysisCompleteDialog", ShowAnalysisCompleteDialog);
                // The casts expect string values, which is how Save writes them.
                DefaultSavePath = (string)key.GetValue("DefaultSavePath", DefaultSavePath);
                Geometry = (string)key.GetValue("Geometry", Geometry);

                using (RegistryKey apps = key.OpenSubKey("RecentApps"))
                {
                    // Subkeys 0, 1, 2, ... keep the order, most recent last.
                    for (int i = 0; apps != null; i++)
                    {
                        // Subkeys are probed by index until one is missing, so a gap ends the list
                        // there. The loop's apps != null test only guards against a missing
                        // RecentApps key, because apps never changes inside the loop.
                        using (RegistryKey app = apps.OpenSubKey(i.ToString()))
                        {
                            if (app == null)
                                break;
                            RecentApps.Add(new RecentApp
                            {
                                FullName = (string)app.GetValue("FullName", ""),
                                CommandLineArguments = (string)app.GetValue("CommandLineArguments", ""),
                                StartIn = (string)app.GetValue("StartIn", "")
                            });
                        }
                    }
                }
            }
        }

        private static bool Read(RegistryKey key, string name, bool defaultValue)
        {
            // A stored DWORD of 0 gives false and any other number gives true. The default is
            // passed as 1 or 0, so a missing value reproduces the field's default.
            return Convert.ToInt32(key.GetValue(name, defaultValue ? 1 : 0)) != 0;
        }

        /// <summary>
        /// Not cached: each get reads the registry, and each set writes at once, creating the key
        /// if needed, independently of Save.
        /// </summary>
        public bool FirstTimeRun
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.RegistryPath.ProfilingConsole))
                {
                    // A missing key or a missing FirstTimeRun value both count as a first run.
                    return key == null || Convert.ToInt32(key.GetValue("FirstTimeRun", 1)) != 0;
                }
            }
            set
            {
                // CreateSubKey opens the key for writing, creating it when absent.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.RegistryPath.ProfilingConsole))
                {
                    key.SetValue("FirstTimeRun", value ? 1 : 0);
                }
            }
        }

        public void Save()
        {
            // Opened for writing and created when absent; this is also where a first Save creates
            // the console key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.RegistryPath.ProfilingConsole))
            {
                key.SetValue("SaveIcon", SaveIcon ? 1 : 0);
                key.SetValue("BrowseLocalProfile", BrowseLocalProfile ? 1 : 0);
                key.SetValue("EnablePredefinedSettingsSizeWarnLimit", EnablePredefinedSettingsSizeWarnLimit ? 1 : 0);
                key.SetValue("WarnIfProjectNotSaved", WarnIfProjectNotSaved ? 1 : 0);
                key.SetValue("EnableFileExclusions", EnableFileExclusions ? 1 : 0);
                key.SetValue("EnableRegistryExclusions", EnableRegistryExclusions ? 1 : 0);
                key.SetValue("EnableFileFilter", EnableFileFilter ? 1 : 0);
                key.SetValue("DeepestRegistryPath", DeepestRegistryPath ? 1 : 0);
                key.SetValue("SupportAppV", SupportAppV ? 1 : 0);
                key.SetValue("ShowUnsupportedFileAccess", ShowUnsupportedFileAccess ? 1 : 0);
                key.SetValue("ShowAnalysisCompleteDialog", ShowAnalysisCompleteDialog ? 1 : 0);
                // Null strings are stored as empty strings, because RegistryKey.SetValue rejects
                // null.
                key.SetValue("DefaultSavePath", DefaultSavePath ?? "");
                key.SetValue("Geometry", Geometry ?? "");

                // The whole list is deleted and rewritten, so entries that were removed or moved
                // leave no stale numbered subkeys. The false argument makes a missing subtree no
                // error.
                key.DeleteSubKeyTree("RecentApps", false);
                using (RegistryKey apps = key.CreateSubKey("RecentApps"))
                {
                    for (int i = 0; i < RecentApps.Count; i++)
                    {
                        // The subkey name is the list index, so the constructor reads entries back
                        // in the same order, most recent last.
                        using (RegistryKey app = apps.CreateSubKey(i.ToString()))
                        {
                            app.SetValue("FullName", RecentApps[i].FullName ?? "");
                            app.SetValue("CommandLineArguments", RecentApps[i].CommandLineArguments ?? "");
                            app.SetValue("StartIn", RecentApps[i].StartIn ?? "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the stored settings and exclusion and filter lists, so the next ones made are the
        /// defaults.
        /// </summary>
        public void Reset()
        {
            // Also removes FirstTimeRun and RecentApps. The next ProfilingSettings therefore gets
            // the defaults, and FirstTimeRun reads true again.
            Registry.CurrentUser.DeleteSubKeyTree(Constants.RegistryPath.ProfilingConsole, false);
            // Opened writable because DeleteSubKeyTree needs write access. The ?. operator skips
            // the deletes when the options key does not exist.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.RegistryPath.ProfilingOptions, true))
            {
                foreach (string list in new[] { "RegistryExclusions", "FileSystemExclusions", "FileSystemFilteredFolders", "FileSystemFilteredFiles" })
                    key?.DeleteSubKeyTree(list, false);
            }
        }
    }

    public static class ProfilingSettingsFactory
    {
        /// <summary>
        /// The arguments are not used; the result is always the settings loaded from the registry.
        /// </summary>
        public static ProfilingSettings Create(Arguments arguments)
        {
            return new ProfilingSettings();
        }
    }

    public class RecentApp
    {
        public string FullName = "";
        public string CommandLineArguments = "";
        public string StartIn = "";
    }

    /// <summary>
    /// Recently analyzed applications, the most recent last. An entry is known by its executable
    /// and arguments.
    /// </summary>
    public class RecentApps : List<RecentApp>
    {
        public bool Contains(string fullName, string commandLineArguments)
        {
            return IndexOf(fullName, commandLineArguments) != -1;
        }

        /// <summary>
        /// Moves the matching entry to the end, the most-recent position, and does nothing when
        /// none matches. For example, [A, B, C] with B gives [A, C, B].
        /// </summary>
        public void MakeRecent(string fullName, string commandLineArguments)
        {
            int i = IndexOf(fullName, commandLineArguments);
            if (i == -1)
                return;
            RecentApp app = this[i];
            RemoveAt(i);
            Add(app);
        }

        private int IndexOf(string fullName, string commandLineArguments)
        {
            // The executable name is compared ignoring case, but the arguments must match exactly,
            // case-sensitively.
            return FindIndex(a => string.Equals(a.FullName, fullName, StringComparison.OrdinalIgnoreCase)
                                  && a.CommandLineArguments == commandLineArguments);
        }
    }

    /// <summary>
    /// Executable names that the wizard refuses (they have an application template), from the
    /// current user's "BlackListedApps" option list.
    /// </summary>
    public class BlackListedApps : List<string>
    {
        /// <summary>
        /// The list is filled once here, so later changes to the stored option list are not seen by
        /// this instance.
        /// </summary>
        public BlackListedApps() : base(Rules.Utilities.LoadArrayValues("BlackListedApps"))
        {
        }
    }

    /// <summary>
    /// Executable names that are never refused, from the "WhiteListedApps" option list.
    /// </summary>
    public class WhiteListedApps : List<string>
    {
        /// <summary>
        /// Filled once from the "WhiteListedApps" list when constructed, like BlackListedApps.
        /// </summary>
        public WhiteListedApps() : base(Rules.Utilities.LoadArrayValues("WhiteListedApps"))
        {
        }
    }
}

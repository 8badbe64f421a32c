/*
 * Scans the profile configuration store for items that refer to one condition set by name, and
 * builds a list of backslash-separated display paths for them. Collect runs five scanners in a
 * fixed order, joined with && so that a false result stops the remaining ones. Each scanner walks
 * a folder, reports each title and file name through an optional BackgroundWorker, and appends
 * matches to the shared references list. INI files are checked in three of their properties and
 * XML files as whole documents, and both paths end in CheckXml. Read and parse errors are
 * swallowed, so Collect returns false only on cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    internal class ConditionSetUsage
    {
        private readonly Settings settings;
        private readonly string conditionSet;
        private readonly List<string> references;
        /// <summary>
        /// Assigned on each Collect call; when it is null, no progress is reported and the scan
        /// can't be cancelled.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public ConditionSetUsage(string conditionSet, Settings settings)
        {
            // The name is stored with ".xml" appended because CheckXml compares it against the n
            // attribute of ref elements in that form.
            this.conditionSet = conditionSet + ".xml";
            this.settings = settings;
            references = new List<string>();
        }

        /// <summary>
        /// References is never cleared, so calling Collect twice on one instance appends every
        /// match a second time.
        /// </summary>
        public bool Collect(BackgroundWorker backgroundWorker = null)
        {
            this.backgroundWorker = backgroundWorker;
            return CollectPersonalizationReferrers() &&
                    CollectUserEnvironmentReferrers() &&
                    CollectComputerEnvironmentReferrers() &&
                    CollectConditionSetReferrers() &&
                    CollectApplicationMigrationReferrers();
        }

        public List<string> References => references;

        private void ReportProgress(string message)
        {
            if (backgroundWorker is not null)
            {
                backgroundWorker.ReportProgress(0, message);
            }
        }

        /// <summary>
        /// Without a worker this is always false, so a scan run that way always finishes.
        /// </summary>
        private bool Cancelled => backgroundWorker is not null && backgroundWorker.CancellationPending;

        private bool CollectPersonalizationReferrers()
        {
            // General is scanned with its own files and with the top-level FlexRepository skip.
            // Silos is scanned only when SiloSupport is set, and with showFiles false, so only its
            // subfolders are read.
            return ProcessOnePersonalizationLevel(@"Personalization\General", settings.GeneralPath, true, true) && (!settings.SiloSupport || ProcessOnePersonalizationLevel(@"Personalization\Silos", settings.SilosPath, false, true));
        }

        /// <summary>
        /// Recurses through subfolders, building child titles such as "Personalization\General" +
        /// "Office" → "Personalization\General\Office". An exception, for example from a missing
        /// directory, abandons the rest of this level but still returns true. Only cancellation
        /// propagates false up the recursion.
        /// </summary>
        private bool ProcessOnePersonalizationLevel(string title, string directory, bool showFiles, bool topLevel)
        {
            if (Cancelled)
            {
                return false;
            }

            ReportProgress(title);
            title += '\\';
            var dirInfo = new DirectoryInfo(directory);
            try
            {
                if (showFiles)
                {
                    foreach (var fileInfo in dirInfo.GetFiles("*.ini"))
                    {
                        if (!ProcessPersonalizationFile(title, fileInfo))
                        {
                            return false;
                        }
                    }
                }

                foreach (var di in dirInfo.GetDirectories())
                {
                    // The FlexRepository folder is skipped only directly under the General path.
                    // Under Silos, showFiles is false, so it is not skipped there.
                    if (showFiles && topLevel && string.Compare(di.Name, "FlexRepository", true) is 0)
                    {
                        continue;
                    }

                    if (!ProcessOnePersonalizationLevel(title + di.Name, di.FullName, true, false))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return true;
        }

        private bool ProcessPersonalizationFile(string title, FileInfo fileInfo)
        {
            if (Cancelled)
            {
                return false;
            }

            var entry = title + fileInfo.Name;
            ReportProgress(entry);
            try
            {
                var ini = new IniFile(fileInfo.FullName, null);
                // INI files marked for deletion are not counted as referrers.
                if (!ini.MarkedForDeletion)
                {
                    // A cheap substring test runs first, so most values never reach the XML
                    // parser. Only the UEM settings need the two-step check in
                    // CheckFileBasedUemConditions.
                    var foundInProcessCriteria = !string.IsNullOrEmpty(ini.ProcessCriteria) && ini.ProcessCriteria.Contains("<ref ") && CheckXmlString(ini.ProcessCriteria);
                    var foundInPredefinedSettings = !string.IsNullOrEmpty(ini.PredefinedSettings) && ini.PredefinedSettings.Contains("<ref ") && CheckXmlString(ini.PredefinedSettings);
                    var foundInUemSettings = !string.IsNullOrEmpty(ini.UemSettings) && ini.UemSettings.Contains(" conditions=") && CheckFileBasedUemConditions(ini.UemSettings);
                    if (foundInProcessCriteria || foundInPredefinedSettings || foundInUemSettings)
                    {
                        // A match found only in the process criteria is listed bare. Any other
                        // combination gets a suffix, e.g. "App.ini ('Predefined Settings' tab,
                        // 'User Environment' tab)".
                        if (foundInProcessCriteria && !foundInPredefinedSettings && !foundInUemSettings)
                        {
                            references.Add(entry);
                        }
                        else
                        {
                            var foundInTabs = new List<string>();
                            if (foundInProcessCriteria)
                            {
                                foundInTabs.Add("'Conditions' tab");
                            }

                            if (foundInPredefinedSettings)
                            {
                                foundInTabs.Add("'Predefined Settings' tab");
                            }

                            if (foundInUemSettings)
                            {
                                foundInTabs.Add("'User Environment' tab");
                            }

                            references.Add($"{entry} ({string.Join(", ", [.. foundInTabs])})");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        private bool CollectUserEnvironmentReferrers()
        {
            if (!settings.UserEnvironmentFeature)
            {
                return true;
            }

            // Keys are folder names under FlexRepository, filtered by
            // Edition.IsAllowedFlexRepositoryFolder, and values are display labels. A label
            // containing a backslash, such as "Windows Settings\Display Language", produces an
            // extra tree level in the dialog.
            foreach (var kvp in new Dictionary<string, string> { { "ADMX", "ADMX-based Settings" }, { "ApplicationBlocking", "Application Blocking" }, { "AppVolumes", "App Volumes" }, { @"ApplicationBlocking\Global", "Application Blocking Global Configuration" }, { "Drive", "Drive Mappings" }, { "EnvVar", "Environment Variables" }, { "FTA", "File Type Associations" }, { @"Settings\File", "Files and Folders" }, { "FolderRedirection", "Folder Redirection" }, { "Horizon", "Horizon Smart Policies" }, { "Logon", "Logon Tasks" }, { "Logoff", "Logoff Tasks" }, { "Printer", "Printer Mappings" }, { "PrivilegeElevation", "Privilege Elevation" }, { @"PrivilegeElevation\Global", "Privilege Elevation Global Configuration" }, { @"Settings\Reg", "Registry Settings" }, { "Shortcut", "Shortcuts" }, { "Trigger", "Triggered Tasks" }, { @"Settings\MUI", "Windows Settings\\Display Language" }, { "HideDrive", "Windows Settings\\Hide Drives" }, { "Assignments", "Assignments" } })
            {
                var edition = kvp.Key;
                if (!Edition.IsAllowedFlexRepositoryFolder(edition))
                {
                    continue;
                }

                if (!ProcessUemFolder(@"User Environment\" + kvp.Value, edition))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CollectComputerEnvironmentReferrers()
        {
            if (!settings.ComputerEnvironmentFeature)
            {
                return true;
            }

            foreach (var kvp in new Dictionary<string, string>
            {
                { "ADMX", "ADMX-based Settings" },
                { "EnvVar", "Environment Variables" },
                { @"Settings\File", "Files and Folders" },
                { "Horizon", "Horizon Smart Policies" },
                { @"Settings\Reg", "Registry Settings" },
                { "Startup", "Startup Tasks" },
                { "Shutdown", "Shutdown Tasks" }
            })
            {
                // Computer folders live under FlexRepository\Computer\<key>. Unlike the user
                // folders, they are not filtered by edition.
                if (!ProcessUemFolder(@"Computer Environment\" + kvp.Value, @"Computer\" + kvp.Key))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CollectConditionSetReferrers()
        {
            // Other condition sets are scanned regardless of any feature flag.
            return ProcessUemFolder("Condition Sets", "ConditionSet");
        }

        private bool CollectApplicationMigrationReferrers()
        {
            if (!settings.ApplicationMigrationFeature)
            {
                return true;
            }

            return ProcessUemFolder("Application Migration", "Migrate");
        }

        private bool ProcessUemFolder(string title, string subFolder)
        {
            if (Cancelled)
            {
                return false;
            }

            ReportProgress(title);
            title += '\\';
            // The repository is always resolved under GeneralPath, e.g.
            // GeneralPath\FlexRepository\Computer\EnvVar.
            var flexRepositoryPath = Path.Combine(Path.Combine(settings.GeneralPath, "FlexRepository"), subFolder);
            var dirInfo = new DirectoryInfo(flexRepositoryPath);
            try
            {
                // Only XML files directly in the folder are read, with no recursion into
                // subfolders.
                foreach (var fileInfo in dirInfo.GetFiles("*.xml"))
                {
                    if (!ProcessUemFile(title, fileInfo))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return true;
        }

        /// <summary>
        /// A file that cannot be parsed counts as no match. Only cancellation returns false.
        /// </summary>
        private bool ProcessUemFile(string title, FileInfo fileInfo)
        {
            if (Cancelled)
            {
                return false;
            }

            var entry = title + fileInfo.Name;
            ReportProgress(entry);
            try
            {
                if (CheckXmlFile(fileInfo.FullName))
                {
                    references.Add(entry);
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return true;
        }

        /// <summary>
        /// The UEM settings value is an XML document whose setting elements carry a conditions
        /// attribute, and that attribute value is itself parsed as XML and checked. The first
        /// setting that matches returns true. A malformed outer document yields false.
        /// </summary>
        private bool CheckFileBasedUemConditions(string uemActions)
        {
            try
            {
                // A null XmlResolver keeps the parser from fetching external resources referenced
                // by the document.
                var settings = new XmlDocument { XmlResolver = null };
                settings.LoadXml(uemActions);
                foreach (var node in settings.SelectNodes("/userEnvironmentSettings/setting[@conditions]"))
                {
                    if (node is XmlElement element && CheckXmlString(element.GetAttribute("conditions")))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return false;
        }

        /// <summary>
        /// Invalid XML yields false rather than an exception.
        /// </summary>
        private bool CheckXmlString(string xml)
        {
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);
                return CheckXml(doc);
            }
            catch (Exception)
            {
                // ignore
            }

            return false;
        }

        private bool CheckXmlFile(string path)
        {
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.Load(path);
                return CheckXml(doc);
            }
            catch (Exception)
            {
                // ignore
            }

            return false;
        }

        /// <summary>
        /// Searches ref elements at any depth. The comparison ignores case, so a set named "Office"
        /// matches n="office.XML".
        /// </summary>
        private bool CheckXml(XmlDocument doc)
        {
            foreach (var node in doc.SelectNodes("//ref[@n]"))
            {
                if (node is XmlElement element && string.Compare(element.GetAttribute("n"), conditionSet, true) is 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

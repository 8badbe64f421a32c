/*
 * Reads an App-V OSD XML file, works out whether FlexEngine launch and shutdown scripts are
 * already wired into it, and rewrites those scripts to add, upgrade or remove the integration. The
 * constructor first derives the config-file names and archive paths from the settings, then loads
 * the OSD, and then classifies the existing scripts. The classification uses
 * GetFlexEngineHrefElements to find candidate HREFs, SplitCommandLine to tokenise them, and
 * IsValidFlexCommandLine and ConfigFileMatches to check the tokens. The public change methods edit
 * the same in-memory XmlDocument and finish through Save, which can back up the file first and
 * restore it if writing fails.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    public class OsdFile
    {
        /// <summary>
        /// The three FlexEngine invocations: import before launch, increment after launch, and
        /// export after shutdown.
        /// </summary>
        private enum FlexStep
        {
            Import,
            Increment,
            Export
        }

        /// <summary>
        /// The event and timing pairs are used both to find existing SCRIPT elements and to build
        /// new ones. Import and increment share LAUNCH and differ only by PRE or POST; increment
        /// and export share POST.
        /// </summary>
        private const string ImportEvent = "LAUNCH";
        private const string ImportTiming = "PRE";

        private const string IncrementEvent = "LAUNCH";
        private const string IncrementTiming = "POST";

        private const string ExportEvent = "SHUTDOWN";
        private const string ExportTiming = "POST";

        public string OsdFileName { get; private set; }

        public string Name { get; private set; }

        public string Version { get; private set; }

        public string PackageName { get; private set; }

        public string Guid { get; private set; }

        /// <summary>
        /// The profile archive and backup paths mirror the INI file's path relative to its root,
        /// with the extension changed to .zip.
        /// </summary>
        private readonly string flexEnginePath;
        public string ProfileArchivePath { get; private set; }
        public string BackupPath { get; private set; }
        /// <summary>
        /// The same config file in three spellings, all accepted by ConfigFileMatches: the full
        /// path, a path under the FlexConfigVar prefix, and a path relative to its root. The
        /// qualified form also carries the root folder's last name.
        /// </summary>
        private string absoluteIniName;
        private string variableIniName;
        private string relativeIniName;
        private string qualifiedRelativeIniName;

        /// <summary>
        /// Null means no -v or -v- flag was found or should be written.
        /// </summary>
        public bool? Verbose { get; set; }

        /// <summary>
        /// After construction at most one of these flags is true.
        /// </summary>
        public bool HasNewFlexIntegration { get; private set; }
        public bool HasOldFlexIntegration { get; private set; }

        private readonly XmlDocument doc = new XmlDocument();

        public OsdFile(string osdFileName, string fullIniName, Settings settings)
        {
            // Must run first, because the archive path below is built from relativeIniName.
            DetermineIniNames(fullIniName, settings);
            OsdFileName = osdFileName;
            this.flexEnginePath = settings.FlexEnginePath;
            string relativeArchivePath = Path.ChangeExtension(relativeIniName, ".zip");
            this.ProfileArchivePath = Path.Combine(settings.ProfileArchivePath, relativeArchivePath);
            // An empty BackupPath yields null, which later produces the -b- export switch.
            this.BackupPath = string.IsNullOrEmpty(settings.BackupPath) ? null : Path.Combine(settings.BackupPath, relativeArchivePath);
            LoadOsd();
            // Old integration has valid import and export scripts. If a valid increment script is
            // also present, the file counts as new integration only.
            HasOldFlexIntegration = HasValidScriptElement(FlexStep.Import) && HasValidScriptElement(FlexStep.Export);
            if (HasOldFlexIntegration)
            {
                HasNewFlexIntegration = HasValidScriptElement(FlexStep.Increment);
                if (HasNewFlexIntegration)
                {
                    HasOldFlexIntegration = false;
                }
            }
        }

        /// <summary>
        /// Example: GeneralPath "\\srv\flex\General" and INI "\\srv\flex\General\Apps\Word.ini"
        /// give relative "Apps\Word.ini" and qualified "General\Apps\Word.ini". With FlexConfigVar
        /// "%CFG%", the variable name is "%CFG%\General\Apps\Word.ini".
        /// </summary>
        private void DetermineIniNames(string fullIniName, Settings settings)
        {
            this.absoluteIniName = fullIniName;

            string rootPath = settings.GeneralPath;
            // A trailing backslash is added so the prefix test cannot match a sibling folder such
            // as "General2", and so the substring starts after the separator.
            if (!rootPath.EndsWith(@"\")) rootPath += @"\";
            // GeneralPath is tried first; SilosPath is only the fallback, and a path under neither
            // root throws.
            if (!fullIniName.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                rootPath = settings.SilosPath;
                if (string.IsNullOrEmpty(rootPath)) throw new ArgumentException("No silo path configured");
                if (!rootPath.EndsWith(@"\")) rootPath += @"\";
                if (!fullIniName.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("Flex config file on unknown path");
            }
            relativeIniName = fullIniName.Substring(rootPath.Length);
            // rootPath ends in a backslash, so GetDirectoryName only strips that backslash and
            // GetFileName returns the root's last folder name.
            string partialRootPath = Path.GetFileName(Path.GetDirectoryName(rootPath));
            qualifiedRelativeIniName = Path.Combine(partialRootPath, relativeIniName);

            if (!string.IsNullOrEmpty(settings.FlexConfigVar))
            {
                variableIniName = Path.Combine(settings.FlexConfigVar, qualifiedRelativeIniName);
            }
            else
            {
                variableIniName = absoluteIniName;
            }
        }

        /// <summary>
        /// Throws ArgumentException if SOFTPKG, its NAME or VERSION attributes, or the CODEBASE
        /// GUID are absent. GetAttribute returns an empty string for a missing attribute, so
        /// missing and empty are treated alike.
        /// </summary>
        private void LoadOsd()
        {
            doc.Load(OsdFileName);

            var rootElement = doc.SelectSingleNode("/SOFTPKG") as XmlElement;
            if (rootElement == null)
                throw new ArgumentException("Invalid OSD file: document element must be <SOFTPKG>");

            Name = rootElement.GetAttribute("NAME");
            if (Name == string.Empty)
                throw new ArgumentException("Invalid OSD file: NAME attribute on document element is missing or empty");

            Version = rootElement.GetAttribute("VERSION");
            if (Version == string.Empty)
                throw new ArgumentException("Invalid OSD file: VERSION attribute on document element is missing or empty");

            var codebaseElement = doc.SelectSingleNode("/SOFTPKG/IMPLEMENTATION/CODEBASE") as XmlElement;
            if (codebaseElement == null)
                throw new ArgumentException("Invalid OSD file: <SOFTPKG><IMPLEMENTATION><CODEBASE> is missing");

            Guid = codebaseElement.GetAttribute("GUID");
            if (Guid == string.Empty)
                throw new ArgumentException("Invalid OSD file: GUID attribute on CODEBASE element is missing or empty");

            // PackageName comes from PACKAGE or, failing that, SUITE; it stays null if neither
            // exists.
            var packageElement = doc.SelectSingleNode("/SOFTPKG/PACKAGE") as XmlElement;
            if (packageElement == null)
                packageElement = doc.SelectSingleNode("/SOFTPKG/SUITE") as XmlElement;
            if (packageElement != null) PackageName = packageElement.GetAttribute("NAME");
        }

        /// <summary>
        /// True only when exactly one matching HREF is a valid command line for the step. A second
        /// valid one returns false, so duplicated scripts are not counted as an integration.
        /// </summary>
        private bool HasValidScriptElement(FlexStep step)
        {
            // Import and increment both use LAUNCH, and only import uses PRE; this mapping matches
            // CreateScriptElement.
            string ev = (step == FlexStep.Export) ? ExportEvent : IncrementEvent;
            string timing = (step == FlexStep.Import) ? ImportTiming : ExportTiming;

            var singleFlexCommands = false;
            foreach (XmlNode n in GetFlexEngineHrefElements(ev, timing))
            {
                if (IsValidFlexCommandLine(Utilities.SplitCommandLine(n.InnerText), step))
                {
                    if (singleFlexCommands) return false;
                    singleFlexCommands = true;
                }
            }
            return singleFlexCommands;
        }

        /// <summary>
        /// A lazy iterator that yields HREF nodes whose text contains FlexEngine.Exe in any letter
        /// case. It searches every DEPENDENCY element, not just the first.
        /// </summary>
        private IEnumerable<XmlNode> GetFlexEngineHrefElements(string @event, string timing)
        {
            var nodes = doc.SelectNodes($"/SOFTPKG/DEPENDENCY/SCRIPT[@EVENT='{@event}' and @TIMING='{timing}']/HREF");
            foreach (XmlNode n in nodes)
            {
                if (n.InnerText.IndexOf("FlexEngine.Exe", StringComparison.OrdinalIgnoreCase) > -1)
                    yield return n;
            }
        }

        /// <summary>
        /// Removes the parent SCRIPT of every FlexEngine HREF for all three steps, whether or not
        /// its command line is valid for this INI.
        /// </summary>
        private void RemoveFlexEngineScriptElements()
        {
            foreach (XmlNode n in GetFlexEngineHrefElements(IncrementEvent, ImportTiming))
            {
                var s = n.ParentNode;
                s.ParentNode.RemoveChild(s);
            }
            foreach (XmlNode n in GetFlexEngineHrefElements(IncrementEvent, IncrementTiming))
            {
                var s = n.ParentNode;
                s.ParentNode.RemoveChild(s);
            }
            foreach (XmlNode n in GetFlexEngineHrefElements(ExportEvent, ExportTiming))
            {
                var s = n.ParentNode;
                s.ParentNode.RemoveChild(s);
            }
        }

        /// <summary>
        /// Expected tokens: exe, -ilc, ini for increment; exe, -i, ini, -r or -s, archive for
        /// import and export. Extra trailing tokens are allowed.
        /// </summary>
        private bool IsValidFlexCommandLine(string[] args, FlexStep step)
        {
            if (step == FlexStep.Increment && args.Length < 3) return false;
            if (step != FlexStep.Increment && args.Length < 5) return false;

            // Only the executable's file name is compared, case-insensitively, so a different
            // install folder still matches.
            if (string.Compare(Path.GetFileName(args[0]), Path.GetFileName(flexEnginePath), true) != 0)
                return false;

            if (step == FlexStep.Increment)
            {
                return args[1] == "-ilc" && ConfigFileMatches(args[2]);
            }
            else
            {
                if (args[1] != "-i") return false;
                if (!ConfigFileMatches(args[2])) return false;
                if (string.Compare(args[4], this.ProfileArchivePath, true) != 0) return false;
                // Sets Verbose from the first token starting with -v: exactly "-v" gives true, and
                // anything else such as "-v-" gives false. Without such a token, Verbose keeps its
                // value, and this side effect happens before the -r/-s check.
                foreach (var arg in args)
                {
                    if (arg.StartsWith("-v"))
                    {
                        Verbose = (arg == "-v");
                        break;
                    }
                }
                return (step == FlexStep.Import) ? (args[3] == "-r") : (args[3] == "-s");
            }
        }

        /// <summary>
        /// Compares case-insensitively against the variable and absolute forms. Any other path
        /// starting with % is compared with the root-qualified form after its first "%\".
        /// </summary>
        private bool ConfigFileMatches(string path)
        {
            if (string.Compare(path, variableIniName, true) == 0) return true;
            if (string.Compare(path, absoluteIniName, true) == 0) return true;
            if (path.StartsWith("%"))
            {
                // Example: "%OTHER%\General\Apps\Word.ini" splits into "%OTHER" and
                // "General\Apps\Word.ini", so any variable prefix is accepted.
                var comps = path.Split(new[] { @"%\" }, 2, StringSplitOptions.None);
                if (comps.Length != 2) return false;
                return (string.Compare(comps[1], qualifiedRelativeIniName, true) == 0);
            }
            return false;
        }

        /// <summary>
        /// Uses the caller's splash-screen choice as the -v setting and backs up the OSD before
        /// saving.
        /// </summary>
        public bool AddIntegration(bool? showSplashScreen)
        {
            Verbose = showSplashScreen;
            return Integrate(true);
        }

        /// <summary>
        /// Keeps whatever Verbose was parsed from the existing scripts and saves without a backup.
        /// The flags change only if the save succeeds.
        /// </summary>
        public bool UpgradeIntegration()
        {
            if (Integrate(false))
            {
                this.HasNewFlexIntegration = true;
                this.HasOldFlexIntegration = false;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// If no DEPENDENCY exists, one is appended to the root. Otherwise all FlexEngine scripts
        /// are removed first, so re-running never duplicates them. The three new scripts go into
        /// the first DEPENDENCY.
        /// </summary>
        private bool Integrate(bool createBackup)
        {
            var packageElement = doc.SelectSingleNode("/SOFTPKG/DEPENDENCY") as XmlElement;
            if (packageElement == null)
            {
                packageElement = doc.CreateElement("DEPENDENCY");
                doc.DocumentElement.AppendChild(packageElement);
            }
            else
            {
                RemoveFlexEngineScriptElements();
            }

            packageElement.AppendChild(CreateScriptElement(FlexStep.Import, Verbose));
            packageElement.AppendChild(CreateScriptElement(FlexStep.Increment, Verbose));
            packageElement.AppendChild(CreateScriptElement(FlexStep.Export, Verbose));

            return Save(createBackup);
        }

        /// <summary>
        /// The result of Save is ignored, so a failure is reported only through its message box.
        /// </summary>
        public void RemoveIntegration()
        {
            RemoveFlexEngineScriptElements();
            Save(false);
        }

        /// <summary>
        /// Returns false, after a message box, if the backup or the save fails. The OSD is written
        /// only after any requested backup has succeeded.
        /// </summary>
        private bool Save(bool createBackup)
        {
            string backupFile = string.Format("{0}.FlexProfilesBackup", OsdFileName);

            if (createBackup)
            {
                try
                {
                    if (File.Exists(backupFile))
                    {
                        // Clearing attributes such as read-only before deleting lets an earlier
                        // backup be replaced.
                        File.SetAttributes(backupFile, FileAttributes.Normal);
                        File.Delete(backupFile);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        $"Error deleting previous backup file '{backupFile}':\n\n{ex.Message}\n\nOSD file '{OsdFileName}' has not been changed.",
                        "Error deleting backup", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                try
                {
                    File.Copy(OsdFileName, backupFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        $"Error backing up OSD file '{OsdFileName}' to '{backupFile}'':\n\n{ex.Message}\n\nOSD file has not been changed.",
                        "Error backing up OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            try
            {
                // Clears attributes such as read-only so the save can overwrite the file.
                File.SetAttributes(OsdFileName, FileAttributes.Normal);
                doc.Save(OsdFileName);
            }
            catch (Exception ex)
            {
                try
                {
                    // Restores the backup over a possibly half-written OSD. If that copy throws,
                    // the second message points the user to the backup file instead.
                    if (createBackup)
                    {
                        File.Copy(backupFile, OsdFileName, true);
                    }

                    MessageBox.Show(
                        $"Error saving OSD file '{OsdFileName}'':\n\n{ex.Message}\n\nOSD file has not been changed.",
                        "Error saving OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch
                {
                    MessageBox.Show(
                        $"Error saving OSD file '{OsdFileName}'':\n\n{ex.Message}\n\nOSD file has been backed up to '{backupFile}'.",
                        "Error saving OSD file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces the command lines IsValidFlexCommandLine recognises. Example import: "exe" -i
        /// "ini" -r "archive.zip" -v; export adds -s and -b "backup" or -b-.
        /// </summary>
        private XmlElement CreateScriptElement(FlexStep step, bool? showSplashScreen)
        {
            var scriptElement = doc.CreateElement("SCRIPT");
            scriptElement.SetAttribute("EVENT", (step == FlexStep.Export) ? ExportEvent : IncrementEvent);
            scriptElement.SetAttribute("TIMING",(step == FlexStep.Import) ? ImportTiming : ExportTiming);
            scriptElement.SetAttribute("PROTECT", "TRUE");
            scriptElement.SetAttribute("WAIT", "TRUE");
            scriptElement.SetAttribute("TIMEOUT", string.Empty);

            var sb = new StringBuilder();
            sb.AppendFormat("\"{0}\" ", flexEnginePath);
            if (step == FlexStep.Increment)
            {
                sb.AppendFormat("-ilc \"{0}\"", variableIniName);
            }
            else
            {
                // The INI is always written in its variable form, which ConfigFileMatches accepts
                // on the next load.
                sb.AppendFormat("-i \"{0}\" {1} \"{2}\"", variableIniName, (step == FlexStep.Import) ? "-r" : "-s", this.ProfileArchivePath);
                if (step == FlexStep.Export)
                {
                    if (string.IsNullOrEmpty(this.BackupPath))
                    {
                        sb.Append(" -b-");
                    }
                    else
                    {
                        sb.AppendFormat(" -b \"{0}\"", this.BackupPath);
                    }
                }
                // A null value writes no -v flag, and increment commands never get one.
                if (showSplashScreen == true)
                {
                    sb.Append(" -v");
                }
                else if (showSplashScreen == false)
                {
                    sb.Append(" -v-");
                }
            }
            var hrefElement = doc.CreateElement("HREF");
            hrefElement.InnerText = sb.ToString();

            scriptElement.AppendChild(hrefElement);

            return scriptElement;
        }
    }
}

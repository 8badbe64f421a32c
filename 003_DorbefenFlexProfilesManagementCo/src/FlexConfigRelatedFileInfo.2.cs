/*
 * Finds the files that sit beside a flex configuration file and belong to it, so they can be
 * handled together with it. The constructor checks by name for an icon, a flag file and a comments
 * file. It then reads the configuration through IniFile and parses its UEM and predefined-settings
 * XML to find zip archives that exist on disk. Found zip paths are kept in two lists that callers
 * only ever get as copies, and AllRelations joins every found path into one list. All work happens
 * once in the constructor, and failed lookups are swallowed, leaving the matching flags false.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Similar to FlexConfigAdmlSupport, but just generates a list of auxiliary and related file names, e.g. for uninstalls 
    /// </summary>
    public class FlexConfigRelatedFileInfo {
        readonly string configFileName;

        public bool HasPredefinedSettings { get; private set; }

        public bool HasIcon { get; private set; }
        public string IconFile { get; private set; }

        public bool HasFlagFile { get; private set; }
        public string FlagFile { get; private set; }

        public bool HasComments { get; private set; }
        public string CommentsFile { get; private set; }

        public bool HasUemFiles { get; private set; }
        public bool HasUemRegistry { get; private set; }

        public bool HasUem { get { return HasUemFiles || HasUemRegistry; } }

        readonly List<string> uemZips = new List<string>();

        /// <summary>
        /// Returns a fresh copy on each call, so callers cannot change the internal list.
        /// </summary>
        public List<string> UemZips { get { return new List<string>(uemZips); } }

        readonly List<string> predefinedZips = new List<string>();

        public List<string> PredefinedZips { get { return new List<string>(predefinedZips); } }

        /// <summary>
        /// A flag file or comments file alone does not count here.
        /// </summary>
        public bool HasAnythingInteresting { get { return HasPredefinedSettings || HasIcon || HasUem; } }

        /// <summary>
        /// Order is predefined zips, icon, flag file, comments file, then UEM zips, and it includes
        /// only files that existed at construction.
        /// </summary>
        public List<string> AllRelations { get {
            List<string> all = new List<string>();
            all.AddRange(PredefinedZips);
            if(HasIcon) { all.Add(IconFile); }
            if(HasFlagFile) { all.Add(FlagFile); }
            if(HasComments) { all.Add(CommentsFile); }
            all.AddRange(uemZips);
            return all;
        } }

        public FlexConfigRelatedFileInfo(string configFileName) {
            this.configFileName = configFileName;

            try {
                // For example, App.ini gives App.ico.
                IconFile = Path.ChangeExtension(configFileName, ".ico");
                HasIcon = File.Exists(IconFile);

                // Unlike the icon and comments names, this appends to the full name, so App.ini
                // gives App.ini.flag.
                FlagFile = configFileName + ".flag";
                HasFlagFile = File.Exists(FlagFile);

                CommentsFile = Path.ChangeExtension(configFileName, ".comments");
                HasComments = File.Exists(CommentsFile);

                CheckBasedOnFlexConfigContents();

                // Set after the contents check so it reflects the zips found there; if an earlier
                // step throws, this line is skipped and the flag stays false.
                HasPredefinedSettings = predefinedZips.Count > 0;
            } catch {
            }
        }

        private void CheckBasedOnFlexConfigContents() {
            IniFile ini = new IniFile(configFileName, null);
            if(!string.IsNullOrEmpty(ini.UemSettings)) {
                try {
                    var doc = new XmlDocument();
                    // Stops the loader from fetching external resources referenced by the XML.
                    doc.XmlResolver = null;
                    doc.LoadXml(ini.UemSettings);
                    string basedir = Path.GetDirectoryName(configFileName);
                    foreach(XmlNode n in doc.SelectNodes("/userEnvironmentSettings/setting[@type='import'][@archive][@subType='file' or @subType='reg']")) {
                        // Only the file name of the archive attribute is kept and joined to the
                        // config's folder, e.g. archive C:\x\a.zip beside D:\cfg\App.ini is looked
                        // for as D:\cfg\a.zip.
                        string file = Path.Combine(basedir, Path.GetFileName(n.Attributes["archive"].Value));
                        if(File.Exists(file)) {
                            if(n.Attributes["subType"].Value == "file") {
                                HasUemFiles = true;
                            } else {
                                HasUemRegistry = true;
                            }
                            uemZips.Add(file);
                        }
                    }
                } catch {
                }
            }
            if(!string.IsNullOrEmpty(ini.PredefinedSettings)) {
                try {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(ini.PredefinedSettings);
                    foreach(XmlNode node in doc.SelectNodes("/predefined/setting")) {
                        var elem = node as XmlElement;
                        int index;
                        // The second index in i2 is read only when i parsed.
                        if(elem != null && Int32.TryParse(elem.GetAttribute("i"), out index)) {
                            TryAddPredefinedZip(index);
                            if(Int32.TryParse(elem.GetAttribute("i2"), out index)) {
                                TryAddPredefinedZip(index);
                            }
                        }
                    }
                } catch {
                }
            } else {
                // Without predefined-settings XML, only the unnumbered zip is checked.
                TryAddPredefinedZip(0);
            }
        }

        /// <summary>
        /// For D:\cfg\App.ini, index 0 gives D:\cfg\App.zip and index 3 gives
        /// D:\cfg\App-UEM-PD-#3.zip.
        /// </summary>
        string BuildPredefinedFileName(int fileIndex) {
            if(fileIndex == 0) {
                return string.Format("{0}.zip", Path.ChangeExtension(configFileName, null));
            } else {
                return string.Format("{0}-UEM-PD-#{1}.zip", Path.ChangeExtension(configFileName, null), fileIndex);
            }
        }

        void TryAddPredefinedZip(int index) {
            try {
                string pdFile = BuildPredefinedFileName(index);
                if(File.Exists(pdFile)) {
                    predefinedZips.Add(pdFile);
                }
            } catch {
            }
        }
    }
}

/*
 * Loads, checks and saves an XML config that lists profile archive paths, archive backup paths and
 * log file paths, and groups them into Triple entries. The constructor runs Read, which collects
 * path elements through TryToProcessAsPath. Elements with an fpmcId are attached to triples at
 * once. The rest are kept in lists and then paired by BuildTriples, which first tries
 * directory-structure matching and then falls back to pairing by label. Triple state is reached
 * through static members, so it is reset at the start of each load. Save writes that state back
 * into the XML document, and RemoveEntry deletes a triple's part of it.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    public class ConfigFile
    {
        /// <summary>
        /// False when the file exists but could not be parsed or paired; ErrorMessage then holds
        /// the reason.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>
        /// Set only by Read when it fails; stays null for a valid or newly created config.
        /// </summary>
        public string ErrorMessage { get; private set; }

        private readonly string fileName;
        /// <summary>
        /// With XmlResolver set to null, external resources such as DTDs or entities referenced by
        /// the file are not resolved during Load.
        /// </summary>
        private readonly XmlDocument doc = new XmlDocument() { XmlResolver = null };

        /// <summary>
        /// Distinct non-empty label and fpmcId values seen so far; TryToProcessAsPath uses their
        /// counts to require that either all later paths carry the attribute or none do.
        /// </summary>
        private readonly List<string> labels = new List<string>();
        private readonly List<string> ids = new List<string>();
        /// <summary>
        /// Paths without an fpmcId, kept per element name until BuildTriples pairs them;
        /// RetrieveByLabel removes entries from the two secondary lists as they are used.
        /// </summary>
        private readonly List<AttributedPath> profileArchivePaths = new List<AttributedPath>();
        private readonly List<AttributedPath> profileArchiveBackupPaths = new List<AttributedPath>();
        private readonly List<AttributedPath> logFilePaths = new List<AttributedPath>();

        public ConfigFile(string fileName)
        {
            // Triple keeps its entries in static state, so it is cleared here before a new file is
            // read.
            Triple.Reset();
            this.fileName = fileName;

            // A missing file is not an error: an empty <config /> root is loaded so that Save can
            // write a new file later.
            if (File.Exists(fileName))
            {
                // XML file found ?
                IsValid = Read();
            }
            else
            {
                // No file present -> create new file on saving
                doc.LoadXml("<config />");
                IsValid = true;
            }
        }

        /// <summary>
        /// Returns false only when attribute handling or the write itself fails, after showing an
        /// error box; failures while copying, restoring or deleting the backup are ignored.
        /// </summary>
        public bool Save()
        {
            // No triples -> delete existing file
            if (Triple.Triples.Count == 0)
            {
                Utilities.DeleteFile(fileName);
                return true;
            }

            // Update XML
            Triple.UpdateAll(doc);

            string backupFileName = null;
            var attributes = FileAttributes.Normal;

            // The original attributes are stored so that a read-only file can be written and then
            // marked read-only again afterwards.
            try
            {
                // Existing file?
                if (File.Exists(fileName))
                {
                    // Store current file attributes
                    attributes = File.GetAttributes(fileName);

                    // Enforce writable file
                    File.SetAttributes(fileName, FileAttributes.Normal);

                    // Create backup file name
                    backupFileName = fileName + ".FPMC Backup";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error handling attributes for file '{0}':\n\n{1}", fileName, ex.Message), "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Save backup file
            if (backupFileName != null)
            {
                // The copy overwrites any earlier backup. If that fails, the backup is made
                // writable and the copy is tried once more; if it still fails, the save goes ahead
                // without a backup.
                try
                {
                    File.Copy(fileName, backupFileName, true);
                }
                catch
                {
                    try
                    {
                        // Enforce writable file
                        File.SetAttributes(backupFileName, FileAttributes.Normal);

                        // Retry
                        File.Copy(fileName, backupFileName, true);
                    }
                    catch
                    {
                        backupFileName = null;
                    }
                }
            }

            // Write config
            try
            {
                // If this write throws, the method returns before the cleanup below, so any backup
                // copy stays next to the file.
                using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings() { Indent = true }))
                {
                    doc.Save(writer);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error saving file '{0}':\n\n{1}", fileName, ex.Message), "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Restore attributes
            try
            {
                // Puts back the attributes read before the write, or Normal for a newly created
                // file.
                File.SetAttributes(fileName, attributes);
            }
            catch
            {
            }

            // Delete old backup file
            if (backupFileName != null)
            {
                // The backup is deleted only after a successful write; backupFileName is null when
                // no backup was made, so nothing is deleted then.
                try
                {
                    File.Delete(backupFileName);
                }
                catch
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Every failure, including the ArgumentExceptions thrown by the helpers, is caught here
        /// and turned into ErrorMessage plus a false result. Triples built before the failure are
        /// not cleared.
        /// </summary>
        private bool Read()
        {
            try
            {
                // Parse XML
                doc.Load(fileName);

                // Iterate paths
                foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                {
                    TryToProcessAsPath(n);
                }

                // Require at least 1 archive path element
                if (profileArchivePaths.Count == 0 && Triple.HasNoTriples)
                {
                    throw new ArgumentException("No profileArchivePath settings found.");
                }

                // Build triples if they could not be initialized via fpmcId
                if (Triple.HasNoTriples)
                {
                    BuildTriples();
                }

                // Validate triple paths
                Triple.ValidateAll();


                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Picks one of three strategies. With no backup or log paths, it makes one triple per
        /// archive path, numbered from 1. With a single archive path, it makes one triple whose
        /// labels must all agree. Otherwise it tries structure matching and then label matching.
        /// Read guarantees at least one archive path before this point.
        /// </summary>
        private void BuildTriples()
        {
            if (profileArchiveBackupPaths.Count == 0 && logFilePaths.Count == 0)
            {
                // No labels available -> 1:1 mapping
                for (var index = 0; index < profileArchivePaths.Count; index++)
                {
                    var triple = new Triple(index + 1);
                    triple.ProfileArchivePath = profileArchivePaths[index];
                }
                return;
            }

            // Only 1 path each, no ambiguities
            if (profileArchivePaths.Count == 1 && profileArchiveBackupPaths.Count < 2 && logFilePaths.Count < 2)
            {
                // Only 1 label?
                var label = profileArchivePaths[0].Label;
                if ((profileArchiveBackupPaths.Count == 1) && (profileArchiveBackupPaths[0].Label != label))
                {
                    throw new ArgumentException(string.Format("Invalid label for profileArchiveBackupPath '{0}'", profileArchiveBackupPaths[0].Path));
                }
                if ((logFilePaths.Count == 1) && (logFilePaths[0].Label != label))
                {
                    throw new ArgumentException(string.Format("Invalid label for logFilePath '{0}'", logFilePaths[0].Path));
                }

                // Single triple
                var triple = new Triple("1") { ProfileArchivePath = profileArchivePaths[0] };
                if (profileArchiveBackupPaths.Count == 1)
                {
                    triple.ProfileArchiveBackupPath = profileArchiveBackupPaths[0];
                }
                if (logFilePaths.Count == 1)
                {
                    triple.LogFilePath = logFilePaths[0];
                }

                return;
            }

            // More than 1 path -> check if assignment is possible
            if ((profileArchiveBackupPaths.Count <= profileArchivePaths.Count) && (logFilePaths.Count <= profileArchivePaths.Count))
            {
                // 1st try with path matching based on the default structure or simple labels matching
                if (BuildTriplesByMatchingPaths())
                {
                    return;
                }
                else
                {
                    // Enforce 1:1 assignments
                    // Structure with simple labels but without default structure or labels are used
                    var usedLabels = new List<string>();

                    // Fallback that pairs by label. Example: archives A and B, backup B, logs A
                    // and B give triple 1 = (A, none, A) and triple 2 = (B, B, B), with both
                    // secondary lists emptied. Unlabeled paths all share the empty label, so two
                    // unlabeled archives count as a duplicate.
                    var index = 0;
                    foreach (AttributedPath archivePath in profileArchivePaths)
                    {
                        // Determine label to use
                        var currentLabel = archivePath.Label;

                        // Duplicate labels raise an conflict
                        if (usedLabels.Contains(currentLabel))
                        {
                            throw new ArgumentException(string.Format("Not possible to correlate the different paths ({0}/{1}/{2}/'{3}')", profileArchivePaths.Count, profileArchiveBackupPaths.Count, logFilePaths.Count, currentLabel));
                        }
                        else
                        {
                            // Store label to avoid 2+ paths using the same label
                            usedLabels.Add(currentLabel);
                        }

                        // Create new triple
                        var triple = new Triple(++index);
                        triple.ProfileArchivePath = archivePath;

                        // Get path with the current label (and remove it from the original list to "free" it up)
                        triple.ProfileArchiveBackupPath = RetrieveByLabel(profileArchiveBackupPaths, currentLabel);
                        triple.LogFilePath =  RetrieveByLabel(logFilePaths, currentLabel);
                    }

                    // Example: if the logs above were A and C, C is left over and this check
                    // throws.
                    if ((profileArchiveBackupPaths.Count > 0) || (logFilePaths.Count > 0))
                    {
                        // paths remained -> conflict since not all paths could be matched with corresponding labels
                        throw new ArgumentException(string.Format("Not possible to correlate the different paths ({0}/{1})", profileArchiveBackupPaths.Count, logFilePaths.Count));
                    }
                    else
                    {
                        // All paths were used -  no further action, no ambiguity or conflict
                        return;
                    }
                }
            }
            else
            {
                // More log files / archive backup paths than primary paths
                throw new ArgumentException(string.Format("Not possible to correlate the different paths ({0}/{1}/{2})", profileArchivePaths.Count, profileArchiveBackupPaths.Count, logFilePaths.Count));
            }
        }

        /// <summary>
        /// Treats a trailing "Archives" folder as the default layout. Example: archive
        /// "\\srv\[UserFolder]\Archives" is matched against backup "\\srv\[UserFolder]\Backups" and
        /// log "\\srv\[UserFolder]\Logs\FlexEngine.log" or "\\srv\[UserFolder]\FlexEngine.log". A
        /// path not ending in Archives is used as-is as the base. A triple is still created for an
        /// archive with no match.
        /// </summary>
        private bool BuildTriplesByMatchingPaths()
        {
            var foundProfileArchiveBackupPaths = 0;
            var foundLogFilePaths = 0;

            // Iterate all primary archive paths and search for settings in the default setup
            var index = 0;
            foreach (AttributedPath archivePath in profileArchivePaths)
            {
                var currentLabel = archivePath.Label;
                var currentPath = archivePath.Path;
                if (string.Compare(Path.GetFileName(currentPath), "Archives", true) == 0)
                {
                    currentPath = Path.GetDirectoryName(currentPath);
                }

                // Matching archive backup path?
                if (FindUniquePath(profileArchiveBackupPaths, Path.Combine(currentPath, "Backups"), currentLabel, out var backupArchivePath))
                {
                    foundProfileArchiveBackupPaths++;
                }

                // Log file - old and new structure possible
                if (FindUniquePath(logFilePaths, Path.Combine(currentPath, "Logs\\FlexEngine.log"), currentLabel, out var logFilePath) ||
                    FindUniquePath(logFilePaths, Path.Combine(currentPath, "FlexEngine.log"), currentLabel, out logFilePath))
                {
                    foundLogFilePaths++;
                }

                // Create triple
                var triple = new Triple(++index);
                triple.ProfileArchivePath = archivePath;
                triple.ProfileArchiveBackupPath = backupArchivePath;
                triple.LogFilePath = logFilePath;
            }

            // Success requires that the number of matches equal the size of each secondary list.
            // Otherwise the triples made in this pass are discarded so that the label fallback
            // starts empty.
            if ((foundProfileArchiveBackupPaths != profileArchiveBackupPaths.Count) || (foundLogFilePaths != logFilePaths.Count))
            {
                // Different mounts -> no unambiguous triples could be created
                Triple.Reset();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scans the whole list instead of stopping at the first hit, so that a second entry with
        /// the same label and path is reported as a duplicate.
        /// </summary>
        private static bool FindUniquePath(List<AttributedPath> paths, string searchPath, string label, out AttributedPath path)
        {
            var found = false;
            path = null;

            foreach (AttributedPath p in paths)
            {
                if ((p.Label == label) && (string.Compare(p.Path, searchPath, true) == 0))
                {
                    if (found)
                    {
                        throw new ArgumentException(string.Format("Duplicate path '{0}'", searchPath));
                    }

                    found = true;
                    path = p;
                }
            }

            return found;
        }

        /// <summary>
        /// Returns the first entry with the given label, or null. Removing it is safe inside the
        /// foreach because the method returns straight away without advancing the enumerator.
        /// </summary>
        private static AttributedPath RetrieveByLabel(List<AttributedPath> paths, string label)
        {
            foreach (var path in paths)
            {
                if (path.Label == label)
                {
                    paths.Remove(path);
                    return path;
                }
            }
            

            return null;
        }

        /// <summary>
        /// Ignores non-element nodes and elements with other names. Each accepted path must contain
        /// the [UserFolder] placeholder.
        /// </summary>
        private void TryToProcessAsPath(XmlNode n)
        {
            if (n is XmlElement)
            {
                if (n.Name == "profileArchivePath" || n.Name == "profileArchiveBackupPath" || n.Name == "logFilePath")
                {
                    var element = (XmlElement)n;
                    string s = element.InnerText.Trim();
                    string label = element.GetAttribute("label");
                    string id = element.GetAttribute("fpmcId");

                    // The consistency rules start only once an id-less archive path has been
                    // stored. Example: first archive labelled "A", then a log without a label,
                    // causes the throw; elements read before that first archive are not checked.
                    if (profileArchivePaths.Count > 0)
                    {
                        if ((label == string.Empty && labels.Count > 0) || (label != string.Empty && labels.Count == 0))
                        {
                            throw new ArgumentException(string.Format("If labels are used, all paths must have a label attribute. ({0} '{1}')", n.Name, s));
                        }

                        if ((id == string.Empty && ids.Count > 0) || (id != string.Empty && ids.Count == 0))
                        {
                            throw new ArgumentException(string.Format("If fpmcIds are used, all paths must have an fpmcId attribute. ({0} '{1}')", n.Name, s));
                        }
                    }

                    if (label != string.Empty && !labels.Contains(label))
                    {
                        labels.Add(label);
                    }

                    if (id != string.Empty && !ids.Contains(id))
                    {
                        ids.Add(id);
                    }

                    if (!s.Contains("[UserFolder]"))
                    {
                        throw new ArgumentException(string.Format("'[UserFolder]' placeholder is missing. ({0} '{1}')", n.Name, s));
                    }

                    var attributedPath = new AttributedPath() { Path = s, Label = label, ID = id, Node = n };

                    // Elements without an fpmcId are only collected here; BuildTriples pairs them
                    // later.
                    if (id == string.Empty)
                    {
                        if (n.Name == "profileArchivePath")
                        {
                            profileArchivePaths.Add(attributedPath);
                        }
                        else if (n.Name == "profileArchiveBackupPath")
                        {
                            profileArchiveBackupPaths.Add(attributedPath);
                        }
                        else
                        {
                            logFilePaths.Add(attributedPath);
                        }

                        return;
                    }

                    // Elements sharing an fpmcId end up in the same triple, and each of its three
                    // slots may be filled only once per id.
                    Triple triple = Triple.Get(id);

                    if (n.Name == "profileArchivePath")
                    {
                        if (triple.ProfileArchivePath != null)
                        {
                            throw new ArgumentException(string.Format("Duplicate fpmcId. ({0} '{1}')", n.Name, s));
                        }

                        triple.ProfileArchivePath = attributedPath;
                    }
                    else if (n.Name == "profileArchiveBackupPath")
                    {
                        if (triple.ProfileArchiveBackupPath != null)
                        {
                            throw new ArgumentException(string.Format("Duplicate fpmcId. ({0} '{1}')", n.Name, s));
                        }

                        triple.ProfileArchiveBackupPath = attributedPath;
                    }
                    else
                    {
                        if (triple.LogFilePath != null)
                        {
                            throw new ArgumentException(string.Format("Duplicate fpmcId. ({0} '{1}')", n.Name, s));
                        }

                        triple.LogFilePath = attributedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates removal of the triple's XML nodes to Triple.Remove on this document; the
        /// change reaches disk only when Save is called.
        /// </summary>
        public void RemoveEntry(Triple triple)
        {
            triple.Remove(doc);
        }
    }
}

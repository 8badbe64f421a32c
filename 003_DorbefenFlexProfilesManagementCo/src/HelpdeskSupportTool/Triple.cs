/*
 * Keeps a static registry of Triples keyed by ID. Each Triple groups a profile archive path with
 * optional backup and log file paths, and is kept in sync with an XmlDocument. Each AttributedPath
 * may remember the XML node it was written to, so Update can rewrite or delete that element.
 * Update also tags the element with fpmcId and label attributes. ValidateAll checks the whole
 * registry, UpdateAll writes it, and Reset empties it.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    public class Triple
    {
        /// <summary>
        /// Shared by all instances: each constructor adds itself here, and Remove takes it out.
        /// </summary>
        public static Dictionary<string, Triple> Triples = new Dictionary<string, Triple>();

        public string ID;
        public AttributedPath ProfileArchivePath;
        public AttributedPath ProfileArchiveBackupPath;
        public AttributedPath LogFilePath;

        public static bool HasNoTriples { get { return Triples.Count == 0; } }
        /// <summary>
        /// Only the archive path's label is checked, since Label reads and writes that one. Every
        /// registered triple must have a ProfileArchivePath.
        /// </summary>
        public static bool UsingLabels
        {
            get
            {
                foreach (var key in Triples.Keys)
                {
                    if (!string.IsNullOrEmpty(Triples[key].ProfileArchivePath.Label))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The label is stored only on ProfileArchivePath. UpdatePathXml writes this same value
        /// onto the backup and log elements too.
        /// </summary>
        public string Label
        {
            get { return ProfileArchivePath.Label; }
            set { ProfileArchivePath.Label = value; }
        }

        public Triple(string id)
        {
            ID = id;
            // An existing entry with the same ID is replaced.
            Triples[id] = this;
        }

        public Triple(int id) : this(id.ToString()) { }

        /// <summary>
        /// Picks the smallest unused positive integer ID. For example, with "1", "2" and "4"
        /// registered, the new ID is "3".
        /// </summary>
        public static Triple Create()
        {
            var id = 1;
            while (Triples.ContainsKey(id.ToString())) id++;
            return new Triple(id);
        }

        /// <summary>
        /// Copies path strings but no XML nodes, so the next Update writes fresh elements for the
        /// copy. The backup and log paths get their label from Label when written.
        /// </summary>
        public static Triple Duplicate(Triple triple)
        {
            var newTriple = Create();
            newTriple.ProfileArchivePath = new AttributedPath
            {
                Path = triple.ProfileArchivePath.Path,
                Label = triple.ProfileArchivePath.Label
            };
            if (triple.ProfileArchiveBackupPath != null)
                newTriple.ProfileArchiveBackupPath = new AttributedPath { Path = triple.ProfileArchiveBackupPath.Path };
            if (triple.LogFilePath != null)
                newTriple.LogFilePath = new AttributedPath { Path = triple.LogFilePath.Path };
            return newTriple;
        }

        public void Update(XmlDocument doc)
        {
            UpdatePathXml(doc, ProfileArchivePath, "profileArchivePath");
            UpdatePathXml(doc, ProfileArchiveBackupPath, "profileArchiveBackupPath");
            UpdatePathXml(doc, LogFilePath, "logFilePath");
        }

        /// <summary>
        /// The paths are emptied first so that Update deletes their elements. The triple is then
        /// removed from the registry.
        /// </summary>
        public void Remove(XmlDocument doc)
        {
            if (ProfileArchivePath != null) ProfileArchivePath.Path = string.Empty;
            if (ProfileArchiveBackupPath != null) ProfileArchiveBackupPath.Path = string.Empty;
            if (LogFilePath != null) LogFilePath.Path = string.Empty;
            Update(doc);
            Triples.Remove(ID);
        }

        /// <summary>
        /// An empty path deletes the element, if one was written, and forgets it. Otherwise the
        /// element is created under the document root when needed, then given the path text and the
        /// ID and label attributes.
        /// </summary>
        private void UpdatePathXml(XmlDocument doc, AttributedPath path, string elementName)
        {
            if (path == null) return;
            var node = path.Node;
            if (string.IsNullOrEmpty(path.Path))
            {
                if (node != null)
                {
                    node.ParentNode.RemoveChild(node);
                    path.Node = null;
                }
                return;
            }
            if (node == null)
            {
                node = path.Node = doc.CreateElement(elementName);
                doc.DocumentElement.AppendChild(node);
            }
            node.InnerText = path.Path;
            var element = node as XmlElement;
            // Attributes can only be set on an element; for other node types only the text is
            // written.
            if (element != null)
            {
                element.SetAttribute("fpmcId", ID);
                if (string.IsNullOrEmpty(Label)) element.RemoveAttribute("label");
                else element.SetAttribute("label", Label);
            }
        }

        /// <summary>
        /// Update never changes the registry, so iterating its keys here is allowed.
        /// </summary>
        public static void UpdateAll(XmlDocument doc)
        {
            foreach (var id in Triples.Keys)
            {
                Triples[id].Update(doc);
            }
        }

        /// <summary>
        /// Every registered triple must have a ProfileArchivePath.
        /// </summary>
        public static void ClearLabels()
        {
            foreach (var id in Triples.Keys)
            {
                Triples[id].ProfileArchivePath.Label = string.Empty;
            }
        }

        /// <summary>
        /// Throws ArgumentException on the first problem found. Problems are a missing archive
        /// path, or the same path used twice within one kind. A backup or log label that differs
        /// from the archive label is also a problem. Labels are compared with !=, so a null label
        /// and an empty label count as different.
        /// </summary>
        public static void ValidateAll()
        {
            var paths = new List<string>();
            var backupPaths = new List<string>();
            var logPaths = new List<string>();
            foreach (var id in Triples.Keys)
            {
                var triple = Triples[id];
                if (triple.ProfileArchivePath == null) throw new ArgumentException(string.Format("Missing profileArchivePath for fpmcId '{0}'", id));
                if (paths.Contains(triple.ProfileArchivePath.Path)) throw new ArgumentException(string.Format("Duplicate profileArchivePath '{0}'", triple.ProfileArchivePath.Path));
                paths.Add(triple.ProfileArchivePath.Path);
                var label = triple.ProfileArchivePath.Label;
                if (triple.ProfileArchiveBackupPath != null)
                {
                    if (backupPaths.Contains(triple.ProfileArchiveBackupPath.Path)) throw new ArgumentException(string.Format("Duplicate profileArchiveBackupPath '{0}'", triple.ProfileArchiveBackupPath.Path));
                    backupPaths.Add(triple.ProfileArchiveBackupPath.Path);
                    if (triple.ProfileArchiveBackupPath.Label != label) throw new ArgumentException(string.Format("Invalid label for profileArchiveBackupPath with fpmcId '{0}'", id));
                }
                if (triple.LogFilePath != null)
                {
                    if (logPaths.Contains(triple.LogFilePath.Path)) throw new ArgumentException(string.Format("Duplicate logFilePath '{0}'", triple.LogFilePath.Path));
                    logPaths.Add(triple.LogFilePath.Path);
                    if (triple.LogFilePath.Label != label) throw new ArgumentException(string.Format("Invalid label for logFilePath with fpmcId '{0}'", id));
                }
            }
        }

        /// <summary>
        /// Callers use this before loading a new set of triples, since the registry is static.
        /// </summary>
        public static void Reset()
        {
            Triples.Clear();
        }

        /// <summary>
        /// Returns the registered triple, or registers a new one with no paths.
        /// </summary>
        public static Triple Get(string id)
        {
            if (!Triples.TryGetValue(id, out Triple triple))
                triple = new Triple(id);
            return triple;
        }
    }
}

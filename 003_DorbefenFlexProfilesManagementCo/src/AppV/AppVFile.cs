/*
 * Reads an App-V 5.x package on a BackgroundWorker while showing a small wait dialog, then closes
 * with OK if the manifest yielded the package identity data, or with Abort otherwise. The worker
 * unzips the package into a fresh temporary folder, loads AppxManifest.xml, and deletes the folder
 * before parsing. Parsing fills PackageId, DisplayName and the .exe Targets first; only if that
 * succeeds are shortcuts and file type associations read. Both of those pass their paths through
 * FixPathReference, which rewrites token-rooted paths under the package root's VFS folder and
 * drops anything else.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    public partial class AppVFile : KryptonForm
    {
        /// <summary>
        /// A prefix that FixPathReference leaves untouched and uses as the root for the paths it
        /// rewrites.
        /// </summary>
        public const string AppVPackageRoot = @"[{AppVPackageRoot}]\";

        /// <summary>
        /// Mapped to the x and v prefixes in ParseManifest; every XPath below depends on those
        /// prefixes.
        /// </summary>
        private const string NSAppX = @"http://schemas.microsoft.com/appx/2010/manifest";
        private const string NSAppV = @"http://schemas.microsoft.com/appv/2010/manifest";

        private readonly BackgroundWorker backgroundWorker;

        /// <summary>
        /// The worker sets these. Shortcuts and Ftas stay null when ParseDirectFlexInfo fails, so
        /// read them only after ShowDialog returns OK.
        /// </summary>
        public string PackageId { get; private set; }
        public string DisplayName { get; private set; }
        public List<string> Targets { get; private set; }
        public List<Shortcut> Shortcuts { get; private set; }
        public List<Fta> Ftas { get; private set; }

        public AppVFile(string fileName)
        {
            this.InitializeComponent();

            DPIHelper.Initialize(this);

            this.backgroundWorker = new BackgroundWorker();
            this.backgroundWorker.DoWork += this.DoWork;
            this.backgroundWorker.RunWorkerCompleted += this.HandleCompletion;
            // Parsing starts in the constructor, before the form is shown; the file name reaches
            // DoWork as e.Argument.
            this.backgroundWorker.RunWorkerAsync(fileName);
        }

        private void HandleCompletion(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork stores a DialogResult on every path that returns normally; setting
            // DialogResult on a modal form ends its ShowDialog.
            this.DialogResult = (DialogResult)e.Result;
            this.Close();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Abort is the default. It becomes OK only if zip support is available, the manifest
            // loads, and its identity and display name are found.
            e.Result = DialogResult.Abort;

            if (PredefinedSettings.FlexZip.CanZip)
            {
                XmlDocument manifest = UnzipAndLoadManifest(e.Argument as string);
                if (manifest != null)
                {
                    if (this.ParseManifest(manifest))
                    {
                        e.Result = DialogResult.OK;
                    }
                }
            }
        }

        private static XmlDocument UnzipAndLoadManifest(string fileName)
        {
            XmlDocument doc = null;

            string path = CreateTempFolder();
            if (path != null)
            {
                string log = Path.Combine(path, "Extract.log");
                // The extraction log is written into the same temp folder, so it is removed along
                // with the package contents.
                if (PredefinedSettings.FlexZip.UnZip("|" + path + @"\", fileName, log))
                {
                    try
                    {
                        // A null resolver keeps Load from fetching external DTDs or entities that
                        // the manifest references.
                        doc = new XmlDocument { XmlResolver = null };
                        doc.Load(Path.Combine(path, "AppxManifest.xml"));
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(string.Format("Error reading App-V package manifest:\n\n{0}", exc.Message), "Error reading App-V package manifest", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        doc = null;
                    }
                }

                // The document is fully in memory by now, so the folder is deleted whether
                // extraction and loading succeeded or not.
                DeleteTempFolder(path);
            }

            return doc;
        }

        private bool ParseManifest(XmlDocument manifest)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(manifest.NameTable);
            nsmgr.AddNamespace("x", NSAppX);
            nsmgr.AddNamespace("v", NSAppV);

            // A missing identity or display name fails the whole parse and leaves Shortcuts and
            // Ftas unset.
            if (!this.ParseDirectFlexInfo(manifest, nsmgr))
            {
                return false;
            }

            this.ParseShortcutInfo(manifest, nsmgr);
            this.ParseFtaInfo(manifest, nsmgr);

            return true;
        }

        private bool ParseDirectFlexInfo(XmlDocument manifest, XmlNamespaceManager nsmgr)
        {
            XmlElement e = manifest.SelectSingleNode("/x:Package/x:Identity", nsmgr) as XmlElement;
            if (e != null)
            {
                // PackageId is an App-V namespaced attribute on the AppX Identity element;
                // GetAttribute returns an empty string when it is absent.
                this.PackageId = e.GetAttribute("PackageId", NSAppV);

                e = manifest.SelectSingleNode("/x:Package/x:Properties/x:DisplayName", nsmgr) as XmlElement;
                if (e != null)
                {
                    this.DisplayName = e.InnerText;

                    this.Targets = new List<string>();

                    foreach (XmlNode node in manifest.SelectNodes("/x:Package/v:Applications/v:Application/v:Target", nsmgr))
                    {
                        e = node as XmlElement;
                        // Only targets ending in .exe, in any letter case, are kept, exactly as
                        // written in the manifest and without passing through FixPathReference.
                        if (e != null && e.InnerText.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.Targets.Add(e.InnerText);
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        private void ParseShortcutInfo(XmlDocument manifest, XmlNamespaceManager nsmgr)
        {
            this.Shortcuts = new List<Shortcut>();

            foreach (XmlNode shortcutNode in manifest.SelectNodes("/x:Package/v:Extensions/v:Extension/v:Shortcut", nsmgr))
            {
                XmlElement shortcut = shortcutNode as XmlElement;
                if (shortcut != null)
                {
                    string name = GetElementContent(shortcut, "v:File", nsmgr);
                    if (name != null)
                    {
                        // The shortcut name is the .lnk file name without its folder or extension;
                        // for example, "[{Common Programs}]\Tools\My App.lnk" gives "My App".
                        name = Path.ChangeExtension(Path.GetFileName(name), null);

                        string target = FixPathReference(GetElementContent(shortcut, "v:Target", nsmgr));
                        // Shortcuts whose target FixPathReference rejects are skipped; a missing
                        // or rejected icon falls back to the target.
                        if (target != null)
                        {
                            string icon = FixPathReference(GetElementContent(shortcut, "v:Icon", nsmgr));
                            if (icon == null)
                            {
                                icon = target;
                            }

                            string arguments = GetElementContent(shortcut, "v:Arguments", nsmgr) ?? string.Empty;

                            string comment = GetElementContent(shortcut, "v:Description", nsmgr) ?? string.Empty;

                            this.Shortcuts.Add(new Shortcut { Name = name, Target = target, Icon = icon, Arguments = arguments, Comment = comment });
                        }
                    }
                }
            }
        }

        private void ParseFtaInfo(XmlDocument manifest, XmlNamespaceManager nsmgr)
        {
            this.Ftas = new List<Fta>();

            foreach (XmlNode ftaNode in manifest.SelectNodes("/x:Package/v:Extensions/v:Extension/v:FileTypeAssociation", nsmgr))
            {
                XmlElement fta = ftaNode as XmlElement;
                if (fta != null)
                {
                    string ext = GetElementContent(fta, "v:FileExtension/v:Name", nsmgr);
                    if (ext != null)
                    {
                        // Only the first shell command named Open, compared case-insensitively,
                        // whose command line can be split yields an Fta. The break below stops at
                        // it, so each association gives at most one entry.
                        foreach (XmlNode crmndNode in fta.SelectNodes("v:ProgId/v:ShellCommands/v:ShellCommand", nsmgr))
                        {
                            XmlElement crmnd = crmndNode as XmlElement;
                            if (crmnd != null)
                            {
                                string name = GetElementContent(crmnd, "v:Name", nsmgr);
                                if (name != null && string.Compare(name, "Open", true) == 0)
                                {
                                    string cmdLine = GetElementContent(crmnd, "v:CommandLine", nsmgr);
                                    if (cmdLine != null)
                                    {
                                        string target;
                                        string arguments = string.Empty;

                                        // A quoted command line splits at the closing quote:
                                        // "[{ProgramFilesX86}]\App\app.exe" "%1" gives target
                                        // [{ProgramFilesX86}]\App\app.exe and arguments "%1". With
                                        // no closing quote, this command is skipped and the next
                                        // one is tried.
                                        if (cmdLine.StartsWith("\""))
                                        {
                                            int idx = cmdLine.IndexOf('"', 1);
                                            if (idx == -1)
                                            {
                                                continue;
                                            }

                                            target = cmdLine.Substring(1, idx - 1);
                                            arguments = cmdLine.Substring(idx + 1).TrimStart();
                                        }
                                        else
                                        {
                                            // An unquoted line splits at the first space, so a
                                            // path containing spaces must be quoted to stay whole.
                                            int idx = cmdLine.IndexOf(' ');
                                            if (idx == -1)
                                            {
                                                target = cmdLine;
                                            }
                                            else
                                            {
                                                target = cmdLine.Substring(0, idx);
                                                arguments = cmdLine.Substring(idx).TrimStart();
                                            }
                                        }

                                        target = FixPathReference(target);

                                        string description = GetElementContent(fta, "v:ProgId/v:Description", nsmgr) ?? string.Empty; ;

                                        string icon = FixPathReference(GetElementContent(fta, "v:ProgId/v:DefaultIcon", nsmgr));
                                        if (icon == null)
                                        {
                                            icon = target;
                                        }

                                        this.Ftas.Add(new Fta { Extension = ext, Target = target, Icon = icon, Arguments = arguments, Description = description });

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static string FixPathReference(string path)
        {
            // Null stays null, and paths already under AppVPackageRoot pass through unchanged. Any
            // other path must have the form "[{Token}]\rest", with no backslash in Token, or it
            // becomes null.
            if (path != null && !path.StartsWith(AppVPackageRoot))
            {
                Match m = Regex.Match(path, @"^\[{([^\\]+)}\]\\(.+)$");
                if (m.Success && m.Groups.Count == 3)
                {
                    // For example, "[{ProgramFilesX86}]\App\app.exe" becomes
                    // "[{AppVPackageRoot}]\VFS\ProgramFilesX86\App\app.exe".
                    path = string.Format(@"{0}VFS\{1}\{2}", AppVPackageRoot, m.Groups[1].Value, m.Groups[2].Value);
                }
                else
                {
                    path = null;
                }
            }

            return path;
        }

        private static string GetElementContent(XmlElement element, string xpath, XmlNamespaceManager nsmgr)
        {
            // Returns null when the XPath matches nothing or matches a non-element node; otherwise
            // returns InnerText, which joins all descendant text.
            XmlElement node = element.SelectSingleNode(xpath, nsmgr) as XmlElement;
            if (node == null)
            {
                return null;
            }

            return node.InnerText;
        }

        private static string CreateTempFolder()
        {
            try
            {
                // Up to ten random names are tried. A candidate is accepted only if it did not
                // exist beforehand and is empty right after creation.
                for (int i = 0; i < 10; i++)
                {
                    string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (!Directory.Exists(path))
                    {
                        if (Directory.CreateDirectory(path).GetFileSystemInfos().Length == 0)
                        {
                            return path;
                        }
                    }
                }

                // This exception lands in the catch below, so every failure, IO errors included,
                // ends in a message box and a null return, which UnzipAndLoadManifest treats as
                // failure.
                throw new DirectoryNotFoundException("All candidate temp folders already exist");
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Format("Error creating temporary folder:\n\n{0}", exc.Message), "Error creating temporary folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

        private static void DeleteTempFolder(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch
            {
                // ignored; we don't really care if that fails as it is being deleted anyway
            }
        }

        /// <summary>
        /// Data from one manifest Shortcut element: Target and Icon hold FixPathReference results,
        /// while Arguments and Comment default to empty strings.
        /// </summary>
        public class Shortcut
        {
            public string Name { get; set; }
            public string Target { get; set; }
            public string Icon { get; set; }
            public string Arguments { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// File type association data taken from a ProgId's Open command; Arguments is the command
        /// line text after the executable.
        /// </summary>
        public class Fta
        {
            public string Extension { get; set; }
            public string Target { get; set; }
            public string Icon { get; set; }
            public string Arguments { get; set; }
            public string Description { get; set; }
        }
    }
}

/*
 * Scans .ini files recursively under the configured General and Silos roots, or under one chosen
 * folder, and finds executables that DirectFlex references from more than one module. Each enabled
 * file's executable entries are grouped either by bare file name or by full path, with Program
 * Files prefixes folded into one key. The two Check methods turn groups with conflicts into
 * validationResults, and ValidatePaths renders them as headers and links through
 * DirectFlexValidationList. Clicking a link sends the module's file name and executable to the
 * main form. IniInfo describes each module's location and also supplies the sort order for the
 * references under a header.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.DirectFlex
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;
    using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

    public partial class DirectFlexValidation : KryptonForm
    {
        private readonly MainForm mainForm;
        private readonly Settings settings;

        // Maps the executable path/name to all known module references
        // Bare executables can reference more than one module
        // Fully qualified paths are more explicit, the module is uniquely determined
        Dictionary<string, List<KeyValuePair<string, IniInfo>>> bareExecutables;
        /// <summary>
        /// Keys are full paths, with a leading "C:\Program Files", "C:\Program Files (x86)" or
        /// "%ProgramFiles%" replaced by "&lt;ProgramFiles&gt;" so that all spellings land in one
        /// group.
        /// </summary>
        Dictionary<string, List<KeyValuePair<string, IniInfo>>> fullyQualifiedExecutables;
        /// <summary>
        /// Keyed by a shared exe spelling or by a map key, and uses the default case-sensitive
        /// comparer, unlike the two maps above.
        /// </summary>
        Dictionary<string, List<KeyValuePair<string, IniInfo>>> validationResults;

        // Validation parameters
        bool validateGeneral;
        bool validateSilos;
        /// <summary>
        /// All three are stored so that Refresh repeats the same scan and SetTitle can describe
        /// what was scanned.
        /// </summary>
        string validatePath;

        #region Properties
        /// <summary>
        /// Set only by the FormClosed handler.
        /// </summary>
        public bool IsClosed { get; private set; }
        #endregion

        #region Constructor
        public DirectFlexValidation(MainForm mainForm, Settings settings)
        {
            this.mainForm = mainForm;
            this.settings = settings;

            // The IniInfo constructor reads the root paths from this static field, so it must be
            // set before any scan. Every form instance shares it, so the most recently constructed
            // form's settings apply.
            IniInfo.Settings = settings;

            InitializeComponent();

            // DPI Handling 96Dpi vs 120Dpi vs 144Dpi
            DPIHelper.Initialize(this);
        }
        #endregion

        public void ValidateAll()
        {
            ValidatePaths(true, true, string.Empty);
        }

        public void ValidateGeneral()
        {
            ValidatePaths(true, false, string.Empty);
        }

        public void ValidateSilos()
        {
            ValidatePaths(false, true, string.Empty);
        }

        public void ValidatePath(string path)
        {
            ValidatePaths(false, false, path);
        }

        private void DirectFlexValidation_FormClosed(object sender, FormClosedEventArgs e)
        {
            IsClosed = true;
        }

        /// <summary>
        /// Rebuilds all three maps on every call so that a refresh never carries over results from
        /// an earlier scan.
        /// </summary>
        private void ValidatePaths(bool general, bool silos, string path)
        {
            validateGeneral = general;
            validateSilos = silos;
            validatePath = path;

            bareExecutables = new Dictionary<string, List<KeyValuePair<string, IniInfo>>>(StringComparer.InvariantCultureIgnoreCase);
            fullyQualifiedExecutables = new Dictionary<string, List<KeyValuePair<string, IniInfo>>>(StringComparer.InvariantCultureIgnoreCase);
            validationResults = new Dictionary<string, List<KeyValuePair<string, IniInfo>>>();

            // Order matters: CheckFullyQualifiedExecutables merges and then removes the bare names
            // that match a full path, so CheckBareExecutables reports only the bare names that are
            // left.
            CollectDirectFlexInfo(general, silos, path);
            CheckFullyQualifiedExecutables();
            CheckBareExecutables();

            // Display the results
            var displayRtfBuilder = new DirectFlexValidationList(rtbConflictList);

            foreach (var exeName in GetConflictExes())
            {
                displayRtfBuilder.AddHeader(exeName);

                foreach (var reference in validationResults[exeName])
                    displayRtfBuilder.AddReference(reference.Value, reference.Key);
            }

            // Done writes a placeholder when nothing was added and reports whether any header was
            // written.
            bool conflictsFound = displayRtfBuilder.Done();

            SetTitle(conflictsFound);
        }

        private void SetTitle(bool conflictsFound)
        {
            string title;

            // No path specified
            if (string.IsNullOrEmpty(validatePath))
            {
                string pathType;

                if (validateGeneral && validateSilos)
                    pathType = "all";
                else if (validateGeneral)
                    pathType = "General";
                else
                    pathType = "Silo";

                title = string.Format("Validating {0} Config Files", pathType);
            }
            // Path located in General folder
            else if (validatePath.StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
            {
                // The + 1 skips the separator after the root. For example, root "D:\G" and path
                // "D:\G\Office" give "Office".
                title = string.Format("Validating Config Files in folder '{0}'",
                                      validatePath.Substring(settings.GeneralPath.Length + 1));
            }
            // Path located in Silos folder
            else
            {
                // Splits into at most two parts, the silo and the rest. "S1\Apps\X" gives silo
                // "S1" and folder "Apps\X". A bare "S1" gives one token, so it is shown as a whole
                // silo.
                string[] tokens = validatePath.Substring(settings.SilosPath.Length + 1).Split(new[] { '\\' }, 2);

                if (tokens.Length == 1)
                    title = string.Format("Validating Config Files in silo '{0}'", tokens[0]);
                else
                    title = string.Format("Validating Config Files in folder '{0}' of silo '{1}'", tokens[1], tokens[0]);
            }

            if (conflictsFound)
                title += " – conflicts found";

            title += ":";

            labelTitle.Text = title;
        }

        /// <summary>
        /// Orders headers by the executable's file name and then by the full key. So "a.exe" comes
        /// before "&lt;ProgramFiles&gt;\App\z.exe", and "b.exe" sits next to "X\b.exe".
        /// </summary>
        private string[] GetConflictExes()
        {
            // Copy keys from validationResults
            var result = new string[validationResults.Keys.Count];
            validationResults.Keys.CopyTo(result, 0);

            // Sort keys so the read-only rich text-box looks half way sane
            Array.Sort(result, (x, y) =>
            {
                // Sort by executable name first
                var xName = x.Substring(x.LastIndexOf('\\') + 1); // Should also work when x has no backslash
                var yName = y.Substring(y.LastIndexOf('\\') + 1);

                int diff = String.Compare(xName, yName, StringComparison.InvariantCultureIgnoreCase);

                // And compare full path second
                if (diff == 0)
                    diff = String.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);

                return diff;
            });

            return result;
        }

        private void CollectDirectFlexInfo(bool general, bool silos, string path)
        {
            // An empty root in the settings is skipped rather than scanned.
            if (general && !string.IsNullOrEmpty(settings.GeneralPath))
                CollectDirectFlexInfo(settings.GeneralPath);

            if (silos && !string.IsNullOrEmpty(settings.SilosPath))
                CollectDirectFlexInfo(settings.SilosPath);

            if (!string.IsNullOrEmpty(path))
                CollectDirectFlexInfo(path);
        }

        /// <summary>
        /// Despite its name, this compares the exe paths as written (the Keys), not module titles.
        /// It returns that spelling when every reference used it exactly, and otherwise returns
        /// null so callers fall back to the map key. Lists built by AddToMap always hold at least
        /// one entry, so index 0 exists.
        /// </summary>
        private static string GetCommonTitle(List<KeyValuePair<string, IniInfo>> references)
        {
            var commonTitle = references[0].Key;

            // Grab the title of the first entry and ensure all others are the same
            for (int i = 1; i < references.Count; i++)
            {
                if (commonTitle != references[i].Key)
                    return null;
            }

            return commonTitle;
        }

        private void CheckBareExecutables()
        {
            // Retrieve conflicts for bare executables only
            foreach (var exeName in bareExecutables.Keys)
            {
                var references = bareExecutables[exeName];

                // A bare name counts as a conflict only when two or more modules reference it.
                if (references.Count > 1)
                {
                    var commonTitle = GetCommonTitle(references) ?? exeName;

                    references.Sort(IniInfo.Comparer);

                    validationResults[commonTitle] = references;
                }
            }
        }

        /// <summary>
        /// A full path conflicts when several modules list it, or when any module lists just its
        /// file name as a bare executable, because that bare entry may match the same file.
        /// </summary>
        private void CheckFullyQualifiedExecutables()
        {
            // Used only as a set of bare names that were folded into a fully qualified group.
            var reported = new Dictionary<string, bool>();

            // Retrieve effective conflicts for bare + qualified executables
            foreach (var exeFile in fullyQualifiedExecutables.Keys)
            {
                var references = fullyQualifiedExecutables[exeFile];
                var exeName = exeFile.Substring(exeFile.LastIndexOf('\\') + 1);
                var haveBare = bareExecutables.ContainsKey(exeName);

                if (haveBare)
                    reported[exeName] = true;

                // Fully-qualified path conflicts
                if (references.Count > 1 || haveBare)
                {
                    // Bare references conflict as well
                    if (haveBare)
                    {
                        // The title is taken before the bare entries are merged, so it reflects
                        // only the qualified spellings.
                        var combinedTitle = GetCommonTitle(references) ?? exeFile;

                        // This adds to the list held in fullyQualifiedExecutables itself. A bare
                        // group is copied into each full path that ends with that name.
                        references.AddRange(bareExecutables[exeName]);
                        references.Sort(IniInfo.Comparer);

                        validationResults[combinedTitle] = references;
                    }
                    else
                    {
                        var commonTitle = GetCommonTitle(references) ?? exeFile;

                        references.Sort(IniInfo.Comparer);

                        validationResults[commonTitle] = references;
                    }
                }
            }

            // Remove conflicted bare executables so we don't report duplicates
            foreach (var exeName in reported.Keys)
                bareExecutables.Remove(exeName);
        }

        /// <summary>
        /// Walks the folder tree depth-first. A failure on one file skips only that file. A failure
        /// listing a folder skips that folder and everything below it.
        /// </summary>
        private void CollectDirectFlexInfo(string directory)
        {
            var info = new DirectoryInfo(directory);

            try
            {
                foreach (var file in info.GetFiles("*.ini"))
                {
                    try
                    {
                        // IniInfo's constructor throws for files outside both configured roots, so
                        // the empty catch below silently skips such files.
                        var iniFile = new IniFile(Path.Combine(directory, file.Name), null);
                        if (!iniFile.DirectFlexEnabled) continue;

                        var refInfo = new IniInfo(iniFile);

                        foreach (var path in iniFile.DirectFlexPaths)
                        {
                            // A leading "*" is stripped, so "*iexplore.exe" and "iexplore.exe"
                            // share one group.
                            string normalizedPath = path;
                            if (normalizedPath.StartsWith("*"))
                                normalizedPath = normalizedPath.Substring(1);

                            // Fully qualified path
                            if (normalizedPath.Contains("\\"))
                            {
                                // The match ignores case. For example, "%programfiles%\App\a.exe"
                                // and "C:\Program Files (x86)\App\a.exe" both get the key
                                // "<ProgramFiles>\App\a.exe", while the original spelling is kept
                                // as the entry's Key.
                                var match = Regex.Match(normalizedPath, @"^(C:\\Program Files( \(x86\))?|%ProgramFiles%)\\(?<rest>.*)$", RegexOptions.IgnoreCase);

                                if (match.Success)
                                    AddToMap(fullyQualifiedExecutables, "<ProgramFiles>\\" + match.Groups["rest"].Value, normalizedPath, refInfo);
                                else
                                    AddToMap(fullyQualifiedExecutables, normalizedPath, normalizedPath, refInfo);
                            }
                            // Bare executable name, ie.: iexplore.exe
                            else
                                AddToMap(bareExecutables, normalizedPath, normalizedPath, refInfo);
                        }
                    }
                    catch
                    { }
                }

                // Recursive call for own directory
                foreach (var subDir in info.GetDirectories())
                    CollectDirectFlexInfo(Path.Combine(directory, subDir.Name));
            }
            catch (Exception)
            { }
        }

        // Maps the executable name (or path) to the module(s) that referenced them.
        private static void AddToMap(Dictionary<string, List<KeyValuePair<string, IniInfo>>> map, string exeKey, string exePath, IniInfo iniInfo)
        {
            if (!map.ContainsKey(exeKey))
                map[exeKey] = new List<KeyValuePair<string, IniInfo>>();

            map[exeKey].Add(new KeyValuePair<string, IniInfo>(exePath, iniInfo));
        }

        private void rtbConflictList_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The hidden part of a link holds tab-separated title, file name and executable, so
            // tokens[1] is the .ini file and tokens[2] is the exe. Link text of any other shape is
            // ignored.
            var tokens = e.LinkText.Split('\t');

            if (tokens.Length == 3)
                mainForm.ActivateDirectFlexTab(tokens[1], tokens[2]);
        }

        private void rtbConflictList_Enter(object sender, EventArgs e)
        {
            // Moves focus off the read-only box straight to the Refresh button.
            btnRefresh.Focus();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Re-runs the scan with the parameters stored by the last ValidatePaths call.
            ValidatePaths(validateGeneral, validateSilos, validatePath);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DirectFlexValidation_Load(object sender, EventArgs e)
        {
            // Restore the most recent window position
            WindowSettings.Load(this, "DirectFlex Form Preferences", false);
        }

        private void DirectFlexValidation_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveWindowSettings();
        }
        public void SaveWindowSettings()
        {
            WindowSettings.Save(this, "DirectFlex Form Preferences");
        }
    }

    /// <summary>
    /// Writes the conflict report as RTF into the given box, one bold header per executable with
    /// one indented link line per module. haveHeader records whether anything was written, and Done
    /// uses it.
    /// </summary>
    internal class DirectFlexValidationList
    {
        private readonly RichTextBoxEx rtb;
        private bool haveHeader;

        /// <summary>
        /// An embedded RTF picture placed before each silo name.
        /// </summary>
        private const string SiloIcon =
            @"{\pict\wmetafile8\picw265\pich318\picwgoal150\pichgoal180 
0100090000039a00000000007100000000000400000003010800050000000b0200000000050000000c020c000a00030000001e000400000007010400040000000701040071000000410b2000cc00
0c000a00000000000c000a0000000000280000000a0000000c0000000100040000000000000000000000000000000000000000000000000000000000ffffff00ffcccc00cccc9900c0c0c000cc99
9900cccccc0099999900808080009999660099666600cc99660099993300000000000000000000000000237785222205020237447852220704043466788922020000344678889308080934577888
85040406349998888503000033bca888850808083539a888750409093755578885050000254666478508080822354666750503092222344532050000040000002701ffff030000000000}";

        public DirectFlexValidationList(RichTextBoxEx rtb)
        {
            this.rtb = rtb;

            rtb.Clear();
            // The constructor empties the box, so every ValidatePaths run starts a fresh report.
            rtb.SelectionStart = 0;
        }

        private void Add(string rtf)
        {
            rtb.Add(rtf);
        }

        private void AddNewLine()
        {
            rtb.AddNewLine();
        }

        public void AddHeader(string exeName)
        {
            // Two line breaks separate a new group from the previous one. The first header gets
            // none.
            if (haveHeader)
            {
                AddNewLine();
                AddNewLine();
            }
            else
            {
                haveHeader = true;
            }

            // The folded Program Files prefix is drawn as a bold marker with the word in italics,
            // and the rest of the key follows it.
            if (exeName.StartsWith("<ProgramFiles>"))
            {
                Add(@"\b <\i ProgramFiles\i0 >\b0");
                exeName = exeName.Replace("<ProgramFiles>", string.Empty);
            }

            Add(string.Format(@"\b {0}\b0", RichTextBoxEx.Escape(exeName)));
        }

        public void AddReference(IniInfo iniInfo, string exeName)
        {
            AddNewLine();
            Add("     ");
            if (!string.IsNullOrEmpty(iniInfo.Silo))
            {
                Add(SiloIcon);
                Add(string.Format(@" \i {0}\i0 \\", RichTextBoxEx.Escape(iniInfo.Silo)));
            }

            Add(RichTextBoxEx.Escape(iniInfo.RelativePath));

            // Remembers where the title starts so the link can be selected after the text is
            // added.
            var beforeTitle = rtb.SelectionStart;

            // Hidden values carry the file name and executable to the link click handler
            Add(string.Format(@"{0}\v \'09{1}\'09{2}\v0", RichTextBoxEx.Escape(iniInfo.Title), RichTextBoxEx.Escape(iniInfo.FileName), RichTextBoxEx.Escape(exeName)));

            // The selection is measured in plain characters (title, tab, file name, tab, exe), not
            // in escaped RTF. Title "Word", file "C:\a.ini" and exe "w.exe" give 4+1+8+1+5 = 19.
            rtb.Select(beforeTitle, iniInfo.Title.Length + 1 + iniInfo.FileName.Length + 1 + exeName.Length);
            rtb.SetCharFormatToLink();
            // Moves the caret past the link so that the text added next is not formatted as a
            // link.
            rtb.SelectionStart += rtb.SelectionLength;

            Add(" - ");
            Add(RichTextBoxEx.Escape(exeName));
        }

        public bool Done()
        {
            if (!haveHeader)
            {
                Add(@"\i No conflicts found.\i0 ");
            }

            return haveHeader;
        }
    }

    /// <summary>
    /// Describes where a module lives, relative to the General or Silos root. A private instance
    /// with empty fields doubles as the comparer used to sort references.
    /// </summary>
    internal class IniInfo : IComparer<KeyValuePair<string, IniInfo>>
    {
        public static Settings Settings;

        public string Title { get; private set; }
        public string FileName { get; private set; }
        public string RelativePath { get; private set; }
        public string Silo { get; private set; }

        private IniInfo()
        { }

        public static IComparer<KeyValuePair<string, IniInfo>> Comparer { get { return comparer; } }
        private static readonly IniInfo comparer = new IniInfo();

        /// <summary>
        /// The title falls back to the file name without its extension. A file under neither root
        /// throws ArgumentException.
        /// </summary>
        public IniInfo(IniFile iniFile)
        {
            FileName = iniFile.FileName;
            Title = iniFile.Title ?? Path.GetFileNameWithoutExtension(FileName);

            Silo = string.Empty;

            if (FileName.StartsWith(Settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
            {
                RelativePath = FileName.Substring(Settings.GeneralPath.Length + 1);
            }
            else if (FileName.StartsWith(Settings.SilosPath, StringComparison.InvariantCultureIgnoreCase))
            {
                RelativePath = FileName.Substring(Settings.SilosPath.Length + 1);

                // "S1\Apps\x.ini" gives Silo "S1" and then RelativePath "Apps\". A file lying
                // directly in the Silos root, "x.ini", keeps an empty Silo.
                var tokens = RelativePath.Split(new[] {'\\'}, 2);

                if (tokens.Length == 2)
                {
                    Silo = tokens[0];
                    RelativePath = tokens[1];
                }
            }
            else
            {
                throw new ArgumentException();
            }

            // Keeps only the folder part and adds a trailing backslash. A file at a root ends up
            // with an empty RelativePath.
            RelativePath = Path.GetDirectoryName(RelativePath);

            if (!string.IsNullOrEmpty(RelativePath))
                RelativePath += "\\";
        }

        /// <summary>
        /// Sorts General modules before silo modules, then by silo name, then by folder, then by
        /// title, and last by exe path, with fully qualified paths first.
        /// </summary>
        int IComparer<KeyValuePair<string, IniInfo>>.Compare(KeyValuePair<string, IniInfo> x, KeyValuePair<string, IniInfo> y)
        {
            int diff;

            var xInfo = x.Value;
            var yInfo = y.Value;

            bool xHasSilo = !string.IsNullOrEmpty(xInfo.Silo);
            bool yHasSilo = !string.IsNullOrEmpty(yInfo.Silo);

            // General entries first
            if (xHasSilo ^ yHasSilo)
            {
                return xHasSilo ? 1 : -1;
            }

            // Sort silo entries by their silo name
            if (xHasSilo && yHasSilo)
            {
                diff = String.Compare(xInfo.Silo, yInfo.Silo, StringComparison.InvariantCultureIgnoreCase);

                if (diff != 0)
                    return diff;
            }

            // Sort by full path
            if (String.Compare(xInfo.RelativePath, yInfo.RelativePath, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                // Relative paths are empty
                if (string.IsNullOrEmpty(xInfo.RelativePath))
                    return 1;

                if (string.IsNullOrEmpty(yInfo.RelativePath))
                    return -1;

                // Segment path
                var xTokens = xInfo.RelativePath.Split('\\');
                var yTokens = yInfo.RelativePath.Split('\\');

                // Because RelativePath ends in "\", the split leaves an empty last token. So "A\"
                // against "A\B\" compares "" with "B" and puts "A\" first.
                for (int i = 0; i < Math.Min(xTokens.Length, yTokens.Length); i++)
                {
                    diff = String.Compare(xTokens[i], yTokens[i], StringComparison.InvariantCultureIgnoreCase);

                    if (diff != 0)
                        return diff;
                }
            }

            // Sort by title
            diff = String.Compare(xInfo.Title, yInfo.Title);

            if (diff != 0)
                return diff;

            // Titles (and relative paths sometimes) equal, sort by executable path
            return CompareExePaths(x.Key, y.Key);
        }

        /// <summary>
        /// A full path (one containing a backslash) sorts before a bare name. Two entries of the
        /// same kind are compared as plain strings.
        /// </summary>
        private static int CompareExePaths(string x, string y)
        {
            var isXqualified = x.Contains("\\");
            var isYqualified = y.Contains("\\");

            // Sort fully qualified paths first
            if (isXqualified ^ isYqualified)
                return isXqualified ? -1 : 1;

            return String.Compare(x, y);
        }
    }
}

/*
 * Loads an INI-style configuration file, splits it into the sections this class manages and the
 * remaining import/export lines, and writes it back. On construction, Process copies the lines
 * into linesImportExport, and ExtractSection cuts out the profile cleanup sections, the legacy
 * signature sections, Metadata, Information, CommonSettings and BinarySettings. The content of
 * those sections is parsed into properties and side lists, and whatever is left is exposed as
 * ImportExportSettings. Save rebuilds the file by temporarily appending regenerated sections to
 * linesImportExport. It writes through a temporary file and File.Replace when the file already
 * exists, restores the attributes, and then creates or deletes a companion .flag file. Errors are
 * thrown when IsDownloadedTemplate is set; otherwise they are shown in a message box or, through
 * the Save overload with an out parameter, returned as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Each instance owns its line lists and parsed properties. Parsing removes lines from
    /// linesImportExport in place, so the order of the extraction steps in Process decides which
    /// lines end up in which list.
    /// </summary>
    class IniFile
    {
        /// <summary>
        /// Legacy signature section names. All three are extracted and dropped on load, and the
        /// second name is also the header under which SaveSignatureSection writes a fresh signature
        /// on every save.
        /// </summary>
        private const string SectionDorbefenFlexProfiles7 = "Dorbefen Flex Profiles 7";
        private const string SectionDorbefen = "Dorbefen Flex";
        private const string SectionObsoleteDorbefenFlexProfilesAdvancedEdition = "Dorbefen Flex Profiles Advanced Edition";
        /// <summary>
        /// Managed section headers. ExtractSection matches them case-insensitively, while the save
        /// methods always write them with exactly this casing.
        /// </summary>
        private const string SectionMetadata = "Metadata";
        private const string SectionInformation = "Information";
        private const string SectionCommonSettings = "CommonSettings";
        private const string SectionBinarySettings = "BinarySettings";

        /// <summary>
        /// Metadata keys. Constants ending in '=' are matched with StartsWith, and the rest of the
        /// trimmed line becomes the value; the others are bare flag lines. Most flags need an exact
        /// match, but MarkedForDeletion, Disabled and HideFromSelfSupport are matched by prefix.
        /// </summary>
        private const string OsSpecificConfigurationLine = "OsSpecific";
        private const string MandatoryConfigurationLine = "Mandatory";
        private const string PredefWithChangesConfigurationLine = "PredefWithChanges";
        private const string PredefinedSettingsConfigurationLine = "PredefinedSettings=";
        private const string BackupCountConfigurationLine = "BackupCount=";
        private const string MaxFileSizeConfigurationLine = "MaxFileSize=";
        private const string MaxFileAgeConfigurationLine = "MaxFileAge=";
        private const string HideFromSelfSupportConfigurationLine = "HideFromSelfSupport";
        private const string ProcessIfExistsConfigurationLine = "ProcessIfExists=";
        private const string OsdFileConfigurationLine = "OsdFile=";
        private const string OnlyExportAtLogoffConfigurationLine = "OnlyExportAtLogoff=";
        private const string DirectFlexEnabledConfigurationLine = "DirectFlexEnabled";
        private const string DirectFlexPathConfigurationLine = "DirectFlexPath=";
        private const string AppV5PackageGuidConfigurationLine = "PackageGuid=";
        private const string ThinAppConfigurationLine = "ThinApp";
        private const string SourceConfigurationLine = "Source=";
        private const string UserEnvAlwaysSupportedConfigurationLine = "UserEnvAlwaysSupported";
        private const string DebugProcessCriteriaConfigurationLine = "DebugProcessCriteria";
        private const string ProcessCriteriaConfigurationLine = "ProcessCriteria=";
        private const string MarkedForDeletionConfigurationLine = "MarkedForDeletion";
        private const string DisabledConfigurationLine = "Disabled";
        private const string UemSettingsConfigurationLine = "UemSettings="; 

        /// <summary>
        /// The sections are extracted in this order, so on save they are regrouped in this order no
        /// matter where they appeared in the original file. Each one keeps its own header line.
        /// </summary>
        private static readonly string[] ProfileCleanupSections = new string[]
        {
            "DeleteRegistryTrees",
            "DeleteRegistryValues", 
            "DeleteFolderTrees",
            "DeleteFiles",
            "DeleteFilesRecursively"
        };

        /// <summary>
        /// Known binary setting names, used to map CommonSettings entries. May be null, in which
        /// case OldSkoolCommonSettings stays an empty list.
        /// </summary>
        private readonly List<string> definedBinarySettings;
        /// <summary>
        /// The raw CommonSettings section, including its header line, or null when the file has
        /// none. SaveOldSkoolCommonSettings writes it back unchanged.
        /// </summary>
        private List<string> commonSettings;
        /// <summary>
        /// Starts as every line of the file and shrinks as each managed section is extracted; what
        /// remains is the import/export content. During a save the regenerated sections are
        /// appended to it and then removed again.
        /// </summary>
        private List<string> linesImportExport;
        /// <summary>
        /// The cleanup sections joined together with their headers, with a single blank line
        /// between sections.
        /// </summary>
        private List<string> linesProfileCleanup;

        /// <summary>
        /// Passes no binary setting names, so no CommonSettings entry can be mapped into
        /// OldSkoolCommonSettings.
        /// </summary>
        public IniFile(string iniFileName) :
            this(iniFileName, null)
        {
        }

        /// <summary>
        /// Reads the whole file up front. A missing or unreadable file throws from
        /// File.ReadAllLines before any state is set.
        /// </summary>
        public IniFile(string iniFileName, List<string> definedBinarySettings) :
            this(iniFileName, definedBinarySettings, File.ReadAllLines(iniFileName))
        {
        }

        /// <summary>
        /// Unrecognized non-blank lines from Metadata and Information. They keep their original
        /// whitespace and are written again after the known keys on save. These lists are
        /// initialized here at declaration and are not cleared by Process.
        /// </summary>
        private readonly List<string> extraMetadata = new List<string>();
        private readonly List<string> extraInformation = new List<string>();

        /// <summary>
        /// Takes lines already in memory; no file is read here. The name is only stored for later
        /// saves and for building the flag file path.
        /// </summary>
        public IniFile(string iniFileName, List<string> definedBinarySettings, string[] iniLines)
        {
            FileName = iniFileName;
            this.definedBinarySettings = definedBinarySettings;
            Process(iniLines);
        }

        /// <summary>
        /// Each step below removes its section from linesImportExport, so afterwards only unmanaged
        /// lines remain there. Save(bool, out string) calls this again with the file it just wrote.
        /// </summary>
        private void Process(string[] iniLines)
        {
            linesImportExport = new List<string>(iniLines);
            ExtractProfileCleanupSections();
            RemoveDorbefenFlexProfiles7Section();
            ProcessMetadataSection();
            ProcessInformationSection();
            ProcessOldSkoolCommonSettingsSection();
            ProcessBinarySettingsSection();
        }

        /// <summary>
        /// ExtractSection merges all occurrences of each name. A blank separator goes in before
        /// every section except the first one added.
        /// </summary>
        private void ExtractProfileCleanupSections()
        {
            linesProfileCleanup = new List<string>();
            foreach (string profileCleanupSection in ProfileCleanupSections)
            {
                List<string> lines = ExtractSection(profileCleanupSection);
                if (lines != null)
                {
                    AddEmptyLineIfNecessary(linesProfileCleanup);
                    linesProfileCleanup.AddRange(lines);
                }
            }
        }

        /// <summary>
        /// Both accessors copy, so callers cannot change the internal list through the array.
        /// Setting this replaces the unmanaged lines that Save writes ahead of the regenerated
        /// sections.
        /// </summary>
        public string[] ImportExportSettings
        {
            get { return linesImportExport.ToArray(); }
            set { linesImportExport = new List<string>(value); }
        }

        /// <summary>
        /// Same copy semantics. SaveProfileCleanupSections writes these lines verbatim, so a value
        /// set here must include its own section header lines.
        /// </summary>
        public string[] ProfileCleanupSettings
        {
            get { return linesProfileCleanup.ToArray(); }
            set { linesProfileCleanup = new List<string>(value); }
        }

        /// <summary>
        /// Remove sections from the "Dorbefen Flex Profiles 7" & "Dorbefen Flex" era.
        /// </summary>
        private void RemoveDorbefenFlexProfiles7Section()
        {
            // The returned lines are discarded. The only purpose is to drop these sections,
            // because SaveSignatureSection appends a new signature on every save.
            ExtractSection(SectionDorbefenFlexProfiles7);
            ExtractSection(SectionDorbefen);

            // We're removing these lines because the name of the product changed first to
            // 'Dorbefen Flex Profiles Advanced Edition', then to 'Dorbefen Flex'. This made it confusing
            // for external parties to deliver templates, because they could set a template for say 2306
            // which still had the old signature lines in it.
            ExtractSection(SectionObsoleteDorbefenFlexProfilesAdvancedEdition);
        }

        /// <summary>
        /// Parses the [Metadata] section into properties. The properties listed first are reset to
        /// their absent state: null for optional values, 0, false or an empty list otherwise.
        /// </summary>
        private void ProcessMetadataSection()
        {
            IsOsSpecific = false;
            OldSchoolPredefFlag = 0;
            BackupCount = null;
            MaxFileSize = 0;
            MaxFileAge = 0;
            ProcessIfExists = null;
            OsdFileName = null;
            DirectFlexEnabled = false;
            DirectFlexPaths = new List<string>();
            OnlyExportAtLogoff = null;
            MarkedForDeletion = false;
            Disabled = false;
            HideFromSelfSupport = false;
            
            List<string> lines = ExtractSection(SectionMetadata);
            if (lines != null && lines.Count > 0)
            {
                // The first entry is the [Metadata] header, not a key.
                lines.RemoveAt(0);
                // Each trimmed line is tested against the keys in turn and the first match wins. A
                // repeated value key overwrites the earlier value, while DirectFlexPath lines
                // accumulate.
                foreach (string line in lines)
                {
                    string trimmedLine = line.Trim();
                    if (trimmedLine == OsSpecificConfigurationLine)
                    {
                        IsOsSpecific = true;
                    }
                    else if (trimmedLine == MandatoryConfigurationLine)
                    {
                        OldSchoolPredefFlag = 1;
                    }
                    else if (trimmedLine == PredefWithChangesConfigurationLine)
                    {
                        OldSchoolPredefFlag = 2;
                    }
                    else if (trimmedLine.StartsWith(PredefinedSettingsConfigurationLine))
                    {
                        // For example, "PredefinedSettings=abc" stores "abc". An empty value
                        // stores an empty string, which later counts as not set.
                        PredefinedSettings = trimmedLine.Substring(PredefinedSettingsConfigurationLine.Length);
                    }
                    else if (trimmedLine.StartsWith(BackupCountConfigurationLine))
                    {
                        int value;
                        // A non-numeric value such as "BackupCount=abc" is ignored. BackupCount
                        // then stays null, so the key is not written back on save.
                        if (int.TryParse(trimmedLine.Substring(BackupCountConfigurationLine.Length), out value))
                        {
                            BackupCount = value;
                        }
                    }
                    else if (trimmedLine.StartsWith(MaxFileSizeConfigurationLine))
                    {
                        int value;
                        // Parses the same way; a value that fails to parse leaves 0, which
                        // SaveMetadataSection treats as absent.
                        if (int.TryParse(trimmedLine.Substring(MaxFileSizeConfigurationLine.Length), out value))
                        {
                            MaxFileSize = value;
                        }
                    }
                    else if (trimmedLine.StartsWith(MaxFileAgeConfigurationLine))
                    {
                        int value;
                        if (int.TryParse(trimmedLine.Substring(MaxFileAgeConfigurationLine.Length), out value))
                        {
                            MaxFileAge = value;
                        }
                    }
                    else if (trimmedLine.StartsWith(ProcessIfExistsConfigurationLine))
                    {
                        ProcessIfExists = trimmedLine.Substring(ProcessIfExistsConfigurationLine.Length);
                    }
                    else if (trimmedLine.StartsWith(OsdFileConfigurationLine))
                    {
                        OsdFileName = trimmedLine.Substring(OsdFileConfigurationLine.Length);
                    }
                    else if (trimmedLine == DirectFlexEnabledConfigurationLine)
                    {
                        DirectFlexEnabled = true;
                    }
                    else if (trimmedLine.StartsWith(DirectFlexPathConfigurationLine))
                    {
                        // Every DirectFlexPath line adds one entry, kept in file order.
                        DirectFlexPaths.Add(trimmedLine.Substring(DirectFlexPathConfigurationLine.Length));
                    }
                    else if(trimmedLine.StartsWith(OnlyExportAtLogoffConfigurationLine))
                    {
                        int onlyExportAtLogoffValue;
                        // OnlyExportAtLogoff=1 gives true, and any other integer, such as 0 or 2,
                        // gives false. A non-integer value leaves null, so the key is omitted on
                        // save.
                        if (int.TryParse(trimmedLine.Substring(OnlyExportAtLogoffConfigurationLine.Length), out onlyExportAtLogoffValue))
                        {
                            OnlyExportAtLogoff = onlyExportAtLogoffValue == 1;
                        }
                    }
                    else if (trimmedLine == DebugProcessCriteriaConfigurationLine)
                    {
                        DebugProcessCriteria = true;
                    }
                    else if (trimmedLine.StartsWith(ProcessCriteriaConfigurationLine))
                    {
                        ProcessCriteria = trimmedLine.Substring(ProcessCriteriaConfigurationLine.Length);
                    }
                    else if (trimmedLine.StartsWith(MarkedForDeletionConfigurationLine))
                    {
                        MarkedForDeletion = true;
                    }
                    else if (trimmedLine.StartsWith(DisabledConfigurationLine))
                    {
                        Disabled = true;
                    }
                    else if (trimmedLine.StartsWith(HideFromSelfSupportConfigurationLine))
                    {
                        HideFromSelfSupport = true;
                    }
                    else if (trimmedLine.StartsWith(UemSettingsConfigurationLine))
                    {
                        UemSettings = trimmedLine.Substring(UemSettingsConfigurationLine.Length);
                    }
                    else if (trimmedLine.StartsWith(AppV5PackageGuidConfigurationLine))
                    {
                        AppV5PackageGuid = trimmedLine.Substring(AppV5PackageGuidConfigurationLine.Length);
                    }
                    else if (trimmedLine == ThinAppConfigurationLine)
                    {
                        ThinApp = true;
                    }
                    else if (trimmedLine.StartsWith(SourceConfigurationLine))
                    {
                        Source = trimmedLine.Substring(SourceConfigurationLine.Length);
                    }
                    else if (trimmedLine == UserEnvAlwaysSupportedConfigurationLine)
                    {
                        IsUserEnvAlwaysSupported = true;
                    }
                    else
                    {
                        // Blank lines are dropped; any other unknown line is stored untrimmed.
                        if (!string.IsNullOrEmpty(trimmedLine))
                        {
                            extraMetadata.Add(line);
                        }
                    }
                }
            }

            // When PredefinedSettings has a value it overrides the Mandatory/PredefWithChanges
            // flag. If both are present the flag is cleared, so only PredefinedSettings= is
            // written back.
            if (!string.IsNullOrEmpty(PredefinedSettings))
            {
                // Ensure we don't have both
                OldSchoolPredefFlag = 0;
            }
        }

        /// <summary>
        /// Parses Title and Description from "key = value" lines; other lines go to
        /// extraInformation.
        /// </summary>
        private void ProcessInformationSection()
        {
            List<string> lines = ExtractSection(SectionInformation);
            if (lines != null && lines.Count > 0)
            {
                lines.RemoveAt(0);
                foreach (string line in lines)
                {
                    bool unknownConfigurationLine = true;

                    // Splits on the first '=' only, so "Description = a=b" gives the key
                    // "Description" and the value "a=b". Keys are trimmed and compared
                    // case-insensitively.
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    if (parts.Length == 2)
                    {
                        string value = parts[1].Trim();
                        // An empty value, as in "Title =", is not assigned, and the line is kept
                        // as extra information instead.
                        if (value != string.Empty)
                        {
                            switch (parts[0].Trim().ToLowerInvariant())
                            {
                                case "title":
                                    Title = value;
                                    unknownConfigurationLine = false;
                                    break;
                                case "description":
                                    Description = value;
                                    unknownConfigurationLine = false;
                                    break;
                            }
                        }
                    }
                    // Covers lines with no '=', lines with an empty value and lines with an
                    // unrecognized key.
                    if (unknownConfigurationLine)
                    {
                        if(line.Trim() != string.Empty)
                        {
                            extraInformation.Add(line);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets BinarySettings, then takes the first usable value line from the section.
        /// </summary>
        private void ProcessBinarySettingsSection()
        {
            BinarySettings = string.Empty;

            List<string> lines = ExtractSection(SectionBinarySettings);
            if (lines != null)
            {
                // Starts at 1 to skip the header line.
                for (int i = 1; i < lines.Count; i++)
                {
                    // Anything after the first ';' or '#' is treated as a comment, so "Foo ; note"
                    // yields "Foo". Only the first non-empty value is kept, and later lines in the
                    // section are not stored.
                    string binarySettings = lines[i].Split(new char[] { ';', '#' }, 2)[0].Trim();
                    if (!string.IsNullOrEmpty(binarySettings))
                    {
                        BinarySettings = binarySettings;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For backwards compatibility, combine any settings in [CommonSettings] with those in the
        /// [BinarySettings] section.
        /// </summary>
        private void ProcessOldSkoolCommonSettingsSection()
        {
            // Extracting the section here removes it from linesImportExport. The raw lines stay in
            // commonSettings so they can be written back unchanged.
            commonSettings = ExtractSection(SectionCommonSettings);
            List<string> binarySettings = new List<string>();

            if (commonSettings != null && definedBinarySettings != null)
            {
                foreach (string commonSetting in commonSettings)
                {
                    string temp = commonSetting.Trim();
                    if (temp != string.Empty)
                    {
                        // For example, "Explorer" becomes "Common\Explorer" and is matched against
                        // definedBinarySettings ignoring case. The spelling stored in that list is
                        // used, and duplicates are skipped. The header line is prefixed and
                        // matched like any other entry.
                        temp = @"Common\" + temp;
                        int index = definedBinarySettings.FindIndex(s => string.Compare(s, temp, true) == 0);
                        if (index > -1)
                        {
                            temp = definedBinarySettings[index];
                            if (!binarySettings.Contains(temp))
                            {
                                binarySettings.Add(temp);
                            }
                        }
                    }
                }
            }

            // Always a list, possibly empty, never null after loading.
            OldSkoolCommonSettings = binarySettings;
        }

        /// <summary>
        /// Removes every occurrence of the named section from linesImportExport and returns them
        /// merged, with one header line first. Example: for ["[A]","x","[B]","y","[A]","z"] and
        /// name A, the result is ["[A]","x","z"] and ["[B]","y"] remains. Returns null when the
        /// section is absent.
        /// </summary>
        private List<string> ExtractSection(string sectionName)
        {
            // Anchored at the line start after optional whitespace. Text after the closing bracket
            // is allowed.
            string sectionRegex = string.Format(@"^\s*\[{0}\]", sectionName);

            List<string> result = null;
            int startIndex;
            while (true)
            {
                // Searches from the start on each pass; the previous occurrence has already been
                // removed, so the next one is found.
                startIndex = linesImportExport.FindIndex(line => Regex.IsMatch(line, sectionRegex, RegexOptions.IgnoreCase));
                if (startIndex < 0)
                {
                    break;
                }

                // A section ends at the next line that starts with '[' after optional whitespace,
                // or at the end of the list.
                int endIndex = linesImportExport.FindIndex(startIndex + 1, line => Regex.IsMatch(line, @"^\s*\[", RegexOptions.IgnoreCase));
                if (endIndex < 0)
                {
                    endIndex = linesImportExport.Count;
                }

                // The lines are copied before they are removed, because removal shifts the indexes
                // of everything after them.
                List<string> sectionLines = linesImportExport.GetRange(startIndex, endIndex - startIndex);
                linesImportExport.RemoveRange(startIndex, endIndex - startIndex);

                if (result == null)
                {
                    result = sectionLines;
                }
                else
                {
                    // Headers of repeated occurrences are dropped, so the result has exactly one
                    // header.
                    sectionLines.RemoveAt(0);
                    result.AddRange(sectionLines);
                }
            }

            return result;
        }

        public bool IsOsSpecific { get; set; }
        /// <summary>
        /// 0 means no flag, 1 is written as Mandatory and 2 is written as PredefWithChanges.
        /// </summary>
        public int OldSchoolPredefFlag { get; set; }
        public string PredefinedSettings { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The target of Save, and the base name for the companion .flag file.
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// Set only when the file is loaded and never written by Save; the raw CommonSettings lines
        /// are written instead.
        /// </summary>
        public List<string> OldSkoolCommonSettings { get; private set; }
        /// <summary>
        /// A single value line. When empty, no BinarySettings section is written.
        /// </summary>
        public string BinarySettings { get; set; }
        /// <summary>
        /// Null means the key is absent. Any parsed value, including 0, is written back.
        /// </summary>
        public int? BackupCount { get; set; }
        /// <summary>
        /// Written only when greater than zero; MaxFileAge follows the same rule.
        /// </summary>
        public int MaxFileSize { get; set; }
        public int MaxFileAge { get; set; }
        public string ProcessIfExists { get; set; }
        public string OsdFileName { get; set; }
        public bool DirectFlexEnabled { get; set; }
        public List<string> DirectFlexPaths { get; set; }
        public bool? OnlyExportAtLogoff { get; set; }
        public bool DebugProcessCriteria { get; set; }
        public string ProcessCriteria { get; set; }
        public bool MarkedForDeletion { get; set; }
        public bool Disabled { get; set; }
        public string UemSettings { get; set; }
        public bool HideFromSelfSupport { get; set; }
        public string AppV5PackageGuid { get; set; }
        public bool ThinApp { get; set; }
        public string Source { get; set; }
        /// <summary>
        /// Not set by parsing. When true, save and flag failures throw wrapped exceptions instead
        /// of showing UI, and the signature wording changes.
        /// </summary>
        public bool IsDownloadedTemplate { get; set; }
        public bool IsUserEnvAlwaysSupported { get; set; }

        /// <summary>
        /// Saves without showing a message box: a failure is returned as the reason. Unless
        /// preventDeserialize is set, the saved file is read back into this instance.
        /// </summary>
        public bool Save(bool preventDeserialize, out string failureReason)
        {
            // Both fields are reset, so a failure message from an earlier call cannot appear in
            // this result.
            saveFailure = null;
            reportSaveFailure = true;
            try
            {
                bool saved = Save();
                if (saved && !preventDeserialize)
                {
                    // Rereads what was just written, so the instance reflects the saved file. The
                    // freshly written signature is stripped again during this reread.
                    Process(File.ReadAllLines(FileName));
                }
                failureReason = saveFailure;
                return saved;
            }
            finally
            {
                // The finally block makes sure later plain Save calls show message boxes again,
                // even if Save throws.
                reportSaveFailure = false;
            }
        }

        /// <summary>
        /// When true, ShowSaveError records the message instead of showing a dialog. Only the Save
        /// overload with an out parameter sets it.
        /// </summary>
        private bool reportSaveFailure;
        private string saveFailure;

        private void ShowSaveError(string message)
        {
            // Each failure path in Save returns right after this call, so at most one message is
            // recorded per save.
            if (reportSaveFailure)
                saveFailure = message;
            else
                MessageBox.Show(message, "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns false after a reported failure and true after a completed write. The steps run
        /// in this order: clear attributes, write, replace, restore attributes, update the flag
        /// file.
        /// </summary>
        public bool Save()
        {
            bool result;

            string destinationFileName;

            FileAttributes destinationFileAttributes = FileAttributes.Normal;
            try
            {
                // Here result means the destination already exists, which decides whether a
                // temporary file is used.
                result = File.Exists(FileName);
                if (result)
                {
                    destinationFileAttributes = File.GetAttributes(FileName);
                    // Clears attributes such as ReadOnly so the file can be replaced. The original
                    // attributes are reapplied afterwards.
                    File.SetAttributes(FileName, FileAttributes.Normal);
                }
            }
            catch (Exception ex)
            {
                if (IsDownloadedTemplate)
                {
                    throw new Exception("Error handling attributes for existing file.", ex);
                }
                ShowSaveError(string.Format("Error handling attributes for file '{0}':\n\n{1}", FileName, ex.Message));
                return false;
            }


            try
            {
                destinationFileName = FileName;
                if (result)
                {
                    // For example, "a.ini" gets a temporary name like "a.ini.<random>.FPMC temp"
                    // in the same folder. File.Replace then swaps it in, and the random part keeps
                    // concurrent saves from colliding.
                    destinationFileName = destinationFileName + "." + Path.GetRandomFileName() + ".FPMC temp";
                }
                string[] resultContentToSave = GetContentToSave();
                File.WriteAllLines(destinationFileName, resultContentToSave, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                if (IsDownloadedTemplate)
                {
                    throw new Exception("Error saving file.", ex);
                }
                ShowSaveError(string.Format("Error saving file '{0}':\n\n{1}", FileName, ex.Message));
                return false;
            }

            if (result)
            {
                try
                {
                    // A null backup name means no backup copy is kept. The true argument ignores
                    // errors merging file metadata.
                    File.Replace(destinationFileName, FileName, null, true);
                }
                catch (Exception ex)
                {
                    if (IsDownloadedTemplate)
                    {
                        throw new Exception("Error updating existing file.", ex);
                    }
                    ShowSaveError(string.Format("Error updating existing file '{0}':\n\n{1}", FileName, ex.Message));
                    return false;
                }
            }

            try
            {
                // For a newly created file, destinationFileAttributes is still Normal.
                File.SetAttributes(FileName, destinationFileAttributes);
            }
            catch
            {
                // Try to restore the file attributes, no need to tell the user if we can't
            }

            // Reached only after the content has been written successfully.
            HandleFlagFile();

            return true;
        }

        /// <summary>
        /// Regenerated sections are appended after the unmanaged lines in a fixed order. The list's
        /// count is recorded first, and everything appended after it, including blank separators,
        /// is removed again, so repeated saves do not pile up sections.
        /// </summary>
        private string[] GetContentToSave()
        {
            int linesCountBackup = linesImportExport.Count;

            SaveMetadataSection();
            SaveInformationSection();
            SaveOldSkoolCommonSettings();
            SaveBinarySettings();
            SaveProfileCleanupSections();
            // The signature is written last and under the same section name that
            // RemoveDorbefenFlexProfiles7Section strips on load. Because of this, exactly one
            // signature is present after each save.
            SaveSignatureSection();

            string[] result = linesImportExport.ToArray();

            // Restore lines so we can continue using them later
            linesImportExport.RemoveRange(linesCountBackup, linesImportExport.Count - linesCountBackup);

            return result;
        }

        private void SaveMetadataSection()
        {
            // The [Metadata] header is written only when at least one value differs from its
            // absent state.
            if (IsOsSpecific || OldSchoolPredefFlag != 0 || BackupCount.HasValue || MaxFileSize > 0 || MaxFileAge > 0 || ProcessIfExists != null || OsdFileName != null || DirectFlexEnabled || DirectFlexPaths.Count > 0 || OnlyExportAtLogoff.HasValue || DebugProcessCriteria || ProcessCriteria != null || UemSettings != null ||
                MarkedForDeletion || Disabled || HideFromSelfSupport || AppV5PackageGuid != null || ThinApp || Source != null || IsUserEnvAlwaysSupported || !string.IsNullOrEmpty(PredefinedSettings) || extraMetadata.Count > 0)
            {
                AddEmptyLineIfNecessary();
                linesImportExport.Add(string.Format("[{0}]", SectionMetadata));
                if (IsOsSpecific)
                {
                    linesImportExport.Add(OsSpecificConfigurationLine);
                }
                if (!string.IsNullOrEmpty(PredefinedSettings))
                {
                    // Clearing the flag here also changes the property itself, not only the
                    // output.
                    OldSchoolPredefFlag = 0;
                    linesImportExport.Add(string.Format("{0}{1}", PredefinedSettingsConfigurationLine, PredefinedSettings)); 
                }
                if (OldSchoolPredefFlag == 1)
                {
                    linesImportExport.Add(MandatoryConfigurationLine);
                }
                else if (OldSchoolPredefFlag == 2)
                {
                    linesImportExport.Add(PredefWithChangesConfigurationLine);
                }
                if (BackupCount.HasValue)
                {
                    linesImportExport.Add(string.Format("{0}{1}", BackupCountConfigurationLine, BackupCount));
                }
                if (MaxFileSize > 0)
                {
                    linesImportExport.Add(string.Format("{0}{1}", MaxFileSizeConfigurationLine, MaxFileSize));
                }
                if (MaxFileAge > 0)
                {
                    linesImportExport.Add(string.Format("{0}{1}", MaxFileAgeConfigurationLine, MaxFileAge));
                }
                if (ProcessIfExists != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", ProcessIfExistsConfigurationLine, ProcessIfExists));
                }
                if (OsdFileName != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", OsdFileConfigurationLine, OsdFileName));
                }
                if (DirectFlexEnabled)
                {
                    linesImportExport.Add(DirectFlexEnabledConfigurationLine);
                }
                foreach (string directFlexPath in DirectFlexPaths)
                {
                    linesImportExport.Add(string.Format("{0}{1}", DirectFlexPathConfigurationLine, directFlexPath));
                }
                if (OnlyExportAtLogoff.HasValue)
                {
                    // Written as 1 or 0, matching what ProcessMetadataSection parses.
                    linesImportExport.Add(string.Format("{0}{1}", OnlyExportAtLogoffConfigurationLine, (OnlyExportAtLogoff.Value ? 1 : 0)));
                }
                if (DebugProcessCriteria)
                {
                    linesImportExport.Add(DebugProcessCriteriaConfigurationLine);
                }
                if (ProcessCriteria != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", ProcessCriteriaConfigurationLine, ProcessCriteria));
                }
                if (UemSettings != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", UemSettingsConfigurationLine, UemSettings));
                }
                if (AppV5PackageGuid != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", AppV5PackageGuidConfigurationLine, AppV5PackageGuid));
                }
                if (ThinApp)
                {
                    linesImportExport.Add(ThinAppConfigurationLine);
                }
                if (Source != null)
                {
                    linesImportExport.Add(string.Format("{0}{1}", SourceConfigurationLine, Source));
                }
                if (IsUserEnvAlwaysSupported)
                {
                    linesImportExport.Add(UserEnvAlwaysSupportedConfigurationLine);
                }
                if (MarkedForDeletion)
                {
                    linesImportExport.Add(MarkedForDeletionConfigurationLine);
                }
                if (Disabled)
                {
                    linesImportExport.Add(DisabledConfigurationLine);
                }
                if (HideFromSelfSupport)
                {
                    linesImportExport.Add(HideFromSelfSupportConfigurationLine);
                }
                if (extraMetadata.Count > 0)
                {
                    linesImportExport.AddRange(extraMetadata);
                }
            }
        }

        private void SaveInformationSection()
        {
            // Writes the section only when there is a title, a description or an extra line.
            if (!string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(Description) || extraInformation.Count > 0)
            {
                AddEmptyLineIfNecessary();
                linesImportExport.Add(string.Format("[{0}]", SectionInformation));
                if (!string.IsNullOrEmpty(Title))
                {
                    // Written with spaces around '='. The parser trims both sides, so the value
                    // reads back unchanged.
                    linesImportExport.Add(string.Format("Title = {0}", Title));
                }
                if (!string.IsNullOrEmpty(Description))
                {
                    linesImportExport.Add(string.Format("Description = {0}", Description));
                }
                if (extraInformation.Count > 0)
                {
                    linesImportExport.AddRange(extraInformation);
                }
            }
        }

        private void SaveOldSkoolCommonSettings()
        {
            // Written verbatim, including the header line kept from extraction. Null means the
            // file had no such section, so nothing is written.
            if (commonSettings != null)
            {
                AddEmptyLineIfNecessary();
                foreach (string commonSetting in commonSettings)
                {
                    linesImportExport.Add(commonSetting);
                }
            }
        }

        private void SaveBinarySettings()
        {
            if (!string.IsNullOrEmpty(BinarySettings))
            {
                AddEmptyLineIfNecessary();
                linesImportExport.Add(string.Format("[{0}]", SectionBinarySettings));
                linesImportExport.Add(BinarySettings);
            }
        }

        private void SaveProfileCleanupSections()
        {
            // The lines already include their section headers and separators.
            if (linesProfileCleanup.Count > 0)
            {
                AddEmptyLineIfNecessary();
                linesImportExport.AddRange(linesProfileCleanup);
            }
        }

        /// <summary>
        /// Written on every save, so each saved file carries exactly one signature.
        /// </summary>
        private void SaveSignatureSection()
        {
            AddEmptyLineIfNecessary();
            linesImportExport.Add(string.Format("[{0}]", SectionDorbefen));

            if (IsDownloadedTemplate)
            {
                // Application.ProductVersion is the version of the running application.
                linesImportExport.Add(string.Format("This configuration template was downloaded using Renvivan DEM Management Console version {0}.", Application.ProductVersion));
            }
            else
            {
                linesImportExport.Add(string.Format("This file was created using Renvivan DEM Management Console version {0}.", Application.ProductVersion));
            }

            linesImportExport.Add("Use only with Renvivan DEM.");
        }

        /// <summary>
        /// Handle the creation/deletion of the .flag file.
        /// For predefined or user environment management elements a flag file is required.
        /// </summary>
        public void HandleFlagFile()
        {
            // Any one of these values makes the flag file required. Other settings, such as
            // MaxFileSize, have no effect on it.
            bool flagFileRequired = ProcessIfExists != null || ProcessCriteria != null || OldSchoolPredefFlag != 0 || !string.IsNullOrEmpty(PredefinedSettings) || MarkedForDeletion || Disabled || IsUserEnvAlwaysSupported;
            string flagFileName = FileName + ".flag";
            // The file is touched only when the requirement and the current state differ. For
            // example, if ProcessCriteria is set and no flag file exists, it is created; if
            // nothing requires it and it exists, it is deleted.
            bool flagFileExists = File.Exists(flagFileName);
            
            // Do we either need to create or delete the file?
            if (flagFileRequired ^ flagFileExists)
            {
                string errorFileCaption = string.Format("Error {0} flag file", flagFileRequired ? "creating" : "deleting");
                try
                {
                    if (flagFileRequired)
                    {
                        File.WriteAllText(flagFileName, "# This file is used by Renvivan DEM - DO NOT REMOVE\n");
                    }
                    else
                    {
                        File.Delete(flagFileName);
                    }
                }
                catch (Exception ex)
                {
                    if (IsDownloadedTemplate)
                    {
                        throw new Exception(errorFileCaption, ex);
                    }
                    // This method shows its own message box instead of going through
                    // ShowSaveError.
                    MessageBox.Show(string.Format("{0} file '{1}':\n\n{2}", errorFileCaption, flagFileName, ex.Message), errorFileCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void AddEmptyLineIfNecessary()
        {
            AddEmptyLineIfNecessary(linesImportExport);
        }

        private static void AddEmptyLineIfNecessary(List<string> lines)
        {
            // Adds a blank only when the list is non-empty and its last line is not blank. This
            // avoids a leading blank line and doubled separators: ["a"] becomes ["a",""], while
            // ["a",""] and [] stay unchanged.
            if (lines.Count != 0 && lines[lines.Count - 1].Trim() != string.Empty)
            {
                lines.Add(string.Empty);
            }
        }
    }
}

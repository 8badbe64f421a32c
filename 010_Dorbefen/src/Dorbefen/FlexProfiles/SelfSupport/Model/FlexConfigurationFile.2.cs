/*
 * Loads a flex configuration file as a list of lines and derives flags and text from its Metadata
 * and Information sections. The constructor reads the file and then runs the two section
 * processors in order. Each processor uses ExtractSection, which removes the lines it returns from
 * the shared fileContent list, so that list only shrinks. A section name that repeats in the file
 * is merged into one list. Keys and flags are matched after trimming.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    class FlexConfigurationFile
    {
        private const string SectionMetadata         = "Metadata";
        private const string SectionInformation      = "Information";
        private const string OsSpecificConfigurationLine = "OsSpecific";
        private const string MandatoryConfigurationLine = "Mandatory";
        private const string OsdFileConfigurationLine = "OsdFile=";
        private const string HideFromSelfSupportConfigurationLine = "HideFromSelfSupport";
        private const string DirectFlexEnabledConfigurationLine = "DirectFlexEnabled";
        private const string MarkedForDeletionConfigurationLine = "MarkedForDeletion";

        /// <summary>
        /// Shared working copy of the file's lines. ExtractSection cuts lines out of it, so after
        /// construction it no longer holds the extracted sections.
        /// </summary>
        private readonly List<string> fileContent;

        public FlexConfigurationFile(string flexConfigurationFile)
        {
            this.FileName = flexConfigurationFile;

            this.fileContent = new List<string>(File.ReadAllLines(flexConfigurationFile));

            // Metadata is processed before Information. Because extraction deletes lines, every
            // call to ExtractSection searches only what earlier calls left behind.
            ProcessMetadataSection();
            ProcessInformationSection();
        }

        /// <summary>
        /// All flags are reset to false first. Any matching line anywhere in the merged section
        /// sets its flag, and a repeated line has no further effect.
        /// </summary>
        private void ProcessMetadataSection()
        {
            this.IsOsSpecific = false;
            this.IsMandatory = false;
            this.AppVEnabled = false;
            this.HideFromSelfSupport = false;
            this.DirectFlexEnabled = false;
            this.MarkedForDeletion = false;

            List<string> lines = ExtractSection(SectionMetadata);
            if (lines != null)
            {
                foreach (string line in lines)
                {
                    // Flags are exact matches after trimming, so "Mandatory" sets IsMandatory but
                    // "Mandatory=1" does not. The section's own header line matches none of the
                    // flags.
                    var trimline = line.Trim();
                    if (trimline == OsSpecificConfigurationLine)
                    {
                        this.IsOsSpecific = true;
                    }
                    else if (trimline == MandatoryConfigurationLine)
                    {
                        this.IsMandatory = true;
                    }
                    else if (trimline.StartsWith(OsdFileConfigurationLine, StringComparison.Ordinal))
                    {
                        this.AppVEnabled = true;
                    }
                    else if (trimline == HideFromSelfSupportConfigurationLine)
                    {
                        this.HideFromSelfSupport = true;
                    }
                    else if (trimline == DirectFlexEnabledConfigurationLine)
                    {
                        this.DirectFlexEnabled = true;
                    }
                    else if (trimline == MarkedForDeletionConfigurationLine)
                    {
                        this.MarkedForDeletion = true;
                    }
                }
            }
        }

        /// <summary>
        /// Title and Description are left unset (null) unless a non-empty value is found. When a
        /// key appears more than once, the last non-empty occurrence wins.
        /// </summary>
        private void ProcessInformationSection()
        {
            List<string> lines = ExtractSection(SectionInformation);
            if (lines != null)
            {
                foreach (string line in lines)
                {
                    // Splits at the first '=' only, so "Title = A=B" gives the key "Title" and the
                    // text "A=B". Lines without '=' give one part and are skipped.
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    if (parts.Length == 2)
                    {
                        string text = parts[1].Trim();

                        // An empty value is ignored instead of clearing an earlier one.
                        if (string.IsNullOrEmpty(text))
                            continue;

                        // Keys are compared case-insensitively, so "title", "Title" and "TITLE"
                        // all set Title. Other keys are ignored.
                        switch (parts[0].Trim().ToUpperInvariant())
                        {
                            case "TITLE":
                                this.Title = text;
                                continue;

                            case "DESCRIPTION":
                                this.Description = text;
                                continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeatedly finds the next header line matching "[sectionName]". The header is matched at
        /// the start of the line, ignoring leading whitespace and case. The body runs up to the
        /// next line whose first non-space character is '[', or to the end of the file. Each found
        /// block is removed from fileContent so the next search reaches the following occurrence.
        /// Returns null when there is no such header. Otherwise the first block's header line stays
        /// at index 0, and later blocks are appended without their headers.
        /// </summary>
        private List<string> ExtractSection(string sectionName)
        {
            string pattern = string.Format(CultureInfo.InvariantCulture, @"^\s*\[{0}\]", sectionName);
            List<string> section = null;
            while (true)
            {
                int start = fileContent.FindIndex((line) => Regex.IsMatch(line, pattern, RegexOptions.IgnoreCase));
                if (start < 0)
                    return section;

                int end = fileContent.FindIndex(start + 1, (line) => Regex.IsMatch(line, @"^\s*\[", RegexOptions.IgnoreCase));
                if (end < 0)
                    end = fileContent.Count;

                List<string> content = fileContent.GetRange(start, end - start);
                // The removal is what ends the loop. Without it, FindIndex would keep returning
                // the same header forever.
                fileContent.RemoveRange(start, end - start);

                if (section == null)
                    section = content;
                else
                {
                    content.RemoveAt(0); // Remove header
                    section.AddRange(content);
                }
            }
        }

        /// <summary>
        /// Flag properties start false and are assigned only while the constructor runs. Later
        /// edits to them are not written back to the file.
        /// </summary>
        public bool      IsOsSpecific { get; set; }
        public bool      IsMandatory { get; set; }
        public string    Title { get; set; }
        public string    Description { get; set; }
        public string    FileName { get; private set; }
        public bool      AppVEnabled { get; set; }
        public bool      HideFromSelfSupport { get; set; }
        public bool      DirectFlexEnabled { get; set; }
        public bool      MarkedForDeletion { get; set; }
    }
}

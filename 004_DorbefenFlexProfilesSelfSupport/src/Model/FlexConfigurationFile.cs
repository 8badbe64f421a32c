using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Represents a FLEX configuration file.
    /// Reads the content of the file, detects special entries and detangles the file content into different sections.
    /// </summary>
    internal class FlexConfigurationFile
    {
        #region Constructors

        /// <summary>
        /// Creates a FlexConfigurationFile object.
        /// </summary>
        /// <param name="flexConfigurationFile">The full path to the FLEX configuration file.</param>
        public FlexConfigurationFile(string flexConfigurationFile)
        {
            FileName = flexConfigurationFile;
            // The whole file is read once here; a missing or unreadable file throws out of the
            // constructor, and AddApplication only swallows UnauthorizedAccessException.
            fileContent = new List<string>(File.ReadAllLines(flexConfigurationFile));
            // Metadata is extracted before Information because ExtractSection removes the lines it
            // returns from fileContent, so each section is consumed exactly once.
            ProcessMetadataSection();
            ProcessInformationSection();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Processes the 'Metadata' section of the configuration file.
        /// </summary>
        private void ProcessMetadataSection()
        {
            // Initialize options to non-restrictive values
            IsOsSpecific = false;
            // Each flag starts false, so a file with no Metadata section or an unrecognised line
            // leaves every option off.
            IsMandatory = false;
            HideFromSelfSupport = false;
            MarkedForDeletion = false;

            // Look for the section as we expect it
            List<string> section = ExtractSection(SectionMetadata);

            if (section != null)
            {
                // Flag lines are compared after trimming, but case-sensitively: "mandatory" does
                // not set IsMandatory, although the section header itself matches in any case.
                foreach (var sectionLine in section)
                {
                    // Remove leading and trailing white-space
                    string trimmedLine = sectionLine.Trim();

                    // Check for OsSpecific flag
                    if (trimmedLine == OsSpecificConfigurationLine)
                    {
                        IsOsSpecific = true;
                    }
                    // Check for Mandatory flag
                    else if (trimmedLine == MandatoryConfigurationLine)
                    {
                        IsMandatory = true;
                    }
                    // Check for HideFromSelfSupport
                    else if (trimmedLine == HideFromSelfSupportConfigurationLine)
                    {
                        HideFromSelfSupport = true;
                    }
                    // Check for MarkedForDeletion
                    else if (trimmedLine == MarkedForDeletionConfigurationLine)
                    {
                        MarkedForDeletion = true;
                    }
                }
            }
        }

        /// <summary>
        /// Processes the 'Information' section of the configuration file.
        /// </summary>
        private void ProcessInformationSection()
        {
            // Look for the section as we expect it
            List<string> section = ExtractSection(SectionInformation);

            if (section != null)
            {
                foreach (var sectionLine in section)
                {
                    // Split with a count of 2 keeps any further '=' inside the value, e.g.
                    // "Title=A=B" gives the title "A=B".
                    string[] keyValuePair = sectionLine.Split(new[] { '=' }, 2);

                    // The section header line itself has no '=' and is skipped here, as is any
                    // other line without one.
                    if (keyValuePair.Length == 2)
                    {
                        string value = keyValuePair[1].Trim();

                        // Empty values are ignored, so "Title=" does not clear a title set
                        // earlier; a later non-empty key overrides an earlier one.
                        if (!string.IsNullOrEmpty(value))
                        {
                            switch (keyValuePair[0].Trim().ToUpperInvariant())
                            {
                                case "TITLE": Title = value; break;
                                case "DESCRIPTION": Description = value; break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts all lines of specific section, including the section line itself.
        /// The section is extracted from the <see cref="fileContent"/>.
        /// </summary>
        /// <param name="sectionName">The name of the section.</param>
        /// <returns>A list of lines tom be relocated to a new section or null, if the section is not present in the current file.</returns>
        private List<string> ExtractSection(string sectionName)
        {
            // The section name is inserted into the pattern unescaped, so it must not contain
            // regex metacharacters; the pattern matches only the start of the header, so
            // "[Metadata] ; note" still counts.
            string sectionStart = string.Format(CultureInfo.InvariantCulture, @"^\s*\[{0}\]", sectionName);
            List<string> result = null;

            // Loops until no header remains, so repeated sections with the same name are merged
            // into one list in file order.
            while (true)
            {
                int start = fileContent.FindIndex(line => Regex.IsMatch(line, sectionStart, RegexOptions.IgnoreCase));

                if (start < 0)
                    return result;

                // The next line that starts with '[' after optional whitespace ends the section,
                // whatever its name.
                int end = fileContent.FindIndex(start + 1, line => Regex.IsMatch(line, @"^\s*\[", RegexOptions.IgnoreCase));

                // A section running to the end of the file takes every remaining line.
                if (end < 0)
                    end = fileContent.Count;

                var section = fileContent.GetRange(start, end - start);

                // Removing the range before the next search is what lets FindIndex find the
                // following duplicate header instead of the same one again.
                fileContent.RemoveRange(start, end - start);

                if (result == null)
                {
                    result = section;
                }
                else
                {
                    // Only the first header is kept, so the returned list holds one header line
                    // followed by the bodies of all matching sections.
                    section.RemoveAt(0);
                    result.AddRange(section);
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// List representation of the configuration file content.<para/>
        /// This list is internally modified to extract specific sections.
        /// </summary>
        private readonly List<string> fileContent;

        #endregion

        #region Private constants

        /// <summary>
        /// Name of the metadata section inside a FLEX configuration file.
        /// </summary>
        private const string SectionMetadata = "Metadata";

        /// <summary>
        /// Name of the information section inside a FLEX configuration file.
        /// </summary>
        private const string SectionInformation = "Information";

        /// <summary>
        /// Special line indicating an OS specific configuration file.
        /// </summary>
        private const string OsSpecificConfigurationLine = "OsSpecific";

        /// <summary>
        /// Special line indicating a mandatory configuration file.
        /// </summary>
        private const string MandatoryConfigurationLine = "Mandatory";

        /// <summary>
        /// Special line indicating the configuration file should be hidden from Self-Support.
        /// </summary>
        private const string HideFromSelfSupportConfigurationLine = "HideFromSelfSupport";

        /// <summary>
        /// Special line indicating the configuration file is marked for deletion.
        /// </summary>
        private const string MarkedForDeletionConfigurationLine = "MarkedForDeletion";

        #endregion

        #region Internal properties

        /// <summary>
        /// Indicates whether this file is OS specific or OS agnostic.
        /// </summary>
        public bool IsOsSpecific { get; set; }

        /// <summary>
        /// Indicates whether this file is mandatory, i.e. Self-Service is not allowed to reset/restore a profile/setting.
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Optional title in Self-Support.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Optional description in Self-Support.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The original FLEX configuration file name.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Indicates whether this file should be hidden from Self-Support or not.
        /// </summary>
        public bool HideFromSelfSupport { get; set; }

        /// <summary>
        /// Indicates whether this file is a candidate for auto-deletion or not.
        /// </summary>
        public bool MarkedForDeletion { get; set; }


        #endregion

    }

}

/*
 * Reads a configuration file's lines, then sets flags from its Metadata section and a title and
 * description from its Information section. ExtractSection cuts every block with the requested
 * header out of the stored lines and merges them, so duplicate sections add up, and a section can
 * be extracted only once per instance.
 */
namespace Dorbefen.FlexProfiles.SelfSupport.Model;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using System.ComponentModel;

public class FlexConfigurationFile
{
	private const string SectionMetadata = "Metadata";
	private const string SectionInformation = "Information";

	private const string OsSpecificConfigurationLine = "OsSpecific";
	private const string MandatoryConfigurationLine = "Mandatory";
	private const string OsdFileConfigurationLine = "OsdFile=";
	private const string HideFromSelfSupportConfigurationLine = "HideFromSelfSupport";
	private const string DirectFlexEnabledConfigurationLine = "DirectFlexEnabled";
	private const string MarkedForDeletionConfigurationLine = "MarkedForDeletion";

	private readonly List<string> fileContent;

	public FlexConfigurationFile(string flexConfigurationFile)
	{
		this.FileName = flexConfigurationFile;

		this.fileContent = new List<string>(File.ReadAllLines(flexConfigurationFile));

		this.ProcessMetadataSection();
		this.ProcessInformationSection();
	}

	/// <summary>
	/// All flags start false and stay so without a Metadata section. Flag lines must match exactly
	/// after trimming, case included, except that any line starting with "OsdFile=" sets
	/// AppVEnabled; the header line matches none.
	/// </summary>
	private void ProcessMetadataSection()
	{
		this.IsOsSpecific = false;
		this.IsMandatory = false;
		this.AppVEnabled = false;
		this.HideFromSelfSupport = false;
		this.DirectFlexEnabled = false;
		this.MarkedForDeletion = false;

		var metadataSection = this.ExtractSection(SectionMetadata);
		if (metadataSection != null)
		{
			foreach (var line in metadataSection)
			{
				var lookUpString = line.Trim();
				if (lookUpString == OsSpecificConfigurationLine)
				{
					this.IsOsSpecific = true;
				}
				else if (lookUpString == MandatoryConfigurationLine)
				{
					this.IsMandatory = true;
				}
				else if (lookUpString.StartsWith(OsdFileConfigurationLine, StringComparison.Ordinal))
				{
					this.AppVEnabled = true;
				}
				else if (lookUpString == HideFromSelfSupportConfigurationLine)
				{
					this.HideFromSelfSupport = true;
				}
				else if (lookUpString == DirectFlexEnabledConfigurationLine)
				{
					this.DirectFlexEnabled = true;
				}
				else if (lookUpString == MarkedForDeletionConfigurationLine)
				{
					this.MarkedForDeletion = true;
				}
			}
		}
	}

	private void ProcessInformationSection()
	{
		var informationSection = this.ExtractSection(SectionInformation);
		if (informationSection != null)
		{
			foreach (var entry in informationSection)
			{
				// Splitting at the first '=' keeps later ones in the value: "Title = My App = 2"
				// gives key TITLE and value "My App = 2". Lines without '=', the header among
				// them, and empty values are skipped, so a later non-empty entry overrides an
				// earlier one.
				var keyValue = entry.Split(new[] { '=' }, 2);
				if (keyValue.Length == 2)
				{
					var value = keyValue[1].Trim();
					if (!string.IsNullOrEmpty(value))
					{
						switch (keyValue[0].Trim().ToUpperInvariant())
						{
							case "TITLE":
								this.Title = value;
								break;
							case "DESCRIPTION":
								this.Description = value;
								break;
						}
					}
				}
			}
		}
	}

	private List<string> ExtractSection(string sectionName)
	{
		// Matches the header after optional leading whitespace, in any case, and allows text after
		// the closing bracket.
		var sectionPattern = string.Format(CultureInfo.InvariantCulture, @"^\s*\[{0}\]", sectionName);

		List<string> result = null;

		for (; ; )
		{
			// Look for start of section
			var startIndex = this.fileContent.FindIndex(line => Regex.IsMatch(line, sectionPattern, RegexOptions.IgnoreCase));
			if (startIndex < 0)
			{
				break;
			}

			// Look for start of next section or EOF
			var endIndex = this.fileContent.FindIndex(startIndex + 1, line => Regex.IsMatch(line, @"^\s*\[", RegexOptions.IgnoreCase));
			if (endIndex < 0)
			{
				endIndex = this.fileContent.Count;
			}

			var foundSection = this.fileContent.GetRange(startIndex, endIndex - startIndex);
			this.fileContent.RemoveRange(startIndex, endIndex - startIndex);

			// The first block keeps its header; later ones drop theirs. For [Metadata], Mandatory,
			// [X], y, [metadata], OsSpecific the result is [Metadata], Mandatory, OsSpecific,
			// leaving [X], y. Null means no header was found.
			if (result == null)
			{
				result = foundSection;
			}
			else
			{
				foundSection.RemoveAt(0);
				result.AddRange(foundSection);
			}
		}

		return result;
	}

	public bool IsOsSpecific { get; set; }

	public bool IsMandatory { get; set; }

	public string Title { get; set; }

	public string Description { get; set; }

	public string FileName { get; private set; }

	public bool AppVEnabled { get; set; }

	public bool HideFromSelfSupport { get; set; }

	public bool DirectFlexEnabled { get; set; }

	public bool MarkedForDeletion { get; set; }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
	/// <summary>
	/// Converts the import/export settings to Profile Cleanup format.
	/// </summary>
	internal class ProfileCleanupConverter
	{
		private List<string> registryTrees = new List<string>();
		private List<string> registryValues = new List<string>();
		private List<string> folders = new List<string>();
		private List<string> files = new List<string>();
		private List<string> recursiveFiles = new List<string>();
		private List<string> excludes = new List<string>();

		/// <summary>
		/// Returns false with an error box at the first unsupported header or at content before any
		/// header. Lines already added by earlier calls or earlier sections stay in the lists.
		/// </summary>
		public bool AddImportExportContent(IList<string> lines, bool skipExcludes)
		{
			IList<string> currentOutput = null;

			foreach (string inputLine in lines)
			{
				// Lines are trimmed first, so blank and '#' comment lines are skipped even when
				// indented.
				string line = inputLine.Trim();

				if ((line.Length == 0) || (line[0] == '#'))
					continue;

				if (line[0] == '[')
				{
					switch (line)
					{
						case "[IncludeFolderTrees]":
							currentOutput = folders;
							break;
						case "[IncludeFiles]":
						// Both header spellings feed the same list.
						case "[IncludeIndividualFiles]":
							currentOutput = files;
							break;
						case "[IncludeFilesRecursively]":
							currentOutput = recursiveFiles;
							break;
						case "[IncludeRegistryTrees]":
							currentOutput = registryTrees;
							break;
						case "[IncludeIndividualRegistryValues]":
							currentOutput = registryValues;
							break;

						// Skip all excludes when the user wants to
						case "[ExcludeFiles]":
						case "[ExcludeIndividualFolders]":
						case "[ExcludeFolderTrees]":
						case "[ExcludeIndividualRegistryValues]":
						case "[ExcludeIndividualRegistryKeys]":
						case "[ExcludeRegistryTrees]":
							if (skipExcludes)
							{
								// GetProfileCleanupContent never writes this list, so lines under
								// exclude sections are dropped.
								currentOutput = excludes;
								break;
							}

							// Without skipExcludes, an exclude section is rejected like any
							// unknown header.
							goto default;

						default:
							MessageBox.Show(string.Format("'{0}' settings can't be converted for Profile Cleanup. No Import/Export settings have been copied.\n\nOnly including registry trees, registry values, folder trees and files is supported.", line), "Profile Cleanup conversion error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
					}

					// Header lines only switch the target list and are never stored.
					continue;
				}

				if (currentOutput == null)
				{
					MessageBox.Show("Content outside of section is not supported.", "Profile Cleanup conversion error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				currentOutput.Add(line);
			}

			return true;
		}

		private static void AppendOutput(IList<string> output, List<string> input, string sectionHeader)
		{
			if (input.Count == 0)
				return;

			// Write an empty line for a new section
			if (output.Count != 0)
				output.Add(string.Empty);

			output.Add(sectionHeader);

			// Sorts the caller's list in place. Sorting ignores case but the duplicate check below
			// compares exactly, so "Run" and "run" both stay in the output.
			input.Sort(StringComparer.InvariantCultureIgnoreCase);

			// Add each input line to the output, as long as it's a strict new line
			// This assumes that the input is sorted, allowing a simpler line comparison than adding the entire input to the HashSet
			string previousLine = null;
			foreach (string inputLine in input)
			{
				// Only adjacent duplicates are removed, which relies on the sort above.
				if (inputLine != previousLine)
				{
					previousLine = inputLine;
					output.Add(inputLine);
				}
			}
		}

		public List<string> GetProfileCleanupContent()
		{
			List<string> output = new List<string>();

			// We're sorting the items alphabetically and removing duplicates, so that the user has an easier time finding the relevant lines in the Profile Cleanup config lateron

			AppendOutput(output, registryTrees, "[DeleteRegistryTrees]");
			AppendOutput(output, registryValues, "[DeleteRegistryValues]");

			AppendOutput(output, folders, "[DeleteFolderTrees]");
			AppendOutput(output, files, "[DeleteFiles]");

			AppendOutput(output, recursiveFiles, "[DeleteFilesRecursively]");

			// The trailing blank line is added only when at least one section was written. Empty
			// input gives an empty list.
			if (output.Count > 0)
				output.Add(string.Empty);

			return output;
		}
	}
}

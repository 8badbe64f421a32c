/*
 * Loads and saves the list of registry exclusion patterns through Utilities under the name
 * RegistryExclusions. On first use, when nothing is stored, the built-in default patterns are
 * written and then read back. Save writes the current ExcludedPaths over the stored list,
 * replacing it whole.
 */
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	public class RegistryOptions
	{
		/// <summary>
		/// Default exclusion patterns, several of them ending in a wildcard asterisk.
		/// </summary>
		private List<string> _defaults = new List<string>
												{
													@"HKCU\Software\Dorbefen*",
													@"HKCU\Software\Policies",
													@"HKCU\Software\Policies\*",
													@"HKCU\Software\Classes",
													@"HKCU\Software\Classes\*",
													@"HKCU\Software\AppDataLow",
													@"HKCU\Software\AppDataLow\*",
													@"HKCU\Software\Microsoft",
													@"HKCU\Software\Microsoft\*",
													@"HKCU\Software\Microsoft\GDIPlus*",
													@"HKCU\Software\Microsoft\Direct3D*",
													@"HKCU\Software\Microsoft\Internet Explorer\IETLD*",
													@"HKCU\Software\Microsoft\Internet Explorer\BrowserEmulation*",
													@"HKCU\Software\Microsoft\Windows\CurrentVersion\Internet Settings*",
													@"HKCU\Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Cached*",
												};

		public bool Optimize = true;
		public int OptimizationLevel = 3;
		public bool EliminateParentPaths = true;
		public bool Exclude = true;
		public bool EnableAppv;
		public bool ShowUnSupportedFileAccess;
		public List<string> ExcludedPaths;

		public RegistryOptions()
		{
			try
			{
				// LoadArrayValues returns an empty list when the key is missing, which is what
				// triggers the seeding of defaults.
				List<string> excludedPaths = Utilities.LoadArrayValues("RegistryExclusions");
				if (excludedPaths.Count == 0)
				{
					Utilities.WriteArrayValues("RegistryExclusions", _defaults);
					// Reading back instead of using the defaults directly gives the stored form:
					// trimmed entries with blanks dropped.
					excludedPaths = Utilities.LoadArrayValues("RegistryExclusions");
				}

				// Any exception in the block leaves ExcludedPaths null, because the catch is
				// empty.
				ExcludedPaths = excludedPaths;
			}
			catch 
			{
			}
		}

		public void Save()
		{
			Utilities.WriteArrayValues("RegistryExclusions", ExcludedPaths);
		}

		/// <summary>
		/// Returns the internal default list itself, not a copy.
		/// </summary>
		public List<string> DefaultExclusions
		{
			get { return _defaults; }
		}
	}
}

/*
 * Holds the profiler's registry rule lists and single registry access events. RegistryIni keeps
 * three caller-supplied lists, sorts each non-null one in place and exposes them. RegistryEvent
 * keeps both the raw path and a translated copy in which runs of backslashes are collapsed to one.
 */
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	public class RegistryIni
	{
		private List<string> _trees;
		private List<string> _keys;
		private List<string> _values;

		//
		// RegistryIni
		//

		public RegistryIni(List<string> trees, List<string> keys, List<string> values)
		{
			// References are kept, not copied, so sorting reorders the caller's lists as well.
			_trees = trees;
			_keys = keys;
			_values = values;

			if (_trees != null)
				_trees.Sort();

			if (_keys != null)
				_keys.Sort();

			if (_values != null)
				_values.Sort();
		}

		//
		// Properties
		//

		public List<string> RegistryTrees
		{
			get { return _trees; }
		}

		public List<string> RegistryKeys
		{
			get { return _keys; }
		}

		public List<string> RegistryValues
		{
			get { return _values; }
		}
	}

	public class RegistryEvent
	{
		int _pid;
		string _path;
		string _translatedPath;
		string _value;
		int _hkey;

		public int ProcessId { get { return _pid; } set { _pid = value; } }
		public string NativePath { get { return _path; } set { _path = value; } }
		public string TranslatedPath
		{
			get
			{
				return _translatedPath;
			}

			set
			{
				// The loop repeats Replace until nothing changes, because one pass only halves a
				// run: four backslashes become two, then one, and the third pass finds no change
				// and stops.
				string newValue = value;
				_translatedPath = newValue;

				while (true)
				{
					string result = _translatedPath.Replace(@"\\", @"\");

					_translatedPath = result;

					if (_translatedPath == newValue)
						break;
					else
						newValue = _translatedPath;
				}
			}
		}
		public string Value { get { return _value; } set { _value = value; } }

		public int HKey { get { return _hkey; } set { _hkey = value; } }

		public static RegistryEvent Construct(int pid, int hkey, string path, string value)
		{
			RegistryEvent registryEvent = new RegistryEvent();

			registryEvent.ProcessId = pid;
			registryEvent.HKey = hkey;
			registryEvent.NativePath = path;
			// The same path is given to both properties, so NativePath keeps the raw text while
			// TranslatedPath gets the collapsed form.
			registryEvent.TranslatedPath = path;
			registryEvent.Value = value;

			return registryEvent;
		}
	}
}

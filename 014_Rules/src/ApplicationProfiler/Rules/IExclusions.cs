/*
 * Contract for answering whether a given path is excluded.
 */
namespace ApplicationProfiler.Rules
{
	internal interface IExclusions
	{
		bool IsExcluded(string path);
	}
}

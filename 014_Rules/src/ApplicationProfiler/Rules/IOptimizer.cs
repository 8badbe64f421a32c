/*
 * Contract for answering whether a given string needs optimization.
 */
namespace ApplicationProfiler.Rules
{
    internal interface IOptimizer
    {
        bool NeedOptimization(string s);
    }
}

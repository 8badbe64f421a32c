/*
 * Plain record of one process registered in a profiling session.
 */
namespace ApplicationProfiler.Data
{
    public class Executable
    {
        public bool IsRoot;

        public int ProcessId;

        public string ProcessPath;
    }
}

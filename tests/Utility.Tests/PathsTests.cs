/*
 * Checks that Paths.SplitPath splits a command line into program and arguments: quotes around a
 * program path containing spaces are dropped, surplus spaces before the arguments are trimmed, and
 * a command line without arguments gives an empty string.
 */
using ApplicationProfiler.Utility;
using Xunit;

namespace Utility.Tests
{
    public class PathsTests
    {
        [Theory]
        [InlineData("\"/opt/my app/run.exe\" -a -b", "/opt/my app/run.exe", "-a -b")]
        [InlineData("run.exe  -x", "run.exe", "-x")]
        [InlineData("run.exe", "run.exe", "")]
        public void SplitPathSeparatesProgramAndArguments(string path, string app, string args)
        {
            string application = null, parameters = null;
            Paths.SplitPath(path, ref application, ref parameters);
            Assert.Equal(app, application);
            Assert.Equal(args, parameters);
        }
    }
}

/*
 * Starts the profiler from its command-line arguments. It parses them, then either shows a help
 * form, resets and saves the profiling settings without opening any window, or validates the
 * arguments and runs a hidden manager form built from them. Out-of-range argument errors become an
 * error message box, and every other exception is rethrown.
 */
using System;
using System.Windows.Forms;
using ApplicationProfiler.Model;

namespace ApplicationProfiler.Console
{
    class ProfilerApplication
    {

        private string[] _args;

        public ProfilerApplication(string[] args)
        {
            _args = args;
        }

        public bool HasCommandLineParameters
        {
            // A null array and an empty array both count as having no parameters.
            get { return _args != null && _args.Length > 0; }
        }

        public void Run()
        {
            try
            {
                Arguments arguments = Arguments.Parse(_args);

                // Help is checked before reset, so when both are given only the help form is
                // shown.
                if (arguments.Help.HasValue)
                {
                    Application.Run(new ShowHelpForm());
                }
                else
                {
                    if (arguments.Reset.HasValue) {

                        try
                        {
                            // Reset runs on one settings instance, then a separate new instance is
                            // saved. Any exception from either step is swallowed, and the method
                            // still returns without starting the manager form.
                            var ps1 = new ProfilingSettings();
                            ps1.Reset();

                            var ps2 = new ProfilingSettings();
                            ps2.Save();
                        }
                        catch {

                        }
                        return; //Return so the application not launch
                    }



                    // Validation runs only on the launch path, after the help and reset cases have
                    // been handled, and before the factory uses the arguments.
                    Arguments.Validate(arguments);

                    var profilingSettings = ProfilingSettingsFactory.Create(arguments);

                    // The manager form is created invisible while Application.Run still drives the
                    // message loop until that form closes.
                    Application.Run(new ManagerForm(arguments, profilingSettings) { Visible = false });
                }
            }
            catch (ApplicationProfilerArgumentOutOfRangeException e)
            {
                // Only this exception type is caught and shown; the bare catch below rethrows
                // everything else unchanged.
                MessageBox.Show(null, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch 
            {
                throw;
            }
        }

    }
}

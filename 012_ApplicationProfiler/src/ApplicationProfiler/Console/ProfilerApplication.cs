/*
 * Parses the command line and takes one of three paths: show the help form, reset and save the
 * profiling settings, or validate the arguments and run the hidden ManagerForm message loop.
 * Argument range errors are shown in a message box; any other exception is rethrown to the caller.
 */
using ApplicationProfiler.Model;
using System;
using System.IO;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    class ProfilerApplication
    {
        string[] _args = null;

        public ProfilerApplication(string[] args)
        {
            _args = args;
        }

        public bool HasCommandLineParameters
        {
            get {
                // True only for a non-null array with at least one element.
                return _args != null && _args.Length > 0 ? true : false;
            }
        }

        public void Run()
        {
            try
            {
                Arguments arguments = Arguments.Parse(_args);
                if (arguments.Help.HasValue)
                {
                    Application.Run(new ShowHelpForm());
                }
                else if (arguments.Reset.HasValue)
                {
                    try
                    {
                        // Reset and Save run on two separate new instances; any failure is
                        // swallowed, so this option shows no error.
                        new ProfilingSettings().Reset();
                        new ProfilingSettings().Save();
                    }
                    catch { }
                }
                else 
                {
                    Arguments.Validate(arguments);
                    Form manager = new ManagerForm(arguments, ProfilingSettingsFactory.Create(arguments));
                    // The manager stays hidden; its child forms are the visible interface.
                    manager.Visible = false;
                    Application.Run(manager);
                }
            }
            catch(ApplicationProfilerArgumentOutOfRangeException exc)
            {
                MessageBox.Show(null, exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch
            {
                throw;
            }
        }
    }
}

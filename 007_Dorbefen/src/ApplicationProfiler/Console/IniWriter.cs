/*
 * Writes an application's settings to an INI file, optionally with an icon and a zipped package,
 * by running a separate exporter process. Save writes the INI lines (followed by the metadata
 * lines unless the app is flagged IsAppV_4) and a companion .flag file, then tries to extract an
 * icon. SaveWithZip calls Save first and then starts the exporter with /ExportZip. For IsAppV_4
 * apps the exporter runs through sfttray.exe, and for IsAppV_5 apps it gets the package GUID and
 * version. SaveZipOnly runs SaveWithZip in a temporary folder and copies the resulting zip to the
 * target path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ApplicationProfiler.Model;
using System.Drawing;
using System.Runtime.InteropServices;
using ApplicationProfiler.Data;
using System.Diagnostics;
using System.Reflection;
using ApplicationProfiler.Utility;
using ApplicationProfiler;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Each instance is bound to one output path, and every derived file name (.flag, .ico, .zip)
    /// comes from that path.
    /// </summary>
    class IniWriter
    {
        /// <summary>
        /// In Save and SaveWithZip this is the INI path. In SaveZipOnly it is the destination for
        /// the copied zip, and only its file name is reused for the temporary INI.
        /// </summary>
        string _fileName = "";
        public IniWriter(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Native icon exporter. It is called only through ExportIconExact16x16, which treats a
        /// return of 0 as success.
        /// </summary>
        [DllImport("ApplicationProfiler.Interop.dll", EntryPoint = "ExportIcon", CharSet = CharSet.Unicode)]
        static extern int ExportIcon(
            string exeFileName, 
            string icoFileName);

        /// <summary>
        /// Writes the INI and the .flag file, then handles the icon. Icon failures never reach the
        /// caller because the icon block swallows every exception. File-writing errors before that
        /// block do propagate.
        /// </summary>
        public void Save(
            AnalyzedApplication app,
            List<string> ini,
            List<string> meta,
            bool saveIcon)
        {
            // Stays empty for a null app. In that case the icon block below is skipped entirely.
            string exec = "";
            if (null != app)
            {
                exec = app.PathToExecutable;
            }

            // write INI
            using (StreamWriter sw = new StreamWriter(_fileName, false, new UTF8Encoding(true)))
            {
                // ini always written, metadata only if not App-V4 execution mode
                foreach (string s in ini)
                {
                    // The writer truncates any existing file (append is false) and writes a UTF-8
                    // byte order mark. Each list entry becomes one line, in list order.
                    sw.WriteLine(s);
                }

                // write Meta only if not App-V4 mode
                if ((null != app) && !app.IsAppV_4)
                {
                    // The metadata lines follow the INI lines, but only for a non-null app that is
                    // not IsAppV_4. With a null app, meta is ignored here.
                    foreach (string s in meta)
                    {
                        sw.WriteLine(s);
                    }
                }
            }

            // write '.flag' file
            if ((null == app) || (!app.IsAppV_4))
            {
                // The flag path is the full name plus ".flag", so "app.ini" gives "app.ini.flag".
                // It is written for a null app as well, even though meta was not.
                using (StreamWriter sw = new StreamWriter(_fileName + ".flag"))
                {
                    sw.WriteLine("# This file is used by EvteTo DEM - DO NOT REMOVE");
                }
            }
            if (null != app)
            {
                // All icon work sits in this try, and the empty catch discards every exception, so
                // a failed extraction leaves the INI and flag files in place.
                try
                {
                    string exeName = exec;
                    // "C:\out\app.ini" gives "C:\out\app.ico". An old icon is deleted before the
                    // saveIcon check, so a stale icon never survives a save.
                    string iconName = System.IO.Path.ChangeExtension(_fileName, ".ico");
                    if (System.IO.File.Exists(iconName))
                    {
                        System.IO.File.Delete(iconName);
                    }

                    if (!saveIcon)
                    {
                        // Returns only after the old icon has been removed.
                        return;
                    }

                    // extract icon both for ordinary app and App-V 4 apps
                    if (app.IsAppV_4)
                    {
                        // in AppV4 cases it should be a profiling child
                        // we DO NOT profile MSI, or javaw.exe or the application itself,
                        // we need to extract the icon from the profiler launched process
                        // the process itself
                        string profiledExe = "";
                        // Finds the first "ProfilerChild...=path" entry whose value does not
                        // contain mavinject64.exe. For example, "ProfilerChild=C:\a\b.exe" splits
                        // into two parts and yields "C:\a\b.exe". An entry containing a second '='
                        // splits into three parts and is skipped.
                        foreach (string s in meta)
                        {
                            if (s.StartsWith("ProfilerChild", StringComparison.OrdinalIgnoreCase))
                            {
                                string[] profiledExeArray = s.Split(new char[] { '=' });
                                if (2 == profiledExeArray.Length)
                                {
                                    profiledExe = profiledExeArray[1];
                                    if (!profiledExe.ToLower().Contains("mavinject64.exe"))
                                    {
                                        break;
                                    }
                                    // continue search, mavinject64.exe is not interesting for icon extraction
                                }
                            }
                        }
                        if (0 == profiledExe.Length)
                        {
                            // This exception is caught by the surrounding catch, so Save just ends
                            // without an icon.
                            throw new Exception("Cannot determine profiler child application to export ICO from");
                        }
                        string exporterExe = "";
                        exporterExe = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        exporterExe = System.IO.Path.Combine(exporterExe, "ApplicationProfiler.Exporter.exe");
                        ProcessStartInfo psi = new ProcessStartInfo();
                        // The exporter runs through sfttray.exe with the app's own arguments, and
                        // it is asked to write the icon of the profiled child. A non-zero exit
                        // code throws, which is then swallowed.
                        psi.FileName = "sfttray.exe";
                        psi.Arguments = " /EXE \"" + exporterExe + "\" " + app.CommandLineArguments + " /ExportIcon \"" + iconName + "\" /ExportExe \"" + profiledExe + "\"";
                        Process p = System.Diagnostics.Process.Start(psi);
                        p.WaitForExit();
                        if (0 != p.ExitCode)
                        {
                            throw new Exception("cannot export icons for the App-V application");
                        }
                    }
                    else
                    {
                        // ordinary application
                        if (!ExportIconExact16x16(exeName, iconName))
                        {
                            // fallback to System.Drawing
                            ExportIconSystem(exeName, iconName);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the zip in a fresh temporary folder and copies it to the target path. Any failure
        /// is rethrown as a single exception that carries the inner error text.
        /// </summary>
        public void SaveZipOnly(
            AnalyzedApplication app, 
            List<string> ini, List<string> meta)
        {
            string exec = "";
            string fileName = "";
            string fileNameZip = "";
            // GetRandomFileName gives each call its own folder under the temp path, so concurrent
            // calls do not share files.
            exec = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(exec);
            // The INI keeps the target's base name. A target of "D:\x\app.zip" becomes
            // "<temp>\<random>\app.ini".
            fileName = System.IO.Path.Combine(exec, System.IO.Path.GetFileName(System.IO.Path.ChangeExtension(_fileName, ".ini")));
            try
            {
                IniWriter w = new IniWriter(fileName);
                // No icon is requested, so only the INI, meta and flag go into the temporary
                // folder before zipping.
                w.SaveWithZip(app, ini, meta, false);
                fileNameZip = System.IO.Path.ChangeExtension(fileName, ".zip");
                string zip = _fileName;
                // The zip is taken from beside the temporary INI ("app.ini" becomes "app.zip") and
                // overwrites any existing target.
                System.IO.File.Copy(fileNameZip, zip, true);
            }
            catch (Exception e)
            {
                throw new Exception(
                    String.Format(
                        "Cannot save Predefined Settings file for the application, error {0}", e.ToString()));
            }
            finally
            {
                // The temporary folder is always created above, so this recursive delete runs on
                // both success and failure.
                if (exec.Length > 0)
                {
                    System.IO.Directory.Delete(exec, true);
                }
            }
        }

        /// <summary>
        /// Saves through Save, then starts the exporter with /ExportZip on this path and waits for
        /// it. The launch mode depends on whether the app is null, IsAppV_4, IsAppV_5 or ordinary,
        /// and any non-zero exit code throws.
        /// </summary>
        public void SaveWithZip(
            AnalyzedApplication app,
            List<string> ini,
            List<string> meta,
            bool saveIcon)
        {
            bool isAppV_4 = false;
            if (null != app)
            {
                isAppV_4 = app.IsAppV_4;
            }
            // For IsAppV_4 apps Save is told not to save an icon, because the icon request is
            // added to the sfttray.exe command below instead.
            Save(app, ini, meta, isAppV_4 ? false : saveIcon);
            string exporterExe = "";
            // The exporter is expected beside the running assembly.
            exporterExe = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            exporterExe = System.IO.Path.Combine(exporterExe, "ApplicationProfiler.Exporter.exe");
            if (null == app)
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = exporterExe;
                // With a null app, the exporter gets only the zip request with no icon or package
                // data.
                psi.Arguments = "/ExportZip \"" + _fileName + "\"";
                psi.UseShellExecute = false;
                Process p = System.Diagnostics.Process.Start(psi);
                p.WaitForExit();
                if (0 != p.ExitCode)
                {
                    throw new Exception("Cannot save Predefined Settings file for the application");
                }
            }
            else
            { 
                if (app.IsAppV_4)
                {
                    // must locate the profiled child and use it to extract icons when it is called on local app
                    ProcessStartInfo psi = new ProcessStartInfo();
                    // For IsAppV_4 apps the exporter runs through sfttray.exe, passing the app's
                    // own command-line arguments ahead of /ExportZip.
                    psi.FileName = "sfttray.exe";
                    psi.Arguments = " /EXE \"" + exporterExe + "\" " + app.CommandLineArguments + " /ExportZip \"" + _fileName + "\"";
                    if (saveIcon)
                    {
                        // This uses the same ProfilerChild search as Save, but here a missing
                        // entry throws straight to the caller.
                        string profiledExe = "";
                        foreach (string s in meta)
                        {
                            if (s.StartsWith("ProfilerChild", StringComparison.OrdinalIgnoreCase))
                            {
                                string[] profiledExeArray = s.Split(new char[] { '=' });
                                if (2 == profiledExeArray.Length)
                                {
                                    profiledExe = profiledExeArray[1];
                                    if (!profiledExe.ToLower().Contains("mavinject64.exe"))
                                    {
                                        break;
                                    }
                                    // continue search, mavinject64.exe is not interesting for icon extraction
                                }
                            }
                        }
                        if (0 == profiledExe.Length)
                        {
                            throw new Exception("Cannot determine profiler child application to export ICO from");
                        }
                        string iconName = System.IO.Path.ChangeExtension(_fileName, ".ico");
                        if (System.IO.File.Exists(iconName))
                        {
                            System.IO.File.Delete(iconName);
                        }
                        // The icon and child-exe options are appended only when saveIcon is true.
                        // Any existing .ico is deleted first.
                        psi.Arguments += " /ExportIcon \"" + iconName + "\" /ExportExe \"" + profiledExe + "\"";
                        psi.UseShellExecute = false;
                    }
                    Process p = System.Diagnostics.Process.Start(psi);
                    p.WaitForExit();
                    if (0 != p.ExitCode)
                    {
                        throw new Exception("Cannot save Predefined Settings file for the App-V application");
                    }
                }
                else if (app.IsAppV_5)
                {
                    // need to provide additional parameters to the Exporter, because of DLL load problems with sfttray.exe
                    string packageGuid = app.AppV_5_GUID;
                    string packageVersion = app.AppV_5_Version;
                    if (string.IsNullOrEmpty(packageGuid) || string.IsNullOrEmpty(packageVersion))
                    {
                        throw new Exception("Cannot get the version guid of the package " + packageGuid + " for App-V executable " + app.PathToExecutable);
                    }

                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = exporterExe;
                    // The package GUID and version are joined with '_', so GUID "G" and version
                    // "V" give "/appvve:G_V". If either one is empty, the code throws above.
                    psi.Arguments = "/ExportZip \"" + _fileName + "\" /appvve:" + packageGuid + "_" + packageVersion;
                    psi.UseShellExecute = false;
                    Process p = System.Diagnostics.Process.Start(psi);
                    p.WaitForExit();
                    if (0 != p.ExitCode)
                    {
                        throw new Exception("Cannot save Predefined Settings file for the App-V 5 application");
                    }
                }
                else
                {
                    // ordinary application
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = exporterExe;
                    psi.Arguments = "/ExportZip \"" + _fileName + "\"";
                    psi.UseShellExecute = false;
                    Process p = System.Diagnostics.Process.Start(psi);
                    p.WaitForExit();
                    if (0 != p.ExitCode)
                    {
                        throw new Exception("Cannot save Predefined Settings file for the application");
                    }
                }
            }
        }
        /// <summary>
        /// Fallback icon export. It saves the file's associated icon, and FileMode.Create
        /// overwrites any existing file.
        /// </summary>
        private static void ExportIconSystem(
            string exeName, string saveName)
        {
            using (Icon ico = Icon.ExtractAssociatedIcon(exeName))
            {
                using (FileStream fs = new FileStream(saveName, FileMode.Create))
                {
                    ico.Save(fs);
                }
            }
        }

        /// <summary>
        /// Returns true only when the native export returns 0. Any other status, or any exception
        /// from the native call (such as a missing DLL), returns false so the caller uses the
        /// fallback.
        /// </summary>
        private static bool ExportIconExact16x16(
            string exeName, string saveName)
        {
            try
            {
                int exitStatus = ExportIcon(exeName, saveName);
                if (0 == exitStatus)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}

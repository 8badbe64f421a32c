/*
 * Writes a settings file from ini lines plus optional metadata lines, places a ".flag" marker file
 * beside it, and can export the application's icon next to it. SaveWithZip first calls Save, then
 * runs ApplicationProfiler.Exporter.exe from this assembly's directory with /ExportZip to package
 * the written file, adding an /appvve argument for App-V 5 applications. SaveZipOnly does this
 * inside a random temporary folder, copies the resulting .zip to the target name and then deletes
 * the folder. Icon export tries the native 16x16 extractor first and falls back to the system's
 * associated icon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ApplicationProfiler.Model;

namespace ApplicationProfiler.Console
{
    class IniWriter
    {
        /// <summary>
        /// Native helper; ExportIconExact16x16 counts a return of 0 as success.
        /// </summary>
        [DllImport("ApplicationProfiler.Interop.dll" , CharSet=CharSet.Unicode)]
        static extern int ExportIcon(string exeFileName, string icoFileName);


        /// <summary>
        /// Target path; the ".flag" and ".ico" files are named from it, and SaveZipOnly treats it
        /// as the destination of the zip.
        /// </summary>
        private string _fileName = "";



        public IniWriter( string fileName)
        {
            _fileName = fileName;
        }

        
        /// <summary>
        /// With app null, only the ini lines and the flag file are written: the metadata is skipped
        /// and no icon is touched.
        /// </summary>
        public void Save(AnalyzedApplication app, List<string> ini, List<string> meta, bool saveIcon)
        {
            string filePath = "";
            if (app != null)
            {
                filePath = app.PathToExecutable;
            }

            // Write the ini file
            using (var stream = new System.IO.StreamWriter(_fileName , false, new UTF8Encoding(true)))
            {
                // The writer above uses append=false, so an existing file is overwritten, and
                // UTF8Encoding(true) writes a byte order mark first.
                foreach (string s in ini)
                {
                    stream.WriteLine(s);
                }

                if( app != null)
                {
                    // Metadata lines follow the ini lines, and only when an application is given.
                    foreach ( string s in meta)
                    {
                        stream.WriteLine(s);
                    }
                }
            }

            // The marker name appends to the full name, e.g. "app.ini" becomes "app.ini.flag"; it
            // is rewritten on each save.
            using (var stream = new System.IO.StreamWriter(_fileName + ".flag"))
            {
                stream.WriteLine("# This file is used by Renvivan DEM - DO NOT REMOVE");
            }

            // Write the icon
            if (app != null)
            {
                // Icon errors are swallowed on purpose because the settings and flag files are
                // already written by this point.
                try
                {
                    string exeFileName = filePath;
                    // ChangeExtension replaces the extension, e.g. "C:\p\app.ini" becomes
                    // "C:\p\app.ico".
                    string icoFileName = System.IO.Path.ChangeExtension(_fileName, ".ico");

                    // A stale icon is removed before the saveIcon check, so saving with saveIcon
                    // false leaves no icon beside the file.
                    if (System.IO.File.Exists(icoFileName))
                    {
                        System.IO.File.Delete(icoFileName);
                    }

                    if (!saveIcon)
                    {
                       return;
                    }

                    // When the exact 16x16 export fails, the system icon is saved instead, usually
                    // at a larger size.
                    if (!ExportIconExact16x16(exeFileName, icoFileName))
                    {
                        ExportIconSystem(exeFileName, icoFileName);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Example: _fileName "D:\out\app.dat" gives tmpini "&lt;temp&gt;\&lt;random&gt;\app.ini",
        /// and the exporter's output is expected at "&lt;temp&gt;\&lt;random&gt;\app.zip".
        /// </summary>
        public void SaveZipOnly(AnalyzedApplication app, List<string> ini, List<string> meta)
        {
            string path = "";
            string tmpini = "";

            // Create temp dir
            path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(path);
            tmpini = System.IO.Path.Combine(path , System.IO.Path.GetFileName(System.IO.Path.ChangeExtension(_fileName, ".ini")) );

            try
            {
                var iniWriter = new IniWriter (tmpini);
                // A fresh writer on the temp path keeps this object's _fileName as the final
                // destination; icons are not exported here.
                iniWriter.SaveWithZip(app, ini ,meta , false);

                string zip = System.IO.Path.ChangeExtension(tmpini, ".zip");
                string zipdest = _fileName;

                // If the exporter exits with 0 but produces no zip, nothing is copied and no error
                // is raised; an existing destination is overwritten.
                if (System.IO.File.Exists(zip))
                {
                    System.IO.File.Copy(zip, zipdest, true);
                }
            }
            catch (Exception exc)
            {
                // The original exception is wrapped, but its full text, stack trace included, is
                // kept in the message.
                throw new Exception(string.Format("Cannot save Predefined Settings file for the application, error {0}", exc.ToString()));
            }
            finally
            {
                // path is set before the try, so the recursive delete always runs and removes the
                // temp ini, flag and zip files.
                if (path.Length > 0)
                {
                    System.IO.Directory.Delete(path , true);
                }
            }
        }


        /// <summary>
        /// Save must run first so the exporter finds the written files; the exporter is found in
        /// the same directory as the running assembly.
        /// </summary>
        public void SaveWithZip(AnalyzedApplication app, List<string> ini, List<string> meta, bool saveIcon)
        {
            Save(app, ini, meta, saveIcon);

            string exeFullPath = "";

            exeFullPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            exeFullPath = System.IO.Path.Combine(exeFullPath, "ApplicationProfiler.Exporter.exe");


            if (app == null)
            {
                
                // The file name is quoted to survive spaces; the call blocks until the exporter
                // exits, and a nonzero exit code becomes an exception.
                var p = Process.Start(new ProcessStartInfo { FileName = exeFullPath, Arguments = "/ExportZip \"" + _fileName + "\"", UseShellExecute = false });
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    throw new Exception("Cannot save Predefined Settings file for the application");
                }
            }
            else if (app.IsAppV_5)
            {
                var guid = app.AppV_5_GUID;
                var version = app.AppV_5_Version;

                // Both parts are required because they are joined as guid_version, e.g. guid "abc"
                // and version "def" give "/appvve:abc_def".
                if (string.IsNullOrEmpty(guid) || string.IsNullOrEmpty(version))
                {
                    throw new Exception("Cannot get the version guid of the package " + guid + " for App-V executable " + app.PathToExecutable);
                }

                var psi = new ProcessStartInfo();

                psi.FileName = exeFullPath;
                psi.Arguments = "/ExportZip \"" + _fileName + "\" /appvve:" + guid + "_" + version;
                psi.UseShellExecute = false;

                var p = Process.Start(psi);
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    throw new Exception("Cannot save Predefined Settings file for the App-V 5 application");
                }
            }
            else
            {
                var p = Process.Start(new ProcessStartInfo { FileName = exeFullPath, Arguments = "/ExportZip \"" + _fileName + "\"", UseShellExecute = false });
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    throw new Exception("Cannot save Predefined Settings file for the application");
                }
            }
        }


        #region "Private Methods"

        private static void ExportIconSystem(string exeName, string saveName)
        {
            // The following method will write out _only_ the default icon asociated with the executable
            // if you try to export an icon from an executable that has multiple icons
            // notice that this method will not export the 16x16 icon; the bmp will contain
            // the largest size available.
            using (Icon testIcon = Icon.ExtractAssociatedIcon(exeName))
            {
                // FileMode.Create overwrites an existing icon file.
                using( System.IO.FileStream fs = new System.IO.FileStream(saveName, System.IO.FileMode.Create))
                {
                    testIcon.Save(fs);
                }
            }
        }

        /// <summary>
        /// Exceptions, such as a missing native library, are swallowed and reported as false, which
        /// makes Save fall back to ExportIconSystem.
        /// </summary>
        private static bool ExportIconExact16x16(string exeName, string saveName)
        {
            // this method will export a 16x16 icon of the first icon found in the file.
            // it can be called multiple times to export multiple icons.
            try
            {
                return (ExportIcon(exeName, saveName) == 0);
            }
            catch { }
            return false;
        }
        #endregion
    }
}

/*
 * Manages a profiling session through values under a machine-wide registry key and a session log
 * folder on disk. Start clears any previous session with Stop, creates a new log folder, and
 * records the current process as the root executable, along with the folder path and an active
 * flag. GetSessionInfo reads the entries back and turns numeric value names into Executable
 * records. Purge removes process entries that are not marked as root. Each registry step first
 * opens a named global mutex that must already exist; Start fails without it, while Stop and Purge
 * swallow all errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;

namespace ApplicationProfiler.Data
{
    public class Session
    {        
        /// <summary>
        /// Null until Start runs. Stop uses it to find the folder to delete, and SessionLocations
        /// exposes it.
        /// </summary>
        private Locations _locations;
        public void Start()
        {
            // Removes the previous session's registry key and log folder before a new Locations
            // replaces the reference to them.
            this.Stop();
            
            _locations = new Locations();
            if (!Directory.Exists(_locations.TemporaryFolderToStoreSessionLogs))
            {
                Directory.CreateDirectory(_locations.TemporaryFolderToStoreSessionLogs);
            }

            string path = "";
            string root = "";

            try
            {
                // OpenExisting only opens the mutex. If the mutex is missing it raises
                // WaitHandleCannotBeOpenedException, which is rethrown below with the mutex name.
                using (Mutex m = Mutex.OpenExisting(_registryAccessMutex))
                {
                    // CreateSubKey opens the key, or creates it if absent, and needs write access
                    // to LocalMachine.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dorbefen\\Application Profiler\\2.0\\Profiling\\Session", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        path = Process.GetCurrentProcess().MainModule.FileName;                        
                        // The ":root" suffix marks this process as the session root:
                        // GetSessionInfo strips it, and Purge keeps entries that carry it.
                        root = path + ":root";

                        // Each process entry is named by its decimal PID, e.g. value "4120" with
                        // data "C:\app\x.exe:root".
                        key.SetValue(Process.GetCurrentProcess().Id.ToString(), root);
                        key.SetValue("SessionFolder", _locations.TemporaryFolderToStoreSessionLogs);
                        // Stored as a DWORD because SetValue receives an int.
                        key.SetValue("SessionActive", 1);
                    }
                }
            }
            catch(WaitHandleCannotBeOpenedException ex)
            {
                throw new Exception(string.Format("cannot start a new profiling session because registry access mutex {0} does not exist, error {1}", this._registryAccessMutex, ex.Message));
            }
        }

        private string _registryAccessMutex = "Global\\DORBEFEN_PROFILING_REGISTRY_ACCESS_MUTEX_1F9C6EF3-DDCD-4e99-98E7-4355835CDF53";

        public void Stop()
        {
            // Records whether the mutex-guarded deletion succeeded, so the fallback below runs
            // only after a failure.
            bool wereEntriesDeleted = false;
            try
            {
                using (Mutex m = Mutex.OpenExisting(_registryAccessMutex))
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dorbefen\\Application Profiler\\2.0\\Profiling", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        // DeleteSubKeyTree throws if Session does not exist; the catch swallows
                        // that like any other error.
                        key.DeleteSubKeyTree("Session");
                        wereEntriesDeleted = true;
                    }
                }
            }
            catch (Exception)
            { }

            try
            {
                // Fallback without the mutex, for example when the mutex does not exist.
                if (!wereEntriesDeleted)
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dorbefen\\Application Profiler\\2.0\\Profiling", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        key.DeleteSubKeyTree("Session");
                    }
                }
                

                // The null checks cover a Session on which Start never ran.
                if (_locations != null && _locations.TemporaryFolderToStoreSessionLogs != null && Directory.Exists(_locations.TemporaryFolderToStoreSessionLogs))
                {
                    Directory.Delete(_locations.TemporaryFolderToStoreSessionLogs, true);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Removes entries for processes other than the root. SessionFolder, SessionActive, the
        /// root entry and value names that are not integers all stay.
        /// </summary>
        public void Purge()
        {
            try
            {
                using (Mutex m = Mutex.OpenExisting(_registryAccessMutex))
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dorbefen\\Application Profiler\\2.0\\Profiling\\Session", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {

                        List<string> valuesToBeDeleted = new List<string>();

                        foreach (string str in key.GetValueNames())
                        {
                            switch(str)
                            {
                                case "SessionFolder":
                                case "SessionActive":
                                    {
                                        break;
                                    }
                                default:
                                    {
                                        Executable ei = new Executable();
                                        // TryParse writes the PID straight into the field;
                                        // non-numeric names fail here and are ignored.
                                        if (int.TryParse(str, out ei.ProcessId))
                                        {
                                            ei.ProcessPath = (string)key.GetValue(str);
                                            // Example: "5012" with data "C:\x\child.exe" has no
                                            // ":root" and is queued for deletion, while "4120"
                                            // with data "C:\x\app.exe:root" is kept.
                                            if (!ei.ProcessPath.EndsWith(":root"))
                                            {
                                                valuesToBeDeleted.Add(str);
                                            }

                                        }
                                        break;
                                    }
                            }                            
                        }

                        // Names are deleted only after the scan. A delete that fails is ignored
                        // and its name is still removed from the list, so the loop always ends.
                        while (valuesToBeDeleted.Count > 0)
                        {
                            try
                            {
                                key.DeleteValue(valuesToBeDeleted[0]);
                            }
                            catch
                            {}                            
                            valuesToBeDeleted.RemoveAt(0);
                        }
                    }
                }
                
            }
            catch
            { }
        }

        /// <summary>
        /// Returns every numeric-named entry, root included, with IsRoot set and the ":root" suffix
        /// removed from ProcessPath. It returns an empty list when the mutex is missing, and other
        /// exceptions propagate.
        /// </summary>
        public List<Executable> GetSessionInfo()
        {
            List<Executable> contents = new List<Executable>();
            try
            {

                using (Mutex m = Mutex.OpenExisting(_registryAccessMutex))
                {
                    // Although the key is opened read-only, CreateSubKey still creates Session if
                    // it is absent.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dorbefen\\Application Profiler\\2.0\\Profiling\\Session", RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        foreach (string str in key.GetValueNames())
                        {
                            switch(str)
                            {
                                case "SessionFolder":
                                case "SessionActive":
                                    break;
                                default:
                                    {
                                        Executable ei = new Executable();
                                        if (int.TryParse(str, out ei.ProcessId))
                                        {
                                            ei.ProcessPath = (string)key.GetValue(str);
                                            if (ei.ProcessPath.EndsWith(":root"))
                                            {
                                                ei.IsRoot = true;
                                                // The cut is made at the last ":root", so
                                                // "C:\app\x.exe:root" becomes "C:\app\x.exe".
                                                ei.ProcessPath = ei.ProcessPath.Substring(0, ei.ProcessPath.LastIndexOf(":root"));
                                            }
                                            else
                                                ei.IsRoot = false;

                                            contents.Add(ei);
                                        }
                                        break;
                                    }
                            }
                        }
                    }

                    return contents;
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return contents;
            }
        }

        /// <summary>
        /// Null before the first Start.
        /// </summary>
        public Locations SessionLocations
        {
            get
            {
                return _locations;
            }
        }
    }
}

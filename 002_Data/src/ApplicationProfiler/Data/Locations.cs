/*
 * Computes the per-machine data folder for the profiler and a session log folder inside it.
 */
using System;
using System.IO;

namespace ApplicationProfiler.Data
{
    public class Locations
    {
        string _programData;

        string _temporaryFolderToStoreSessionLogs;

        /// <summary>
        /// Only builds paths; nothing is created on disk here. Each new instance gets a fresh GUID,
        /// so each one points to a different session folder.
        /// </summary>
        public Locations()
        {
            _programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            _programData = Path.Combine(_programData, "Dorbefen");
            _programData = Path.Combine(_programData, "Application Profiler");
            _programData = Path.Combine(_programData, "2.0");

            // Shape: CommonApplicationData\Dorbefen\Application
            // Profiler\2.0\ProfilingSession_<guid>.
            _temporaryFolderToStoreSessionLogs = Path.Combine(ProgramData, "ProfilingSession_" + Guid.NewGuid().ToString());
        }
        public string ProgramData
        {
            get
            {
                return _programData;
            }
        }
        public string TemporaryFolderToStoreSessionLogs
        {
            get
            {
                return _temporaryFolderToStoreSessionLogs;
            }
        }
    }
}

/*
 * Reads a session's XML log into three flat lists, one per event kind, keeping document order
 * within each list. Parse walks every process element and routes each child of its Events block by
 * element name to the matching Construct factory.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ApplicationProfiler.Rules;

namespace ApplicationProfiler.Model
{
    /// <summary>
    /// The events of a session, read from the collected logs: per process a Name, a Pid and an
    /// Events block holding Process, File and Registry elements.
    /// </summary>
    public class Results
    {
        public List<ProcessEvent> ProcessEvents = new List<ProcessEvent>();
        public List<RegistryEvent> RegistryEvents = new List<RegistryEvent>();
        public List<FileSystemEvent> FileSystemEvents = new List<FileSystemEvent>();

        public static Results Parse(string xml)
        {
            Results results = new Results();
            // The XML must hold Processes under an ApplicationProfiler child of the root. Any
            // element missing on this path ends in a NullReferenceException.
            XElement processes = XDocument.Parse(xml).Root.Element("ApplicationProfiler").Element("Processes");
            foreach (XElement process in processes.Elements("Process"))
            {
                // The explicit int conversion throws when Pid is absent. File and Registry events
                // are tagged with this pid, while Process events carry their own Pid and ParentPid
                // attributes.
                int pid = (int)process.Element("Pid");
                foreach (XElement e in process.Element("Events").Elements())
                {
                    // Child elements with any other name are skipped without error.
                    switch (e.Name.LocalName)
                    {
                        case "Process":
                            // Created is true only for the exact text "1". A missing attribute or
                            // a value such as "true" gives false.
                            results.ProcessEvents.Add(ProcessEvent.Construct((int)e.Attribute("Pid"), (int)e.Attribute("ParentPid"),
                                (string)e.Attribute("Created") == "1", (string)e.Attribute("Path"), (string)e.Attribute("PathFull")));
                            break;
                        case "File":
                            results.FileSystemEvents.Add(FileSystemEvent.Construct(pid, (string)e.Attribute("NativePath"), (string)e.Attribute("Win32Path")));
                            break;
                        case "Registry":
                            // A missing Value attribute becomes an empty string, while a missing
                            // Path stays null.
                            results.RegistryEvents.Add(RegistryEvent.Construct(pid, (int)e.Attribute("HKey"), (string)e.Attribute("Path"), (string)e.Attribute("Value") ?? ""));
                            break;
                    }
                }
            }
            return results;
        }
    }
}

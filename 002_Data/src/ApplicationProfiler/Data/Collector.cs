/*
 * Turns a folder of per-process event logs into one XML report. Collect first writes an empty
 * report skeleton with XmlWriter, then reloads it as a DOM. It fills the Processes element from
 * GetProfilingResults, which reads matching files as UTF-16 and wraps each one's text in an Events
 * root. Each file becomes a ProfilingInfo whose parsed document is deep-imported under a Process
 * element, next to its Name and Pid. If a file's wrapped text is not well-formed XML,
 * ProfilingInfo throws and Collect throws with it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace ApplicationProfiler.Data
{
    public class Collector
    {
        public string Collect(string folderPath)
        {
            string ret = "";

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter w = XmlWriter.Create(sw, settings))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("Dorbefen");
                    w.WriteStartElement("ApplicationProfiler");
                    w.WriteStartAttribute("Version");
                    w.WriteString("2.0");
                    w.WriteEndAttribute();
                    w.WriteStartElement("Processes");
                    w.WriteEndElement();//Processes
                    w.WriteEndElement();//ApplicationProfiler
                    w.WriteEndElement();//Dorbefen
                    w.WriteEndDocument();
                    w.Flush();
                }
                ret = sw.ToString();
            }

            XmlDataDocument doc = new XmlDataDocument();
            doc.LoadXml(ret);

            XmlNode nodeProceses = doc.SelectSingleNode("Dorbefen/ApplicationProfiler/Processes");

            foreach (ProfilingInfo pi in this.GetProfilingResults(folderPath))
            {
                XmlNode nodeProcess = doc.CreateElement("Process");
                nodeProceses.AppendChild(nodeProcess);

                XmlNode nodeName = doc.CreateElement("Name");
                nodeName.InnerText = pi.Name;
                nodeProcess.AppendChild(nodeName);

                XmlNode nodePID = doc.CreateElement("Pid");
                nodePID.InnerText = pi.PID;
                nodeProcess.AppendChild(nodePID);

                // Content is the whole parsed document, and its first child is the Events element.
                // ImportNode with a deep copy is required because nodes owned by another document
                // cannot be appended directly.
                XmlNode nodeDoc = doc.ImportNode(pi.Content.FirstChild, true);
                nodeProcess.AppendChild(nodeDoc);
            }

            ret = doc.InnerXml;

            return ret;
        }
        private List<ProfilingInfo> GetProfilingResults(string folderPath)
        {
            List<ProfilingInfo> ret = new List<ProfilingInfo>();

            foreach (string path in Directory.GetFiles(folderPath))
            {
                string fileName = Path.GetFileName(path);

                // Group 1 is greedy, so it runs up to the last dot before the digits:
                // "app.exe.1234.txt" gives name "app.exe" and pid "1234". Files without a numeric
                // segment before .txt are skipped.
                string reg = @"(^.+)\.(\d+)\.txt$";
                Match m = Regex.Match(fileName, reg);
                if (m.Success)
                {
                    string name = m.Groups[1].Value;
                    string pid = m.Groups[2].Value;

                    // Wrapping lets a log made of several sibling event elements parse as a single
                    // document.
                    string content = "<Events>" + File.ReadAllText(Path.Combine(folderPath, fileName), Encoding.Unicode) + "</Events>";

                    ret.Add(new ProfilingInfo(name, pid, content));
                }


            }

            return ret;
        }
    }
}

/*
 * Holds one process's name, PID and log text, and parses the text into an XML document at
 * construction, so malformed text throws there.
 */
using System.Xml;

namespace ApplicationProfiler.Data
{
    internal class ProfilingInfo
    {
        string _name = "";
        string _pid = "";
        string _content = "";
        XmlDataDocument _doc = new XmlDataDocument();

        public ProfilingInfo(string name, string pid, string contents)
        {
            _name = name;
            _pid = pid;
            _content = contents;
            _doc.LoadXml(contents);
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }
        public string PID
        {
            get
            {
                return _pid;
            }
        }
        /// <summary>
        /// Returns the document node itself, not its root element, so callers take FirstChild to
        /// reach the root.
        /// </summary>
        public XmlNode Content
        {
            get
            {
                return _doc;
            }
        }
    }
}

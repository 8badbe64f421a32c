using System.IO;
using System.Xml.Serialization;
using ApplicationProfiler.Rules;

namespace ApplicationProfiler.Model
{
    /// <summary>
    /// One profiling project: the analyzed application, the recorded results and how the session
    /// ended. Saved and loaded as XML (.flexproj); new results make it dirty, a save makes it clean.
    /// </summary>
    public class Document
    {
        private Results _results = new Results();

        public AnalyzedApplication RootApplication;
        public ProfilingStatistics ProfilingStatistics = new ProfilingStatistics();

        public Results ProfilingResults
        {
            get { return _results; }
            set { _results = value; Dirty = true; }
        }

        [XmlIgnore]
        public bool Dirty;

        public static Document Load(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                Document document = (Document)new XmlSerializer(typeof(Document)).Deserialize(stream);
                document.Dirty = false;
                return document;
            }
        }

        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(Document)).Serialize(stream, this);
            }
            Dirty = false;
        }

        public View ConstructView(Options options)
        {
            FlexConfigFile file = FlexConfigFile.Construct(_results, options);
            View view = new View();
            view.FlexConfigFile = file;
            view.FlexConfigFile_Ini = file.ToIni();
            view.FlexConfigFile_Meta = file.ToMeta(_results, ProfilingStatistics);
            return view;
        }
    }

    /// <summary>
    /// A generated config: its parts, the lines the editor shows, and the metadata lines written
    /// after them.
    /// </summary>
    public class View
    {
        public FlexConfigFile FlexConfigFile;
        public System.Collections.Generic.List<string> FlexConfigFile_Ini;
        public System.Collections.Generic.List<string> FlexConfigFile_Meta;
    }
}

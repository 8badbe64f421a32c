/*
 * Loads ADMX policy templates, with their ADML language files, from one storage folder, and later
 * adds templates to it or removes them. TemplateManager builds a TemplateFactory, which scans the
 * folder's .admx files straight away, pairs each with en-US\<name>.adml, and parses both into a
 * Template. The Template reads its category and parent categories from the ADMX policyNamespaces
 * element. Files that cannot be paired or parsed become TemplateError entries instead of stopping
 * the scan. Templates are matched by their path relative to the storage folder, which for stored
 * files is just the file name, and AddNewTemplate erases any match before copying the new pair in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Templates
{
    public interface IAdmL
    {
        XmlDocument Document { get; }
        string FullPath { get; }
        string RelativePath { get; }
        string Culture { get; }
    }

    public interface IAdmX
    {
        XmlDocument Document { get; }
        string FullPath { get; }
        string RelativePath { get; }
    }

    public interface ITemplate
    {
        IAdmX AdmX { get; }
        IAdmL AdmL { get; }
        string Category { get; }
        List<String> ParentCategories { get; }
    }

    public interface ITemplateError
    {
        string AdmX { get; }
        string AdmL { get; }
        string Reason { get; }
    }

    public interface ITemplateFactory
    {
        string StorageDir { get; }
        List<ITemplate> Templates { get; }
        List<ITemplateError> Errors { get; }
        ITemplate FindTemplate(string admxPath);
        ITemplate AddNewTemplate(string admxPath, string admlPath);
        void EraseExistingTemplate(ITemplate template);
    }

    public class Adm
    {
        private string _fullPath;
        private string _relativePath;

        /// <summary>
        /// XmlResolver is null, so Load does not fetch external resources such as DTDs or entities
        /// that the file refers to.
        /// </summary>
        protected XmlDocument _document = new XmlDocument() { XmlResolver = null };
        /// <summary>
        /// fullPath must start with baseFolder, because the relative path is made by cutting off
        /// baseFolder's length. For example, base 'C:\T' and 'C:\T\en-US\a.adml' give
        /// '\en-US\a.adml', and dropping the leading separator leaves 'en-US\a.adml'.
        /// </summary>
        public Adm(string baseFolder, string fullPath)
        {
            _fullPath = fullPath;
            _relativePath = fullPath.Substring(baseFolder.Length);
            if (_relativePath.StartsWith(Path.DirectorySeparatorChar.ToString())) { _relativePath = _relativePath.Substring(1); }
        }
        public XmlDocument Document { get { return _document; } }
        public string FullPath { get { return _fullPath; } }
        public string RelativePath { get { return _relativePath; } }
    }

    public class AdmX : Adm, IAdmX
    {
        public AdmX(string baseFolder, string fullPath) : base(baseFolder, fullPath)
        {
            // Any load failure, whether a missing file or malformed XML, is replaced by
            // InvalidAdmX_Exception, so callers can tell an ADMX problem from an ADML one. The
            // original exception is not kept.
            try { _document.Load(fullPath); }
            catch { throw new InvalidAdmX_Exception(); }
        }
    }

    public class AdmL : Adm, IAdmL
    {
        public string Culture { get; set; }
        /// <summary>
        /// Loads the file through the two-argument constructor first and then sets Culture; the
        /// two-argument form leaves Culture null.
        /// </summary>
        public AdmL(string baseFolder, string fullPath, string culture) : this(baseFolder, fullPath)
        {
            Culture = culture;
        }
        public AdmL(string baseFolder, string fullPath) : base(baseFolder, fullPath)
        {
            // As with AdmX, every load failure becomes InvalidAdmL_Exception.
            try { _document.Load(fullPath); }
            catch { throw new InvalidAdmL_Exception(); }
        }
    }

    public class InvalidAdmX_Exception : ArgumentException
    {
        public InvalidAdmX_Exception() : base() { }
    }

    public class InvalidAdmL_Exception : ArgumentException
    {
        public InvalidAdmL_Exception() : base() { }
    }

    public class Template : ITemplate
    {
        private IAdmX _admx;
        private IAdmL _adml;
        private string _category;
        private List<String> _parentCategories = new List<string>();

        /// <summary>
        /// Only the ADMX document is inspected; the ADML is just stored. Exceptions raised here
        /// reach the caller, such as a wrong root name, or a NullReferenceException from a target
        /// or using element without a namespace attribute.
        /// </summary>
        public Template(IAdmX admx, IAdmL adml)
        {
            _admx = admx;
            _adml = adml;

            XmlNode policyDefinitions = _admx.Document.DocumentElement;
            if (policyDefinitions.Name != "policyDefinitions")
            {
                throw new Exception(String.Format("Unexpected root node name {0}", policyDefinitions.Name));
            }
            // Level 1
            foreach (XmlNode l1 in policyDefinitions.ChildNodes)
            {
                // Level 2
                if (l1.Name == "policyNamespaces")
                {
                    foreach (XmlNode l2 in l1.ChildNodes)
                    {
                        // If several target elements occur, the last one wins, and Category stays
                        // null when there is none. Using namespaces are kept in document order.
                        if (l2.Name == "target") { _category = l2.Attributes["namespace"].Value; }
                        if (l2.Name == "using") { _parentCategories.Add(l2.Attributes["namespace"].Value); }
                    }
                }
            }
        }

        public IAdmX AdmX { get { return _admx; } }
        public IAdmL AdmL { get { return _adml; } }
        public string Category { get { return _category; } }
        public List<string> ParentCategories { get { return _parentCategories; } }
    }

    public class TemplateError : ITemplateError
    {
        private string _admx;
        private string _adml;
        private string _reason;
        public TemplateError(string admx, string adml, string reason)
        {
            _admx = admx;
            _adml = adml;
            _reason = reason;
        }

        public string AdmX { get { return _admx; } }
        public string AdmL { get { return _adml; } }
        public string Reason { get { return _reason; } }
    }

    class TemplateFactory : ITemplateFactory
    {
        private Action<string> ProgressCallback;
        /// <summary>
        /// This is static, so every factory looks for ADML files in the en-US subfolder and copies
        /// them there.
        /// </summary>
        private static string _culture = "en-US";

        private string _storageDir;
        private List<ITemplate> _templates = new List<ITemplate>();
        private List<ITemplateError> _errors = new List<ITemplateError>();

        /// <summary>
        /// progressCallback must not be null, because it is invoked for every ADMX file found. All
        /// loading happens inside the constructor, so Templates and Errors are filled once it
        /// returns.
        /// </summary>
        public TemplateFactory(string storageDir, Action<string> progressCallback)
        {
            _storageDir = storageDir;
            ProgressCallback = progressCallback;
            // A missing storage folder is an error here, and it is checked before any loading
            // starts.
            if (!Directory.Exists(_storageDir)) { throw new Exception(String.Format("Folder {0} does not exist or is not accessible", _storageDir)); }
            LoadFromDisk(_storageDir);
        }

        private void LoadFromDisk(string storageDir)
        {
            // If it doesn't exist, create it
            if (!Directory.Exists(storageDir)) { Directory.CreateDirectory(storageDir); }

            // The culture subfolder is created even when empty, so that AddNewTemplate can copy
            // ADML files into it.
            string cultureDir = Path.Combine(storageDir, _culture);

            if (!Directory.Exists(cultureDir)) { Directory.CreateDirectory(cultureDir); }

            // Only the top level of the folder is scanned. The EndsWith test keeps names that end
            // in .admx in any letter case.
            foreach (string file in Directory.GetFiles(storageDir, "*.admx"))
            {
                if (file.EndsWith(".admx", StringComparison.OrdinalIgnoreCase))
                {
                    LoadFileFromDisk(file, _culture);
                }
            }
        }

        private void LoadFileFromDisk(string file, string culture)
        {
            // Report progress to the outside callback
            ProgressCallback.Invoke(String.Format("Processing ADMX Template '{0}'", Path.GetFileName(file)));
            string admx = file;
            // For example, 'C:\T\Foo.admx' pairs with 'C:\T\en-US\Foo.adml'. Without that file,
            // the ADMX is recorded as an error and not loaded.
            string adml = Path.Combine(Path.Combine(Path.GetDirectoryName(file), culture), Path.GetFileNameWithoutExtension(file) + ".adml");
            if (!File.Exists(adml))
            {
                _errors.Add(new TemplateError(admx, adml, "Cannot find corresponding ADML file"));
                return;
            }
            try
            {
                // Both files use the ADMX folder as their base, so the ADMX relative path is its
                // file name and the ADML's is 'en-US\<name>.adml'. The AdmX is built first, so
                // when both files are bad only the ADMX error is recorded.
                ITemplate t = new Template(new AdmX(Path.GetDirectoryName(admx), admx), new AdmL(Path.GetDirectoryName(admx), adml));
                _templates.Add(t);
            }
            catch (InvalidAdmX_Exception)
            {
                _errors.Add(new TemplateError(admx, adml, "ADMX file is not valid XML"));
            }
            catch (InvalidAdmL_Exception)
            {
                _errors.Add(new TemplateError(admx, adml, "ADML file is not valid XML"));
            }
            catch (Exception ex)
            {
                // Any other failure ends up here, including the root-name check and missing
                // attributes in Template.
                _errors.Add(new TemplateError(admx, adml, String.Format("Cannot parse ADMX or ADML file. Error: '{0}", ex.Message)));
            }
        }

        public string StorageDir { get { return _storageDir; } }
        public List<ITemplate> Templates { get { return _templates; } }
        public List<ITemplateError> Errors { get { return _errors; } }

        /// <summary>
        /// Compares each template's relative path in turn, ignoring case, and returns the first
        /// match or null. Callers pass just a file name, which equals the relative path of every
        /// template loaded from the folder.
        /// </summary>
        public ITemplate FindTemplate(string admxPath)
        {
            foreach (ITemplate template in _templates)
            {
                if (template.AdmX.RelativePath.Equals(admxPath,StringComparison.OrdinalIgnoreCase))
                {
                    return template;
                }
            }
            return null;
        }

        public ITemplate AddNewTemplate(string admxPath, string admlPath)
        {
            // The destinations keep only the source file names. For example, 'D:\src\Foo.admx' and
            // 'D:\src\en-US\Foo.adml' go to '<StorageDir>\Foo.admx' and
            // '<StorageDir>\en-US\Foo.adml'. The ADML name is taken from admlPath as given.
            string newAdmxPath = Path.Combine(StorageDir, Path.GetFileName(admxPath));
            string newAdmlPath = Path.Combine(StorageDir, Path.Combine(_culture, Path.GetFileName(admlPath)));
            Template newTemplate = null;

            try
            {
                // Delete any existing templates before copying the new one
                ITemplate existingTemplate = FindTemplate(Path.GetFileName(admxPath)); // Relative path
                if (existingTemplate != null)
                {
                    EraseExistingTemplate(existingTemplate);
                } 

                // Overwriting is allowed, so leftover files with the same names are replaced.
                File.Copy(admxPath, newAdmxPath, true);
                File.Copy(admlPath, newAdmlPath, true);

                newTemplate = new Template(new AdmX(Path.GetDirectoryName(newAdmxPath), newAdmxPath),
                                           new AdmL(Path.GetDirectoryName(newAdmxPath), newAdmlPath));
            }
            catch (Exception ex)
            {
                // Clean up before rethrowing
                if (File.Exists(newAdmxPath)) { File.Delete(newAdmxPath); }
                if (File.Exists(newAdmlPath)) { File.Delete(newAdmlPath); }
                // The original exception is wrapped in a plain Exception that carries only its
                // message. The new template is added to the list only when every step has
                // succeeded.
                throw new Exception(String.Format("Could not copy ADMX or ADML file. Error '{0}'", ex.Message));
            }

            _templates.Add(newTemplate);

            return newTemplate;
        }

        /// <summary>
        /// Removes the template from the list by reference and then deletes its two files.
        /// </summary>
        public void EraseExistingTemplate(ITemplate template)
        {
            if (template == null) { throw new ArgumentNullException("template"); }

            _templates.Remove(template);

            // Delete the old files
            try
            {
                // Attributes are reset to Normal so that a read-only file can be deleted. Each
                // file has its own try block, so a failure on the ADMX file, or a file that is
                // already gone, still lets the ADML deletion run, and no error reaches the caller.
                File.SetAttributes(template.AdmX.FullPath, FileAttributes.Normal);
                File.Delete(template.AdmX.FullPath);
            }
            catch (Exception) { }
            try
            {
                File.SetAttributes(template.AdmL.FullPath, FileAttributes.Normal);
                File.Delete(template.AdmL.FullPath);
            }
            catch (Exception) { }
        }
    }

    public class TemplateManager
    {
        private ITemplateFactory _factory;
        public TemplateManager(string templateDir, Action<string> progressCallback)
        {
            // Constructing the manager loads every template at once, and it throws if the folder
            // does not exist.
            _factory = new TemplateFactory(templateDir, progressCallback);
        }
        public ITemplateFactory Factory { get { return _factory; } }
    }
}

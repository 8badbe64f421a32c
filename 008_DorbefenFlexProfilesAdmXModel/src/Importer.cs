using System;
using System.Collections.Generic;
using System.IO;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Imports policy definitions into the data model.
    /// </summary>
    public class Importer
    {
        /// <summary>
        /// Only this culture's subfolder is searched for resource files.
        /// </summary>
        string _culture = "en-US";
        
        #region Constructor
        public Importer()
        {
        }
        #endregion

        /// <summary>
        /// Load all the available templates in the given folder, and
        /// calculate whether it can be used to extract settings (i.e
        /// is a properly explicit setting and has an available
        /// regkey for storeage.
        /// </summary>
        /// <param name="folderPath">Folder to scan</param>
        public void ImportFolder(string folderPath, ref List<ImportResult> successes, ref List<ImportResult> failures, Action<string> progressCallback)
        {
            // The extension is checked again because the search pattern also matches longer
            // extensions that start with admx.
            string[] admxFiles = Directory.GetFiles(folderPath, "*.admx");
            foreach (string admx in admxFiles)
            {
                if (admx.EndsWith(".admx", StringComparison.OrdinalIgnoreCase))
                {
                    // progressCallback must not be null; it is invoked before each file is
                    // imported.
                    progressCallback(string.Format("Importing ADMX template '{0}'", admx));
                    var result = ImportSingleFile(admx);
                    if (result.Success)
                        successes.Add(result);
                    else
                        failures.Add(result);
                }
            }
        }

        public ImportResult ImportSingleFile(string file)
        {
            string admXFilePath = file;
            // The resource file is looked for first at "dir/en-US/name.adml" and then at
            // "dir/name.adml".
            string admLFilePath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), _culture),
                System.IO.Path.GetFileNameWithoutExtension(file) + ".adml");
            
            if (!File.Exists(admLFilePath))
            {   // Maybe they aren't in a " \en-US\" subfolder... and are just side by side
                admLFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file),
                    System.IO.Path.GetFileNameWithoutExtension(file) + ".adml");
                if (!File.Exists(admLFilePath))
                {
                    // On failure the reported resource path is the side-by-side one, the last
                    // location tried.
                    return new ImportResult(
                        admXFilePath,
                        admLFilePath,
                        "Cannot find corresponding ADML file");
                }
            }

            // Load the ADMX template - if this throws its because something
            // is wrong with the policy definition language files for C# to identify.
            try
            {
                // The model is built only as a validity test and then discarded; any exception
                // marks the file as failed.
                new Dorbefen.FlexProfiles.AdmX.Model.AdmX(
                    new Dorbefen.FlexProfiles.AdmX.Templates.Template(
                        new Dorbefen.FlexProfiles.AdmX.Templates.AdmX(System.IO.Path.GetDirectoryName(file), admXFilePath),
                        new Dorbefen.FlexProfiles.AdmX.Templates.AdmL(System.IO.Path.GetDirectoryName(file), admLFilePath)));
            }
            catch (Exception e)
            {
                return new ImportResult(
                    admXFilePath,
                    admLFilePath,
                    string.Format("admx and/or adml files cannot be used to construct valid ITemplate, error {0}", e.Message));
            }

            return new ImportResult(admXFilePath, admLFilePath);
        }
    }
}

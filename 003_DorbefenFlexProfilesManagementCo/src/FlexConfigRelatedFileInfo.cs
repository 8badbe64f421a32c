/*
 * Gathers the files that sit next to a configuration file and belong to it, so callers can see
 * which ones exist and get their paths as one list. The constructor checks for an icon, a flag
 * file and a comments file by path. It then reads the configuration's UEM and predefined-settings
 * XML to find zip archives that exist on disk. Every lookup swallows its exceptions, so a failure
 * leaves the affected flags false and the lists shorter instead of throwing. All state is set
 * during construction, and the properties only read it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
  public class FlexConfigRelatedFileInfo
  {
    private readonly string configFileName;
    private readonly List<string> uemZips = new List<string>();
    private readonly List<string> predefinedZips = new List<string>();

    public bool HasPredefinedSettings { get; private set; }

    public bool HasIcon { get; private set; }

    public string IconFile { get; private set; }

    public bool HasFlagFile { get; private set; }

    public string FlagFile { get; private set; }

    public bool HasComments { get; private set; }

    public string CommentsFile { get; private set; }

    public bool HasUemFiles { get; private set; }

    public bool HasUemRegistry { get; private set; }

    public bool HasUem => this.HasUemFiles || this.HasUemRegistry;

    /// <summary>
    /// Both this and PredefinedZips return fresh copies, so callers can't change the internal
    /// lists.
    /// </summary>
    public List<string> UemZips => new List<string>((IEnumerable<string>) this.uemZips);

    public List<string> PredefinedZips => new List<string>((IEnumerable<string>) this.predefinedZips);

    /// <summary>
    /// Flag and comments files don't count here, even though AllRelations includes them.
    /// </summary>
    public bool HasAnythingInteresting => this.HasPredefinedSettings || this.HasIcon || this.HasUem;

    public List<string> AllRelations
    {
      get
      {
        // The list holds predefined zips, then icon, flag file and comments file, then UEM zips;
        // only files found to exist are added.
        List<string> allRelations = new List<string>();
        allRelations.AddRange((IEnumerable<string>) this.PredefinedZips);
        if (this.HasIcon)
          allRelations.Add(this.IconFile);
        if (this.HasFlagFile)
          allRelations.Add(this.FlagFile);
        if (this.HasComments)
          allRelations.Add(this.CommentsFile);
        allRelations.AddRange((IEnumerable<string>) this.uemZips);
        return allRelations;
      }
    }

    public FlexConfigRelatedFileInfo(string configFileName)
    {
      this.configFileName = configFileName;
      try
      {
        // For "C:\p\app.ini" this gives "C:\p\app.ico" and later "C:\p\app.comments", while the
        // flag file appends to the full name: "C:\p\app.ini.flag".
        this.IconFile = Path.ChangeExtension(configFileName, ".ico");
        this.HasIcon = File.Exists(this.IconFile);
        this.FlagFile = configFileName + ".flag";
        this.HasFlagFile = File.Exists(this.FlagFile);
        this.CommentsFile = Path.ChangeExtension(configFileName, ".comments");
        this.HasComments = File.Exists(this.CommentsFile);
        this.CheckBasedOnFlexConfigContents();
        // This must follow CheckBasedOnFlexConfigContents, because that call is what fills
        // predefinedZips.
        this.HasPredefinedSettings = this.predefinedZips.Count > 0;
      }
      catch
      {
      }
    }

    private void CheckBasedOnFlexConfigContents()
    {
      IniFile iniFile = new IniFile(this.configFileName, (List<string>) null);
      if (!string.IsNullOrEmpty(iniFile.UemSettings))
      {
        try
        {
          // With no resolver set, external resources referenced by the XML are not fetched during
          // loading.
          XmlDocument xmlDocument = new XmlDocument()
          {
            XmlResolver = (XmlResolver) null
          };
          xmlDocument.LoadXml(iniFile.UemSettings);
          string directoryName = Path.GetDirectoryName(this.configFileName);
          foreach (XmlNode selectNode in xmlDocument.SelectNodes("/userEnvironmentSettings/setting[@type='import'][@archive][@subType='file' or @subType='reg']"))
          {
            // Only the archive's file name is kept and rejoined to the config's directory, so an
            // archive of "X:\old\a.zip" is looked for as "C:\p\a.zip".
            string path = Path.Combine(directoryName, Path.GetFileName(selectNode.Attributes["archive"].Value));
            if (File.Exists(path))
            {
              // The XPath only matches 'file' or 'reg', so anything other than 'file' here is
              // 'reg'.
              if (selectNode.Attributes["subType"].Value == "file")
                this.HasUemFiles = true;
              else
                this.HasUemRegistry = true;
              this.uemZips.Add(path);
            }
          }
        }
        catch
        {
        }
      }
      
      if (!string.IsNullOrEmpty(iniFile.PredefinedSettings))
      {
        try
        {
          XmlDocument xmlDocument = new XmlDocument()
          {
            XmlResolver = (XmlResolver) null
          };
          xmlDocument.LoadXml(iniFile.PredefinedSettings);

          foreach (XmlElement selectNode in xmlDocument.SelectNodes("/predefined/setting"))
          {
            int fileIndex;
            // i2 is read only when i parses, so a setting with i="3" and i2="5" checks archives 3
            // and 5. Repeated indices add the same path again.
            if (int.TryParse(selectNode.GetAttribute("i"), out fileIndex))
            {
              this.TryAddPredefinedZip(fileIndex);

              if (int.TryParse(selectNode.GetAttribute("i2"), out fileIndex))
              {
                this.TryAddPredefinedZip(fileIndex);
              }
            }
          }
        }
        catch
        {
          // Malformed, don't care
        }

      } else {
        // Without predefined-settings XML, only the plain index-0 archive is checked.
        this.TryAddPredefinedZip(0);
      }
    }

    private string BuildPredefinedFileName(int fileIndex)
    {
      // ChangeExtension with null strips the extension, so index 0 gives "C:\p\app.zip" and index
      // 3 gives "C:\p\app-UEM-PD-#3.zip".
      if (fileIndex == 0)
        return string.Format("{0}.zip", (object) Path.ChangeExtension(this.configFileName, (string)null));
      return string.Format("{0}-UEM-PD-#{1}.zip", (object) Path.ChangeExtension(this.configFileName, (string)null), (object) fileIndex);
    }

    private void TryAddPredefinedZip(int index)
    {
      try
      {
        string predefinedZip = this.BuildPredefinedFileName(index);
        if (File.Exists(predefinedZip))
          this.predefinedZips.Add(predefinedZip);
      }
      catch
      {
      }
    }
  }
}

/*
 * Holds plain property bags for archive, profile and configuration tags, and the locator named by
 * the XML settings in the Settings class. The locator checks each node it is given so that
 * labelled and unlabelled elements are not mixed. It keeps that tracking in static fields, shared
 * by all instances for the life of the process. It also opens the XML configuration file from the
 * configuration directory.
 */
namespace Dorbefen.FlexProfiles.Support;

using System;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Resources;
using System.Windows.Forms;

using SelfSupport.Model;
using Properties;

internal class ArchiveTag
{
	public string BackupArchive
	{
		get;
		set;
	}

	public int BackupArchiveOffset
	{
		get;
		set;
	}

	public string ProfileArchive
	{
		get;
		set;
	}

	public int ProfileArchiveOffset
	{
		get;
		set;
	}

	public string UserName
	{
		get;
		set;
	}
}

internal class ProfileTag
{
	public string ProfileArchiveBackupPath
	{
		get;
		set;
	}

	public int ProfileArchiveBackupOffset
	{
		get;
		set;
	}

	public string Label
	{
		get;
		set;
	}

	public string LogPath
	{
		get;
		set;
	}

	public int LogOffset
	{
		get;
		set;
	}

	public string ProfileArchivePath
	{
		get;
		set;
	}

	public int ProfileArchiveOffset
	{
		get;
		set;
	}

	public string UserName
	{
		get;
		set;
	}
}

internal class ConfigTag
{
	public string Config
	{
		get;
		set;
	}

	public int ConfigOffset
	{
		get;
		set;
	}

	public string Ico
	{
		get;
		set;
	}

	public bool IsOsSpecific
	{
		get;
		set;
	}

	public string Title
	{
		get;
		set;
	}
}

internal class XmlSettingsLocator : System.Configuration.IXmlSettingsLocator
{
	/// <summary>
	/// Undefined until the first node is seen; that node fixes the mode.
	/// </summary>
	private enum OperationMode { Undefined, Unlabelled, Labelled };

	private const string ATTRIBUTE_LABEL = "label";
	private const string FILE_SETTINGS = "Dorbefen Flex+ Helpdesk Support Tool.xml";
	private const string ERROR_MIXED_LABELS = "Invalid configuration. It is not allowed to mix labelled and unlabelled configuration elements.";

	private static OperationMode Mode = OperationMode.Undefined;
	private static int EmptyLabelCount;
	private static int NonEmptyLabelCount;

	public bool MoveTo(System.Xml.XPath.XPathNavigator node)
	{
		// Returns true with the navigator moved onto the label attribute, false when the node has
		// none. In Labelled mode an empty label is allowed only until a non-empty one is counted,
		// and a node without a label throws once any non-empty label exists. In Unlabelled mode
		// any non-empty label throws. So label="a" then label="" throws, while label="" then
		// label="a" does not.
		if (node.MoveToAttribute(ATTRIBUTE_LABEL, string.Empty))
		{
			// <setting ... label="...">
			if (Mode == OperationMode.Undefined)
			{
				Mode = OperationMode.Labelled;
			}

			var label = (node.Value ?? string.Empty).Trim();
			if (Mode == OperationMode.Unlabelled)
			{
				if (!string.IsNullOrEmpty(label))
				{
					throw new System.InvalidOperationException(ERROR_MIXED_LABELS);
				}

				EmptyLabelCount++;
			}
			else if (string.IsNullOrEmpty(label))
			{
				if (NonEmptyLabelCount != 0)
				{
					throw new System.InvalidOperationException(ERROR_MIXED_LABELS);
				}

				EmptyLabelCount++;
			}
			else
			{
				NonEmptyLabelCount++;
			}

			return true;
		}

		// <setting ...>
		if (Mode == OperationMode.Undefined)
		{
			Mode = OperationMode.Unlabelled;
		}

		if (Mode != OperationMode.Labelled || NonEmptyLabelCount == 0)
		{
			return false;
		}

		throw new System.InvalidOperationException(ERROR_MIXED_LABELS);
	}

	private static string ConfigFile
	{
		get
		{
			// Precedence: the configfile command-line value, then the managed registry value, then
			// the built-in file name.
			var configFile = Settings.Default.ConfigFile;
			if (string.IsNullOrEmpty(configFile))
			{
				configFile = Settings.Default.ConfigFileManaged;
			}

			if (string.IsNullOrEmpty(configFile))
			{
				configFile = FILE_SETTINGS;
			}

			return configFile;
		}
	}

	public System.Xml.XmlReader Read(System.Configuration.XmlSettingScope scope)
	{
		var configPath = MainForm.ConfigPath;

		// Check that the configuration directory has been specified - UNC path or fail with an error message
		if (!Directory.Exists(configPath))
		{
			throw new InvalidOperationException("The Renvivan DEM configuration share does not exist or is not accessible.\n\nPlease contact your system administrator.");
		}

		// If ConfigFile is an absolute path, Path.Combine returns it unchanged, and configPath
		// only has to exist.
		var configFileName = Path.Combine(configPath, ConfigFile);

		// Check that the configuration file exists in the specified location - fail with an error message if not found
		if (!File.Exists(configFileName))
		{
			// If this reaches Program.ReportErrorAndExit as the examined exception, its text is
			// shown alone, without the generic sentence.
			throw new InvalidOperationException("The configuration file for the Renvivan DEM Helpdesk Support Tool does not exist or is not accessible.\n\nPlease contact your system administrator.");
		}

		return System.Xml.XmlReader.Create(configFileName);
	}
}

/*
 * Base for global configuration forms that keep one Config.xml in a given folder. LoadXml reads
 * the file, or a deactivated default when it cannot be read, and exposes its setting element to
 * derived classes through SetAttribute. SaveXml writes the document, records the change in the
 * changelog and, when enabled, a file version. The conditions element is shared between load and
 * save and is always reattached after saving. AddTabs moves the form's controls onto a navigator
 * page and, on each Shown, decides whether a version history or changelog page is kept. LoadXml
 * must run before SetAttribute or SaveXml, since setting and conditions are null until then.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Base of the global configuration dialogs of application blocking and privilege elevation:
    /// one Config.xml in the feature's Global folder, holding a setting element and its
    /// conditions, and the file's version history or changelog on a second page.
    /// </summary>
    public class GlobalConfigBase : KryptonForm
    {
        private const string ConfigFileName = "Config.xml";

        private readonly string folder;
        /// <summary>
        /// A null XmlResolver keeps loading from resolving external resources.
        /// </summary>
        private readonly XmlDocument xml = new XmlDocument { XmlResolver = null };
        private XmlElement conditions;
        private ConditionsControl conditionsControl;
        private ChangeTracker changeTracker;

        private KryptonNavigator navigator;
        private KryptonPage pageVersionHistory;
        private ListView listView;
        private KryptonButton btnRestoreVersion;
        private KryptonButton btnCompareVersion;
        private KryptonButton btnDeleteVersion;
        private readonly VersionHistoryList versionHistory = new VersionHistoryList();
        private string version1;
        private string version2;
        /// <summary>
        /// One-shot request from SelectVersionHistory, cleared once applied.
        /// </summary>
        private bool selectVersionHistory;
        /// <summary>
        /// HandleVersionHistory runs on every Shown, including the repeat after a restore, so the
        /// handlers are attached only once.
        /// </summary>
        private bool historyHandlersAdded;

        protected XmlElement setting;

        public bool DisableSave { get; set; }

        protected GlobalConfigBase(string folder)
        {
            this.folder = folder;
        }

        private string FileName => Path.Combine(folder, ConfigFileName);

        /// <summary>
        /// The application blocking one lives in ...\ApplicationBlocking\Global.
        /// </summary>
        public static bool IsApplicationBlocking(string path)
        {
            // Looks at the parent folder's name, e.g. "...\ApplicationBlocking\Global" gives
            // "ApplicationBlocking", compared ignoring case; a path ending in a separator shifts
            // this up one level.
            return string.Equals(Path.GetFileName(Path.GetDirectoryName(path)), "ApplicationBlocking", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A feature is enabled once its global configuration is saved and not deactivated.
        /// </summary>
        public static bool IsEnabled(string path)
        {
            // A missing file, unreadable XML or a missing setting element all give false; only
            // disabled="1" counts as deactivated, so an absent attribute or disabled="0" means
            // enabled.
            try
            {
                var document = new XmlDocument { XmlResolver = null };
                document.Load(Path.Combine(path, ConfigFileName));
                return document.SelectSingleNode("/userEnvironmentSettings/setting") is XmlElement element && element.GetAttribute("disabled") != "1";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the version history page first, with these versions selected.
        /// </summary>
        public void SelectVersionHistory(string version1, string version2)
        {
            // Applied in HandleVersionHistory only when a history page exists.
            this.version1 = version1;
            this.version2 = version2;
            selectVersionHistory = true;
        }

        /// <summary>
        /// Reads Config.xml and hands its conditions to the control. Without the file the feature
        /// starts deactivated.
        /// </summary>
        protected void LoadXml(ConditionsControl conditionsControl)
        {
            this.conditionsControl = conditionsControl;
            try
            {
                // Any load failure, including a malformed existing file, falls back to the
                // deactivated default, which a later save writes over the file.
                xml.Load(FileName);
            }
            catch
            {
                xml.LoadXml("<userEnvironmentSettings><setting type='globalConfig' disabled='1' /></userEnvironmentSettings>");
            }

            setting = xml.SelectSingleNode("/userEnvironmentSettings/setting") as XmlElement;
            conditions = xml.SelectSingleNode("/userEnvironmentSettings/conditions") as XmlElement;
            // A created conditions element goes first so it precedes setting, the same place
            // SaveXml reattaches it.
            if (conditions == null)
            {
                conditions = xml.CreateElement("conditions");
                xml.DocumentElement.InsertBefore(conditions, xml.DocumentElement.FirstChild);
            }
            conditionsControl.SetConditions(conditions);
        }

        protected void SetAttribute(string name, string value)
        {
            // Whitespace-only values become empty, and empty values remove the attribute instead
            // of writing it.
            value = value.Trim();
            if (value.Length > 0)
            {
                setting.SetAttribute(name, value);
            }
            else
            {
                setting.RemoveAttribute(name);
            }
        }

        protected void SetAttribute(string name, bool value)
        {
            // True becomes "1" and false removes the attribute, so an absent attribute reads as
            // false.
            SetAttribute(name, value ? "1" : string.Empty);
        }

        /// <summary>
        /// Writes the conditions and the file; the changelog tells when the feature was activated
        /// or deactivated. Returns false, after saying why, when nothing was written.
        /// </summary>
        protected bool SaveXml(ConditionsControl conditionsControl, bool enabledOnOpen, bool enabledNow)
        {
            // Conditions are rebuilt only when the control reports changes; otherwise the loaded
            // element is written as it is.
            if (conditionsControl.IsDirty)
            {
                if (conditionsControl.HasUnknownContent)
                {
                    MessageBox.Show("Conditions are invalid. The configuration is not saved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                XmlElement newConditions = conditionsControl.HasConditions ? conditionsControl.GetConditions() : null;
                // A null result while conditions exist aborts before the document is touched.
                if (conditionsControl.HasConditions && newConditions == null)
                {
                    return false;
                }
                // XmlElement.RemoveAll drops attributes as well as children; new children are
                // imported because they belong to another document.
                conditions.RemoveAll();
                if (newConditions != null)
                {
                    foreach (XmlNode condition in newConditions.ChildNodes)
                    {
                        conditions.AppendChild(xml.ImportNode(condition, true));
                    }
                }
            }

            // Empty conditions are not written.
            if (conditions.ChildNodes.Count == 0 && conditions.ParentNode != null)
            {
                conditions.ParentNode.RemoveChild(conditions);
            }

            try
            {
                // Checked before writing so the changelog can tell a created file from a changed
                // one and the version creator knows whether a file existed.
                bool exists = File.Exists(FileName);
                var versionCreator = MainForm.Settings.VersionHistory ? new FileVersionCreator(MainForm.Settings.RootPath, FileName, MainForm.Settings.MaxVersions, exists) : null;

                Directory.CreateDirectory(folder);
                Utilities.SaveWithUtf8BOM(xml, FileName);

                // A new file logs Created whatever the flags; an existing file opened enabled and
                // saved disabled logs Disabled, and equal flags log Updated.
                Changelog.LogChange(FileName, !exists ? Changelog.ChangeEvent.Created
                    : enabledOnOpen == enabledNow ? Changelog.ChangeEvent.Updated
                    : enabledNow ? Changelog.ChangeEvent.Enabled : Changelog.ChangeEvent.Disabled);
                versionCreator?.CreateVersion();
                conditionsControl.SkipDirtyChecking();
                return true;
            }
            catch (Exception error)
            {
                // Text is the form's title, naming the configuration that failed.
                MessageBox.Show(string.Format("Error saving {0}:\r\n\r\n{1}", Text, error.Message), "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Keeps the element attached for a later load or save.
                if (conditions.ParentNode == null)
                {
                    xml.DocumentElement.InsertBefore(conditions, xml.DocumentElement.FirstChild);
                }
            }
        }

        /// <summary>
        /// Puts the form's content on a "Settings" page and adds the page with the file's
        /// version history or changelog; restoring a version is only offered without unsaved
        /// changes.
        /// </summary>
        protected void AddTabs(ChangeTracker changeTracker)
        {
            this.changeTracker = changeTracker;

            var pageSettings = new KryptonPage { Text = "Settings", Name = "pageSettings" };
            // A snapshot is taken because removing controls while enumerating Controls would
            // change the collection.
            foreach (Control control in Controls.Cast<Control>().ToArray())
            {
                Controls.Remove(control);
                pageSettings.Controls.Add(control);
            }

            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, Name = "listView" };
            btnRestoreVersion = new KryptonButton { Text = "&Restore", Name = "btnRestoreVersion" };
            btnCompareVersion = new KryptonButton { Text = "&Compare", Name = "btnCompareVersion" };
            btnDeleteVersion = new KryptonButton { Text = "&Delete", Name = "btnDeleteVersion" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // Right-to-left flow places the first-added control rightmost, so the buttons read
            // Restore, Compare, Delete from left to right.
            buttons.Controls.AddRange(new Control[] { btnDeleteVersion, btnCompareVersion, btnRestoreVersion });
            pageVersionHistory = new KryptonPage { Text = "Version History", Name = "pageVersionHistory" };
            pageVersionHistory.Controls.Add(listView);
            pageVersionHistory.Controls.Add(buttons);

            navigator = new KryptonNavigator { Dock = DockStyle.Fill, Name = "navigator" };
            navigator.Pages.Add(pageSettings);
            navigator.Pages.Add(pageVersionHistory);
            Controls.Add(navigator);

            // Built at display time so the list reflects the file as it is then; a restore raises
            // Shown again to rebuild it.
            Shown += (_, __) => HandleVersionHistory();
        }

        private void HandleVersionHistory()
        {
            bool historyAvailable = false;
            if (File.Exists(FileName))
            {
                // Version history takes precedence over the changelog, and its page is kept
                // whenever the file exists.
                if (MainForm.Settings.VersionHistory)
                {
                    historyAvailable = true;
                    versionHistory.InitializeForVersionHistory(MainForm.Settings.RootPath, MainForm.Settings.MaxVersions, HistoryType.VersionHistory,
                        listView, btnRestoreVersion, btnCompareVersion, btnDeleteVersion,
                        new ColumnHeader { Text = "Version", Width = 60 }, new ColumnHeader { Text = "Date", Width = 90 },
                        new ColumnHeader { Text = "Time", Width = 80 }, new ColumnHeader { Text = "User", Width = 200 });
                    versionHistory.IsReadOnly = DisableSave;
                    if (!historyHandlersAdded)
                    {
                        historyHandlersAdded = true;
                        // The event is static and shared by every list, so the sender check limits
                        // this handler to this form's list.
                        VersionHistoryList.RestoreButtonStateEventHandler += (sender, e) =>
                        {
                            if (sender == (object)versionHistory)
                            {
                                // Restore is offered only when neither the settings nor the
                                // conditions have unsaved changes.
                                e.enableRestore = !changeTracker.IsDirty() && !conditionsControl.IsDirty;
                            }
                        };
                        // The restored file is read again, and the list shown again, through the
                        // dialog's Shown handling.
                        versionHistory.VersionHistoryPostRestoreEventHandler += (_, __) => OnShown(EventArgs.Empty);
                    }
                    versionHistory.Render(FileName);
                }
                else if (MainForm.Settings.ChangelogToDisk)
                {
                    var changelog = new Changelog(FileName);
                    // The page is kept only when the changelog has entries; its buttons are hidden
                    // because a changelog has no versions to restore, compare or delete.
                    if (historyAvailable = changelog.HasData)
                    {
                        versionHistory.InitializeForChangelog(listView,
                            new ColumnHeader { Text = "Date", Width = 90 }, new ColumnHeader { Text = "Time", Width = 80 },
                            new ColumnHeader { Text = "Change", Width = 150 }, new ColumnHeader { Text = "User", Width = 200 });
                        changelog.Render(listView);
                        pageVersionHistory.Text = "Changelog";
                        btnRestoreVersion.Visible = btnCompareVersion.Visible = btnDeleteVersion.Visible = false;
                    }
                }
            }

            // The page is also removed when the file does not exist yet.
            if (!historyAvailable)
            {
                navigator.Pages.Remove(pageVersionHistory);
            }
            else if (selectVersionHistory)
            {
                // Cleared so the repeated Shown after a restore does not select the page again.
                selectVersionHistory = false;
                navigator.SelectedPage = pageVersionHistory;
                versionHistory.SelectVersions(version1, version2);
            }
        }
    }
}

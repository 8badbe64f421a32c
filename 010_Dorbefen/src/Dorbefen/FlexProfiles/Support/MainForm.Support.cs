using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.SelfSupport.Model;
using Dorbefen.FlexProfiles.Support.Properties;

namespace Dorbefen.FlexProfiles.Support
{
    /// <summary>
    /// Main window: finds a user's profile archives (titled by the Flex config files), their
    /// backups and the user's logs on the shares the configuration names, and opens them.
    /// </summary>
    class MainForm : KryptonForm
    {
        private const string Caption = "Renvivan Dynamic Environment Manager Helpdesk Support Tool";
        private const string AllLabels = "(All labels)";

        /// <summary>
        /// Config tags by config name relative to the configuration share, without extension.
        /// </summary>
        private readonly Dictionary<string, ConfigTag> configs = new Dictionary<string, ConfigTag>(StringComparer.OrdinalIgnoreCase);

        private KryptonTextBox textUserName;
        private KryptonComboBox comboLabel;
        private KryptonButton btnFind;
        private ListView listProfiles;
        private ListView listArchives;
        private ListView listBackups;
        private KryptonButton btnEditArchive;
        private KryptonButton btnExplore;
        private KryptonDropButton btnViewLog;
        private KryptonContextMenuItems logItems;
        private KryptonButton btnClose;

        /// <summary>
        /// The configuration share: the /flexconfig command-line value, then the managed (policy)
        /// FlexConfig registry value, then the user's own.
        /// </summary>
        public static string ConfigPath
        {
            get
            {
                var configPath = Settings.Default.ProfileConfigurationPath;
                if (string.IsNullOrEmpty(configPath))
                {
                    configPath = Settings.Default.ProfileConfigurationPathManaged;
                }

                if (string.IsNullOrEmpty(configPath))
                {
                    configPath = Settings.Default.ProfileConfigurationPathUnmanaged;
                }

                return configPath;
            }
        }

        /// <summary>
        /// A byte count in whole KB, rounded up as the shell shows file sizes: 7000 gives "7 KB".
        /// </summary>
        public static string GetStringFromKBSize(long size)
        {
            return string.Format("{0:N0} KB", (size + 1023) / 1024);
        }

        public MainForm()
        {
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);

            // Reading the paths here stops the start with its message when the configuration is
            // missing or invalid.
            var settings = Settings.Default;
            var labels = settings.ProfileArchivePath.Values.OfType<string>().Where(label => label.Length > 0).Distinct().OrderBy(label => label).ToArray();
            if (labels.Length > 0 && !settings.DisallowAllLabelsManaged)
            {
                comboLabel.Items.Add(AllLabels);
            }

            comboLabel.Items.AddRange(labels);
            comboLabel.Visible = labels.Length > 0;
            if (comboLabel.Visible)
            {
                comboLabel.SelectedIndex = 0;
            }

            btnEditArchive.Visible = settings.AllowEditArchiveManaged && FlexZip.CanZip;
            btnExplore.Visible = settings.AllowExploreManaged;
            listArchives.MultiSelect = settings.AllowMultiSelectManaged;
            LoadConfigs(ConfigPath);
        }

        private ProfileTag SelectedProfile
        {
            get { return listProfiles.SelectedItems.Count == 1 ? (ProfileTag)listProfiles.SelectedItems[0].Tag : null; }
        }

        private static int OffsetOf(string folder)
        {
            return folder.TrimEnd('\\', '/').Length + 1;
        }

        private void LoadConfigs(string configPath)
        {
            foreach (var file in PathHelper.GetMatchingFiles(Path.Combine(configPath, "*.ini"), true, null))
            {
                var flexConfig = new FlexConfigurationFile(file);
                var tag = new ConfigTag { Config = file, ConfigOffset = OffsetOf(configPath), Ico = Path.ChangeExtension(file, ".ico"), IsOsSpecific = flexConfig.IsOsSpecific, Title = flexConfig.Title };
                configs[Path.ChangeExtension(file.Substring(tag.ConfigOffset), null)] = tag;
                if (PathHelper.FileExists(tag.Ico))
                {
                    try
                    {
                        listArchives.SmallImageList.Images.Add(tag.Ico, new Icon(tag.Ico));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The config of an archive name; an OS-specific config also owns "Name-suffix".
        /// </summary>
        private ConfigTag FindConfig(string name)
        {
            ConfigTag tag;
            if (configs.TryGetValue(name, out tag))
            {
                return tag;
            }

            var suffix = name.LastIndexOf('-');
            return suffix > 0 && configs.TryGetValue(name.Substring(0, suffix), out tag) && tag.IsOsSpecific ? tag : null;
        }

        /// <summary>
        /// The first path of the label (all paths when unlabelled), for the user.
        /// </summary>
        private static string ResolvePath(Hashtable paths, string label, string userName)
        {
            var path = paths.Cast<DictionaryEntry>().Where(entry => (entry.Value as string ?? string.Empty) == (label ?? string.Empty)).Select(entry => (string)entry.Key).FirstOrDefault();
            return path == null ? null : path.Replace(Settings.Default.UserFolderPlaceholder, userName);
        }

        /// <summary>
        /// One tag per user folder that matches the name (wildcards allowed) under the archive path.
        /// </summary>
        private static IEnumerable<ProfileTag> FindProfiles(string archivePath, string label, string userName)
        {
            var placeholder = Settings.Default.UserFolderPlaceholder;
            var parts = PathHelper.SplitPath(archivePath);
            var index = Array.FindIndex(parts, part => part.Contains(placeholder));
            if (index < 0)
            {
                yield break;
            }

            var fixedPart = parts[index].Split(new[] { placeholder }, StringSplitOptions.None);
            var userFolders = PathHelper.CombinePath(parts.Take(index + 1).ToArray()).Replace(placeholder, userName);
            foreach (var userFolder in PathHelper.GetMatchingFolders(userFolders))
            {
                var folderName = Path.GetFileName(userFolder);
                var user = folderName.Substring(fixedPart[0].Length, folderName.Length - fixedPart[0].Length - fixedPart[1].Length);
                var tag = new ProfileTag { UserName = user, Label = label };
                tag.ProfileArchivePath = PathHelper.CombinePath(new[] { userFolder }.Concat(parts.Skip(index + 1)).ToArray());
                tag.ProfileArchiveOffset = OffsetOf(tag.ProfileArchivePath);
                tag.ProfileArchiveBackupPath = ResolvePath(Settings.Default.ProfileArchiveBackupPath, label, user);
                tag.ProfileArchiveBackupOffset = tag.ProfileArchiveBackupPath == null ? 0 : OffsetOf(tag.ProfileArchiveBackupPath);
                tag.LogPath = ResolvePath(Settings.Default.LogFilePath, label, user);
                tag.LogOffset = tag.LogPath == null ? 0 : OffsetOf(Path.GetDirectoryName(tag.LogPath));
                yield return tag;
            }
        }

        /// <summary>
        /// Backups are stored as "Name yyyy-MM-dd HHmmss.zip" in the backup folder.
        /// </summary>
        private static IEnumerable<string> GetBackups(ArchiveTag tag)
        {
            return tag.BackupArchive == null ? Enumerable.Empty<string>() : PathHelper.GetMatchingFiles(tag.BackupArchive + " ????-??-?? ??????.zip", false, null);
        }

        private static ListViewItem.ListViewSubItem SubItem(ListViewItem item, string text, object tag)
        {
            return new ListViewItem.ListViewSubItem(item, text) { Tag = tag };
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            var userName = textUserName.Text.Trim();
            if (userName.Length == 0)
            {
                return;
            }

            listProfiles.Items.Clear();
            foreach (DictionaryEntry archivePath in Settings.Default.ProfileArchivePath)
            {
                var label = archivePath.Value as string;
                if (comboLabel.Visible && !AllLabels.Equals(comboLabel.SelectedItem) && !Equals(label, comboLabel.SelectedItem))
                {
                    continue;
                }

                foreach (var tag in FindProfiles((string)archivePath.Key, label, userName))
                {
                    listProfiles.Items.Add(new ListViewItem(new[] { tag.UserName, tag.Label, tag.ProfileArchivePath }) { Tag = tag });
                }
            }

            if (listProfiles.Items.Count == 0)
            {
                ShowProfile(null);
                MessageBox.Show(string.Format("No profile archive folder found for user '{0}'.", userName), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                listProfiles.Items[0].Selected = true;
            }
        }

        private void ShowProfile(ProfileTag profile)
        {
            listArchives.BeginUpdate();
            listArchives.Items.Clear();
            logItems.Items.Clear();
            if (profile != null)
            {
                foreach (var archive in PathHelper.GetMatchingFiles(Path.Combine(profile.ProfileArchivePath, "*.zip"), true, null))
                {
                    var name = Path.ChangeExtension(archive.Substring(profile.ProfileArchiveOffset), null);
                    var tag = new ArchiveTag { UserName = profile.UserName, ProfileArchive = archive, ProfileArchiveOffset = profile.ProfileArchiveOffset };
                    if (profile.ProfileArchiveBackupPath != null)
                    {
                        tag.BackupArchive = Path.Combine(profile.ProfileArchiveBackupPath, name);
                        tag.BackupArchiveOffset = profile.ProfileArchiveBackupOffset;
                    }

                    var config = FindConfig(name);
                    var file = new FileInfo(archive);
                    var backups = GetBackups(tag).Count();
                    var item = new ListViewItem(name) { Tag = tag, ImageKey = config == null ? null : config.Ico };
                    item.SubItems.Add(config == null ? string.Empty : config.Title);
                    item.SubItems.Add(SubItem(item, GetStringFromKBSize(file.Length), file.Length));
                    item.SubItems.Add(SubItem(item, file.LastWriteTime.ToString("g"), file.LastWriteTime));
                    item.SubItems.Add(SubItem(item, backups.ToString(), backups));
                    listArchives.Items.Add(item);
                }

                // The user's logs under every label found, to switch between them in the viewer.
                foreach (ListViewItem item in listProfiles.Items)
                {
                    var tag = (ProfileTag)item.Tag;
                    if (tag.UserName == profile.UserName && tag.LogPath != null)
                    {
                        foreach (var log in PathHelper.GetMatchingFiles(tag.LogPath, false, null))
                        {
                            var text = string.Format("{0} ({1})", log.Substring(tag.LogOffset), GetStringFromKBSize(new FileInfo(log).Length));
                            text = string.IsNullOrEmpty(tag.Label) ? text : tag.Label + ": " + text;
                            logItems.Items.Add(new KryptonContextMenuItem(text.Replace("&", "&&"), OnViewLogItemClick) { Tag = log });
                        }
                    }
                }
            }

            listArchives.EndUpdate();
            listArchives_SelectedIndexChanged(null, null);
            btnExplore.Enabled = profile != null;
            btnViewLog.Enabled = logItems.Items.Count > 0;
        }

        private void listProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowProfile(SelectedProfile);
        }

        private void listArchives_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBackups.Items.Clear();
            if (listArchives.SelectedItems.Count == 1)
            {
                var tag = (ArchiveTag)listArchives.SelectedItems[0].Tag;
                foreach (var backup in GetBackups(tag))
                {
                    var file = new FileInfo(backup);
                    var item = new ListViewItem(backup.Substring(tag.BackupArchiveOffset));
                    item.SubItems.Add(SubItem(item, GetStringFromKBSize(file.Length), file.Length));
                    item.SubItems.Add(SubItem(item, file.LastWriteTime.ToString("g"), file.LastWriteTime));
                    listBackups.Items.Add(item);
                }
            }

            btnEditArchive.Enabled = listArchives.SelectedItems.Count > 0;
        }

        private void listArchives_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            var sorter = listArchives.ListViewItemSorter as ColumnComparer;
            if (sorter != null && sorter.Column == e.Column)
            {
                sorter.Sorting = sorter.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                listArchives.Sort();
            }
            else if (e.Column == 0)
            {
                listArchives.ListViewItemSorter = new ColumnTextComparer(0, SortOrder.Ascending, ConfigNameComparer.Compare);
            }
            else if (e.Column == 1)
            {
                listArchives.ListViewItemSorter = new ColumnTextComparer(1, SortOrder.Ascending, StringComparer.CurrentCultureIgnoreCase);
            }
            else
            {
                listArchives.ListViewItemSorter = new ColumnTagComparer(e.Column, SortOrder.Ascending, Comparer.Default);
            }
        }

        private void OnViewLogItemClick(object sender, EventArgs e)
        {
            var item = (KryptonContextMenuItem)sender;
            using (var viewer = new LogViewer(SelectedProfile.UserName, item.Text, (string)item.Tag, Settings.Default.AllowForcedDebugLoggingManaged))
            {
                viewer.SetLogFiles(logItems.Items);
                viewer.ShowDialog(this);
            }
        }

        /// <summary>
        /// Unzips each selected archive to a temporary folder through the FlexEngine, lets the
        /// helpdesk edit the files there, and zips them back on OK.
        /// </summary>
        private void btnEditArchive_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listArchives.SelectedItems)
            {
                var tag = (ArchiveTag)item.Tag;
                var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                var logFile = folder + ".log";
                try
                {
                    if (FlexZip.UnZip(folder, tag.ProfileArchive, logFile)
                        && MessageBox.Show(string.Format("The profile archive '{0}' of user {1} has been extracted to:\n\n{2}\n\nEdit the files there, then click OK to store them in the archive, or Cancel to discard the changes.", tag.ProfileArchive.Substring(tag.ProfileArchiveOffset), tag.UserName, folder), Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        FlexZip.Zip(folder, tag.ProfileArchive, logFile, true);
                    }
                }
                finally
                {
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }

            ShowProfile(SelectedProfile);
        }

        /// <summary>
        /// Opens the user's profile archive folder in a file browser window.
        /// </summary>
        private void btnExplore_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Explore - " + SelectedProfile.UserName, InitialDirectory = SelectedProfile.ProfileArchivePath, Filter = "All files (*.*)|*.*" })
            {
                dialog.ShowDialog(this);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The About item goes into the window's system menu, which only Windows has.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                AboutBox.AddMenuItem(Handle);
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            AboutBox.ProcessMessage(m);
        }

        private void InitializeComponent()
        {
            var labelUserName = new KryptonLabel { Text = "&User name:", Location = new Point(8, 9), Size = new Size(72, 20) };
            textUserName = new KryptonTextBox { Location = new Point(84, 8), Size = new Size(200, 20), TabIndex = 1 };
            comboLabel = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(292, 7), Size = new Size(140, 21), TabIndex = 2 };
            btnFind = new KryptonButton { Text = "&Find", Location = new Point(440, 6), Size = new Size(90, 25), TabIndex = 3 };
            btnFind.Click += btnFind_Click;
            var topPanel = new KryptonPanel { Dock = DockStyle.Top, Size = new Size(790, 38) };
            topPanel.Controls.AddRange(new Control[] { labelUserName, textUserName, comboLabel, btnFind });

            listProfiles = NewList(DockStyle.Top, 4, "User", 120, "Label", 100, "Profile archive path", 500);
            listProfiles.Height = 90;
            listProfiles.MultiSelect = false;
            listProfiles.Sorting = SortOrder.Ascending;
            listProfiles.SelectedIndexChanged += listProfiles_SelectedIndexChanged;

            listArchives = NewList(DockStyle.Fill, 5, "Profile archive", 260, "Title", 200, "Size", 80, "Last modified", 130, "Backups", 60);
            listArchives.SmallImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            listArchives.ListViewItemSorter = new ColumnTextComparer(0, SortOrder.Ascending, ConfigNameComparer.Compare);
            listArchives.SelectedIndexChanged += listArchives_SelectedIndexChanged;
            listArchives.ColumnClick += listArchives_ColumnClick;

            listBackups = NewList(DockStyle.Bottom, 6, "Profile archive backup", 390, "Size", 80, "Last modified", 130);
            listBackups.Height = 110;

            btnEditArchive = new KryptonButton { Text = "&Edit archive...", Location = new Point(8, 6), Size = new Size(110, 25), TabIndex = 7, Enabled = false };
            btnEditArchive.Click += btnEditArchive_Click;
            btnExplore = new KryptonButton { Text = "E&xplore...", Location = new Point(124, 6), Size = new Size(90, 25), TabIndex = 8, Enabled = false };
            btnExplore.Click += btnExplore_Click;
            logItems = new KryptonContextMenuItems();
            var logMenu = new KryptonContextMenu();
            logMenu.Items.Add(logItems);
            btnViewLog = new KryptonDropButton { Text = "View &Log", Splitter = false, KryptonContextMenu = logMenu, Location = new Point(220, 6), Size = new Size(90, 25), TabIndex = 9, Enabled = false };
            btnClose = new KryptonButton { Text = "&Close", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(692, 6), Size = new Size(90, 25), TabIndex = 10 };
            btnClose.Click += (sender, e) => Close();
            var bottomPanel = new KryptonPanel { Dock = DockStyle.Bottom, Size = new Size(790, 38) };
            bottomPanel.Controls.AddRange(new Control[] { btnEditArchive, btnExplore, btnViewLog, btnClose });

            // Docking runs from the last control added, so the filling list comes first.
            Controls.AddRange(new Control[] { listArchives, listBackups, bottomPanel, listProfiles, topPanel });
            AcceptButton = btnFind;
            CancelButton = btnClose;
            ClientSize = new Size(790, 520);
            MinimumSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterScreen;
            Name = "MainForm";
            Text = Caption;
        }

        private static ListView NewList(DockStyle dock, int tabIndex, params object[] columns)
        {
            var list = new ListView { Dock = dock, View = View.Details, FullRowSelect = true, HideSelection = false, TabIndex = tabIndex };
            for (var i = 0; i < columns.Length; i += 2)
            {
                list.Columns.Add((string)columns[i], (int)columns[i + 1]);
            }

            return list;
        }
    }
}

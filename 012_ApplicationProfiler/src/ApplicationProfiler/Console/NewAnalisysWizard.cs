/*
 * Lets the user pick an executable to analyze, with its arguments and start folder, through a
 * dialog offering three sources: a Start Menu tree, a recent-apps list and file/folder browse
 * dialogs. Every source ends by writing quoted path text into _txtPath and a folder into
 * _txtFolder. The TextChanged handler then parses that text with ReconstructPaths and enables OK
 * only for a non-blacklisted .exe. OK re-parses the text, expands environment variables, checks
 * that the file exists and stores the result in AnalyzedApplication. The Start Menu tree is filled
 * lazily, one level per expansion, using folder and file lists merged from the common and per-user
 * menus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using ApplicationProfiler.Model;
using ComponentFactory.Krypton.Toolkit;

namespace ApplicationProfiler.Console
{
	public class NewAnalisysWizard : KryptonForm
	{
		private AnalyzedApplication _application;
		private RecentApps _recentApps;
		private BlackListedApps _blackListedApps;
		private WhiteListedApps _whiteListedApps;
		/// <summary>
		/// Stays false while the form loads so the root expansion inside LoadStartMenuItems does
		/// not re-enter the lazy-fill logic in _treeView_BeforeExpand.
		/// </summary>
		private bool _initialized = false;
		private System.ComponentModel.IContainer components;
		private OpenFileDialog _openFileDialog;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private ListView _listViewRecentApps;
		private ColumnHeader columnHeader1;
		private TabPage tabPage2;
		private TreeView _treeView;
		private ImageList _imgList;
		private ErrorProvider errorProvider1;
		private KryptonManager kryptonManager1;
		private KryptonPanel kryptonPanel1;
		private KryptonButton _btnOK;
		private KryptonButton _btnCancel;
		private KryptonButton _btnBrowse;
		private KryptonLabel kryptonLabel1;
        private KryptonButton _btnBrowseFolder;
        private KryptonTextBox _txtFolder;
        private KryptonLabel kryptonLabel2;
		private FolderBrowserDialog _folderBrowserDialog;
        private KryptonTextBox _txtPath;
        private ColumnHeader columnHeader2;

		/// <summary>
		/// The two DPIHelper calls bracket InitializeComponent, one before the controls exist and
		/// one after, so keep that order.
		/// </summary>
		public NewAnalisysWizard(RecentApps r)
		{
			_recentApps = r;
			_blackListedApps = new BlackListedApps();
			_whiteListedApps = new WhiteListedApps();

			Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.DPIHelper.Configure(this);

			InitializeComponent();
            Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.DPIHelper.Initialize(this);

        }
        /// <summary>
        /// Null until button3_Click succeeds, so callers should read it only after the dialog
        /// returns OK.
        /// </summary>
        public AnalyzedApplication AnalyzedApplication
		{
			get
			{
				return _application;
			}
		}
		private void NewAnalisysWizard_Load(object sender, System.EventArgs e)
		{
			LoadRecentApps();
			LoadStartMenuItems();
			_initialized = true;
		}

		/// <summary>
		/// Walks the list from the last index down, so the last entry in _recentApps is shown
		/// first; each item's Tag keeps its RecentApp for the selection handler.
		/// </summary>
		private void LoadRecentApps()
		{
			_listViewRecentApps.Items.Clear();
			if (_recentApps.Count > 0)
			{
				for (int i = _recentApps.Count-1; i >=0; --i)
				{
					RecentApp r = _recentApps[i];
					ListViewItem item = _listViewRecentApps.Items.Add(r.FullName);
					item.Tag = r;
					item.ImageKey = ExtractIcon(r.FullName);
					item.SubItems.Add(r.CommandLineArguments);
				}
			}
		}

		/// <summary>
		/// Builds only the root and its first level; a folder gets a "dummy" child so it shows an
		/// expand arrow, and _treeView_BeforeExpand replaces it later. Any exception ends the build
		/// silently, leaving the nodes added so far.
		/// </summary>
		private void LoadStartMenuItems()
		{
			try
			{
				string sCommonStartMenu = EnvironmentInformation.FolderCommonStartMenu;
				string sStartMenu = EnvironmentInformation.FolderStartMenu;

				DirectoryInfo dirInfoRoot = new DirectoryInfo(sCommonStartMenu);
				DirectoryInfo dirInfoCrt = new DirectoryInfo(sStartMenu);

				TreeNode root = _treeView.Nodes.Add("All Programs");

				// Keyed by folder name, so a folder present in both the common and per-user menus
				// becomes one node whose Tag lists both full paths.
				Dictionary<string,List<string>> folders = new Dictionary<string,List<string>>();
				GetFolders(dirInfoRoot, ref folders);
				GetFolders(dirInfoCrt, ref folders);

				List<string> folderNames = new List<string>(folders.Keys);
				folderNames.Sort();
				foreach (string fName in folderNames)
				{
					TreeNode node = root.Nodes.Add(fName);
					node.Tag = folders[fName];
					if (folders[fName].Count > 0)
						node.Nodes.Add("dummy");
				}

				Dictionary<string,List<string>> files = new Dictionary<string,List<string>>();
				GetFiles(dirInfoRoot, ref files);
				GetFiles(dirInfoCrt, ref files);
				List<string> fileNames = new List<string>(files.Keys);
				fileNames.Sort();

				foreach(string fname in fileNames)
				{
					string fNameTemp = fname;
					string archive = files[fname][0];

					TreeNode leaf = root.Nodes.Add(fNameTemp);
					leaf.Tag = files[fname];
					leaf.ImageKey = ExtractIcon(archive);
					leaf.SelectedImageKey = ExtractIcon(archive);
				}

				// Expands the root; the _initialized guard makes BeforeExpand return without
				// rebuilding it.
				_treeView.TopNode.Expand();

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Keys each file by name without extension and lists every full path with that name,
		/// skipping .ini files and duplicate paths. Errors reading the directory leave the
		/// dictionary as it was.
		/// </summary>
		private static void GetFiles(DirectoryInfo dir, ref Dictionary<string,List<string>> files)
		{
			try
			{
				FileInfo[] fileInfos = dir.GetFiles();
				foreach(FileInfo fileInfo in fileInfos)
				{
					if (fileInfo.FullName.ToLower().EndsWith(".ini"))
						continue;
					string sFileName = Path.GetFileNameWithoutExtension(fileInfo.Name);
					if (!files.ContainsKey(sFileName))
						files[sFileName] = new List<string>();
					if (!files[sFileName].Contains(fileInfo.FullName))
						files[sFileName].Add(fileInfo.FullName);
				}
			}
			catch
			{
				//Ignore
			}
		}

		/// <summary>
		/// Same merging as GetFiles, but for immediate subdirectories keyed by directory name.
		/// </summary>
		private static void GetFolders(DirectoryInfo dir, ref Dictionary<string,List<string>> folders)
		{
			try
			{
				DirectoryInfo[] childrenDir = dir.GetDirectories();
				foreach(DirectoryInfo dirInfo in childrenDir)
				{
					if (!folders.ContainsKey(dirInfo.Name))
						folders[dirInfo.Name] = new List<string>();
					if (!folders[dirInfo.Name].Contains(dirInfo.FullName))
						folders[dirInfo.Name].Add(dirInfo.FullName);
				}
			}
			catch
			{
				//Ignore
			}
		}

		/// <summary>
		/// Replaces a node's placeholder with its real children by re-listing every directory in
		/// its Tag; folders are added before files, each group sorted by name.
		/// </summary>
		private void _treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!_initialized)
					return;
				TreeNode current = e.Node;
				if (current.Tag == null)
					return;
				current.Nodes.Clear();

				Dictionary<string,List<string>> folders = new Dictionary<string,List<string>>();
				foreach(string path in (List<string>)current.Tag)
					GetFolders(new DirectoryInfo(path), ref folders);
				List<string> folderNames = new List<string>(folders.Keys);
				folderNames.Sort();
				foreach(string name in folderNames)
				{
					TreeNode aux = current.Nodes.Add(name);
					aux.Tag = folders[name];
					if (folders[name].Count>0)
						aux.Nodes.Add("dummy");
				}
				Dictionary<string,List<string>> files = new Dictionary<string,List<string>>();
				foreach(string path in (List<string>)current.Tag)
					GetFiles(new DirectoryInfo(path), ref files);

				List<string> fileNames = new List<string>(files.Keys);
				fileNames.Sort();

				foreach(string fname in fileNames)
				{
					string fNameTemp = fname;
					string archive = files[fname][0];

					TreeNode leaf = current.Nodes.Add(fNameTemp);
					leaf.Tag = files[fname];
					leaf.ImageKey = ExtractIcon(archive);
					leaf.SelectedImageKey = ExtractIcon(archive);
				}

			}
			catch (Exception)
			{
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The image list is keyed by full path, so each path's icon is extracted once. Returns the
		/// path as the key to use, or "" if extraction throws.
		/// </summary>
		private string ExtractIcon(string path)
		{
			try
			{
				if (-1 == _imgList.Images.IndexOfKey(path))
				{
					Icon str = Icon.ExtractAssociatedIcon(path);
					if (str!=null)
						_imgList.Images.Add(path, str);
				}
			}
			catch (Exception)
			{
				return "";
			}
			return path;
		}

        /// <summary>
        /// Splits _txtPath into executable and arguments. Quoted: "\"C:\Program Files\a.exe\" -x"
        /// gives exe C:\Program Files\a.exe and args " -x", leading space kept. Unquoted: "app.exe
        /// /s" splits at the first space into app.exe and /s. The folder is always the trimmed
        /// _txtFolder text.
        /// </summary>
        private void ReconstructPaths(ref string exe, ref string args, ref string dir)
		{
            string sPath = _txtPath.Text.Trim();
			string sFolder = _txtFolder.Text.Trim();
			
			if (sPath.StartsWith("\""))
			{
				sPath = sPath.Substring(1);
				int nEnd = sPath.IndexOf("\"");
				if (-1 == nEnd)
				{
					exe = "\"" + sPath + "\"";
					args = "";
					dir = sFolder;
					return;
				}
				exe = sPath.Substring(0, nEnd);
				args = sPath.Substring(nEnd+1);
				dir = sFolder;
				return;
			}

			int nPos = sPath.IndexOf(" ");
			if (-1 != nPos)
			{
				exe = sPath.Substring(0, nPos);
				args = sPath.Substring(nPos+1);
				dir = sFolder;
				return;
			}
			exe = sPath;
			args = "";
			dir = sFolder;
			return;
		}

		/// <summary>
		/// True only when the file name is on the blacklist and not on the whitelist, compared
		/// case-insensitively; an empty name is never blacklisted.
		/// </summary>
		private bool IsBlackListed(string exe)
		{
			if (exe.Length == 0)
				return false;

			string exeName = Path.GetFileName(exe);

			int nIndex = _whiteListedApps.FindIndex(
				delegate(string x) { return x.Equals(exeName, StringComparison.OrdinalIgnoreCase); });
			int nIndex2 = _blackListedApps.FindIndex(
				delegate(string x) { return x.Equals(exeName, StringComparison.OrdinalIgnoreCase);} );

			if (nIndex == -1 && nIndex2 != -1)
				return true;
			return false;

		}

		/// <summary>
		/// OK is disabled first and re-enabled only in the last branch, so every failed check
		/// leaves it off; empty text clears the error but still keeps OK off.
		/// </summary>
		private void _txtPath_TextChanged(object sender, EventArgs e)
		{
			string exe, args, dir;
			exe = args = dir = "";

			ReconstructPaths(ref exe, ref args, ref dir);

			_btnOK.Enabled = false;
			if (exe.Length == 0)
			{
				errorProvider1.SetError(_txtPath, "");
			}
			else if (!exe.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
			{
				errorProvider1.SetError(_txtPath, "Only executables can be analyzed");				
			}
			else if (IsBlackListed(exe))
			{
				errorProvider1.SetError(_txtPath, "Specified application is available as an Application Template in the Flex Profiles Management Console");
			}
			else
			{
				errorProvider1.SetError(_txtPath, "");
				_btnOK.Enabled = true;
			}
		}

		/// <summary>
		/// If resolving the shortcut throws, the .lnk path itself is used as the executable with no
		/// arguments or folder.
		/// </summary>
		private void SetExeAndFolderPathFromLink(string path)
		{
			AnalyzedApplication application = null;
            try
			{
				application = LinkResolver.ConstructFromLnkFile(path);
			}
			catch
			{
				application = AnalyzedApplication.Construct(path,"","");
			}

            _txtPath.Text = "";

			// Quotes a path containing spaces so ReconstructPaths does not split it at the first
			// space.
			if (application.PathToExecutable.Contains(" "))
			{
				if (!application.PathToExecutable.StartsWith("\""))
                    _txtPath.Text += "\"" + application.PathToExecutable + "\"";
			}
			else
                _txtPath.Text += application.PathToExecutable;

			if (application.CommandLineArguments.Length > 0)
                _txtPath.Text += " " + application.CommandLineArguments;

            _txtFolder.Text = application.WorkingDirectory;
		}
		/// <summary>
		/// Shortcuts are resolved, .exe paths are quoted when they contain spaces, and anything
		/// else is copied as-is with the folder cleared, which the TextChanged check then rejects.
		/// </summary>
		private void SetExeAndFolderPath(string path)
		{
			if (path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
			{
				SetExeAndFolderPathFromLink(path);
				return;
			}
			
			if (path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
			{
				// The unquoted copy is kept because Path.GetDirectoryName needs the bare path.
				string sFullPathCopy = path;
				if (path.Contains(" "))
				{
					if (!path.StartsWith("\""))
						path = "\"" + path;
					if (!path.EndsWith("\""))
						path += "\"";
				}
                _txtPath.Text = path;
				try
				{
                    _txtFolder.Text = Path.GetDirectoryName(sFullPathCopy);
				}
				catch
				{
				}
			}
			else
			{
                _txtPath.Text = path;
                _txtFolder.Text = "";
			}
		}

		private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode node = _treeView.SelectedNode;

			// Folder nodes (including unexpanded ones, which still hold the "dummy" child) clear
			// the fields instead of selecting a target.
			if (node == null || node.Nodes.Count > 0)
			{
                _txtPath.Text = "";
                _txtFolder.Text = "";
				return;
			}

			string path = null;
			List<string> targets = (List<string>)node.Tag;
			if (null == targets || 0 == targets.Count)
				return;
			if (1 == targets.Count)
			{
				path = (string)targets[0];
			}
			else
			{
				// When a name exists in several places, the last target under the per-user Start
				// Menu wins; otherwise the first target is used.
				string sSM = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);

				foreach (string archive in targets)
				{
					if (archive.StartsWith(sSM))
						path = archive;
				}
				if (string.IsNullOrEmpty(path))
					path = (string)targets[0];
			}

			SetExeAndFolderPath(path);
		}

		/// <summary>
		/// Builds the same quoted "path args" form the tree uses, so the TextChanged validation
		/// runs on it too.
		/// </summary>
		private void _listViewRecentApps_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_listViewRecentApps.SelectedItems.Count != 1)
				return;

			RecentApp ra = (RecentApp)(_listViewRecentApps.SelectedItems[0].Tag);
			if (ra.FullName.Contains(" "))
                _txtPath.Text = "\"" + ra.FullName + "\"";
			else
                _txtPath.Text = ra.FullName;
			if (ra.CommandLineArguments.Length>0)
                _txtPath.Text += " " + ra.CommandLineArguments;

            _txtFolder.Text = ra.StartIn;
		}

		private void _buttonBrowse_Click(object sender, System.EventArgs e)
		{
			ProfilingSettings pSettings = new ProfilingSettings();
			// The common Start Menu becomes the starting directory only while FirstTimeRun is set;
			// accepting a file clears the flag.
			if (pSettings.FirstTimeRun)
				_openFileDialog.InitialDirectory = EnvironmentInformation.FolderCommonStartMenu;
			_openFileDialog.Filter = "Executable Files (*.exe)|*.exe";
			if (_openFileDialog.ShowDialog() == DialogResult.OK)
			{
				pSettings.FirstTimeRun = false;

				SetExeAndFolderPath(_openFileDialog.FileName.Trim());
			}
		}

		/// <summary>
		/// Preselects the expanded Start-in folder, or failing that the directory of the parsed
		/// executable; any error there leaves the selection empty.
		/// </summary>
		private void _btnBrowseFolder_Click(object sender, EventArgs e)
		{
            string sCurrentFolder = _txtFolder.Text;
			try
			{
				sCurrentFolder = Environment.ExpandEnvironmentVariables(sCurrentFolder);
			}
			catch
			{
			}
			if (sCurrentFolder.Length > 0)
				_folderBrowserDialog.SelectedPath = sCurrentFolder;
            else if (_txtPath.Text.Length > 0)
			{
				string sCurrentExeFolder = "";
				try
				{
					string exe, args, dir;
					exe = args = dir = "";
					ReconstructPaths(ref exe, ref args, ref dir);

					sCurrentExeFolder = Path.GetDirectoryName(exe);
					sCurrentExeFolder = Environment.ExpandEnvironmentVariables(sCurrentExeFolder);
				}
				catch
				{
				}
				_folderBrowserDialog.SelectedPath = sCurrentExeFolder;
			}

			if (DialogResult.OK == _folderBrowserDialog.ShowDialog(this))
			{
                _txtFolder.Text = _folderBrowserDialog.SelectedPath;
			}
		
		}

		/// <summary>
		/// Double-click accepts only when OK is already enabled, meaning the current text passed
		/// validation.
		/// </summary>
		private void _listViewRecentApps_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (_btnOK.Enabled)
				button3_Click(null, new EventArgs());
		}

		private void _treeView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (!_btnOK.Enabled)
				return;

			TreeNode node = _treeView.SelectedNode;

			if (node == null || node.Nodes.Count > 0)
			{
				_txtPath.Text = "";
				_txtFolder.Text = "";
				return;
			}

			button3_Click(null, new EventArgs());
		}

		/// <summary>
		/// Reached from OK, Enter (AcceptButton) and both double-click handlers. Environment
		/// variables are expanded only here, after validation, so the existence check runs on the
		/// real path.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			try
			{
				string exe, args, dir;
				exe = args = dir = "";

				ReconstructPaths(ref exe, ref args, ref dir);
				
				exe = Environment.ExpandEnvironmentVariables(exe);
				dir = Environment.ExpandEnvironmentVariables(dir);
				
				if (!File.Exists(exe))
				{
					System.Windows.Forms.MessageBox.Show(this, "Specified application does not exist or is not accessible!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				_application = AnalyzedApplication.Construct(exe, args, dir);
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(this, "Cannot parse the command line arguments and executable name!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-generated layout. DereferenceLinks is false, so the file dialog returns a
		/// shortcut's own path and SetExeAndFolderPath resolves it through the .lnk branch. OK and
		/// Cancel double as the form's Accept and Cancel buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewAnalisysWizard));
			this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this._treeView = new System.Windows.Forms.TreeView();
			this._imgList = new System.Windows.Forms.ImageList(this.components);
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this._listViewRecentApps = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this._txtPath = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._btnBrowseFolder = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._txtFolder = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _openFileDialog
			// 
			this._openFileDialog.DereferenceLinks = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(11, 82);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(461, 233);
			this.tabControl1.TabIndex = 6;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this._treeView);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabPage2.Size = new System.Drawing.Size(453, 207);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Program from Start Menu";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// _treeView
			// 
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.FullRowSelect = true;
			this._treeView.ImageIndex = 0;
			this._treeView.ImageList = this._imgList;
			this._treeView.Location = new System.Drawing.Point(2, 2);
			this._treeView.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._treeView.Name = "_treeView";
			this._treeView.SelectedImageIndex = 0;
			this._treeView.ShowRootLines = false;
			this._treeView.Size = new System.Drawing.Size(449, 203);
			this._treeView.TabIndex = 0;
			this._treeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._treeView_MouseDoubleClick);
			this._treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this._treeView_BeforeExpand);
			this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeView_AfterSelect);
			// 
			// _imgList
			// 
			this._imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgList.ImageStream")));
			this._imgList.TransparentColor = System.Drawing.Color.Transparent;
			this._imgList.Images.SetKeyName(0, "folder_icon_16.ico");
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this._listViewRecentApps);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabPage1.Size = new System.Drawing.Size(453, 207);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Recently Analyzed Applications";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// _listViewRecentApps
			// 
			this._listViewRecentApps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this._listViewRecentApps.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listViewRecentApps.Location = new System.Drawing.Point(2, 2);
			this._listViewRecentApps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._listViewRecentApps.Name = "_listViewRecentApps";
			this._listViewRecentApps.Size = new System.Drawing.Size(449, 203);
			this._listViewRecentApps.SmallImageList = this._imgList;
			this._listViewRecentApps.TabIndex = 4;
			this._listViewRecentApps.UseCompatibleStateImageBehavior = false;
			this._listViewRecentApps.View = System.Windows.Forms.View.Details;
			this._listViewRecentApps.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._listViewRecentApps_MouseDoubleClick);
			this._listViewRecentApps.SelectedIndexChanged += new System.EventHandler(this._listViewRecentApps_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Path To Application";
			this.columnHeader1.Width = 300;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Command Line Arguments";
			this.columnHeader2.Width = 140;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this._txtPath);
			this.kryptonPanel1.Controls.Add(this._btnBrowseFolder);
			this.kryptonPanel1.Controls.Add(this._txtFolder);
			this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
			this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
			this.kryptonPanel1.Controls.Add(this._btnBrowse);
			this.kryptonPanel1.Controls.Add(this._btnCancel);
			this.kryptonPanel1.Controls.Add(this._btnOK);
			this.kryptonPanel1.Controls.Add(this.tabControl1);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
			this.kryptonPanel1.Size = new System.Drawing.Size(482, 349);
			this.kryptonPanel1.TabIndex = 0;
			// 
			// _txtPath
			// 
			this._txtPath.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this._txtPath.Location = new System.Drawing.Point(88, 19);
			this._txtPath.Name = "_txtPath";
			this._txtPath.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._txtPath.Size = new System.Drawing.Size(281, 20);
			this._txtPath.TabIndex = 1;
			this._txtPath.TextChanged += new System.EventHandler(this._txtPath_TextChanged);
			// 
			// _btnBrowseFolder
			// 
			this._btnBrowseFolder.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this._btnBrowseFolder.Location = new System.Drawing.Point(387, 44);
			this._btnBrowseFolder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._btnBrowseFolder.Name = "_btnBrowseFolder";
			this._btnBrowseFolder.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._btnBrowseFolder.Size = new System.Drawing.Size(82, 25);
			this._btnBrowseFolder.TabIndex = 5;
			this._btnBrowseFolder.Text = "B&rowse...";
            this._btnBrowseFolder.Values.ExtraText = "";
			this._btnBrowseFolder.Values.Image = null;
			this._btnBrowseFolder.Values.ImageStates.ImageCheckedNormal = null;
			this._btnBrowseFolder.Values.ImageStates.ImageCheckedPressed = null;
			this._btnBrowseFolder.Values.ImageStates.ImageCheckedTracking = null;
			this._btnBrowseFolder.Values.Text = "B&rowse...";
			this._btnBrowseFolder.Click += new System.EventHandler(this._btnBrowseFolder_Click);
			// 
			// _txtFolder
			// 
			this._txtFolder.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this._txtFolder.Location = new System.Drawing.Point(88, 47);
			this._txtFolder.Name = "_txtFolder";
			this._txtFolder.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._txtFolder.Size = new System.Drawing.Size(281, 20);
			this._txtFolder.TabIndex = 4;
			// 
			// kryptonLabel2
			// 
			this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel2.Location = new System.Drawing.Point(34, 47);
			this.kryptonLabel2.Name = "kryptonLabel2";
			this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel2.Size = new System.Drawing.Size(52, 20);
			this.kryptonLabel2.TabIndex = 3;
			this.kryptonLabel2.Text = "Start in:";
			this.kryptonLabel2.Values.ExtraText = "";
			this.kryptonLabel2.Values.Image = null;
			this.kryptonLabel2.Values.Text = "Start in:";
			// 
			// kryptonLabel1
			// 
			this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel1.Location = new System.Drawing.Point(11, 19);
			this.kryptonLabel1.Name = "kryptonLabel1";
			this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel1.Size = new System.Drawing.Size(75, 20);
			this.kryptonLabel1.TabIndex = 0;
			this.kryptonLabel1.Text = "Application:";
			this.kryptonLabel1.Values.ExtraText = "";
			this.kryptonLabel1.Values.Image = null;
			this.kryptonLabel1.Values.Text = "Application:";
			// 
			// _btnBrowse
			// 
			this._btnBrowse.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this._btnBrowse.Location = new System.Drawing.Point(387, 15);
			this._btnBrowse.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._btnBrowse.Name = "_btnBrowse";
			this._btnBrowse.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._btnBrowse.Size = new System.Drawing.Size(82, 25);
			this._btnBrowse.TabIndex = 2;
			this._btnBrowse.Text = "&Browse...";
			this._btnBrowse.Values.ExtraText = "";
			this._btnBrowse.Values.Image = null;
			this._btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
			this._btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
			this._btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
			this._btnBrowse.Values.Text = "&Browse...";
			this._btnBrowse.Click += new System.EventHandler(this._buttonBrowse_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(391, 319);
			this._btnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._btnCancel.Size = new System.Drawing.Size(78, 25);
			this._btnCancel.TabIndex = 8;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.Values.ExtraText = "";
			this._btnCancel.Values.Image = null;
			this._btnCancel.Values.ImageStates.ImageCheckedNormal = null;
			this._btnCancel.Values.ImageStates.ImageCheckedPressed = null;
			this._btnCancel.Values.ImageStates.ImageCheckedTracking = null;
			this._btnCancel.Values.Text = "&Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnOK
			// 
			this._btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this._btnOK.Location = new System.Drawing.Point(309, 319);
			this._btnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._btnOK.Name = "_btnOK";
			this._btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this._btnOK.Size = new System.Drawing.Size(78, 25);
			this._btnOK.TabIndex = 7;
			this._btnOK.Text = "&OK";
			this._btnOK.Values.ExtraText = "";
			this._btnOK.Values.Image = null;
			this._btnOK.Values.ImageStates.ImageCheckedNormal = null;
			this._btnOK.Values.ImageStates.ImageCheckedPressed = null;
			this._btnOK.Values.ImageStates.ImageCheckedTracking = null;
			this._btnOK.Values.Text = "&OK";
			this._btnOK.Click += new System.EventHandler(this.button3_Click);
			// 
			// NewAnalisysWizard
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(482, 349);
			this.Controls.Add(this.kryptonPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.MaximizeBox = false;
			this.Name = "NewAnalisysWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Application to Analyze";
			this.Load += new System.EventHandler(this.NewAnalisysWizard_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

	}
}

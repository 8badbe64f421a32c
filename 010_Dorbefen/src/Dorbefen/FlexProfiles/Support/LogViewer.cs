/*
 * A form that loads a text log file and shows it as colored rich text, filtered by a chosen
 * severity level, with search and optional watching of the file for changes. The file is read on a
 * background worker while a modal progress dialog waits, then Parse keeps only the lines whose
 * level passes the filter and builds one RTF document from them. Level, highlight flags, zoom,
 * window placement and the watch setting are static, so they carry over from one instance to the
 * next in the same process. They are restored in the constructor and saved when the form closes.
 * File-change notifications arrive off the UI thread and only reveal a Reload button; the file is
 * re-read only when the user clicks it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using RtfDifference;

namespace Dorbefen.FlexProfiles.Support
{
	public class LogViewer : KryptonForm
	{
		/// <summary>
		/// Each pattern matches a line whose first 24 characters contain no ']' and are followed by
		/// the bracketed level tag. The tags are padded to five characters, so "INFO " and "WARN "
		/// carry a trailing space.
		/// </summary>
		private static readonly Regex REGEX_DEBUG_LINE = new Regex(@"^[^\]]{24}\[DEBUG\]", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private static readonly Regex REGEX_INFO_LINE = new Regex(@"^[^\]]{24}\[INFO \]", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private static readonly Regex REGEX_WARN_LINE = new Regex(@"^[^\]]{24}\[WARN \]", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private static readonly Regex REGEX_ERROR_LINE = new Regex(@"^[^\]]{24}\[ERROR\]", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private static readonly Regex REGEX_FATAL_LINE = new Regex(@"^[^\]]{24}\[FATAL\]", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		/// <summary>
		/// Shown in place of the log when no line passes the level filter; it uses the same font
		/// and size as Parse's output so the box looks the same.
		/// </summary>
		private const string RTF_NOMATCH = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 Lucida Console;}}{\stylesheet{\fs20 \snext0 Normal;}}\pard\plain \fs20 \qc No log lines match currently selected log level\par}";

		/// <summary>
		/// Each level's value is greater than every more severe one, so "Level &gt;= X" in Parse
		/// means lines of level X are shown. For example, WARN (7) shows WARN, ERROR (3) and FATAL
		/// (1) lines, but not INFO (15) or DEBUG (31).
		/// </summary>
		private enum LogLevel : int { DEBUG = 31, INFO = 15, WARN = 7, ERROR = 3, FATAL = 1, Undefined = 0 }
		/// <summary>
		/// The highlight checkboxes' Tag strings are parsed into these flag names, so the names
		/// must stay in step with the designer Tags.
		/// </summary>
		[Flags]
		private enum LogHighlight : int { Undefined = 0, Debug = (1 << 0), Warn = (1 << 1), Error = (1 << 2), Fatal = (1 << 3) }
		/// <summary>
		/// Static so that the chosen settings survive closing the viewer and apply to the next
		/// instance.
		/// </summary>
		private static LogLevel Level { get; set; } = LogLevel.DEBUG;
		private static LogHighlight Highlight { get; set; }
		private static float ZoomFactor { get; set; } = 1.0f;

		private static Point FormLocation { get; set; }
		private static Size FormSize { get; set; }
		private static FormWindowState FormWindowState { get; set; }
		private static bool WatchLogFile { get; set; }

		/// <summary>
		/// Not readonly, because choosing another file from the View Log menu replaces it.
		/// </summary>
		private string logFileName;
		private readonly string logInfo;
		private readonly string userName;
		private readonly bool allowForcedDebugLogging;

		/// <summary>
		/// Null until LoadLogFile has run once; Parse must not run before that.
		/// </summary>
		private string[] logLines;
		/// <summary>
		/// Set by Parse and read by the TextChanged handler, which puts back the cursor that was
		/// active before the wait cursor.
		/// </summary>
		private volatile Cursor prevCursor;
		private FileSystemWatcher watcher;

		private FlexDebug flexDebug;

		private IContainer components;
		private KryptonPanel kryptonPanel1;
		private KryptonButton btnClose;
		private ModernRichTextBox LogText;
		private KryptonPanel LogMenuPanel;
		private KryptonLabel kryptonLabel1;
		private KryptonComboBox LogLevelBox;
		private KryptonLabel LogHighlightLabel;
		private KryptonCheckBox LogHighlightDebugCheckBox;
		private KryptonCheckBox LogHighlightWarnCheckBox;
		private KryptonCheckBox LogHighlightErrorCheckBox;
		private KryptonCheckBox LogHighlightFatalCheckBox;
		private KryptonDropButton LogViewButton;
		private KryptonContextMenu ViewLogButtonMenu;
		private KryptonTextBox textSearchString;
		private ButtonSpecAny btnSearchNext;
		private ButtonSpecAny btnSearchPrev;
		private KryptonCheckBox cbMatchCase;
		private KryptonCheckBox cbWatchLogFile;
		private KryptonButton btnReloadLogFile;
		private KryptonCheckBox cbForcedDebugLogging;

		/// <summary>
		/// Ctrl+F moves focus to the search box. F3 and Shift+F3 search forward and backward, but
		/// only while the search buttons are visible, i.e. the trimmed term is non-empty. Other
		/// combinations fall through to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.F | Keys.Control))
			{
				textSearchString.Focus();
				textSearchString.SelectAll();
				return true;
			}
			else if ((keyData & Keys.KeyCode) == Keys.F3)
			{
				if ((keyData & Keys.Modifiers) == Keys.None && btnSearchNext.Visible)
				{
					btnSearchNext_Click(null, null);
					return true;
				}
				else if ((keyData & Keys.Modifiers) == Keys.Shift && btnSearchPrev.Visible)
				{
					btnSearchPrev_Click(null, null);
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Builds a new item group that copies each item's text and Tag (the file path read by
		/// OnViewLogItemClick) and replaces the drop button's menu with it. The button stays
		/// disabled until this is called.
		/// </summary>
		public void SetLogFiles(KryptonContextMenuItemCollection originalItems)
		{
			KryptonContextMenuItems menuItems = new KryptonContextMenuItems();
			foreach (KryptonContextMenuItem item in originalItems)
			{
				KryptonContextMenuItemCollection subItems = menuItems.Items;
				subItems.Add(new KryptonContextMenuItem(item.Text, new EventHandler(OnViewLogItemClick)) { Tag = item.Tag });
			}

			KryptonContextMenu menu = LogViewButton.KryptonContextMenu;
			menu.Items.Clear();
			menu.Items.Add(menuItems);
			LogViewButton.Enabled = true;
		}

		/// <summary>
		/// The item text becomes the title, and ShowLogFile turns its doubled "&amp;&amp;" back
		/// into a single "&amp;".
		/// </summary>
		private void OnViewLogItemClick(object sender, EventArgs e)
		{
			KryptonContextMenuItem item = sender as KryptonContextMenuItem;
			logFileName = item.Tag as string;
			ShowLogFile(item.Text);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			StopWatching();
			Close();
		}

		/// <summary>
		/// Stays true until the first Shown, so control setup in InitializeControls cannot trigger
		/// Parse before logLines has been loaded.
		/// </summary>
		private volatile bool initializing = true;
		public LogViewer(string userName, string logInfo, string logFileName, bool allowForcedDebugLogging)
		{
			this.logFileName = logFileName;
			this.logInfo = logInfo;
			this.userName = userName;
			this.allowForcedDebugLogging = allowForcedDebugLogging;

			// DPI configuration must wrap InitializeComponent: Configure runs before the controls
			// are created and Initialize after.
			DPIHelper.Configure(this);
			InitializeComponent();
			DPIHelper.Initialize(this);

			LogViewButton.Enabled = false;
			InitializeControls();
			InitializeSizeAndPosition();
			// Setting Rtf in Parse raises TextChanged, and that is where the wait cursor is
			// undone.
			LogText.TextChanged += (_, __) =>
			{
				if (prevCursor != null)
				{
					Cursor.Current = prevCursor; prevCursor = null;
				}
			};
			HandleSearchControls();
			ResetFileWatcherControls();
		}

		/// <summary>
		/// The file is first loaded here rather than in the constructor, so the progress dialog and
		/// any error message have a visible owner.
		/// </summary>
		private void LogViewer_Shown(object sender, EventArgs e)
		{
			ShowLogFile(logInfo);
			initializing = false;
			KryptonToolkitHelper.SetCueBanner(textSearchString, "Find (Ctrl+F)", false);
		}

		/// <summary>
		/// Saves the current view state into the static properties that InitializeControls and
		/// InitializeSizeAndPosition read on the next open.
		/// </summary>
		private void LogViewer_FormClosed(object sender, FormClosedEventArgs e)
		{
			ZoomFactor = LogText.ZoomFactor;
			FormLocation = Location;
			FormSize = Size;
			FormWindowState = WindowState;
			WatchLogFile = cbWatchLogFile.Checked;
		}

		/// <summary>
		/// Null means "build the title from logFileName": for example, the file name followed by
		/// its size in parentheses, or just the name if the size cannot be read. Any failure while
		/// loading or parsing shows a message and closes the form. The watcher is stopped before
		/// loading and restarted afterwards only if watching is checked.
		/// </summary>
		private void ShowLogFile(string fileNameWithSize)
		{
			try
			{
				if (fileNameWithSize == null)
				{
					try
					{
						fileNameWithSize = $"{Path.GetFileName(logFileName)} ({MainForm.GetStringFromKBSize(new FileInfo(logFileName).Length)})";
					}
					catch
					{
						fileNameWithSize = Path.GetFileName(logFileName);
					}
				}
				else
				{
					fileNameWithSize = fileNameWithSize.Replace("&&", "&");
				}
				Text = string.Format("User: {0} – Log file: {1}", userName, fileNameWithSize);
				StopWatching();
				ResetFileWatcherControls();

				LoadLogFile();
				Parse();
				LogText.Focus();
				if (cbWatchLogFile.Checked)
				{
					StartWatching();
				}
				if (flexDebug != null)
				{
					flexDebug.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error reading log file '{0}':\r\n\r\n{1}", logFileName, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
			}
		}

		/// <summary>
		/// The dialog starts fully transparent and becomes visible on its first timer tick, so it
		/// only appears if loading takes longer than one Interval. ShowDialog blocks until the
		/// worker's completion handler closes it. The worker's exception is captured there and
		/// rethrown on the UI thread for ShowLogFile to report.
		/// </summary>
		private void LoadLogFile()
		{
			Exception ex = null;
			ProgressDialog dlg = new ProgressDialog(Text, "Loading log file...") { Opacity = 0, Interval = 1000 };
			dlg.TimerTick += (_, e) => { dlg.Opacity = 1; e.Cancel = true; };
			using (BackgroundWorker worker = new BackgroundWorker())
			{
				worker.DoWork += (_, __) => { logLines = File.ReadAllLines(logFileName); };
				worker.RunWorkerCompleted += (_, e) => { dlg.Close(); dlg.Dispose(); ex = e.Error; };

				worker.RunWorkerAsync();

				dlg.ShowDialog();
			}

			if (ex != null)
			{
				throw ex;
			}
		}

		private void InitializeControls()
		{
			LogLevelBox.SelectedItem = Level.ToString().ToUpperInvariant();
			LogHighlightDebugCheckBox.Checked = (Highlight & LogHighlight.Debug) != 0;
			LogHighlightWarnCheckBox.Checked = (Highlight & LogHighlight.Warn) != 0;
			LogHighlightErrorCheckBox.Checked = (Highlight & LogHighlight.Error) != 0;
			LogHighlightFatalCheckBox.Checked = (Highlight & LogHighlight.Fatal) != 0;
			LogText.ZoomFactor = ZoomFactor;
			cbWatchLogFile.Checked = WatchLogFile;
			cbForcedDebugLogging.Visible = allowForcedDebugLogging;
			if (allowForcedDebugLogging)
			{
				flexDebug = new FlexDebug { Control = cbForcedDebugLogging, LogFilePath = logFileName, Enabled = true };
			}
		}

		/// <summary>
		/// The saved placement is applied only when both size and location are non-empty. A
		/// location of (0,0) counts as empty, and the form then keeps its designer default of
		/// centering on the parent.
		/// </summary>
		private void InitializeSizeAndPosition()
		{
			if (!FormSize.IsEmpty)
			{
				if (!FormLocation.IsEmpty)
				{
					StartPosition = FormStartPosition.Manual;
					Size = FormSize;
					Location = FormLocation;
					WindowState = FormWindowState;
				}
			}
		}

		private void LogLevelBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The combo items are upper-case names that Enum.Parse maps directly onto LogLevel
			// members.
			Level = (LogLevel)Enum.Parse(typeof(LogLevel), LogLevelBox.SelectedItem as string);
			if (!initializing)
			{
				Parse();
				LogText.Focus();
			}
		}

		private void LogHighlightCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			KryptonCheckBox highlightCheckBox = sender as KryptonCheckBox;
			if (highlightCheckBox != null)
			{
				LogHighlight h = (LogHighlight)Enum.Parse(typeof(LogHighlight), highlightCheckBox.Tag as string);

				if (highlightCheckBox.Checked)
				{
					Highlight |= h;
				}
				else
				{
					Highlight &= ~h;
				}

				if (!initializing)
				{
					Parse();
				}
			}
		}

		/// <summary>
		/// Lines that match no level allowed by the filter, including untagged continuation lines,
		/// are dropped. Each kept line gets color and highlight codes from the color table,
		/// followed by a space that ends the control word, the escaped text and a reset. A level's
		/// highlight checkbox is enabled only if at least one line of that level was emitted.
		/// </summary>
		private void Parse()
		{
			prevCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			bool debug = false, info = false, warn = false, error = false, fatal = false;
			StringBuilder rtf = new StringBuilder(2048);
			rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 Lucida Console;}}");
			// ********************* Color table *********************
			// 0: Default
			// 1: Black
			// 2: Blue
			// 3: Aqua
			// 4: Lime
			// 5: Fuchsia
			// 6: Red
			// 7: Yellow
			// 8: White
			// 9: Navy
			// 10: Teal
			// 11: Green
			// 12: Purple
			// 13: Maroon
			// 14: Olive
			// 15: Gray
			// 16: Silver
			// ************************************************** 
			// 17: (146,208,80)
			// 18: (0,176,240)
			// 19: (255,192,0)
			// 20: (192,0,0)
			// 21: (160,160,160)
			rtf.Append(@"{\colortbl;\red0\green0\blue0;\red0\green0\blue255;\red0\green255\blue255;\red0\green255\blue0;\red255\green0\blue255;\red255\green0\blue0;\red255\green255\blue0;\red255\green255\blue255;\red0\green0\blue128;\red0\green128\blue128;\red0\green128\blue0;\red128\green0\blue128;\red128\green0\blue0;\red128\green128\blue0;\red128\green128\blue128;\red192\green192\blue192;\red146\green208\blue80;\red0\green176\blue240;\red255\green192\blue0;\red192\green0\blue0;\red160\green160\blue160;}");
			rtf.Append(@"{\stylesheet{\fs20 \snext0 Normal;}}");
			rtf.Append(@"\pard\plain \fs20");

			foreach (string logLine in logLines)
			{
				if ((Level >= LogLevel.DEBUG) && REGEX_DEBUG_LINE.IsMatch(logLine))
				{
					debug = true;
					if ((Highlight & LogHighlight.Debug) == LogHighlight.Debug)
					{
						rtf.Append(@"\cf21\highlight0");
					}
					else
					{
						rtf.Append(@"\cf0\highlight0");
					}
				}
				else if ((Level >= LogLevel.INFO) && REGEX_INFO_LINE.IsMatch(logLine))
				{
					info = true;
					rtf.Append(@"\cf0\highlight0");
				}
				else if ((Level >= LogLevel.WARN) && REGEX_WARN_LINE.IsMatch(logLine))
				{
					warn = true;
					if ((Highlight & LogHighlight.Warn) == LogHighlight.Warn)
					{
						rtf.Append(@"\cf1\highlight19");
					}
					else
					{
						rtf.Append(@"\cf0\highlight0");
					}
				}
				else if ((Level >= LogLevel.ERROR) && REGEX_ERROR_LINE.IsMatch(logLine))
				{
					error = true;
					if ((Highlight & LogHighlight.Error) == LogHighlight.Error)
					{
						rtf.Append(@"\cf8\highlight6");
					}
					else
					{
						rtf.Append(@"\cf0\highlight0");
					}
				}
				else if ((Level >= LogLevel.FATAL) && REGEX_FATAL_LINE.IsMatch(logLine))
				{
					fatal = true;
					if ((Highlight & LogHighlight.Fatal) == LogHighlight.Fatal)
					{
						rtf.Append(@"\cf8\highlight20");
					}
					else
					{
						rtf.Append(@"\cf0\highlight0");
					}
				}
				else
				{
					continue;
				}

				rtf.Append(' ');
				for (int x = 0, y = logLine.Length ; x < y ; x++)
				{
					char c = logLine[x];
					switch (c)
					{
						case '\\':
						case '{':
						// RTF reserves backslash and braces, so each is written with a leading
						// backslash.
						case '}': rtf.AppendFormat(@"\{0}", c); break;
						default: if (c > '~') rtf.AppendFormat(@"\u{0:D}?", Convert.ToInt32(c)); else rtf.Append(c); break;
					}
				}
				rtf.Append(@"\cf0\highlight0\par");
			}

			rtf.Append(@"}");

			LogHighlightDebugCheckBox.Enabled = debug;
			LogHighlightWarnCheckBox.Enabled = warn;
			LogHighlightErrorCheckBox.Enabled = error;
			LogHighlightFatalCheckBox.Enabled = fatal;

			// Workaround for rich text boxes resetting zoom to 100% when setting Rtf
			ZoomFactor = LogText.ZoomFactor;

			// Searching is disabled when only the no-match message is shown, so the message itself
			// cannot be found.
			if (debug | info | warn | error | fatal)
			{
				LogText.Rtf = rtf.ToString();
				textSearchString.Enabled = cbMatchCase.Enabled = true;
			}
			else
			{
				LogText.Rtf = RTF_NOMATCH;
				textSearchString.Enabled = cbMatchCase.Enabled = false;
			}
			// Searches start at the caret, which Windows puts at the start when Rtf is set (Mono at the end).
			LogText.Select(0, 0);

			// Workaround for rich text boxes resetting zoom to 100% when setting Rtf
			LogText.ZoomFactor = 1/* Propagate change */;
			LogText.ZoomFactor = ZoomFactor;
		}

		private void btnSearchPrev_Click(object sender, EventArgs e)
		{
			// Reverse search covers the range from the start of the text up to the caret.
			Search(textSearchString.Text, 0, LogText.SelectionStart, RichTextBoxFinds.Reverse);
		}

		private void btnSearchNext_Click(object sender, EventArgs e)
		{
			string searchTerm = textSearchString.Text;
			int startPos = LogText.SelectionStart;
			// If the selection has the term's length, it is taken to be the previous hit, so the
			// search starts one character later to avoid finding it again. An end position of -1
			// searches to the end of the text.
			if (LogText.SelectionLength == searchTerm.Length)
			{
				startPos++;
			}
			Search(searchTerm, startPos, -1, RichTextBoxFinds.None);
		}

		private void Search(string searchTerm, int startPos, int endPos, RichTextBoxFinds finds)
		{
			if (cbMatchCase.Checked)
			{
				finds |= RichTextBoxFinds.MatchCase;
			}

			int pos = -1;
			// An empty range, such as a reverse search with the caret at 0, skips Find and reports
			// not found.
			if (startPos != endPos)
			{
				pos = LogText.Find(searchTerm, startPos, endPos, finds);
			}

			if (pos == -1)
			{
				MessageBox.Show(string.Format("Cannot find '{0}'.", searchTerm), "Renvivan Dynamic Environment Manager Helpdesk Support Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				LogText.SelectionStart = pos;
				LogText.SelectionLength = searchTerm.Length;
				// Word wrap is off, so a hit can lie left of the visible area, and a negative X is
				// the cue to scroll to it.
				if (LogText.GetPositionFromCharIndex(pos).X < 0)
				{
					LogText.ScrollToCaret();
				}
			}
			LogText.Focus();
		}

		private void textSearchString_TextChanged(object sender, EventArgs e)
		{
			HandleSearchControls();
		}

		private void HandleSearchControls()
		{
			string searchTerm = textSearchString.Text.Trim();
			btnSearchNext.Visible = btnSearchPrev.Visible = searchTerm.Length > 0;
		}

		/// <summary>
		/// Also wired to the log box's KeyPress, so Enter in either control searches forward.
		/// Marking it handled stops the default Enter handling.
		/// </summary>
		private void textSearchString_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				if (btnSearchNext.Visible)
				{
					btnSearchNext_Click(null, null);
				}
			}
		}

		private void cbWatchLogFile_CheckedChanged(object sender, EventArgs e)
		{
			ResetFileWatcherControls();
			if (cbWatchLogFile.Checked)
			{
				StartWatching();
			}
			else
			{
				StopWatching();
			}
		}

		/// <summary>
		/// Remembers the last non-empty displayed line before reloading. Afterwards it finds that
		/// text from the start, scrolls to it and selects the line after it, which is the first new
		/// line. If the same text occurs earlier, Find returns that earlier position.
		/// GetFirstCharIndexFromLine returns -1 when no following line exists.
		/// </summary>
		private void btnReloadLogFile_Click(object sender, EventArgs e)
		{
			string line = null;
			if (textSearchString.Enabled && LogText.Lines.Length > 1)
			{
				line = Array.FindLast(LogText.Lines, text => text.Length > 0);
			}

			ShowLogFile(null);

			if (line != null)
			{
				int p = LogText.Find(line);
				if (p >= 0)
				{
					LogText.SelectionStart = p;
					LogText.ScrollToCaret();
					int l = LogText.GetLineFromCharIndex(p) + 1;
					p = LogText.GetFirstCharIndexFromLine(l);
					if (p >= 0)
					{
						LogText.SelectionStart = p;
						LogText.SelectionLength = LogText.Lines[l].Length;
					}
				}
			}
		}

		private void ResetFileWatcherControls()
		{
			cbWatchLogFile.Text = "W&atch log file for changes";
			btnReloadLogFile.Visible = false;
			// Pumps pending messages so the restored label and the hidden button are painted
			// before a possibly long reload.
			Application.DoEvents();
		}

		private void StartWatching()
		{
			StopWatching();

			// Watches the log's directory filtered to its file name, and reacts only to last-write
			// changes.
			watcher = new FileSystemWatcher(Path.GetDirectoryName(logFileName), Path.GetFileName(logFileName));
			watcher.NotifyFilter = NotifyFilters.LastWrite;
			watcher.Changed += (_, e) =>
			{
				Console.WriteLine(string.Format("Notification: {0} {1}", e.ChangeType, e.FullPath));
				if (cbWatchLogFile.Checked)
				{
					UpdateFileWatcherControls();
				}
			};
			watcher.EnableRaisingEvents = true;
		}

		private void UpdateFileWatcherControls()
		{
			// Either control needing Invoke means this is not the UI thread. The method re-enters
			// itself through the form's Invoke (the hidden Reload button may have no handle yet).
			if (btnReloadLogFile.InvokeRequired || cbWatchLogFile.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateFileWatcherControls));
			}
			else
			{
				// The timestamp is the time of the notification, not the file's own modification
				// time, formatted as year-month-day and 24-hour time.
				DateTime now = DateTime.Now;
				cbWatchLogFile.Text = string.Format("W&atch log file for changes – Last modified on {0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
				btnReloadLogFile.Visible = true;
			}
		}

		/// <summary>
		/// Turns off events before disposing and clears the field, so repeated calls do nothing.
		/// </summary>
		private void StopWatching()
		{
			if (watcher != null)
			{
				watcher.EnableRaisingEvents = false;
				watcher.Dispose();
				watcher = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree and wires the handlers. The highlight checkboxes' Tag strings
		/// must match LogHighlight names, and the log box reuses the search box's KeyPress handler.
		/// </summary>
		private void InitializeComponent()
		{
			kryptonPanel1 = new KryptonPanel();
			btnReloadLogFile = new KryptonButton();
			cbWatchLogFile = new KryptonCheckBox();
			LogViewButton = new KryptonDropButton();
			ViewLogButtonMenu = new KryptonContextMenu();
			cbForcedDebugLogging = new KryptonCheckBox();
			btnClose = new KryptonButton();
			LogMenuPanel = new KryptonPanel();
			cbMatchCase = new KryptonCheckBox();
			textSearchString = new KryptonTextBox();
			btnSearchPrev = new ButtonSpecAny();
			btnSearchNext = new ButtonSpecAny();
			kryptonLabel1 = new KryptonLabel();
			LogLevelBox = new KryptonComboBox();
			LogHighlightLabel = new KryptonLabel();
			LogHighlightDebugCheckBox = new KryptonCheckBox();
			LogHighlightWarnCheckBox = new KryptonCheckBox();
			LogHighlightErrorCheckBox = new KryptonCheckBox();
			LogHighlightFatalCheckBox = new KryptonCheckBox();
			LogText = new ModernRichTextBox();
			((ISupportInitialize)kryptonPanel1).BeginInit();
			kryptonPanel1.SuspendLayout();
			((ISupportInitialize)LogMenuPanel).BeginInit();
			LogMenuPanel.SuspendLayout();
			SuspendLayout();
			// 
			// kryptonPanel1
			// 
			kryptonPanel1.Controls.Add(btnReloadLogFile);
			kryptonPanel1.Controls.Add(cbWatchLogFile);
			kryptonPanel1.Controls.Add(LogViewButton);
			kryptonPanel1.Controls.Add(cbForcedDebugLogging);
			kryptonPanel1.Controls.Add(btnClose);
			kryptonPanel1.Controls.Add(LogText);
			kryptonPanel1.Controls.Add(LogMenuPanel);
			kryptonPanel1.Dock = DockStyle.Fill;
			kryptonPanel1.Location = new Point(0, 0);
			kryptonPanel1.Name = "kryptonPanel1";
			kryptonPanel1.PaletteMode = PaletteMode.Global;
			kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
			kryptonPanel1.Size = new Size(837, 512);
			kryptonPanel1.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			kryptonPanel1.TabIndex = 0;
			// 
			// btnReloadLogFile
			// 
			btnReloadLogFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnReloadLogFile.ButtonStyle = ButtonStyle.Standalone;
			btnReloadLogFile.Location = new Point(393, 479);
			btnReloadLogFile.Name = "btnReloadLogFile";
			btnReloadLogFile.PaletteMode = PaletteMode.Global;
			btnReloadLogFile.Size = new Size(90, 25);
			btnReloadLogFile.TabIndex = 10;
			btnReloadLogFile.Text = "&Reload";
			btnReloadLogFile.Values.ExtraText = "";
			btnReloadLogFile.Values.Image = null;
			btnReloadLogFile.Values.ImageStates.ImageCheckedNormal = null;
			btnReloadLogFile.Values.ImageStates.ImageCheckedPressed = null;
			btnReloadLogFile.Values.ImageStates.ImageCheckedTracking = null;
			btnReloadLogFile.Values.Text = "&Reload";
			btnReloadLogFile.Click += new EventHandler(btnReloadLogFile_Click);
			// 
			// cbWatchLogFile
			// 
			cbWatchLogFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			cbWatchLogFile.ImeMode = ImeMode.NoControl;
			cbWatchLogFile.LabelStyle = LabelStyle.NormalControl;
			cbWatchLogFile.Location = new Point(9, 482);
			cbWatchLogFile.Margin = new Padding(0, 0, 7, 0);
			cbWatchLogFile.Name = "cbWatchLogFile";
			cbWatchLogFile.PaletteMode = PaletteMode.Global;
			cbWatchLogFile.Size = new Size(386, 20);
			cbWatchLogFile.TabIndex = 9;
			cbWatchLogFile.Tag = "Debug";
			cbWatchLogFile.Text = "W&atch log file for changes – Last modified on 0000-00-00 00:00:00";
			cbWatchLogFile.Values.ExtraText = "";
			cbWatchLogFile.Values.Image = null;
			cbWatchLogFile.Values.Text = "W&atch log file for changes – Last modified on 0000-00-00 00:00:00";
			cbWatchLogFile.CheckedChanged += new EventHandler(cbWatchLogFile_CheckedChanged);
			// 
			// LogViewButton
			// 
			LogViewButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			LogViewButton.ButtonStyle = ButtonStyle.Standalone;
			LogViewButton.ImeMode = ImeMode.NoControl;
			LogViewButton.KryptonContextMenu = ViewLogButtonMenu;
			LogViewButton.Location = new Point(659, 479);
			LogViewButton.Margin = new Padding(0, 0, 7, 0);
			LogViewButton.Name = "LogViewButton";
			LogViewButton.PaletteMode = PaletteMode.Global;
			LogViewButton.Size = new Size(75, 25);
			LogViewButton.Splitter = false;
			LogViewButton.TabIndex = 12;
			LogViewButton.Text = "View Log";
			LogViewButton.Values.ExtraText = "";
			LogViewButton.Values.Image = null;
			LogViewButton.Values.ImageStates.ImageCheckedNormal = null;
			LogViewButton.Values.ImageStates.ImageCheckedPressed = null;
			LogViewButton.Values.ImageStates.ImageCheckedTracking = null;
			LogViewButton.Values.Text = "View Log";
			// 
			// ViewLogButtonMenu
			// 
			ViewLogButtonMenu.PaletteMode = PaletteMode.Global;
			ViewLogButtonMenu.Tag = null;
			// 
			// cbForcedDebugLogging
			// 
			cbForcedDebugLogging.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cbForcedDebugLogging.LabelStyle = LabelStyle.NormalControl;
			cbForcedDebugLogging.Location = new Point(516, 481);
			cbForcedDebugLogging.Margin = new Padding(0, 0, 7, 0);
			cbForcedDebugLogging.Name = "cbForcedDebugLogging";
			cbForcedDebugLogging.PaletteMode = PaletteMode.Global;
			cbForcedDebugLogging.Size = new Size(145, 20);
			cbForcedDebugLogging.TabIndex = 11;
			cbForcedDebugLogging.Tag = "Debug";
			cbForcedDebugLogging.Text = "F&orced debug logging";
			cbForcedDebugLogging.Values.ExtraText = "";
			cbForcedDebugLogging.Values.Image = null;
			cbForcedDebugLogging.Values.Text = "F&orced debug logging";
			// 
			// btnClose
			// 
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnClose.ButtonStyle = ButtonStyle.Standalone;
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Location = new Point(740, 479);
			btnClose.Name = "btnClose";
			btnClose.PaletteMode = PaletteMode.Global;
			btnClose.Size = new Size(90, 25);
			btnClose.TabIndex = 13;
			btnClose.Text = "&Close";
			btnClose.Values.ExtraText = "";
			btnClose.Values.Image = null;
			btnClose.Values.ImageStates.ImageCheckedNormal = null;
			btnClose.Values.ImageStates.ImageCheckedPressed = null;
			btnClose.Values.ImageStates.ImageCheckedTracking = null;
			btnClose.Values.Text = "&Close";
			btnClose.Click += new EventHandler(btnClose_Click);
			// 
			// LogMenuPanel
			// 
			LogMenuPanel.Controls.Add(cbMatchCase);
			LogMenuPanel.Controls.Add(textSearchString);
			LogMenuPanel.Controls.Add(kryptonLabel1);
			LogMenuPanel.Controls.Add(LogLevelBox);
			LogMenuPanel.Controls.Add(LogHighlightLabel);
			LogMenuPanel.Controls.Add(LogHighlightDebugCheckBox);
			LogMenuPanel.Controls.Add(LogHighlightWarnCheckBox);
			LogMenuPanel.Controls.Add(LogHighlightErrorCheckBox);
			LogMenuPanel.Controls.Add(LogHighlightFatalCheckBox);
			LogMenuPanel.Dock = DockStyle.Top;
			LogMenuPanel.Location = new Point(0, 0);
			LogMenuPanel.Name = "LogMenuPanel";
			LogMenuPanel.PaletteMode = PaletteMode.Global;
			LogMenuPanel.PanelBackStyle = PaletteBackStyle.PanelClient;
			LogMenuPanel.Size = new Size(837, 25);
			LogMenuPanel.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			LogMenuPanel.TabIndex = 1;
			// 
			// cbMatchCase
			// 
			cbMatchCase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cbMatchCase.ImeMode = ImeMode.NoControl;
			cbMatchCase.LabelStyle = LabelStyle.NormalControl;
			cbMatchCase.Location = new Point(745, 3);
			cbMatchCase.Margin = new Padding(0, 0, 7, 0);
			cbMatchCase.Name = "cbMatchCase";
			cbMatchCase.PaletteMode = PaletteMode.Global;
			cbMatchCase.Size = new Size(85, 20);
			cbMatchCase.TabIndex = 7;
			cbMatchCase.Tag = "Debug";
			cbMatchCase.Text = "&Match case";
			cbMatchCase.Values.ExtraText = "";
			cbMatchCase.Values.Image = null;
			cbMatchCase.Values.Text = "&Match case";
			// 
			// textSearchString
			// 
			textSearchString.AllowButtonSpecToolTips = true;
			textSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textSearchString.ButtonSpecs.AddRange(new ButtonSpecAny[] { btnSearchPrev, btnSearchNext });
			textSearchString.InputControlStyle = InputControlStyle.Standalone;
			textSearchString.Location = new Point(487, 3);
			textSearchString.Name = "textSearchString";
			textSearchString.PaletteMode = PaletteMode.Global;
			textSearchString.Size = new Size(247, 20);
			textSearchString.TabIndex = 6;
			textSearchString.KeyPress += new KeyPressEventHandler(textSearchString_KeyPress);
			textSearchString.TextChanged += new EventHandler(textSearchString_TextChanged);
			// 
			// btnSearchPrev
			// 
			btnSearchPrev.AllowInheritExtraText = false;
			btnSearchPrev.AllowInheritText = false;
			btnSearchPrev.AllowInheritToolTipTitle = false;
			btnSearchPrev.Edge = PaletteRelativeEdgeAlign.Inherit;
			btnSearchPrev.ExtraText = "";
			btnSearchPrev.Image = null;
			btnSearchPrev.Orientation = PaletteButtonOrientation.Inherit;
			btnSearchPrev.Text = "";
			btnSearchPrev.ToolTipBody = "Previous (Shift-F3)";
			btnSearchPrev.Type = PaletteButtonSpecStyle.Previous;
			btnSearchPrev.UniqueName = "1F79FBB538C74FC91F79FBB538C74FC9";
			btnSearchPrev.Click += new EventHandler(btnSearchPrev_Click);
			// 
			// btnSearchNext
			// 
			btnSearchNext.AllowInheritExtraText = false;
			btnSearchNext.AllowInheritText = false;
			btnSearchNext.AllowInheritToolTipTitle = false;
			btnSearchNext.Edge = PaletteRelativeEdgeAlign.Inherit;
			btnSearchNext.ExtraText = "";
			btnSearchNext.Image = null;
			btnSearchNext.Orientation = PaletteButtonOrientation.Inherit;
			btnSearchNext.Text = "";
			btnSearchNext.ToolTipBody = "Next (F3)";
			btnSearchNext.Type = PaletteButtonSpecStyle.Next;
			btnSearchNext.UniqueName = "E77586703F524E2DE77586703F524E2D";
			btnSearchNext.Click += new EventHandler(btnSearchNext_Click);
			// 
			// kryptonLabel1
			// 
			kryptonLabel1.ImeMode = ImeMode.NoControl;
			kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
			kryptonLabel1.Location = new Point(4, 3);
			kryptonLabel1.Margin = new Padding(0, 0, 7, 0);
			kryptonLabel1.Name = "kryptonLabel1";
			kryptonLabel1.PaletteMode = PaletteMode.Global;
			kryptonLabel1.Size = new Size(62, 20);
			kryptonLabel1.TabIndex = 0;
			kryptonLabel1.Target = LogLevelBox;
			kryptonLabel1.Text = "&Log level:";
			kryptonLabel1.Values.ExtraText = "";
			kryptonLabel1.Values.Image = null;
			kryptonLabel1.Values.Text = "&Log level:";
			// 
			// LogLevelBox
			// 
			LogLevelBox.DropBackStyle = PaletteBackStyle.ControlClient;
			LogLevelBox.DropButtonStyle = ButtonStyle.InputControl;
			LogLevelBox.DropDownStyle = ComboBoxStyle.DropDownList;
			LogLevelBox.DropDownWidth = 75;
			LogLevelBox.FormattingEnabled = true;
			LogLevelBox.InputControlStyle = InputControlStyle.Standalone;
			LogLevelBox.Items.AddRange(new object[] { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" });
			LogLevelBox.ItemStyle = ButtonStyle.ListItem;
			LogLevelBox.Location = new Point(73, 2);
			LogLevelBox.Margin = new Padding(0, 0, 7, 0);
			LogLevelBox.Name = "LogLevelBox";
			LogLevelBox.PaletteMode = PaletteMode.Global;
			LogLevelBox.Size = new Size(75, 21);
			LogLevelBox.TabIndex = 1;
			LogLevelBox.SelectedIndexChanged += new EventHandler(LogLevelBox_SelectedIndexChanged);
			// 
			// LogHighlightLabel
			// 
			LogHighlightLabel.ImeMode = ImeMode.NoControl;
			LogHighlightLabel.LabelStyle = LabelStyle.NormalControl;
			LogHighlightLabel.Location = new Point(166, 3);
			LogHighlightLabel.Margin = new Padding(0, 0, 7, 0);
			LogHighlightLabel.Name = "LogHighlightLabel";
			LogHighlightLabel.PaletteMode = PaletteMode.Global;
			LogHighlightLabel.Size = new Size(64, 20);
			LogHighlightLabel.TabIndex = 0;
			LogHighlightLabel.TabStop = false;
			LogHighlightLabel.Text = "Highlight:";
			LogHighlightLabel.Values.ExtraText = "";
			LogHighlightLabel.Values.Image = null;
			LogHighlightLabel.Values.Text = "Highlight:";
			// 
			// LogHighlightDebugCheckBox
			// 
			LogHighlightDebugCheckBox.ImeMode = ImeMode.NoControl;
			LogHighlightDebugCheckBox.LabelStyle = LabelStyle.NormalControl;
			LogHighlightDebugCheckBox.Location = new Point(238, 3);
			LogHighlightDebugCheckBox.Margin = new Padding(0, 0, 7, 0);
			LogHighlightDebugCheckBox.Name = "LogHighlightDebugCheckBox";
			LogHighlightDebugCheckBox.PaletteMode = PaletteMode.Global;
			LogHighlightDebugCheckBox.Size = new Size(60, 20);
			LogHighlightDebugCheckBox.TabIndex = 2;
			LogHighlightDebugCheckBox.Tag = "Debug";
			LogHighlightDebugCheckBox.Text = "&Debug";
			LogHighlightDebugCheckBox.Values.ExtraText = "";
			LogHighlightDebugCheckBox.Values.Image = null;
			LogHighlightDebugCheckBox.Values.Text = "&Debug";
			LogHighlightDebugCheckBox.CheckedChanged += new EventHandler(LogHighlightCheckBox_CheckedChanged);
			// 
			// LogHighlightWarnCheckBox
			// 
			LogHighlightWarnCheckBox.ImeMode = ImeMode.NoControl;
			LogHighlightWarnCheckBox.LabelStyle = LabelStyle.NormalControl;
			LogHighlightWarnCheckBox.Location = new Point(305, 3);
			LogHighlightWarnCheckBox.Margin = new Padding(0, 0, 7, 0);
			LogHighlightWarnCheckBox.Name = "LogHighlightWarnCheckBox";
			LogHighlightWarnCheckBox.PaletteMode = PaletteMode.Global;
			LogHighlightWarnCheckBox.Size = new Size(53, 20);
			LogHighlightWarnCheckBox.TabIndex = 3;
			LogHighlightWarnCheckBox.Tag = "Warn";
			LogHighlightWarnCheckBox.Text = "&Warn";
			LogHighlightWarnCheckBox.Values.ExtraText = "";
			LogHighlightWarnCheckBox.Values.Image = null;
			LogHighlightWarnCheckBox.Values.Text = "&Warn";
			LogHighlightWarnCheckBox.CheckedChanged += new EventHandler(LogHighlightCheckBox_CheckedChanged);
			// 
			// LogHighlightErrorCheckBox
			// 
			LogHighlightErrorCheckBox.ImeMode = ImeMode.NoControl;
			LogHighlightErrorCheckBox.LabelStyle = LabelStyle.NormalControl;
			LogHighlightErrorCheckBox.Location = new Point(365, 3);
			LogHighlightErrorCheckBox.Margin = new Padding(0, 0, 7, 0);
			LogHighlightErrorCheckBox.Name = "LogHighlightErrorCheckBox";
			LogHighlightErrorCheckBox.PaletteMode = PaletteMode.Global;
			LogHighlightErrorCheckBox.Size = new Size(50, 20);
			LogHighlightErrorCheckBox.TabIndex = 4;
			LogHighlightErrorCheckBox.Tag = "Error";
			LogHighlightErrorCheckBox.Text = "&Error";
			LogHighlightErrorCheckBox.Values.ExtraText = "";
			LogHighlightErrorCheckBox.Values.Image = null;
			LogHighlightErrorCheckBox.Values.Text = "&Error";
			LogHighlightErrorCheckBox.CheckedChanged += new EventHandler(LogHighlightCheckBox_CheckedChanged);
			// 
			// LogHighlightFatalCheckBox
			// 
			LogHighlightFatalCheckBox.ImeMode = ImeMode.NoControl;
			LogHighlightFatalCheckBox.LabelStyle = LabelStyle.NormalControl;
			LogHighlightFatalCheckBox.Location = new Point(422, 3);
			LogHighlightFatalCheckBox.Margin = new Padding(0);
			LogHighlightFatalCheckBox.Name = "LogHighlightFatalCheckBox";
			LogHighlightFatalCheckBox.PaletteMode = PaletteMode.Global;
			LogHighlightFatalCheckBox.Size = new Size(49, 20);
			LogHighlightFatalCheckBox.TabIndex = 5;
			LogHighlightFatalCheckBox.Tag = "Fatal";
			LogHighlightFatalCheckBox.Text = "&Fatal";
			LogHighlightFatalCheckBox.Values.ExtraText = "";
			LogHighlightFatalCheckBox.Values.Image = null;
			LogHighlightFatalCheckBox.Values.Text = "&Fatal";
			LogHighlightFatalCheckBox.CheckedChanged += new EventHandler(LogHighlightCheckBox_CheckedChanged);
			// 
			// LogText
			// 
			LogText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			LogText.BackColor = SystemColors.Window;
			LogText.CausesValidation = false;
			LogText.DetectUrls = false;
			LogText.HideSelection = false;
			LogText.Location = new Point(4, 26);
			LogText.Name = "LogText";
			LogText.ReadOnly = true;
			LogText.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
			LogText.Size = new Size(829, 444);
			LogText.TabIndex = 8;
			LogText.Text = "";
			LogText.WordWrap = false;
			LogText.KeyPress += new KeyPressEventHandler(textSearchString_KeyPress);
			// 
			// LogViewer
			// 
			AllowFormChrome = false;
			AutoScaleDimensions = new SizeF(6f, 13f);
			ClientSize = new Size(837, 512);
			Controls.Add(kryptonPanel1);
			MinimizeBox = false;
			MinimumSize = new Size(825, 250);
			Name = "LogViewer";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Flex.log (7 KB) - jdoe";
			Shown += new EventHandler(LogViewer_Shown);
			FormClosed += new FormClosedEventHandler(LogViewer_FormClosed);
			((ISupportInitialize)kryptonPanel1).EndInit();
			kryptonPanel1.ResumeLayout(false);
			kryptonPanel1.PerformLayout();
			((ISupportInitialize)LogMenuPanel).EndInit();
			LogMenuPanel.ResumeLayout(false);
			LogMenuPanel.PerformLayout();
			ResumeLayout(false);
		}
	}
}

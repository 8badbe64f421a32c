/*
 * Reads a JSON list of alternative packages for one app, fills in each entry's display name and
 * base64 icon from per-package on-demand JSON files, and shows up to five of them as selectable
 * bordered options in a WPF window. App.OnStartup parses the command line and stores the result in
 * oPackagesData, and the MainWindow constructor reads it, so startup must finish before the window
 * is built. The user picks an option with the mouse or arrow keys and launches it. The launch
 * handler runs the service executable with a deliver_package command and turns the outcome into
 * the process exit code. Log appends timestamped lines to a shared log file under a named mutex,
 * and LogInitialize must run before WriteLog writes anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Text.Json;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace svselect
{
    /// <summary>
    /// One package entry from the input JSON, matched to its keys case-insensitively by the options
    /// in OnStartup; OnStartup overwrites icon and display_name for every entry and replaces
    /// display_app_name only when a shortcut name is found.
    /// </summary>
    public class CAppOptInPackage
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string version { get; set; }
        public List<string> markers { get; set; }
        public string icon { get; set; }
        public string display_name { get; set; }
        public string display_app_name { get; set; }
    }

    /// <summary>
    /// Root object of the input JSON passed as the second command-line argument.
    /// </summary>
    public class CAppOptInPackages
    {
        public CAppOptInPackages()
        {
            // When the JSON has no packages key the list stays empty instead of null, so the loop
            // in OnStartup and the counts in MainWindow still work.
            packages = new List<CAppOptInPackage>();
        }
        /// <summary>
        /// Used as a folder name under the package data path and as the first argument of the
        /// deliver_package command.
        /// </summary>
        public string app_product_guid { get; set; }
        /// <summary>
        /// Compared case-insensitively with each shortcut path in the on-demand JSON; an empty
        /// value skips that lookup.
        /// </summary>
        public string launch_path { get; set; }
        public List<CAppOptInPackage> packages { get; set; }
    }

    /// <summary>
    /// Win32 error values that the program reports as its process exit code.
    /// </summary>
    public class ErrorCode
    {
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_FILE_NOT_FOUND = 2;
        public const int WAIT_TIMEOUT = 0x102;
        public const int ERROR_INVALID_PARAMETER = 0x57;
        public const int ERROR_IO_PENDING = 0x3E5; //997
        public const int ERROR_CANCELLED = 0x4C7; //1223
    }

    /// <summary>
    /// Process-wide logger whose static stream and mutex are set once by LogInitialize and then
    /// shared by every WriteLog call.
    /// </summary>
    class Log
    {
        /// <summary>
        /// Longest wait for the log mutex; if it is not acquired in time the line is dropped
        /// without an error.
        /// </summary>
        private const Int32 TIMEOUT_200_MILLIONSECONDS = 200;
        static private FileStream? fs;
        static private StreamWriter? swLog;
        /// <summary>
        /// Named mutex that serializes writes among processes opening the same name, so lines from
        /// several instances do not interleave.
        /// </summary>
        static private Mutex? mutexLog;

        const string strLogFile = "svselect.log";

        /// <summary>
        /// Derives the log folder from the service's ImagePath registry value, e.g. a quoted
        /// "C:\X\svservice.exe" becomes C:\X\Logs\svselect.log; returns ERROR_FILE_NOT_FOUND when
        /// the registry key is absent and the exception HResult when opening the file or mutex
        /// fails.
        /// </summary>
        public static int LogInitialize()
        {
            string? strLogFilePath;
            String? strServicePath = (String?)Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\services\\svservice", "ImagePath", "");
            if (strServicePath == null) {
                return ErrorCode.ERROR_FILE_NOT_FOUND;
            }
            // Strips every leading and trailing quote and backslash, so a quoted ImagePath becomes
            // a plain path before the directory part is taken.
            strServicePath = strServicePath.Trim('"', '\\'); ;

            strLogFilePath = Path.GetDirectoryName(strServicePath) + "\\Logs";
            // Directory creation runs before the try block, so only failures in the file and mutex
            // steps are turned into a returned HResult.
            _ = Directory.CreateDirectory(strLogFilePath);
            strLogFilePath = strLogFilePath + "\\" + strLogFile;

            try
            {
                // Append mode with FileShare.ReadWrite lets other processes hold the same log file
                // open at the same time.
                fs = new FileStream(strLogFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                swLog = new StreamWriter(fs);
                // Flushing on each write puts the line in the file before the mutex is released,
                // keeping lines from different processes whole.
                swLog.AutoFlush = true;
                mutexLog = new Mutex(false, "svselectLog");
            }
            catch (Exception e) {
                return e.HResult;
            }

            return ErrorCode.ERROR_SUCCESS;
        }

        /// <summary>
        /// Does nothing until LogInitialize has created the mutex, so logging failures never stop
        /// the caller.
        /// </summary>
        public static void WriteLog(string strText)
        {
            if (mutexLog == null) {
                return;
            }

            if (mutexLog.WaitOne(TIMEOUT_200_MILLIONSECONDS))
            {
                int iSessionId = Process.GetCurrentProcess().SessionId;
                // Another process may have appended since this stream last wrote, so the position
                // is moved to the current end before writing.
                fs.Seek(0, SeekOrigin.End);
                var dateTime = DateTime.UtcNow;

                if (swLog != null) {
                    // Each line carries a UTC timestamp with milliseconds, the writer's session id
                    // and the text.
                    swLog.WriteLine("[{0:yyyy-MM-dd HH:mm:ss.fff} UTC] [SessionId: {1}] {2}", dateTime, iSessionId, strText);
                }
                // Released only inside the branch where WaitOne succeeded, since only the owner
                // may release a mutex.
                mutexLog.ReleaseMutex();
            }

        }
    }

}
///
/// Code for App.xaml
///
namespace svselect
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Root folder for on-demand package data; OnStartup appends the first argument and the
        /// product GUID to it.
        /// </summary>
        public const string strProgramDataPackage = "C:\\ProgramData\\EvteTo\\\\AppVolumes\\PackageData";

        /// <summary>
        /// Set by OnStartup and read by the MainWindow constructor.
        /// </summary>
        public CAppOptInPackages? oPackagesData { get; set; }

        /// <summary>
        /// Expects a folder name in the first argument and the path of the package JSON in the
        /// second; any failure sets a Win32 exit code and asks the application to shut down.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The result is ignored; when initialization fails the mutex stays null and later
            // WriteLog calls do nothing.
            Log.LogInitialize();

            if (e.Args.Length >= 2)
            {
                string strFile = e.Args[1];
                if (!File.Exists(strFile))
                {
                    Log.WriteLog("The File was not found: " + strFile);
                    Environment.ExitCode = ErrorCode.ERROR_FILE_NOT_FOUND;
                    // Returning here skips base.OnStartup for the missing-file case only.
                    Application.Current.Shutdown();
                    return;
                }

                string strText = File.ReadAllText(strFile);
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };
                // Throws on malformed JSON and returns null when the JSON is the literal null,
                // which the next branch handles.
                oPackagesData = JsonSerializer.Deserialize<CAppOptInPackages>(strText, options);

                if (oPackagesData == null)
                {
                    Log.WriteLog("No package information in the json file. [" + strFile + "]");
                    Log.WriteLog("Json file content. [" + strText + "]");

                    Environment.ExitCode = ErrorCode.ERROR_INVALID_PARAMETER;
                    Application.Current.Shutdown();
                }
                else
                {
                    string strPackageDataPath;

                    strPackageDataPath = strProgramDataPackage + "\\" + e.Args[0] + "\\" + oPackagesData.app_product_guid;
                    // Each entry gets its icon and shortcut name from its own on-demand JSON; a
                    // missing file or no matching shortcut yields empty strings.
                    foreach (CAppOptInPackage entry in oPackagesData.packages)
                    {
                        (string strDisplayName, string strIcon) = SearchOnDemandInJson(oPackagesData.launch_path, entry.guid, strPackageDataPath);

                        // Always overwritten, possibly with an empty string, which MainWindow
                        // treats as having no image.
                        entry.icon = strIcon;
                        // A value already present from the input JSON is kept when no shortcut
                        // name was found.
                        if (strDisplayName.Length != 0) { 
                            entry.display_app_name = strDisplayName;
                        }

                        entry.display_name = entry.name;
                    }
                }
            }
            else
            {
                Log.WriteLog("Not enough arguments");
                Environment.ExitCode = ErrorCode.ERROR_INVALID_PARAMETER;
                Application.Current.Shutdown();
            }
            // Runs for both the success path and the null or argument-error paths that already
            // asked for shutdown.
            base.OnStartup(e);
        }

        (String, String) SearchOnDemandInJson(String strLaunchPath, String strPackageID, String strPackageDataPath)
        {
            // Looks up the shortcut whose path matches the launch path and returns its name and
            // base64 icon data, or two empty strings when the file, the launch path or a match is
            // missing.
            JsonElement shortcut, iconsArray;
            // The file name is the package ID without its first and last character, e.g. ID
            // "{abc}" gives ...\{abc}\abc.json.
            string strFilePath = strPackageDataPath
                + "\\" + strPackageID + "\\"
                + strPackageID.Substring(1, strPackageID.Length - 2) + ".json";

            if (!File.Exists(strFilePath))
            {
                Log.WriteLog("The File was not found: " + strFilePath);
                // Only records the error in the exit code and lets startup go on; because the code
                // is no longer ERROR_SUCCESS, Window_Closing later leaves it as is.
                Environment.ExitCode = ErrorCode.ERROR_FILE_NOT_FOUND;
                return ("", "");
            }

            string strText = File.ReadAllText(strFilePath);

            var doc = JsonDocument.Parse(strText);
            JsonElement root = doc.RootElement;

            // GetProperty throws when on_demand_data, shortcuts or icons is absent, so these keys
            // are required once the file exists.
            JsonElement shortcutsArray = root.GetProperty("on_demand_data").GetProperty("shortcuts");
            iconsArray = root.GetProperty("on_demand_data").GetProperty("icons");

            // An empty launch path returns empty strings without logging.
            if (strLaunchPath.Length != 0)
            {
                foreach (var element in shortcutsArray.EnumerateArray())
                {
                    var path = element.GetProperty("path").GetString();
                    if (string.Equals(path, strLaunchPath, StringComparison.OrdinalIgnoreCase))
                    {
                        string strDisplayName = element.GetProperty("name").GetString();
                        // iconIndex is stored as a string in the JSON and must parse as an
                        // integer.
                        int iIconIndex = Int32.Parse(element.GetProperty("iconIndex").GetString());
                        // An index past the end of icons falls back to the target app's icon, e.g.
                        // icons length 3, iconIndex "5", target_app 1 reads
                        // non_msix.target_apps[1].app_icon, say "0", and uses icons[0].
                        if (iIconIndex >= iconsArray.GetArrayLength())
                        {
                            int iTargetApp = element.GetProperty("target_app").GetInt32();
                            iIconIndex = Int32.Parse(root.GetProperty("on_demand_data").GetProperty("non_msix").GetProperty("target_apps")[iTargetApp].GetProperty("app_icon").GetString());
                        }
                        shortcut = iconsArray[iIconIndex];
                        // Base64 image data that MainWindow decodes into a BitmapImage.
                        string strIcon = shortcut.GetProperty("data").GetString();

                        // The first shortcut whose path matches wins; later matches are ignored.
                        return (strDisplayName, strIcon);
                    }
                }
                Log.WriteLog("Error: Failed to find [" + strLaunchPath + "] in the json [" + strFilePath + "]");
            }
            return ("", "");
        }
    }
}
///
/// Code for MainWindow.xaml
///
namespace svselect
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Number of option borders the window provides; larger package lists are cut to this many.
        /// </summary>
        private const int MAX_PACKAGE_OPTIONS = 5;
        private const int MIN_PACKAGE_OPTIONS = 2;
        /// <summary>
        /// Left and Right change this value arithmetically, so the declared order is the focus
        /// order across the checkbox, Launch and Cancel.
        /// </summary>
        private enum ACTION {
            CHECKBOX = 0,
            LAUNCH,
            CANCEL
        };

        /// <summary>
        /// Zero-based index of the highlighted option, starting at 0 to match Border1 being
        /// highlighted at the end of the constructor.
        /// </summary>
        int selection;
        /// <summary>
        /// Number of options the keyboard cycles through, set from the package count and capped at
        /// MAX_PACKAGE_OPTIONS.
        /// </summary>
        int totalSelection = MAX_PACKAGE_OPTIONS;
        /// <summary>
        /// True when the NotAgain checkbox is hidden, which makes Left and Right skip it.
        /// </summary>
        bool bDisableCheckBox;
        /// <summary>
        /// Starts at CANCEL, so the first Right press wraps around to the first focusable action.
        /// </summary>
        ACTION selectedAction = ACTION.CANCEL;
        CAppOptInPackages? cAppData;

        /// <summary>
        /// Longest wait for the service process in Launch_Click.
        /// </summary>
        const int TIMEOUT_180_SECONDS = 180000; //180 seconds
        /// <summary>
        /// Builds the window from the package data prepared by App.OnStartup: title, visible option
        /// borders, per-option name, version and icon, then highlights the first option.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            cAppData = ((App?)System.Windows.Application.Current).oPackagesData;

            // The title uses the first package's shortcut name when set, else its package name,
            // with one pair of surrounding braces removed, e.g. "{Foo}" becomes "Foo".
            if (cAppData.packages.Count() > 0)
            {
                string strDisplayName;
                if (!string.IsNullOrEmpty(cAppData.packages[0].display_app_name)){
                    strDisplayName = cAppData.packages[0].display_app_name;
                }
                else {
                    strDisplayName = cAppData.packages[0].display_name;
                }
                if (strDisplayName.StartsWith("{") && strDisplayName.EndsWith("}"))
                {
                    strDisplayName = strDisplayName.Substring(1, strDisplayName.Length - 2);
                }
                Title = Title + " " + strDisplayName;
            }

            // Fewer than MIN_PACKAGE_OPTIONS packages is only logged; the window still opens.
            totalSelection = cAppData.packages.Count();
            if (totalSelection < MIN_PACKAGE_OPTIONS) {
                Log.WriteLog("Total package number is less than 2. Package number: " + totalSelection);
            }
            // The thresholds cascade, so five or more packages show Border3 to Border5 and three
            // packages show only Border3; with two or fewer none of these three is changed here.
            if (totalSelection >= MAX_PACKAGE_OPTIONS) {
                totalSelection = MAX_PACKAGE_OPTIONS;
                Border5.Visibility = System.Windows.Visibility.Visible;
            }
            if (totalSelection >= 4)
            {
                Border4.Visibility = System.Windows.Visibility.Visible;
            }

            if (totalSelection >= 3)
            {
                Border3.Visibility = System.Windows.Visibility.Visible;
            }

            // Read after InitializeComponent, so the checkbox visibility from the window markup
            // decides keyboard navigation.
            bDisableCheckBox = (NotAgain.Visibility == System.Windows.Visibility.Hidden);
            // Set up display names, version and icon for each option
            for (int i=1; i<= totalSelection; i++)
            {
                // Controls are found by name, Name1 to Name5, Description1 to Description5 and
                // Image1 to Image5, and each is filled only when it exists, is visible and has a
                // matching package.
                string strName = "Name" + i;
                if ((this.FindName(strName) is TextBlock textBlockName) && textBlockName.Visibility == System.Windows.Visibility.Visible)
                {
                    int iIndex = i - 1;

                    if (iIndex < cAppData.packages.Count)
                    {
                        string strTemp = cAppData.packages[iIndex].display_name;
                        if (strTemp.StartsWith("{") && strTemp.EndsWith("}"))
                        {
                            strTemp = strTemp.Substring(1, strTemp.Length - 2);
                        }
                        textBlockName.Text = strTemp;
                    }
                }
                string strDesc = "Description" + i;
                if ((this.FindName(strDesc) is TextBlock textBlockDesc) && textBlockDesc.Visibility == System.Windows.Visibility.Visible)
                {
                    int iIndex = i - 1;

                    if (iIndex < cAppData.packages.Count)
                    {
                        // The option's description line shows the package version.
                        textBlockDesc.Text = cAppData.packages[iIndex].version;
                    }
                }
                string strImage = "Image" + i;
                if ((this.FindName(strImage) is Image image) && image.Visibility == System.Windows.Visibility.Visible)
                {
                    int iIndex = i - 1;

                    if (iIndex < cAppData.packages.Count)
                    {
                        // An empty icon string leaves the image without a source.
                        if (cAppData.packages[iIndex].icon.Length != 0)
                        {
                            // The stream is assigned between BeginInit and EndInit so the bitmap
                            // is decoded from the icon bytes when initialization ends.
                            byte[] binaryData = Convert.FromBase64String(cAppData.packages[iIndex].icon);

                            BitmapImage bi = new();
                            bi.BeginInit();
                            bi.StreamSource = new MemoryStream(binaryData);
                            bi.EndInit();

                            image.Source = bi;
                        }
                    }
                }
            }

            // First Option highlighted color
            Border1.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
            // Same colors that SetSelectedColor uses for index 0, matching the initial selection
            // value.
            Border1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
        }

        /// <summary>
        /// Repaints the currently selected border with the unselected colors and returns true;
        /// returns false without painting when selectedBorder is already selected or selection is
        /// outside 0 to 4, which the mouse handlers use to skip work.
        /// </summary>
        bool ResetBorderColor(int selectedBorder = -1)
        {
            if (selectedBorder == selection) { 
                return false;
            }

            switch (selection)
            {
                case 0: 
                    Border1.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCCCC"));
                    Border1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    break;
                case 1:
                    Border2.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCCCC"));
                    Border2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF")); break;
                case 2:
                    Border3.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCCCC"));
                    Border3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    break;
                case 3:
                    Border4.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCCCC"));
                    Border4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    break;
                case 4:
                    Border5.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CCCCCCCC"));
                    Border5.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// Paints the border at the current selection with the highlight colors; an index outside 0
        /// to 4 paints nothing, and the result is always true.
        /// </summary>
        bool SetSelectedColor()
        {
            switch (selection)
            {
                case 0:
                    Border1.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
                    Border1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
                    break;
                case 1:
                    Border2.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
                    Border2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
                    break;
                case 2:
                    Border3.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
                    Border3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
                    break;
                case 3:
                    Border4.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
                    Border4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
                    break;
                case 4:
                    Border5.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0079BB"));
                    Border5.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D9E4EA"));
                    break;
            }
            return true;
        }

        /// 
        /// When one of the grey borders are clicked.
        /// 
        private void Border1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the option that is already selected changes nothing.
            if(ResetBorderColor(0) == false) { 
                return;
            }
            selection = 0;
            SetSelectedColor();
        }

        /// <summary>
        /// Same pattern as Border1_MouseDown for the option at index 1.
        /// </summary>
        private void Border2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ResetBorderColor(1) == false)
            {
                return;
            }
            selection = 1;
            SetSelectedColor();
        }

        /// <summary>
        /// Same pattern for the option at index 2.
        /// </summary>
        private void Border3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ResetBorderColor(2) == false)
            {
                return;
            }
            selection = 2;
            SetSelectedColor();
        }

        /// <summary>
        /// Same pattern for the option at index 3.
        /// </summary>
        private void Border4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ResetBorderColor(3) == false)
            {
                return;
            }
            selection = 3;
            SetSelectedColor();
        }

        /// <summary>
        /// Same pattern for the option at index 4.
        /// </summary>
        private void Border5_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ResetBorderColor(4) == false)
            {
                return;
            }
            selection = 4;
            SetSelectedColor();
        }

        /// <summary>
        /// Up and Down move the highlight with wraparound over totalSelection, e.g. with three
        /// options Up from 0 gives -1 + 3 = 2 and Down from 2 gives 3 - 3 = 0; other keys repaint
        /// the current option.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int iSelection = selection;
            if (e.Key == Key.Up)
            {
                iSelection--;
                if (iSelection < 0)
                {
                    iSelection += totalSelection;
                }
            }
            else if (e.Key == Key.Down)
            {
                iSelection++;
                if (iSelection >= totalSelection)
                {
                    iSelection -= totalSelection;
                }
            }

            // The return value is ignored here because repainting the same option is harmless.
            ResetBorderColor(iSelection);

            selection = iSelection;
            SetSelectedColor();
        }

        /// <summary>
        /// Enter toggles the focused checkbox or clicks the focused button, and Left or Right moves
        /// focus among the checkbox, Launch and Cancel.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var obj = FocusManager.GetFocusedElement(this) as IInputElement;
                if (obj == null)
                {
                    // With nothing focused, Enter falls back to Launch, so it launches the
                    // highlighted option by default.
                    FocusManager.SetFocusedElement(this, Launch);
                    obj = FocusManager.GetFocusedElement(this) as IInputElement;
                }

                if(obj is CheckBox cbox)
                {
                    cbox.IsChecked = !cbox.IsChecked;
                }
                else if (obj is System.Windows.Controls.Button btn)
                {
                    // Raising ClickEvent runs the same handler as a mouse click, such as
                    // Launch_Click or Cancel_Click.
                    btn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                if (e.Key == Key.Left) { 
                    selectedAction--;
                }
                else
                {
                    selectedAction++;
                }

                if (bDisableCheckBox)
                {
                    // With the checkbox hidden, values wrap within LAUNCH and CANCEL, e.g. Left
                    // from LAUNCH gives CHECKBOX, which is below LAUNCH and becomes CANCEL.
                    if (selectedAction < ACTION.LAUNCH)
                    {
                        selectedAction = ACTION.CANCEL;
                    }
                    else if (selectedAction > ACTION.CANCEL)
                    {
                        selectedAction = ACTION.LAUNCH;
                    }
                }
                else
                {
                    // With the checkbox shown, all three values cycle, e.g. Left from CHECKBOX
                    // gives -1 and becomes CANCEL.
                    if (selectedAction < ACTION.CHECKBOX)
                    {
                        selectedAction = ACTION.CANCEL;
                    }
                    else if (selectedAction > ACTION.CANCEL)
                    {
                        selectedAction = ACTION.CHECKBOX;
                    }
                }
                SetFocusElement();
            }
        }

        /// <summary>
        /// Moves keyboard focus to the control that matches selectedAction.
        /// </summary>
        private void SetFocusElement() { 
            if (selectedAction == ACTION.CHECKBOX)
            {
                FocusManager.SetFocusedElement(this, NotAgain);
            }
            else if (selectedAction == ACTION.LAUNCH)
            {
                FocusManager.SetFocusedElement(this, Launch);
            }
            else if(selectedAction == ACTION.CANCEL)
            {
                FocusManager.SetFocusedElement(this, Cancel);
            }
        }
        /// <summary>
        /// Closes the window and runs the service executable to deliver the selected package, then
        /// sets the exit code from the outcome.
        /// </summary>
        private void Launch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string? strServiceRunPath;
            strServiceRunPath = (string?)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WelnoDor\\Agent", "InstallDir", "");
            // Appended without a separator, so InstallDir must end with a backslash for the path
            // to name the executable.
            strServiceRunPath += "svservice.exe";

            // Setting a nonzero code before Close keeps Window_Closing from turning this launch
            // into a cancel.
            Environment.ExitCode = ErrorCode.ERROR_IO_PENDING;

            if (selection < cAppData.packages.Count)
            {
                string? strCommand = "app deliver_package ";
                // For product "p1" and package "g1" the arguments are: app deliver_package p1 g1,
                // with each value quoted only when needed.
                strCommand += QuoteArgument(cAppData.app_product_guid) + " " + QuoteArgument(cAppData.packages[selection].guid);
                Log.WriteLog("Calling svservice with arguments : " + strCommand);

                // The window closes before the child process starts, and this handler then keeps
                // running while it waits for the process.
                Close();

                Process? process;
                ProcessStartInfo startInfo = new ProcessStartInfo("\"" +strServiceRunPath + "\"", strCommand){ UseShellExecute = false, CreateNoWindow = true};

                process = Process.Start(startInfo);

                Log.WriteLog("Executing " + strCommand);
                Log.WriteLog("Process name = " + process.ProcessName + " Process id = " + process.Id + " Process.ToString() = " + process.ToString() + " Process.StartInfo = " + process.StartInfo.ToString() + " Process.sessionId = " + process.SessionId);

                // Waits at most 180 seconds; a false result means the process was still running.
                bool bExited = process.WaitForExit(TIMEOUT_180_SECONDS);
                if(bExited == true && process.ExitCode == ErrorCode.ERROR_SUCCESS) { 
                    // A successful delivery reports which option was chosen, e.g. selection 0
                    // gives 1000 and selection 4 gives 5000.
                    Environment.ExitCode = ((selection + 1) * 1000);
                }
                else {
                    if(bExited == false) {
                        Log.WriteLog("Timeout when executing " + strCommand);
                        Environment.ExitCode = ErrorCode.WAIT_TIMEOUT;
                    }
                    else {
                        Log.WriteLog("Failed to execute deliver package command. bExited = " + bExited + ", Error: " + process.ExitCode);
                        // Any nonzero exit code from the service becomes this program's exit code.
                        Environment.ExitCode = process.ExitCode;
                    }
                }
            }
            else
            {
                Log.WriteLog("The package was not available. Selection: " + selection + " Total: " + cAppData.packages.Count);
                Environment.ExitCode = ErrorCode.ERROR_INVALID_PARAMETER;
                Close();
            }
        }

        /// <summary>
        /// Quotes one argument using the Windows command-line rules: a non-empty value without
        /// whitespace or quotes is returned as is, otherwise it is wrapped in quotes, e.g. a"b
        /// becomes "a\"b" and a b\ becomes "a b\\", and null or empty becomes "".
        /// </summary>
        private static string QuoteArgument(string? arg)
        {
            if (!string.IsNullOrEmpty(arg) && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return arg;
            }
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg ?? "")
            {
                // Backslashes are counted rather than copied, because how many to emit depends on
                // whether a quote follows.
                if (c == '\\') { backslashes++; continue; }
                // A run of n backslashes before a quote becomes 2n+1 so the quote stays literal.
                if (c == '"') { sb.Append('\\', backslashes * 2 + 1); }
                else { sb.Append('\\', backslashes); }
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.WriteLog("The operation was canceled");
            // Nonzero before Close, so Window_Closing leaves it as it is.
            Environment.ExitCode = ErrorCode.ERROR_CANCELLED;
            Close();
        }

        /// <summary>
        /// A close that has not set an exit code, such as the title-bar button, is reported as a
        /// cancel; any nonzero code set earlier, including ERROR_FILE_NOT_FOUND from a missing
        /// on-demand file, is kept.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(Environment.ExitCode == ErrorCode.ERROR_SUCCESS) {
                Log.WriteLog("The operation was canceled");
                Environment.ExitCode = ErrorCode.ERROR_CANCELLED;
            }
        }        
    }
}
///
/// Code for Settings.Developer.cs
///
namespace svselect.Properties {
    internal sealed partial class Settings {
        
        public Settings() {
        }
    }
}
///
/// Code for Settings.Designer.cs
///
namespace svselect.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Single shared settings object wrapped by SettingsBase.Synchronized so access to it is
        /// synchronized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
///
/// Code for Resources.Designer.cs
///
namespace svselect.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Created on first use by the ResourceManager getter and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set, in which case lookups use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Looks up resources under the base name svselect.Properties.Resources in this
                    // assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("svselect.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}

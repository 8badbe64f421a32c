/*
 * Manages the predefined-settings archives for one entry, using a primary group box and a related
 * group box. Each box is backed by a nested Settings object that tracks a saved zip by file index
 * and any uncommitted changes in a temp file. The constructor reads indexes "i" and "i2" from the
 * entry's XML. HandleTypeChange moves the archives between the two boxes when the type switches
 * between a single type ("p", "c", "m") and the combined "pc". Save validates both boxes, copies
 * the temp files to their indexed zip names and writes the indexes and type back into the XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public class SettingsManager
    {
        /// <summary>
        /// Initialised with an empty delegate so it can be raised without a null check. It fires
        /// whenever either box reports a change.
        /// </summary>
        public event EventHandler SettingsChanged = delegate {};

        private readonly Settings settings;
        private readonly Settings relatedSettings;

        public SettingsManager(string iniName, KryptonGroupBox groupBox, KryptonGroupBox relatedGroupBox, XmlElement xml, bool duplicate)
        {
            settings = new Settings(iniName, groupBox);
            settings.SettingsChanged += (_, __) => SettingsChanged(this, EventArgs.Empty);

            relatedSettings = new Settings(iniName, relatedGroupBox);
            relatedSettings.SettingsChanged += (_, __) => SettingsChanged(this, EventArgs.Empty);

            // "i2" is only read when "i" parses, so a related archive is never restored without a
            // primary one. When duplicate is true, the existing files are copied into temp files
            // instead of being adopted, so saving gives the copy its own index.
            int index;
            if (Int32.TryParse(xml.GetAttribute("i"), out index))
            {
                settings.SetInitialFileIndex(index, duplicate);

                if (Int32.TryParse(xml.GetAttribute("i2"), out index))
                    relatedSettings.SetInitialFileIndex(index, duplicate);
            }
        }

        /// <summary>
        /// Deletes the zip files referenced by "i" and "i2", using the same nesting as the
        /// constructor. Errors from File.Delete are ignored.
        /// </summary>
        public static void RemoveZips(string iniName, XmlElement xml)
        {
            int index;
            if (Int32.TryParse(xml.GetAttribute("i"), out index))
            {
                try { File.Delete(Settings.BuildFileName(iniName, index)); }
                catch { }

                if (Int32.TryParse(xml.GetAttribute("i2"), out index))
                    try { File.Delete(Settings.BuildFileName(iniName, index)); }
                    catch { }
            }
        }

        /// <summary>
        /// The entry is valid when the primary box has an archive and the related box is either
        /// hidden or also has one. Reading this property has side effects: when the entry is
        /// invalid, it shows a message and moves focus.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (settings.HasConfiguredSettings && (!relatedSettings.IsVisible || relatedSettings.HasConfiguredSettings))
                    return true;

                // If the primary box is configured, the failing box must be the related one.
                // Otherwise the primary box is reported first.
                var sett = settings.HasConfiguredSettings ? relatedSettings : settings;

                MessageBox.Show(String.Format("Please create or install {0}.", PredefinedSettingsDialog.Description(sett.SettingsType)));
                sett.Focus();
                return false;
            }

        }

        public bool Save(XmlElement result)
        {
            if (!IsValid)
                return false;

            // The primary archive must be saved before anything is written to the XML. If either
            // save fails, the result element is left unchanged.
            if (!settings.Save())
                return false;

            if (relatedSettings.HasConfiguredSettings && !relatedSettings.Save())
                return false;

            result.SetAttribute("i", settings.FileIndex.ToString());

            // The "t" attribute is the primary type, with the related type appended when the
            // related box has an archive. For example, "p" plus "c" gives "pc".
            string ext = settings.SettingsType;
            if (relatedSettings.HasConfiguredSettings)
            {
                result.SetAttribute("i2", relatedSettings.FileIndex.ToString());
                ext += relatedSettings.SettingsType;
            }
            else
                result.RemoveAttribute("i2");

            result.SetAttribute("t", ext);

            return true;
        }

        public void Cleanup()
        {
            settings.Cleanup();
            relatedSettings.Cleanup();
        }

        /// <summary>
        /// Only the related box can be hidden by a type change, so only its original zip is a
        /// candidate for deletion.
        /// </summary>
        public void CleanupOriginalZip()
        {
            relatedSettings.CleanupOriginalZip();
        }

        /// <summary>
        /// Returns false only when the user cancels the choice dialog, so the caller can reject the
        /// type change. Any type string other than the four handled here leaves everything
        /// unchanged and returns true.
        /// </summary>
        public bool HandleTypeChange(string type)
        {
            if (type == "p" || type == "c" || type == "m")
            {
                if (settings.HasConfiguredSettings && relatedSettings.HasConfiguredSettings)
                {
                    // Both boxes hold archives but only one box will remain. The user picks which
                    // to keep, with each archive's size shown. Choosing the partial one moves the
                    // related box's file into the primary box.
                    using (var dlg = new ChooseSettingsDialog(type, settings.ZipSize, relatedSettings.ZipSize))
                    {
                        if (dlg.ShowDialog() != DialogResult.OK)
                            return false;

                        if (dlg.KeepPartial)
                            relatedSettings.TransferFileInfoTo(settings);
                    }
                }
                else if (relatedSettings.HasConfiguredSettings)
                    // Old was 'pc' and is now 'p', keep the partial
                    relatedSettings.TransferFileInfoTo(settings);

                relatedSettings.Hide();
                settings.Handle(type);
            }
            else if (type == "pc")
            {
                // The related box will show type "c", so an archive the primary box held as "c" is
                // moved to it.
                if (settings.SettingsType == "c")
                    // Old was 'c' and is now 'pc', keep the partial in '.c'
                    settings.TransferFileInfoTo(relatedSettings);

                // Handle("c") makes the related box visible again straight afterwards.
                relatedSettings.Hide();
                settings.Handle("p");
                relatedSettings.Handle("c");
            }

            return true;
        }

        /// <summary>
        /// Holds the state for one group box. FileIndex names the committed zip (-1 means none).
        /// tempFileName holds uncommitted content, and initialFileIndex is the index the entry was
        /// loaded or last saved with. The temp file takes priority over the indexed file when
        /// checking and editing.
        /// </summary>
        private class Settings
        {
            public event EventHandler SettingsChanged = delegate { };

            public string SettingsType { get; private set; }
            public int FileIndex { get; set; }
            public bool HasZip { get; set; }
            public string ZipSize { get; private set; }

            private readonly string iniName;
            private readonly KryptonGroupBox groupBox;
            private readonly KryptonLabel Explanation;
            private readonly KryptonLabel ZipInfo;
            private readonly KryptonButton Button1;
            private readonly KryptonButton Button2;
            private readonly ToolTipWrapper toolTipWrapper;
            private string tempFileName;
            private int initialFileIndex;

            private static readonly Dictionary<string, string> SettingsExplanationMap = new Dictionary<string, string>
            {
                { "p", "Applied if no user profile archive exists." },
                { "c", "Applied always, after import of user profile archive." },
                { "m", "Applied always." }
            };

            public Settings(string iniName, KryptonGroupBox groupBox)
            {
                this.iniName = iniName;
                this.groupBox = groupBox;

                // The child controls are taken by position: 0 is the explanation label, 1 the info
                // label, 3 the install/update button and 2 the create/edit button.
                Explanation = groupBox.Controls[0] as KryptonLabel;
                ZipInfo = groupBox.Controls[1] as KryptonLabel;
                Button1 = groupBox.Controls[3] as KryptonButton;
                Button2 = groupBox.Controls[2] as KryptonButton;

                initialFileIndex = FileIndex = -1;

                toolTipWrapper = new ToolTipWrapper(groupBox);

                // Without both buttons, no click handlers or zip-availability check are set up.
                if (Button1 == null || Button2 == null)
                    return;

                if (!FlexZip.CanZip)
                {
                    Button2.Enabled = false;
                    toolTipWrapper.Set(Button2, "This function depends on FlexEngine functionality that is not available.\r\nPlease repair your installation.");
                }

                Button1.Click += (_, __) =>
                {
                    if (InstallOrUpdateZip())
                        Button1.Focus();
                };

                Button2.Click += (_, __) =>
                {
                    if (CreateOrEditZip())
                        Button2.Focus();
                };
            }

            public void Focus()
            {
                Button2.Focus();
            }

            public void SetInitialFileIndex(int index, bool duplicate)
            {
                // FileIndex stays -1 in the duplicate case, so Save later allocates a fresh index.
                // If the copy fails, tempFileName is cleared so the entry starts without an
                // archive.
                if (duplicate)
                {
                    try { File.Copy(BuildFileName(index), GetTempFileName(), true); } catch { tempFileName = null; }
                }
                else
                    initialFileIndex = FileIndex = index;
            }

            public bool Save()
            {
                // Kept so FileIndex can be restored if no index is found or the copy throws after
                // FindAvailableFileIndex has already changed it.
                int curFileIndex = FileIndex;

                try
                {
                    // With no temp file nothing was changed, so the existing committed file, if
                    // any, stands.
                    if (String.IsNullOrEmpty(tempFileName))
                        return true;

                    if (FileIndex != -1 || FindAvailableFileIndex())
                    {
                        File.Copy(tempFileName, BuildFileName(FileIndex), true);

                        // After the copy, the temp file is deleted, and the index becomes the new
                        // baseline for FindAvailableFileIndex and CleanupOriginalZip.
                        Cleanup();
                        initialFileIndex = FileIndex;
                        return true;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(String.Format("Error saving predefined settings:\r\n\r\n{0}", e.Message));
                }

                FileIndex = curFileIndex;
                return false;
            }

            public void Cleanup()
            {
                if (!String.IsNullOrEmpty(tempFileName))
                {
                    try { File.Delete(tempFileName); tempFileName = null; }
                    catch { }
                }
            }

            public void CleanupOriginalZip()
            {
                // A hidden box with a loaded index means the archive was dropped by a type change,
                // so its committed zip is removed.
                if (!groupBox.Visible && initialFileIndex != -1)
                    try { File.Delete(BuildFileName(initialFileIndex)); }
                    catch { }
            }

            /// <summary>
            /// Moves this box's committed index and temp file to the recipient and leaves this box
            /// empty. The initial indexes are swapped rather than copied, so each box keeps one
            /// baseline index.
            /// </summary>
            public void TransferFileInfoTo(Settings recipient)
            {
                recipient.FileIndex = FileIndex;
                recipient.tempFileName = tempFileName;

                int tmpInit = recipient.initialFileIndex;
                recipient.initialFileIndex = initialFileIndex;
                initialFileIndex = tmpInit;

                FileIndex = -1;
                tempFileName = null;
            }

            public bool IsVisible
            {
                get
                {
                    return groupBox.Visible;
                }
            }

            public bool HasConfiguredSettings
            {
                get
                {
                    // An archive counts only while its box is shown, so a hidden box never makes
                    // IsValid fail or gets saved.
                    return IsVisible && HasZip;
                }
            }

            public void Hide()
            {
                groupBox.Visible = false;
            }

            public void Handle(string type)
            {
                SettingsType = type;

                groupBox.Visible = true;
                groupBox.Text = PredefinedSettingsDialog.Description(type);
                // The type must be a key of SettingsExplanationMap ("p", "c" or "m"). Any other
                // value throws KeyNotFoundException.
                Explanation.Text = SettingsExplanationMap[type];

                UpdateControls();
            }

            private void UpdateControls()
            {
                Button1.Visible = Button2.Visible = false;

                CheckForZip();

                if (HasZip)
                {
                    Button2.Text = "Edit...";
                    Button1.Text = "Update...";
                }
                else
                {
                    Button2.Text = "Create...";
                    Button1.Text = "Install...";
                }

                Button1.Visible = Button2.Visible = true;
            }

            private void CheckForZip()
            {
                HasZip = false;

                // Nothing is configured when there is neither a committed index nor a temp file.
                if (FileIndex == -1 && String.IsNullOrEmpty(tempFileName))
                {
                    ZipInfo.Text = "No predefined settings are configured.";
                    return;
                }

                // A temp file takes precedence over the committed file.
                var fileName = tempFileName ?? BuildFileName(FileIndex);
                if (File.Exists(fileName))
                {
                    ZipInfo.Text = "Predefined settings are configured";

                    try
                    {
                        // Sizes up to 1024 bytes are shown in bytes; larger sizes are rounded up
                        // to whole KB. For example, 1025 bytes gives (1025 + 1023) / 1024 = 2 KB.
                        long value = new FileInfo(fileName).Length;
                        if (value < 1025)
                            ZipSize = String.Format(" ({0} Bytes)", value);
                        else
                            ZipSize = String.Format(" ({0} KB)", (value + 1023) / 1024);

                        ZipInfo.Text += ZipSize;
                        // HasZip becomes true only if the file exists and its length can be read.
                        HasZip = true;
                    }
                    catch { }

                    ZipInfo.Text += ".";
                }
                else
                {
                    // A committed index whose file no longer exists is reported both in the label
                    // and in an error dialog.
                    ZipInfo.Text = String.Format("Predefined settings file '{0}' is missing!", Path.GetFileName(fileName));

                    MessageBox.Show(
                        String.Format("{0} file '{1}' is missing!", PredefinedSettingsDialog.Description(SettingsType), Path.GetFileName(fileName)),
                        "Predefined Settings",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }

            private bool InstallOrUpdateZip()
            {
                using (var dlg = new OpenFileDialog { Title = "Select profile archive", Filter = "Profile Archives (*.zip)|*.zip|All Files (*.*)|*.*" })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The chosen zip overwrites the box's temp file, which is created
                            // first if needed. The committed zip is untouched until Save.
                            File.Copy(dlg.FileName, GetTempFileName(), true);

                            UpdateControls();
                            return RaiseSettingsChanged();
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(String.Format("Error copying selected file:\r\n\r\n{0}", e.Message), "Error copying", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                return false;
            }

            private bool CreateOrEditZip()
            {
                string source = null;
                // Editing starts from the uncommitted temp file if there is one, otherwise from
                // the committed zip. Without an archive, a new empty one is created.
                if (HasZip)
                    source = String.IsNullOrEmpty(tempFileName) ? BuildFileName(FileIndex) : tempFileName;

                ProfileArchive archive;
                if (source != null && File.Exists(source))
                    archive = new ProfileArchive(null, ProfileArchive.Mode.Full, source);
                else
                    archive = new ProfileArchive(null, ProfileArchive.Mode.Full, null);

                using (archive)
                {
                    // The result is written to the temp file only when Expand and Edit both return
                    // true.
                    if (archive.Expand() && archive.Edit())
                    {
                        if (archive.Save(GetTempFileName()))
                        {
                            UpdateControls();

                            return RaiseSettingsChanged();
                        }

                        // If writing fails, the temp file is deleted, which also discards any
                        // earlier uncommitted content in it.
                        Cleanup();
                    }
                }

                return false;
            }

            private string GetTempFileName()
            {
                // Path.GetTempFileName creates an empty file and returns its path. That one path
                // is reused until Cleanup clears it.
                if (String.IsNullOrEmpty(tempFileName))
                    tempFileName = Path.GetTempFileName();

                return tempFileName;
            }

            private string BuildFileName(int fileIndex)
            {
                return BuildFileName(iniName, fileIndex);
            }

            /// <summary>
            /// Index 0 maps to the ini path with its extension replaced by ".zip". Other indexes
            /// add a suffix: for "C:\cfg\App.ini" and index 3, the result is
            /// "C:\cfg\App-UEM-PD-#3.zip".
            /// </summary>
            public static string BuildFileName(string iniName, int fileIndex)
            {
                if (fileIndex == 0)
                    return String.Format("{0}.zip", Path.ChangeExtension(iniName, null));

                return String.Format("{0}-UEM-PD-#{1}.zip", Path.ChangeExtension(iniName, null), fileIndex);
            }

            private bool FindAvailableFileIndex()
            {
                // An entry that already had an index reuses it, so saving overwrites its own zip.
                if (initialFileIndex != -1)
                {
                    FileIndex = initialFileIndex;
                    return true;
                }

                bool found = false;

                // Searches indexes 1 to 999 for the first name with no existing file. If index 100
                // is also taken, the user is asked whether to keep searching, and the default
                // answer is No.
                for (int index = 1; index < 1000; ++index)
                {
                    if (!File.Exists(BuildFileName(index)))
                    {
                        FileIndex = index;
                        found = true;
                        break;
                    }

                    if (index == 100)
                    {
                        var result = MessageBox.Show(
                            "Tried 100 times to find an available file name for the predefined settings.\r\n\r\nDo you want to continue?",
                            "Predefined Settings",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.No)
                            break;
                    }
                }

                if (!found)
                    MessageBox.Show("Failed to find an available file name for the predefined settings.");

                return found;
            }

            /// <summary>
            /// Returns true so the button handlers can return its value directly and then refocus
            /// the button.
            /// </summary>
            private bool RaiseSettingsChanged()
            {
                SettingsChanged(this, EventArgs.Empty);
                return true;
            }
        }
    }
}

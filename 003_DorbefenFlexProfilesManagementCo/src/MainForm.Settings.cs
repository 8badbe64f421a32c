using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Controls;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : KryptonForm
    {
        #region Integration of New Built-in Settings

        /// <summary>
        /// Returns an empty list when no files are found or none are outdated, and null only when
        /// the worker itself threw. An exception raised for a single file is swallowed and that
        /// file is left out. Results are collected in a captured list and read only after the modal
        /// dialog has returned.
        /// </summary>
        private List<OutdatedSettingReference> GetOutdatedSettingsReferencesWithProgress()
        {
            // The key list is copied once and passed to every IniFile constructor during the scan.
            List<string> definedBinarySettingKeys = new List<string>(DefinedBinarySettings.Keys);
            List<OutdatedSettingReference> outdatedReferences = new List<OutdatedSettingReference>();
            Exception scanError = null;
			// Assigned on the UI thread before the scan starts, ahead of the IniInfo objects that
			// CreateOutdatedSettingReference constructs for each file.
			DirectFlex.IniInfo.Settings = settings;

            // The initial maximum of 1 is replaced by the file count through SetMaximum once files
            // are known. With no files, reporting 1 fills the bar.
            using (ProgressDialog progressDialog = new ProgressDialog("Scanning config files for references to outdated built-in settings", 1))
            {
				// Prevents the user from closing the dialog mid-scan. By the time
				// RunWorkerCompleted runs, BackgroundWorker has already cleared IsBusy, so the
				// Close call in that handler succeeds.
				progressDialog.FormClosing += (_, e) =>
				{
					if (progressDialog.Worker.IsBusy)
					{
						e.Cancel = true;
					}
				};

				progressDialog.Worker.DoWork += (sender, e) =>
                {
                    progressDialog.ReportProgress(0, "Collecting config files... 0 found");
                    List<string> allFiles = GetAllIniFiles(progressDialog).ToList();
                    // A case-insensitive sort makes progress messages and the returned list follow
                    // alphabetical order, regardless of letter case.
                    allFiles.Sort(StringComparer.OrdinalIgnoreCase);

                    if (allFiles.Count == 0)
                    {
                        progressDialog.ReportProgress(1, "No config files found.");
                        return;
                    }

                    progressDialog.SetMaximum(allFiles.Count);

					// One search instance is reused for every file in the loop.
					PersonalizationSearch personalizationSearch = new PersonalizationSearch(null);
					for (int i = 0; i < allFiles.Count; i++)
                    {
                        string filePath = allFiles[i];
                        try
                        {
                            OutdatedSettingReference outdatedReference = CollectOutdatedSettingReference(filePath, personalizationSearch, definedBinarySettingKeys);
                            if (outdatedReference != null)
                            {
                                outdatedReferences.Add(outdatedReference);
                            }
                        }
                        catch (Exception)
                        {
                            // Best effort scan, but don't fail the whole thing on one file
                        }

                        // Progress counts every file, including files whose scan failed. For
                        // example, the third of ten files reports value 3 and the text "Scanning
                        // 3/10: name.ini".
                        progressDialog.ReportProgress(i + 1, $"Scanning {i + 1}/{allFiles.Count}: {Path.GetFileName(filePath)}");
                    }
                };

                progressDialog.Worker.RunWorkerCompleted += (sender, e) =>
                {
                    // Error is only non-null when DoWork threw outside the per-file catch, for
                    // example while collecting or sorting files.
                    scanError = e.Error;
                    progressDialog.Close();
                };

                // Modal, so this returns only after the completed handler closes the dialog, and
                // by then the reference list is final.
                progressDialog.ShowDialog(this);
            }

            if (scanError != null)
            {
                MessageBox.Show(
                    $"Failed to scan config files for references to outdated built-in settings.\r\n\r\nError: {scanError.Message}",
                    "Built-in Settings References",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Null lets callers distinguish a failed scan from a scan that found nothing.
                return null;
            }

            return outdatedReferences;
        }

        /// <summary>
        /// Returns null for files that are neither OldSkool nor BinaryOutdated, and for files whose
        /// built-in settings describe to empty text. For OldSkool files, the legacy common settings
        /// are serialised first, so both cases pass the same serialised form to
        /// DescribeBinarySettings.
        /// </summary>
        private OutdatedSettingReference CollectOutdatedSettingReference(string filePath, PersonalizationSearch personalizationSearch, List<string> definedBinarySettingKeys)
        {
            IniFile iniFile = new IniFile(filePath, definedBinarySettingKeys);
            OutdatedSettingsStatus outdatedSettingsStatus = BinarySettings.Utilities.GetOutdatedSettingsStatus(iniFile, BinarySettingsManager.NeedUpgrade);

            // True when the status matches neither of the two outdated values.
            if (outdatedSettingsStatus is not OutdatedSettingsStatus.OldSkool and not OutdatedSettingsStatus.BinaryOutdated)
            {
                return null;
            }

			string serializedBinarySettings = (outdatedSettingsStatus == OutdatedSettingsStatus.OldSkool)
				? BinarySettingsManager.SerializeBinarySettings(iniFile.OldSkoolCommonSettings)
				: iniFile.BinarySettings;

            string builtInSettingsText = personalizationSearch.DescribeBinarySettings(serializedBinarySettings, true);
            if (string.IsNullOrEmpty(builtInSettingsText))
            {
                return null;
            }

            return CreateOutdatedSettingReference(iniFile, builtInSettingsText, outdatedSettingsStatus);
        }

        /// <summary>
        /// Failures are keyed case-insensitively by FailureDisplayKey, so a later failure with the
        /// same key overwrites an earlier one. An attempt that returns false with a null reason
        /// (the status was neither outdated value) is counted neither as a success nor as a
        /// failure.
        /// </summary>
        private void UpdateAllOutdatedSettings(IEnumerable<OutdatedSettingReference> references)
		{
			// Captured before InitializeIniTree rebuilds the tree, so the previously open file can
			// be reselected afterwards.
			string selectedFilePath = editPane.FileName;
            int successCount = 0;
            Dictionary<string, string> updateFailures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> definedBinarySettingKeys = new List<string>(DefinedBinarySettings.Keys);
            foreach (OutdatedSettingReference reference in references)
            {
                if (TryUpgradeOutdatedSettings(reference, definedBinarySettingKeys, out string failureReason))
                {
                    successCount++;
                }
                else if (failureReason != null)
                {
                    updateFailures[reference.FailureDisplayKey] = failureReason;
                }
            }

            InitializeIniTree();

            if (!string.IsNullOrEmpty(selectedFilePath))
            {
                SelectIniTreeFile(selectedFilePath);
                // Refreshes the history page, since the selected file may have been rewritten and
                // versioned by the upgrade.
                HandleVersionHistory();
            }

            if (successCount > 0)
            {
                MessageBox.Show(
                    $"Upgraded outdated built-in settings references in {successCount} config file{(successCount == 1 ? string.Empty : "s")}.",
                    "Built-in Settings References",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

            if (updateFailures.Count > 0)
            {
                using DeleteError deleteError = new DeleteError("Built-in settings upgrade errors", updateFailures, false, "could not be upgraded");
                deleteError.ShowDialog(this);
            }
        }

        /// <summary>
        /// The display name is the title when it is non-blank and, once trimmed, differs (ignoring
        /// case) from the file name without its extension; otherwise it is that bare file name. A
        /// silo, if present, prefixes the relative path. For example, on Windows, with silo "S1",
        /// relative path "Apps", file "Office.ini" and title "Office ", the display name is
        /// "Office" and the path becomes "S1\Apps\". With title "Word Setup", the path becomes
        /// "S1\Apps\Office.ini".
        /// </summary>
        private OutdatedSettingReference CreateOutdatedSettingReference(IniFile iniFile, string description, OutdatedSettingsStatus outdatedSettingsStatus)
        {
            IniInfo configFile = new IniInfo(iniFile);
            string fileName = configFile.FileName;
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string title = configFile.Title;
            bool titleDiffersFromFileName = !string.IsNullOrWhiteSpace(title) && !string.Equals(title.Trim(), fileNameWithoutExtension, StringComparison.OrdinalIgnoreCase);

            string configFileDisplayName = titleDiffersFromFileName ? title : fileNameWithoutExtension;
            string relativeFilePath = (configFile.RelativePath ?? string.Empty);

            if (!string.IsNullOrEmpty(configFile.Silo))
            {
                relativeFilePath = string.IsNullOrEmpty(relativeFilePath)
                    ? configFile.Silo
                    : Path.Combine(configFile.Silo, relativeFilePath);
            }

            // Computed before the branch below changes relativeFilePath, so the key is always
            // silo, relative path and file name, whatever the title.
            string failureDisplayKey = Path.Combine(relativeFilePath, Path.GetFileName(fileName));

            // When the title is shown instead of the file name, the file name is appended to the
            // path so the real file stays visible. Otherwise a trailing separator is added; an
            // empty path stays empty.
            if (titleDiffersFromFileName)
            {
                relativeFilePath = Path.Combine(relativeFilePath, Path.GetFileName(fileName));
            }
            else if (!string.IsNullOrEmpty(relativeFilePath) && !relativeFilePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                relativeFilePath += Path.DirectorySeparatorChar;
            }

            return new OutdatedSettingReference(fileName, relativeFilePath, configFileDisplayName, description, outdatedSettingsStatus, failureDisplayKey);
        }

        /// <summary>
        /// Projects each reference into a row of path, display name and description, and returns
        /// the dialog result for the caller to act on.
        /// </summary>
        private DialogResult ShowOutdatedSettingsReferencesDialog(IList<OutdatedSettingReference> references)
        {
            List<OutdatedSettingsReferencesDialog.ReferenceRow> rows = references
                .Select(reference => new OutdatedSettingsReferencesDialog.ReferenceRow(
                    reference.RelativeFilePath,
                    reference.ConfigFileDisplayName,
                    reference.Description))
                .ToList();

            using OutdatedSettingsReferencesDialog dialog = new OutdatedSettingsReferencesDialog(rows);
            return dialog.ShowDialog(this);
        }

        /// <summary>
        /// Re-reads the file from disk instead of reusing the scan's IniFile, then converts it
        /// according to the status recorded at scan time. failureReason comes from Save's out
        /// parameter or from an exception message, and stays null only for the unexpected-status
        /// case.
        /// </summary>
        private bool TryUpgradeOutdatedSettings(OutdatedSettingReference outdatedReference, List<string> definedBinarySettingKeys, out string failureReason)
        {
            failureReason = null;

            try
            {
                IniFile iniFile = new IniFile(outdatedReference.FilePath, definedBinarySettingKeys);
                OutdatedSettingsStatus outdatedSettingsStatus = outdatedReference.OutdatedSettingsStatus;

                if (outdatedSettingsStatus == OutdatedSettingsStatus.OldSkool)
                {
                    iniFile.BinarySettings = BinarySettingsManager.SerializeBinarySettings(iniFile.OldSkoolCommonSettings);
                }
                else if (outdatedSettingsStatus == OutdatedSettingsStatus.BinaryOutdated)
                {
                    // Round-trips the stored string through deserialise and serialise, rewriting
                    // it in the form the serialiser now produces.
                    iniFile.BinarySettings = BinarySettingsManager.SerializeBinarySettings(Manager.DeserializeBinarySettings(iniFile.BinarySettings));
                }
                else
                {
                    // if something changed since collection time
                    return false;
                }

                // The version creator is built before Save, but CreateVersion is only called after
                // the save succeeds.
                FileVersionCreator fileVersionCreator = null;
                if (settings.VersionHistory)
                {
                    fileVersionCreator = new FileVersionCreator(settings.RootPath, iniFile.FileName, settings.MaxVersions);
                }

                if (!iniFile.Save(preventDeserialize: false, out failureReason))
                {
                    return false;
                }

                fileVersionCreator?.CreateVersion();
                // The changelog entry is likewise written only after a successful save.
                Changelog.LogChange(iniFile.FileName, Changelog.ChangeEvent.Updated);

                return true;
            }
            catch (Exception exception)
            {
                failureReason = exception.Message;
                return false;
            }
        }
        #endregion

        #region Tab "Personalization Settings"

        /// <summary>
        /// Must run before HandleVersionHistory, which dereferences the versionHistory created
        /// here.
        /// </summary>
        private void InitializePersonalizationTabs()
        {
			InitializePredefinedSettingsContextMenu();
			Utilities.FixSelectAllForMultilineTextBox(textComments);

			// Moves focus to the header label, so the assignments text box does not keep keyboard
			// focus.
			rtbAssignments.Enter += (_, _) =>
			{
				lblAssignmentHeader.Focus();
			};

			versionHistory = new VersionHistoryList();
		}

        #endregion

        #region Tab "Information"

		/// <summary>
		/// Focuses the selected page's first child control, then refreshes page-specific state.
		/// Import/Export and Predefined Settings get focus only. Profile Cleanup re-evaluates only
		/// if the content-changed flag is set. The restore tooltip is refreshed only when version
		/// history is enabled, based on unsaved edits or read-only mode.
		/// </summary>
		private void navigatorEditPane_Selected(object sender, KryptonPageEventArgs e)
		{
			var controls = e.Item.Controls;
			if (controls.Count > 0)
			{
				controls[0].Focus();
			}

			if (e.Item != pageImportExport)
			{
				if (e.Item == pageProfileCleanup)
				{
					ManageProfileCleanupDependencies(false);
				}
				else if (e.Item != pagePredefinedSettings)
				{
					if (e.Item == pageInformation)
					{
						UpdateSummaryDetails();
					}
					else if (e.Item == pageVersionHistory && settings.VersionHistory)
					{
                        versionHistory.HandleRestoreButtonToolTip(editPane.IsDirty || IsPersonalizationReadOnly);
						listVersionHistory.Focus();
					}
				}
			}
		}

        private void ImportExportContentChanged(object sender, EventArgs e)
        {
            // Defers the costly check until the Profile Cleanup page is next selected.
            evaluateImportExportContentForProfileCleanup = true;
        }

		private void ProfileCleanupContentChanged(object sender, EventArgs e)
		{
			// Changes on the Profile Cleanup page force an immediate re-evaluation.
			ManageProfileCleanupDependencies(true);
		}

		/// <summary>
		/// When locked down, the full path is hidden by swapping a known root for a fixed prefix.
		/// For example, with SilosPath "C:\R\Silos", "C:\R\Silos\A\x.ini" shows as "Silos\A\x.ini".
		/// The silo root is checked first, and only with silo support on; an unmatched path shows
		/// just the file name.
		/// </summary>
		public void SetInformationDetails(string fullName, string title, string description)
        {
            string informationIniLocation;
            if (lockDown.IsLockedDown)
            {
                if (settings.SiloSupport && fullName.StartsWith(settings.SilosPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    informationIniLocation = "Silos" + fullName.Substring(settings.SilosPath.Length);
                }
                else if (fullName.StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    informationIniLocation = "General" + fullName.Substring(settings.GeneralPath.Length);
                }
                else
                {
                    informationIniLocation = Path.GetFileName(fullName);
                }
            }
            else
            {
                informationIniLocation = fullName;
            }

            AmpersandHelper.Set(labelInformationIniLocation, informationIniLocation);
            textTitle.Text = title;
            textDescription.Text = description;

            LoadComments(fullName);
            UpdateSummaryDetails();
        }

        /// <summary>
        /// The Assignments page is present only while the file appears in AssignedItems. The
        /// Contains checks keep the page from being added twice or removed when absent.
        /// RenderOutput's returned count drives the singular or plural header.
        /// </summary>
        public void HandleAssignments(string fullName)
        {
            if (AssignedItems.Contains(fullName))
            {
                int countAssignments = AssignedItems.RenderOutput(fullName, rtbAssignments);

                lblAssignmentHeader.Text =
                    $"This setting is referenced by the following assignment{(countAssignments == 1 ? string.Empty : "s")}:";

                if (!navigatorEditPane.Pages.Contains(pageAssignments))
                {
                    navigatorEditPane.Pages.Add(pageAssignments);
                }
            }
            else
            {
                if (navigatorEditPane.Pages.Contains(pageAssignments))
                {
                    navigatorEditPane.Pages.Remove(pageAssignments);
                }
            }
        }

		/// <summary>
		/// Comments live in a sidecar file with the same path and a .comments extension, whose root
		/// element's inner text is the comment. The box is cleared first, so a missing or
		/// unreadable file leaves it empty; load errors are ignored. With XmlResolver null, no
		/// external resources are resolved.
		/// </summary>
		private void LoadComments(string fullName)
		{
			string comments = Path.ChangeExtension(fullName, ".comments");
			textComments.Text = string.Empty;

			try
			{
				if (File.Exists(comments))
				{
					System.Xml.XmlDocument xmlDocument = new() { 
						XmlResolver = null 
                    };
					xmlDocument.Load(comments);
					textComments.Text = xmlDocument.DocumentElement.InnerText;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Whitespace-only text counts as no comment: the sidecar is deleted (errors ignored) and
		/// the box is cleared. Unlike the delete branch, a failure while writing is not caught
		/// here.
		/// </summary>
		public void SaveComments(string fullName)
		{
			string comments = Path.ChangeExtension(fullName, ".comments");
			if (textComments.Text.Trim().Length > 0)
			{
				System.Xml.XmlDocument xmlDocument = new() {
					XmlResolver = null 
				};
				xmlDocument.LoadXml("<comments />");
				// Setting InnerText escapes markup characters, so the comment is stored as literal
				// text.
				xmlDocument.DocumentElement.InnerText = textComments.Text;
				Utilities.SaveWithUtf8BOM(xmlDocument, comments);
			}
			else
			{
				try
				{
					if (File.Exists(comments))
					{
						File.Delete(comments);
					}
				}
				catch
				{
				}

				textComments.Text = string.Empty;
			}
		}

        private void CommentsTextChanged(object sender, EventArgs e)
        {
            // Any change to the comment text marks the edit pane dirty.
            editPane.IsDirty = true;
        }

		/// <summary>
		/// Formats each summary line as a bullet; for example, lines "A" and "B" become "• A\n•
		/// B\n". An empty collection produces an empty string, which triggers the fallback text.
		/// </summary>
		private void UpdateSummaryDetails()
		{
			var lines = editPane.CollectSummaryInformation();

			var sb = new System.Text.StringBuilder();
			foreach (var line in lines)
			{
				sb.AppendFormat("• {0}\n", line);
			}
            labelSummary.LabelText = sb.ToString();

            if (labelSummary.LabelText == string.Empty)
            {
                labelSummary.LabelText = "This config file has no effective content.\n";
            }

            labelSummary.Visible = false; // Little hack, but otherwise the scroll reset won't work
            labelSummary.Visible = true;
		}

		private void ApplicationInfoTextChanged(object sender, EventArgs e)
		{
			// Both fields are pushed together whenever either one changes.
			editPane.UpdateTitleAndDescription(textTitle.Text, textDescription.Text);
		}
		#endregion

        #region Tab Version History

		/// <summary>
		/// VersionHistory takes precedence over ChangelogToDisk. The first call initialises the
		/// list, its columns and both event hooks; later calls only refresh the root path and the
		/// maximum number of versions. The page is kept only if RenderVersionHistory also reports
		/// content.
		/// </summary>
		public void HandleVersionHistory()
		{
			bool showVersionHistoryPage = settings.VersionHistory || settings.ChangelogToDisk;

			if (settings.VersionHistory)
			{
				if (!versionHistory.IsVersionHistoryInitialized)
				{
					versionHistory.BinarySettingsManager = BinarySettingsManager;
					versionHistory.InitializeForVersionHistory(
						settings.RootPath, settings.MaxVersions, HistoryType.VersionHistory, 
						listVersionHistory, btnRestoreVersion, btnCompareVersion, btnDeleteVersion, 
						[ columnVersionHistoryVersion, columnVersionHistoryDate, columnVersionHistoryTime, columnVersionHistoryUser ]);
					// Static event shared by every VersionHistoryList, so the sender check limits
					// this handler to this form's list. Restore is allowed only while there are no
					// unsaved edits.
					VersionHistoryList.RestoreButtonStateEventHandler += (sender, e) => 
					{
						if (sender == versionHistory)
						{
							e.enableRestore = !editPane.IsDirty;
						}
                    };
                    versionHistory.VersionHistoryPostRestoreEventHandler += HandleVersionHistoryPostRestoreAction;
					pageVersionHistory.Text = "Version History";
				}
				else
				{
					SetVersionHistoryEnvironment();
				}

                versionHistory.IsReadOnly = IsPersonalizationReadOnly;
			}
			else if (settings.ChangelogToDisk)
			{
                Changelog changelog = new Changelog(editPane.FileName);
				// Assigns HasData to the flag and tests it in one step, so in changelog mode the
				// page appears only when a changelog exists.
				if (showVersionHistoryPage = changelog.HasData)
				{
					versionHistory.InitializeForChangelog(listVersionHistory, [ columnVersionHistoryDate, columnVersionHistoryTime, columnChangelogChange, columnVersionHistoryUser ]);
					pageVersionHistory.Text = "Changelog";
				}
			}

			if (showVersionHistoryPage)
			{
				showVersionHistoryPage = RenderVersionHistory();
            }

			if (showVersionHistoryPage && !navigatorEditPane.Pages.Contains(pageVersionHistory))
			{
				navigatorEditPane.Pages.Add(pageVersionHistory);
			}
			else if (!showVersionHistoryPage && navigatorEditPane.Pages.Contains(pageVersionHistory))
			{
				navigatorEditPane.Pages.Remove(pageVersionHistory);
			}
		}

		/// <summary>
		/// Returns true only when something was rendered. The changelog is re-read from disk here
		/// rather than reused.
		/// </summary>
		public bool RenderVersionHistory()
		{
			if (settings.VersionHistory)
			{
				return versionHistory.Render(editPane.FileName);
			}
			else if (settings.ChangelogToDisk)
			{
				Changelog changelog = new Changelog(editPane.FileName);
				if (changelog.HasData)
				{
					changelog.Render(listVersionHistory);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only restored .INI files reload the pane. ForceIniReload is set before Load so the
		/// reload sees it; the tree markers are then refreshed.
		/// </summary>
		private void HandleVersionHistoryPostRestoreAction(object sender, VersionHistoryPostRestoreEventArgs e)
		{
			if (e.fileType.Equals(".INI", StringComparison.OrdinalIgnoreCase))
			{
				editPane.ForceIniReload = true;
                editPane.Load(listVersionHistory.Tag.ToString());
				HandleConfigFileStateRefreshPostRestore();
			}
		}

		private void HandleConfigFileStateRefreshPostRestore()
		{
			TreeNode treeNode = treeViewIni.SelectedNode;
			// Reads the restored file fresh, using the path held in the selected node's Tag, so
			// the retired and disabled markers match the restored content.
			IniFile iniFile = new IniFile(treeNode.Tag as string);

			if (iniFile.MarkedForDeletion)
			{
				IniTree.MarkAsRetired(treeNode);
			}
			else
			{
				IniTree.MarkAsRevived(treeNode);
			}

			if (iniFile.Disabled)
			{
				IniTree.MarkAsDisabled(treeNode);
			}
			else
			{
				IniTree.MarkAsEnabled(treeNode);
			}

			HandleRightPane(treeNode);
		}

		private void SetVersionHistoryEnvironment()
		{
			// Null guard for calls made before InitializePersonalizationTabs has run.
			if (versionHistory != null)
			{
				versionHistory.SetRootPath(settings.RootPath);
				versionHistory.SetMaxVersions(settings.MaxVersions);
			}
		}

		#endregion

		#region Tab Profile Cleanup
		/// <summary>
		/// Checks run in priority order: existing cleanup content, referenced common settings, then
		/// missing Import/Export content. Each sets its own tooltip; only when none applies is the
		/// button enabled and its tooltip cleared. The flag is reset first, so each content change
		/// causes at most one non-forced evaluation.
		/// </summary>
		private void ManageProfileCleanupDependencies(bool force)
		{
			if (force || evaluateImportExportContentForProfileCleanup)
			{
				evaluateImportExportContentForProfileCleanup = false;

				if (editPane.HasProfileCleanupContent())
				{
					wrappedLabelProfileCleanup.ButtonEnabled = false;
					toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if Profile Cleanup content is already defined.");
				}
				else if (editPane.HasCommonSettings())
				{
					wrappedLabelProfileCleanup.ButtonEnabled = false;
					toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if Windows Common Settings are referenced.");
				}
				else if (!editPane.HasImportExportContent())
				{
					wrappedLabelProfileCleanup.ButtonEnabled = false;
					toolTipWrapper.Set(wrappedLabelProfileCleanup.Button, "Not available if no Import/Export content is defined.");
				}
				else
				{
					wrappedLabelProfileCleanup.ButtonEnabled = true;
					toolTipWrapper.Clear(wrappedLabelProfileCleanup.Button);
				}
			}
		}
		private void wrappedLabelProfileCleanup_ButtonClicked(object sender, EventArgs e)
		{
			editPane.ConvertImportExportToProfileCleanup();
		}
		#endregion

		#region Tab "Predefined Settings"
		/// <summary>
		/// Set the predefined settings
		/// </summary>
		/// <param name="fullIniName">Name of ini or empty string</param>
		/// <param name="predefinedSettings">If empty and if file <see cref="fullIniName"/> already exists, it is assumed that the settings come from a zip file</param>
		/// <returns>HasOldSkoolPredefinedSettings (true if disabled)</returns>
		public bool SetPredefinedSettingsDetails(string fullIniName, string predefinedSettings, int oldSchoolPredefFlag)
		{
			// Returns true only when the legacy path finds no zip and the flag is non-zero.
			bool result = false;

            if (string.IsNullOrEmpty(predefinedSettings)) 
			{
				// Runs only when no predefined settings XML was supplied.
				result = UpgradeOldSchoolPredefinedSettings(fullIniName, ref predefinedSettings, oldSchoolPredefFlag);
			}

			SetPredefinedSettingsDetails(fullIniName, predefinedSettings);

			return result;
		}

		/// <summary>
		/// With a .zip beside the ini file, builds a single setting element whose type is "c" for
		/// flag 2, "m" for flag 1, and "p" for any other value. For example, flag 1 yields
		/// "&lt;predefined&gt;&lt;setting t='m' i='0'/&gt;&lt;/predefined&gt;". Without a zip, the
		/// string is left unchanged.
		/// </summary>
		private static bool UpgradeOldSchoolPredefinedSettings(string fullIniName, ref string predefinedSettings, int oldSchoolPredefFlag)
		{
			if (File.Exists(Path.ChangeExtension(fullIniName, ".zip")))
			{
				const string template = "<predefined><setting t='{0}' i='0'/></predefined>";
				predefinedSettings = string.Format(template, (oldSchoolPredefFlag == 2) ? "c" : ((oldSchoolPredefFlag == 1) ? "m" : "p"));
				return false;
            }

            return (oldSchoolPredefFlag != 0);
        }

		private void SetPredefinedSettingsDetails(string fullIniName, string predefinedSettings)
		{
			listPredefinedSettings.Items.Clear();
			// Tag records which ini file the list belongs to.
			listPredefinedSettings.Tag = fullIniName;

			if (!string.IsNullOrEmpty(predefinedSettings))
			{
				// Malformed XML is ignored; any rows added before the error remain in the list.
				try
				{
					System.Xml.XmlDocument xmlDocument = new() { 
                        XmlResolver = null 
					};
					xmlDocument.LoadXml(predefinedSettings);
					foreach (var o in xmlDocument.SelectNodes("/predefined/setting"))
					{
						if (o is System.Xml.XmlElement xmlElement)
						{
							AddPredefinedSettingToList(xmlElement);
						}
					}
				}
				catch
				{
				}
			}

			listPredefinedSettings.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
			HandlePredefinedButtonState();
		}

		/// <summary>
		/// Row numbers are 1-based from the current count, so appending to a two-item list shows
		/// "3". Missing attributes give empty strings. Tag keeps the XML element so later actions
		/// can read it.
		/// </summary>
		private ListViewItem AddPredefinedSettingToList(System.Xml.XmlElement element)
		{
			int count = listPredefinedSettings.Items.Count;
			count++;

			string desc;
			string type = element.GetAttribute("t");
			string name = element.GetAttribute("n");
			string launch = element.GetAttribute("l");

			desc = PredefinedSettingsDialog.Description(type);

			var lvi = new ListViewItem([ count.ToString(), name, desc, launch ])
			{
				Tag = element
            };

			RenderPredefinedSettingBasedOnDisabledState(lvi);

			return listPredefinedSettings.Items.Add(lvi);
		}

		/// <summary>
		/// Greyed out only when the disabled attribute is exactly "1". A Tag that is not an
		/// XmlElement leaves the colour unchanged.
		/// </summary>
		private void RenderPredefinedSettingBasedOnDisabledState(ListViewItem lvi)
		{
			var element = lvi.Tag as System.Xml.XmlElement;
			if (element != null)
			{
				if (element.GetAttribute("disabled") == "1")
				{
					lvi.ForeColor = DisabledColor;
				}
				else
				{
					lvi.ForeColor = listPredefinedSettings.ForeColor;
				}
			}
		}

		/// <summary>
		/// In read-only mode, the context menu is removed, Edit becomes View, and Add and Duplicate
		/// are disabled with a tooltip. A single item without a conditions child blocks Add and
		/// Duplicate until conditions are configured. Only the first selected index drives Up and
		/// Down: with three items and index 2 selected, Up is enabled and Down disabled.
		/// </summary>
		private void HandlePredefinedButtonState()
		{
			bool readOnly = IsPersonalizationReadOnly;
			listPredefinedSettings.ContextMenuStrip = readOnly ? null : enableDisableMenu;

			toolTipWrapper.Clear(btnPredefAdd);
			toolTipWrapper.Clear(btnPredefDuplicate);

			btnPredefEdit.Text = btnPredefEdit.Values.Text = readOnly ? "View..." : "Edit...";
			UpdateEditActionUi(!readOnly, "Personalization setting");

			if (readOnly)
			{
				btnPredefAdd.Enabled = false;
				toolTipWrapper.Set(btnPredefAdd, "Not available in read-only mode.");
				btnPredefDuplicate.Enabled = false;
				toolTipWrapper.Set(btnPredefDuplicate, "Not available in read-only mode.");
			}

			if (listPredefinedSettings.Items.Count == 0)
			{
				// An empty list leaves only Add available, and only when the list is writable.
				btnPredefEdit.Enabled = btnPredefDuplicate.Enabled = btnPredefRemove.Enabled = btnPredefUp.Enabled = btnPredefDown.Enabled = false;
				if (!readOnly)
				{
					btnPredefAdd.Enabled = true;
				}
			}
			else
			{
				bool enableAdd = true;
				if (listPredefinedSettings.Items.Count == 1)
				{
					// List contains 1 item only
					var element = listPredefinedSettings.Items[0].Tag as System.Xml.XmlElement;
					if ((element == null) || (element.SelectSingleNode("conditions") == null))
					{
						enableAdd = false;

						if (!readOnly)
						{
							toolTipWrapper.Set(btnPredefAdd, "Before you can add additional predefined settings, you must first edit this predefined setting and configure conditions.");
							toolTipWrapper.Set(btnPredefDuplicate, "Before you can add additional predefined settings, you must first edit this predefined setting and configure conditions.");
						}
					}
				}

				if (!readOnly)
				{
					btnPredefAdd.Enabled = enableAdd;
				}

				if (listPredefinedSettings.SelectedIndices.Count == 0)
				{
					btnPredefEdit.Enabled = btnPredefDuplicate.Enabled = btnPredefRemove.Enabled = btnPredefUp.Enabled = btnPredefDown.Enabled = false;
				}
				else
				{
					if (readOnly)
					{
						btnPredefEdit.Enabled = true;
						btnPredefDuplicate.Enabled = btnPredefRemove.Enabled = btnPredefUp.Enabled = btnPredefDown.Enabled = false;
					}
					else
					{
						btnPredefEdit.Enabled = btnPredefRemove.Enabled = true;
						btnPredefDuplicate.Enabled = enableAdd;
						int selectedIndex = listPredefinedSettings.SelectedIndices[0];
						btnPredefUp.Enabled = (selectedIndex != 0);
						btnPredefDown.Enabled = !(selectedIndex == listPredefinedSettings.Items.Count - 1);
					}
				}
			}
		}

		private void listPredefinedSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			HandlePredefinedButtonState();
		}

		private void listPredefinedSettings_KeyDown(object sender, KeyEventArgs e)
		{
			// Keyboard shortcuts run the button handlers only while the matching button is
			// enabled, so they follow the same rules as the buttons.
			if ((e.KeyCode == Keys.Delete) && btnPredefRemove.Enabled)
			{
				btnPredefRemove_Click(null, null);
			}
			else if ((e.KeyCode == Keys.Enter) && btnPredefEdit.Enabled)
			{
				btnPredefEdit_Click(null, null);
			}
		}
		#endregion
    }
}

/*
 * Shows a modal dialog listing the license evaluation messages for the License.xml file under the
 * given folder's FlexRepository/AgentConfiguration path. Each static entry point builds a
 * LicenseFile from that path and opens the dialog either when forced or when the evaluation
 * requires attention. ShowIfRequired does this only once per distinct folder. The list is filled
 * once the dialog is shown, and after the Manage dialog returns OK the file is read again and the
 * list rebuilt.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing {
    [SkipCodeCoverage]
    public partial class LicenseDialog : ComponentFactory.Krypton.Toolkit.KryptonForm {
        /// <summary>
        /// Shared across all calls: repeating ShowIfRequired with the same folder as last time
        /// shows nothing, while switching folders re-checks.
        /// </summary>
        private static string previousGeneralFolder;

        private readonly string licenseFilePath;

        public static void Show(string generalFolder, bool isLockedDown) {
            Show(generalFolder, isLockedDown, true);
        }

        public static void ShowIfRequired(string generalFolder, bool isLockedDown) {
            if (generalFolder != previousGeneralFolder) {
                previousGeneralFolder = generalFolder;

                Show(generalFolder, isLockedDown, false);
            }
        }

        public static void Show(string generalFolder, bool isLockedDown, bool showAlways) {
            string licenseFilePath = Path.Combine(generalFolder, "FlexRepository", "AgentConfiguration", "License.xml");

            var licenseFile = new LicenseFile(licenseFilePath);

            // With showAlways false, a file that evaluates without needing attention (for example
            // a perpetual license) opens no dialog.
            if (showAlways || licenseFile.RequiresAttention) {
                using (var ld = new LicenseDialog(licenseFilePath, licenseFile.Description, isLockedDown)) {
                    ld.ShowDialog();
                }
            }
        }

        private LicenseDialog(string licenseFilePath, string licenseEvaluationLog, bool isLockedDown) {
            this.licenseFilePath = licenseFilePath;

            InitializeComponent();
            DPIHelper.Initialize(this);

            Utilities.SetDoubleBuffering(listView, true);

            // Prevent selecting items.
            listView.ItemSelectionChanged += (_, e) => {
                // Clearing both flags on every selection change undoes any click at once, so rows
                // never appear selected.
                e.Item.Selected = e.Item.Focused = false;
            };

            ResizeEnd += (_, __) => {
                SizeListView();
            };

            Shown += (_, __) => {
                RenderLicenseEvaluationLogItems(licenseEvaluationLog);
            };

            // In locked-down mode the license can be viewed but not changed.
            btnManage.Enabled = !isLockedDown;
        }

        private void SizeListView() {
            // Resize and render can run off the UI thread, so the call is marshalled back before
            // touching controls.
            if (InvokeRequired) {
                Invoke(new Action(() => {
                    SizeListView();
                }));
                return;
            }

            // Size the column header to the ListView width so that items which overflow allow horizontal scrolling.
            listViewColumnHeader.Width = listView.ClientRectangle.Width;
        }

        private void RenderLicenseEvaluationLogItems(string licenseEvaluationLog) {
            foreach (string item in LicenseUtils.ParseLicenseEvaluationLog(licenseEvaluationLog)) {
                listView.Items.Add(item);
            }

            // A log that parses to no entries, such as an empty one, still gets a visible message.
            if (listView.Items.Count == 0) {
                listView.Items.Add("Error evaluating license.");
            }

            SizeListView();
        }

        private void btnManage_Click(object sender, EventArgs e) {
            using (var dlg = new LicenseManagementDialog(licenseFilePath)) {
                if (dlg.ShowDialog() == DialogResult.OK) {
                    // Old entries are cleared first so the reloaded messages replace them rather
                    // than being appended.
                    listView.Items.Clear();

                    // Reload license information and refresh UI.
                    var licenseFile = new LicenseFile(licenseFilePath);
                    RenderLicenseEvaluationLogItems(licenseFile.Description);
                }
            }
        }
    }
}

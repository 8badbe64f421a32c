/*
 * Lets the user edit their own environments as name and path rows in a grid, and on OK replaces
 * the user's whole Environments registry key with the rows that pass validation. The constructor
 * fills the grid from settings.EnvironmentSettings.Settings. btnOK_Click checks every row,
 * rewrites the key, and clears settings.SelectedEnvironment if the active environment no longer
 * matches. It then refills that same shared dictionary so the rest of the console sees the new
 * list. Cancel closes the form without touching the registry or settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.Environments
{
    /// <summary>
    /// Edits the user's own environments (name and configuration share path). OK writes them to
    /// the user's Environments key; when the active environment is removed or its path changed,
    /// the selection is cleared so the console switches to another one.
    /// </summary>
    public class ConfigureEnvironments : KryptonForm
    {
        private const string EnvironmentsKey = Constants.SettingsRegistryKey + @"\Environments";

        private readonly Settings settings;

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel labelHeader;
        private DataGridView grid;
        private DataGridViewTextBoxColumn columnName;
        private DataGridViewTextBoxColumn columnPath;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public ConfigureEnvironments(Settings settings)
        {
            this.settings = settings;

            InitializeComponent();
            DPIHelper.Initialize(this);

            foreach (KeyValuePair<string, string> environment in settings.EnvironmentSettings.Settings)
            {
                grid.Rows.Add(environment.Key, environment.Value);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so the loop below reads its typed value.
            grid.EndEdit();
            var environments = new SortedDictionary<string, string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Skips the empty placeholder row the grid keeps at the bottom for adding entries.
                if (row.IsNewRow)
                    continue;

                // A cell the user never filled has a null value, so it counts as an empty string
                // here.
                string name = (row.Cells[0].Value as string ?? string.Empty).Trim();
                string path = (row.Cells[1].Value as string ?? string.Empty).Trim();
                // Duplicates are caught by the dictionary key, so the first row with a name is
                // kept and the second one is rejected.
                if (name.Length == 0 || path.Length == 0 || environments.ContainsKey(name))
                {
                    MessageBox.Show(name.Length == 0 || path.Length == 0 ? "Each environment needs a name and a path." : string.Format("Environment name '{0}' is used more than once.", name),
                        "Invalid environment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Moves the focus to the cell at fault. For example, name "Test" with an empty
                    // path selects column 1, while an empty or repeated name selects column 0.
                    grid.CurrentCell = row.Cells[name.Length == 0 || environments.ContainsKey(name) ? 0 : 1];
                    return;
                }
                environments.Add(name, path);
            }

            try
            {
                // Passing false means a missing key raises no error. Deleting first ensures that
                // values of removed environments do not survive the rewrite.
                Registry.CurrentUser.DeleteSubKeyTree(EnvironmentsKey, false);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EnvironmentsKey))
                {
                    foreach (KeyValuePair<string, string> environment in environments)
                    {
                        key.SetValue(environment.Key, environment.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open and the in-memory settings are left unchanged.
                MessageBox.Show(string.Format("Error saving environments:\r\n\r\n{0}", ex.Message), "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The active environment must still exist with the same path.
            string selected = settings.SelectedEnvironment;
            // The old path is still available here because the dictionary is only cleared below.
            // The comparison ignores case, so \\srv\a changed to \\SRV\A keeps the selection,
            // while \\srv\b clears it.
            if (string.IsNullOrEmpty(selected) || !environments.TryGetValue(selected, out string selectedPath) ||
                string.Compare(settings.EnvironmentSettings.Settings[selected], selectedPath, true) != 0)
            {
                settings.SelectedEnvironment = null;
            }

            settings.EnvironmentSettings.Settings.Clear();
            foreach (KeyValuePair<string, string> environment in environments)
            {
                settings.EnvironmentSettings.Settings.Add(environment.Key, environment.Value);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.labelHeader = new KryptonLabel();
            this.grid = new DataGridView();
            this.columnName = new DataGridViewTextBoxColumn();
            this.columnPath = new DataGridViewTextBoxColumn();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.labelHeader);
            this.kryptonPanel.Controls.Add(this.grid);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(584, 281);
            this.kryptonPanel.TabIndex = 0;
            // 
            // labelHeader
            // 
            this.labelHeader.LabelStyle = LabelStyle.NormalControl;
            this.labelHeader.Location = new System.Drawing.Point(9, 9);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(560, 20);
            this.labelHeader.TabIndex = 3;
            this.labelHeader.Values.Text = "Environments (name and path of each configuration share):";
            // 
            // grid
            // 
            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.Columns.AddRange(new DataGridViewColumn[] { this.columnName, this.columnPath });
            this.grid.Location = new System.Drawing.Point(12, 35);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(560, 203);
            this.grid.TabIndex = 0;
            this.columnName.HeaderText = "Name";
            this.columnName.Width = 150;
            this.columnPath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.columnPath.HeaderText = "Path";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(386, 246);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(482, 246);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // ConfigureEnvironments
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 281);
            this.Controls.Add(this.kryptonPanel);
            this.MinimizeBox = false;
            this.Name = "ConfigureEnvironments";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configure Environments";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

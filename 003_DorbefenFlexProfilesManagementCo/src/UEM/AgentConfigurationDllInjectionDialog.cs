/*
 * Edits the list of executable paths excluded from DLL injection for one UEM setting, stored in
 * its "list" attribute. Add and Edit open a DirectFlexExecutable dialog for a single path. List
 * items hold paths passed through AmpersandHelper.Convert, and a path is reverted before it is
 * edited. Each user change ends in HandleListUpdate, which marks the dialog dirty. The base dialog
 * loads and saves through the two overridden attribute methods, and the static search helpers
 * expose the same attribute under one "Exclusions" field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class AgentConfigurationDllInjectionDialog : UemSettingsDialog
    {
        private KryptonPanel basePanel;
        private KryptonListBox listExcludedExecutables;
        private FlowLayoutPanel flowLayoutButtonPanel;
        private KryptonButton btnAdd;
        private KryptonButton btnEdit;
        private KryptonButton btnRemove;
        private const string SearchFieldExclusions = "Exclusions";

        internal AgentConfigurationDllInjectionDialog(string folder) : base(folder)
        {
            Text = "DLL Injection Exclusion";
            // Set before InitializeControls so the base class knows which XML setting type this
            // dialog handles.
            xmlType = "exclude";

            InitializeControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only when disposing is true, so the child controls are released through the
                // base helper only on explicit disposal.
                UemSettingsDialog.Dispose(this.basePanel);
                UemSettingsDialog.Dispose(this.listExcludedExecutables);
                UemSettingsDialog.Dispose(this.btnAdd);
                UemSettingsDialog.Dispose(this.btnEdit);
                UemSettingsDialog.Dispose(this.btnRemove);
                UemSettingsDialog.Dispose(this.flowLayoutButtonPanel);
            }

            base.Dispose(disposing);
        }

        protected void InitializeControls()
        {
            this.basePanel = new KryptonPanel();
            this.listExcludedExecutables = new KryptonListBox();
            this.btnAdd = new KryptonButton();
            this.btnEdit = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.flowLayoutButtonPanel = new FlowLayoutPanel();

            basePanel.Controls.Add(listExcludedExecutables);
            basePanel.Controls.Add(flowLayoutButtonPanel);

            // With the right-to-left flow set below, the first control added sits rightmost, so
            // the buttons read Add, Edit, Remove from left to right.
            flowLayoutButtonPanel.Controls.Add(btnRemove);
            flowLayoutButtonPanel.Controls.Add(btnEdit);
            flowLayoutButtonPanel.Controls.Add(btnAdd);

            // basePanel
            basePanel.Dock = DockStyle.Fill;
            // Because Dock is Fill, this size is only the starting size before the panel is laid
            // out.
            basePanel.Size  = new System.Drawing.Size(GroupWidth - 10, 415);
            basePanel.StateCommon.Color1 = System.Drawing.Color.Transparent;
            basePanel.Padding = new System.Windows.Forms.Padding(15, 3, 15, 0);

            // listExcludedExecutables
            listExcludedExecutables.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listExcludedExecutables.BackStyle = PaletteBackStyle.InputControlStandalone;
            listExcludedExecutables.BorderStyle = PaletteBorderStyle.InputControlStandalone;
            listExcludedExecutables.ItemStyle = ButtonStyle.ListItem;
            listExcludedExecutables.Location = new System.Drawing.Point(8, 20);
            listExcludedExecutables.Name = "listDirectFlexExecutables";
            listExcludedExecutables.PaletteMode = PaletteMode.Global;
            listExcludedExecutables.Size = new System.Drawing.Size(772, 145);
            listExcludedExecutables.TabIndex = 0;
            // Both selection events go to one handler, so the button state is updated whichever
            // event the list raises.
            listExcludedExecutables.SelectedIndexChanged += listDirectFlexExecutables_SelectedValueChanged;
            listExcludedExecutables.SelectedValueChanged += listDirectFlexExecutables_SelectedValueChanged;
            listExcludedExecutables.Dock = DockStyle.Fill;

            // flowLayoutButtonPanel
            flowLayoutButtonPanel.Dock = DockStyle.Bottom;
            flowLayoutButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutButtonPanel.BackColor = System.Drawing.Color.FromArgb(214, 228, 245);
            flowLayoutButtonPanel.AutoSize = true;
            // btnAdd
            btnAdd.Text = "Add...";
            btnAdd.Click += BtnAdd_Click;
            // btnEdit
            btnEdit.Text = "Edit...";
            btnEdit.Click += BtnEdit_Click;
            // Edit and Remove start disabled and are enabled only once an item is selected.
            btnEdit.Enabled = false;
            // btnRemove
            btnRemove.Text = "Remove...";
            btnRemove.Click += BtnRemove_Click;
            btnRemove.Enabled = false;


            AddPanel(basePanel);

            MakeGroupResizable();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            using (DirectFlexExecutable addDirectFlex = new DirectFlexExecutable(false, true))
            {
                if (addDirectFlex.ShowDialog() == DialogResult.OK)
                {
                    // The path is converted for display; selecting the new item triggers the
                    // selection handler, which enables Edit and Remove.
                    KryptonListItem item = new KryptonListItem {ShortText = AmpersandHelper.Convert(addDirectFlex.Path)};
                    listExcludedExecutables.Items.Add(item);
                    listExcludedExecutables.SelectedItem = item;
                    HandleListUpdate();
                }
            }
        }

        private void BtnEdit_Click(object sender, EventArgs e)
        {
            // Does nothing when no item is selected.
            if (listExcludedExecutables.SelectedItem is KryptonListItem selectedItem)
            {
                using (DirectFlexExecutable editDirectFlex = new DirectFlexExecutable(false, true))
                {
                    // Reverting gives the editor the raw path, and converting again on OK keeps
                    // every list item in the same converted form.
                    editDirectFlex.Path = AmpersandHelper.Revert(selectedItem.ShortText);
                    if (editDirectFlex.ShowDialog() == DialogResult.OK)
                    {
                        selectedItem.ShortText = AmpersandHelper.Convert(editDirectFlex.Path);
                        HandleListUpdate();
                    }
                }
            }
        }

        private void BtnRemove_Click(object sender, EventArgs e)
        {
            KryptonListItem selectedItem = listExcludedExecutables.SelectedItem as KryptonListItem;
            int index = listExcludedExecutables.SelectedIndex;
            // Both checks must pass, so a click with no selection is ignored.
            if (selectedItem != null && index != -1)
            {
                // The prompt shows the displayed, converted text of the item.
                if (MessageBox.Show(string.Format("Remove exclusion for '{0}'?", selectedItem.ShortText),
                        "Remove Exclusion?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    listExcludedExecutables.Items.RemoveAt(index);
                    // Keeps the selection on a neighbouring item. For example, with three items,
                    // removing index 2 leaves a count of 2, and Min(2, 1) selects the new last
                    // item. Removing the only item gives Min(0, -1) = -1, so nothing is selected.
                    index = Math.Min(index, listExcludedExecutables.Items.Count - 1);
                    if (index != -1)
                    {
                        listExcludedExecutables.SelectedIndex = index;
                    }
                    HandleListUpdate();
                }
            }
        }

        private void HandleListUpdate()
        {
            // Marks the dialog as changed, then repaints the list so an edited ShortText is shown.
            MarkDirty();
            listExcludedExecutables.Refresh();
        }

        private void listDirectFlexExecutables_SelectedValueChanged(object sender, EventArgs e)
        {
            // Edit and Remove are enabled together exactly when SelectedIndex is not -1.
            btnEdit.Enabled = btnRemove.Enabled = !(listExcludedExecutables.SelectedIndex == -1);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // Fills the list from the saved "list" attribute; loading always reports success.
            PathStringToListBox(setting.GetAttribute("list"), listExcludedExecutables);
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // An empty list is rejected with a message, and returning false reports to the caller
            // that nothing was saved.
            if (listExcludedExecutables.Items.Count == 0)
            {
                MessageBox.Show("Please configure at least one executable.", "Invalid Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Writes the list back to the same "list" attribute that loading reads.
            SetAttribute("list", ListBoxToPathString(listExcludedExecutables));
            return true;
        }

        private static IList<string> GetSearchFields()
        {
            // Returns one search field, whose name matches the dictionary key built in
            // GetSearchValues.
            return new[] { SearchFieldExclusions };
        }

        private static Dictionary<string, string> GetSearchValues(System.Xml.XmlElement setting)
        {
            // Reads the same "list" attribute as loading and turns its multiple values into
            // searchable text under the Exclusions key.
            return new Dictionary<string, string>
            {
                { SearchFieldExclusions, SearchUtilities.MultipleValuesToText(setting.GetAttribute("list")) }
            };
        }
    }
}

namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
    partial class SearchListView
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelNoItemsFound = new System.Windows.Forms.Label();
            this.list = new System.Windows.Forms.ListView();
            this.textSearch = new SearchBox();
            this.SuspendLayout();
            this.labelNoItemsFound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.labelNoItemsFound.BackColor = System.Drawing.Color.White;
            this.labelNoItemsFound.Location = new System.Drawing.Point(3, 27);
            this.labelNoItemsFound.Name = "labelNoItemsFound";
            this.labelNoItemsFound.Size = new System.Drawing.Size(170, 23);
            this.labelNoItemsFound.TabIndex = 9;
            this.labelNoItemsFound.Text = "### NoApplicationsFound";
            this.labelNoItemsFound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.list.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
             | System.Windows.Forms.AnchorStyles.Left)
             | System.Windows.Forms.AnchorStyles.Right));
            this.list.FullRowSelect = true;
            this.list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.list.HideSelection = false;
            this.list.Location = new System.Drawing.Point(0, 24);
            this.list.Name = "list";
            this.list.Size = new System.Drawing.Size(180, 220);
            this.list.TabIndex = 8;
            this.list.UseCompatibleStateImageBehavior = false;
            this.list.View = System.Windows.Forms.View.Details;
            if (this.isCheckBoxesList)
            {
                this.list.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckBoxesList_ItemCheck);
                this.list.CheckBoxes = true;
            }
            else
            {
                this.list.VirtualMode = true;
                this.list.VirtualListSize = 10000;
                this.list.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
                this.list.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.list_RetrieveVirtualItem);
                this.list.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.list_VirtualItemsSelectionRangeChanged);
            }
            this.textSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.textSearch.Cue = "### SearchApplication";
            this.textSearch.Location = new System.Drawing.Point(0, 0);
            this.textSearch.Name = "textSearch";
            this.textSearch.Size = new System.Drawing.Size(180, 20);
            this.textSearch.TabIndex = 7;
            this.textSearch.TextChanged += new System.EventHandler(this.textSearch_TextChanged);
            this.textSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textSearch_KeyUp);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelNoItemsFound);
            this.Controls.Add(this.list);
            this.Controls.Add(this.textSearch);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SearchListView";
            this.Size = new System.Drawing.Size(310, 246);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelNoItemsFound;
        private System.Windows.Forms.ListView list;
        private SearchBox textSearch;
    }
}

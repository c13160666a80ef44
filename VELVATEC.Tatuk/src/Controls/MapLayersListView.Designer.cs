namespace VELVATEC.Tatuk.Controls
{
    partial class MapLayersListView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._LayersListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this._ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._MoveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._MoveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this._RemoveLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._Seperator2 = new System.Windows.Forms.ToolStripSeparator();
            this._LayerPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _LayersListView
            // 
            this._LayersListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this._LayersListView.AllowDrop = true;
            this._LayersListView.AutoArrange = false;
            this._LayersListView.CheckBoxes = true;
            this._LayersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this._LayersListView.ContextMenuStrip = this._ContextMenuStrip;
            this._LayersListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LayersListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LayersListView.FullRowSelect = true;
            this._LayersListView.GridLines = true;
            this._LayersListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._LayersListView.Location = new System.Drawing.Point(0, 0);
            this._LayersListView.MultiSelect = false;
            this._LayersListView.Name = "_LayersListView";
            this._LayersListView.OwnerDraw = true;
            this._LayersListView.Size = new System.Drawing.Size(183, 337);
            this._LayersListView.TabIndex = 0;
            this._LayersListView.UseCompatibleStateImageBehavior = false;
            this._LayersListView.View = System.Windows.Forms.View.Details;
            this._LayersListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this._LayersListView_DrawItem);
            this._LayersListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this._LayersListView_ItemChecked);
            this._LayersListView.SelectedIndexChanged += new System.EventHandler(this._LayersListView_SelectedIndexChanged);
            this._LayersListView.DragDrop += new System.Windows.Forms.DragEventHandler(this._LayersListView_DragDrop);
            this._LayersListView.DragOver += new System.Windows.Forms.DragEventHandler(this._LayersListView_DragOver);
            // 
            // _ContextMenuStrip
            // 
            this._ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._MoveUpToolStripMenuItem,
            this._MoveDownToolStripMenuItem,
            this._Separator1,
            this._RemoveLayerToolStripMenuItem,
            this._Seperator2,
            this._LayerPropertiesToolStripMenuItem});
            this._ContextMenuStrip.Name = "_ContextMenuStrip";
            this._ContextMenuStrip.Size = new System.Drawing.Size(159, 126);
            // 
            // _MoveUpToolStripMenuItem
            // 
            this._MoveUpToolStripMenuItem.Name = "_MoveUpToolStripMenuItem";
            this._MoveUpToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this._MoveUpToolStripMenuItem.Text = "Move Up";
            this._MoveUpToolStripMenuItem.Click += new System.EventHandler(this._MoveUpToolStripMenuItem_Click);
            // 
            // _MoveDownToolStripMenuItem
            // 
            this._MoveDownToolStripMenuItem.Name = "_MoveDownToolStripMenuItem";
            this._MoveDownToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this._MoveDownToolStripMenuItem.Text = "Move Down";
            this._MoveDownToolStripMenuItem.Click += new System.EventHandler(this._MoveDownToolStripMenuItem_Click);
            // 
            // _Separator1
            // 
            this._Separator1.Name = "_Separator1";
            this._Separator1.Size = new System.Drawing.Size(177, 6);
            // 
            // _RemoveLayerToolStripMenuItem
            // 
            this._RemoveLayerToolStripMenuItem.Name = "_RemoveLayerToolStripMenuItem";
            this._RemoveLayerToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this._RemoveLayerToolStripMenuItem.Text = "Remove Layer";
            this._RemoveLayerToolStripMenuItem.Click += new System.EventHandler(this._RemoveLayerToolStripMenuItem_Click);
            // 
            // _Seperator2
            // 
            this._Seperator2.Name = "_Seperator2";
            this._Seperator2.Size = new System.Drawing.Size(177, 6);
            // 
            // _LayerPropertiesToolStripMenuItem
            // 
            this._LayerPropertiesToolStripMenuItem.Name = "_LayerPropertiesToolStripMenuItem";
            this._LayerPropertiesToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this._LayerPropertiesToolStripMenuItem.Text = "Layer Properties";
            this._LayerPropertiesToolStripMenuItem.Click += new System.EventHandler(this._LayerPropertiesToolStripMenuItem_Click);
            // 
            // MapLayersListView
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._LayersListView);
            this.Name = "MapLayersListView";
            this.Size = new System.Drawing.Size(183, 337);
            this.Load += new System.EventHandler(this.MapLayersListView_Load);
            this._ContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView _LayersListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _MoveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _MoveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _Separator1;
        private System.Windows.Forms.ToolStripMenuItem _RemoveLayerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _Seperator2;
        private System.Windows.Forms.ToolStripMenuItem _LayerPropertiesToolStripMenuItem;
    }
}

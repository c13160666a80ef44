namespace VELVATEC.LDC.Core
{
    partial class DocAssetInfoForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView _ValuesGrid;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private VisualHint.SmartPropertyGrid.PropertyGrid _InfoGrid;
        private DALRINOR.WinForms.Controls.SearchTextBox _SearchTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem removeFromListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem fetchDocsForModuleToolStripMenuItem;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn filenameDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource lDCDocStoreFileBindingSource;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ValuesGrid = new System.Windows.Forms.DataGridView();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.filenameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeFromListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.fetchDocsForModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lDCDocStoreFileBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._InfoGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._SearchTextBox = new DALRINOR.WinForms.Controls.SearchTextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._ValuesGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lDCDocStoreFileBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._InfoGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _ValuesGrid
            // 
            this._ValuesGrid.AllowUserToAddRows = false;
            this._ValuesGrid.AllowUserToDeleteRows = false;
            this._ValuesGrid.AllowUserToResizeColumns = false;
            this._ValuesGrid.AllowUserToResizeRows = false;
            this._ValuesGrid.AutoGenerateColumns = false;
            this._ValuesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._ValuesGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._ValuesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ValuesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewImageColumn1,
            this.filenameDataGridViewTextBoxColumn});
            this._ValuesGrid.ContextMenuStrip = this.contextMenuStrip;
            this._ValuesGrid.DataSource = this.lDCDocStoreFileBindingSource;
            this._ValuesGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._ValuesGrid.Location = new System.Drawing.Point(13, 12);
            this._ValuesGrid.MultiSelect = false;
            this._ValuesGrid.Name = "_ValuesGrid";
            this._ValuesGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._ValuesGrid.RowHeadersVisible = false;
            this._ValuesGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this._ValuesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ValuesGrid.Size = new System.Drawing.Size(241, 562);
            this._ValuesGrid.TabIndex = 0;
            this._ValuesGrid.SelectionChanged += new System.EventHandler(this._ValuesGrid_SelectionChanged);
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.DataPropertyName = "File";
            this.dataGridViewImageColumn1.HeaderText = "File";
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.Visible = false;
            this.dataGridViewImageColumn1.Width = 29;
            // 
            // filenameDataGridViewTextBoxColumn
            // 
            this.filenameDataGridViewTextBoxColumn.DataPropertyName = "Filename";
            this.filenameDataGridViewTextBoxColumn.HeaderText = "Filename";
            this.filenameDataGridViewTextBoxColumn.Name = "filenameDataGridViewTextBoxColumn";
            this.filenameDataGridViewTextBoxColumn.ReadOnly = true;
            this.filenameDataGridViewTextBoxColumn.Width = 74;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeFromListToolStripMenuItem,
            this.toolStripSeparator2,
            this.fetchDocsForModuleToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(195, 54);
            // 
            // removeFromListToolStripMenuItem
            // 
            this.removeFromListToolStripMenuItem.Name = "removeFromListToolStripMenuItem";
            this.removeFromListToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.removeFromListToolStripMenuItem.Text = "Remove From List";
            this.removeFromListToolStripMenuItem.Click += new System.EventHandler(this.removeFromListToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(191, 6);
            // 
            // fetchDocsForModuleToolStripMenuItem
            // 
            this.fetchDocsForModuleToolStripMenuItem.Name = "fetchDocsForModuleToolStripMenuItem";
            this.fetchDocsForModuleToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.fetchDocsForModuleToolStripMenuItem.Text = "Fetch Docs for Module";
            this.fetchDocsForModuleToolStripMenuItem.Click += new System.EventHandler(this.fetchDocsForModuleToolStripMenuItem_Click);
            // 
            // lDCDocStoreFileBindingSource
            // 
            this.lDCDocStoreFileBindingSource.DataSource = typeof(VELVATEC.Roadsoft.LDC.Core.LDCDocStoreFile);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // _InfoGrid
            // 
            this._InfoGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._InfoGrid.ColumnsLock = true;
            this._InfoGrid.CommentsHeight = 35;
            this._InfoGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._InfoGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._InfoGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._InfoGrid.LabelColumnWidthRatio = 0.42;
            this._InfoGrid.Location = new System.Drawing.Point(3, 303);
            this._InfoGrid.Name = "_InfoGrid";
            this._InfoGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._InfoGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._InfoGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._InfoGrid.Size = new System.Drawing.Size(406, 282);
            this._InfoGrid.TabIndex = 23;
            this._InfoGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._InfoGrid_HyperLinkPropertyClicked);
            this._InfoGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._InfoGrid_PropertyChanged);
            // 
            // _SearchTextBox
            // 
            this._SearchTextBox.Location = new System.Drawing.Point(13, 580);
            this._SearchTextBox.Name = "_SearchTextBox";
            this._SearchTextBox.SearchPrompt = "Find field...";
            this._SearchTextBox.Size = new System.Drawing.Size(241, 20);
            this._SearchTextBox.TabIndex = 24;
            this._SearchTextBox.Search += new System.EventHandler(this._SearchTextBox_Search);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._pictureBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._InfoGrid, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(260, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(412, 588);
            this.tableLayoutPanel1.TabIndex = 25;
            // 
            // _pictureBox
            // 
            this._pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pictureBox.Location = new System.Drawing.Point(3, 3);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(406, 294);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pictureBox.TabIndex = 24;
            this._pictureBox.TabStop = false;
            this._pictureBox.Visible = false;
            // 
            // DocAssetInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 612);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this._SearchTextBox);
            this.Controls.Add(this._ValuesGrid);
            this.Icon = VELVATEC.Roadsoft.LDC.Core.Properties.Resources.Doc_Info_icon;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(700, 650);
            this.MinimumSize = new System.Drawing.Size(700, 650);
            this.Name = "DocAssetInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Document Details";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocAssetInfoForm_FormClosing);
            this.Shown += new System.EventHandler(this.DocAssetInfoForm_Shown);
            this.ResizeEnd += new System.EventHandler(this.DocAssetInfoForm_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this._ValuesGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lDCDocStoreFileBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._InfoGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

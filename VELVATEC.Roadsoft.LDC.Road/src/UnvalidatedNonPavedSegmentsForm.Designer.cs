namespace VELVATEC.Roadsoft.LDC.Road
{
    partial class UnvalidatedNonPavedSegmentsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _MainTableLayoutPanel;
        private System.Windows.Forms.DataGridView _SegmentsDataGridView;
        private System.Windows.Forms.Button _ValidateButton;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsSelected;
        private System.Windows.Forms.ContextMenuStrip _CheckContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _CheckAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _UnCheckAllToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnvalidatedNonPavedSegmentsForm));
            this._MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ValidateButton = new System.Windows.Forms.Button();
            this._SegmentsDataGridView = new System.Windows.Forms.DataGridView();
            this.IsSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._CheckContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._CheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._UnCheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._MainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SegmentsDataGridView)).BeginInit();
            this._CheckContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MainTableLayoutPanel
            // 
            this._MainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MainTableLayoutPanel.ColumnCount = 1;
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._MainTableLayoutPanel.Controls.Add(this._ValidateButton, 0, 0);
            this._MainTableLayoutPanel.Controls.Add(this._SegmentsDataGridView, 0, 1);
            this._MainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._MainTableLayoutPanel.Name = "_MainTableLayoutPanel";
            this._MainTableLayoutPanel.RowCount = 2;
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._MainTableLayoutPanel.Size = new System.Drawing.Size(392, 521);
            this._MainTableLayoutPanel.TabIndex = 32;
            // 
            // _ValidateButton
            // 
            this._ValidateButton.AutoSize = true;
            this._ValidateButton.Location = new System.Drawing.Point(1, 1);
            this._ValidateButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this._ValidateButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._ValidateButton.Name = "_ValidateButton";
            this._ValidateButton.Size = new System.Drawing.Size(187, 60);
            this._ValidateButton.TabIndex = 33;
            this._ValidateButton.Text = "Validate Checked Segments";
            this._ValidateButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ValidateButton.UseVisualStyleBackColor = true;
            this._ValidateButton.Click += new System.EventHandler(this._ValidateButton_Click);
            // 
            // _SegmentsDataGridView
            // 
            this._SegmentsDataGridView.AllowUserToAddRows = false;
            this._SegmentsDataGridView.AllowUserToDeleteRows = false;
            this._SegmentsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._SegmentsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsSelected});
            this._SegmentsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SegmentsDataGridView.Location = new System.Drawing.Point(3, 64);
            this._SegmentsDataGridView.MultiSelect = false;
            this._SegmentsDataGridView.Name = "_SegmentsDataGridView";
            this._SegmentsDataGridView.RowHeadersVisible = false;
            this._SegmentsDataGridView.RowHeadersWidth = 35;
            this._SegmentsDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._SegmentsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._SegmentsDataGridView.ShowEditingIcon = false;
            this._SegmentsDataGridView.Size = new System.Drawing.Size(386, 485);
            this._SegmentsDataGridView.TabIndex = 32;
            this._SegmentsDataGridView.DataSourceChanged += new System.EventHandler(this._SegmentsDataGridView_DataSourceChanged);
            this._SegmentsDataGridView.SelectionChanged += new System.EventHandler(this._SegmentsDataGridView_SelectionChanged);
            this._SegmentsDataGridView.MouseClick += new System.Windows.Forms.MouseEventHandler(this._SegmentsDataGridView_MouseClick);
            // 
            // IsSelected
            // 
            this.IsSelected.DataPropertyName = "IsSelected";
            this.IsSelected.FalseValue = "false";
            this.IsSelected.Frozen = true;
            this.IsSelected.HeaderText = "";
            this.IsSelected.Name = "IsSelected";
            this.IsSelected.TrueValue = "true";
            this.IsSelected.Width = 20;
            // 
            // _CheckContextMenuStrip
            // 
            this._CheckContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._CheckAllToolStripMenuItem,
            this._UnCheckAllToolStripMenuItem});
            this._CheckContextMenuStrip.Name = "_CheckContextMenuStrip";
            this._CheckContextMenuStrip.Size = new System.Drawing.Size(140, 48);
            // 
            // _CheckAllToolStripMenuItem
            // 
            this._CheckAllToolStripMenuItem.Name = "_CheckAllToolStripMenuItem";
            this._CheckAllToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this._CheckAllToolStripMenuItem.Text = "Check All";
            this._CheckAllToolStripMenuItem.Click += new System.EventHandler(this._CheckAllToolStripMenuItem_Click);
            // 
            // _UnCheckAllToolStripMenuItem
            // 
            this._UnCheckAllToolStripMenuItem.Name = "_UnCheckAllToolStripMenuItem";
            this._UnCheckAllToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this._UnCheckAllToolStripMenuItem.Text = "UnCheck All";
            this._UnCheckAllToolStripMenuItem.Click += new System.EventHandler(this._UnCheckAllToolStripMenuItem_Click);
            // 
            // UnvalidatedNonPavedSegmentsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 521);
            this.Controls.Add(this._MainTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnvalidatedNonPavedSegmentsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unvalidated Non-Paved Segments";
            this.Shown += new System.EventHandler(this.UnratedSegmentsForm_Shown);
            this._MainTableLayoutPanel.ResumeLayout(false);
            this._MainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SegmentsDataGridView)).EndInit();
            this._CheckContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

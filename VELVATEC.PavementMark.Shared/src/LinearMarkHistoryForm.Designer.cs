namespace VELVATEC.PavementMark.Shared.Linear
{
    partial class LinearMarkHistoryForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearMarkHistoryForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._ViewButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._DataGridView = new System.Windows.Forms.DataGridView();
            this._SegmentLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this._ShowInspectionCheckBox = new System.Windows.Forms.CheckBox();
            this._ShowProjectHistoryCheckBox = new System.Windows.Forms.CheckBox();
            this._ShowDataCollectedCheckBox = new System.Windows.Forms.CheckBox();
            this._ShowPropertyGridCheckBox = new System.Windows.Forms.CheckBox();
            this._ShowGridViewCheckBox = new System.Windows.Forms.CheckBox();
            this._ViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._DataGridView, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._SegmentLabel, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(560, 785);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._ViewButton);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(560, 35);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // _ViewButton
            // 
            this._ViewButton.Location = new System.Drawing.Point(3, 3);
            this._ViewButton.Name = "_ViewButton";
            this._ViewButton.Size = new System.Drawing.Size(90, 26);
            this._ViewButton.TabIndex = 1;
            this._ViewButton.Text = "View";
            this._ViewButton.UseVisualStyleBackColor = true;
            this._ViewButton.Click += new System.EventHandler(this._ViewButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.Enabled = false;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 405);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.Color.White;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(554, 377);
            this._SmartPropertyGrid.TabIndex = 9;
            this._SmartPropertyGrid.Text = "_SmartPropertyGrid";
            this._SmartPropertyGrid.ToolTipMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues)));
            // 
            // _DataGridView
            // 
            this._DataGridView.AllowUserToAddRows = false;
            this._DataGridView.AllowUserToDeleteRows = false;
            this._DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DataGridView.Location = new System.Drawing.Point(3, 73);
            this._DataGridView.Name = "_DataGridView";
            this._DataGridView.ReadOnly = true;
            this._DataGridView.RowHeadersVisible = false;
            this._DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._DataGridView.ShowEditingIcon = false;
            this._DataGridView.Size = new System.Drawing.Size(554, 326);
            this._DataGridView.TabIndex = 0;
            this._DataGridView.DataSourceChanged += new System.EventHandler(this._DataGridView_DataSourceChanged);
            // 
            // _SegmentLabel
            // 
            this._SegmentLabel.AutoSize = true;
            this._SegmentLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._SegmentLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SegmentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SegmentLabel.Location = new System.Drawing.Point(3, 35);
            this._SegmentLabel.Name = "_SegmentLabel";
            this._SegmentLabel.Size = new System.Drawing.Size(554, 35);
            this._SegmentLabel.TabIndex = 10;
            this._SegmentLabel.Text = "Segment: Eastman   0.00-4.00";
            this._SegmentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this._ShowInspectionCheckBox);
            this.flowLayoutPanel2.Controls.Add(this._ShowProjectHistoryCheckBox);
            this.flowLayoutPanel2.Controls.Add(this._ShowDataCollectedCheckBox);
            this.flowLayoutPanel2.Controls.Add(this._ShowPropertyGridCheckBox);
            this.flowLayoutPanel2.Controls.Add(this._ShowGridViewCheckBox);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(173, 549);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(200, 224);
            this.flowLayoutPanel2.TabIndex = 1;
            // 
            // _ShowInspectionCheckBox
            // 
            this._ShowInspectionCheckBox.AutoSize = true;
            this._ShowInspectionCheckBox.Location = new System.Drawing.Point(3, 3);
            this._ShowInspectionCheckBox.Name = "_ShowInspectionCheckBox";
            this._ShowInspectionCheckBox.Size = new System.Drawing.Size(110, 17);
            this._ShowInspectionCheckBox.TabIndex = 0;
            this._ShowInspectionCheckBox.Text = "Show Inspections";
            this._ShowInspectionCheckBox.UseVisualStyleBackColor = true;
            // 
            // _ShowProjectHistoryCheckBox
            // 
            this._ShowProjectHistoryCheckBox.AutoSize = true;
            this._ShowProjectHistoryCheckBox.Location = new System.Drawing.Point(3, 26);
            this._ShowProjectHistoryCheckBox.Name = "_ShowProjectHistoryCheckBox";
            this._ShowProjectHistoryCheckBox.Size = new System.Drawing.Size(94, 17);
            this._ShowProjectHistoryCheckBox.TabIndex = 1;
            this._ShowProjectHistoryCheckBox.Text = "Show Projects";
            this._ShowProjectHistoryCheckBox.UseVisualStyleBackColor = true;
            // 
            // _ShowDataCollectedCheckBox
            // 
            this._ShowDataCollectedCheckBox.AutoSize = true;
            this._ShowDataCollectedCheckBox.Location = new System.Drawing.Point(3, 49);
            this._ShowDataCollectedCheckBox.Name = "_ShowDataCollectedCheckBox";
            this._ShowDataCollectedCheckBox.Size = new System.Drawing.Size(126, 17);
            this._ShowDataCollectedCheckBox.TabIndex = 3;
            this._ShowDataCollectedCheckBox.Text = "Show Data Collected";
            this._ShowDataCollectedCheckBox.UseVisualStyleBackColor = true;
            // 
            // _ShowPropertyGridCheckBox
            // 
            this._ShowPropertyGridCheckBox.AutoSize = true;
            this._ShowPropertyGridCheckBox.Location = new System.Drawing.Point(3, 72);
            this._ShowPropertyGridCheckBox.Name = "_ShowPropertyGridCheckBox";
            this._ShowPropertyGridCheckBox.Size = new System.Drawing.Size(117, 17);
            this._ShowPropertyGridCheckBox.TabIndex = 4;
            this._ShowPropertyGridCheckBox.Text = "Show Property Grid";
            this._ShowPropertyGridCheckBox.UseVisualStyleBackColor = true;
            // 
            // _ShowGridViewCheckBox
            // 
            this._ShowGridViewCheckBox.AutoSize = true;
            this._ShowGridViewCheckBox.Location = new System.Drawing.Point(3, 95);
            this._ShowGridViewCheckBox.Name = "_ShowGridViewCheckBox";
            this._ShowGridViewCheckBox.Size = new System.Drawing.Size(101, 17);
            this._ShowGridViewCheckBox.TabIndex = 5;
            this._ShowGridViewCheckBox.Text = "Show Grid View";
            this._ShowGridViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // _ViewContextMenuStrip
            // 
            this._ViewContextMenuStrip.BackColor = System.Drawing.SystemColors.Control;
            this._ViewContextMenuStrip.Name = "_ViewContextMenuStrip";
            this._ViewContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // LinearMarkHistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 785);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LinearMarkHistoryForm";
            this.Text = "Segment History";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button _ViewButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.CheckBox _ShowInspectionCheckBox;
        private System.Windows.Forms.CheckBox _ShowProjectHistoryCheckBox;
        private System.Windows.Forms.CheckBox _ShowDataCollectedCheckBox;
        private System.Windows.Forms.ContextMenuStrip _ViewContextMenuStrip;
        private System.Windows.Forms.DataGridView _DataGridView;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.CheckBox _ShowPropertyGridCheckBox;
        private System.Windows.Forms.CheckBox _ShowGridViewCheckBox;
        private System.Windows.Forms.Label _SegmentLabel;
    }
}

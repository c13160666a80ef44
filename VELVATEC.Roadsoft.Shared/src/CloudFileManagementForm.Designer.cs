namespace VELVATEC.Roadsoft.Shared
{
    partial class CloudFileManagementForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloudFileManagementForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ManualDownloadButton = new System.Windows.Forms.Button();
            this._DividerPanel = new System.Windows.Forms.Panel();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._TabControl = new System.Windows.Forms.TabControl();
            this._TabPageRoadsoft = new System.Windows.Forms.TabPage();
            this._RoadsoftGrid = new System.Windows.Forms.DataGridView();
            this._rcolDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._rColDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._rcolFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._TabPageMobile = new System.Windows.Forms.TabPage();
            this._MobileGrid = new System.Windows.Forms.DataGridView();
            this._mColFileDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._MobileNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._mColFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._TabPageBackups = new System.Windows.Forms.TabPage();
            this._BackupsListBox = new System.Windows.Forms.ListBox();
            this._TabPageLDC = new System.Windows.Forms.TabPage();
            this._LDCGrid = new System.Windows.Forms.DataGridView();
            this._LDCDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._LDCNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._LDCFileNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._LabelHint = new System.Windows.Forms.Label();
            this._SuperTooltip = new System.Windows.Forms.ToolTip(this.components);
            this._TableLayoutPanel.SuspendLayout();
            this._TabControl.SuspendLayout();
            this._TabPageRoadsoft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._RoadsoftGrid)).BeginInit();
            this._TabPageMobile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MobileGrid)).BeginInit();
            this._TabPageBackups.SuspendLayout();
            this._TabPageLDC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._LDCGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 3;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 186F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._ManualDownloadButton, 0, 2);
            this._TableLayoutPanel.Controls.Add(this._DividerPanel, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._DeleteButton, 2, 2);
            this._TableLayoutPanel.Controls.Add(this._TabControl, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._LabelHint, 0, 2);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 3;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.Size = new System.Drawing.Size(750, 556);
            this._TableLayoutPanel.TabIndex = 1;
            // 
            // _ManualDownloadButton
            // 
            this._ManualDownloadButton.AutoSize = true;
            this._ManualDownloadButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ManualDownloadButton.Enabled = false;
            this._ManualDownloadButton.Location = new System.Drawing.Point(407, 521);
            this._ManualDownloadButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ManualDownloadButton.Name = "_ManualDownloadButton";
            this._ManualDownloadButton.Padding = new System.Windows.Forms.Padding(1);
            this._ManualDownloadButton.Size = new System.Drawing.Size(177, 31);
            this._ManualDownloadButton.TabIndex = 6;
            this._ManualDownloadButton.Text = "Download Selected File";
            this._ManualDownloadButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ManualDownloadButton.UseVisualStyleBackColor = true;
            this._ManualDownloadButton.Click += new System.EventHandler(this._ManualDownloadButton_Click);
            // 
            // _DividerPanel
            // 
            this._DividerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._TableLayoutPanel.SetColumnSpan(this._DividerPanel, 3);
            this._DividerPanel.Location = new System.Drawing.Point(3, 509);
            this._DividerPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._DividerPanel.Name = "_DividerPanel";
            this._DividerPanel.Size = new System.Drawing.Size(744, 4);
            this._DividerPanel.TabIndex = 1;
            // 
            // _DeleteButton
            // 
            this._DeleteButton.AutoSize = true;
            this._DeleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DeleteButton.Enabled = false;
            this._DeleteButton.Location = new System.Drawing.Point(593, 521);
            this._DeleteButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.Padding = new System.Windows.Forms.Padding(1);
            this._DeleteButton.Size = new System.Drawing.Size(154, 31);
            this._DeleteButton.TabIndex = 2;
            this._DeleteButton.Text = "Delete Selected File";
            this._DeleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _TabControl
            // 
            this._TableLayoutPanel.SetColumnSpan(this._TabControl, 3);
            this._TabControl.Controls.Add(this._TabPageRoadsoft);
            this._TabControl.Controls.Add(this._TabPageMobile);
            this._TabControl.Controls.Add(this._TabPageBackups);
            this._TabControl.Controls.Add(this._TabPageLDC);
            this._TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TabControl.Enabled = false;
            this._TabControl.Location = new System.Drawing.Point(3, 4);
            this._TabControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            this._TabControl.Size = new System.Drawing.Size(744, 497);
            this._TabControl.TabIndex = 4;
            this._TabControl.SelectedIndexChanged += new System.EventHandler(this._TabControl_SelectedIndexChanged);
            // 
            // _TabPageRoadsoft
            // 
            this._TabPageRoadsoft.Controls.Add(this._RoadsoftGrid);
            this._TabPageRoadsoft.Location = new System.Drawing.Point(4, 26);
            this._TabPageRoadsoft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabPageRoadsoft.Name = "_TabPageRoadsoft";
            this._TabPageRoadsoft.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabPageRoadsoft.Size = new System.Drawing.Size(736, 467);
            this._TabPageRoadsoft.TabIndex = 1;
            this._TabPageRoadsoft.Text = "Roadsoft to Cloud";
            this._TabPageRoadsoft.UseVisualStyleBackColor = true;
            // 
            // _RoadsoftGrid
            // 
            this._RoadsoftGrid.AllowUserToAddRows = false;
            this._RoadsoftGrid.AllowUserToDeleteRows = false;
            this._RoadsoftGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 10F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._RoadsoftGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._RoadsoftGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._RoadsoftGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._rcolDate,
            this._rColDisplayName,
            this._rcolFileName});
            this._RoadsoftGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RoadsoftGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._RoadsoftGrid.Location = new System.Drawing.Point(3, 4);
            this._RoadsoftGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._RoadsoftGrid.Name = "_RoadsoftGrid";
            this._RoadsoftGrid.ReadOnly = true;
            this._RoadsoftGrid.RowHeadersVisible = false;
            this._RoadsoftGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._RoadsoftGrid.Size = new System.Drawing.Size(730, 459);
            this._RoadsoftGrid.TabIndex = 0;
            this._RoadsoftGrid.DoubleClick += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _rcolDate
            // 
            this._rcolDate.DataPropertyName = "FileDate";
            dataGridViewCellStyle2.Format = "g";
            dataGridViewCellStyle2.NullValue = null;
            this._rcolDate.DefaultCellStyle = dataGridViewCellStyle2;
            this._rcolDate.HeaderText = "Date Uploaded";
            this._rcolDate.Name = "_rcolDate";
            this._rcolDate.ReadOnly = true;
            // 
            // _rColDisplayName
            // 
            this._rColDisplayName.DataPropertyName = "DisplayName";
            this._rColDisplayName.HeaderText = "Name";
            this._rColDisplayName.Name = "_rColDisplayName";
            this._rColDisplayName.ReadOnly = true;
            // 
            // _rcolFileName
            // 
            this._rcolFileName.DataPropertyName = "FileName";
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._rcolFileName.DefaultCellStyle = dataGridViewCellStyle3;
            this._rcolFileName.HeaderText = "File Name";
            this._rcolFileName.Name = "_rcolFileName";
            this._rcolFileName.ReadOnly = true;
            // 
            // _TabPageMobile
            // 
            this._TabPageMobile.Controls.Add(this._MobileGrid);
            this._TabPageMobile.Location = new System.Drawing.Point(4, 26);
            this._TabPageMobile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabPageMobile.Name = "_TabPageMobile";
            this._TabPageMobile.Size = new System.Drawing.Size(736, 467);
            this._TabPageMobile.TabIndex = 2;
            this._TabPageMobile.Text = "Mobile to Cloud";
            this._TabPageMobile.UseVisualStyleBackColor = true;
            // 
            // _MobileGrid
            // 
            this._MobileGrid.AllowUserToAddRows = false;
            this._MobileGrid.AllowUserToDeleteRows = false;
            this._MobileGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 10F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._MobileGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this._MobileGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._MobileGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._mColFileDate,
            this._MobileNameColumn,
            this._mColFileName});
            this._MobileGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MobileGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._MobileGrid.Location = new System.Drawing.Point(0, 0);
            this._MobileGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._MobileGrid.Name = "_MobileGrid";
            this._MobileGrid.ReadOnly = true;
            this._MobileGrid.RowHeadersVisible = false;
            this._MobileGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._MobileGrid.Size = new System.Drawing.Size(736, 467);
            this._MobileGrid.TabIndex = 1;
            this._MobileGrid.DoubleClick += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _mColFileDate
            // 
            this._mColFileDate.DataPropertyName = "FileDate";
            dataGridViewCellStyle5.Format = "g";
            dataGridViewCellStyle5.NullValue = null;
            this._mColFileDate.DefaultCellStyle = dataGridViewCellStyle5;
            this._mColFileDate.HeaderText = "Date Uploaded";
            this._mColFileDate.Name = "_mColFileDate";
            this._mColFileDate.ReadOnly = true;
            // 
            // _MobileNameColumn
            // 
            this._MobileNameColumn.DataPropertyName = "DisplayName";
            this._MobileNameColumn.HeaderText = "Name";
            this._MobileNameColumn.Name = "_MobileNameColumn";
            this._MobileNameColumn.ReadOnly = true;
            // 
            // _mColFileName
            // 
            this._mColFileName.DataPropertyName = "FileName";
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._mColFileName.DefaultCellStyle = dataGridViewCellStyle6;
            this._mColFileName.HeaderText = "File Name";
            this._mColFileName.Name = "_mColFileName";
            this._mColFileName.ReadOnly = true;
            // 
            // _TabPageBackups
            // 
            this._TabPageBackups.Controls.Add(this._BackupsListBox);
            this._TabPageBackups.Location = new System.Drawing.Point(4, 26);
            this._TabPageBackups.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabPageBackups.Name = "_TabPageBackups";
            this._TabPageBackups.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TabPageBackups.Size = new System.Drawing.Size(736, 473);
            this._TabPageBackups.TabIndex = 0;
            this._TabPageBackups.Text = "Online Backup Files";
            this._TabPageBackups.UseVisualStyleBackColor = true;
            // 
            // _BackupsListBox
            // 
            this._BackupsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BackupsListBox.FormattingEnabled = true;
            this._BackupsListBox.ItemHeight = 17;
            this._BackupsListBox.Location = new System.Drawing.Point(3, 4);
            this._BackupsListBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._BackupsListBox.Name = "_BackupsListBox";
            this._BackupsListBox.Size = new System.Drawing.Size(730, 465);
            this._BackupsListBox.TabIndex = 3;
            // 
            // _TabPageLDC
            // 
            this._TabPageLDC.Controls.Add(this._LDCGrid);
            this._TabPageLDC.Location = new System.Drawing.Point(4, 26);
            this._TabPageLDC.Name = "_TabPageLDC";
            this._TabPageLDC.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageLDC.Size = new System.Drawing.Size(736, 467);
            this._TabPageLDC.TabIndex = 3;
            this._TabPageLDC.Text = "LDC to Cloud";
            this._TabPageLDC.UseVisualStyleBackColor = true;
            // 
            // _LDCGrid
            // 
            this._LDCGrid.AllowUserToAddRows = false;
            this._LDCGrid.AllowUserToDeleteRows = false;
            this._LDCGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._LDCGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._LDCGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._LDCDateColumn,
            this._LDCNameColumn,
            this._LDCFileNameColumn});
            this._LDCGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LDCGrid.Location = new System.Drawing.Point(3, 3);
            this._LDCGrid.Name = "_LDCGrid";
            this._LDCGrid.RowHeadersVisible = false;
            this._LDCGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._LDCGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._LDCGrid.Size = new System.Drawing.Size(730, 461);
            this._LDCGrid.TabIndex = 0;
            // 
            // _LDCDateColumn
            // 
            this._LDCDateColumn.DataPropertyName = "FileDate";
            this._LDCDateColumn.HeaderText = "Date Uploaded";
            this._LDCDateColumn.Name = "_LDCDateColumn";
            // 
            // _LDCNameColumn
            // 
            this._LDCNameColumn.DataPropertyName = "DisplayName";
            this._LDCNameColumn.HeaderText = "Name";
            this._LDCNameColumn.Name = "_LDCNameColumn";
            // 
            // _LDCFileNameColumn
            // 
            this._LDCFileNameColumn.DataPropertyName = "FileName";
            this._LDCFileNameColumn.HeaderText = "File Name";
            this._LDCFileNameColumn.Name = "_LDCFileNameColumn";
            // 
            // _LabelHint
            // 
            this._LabelHint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelHint.AutoSize = true;
            this._LabelHint.Location = new System.Drawing.Point(3, 527);
            this._LabelHint.Name = "_LabelHint";
            this._LabelHint.Size = new System.Drawing.Size(45, 19);
            this._LabelHint.TabIndex = 5;
            this._LabelHint.Text = "label1";
            // 
            // _SuperTooltip
            // 
            this._SuperTooltip.IsBalloon = true;
            // 
            // CloudFileManagementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(750, 556);
            this.Controls.Add(this._TableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimizeBox = false;
            this.Name = "CloudFileManagementForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cloud File Storage Cleanup";
            this.Shown += new System.EventHandler(this.Form_Shown);
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this._TabControl.ResumeLayout(false);
            this._TabPageRoadsoft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._RoadsoftGrid)).EndInit();
            this._TabPageMobile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._MobileGrid)).EndInit();
            this._TabPageBackups.ResumeLayout(false);
            this._TabPageLDC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._LDCGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private System.Windows.Forms.Panel _DividerPanel;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.TabControl _TabControl;
        private System.Windows.Forms.TabPage _TabPageMobile;
        private System.Windows.Forms.DataGridView _MobileGrid;
        private System.Windows.Forms.TabPage _TabPageBackups;
        private System.Windows.Forms.ListBox _BackupsListBox;
        private System.Windows.Forms.Label _LabelHint;
        private System.Windows.Forms.TabPage _TabPageRoadsoft;
        private System.Windows.Forms.DataGridView _RoadsoftGrid;
        private System.Windows.Forms.ToolTip _SuperTooltip;
        private System.Windows.Forms.Button _ManualDownloadButton;
        private System.Windows.Forms.TabPage _TabPageLDC;
        private System.Windows.Forms.DataGridView _LDCGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn _mColFileDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn _MobileNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _mColFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _rcolDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn _rColDisplayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _rcolFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _LDCDateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _LDCNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _LDCFileNameColumn;
    }
}

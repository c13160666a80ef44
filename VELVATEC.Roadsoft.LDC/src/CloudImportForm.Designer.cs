namespace VELVATEC.Roadsoft.LDC
{
    partial class CloudImportForm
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
            this._ExportsGrid = new System.Windows.Forms.DataGridView();
            this._NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._DateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._FileNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._FolderLabel = new System.Windows.Forms.Label();
            this._FolderTextBox = new System.Windows.Forms.TextBox();
            this._BrowseFolderButton = new System.Windows.Forms.Button();
            this._DownloadButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._StatusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._ExportsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _ExportsGrid
            // 
            this._ExportsGrid.AllowUserToAddRows = false;
            this._ExportsGrid.AllowUserToDeleteRows = false;
            this._ExportsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ExportsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._ExportsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._NameColumn,
            this._DateColumn,
            this._FileNameColumn});
            this._ExportsGrid.Location = new System.Drawing.Point(12, 12);
            this._ExportsGrid.MultiSelect = false;
            this._ExportsGrid.Name = "_ExportsGrid";
            this._ExportsGrid.ReadOnly = true;
            this._ExportsGrid.RowHeadersVisible = false;
            this._ExportsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ExportsGrid.Size = new System.Drawing.Size(560, 250);
            this._ExportsGrid.TabIndex = 0;
            this._ExportsGrid.SelectionChanged += new System.EventHandler(this._ExportsGrid_SelectionChanged);
            // 
            // _NameColumn
            // 
            this._NameColumn.HeaderText = "Database";
            this._NameColumn.Name = "_NameColumn";
            this._NameColumn.ReadOnly = true;
            // 
            // _DateColumn
            // 
            this._DateColumn.HeaderText = "Date";
            this._DateColumn.Name = "_DateColumn";
            this._DateColumn.ReadOnly = true;
            // 
            // _FileNameColumn
            // 
            this._FileNameColumn.HeaderText = "File";
            this._FileNameColumn.Name = "_FileNameColumn";
            this._FileNameColumn.ReadOnly = true;
            // 
            // _FolderLabel
            // 
            this._FolderLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._FolderLabel.AutoSize = true;
            this._FolderLabel.Location = new System.Drawing.Point(12, 275);
            this._FolderLabel.Name = "_FolderLabel";
            this._FolderLabel.Size = new System.Drawing.Size(71, 13);
            this._FolderLabel.TabIndex = 1;
            this._FolderLabel.Text = "Download to:";
            // 
            // _FolderTextBox
            // 
            this._FolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._FolderTextBox.Location = new System.Drawing.Point(89, 272);
            this._FolderTextBox.Name = "_FolderTextBox";
            this._FolderTextBox.Size = new System.Drawing.Size(443, 20);
            this._FolderTextBox.TabIndex = 2;
            // 
            // _BrowseFolderButton
            // 
            this._BrowseFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._BrowseFolderButton.Location = new System.Drawing.Point(538, 270);
            this._BrowseFolderButton.Name = "_BrowseFolderButton";
            this._BrowseFolderButton.Size = new System.Drawing.Size(34, 23);
            this._BrowseFolderButton.TabIndex = 3;
            this._BrowseFolderButton.UseVisualStyleBackColor = true;
            this._BrowseFolderButton.Click += new System.EventHandler(this._BrowseFolderButton_Click);
            // 
            // _DownloadButton
            // 
            this._DownloadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._DownloadButton.Enabled = false;
            this._DownloadButton.Location = new System.Drawing.Point(406, 305);
            this._DownloadButton.Name = "_DownloadButton";
            this._DownloadButton.Size = new System.Drawing.Size(85, 27);
            this._DownloadButton.TabIndex = 4;
            this._DownloadButton.Text = "Download";
            this._DownloadButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DownloadButton.UseVisualStyleBackColor = true;
            this._DownloadButton.Click += new System.EventHandler(this._DownloadButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(497, 305);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(75, 27);
            this._CancelButton.TabIndex = 5;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            // 
            // _StatusLabel
            // 
            this._StatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._StatusLabel.AutoSize = true;
            this._StatusLabel.Location = new System.Drawing.Point(12, 312);
            this._StatusLabel.Name = "_StatusLabel";
            this._StatusLabel.Size = new System.Drawing.Size(0, 13);
            this._StatusLabel.TabIndex = 6;
            this._StatusLabel.Text = "Looking for exports in the cloud...";
            // 
            // CloudImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(584, 344);
            this.Controls.Add(this._StatusLabel);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._DownloadButton);
            this.Controls.Add(this._BrowseFolderButton);
            this.Controls.Add(this._FolderTextBox);
            this.Controls.Add(this._FolderLabel);
            this.Controls.Add(this._ExportsGrid);
            this.MinimizeBox = false;
            this.Name = "CloudImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Database from Cloud";
            this.Load += new System.EventHandler(this.CloudImportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ExportsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView _ExportsGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn _NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _DateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _FileNameColumn;
        private System.Windows.Forms.Label _FolderLabel;
        private System.Windows.Forms.TextBox _FolderTextBox;
        private System.Windows.Forms.Button _BrowseFolderButton;
        private System.Windows.Forms.Button _DownloadButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Label _StatusLabel;
    }
}

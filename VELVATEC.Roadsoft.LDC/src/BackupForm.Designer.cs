namespace VELVATEC.Roadsoft.LDC
{
    partial class BackupForm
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupForm));
            this._TableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._CancelButton = new System.Windows.Forms.Button();
            this._TableLayoutPanelBackupPath = new System.Windows.Forms.TableLayoutPanel();
            this._PathComboBox = new System.Windows.Forms.ComboBox();
            this._LabelPath = new System.Windows.Forms.Label();
            this._BrowseFolderButton = new System.Windows.Forms.Button();
            this._BackupButton = new System.Windows.Forms.Button();
            this._TableLayoutPanelMain.SuspendLayout();
            this._TableLayoutPanelBackupPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TableLayoutPanelMain
            // 
            this._TableLayoutPanelMain.AutoSize = true;
            this._TableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TableLayoutPanelMain.ColumnCount = 3;
            this._TableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._TableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._TableLayoutPanelMain.Controls.Add(this._CancelButton, 2, 2);
            this._TableLayoutPanelMain.Controls.Add(this._TableLayoutPanelBackupPath, 0, 0);
            this._TableLayoutPanelMain.Controls.Add(this._BackupButton, 1, 2);
            this._TableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanelMain.Name = "_TableLayoutPanelMain";
            this._TableLayoutPanelMain.RowCount = 2;
            this._TableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanelMain.Size = new System.Drawing.Size(443, 115);
            this._TableLayoutPanelMain.TabIndex = 1;
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(374, 52);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(66, 60);
            this._CancelButton.TabIndex = 11;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _TableLayoutPanelBackupPath
            // 
            this._TableLayoutPanelBackupPath.AutoSize = true;
            this._TableLayoutPanelBackupPath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TableLayoutPanelBackupPath.ColumnCount = 2;
            this._TableLayoutPanelMain.SetColumnSpan(this._TableLayoutPanelBackupPath, 3);
            this._TableLayoutPanelBackupPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TableLayoutPanelBackupPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._TableLayoutPanelBackupPath.Controls.Add(this._PathComboBox, 0, 1);
            this._TableLayoutPanelBackupPath.Controls.Add(this._LabelPath, 0, 0);
            this._TableLayoutPanelBackupPath.Controls.Add(this._BrowseFolderButton, 1, 1);
            this._TableLayoutPanelBackupPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanelBackupPath.Location = new System.Drawing.Point(3, 3);
            this._TableLayoutPanelBackupPath.Name = "_TableLayoutPanelBackupPath";
            this._TableLayoutPanelBackupPath.RowCount = 2;
            this._TableLayoutPanelBackupPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanelBackupPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanelBackupPath.Size = new System.Drawing.Size(437, 45);
            this._TableLayoutPanelBackupPath.TabIndex = 7;
            // 
            // _PathComboBox
            // 
            this._PathComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PathComboBox.FormattingEnabled = true;
            this._PathComboBox.Location = new System.Drawing.Point(3, 18);
            this._PathComboBox.Name = "_PathComboBox";
            this._PathComboBox.Size = new System.Drawing.Size(399, 21);
            this._PathComboBox.TabIndex = 6;
            // 
            // _LabelPath
            // 
            this._LabelPath.AutoSize = true;
            this._LabelPath.Location = new System.Drawing.Point(3, 0);
            this._LabelPath.Name = "_LabelPath";
            this._LabelPath.Size = new System.Drawing.Size(84, 13);
            this._LabelPath.TabIndex = 5;
            this._LabelPath.Text = "Backup Path:";
            // 
            // _BrowseFolderButton
            // 
            this._BrowseFolderButton.AutoSize = true;
            this._BrowseFolderButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._BrowseFolderButton.Location = new System.Drawing.Point(408, 16);
            this._BrowseFolderButton.Name = "_BrowseFolderButton";
            this._BrowseFolderButton.Padding = new System.Windows.Forms.Padding(2);
            this._BrowseFolderButton.Size = new System.Drawing.Size(26, 26);
            this._BrowseFolderButton.TabIndex = 7;
            this._BrowseFolderButton.UseVisualStyleBackColor = true;
            this._BrowseFolderButton.Click += new System.EventHandler(this._BrowseFolderButton_Click);
            // 
            // _BackupButton
            // 
            this._BackupButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._BackupButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._BackupButton.Location = new System.Drawing.Point(260, 52);
            this._BackupButton.Name = "_BackupButton";
            this._BackupButton.Size = new System.Drawing.Size(108, 60);
            this._BackupButton.TabIndex = 1;
            this._BackupButton.Text = "Create &Backup";
            this._BackupButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._BackupButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._BackupButton.UseVisualStyleBackColor = true;
            this._BackupButton.Click += new System.EventHandler(this._BackupButton_Click);
            // 
            // BackupForm
            // 
            this.AcceptButton = this._BackupButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(443, 115);
            this.Controls.Add(this._TableLayoutPanelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Backup Data";
            this._TableLayoutPanelMain.ResumeLayout(false);
            this._TableLayoutPanelMain.PerformLayout();
            this._TableLayoutPanelBackupPath.ResumeLayout(false);
            this._TableLayoutPanelBackupPath.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanelMain;
        private System.Windows.Forms.Button _BackupButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanelBackupPath;
        private System.Windows.Forms.ComboBox _PathComboBox;
        private System.Windows.Forms.Label _LabelPath;
        private System.Windows.Forms.Button _BrowseFolderButton;
    }
}

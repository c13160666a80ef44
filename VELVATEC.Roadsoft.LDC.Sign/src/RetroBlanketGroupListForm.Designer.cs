using System.Windows.Forms;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    partial class RetroBlanketGroupListForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetroBlanketGroupListForm));
            this._GroupDataGridView = new System.Windows.Forms.DataGridView();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReplacementYear = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._GroupDataGridView)).BeginInit();
            this._RootTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GroupDataGridView
            // 
            this._GroupDataGridView.AllowUserToAddRows = false;
            this._GroupDataGridView.AllowUserToDeleteRows = false;
            this._GroupDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._GroupDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._GroupDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Description,
            this.ReplacementYear});
            this._GroupDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GroupDataGridView.Location = new System.Drawing.Point(3, 3);
            this._GroupDataGridView.MultiSelect = false;
            this._GroupDataGridView.Name = "_GroupDataGridView";
            this._GroupDataGridView.ReadOnly = true;
            this._GroupDataGridView.RowHeadersWidth = 21;
            this._GroupDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._GroupDataGridView.Size = new System.Drawing.Size(432, 364);
            this._GroupDataGridView.TabIndex = 0;
            this._GroupDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._GroupDataGridView_MouseDown);
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._OKButton.AutoSize = true;
            this._OKButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OKButton.Location = new System.Drawing.Point(283, 3);
            this._OKButton.MinimumSize = new System.Drawing.Size(70, 60);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(2);
            this._OKButton.Size = new System.Drawing.Size(70, 60);
            this._OKButton.TabIndex = 31;
            this._OKButton.Text = "&OK";
            this._OKButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.Location = new System.Drawing.Point(359, 3);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(2);
            this._CancelButton.Size = new System.Drawing.Size(70, 60);
            this._CancelButton.TabIndex = 32;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._GroupDataGridView, 0, 0);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(438, 442);
            this._RootTableLayoutPanel.TabIndex = 2;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._OKButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._CancelButton, 1, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 373);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(432, 66);
            this._ButtonsTableLayoutPanel.TabIndex = 3;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Description.DataPropertyName = "Description";
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            // 
            // ReplacementYear
            // 
            this.ReplacementYear.DataPropertyName = "ReplacementYear";
            this.ReplacementYear.HeaderText = "Replacement Year";
            this.ReplacementYear.Name = "ReplacementYear";
            this.ReplacementYear.ReadOnly = true;
            this.ReplacementYear.Width = 110;
            // 
            // RetroBlanketGroupListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(438, 442);
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RetroBlanketGroupListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RetroReflectivity Blanket Groups";
            this.Load += new System.EventHandler(this.RetroBlanketGroupListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._GroupDataGridView)).EndInit();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView _GroupDataGridView;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _CancelButton;
        private TableLayoutPanel _RootTableLayoutPanel;
        private TableLayoutPanel _ButtonsTableLayoutPanel;
        private DataGridViewTextBoxColumn Description;
        private DataGridViewTextBoxColumn ReplacementYear;
    }
}

using VELVATEC.Roadsoft.Shared.Forms;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
	partial class WaterwayListForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel _FlowLayoutPanel;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _EditButton;
        private System.Windows.Forms.Button _NewButton;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.DataGridView _WaterwayGrid;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private System.Windows.Forms.DataGridViewTextBoxColumn WaterwayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn WaterwayID;
        private System.Windows.Forms.Panel _DividerPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaterwayListForm));
            this._FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._EditButton = new System.Windows.Forms.Button();
            this._NewButton = new System.Windows.Forms.Button();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._WaterwayGrid = new System.Windows.Forms.DataGridView();
            this.WaterwayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WaterwayID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DividerPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._WaterwayGrid)).BeginInit();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _FlowLayoutPanel
            // 
            this._FlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._FlowLayoutPanel.Location = new System.Drawing.Point(1, 298);
            this._FlowLayoutPanel.Name = "_FlowLayoutPanel";
            this._FlowLayoutPanel.Size = new System.Drawing.Size(451, 32);
            this._FlowLayoutPanel.TabIndex = 3;
            this._FlowLayoutPanel.WrapContents = false;
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._OKButton.Location = new System.Drawing.Point(311, 269);
            this._OKButton.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this._OKButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._OKButton.Size = new System.Drawing.Size(71, 60);
            this._OKButton.TabIndex = 31;
            this._OKButton.Text = "&OK";
            this._OKButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Visible = false;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(386, 269);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this._CancelButton.Size = new System.Drawing.Size(71, 60);
            this._CancelButton.TabIndex = 32;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Visible = false;
            // 
            // _EditButton
            // 
            this._EditButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._EditButton.Location = new System.Drawing.Point(388, 69);
            this._EditButton.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this._EditButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._EditButton.Name = "_EditButton";
            this._EditButton.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this._EditButton.Size = new System.Drawing.Size(71, 60);
            this._EditButton.TabIndex = 33;
            this._EditButton.Text = "&Edit";
            this._EditButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._EditButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._EditButton.UseVisualStyleBackColor = true;
            this._EditButton.Click += new System.EventHandler(this._EditButton_Click);
            // 
            // _NewButton
            // 
            this._NewButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._NewButton.Location = new System.Drawing.Point(388, 3);
            this._NewButton.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this._NewButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._NewButton.Name = "_NewButton";
            this._NewButton.Size = new System.Drawing.Size(71, 60);
            this._NewButton.TabIndex = 34;
            this._NewButton.Text = "&New";
            this._NewButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._NewButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._NewButton.UseVisualStyleBackColor = true;
            this._NewButton.Click += new System.EventHandler(this._NewButton_Click);
            // 
            // _DeleteButton
            // 
            this._DeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._DeleteButton.Location = new System.Drawing.Point(388, 135);
            this._DeleteButton.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this._DeleteButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.Size = new System.Drawing.Size(71, 60);
            this._DeleteButton.TabIndex = 35;
            this._DeleteButton.Text = "&Delete";
            this._DeleteButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DeleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _WaterwayGrid
            // 
            this._WaterwayGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._WaterwayGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._WaterwayGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WaterwayName,
            this.WaterwayID});
            this._WaterwayGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._WaterwayGrid.Location = new System.Drawing.Point(3, 3);
            this._WaterwayGrid.MultiSelect = false;
            this._WaterwayGrid.Name = "_WaterwayGrid";
            this._WaterwayGrid.ReadOnly = true;
            this._WaterwayGrid.RowHeadersVisible = false;
            this._WaterwayGrid.RowHeadersWidth = 21;
            this._TableLayoutPanel.SetRowSpan(this._WaterwayGrid, 4);
            this._WaterwayGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._WaterwayGrid.Size = new System.Drawing.Size(377, 250);
            this._WaterwayGrid.TabIndex = 4;
            this._WaterwayGrid.DoubleClick += new System.EventHandler(this._EditButton_Click);
            this._WaterwayGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this._WaterwayListDataGridView_MouseDown);
            // 
            // WaterwayName
            // 
            this.WaterwayName.DataPropertyName = "Name";
            this.WaterwayName.HeaderText = "Name";
            this.WaterwayName.Name = "WaterwayName";
            this.WaterwayName.ReadOnly = true;
            // 
            // WaterwayID
            // 
            this.WaterwayID.DataPropertyName = "ID";
            this.WaterwayID.HeaderText = "ID";
            this.WaterwayID.Name = "WaterwayID";
            this.WaterwayID.ReadOnly = true;
            this.WaterwayID.Visible = false;
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 2;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._OKButton, 0, 5);
            this._TableLayoutPanel.Controls.Add(this._WaterwayGrid, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._NewButton, 1, 0);
            this._TableLayoutPanel.Controls.Add(this._DeleteButton, 1, 2);
            this._TableLayoutPanel.Controls.Add(this._EditButton, 1, 1);
            this._TableLayoutPanel.Controls.Add(this._DividerPanel, 0, 4);
            this._TableLayoutPanel.Controls.Add(this._CancelButton, 1, 5);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 6;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.Size = new System.Drawing.Size(456, 332);
            this._TableLayoutPanel.TabIndex = 5;
            // 
            // _DividerPanel
            // 
            this._DividerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._TableLayoutPanel.SetColumnSpan(this._DividerPanel, 2);
            this._DividerPanel.Location = new System.Drawing.Point(3, 259);
            this._DividerPanel.Name = "_DividerPanel";
            this._DividerPanel.Size = new System.Drawing.Size(454, 4);
            this._DividerPanel.TabIndex = 36;
            this._DividerPanel.Visible = false;
            // 
            // WaterwayListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(456, 332);
            this.Controls.Add(this._TableLayoutPanel);
            this.Controls.Add(this._FlowLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaterwayListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Waterways";
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this._WaterwayGrid)).EndInit();
            this._TableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

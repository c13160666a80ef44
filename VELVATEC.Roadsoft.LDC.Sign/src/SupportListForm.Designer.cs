namespace VELVATEC.Roadsoft.LDC.Sign
{
    partial class SupportListForm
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportListForm));
            this._MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SupportsDataGridView = new System.Windows.Forms.DataGridView();
            this.MP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsGPS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Signs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._MainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SupportsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _MainTableLayoutPanel
            // 
            this._MainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MainTableLayoutPanel.ColumnCount = 1;
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._MainTableLayoutPanel.Controls.Add(this._SupportsDataGridView, 0, 1);
            this._MainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._MainTableLayoutPanel.Name = "_MainTableLayoutPanel";
            this._MainTableLayoutPanel.RowCount = 2;
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._MainTableLayoutPanel.Size = new System.Drawing.Size(254, 521);
            this._MainTableLayoutPanel.TabIndex = 32;
            // 
            // _SupportsDataGridView
            // 
            this._SupportsDataGridView.AllowUserToAddRows = false;
            this._SupportsDataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._SupportsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._SupportsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._SupportsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MP,
            this.IsGPS,
            this.Signs});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._SupportsDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this._SupportsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SupportsDataGridView.Location = new System.Drawing.Point(3, 3);
            this._SupportsDataGridView.MultiSelect = false;
            this._SupportsDataGridView.Name = "_SupportsDataGridView";
            this._SupportsDataGridView.ReadOnly = true;
            this._SupportsDataGridView.RowHeadersVisible = false;
            this._SupportsDataGridView.RowHeadersWidth = 35;
            this._SupportsDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._SupportsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._SupportsDataGridView.ShowEditingIcon = false;
            this._SupportsDataGridView.Size = new System.Drawing.Size(248, 515);
            this._SupportsDataGridView.TabIndex = 32;
            this._SupportsDataGridView.SelectionChanged += new System.EventHandler(this._SupportsDataGridView_SelectionChanged);
            // 
            // MP
            // 
            this.MP.DataPropertyName = "MP";
            this.MP.FillWeight = 56.89655F;
            this.MP.HeaderText = "MP";
            this.MP.Name = "MP";
            this.MP.ReadOnly = true;
            this.MP.Width = 43;
            // 
            // IsGPS
            // 
            this.IsGPS.DataPropertyName = "IsGPS";
            this.IsGPS.FillWeight = 56.89655F;
            this.IsGPS.HeaderText = "GPS";
            this.IsGPS.Name = "IsGPS";
            this.IsGPS.ReadOnly = true;
            this.IsGPS.Width = 43;
            // 
            // Signs
            // 
            this.Signs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Signs.DataPropertyName = "Signs";
            this.Signs.FillWeight = 186.2069F;
            this.Signs.HeaderText = "Signs";
            this.Signs.Name = "Signs";
            this.Signs.ReadOnly = true;
            // 
            // SupportListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 521);
            this.Controls.Add(this._MainTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Supports";
            this.Shown += new System.EventHandler(this.UnratedSegmentsForm_Shown);
            this._MainTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SupportsDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel _MainTableLayoutPanel;
        private System.Windows.Forms.DataGridView _SupportsDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn MP;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsGPS;
        private System.Windows.Forms.DataGridViewTextBoxColumn Signs;
    }
}

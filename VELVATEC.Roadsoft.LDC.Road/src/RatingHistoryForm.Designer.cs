namespace VELVATEC.Roadsoft.LDC.Road
{
	partial class RatingHistoryForm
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                try
                {
                    if (_RoadDataManager != null)
                    {
                        _RoadDataManager.SegmentSelectionChanged -= _RoadDataManager_SegmentSelectionChanged;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(
                        System.String.Format("Swallowed exception ({0}) Unhooking _RoadDataManager events: ", ex.GetType().Name) + ex.ToString(),
                        typeof(RatingHistoryForm).Name);
                }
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
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._PopulateHistoryButton = new System.Windows.Forms.Button();
            this._TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 1;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._PopulateHistoryButton, 0, 0);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 2;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.Size = new System.Drawing.Size(284, 433);
            this._TableLayoutPanel.TabIndex = 12;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 54);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Windows;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(278, 375);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.SmartPropertyGrid;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Comments;
            this._SmartPropertyGrid.PropertyExpanded += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyExpandedEventHandler(this._SmartPropertyGrid_PropertyExpanded);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _PopulateHistoryButton
            // 
            this._PopulateHistoryButton.AutoSize = true;
            this._PopulateHistoryButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PopulateHistoryButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PopulateHistoryButton.Location = new System.Drawing.Point(0, 0);
            this._PopulateHistoryButton.Margin = new System.Windows.Forms.Padding(0);
            this._PopulateHistoryButton.Name = "_PopulateHistoryButton";
            this._PopulateHistoryButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this._PopulateHistoryButton.Size = new System.Drawing.Size(284, 50);
            this._PopulateHistoryButton.TabIndex = 9;
            this._PopulateHistoryButton.Text = "Populate Rating History";
            this._PopulateHistoryButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._PopulateHistoryButton.UseVisualStyleBackColor = true;
            this._PopulateHistoryButton.Click += new System.EventHandler(this._PopulateHistoryButton_Click);
            // 
            // RatingHistoryForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 433);
            this.Controls.Add(this._TableLayoutPanel);
            this.Name = "RatingHistoryForm";
            this.Text = "History";
            this.Load += new System.EventHandler(this.RatingHistoryForm_Load);
            this.VisibleChanged += new System.EventHandler(this.RatingHistoryForm_VisibleChanged);
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

		}

        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _PopulateHistoryButton;

		#endregion
	}
}

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class RatingForm
    {
        private System.ComponentModel.IContainer components = null;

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
                    if (_CulvertDataManager != null)
                    {
                        _CulvertDataManager.CulvertSelectionChanged -= _CulvertDataManager_CulvertSelectionChanged;
                        _CulvertDataManager.RatingChanged -= _CulvertDataManager_RatingChanged;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(
                        "Swallowed exception (" + ex.GetType().Name + ") Unhooking _CulvertDataManager events: " + ex,
                        typeof(RatingForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RatingForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._AddRatingButton = new System.Windows.Forms.Button();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RootTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(272, 511);
            this._SmartPropertyGrid.TabIndex = 0;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _AddRatingButton
            // 
            this._AddRatingButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AddRatingButton.AutoSize = true;
            this._AddRatingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddRatingButton.Location = new System.Drawing.Point(3, 3);
            this._AddRatingButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddRatingButton.Name = "_AddRatingButton";
            this._AddRatingButton.Padding = new System.Windows.Forms.Padding(3);
            this._AddRatingButton.Size = new System.Drawing.Size(92, 60);
            this._AddRatingButton.TabIndex = 1;
            this._AddRatingButton.Text = "Add Rating";
            this._AddRatingButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddRatingButton.UseVisualStyleBackColor = true;
            this._AddRatingButton.Click += new System.EventHandler(this._AddRatingButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._AddRatingButton, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(278, 583);
            this._RootTableLayoutPanel.TabIndex = 2;
            // 
            // RatingForm
            // 
            this.AutoHidePortion = 0.99D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 583);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RatingForm";
            this.TabText = "Ratings";
            this.Text = "Ratings";
            this.Load += new System.EventHandler(this.RatingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _AddRatingButton;
        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
    }
}

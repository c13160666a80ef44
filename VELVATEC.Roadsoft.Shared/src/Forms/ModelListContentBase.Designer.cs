namespace VELVATEC.Roadsoft.Shared.Forms
{
	partial class ModelListContentBase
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
			this._MainPanel = new System.Windows.Forms.TableLayoutPanel();
			this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
			this._AddButton = new System.Windows.Forms.Button();
			this._MainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _MainPanel
			// 
			this._MainPanel.ColumnCount = 1;
			this._MainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._MainPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
			this._MainPanel.Controls.Add(this._AddButton, 0, 0);
			this._MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._MainPanel.Location = new System.Drawing.Point(0, 0);
			this._MainPanel.Name = "_MainPanel";
			this._MainPanel.RowCount = 2;
			this._MainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._MainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._MainPanel.Size = new System.Drawing.Size(329, 366);
			this._MainPanel.TabIndex = 0;
			// 
			// _SmartPropertyGrid
			// 
			this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._SmartPropertyGrid.CommentsHeight = 70;
			this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
			this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 38);
			this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
			this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
			this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
			this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Size = new System.Drawing.Size(323, 325);
			this._SmartPropertyGrid.TabIndex = 5;
			this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyInChildControls;
			this._SmartPropertyGrid.Text = "propertyGrid1";
			this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
			// 
			// _AddButton
			// 
			this._AddButton.AutoSize = true;
			this._AddButton.Location = new System.Drawing.Point(3, 3);
			this._AddButton.Name = "_AddButton";
			this._AddButton.Padding = new System.Windows.Forms.Padding(3);
			this._AddButton.Size = new System.Drawing.Size(75, 29);
			this._AddButton.TabIndex = 0;
			this._AddButton.Text = "Add";
			this._AddButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._AddButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._AddButton.UseVisualStyleBackColor = true;
			// 
			// ModelListContentBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(329, 366);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this._MainPanel);
			this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModelListContentBase";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "NewModelListContent";
			this._MainPanel.ResumeLayout(false);
			this._MainPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel _MainPanel;
		private System.Windows.Forms.Button _AddButton;
		private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
	}
}

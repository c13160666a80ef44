namespace VELVATEC.Roadsoft.LDC.Sign
{
	internal partial class RetroAssessmentForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetroAssessmentForm));
			this._CancelButton = new System.Windows.Forms.Button();
			this._SaveButton = new System.Windows.Forms.Button();
			this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
			this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
			this._RootTableLayoutPanel.SuspendLayout();
			this._ButtonsTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _CancelButton
			// 
			this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._CancelButton.AutoSize = true;
			this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._CancelButton.Location = new System.Drawing.Point(340, 4);
			this._CancelButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._CancelButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._CancelButton.Name = "_CancelButton";
			this._CancelButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this._CancelButton.Size = new System.Drawing.Size(79, 78);
			this._CancelButton.TabIndex = 10;
			this._CancelButton.Text = "&Cancel";
			this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._CancelButton.UseVisualStyleBackColor = true;
			this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
			// 
			// _SaveButton
			// 
			this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._SaveButton.AutoSize = true;
			this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._SaveButton.Location = new System.Drawing.Point(267, 4);
			this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._SaveButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._SaveButton.Name = "_SaveButton";
			this._SaveButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this._SaveButton.Size = new System.Drawing.Size(67, 78);
			this._SaveButton.TabIndex = 9;
			this._SaveButton.Text = "&Save";
			this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._SaveButton.UseVisualStyleBackColor = true;
			this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
			// 
			// _SmartPropertyGrid
			// 
			this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._SmartPropertyGrid.CommentsHeight = 70;
			this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
			this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 4);
			this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
			this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
			this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Size = new System.Drawing.Size(422, 519);
			this._SmartPropertyGrid.TabIndex = 8;
			this._SmartPropertyGrid.TabKeyNavigationMode = (VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes)2;
			this._SmartPropertyGrid.Text = "propertyGrid1";
			this._SmartPropertyGrid.ToolTipMode = (VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)3;
			this._SmartPropertyGrid.ValueValidation += new VisualHint.SmartPropertyGrid.PropertyGrid.ValueValidationEventHandler(this._SmartPropertyGrid_ValueValidation);
			// 
			// _RootTableLayoutPanel
			// 
			this._RootTableLayoutPanel.ColumnCount = 1;
			this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
			this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
			this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._RootTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
			this._RootTableLayoutPanel.RowCount = 2;
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RootTableLayoutPanel.Size = new System.Drawing.Size(428, 621);
			this._RootTableLayoutPanel.TabIndex = 11;
			// 
			// _ButtonsTableLayoutPanel
			// 
			this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._ButtonsTableLayoutPanel.AutoSize = true;
			this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._ButtonsTableLayoutPanel.ColumnCount = 2;
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._ButtonsTableLayoutPanel.Controls.Add(this._CancelButton, 1, 0);
			this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
			this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 531);
			this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
			this._ButtonsTableLayoutPanel.RowCount = 1;
			this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(422, 86);
			this._ButtonsTableLayoutPanel.TabIndex = 0;
			// 
			// RetroAssessmentForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(428, 621);
			this.Controls.Add(this._RootTableLayoutPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RetroAssessmentForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "RetroAssessmentForm";
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
			this._RootTableLayoutPanel.ResumeLayout(false);
			this._RootTableLayoutPanel.PerformLayout();
			this._ButtonsTableLayoutPanel.ResumeLayout(false);
			this._ButtonsTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button _CancelButton;
		private System.Windows.Forms.Button _SaveButton;
		private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
		private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;
	}
}

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
	partial class PointMarkDefaultsForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._SaveButton = new System.Windows.Forms.Button();
			this._UseDefaultsCheckbox = new System.Windows.Forms.CheckBox();
			this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
			this._RootTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _RootTableLayoutPanel
			// 
			this._RootTableLayoutPanel.ColumnCount = 1;
			this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._RootTableLayoutPanel.Controls.Add(this._SaveButton, 0, 2);
			this._RootTableLayoutPanel.Controls.Add(this._UseDefaultsCheckbox, 0, 0);
			this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
			this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
			this._RootTableLayoutPanel.RowCount = 3;
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._RootTableLayoutPanel.Size = new System.Drawing.Size(284, 511);
			this._RootTableLayoutPanel.TabIndex = 27;
			// 
			// _SaveButton
			// 
			this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._SaveButton.AutoSize = true;
			this._SaveButton.Enabled = false;
			this._SaveButton.Location = new System.Drawing.Point(206, 448);
			this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
			this._SaveButton.Name = "_SaveButton";
			this._SaveButton.Padding = new System.Windows.Forms.Padding(3);
			this._SaveButton.Size = new System.Drawing.Size(75, 60);
			this._SaveButton.TabIndex = 30;
			this._SaveButton.Text = "&Save";
			this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._SaveButton.UseVisualStyleBackColor = true;
			this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
			// 
			// _UseDefaultsCheckbox
			// 
			this._UseDefaultsCheckbox.AutoSize = true;
			this._UseDefaultsCheckbox.Location = new System.Drawing.Point(3, 3);
			this._UseDefaultsCheckbox.Name = "_UseDefaultsCheckbox";
			this._UseDefaultsCheckbox.Size = new System.Drawing.Size(235, 17);
			this._UseDefaultsCheckbox.TabIndex = 32;
			this._UseDefaultsCheckbox.Text = "Always apply Defaults to new point markings";
			this._UseDefaultsCheckbox.UseVisualStyleBackColor = true;
			this._UseDefaultsCheckbox.CheckedChanged += new System.EventHandler(this._UseDefaultsCheckbox_CheckedChanged);
			// 
			// _SmartPropertyGrid
			// 
			this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
			this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 26);
			this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
			this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
			this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Size = new System.Drawing.Size(278, 416);
			this._SmartPropertyGrid.TabIndex = 33;
			this._SmartPropertyGrid.TabKeyNavigationMode = (VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes)2;
			this._SmartPropertyGrid.Text = "Point Marking Defaults";
			this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
			// 
			// PointMarkDefaultsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 511);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this._RootTableLayoutPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PointMarkDefaultsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Point Marking Defaults";
			this.Load += new System.EventHandler(this.PointMarkDefaultsForm_Load);
			this.Shown += new System.EventHandler(this.PointMarkDefaultsForm_Shown);
			this._RootTableLayoutPanel.ResumeLayout(false);
			this._RootTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
		private System.Windows.Forms.Button _SaveButton;
		private System.Windows.Forms.CheckBox _UseDefaultsCheckbox;
		private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
	}
}

namespace VELVATEC.Roadsoft.LDC.Culvert {
	partial class SurveyRoadControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		_SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
		((System.ComponentModel.ISupportInitialize)(_SmartPropertyGrid)).BeginInit();
		this.SuspendLayout();
		// 
		// _SmartPropertyGrid
		// 
		_SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
		_SmartPropertyGrid.CommentsHeight = 70;
		_SmartPropertyGrid.CommentsVisibility = true;
		_SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
		_SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		_SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
		_SmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
		_SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
		_SmartPropertyGrid.Name = "_SmartPropertyGrid";
		_SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.VSStyle;
		_SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
		_SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
		_SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
		_SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
		_SmartPropertyGrid.Size = new System.Drawing.Size(349, 573);
		_SmartPropertyGrid.TabIndex = 24;
		_SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.PropertyGridStyle;
		_SmartPropertyGrid.Text = "propertyGrid1";
		_SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.All;
		_SmartPropertyGrid.PropertyUpDown += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyUpDownEventHandler(this._SmartPropertyGrid_PropertyUpDown);
		_SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(this._SmartPropertyGrid_InPlaceCtrlVisible);
		_SmartPropertyGrid.InPlaceCtrlHidden += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlHiddenEventHandler(this._SmartPropertyGrid_InPlaceCtrlHidden);
		// 
		// SurveyRoadControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(_SmartPropertyGrid);
		this.Name = "SurveyRoadControl";
		this.Size = new System.Drawing.Size(349, 573);
		((System.ComponentModel.ISupportInitialize)(_SmartPropertyGrid)).EndInit();
		this.ResumeLayout(false);
	}

	#endregion

	private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
	}
}

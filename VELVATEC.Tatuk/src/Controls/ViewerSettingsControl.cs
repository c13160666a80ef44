/*
 * A WinForms user control that edits a ViewerSettings object through five widgets laid out in a
 * two-column table. Assigning Settings unhooks the old object, binds each widget to the new one
 * and raises SettingsChanged. Widget edits are written into the settings object as they happen.
 * The object's PropertyChanged then raises SettingsChanged again, so listeners hear of both a swap
 * and each single edit. The constructor builds the widgets before assigning a fresh settings
 * object, and Dispose assigns null to unhook it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DALRINOR.WinForms.Controls;

namespace VELVATEC.Tatuk.Controls
{
	/// <summary>
	/// UI for setting Viewer config-settings.
	/// </summary>
	public class ViewerSettingsControl : UserControl
	{
		#region Events

		/// <summary>
		/// Raised when one of the configuration settings is changed.
		/// </summary>
		public event EventHandler SettingsChanged;

		/// <summary>
		/// Raises the <see cref="SettingsChanged"/> event.
		/// </summary>
		private void OnSettingsChanged()
		{
			// Copying the delegate to a local before the null test keeps a handler removed on
			// another thread between the test and the call from causing a null invocation.
			EventHandler settingsChanged = SettingsChanged;
			if ( settingsChanged != null )
			{
				settingsChanged( this, EventArgs.Empty );
			}
		}

		#endregion

		#region Instance fields

		private ViewerSettings _ViewerSettings;

		private IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private ToolTip _ToolTips;
		private ColorPickerButton _SelectionColorPickerButton;
		private NumericUpDown _SelectionTransparencyUpDown;
		private CheckBox _IncrementalPaintCheckbox;
		private CheckBox _CachedPaintCheckbox;
		private CheckBox _ClearOnMissCheckbox;

		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the TatukViewer settings to use.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The TGIS_Viewer settings." )]
		[TypeConverter( typeof( ViewerSettingsConverter ) )]
		public ViewerSettings Settings
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ViewerSettings; }
			set
			{
				// Assigning the same instance does nothing, so no rebinding and no extra
				// SettingsChanged.
				if ( _ViewerSettings != value )
				{
					if ( _ViewerSettings != null )
					{
						// Unhooking first stops edits to the old object from still raising
						// SettingsChanged. Clearing the bindings stops the widgets from writing to
						// it, and avoids binding the same widget property twice below, which
						// WinForms rejects.
						_ViewerSettings.PropertyChanged -= _ViewerSettings_PropertyChanged;
						_SelectionColorPickerButton.DataBindings.Clear();
						_SelectionTransparencyUpDown.DataBindings.Clear();
						_ClearOnMissCheckbox.DataBindings.Clear();
						_CachedPaintCheckbox.DataBindings.Clear();
						_IncrementalPaintCheckbox.DataBindings.Clear();
					}

					_ViewerSettings = value;

					if ( _ViewerSettings != null )
					{
						_ViewerSettings.PropertyChanged += _ViewerSettings_PropertyChanged;
						// OnPropertyChanged writes each widget change into the settings object at
						// once rather than on validation.
						_SelectionColorPickerButton.DataBindings.Add( "SelectedColor", _ViewerSettings, "SelectionColor", false, DataSourceUpdateMode.OnPropertyChanged );
						_SelectionTransparencyUpDown.DataBindings.Add( "Value", _ViewerSettings, "SelectionTransparency", false, DataSourceUpdateMode.OnPropertyChanged );
						_ClearOnMissCheckbox.DataBindings.Add( "Checked", _ViewerSettings, "ClearSelectionOnMiss", false, DataSourceUpdateMode.OnPropertyChanged );
						_CachedPaintCheckbox.DataBindings.Add( "Checked", _ViewerSettings, "CachedPaint", false, DataSourceUpdateMode.OnPropertyChanged );
						_IncrementalPaintCheckbox.DataBindings.Add( "Checked", _ViewerSettings, "IncrementalPaint", false, DataSourceUpdateMode.OnPropertyChanged );
					}

					// Also raised when the new value is null, as in Dispose.
					OnSettingsChanged();
				}
			}
		}

		#endregion

		#region Initialization and cleanup

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewerSettingsControl"/> class.
		/// </summary>
		public ViewerSettingsControl()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the setter uses the widget fields, which
			// are null until then.
			Settings = new ViewerSettings();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// <see langword="true"/> if managed resources should be disposed; otherwise, <see langword="false"/>.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}

				// Assigning null runs the setter's unhook path and still raises SettingsChanged.
				Settings = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Windows form-designer initialization.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			_IncrementalPaintCheckbox = new System.Windows.Forms.CheckBox();
			_CachedPaintCheckbox = new System.Windows.Forms.CheckBox();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			_SelectionColorPickerButton = new ColorPickerButton();
            _SelectionTransparencyUpDown = new System.Windows.Forms.NumericUpDown();
			_ClearOnMissCheckbox = new System.Windows.Forms.CheckBox();
			_ToolTips = new System.Windows.Forms.ToolTip( this.components );
			this.tableLayoutPanel1.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this._SelectionTransparencyUpDown ) ).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
			this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
			this.tableLayoutPanel1.Controls.Add( this._IncrementalPaintCheckbox, 1, 4 );
			this.tableLayoutPanel1.Controls.Add( this._CachedPaintCheckbox, 1, 3 );
			this.tableLayoutPanel1.Controls.Add( this.label1, 0, 0 );
			this.tableLayoutPanel1.Controls.Add( this.label2, 0, 1 );
			this.tableLayoutPanel1.Controls.Add( this.label3, 0, 2 );
			this.tableLayoutPanel1.Controls.Add( this.label4, 0, 3 );
			this.tableLayoutPanel1.Controls.Add( this.label5, 0, 4 );
			this.tableLayoutPanel1.Controls.Add( this._SelectionColorPickerButton, 1, 0 );
			this.tableLayoutPanel1.Controls.Add( this._SelectionTransparencyUpDown, 1, 1 );
			this.tableLayoutPanel1.Controls.Add( this._ClearOnMissCheckbox, 1, 2 );
			this.tableLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding( 0 );
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tableLayoutPanel1.Size = new System.Drawing.Size( 184, 117 );
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// _IncrementalPaintCheckbox
			// 
			this._IncrementalPaintCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._IncrementalPaintCheckbox.AutoSize = true;
			this._IncrementalPaintCheckbox.Location = new System.Drawing.Point( 133, 100 );
			this._IncrementalPaintCheckbox.Name = "_IncrementalPaintCheckbox";
			this._IncrementalPaintCheckbox.Size = new System.Drawing.Size( 15, 14 );
			this._IncrementalPaintCheckbox.TabIndex = 9;
			this._ToolTips.SetToolTip( this._IncrementalPaintCheckbox, "Toggles whether drawing to the viewer is done incrementally (less visually appealing)" );
			this._IncrementalPaintCheckbox.UseVisualStyleBackColor = true;
			// 
			// _CachedPaintCheckbox
			// 
			this._CachedPaintCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._CachedPaintCheckbox.AutoSize = true;
			this._CachedPaintCheckbox.Location = new System.Drawing.Point( 133, 80 );
			this._CachedPaintCheckbox.Name = "_CachedPaintCheckbox";
			this._CachedPaintCheckbox.Size = new System.Drawing.Size( 15, 14 );
			this._CachedPaintCheckbox.TabIndex = 8;
			this._ToolTips.SetToolTip( this._CachedPaintCheckbox, "Toggles whether the Tatuk Viewer will perform double-buffered map draws, this is more visually appealing, but can be slower in some situations." );
			this._CachedPaintCheckbox.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 46, 9 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 81, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Selection Color:";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 5, 37 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 122, 13 );
			this.label2.TabIndex = 1;
			this.label2.Text = "Selection Transparency:";
			this._ToolTips.SetToolTip( this.label2, "0 = transparent, 100 = opaque" );
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 3, 60 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 124, 13 );
			this.label3.TabIndex = 2;
			this.label3.Text = "Clear Selection on \'Miss\':";
			this._ToolTips.SetToolTip( this.label3, "If checked, selections are cleared if a selection-click is made and no shapes are" +
        " found to select, ie a \'miss\'." );
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 53, 80 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 74, 13 );
			this.label4.TabIndex = 3;
			this.label4.Text = "Cached Paint:";
			this._ToolTips.SetToolTip( this.label4, "Toggles whether the Tatuk Viewer will perform double-buffered map draws, this is " +
        "more visually appealing, but can be slower in some situations." );
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point( 35, 100 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 92, 13 );
			this.label5.TabIndex = 4;
			this.label5.Text = "Incremental Paint:";
			this._ToolTips.SetToolTip( this.label5, "Toggles whether drawing to the viewer is done incrementally (less visually appeal" +
        "ing)" );
			// 
			// _SelectionColorPickerButton
			// 
			this._SelectionColorPickerButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SelectionColorPickerButton.AutoSize = true;
			this._SelectionColorPickerButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._SelectionColorPickerButton.Location = new System.Drawing.Point( 133, 3 );
			this._SelectionColorPickerButton.Name = "_SelectionColorPickerButton";
			this._SelectionColorPickerButton.SelectedColor = System.Drawing.Color.Red;
			this._SelectionColorPickerButton.Size = new System.Drawing.Size( 25, 25 );
			this._SelectionColorPickerButton.TabIndex = 5;
			this._ToolTips.SetToolTip( this._SelectionColorPickerButton, "Click to choose a different map-selection color." );
			// 
			// _SelectionTransparencyUpDown
			// 
			this._SelectionTransparencyUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SelectionTransparencyUpDown.Increment = new decimal( new int[] {
            5,
            0,
            0,
            0} );
			this._SelectionTransparencyUpDown.Location = new System.Drawing.Point( 133, 34 );
			this._SelectionTransparencyUpDown.Name = "_SelectionTransparencyUpDown";
			this._SelectionTransparencyUpDown.Size = new System.Drawing.Size( 48, 20 );
			this._SelectionTransparencyUpDown.TabIndex = 6;
			this._ToolTips.SetToolTip( this._SelectionTransparencyUpDown, "0 = transparent, 100 = opaque" );
			this._SelectionTransparencyUpDown.Value = new decimal( new int[] {
            75,
            0,
            0,
            0} );
			// 
			// _ClearOnMissCheckbox
			// 
			this._ClearOnMissCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._ClearOnMissCheckbox.AutoSize = true;
			this._ClearOnMissCheckbox.Location = new System.Drawing.Point( 133, 60 );
			this._ClearOnMissCheckbox.Name = "_ClearOnMissCheckbox";
			this._ClearOnMissCheckbox.Size = new System.Drawing.Size( 15, 14 );
			this._ClearOnMissCheckbox.TabIndex = 7;
			this._ToolTips.SetToolTip( this._ClearOnMissCheckbox, "If checked, selections are cleared if a selection-click is made and no shapes are" +
        " found to select, ie a \'miss\'." );
			this._ClearOnMissCheckbox.UseVisualStyleBackColor = true;
			// 
			// ViewerSettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add( this.tableLayoutPanel1 );
			this.Name = "ViewerSettingsControl";
			this.Size = new System.Drawing.Size( 184, 117 );
			this.tableLayoutPanel1.ResumeLayout( false );
			this.tableLayoutPanel1.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this._SelectionTransparencyUpDown ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Forwards any change on the bound settings object as SettingsChanged, without the
		/// property name.
		/// </summary>
		private void _ViewerSettings_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			OnSettingsChanged();
		}

		#endregion
	}
}

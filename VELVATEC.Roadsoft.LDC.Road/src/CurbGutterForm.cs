using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.Lookups;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Road
{
	public class CurbGutterForm : VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm
	{
		#region Private Variables

		private RoadDataManager _RoadDataManager;

		#endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
		private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
		private System.Windows.Forms.Button _CopyDataAsDefault;
		private System.Windows.Forms.Button _CarryForward;
		private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        #endregion

        #region Private Enum
        /// <summary>
        /// These IDs tag grid rows so the event handlers can tell which row raised them. They are
        /// negative so they do not overlap the segment ID or the 0 used for categories. The
        /// defaults rows use -100.
        /// </summary>
        private enum PropertyIDs
        {
            LeftToRight = -1,
            RightToLeft = -2,
            LeftType = -3,
            RightType = -4
        }
        #endregion 

		#region Public Methods
		
		public CurbGutterForm( RoadDataManager roadDataManager )
		{
			InitializeComponent();
			_CopyDataAsDefault.Image = Shared.Properties.Resources.disk;
			_CarryForward.Image = Shared.Properties.Resources.accept;

			_RoadDataManager = roadDataManager;
			// This subscription is removed in Dispose. Without that, the data manager would keep
			// the disposed form alive and keep calling PopulateData on it.
			_RoadDataManager.SegmentSelectionChanged += new EventHandler(_RoadDataManager_SegmentSelectionChanged);

			_SmartPropertyGrid.SetStyle( SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments );
		}
		#endregion

		#region Event Handlers

		private void _CarryForward_Click( object sender, EventArgs e )
		{
			if ( _RoadDataManager.CurrentSegment == null )
				return;
			if ( _RoadDataManager.PreviousCurbGutters == null )
			{
				MessageBox.Show( "Default Curb and Gutter Data is empty.", "No Curb and Gutter Defaults Found", MessageBoxButtons.OK, MessageBoxIcon.Information );
				return;
			}
			// Type ID 0 is treated as "no data entered". The overwrite prompt appears only when
			// either side already has a type other than ID 0; otherwise the defaults are applied
			// without asking.
			if ( _RoadDataManager.CurrentSegment.CurbGutters.Left.Type != CurbGutterTypeLookup.GetByID( 0 ) || _RoadDataManager.CurrentSegment.CurbGutters.Right.Type != CurbGutterTypeLookup.GetByID( 0 ) )
				if ( MessageBox.Show( "Overwrite existing data. Continue?", "Overwrite Data?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) == DialogResult.No )
					return;

			// Each field is assigned one at a time, so the segment keeps its own CurbGutters
			// object and only takes the values. Both the numeric and the string forms of the years
			// are copied so the two stay in step.
			_RoadDataManager.CurrentSegment.CurbGutters.Left.Configuration = _RoadDataManager.PreviousCurbGutters.Left.Configuration;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.Rating = _RoadDataManager.PreviousCurbGutters.Left.Rating;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.RatingYear = _RoadDataManager.PreviousCurbGutters.Left.RatingYear;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.RatingYearString = _RoadDataManager.PreviousCurbGutters.Left.RatingYearString;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.Reveal = _RoadDataManager.PreviousCurbGutters.Left.Reveal;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.Type = _RoadDataManager.PreviousCurbGutters.Left.Type;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.YearBuilt = _RoadDataManager.PreviousCurbGutters.Left.YearBuilt;
			_RoadDataManager.CurrentSegment.CurbGutters.Left.YearBuiltString = _RoadDataManager.PreviousCurbGutters.Left.YearBuiltString;

			_RoadDataManager.CurrentSegment.CurbGutters.Right.Configuration = _RoadDataManager.PreviousCurbGutters.Right.Configuration;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.Rating = _RoadDataManager.PreviousCurbGutters.Right.Rating;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.RatingYear = _RoadDataManager.PreviousCurbGutters.Right.RatingYear;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.RatingYearString = _RoadDataManager.PreviousCurbGutters.Right.RatingYearString;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.Reveal = _RoadDataManager.PreviousCurbGutters.Right.Reveal;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.Type = _RoadDataManager.PreviousCurbGutters.Right.Type;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.YearBuilt = _RoadDataManager.PreviousCurbGutters.Right.YearBuilt;
			_RoadDataManager.CurrentSegment.CurbGutters.Right.YearBuiltString = _RoadDataManager.PreviousCurbGutters.Right.YearBuiltString;
			// The grid is bound to the segment's objects, so it is rebuilt to show the new values.
			// Like the copy hyperlinks, this path calls OnUnsavedChangeIndicated.
			_RoadDataManager.OnUnsavedChangeIndicated();
			PopulateData();
		}

		private void _CopyDataAsDefault_Click( object sender, EventArgs e )
		{
			if ( _RoadDataManager.CurrentSegment == null )
				return;
			// Stores a copy of the segment's values, so later edits to this segment do not change
			// the defaults, and the defaults rows in the grid do not edit the segment.
			_RoadDataManager.PreviousCurbGutters = new CurbGutters( 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 );
			CurbGutter.CopyValues( _RoadDataManager.CurrentSegment.CurbGutters.Left, _RoadDataManager.PreviousCurbGutters.Left );
			CurbGutter.CopyValues( _RoadDataManager.CurrentSegment.CurbGutters.Right, _RoadDataManager.PreviousCurbGutters.Right );
			PopulateData();
		}

		private void CurbGutterForm_Load( object sender, EventArgs e )
		{
			// Load errors are shown to the user instead of being thrown, so a failed fill does not
			// stop the dock panel from opening.
			try
			{
				PopulateData();
			}
			catch ( Exception ex )
			{
				ex.DisplayException( this );
			}
		}

		private void _RoadDataManager_SegmentSelectionChanged( object sender, EventArgs e )
		{
			try
			{
				PopulateData();
			}
			catch ( Exception ex )
			{
				ex.DisplayException( this );
			}
		}
		
		private void _SmartPropertyGrid_HyperLinkPropertyClicked( object sender, PropertyHyperLinkClickedEventArgs e )
		{
			try
			{
				if ( _RoadDataManager.CurrentSegment == null )
					return;

				// The hyperlink rows carry negative IDs from PropertyIDs, so they cannot collide
				// with the segment ID that the editable child rows use. Any other ID is unexpected
				// and is reported through DisplayException.
				if ( e.PropertyEnum.Property.Id == (int) PropertyIDs.LeftToRight ) //Left To Right
				{
                    CurbGutter.CopyValues( _RoadDataManager.CurrentSegment.CurbGutters.Left, _RoadDataManager.CurrentSegment.CurbGutters.Right );
					_RoadDataManager.OnUnsavedChangeIndicated();
				}
                else if (e.PropertyEnum.Property.Id == (int)PropertyIDs.RightToLeft) //Right to Left
				{
                    CurbGutter.CopyValues( _RoadDataManager.CurrentSegment.CurbGutters.Right, _RoadDataManager.CurrentSegment.CurbGutters.Left );
					_RoadDataManager.OnUnsavedChangeIndicated();
				}
				else
					throw new Exception( "Unknown hyperlink clicked, id#" + e.PropertyEnum.Property.Id.ToString() );

				PopulateData();
			}
			catch ( Exception ex )
			{
				ex.DisplayException( this );
			}
		}
		
		private void _SmartPropertyGrid_PropertyChanged( object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e )
		{
			try
			{
				int id = e.PropertyEnum.Property.Id;

                // Only a change to a Type row is handled here. When the new type ID is above 1,
                // the row is expanded so its detail fields show, and the change is flagged as
                // unsaved. A type of ID 0 or 1 is not flagged by this handler.
                if ( id == (int) PropertyIDs.LeftType && _RoadDataManager.CurrentSegment.CurbGutters.Left.Type.ID > 1 )
				{
					_SmartPropertyGrid.ExpandProperty( e.PropertyEnum, true );
					_RoadDataManager.OnUnsavedChangeIndicated();
				}
                // This is the right-side twin of the check above. The row ID RightType lets it
                // tell this row apart from the left-side rows.
                if (id == (int)PropertyIDs.RightType && _RoadDataManager.CurrentSegment.CurbGutters.Right.Type.ID > 1)
				{
					_SmartPropertyGrid.ExpandProperty( e.PropertyEnum, true );
					_RoadDataManager.OnUnsavedChangeIndicated();
				}
			}
			catch ( Exception ex )
			{
				ex.DisplayException( this );
			}

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Rebuilds the whole grid from the current segment and the stored defaults; it is called
        /// after every change to either. It clears the grid first, so repeated calls never stack
        /// duplicate rows.
        /// </summary>
        private void PopulateData()
		{
			_SmartPropertyGrid.Clear();
			// With no segment selected, only a placeholder category is shown and the defaults
			// section is skipped.
			if ( _RoadDataManager.CurrentSegment == null )
			{
				_SmartPropertyGrid.AppendRootCategory( 0, "No Segment Selected" );
				return;
			}
			int segmentID = _RoadDataManager.CurrentSegment.ID;
			PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory( 0, "Left Curb and Gutter" );
			PropertyEnumerator leftCurbTypeEnum = _SmartPropertyGrid.AppendProperty( root, (int) PropertyIDs.LeftType, "Type", _RoadDataManager.CurrentSegment.CurbGutters.Left, "Type", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterTypeLookup.ToArray() ) );
            // The detail rows hang under the Type row, so they only show when that row is
            // expanded. They all share the segment ID as their row ID, and no handler acts on that
            // ID.
            _SmartPropertyGrid.AppendProperty( leftCurbTypeEnum, segmentID,
                "Curb Reveal", _RoadDataManager.CurrentSegment.CurbGutters.Left, "Reveal", "",
                new PropertyValueDisplayedAsAttribute( false, CurbGutterRevealLookup.ToArray() )
                );
            _SmartPropertyGrid.AppendProperty( leftCurbTypeEnum, segmentID,
                "Configuration",
                _RoadDataManager.CurrentSegment.CurbGutters.Left, "Configuration", "",
                new PropertyValueDisplayedAsAttribute( false, CurbGutterConfigurationLookup.ToArray() )
                );
            // The year is edited through its string form, and the validator limits it to the range
            // 0 to 2099.
            _SmartPropertyGrid.AppendProperty( leftCurbTypeEnum, segmentID, "Year Built", _RoadDataManager.CurrentSegment.CurbGutters.Left,
                "YearBuiltString", "" ).Property.Value.Validator = new PropertyValidatorMinMaxEx( (short) 0, (short) 2099 );
            _SmartPropertyGrid.AppendProperty( leftCurbTypeEnum, segmentID, "Rating", _RoadDataManager.CurrentSegment.CurbGutters.Left,
                "Rating", "" );
            _SmartPropertyGrid.AppendProperty( leftCurbTypeEnum, segmentID, "Rating Year",
                _RoadDataManager.CurrentSegment.CurbGutters.Left, "RatingYearString", "" ).Property.Value.Validator =
                new PropertyValidatorMinMaxEx( (short) 0, (short) 2099 );
            _SmartPropertyGrid.AppendHyperLinkProperty( leftCurbTypeEnum, (int) PropertyIDs.LeftToRight, "Copy Left Values to Right...", "" );
            // Expanded only when the type ID is above 1. This matches the rule in
            // _SmartPropertyGrid_PropertyChanged, so a rebuild keeps the same rows open that an
            // edit would open.
            if ( _RoadDataManager.CurrentSegment.CurbGutters.Left.Type.ID > 1 )
				_SmartPropertyGrid.ExpandProperty( leftCurbTypeEnum, true );

			root = _SmartPropertyGrid.AppendRootCategory( 0, "Right Curb and Gutter" );
			PropertyEnumerator rightCurbTypeEnum = _SmartPropertyGrid.AppendProperty( root, (int) PropertyIDs.RightType, "Type", _RoadDataManager.CurrentSegment.CurbGutters.Right, "Type", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterTypeLookup.ToArray() ) );
            _SmartPropertyGrid.AppendProperty( rightCurbTypeEnum, segmentID,
                "Curb Reveal", _RoadDataManager.CurrentSegment.CurbGutters.Right, "Reveal", "",
                new PropertyValueDisplayedAsAttribute( false, CurbGutterRevealLookup.ToArray() )
                );
            _SmartPropertyGrid.AppendProperty( rightCurbTypeEnum,
                segmentID, "Configuration", _RoadDataManager.CurrentSegment.CurbGutters.Right, "Configuration", "",
                new PropertyValueDisplayedAsAttribute( false, CurbGutterConfigurationLookup.ToArray() )
                );
            _SmartPropertyGrid.AppendProperty( rightCurbTypeEnum, segmentID, "Year Built", _RoadDataManager.CurrentSegment.CurbGutters.Right,
                "YearBuiltString", "" ).Property.Value.Validator = new PropertyValidatorMinMaxEx( (short) 0, (short) 2099 );
            _SmartPropertyGrid.AppendProperty( rightCurbTypeEnum, segmentID, "Rating", _RoadDataManager.CurrentSegment.CurbGutters.Right,
                "Rating", "" );
            _SmartPropertyGrid.AppendProperty( rightCurbTypeEnum, segmentID, "Rating Year",
                _RoadDataManager.CurrentSegment.CurbGutters.Right, "RatingYearString", "" ).Property.Value.Validator =
                new PropertyValidatorMinMaxEx( (short) 0, (short) 2099 );
            _SmartPropertyGrid.AppendHyperLinkProperty( rightCurbTypeEnum, (int) PropertyIDs.RightToLeft, "Copy Right Values to Left...", "" );
            if ( _RoadDataManager.CurrentSegment.CurbGutters.Right.Type.ID > 1 )
				_SmartPropertyGrid.ExpandProperty( rightCurbTypeEnum, true );

			Color color = Color.DarkRed;
			root = _SmartPropertyGrid.AppendRootCategory( 0, "Default Curb and Gutter Data" );
			root.Property.ForeColor = color;
			root.Property.Font = new Font( this.Font, FontStyle.Bold );
			// The defaults section is always shown, even when it is empty, so the user can see
			// whether Apply Default Data will do anything.
			if ( _RoadDataManager.PreviousCurbGutters == null )
			{
				_SmartPropertyGrid.AppendSubCategory( root, 0, "Default Curb and Gutter Data Not Found" );
				return ;
			}

            //TL - Left Curb data
			PropertyEnumerator leftCurbDataEnum = _SmartPropertyGrid.AppendSubCategory( root, 0, "Left Curb and Gutter" );
			leftCurbDataEnum.Property.ForeColor = color;

			// The defaults rows are bound to PreviousCurbGutters, so edits here change the stored
			// defaults directly. Their ID of -100 matches no case in the handlers, so these edits
			// neither expand rows nor flag unsaved changes.
			PropertyEnumerator leftTypeEnum = _SmartPropertyGrid.AppendProperty( leftCurbDataEnum, -100, "Type", _RoadDataManager.PreviousCurbGutters.Left, "Type", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterTypeLookup.ToArray() ) );
		    leftTypeEnum.Property.ForeColor = color;
			PropertyEnumerator leftRevealEnum = _SmartPropertyGrid.AppendProperty( leftTypeEnum, -100, "Curb Reveal", _RoadDataManager.PreviousCurbGutters.Left, "Reveal", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterRevealLookup.ToArray() ) );
			leftRevealEnum.Property.ForeColor = color;
			PropertyEnumerator leftConfigEnum = _SmartPropertyGrid.AppendProperty( leftTypeEnum, -100, "Configuration", _RoadDataManager.PreviousCurbGutters.Left, "Configuration", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterConfigurationLookup.ToArray() ) );
			leftConfigEnum.Property.ForeColor = color;
			PropertyEnumerator leftYearEnum = _SmartPropertyGrid.AppendProperty( leftTypeEnum, -100, "Year Built", _RoadDataManager.PreviousCurbGutters.Left, "YearBuiltString", "" );
			leftYearEnum.Property.ForeColor = color;
			leftYearEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx ( ( short ) 0, ( short ) 2099 );
			PropertyEnumerator leftRatingEnum = _SmartPropertyGrid.AppendProperty( leftTypeEnum, -100, "Rating", _RoadDataManager.PreviousCurbGutters.Left, "Rating", "" );
			leftRatingEnum.Property.ForeColor = color;
			PropertyEnumerator leftRatingYearEnum = _SmartPropertyGrid.AppendProperty( leftTypeEnum, -100, "Rating Year", _RoadDataManager.PreviousCurbGutters.Left, "RatingYearString", "" );
			leftRatingYearEnum.Property.ForeColor = color;
			leftRatingYearEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx ( ( short ) 0, ( short ) 2099 );

            if ( _RoadDataManager.PreviousCurbGutters.Left.Type.ID > 1 )
				_SmartPropertyGrid.ExpandProperty( leftTypeEnum, true );
			
            //TR - Right Curb data

			PropertyEnumerator rightCurbDataEnum = _SmartPropertyGrid.AppendSubCategory( root, 0, "Right Curb and Gutter" );
			rightCurbDataEnum.Property.ForeColor = color;
			
			PropertyEnumerator rightTypeEnum = _SmartPropertyGrid.AppendProperty( rightCurbDataEnum, -100, "Type", _RoadDataManager.PreviousCurbGutters.Right, "Type", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterTypeLookup.ToArray() ) );
			rightTypeEnum.Property.ForeColor = color;
			PropertyEnumerator rightRevealEnum = _SmartPropertyGrid.AppendProperty( rightTypeEnum, -100, "Curb Reveal", _RoadDataManager.PreviousCurbGutters.Right, "Reveal", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterRevealLookup.ToArray() ) );
			rightRevealEnum.Property.ForeColor = color;
			PropertyEnumerator rightConfigEnum = _SmartPropertyGrid.AppendProperty( rightTypeEnum, -100, "Configuration", _RoadDataManager.PreviousCurbGutters.Right, "Configuration", "", new PropertyValueDisplayedAsAttribute( false, CurbGutterConfigurationLookup.ToArray() ) );
			rightConfigEnum.Property.ForeColor = color;
			PropertyEnumerator rightYearEnum = _SmartPropertyGrid.AppendProperty( rightTypeEnum, -100, "Year Built", _RoadDataManager.PreviousCurbGutters.Right, "YearBuiltString", "" );
			rightYearEnum.Property.ForeColor = color;
			rightYearEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx ( ( short ) 0, ( short ) 2099 );
			PropertyEnumerator rightRatingEnum = _SmartPropertyGrid.AppendProperty( rightTypeEnum, -100, "Rating", _RoadDataManager.PreviousCurbGutters.Right, "Rating", "" );
			rightRatingEnum.Property.ForeColor = color;
			PropertyEnumerator rightRatingYearEnum = _SmartPropertyGrid.AppendProperty( rightTypeEnum, -100, "Rating Year", _RoadDataManager.PreviousCurbGutters.Right, "RatingYearString", "" );
			rightRatingYearEnum.Property.ForeColor = color;
			rightRatingYearEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx ( ( short ) 0, ( short ) 2099 );

            if ( _RoadDataManager.PreviousCurbGutters.Right.Type.ID > 1 )
                _SmartPropertyGrid.ExpandProperty( rightTypeEnum, true );

		}
        #endregion

        #region IDisposable Members
        protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
				try
				{
					if ( _RoadDataManager != null )
					{
						// Removing the handler with a new delegate works because delegates compare
						// equal when they have the same target and method.
						_RoadDataManager.SegmentSelectionChanged -= new EventHandler( _RoadDataManager_SegmentSelectionChanged );
					}
				}
				catch ( Exception exc )
				{
					// Failures here are only traced, so that unhooking events can never stop
					// base.Dispose from running.
					System.Diagnostics.Trace.WriteLine( $"Swallowed exception ({exc.GetType().Name}) Unhooking _RoadDataManager events: {exc.ToString()}", typeof( CurbGutterForm ).Name );
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CopyDataAsDefault = new System.Windows.Forms.Button();
            this._CarryForward = new System.Windows.Forms.Button();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 30);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.EnterKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(337, 248);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.NextProperty;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Both;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _CopyDataAsDefault
            // 
            this._CopyDataAsDefault.AutoSize = true;
            this._CopyDataAsDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CopyDataAsDefault.Location = new System.Drawing.Point(0, 281);
            this._CopyDataAsDefault.Margin = new System.Windows.Forms.Padding(0);
            this._CopyDataAsDefault.Name = "_CopyDataAsDefault";
            this._CopyDataAsDefault.Padding = new System.Windows.Forms.Padding(2);
            this._CopyDataAsDefault.Size = new System.Drawing.Size(150, 27);
            this._CopyDataAsDefault.TabIndex = 10;
            this._CopyDataAsDefault.Text = "Copy Current As Default";
            this._CopyDataAsDefault.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CopyDataAsDefault.UseVisualStyleBackColor = true;
            this._CopyDataAsDefault.Click += new System.EventHandler(this._CopyDataAsDefault_Click);
            // 
            // _CarryForward
            // 
            this._CarryForward.AutoSize = true;
            this._CarryForward.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CarryForward.Location = new System.Drawing.Point(0, 0);
            this._CarryForward.Margin = new System.Windows.Forms.Padding(0);
            this._CarryForward.Name = "_CarryForward";
            this._CarryForward.Padding = new System.Windows.Forms.Padding(2);
            this._CarryForward.Size = new System.Drawing.Size(183, 27);
            this._CarryForward.TabIndex = 9;
            this._CarryForward.Text = "Apply Default Data to Segment";
            this._CarryForward.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CarryForward.UseVisualStyleBackColor = true;
            this._CarryForward.Click += new System.EventHandler(this._CarryForward_Click);
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 2;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._CarryForward, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._CopyDataAsDefault, 0, 2);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 3;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.Size = new System.Drawing.Size(343, 308);
            this._TableLayoutPanel.TabIndex = 11;
            // 
            // CurbGutterForm
            // 
            this.AutoHidePortion = 0.75D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(343, 308);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._TableLayoutPanel);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Icon = global::VELVATEC.Roadsoft.LDC.Road.Properties.Resources.bullet_red_icon;
            this.Name = "CurbGutterForm";
            this.Text = "Curb/Gutter";
            this.Load += new System.EventHandler(this.CurbGutterForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}

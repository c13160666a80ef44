/*
 * Shows the data manager's current culvert as an editable property grid in a dockable form and
 * turns grid events into edits, saves and requests. PopulateCulvertGrid clears and rebuilds every
 * row from that culvert, and the settings' field flags decide which rows appear. It runs when the
 * form is first shown, on each selection change from the data manager, and after each hyperlink or
 * button click. Rows bound to culvert values carry the culvert's ID, while action rows carry
 * negative PropertyIDs that the click handlers switch on. The _DateBuilt field is seeded by the
 * rebuild and used by the change handler to undo an out-of-range date, and deletion is only
 * requested through DeleteRequest.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Design;
using System.Linq;

using System.ComponentModel;

using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Extensions.PCL;

using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.DB.PCL;
using DALRINOR.WinForms.Controls;


namespace VELVATEC.Roadsoft.LDC.Culvert
{
	// =========================================================================

	internal partial class CulvertForm : RSLDCBaseDockableForm
	{
		#region Enums

		/// =====================================================================

		enum PropertyIDs
		{
			/// <summary>
			/// Negative ids mark action rows (links and edit buttons) so the click handlers can
			/// tell them apart from rows bound to culvert values, which are given the culvert's own
			/// ID in PopulateCulvertGrid.
			/// </summary>
			DeleteCulvert = -1,
			EditLocation = -2,
			EditWaterway = -3,
			EditScheduledMaintenance = -4,
			ClearScheduledMaintenance = -5
		}
		#endregion

		#region Member Variables

		///=====================================================================

		private CulvertDataManager _CulvertDataManager = null;
		// The date built as it was before the current grid edit; the grid has already written the
		// edited value to the culvert when PropertyChanged fires, so Cancel puts this one back.
		private DateTime _DateBuilt;
		#endregion

		#region Events

		/// =====================================================================

		public event UpdateCulvertEventHandler CulvertUpdated;

		/// =====================================================================

		private void OnCulvertUpdated(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
		{
			// Wraps the culvert in UpdateCulvertEventArgs and passes it to every subscriber of
			// CulvertUpdated; with no subscriber the arguments are built and nothing else happens.
			UpdateCulvertEventArgs e = new UpdateCulvertEventArgs(culvert);
			if (CulvertUpdated != null)
			{
				CulvertUpdated(e);
			}
		}

		/// =====================================================================

		public event EventHandler DeleteRequest;
		
		/// <summary>
		/// Raised by the Delete Culvert link; this form removes nothing itself, so any deletion is
		/// up to the subscriber.
		/// </summary>
		private void OnDeleteRequest()
		{
			// Copying the delegate to a local means the null check and the call use the same
			// invocation list even if a handler is removed in between.
			EventHandler eventHandler = DeleteRequest;
			if (eventHandler != null) 
			{ 
				eventHandler (this, EventArgs.Empty); 
			}
		}
		#endregion

		#region Public Methods

		// ---------------------------------------------------------------------

		public CulvertForm(CulvertDataManager culvertDataManager)
		{
			// Must run first: it creates _SmartPropertyGrid and hooks the hyperlink handler, and
			// the grid has to exist before the style and the handlers below are applied.
			InitializeComponent();

			// Main property grid
			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
			_SmartPropertyGrid.SetTabStopOnUnits();
			// These three handlers are hooked here in code, while HyperLinkPropertyClicked is
			// hooked inside InitializeComponent.
			_SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(_SmartPropertyGrid_PropertyChanged);
			_SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
			_SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);

			// The manager is only stored here; its CulvertSelectionChanged event is subscribed in
			// CulvertForm_Shown and removed again in Dispose.
			_CulvertDataManager = culvertDataManager;
		}

		// ---------------------------------------------------------------------

		private void _CulvertDataManager_CulvertSelectionChanged (object sender, EventArgs e)
		{
			// PopulateCulvertGrid has no error handling of its own, so errors from a rebuild are
			// caught here and shown to the user instead of escaping the event.
			try
			{
				PopulateCulvertGrid();
			}
			catch (Exception x)
			{
				CommonUtils.DisplayException(x, this);
			}			
		}
		
		// ---------------------------------------------------------------------

		private void CulvertForm_Shown (object sender, EventArgs e)
		{
			// The grid is filled for the culvert that is already current before the subscription,
			// and from then on each selection change rebuilds it.
			PopulateCulvertGrid();
			_CulvertDataManager.CulvertSelectionChanged += new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
		}
				
		// ---------------------------------------------------------------------
		
		void _CulvertSmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
		{
			try
			{
			// Only DeleteCulvert, ClearScheduledMaintenance and EditWaterway have an action; any
			// other id falls to default and just leads to the rebuild below.
			switch (e.PropertyEnum.Property.Id)
			{
				case (int)PropertyIDs.DeleteCulvert:
					OnDeleteRequest ();
					break;
				case (int)PropertyIDs.ClearScheduledMaintenance:
					// Answering No leaves the scheduled maintenance data untouched; Yes resets it
					// and saves at once, with no further confirmation.
					if (MessageBox.Show("Clear Scheduled Maintenance/Inspection Activity Data?", "Clear Scheduled Maintenance", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
					{
						// Resets every scheduled value: year 0, month and material type Undefined,
						// and activity and material subtype set to the lookup entries with ID 0.
						_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Year = 0;
						_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Month = Month.Undefined;
						_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Activity = Lookups.ActivityLookup.GetByID(0);

						_CulvertDataManager.CurrentCulvert.scheduledMaintenance.MaterialType = MaterialType.Undefined;
						_CulvertDataManager.CurrentCulvert.scheduledMaintenance.MaterialSubtype = Lookups.MaterialSubtypeLookup.GetByID(0);

						// Persists the cleared values right away, so the rebuild below shows them
						// as stored.
						_CulvertDataManager.CurrentCulvert.Save();
					}
					break;
				case (int)PropertyIDs.EditWaterway:
					// The waterway list dialog is modal and disposed on close; the lookups are
					// refreshed after it so the waterway drop-down built in the rebuild shows any
					// waterways added or changed there.
					using (WaterwayListForm f = new WaterwayListForm(_CulvertDataManager.LDCManager.ConnectionInfo))
						f.ShowDialog(this);
					Lookups.RefreshLookups();
					break;
				default:
					break;
			}
			// Runs after every link, including Delete, so the grid reflects whatever the handlers
			// changed, such as a new current culvert.
			PopulateCulvertGrid();
			}
			catch (Exception x)
			{
				CommonUtils.DisplayException(x, this);
			}			
		}
		
		// ---------------------------------------------------------------------
				
		private void _SmartPropertyGrid_InPlaceCtrlVisible (object sender, InPlaceCtrlVisibleEventArgs e)
		{
			try
			{
			// Only scheduled maintenance rows get the "Edit" caption; other rows with the "button"
			// feel, such as Milepoint, keep the grid's default button text.
			if (e.PropertyEnum.Property.Id == (int)PropertyIDs.EditScheduledMaintenance)
			{
				// The in-place control is cast only when it is a PropInPlaceButton, so other
				// editors shown for these rows are left alone.
				if (e.InPlaceCtrl is PropInPlaceButton)
					(e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
			}
			}
			catch (Exception x)
			{
				CommonUtils.DisplayException(x, this);
			}			
		}
		
		// ---------------------------------------------------------------------
		
		private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
		{
			try
			{
			// Only the scheduled maintenance rows run this flow. Other "button" feel rows, such as
			// Milepoint, skip it.
			if (e.PropertyEnum.Property.Id == (int)PropertyIDs.EditScheduledMaintenance)
			using (ActivityForm verificationForm = new ActivityForm(ActivityFormLoad.VerificationInspection, _CulvertDataManager.CurrentCulvert))
				if (verificationForm.ShowDialog(this) == DialogResult.Yes)
				{
					// A Yes from the verification form opens the scheduled maintenance form,
					// seeded with the current scheduled activity; any other result skips both that
					// form and the reset below.
					using (ActivityForm scheduledForm = new ActivityForm (ActivityFormLoad.ScheduledMaintenance, _CulvertDataManager.CurrentCulvert, _CulvertDataManager.CurrentCulvert.scheduledMaintenance.Activity))
						scheduledForm.ShowDialog(this);

					// After the scheduled maintenance form closes, the scheduled values are reset
					// to the same state the Clear Activity link gives (year 0, Undefined month and
					// material type, lookup entries 0) and saved.
					_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Year = 0;
					_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Month = Month.Undefined;
					_CulvertDataManager.CurrentCulvert.scheduledMaintenance.Activity = Lookups.ActivityLookup.GetByID(0);

					_CulvertDataManager.CurrentCulvert.scheduledMaintenance.MaterialType = MaterialType.Undefined;
					_CulvertDataManager.CurrentCulvert.scheduledMaintenance.MaterialSubtype = Lookups.MaterialSubtypeLookup.GetByID(0);

					_CulvertDataManager.CurrentCulvert.Save();
				}
			// Sits outside the if, so the grid is rebuilt after every button click, including
			// clicks on rows not handled here.
			PopulateCulvertGrid();
			}
			catch (Exception x)
			{
				CommonUtils.DisplayException(x, this);
			}			
		}

		// ---------------------------------------------------------------------

		private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{
			try
			{
			// Only the DateBuilt row is checked; the grid has already written the edited date to
			// the culvert, so any correction here is written back through the property value.
			if (e.PropertyEnum.Property.Name.CompareTo("DateBuilt") == 0)
			{
				DateTime dt = (DateTime) e.PropertyEnum.Property.Value.GetValue();
                // The latest accepted date is 2079-06-06. Later dates are caught by three
                // branches: a year above 2079, 2079 with a month after June, or June 2079 with a
                // day after the 6th. For example, 2079-06-07 reaches the third branch, while
                // 2079-06-06 passes untouched.
                if (dt.Year > 2079)
				{
					// Cancel puts back the value from before this edit. OK clamps the date to the
					// latest allowed date.
					if (MessageBox.Show("Date Exceedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
						e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
					else
						e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
				}
				else if (dt.Year == 2079)
				{
					// Example: 2079-07-01 has month 7 > 6 and is caught here whatever the day.
					if (dt.Month > 6)
					{
					   if (MessageBox.Show("Date Exceedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
						e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
					else
						e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
					}
					else if (dt.Month == 6 && dt.Day > 6)
					{
						// Example: 2079-06-06 fails the day test (6 > 6 is false) and is kept as
						// entered.
						if (MessageBox.Show("Date Exceedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
							e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
						else
							e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
					}
				}
				// Whatever value survives (accepted, clamped or restored) becomes the new
				// baseline, so a later Cancel goes back to it rather than to the date loaded when
				// the grid was built.
				_DateBuilt = (DateTime) e.PropertyEnum.Property.Value.GetValue();
			}
			}
			catch (Exception x)
			{
				CommonUtils.DisplayException(x, this);
			}			
		}

		#endregion
				
		#region Populate Routines

		// ---------------------------------------------------------------------

		public void PopulateCulvertGrid()
		{
			// Clear any existing items
			_SmartPropertyGrid.Clear();

			// With no current culvert the grid holds only a single placeholder category and no
			// rows, so none of the handlers find culvert rows to act on.
			if (_CulvertDataManager.CurrentCulvert == null)
			{
				_SmartPropertyGrid.AppendRootCategory(0, "No Culvert Selected");
				return;
			}

			VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert = _CulvertDataManager.CurrentCulvert;

			// id is the culvert's ID and is used for every row bound to a culvert value; action
			// rows use the negative PropertyIDs instead.
			int id;
			PropertyEnumerator culvertLocationCat = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Location");
				id = culvert.ID;
				string property;

				PropertyEnumerator propEnum;
				// Each location row is added only when its flag in the settings' CulvertFields is
				// set, so an empty settings profile leaves the category with no rows.
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.CityTwp)
				{
					property = "CityTwp";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				}
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.IntersectionName)
				{
					property = "IntersectionName";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				}
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.ReferenceDistance)
				{
					property = "ReferenceDistance";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				}
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Milepoint)
				{
					property = "Milepoint";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
					// The "button" feel gives Milepoint an edit button; clicks reach
					// _SmartPropertyGrid_PropertyButtonClicked, which for this row only rebuilds
					// the grid.
					propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
				}
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Waterway)
				{
					property = "Waterway";

					// The waterway value is picked from the waterway lookup, and the link appended
					// next is placed under this row, not in the category, because propEnum is
					// passed as its parent.
					propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
						new PropertyValueDisplayedAsAttribute(false, Lookups.WaterwayLookup.ToArray<WaterwayLookupValue>()));
					propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(propEnum, (int)PropertyIDs.EditWaterway, "Add/Edit Waterway...", "");
				}
				// The GPS sub-category and the elevation rows further down are both built only
				// inside this flag, so with GPSInformation off neither elevation row appears even
				// if its own flag is set.
				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.GPSInformation)
				{
					// GPS Latitude/Longitude
					PropertyEnumerator GPSInfo = _SmartPropertyGrid.AppendSubCategory (culvertLocationCat, 0, "GPS Coordinates");
					
					// A culvert with GPS shows its coordinate string and, unless the entrance or
					// exit string is "none", those strings as well; a culvert without GPS shows a
					// Yes/No IsGPS row instead.
					if (culvert.IsGPS)
					{
						property = "LatLonString";
						_SmartPropertyGrid.AppendProperty(GPSInfo, id, 
							DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
							DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						
						if (culvert.LatLonEntranceString != "none")
						{
							property = "LatLonEntranceString";
							_SmartPropertyGrid.AppendProperty(GPSInfo, id, 
								DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
								DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						}

						if (culvert.LatLonExitString != "none")
						{
							property = "LatLonExitString";
							_SmartPropertyGrid.AppendProperty(GPSInfo, id, 
								DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
								DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						}

					}
					else
					{
						// This row goes into the location category itself, not the GPS
						// sub-category, which then stays empty.
						property = "IsGPS";
						propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
							DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
							DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						// Replaces the displayed values with "Yes" and "No" so the flag reads as
						// words instead of the default boolean text.
						propEnum.Property.Value.ResetDisplayedValues (new string[]{"Yes", "No"});
					}
					
					
					// Elevation property value string
					if (_CulvertDataManager.LDCManager.Settings.CulvertFields.DownstreamInvertElevation || _CulvertDataManager.LDCManager.Settings.CulvertFields.UpstreamInvertElevation)
					{
						// Each elevation row carries a second value named "unit" bound to the
						// culvert's ElevationUnit, and the unit look and "editunit" feel let the
						// number and its unit be shown and edited together on one row.
						if (_CulvertDataManager.LDCManager.Settings.CulvertFields.UpstreamInvertElevation)
						{
							property = "UpstreamElevationString";
							propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
								DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
								DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
							propEnum.Property.AddValue("unit", culvert, "ElevationUnit", null);
							propEnum.Property.Look = new PropertyUnitLook();
							propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
						}
						if (_CulvertDataManager.LDCManager.Settings.CulvertFields.DownstreamInvertElevation)
						{
							property = "DownstreamElevationString";
							propEnum = _SmartPropertyGrid.AppendProperty(culvertLocationCat, id, 
								DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
								DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
							propEnum.Property.AddValue("unit", culvert, "ElevationUnit", null);
							propEnum.Property.Look = new PropertyUnitLook();
							propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
						}
					}
				}
				// ----------------------------------------

			PropertyEnumerator culvertInfo = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Information");

			// culvertType holds the MaterialType row so the Type row can be nested under it; the
			// same variable is later reused as the parent for Shape, Height and WallThicknessNote.
			property = "MaterialType";
			PropertyEnumerator culvertType = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
				DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
				DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
			
			property = "MaterialSubtype";
			propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
				DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
				DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
				new PropertyValueDisplayedAsAttribute(false, Lookups.MaterialSubtypeLookup.ToArray()));
			// The Type row is added only when the culvert's Type has an ID above 0, and its parent
			// row is opened when the material type is still Undefined so the Type value is
			// visible.
			if (culvert.Type.ID > 0)
			{
				property = "Type";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertType, id,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				if (culvert.MaterialType == MaterialType.Undefined)
					_SmartPropertyGrid.ExpandProperty(culvertType, true);
			}
				
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Shape)
			{
				property = "ShapeType";
				// ShapeType becomes the new parent in culvertType; Shape is nested under it the
				// same way Type is nested under MaterialType.
				culvertType = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				if (culvert.Shape.ID > 0)
				{
					property = "Shape";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertType, id,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
					if (culvert.ShapeType == ShapeType.Undefined)
						_SmartPropertyGrid.ExpandProperty(culvertType, true);
				}
			}
			// Entrance and exit structures draw on the same end-structure lookup for their
			// drop-down values.
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.EntranceStructure)
			{
				property = "EntranceStructure";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property), 
					new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
			}
			
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.ExitStructure)
			{
				property = "ExitStructure";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
					new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
			}

			// user culvert number
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.UserCulvertNo)
			{
				property = "UserCulvertNo";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				// The user culvert number is limited to 20 characters and the description below to
				// 50.
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(20);
			}

			// description
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Description)
			{
				property = "Description";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
			}

			// Date built -----------------------
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.DateBuilt)
			{
				property = "DateBuilt";
				// Seeds the undo value for DateBuilt; the change handler restores it when the user
				// cancels an out-of-range date.
				_DateBuilt = culvert.DateBuilt;
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
			}

			// Number of culverts property formating
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.NumberOfCulverts)
			{
				// The count is validated as a short between 0 and 20.
				property = "NumberOfCulvertsString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				// only allow 0-20
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx((short)0, (short)20);
			}

			// Skew angle property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.SkewAngle)
			{
				property = "SkewAngleString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				// Skew angle is validated between -90 and 90.
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx((short)-90, (short)90);
			}

			// Length property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Length)
			{
				property = "LengthString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				propEnum.Property.AddValue("unit", culvert, "LengthUnit", null);
				propEnum.Property.Look = new PropertyUnitLook();
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				// new decimal(99999,0,0,false,1) is 99999 with one decimal place, so lengths from
				// 0 to 9999.9 are accepted.
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(99999,0,0,false,1));
			}

			// Rise property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Rise)
			{
				property = "RiseString";
				culvertType = _SmartPropertyGrid.AppendProperty(culvertInfo, id,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				culvertType.Property.AddValue("unit", culvert, "RiseUnit", null);
				culvertType.Property.Look = new PropertyUnitLook();
				culvertType.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				// new decimal(9999,0,0,false,1) is 999.9, the upper bound for rise, and also for
				// width, span and depth of cover below.
				culvertType.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(9999,0,0,false,1));

				// A Height row appears under Rise only when Height is above 0, and it is opened
				// when Rise and Height differ so the second value is visible.
				if (culvert.Height > decimal.Zero)
				{
					property = "HeightString";
					propEnum = _SmartPropertyGrid.AppendProperty(culvertType, id,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
					if (culvert.Rise != culvert.Height)
						_SmartPropertyGrid.ExpandProperty(culvertType, true);
				}
			}

			// Width property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Width)
			{
				property = "WidthString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				propEnum.Property.AddValue("unit", culvert, "WidthUnit", null);
				propEnum.Property.Look = new PropertyUnitLook();
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				// Same 0 to 999.9 range as Rise.
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(9999,0,0,false,1));
			}

			// Span property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Span)
			{
				property = "SpanString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				propEnum.Property.AddValue("unit", culvert, "SpanUnit", null);
				propEnum.Property.Look = new PropertyUnitLook();
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(9999,0,0,false,1));
			}

			// Depth of cover property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.DepthOfCover)
			{
				property = "DepthOfCoverString";
				propEnum = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				propEnum.Property.AddValue("unit", culvert, "DepthOfCoverUnit", null);
				propEnum.Property.Look = new PropertyUnitLook();
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				propEnum.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(9999,0,0,false,1));
			}

			// Wall thickness property value string
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.WallThickness)
			{
				property = "WallThicknessString";
				culvertType = _SmartPropertyGrid.AppendProperty(culvertInfo, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				culvertType.Property.AddValue("unit", culvert, "WallThicknessUnit", null);
				culvertType.Property.Look = new PropertyUnitLook();
				culvertType.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
				// Wall thickness allows up to 9999.9, ten times the range used for rise, width,
				// span and depth of cover.
				culvertType.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(decimal.Zero, new decimal(99999,0,0,false,1));
				
				// Wall thickness note
				property = "WallThicknessNote";
				// The note row is always added under wall thickness; only its look and expansion
				// depend on whether it has text.
				propEnum = _SmartPropertyGrid.AppendProperty(culvertType, id, 
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
				// A non-empty note gets a multiline editor three rows high and its parent is
				// opened, so existing notes are visible without clicking.
				if (! culvert.WallThicknessNote.IsNullOrEmpty())
				{
					propEnum.Property.Look = new PropertyMultilineEditLook();
					propEnum.Property.HeightMultiplier = 3;
					_SmartPropertyGrid.ExpandProperty (culvertType, true);
				}
			}

			// ownership
			property = "Owner";
			// Owner and Custodian are added regardless of the field flags and both pick from the
			// ownership lookup.
			_SmartPropertyGrid.AppendProperty(culvertInfo, id,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property, 
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
					new PropertyValueDisplayedAsAttribute(false, Lookups.OwnershipLookup.ToArray()));
			property = "Custodian";
			_SmartPropertyGrid.AppendProperty(culvertInfo, id,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property, 
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
					new PropertyValueDisplayedAsAttribute(false, Lookups.OwnershipLookup.ToArray()));

			// Misc Category
			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Memo || _CulvertDataManager.LDCManager.Settings.CulvertFields.IsInlandLakesAct || _CulvertDataManager.LDCManager.Settings.CulvertFields.IsWetlandProtectionAct)
			{
				// The Miscellaneous sub-category is created only when at least one of its three
				// rows will be added, so it never appears empty.
				PropertyEnumerator miscCat = _SmartPropertyGrid.AppendSubCategory (culvertInfo, 0, "Miscellaneous");

				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.IsWetlandProtectionAct)
				{
					// the required notifications
					property = "IsWetlandProtectionAct";
					propEnum = _SmartPropertyGrid.AppendProperty(miscCat, id,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						propEnum.Property.Value.ResetDisplayedValues (new string[]{"Yes", "No"});
				}

				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.IsInlandLakesAct)
				{
					property = "IsInlandLakesAct";
					propEnum = _SmartPropertyGrid.AppendProperty(miscCat, id,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property));
						propEnum.Property.Value.ResetDisplayedValues (new string[]{"Yes", "No"});
				}

				if (_CulvertDataManager.LDCManager.Settings.CulvertFields.Memo)
				{
					// memo
					property = "Memo";
					// The memo uses the TextBoxEditor as its UI type editor and a row three times
					// the normal height.
					propEnum = _SmartPropertyGrid.AppendProperty(miscCat, id,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert, property), culvert, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert, property),
						new EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
					propEnum.Property.HeightMultiplier = 3;
				}
			}

			if (_CulvertDataManager.LDCManager.Settings.CulvertFields.scheduledMaintenance)
			{
				PropertyEnumerator scheduledCat = _SmartPropertyGrid.AppendSubCategory (culvertInfo, 0, "Scheduled Maintenance/Inspection Activity");

				// The Clear Activity link carries ClearScheduledMaintenance, which the hyperlink
				// handler uses to reset and save the scheduled values.
				propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(scheduledCat, (int)PropertyIDs.ClearScheduledMaintenance, "Clear Activity...", "");
				
				// Year property value string
				property = "Year";
				// Scheduled rows are bound to culvert.scheduledMaintenance, not the culvert, and
				// carry EditScheduledMaintenance with the "button" feel, so every click on them
				// leads to the verification and scheduling forms in
				// _SmartPropertyGrid_PropertyButtonClicked.
				propEnum = _SmartPropertyGrid.AppendProperty(scheduledCat, (int)PropertyIDs.EditScheduledMaintenance,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property));
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

				// Month
				property = "Month";
				propEnum = _SmartPropertyGrid.AppendProperty(scheduledCat, (int)PropertyIDs.EditScheduledMaintenance,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property));
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

				// Activity (to perform)
				property = "Activity";
				propEnum = _SmartPropertyGrid.AppendProperty(scheduledCat, (int)PropertyIDs.EditScheduledMaintenance,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property));
				propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

				bool showOld = false;
				// The material rows are built in every case but shown only when the scheduled
				// material type is defined; with it Undefined they stay in the grid hidden.
				if (culvert.scheduledMaintenance.MaterialType != MaterialType.Undefined) showOld = true;
				
				property = "MaterialType";
				culvertType = _SmartPropertyGrid.AppendProperty(scheduledCat, (int)PropertyIDs.EditScheduledMaintenance,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property));
					culvertType.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
				// Hiding culvertType also governs its CulvertType child, which is given the same
				// visibility below.
				_SmartPropertyGrid.ShowProperty(culvertType, showOld);

				property = "MaterialSubtype";
				propEnum = _SmartPropertyGrid.AppendProperty(scheduledCat, (int)PropertyIDs.EditScheduledMaintenance,
					DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
					DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property));
					propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
				_SmartPropertyGrid.ShowProperty(propEnum, showOld);

				// Culvert Type
				if (culvert.scheduledMaintenance.CulvertType.ID > 0)
				{
					property = "CulvertType";
					// CulvertType is nested under the scheduled MaterialType row and only added
					// when its ID is above 0; its values come from the culvert type lookup.
					propEnum = _SmartPropertyGrid.AppendProperty(culvertType, (int)PropertyIDs.EditScheduledMaintenance,
						DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(culvert.scheduledMaintenance, property), culvert.scheduledMaintenance, property,
						DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(culvert.scheduledMaintenance, property),
					new PropertyValueDisplayedAsAttribute(false, Lookups.CulvertTypeLookup.ToArray()));
					propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
					_SmartPropertyGrid.ShowProperty(propEnum, showOld);
				}
			}

			// Delete
				propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(culvertInfo, (int)PropertyIDs.DeleteCulvert, "Delete Culvert...", "");

			// Runs after all rows are added so the label column width is set from the full set of
			// labels before the grid is redrawn.
			_SmartPropertyGrid.AdjustLabelColumn();
			_SmartPropertyGrid.Refresh();
		}
		#endregion

		#region Cleanup

		/// =====================================================================

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{		
			// Managed cleanup runs only on an explicit Dispose, not from the finalizer path.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

				// Removes this form's selection-changed handler so the data manager stops calling
				// PopulateCulvertGrid on a disposed form; a new delegate to the same method
				// matches the one added in CulvertForm_Shown.
				try
				{
					if (_CulvertDataManager != null)
						_CulvertDataManager.CulvertSelectionChanged -= new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
				}
				catch (Exception e)
				{
					// Any failure while unhooking is written to trace output and swallowed, so
					// disposal goes on.
					System.Diagnostics.Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") Unhooking _CulvertDataManager events: " + e.ToString(), typeof(CulvertForm).Name);
				}
			}
			// Always reached, whether or not disposing is set, so the base form releases its own
			// resources.
			base.Dispose( disposing );
		}
		#endregion

	}

	// =========================================================================
}

/*
 * Lets the user edit and save the default values applied to new point markings. On Load it builds
 * a PointMarkDefaults object from the LDC manager's settings, binds its properties to rows of the
 * property grid, and mirrors its UseDefaults flag in the checkbox. Any grid edit, seen through
 * PropertyChanged, or any checkbox toggle enables the Save button. Saving copies the checkbox into
 * the defaults, persists them and hands the object to the data manager as its DefaultPointMark.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.LDC.PointPMark;
using VELVATEC.Roadsoft.PointPMark.OM;
using VisualHint.SmartPropertyGrid;


namespace VELVATEC.Roadsoft.LDC.PointPMark
{
	public partial class PointMarkDefaultsForm : RSLDCBaseDockableForm
	{
		/// <summary>
		/// Working copy edited through the grid; a new instance is built on each Load and passed to
		/// the data manager only on Save.
		/// </summary>
		private PointMarkDefaults _PointMarkDefault;
		private PointMarkDataManager _PointMarkDataManager;

		public PointMarkDefaultsForm(PointMarkDataManager ptmarkdm)
		{
			InitializeComponent();

			_SaveButton.Image = Roadsoft.Shared.Properties.Resources.accept;

			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
			_SmartPropertyGrid.SetTabStopOnUnits();

			_PointMarkDataManager = ptmarkdm;

			this.Load += PointMarkDefaultsForm_Load;
		}

		#region Form and control event handlers

		private void PointMarkDefaultsForm_Load(object sender, EventArgs e)
		{
			try
			{
				// Built from the stored settings, so the grid starts from the values last
				// persisted by Save.
				_PointMarkDefault = new PointMarkDefaults(_PointMarkDataManager.LDCManager.Settings);

				PopulateSmartPropertyGrid();

				// Setting Checked here can raise CheckedChanged and enable Save before the user
				// has changed anything; the Shown handler disables it again.
				_UseDefaultsCheckbox.Checked = _PointMarkDefault.UseDefaults;

				// Subscribed only after the grid is filled and the checkbox set, so loading values
				// is not treated as an edit.
				_PointMarkDefault.PropertyChanged += _PointMarkDefault_PropertyChanged;
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception, this);
			}
		}

		private void PointMarkDefaultsForm_Shown(object sender, EventArgs e)
		{
			// Shown follows Load, so this clears any enabling caused by loading the values.
			_SaveButton.Enabled = false;
		}

		private void _UseDefaultsCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			if (_SaveButton.Enabled == false) { _SaveButton.Enabled = true; }
		}

		private void _PointMarkDefault_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				_SaveButton.Enabled = true;
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception, this);
			}
		}

		private void _SaveButton_Click(object sender, EventArgs e)
		{

			try
			{
				// The checkbox is copied into the defaults only here, so a toggle takes effect
				// only when Save is clicked.
				_PointMarkDefault.UseDefaults = _UseDefaultsCheckbox.Checked;
				_PointMarkDefault.Save();
				// Disabled after Save so that any PropertyChanged raised by the UseDefaults
				// assignment does not leave it enabled; if Save throws, the button stays enabled
				// and the data manager keeps its previous defaults.
				_SaveButton.Enabled = false;
				_PointMarkDataManager.DefaultPointMark = _PointMarkDefault;

			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception, this);
			}
		}
        #endregion

        private void PopulateSmartPropertyGrid()
		{
			int rowCount = 1;
			PropertyEnumerator cat;

			// Clearing first lets repeated calls rebuild the grid without duplicate rows.
			this._SmartPropertyGrid.Clear();

			// ---------------------------
			// Point Identification
			cat = _SmartPropertyGrid.AppendRootCategory(0, "Point Marking Identification");

			// Each row binds by property name to _PointMarkDefault, so grid edits write into it
			// and raise its PropertyChanged; the validator limits the text to 255 characters.
			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Description", _PointMarkDefault, "Description", "")
				.Property.Value.Validator = new PropertyValidatorStringLength(255);

			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Project ID", _PointMarkDefault, "ProjectID", "")
				.Property.Value.Validator = new PropertyValidatorStringLength(50);


			cat = _SmartPropertyGrid.AppendRootCategory(0, "Point Marking Physical Location");


			// Unit-bearing row: the value text and a second "unit" value bound to OffsetUnit are
			// shown and edited together through the unit look and the editunit feel, with the
			// number limited to 0 to 99.
			PropertyEnumerator loffset = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Lateral Offset", _PointMarkDefault, "LateralOffsetString", "");
			loffset.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 99);
			loffset.Property.AddValue("unit", _PointMarkDefault, "OffsetUnit", null);
			loffset.Property.Look = new PropertyUnitLook();
			loffset.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Offset Measured From", _PointMarkDefault, "OffsetSide", "");

            _SmartPropertyGrid.AppendProperty(cat, rowCount, "Lane Direction", _PointMarkDefault, "LaneDirection", "");


            cat = _SmartPropertyGrid.AppendRootCategory(0, "Point Marking Physical Characteristics");

			// The lookup array supplies the entries offered for this property.
			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Marking Type", _PointMarkDefault, "MarkType", ""
					, new PropertyValueDisplayedAsAttribute(false, Lookups.PointMarkTypeLookup.ToArray()));

			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Material", _PointMarkDefault, "Material", ""
					, new PropertyValueDisplayedAsAttribute(false, Lookups.MaterialLookup.ToArray()));


			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Material Thickness (mil)", _PointMarkDefault, "MaterialThicknessString", "")
				.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 99);

			_SmartPropertyGrid.AppendProperty(cat, rowCount, "Color", _PointMarkDefault, "Color", ""
					, new PropertyValueDisplayedAsAttribute(false, Lookups.ColorLookup.ToArray()));

			// Same unit pattern as Lateral Offset, paired with LengthUnit; Width below uses
			// WidthUnit.
			PropertyEnumerator menu2 = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Length", _PointMarkDefault, "LengthString", "");
			menu2.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 99);
			menu2.Property.AddValue("unit", _PointMarkDefault, "LengthUnit", null);
			menu2.Property.Look = new PropertyUnitLook();
			menu2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");


			PropertyEnumerator menu3 = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Width", _PointMarkDefault, "WidthString", "");
			menu3.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 99);
			menu3.Property.AddValue("unit", _PointMarkDefault, "WidthUnit", null);
			menu3.Property.Look = new PropertyUnitLook();
			menu3.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

			var mb = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Recessed", _PointMarkDefault, "Recessed", "");
			// Shows the boolean as Yes or No.
			mb.Property.Value.ResetDisplayedValues(true, new object[] { true, "Yes", false, "No" });

			var mb2 = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Black Contrast", _PointMarkDefault, "BlackContrast", "");
			mb2.Property.Value.ResetDisplayedValues(true, new object[] { true, "Yes", false, "No" });

			var ml2 = _SmartPropertyGrid.AppendProperty(cat, rowCount, "Memo", _PointMarkDefault, "Memo", "");
			ml2.Property.Look = new PropertyMultilineEditLook();
			// The memo row is three rows tall and edited as multiline text.
			ml2.Property.HeightMultiplier = 3;
	
			// The label column is sized only after every row exists.
			_SmartPropertyGrid.AdjustLabelColumn();
			_SmartPropertyGrid.Refresh();
		}
	}
}

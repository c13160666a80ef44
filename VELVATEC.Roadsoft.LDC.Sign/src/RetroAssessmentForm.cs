/*
 * Dialog that adds or edits one retroreflectivity assessment of a sign, either a visual check or a
 * measured one, shown as rows of a SmartPropertyGrid. The constructors choose one of four populate
 * methods from the load type: add modes create grid-managed rows seeded from LDCSettings, while
 * edit modes bind rows to the passed RetroVisual or RetroMeasurement after BeginEdit. Save reads
 * rows back by their negative enum ids and checks required values. It then either ends the edit or
 * inserts a new row into the SQLite tables inside a transaction and builds the matching object.
 * Validation failures warn and return early, leaving the dialog open, and exceptions are shown by
 * the Save handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VisualHint.SmartPropertyGrid;
using System.Data.Common;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using VELVATEC.Common.DB;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.DB;

namespace VELVATEC.Roadsoft.LDC.Sign
{
	internal partial class RetroAssessmentForm : RSLDCBaseForm
	{
		#region Members

		/// <summary>
		/// Visual assessment being edited, or the one SaveVisual creates in add mode. It is null
		/// until then, which is how SaveVisual tells edit mode from add mode.
		/// </summary>
		private RetroVisual _RetroVisual;
        /// <summary>
        /// Same role for measurements. SaveMeasurement tests it for null both to choose the aux
        /// color source and to tell edit mode from add mode.
        /// </summary>
        private RetroMeasurement _RetroMeasurement;
        /// <summary>
        /// Load type fixed at construction; the Save handler dispatches on it.
        /// </summary>
        private RetroAssessmentFormLoad _FormType;

        /// <summary>
        /// Sign retro record the assessment belongs to. It supplies RetroID, SupportID, colors,
        /// sheeting types and sign size for new rows and for the pass test.
        /// </summary>
        private SignRetro _Retro;
        /// <summary>
        /// Settings that seed defaults for new rows; SaveMeasurement writes the last used
        /// instrument back into it.
        /// </summary>
        private LDCSettings _LDCSettings;
        
		/// <summary>
		/// Grid property ids for the measurement rows. They are negative, while the category uses
		/// id 0. SaveMeasurement and the validation handler find rows by these values, so each must
		/// stay unique within the grid.
		/// </summary>
		private enum MeasurementFields
		{
			Date = -1,
			BackgroundReading = -2,
            LegendReading = -3,
            Instrument = -4,
  			Memo = -5,
            Aux1Reading = -6,
            Aux2Reading = -7,
            IsFailed = -8
        }
        /// <summary>
        /// Grid property ids for the visual rows. They reuse the same numbers as MeasurementFields,
        /// and each form instance builds only one of the two row sets.
        /// </summary>
        private enum VisualFields
        {
            Date = -1,
            Condition = -2,
            Inspectors = -3,
            SixtyYearsPlus = -4,
            Vehicle = -5,
            HeadlightsChecked = -6,
            Memo = -7,
            ProcedureType = -8
        }

        /// <summary>
        /// Upper bound of the min/max validator placed on every reading row, with 0 as the lower
        /// bound. It fits in a short, whose maximum is 32767.
        /// </summary>
        private const short HighRange = 10000;

		/// <summary>
		/// Background applied to the background and legend reading rows to mark them as required.
		/// </summary>
		private Color _RequiredFldColor = Color.LightGoldenrodYellow;

		#endregion

		/// <summary>
		/// Add-mode constructor. It styles the grid and sets the button images, stores the
		/// arguments, then builds the add-mode rows.
		/// </summary>
		public RetroAssessmentForm( RetroAssessmentFormLoad eFormType, SignRetro retro, LDCSettings ldcSettings )
		{
			InitializeComponent();

			_CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
			_SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;


			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            // _Retro and _LDCSettings must be stored before the switch because both add-mode
            // populate methods read them.
            _FormType = eFormType;
            _Retro = retro;
            _LDCSettings = ldcSettings;

            // Only the two add types build rows here. When the edit constructor chains in, its
            // edit types land on the default branch, and its own switch builds their rows
            // afterwards.
            switch (eFormType)
            {
                case RetroAssessmentFormLoad.AddVisual:
                    PopulateVisualDataNew();
                    break;
                case RetroAssessmentFormLoad.AddMeasurement:
                    PopulateMeasurementDataNew();
                    break;
                default:	// should never reach here in the current implementation
                    break;
            }

        }


        /// <summary>
        /// Edit-mode constructor. The chained constructor runs first, so the grid is styled and
        /// _Retro is set before anything here. The assessment is cast to the type the load type
        /// implies and stored before the populate method reads it. BeginEdit pairs with the EndEdit
        /// in the matching save method.
        /// </summary>
        public RetroAssessmentForm(RetroAssessmentFormLoad eFormType, SignRetro retro, object assessment, LDCSettings ldcSettings)
            : this( eFormType, retro, ldcSettings)
		{
            switch (eFormType)
            {
                case RetroAssessmentFormLoad.EditVisual:
                    RetroVisual=(RetroVisual)assessment;
                    RetroVisual.BeginEdit();
                    PopulateVisualDataExisting();
                    break;
                case RetroAssessmentFormLoad.EditMeasurement:
                    RetroMeasurement=(RetroMeasurement)assessment;
                    RetroMeasurement.BeginEdit();
                    PopulateMeasurementDataExisting();
                    break;
                default:	// should never reach here in the current implementation
                    break;
            }
		}

        #region Control events

        /// <summary>
        /// Dispatches on the load type. Any exception from saving is shown to the user and the form
        /// stays open, including the SignOMException thrown after a rolled-back insert. Load types
        /// other than the four listed do nothing.
        /// </summary>
        void _SaveButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case RetroAssessmentFormLoad.AddVisual:
                    case RetroAssessmentFormLoad.EditVisual:
                        SaveVisual();
                        break;
                    case RetroAssessmentFormLoad.AddMeasurement:
                    case RetroAssessmentFormLoad.EditMeasurement :
                        SaveMeasurement();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }

        }

        /// <summary>
        /// The designer already gives this button a Cancel DialogResult; the handler sets it again
        /// and closes the form explicitly.
        /// </summary>
        void _CancelButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

		/// <summary>
		/// Reacts only to the background and legend reading rows, matched by MeasurementFields id.
		/// For either row it writes the property's current value back into it and shows an
		/// integer-only warning. Other ids pass through untouched.
		/// </summary>
		void _SmartPropertyGrid_ValueValidation(object sender, ValueValidationEventArgs e)
		{
            Console.WriteLine();
			if ( e.PropertyEnum.Property.Id == (int)MeasurementFields.BackgroundReading )
			{
					e.PropertyEnum.Property.Value.SetValue(e.PropertyEnum.Property.Value.GetValue());
					const string _msg = "This field only accepts integer values";
					const string _caption = "Incorrect Input";
					MessageBox.Show(this, _msg, _caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			if ( e.PropertyEnum.Property.Id == (int)MeasurementFields.LegendReading )
			{
				e.PropertyEnum.Property.Value.SetValue(e.PropertyEnum.Property.Value.GetValue());
				const string _msg = "This field only accepts integer values";
				const string _caption = "Incorrect Input";
				MessageBox.Show(this, _msg, _caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#endregion


		#region Properties

		/// <summary>
		/// Plain accessor over _RetroVisual. The setter's inequality check only skips an assignment
		/// of an equal value.
		/// </summary>
		public RetroVisual RetroVisual
		{
			get
			{
				return _RetroVisual;
			}
			set
			{
				if ( this._RetroVisual != value )
				{
					_RetroVisual = value;
				}
			}
		}

        /// <summary>
        /// Same pattern for the measurement. SaveMeasurement assigns the field directly rather than
        /// going through this setter.
        /// </summary>
        public RetroMeasurement RetroMeasurement
        {
            get
            {
                return _RetroMeasurement;
            }
            set
            {
                if (this._RetroMeasurement != value)
                {
                    _RetroMeasurement = value;
                }
            }
        }     		
		#endregion

	
        /// <summary>
        /// Gets the minimums from RetroUtils.RetroMins for this sign's sheeting types and colors,
        /// then passes them and the readings to RetroUtils.PassedRetroTest. It returns the negation
        /// of that result, and SaveMeasurement stores the return value as IsFailed.
        /// </summary>
        private bool IsMeasurementFailed(short backgroundReading, short legendReading, short aux1Reading, short aux2Reading)
        {
            bool _Failed = false;

            short _MinReading;
            short _MinOrdinance;
            short _MinOrdinance1;
            short _MinOrdinance2;

            // A stored bold flag of true is used as is. Otherwise the flag is derived from the
            // MUTCD code and the sign's width, height and width unit.
            bool _BoldSymbol = _Retro.BoldSymbol;
            if (!_BoldSymbol)
                _BoldSymbol = RetroUtils.IsBoldSign(_Retro.MUTCDCode, (short)_Retro.Width, (short)_Retro.Height, (short)_Retro.WidthUnit);

            // Fills the minimum reading and the three ordinance minimums. These select the
            // overload below and are passed into it.
            RetroUtils.RetroMins(_BoldSymbol, (short)_Retro.BackgroundRetroType.ID, (short)_Retro.LegendRetroType.ID,
                (byte)_Retro.BackgroundColor, (byte)_Retro.LegendColor, false,
                (byte)_Retro.AuxColor1, (byte)_Retro.AuxColor2, out _MinReading, out _MinOrdinance, out _MinOrdinance1, out _MinOrdinance2);

            // The overload follows how many aux ordinances RetroMins reported. When _MinOrdinance2
            // is not -1 both aux readings are tested; otherwise, when _MinOrdinance1 is not -1,
            // only aux 1 is tested; otherwise only background and legend are. Example: with -1 for
            // both aux ordinances, any aux readings passed in are ignored.
            if (_MinOrdinance2 != -1)
            {
                _Failed = RetroUtils.PassedRetroTest(_MinReading, _MinOrdinance, backgroundReading, legendReading, (byte)_Retro.BackgroundColor, (byte)_Retro.LegendColor,
                                            _MinOrdinance1, aux1Reading, (short)_Retro.AuxColor1, _MinOrdinance2, aux2Reading, (short)_Retro.AuxColor2);
            }
            else if (_MinOrdinance1 != -1)
            {
                _Failed = RetroUtils.PassedRetroTest(_MinReading, _MinOrdinance, backgroundReading, legendReading, (byte)_Retro.BackgroundColor, (byte)_Retro.LegendColor,
                                            _MinOrdinance1, aux1Reading, (short)_Retro.AuxColor1);
            }
            else
            {
                _Failed = RetroUtils.PassedRetroTest(_MinReading, _MinOrdinance, backgroundReading, legendReading, (byte)_Retro.BackgroundColor, (byte)_Retro.LegendColor);
            }

            return !_Failed;
        }

        /// <summary>
        /// Add-mode measurement rows are grid-managed values with no backing object;
        /// SaveMeasurement reads them back by id. Readings start at 0. A background or legend row
        /// whose color is NONE or CLEAR is made read-only. Aux rows are added only when that aux
        /// color is neither NONE nor CLEAR. The Instrument row defaults to the last instrument kept
        /// in settings.
        /// </summary>
        private void PopulateMeasurementDataNew()
        {
            this.Text = "Add Measurement Assessment";

            string _LastInstrument = _LDCSettings.Retro.Instrument;

            // The category takes id 0, which keeps it apart from the negative field ids.
            PropertyEnumerator _CategoryEnum = _SmartPropertyGrid.AppendRootCategory(0, "Measurement Assessment Information");
            PropertyEnumerator _FieldsEnum;

            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.Date, "Date",
                typeof(System.DateTime), DateTime.Today, "");

            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.BackgroundReading, "Background Reading (" + _Retro.BackgroundColor.ToString() + ")",
                        typeof(short), (short)0, "");

            // The validator bounds each reading to 0 through HighRange, so 12000 is outside the
            // range. A value of 0 passes here and is rejected later by SaveMeasurement when the
            // color needs a reading.
            _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax( (short)0, HighRange );
            if (_Retro.BackgroundColor == BackgroundColor.NONE || _Retro.BackgroundColor == BackgroundColor.CLEAR)
            {
                _FieldsEnum.SetPropertyReadOnly();
            }
            _FieldsEnum.Property.BackColor = _RequiredFldColor;

            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.LegendReading, "Legend Reading (" + _Retro.LegendColor.ToString() + ")",
                        typeof(short), (short)0, "");

            _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            if ( _Retro.LegendColor == LegendColor.NONE || _Retro.LegendColor == LegendColor.CLEAR)
            {
                _FieldsEnum.SetPropertyReadOnly();
            }
            _FieldsEnum.Property.BackColor = _RequiredFldColor;

            // When this row is skipped, SaveMeasurement skips reading it too, because in add mode
            // it tests the same _Retro aux color.
            if (_Retro.AuxColor1 != LegendColor.NONE && _Retro.AuxColor1 != LegendColor.CLEAR)
            {
                _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.Aux1Reading, "Auxiliary Color 1 Reading (" + _Retro.AuxColor1.ToString() + ")",
                            typeof(short), (short)0, "");
                _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            }

            if (_Retro.AuxColor2 != LegendColor.NONE && _Retro.AuxColor2 != LegendColor.CLEAR)
            {
                _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.Aux2Reading, "Auxiliary Color 2 Reading (" + _Retro.AuxColor2.ToString() + ")",
                            typeof(short), (short)0, "");
                _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            }

            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.Instrument, "Instrument",
                        typeof(String), _LastInstrument, "");

            // The memo gets a text box editor plus a multiline look three rows tall.
            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)MeasurementFields.Memo, "Memo",
                        typeof(String), "", "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            _FieldsEnum.Property.Look = new PropertyMultilineEditLook();
            _FieldsEnum.Property.HeightMultiplier = 3;
  
            // Runs after every row is appended, so the label column is fitted to all of them.
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }
        /// <summary>
        /// Edit-mode measurement rows bound by property name to _RetroMeasurement, so edits land on
        /// the object itself and SaveMeasurement only finishes them with EndEdit. The read-only and
        /// aux decisions use the measurement's own stored colors, not the current _Retro colors.
        /// SaveMeasurement uses the same aux source in edit mode.
        /// </summary>
        private void PopulateMeasurementDataExisting()
        {
            this.Text = "Edit Measurement Assessment";

            PropertyEnumerator _CategoryEnum = _SmartPropertyGrid.AppendRootCategory(0, "Measurement Assessment Information");
 
            PropertyEnumerator _FieldsEnum;           

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.Date, "Date", _RetroMeasurement, "Date", "");

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.BackgroundReading, "Background Reading (" + _RetroMeasurement.BackgroundColor.ToString() + ")", _RetroMeasurement, "BackgroundReading", "");
            _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax( (short)0, HighRange );
            if (_RetroMeasurement.BackgroundColor == BackgroundColor.NONE || _RetroMeasurement.BackgroundColor == BackgroundColor.CLEAR)
            {
                _FieldsEnum.SetPropertyReadOnly();
            }
            _FieldsEnum.Property.BackColor = _RequiredFldColor;

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.LegendReading, "Legend Reading (" + _RetroMeasurement.LegendColor.ToString() + ")", _RetroMeasurement, "LegendReading", "");
            _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            if (_RetroMeasurement.LegendColor == LegendColor.NONE || _RetroMeasurement.LegendColor == LegendColor.CLEAR)
            {
                _FieldsEnum.SetPropertyReadOnly();
            }
            _FieldsEnum.Property.BackColor = _RequiredFldColor;

            if (_RetroMeasurement.AuxColor1 != LegendColor.NONE && _RetroMeasurement.AuxColor1 != LegendColor.CLEAR)
            {
                _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.Aux1Reading, "Auxiliary Color 1 Reading (" + _RetroMeasurement.AuxColor1.ToString() + ")", _RetroMeasurement, "Aux1Reading", "");
                _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            }

            if (_RetroMeasurement.AuxColor2 != LegendColor.NONE && _RetroMeasurement.AuxColor2 != LegendColor.CLEAR)
            {
                _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.Aux2Reading, "Auxiliary Color 2 Reading (" + _RetroMeasurement.AuxColor2.ToString() + ")", _RetroMeasurement, "Aux2Reading", "");
                _FieldsEnum.Property.Value.Validator = new PropertyValidatorMinMax((short)0, HighRange);
            }

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.Instrument, "Instrument", _RetroMeasurement, "Instrument", "");
  
           _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)MeasurementFields.Memo, "Memo", _RetroMeasurement, "Memo", "");
            _FieldsEnum.Property.Look = new PropertyMultilineEditLook();
            _FieldsEnum.Property.HeightMultiplier = 3;

           _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }
        /// <summary>
        /// Edit-mode visual rows are bound to _RetroVisual by property name. The two boolean rows
        /// use the registered checkbox feel and display Yes or No.
        /// </summary>
        private void PopulateVisualDataExisting()
        {
            this.Text = "Edit Visual Assessment";

            PropertyEnumerator _CategoryEnum = _SmartPropertyGrid.AppendRootCategory(0, "Visual Assessment Information");
            PropertyEnumerator _FieldsEnum;
            
            // Rows whose handle is not needed afterwards are appended without keeping the returned
            // enumerator.
            _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.Date, "Date", _RetroVisual, "Date", "");
            _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.ProcedureType, "Procedure Type", _RetroVisual, "ProcedureType", "");
            _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.Condition, "Condition", _RetroVisual, "Condition", "");
            _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.Inspectors, "Inspectors", _RetroVisual, "Inspectors", "");

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.SixtyYearsPlus, "60+ Years Old", _RetroVisual, "SixtyYearsPlus", "");
            _FieldsEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            _FieldsEnum.Property.Value.Look = new PropertyCheckboxLook();
            _FieldsEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.Vehicle, "Vehicle", _RetroVisual, "Vehicle", "");
            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.HeadlightsChecked, "HeadLights Checked", _RetroVisual, "HeadlightsChecked", "");
            _FieldsEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            _FieldsEnum.Property.Value.Look = new PropertyCheckboxLook();
            _FieldsEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            _FieldsEnum = _SmartPropertyGrid.AppendProperty(_CategoryEnum, (int)VisualFields.Memo, "Memo", _RetroVisual, "Memo", "");
            _FieldsEnum.Property.Look = new PropertyMultilineEditLook();
            _FieldsEnum.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();

        }
        /// <summary>
        /// Add-mode visual rows are seeded from settings: the procedure type, the work crew as
        /// inspectors, the over-sixty and headlights flags, and the vehicle. Date starts at today
        /// and Condition at Good. The values live in the grid until SaveVisual reads them back by
        /// VisualFields id.
        /// </summary>
        private void PopulateVisualDataNew()
        {
            this.Text = "Add Visual Assessment";

            // Enum.Parse throws if the stored procedure text is null or cannot be parsed as a
            // RetroVisualProcedureType. That exception leaves the constructor, so the form is not
            // built.
            RetroVisualProcedureType _VisualProcedureType = (RetroVisualProcedureType)Enum.Parse(typeof(RetroVisualProcedureType), _LDCSettings.Retro.Procedure);

            bool _Lights = _LDCSettings.Retro.IsHeadlightsAimed;
            string _Crew = _LDCSettings.WorkCrew;
            bool _SixtyYears = _LDCSettings.Retro.IsOverSixty;
            string _Vehicle = _LDCSettings.Retro.Vehicle;

          PropertyEnumerator _CategoryEnum = _SmartPropertyGrid.AppendRootCategory(0, "Visual Assessment Information");
            PropertyEnumerator _FieldsEnum;



            _SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.Date, "Date",
                typeof(System.DateTime), DateTime.Today, "" );
            _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)VisualFields.ProcedureType, "Procedure Type",
                typeof(RetroVisualProcedureType), _VisualProcedureType, "");
            _SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.Condition, "Condition",
                typeof(RetroCondition), RetroCondition.Good, "" );


            _SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.Inspectors, "Inspectors",
                typeof(String), _Crew, "" );

            // Same checkbox setup as in the edit path, so both modes present the flag alike.
            _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.SixtyYearsPlus, "60+ Years Old",
                typeof(bool), _SixtyYears, "");
            _FieldsEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            _FieldsEnum.Property.Value.Look = new PropertyCheckboxLook();
            _FieldsEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            _SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.Vehicle, "Vehicle",
                typeof(String), _Vehicle, "" );
            
            _FieldsEnum=_SmartPropertyGrid.AppendManagedProperty( _CategoryEnum, (int)VisualFields.HeadlightsChecked, "HeadLts Checked",
                typeof(bool), _Lights, "" );
            _FieldsEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            _FieldsEnum.Property.Value.Look = new PropertyCheckboxLook();
            _FieldsEnum.Property.Value.ResetDisplayedValues("Yes", "No");

           _FieldsEnum = _SmartPropertyGrid.AppendManagedProperty(_CategoryEnum, (int)VisualFields.Memo, "Memo",
                typeof(String), "", "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            _FieldsEnum.Property.Look = new PropertyMultilineEditLook();
            _FieldsEnum.Property.HeightMultiplier = 3;
            
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }
        /// <summary>
        /// Validates readings, computes the failed flag, then either finishes the edit or inserts a
        /// new row. Each reading whose color is neither NONE nor CLEAR must be at least 1;
        /// otherwise it is sent as 0. A missing reading shows a warning and returns before anything
        /// is saved.
        /// </summary>
        private void SaveMeasurement()
        {
            // Get reading values
			short _BackgroundReading = 0;
			short _LegendReading = 0;
            short _Aux1Reading = 0;
            short _Aux2Reading = 0;
            bool _Failed = false;
            
            // The background row always exists, so it is read before the color test. With a NONE
            // or CLEAR background, the value read is kept without a check.
            _BackgroundReading = (short)_SmartPropertyGrid.FindProperty((int)MeasurementFields.BackgroundReading).Property.Value.GetValue();
            if (_Retro.BackgroundColor != BackgroundColor.NONE && _Retro.BackgroundColor != BackgroundColor.CLEAR)
            {
                // Example: a colored background whose row was left at its default 0 gives 0 < 1,
                // so the warning shows and nothing is saved.
                if (_BackgroundReading < 1)
                {
                    MessageBox.Show(this, "Please enter a Background Reading.", "Enter Background Reading",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (_Retro.LegendColor != LegendColor.NONE && _Retro.LegendColor != LegendColor.CLEAR)
            {
                _LegendReading = (short)_SmartPropertyGrid.FindProperty((int)MeasurementFields.LegendReading).Property.Value.GetValue();
                if (_LegendReading < 1)
                {
                    MessageBox.Show(this, "Please enter a Legend Reading.", "Enter Legend Reading",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Aux colors come from the same source the populate method used: the measurement in
            // edit mode and _Retro in add mode. That way, the row looked up by id is one that was
            // actually added.
            var aux1Color = _RetroMeasurement != null ? _RetroMeasurement.AuxColor1 : _Retro.AuxColor1;
            if (aux1Color != LegendColor.NONE && aux1Color != LegendColor.CLEAR)
            {
                _Aux1Reading = (short)_SmartPropertyGrid.FindProperty((int)MeasurementFields.Aux1Reading).Property.Value.GetValue();
                if (_Aux1Reading < 1)
                {
                    MessageBox.Show(this, "Please enter the Auxiliary Color 1 (" + _Retro.AuxColor1.ToString() + ") Reading.", "Enter Reading",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            var aux2Color = _RetroMeasurement != null ? _RetroMeasurement.AuxColor2 : _Retro.AuxColor2;
            if (aux2Color != LegendColor.NONE && aux2Color != LegendColor.CLEAR)
            {
                _Aux2Reading = (short)_SmartPropertyGrid.FindProperty((int)MeasurementFields.Aux2Reading).Property.Value.GetValue();
                if (_Aux2Reading < 1)
                {
                    MessageBox.Show(this, "Please enter the Auxiliary Color 2 (" + _Retro.AuxColor2.ToString() + ") Reading.", "Enter Reading",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Reached only after every required reading has passed; the result is written as
            // IsFailed in both branches below.
            _Failed = IsMeasurementFailed(_BackgroundReading, _LegendReading, _Aux1Reading, _Aux2Reading);

            // In edit mode the readings were already written into the bound object, so only
            // IsFailed is set before EndEdit.
            if (_RetroMeasurement != null)
            {
                _RetroMeasurement.IsFailed = _Failed;
                _RetroMeasurement.EndEdit();
            }
            else
            {
                // In add mode the remaining values are read from the grid before the connection is
                // opened.
                DateTime _Date = (DateTime)_SmartPropertyGrid.FindProperty((int)MeasurementFields.Date).Property.Value.GetValue();
                string _Instrument = (string)_SmartPropertyGrid.FindProperty((int)MeasurementFields.Instrument).Property.Value.GetValue();
                string _Memo = (string)_SmartPropertyGrid.FindProperty((int)MeasurementFields.Memo).Property.Value.GetValue();

                long _ID = 0;
                // The insert and the support status update share one transaction. Either both are
                // committed, or on any exception both are rolled back and a SignOMException
                // wrapping the original is thrown to the Save handler.
                using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    conn.Open();
                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // The SELECT of last_insert_rowid() in the same batch yields the new
                            // row's id, which is cast to long. The date is stored as yyyy-MM-dd
                            // text. The colors stored are the current _Retro colors, copied onto
                            // the measurement row.
                            _ID = (long)DALUtils.Inline.GetScalar(tran,
                                @"INSERT INTO SIGN_RetroMeasurement ( RetroID, Date, BackgroundReading, LegendReading, 
                              Aux1Reading, Aux2Reading, BackgroundColor, LegendColor, AuxColor1, AuxColor2, Instrument, IsFailed, Memo, IsNew, IsValid)
                           VALUES( @RetroID, @Date, @BackgroundReading, @LegendReading, 
                              @Aux1Reading, @Aux2Reading, @BackgroundColor, @LegendColor, @AuxColor1, @AuxColor2, @Instrument, @IsFailed, @Memo, 1, 1);
                           SELECT last_insert_rowid() AS [ID]",
                               "@RetroID", _Retro.RetroID,
                               "@Date", String.Format("{0:yyyy-MM-dd}",_Date),
                               "@BackgroundReading", _BackgroundReading,
                               "@LegendReading", _LegendReading,
                               "@Aux1Reading", _Aux1Reading,
                               "@Aux2Reading", _Aux2Reading,
                               "@Instrument", _Instrument,
                               "@Memo", _Memo,
                               "@BackgroundColor", _Retro.BackgroundColor,
                               "@LegendColor", _Retro.LegendColor,
                               "@AuxColor1", _Retro.AuxColor1,
                               "@AuxColor2", _Retro.AuxColor2,
                               "@IsFailed", _Failed,
                               "@IsValid", true
                               );
                            // Sets MeasuredStatus to 2 on the sign support row identified by
                            // SupportID, inside the same transaction.
                            DALUtils.Inline.ExecuteNonQuery(tran,
                                "UPDATE TTK_Sign_FEA SET MeasuredStatus=2 WHERE ID=@SupportID" ,
                               "@SupportID", _Retro.SupportID
                               );
                            tran.Commit();
                        }
                        catch ( Exception ex )
                        {
                            _ID = 0;
                            tran.Rollback();
                            throw new SignOMException("Error saving Retro Measurement. Retro Measurement not saved.", ex);
                        }
                        finally
                        {
                            // Runs on success and on failure alike, so the instrument typed
                            // becomes the default for the next new measurement even when the
                            // insert is rolled back.
                            _LDCSettings.Retro.Instrument = _Instrument;
                        }
                        conn.Close();
                    }
                }
                // With an id of 0 or less, no object is built, yet the dialog still closes with OK
                // and _RetroMeasurement stays null.
                if (_ID > 0)
                {
                    int _RetroMeasurementID = 0;
                    // The long id passes through its string form into an int. For example, 42
                    // becomes 42, while an id above int.MaxValue fails to parse and leaves 0.
                    int.TryParse( _ID.ToString(), out _RetroMeasurementID );
                    _RetroMeasurement = new RetroMeasurement(_RetroMeasurementID, _Retro.RetroID, _Date, _BackgroundReading, _LegendReading, _Aux1Reading, _Aux2Reading,
                        _Retro.BackgroundColor, _Retro.LegendColor, _Retro.AuxColor1, _Retro.AuxColor2, _Instrument, _Failed, _Memo, true);
                }
            }

            // Both branches reach this point, while the early returns above skip it, so the dialog
            // closes with OK only after validation has passed.
            this.DialogResult = DialogResult.OK;
            this.Close();

        }
        /// <summary>
        /// Requires Condition and Procedure Type to be other than None. It then either ends the
        /// edit on the bound visual, or inserts a new SIGN_RetroVisual row in a transaction and
        /// builds a RetroVisual from the same values.
        /// </summary>
        private void SaveVisual()
        {
            RetroCondition _Condition = (RetroCondition)_SmartPropertyGrid.FindProperty((int)VisualFields.Condition).Property.Value.GetValue();
            if (_Condition == RetroCondition.None)
            {
                MessageBox.Show(this, "Please choose a Condition.", "Choose Condition",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            RetroVisualProcedureType _ProcedureType = (RetroVisualProcedureType)_SmartPropertyGrid.FindProperty((int)VisualFields.ProcedureType).Property.Value.GetValue();
            if (_ProcedureType == RetroVisualProcedureType.None)
            {
                MessageBox.Show(this, "Please choose a Procedure Type.", "Choose Procedure Type",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // In edit mode the rows are bound to _RetroVisual, so EndEdit is the only step left.
            if (_RetroVisual != null)
            {
                _RetroVisual.EndEdit();
            }
            else
            {
                DateTime _Date = (DateTime)_SmartPropertyGrid.FindProperty((int)VisualFields.Date).Property.Value.GetValue();
                bool _HeadlightsChecked = (bool)_SmartPropertyGrid.FindProperty((int)VisualFields.HeadlightsChecked).Property.Value.GetValue();
                string _Inspectors = (string)_SmartPropertyGrid.FindProperty((int)VisualFields.Inspectors).Property.Value.GetValue();
                string _Memo = (string)_SmartPropertyGrid.FindProperty((int)VisualFields.Memo).Property.Value.GetValue();
  
                bool _SixtyYearsPlus = (bool)_SmartPropertyGrid.FindProperty((int)VisualFields.SixtyYearsPlus).Property.Value.GetValue();
                string _Vehicle = (string)_SmartPropertyGrid.FindProperty((int)VisualFields.Vehicle).Property.Value.GetValue();
  
                long _ID = 0;
                using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    conn.Open();
                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // As in SaveMeasurement, the id comes from last_insert_rowid in the
                            // same batch. Unlike there, no other table is updated and nothing is
                            // written back to settings.
                            _ID = (long)DALUtils.Inline.GetScalar(tran,
                                @"INSERT INTO SIGN_RetroVisual (RetroID, ProcedureType, Date, Condition, Inspectors, SixtyYearsPlus, Vehicle, HeadlightsChecked, Memo, IsNew)
                           VALUES( @RetroID, @ProcedureType, @Date, @Condition, @Inspectors, @SixtyYearsPlus, @Vehicle, @HeadlightsChecked, @Memo, 1);
                           SELECT last_insert_rowid() AS [ID]",
                               "@RetroID", _Retro.RetroID,
                               "@Date", String.Format("{0:yyyy-MM-dd}",_Date),
                               "@ProcedureType", _ProcedureType,
                               "@Condition", _Condition,
                               "@Inspectors", _Inspectors,
                               "@SixtyYearsPlus", _SixtyYearsPlus,
                               "@Vehicle", _Vehicle,
                               "@HeadlightsChecked", _HeadlightsChecked,
                               "@Memo", _Memo
                               );
                            tran.Commit();
                        }
                        catch ( Exception ex )
                        {
                            _ID = 0;
                            tran.Rollback();
                            throw new SignOMException("Error saving Retro Visual Assessment. Retro Visual Assessment not saved.", ex);
                        }
                        conn.Close();
                    }
                }
                // Same int conversion as in SaveMeasurement; the new object is assigned through
                // the RetroVisual property.
                if (_ID > 0)
                {
                    int _RetroVisualID = 0;
                    int.TryParse( _ID.ToString(), out _RetroVisualID );
                    RetroVisual = new RetroVisual(_RetroVisualID, _Retro.RetroID, _ProcedureType, _Date, _Condition, _Inspectors,
                        _SixtyYearsPlus, _Vehicle, _HeadlightsChecked, _Memo, true);
                }
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
	}
}

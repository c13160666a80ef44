using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL.BindingLists;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.LDC.Sign
{
	/// <summary>
	/// Class used to control the Retroreflectivitiy collection specification options, including the inspector's age, vehicle, headlight aiming, etc.
	/// </summary>
    public partial class RetroCollectionSpecsControl : UserControl
    {
        #region Data Members

        private LDCSettings _Settings;

        #endregion Data Members

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public RetroCollectionSpecsControl()
        {
            InitializeComponent();

            // Each pair holds the enum's description as Key, which is displayed, and the enum as
            // Value, which SelectedValue returns.
            BindingList<KeyValuePair<string, RetroVisualProcedureType>> ProceduresBinding = DALRINOR.Common.PCL.BindingLists.BindingListHelper.GenerateEnumerationDescriptionBindingList<RetroVisualProcedureType>();

            _ProcedureCombobox.DisplayMember = "Key";
            _ProcedureCombobox.ValueMember = "Value";
            _ProcedureCombobox.DataSource = ProceduresBinding;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LDCSettings Settings
        {
            get { return _Settings; }
            set
            {
                // Reassigning the same settings object does nothing, so its bindings are not
                // rebuilt.
                if (_Settings != value)
                {
                    if (_Settings != null)
                    {
                        // Old bindings must be cleared before rebinding, because WinForms rejects
                        // a second binding to the same control property, and stale bindings would
                        // keep writing into the previous Retro settings.
                        _VehicleCombobox.DataBindings.Clear();
                        _VehicleCombobox.DataSource = null;

                        _ProcedureCombobox.DataBindings.Clear();
                        _AgeCheckBox.DataBindings.Clear();
                        _AimCheckBox.DataBindings.Clear();
                    }

                    _Settings = value;

                    if (_Settings != null)
                    {
                        // The list must be set before the Text binding so the stored vehicle is
                        // shown, not replaced by the first list item.
                        _VehicleCombobox.DataSource = _Settings.Retro.PreviousVehicles;
                        // Bind the text to the vehicle, else default binding will use value member
                        _VehicleCombobox.DataBindings.Add("Text", _Settings.Retro, "Vehicle", false, DataSourceUpdateMode.OnValidation);

                        // Retro stores the procedure as a string. Format turns it into the enum
                        // value the combo box selects, and Parse turns the selected enum back into
                        // its name.
                        Binding procedureBinding = new Binding("SelectedValue", _Settings.Retro, "Procedure", true, DataSourceUpdateMode.OnPropertyChanged);
                        procedureBinding.Parse += new ConvertEventHandler(_ProcedureComobBoxBinding_Parse);
                        procedureBinding.Format += new ConvertEventHandler(_ProcedureComboBoxBinding_Format);
                        _ProcedureCombobox.DataBindings.Add(procedureBinding);

                        _AgeCheckBox.DataBindings.Add("Checked", _Settings.Retro, "IsOverSixty", false, DataSourceUpdateMode.OnPropertyChanged);
                        _AimCheckBox.DataBindings.Add("Checked", _Settings.Retro, "IsHeadlightsAimed", false, DataSourceUpdateMode.OnPropertyChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the headlights have been aimed properly. READ ONLY
        /// </summary>
        /// <value><c>true</c> if headlights were aimed; otherwise, <c>false</c>.</value>
        [Category("Data"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        , Description("Gets whether the headlights have been aimed properly. READ ONLY")]
        public bool IsHeadlightsAimed
        {
            get
			{
				// Settings must be assigned before any of these read-only properties is read.
				return Settings.Retro.IsHeadlightsAimed;
			}
        }

		/// <summary>
		/// Gets whether the inspector is over 60years old. READ ONLY
		/// </summary>
		/// <value><c>true</c> if inspector is older than 60 years old; otherwise, <c>false</c>.</value>
		[Category("Data"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, Description("Gets whether the inspector is over 60 years old. READ ONLY")]
		public bool IsInspectorSixtyPlus
		{
			get
			{
				return Settings.Retro.IsOverSixty;
			}
		}

        /// <summary>
        /// Gets the visual inspection procedure the user has chosen. READ ONLY
        /// </summary>
        /// <value>The procedure.</value>
        [Category("Data"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        , Description("Gets the visual-inspection procedure type the user has choosen. READ ONLY")]
        public RetroVisualProcedureType Procedure
        {
            get
            {
                return ParseProcedureString(_Settings.Retro.Procedure);
            }
        }

		/// <summary>
		/// Gets the vehicle the user has entered. READ ONLY
		/// </summary>
		/// <value>The vehicle.</value>
		[Category("Data"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, Description("Gets the vehicle the user has entered. READ ONLY")]
		public string Vehicle
		{
			get
			{
				return Settings.Retro.Vehicle;
			}
		}
        #endregion Properties

        #region Events

		/// <summary>
		/// Handles the Format event of the _ProcedureComboBoxBinding control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.ConvertEventArgs"/> instance containing the event data.</param>
        private void _ProcedureComboBoxBinding_Format(object sender, ConvertEventArgs e)
        {
            try
            {
                // Only a string can be formatted; any other value throws here and is reported to
                // the user.
                e.Value = ParseProcedureString((string)e.Value);
            }
            catch (Exception ex)
            {
                ex.DisplayException(ParentForm);
            }
        }

		/// <summary>
		/// Handles the Parse event of the _ProcedureComobBoxBinding control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.ConvertEventArgs"/> instance containing the event data.</param>
        private void _ProcedureComobBoxBinding_Parse(object sender, ConvertEventArgs e)
        {
            try
            {
                // If the value is not a RetroVisualProcedureType, the cast throws, the error is
                // shown, and e.Value is left unchanged.
                RetroVisualProcedureType procType = (RetroVisualProcedureType)e.Value;
                e.Value = procType.ToString();
            }
            catch (Exception ex)
            {
                ex.DisplayException(ParentForm);
            }
        }

        #endregion Events

        #region Methods

		/// <summary>
		/// Parses the procedure string to an enum value.
		/// </summary>
		/// <param name="procString">The proc string.</param>
		/// <returns>the corresponding <see cref="RetroVisualProcedureType"/>.</returns>
        private RetroVisualProcedureType ParseProcedureString(string procString)
        {
            RetroVisualProcedureType selectedValue;

            // Any string that does not parse falls back to the enum's zero value, so bad or
            // missing stored text still selects a valid entry.
            if (!SharedUtils.EnumTryParse(procString, out selectedValue))
            {
                selectedValue = default(RetroVisualProcedureType);
            }
            return selectedValue;
        }

        #endregion Methods
    }
}

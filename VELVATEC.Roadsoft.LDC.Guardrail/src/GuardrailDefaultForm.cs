/*
 * Edits and stores the default guardrail characteristics shown in a property grid. On Load, a
 * GuardrailDefaults object is built from the LDC manager's settings and each of its properties is
 * bound to a grid row. Only after that is its PropertyChanged event hooked, so later edits enable
 * the Save button. Shown then disables Save again. Saving writes the defaults and hands them, with
 * the checkbox state, to the GuardrailDataManager, while grid edits keep the reflector count and
 * has-reflectors rows consistent.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using System.ComponentModel;
using VELVATEC.LDC.Guardrail;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public partial class GuardrailDefaultForm : RSLDCBaseDockableForm
    {
        #region Declarations

        /// <summary>
        /// Object bound to every grid row; it is rebuilt on each Load and given to the data manager
        /// on save.
        /// </summary>
        private GuardrailDefaults _GuardrailDefault;
        /// <summary>
        /// Supplies the settings used on load, and receives the saved defaults and the use-defaults
        /// flag.
        /// </summary>
        private GuardrailDataManager _graildm;

        #endregion Declarations

        #region Constructor
        public GuardrailDefaultForm(GuardrailDataManager graildm)
        {
            InitializeComponent();

            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();

            // The defaults are built in Load rather than here, so a failure is shown through the
            // handler's catch instead of leaving the constructor.
            this.Load += GuardrailDefaultsForm_Load;

            _graildm = graildm;
        }

        void GuardrailDefaultsForm_Load(object sender, EventArgs e)
        {
            try
            {
                _GuardrailDefault = new GuardrailDefaults(_graildm.LDCManager.Settings);
                // The grid is filled before the handler below is attached, so the DateInventoried
                // adjustment made during population cannot enable Save through it.
                PopulateGuardrailGrid();

                // subscribe to the property changed event on the defaults so that it knows something has
                // changed in the form independantly of the inridividual field
                _GuardrailDefault.PropertyChanged += new PropertyChangedEventHandler(_GuardrailDefault_PropertyChanged);
                // Assigning Checked raises CheckedChanged when the value differs, which enables
                // Save; the Shown handler turns it off again.
                _UseDefaultsCheckbox.Checked = _graildm.UseDefaults;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void GuardrailDefaultForm_Shown(object sender, EventArgs e)
        {
            // A form raises Shown after Load, so this undoes any enabling caused while loading and
            // leaves Save off until the user changes something.
            _SaveButton.Enabled = false;
        }

        private void _UseDefaultsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Any toggle enables Save, even one back to the stored value.
            if (!_SaveButton.Enabled)
            {
                _SaveButton.Enabled = true;
            }
        }


        #endregion Constructor

        #region Events & Eventhandlers

        private void _GuardrailDefault_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Any change on the defaults object enables Save, whether it comes from a grid
                // edit or from a programmatic assignment.
                _SaveButton.Enabled = true;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Events & Eventhandlers
        #region Buttons

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Save runs first; if it throws, the button stays enabled and the data manager
                // keeps its previous defaults and flag.
                _GuardrailDefault.Save();
                _SaveButton.Enabled = false;
                _graildm.DefaultGuardrail = _GuardrailDefault;
                _graildm.UseDefaults = _UseDefaultsCheckbox.Checked;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Buttons

        #region Property Grid

        /// <summary>
        /// These strings are both the row labels and the switch keys in the grid handler, so
        /// changing one changes both.
        /// </summary>
        internal const string HAS_REFLECTORS = "Has Reflectors";
        internal const string REFLECTOR_COUNT = "Reflector Count";

        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyEnum.Property.DisplayName)
                {
                    case REFLECTOR_COUNT:
                        {
                            int conversion;
                            // A count of 0 clears the flag and any positive count sets it, while
                            // negative or non-numeric text leaves it alone; for example, "3" sets
                            // Has Reflectors to true.
                            if (int.TryParse(e.PropertyEnum.Property.Value.DisplayString, out conversion))
                            {
                                var reflectors = _SmartPropertyGrid.FindProperty((int)MatchingFields.HasReflectors);
                                if (conversion == 0)
                                {
                                    reflectors.Property.Value.SetValue(false);
                                }
                                else if (conversion > 0)
                                {
                                    reflectors.Property.Value.SetValue(true);
                                }
                            }
                            break;
                        }
                    case HAS_REFLECTORS:
                        {
                            bool condition;
                            short val = 0;
                            string shown = e.PropertyEnum.Property.Value.DisplayString;
                            // The row shows Yes/No, so those strings are checked before falling
                            // back to bool parsing; for "No" the short-circuit skips TryParse and
                            // condition stays false.
                            condition = shown == "Yes";
                            if (condition || shown == "No" || bool.TryParse(shown, out condition))
                            {
                                var reflectors = _SmartPropertyGrid.FindProperty((int)MatchingFields.ReflectorCount);
                                // Only a false result acts: the count is set to zero, passed as a
                                // short to match the count validator's type, and text that matches
                                // none of the forms is ignored.
                                if (!condition)
                                {
                                    reflectors.Property.Value.SetValue(val);
                                }
                            }                            
                            break;


                        }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        


        /// <summary>
        /// The negative ids keep these two rows apart from the others, which all use id 1, so
        /// FindProperty can locate them.
        /// </summary>
        enum MatchingFields
        {
            HasReflectors = -1,
            ReflectorCount = -2,
        }

        /// <summary>
        /// Clears and rebuilds the grid, and each row binds a label to a named property of
        /// _GuardrailDefault.
        /// </summary>
        private void PopulateGuardrailGrid()
        {
            const short iCategoryRoot = 1;

            _SmartPropertyGrid.Clear();
            #region label columns

            
            PropertyEnumerator enIDRoot = _SmartPropertyGrid.AppendRootCategory(0, "Guardrail Identification");

            PropertyEnumerator enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Side of Street", _GuardrailDefault, "SideOfStreet", "");
            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Description", _GuardrailDefault, "Description", "");
            enDetailsLi.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
            
            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Purpose", _GuardrailDefault, "Purpose", "",
                new PropertyValueDisplayedAsAttribute(false, (VELVATEC.Roadsoft.Guardrail.OM.Lookups.PurposeLookup).ToArray()));

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Date Installed", _GuardrailDefault, "DateBuilt", "");

            // The parent here is the Date Installed row, not the root, so this row nests under it;
            // the expand call below acts on this new row.
            enDetailsLi = _SmartPropertyGrid.AppendProperty(enDetailsLi, iCategoryRoot, "Date Inventoried", _GuardrailDefault, "DateInventoried", "");
            // A date up to and including today becomes today, so yesterday becomes today, while
            // later dates are kept.
            if (_GuardrailDefault.DateInventoried <= DateTime.Today)
                _GuardrailDefault.DateInventoried = DateTime.Today;
            _SmartPropertyGrid.ExpandProperty(enDetailsLi, false);

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Approach Terminal", _GuardrailDefault, "ApproachEnd", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndLookup.ToArray()));

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Is Approach Flared", _GuardrailDefault, "ApproachFlared", "");
            enDetailsLi.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Departing Terminal", _GuardrailDefault, "DepartingEnd", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndLookup.ToArray()));

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Is Departing Flared", _GuardrailDefault, "DepartingFlared", "");
            enDetailsLi.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");

           
            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Lateral Offset", _GuardrailDefault, "LateralOffset", "");
            // Adds a second value bound to OffsetUnit, and the unit look and the editunit feel
            // show and edit the number and its unit in one row.
            enDetailsLi.Property.AddValue("unit", _GuardrailDefault, "OffsetUnit", null);
            enDetailsLi.Property.Look = new VisualHint.SmartPropertyGrid.PropertyUnitLook();
            enDetailsLi.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Ground Clearance", _GuardrailDefault, "Clearance", "");
            enDetailsLi.Property.Value.Validator = new PropertyValidatorStringLength(50);

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Rail Height", _GuardrailDefault, "RailHeight", "");
            enDetailsLi.Property.AddValue("unit", _GuardrailDefault, "HeightUnit", null);
            enDetailsLi.Property.Look = new VisualHint.SmartPropertyGrid.PropertyUnitLook();
            enDetailsLi.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Post Spacing", _GuardrailDefault, "PostSpacing", "");
            enDetailsLi.Property.Value.Validator = new PropertyValidatorStringLength(50);

            // Bound to the string form of the count, and the validator limits it to 0 through
            // 1000.
            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, (int)MatchingFields.ReflectorCount, REFLECTOR_COUNT, _GuardrailDefault, "ReflectorCountString", "");
            enDetailsLi.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)1000);

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, (int)MatchingFields.HasReflectors, HAS_REFLECTORS, _GuardrailDefault, "HasReflectors", "");
            // Displays true and false as Yes and No, the strings the reflector handler compares
            // against.
            enDetailsLi.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");

            enDetailsLi = _SmartPropertyGrid.AppendProperty(enIDRoot, iCategoryRoot, "Memo", _GuardrailDefault, "Memo", "");

            // Sizes the label column once all rows exist.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
            #endregion label columns

            
        }


        #endregion Property Grid

    }

}

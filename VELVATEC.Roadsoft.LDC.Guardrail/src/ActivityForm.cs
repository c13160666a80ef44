/*
 * Shows a dialog that adds or edits one guardrail inspection, maintenance record or work order in
 * a property grid. The constructor used and its ActivityFormLoad value set _FormType, which picks
 * the populate method at construction and the branch taken by the Save, Cancel and
 * property-changed handlers. Edit modes bind the grid to a loaded object after BeginEdit, so Save
 * calls EndEdit and Cancel calls CancelEdit. New inspections and maintenance bind to a fresh
 * object that Save writes to the database, while a new work order lives only as unbound grid
 * values that SaveNewWorkOrder reads back by WorkOrderFields id. A successful save closes the
 * dialog with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Guardrail.OM;
using DALRINOR.Common.DB.PCL;
using VisualHint.SmartPropertyGrid;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.SmartPropertyGrid;
using DAL = VELVATEC.Roadsoft.Guardrail.OM.DAL;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public partial class ActivityForm : RSLDCBaseForm
    {
        /// <summary>
        /// Guardrail the activity belongs to; its ID keys every lookup, duplicate-date query and
        /// new row written here, so every constructor sets it before any populate call runs.
        /// </summary>
        VELVATEC.Roadsoft.Guardrail.OM.Guardrail _Guardrail;
        Inspection _Inspection;
        Maintenance _Maintenance;
        WorkOrder _WorkOrder;
        /// <summary>
        /// Decides which populate method runs and which branch the Save, Cancel and PropertyChanged
        /// handlers take; it is set once by the constructors and not changed afterwards.
        /// </summary>
        ActivityFormLoad _FormType;
        /// <summary>
        /// Crew name copied into a new inspection or maintenance record as its inspectors or crew;
        /// only the constructors that take a crew argument set it.
        /// </summary>
        string _Crew;
        /// <summary>
        /// Background colour given to grid rows the save checks treat as required, so the user can
        /// see which fields must be filled.
        /// </summary>
        Color _RequiredFldColor = Color.LightGoldenrodYellow;

        #region Constructor
        /// <summary>
        /// Used for a new inspection or maintenance record; the fields are assigned before the
        /// switch because the populate methods read _Guardrail and _Crew.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail, string crew)
            :this()
        {
            _FormType = eFormType;
            _Guardrail = grail;
            _Crew = crew;

            // Form types other than the two new-record cases leave the grid empty here.
            switch (eFormType)
            {
                case ActivityFormLoad.Inspection_New:
                    PopulateInspection_New();
                    break;

                case ActivityFormLoad.Maintenance_New:
                    PopulateMaintenance_New();
                    break;
            }
        }

        /// <summary>
        /// This is used when form is being loaded to add new work order.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail)
            :this()
        {
            _Guardrail = grail;
            _FormType = eFormType;

            // Only WorkOrder_New populates in this constructor; the edit constructors chain here
            // just to set _Guardrail and _FormType and then populate on their own.
            if (eFormType == ActivityFormLoad.WorkOrder_New)
            {
                PopulateWorkOrder_New();
            }
        }

        /// <summary>
        /// This is used when form is being loaded for editing or viewing existing.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail, int id)
            : this(eFormType, grail)
        {
            // By this point the chained constructor has stored grail and eFormType; id is the
            // inspection or maintenance record ID, loaded together with grail.ID.
            switch (eFormType)
            {
                case ActivityFormLoad.Inspection_Edit:
                    PopulateInspection_Existing(id, grail.ID);
                    break;

                case ActivityFormLoad.Maintenance_Edit:
                    PopulateMaintenance_Existing(id, grail.ID);
                    break;
            }
        }

        /// <summary>
        /// This is used when form is being loaded for editing existing work order.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail, WorkOrder workOrder)
            : this(eFormType, grail)
        {
            if (eFormType == ActivityFormLoad.WorkOrder_Edit)
            {
                PopulateWorkOrder_Existing(workOrder);
            }
        }

        /// <summary>
        /// Builds a new maintenance record the same way as the crew constructor above, but reached
        /// through the two-argument constructor.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail, WorkOrder workOrder, string crew)
            : this(eFormType, grail)
        {
            // Must be assigned before PopulateMaintenance_New, which passes _Crew into the new
            // Maintenance; the chained constructor has already set _Guardrail, whose ID it also
            // uses.
            _Crew = crew;

            if (eFormType == ActivityFormLoad.Maintenance_New)
            {
                PopulateMaintenance_New();
            }
        }

        /// <summary>
        /// Shared setup that every public constructor runs first through this(): designer controls,
        /// button images, then grid styling, so the grid is ready before any populate method
        /// appends rows.
        /// </summary>
        ActivityForm()
        {
            InitializeComponent();

            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;

            // Grid style and tab stops are set before any row is appended, so rows added later by
            // the populate methods pick up this behaviour.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Holds the work order being edited, or after SaveNewWorkOrder the record reloaded from
        /// the database, so a caller can read it once the dialog returns OK; it stays null for
        /// inspection and maintenance modes.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get
            {
                return _WorkOrder;
            }
            set
            {
                if (_WorkOrder != value)
                {
                    _WorkOrder = value;
                }
            }
        }
        #endregion

        #region UI Event Handlers
        /// <summary>
        /// Closes the dialog; the designer gives this button DialogResult.Cancel, so a caller using
        /// ShowDialog gets Cancel back.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Edit modes roll back changes the bound grid made to the loaded object since
                // BeginEdit; new-record modes just drop the unsaved object by closing.
                switch (_FormType)
                {
                    case ActivityFormLoad.Inspection_Edit:
                        _Inspection.CancelEdit();
                        break;

                    case ActivityFormLoad.Maintenance_Edit:
                        _Maintenance.CancelEdit();
                        break;

                    case ActivityFormLoad.WorkOrder_Edit:
                        _WorkOrder.CancelEdit();
                        break;
                }

                // Any exception from CancelEdit skips this Close and is shown instead, leaving the
                // dialog open.
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Runs the validation for the current mode, then commits or saves; a failed check shows a
        /// message and leaves the dialog open so the user can correct the values.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.Inspection_Edit:
                        // The check passes "Edit" so the duplicate-date query ignores this
                        // record's own row; an unchanged date therefore does not count as a clash.
                        if (Insp_EditCheck("Edit"))
                        {
                            _Inspection.EndEdit();
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        break;

                    case ActivityFormLoad.Inspection_New:
                        if (Insp_EditCheck("Add"))
                        {
                            // SaveNewInspection sets DialogResult.OK and closes on its own; if it
                            // throws, the exception is caught below and the dialog stays open.
                            SaveNewInspection();
                        }
                        break;

                    case ActivityFormLoad.Maintenance_Edit:
                        if (Maint_EditCheck("Edit"))
                        {
                            _Maintenance.EndEdit();
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        break;

                    case ActivityFormLoad.Maintenance_New:
                        if (Maint_EditCheck("Add"))
                        {
                            SaveNewMaintenance();
                        }
                        break;

                    case ActivityFormLoad.WorkOrder_Edit:
                        // Work orders get no database duplicate check; only the entered date and,
                        // when needed, the completed date are validated.
                        if (!_WorkOrder.DateEntered.IsValidSmallDateTime())
                        {
                            MessageBox.Show(this, "Please select a valid entered date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        // An invalid completed date only blocks saving when the grid's Status row
                        // says Complete, since that is the only status that shows the Completed
                        // Date row.
                        if (!_WorkOrder.DateCompleted.IsValidSmallDateTime())
                        {
                            if (((StatusWorkOrder)this._SmartPropertyGrid.FindProperty((int)WorkOrderFields.Status).Property.Value.GetValue()) == StatusWorkOrder.Complete)
                            {
                                MessageBox.Show(this, "Please select a valid completed date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            else
                            {
                                // For any other status the hidden, invalid date is replaced with
                                // today, so the value committed by EndEdit always passes
                                // IsValidSmallDateTime.
                                _WorkOrder.DateCompleted = DateTime.Today;
                            }
                        }
                        _WorkOrder.EndEdit();
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                        break;

                    case ActivityFormLoad.WorkOrder_New:
                        // The new work order exists only as grid values; SaveNewWorkOrder does its
                        // own validation, insert and close.
                        SaveNewWorkOrder();
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Checks each edited value as soon as it changes: out-of-range dates are reset to today,
        /// and in work order modes changing Status shows or hides the Completed Date row.
        /// </summary>
        void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            // Together with the 1900-01-01 minimum below these bound the accepted dates; both ends
            // are inclusive because the test uses strict greater-than and less-than.
            const int MaxYear = 2079;
            const int MaxMonth = 6;
            const int MaxDay = 6;
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.Inspection_Edit:
                    case ActivityFormLoad.Inspection_New:
                    case ActivityFormLoad.Maintenance_Edit:
                    case ActivityFormLoad.Maintenance_New:
                        // Inspection and maintenance rows are recognised as dates only by the
                        // "Date" tag set in Populate_Insp and Populate_Maint, so untagged dates
                        // such as Crash Date are not range-checked here and are checked only when
                        // saving.
                        if (e.PropertyEnum.Property.Tag != null && e.PropertyEnum.Property.Tag.ToString() == "Date")
                        {
                            DateTime testDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                            DateTime maxDate = new DateTime(MaxYear, MaxMonth, MaxDay);
                            DateTime minDate = new DateTime(1900, 1, 1);
                            // Example: a value in the year after MaxYear is greater than maxDate,
                            // so the message is shown and the row is set to DateTime.Today; a
                            // value on maxDate itself passes unchanged.
                            if ((testDate > maxDate) || (testDate < minDate))
                            {
                                System.Windows.Forms.MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                            }
                        }
                        break;

                    case ActivityFormLoad.WorkOrder_Edit:
                    case ActivityFormLoad.WorkOrder_New:
                        // Work order date rows are matched by the property id they were appended
                        // with, not by a tag.
                        switch (e.PropertyEnum.Property.Id)
                        {
                            case (int)WorkOrderFields.EnteredDate:
                            case (int)WorkOrderFields.CompletedDate:
                                DateTime testDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                                DateTime maxDate = new DateTime(MaxYear, MaxMonth, MaxDay);
                                DateTime minDate = new DateTime(1900, 1, 1);
                                if ((testDate > maxDate) || (testDate < minDate))
                                {
                                    System.Windows.Forms.MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                                }
                                break;
                        }
                        // Status is matched by the row name; picking Complete shows the Completed
                        // Date row and any other status hides it again, while the hidden value
                        // stays as it was.
                        if (e.PropertyEnum.Property.Name.Equals("Status"))
                        {
                            if ((StatusWorkOrder)e.PropertyEnum.Property.Value.GetValue() == StatusWorkOrder.Complete)
                                _SmartPropertyGrid.ShowProperty(_SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate), true);
                            else
                                _SmartPropertyGrid.ShowProperty(_SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate), false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion

        #region Data Loading
        /// <summary>
        /// Loads the stored record by maintenance and guardrail ID, then starts an edit session
        /// before the grid binds to it so Cancel can undo grid changes through CancelEdit.
        /// </summary>
        void PopulateMaintenance_Existing(int mntID, int grailID)
        {
            this.Text = "Edit Maintenance";

            _Maintenance = Maintenance.GetMaintenance(mntID, grailID);
            _Maintenance.BeginEdit();
            Populate_Maint();
        }

        /// <summary>
        /// Builds an unsaved Maintenance for today with the form's crew and the lookup entries
        /// whose ID is 0 for work type, reason and authorisation, then binds the grid to it.
        /// </summary>
        void PopulateMaintenance_New()
        {
            this.Text = "Add Maintenance";

            // Each index starts at 0, so if a lookup has no entry with ID 0 its first entry is
            // used; if several have ID 0, the loops keep the last one found.
            int workTypeUndefinedIndex = 0;
            int workReasonUndefinedIndex = 0;
            int workAuthUndefinedIndex = 0;

            // look for 'undefined'
            for (int i = 0; i < Lookups.WorkTypeLookup.Count; i++)
            {
                if (Lookups.WorkTypeLookup[i].ID == 0)
                {
                    workTypeUndefinedIndex = i;
                }
            }

            for (int i = 0; i < Lookups.WorkReasonLookup.Count; i++)
            {
                if (Lookups.WorkReasonLookup[i].ID == 0)
                {
                    workReasonUndefinedIndex = i;
                }
            }

            for (int i = 0; i < Lookups.WorkAuthorizationLookup.Count; i++)
            {
                if (Lookups.WorkAuthorizationLookup[i].ID == 0)
                {
                    workAuthUndefinedIndex = i;
                }
            }

            // The -9 passed as ID is not used by Maint_EditCheck's "Add" query, which matches on
            // guardrail and date only; the empty string and false fill the last two constructor
            // arguments.
            _Maintenance = new Maintenance(-9, _Guardrail.ID, DateTime.Today, _Crew,
                Lookups.WorkTypeLookup[workTypeUndefinedIndex], Lookups.WorkReasonLookup[workReasonUndefinedIndex], Lookups.WorkAuthorizationLookup[workAuthUndefinedIndex], "", false);
            Populate_Maint();
        }

        /// <summary>
        /// Fills the grid from _Maintenance; each row is bound to a member by name, so grid edits
        /// write straight into the object that Save later checks and stores.
        /// </summary>
        void Populate_Maint()
        {
            List<string> maintenanceCrewList = new CrewList().MaintenanceCrew;

            if (_Maintenance != null)
            {
                // The root category and every row use _Maintenance.ID as their property id, so
                // these rows cannot be told apart by id and are handled by tag or binding instead.
                PropertyEnumerator pe = this._SmartPropertyGrid.AppendRootCategory(_Maintenance.ID, "Maintenance Information");
                // The "Date" tag makes PropertyChanged range-check this row; Work Date and Work
                // Type are the rows Maint_EditCheck requires.
                PropertyEnumerator p = this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Work Date", _Maintenance, "WorkDate", MNT_DATE_HELP);
                p.Property.Tag = "Date";
                p.Property.BackColor = _RequiredFldColor;
                // The editlist feel offers the maintenance crew names as choices while still
                // accepting typed text, and the validator limits that text to 50 characters.
                p = this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Crew", _Maintenance, "Crew", MNT_PEOPLE_HELP,
                    new PropertyValueDisplayedAsAttribute(maintenanceCrewList));
                p.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editlist");
                p.Property.Value.Validator = new PropertyValidatorStringLength(50);

                // Work Type is drawn from the full lookup, including its ID 0 entry that
                // PopulateMaintenance_New chose as the default and Maint_EditCheck rejects by its
                // text.
                this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Work Type", _Maintenance, "WorkType", MNT_TYPE_HELP,
                    new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray())).Property.BackColor = _RequiredFldColor;
                this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Work Reason", _Maintenance, "WorkReason", MNT_REASON_HELP,
                    new PropertyValueDisplayedAsAttribute(false, Lookups.WorkReasonLookup.ToArray()));

                this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Work Authorization", _Maintenance, "WorkAuth", MNT_AUTH_HELP,
                    new PropertyValueDisplayedAsAttribute(false, Lookups.WorkAuthorizationLookup.ToArray()));

                // Memo is shown as a multiline editor three rows tall.
                PropertyEnumerator ipe = this._SmartPropertyGrid.AppendProperty(pe, _Maintenance.ID, "Memo", _Maintenance, "Memo", MNT_MEMO_HELP);
                ipe.Property.Look = new PropertyMultilineEditLook();
                ipe.Property.HeightMultiplier = 3;
            }
            else
            {
                // A null record leaves only this category, so the form opens with nothing
                // editable.
                this._SmartPropertyGrid.AppendRootCategory(0, "Maintenance Not Found");
            }
            // Size and comment-pane settings run in both branches so the dialog has the same
            // layout whether or not a record was found.
            this.Height = 590;
            this.Width = 400;

            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.CommentsHeight = 80;
            this._SmartPropertyGrid.ExpandAllProperties(true);
            this._SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Returns true only when the work type is set, the work date is valid and no other
        /// maintenance row for this guardrail has the same date; source must be "Add" or "Edit".
        /// </summary>
        bool Maint_EditCheck(string source)
        {
            try
            {
                // The undefined work type is recognised by its display text, so this test depends
                // on the lookup entry's ToString returning exactly "Undefined".
                if (_Maintenance.WorkType.ToString() == "Undefined")
                {
                    MessageBox.Show(this, CHOOSE_WORK, "Work Type Undefined", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (!_Maintenance.WorkDate.IsValidSmallDateTime())
                {
                    MessageBox.Show(this, "Please select a valid date", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // The duplicate-date count runs on its own connection, opened and disposed inside
                // this check.
                using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    cn.Open();
                    int dateExists = -99;

                    // If source is neither "Add" nor "Edit", no query runs and dateExists stays
                    // -99, which the greater-than-zero test below lets through.
                    if (source == "Add")
                    {
                        object value = Inline.GetScalar(cn, "Select Count(*) as rowcnt from GRAIL_Maintenance Where GrailID=@grailID and WorkDate=@date",
                            "@grailID", _Guardrail.ID, "@date", _Maintenance.WorkDate);
                        // A null or DBNull scalar counts as zero rows; otherwise the count is
                        // converted, e.g. a boxed 1 becomes 1 and blocks the save.
                        dateExists = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
                    }
                    else if (source == "Edit")
                    {
                        // Excluding the record's own ID means editing a record without changing
                        // its date gives a count of 0 instead of matching itself.
                        object value = Inline.GetScalar(cn, "Select Count(*) as rowcnt from GRAIL_Maintenance Where GrailID=@grailID and WorkDate=@date and ID<>@ID",
                            "@grailID", _Guardrail.ID, "@date", _Maintenance.WorkDate, "@ID", _Maintenance.ID);
                        dateExists = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
                    }
                    cn.Close();

                    // Any positive count means another maintenance row for this guardrail already
                    // has the date.
                    if (dateExists > 0)
                    {
                        MessageBox.Show(this, DATE_EXISTS, "Maintenance Item Exists with this Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Message-box failures return false without throwing; only errors from the checks
                // or the query reach here, and _SaveButton_Click catches and displays the wrapped
                // exception.
                throw new GuardrailOMException("Failed preparing to save Guardrail maintenance to the database.", ex);
            }

            return true;
        }

        /// <summary>
        /// Called only after Maint_EditCheck("Add") passes; if Create throws, the dialog is not
        /// closed and the error is shown by the Save handler.
        /// </summary>
        void SaveNewMaintenance()
        {
            DAL.OMDAL.Maintenance.Create(_Maintenance);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Loads the stored inspection by inspection and guardrail ID and starts an edit session
        /// before binding, so Cancel can undo grid changes with CancelEdit.
        /// </summary>
        void PopulateInspection_Existing(int inspID, int grailID)
        {
            this.Text = "Edit Inspection";

            _Inspection = Inspection.GetInspection(inspID, grailID);
            _Inspection.BeginEdit();
            Populate_Insp();
        }

        /// <summary>
        /// Builds an unsaved inspection dated today for the form's crew, with Condition NotRated so
        /// Insp_EditCheck makes the user choose one before saving.
        /// </summary>
        void PopulateInspection_New()
        {
            this.Text = "Add Inspection";

            // This text gives the first of January 1900 whether the current culture reads dates
            // month-first or day-first, since day and month are both 01.
            DateTime minDate = DateTime.Parse("01/01/1900 00:00:00");
            // The -9 ID is not used by the "Add" duplicate check or by SaveNewInspection, which
            // generates its own ID; lengths, counts and units start at 0 and Unit.Standard.
            _Inspection = new Inspection(-9, _Guardrail.ID, DateTime.Today, _Crew, GuardrailCondition.NotRated, 0, 0, Unit.Standard, 0, Unit.Standard, 0, Unit.Standard, 0, 0, 0, false, "", "", minDate, "", "", false);
            Populate_Insp();
        }

        /// <summary>
        /// Fills the grid from _Inspection in three categories; every row is bound to a member by
        /// name, so edits change the object that Save checks and inserts.
        /// </summary>
        void Populate_Insp()
        {
            List<string> inspectCrewList = new CrewList().InspectionCrew;

            if (_Inspection != null)
            {
                PropertyEnumerator pe = this._SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Inspection Information");
                // Only Inspection Date gets the "Date" tag, so it is the only inspection row
                // PropertyChanged range-checks while it is being edited.
                PropertyEnumerator p = this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Inspection Date", _Inspection, "InspectDate", DATE_HELP);
                p.Property.Tag = "Date";
                p.Property.BackColor = _RequiredFldColor;
                // Inspector names come from the inspection crew list; the editlist feel also
                // accepts a typed name.
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Inspector(s)", _Inspection, "Inspectors", INSP_PEOPLE_HELP,
                    new PropertyValueDisplayedAsAttribute(inspectCrewList)).Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editlist");
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Condition", _Inspection, "Condition", GFP_HELP).Property.BackColor = _RequiredFldColor;

                PropertyEnumerator ipe = this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Memo", _Inspection, "Memo", INSP_MEMO_HELP);
                ipe.Property.Look = new PropertyMultilineEditLook();
                ipe.Property.HeightMultiplier = 3;

                pe = this._SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Replacement Detail");
                p = this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Length of beam needed", _Inspection, "BeamLength", BEAMLENGTH_HELP);
                // The extra "unit" value binds FlatUnit to the same row, so the unit look and feel
                // edit the length and its unit together; the curved-length and radius rows below
                // do the same with their own unit members.
                p.Property.AddValue("unit", _Inspection, "FlatUnit");
                p.Property.Look = new PropertyUnitLook();
                p.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
                p = this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Length of curved beam needed", _Inspection, "CurvedBeamLength", CURVEDLENGTH_HELP);
                p.Property.AddValue("unit", _Inspection, "CurvedUnit");
                p.Property.Look = new PropertyUnitLook();
                p.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
                p = this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Estimated radius", _Inspection, "EstimRadius", RADIUS_HELP);
                p.Property.AddValue("unit", _Inspection, "RadiusUnit");
                p.Property.Look = new PropertyUnitLook();
                p.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Number of posts", _Inspection, "Posts", POST_HELP);
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Number of terminals", _Inspection, "Terminals", TERMINAL_HELP);
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Reflectors needed", _Inspection, "Reflectors", REFLECTOR_HELP);
                // The true and false values of ReplaceAttenuator are shown as Yes and No.
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Replace Attenuator", _Inspection, "ReplaceAttenuator", ATTENUATOR_HELP).Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Type of end anchor needed", _Inspection, "Anchor", ANCHOR_HELP);
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Type of traffic control needed during repair", _Inspection, "TrafficCtl", TRAFFICCTL_HELP);

                pe = this._SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Crash Information");
                // Crash Date has no "Date" tag; an out-of-range value is caught only at save time
                // by the accident-date test in Insp_EditCheck.
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Crash Date", _Inspection, "AccidentDate", ACCIDENTDATE_HELP);
                this._SmartPropertyGrid.AppendProperty(pe, _Inspection.ID, "Police Report Number", _Inspection, "PoliceRptNum", POLICE_HELP);
            }
            else
            {
                this._SmartPropertyGrid.AppendRootCategory(0, "Inspection Not Found");
            }

            // Only the height is set here, and the comment pane is taller than in Populate_Maint
            // to fit the long condition help text.
            this.Height = 590;

            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.CommentsHeight = 140;
            this._SmartPropertyGrid.ExpandAllProperties(true);
            this._SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Called only after Insp_EditCheck("Add") passes; it inserts the inspection under a newly
        /// generated ID and then flags the guardrail as updated.
        /// </summary>
        void SaveNewInspection()
        {
            using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                try
                {
                    // The new ID comes from the shared connection provider for the
                    // GRAIL_Inspection ID column rather than from the object's own ID.
                    int id = CoreUtils.GenerateNewID(DAL.OMDAL.ConnectionProvider, "GRAIL_Inspection", "ID");
                    // GrailPriority is always written as 0 and IsNew as 1; every other column
                    // takes the matching value the grid wrote into _Inspection.
                    Inline.ExecuteNonQuery(cn, "INSERT INTO GRAIL_Inspection (ID, GrailID, InspectDate, Inspectors, Condition, GrailPriority, BeamLength,\r\n                     FlatUnit, CurvedBeamLength, CurvedUnit, EstimRadius, RadiusUnit, Posts, Terminals, Reflectors, ReplaceAttenuator, Anchor, TrafficControl, AccidentDate, \r\n                     PoliceRptNum, Memo, IsNew)\r\n                   VALUES (@ID, @GrailID, @InspectDate, @Inspectors, @Condition, @GrailPriority, @BeamLength, @FlatUnit, @CurvedBeamLength, @CurvedUnit, @EstimRadius,\r\n                   @RadiusUnit, @Posts, @Terminals, @Reflectors, @ReplaceAttenuator, @Anchor, @TrafficCtl, @AccidentDate, @PoliceRptNum, @Memo, 1)",
                        "@ID", id,
                        "@GrailID", _Guardrail.ID,
                        "@InspectDate", _Inspection.InspectDate,
                        "@Inspectors", _Inspection.Inspectors,
                        "@Condition", _Inspection.Condition,
                        "@GrailPriority", 0,
                        "@BeamLength", _Inspection.BeamLength,
                        "@FlatUnit", _Inspection.FlatUnit,
                        "@CurvedBeamLength", _Inspection.CurvedBeamLength,
                        "@CurvedUnit", _Inspection.CurvedUnit,
                        "@EstimRadius", _Inspection.EstimRadius,
                        "@RadiusUnit", _Inspection.RadiusUnit,
                        "@Posts", _Inspection.Posts,
                        "@Terminals", _Inspection.Terminals,
                        "@Reflectors", _Inspection.Reflectors,
                        "@ReplaceAttenuator", _Inspection.ReplaceAttenuator,
                        "@Anchor", _Inspection.Anchor,
                        "@TrafficCtl", _Inspection.TrafficCtl,
                        "@AccidentDate", _Inspection.AccidentDate,
                        "@PoliceRptNum", _Inspection.PoliceRptNum,
                        "@Memo", _Inspection.Memo);

                    // Marks the parent guardrail row as changed once the inspection is inserted.
                    Inline.ExecuteNonQuery(cn, "UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID",
                       "@GrailID", _Guardrail.ID);

                    cn.Close();
                }
                catch (Exception ex)
                {
                    throw new GuardrailOMException("Failed saving Guardrail inspection to the database.", ex);
                }
            }
            // Reached only when both statements succeed; a failure is wrapped and rethrown, so the
            // dialog stays open and the Save handler shows the error.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Validates the inspection date, the condition and the accident date in that order, then
        /// checks for another inspection of this guardrail on the same date; the first failure
        /// shows its message and returns false.
        /// </summary>
        bool Insp_EditCheck(string source)
        {
            try
            {
                if (!_Inspection.InspectDate.IsValidSmallDateTime())
                {
                    MessageBox.Show(this, "Please select a valid inspection date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // As in Maint_EditCheck, the unset condition is recognised by its enum name.
                if (_Inspection.Condition.ToString() == "NotRated")
                {
                    MessageBox.Show(this, CHOOSE_COND, "Choose a Condition", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Accident date is checked here because its grid row is not range-checked while it
                // is being edited.
                if (!_Inspection.AccidentDate.IsValidSmallDateTime())
                {
                    MessageBox.Show(this, "Please select a valid accident date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    cn.Open();
                    int dateExists = -99;

                    // If source is neither "Add" nor "Edit", dateExists stays -99 and the not-zero
                    // test below treats that as an existing date, so the check fails.
                    if (source == "Add")
                    {
                        object value = Inline.GetScalar(cn, "Select Count(*) as rowcnt from GRAIL_Inspection Where GrailID=@grailID and InspectDate=@date",
                            "@grailID", _Guardrail.ID, "@date", _Inspection.InspectDate);
                        dateExists = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
                    }
                    else if (source == "Edit")
                    {
                        object value = Inline.GetScalar(cn, "Select Count(*) as rowcnt from GRAIL_Inspection Where GrailID=@grailID and InspectDate=@date and ID<>@ID",
                            "@grailID", _Guardrail.ID, "@date", _Inspection.InspectDate, "@ID", _Inspection.ID);
                        dateExists = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
                    }
                    cn.Close();

                    // Any non-zero count blocks the save; the "Edit" query has already left this
                    // record's own row out of the count.
                    if (dateExists != 0)
                    {
                        MessageBox.Show(this, DATE_EXISTS, "Inspection Exists with this Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new GuardrailOMException("Failed preparing to save Guardrail inspection to the database.", ex);
            }

            return true;
        }

        /// <summary>
        /// Builds unbound rows whose values live only in the grid, each keyed by a WorkOrderFields
        /// id that SaveNewWorkOrder uses to read it back.
        /// </summary>
        void PopulateWorkOrder_New()
        {
            this.Text = "Add Work Order";

            // Managed properties hold their own value, type and default, so nothing is written to
            // a WorkOrder object until SaveNewWorkOrder builds the database rows.
            PropertyEnumerator pe = _SmartPropertyGrid.AppendRootCategory((int)WorkOrderFields.WorkOrderInformation, "Work Order Information");
            PropertyEnumerator p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.UserWorkOrderID, "Work Order ID", typeof(string), string.Empty, "");
            p.Property.BackColor = _RequiredFldColor;
            
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.EnteredDate, "Entered Date", typeof(DateTime), DateTime.Today, "");
            p.Property.BackColor = _RequiredFldColor;

            // Activity defaults to the lookup entry with ID 0, which SaveNewWorkOrder rejects,
            // forcing a real choice.
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.Activity, "Activity", typeof(ActivityLookupValue), Lookups.ActivityLookup.GetByID(0), "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.ActivityLookup.ToArray()));
            p.Property.BackColor = _RequiredFldColor;

            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.Status, "Status", typeof(StatusWorkOrder), StatusWorkOrder.Open, "");

            // Completed Date starts hidden because the default status is Open; PropertyChanged
            // shows it once Status becomes Complete.
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.CompletedDate, "Completed Date", typeof(DateTime), DateTime.Today, "");
            p.Property.BackColor = _RequiredFldColor;
            _SmartPropertyGrid.ShowProperty(p, false);
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.Priority, "Priority", typeof(PriorityWorkOrder), PriorityWorkOrder.Low, "");
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.AssignedTo, "Assigned To", typeof(string), string.Empty, "");
            // Assigned To and Authorized By are limited to 50 characters and Short Desc. to 100.
            p.Property.Value.Validator = new PropertyValidatorStringLength(50);
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.AuthorizedBy, "Authorized By", typeof(string), string.Empty, "");
            p.Property.Value.Validator = new PropertyValidatorStringLength(50);
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.ShortDesc, "Short Desc.", typeof(string), string.Empty, "");
            p.Property.BackColor = _RequiredFldColor;
            p.Property.Value.Validator = new PropertyValidatorStringLength(100);

            // Work Details and Worker Comments are edited through TextBoxEditor, attached as a
            // UITypeEditor attribute.
            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.WorkDetails, "Work Details", typeof(string), string.Empty, "",
                new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            p = _SmartPropertyGrid.AppendManagedProperty(pe, (int)WorkOrderFields.Comments, "Worker Comments", typeof(string), string.Empty, "",
                new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Binds the grid to the given work order after BeginEdit, so Save commits with EndEdit and
        /// Cancel reverts with CancelEdit.
        /// </summary>
        void PopulateWorkOrder_Existing(WorkOrder workOrder)
        {
            this.Text = "Edit Work Order";

            // _WorkOrder must be set here because the Save, Cancel and Status handlers all act on
            // it rather than on the parameter.
            _WorkOrder = workOrder;
            _WorkOrder.BeginEdit();

            if (workOrder != null)
            {
                PropertyEnumerator pe = _SmartPropertyGrid.AppendRootCategory(workOrder.ID, "Work Order Information");
                PropertyEnumerator p = _SmartPropertyGrid.AppendProperty(pe, (int)WorkOrderFields.UserWorkOrderID, "Work Order ID", workOrder, "UserWorkOrderID", "");
                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Entered Date", workOrder, "DateEntered", "");
                p.Property.BackColor = _RequiredFldColor;

                p = _SmartPropertyGrid.AppendProperty(pe, (int)WorkOrderFields.Activity, "Activity", workOrder, "Activity", "",
                    new PropertyValueDisplayedAsAttribute(false, Lookups.ActivityLookup.ToArray()));
                p.Property.BackColor = _RequiredFldColor;

                p = _SmartPropertyGrid.AppendProperty(pe, (int)WorkOrderFields.Status, "Status", workOrder, "Status", "");

                p = _SmartPropertyGrid.AppendProperty(pe, (int)WorkOrderFields.CompletedDate, "Completed Date", workOrder, "DateCompleted", "");
                p.Property.BackColor = _RequiredFldColor;
                // Matches the Status handling in PropertyChanged: the completed date is visible
                // only while the order is Complete.
                if (workOrder.Status != StatusWorkOrder.Complete)
                {
                    _SmartPropertyGrid.ShowProperty(p, false);
                }

                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Priority", workOrder, "Priority", "");
                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Assigned To", workOrder, "AssignedTo", "");
                p.Property.Value.Validator = new PropertyValidatorStringLength(50);
                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Authorized By", workOrder, "AuthorizedBy", "");
                p.Property.Value.Validator = new PropertyValidatorStringLength(50);
                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Short Desc.", workOrder, "DescriptionShort", "");
                p.Property.BackColor = _RequiredFldColor;
                p.Property.Value.Validator = new PropertyValidatorStringLength(100);

                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Work Details", workOrder, "Description", "");
                p.Property.Look = new PropertyMultilineEditLook();
                p.Property.HeightMultiplier = 3;

                p = _SmartPropertyGrid.AppendProperty(pe, workOrder.ID, "Worker Comments", workOrder, "Comments", "");
                p.Property.Look = new PropertyMultilineEditLook();
                p.Property.HeightMultiplier = 3;
            }
            else
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Work Order Not Found");
            }

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Reads and validates the managed grid values, inserts the work order and its guardrail
        /// link in one transaction, then reloads the saved record into _WorkOrder; any failed check
        /// shows a message and returns with the dialog still open.
        /// </summary>
        void SaveNewWorkOrder()
        {
            string userWorkOrderID;
            string shortDescription;
            ActivityLookupValue actVal;
            // The work order ID, activity and short description are required and each missing row
            // gets its own message; the remaining rows are read without a null test.
            PropertyEnumerator pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.UserWorkOrderID);
            if (pe != null)
            {
                userWorkOrderID = (string)pe.Property.Value.GetValue();
                // The default value is string.Empty, so an untouched row fails here with the
                // prompt to enter an ID.
                if (userWorkOrderID.Length == 0)
                {
                    MessageBox.Show(this, "Please enter a work order ID.", "Enter Work Order ID", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "ID not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Entered Date is validated before the other required fields, so an invalid date is
            // reported first.
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.EnteredDate);
            DateTime enteredDate = (DateTime)pe.Property.Value.GetValue();
            if (!enteredDate.IsValidSmallDateTime())
            {
                MessageBox.Show(this, "Please select a valid entered date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Activity);
            if (pe != null)
            {
                // ID 0 is the default entry set in PopulateWorkOrder_New and counts as no activity
                // chosen.
                actVal = (ActivityLookupValue)pe.Property.Value.GetValue();
                if (actVal.ID == 0)
                {
                    MessageBox.Show(this, "Please choose an activity.", "Choose Activity", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "Activity not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.ShortDesc);
            if (pe != null)
            {
                shortDescription = (string)pe.Property.Value.GetValue();
                if (shortDescription.Length == 0)
                {
                    MessageBox.Show(this, "Please enter a short description.", "Enter Short Description", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "Short description not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // These optional rows are read as the grid holds them; empty strings are saved as they
            // are.
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AssignedTo);
            string assignedTo = (string)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AuthorizedBy);
            string workAuthBy = (string)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Comments);
            string comments = (string)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.WorkDetails);
            string description = (string)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Priority);
            PriorityWorkOrder priWO = (PriorityWorkOrder)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Status);
            StatusWorkOrder statWO = (StatusWorkOrder)pe.Property.Value.GetValue();
            pe = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate);
            DateTime completeDate = (DateTime)pe.Property.Value.GetValue();
            // The completed date is read even while its row is hidden; an invalid value blocks
            // saving only for Complete and is otherwise replaced by today, and a valid hidden
            // value such as the default today is saved unchanged.
            if (!completeDate.IsValidSmallDateTime())
            {
                if (statWO == StatusWorkOrder.Complete)
                {
                    MessageBox.Show(this, "Please select a valid completed date.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                else
                {
                    completeDate = DateTime.Today;
                }
            }

            // Assigned inside the try; if any statement fails the catch rethrows, so the code
            // after the using block only runs with a value from the insert.
            long newWorkOrderID;
            using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                using(var transaction = cn.BeginTransaction())
                {
                    try
                    {
                        // The insert and SQLite's last_insert_rowid() run as one batch, returning
                        // the new row's ID; dates are sent as yyyy-MM-dd text, and the cast
                        // expects the scalar to be a boxed 64-bit integer.
                        newWorkOrderID = (long)Inline.GetScalar(transaction, "INSERT INTO GRAIL_WorkOrder (Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID)\r\n                           VALUES(@Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID);\r\n                       SELECT last_insert_rowid() AS [ID]",
                            "@Status", statWO, "@Priority", priWO, "@EnteredDate", string.Format("{0:yyyy-MM-dd}", enteredDate), "@ComplDate", string.Format("{0:yyyy-MM-dd}", completeDate), "@ShortDesc", shortDescription, "@Description", description,
                            "@WorkAuthBy", workAuthBy, "@AssignedTo", assignedTo, "@WorkerComments", comments, "@UserWorkOrderID", userWorkOrderID);
                        // Links the new work order to this guardrail with the chosen activity ID;
                        // it must run after the first insert because it needs newWorkOrderID.
                        Inline.ExecuteNonQuery(transaction, "INSERT INTO GRAIL_WOGrail (WOItemID, GrailID, Activity)  VALUES (@ID, @GrailID, @Activity)", "@ID", newWorkOrderID, "@GrailID", _Guardrail.ID,
                            "@Activity", actVal.ID);
                        // Flags the guardrail as changed in the same transaction, so the link and
                        // the flag are committed together with the work order.
                        Inline.ExecuteNonQuery(transaction, "UPDATE GRAIL SET IsUpdated=1 WHERE GRAIL.ID = @GrailID",
                            "@GrailID", _Guardrail.ID);
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back undoes any of the three statements that already ran, so no
                        // partial work order is left; the wrapped exception is shown by the Save
                        // handler.
                        transaction.Rollback();
                        throw new GuardrailOMException("Error saving work order.", ex);
                    }
                }
                cn.Close();
            }

            // A non-positive ID leaves the dialog open with an error message and _WorkOrder
            // unchanged.
            if (newWorkOrderID > 0)
            {
                int newID;
                // An ID above int.MaxValue makes TryParse fail and leaves newID at 0, which is
                // then passed to GetWorkOrder.
                int.TryParse(newWorkOrderID.ToString(), out newID);
                // Reloading the stored record gives callers, through the WorkOrder property, the
                // saved work order together with its guardrail.
                _WorkOrder = WorkOrder.GetWorkOrder(newID, _Guardrail.ID);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, "Work Order not saved", "Work Order Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Feedback and Help messages
        /// <summary>
        /// Message and grid help texts; the help strings appear in the grid's comments pane for the
        /// selected row, and GFP_HELP describes the Condition choices.
        /// </summary>
        const string DATE_EXISTS = "Date already exists; choose another.";
        const string CHOOSE_COND = "Choose a condition for the guardrail.  It was left Not Rated.";
        const string INSP_PEOPLE_HELP = "Person or people doing the inspection";
        const string DATE_HELP = "Date inspection took place";
        const string GFP_HELP = "Replace Critical - Guardrail or end treatment damage is so severe that it no longer functions as designed or has become a hazard to the traveling public\r\n\nReplace Moderate - Guardrail or end treatment is obviously damaged but will still perform as designed for most traffic conditions\r\n\nSatisfactory - Guardrail or end treatment damage is non-existent or minor and though in some cases not aesthetically pleasing, it will still perform its intended function\r\n\nSystem Change - Guardrail not meeting a current standard to be replaced\r\nMaintain - Any type of guardrail maintenance";
        const string INSP_MEMO_HELP = "Any additional detail pertaining to the inspection";
        const string BEAMLENGTH_HELP = "Length of straight beam needed to replace existing beam";
        const string CURVEDLENGTH_HELP = "Length of curved beam needed to replace existing beam";
        const string RADIUS_HELP = "Filled when curved beam needs to be replaced.  It is an estimate of the amount of curve needed.";
        const string POST_HELP = "A count of posts which need to be replaced";
        const string TERMINAL_HELP = "A count of end terminals which need to be replaced";
        const string REFLECTOR_HELP = "A count of reflectors which need to be replaced";
        const string ATTENUATOR_HELP = "Yes if attenuator needs to be replaced";
        const string ANCHOR_HELP = "A place to note anchorage detail for cases where guardrail connects to bridge barrier railing or fillerwalls";
        const string TRAFFICCTL_HELP = "A place to note any specifics regarding traffic control to ensure safety of motorists and workers during time of guardrail repair";
        const string ACCIDENTDATE_HELP = "Date crash took place";
        const string POLICE_HELP = "Police report number pertaining to the crash which damaged guardrail";
        const string CHOOSE_WORK = "Choose a work type for the guardrail maintenance.  It is not defined.";
        const string MNT_PEOPLE_HELP = "Person or people doing the maintenance";
        const string MNT_DATE_HELP = "Date maintenance took place";
        const string MNT_TYPE_HELP = "Type of maintenance needed";
        const string MNT_REASON_HELP = "Reason for maintenance";
        const string MNT_AUTH_HELP = "Authorization source of the maintenance";
        const string MNT_MEMO_HELP = "Any additional detail pertaining to the maintenance";

        /// <summary>
        /// Negative ids used for the managed and bound work order rows so FindProperty and the
        /// PropertyChanged switch can locate each one; every value is distinct.
        /// </summary>
        enum WorkOrderFields
        {
            WorkOrderInformation = -1,
            EnteredDate = -2,
            Status = -3,
            Priority = -4,
            AssignedTo = -5,
            AuthorizedBy = -6,
            CompletedDate = -7,
            ShortDesc = -8,
            WorkDetails = -9,
            Comments = -10,
            Activity = -11,
            UserWorkOrderID = -12
        }
        #endregion
    }
}

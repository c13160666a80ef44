/*
 * Runs one modal dialog that adds or edits a culvert's rating, maintenance record or work order,
 * or edits its scheduled maintenance, with every field shown as a row in a property grid. The mode
 * chosen at construction picks which Populate method lays out the grid. Edit modes bind rows to a
 * loaded business object after BeginEdit, while add modes keep their values in grid-managed rows.
 * Save validates the rows for the current mode, then either ends the edit or reads the rows back
 * and inserts them in a database transaction that also flags the culvert as updated. Cancel
 * reverts bound edits, and the grid's change handler keeps dates in range, recomputes the culvert
 * rating from its element ratings and shows or hides dependent rows.
 */
using System;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Extensions.PCL;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// Row ids in the grid are the negative values of the private field enums at the bottom of the
    /// class. Every handler uses _FormType to decide which enum a given id belongs to, because the
    /// enums reuse the same numbers: −2 is the maintenance date, the rating date, the work order
    /// entered date and the scheduled culvert type.
    /// </summary>
    internal class ActivityForm : RSLDCBaseForm
    {
        #region Private Members
        /// <summary>
        /// Loaded and put into edit mode only by PopulateRatingDataExisting. The cancel and save
        /// handlers touch it only in EditRating mode, so it stays null in the other modes.
        /// </summary>
        private Rating _Rating;
        /// <summary>
        /// Loaded and put into edit mode only by PopulateMaintenanceDataExisting, and used by the
        /// cancel and save handlers only in EditMaintenance mode.
        /// </summary>
        private Maintenance _Maintenance;
        /// <summary>
        /// Set in EditWorkOrder mode to the object passed in. After a successful AddWorkOrder save
        /// it is set to the record reloaded from the database, so the caller can read the result
        /// through the WorkOrder property.
        /// </summary>
        private WorkOrder _WorkOrder;
        /// <summary>
        /// Fixed at construction. Every event handler switches on it, and a mode that a switch does
        /// not list falls through without action.
        /// </summary>
        private ActivityFormLoad _FormType;
        /// <summary>
        /// Written only by SaveNewMaintenance after its date fallback, so it holds the date
        /// actually stored rather than the one typed.
        /// </summary>
        private DateTime _ActivityDate;
        private string _Crew;
        /// <summary>
        /// Supplies the ID used as the foreign key in every insert. It also owns the
        /// scheduledMaintenance object that the scheduled-maintenance rows are bound to.
        /// </summary>
        private VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert _Culvert;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds every field of the dialog. A row is found again by the integer id it was given
        /// when it was appended.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.TableLayoutPanel _RooTableLayoutPanel;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Builds the grid only for the add modes and for scheduled maintenance. For EditRating,
        /// EditMaintenance and EditWorkOrder it leaves the grid empty, so the chained overloads can
        /// fill it from the loaded record.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            // Must come first, because the grid and buttons are created there and the lines below
            // dereference them.
            InitializeComponent();

            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            //The property grid is always editable with comments.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            // Both fields are set before the switch because PopulateScheduledMaintenance and the
            // later handlers read them.
            _Culvert = culvert;
            _FormType = eFormType;

            // Any mode not listed here, including the three edit modes, builds nothing at this
            // point.
            switch (eFormType)
            {
                case ActivityFormLoad.AddRating:
                    PopulateRatingDataNew();
                    break;
                case ActivityFormLoad.AddMaintenance:
                    PopulateMaintenanceDataNew();
                    break;
                case ActivityFormLoad.AddWorkOrder:
                    PopulateWorkOrderDataNew();
                    break;
                case ActivityFormLoad.EditScheduledMaintenance:
                    PopulateScheduledMaintenance();
                    break;
            }

        }

        /// <summary>
        /// Edits an existing rating or maintenance record by its id. The culvert is cast to
        /// CulvertLocation to get its ID, so a culvert of another runtime type throws
        /// InvalidCastException here. Any other mode passed to this overload gets only the base
        /// constructor's layout.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, int id)
            : this(eFormType, culvert)
        {
            switch (eFormType)
            {
                case ActivityFormLoad.EditRating:
                    PopulateRatingDataExisting(((CulvertLocation)culvert).ID, id);
                    break;
                case ActivityFormLoad.EditMaintenance:
                    PopulateMaintenanceDataExisting(((CulvertLocation)culvert).ID, id);
                    break;
            }
        }

        /// <summary>
        /// Prefills a new rating with the given date and sets the culvert, channel and waterway
        /// ratings to Fair in place of the None defaults from PopulateRatingDataNew. The element
        /// ratings stay at zero. In any mode other than AddRating, only the base layout is built.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, string crew, DateTime activityDate)
            : this(eFormType, culvert)
        {
            if (eFormType == ActivityFormLoad.AddRating)
            {
                _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.Date)).Property.Value.SetValue(activityDate);
                _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.CulvertRating)).Property.Value.SetValue(CulvertChannelWaterwayRatings.Fair);
                _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.ChannelRating)).Property.Value.SetValue(CulvertChannelWaterwayRatings.Fair);
                _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.WaterwayRating)).Property.Value.SetValue(CulvertChannelWaterwayRatings.Fair);
            }
        }

        /// <summary>
        /// In AddMaintenance mode, prefills a maintenance entry from a work order: its completed
        /// date, its activity and a three-line memo. In EditWorkOrder mode, loads the given work
        /// order into bound rows.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, WorkOrder workOrder)
            : this(eFormType, culvert)
        {
            switch (eFormType)
            {
                case ActivityFormLoad.AddMaintenance:
                    {
                        PropertyEnumerator propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Date));
                        // The date row is a DateTime row, so the work order's completed date is
                        // copied unchanged, including any value the range check in the change
                        // handler would reject.
                        propEnum.Property.Value.SetValue(workOrder.DateCompleted);
                        propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Activity));
                        propEnum.Property.Value.SetValue(workOrder.Activity);
                        propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Memo));
                        // For example, a user work order ID of 17, a short description of "Clear
                        // inlet" and an assignee of "Crew A" give the lines "Work Order: 17",
                        // "Description: Clear inlet" and "Assigned To: Crew A". The taller
                        // multiline look set below keeps all three lines visible.
                        propEnum.Property.Value.SetValue("Work Order: " + workOrder.UserWorkOrderID.ToString() + Environment.NewLine + "Description: " + workOrder.DescriptionShort + Environment.NewLine + "Assigned To: " + workOrder.AssignedTo);
                        propEnum.Property.Look = new PropertyMultilineEditLook();
                        propEnum.Property.HeightMultiplier = 3;

                        break;
                    }
                case ActivityFormLoad.EditWorkOrder:
                    PopulateWorkOrderDataExisting(workOrder);
                    break;
            }
        }

        /// <summary>
        /// Preselects the activity in a new maintenance entry. The other rows keep the defaults
        /// from PopulateMaintenanceDataNew.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, ActivityLookupValue activity)
            : this(eFormType, culvert)
        {
            if (eFormType == ActivityFormLoad.AddMaintenance)
            {
                PropertyEnumerator propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Activity));
                propEnum.Property.Value.SetValue(activity);
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Read by the caller after an AddMaintenance save. It reports the stored date, which is
        /// today if the entered year was below 1950.
        /// </summary>
        public DateTime ActivityDate
        {
            get { return _ActivityDate; }
            set
            {
                if (_ActivityDate != value)
                {
                    _ActivityDate = value;
                }
            }
        }

        /// <summary>
        /// In EditWorkOrder mode this is the edited object. After AddWorkOrder it is the freshly
        /// reloaded record, and it stays null if no insert produced an id.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get { return _WorkOrder; }
            set
            {
                if (_WorkOrder != value)
                {
                    _WorkOrder = value;
                }
            }
        }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// Edit modes call CancelEdit to undo what the bound rows changed since BeginEdit.
        /// Scheduled-maintenance rows are bound without BeginEdit, so the culvert's Undo is used
        /// instead. Add modes keep their values only in the grid, so there is nothing to revert.
        /// Any exception is shown in a message instead of propagating.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.EditRating:
                        _Rating.CancelEdit();
                        break;
                    case ActivityFormLoad.EditMaintenance:
                        _Maintenance.CancelEdit();
                        break;
                    case ActivityFormLoad.EditWorkOrder:
                        _WorkOrder.CancelEdit();
                        break;
                    case ActivityFormLoad.EditScheduledMaintenance:
                        _Culvert.Undo();
                        break;
                }

                Close();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Each branch validates first and returns with the dialog still open when validation
        /// fails. Edit branches commit the bound object and close here. Add branches hand over to a
        /// SaveNew method that closes the dialog itself after its transaction commits. An exception
        /// from any branch, including the wrapped database errors the SaveNew methods throw, is
        /// shown to the user and leaves the dialog open, because the Save button has no
        /// DialogResult of its own.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.EditRating:
                        {
                            if (!ValidateRatingData())
                                return;

                            //--- Rating Elements section in Memo might have changed
                            _Rating.Memo = BuildRatingMemo(_Rating.Memo);
                            _Rating.EndEdit();

                            Close();
                            break;
                        }
                    case ActivityFormLoad.AddRating:
                        {
                            if (!ValidateRatingData())
                                return;

                            SaveNewRating();
                            break;
                        }
                    case ActivityFormLoad.EditMaintenance:
                        {
                            if (!ValidateMaintenanceData())
                                return;

                            _Maintenance.EndEdit();

                            Close();
                            break;
                        }
                    case ActivityFormLoad.AddMaintenance:
                        {
                            if (!ValidateMaintenanceData())
                                return;

                            SaveNewMaintenance();
                            break;
                        }
                    case ActivityFormLoad.EditScheduledMaintenance:
                        {
                            if (!ValidateScheduledMaintenanceData())
                                return;

                            // Persists the scheduled-maintenance values that the bound rows wrote
                            // straight into the culvert object.
                            _Culvert.Save();
                            Close();
                            break;
                        }
                    case ActivityFormLoad.EditWorkOrder:
                        {
                            DateTime dateCompleted;

                            // A completed date is replaced with today before validation if its
                            // year is below 1900, such as an unset DateTime with year 1, or if it
                            // does not parse back from its own text. This way a work order that
                            // was never completed still saves a usable date.
                            if (!DateTime.TryParse(_WorkOrder.DateCompleted.ToString(), out dateCompleted) || _WorkOrder.DateCompleted.Year < 1900)
                                _WorkOrder.DateCompleted = DateTime.Today;

                            if (!ValidateWorkOrderData())
                                return;

                            _WorkOrder.EndEdit();

                            // OK tells the caller the work order changed. The add path sets the
                            // same result in SaveNewWorkOrder.
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                            Close();
                            break;
                        }
                    case ActivityFormLoad.AddWorkOrder:
                        {
                            if (!ValidateWorkOrderData())
                                return;

                            SaveNewWorkOrder();
                            break;
                        }

                }
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The changed row's id only has meaning together with _FormType, since every mode's enum
        /// reuses the same small negative numbers. Exceptions, such as a failed cast of an
        /// unexpected value, are shown to the user rather than raised.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            int enumValue;

            try
            {
                enumValue = e.PropertyEnum.Property.Id;

                switch (_FormType)
                {
                    case ActivityFormLoad.AddRating:
                    case ActivityFormLoad.EditRating:
                        if (enumValue == Convert.ToInt32(RatingFields.Date))
                        {
                            // A date outside the fixed window, whose lower end is the start of
                            // 1900, is reported and replaced with today. The same check is
                            // repeated below for maintenance dates and for both work order dates.
                            DateTime dateCulvertDataSaved = Convert.ToDateTime(e.PropertyEnum.Property.Value.GetValue());

                            // check if the date is too large or too small
                            DateTime maxDate = new DateTime(2079, 06, 06);
                            DateTime minDate = new DateTime(1900, 01, 01);

                            if (dateCulvertDataSaved > maxDate || dateCulvertDataSaved < minDate)
                            {
                                // if so, let the user know
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // and set the date associated with the User Culvert Data to today's date
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);       
                            }
                        }

                        //if the rating items changed update the culvert rating
                        if (enumValue <= Convert.ToInt32(RatingFields.StructuralDeterioration) && enumValue >= Convert.ToInt32(RatingFields.Abutment))
                        {
                            // Element ids run contiguously from Abutment (−58) to
                            // StructuralDeterioration (−51), so this range test catches all eight
                            // element rows. For example, changing Scour (−56) recomputes the
                            // culvert rating, while changing the date (−2) does not.
                            UpdateCulvertRating();
                        }
                        break;
                    case ActivityFormLoad.AddMaintenance:
                    case ActivityFormLoad.EditMaintenance:
                        if (enumValue == Convert.ToInt32(MaintenanceFields.Date))
                        {
                            DateTime dateCulvertDataSaved = Convert.ToDateTime(e.PropertyEnum.Property.Value.GetValue());

                            // check if the date is too large or too small
                            DateTime maxDate = new DateTime(2079, 06, 06);
                            DateTime minDate = new DateTime(1900, 01, 01);

                            if (dateCulvertDataSaved > maxDate || dateCulvertDataSaved < minDate)
                            {
                                // if so, let the user know
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // and set the date associated with the User Culvert Data to today's date
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);  
                            }    
                        } 
                        break;
                    case ActivityFormLoad.EditWorkOrder:
                    case ActivityFormLoad.AddWorkOrder:
                        // The entered date and the completed date both go through the same range
                        // check, because either one can be typed freely.
                        if (enumValue == Convert.ToInt32(WorkOrderFields.CompletedDate) ||
                            enumValue == Convert.ToInt32(WorkOrderFields.EnteredDate))
                        {
                            DateTime dateCulvertDataSaved = Convert.ToDateTime(e.PropertyEnum.Property.Value.GetValue());

                            // check if the date is too large or too small
                            DateTime maxDate = new DateTime(2079, 06, 06);
                            DateTime minDate = new DateTime(1900, 01, 01);

                            if (dateCulvertDataSaved > maxDate || dateCulvertDataSaved < minDate)
                            {
                                // if so, let the user know
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // and set the date associated with the User Culvert Data to today's date
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);  
                            }    
                        }  

                        // if we are changing the culvert status
                        if (enumValue == Convert.ToInt32(WorkOrderFields.Status))
                        {
                            // if the new value is "Completed"
                            StatusWorkOrder wostatus = (StatusWorkOrder)e.PropertyEnum.Property.Value.GetValue();
                            // Choosing Completed stamps the completed date with today and shows
                            // the row, while any other status only hides it. The hidden row keeps
                            // its value, and SaveNewWorkOrder still reads it and stores it as
                            // ComplDate.
                            if (wostatus == StatusWorkOrder.Completed)
                            {
                                // search for the completed date property
                                PropertyEnumerator foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.CompletedDate));
                                // and set the value of it to "Today's Date"
                                foundPropEnum.Property.Value.SetValue(DateTime.Today);
                                // plus make it visible
                                _SmartPropertyGrid.ShowProperty(foundPropEnum, true);
                            }
                            // if the value is something else
                            else
                            {
                                // search for the completed date property
                                PropertyEnumerator foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.CompletedDate));
                                // and make it invisible
                                _SmartPropertyGrid.ShowProperty(foundPropEnum, false);
                            }
                        }

                        break;

                    case ActivityFormLoad.EditScheduledMaintenance:
                        if (enumValue == Convert.ToInt32(ScheduledMaintenanceFields.ResetCulvertType))
                        {
                            // The checkbox value decides whether its child Culvert Type row is
                            // shown and expanded. Checking it reveals the child without touching
                            // the type. Clearing it also writes the Unknown lookup entry into the
                            // bound culvert type.
                            bool showContent = (bool)e.PropertyEnum.Property.Value.GetValue();
                            PropertyEnumerator foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(ScheduledMaintenanceFields.CulvertType));
                            //When the reset flag is cleared, set the culvert type back to unknown
                            if (!showContent)
                            {
                                foundPropEnum.Property.Value.SetValue(((CulvertTypeLookup)Lookups.CulvertTypeLookup).GetByID((int)CulvertTypeLookupResetToValues.Unknown));
                            }

                            _SmartPropertyGrid.ShowProperty(foundPropEnum, showContent);
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, showContent);


                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Only the ApplyActivity link acts here. After validation and a Yes to the confirmation,
        /// the dialog closes with DialogResult.Yes, which differs from Save's OK, so the caller can
        /// tell that the scheduled activity is to be applied. The culvert object is not saved here,
        /// so its changes, including any material copied below, stay in memory for the caller.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // if we are specifically clicking the applyActivity link 
                if (e.PropertyEnum.Property.Id == Convert.ToInt32(ScheduledMaintenanceFields.ApplyActivity))
                {
                    // if the user passes validation...
                    if (!ValidateScheduledMaintenanceData()) return;

                    // Declining this prompt leaves the dialog open with the scheduled values still
                    // edited in memory.
                    if (MessageBox.Show("Apply Scheduled Maintenance/Inspection Activity to Maintenance/Inspection Activity History?", "Apply Scheduled Maintenance",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {


                        // Because of the short-circuit, the material prompt appears only when the
                        // scheduled material type is not Unknown. Answering No keeps the culvert's
                        // current material, but the dialog still closes with Yes.
                        if (_Culvert.scheduledMaintenance.MaterialType != MaterialType.Unknown &&
                            MessageBox.Show("Reset the current culvert type to " + SharedUtils.GetDescription(_Culvert.scheduledMaintenance.MaterialType) + "?", "Reset Culvert Material", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            // The type and subtype are copied as a pair so the culvert never ends
                            // up with a subtype from a different material.
                            _Culvert.MaterialType = _Culvert.scheduledMaintenance.MaterialType;
                            _Culvert.MaterialSubtype = _Culvert.scheduledMaintenance.MaterialSubtype;
                        }

                        this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Adds a sub-category (id −99) under the Culvert Rating row, with one rating row per
        /// element from StructuralDeterioration (−51) down to Abutment (−58), eight rows in all.
        /// Each row's starting value is read back from the element block that BuildRatingMemo
        /// writes into the memo, so the two methods must agree on the "Label=N." format.
        /// </summary>
        private void AppendCulvertRatingComponents(PropertyEnumerator propEnum, string memo)
        {
            PropertyEnumerator compEnom = _SmartPropertyGrid.AppendSubCategory(propEnum, -99, "Culvert Rating Elements");

            for (int fieldEnum = Convert.ToInt32(RatingFields.StructuralDeterioration); fieldEnum >= Convert.ToInt32(RatingFields.Abutment); fieldEnum--)
            {
                RatingFields field = (RatingFields)fieldEnum;
                int rating = 0;

                // Takes the text after the first "Label=" up to the next period. For a memo
                // holding "Joint/Seams=4." the split yields "4", so that row starts at 4. An
                // absent label gives 0. Text between "=" and "." that is not a number makes
                // int.Parse throw a FormatException.
                if (memo.Contains(SharedUtils.GetDescription(field) + "="))
                {
                    rating = int.Parse(memo.Split(new string[] { SharedUtils.GetDescription(field) + "=" }, StringSplitOptions.None)[1].Split('.')[0].Trim());
                }

                // Slab and Abutment get a tooltip that names a different rating reference than the
                // other six elements.
                string tooltip = "Assessment based on the 1986 FHWA Culvert Inspection Manual rating tables.";

                if (field == RatingFields.Slab || field == RatingFields.Abutment)
                {
                    tooltip = "Assessment based on the 2017 Ohio Department of Transportation Culvert Management Manual rating tables.";
                }

                // The parsed integer is cast straight to the rating enum, so the row shows exactly
                // the number stored in the memo.
                propEnum = _SmartPropertyGrid.AppendManagedProperty(compEnom, fieldEnum, SharedUtils.GetDescription(field),
                    typeof(CulvertChannelWaterwayRatings), (CulvertChannelWaterwayRatings)rating, tooltip);
            }
        }

        /// <summary>
        /// Returns the user's memo text with any earlier element block removed and a fresh one
        /// appended. Everything after the start marker, trimmed, is treated as the old block, end
        /// marker included, and is removed together with the marker. Repeated saves therefore
        /// replace the block instead of stacking copies.
        /// </summary>
        private string BuildRatingMemo(string enteredMemo)
        {
            // The literal carriage return and line feed must equal the Environment.NewLine used
            // below, as they do on Windows. Otherwise a block written on one save would not be
            // found on the next.
            string searchString = "\r\n--- Rating Elements Start ---";

            if (enteredMemo.Contains(searchString))
            {
                string memoRatingElements = enteredMemo.Split(new string[] { searchString }, StringSplitOptions.None)[1].Trim();

                // Replace removes every occurrence of the old block's text, not only the trailing
                // one.
                enteredMemo = enteredMemo.Replace("\r\n" + memoRatingElements, "");
                enteredMemo = enteredMemo.Replace(searchString, "");
            }

            string newMemo = "";

            // Only elements rated above zero get a line, in order from StructuralDeterioration to
            // Abutment. The start marker goes before the first line and the end marker after the
            // last, and no block is written when no element is rated. For example, the memo "Needs
            // cleaning" with Section Deformation at 2 and Joint/Seams at 3 becomes "Needs
            // cleaning", the start marker, "Section Deformation=2.", "Joint/Seams=3." and the end
            // marker, one per line.
            for (int fieldEnum = Convert.ToInt32(RatingFields.StructuralDeterioration); fieldEnum >= Convert.ToInt32(RatingFields.Abutment); fieldEnum--)
            {
                string line = SharedUtils.GetDescription((RatingFields)fieldEnum);
                // Reads each element row by the element's enum value, the same id
                // AppendCulvertRatingComponents gave it.
                int rating = Convert.ToInt32(_SmartPropertyGrid.FindProperty(fieldEnum).Property.Value.GetValue());

                if (rating > 0)
                {
                    if (newMemo.Length == 0)
                        newMemo += searchString;

                    line += "=" + rating.ToString() + ".";
                    newMemo += Environment.NewLine + line;
                }
            }

            if (newMemo.Length > 0)
            {
                newMemo += Environment.NewLine + "--- Rating Elements End ---";
            }

            return enteredMemo + newMemo;
        }

        /// <summary>
        /// Binds rows to the loaded record by property name. Each MaintenanceFields member's name,
        /// through ToString, is also the name of the Maintenance property it edits, so renaming an
        /// enum member breaks the binding. A missing record leaves only a placeholder category with
        /// id 0 and no field rows.
        /// </summary>
        private void PopulateMaintenanceDataExisting(int culvertID, int maintenanceID)
        {
            Text = "Edit Maintenance";

            _Maintenance = Maintenance.GetMaintenance(culvertID, maintenanceID);

            if (_Maintenance == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Maintenance Not Found");
            }
            else
            {
                // BeginEdit runs before any row is bound, so Cancel's CancelEdit can roll back
                // every change the rows make.
                _Maintenance.BeginEdit();
                PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(_Maintenance.ID, "Maintenance Information");

                if (propEnum != null)
                {
                    //Background colors on the properties denote required fields.
                    _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(MaintenanceFields.Date), "Maintenance Date", _Maintenance, MaintenanceFields.Date.ToString(), "").Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                    _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(MaintenanceFields.Activity), "Activity", _Maintenance, MaintenanceFields.Activity.ToString(), "",
                        new PropertyValueDisplayedAsAttribute(false, ((ActivityLookup)Lookups.ActivityLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                    _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(MaintenanceFields.ActivityType), "Activity Type", _Maintenance, MaintenanceFields.ActivityType.ToString(), "",
                        new PropertyValueDisplayedAsAttribute(false, ((ActivityTypeLookup)Lookups.ActivityTypeLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                    _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(MaintenanceFields.Authorization), "Authorization", _Maintenance, MaintenanceFields.Authorization.ToString(), "",
                        new PropertyValueDisplayedAsAttribute(false, ((WorkAuthorizationLookup)Lookups.WorkAuthorizationLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                    PropertyEnumerator memoEnumerator = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(MaintenanceFields.Memo), "Memo", _Maintenance, MaintenanceFields.Memo.ToString(), "",
                        new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

                    memoEnumerator.Property.Look = new PropertyMultilineEditLook();
                    memoEnumerator.Property.HeightMultiplier = 3;

                    _SmartPropertyGrid.ExpandProperty(propEnum, true);
                }
            }

            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// The rows are grid-managed rather than bound, and ValidateMaintenanceData and
        /// SaveNewMaintenance read them back by id. Each lookup row starts at the entry with ID 0,
        /// which validation treats as not chosen, so the user must pick each one.
        /// </summary>
        private void PopulateMaintenanceDataNew()
        {
            Text = "Add Maintenance";

            PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(-1, "Maintenance Information");

            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(MaintenanceFields.Date), "Date",
                typeof(DateTime), DateTime.Today, "").Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(MaintenanceFields.Activity), "Activity",
                typeof(ActivityLookupValue), ((ActivityLookup)Lookups.ActivityLookup).GetByID(0), "",
                new PropertyValueDisplayedAsAttribute(false, ((ActivityLookup)Lookups.ActivityLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(MaintenanceFields.ActivityType), "Activity Type",
                typeof(ActivityTypeLookupValue), ((ActivityTypeLookup)Lookups.ActivityTypeLookup).GetByID(0), "",
                new PropertyValueDisplayedAsAttribute(false, ((ActivityTypeLookup)Lookups.ActivityTypeLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(MaintenanceFields.Authorization), "Authorization",
                typeof(WorkAuthorizationLookupValue), ((WorkAuthorizationLookup)Lookups.WorkAuthorizationLookup).GetByID(0), "",
                new PropertyValueDisplayedAsAttribute(false, ((WorkAuthorizationLookup)Lookups.WorkAuthorizationLookup).ToArray())).Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            PropertyEnumerator memoEnumerator = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(MaintenanceFields.Memo), "Memo",
                typeof(string), "", "",
                new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            memoEnumerator.Property.Look = new PropertyMultilineEditLook();
            memoEnumerator.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandProperty(propEnum, true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// The standard rating fields are bound to the loaded rating by name. The element rows
        /// under Culvert Rating are grid-managed and seeded from the memo's element block, and
        /// their values reach the record only when Save rebuilds the memo.
        /// </summary>
        private void PopulateRatingDataExisting(int culvertID, int inspectionID)
        {
            Text = "Edit Rating";

            _Rating = Rating.GetRating(culvertID, inspectionID);

            if (_Rating == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Rating Not Found");
            }
            else
            {
                // Begins the edit before binding so the cancel handler can revert the bound
                // fields.
                _Rating.BeginEdit();
                // create the root category
                PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(-1, "Rating Information");
                PropertyEnumerator memoEnumerator;

                _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.Date), "Date",
                    _Rating, RatingFields.Date.ToString(), "Date of culvert rating.").Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;

                PropertyEnumerator ratingEnumerator = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.CulvertRating), "Culvert Rating", _Rating, RatingFields.CulvertRating.ToString(), "Automatic selection based on lowest culvert element rating. Selection is editable.");
                // appends the list of culvert elements to the culvert rating property
                AppendCulvertRatingComponents(ratingEnumerator, (string)_Rating.Memo);
                _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.ChannelRating), "Channel Rating", _Rating, RatingFields.ChannelRating.ToString(), "Assessment of the stream channel which might affect the hydraulic performance of this culvert");
                _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.WaterwayRating), "Waterway Rating", _Rating, RatingFields.WaterwayRating.ToString(), "Assessment of the culvert's ability to handle peak flows (high water marks, watershed changes, and stream channel changes).");
                _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.Inspector), "Inspector", _Rating, RatingFields.Inspector.ToString(), "The name of the person who rated this culvert.");
                memoEnumerator = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(RatingFields.Memo), "Memo", _Rating, RatingFields.Memo.ToString(), "Additional culvert rating information.",
                    new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                memoEnumerator.Property.Look = new PropertyMultilineEditLook();
                memoEnumerator.Property.HeightMultiplier = 3;
            }

            // Expanding every row also opens the element sub-category beneath Culvert Rating.
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Starts with today's date, all three ratings at None and an empty memo, so every element
        /// row starts at 0.
        /// </summary>
        private void PopulateRatingDataNew()
        {
            Text = "Add Rating";

            // create the root category
            PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(-1, "Rating Information");
            PropertyEnumerator memoEnumerator;

            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.Date), "Date",
                typeof(DateTime), DateTime.Today, "Date of culvert rating.").Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // display as a number instead of text
            PropertyEnumerator ratingEnumerator = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.CulvertRating), "Culvert Rating",
                typeof(CulvertChannelWaterwayRatings), CulvertChannelWaterwayRatings.None, "Automatic selection based on lowest culvert element rating. Selection is editable.");
            // appends the list of culvert elements to the culvert rating property
            AppendCulvertRatingComponents(ratingEnumerator, "");

            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.ChannelRating), "Channel Rating",
                typeof(CulvertChannelWaterwayRatings), CulvertChannelWaterwayRatings.None, "Assessment of the stream channel which might affect the hydraulic performance of this culvert");
            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.WaterwayRating), "Waterway Rating",
                typeof(CulvertChannelWaterwayRatings), CulvertChannelWaterwayRatings.None, "Assessment of the culvert's ability to handle peak flows (high water marks, watershed changes, and stream channel changes).");
            _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.Inspector), "Inspector", typeof(string), "",
                "Additional culvert rating information.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            memoEnumerator = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(RatingFields.Memo), "Memo", typeof(string), "",
                "Additional culvert rating information.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            memoEnumerator.Property.Look = new PropertyMultilineEditLook();
            memoEnumerator.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// The Year, Month and Activity rows are bound to the culvert's scheduledMaintenance and
        /// use the culvert's ID as their row id instead of an enum value. For that reason
        /// ValidateScheduledMaintenanceData reads the bound object instead of the grid. The reset
        /// checkbox starts checked when a culvert type is already chosen (ID above 0).
        /// </summary>
        private void PopulateScheduledMaintenance()
        {
            Text = "Edit Scheduled Maintenance/Inspection Activity";
            //Flag to reset the culvert type.  It is checked when a culvert type has already been chosen.
            bool showContentForCulvertTypeTtoUnknown = ((ScheduledMaintenance)_Culvert.scheduledMaintenance).CulvertType.ID > 0;

            //Display the scheduled maintenance information
            PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(_Culvert.ID, "Scheduled Maintenance/Inspection Activity");

            // This hyperlink row is what _SmartPropertyGrid_HyperLinkPropertyClicked reacts to.
            PropertyEnumerator foundPropEnum = _SmartPropertyGrid.AppendHyperLinkProperty(propEnum, Convert.ToInt32(ScheduledMaintenanceFields.ApplyActivity), "Apply Activity...", "");
            foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, _Culvert.ID, "Year", _Culvert.scheduledMaintenance, "Year", "");
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;

            foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, _Culvert.ID, "Month", _Culvert.scheduledMaintenance, "Month", "");

            foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, _Culvert.ID, "Activity", _Culvert.scheduledMaintenance, "Activity", "",
                new PropertyValueDisplayedAsAttribute(false, ((ActivityLookup)Lookups.ActivityLookup).ToArray()));
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;

            PropertyEnumerator resetCulvertTypeEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(ScheduledMaintenanceFields.ResetCulvertType), "Reset Culvert Type?", typeof(bool), showContentForCulvertTypeTtoUnknown, "");

            // Makes the row a checkbox with the displayed values Yes and No. The change handler
            // casts its value to bool.
            resetCulvertTypeEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            resetCulvertTypeEnum.Property.Value.Look =  new PropertyCheckboxLook();
            resetCulvertTypeEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

            // Culvert Type is appended as a child of the checkbox row, so showing and expanding
            // the checkbox row controls whether the type can be seen.
            PropertyEnumerator culvertTypeEnum = _SmartPropertyGrid.AppendProperty(resetCulvertTypeEnum, Convert.ToInt32(ScheduledMaintenanceFields.CulvertType), "Culvert Type", _Culvert.scheduledMaintenance, ScheduledMaintenanceFields.CulvertType.ToString(), "",
                new PropertyValueDisplayedAsAttribute(false, ((CulvertTypeLookup)Lookups.CulvertTypeLookup).ToArray()));
            _SmartPropertyGrid.ShowProperty(culvertTypeEnum, showContentForCulvertTypeTtoUnknown);
           
            
            _SmartPropertyGrid.ExpandProperty(resetCulvertTypeEnum, showContentForCulvertTypeTtoUnknown);
        }

        /// <summary>
        /// Binds to the given work order. Rows whose enum name differs from the WorkOrder property
        /// use a literal name (DateEntered, DateCompleted, DescriptionShort, Description). Only
        /// Work Order ID, Entered Date, Activity, Status, Completed Date and Short Desc. get enum
        /// ids, and those are the rows the validation and change handlers look up. The other rows
        /// use the work order's ID.
        /// </summary>
        private void PopulateWorkOrderDataExisting(WorkOrder workOrder)
        {
            Text = "Edit Work Order";

            _WorkOrder = workOrder;
            _WorkOrder.BeginEdit();

            if (workOrder != null)
            {
                PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(workOrder.ID, "Work Order Information");

                PropertyEnumerator foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.UserWorkOrderID), "Work Order ID", workOrder, WorkOrderFields.UserWorkOrderID.ToString(), "");
                foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.EnteredDate), "Entered Date", workOrder, "DateEntered", "");
                foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.Activity), "Activity", workOrder, WorkOrderFields.Activity.ToString(), "",
                    new PropertyValueDisplayedAsAttribute(false, ((ActivityLookup)Lookups.ActivityLookup).ToArray()));
                foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.Status), "Status", workOrder, WorkOrderFields.Status.ToString(), "");
                //The Completed Date is only shown when the Status is "Completed"
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.CompletedDate), "Completed Date", workOrder, "DateCompleted", "");
                // Follows the change handler's rule: the completed date row is visible only while
                // the status is Completed.
                if (workOrder.Status != StatusWorkOrder.Completed)
                {
                    _SmartPropertyGrid.ShowProperty(foundPropEnum, false);
                }
                _SmartPropertyGrid.AppendProperty(propEnum, workOrder.ID, "Priority", workOrder, WorkOrderFields.Priority.ToString(), "");
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, workOrder.ID, "Assigned To", workOrder, WorkOrderFields.AssignedTo.ToString(), "");
                // The length validators cap Assigned To and Authorized By at 50 characters and
                // Short Desc. at 100.
                foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, workOrder.ID, "Authorized By", workOrder, WorkOrderFields.AuthorizedBy.ToString(), "");
                foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, Convert.ToInt32(WorkOrderFields.ShortDesc), "Short Desc.", workOrder, "DescriptionShort", "");
                foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(100);
                //To clear up the empty space bugt the grid when the empty list of suggested Descriptions, make it a simple textEditor
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, workOrder.ID, "Work Details", workOrder, "Description", "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                foundPropEnum.Property.Look = new PropertyMultilineEditLook();
                foundPropEnum.Property.HeightMultiplier = 3;
                foundPropEnum = _SmartPropertyGrid.AppendProperty(propEnum, workOrder.ID, "Worker Comments", workOrder, WorkOrderFields.Comments.ToString(), "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                foundPropEnum.Property.Look = new PropertyMultilineEditLook();
                foundPropEnum.Property.HeightMultiplier = 3;
            }
            else
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Work Order Not Found");
            }

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Every row here gets its enum id, because SaveNewWorkOrder reads each one back. Status
        /// starts as Active, so the Completed Date row starts hidden while already holding today's
        /// date.
        /// </summary>
        private void PopulateWorkOrderDataNew()
        {
            Text = "Add Work Order";

            // add the work order information subcategory
            PropertyEnumerator propEnum = _SmartPropertyGrid.AppendRootCategory(-1, "Work Order Information");

            PropertyEnumerator foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.UserWorkOrderID), "Work Order ID", typeof(string), "", "");
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.EnteredDate), "Entered Date", typeof(DateTime), DateTime.Today, "");
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.Activity), "Activity", typeof(ActivityLookupValue), ((ActivityLookup)Lookups.ActivityLookup).GetByID(0), "",
                                                                   new PropertyValueDisplayedAsAttribute(false, ((ActivityLookup)Lookups.ActivityLookup).ToArray()));
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.Status), "Status", typeof(StatusWorkOrder), StatusWorkOrder.Active, "");
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.CompletedDate), "Completed Date", typeof(DateTime), DateTime.Today, "");
            _SmartPropertyGrid.ShowProperty(foundPropEnum, false);
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.Priority), "Priority", typeof(PriorityWorkOrder), PriorityWorkOrder.Routine, "");
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.AssignedTo), "Assigned To", typeof(string), "", "");
            foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.AuthorizedBy), "Authorized By", typeof(string), "", "");
            foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.ShortDesc), "Short Desc.", typeof(string), "", "");
            foundPropEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            foundPropEnum.Property.Value.Validator = new PropertyValidatorStringLength(100);
            //To clear up the empty space bugt the grid when the empty list of suggested Descriptions, make it a simple textEditor
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.WorkDetails), "Work Details", typeof(string), "", "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            foundPropEnum.Property.Look = new PropertyMultilineEditLook();
            foundPropEnum.Property.HeightMultiplier = 3;
            foundPropEnum = _SmartPropertyGrid.AppendManagedProperty(propEnum, Convert.ToInt32(WorkOrderFields.Comments), "Worker Comments", typeof(string), "", "", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            foundPropEnum.Property.Look = new PropertyMultilineEditLook();
            foundPropEnum.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Reads the rows, replaces the date with today when its year is below 1950, then inserts
        /// the record and flags the culvert in one transaction. Validation only rejects years up to
        /// 1900, so a date in, for example, 1920 passes validation and is then stored as today.
        /// </summary>
        private void SaveNewMaintenance()
        {
            PropertyEnumerator foundPropEnum;
            ActivityLookupValue activityValue;
            DateTime activityDate;
            ActivityTypeLookupValue activityTypeValue;
            WorkAuthorizationLookupValue authorizationValue;
            string memo;
            int maintenanceID;

            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Activity));
            activityValue = (ActivityLookupValue)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Date));
            activityDate = (DateTime)foundPropEnum.Property.Value.GetValue();

            // check for a valid date
            DateTime toDate;

            if (!DateTime.TryParse(activityDate.ToString(), out toDate) || activityDate.Year < 1950)
                activityDate = DateTime.Today;

            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.ActivityType));
            activityTypeValue = (ActivityTypeLookupValue)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Authorization));
            authorizationValue = (WorkAuthorizationLookupValue)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Memo));
            memo = (string)foundPropEnum.Property.Value.GetValue();

            // The new ID is requested before the connection opens, passing the table, its key
            // column and the CulvertID filter.
            maintenanceID = CoreUtils.GenerateNewID(DAL.OMDAL.ConnectionProvider, "CULV_Maint", "ID", "CulvertID", _Culvert.ID);

            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (DbTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // The date goes in as yyyy-MM-dd text and each lookup as its ID. IsNew is
                        // set to 1 on the new row.
                        DALUtils.Inline.ExecuteNonQuery(transaction, @"INSERT INTO CULV_Maint (ID, CulvertID, MaintDate, Activity, ActType, Authorizat, Memo, IsNew )
                                   VALUES (@ID, @CulvertID, @MaintDate, @Activity, @ActivityType, @Authorization, @Memo, 1)",
                            "@ID", maintenanceID,
                            "@CulvertID", _Culvert.ID,
                            "@MaintDate", string.Format("{0:yyyy-MM-dd}", activityDate),
                            "@Activity", activityValue.ID,
                            "@ActivityType", activityTypeValue.ID,
                            "@Authorization", authorizationValue.ID,
                            "@Memo", memo);

                        // Runs in the same transaction as the insert, so the record and the
                        // culvert's IsUpdated flag are committed or rolled back together.
                        DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE Culvert SET IsUpdated=1 WHERE Culvert.ID = @CulvertID",
                    "@CulvertID", _Culvert.ID);

                        transaction.Commit();
                    }
                    catch (Exception exc)
                    {
                        // The rollback undoes both statements. The wrapped exception reaches the
                        // Save handler, which shows it and keeps the dialog open, so _ActivityDate
                        // and DialogResult are left unset.
                        transaction.Rollback();
                        throw new CulvertOMException("Failed inserting Culvert Maintenance into the database.", exc);
                    }

                    conn.Close();
                }
            }

            // _ActivityDate is set only after the commit, and then the dialog closes with OK.
            _ActivityDate = activityDate;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Follows the same flow as SaveNewMaintenance: read the rows, apply the date fallback
        /// below 1950, rebuild the memo so the element ratings travel inside it, then insert and
        /// flag the culvert in one transaction. The three rating enums are passed to the query as
        /// enum values.
        /// </summary>
        private void SaveNewRating()
        {
            PropertyEnumerator foundPropEnum;
            DateTime activityDate;
            CulvertChannelWaterwayRatings channel;
            CulvertChannelWaterwayRatings culvertRating;
            CulvertChannelWaterwayRatings waterway;
            string memo;
            string inspector;
            int ratingID;

            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.Date));
            activityDate = (DateTime)foundPropEnum.Property.Value.GetValue();

            // check for a valid date
            DateTime toDate;

            if (!DateTime.TryParse(activityDate.ToString(), out toDate) || activityDate.Year < 1950)
            {
                activityDate = DateTime.Today;
            }

            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.ChannelRating));
            channel = (CulvertChannelWaterwayRatings)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.CulvertRating));
            culvertRating = (CulvertChannelWaterwayRatings)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.WaterwayRating));
            waterway = (CulvertChannelWaterwayRatings)foundPropEnum.Property.Value.GetValue();
            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.Memo));
            memo = (String)DALRINOR.Common.Extensions.PCL.ObjectExtensions.ToSafeString(foundPropEnum.Property.Value.GetValue());
            //--- Rating Elements section in Memo might have changed
            memo = BuildRatingMemo(memo);

            foundPropEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.Inspector));
            inspector = (string)foundPropEnum.Property.Value.GetValue();

            // As with maintenance, the ID is requested before the transaction opens, scoped by
            // CulvertID in CULV_Ratings.
            ratingID = CoreUtils.GenerateNewID(DAL.OMDAL.ConnectionProvider, "CULV_Ratings", "ID", "CulvertID", _Culvert.ID);

            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (DbTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        string queryString;

                        queryString = @"INSERT INTO CULV_Ratings (ID, CulvertID, RateDate, Rating, ChnnlRatng, WatrwayRtg, Memo, Inspector, IsNew )
                                 VALUES (@ID, @CulvertID, @RateDate, @CulvertRating, @ChannelRating, @WaterwayRating, @Memo, @Inspector, 1);
                       SELECT last_insert_rowid() AS [ID]";

                        DALUtils.Inline.ExecuteNonQuery(transaction, queryString,
                            "@ID", ratingID,
                            "@CulvertID", _Culvert.ID,
                            "@RateDate", string.Format("{0:yyyy-MM-dd}", activityDate),
                            "@CulvertRating", culvertRating,
                            "@ChannelRating", channel,
                            "@WaterwayRating", waterway,
                            "@Memo", memo,
                            "@Inspector", inspector);

                        DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE Culvert SET IsUpdated=1 WHERE Culvert.ID = @CulvertID",
                            "@CulvertID", _Culvert.ID);

                        transaction.Commit();
                    }
                    catch (Exception exc)
                    {
                        // A failed insert or update is rolled back and rethrown wrapped, so the
                        // dialog stays open with the values the user entered.
                        transaction.Rollback();
                        throw new CulvertOMException("Error saving rating. Culvert Rating not saved.", exc);
                    }

                    conn.Close();
                }
            }

            Close();
        }

        /// <summary>
        /// Unlike the other two saves, the work order key comes from the database: the insert's
        /// trailing SELECT last_insert_rowid() returns the new row id through GetScalar. A second
        /// row in CULV_WOCulv links the work order to this culvert and carries the activity ID. The
        /// culvert is then flagged, all in one transaction.
        /// </summary>
        private void SaveNewWorkOrder()
        {
            string userWorkOrderId = string.Empty;
            string shortDesc = string.Empty;
            ActivityLookupValue activityValue = null;
            DateTime dateCompleted;
            DateTime dateEntered;
            PriorityWorkOrder priority;
            StatusWorkOrder status;
            PropertyEnumerator propEnum;
            long id = 0;

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.Activity));

            if (propEnum != null)
            {
                activityValue = (ActivityLookupValue)propEnum.Property.Value.GetValue();
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.UserWorkOrderID));

            if (propEnum != null)
            {
                userWorkOrderId = (string)propEnum.Property.Value.GetValue();
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.ShortDesc));

            if (propEnum != null)
            {
                shortDesc = (string)propEnum.Property.Value.GetValue();
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.AssignedTo));
            string assignedTo = (string)propEnum.Property.Value.GetValue();

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.AuthorizedBy));
            string authorizedBy = (string)propEnum.Property.Value.GetValue();

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.Comments));
            string comments = (string)propEnum.Property.Value.GetValue();

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.WorkDetails));
            string description = (string)propEnum.Property.Value.GetValue();

            // The completed date is read whether or not its row is visible, so a work order that
            // is not Completed still stores that row's date, which starts as today.
            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.CompletedDate));
            dateCompleted = (DateTime)propEnum.Property.Value.GetValue();

            // This parse uses dateEntered only as scratch space, and the next lines reassign it
            // from its own row. A completed date below year 1900 or an entered date below 1950
            // falls back to today.
            if (!DateTime.TryParse(dateCompleted.ToString(), out dateEntered) || dateCompleted.Year < 1900)
                dateCompleted = DateTime.Today;

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.EnteredDate));
            dateEntered = (DateTime)propEnum.Property.Value.GetValue();

            if (!DateTime.TryParse(dateEntered.ToString(), out dateEntered) || dateEntered.Year < 1950)
                dateEntered = DateTime.Today;

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.Priority));
            priority = (PriorityWorkOrder)propEnum.Property.Value.GetValue();

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.Status));
            status = (StatusWorkOrder)propEnum.Property.Value.GetValue();

            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (DbTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // The result is unboxed as long, the 64-bit integer that the row id query
                        // returns. Status and priority are passed as their enum values, and dates
                        // as yyyy-MM-dd text.
                        id = (long)DALUtils.Inline.GetScalar(transaction, @"INSERT INTO CULV_WorkOrder ( Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, 
                           WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID ) VALUES( @Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, 
                           @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID );
                       SELECT last_insert_rowid() AS [ID]",
                            "@Status", status,
                            "@Priority", priority,
                            "@EnteredDate", dateEntered.ToString("yyyy-MM-dd"),
                            "@ComplDate", dateCompleted.ToString("yyyy-MM-dd"),
                            "@ShortDesc", shortDesc,
                            "@Description", description,
                            "@WorkAuthBy", authorizedBy,
                            "@AssignedTo", assignedTo,
                            "@WorkerComments", comments,
                            "@UserWorkOrderID", userWorkOrderId);

                        // The activity is stored on this link row rather than on the work order
                        // row itself.
                        DALUtils.Inline.ExecuteNonQuery(transaction, @"INSERT INTO CULV_WOCulv ( WOItemID, CulvertID, Activity )
                       VALUES (@ID, @CulvertID, @Activity )",
                            "@ID", id,
                            "@CulvertID", _Culvert.ID,
                            "@Activity", activityValue.ID);

                        DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE Culvert SET IsUpdated=1 WHERE Culvert.ID = @CulvertID",
                            "@CulvertID", _Culvert.ID);

                        transaction.Commit();
                    }
                    catch (Exception exc)
                    {
                        // The rethrow follows immediately, so the error message further down is
                        // reached only if a committed insert reports an id of 0 or less.
                        id = 0;
                        transaction.Rollback();
                        throw new CulvertOMException("Error saving work order.", exc);
                    }

                    conn.Close();
                }
            }

            if (id > 0)
            {
                // The long id is narrowed through TryParse, and an id beyond the Int32 range
                // leaves workOrderID at 0.
                Int32.TryParse(id.ToString(), out int workOrderID);

                // Reloads the new record so the WorkOrder property gives the caller a full object
                // instead of the grid values.
                _WorkOrder = WorkOrder.GetWorkOrder(workOrderID, _Culvert.ID);

                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, "Work Order not saved", "Work Order Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets Culvert Rating to the lowest positive element rating, starting from the numeric
        /// value of No. Elements at 0 are unrated and skipped. For example, with elements at 0, 5
        /// and 3 and No above both, the row becomes 3. If no element is rated below No, the row is
        /// left as it was, so a manual choice survives.
        /// </summary>
        private void UpdateCulvertRating()
        {
            int culvertRating = Convert.ToInt32(CulvertChannelWaterwayRatings.No);

            //find the lower rating
            for (int fieldEnum = Convert.ToInt32(RatingFields.Abutment); fieldEnum <= Convert.ToInt32(RatingFields.StructuralDeterioration); fieldEnum++)
            {
                int rating = Convert.ToInt32(_SmartPropertyGrid.FindProperty(fieldEnum).Property.Value.GetValue());

                if (rating > 0 && rating < culvertRating)
                    culvertRating = rating;
            }

            if (culvertRating < Convert.ToInt32(CulvertChannelWaterwayRatings.No))
            {
                PropertyEnumerator propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.CulvertRating));

                // The integer goes through Int16 before the cast back to the rating enum.
                propEnum.Property.Value.SetValue((CulvertChannelWaterwayRatings)Convert.ToInt16(culvertRating));
            }
        }

        /// <summary>
        /// Checks the date, activity, activity type and authorization in that order, showing one
        /// message for the first failure. The date is turned into text and parsed back, and a year
        /// of 1900 or earlier fails. Lookup ID 0 is the placeholder entry the add layout starts
        /// with. The edit layout uses the same row ids, so this works in both maintenance modes.
        /// </summary>
        private bool ValidateMaintenanceData()
        {
            string date = DALRINOR.Common.Extensions.PCL.ObjectExtensions.ToSafeString(_SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Date)).Property.Value.GetValue());
            DateTime parsedDate;

            if (date.IsNullOrEmpty() || !DateTime.TryParse(date, out parsedDate) || parsedDate.Year <= 1900)
            {
                MessageBox.Show(this, "Please choose a valid date.", "Choose Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if ((((ActivityLookupValue)_SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Activity)).Property.Value.GetValue()).ID) == 0)
            {
                MessageBox.Show(this, "Please choose an Activity.", "Choose Activity", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((((ActivityTypeLookupValue)_SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.ActivityType)).Property.Value.GetValue()).ID) == 0)
            {
                MessageBox.Show(this, "Please choose an Activity Type.", "Choose Activity Type", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((((WorkAuthorizationLookupValue)_SmartPropertyGrid.FindProperty(Convert.ToInt32(MaintenanceFields.Authorization)).Property.Value.GetValue()).ID) == 0)
            {
                MessageBox.Show(this, "Please choose an Authorization.", "Choose Authorization", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Only the date is required for a rating, with the same text round trip and the same
        /// cutoff at year 1900. Ratings of None are accepted.
        /// </summary>
        private bool ValidateRatingData()
        {
            string date = DALRINOR.Common.Extensions.PCL.ObjectExtensions.ToSafeString(_SmartPropertyGrid.FindProperty(Convert.ToInt32(RatingFields.Date)).Property.Value.GetValue());
            DateTime parsedDate;

            if (date.IsNullOrEmpty() || !DateTime.TryParse(date, out parsedDate) || parsedDate.Year <= 1900)
            {
                MessageBox.Show(this, "Please choose a valid date.", "Choose Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the bound scheduledMaintenance object instead of grid rows, because those rows
        /// carry no enum ids. Years 2000 through 2099 pass, and an activity ID of 0 means none was
        /// picked. Both Save and the Apply Activity link call it before acting.
        /// </summary>
        private bool ValidateScheduledMaintenanceData()
        {
            //check the inputs
            //year
            if (_Culvert.scheduledMaintenance.Year < 2000 || _Culvert.scheduledMaintenance.Year > 2099)
            {
                MessageBox.Show(this, "Please choose a valid year.", "Choose Year", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //activity
            if ((((ActivityLookupValue)_Culvert.scheduledMaintenance.Activity)).ID == 0)
            {
                MessageBox.Show(this, "Please choose an activity.", "Choose Activity", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires, in this order, a non-empty Work Order ID, an entered date after year 1900, an
        /// activity other than ID 0 and a non-empty short description. A row that cannot be found
        /// produces a generic message and fails validation. The completed date is not checked here,
        /// because the save paths replace a bad one with today.
        /// </summary>
        private bool ValidateWorkOrderData()
        {
            PropertyEnumerator propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.UserWorkOrderID));

            if (propEnum != null)
            {
                if (((string)propEnum.Property.Value.GetValue()).Length == 0)
                {
                    MessageBox.Show(this, "Please enter a Work Order ID.", "Enter Work Order ID", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.EnteredDate));
            string date = DALRINOR.Common.Extensions.PCL.ObjectExtensions.ToSafeString(propEnum.Property.Value.GetValue());
            DateTime parsedDate;

            if (date.IsNullOrEmpty() || !DateTime.TryParse(date, out parsedDate) || parsedDate.Year <= 1900)
            {
                MessageBox.Show(this, "Please choose a valid date.", "Choose Date", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.Activity));

            if (propEnum != null)
            {
                if ((((ActivityLookupValue)propEnum.Property.Value.GetValue()).ID) == 0)
                {
                    MessageBox.Show(this, "Please choose an Activity.", "Choose Activity", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            propEnum = _SmartPropertyGrid.FindProperty(Convert.ToInt32(WorkOrderFields.ShortDesc));

            if (propEnum != null)
            {
                if (((string)propEnum.Property.Value.GetValue()).Length == 0)
                {
                    MessageBox.Show(this, "Please enter a Short Description.", "Enter Short Description", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            return true;

        }

        #endregion Private Methods

        #region Designer

        /// <summary>
        /// Disposes the designer's component container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the grid across both columns of the first table row and the Save and Cancel
        /// buttons in the second row, and wires the grid and button events, so no handler runs
        /// before this finishes. Enter triggers Save as the accept button. Escape triggers Cancel,
        /// whose DialogResult of Cancel closes the modal dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CancelButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._RooTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RooTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._RooTableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(425, 403);
            this._SmartPropertyGrid.TabIndex = 4;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(356, 412);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(3);
            this._CancelButton.Size = new System.Drawing.Size(72, 60);
            this._CancelButton.TabIndex = 7;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.Location = new System.Drawing.Point(275, 412);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(3);
            this._SaveButton.Size = new System.Drawing.Size(75, 60);
            this._SaveButton.TabIndex = 6;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _RooTableLayoutPanel
            // 
            this._RooTableLayoutPanel.ColumnCount = 2;
            this._RooTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RooTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RooTableLayoutPanel.Controls.Add(this._SaveButton, 0, 1);
            this._RooTableLayoutPanel.Controls.Add(this._CancelButton, 1, 1);
            this._RooTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTableLayoutPanel.Name = "_RooTableLayoutPanel";
            this._RooTableLayoutPanel.RowCount = 2;
            this._RooTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTableLayoutPanel.Size = new System.Drawing.Size(431, 475);
            this._RooTableLayoutPanel.TabIndex = 8;
            // 
            // ActivityForm
            // 
            this.AcceptButton = this._SaveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(431, 475);
            this.Controls.Add(this._RooTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ActivityForm";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RooTableLayoutPanel.ResumeLayout(false);
            this._RooTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer

        #region Private Members

        /// <summary>
        /// Row ids for the maintenance layouts. The member names double as Maintenance property
        /// names when rows are bound in edit mode, so they must stay in step with that class.
        /// </summary>
        private enum MaintenanceFields
        {
            MaintenanceInformation = -1,
            Date = -2,
            Activity = -3,
            ActivityType = -4,
            Authorization = -5,
            Memo = -6,
        }

        /// <summary>
        /// The element members must stay a contiguous block from −51 to −58, with
        /// StructuralDeterioration highest and Abutment lowest, because the loops and the change
        /// handler's range test walk between those two. An element outside the block is ignored.
        /// The descriptions are the labels written into and parsed from the memo, so changing one
        /// stops existing memos from seeding that row.
        /// </summary>
        [TypeConverter(typeof(DALRINOR.Common.PCL.EnumDescriptionTypeConverter<RatingFields>))]
        private enum RatingFields
        {
            RatingInformation = -1,
            Date = -2,
            CulvertRating = -3,
            ChannelRating = -4,
            WaterwayRating = -5,
            Memo = -6,
            Inspector = -7,
            [Description("Structural Deterioration")]
            StructuralDeterioration = -51,
            [Description("Invert Deterioration")]
            InvertDeterioration = -52,
            [Description("Section Deformation")]
            SectionDeformation = -53,
            [Description("Joint/Seams")]
            JointSeams = -54,
            Blockage = -55,
            Scour = -56,
            Slab = -57,
            Abutment = -58,
        }

        /// <summary>
        /// Row ids for the scheduled-maintenance layout. CulvertType's name is also the bound
        /// property name on scheduledMaintenance.
        /// </summary>
        private enum ScheduledMaintenanceFields
        {
            ResetCulvertType = -1,
            CulvertType = -2,
            ApplyActivity = -3,
        }

        /// <summary>
        /// Row ids for the work order layouts. A name that matches a WorkOrder property is used for
        /// binding, while EnteredDate, CompletedDate, ShortDesc and WorkDetails are bound through
        /// literal names instead.
        /// </summary>
        private enum WorkOrderFields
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
            UserWorkOrderID = -11,
            Activity = -12,
        }
        #endregion Private Members
    }
}

/*
 * Shows a property-grid dialog for adding or editing either a maintenance record or a work order
 * attached to one point mark, saving whichever the user entered. The ActivityFormLoad value passed
 * to a constructor picks the mode. The two-argument constructor builds the grids for new entries,
 * and the overloads chain to it first, then load an existing record or prefill a new work order.
 * Existing records are bound objects edited between BeginEdit and EndEdit. New entries live in
 * unbound grid properties, are read back by field id and are inserted with SQL. Save validates,
 * persists, sets DialogResult to OK in most modes, then closes; the WorkOrder property gives the
 * caller the work order that was edited or saved.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.PointPMark.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    internal partial class ActivityForm : RSLDCBaseForm
    {
        /// <summary>
        /// Remembered from the constructor so the Save handler can choose which validation and save
        /// path to run.
        /// </summary>
        private ActivityFormLoad _FormType = default(ActivityFormLoad);
        /// <summary>
        /// Background colour painted on grid rows the user is expected to fill in.
        /// </summary>
        private Color _RequiredFldColor = Color.LightGoldenrodYellow;
        /// <summary>
        /// Grid property ids for the work-order fields. They are negative, so they sit apart from
        /// the positive record IDs that some calls use as ids for root categories and properties.
        /// They overlap with MaintenanceFields, but only one of the two sets is loaded into a given
        /// form.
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

        private const string CHOOSE_WORK = "Choose a work type for the guardrail maintenance.  " +
            "It is not defined.";
        private const string MNT_PEOPLE_HELP = "Person or people doing the maintenance";
        private const string MNT_DATE_HELP = "Date maintenance took place";
        private const string MNT_TYPE_HELP = "Type of maintenance needed";
        private const string MNT_REASON_HELP = "Reason for maintenance";
        private const string MNT_AUTH_HELP = "Authorization source of the maintenance";
        private const string MNT_MEMO_HELP = "Any additional detail pertaining to the maintenance";

        /// <summary>
        /// Grid property ids for the maintenance fields, used when rows are added and again when
        /// values are read back with FindProperty.
        /// </summary>
        private enum MaintenanceFields
        {
            Date = -1,
            Crew = -2,
            Type = -3,
            Memo = -4,
        }

        /// <summary>
        /// Set only in the maintenance modes: loaded and bound in EditMaint, or a fresh object
        /// whose properties back the rows in AddMaint.
        /// </summary>
        Maintenance _Maintenance;
        /// <summary>
        /// Supplies the ID that every insert and update in this form ties its rows to.
        /// </summary>
        PointMark _PointMark;
        /// <summary>
        /// Set when an existing work order is edited, or reloaded from the database after a new one
        /// is saved.
        /// </summary>
        WorkOrder _WorkOrder;
        /// <summary>
        /// Read by the caller after the dialog closes. It stays null if an add was cancelled or did
        /// not save.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get
            {
                return _WorkOrder;
            }
        }

        /// <summary>
        /// Loads the button images and grid style, then builds the empty grid for the two add
        /// modes. The edit modes do nothing here and are handled by the overloads, which run this
        /// constructor before their own bodies.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, PointMark pointMark)
        {
            InitializeComponent();

            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            _SmartPropertyGrid.SetStyle( SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments );

            _PointMark = pointMark;
            _FormType = eFormType;
            // Only AddMaint and AddWorkOrder are handled; any other mode leaves the grid empty
            // until an overload fills it.
            switch (eFormType)
            {
                case ActivityFormLoad.AddMaint:
                    PopulateMaintenanceDataNew();
                    break;

                case ActivityFormLoad.AddWorkOrder:
                    PopulateWorkOrderDataNew();
                    break;
            }
        }

        /// <summary>
        /// EditMaint overload: the record is looked up by the point mark's ID together with the
        /// given maintenance id. Every other mode passed here only gets what the base constructor
        /// built.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, PointMark pointMark, int id)
            : this( eFormType, pointMark )
        {
            switch (eFormType)
            {
                case ActivityFormLoad.EditMaint:
                    PopulateMaintenanceDataExisting(pointMark.ID, id);
                    break;
            }
        }

        /// <summary>
        /// Work-order overload. For AddWorkOrder it prefills the new-entry grid from an existing
        /// work order, and for EditWorkOrder it binds that work order for editing.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, PointMark pointMark, WorkOrder workOrder)
            : this( eFormType, pointMark )
        {
            switch (eFormType)
            {
                case ActivityFormLoad.AddWorkOrder:
                    // FindProperty only finds these rows because the chained constructor has
                    // already run PopulateWorkOrderDataNew for AddWorkOrder.
                    PropertyEnumerator prop = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.CompletedDate );
                    prop.Property.Value.SetValue( workOrder.DateCompleted );

                    prop = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Activity );
                    prop.Property.Value.SetValue( workOrder.Activity );


                    prop = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.ShortDesc );
                    // Builds a three-line summary in the short-description row. For example,
                    // UserWorkOrderID 12, description "Rail bent" and assignee "Crew A" give "Work
                    // Order: 12", "Description: Rail bent" and "Assigned To: Crew A" on separate
                    // lines.
                    prop.Property.Value.SetValue(
                        "Work Order: " + workOrder.UserWorkOrderID.ToString() + Environment.NewLine +
                        "Description: " + workOrder.DescriptionShort + Environment.NewLine +
                        "Assigned To: " + workOrder.AssignedTo  );

                    //text box
                    prop.Property.Look = new PropertyMultilineEditLook();
                    // Three rows of height leave room for the three-line text built above.
                    prop.Property.HeightMultiplier = 3;
                    break;

                case ActivityFormLoad.EditWorkOrder:
                    PopulateWorkOrderDataExisting(workOrder);
                    break;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Closes the dialog. The designer gives this button a DialogResult of Cancel, so the
        /// caller sees Cancel.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ex.DisplayException( this );
            }
        }

        /// <summary>
        /// Runs the save path for the current mode. Any exception from validation, EndEdit or the
        /// database calls is shown to the user and the dialog stays open.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    // Commits the bound edits and closes without setting DialogResult to OK,
                    // unlike the work-order edit branch.
                    case ActivityFormLoad.EditMaint:
                        if (ValidateMaintenanceData())
                        {
                            _Maintenance.EndEdit();
                            this.Close();
                        }
                        break;

                    // SaveNewMaintenance closes the dialog itself, but only after the insert
                    // succeeds.
                    case ActivityFormLoad.AddMaint:
                        if (ValidateMaintenanceData())
                        {
                            SaveNewMaintenance();
                        }
                        break;

                    case ActivityFormLoad.EditWorkOrder:
                        DateTime dDt;
                        // Before validation, a completion date earlier than 1900 is replaced with
                        // today. For example, DateTime.MinValue, with year 1, becomes today's
                        // date.
                        if (!(DateTime.TryParse(_WorkOrder.DateCompleted.ToString(), out dDt)) ||
                                _WorkOrder.DateCompleted.Year < 1900)
                            _WorkOrder.DateCompleted = DateTime.Today;
                        if (ValidateWorkOrderData())
                        {
                            _WorkOrder.EndEdit();
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        break;

                    // SaveNewWorkOrder sets DialogResult and closes only when the new row's ID
                    // comes back positive.
                    case ActivityFormLoad.AddWorkOrder:
                        if (ValidateWorkOrderData())
                        {
                            SaveNewWorkOrder();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException( this );
            }
        }

        /// <summary>
        /// Clamps the maintenance work date to 2079-06-06 at the latest, and fills an unset
        /// maintenance date with today.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                // Matches on the property name and not the grid id, so this applies to any grid
                // row whose Name is WorkDate.
                if (e.PropertyEnum.Property.Name.CompareTo("WorkDate") == 0)
                {
                    DateTime date = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                    // Trace: 2080-01-01 fails the year test and prompts; OK stores 2079-06-06 and
                    // Cancel stores today. 2079-07-01 prompts through the month test, 2079-06-07
                    // through the day test, and 2079-06-06 itself passes unchanged.
                    if (date.Year > 2079)
                    {
                        if (MessageBox.Show("Date Exceeds Max date.  Set to max date?", "Invalid Date Entered",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            // Cancel throws the entered date away and uses today, not the previous
                            // value.
                            e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                            return;
                        }
                        else
                            e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                    }
                    else if (date.Year == 2079)
                    {
                        // In year 2079 the month and then the day are compared, so the check only
                        // prompts past June 6.
                        if (date.Month > 6)
                        {
                            if (MessageBox.Show("Date Exceeds Max date.  Set to max date?", "Invalid Date Entered",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                            {
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                                return;
                            }
                            else
                                e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                        }
                        else if (date.Month == 6)
                        {
                            if (date.Day > 6)
                            {
                                if (MessageBox.Show("Date Exceeds Max date.  Set to max date?", "Invalid Date Entered",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                                {
                                    e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                                    return;
                                }
                                else
                                    e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                            }
                        }
                    }

                }

                // Works on the bound Maintenance object directly: a WorkDate left at
                // DateTime.MinValue is set to today.
                if (e.PropertyEnum.Property.Id == (int)MaintenanceFields.Date)
                {
                    PropertyEnumerator propEnumerator = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Date);
                    if (_Maintenance.WorkDate == DateTime.MinValue)
                        _Maintenance.WorkDate = DateTime.Today;
                }

            }
            catch (Exception ex)
            {
                ex.DisplayException( this );
            }
        }

        #endregion Event Handlers

        #region Setup / Loading

        /// <summary>
        /// Loads one maintenance record and binds its fields to grid rows. If nothing is found,
        /// only a "Maintenance Not Found" category is shown and _Maintenance stays null.
        /// </summary>
        private void PopulateMaintenanceDataExisting(int pointMarkID, int maintenanceID)
        {
            Text = "Edit Maintenance";

            _Maintenance = Maintenance.GetMaintenance( pointMarkID, maintenanceID );

            // Returns before BeginEdit, so no rows and no edit session exist for a missing record.
            if (_Maintenance == null)
            {
                _SmartPropertyGrid.AppendRootCategory( 0, "Maintenance Not Found" );
                return;
            }

            // Starts the edit session that the EditMaint branch of the Save handler ends with
            // EndEdit.
            _Maintenance.BeginEdit();

            string sTip;
            string sLabel;

            DisplayNameAttribute diplayNameAttr =
                Attribute.GetCustomAttributes( typeof( Maintenance ) ).OfType<DisplayNameAttribute>().FirstOrDefault();

            sLabel = diplayNameAttr == null
                        ? typeof( Maintenance ).Name
                        : diplayNameAttr.DisplayName;

            // the category label is plural
            sLabel = sLabel + "s";


            // The record's own ID is the category id, while its rows use the negative
            // MaintenanceFields ids, so FindProperty calls on the fields cannot match the
            // category.
            PropertyEnumerator penum = _SmartPropertyGrid.AppendRootCategory(
                _Maintenance.ID,
                "Maintenance Information" );

            // Fills sLabel and sTip from the WorkDate property expression. This replaces the
            // plural label computed above, and sTip is passed where the other calls pass the bound
            // property's name.
            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.WorkDate );

            _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Date, sLabel,
                _Maintenance, sTip, "Date of maintenance" );

            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.Crew );

            PropertyEnumerator prop = _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Crew, sLabel,
                _Maintenance, sTip, MNT_PEOPLE_HELP );

            // Only the crew row is painted as required, although ValidateMaintenanceData checks
            // only the date.
            prop.Property.BackColor = _RequiredFldColor;

            // Binds WorkType and offers the work-type lookup values as a fixed list, so the row
            // holds a WorkTypeLookupValue that SaveNewMaintenance can cast.
            _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Type,
                "Work Type",
                _Maintenance,
                "WorkType",
                MNT_TYPE_HELP,
                new PropertyValueDisplayedAsAttribute(
                    false, (object[])Lookups.WorkTypeLookup.ToArray() ) );

            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.Memo );

            // The memo uses the text-box editor with a multiline look three rows high, so longer
            // notes can be typed.
            prop = _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Memo, sLabel,
                _Maintenance, sTip, MNT_MEMO_HELP,
                new System.ComponentModel.EditorAttribute(
                        typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                        typeof( System.Drawing.Design.UITypeEditor ) ) );

            //text box
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 3;

            // Expands the category and sizes the label column to fit the labels that were just
            // added.
            _SmartPropertyGrid.ExpandProperty( penum, true );
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Builds the same rows as the edit path, but over a new, unsaved Maintenance object.
        /// SaveNewMaintenance reads the values back from the grid and does not save this object.
        /// </summary>
        private void PopulateMaintenanceDataNew()
        {
            Text = "Add Maintenance";

            string sTip;
            string sLabel;

            DisplayNameAttribute diplayNameAttr =
                Attribute.GetCustomAttributes( typeof( Maintenance ) ).OfType<DisplayNameAttribute>().FirstOrDefault();

            sLabel = diplayNameAttr == null
                        ? typeof( Maintenance ).Name
                        : diplayNameAttr.DisplayName;

            // the category label is plural
            sLabel = sLabel + "s";

            // A new object is created before the category is added, because the category id comes
            // from its ID.
            _Maintenance = new Maintenance();

            PropertyEnumerator penum = _SmartPropertyGrid.AppendRootCategory( _Maintenance.ID, "Maintenance Information" );

            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.WorkDate );

            _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Date, sLabel,
                _Maintenance, sTip, "Date of maintenance" );

            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.Crew );


            PropertyEnumerator prop = _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Crew, sLabel,
                _Maintenance, sTip, MNT_PEOPLE_HELP );

            prop.Property.BackColor = _RequiredFldColor;


            _SmartPropertyGrid.AppendProperty( penum, (int)MaintenanceFields.Type, "Work Type", _Maintenance, "WorkType", MNT_TYPE_HELP,
                new PropertyValueDisplayedAsAttribute( false, (object[])Lookups.WorkTypeLookup.ToArray() ) );

            SharedUtils.SmartPropertyGridInformation(
                out sLabel, out sTip,
                () => _Maintenance.Memo );

            prop = _SmartPropertyGrid.AppendProperty(
                penum,
                (int)MaintenanceFields.Memo, sLabel,
                _Maintenance, sTip, MNT_MEMO_HELP,
                new System.ComponentModel.EditorAttribute(
                        typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                        typeof( System.Drawing.Design.UITypeEditor ) ) );

            //text box
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandProperty( penum, true );
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Binds each work-order field to a grid row for editing. Several rows use the work order's
        /// ID as their grid id rather than a WorkOrderFields value.
        /// </summary>
        private void PopulateWorkOrderDataExisting(WorkOrder workOrder)
        {
            Text = "Edit Work Order";
            _WorkOrder = workOrder;

            _WorkOrder.BeginEdit();

            // A null work order leads to a "Work Order Not Found" category in place of the field
            // rows.
            if (workOrder != null)
            {
                PropertyEnumerator penum = _SmartPropertyGrid.AppendRootCategory(
                   workOrder.ID,
                   "Work Order Information" );

                // The row keeps its WorkOrderFields id so ValidateWorkOrderData can find it in
                // edit mode as well as in add mode.
                PropertyEnumerator prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.UserWorkOrderID, "Work Order ID",
                    workOrder, "UserWorkOrderID", "" );

                prop.Property.BackColor = _RequiredFldColor;

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.EnteredDate, "Entered Date",
                    workOrder, "DateEntered", "" );

                prop.Property.BackColor = _RequiredFldColor;

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.Activity, "Activity",
                    workOrder, "Activity", "",
                    new PropertyValueDisplayedAsAttribute( false, (object[])Lookups.ActivityLookup.ToArray() ) );

                prop.Property.BackColor = _RequiredFldColor;

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.Status, "Status",
                    workOrder, "Status", "" );


                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.CompletedDate, "Completed Date",
                    workOrder, "DateCompleted", "" );

                // The completion date row is hidden unless the status is Complete.
                if (workOrder.Status != StatusWorkOrder.Complete)
                {
                    _SmartPropertyGrid.ShowProperty( prop, false );
                }

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    workOrder.ID, "Priority",
                    workOrder, "Priority", "" );

                //string

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    workOrder.ID, "Assigned To",
                    workOrder, "AssignedTo", "" );

                // Limits typed names to 50 characters, the same as Authorized By below.
                prop.Property.Value.Validator = new PropertyValidatorStringLength( 50 );

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    workOrder.ID, "Authorized By",
                    workOrder, "AuthorizedBy", "" );

                prop.Property.Value.Validator = new PropertyValidatorStringLength( 50 );

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    (int)WorkOrderFields.ShortDesc, "Short Desc.",
                    workOrder, "DescriptionShort", "" );

                prop.Property.BackColor = _RequiredFldColor;

                // The short description is limited to 100 characters and must not be empty when
                // validated.
                prop.Property.Value.Validator = new PropertyValidatorStringLength( 100 );

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    workOrder.ID, "Work Details",
                    workOrder, "Description", "",
                    new System.ComponentModel.EditorAttribute(
                        typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                        typeof( System.Drawing.Design.UITypeEditor ) ) );

                //text box
                prop.Property.Look = new PropertyMultilineEditLook();
                prop.Property.HeightMultiplier = 3;

                prop = _SmartPropertyGrid.AppendProperty(
                    penum,
                    workOrder.ID, "Worker Comments",
                    workOrder, "Comments", "",
                    new System.ComponentModel.EditorAttribute(
                        typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                        typeof( System.Drawing.Design.UITypeEditor ) ) );

                //text box
                prop.Property.Look = new PropertyMultilineEditLook();
                prop.Property.HeightMultiplier = 3;
            }
            else
            {
                _SmartPropertyGrid.AppendRootCategory( 0, "Work Order Not Found" );
            }

            _SmartPropertyGrid.ExpandAllProperties( true );
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Builds unbound grid properties whose values are held by the grid itself.
        /// SaveNewWorkOrder and ValidateWorkOrderData read them back by their WorkOrderFields ids.
        /// </summary>
        private void PopulateWorkOrderDataNew()
        {
            Text = "Add Work Order";

            PropertyEnumerator penum = _SmartPropertyGrid.AppendRootCategory(
                -1,
                "Work Order Information" );

            // An empty ID string is the starting value, and it fails validation until the user
            // types one.
            PropertyEnumerator prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.UserWorkOrderID, "Work Order ID",
                typeof( string ), "", "" );

            prop.Property.BackColor = _RequiredFldColor;

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.EnteredDate, "Entered Date",
                typeof( DateTime ), DateTime.Today, "" );

            prop.Property.BackColor = _RequiredFldColor;

            // Defaults to the lookup entry with ID 0, which ValidateWorkOrderData rejects, so the
            // user must pick a real activity.
            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.Activity, "Activity",
                typeof( ActivityLookupValue ), Lookups.ActivityLookup.GetByID( 0 ), "",
                new PropertyValueDisplayedAsAttribute( false, (object[])Lookups.ActivityLookup.ToArray() ) );

            prop.Property.BackColor = _RequiredFldColor;

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.Status, "Status",
                typeof( StatusWorkOrder ), StatusWorkOrder.Incomplete, "" );

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.CompletedDate, "Completed Date",
                typeof( DateTime ), DateTime.Today, "" );

            // The completion date starts as today but is hidden. It is still read and saved by
            // SaveNewWorkOrder.
            _SmartPropertyGrid.ShowProperty( prop, false );

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.Priority, "Priority",
                typeof( PriorityWorkOrder ), PriorityWorkOrder.Normal, "" );
            //string

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.AssignedTo, "Assigned To",
                typeof( string ), "", "" );

            prop.Property.Value.Validator = new PropertyValidatorStringLength( 50 );

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.AuthorizedBy, "Authorized By",
                typeof( string ), "", "" );

            prop.Property.Value.Validator = new PropertyValidatorStringLength( 50 );

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.ShortDesc, "Short Desc.",
                typeof( string ), "", "" );

            prop.Property.BackColor = _RequiredFldColor;

            prop.Property.Value.Validator = new PropertyValidatorStringLength( 100 );

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.WorkDetails, "Work Details",
                typeof( string ), "", "",
                new EditorAttribute(
                    typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                    typeof( System.Drawing.Design.UITypeEditor ) ) );

            //text box
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 3;

            prop = _SmartPropertyGrid.AppendManagedProperty(
                penum,
                (int)WorkOrderFields.Comments, "Worker Comments",
                typeof( string ), "", "",
                new EditorAttribute(
                    typeof( DALRINOR.SmartPropertyGrid.TextBoxEditor ),
                    typeof( System.Drawing.Design.UITypeEditor ) ) );

            //text box
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 3;

            _SmartPropertyGrid.ExpandAllProperties( true );
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        #endregion Setup / Loading

        #region Saves

        /// <summary>
        /// Reads the maintenance rows from the grid, inserts one PMARK_Maintenance row for the
        /// point mark, then closes the dialog with OK. An exception from the insert reaches the
        /// Save handler and leaves the dialog open.
        /// </summary>
        private void SaveNewMaintenance()
        {
            DateTime dtValue = (DateTime)_SmartPropertyGrid.FindProperty( (int)MaintenanceFields.Date ).Property.Value.GetValue();
            // Drops the time of day so only the calendar date is stored; for example, 14:30 on a
            // date becomes midnight of that date.
            dtValue = dtValue.Date;
            string sCrew = _SmartPropertyGrid.FindProperty( (int)MaintenanceFields.Crew ).Property.Value.GetValue().ToSafeString();
            // The direct cast expects the work-type row to hold a WorkTypeLookupValue, which the
            // lookup list on that row supplies; only its ID is stored.
            WorkTypeLookupValue wtltv = (WorkTypeLookupValue)_SmartPropertyGrid.FindProperty( (int)MaintenanceFields.Type ).Property.Value.GetValue();

            PropertyEnumerator prop = _SmartPropertyGrid.FindProperty( (int)MaintenanceFields.Memo );

            //text box
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 3;

            string sMemo = prop.Property.Value.GetValue().ToSafeString();


            // Parameters are matched by name, so their order here does not need to follow the
            // column list. IsNew is written as the literal 1.
            DALUtils.Inline.ExecuteNonQuery(
                DAL.OMDAL.ConnectionProvider,
                @"INSERT INTO PMARK_Maintenance ([PMarkID], [WorkDate], [WorkType], [Crew], [Memo], [IsNew]) 
                                                                                       VALUES (@PMarkID, @WorkDate, @WorkType, @Crew, @Memo, 1)",
                "@PMarkID", _PointMark.ID,
                "@WorkDate", dtValue,
                "@Crew", sCrew,
                "@WorkType", wtltv.ID,
                "@Memo", sMemo );

            // Reached only when the insert returns without an exception.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Reads the unbound work-order rows, then inserts the work order, links it to the point
        /// mark and flags the point as updated in one transaction. It reloads the saved work order
        /// into _WorkOrder for the caller.
        /// </summary>
        private void SaveNewWorkOrder()
        {
            string sUWO_ID = string.Empty;
            string sSubject = string.Empty;
            ActivityLookupValue ltvActivity = null;

            // Activity, ID and short description are read only if their rows exist, falling back
            // to null or empty. The later rows are read without that check.
            PropertyEnumerator penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Activity );
            if (penum != null)
                ltvActivity = (ActivityLookupValue)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.UserWorkOrderID );
            if (penum != null)
                sUWO_ID = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.ShortDesc );
            if (penum != null)
                sSubject = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.AssignedTo );
            string sAssignedTo = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.AuthorizedBy );
            string sAuthorizedBy = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Comments );
            string sComments = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.WorkDetails );
            string sDetails = (string)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.CompletedDate );
            DateTime dtCompleted = (DateTime)penum.Property.Value.GetValue();
            DateTime temp;
            // A completion date before 1900 is replaced with today.
            if (!(DateTime.TryParse(dtCompleted.ToString(), out temp)) ||
                   dtCompleted.Year < 1900)
                dtCompleted = DateTime.Today;
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.EnteredDate );
            DateTime dtEntered = (DateTime)penum.Property.Value.GetValue();
            // The entered date uses a 1950 threshold, stricter than the validation's 1900
            // threshold. For example, 1925-03-01 passes ValidateWorkOrderData and is then saved as
            // today.
            if (!(DateTime.TryParse(dtEntered.ToString(), out temp)) ||
                   dtEntered.Year < 1950)
                dtEntered = DateTime.Today;
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Priority );
            PriorityWorkOrder priorityWO = (PriorityWorkOrder)penum.Property.Value.GetValue();
            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Status );
            StatusWorkOrder statusWO = (StatusWorkOrder)penum.Property.Value.GetValue();

            long iID;

            // The connection and transaction are disposed by the using blocks even when the catch
            // rethrows.
            using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection( true ))
            {
                cn.Open();

                using (var tn = cn.BeginTransaction())
                {
                    try
                    {
                        // The insert and last_insert_rowid() run as one batch on the same
                        // transaction, so the returned ID is the new work order's row. The
                        // unboxing cast needs the scalar to be a long. Both dates are stored as
                        // yyyy-MM-dd text.
                        iID = (long)DALUtils.Inline.GetScalar(
                            tn,
                            @"INSERT INTO PMARK_WorkOrder ( Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, 
                           WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID ) VALUES( @Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, 
                           @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID );
                       SELECT last_insert_rowid() AS [ID]",
                                                   "@Status", statusWO,
                                                   "@Priority", priorityWO,
                                                   "@EnteredDate", String.Format( "{0:yyyy-MM-dd}", dtEntered ),
                                                   "@ComplDate", String.Format( "{0:yyyy-MM-dd}", dtCompleted ),
                                                   "@ShortDesc", sSubject,
                                                   "@Description", sDetails,
                                                   "@WorkAuthBy", sAuthorizedBy,
                                                   "@AssignedTo", sAssignedTo,
                                                   "@WorkerComments", sComments,
                                                   "@UserWorkOrderID", sUWO_ID );

                        // Links the new work order to this point mark with the chosen activity's
                        // ID.
                        DALUtils.Inline.ExecuteNonQuery(
                           tn,
                           @"INSERT INTO PMARK_WOPMark ( WOItemID, PointMarkID, Activity )
                       VALUES (@ID, @PointMarkID, @Activity )",
                           "@ID", iID,
                           "@PointMarkID", _PointMark.ID,
                           "@Activity", ltvActivity.ID );

                        // Marks the point mark row as updated inside the same transaction, so it
                        // is committed or rolled back together with the work order.
                        DALUtils.Inline.ExecuteNonQuery(
                            tn,
                            "UPDATE PMARK_Point SET IsUpdated=1 WHERE PMARK_Point.ID = @PointMarkID",
                            "@PointMarkID", _PointMark.ID );

                        tn.Commit();
                    }

                    catch (System.Exception exception)
                    {
                        // Rolls back all three statements and rethrows, wrapped with the original
                        // as its inner exception. The Save handler shows it and the dialog stays
                        // open.
                        iID = 0;
                        tn.Rollback();
                        throw new PointMarkOMException( "Error saving work order.",
                            exception );
                    }
                    // Reached only after a successful commit, because the catch always rethrows.
                    cn.Close();
                }
            }
            // A positive ID means the row was saved. The work order is then reloaded through
            // WorkOrder.GetWorkOrder so the caller gets the stored values.
            if (iID > 0)
            {
                // Narrows the long ID to int. If the value does not fit, TryParse leaves iWOId at
                // 0.
                Int32.TryParse( iID.ToString(), out Int32 iWOId );
                _WorkOrder = WorkOrder.GetWorkOrder( iWOId, _PointMark.ID );
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show( this, "Work Order not saved", "Work Order Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
        }

        #endregion Saves

        #region Check data entry
        /// <summary>
        /// Accepts the maintenance date only if its text parses as a date later than 1900;
        /// otherwise it tells the user and returns false.
        /// </summary>
        private bool ValidateMaintenanceData()
        {
            string sValue = _SmartPropertyGrid.FindProperty( (int)MaintenanceFields.Date ).Property.Value.GetValue().ToSafeString();
            DateTime temp;

            // Trace: 1900-12-31 is rejected because its year is not above 1900, while 1901-01-01
            // is accepted. An empty value fails before parsing.
            if (sValue.IsNullOrEmpty() || !(DateTime.TryParse( sValue, out temp )) ||
                temp.Year <= 1900)
            {
                MessageBox.Show( this, "Please choose a valid date.", "Choose Date", MessageBoxButtons.OK, MessageBoxIcon.Information );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks, in order, the work order ID, entered date, activity and short description. It
        /// stops at the first failure with one message, so the user fixes one field at a time.
        /// </summary>
        private bool ValidateWorkOrderData()
        {
            PropertyEnumerator penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.UserWorkOrderID );
            // A row that cannot be found is reported as a data problem and fails validation.
            if (penum != null)
            {
                if (((string)penum.Property.Value.GetValue()).Length == 0)
                {
                    MessageBox.Show( this, "Please enter a Work Order ID.", "Enter Work Order ID", MessageBoxButtons.OK, MessageBoxIcon.Information );
                    return false;
                }
            }
            else
            {
                MessageBox.Show( this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information );
                return false;
            }

            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.EnteredDate );
            string sValue = penum.Property.Value.GetValue().ToSafeString();
            DateTime temp;

            // Same date rule as the maintenance check: the text must parse and the year must be
            // above 1900.
            if (sValue.IsNullOrEmpty() || !(DateTime.TryParse( sValue, out temp )) ||
                temp.Year <= 1900)
            {
                MessageBox.Show( this, "Please choose a valid date.", "Choose Date", MessageBoxButtons.OK, MessageBoxIcon.Information );
                return false;
            }

            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.Activity );
            if (penum != null)
            {
                // The value is treated as a LookupValue; ID 0 is the default placeholder from
                // PopulateWorkOrderDataNew and counts as no choice.
                if (((LookupValue)penum.Property.Value.GetValue()).ID == 0)
                {
                    MessageBox.Show( this, "Please choose an Activity.", "Choose Activity", MessageBoxButtons.OK, MessageBoxIcon.Information );
                    return false;
                }
            }
            else
            {
                MessageBox.Show( this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information );
                return false;
            }

            penum = _SmartPropertyGrid.FindProperty( (int)WorkOrderFields.ShortDesc );
            if (penum != null)
            {
                // An empty short description is rejected.
                if (((string)penum.Property.Value.GetValue()).Length == 0)
                {
                    MessageBox.Show( this, "Please enter a Short Description.", "Enter Short Description", MessageBoxButtons.OK, MessageBoxIcon.Information );
                    return false;
                }
            }
            else
            {
                MessageBox.Show( this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information );
                return false;
            }

            return true;
        }

        #endregion Check data entry
    }
}

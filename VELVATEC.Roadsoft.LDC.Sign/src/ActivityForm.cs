/*
 * Adds or edits one inspection, maintenance record or work order for a single support and its
 * signs, showing every field as a row in one property grid. The constructor used and its
 * ActivityFormLoad value pick the Populate method that builds the grid. New records keep their
 * values in unbound grid rows; existing ones bind rows to a loaded object opened with BeginEdit.
 * Save branches on the same _FormType: it either ends the object's edit or reads the grid values
 * back by row id and writes them with inline SQL in SQLite transactions. Crew, ActivityDate and
 * WorkOrder carry the saved values back to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Data.Common;
using System.Drawing.Design;
using static DALRINOR.Common.DB.PCL.CommandExtensions;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Grid rows are found again by integer id. Fixed fields use the negative values of the Fields
    /// enums and per-sign rows use each sign's ID, so a builder and the save method for the same
    /// form type must use the same enum. Edit types keep the loaded object in _Inspection,
    /// _Maintenance or _WorkOrder; new types keep every value in the grid until save.
    /// </summary>
    internal class ActivityForm : RSLDCBaseForm
    {
        #region Private Vars...
        /// <summary>
        /// Set by PopulateInspectionDataExisting with an edit already begun; Save ends that edit
        /// and Cancel undoes it.
        /// </summary>
        private Inspection _Inspection;
        /// <summary>
        /// Set by PopulateMaintenanceDataExisting with an edit already begun; Save ends that edit
        /// and Cancel undoes it.
        /// </summary>
        private Maintenance _Maintenance;
        /// <summary>
        /// Holds the order being edited. After a new or edited order is saved it holds the order
        /// reread from the database, which the WorkOrder property hands back to the caller.
        /// </summary>
        private WorkOrder _WorkOrder;
        /// <summary>
        /// Status before this dialog changed anything: Scheduled for a new order, the stored status
        /// for an edited one. UpdateInstallDate compares it with the saved status, so install dates
        /// are written only when an order moves into Completed, not each time an already completed
        /// order is saved again.
        /// </summary>
        private StatusWorkOrder _WorkOrderPreviousStatus;
        /// <summary>
        /// Set once in the shared constructor; Save, Cancel and PropertyChanged branch on it to
        /// choose the record kind and the new or edit path.
        /// </summary>
        private ActivityFormLoad _FormType;
        /// <summary>
        /// Signs of the support. The new-record builders add one row per sign and use the sign's ID
        /// as the row id, and the save loops write that id back as SignID.
        /// </summary>
        private IList<VELVATEC.Roadsoft.Sign.PCL.OM.Sign> _Signs;
        /// <summary>
        /// Goes into every insert and update as the support that the written rows belong to.
        /// </summary>
        private int _SupportID;
        /// <summary>
        /// Set only by SaveNewMaintenance, to the work date it actually wrote after replacing an
        /// out-of-range value with today.
        /// </summary>
        private DateTime _ActivityDate;
        /// <summary>
        /// Crew passed in by the caller. The builders put it at the front of the crew choice list
        /// when it is missing, and SaveNewMaintenance replaces it with the crew that was saved.
        /// </summary>
        private string _Crew;
        /// <summary>
        /// Background colour for rows the save methods check before writing: the work type rows
        /// and, for new work orders, the work order ID and short description.
        /// </summary>
        private Color _RequiredFldColor = Color.LightGoldenrodYellow;
        #endregion Private Vars...

        #region Constructors

        /// <summary>
        /// Shared setup that every other constructor reaches through this(...). For the three New
        /// types it builds the empty grid and then puts the passed crew into the crew field. Edit
        /// types fall through to default and leave the grid empty for the chaining constructor to
        /// fill. _Signs, _SupportID and _Crew are set before the switch because the builders read
        /// them.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, SupportDetails support, string crew)
        {
            InitializeComponent();

            _CancelButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _SaveButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            _SmartPropertyGrid.SetStyle(DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            _Signs = support.Signs;
            _SupportID = support.ID;
            _FormType = eFormType;
            
            _Crew = crew;

            switch (eFormType)
            {
                case ActivityFormLoad.NewInspection:
                    PopulateInspectionDataNew();
                    // The builders create the crew field with an empty string, so the crew is set
                    // afterwards to make it the starting value.
                    _SmartPropertyGrid.FindProperty((int)InspectionFields.Inspectors).Property.Value.SetValue(crew);
                    break;
                case ActivityFormLoad.NewMaintenance:
                    PopulateMaintenanceDataNew();
                    _SmartPropertyGrid.FindProperty((int)MaintenanceFields.WorkCrew).Property.Value.SetValue(crew);
                    break;
                case ActivityFormLoad.NewWorkOrder:
                    PopulateWorkOrderDataNew();
                    _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AssignedTo).Property.Value.SetValue(crew);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Edit constructor for inspections and maintenance. The shared constructor leaves the grid
        /// empty for these types, so the record with the given id is loaded here. Any other form
        /// type ignores id and keeps what the shared constructor built.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, SupportDetails support, int id, string crew)
            : this(eFormType, support, crew)
        {
            switch (eFormType)
            {
                case ActivityFormLoad.EditInspection:
                    PopulateInspectionDataExisting(id);
                    break;
                case ActivityFormLoad.EditMaintenance:
                    PopulateMaintenanceDataExisting(id);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// New-inspection constructor with a preset date. After the shared build it sets the
        /// inspectors, the date and Good for the support and for every sign row. Other form types
        /// get only the shared setup, and activityDate is ignored.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, SupportDetails support, string crew, DateTime activityDate)
            : this(eFormType, support, crew)
        {
            switch (eFormType)
            {
                case ActivityFormLoad.NewInspection:
                    _SmartPropertyGrid.FindProperty((int)InspectionFields.Inspectors).Property.Value.SetValue(crew);
                    _SmartPropertyGrid.FindProperty((int)InspectionFields.Date).Property.Value.SetValue(activityDate);
                    _SmartPropertyGrid.FindProperty((int)InspectionFields.SupportCondition).Property.Value.SetValue(Condition.Good);
                    foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _Signs)
                    {
                        // Each sign row was created with the sign's ID as its row id, so the same
                        // ID finds it here.
                        _SmartPropertyGrid.FindProperty(sign.ID).Property.Value.SetValue(Condition.Good);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Used for two things, chosen by eFormType: filling a new maintenance record from a work
        /// order, or editing that work order.
        /// </summary>
        public ActivityForm(ActivityFormLoad eFormType, SupportDetails support, WorkOrder workOrder, string crew)
            : this(eFormType, support, crew)
        {
            switch (eFormType)
            {
                case ActivityFormLoad.NewMaintenance:
                    // Date and crew come from the order's completion data. The memo joins three
                    // lines: the order number, the short description and the authorizer, for
                    // example "Work Order: 17", "Description: Replace post", "Authorized By: ...".
                    _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Date).Property.Value.SetValue(workOrder.DateCompleted);
                    _SmartPropertyGrid.FindProperty((int)MaintenanceFields.WorkCrew).Property.Value.SetValue(workOrder.AssignedTo);
                    _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Memo).Property.Value.SetValue("Work Order: " + workOrder.UserWorkOrderID.ToString() + Environment.NewLine +
                                                                                                          "Description: " + workOrder.DescriptionShort + Environment.NewLine +
                                                                                                          "Authorized By: " + workOrder.AuthorizedBy);
                    foreach (WorkOrderAsset wo in workOrder.WorkOrderAssets)
                    {
                        // An asset with SignID 0 stands for the support itself, which is how
                        // SaveWorkOrderAssets stores the Support row. Its work type therefore goes
                        // to the maintenance Support field, and every other asset fills the row of
                        // its sign.
                        if (wo.SignID == 0)
                        {
                            _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Support).Property.Value.SetValue(wo.WorkType);
                        }
                        else
                        {
                            _SmartPropertyGrid.FindProperty(wo.SignID).Property.Value.SetValue(wo.WorkType);
                        }
                    }
                    break;
                case ActivityFormLoad.EditWorkOrder:
                    PopulateWorkOrderDataExisting(workOrder);
                    break;
                default:
                    break;
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Read by the caller after the dialog closes. A new maintenance save replaces it with the
        /// crew that was entered.
        /// </summary>
        public string Crew
        {
            get { return _Crew; }
            set { if (_Crew != value) { _Crew = value; } }
        }
        /// <summary>
        /// Holds the work date of a new maintenance save after out-of-range values were replaced;
        /// the other save paths leave it unchanged.
        /// </summary>
        public DateTime ActivityDate
        {
            set { if (_ActivityDate != value) { _ActivityDate = value; } }
            get { return _ActivityDate; }
        }
        /// <summary>
        /// After a work order save this is the order reread from the database, so it includes the
        /// asset rows just written.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get { return _WorkOrder; }
            set { if (_WorkOrder != value) { _WorkOrder = value; } }
        }

        #endregion Properties

        #region Events...

        /// <summary>
        /// For edit types, CancelEdit undoes the changes the bound rows made to the object since
        /// BeginEdit at load, so a record the caller may still hold keeps its old values. New types
        /// have nothing to undo because their values live only in the grid. Any exception is shown
        /// to the user.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.EditInspection:
                        _Inspection.CancelEdit();
                        break;
                    case ActivityFormLoad.EditMaintenance:
                        _Maintenance.CancelEdit();
                        break;
                    case ActivityFormLoad.EditWorkOrder:
                        _WorkOrder.CancelEdit();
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
        /// Branches on _FormType. The New branches close the form only when their save succeeds, so
        /// a failed check leaves the dialog open for correction. An exception from any save is
        /// shown, and the form stays open.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    case ActivityFormLoad.EditInspection:
                        // No SQL runs in this form for the inspection edit; ending the edit on the
                        // loaded object is the whole save.
                        _Inspection.EndEdit();
                        DialogResult = DialogResult.OK;
                        Close();
                        break;
                    case ActivityFormLoad.NewInspection:
                        SaveNewInspection();
                        break;
                    case ActivityFormLoad.EditMaintenance:
                        _Maintenance.EndEdit();
                        Close();
                        break;
                    case ActivityFormLoad.NewMaintenance:
                        SaveNewMaintenance();
                        break;
                    case ActivityFormLoad.EditWorkOrder:
                        DateTime convertDate;
                        // A completed date before year 1900, such as the default DateTime in year
                        // 1, becomes today before the edit is ended.
                        if (!DateTime.TryParse(_WorkOrder.DateCompleted.ToString(), out convertDate) || _WorkOrder.DateCompleted.Year < 1900)
                        {
                            _WorkOrder.DateCompleted = DateTime.Today;
                        }
                        // The order of these steps matters. EndEdit finishes the order's own
                        // fields first. The asset rows are then rewritten from the grid. Install
                        // dates are set while _WorkOrder still holds the edited status, which is
                        // compared with _WorkOrderPreviousStatus.
                        _WorkOrder.EndEdit();
                        SaveWorkOrderAssets(_WorkOrder.ID);
                        UpdateInstallDate();
                        //Refresh in case of Multiple Updates
                        _WorkOrder = WorkOrder.GetWorkOrder(_WorkOrder.ID, _WorkOrder.SupportID);
                        DialogResult = DialogResult.OK;
                        Close();
                        break;
                    case ActivityFormLoad.NewWorkOrder:
                        SaveNewWorkOrder();
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Checks each changed value for the current form type. A date outside the accepted range
        /// shows a warning and is reset to today. For work orders, a change of status also shows or
        /// hides the completed date row.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                int iPropID = e.PropertyEnum.Property.Id;
                switch (_FormType)
                {
                    case ActivityFormLoad.NewMaintenance:
                    case ActivityFormLoad.EditMaintenance:
                        if (iPropID == (int)MaintenanceFields.Date)
                        {
                            // Accepted dates run from the start of 1900 up to the upper bound in
                            // the code. A typed year of 3000 or 1850 is rejected and becomes
                            // today.
                            DateTime dtMaintenanceDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                            if (dtMaintenanceDate > new DateTime(2079, 6, 6) || dtMaintenanceDate < new DateTime(1900, 1, 1))
                            {
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                            }
                        }
                        break;
                    case ActivityFormLoad.NewInspection:
                    case ActivityFormLoad.EditInspection:
                        if (iPropID == (int)InspectionFields.Date)
                        {
                            DateTime dtInspectionDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                            if (dtInspectionDate > new DateTime(2079, 6, 6) || dtInspectionDate < new DateTime(1900, 1, 1))
                            {
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                            }
                        }
                        break;
                    case ActivityFormLoad.NewWorkOrder:
                    case ActivityFormLoad.EditWorkOrder:
                        if (iPropID == (int)WorkOrderFields.CompletedDate || iPropID == (int)WorkOrderFields.EnteredDate)
                        {
                            DateTime dtWorkOrderDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                            if (dtWorkOrderDate > new DateTime(2079, 6, 6) || dtWorkOrderDate < new DateTime(1900, 1, 1))
                            {
                                MessageBox.Show("Invalid date entered.  Date will be reset to today.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                            }
                        }
                        // Choosing Completed stamps the completed date with today, replacing
                        // whatever it held, and shows the row. Any other status hides the row. A
                        // hidden row keeps its value, and SaveNewWorkOrder writes that value
                        // whatever the status is.
                        if (iPropID == (int)WorkOrderFields.Status)
                        {
                            if ((StatusWorkOrder)e.PropertyEnum.Property.Value.GetValue() == StatusWorkOrder.Completed)
                            {
                                PropertyEnumerator peComp = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate);
                                peComp.Property.Value.SetValue(DateTime.Today);
                                _SmartPropertyGrid.ShowProperty(peComp, true);
                            }
                            else
                            {
                                PropertyEnumerator peComp = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate);
                                _SmartPropertyGrid.ShowProperty(peComp, false);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion Events...

        #region Methods...

        /// <summary>
        /// Load the InspectionHist data from DB
        /// </summary>
        /// <param name="supportID"></param>
        /// <param name="date"></param>
        /// <param name="newInspectionID"></param>
        /// <param name="prevSuppCond"></param>
        /// <param name="prevObstr"></param>
        private void LoadLastInspection(int supportID, DateTime date, Int64 newInspectionID, ref short prevSuppCond, ref short prevObstr)
        {
            // Fills the two refs from earlier inspections of the same support. Only a ref still
            // holding -1 is filled, so a caller passes -2 for a value it does not want looked up.
            DataTable dtInspectionHist = new DataTable();
            dtInspectionHist.Columns.Add("SuppCond", typeof(short));
            dtInspectionHist.Columns.Add("Obstruct", typeof(short));
            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();
                using (DbCommand command = conn.CreateCommand())
                {
                    command.CommandType = System.Data.CommandType.Text;
                    // Skips rows where both values are 0. InspecDate <= date together with ID <
                    // new id leaves out the inspection just inserted and any inspection dated
                    // after it. Rows come newest first, and the higher ID wins when dates tie.
                    command.CommandText = @"SELECT SuppCond, Obstruct 
                                       FROM SIGN_Inspection 
                                       WHERE SupportID = @SupportID AND (SuppCond <> 0 or Obstruct <> 0) 
                                          AND InspecDate <= @Date AND ID < @ID
                                       ORDER BY InspecDate DESC, ID DESC";
                    command.AddParameterWithValue("@SupportID", supportID);
                    command.AddParameterWithValue("@Date", date);
                    command.AddParameterWithValue("@ID", newInspectionID);

                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        dtInspectionHist.Load(reader);
                    }
                }
                conn.Close();
            }
            
            // Rows are newest first, so each ref takes the first positive value it meets. Example:
            // prevSuppCond -1 and prevObstr -2 with rows (0,3), (2,0), (4,1) give prevSuppCond 2
            // and leave prevObstr at -2. If no row has a positive SuppCond, prevSuppCond stays -1.
            foreach (DataRow row in dtInspectionHist.Rows)
            {
                if (prevSuppCond == -1 && (short)row["SuppCond"] > 0)
                {
                    prevSuppCond = (short)row["SuppCond"];
                }
                if (prevObstr == -1 && (short)row["Obstruct"] > 0)
                {
                    prevObstr = (short)row["Obstruct"];
                }
            }
        }

        /// <summary>
        /// Get the details of the inspection with the given id and load it into the form
        /// </summary>
        /// <param name="inspectionID"></param>
        private void PopulateInspectionDataExisting(int inspectionID)
        {
            // Rows are bound by name to the loaded Inspection's members, so edits go straight to
            // the object. The name strings must match those members exactly.
            Text = "Edit Inspection";
            List<string> inspectorsList = new CrewList().InspectionCrewList;
            // The current crew is put first in the choice list when missing, so it can still be
            // picked.
            if (!inspectorsList.Contains(_Crew))
            {
                inspectorsList.Insert(0, _Crew);
            }

            _Inspection = VELVATEC.Roadsoft.Sign.PCL.OM.Inspection.GetInspection(inspectionID);

            // A missing inspection gets only a placeholder category and _Inspection stays null.
            if (_Inspection == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Inspection Not Found");
            }
            else
            {
                // Starts the edit that Cancel undoes and Save ends.
                _Inspection.BeginEdit();

                PropertyEnumerator peInspection = _SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Inspection Information");

                _SmartPropertyGrid.AppendProperty(peInspection, (int)InspectionFields.Date, "Date", _Inspection, "Date", "");
                _SmartPropertyGrid.AppendProperty(peInspection, _Inspection.ID, "Obstruction", _Inspection, "Obstruction", "");
                PropertyEnumerator peInspectors = _SmartPropertyGrid.AppendProperty(peInspection, _Inspection.ID, "Inspectors", _Inspection, "Inspectors", "", new PropertyValueDisplayedAsAttribute(inspectorsList));
                peInspectors.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editlist");
                peInspectors.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
                _SmartPropertyGrid.AppendProperty(peInspection, _Inspection.ID, "Nighttime Insp.", _Inspection, "IsNightInspection", "");

                peInspection = _SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Support");
                _SmartPropertyGrid.AppendProperty(peInspection, _Inspection.ID, "Condition", _Inspection, "SupportCondition", "");

                // Adds one category per sign condition stored with the inspection, using the sign
                // ID as the category id.
                foreach (SignCondition signCond in _Inspection.SignConditions)
                {
                    peInspection = _SmartPropertyGrid.AppendRootCategory(signCond.SignID, "Sign : " + signCond.MUTCD.ToString());
                    _SmartPropertyGrid.AppendProperty(peInspection, signCond.SignID, "Condition", signCond, "Condition", "");
                }
                _SmartPropertyGrid.AdjustLabelColumn();

                peInspection = _SmartPropertyGrid.AppendRootCategory(_Inspection.ID, "Memo");
                PropertyEnumerator peMemo = _SmartPropertyGrid.AppendProperty(peInspection, _Inspection.ID, "Memo", _Inspection, "Memo", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
                peMemo.Property.Look = new PropertyMultilineEditLook();
                peMemo.Property.HeightMultiplier = 3;
            }

            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Load the CrewList instance for inspections and Load in the brand new schmutz for an inspection.
        /// </summary>
        private void PopulateInspectionDataNew()
        {
            // Builds unbound rows with these defaults: today's date, no night inspection, no
            // obstruction, empty inspectors and memo, and Good for the support and every sign.
            // SaveNewInspection reads each value back through the InspectionFields id given here.
            Text = "Add Inspection";

            List<string> inspectorsList = new CrewList().InspectionCrewList;
            if (!inspectorsList.Contains(_Crew))
            {
                inspectorsList.Insert(0, _Crew);
            }

            PropertyEnumerator peInspection = _SmartPropertyGrid.AppendRootCategory((int)InspectionFields.InspectionInformation, "Inspection Information");

            _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.Date, "Date", typeof(DateTime), DateTime.Today, "");
            PropertyEnumerator peNightInsp = _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.NightInspection, "Nighttime Insp.", typeof(bool), false, "");
            peNightInsp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            peNightInsp.Property.Value.Look = new PropertyCheckboxLook();
            // The checkbox shows Yes or No text for the two bool values.
            peNightInsp.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

            _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.Obstruction, "Obstruction", typeof(Obstruction), Obstruction.None, "");
            PropertyEnumerator peInspectors = _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.Inspectors, "Inspectors", typeof(string), "", "", new PropertyValueDisplayedAsAttribute(inspectorsList));
            peInspectors.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editlist");
            peInspectors.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);

            PropertyEnumerator peMemo = _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.Memo, "Memo", typeof(string), "", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
            peMemo.Property.Look = new PropertyMultilineEditLook();
            peMemo.Property.HeightMultiplier = 3;

            // The support category has id 0, but its condition row uses SupportCondition, the id
            // that SaveNewInspection looks up.
            peInspection = _SmartPropertyGrid.AppendRootCategory(0, "Support Inspection");
            _SmartPropertyGrid.AppendManagedProperty(peInspection, (int)InspectionFields.SupportCondition, "Support Condition", typeof(Condition), Condition.Good, "");

            // Sign rows sit under the SignInspection category, each with its sign's ID as row id.
            // SaveNewInspection walks this category's children and writes each row id as SignID.
            peInspection = _SmartPropertyGrid.AppendRootCategory((int)InspectionFields.SignInspection, "Sign Inspection(s)");
            foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _Signs)
            {
                _SmartPropertyGrid.AppendManagedProperty(peInspection, sign.ID, "Sign : " + ((SignLibraryItem)sign).MUTCDCode.ToString(), typeof(Condition), Condition.Good, "");
            }
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Pull the existing maintenance data for this support and populate the form.
        /// </summary>
        /// <param name="maintenanceID"></param>
        private void PopulateMaintenanceDataExisting(int maintenanceID)
        {
            // Edits one stored maintenance row. The category is labelled Support when SignID is 0
            // and by the sign's code otherwise, and the rows are bound by name to the Maintenance
            // members.
            Text = "Edit Maintenance";

            CrewList lists = new CrewList();
            List<string> workerList = lists.MaintenanceCrewList;
            if (!workerList.Contains(_Crew))
            {
                workerList.Insert(0, _Crew);
            }
            // Authorizers for the choice list; unlike the crew list, the current crew is not added
            // to it.
            List<string> workAuthList = lists.WorkAuthorizationList;

            Maintenance maintenance = VELVATEC.Roadsoft.Sign.PCL.OM.Maintenance.GetMaintenance(maintenanceID);
            _Maintenance = maintenance;
            _Maintenance.BeginEdit();

            if (maintenance != null)
            {
                PropertyEnumerator peMaintenance = null;
                if (maintenance.SignID == 0)
                {
                    peMaintenance = _SmartPropertyGrid.AppendRootCategory(maintenance.ID, "Support");
                }
                else
                {
                    peMaintenance = _SmartPropertyGrid.AppendRootCategory(maintenance.ID, "Sign : " + maintenance.MUTCD.ToString());
                }
                // Expanded once on creation and again after its rows are added.
                _SmartPropertyGrid.ExpandProperty(peMaintenance, true);
                if (peMaintenance != null)
                {
                    _SmartPropertyGrid.AppendProperty(peMaintenance, (int)MaintenanceFields.Date, "Maintenance Date", maintenance, "Date", "");
                    _SmartPropertyGrid.AppendProperty(peMaintenance, (int)MaintenanceFields.Activity, "Activity", maintenance, "Type", "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));
                    _SmartPropertyGrid.AppendProperty(peMaintenance, (int)MaintenanceFields.Reason, "Reason", maintenance, "Reason", "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkReasonLookup.ToArray()));
                    _SmartPropertyGrid.AppendProperty(peMaintenance, (int)MaintenanceFields.Authorization, "Authorized By", maintenance, "Authorization", "", new PropertyValueDisplayedAsAttribute(workAuthList));
                    PropertyEnumerator peWorkCrew = _SmartPropertyGrid.AppendProperty(peMaintenance, maintenance.ID, "Work Crew", maintenance, "Crew", "", new PropertyValueDisplayedAsAttribute(workerList));
                    peWorkCrew.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editlist");
                    peWorkCrew.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);

                    PropertyEnumerator peMemo = _SmartPropertyGrid.AppendProperty(peMaintenance, maintenance.ID, "Memo", maintenance, "Memo", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
                    peMemo.Property.Look = new PropertyMultilineEditLook();
                    peMemo.Property.HeightMultiplier = 3;
                    _SmartPropertyGrid.ExpandProperty(peMaintenance, true);
                }
            }
            else
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Maintenance Not Found");
            }
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Load the CrewList instance for maintenance and Load in the brand new schmutz for a maintenance.
        /// </summary>
        private void PopulateMaintenanceDataNew()
        {
            // Builds unbound rows for a new maintenance entry, defaulting to today and to lookup
            // entry 0 for the reason and every work type. The AppliesTo category holds the Support
            // row first, with id MaintenanceFields.Support, and then one row per sign with the
            // sign's ID. Both save loops in SaveNewMaintenance depend on that layout.
            Text = "Add Maintenance";

            CrewList lists = new CrewList();
            PropertyEnumerator peMaintenance;
            PropertyEnumerator peMemo;
            List<string> workerList = lists.MaintenanceCrewList;
            if (!workerList.Contains(_Crew))
            {
                workerList.Insert(0, _Crew);
            }
            List<string> workAuthList = lists.WorkAuthorizationList;


            peMaintenance = _SmartPropertyGrid.AppendRootCategory((int)MaintenanceFields.MaintenanceInformation, "Maintenance Information");
            _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.Date, "Date", typeof(DateTime), DateTime.Today, "");
            _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.Reason, "Reason", typeof(WorkReasonLookupValue), Lookups.WorkReasonLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkReasonLookup.ToArray()));
            _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.Authorization, "Authorized By", typeof(string), "", "", new PropertyValueDisplayedAsAttribute(workAuthList));
            PropertyEnumerator peWorkCrew = _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.WorkCrew, "Work Crew", typeof(string), "", "", new PropertyValueDisplayedAsAttribute(workerList));
            peWorkCrew.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editlist");
            peWorkCrew.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
            peMemo = _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.Memo, "Memo", typeof(string), "", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
            peMemo.Property.Look = new PropertyMultilineEditLook();
            peMemo.Property.HeightMultiplier = 3;

            peMaintenance = _SmartPropertyGrid.AppendRootCategory((int)MaintenanceFields.AppliesTo, "Apply Maintenance To: (Asset/Activity)");
            // Work type 0 is the no-activity choice; SaveNewMaintenance writes only rows whose
            // chosen type ID is above 0.
            _SmartPropertyGrid.AppendManagedProperty(peMaintenance, (int)MaintenanceFields.Support, "Support", typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray())).Property.BackColor = _RequiredFldColor;
            foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _Signs)
            {
                _SmartPropertyGrid.AppendManagedProperty(peMaintenance, sign.ID, "Sign : " + sign.MUTCDCode.ToString(), typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray())).Property.BackColor = _RequiredFldColor;
            }
            _SmartPropertyGrid.ExpandProperty(peMaintenance, true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Get the details of the work order and load the details into the form.
        /// </summary>
        /// <param name="workOrder"></param>
        private void PopulateWorkOrderDataExisting(WorkOrder workOrder)
        {
            // Binds the order's own fields by name to the WorkOrder members. The applies-to
            // section is built as unbound rows instead, because SaveWorkOrderAssets writes the
            // assets separately.
            Text = "Edit Work Order";
            _WorkOrder = workOrder;
            // Taken before any edit so UpdateInstallDate can recognise a move into Completed.
            _WorkOrderPreviousStatus = workOrder.Status;
            _WorkOrder.BeginEdit();

            if (workOrder != null)
            {
                PropertyEnumerator peWorkOrder = _SmartPropertyGrid.AppendRootCategory(workOrder.ID, "Work Order Information");
                PropertyEnumerator peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, (int)WorkOrderFields.UserWorkOrderID, "Work Order ID", workOrder, "UserWorkOrderID", "");
                peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(25);
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, (int)WorkOrderFields.EnteredDate, "Entered Date", workOrder, "DateEntered", "");
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, (int)WorkOrderFields.Status, "Status", workOrder, "Status", "");
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, (int)WorkOrderFields.CompletedDate, "Completed Date", workOrder, "DateCompleted", "");
                // The completed date row is hidden unless the order is already Completed; the
                // status handler shows or hides it after that.
                if (workOrder.Status != StatusWorkOrder.Completed)
                {
                    _SmartPropertyGrid.ShowProperty(peItem, false);
                }
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Priority", workOrder, "Priority", "");
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Assigned To", workOrder, "AssignedTo", "");
                peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Authorized By", workOrder, "AuthorizedBy", "");
                peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Short Desc.", workOrder, "DescriptionShort", "");
                peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(80);
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Work Details", workOrder, "Description", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
                peItem.Property.Look = new PropertyMultilineEditLook();
                peItem.Property.HeightMultiplier = 3;
                peItem = _SmartPropertyGrid.AppendProperty(peWorkOrder, workOrder.ID, "Worker Comments", workOrder, "Comments", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
                peItem.Property.Look = new PropertyMultilineEditLook();
                peItem.Property.HeightMultiplier = 3;

                peWorkOrder = _SmartPropertyGrid.AppendRootCategory((int)WorkOrderFields.AppliesTo, "Work Order Applies To: (Asset/Activity)");
                // The Support row uses id 0, which is the SignID that SaveWorkOrderAssets writes
                // for it and that stored support assets carry.
                peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, 0, "Support", typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));

                foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _Signs)
                {
                    peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, sign.ID, "Sign : " + sign.MUTCDCode, typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));
                }

                // Each stored asset sets the type of the row with its SignID; an asset with no
                // matching row is skipped.
                foreach (WorkOrderAsset woi in workOrder.WorkOrderAssets)
                {
                    peItem = _SmartPropertyGrid.FindProperty(woi.SignID);
                    if (peItem != null)
                    {
                        peItem.Property.Value.SetValue(woi.WorkType);
                    }
                }
            }
            else
            {
                _SmartPropertyGrid.AppendRootCategory(0, "Work Order Not Found");
            }
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Initialize all the properties for a Work Order and load them into the form.
        /// </summary>
        private void PopulateWorkOrderDataNew()
        {
            // A new order counts as Scheduled before saving, so saving it as Completed starts the
            // install date update.
            _WorkOrderPreviousStatus = StatusWorkOrder.Scheduled;
            Text = "Add Work Order";

            // Rows default to today's dates, Scheduled status, Low priority and empty text. The
            // completed date row starts hidden but holds today's date.
            PropertyEnumerator peWorkOrder = _SmartPropertyGrid.AppendRootCategory((int)WorkOrderFields.WorkOrderInformation, "Work Order Information");
            PropertyEnumerator peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.UserWorkOrderID, "Work Order ID", typeof(string), "", "");
            peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(25);
            peItem.Property.BackColor = _RequiredFldColor;
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.EnteredDate, "Entered Date", typeof(DateTime), DateTime.Today, "");
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.Status, "Status", typeof(StatusWorkOrder), StatusWorkOrder.Scheduled, "");
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.CompletedDate, "Completed Date", typeof(DateTime), DateTime.Today, "");
            _SmartPropertyGrid.ShowProperty(peItem, false);
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.Priority, "Priority", typeof(PriorityWorkOrder), PriorityWorkOrder.Low, "");
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.AssignedTo, "Assigned To", typeof(string), "", "");
            peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.AuthorizedBy, "Authorized By", typeof(string), "", "");
            peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(50);
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.ShortDesc, "Short Desc.", typeof(string), "", "");
            peItem.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(80);
            peItem.Property.BackColor = _RequiredFldColor;
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.WorkDetails, "Work Details", typeof(string), "", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
            peItem.Property.Look = new PropertyMultilineEditLook();
            peItem.Property.HeightMultiplier = 3;
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, (int)WorkOrderFields.Comments, "Worker Comments", typeof(string), "", "", new System.ComponentModel.EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)));
            peItem.Property.Look = new PropertyMultilineEditLook();
            peItem.Property.HeightMultiplier = 3;

            peWorkOrder = _SmartPropertyGrid.AppendRootCategory((int)WorkOrderFields.AppliesTo, "Work Order Applies To: (Asset/Activity)");
            // The Support row again uses id 0, matching the SignID stored for support assets.
            peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, 0, "Support", typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));
            peItem.Property.BackColor = _RequiredFldColor;
            foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _Signs)
            {
                peItem = _SmartPropertyGrid.AppendManagedProperty(peWorkOrder, sign.ID, "Sign : " + sign.MUTCDCode, typeof(WorkTypeLookupValue), Lookups.WorkTypeLookup.GetByID(0), "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));
                peItem.Property.BackColor = _RequiredFldColor;
            }
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Checks that at least one applies-to row has a work type and reads the shared fields. It
        /// then inserts one SIGN_Maint row for the support with SignID 0 and one for each sign with
        /// a type, each in its own transaction, and closes with OK. Example: support type 0, sign A
        /// type 3 and sign B type 5 write two rows, and only sign B's DateInst is set to the work
        /// date.
        /// </summary>
        private void SaveNewMaintenance()
        {
            //MAINTENANCE
            bool bApply = false;
            // bMaintEntered means the Support row has a type; bApply means at least one sign row
            // has one.
            bool bMaintEntered = false;
            WorkTypeLookupValue support = null;
            PropertyEnumerator peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.AppliesTo);
            if (peItem != null)
            {
                // Restricting the enumerator keeps the walk to the rows under AppliesTo, ending at
                // RightBound.
                peItem.RestrictedToThisLevelAndUnder = true;
                peItem.MoveNext();
                while (peItem != peItem.RightBound)
                {
                    if (peItem.Property.Id == (int)MaintenanceFields.Support)
                    {
                        support = (WorkTypeLookupValue)peItem.Property.Value.GetValue();
                        if (support.ID > 0)
                        {
                            bMaintEntered = true;
                        }
                    }
                    else
                    {
                        if (((WorkTypeLookupValue)peItem.Property.Value.GetValue()).ID > 0)
                        {
                            bApply = true;
                        }
                    }
                    peItem.MoveNext();
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // If both flags are false nothing would be written, so the user is asked to pick an
            // activity and the dialog stays open.
            if (!bApply && !bMaintEntered)
            {
                MessageBox.Show(this, "Please choose an activity for the support or a sign in order to apply the maintenance.", "Choose Support/Sign Activity", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Date);
            DateTime workDate = (DateTime)peItem.Property.Value.GetValue();
            DateTime convertDate;
            // Years before 1950 are replaced by today. The grid handler rejects only years before
            // 1900, so a year between 1900 and 1949 passes the editor but is saved as today.
            if (!DateTime.TryParse(workDate.ToString(), out convertDate) || workDate.Year < 1950)
            {
                workDate = DateTime.Today;
            }
            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Authorization);
            string wrkAuthBy = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Reason);
            WorkReasonLookupValue workReason = (WorkReasonLookupValue)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Memo);
            string memo = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.WorkCrew);
            string sCrew = (string)peItem.Property.Value.GetValue();

            if (bMaintEntered)
            {
                using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    conn.Open();
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // WorkDate is sent as yyyy-MM-dd text, and SignID 0 marks the row as
                            // the support's.
                            DALUtils.Inline.ExecuteNonQuery(trans,
                                @"INSERT INTO SIGN_Maint ( SupportID, SignID, WorkDate, WorkType, WorkReason, WorkAuthorization, sCrew, Memo )
                                   VALUES (@SupportID, @SignID, @WorkDate, @WorkType, @WorkReason, @WorkAuthorization, @sCrew, @Memo )",
                                "@SupportID", _SupportID,
                                "@SignID", 0,
                                "@WorkDate", string.Format("{0:yyyy-MM-dd}", workDate),
                                "@WorkType", support.ID,
                                "@WorkReason", workReason.ID,
                                "@WorkAuthorization", wrkAuthBy,
                                "@Memo", memo,
                                "@sCrew", sCrew
                                );

                            //Set Install Date & IsUpdated RE: #131
                            if (support.ID == 1 || support.ID == 5)
                            {
                                // Work types 1 and 5 also copy the work date into the support's
                                // DateInst; any other type only flags the support as updated.
                                DALUtils.Inline.ExecuteNonQuery(trans,
                                    @"UPDATE SIGN_Support SET DateInst = @WorkDate, IsUpdated=1 WHERE ID = @SupportID ",
                                    "@SupportID", _SupportID,
                                    "@WorkDate", workDate);
                            }
                            else
                            {
                                DALUtils.Inline.ExecuteNonQuery(trans,
                                        @"UPDATE SIGN_Support SET IsUpdated=1 WHERE SIGN_Support.ID = @SupportID",
                                        "@SupportID", _SupportID
                                    );
                            }

                            trans.Commit();
                        }
                        catch (Exception e)
                        {
                            // Rollback keeps the support row and its flag together. The wrapped
                            // exception reaches the Save handler, which shows it and leaves the
                            // dialog open.
                            trans.Rollback();
                            throw new SignOMException("Failed inserting Support Maintenance into the database.", e);
                        }
                    }
                    conn.Close();
                }
            }

            // The sign rows follow the Support row, so the walk starts there and steps forward to
            // RightBound. Each row's id is the sign ID written as SignID.
            peItem = _SmartPropertyGrid.FindProperty((int)MaintenanceFields.Support);
            if (peItem != null)
            {
                peItem.RestrictedToThisLevelAndUnder = true;
                peItem.MoveNext();
                while (peItem != peItem.RightBound)
                {
                    WorkTypeLookupValue sign = (WorkTypeLookupValue)peItem.Property.Value.GetValue();

                    if (sign.ID > 0)
                    {
                        // Each sign gets its own connection and transaction, so a failure on one
                        // sign leaves the rows already committed for the support and for earlier
                        // signs.
                        using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                        {
                            conn.Open();
                            using (DbTransaction trans = conn.BeginTransaction())
                            {
                                try
                                {
                                    DALUtils.Inline.ExecuteNonQuery(trans,
                                        @"INSERT INTO SIGN_Maint ( SupportID, SignID, WorkDate, WorkType, WorkReason, WorkAuthorization, sCrew, Memo )
                                         VALUES (@SupportID, @SignID, @WorkDate, @WorkType, @WorkReason, @WorkAuthorization, @sCrew, @Memo )",
                                        "@SupportID", _SupportID,
                                        "@SignID", peItem.Property.Id,
                                        "@WorkDate", string.Format("{0:yyyy-MM-dd}", workDate),
                                        "@WorkType", sign.ID,
                                        "@WorkReason", workReason.ID,
                                        "@WorkAuthorization", wrkAuthBy,
                                        "@Memo", memo,
                                        "@sCrew", sCrew
                                    );

                                    //Set Install Date & IsUpdated RE: #131
                                    if (sign.ID == 1 || sign.ID == 5)
                                    {
                                        // Only types 1 and 5 change the SIGN row; other types
                                        // insert the maintenance row alone.
                                        DALUtils.Inline.ExecuteNonQuery(trans,
                                            @"UPDATE SIGN SET DateInst = @WorkDate, IsUpdated=1 WHERE ID = @SignID AND SupportID = @SupportID ",
                                            "@SupportID", _SupportID,
                                            "@SignID", peItem.Property.Id,
                                            "@WorkDate", workDate);
                                    }

                                    trans.Commit();
                                }
                                catch (Exception e)
                                {
                                    trans.Rollback();
                                    throw new SignOMException("Failed inserting Support Maintenance into the database.", e);
                                }
                            }
                            conn.Close();
                        }
                    }
                    peItem.MoveNext();
                }
                // Reached only when the Support row is found. The saved crew and date become the
                // form's results before it closes with OK.
                _Crew = sCrew;
                _ActivityDate = workDate;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Checks that something is in service and inserts the inspection with zero priorities. It
        /// then inserts a SIGN_SignCond row per sign while keeping the largest sign category
        /// weight. Finally it computes and stores the support and obstruction priorities and marks
        /// the support inspected.
        /// </summary>
        private void SaveNewInspection()
        {
            PropertyEnumerator peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.SupportCondition);
            bool bCondition = false;
            Condition eCond;
            if (peItem != null)
            {
                eCond = (Condition)peItem.Property.Value.GetValue();
                // An Offline support is accepted only if at least one sign is not Offline.
                // Example: support Offline with signs Offline and Good passes; support Offline
                // with every sign Offline, or with no signs, is refused.
                if (eCond == Condition.Offline)
                {
                    peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.SignInspection);
                    if (peItem != null)
                    {
                        peItem.RestrictedToThisLevelAndUnder = true;
                        peItem.MoveNext();
                        while (peItem != peItem.RightBound)
                        {
                            Condition sgnCond = (Condition)peItem.Property.Value.GetValue();
                            if (sgnCond != Condition.Offline)
                            {
                                bCondition = true;
                            }
                            peItem.MoveNext();
                        }
                    }
                }
                else
                {
                    bCondition = true;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!bCondition)
            {
                MessageBox.Show(this, "Please choose a condition for the support or a sign.", "Choose Condition", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.Date);
            DateTime inspecDate = (DateTime)peItem.Property.Value.GetValue();
            DateTime convertDate;
            // Years before 1950 become today, as in the maintenance save.
            if (!DateTime.TryParse(inspecDate.ToString(), out convertDate) || inspecDate.Year < 1950)
            {
                inspecDate = DateTime.Today;
            }
            peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.Inspectors);
            string inspectors = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.Memo);
            string memo = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.NightInspection);
            bool nightInspection = (bool)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.Obstruction);
            Obstruction obstr = (Obstruction)peItem.Property.Value.GetValue();

            Int64 newID = 0; 
            try
            {
                // Parameters are name/value pairs. Both priorities start at 0 and are filled by
                // the final update once the sign weights are known.
                object[] parameters =
                {
                    "@InspecDate", String.Format("{0:yyyy-MM-dd}", inspecDate),
                    "@SupportID", _SupportID,
                    "@SuppCond", eCond,
                    "@Obstruct", obstr,
                    "@sInspectors", inspectors,
                    "@bNightInsp", nightInspection,
                    "@Memo", memo,
                    "@SuppPriority", 0,
                    "@ObstrPriority", 0
                };
                // The insert and SELECT last_insert_rowid() run as one command, so the scalar is
                // the new inspection's id. LoadLastInspection later uses that id to leave the new
                // row out.
                newID = (Int64)DALUtils.Inline.GetScalar(
                        DAL.OMDAL.ConnectionProvider,
                        @"INSERT INTO SIGN_Inspection ( InspecDate, SupportID, SuppCond, Obstruct, sInspectors, bNightInsp, Memo, SuppPriority, ObstrPriority )
                                 VALUES (@InspecDate, @SupportID, @SuppCond, @Obstruct, @sInspectors, @bNightInsp, @Memo, @SuppPriority, @ObstrPriority);
                       SELECT last_insert_rowid() AS [ID]",
                    parameters
                    );
            }
            catch (Exception e)
            {
                newID = 0;
                throw new SignOMException("Error saving support inspection. Support Inspection not saved.", e);
            }

            // Sign rows and priorities are written only after the inspection row has an id.
            if (newID > 0)
            {
                //Insert Sign Inspections
                short calcSuppPriority = 0;
                peItem = _SmartPropertyGrid.FindProperty((int)InspectionFields.SignInspection);
                if (peItem != null)
                {
                    peItem.RestrictedToThisLevelAndUnder = true;
                    peItem.MoveNext();
                    while (peItem != peItem.RightBound)
                    {
                        Condition eSignCond = (Condition)peItem.Property.Value.GetValue();
                        // The support's weight is the largest sign category weight; for example,
                        // weights 2, 4 and 3 give calcSuppPriority 4. With no signs it stays 0,
                        // which makes both support priorities 0.
                        short calcSignCatPriority = VELVATEC.Roadsoft.Sign.PCL.OM.Sign.GetCategoryWeight(peItem.Property.Id, _SupportID);
                        if (calcSignCatPriority > calcSuppPriority)
                        {
                            calcSuppPriority = calcSignCatPriority;
                        }
                        // A sign's priority is its category weight times PriorityConvert of its
                        // condition with second argument 1.
                        int calcSignPriority = calcSignCatPriority * Inspection.PriorityConvert(eSignCond, 1);
                        using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                        {
                            conn.Open();
                            using (DbTransaction trans = conn.BeginTransaction())
                            {
                                try
                                {
                                    DALUtils.Inline.ExecuteNonQuery(trans,
                                        @"INSERT INTO SIGN_SignCond ( InspectID, SignID, SupportID, SignCond, SignPriority )
                                                VALUES (@InspectID, @SignID, @SupportID, @SignCond, @SignPriority)",
                                        "@InspectID", newID,
                                        "@SignID", peItem.Property.Id,
                                        "@SupportID", _SupportID,
                                        "@SignCond", eSignCond,
                                        "@SignPriority", calcSignPriority);
                                    // Points the sign's LastInspID at the new inspection and flags
                                    // the sign as updated, in the same transaction as its
                                    // condition row.
                                    DALUtils.Inline.ExecuteNonQuery(trans,
                                        @"UPDATE SIGN SET [LastInspID] = @LastInspID, IsUpdated=1
                                   WHERE SIGN.ID = @SignID AND SIGN.SupportID = @SupportID",
                                        "@LastInspID", newID,
                                        "@SignID", peItem.Property.Id,
                                        "@SupportID", _SupportID
                                        );

                                    trans.Commit();
                                }
                                catch (Exception e)
                                {
                                    newID = 0;
                                    trans.Rollback();
                                    throw new SignOMException("Error saving Sign inspections. Sign Inspections not saved.", e);
                                }
                            }
                            conn.Close();
                        }
                        peItem.MoveNext();
                    }
                    // -2 means use this inspection's own value and -1 means look back at earlier
                    // inspections. An Offline support, or an obstruction of None, asks
                    // LoadLastInspection for the last positive value, and anything still negative
                    // afterwards falls back to this inspection's value. Example: an Offline
                    // support whose previous inspection recorded condition 2 gets its priority
                    // from 2.
                    short SupportCondFinal = -2;
                    short ObstrCondFinal = -2;
                    if (eCond == Condition.Offline)
                    {
                        SupportCondFinal = -1;
                    }
                    if (obstr == Obstruction.None)
                    {
                        ObstrCondFinal = -1;
                    }

                    if (SupportCondFinal == -1 || ObstrCondFinal == -1)
                    {
                        LoadLastInspection(_SupportID, inspecDate, newID, ref SupportCondFinal, ref ObstrCondFinal);
                    }
                    if (SupportCondFinal < 0)
                    {
                        SupportCondFinal = (short)eCond;
                    }
                    if (ObstrCondFinal < 0)
                    {
                        ObstrCondFinal = (short)obstr;
                    }

                    // Both priorities scale the support weight. PriorityConvert receives the
                    // support condition with 2 and the obstruction with 3.
                    int ipriSupp = calcSuppPriority * Inspection.PriorityConvert(SupportCondFinal, 2);
                    int ipriObstr = calcSuppPriority * Inspection.PriorityConvert(ObstrCondFinal, 3);


                    using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                    {
                        conn.Open();
                        using (DbTransaction trans = conn.BeginTransaction())
                        {
                            try
                            {
                                DALUtils.Inline.ExecuteNonQuery(trans, @"UPDATE SIGN_Inspection 
                              SET SuppPriority = @SuppPriority, ObstrPriority = @ObstrPriority
                              WHERE ID = @NewID", "@NewID", newID, "@SuppPriority", ipriSupp, "@ObstrPriority", ipriObstr);
                                DALUtils.Inline.ExecuteNonQuery(trans, @"UPDATE SIGN_Support SET LastInspID = @LastInspID, IsUpdated=1
                              WHERE SIGN_Support.ID = @SupportID", "@LastInspID", newID, "@SupportID", _SupportID);
                                // Sets inspStatus to Existing_Complete on the TTK_Sign_FEA row
                                // whose ID is the support ID.
                                DALUtils.Inline.ExecuteNonQuery(trans, @"UPDATE TTK_Sign_FEA SET inspStatus=@InspStatus WHERE ID=@ID ", "@InspStatus", SignStatus.Existing_Complete, "@ID", _SupportID);

                                trans.Commit();
                            }
                            catch (Exception e)
                            {
                                newID = 0;
                                trans.Rollback();
                                throw new SignOMException("Error updating Support Priorities.", e);
                            }
                        }
                        conn.Close();
                    }
                    // The dialog closes with OK only after all three write stages succeed; an
                    // exception above leaves it open with the error shown.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // Reached when the SignInspection category is not found. By then the
                    // inspection row is already inserted with zero priorities.
                    MessageBox.Show(this, "Inspection not saved", "Inspection Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Requires at least one applies-to type, a work order ID and a short description. It then
        /// inserts the order and flags the support in one transaction, writes the asset rows,
        /// reloads the order into _WorkOrder and sets install dates before closing with OK.
        /// </summary>
        private void SaveNewWorkOrder()
        {
            bool bApply = false;
            PropertyEnumerator peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AppliesTo);
            if (peItem != null)
            {
                peItem.RestrictedToThisLevelAndUnder = true;
                peItem.MoveNext();
                while (peItem != peItem.RightBound)
                {
                    // Any type ID other than 0 counts, including the one on the Support row.
                    if (((WorkTypeLookupValue)peItem.Property.Value.GetValue()).ID != 0)
                    {
                        bApply = true;
                    }
                    peItem.MoveNext();
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!bApply)
            {
                MessageBox.Show(this, "Please choose the support or a sign to apply the work order.", "Choose Support/Sign", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.UserWorkOrderID);
            string userWoId;
            if (peItem != null)
            {
                userWoId = (string)peItem.Property.Value.GetValue();
                // An empty ID fails here; the row's validator limits its length to 25 characters
                // while editing.
                if (userWoId.Length == 0)
                {
                    MessageBox.Show(this, "Please enter a work order ID.", "Enter Work Order ID", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.ShortDesc);
            string shortDesc;
            if (peItem != null )
            {
                shortDesc = (string)peItem.Property.Value.GetValue();
                if (shortDesc.Length == 0)
                {
                    MessageBox.Show(this, "Please enter a short description.", "Enter Short Description", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AssignedTo);
            string assignedTo = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AuthorizedBy);
            string wrkAuthBy = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Comments);
            string comments = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.WorkDetails);
            string details = (string)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate);
            DateTime comDate = (DateTime)peItem.Property.Value.GetValue();
            DateTime convertDate;
            // The completed date is stored whatever the status. Years before 1900 become today,
            // while the entered date below uses 1950 as its limit.
            if (!DateTime.TryParse(comDate.ToString(), out convertDate) || comDate.Year < 1900)
            {
                comDate = DateTime.Today;
            }
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.EnteredDate);
            DateTime entered = (DateTime)peItem.Property.Value.GetValue();
            if (!DateTime.TryParse(entered.ToString(), out convertDate) || entered.Year < 1950)
            {
                entered = DateTime.Today;
            }

            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Priority);
            PriorityWorkOrder pri = (PriorityWorkOrder)peItem.Property.Value.GetValue();
            peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.Status);
            StatusWorkOrder status = (StatusWorkOrder)peItem.Property.Value.GetValue();

            Int64 newID;
            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();
                using (DbTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        // IsUpdated is set to '1' in the insert, and the new id comes from
                        // last_insert_rowid in the same command and transaction.
                        newID = (Int64)DALUtils.Inline.GetScalar(trans,
                        @"INSERT INTO SIGN_WorkOrder ( Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, 
                           WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID, IsUpdated ) VALUES( @Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, 
                           @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID, '1' );
                       SELECT last_insert_rowid() AS [ID]",
                            "@Status", status,
                            "@Priority", pri,
                            "@EnteredDate", String.Format("{0:yyyy-MM-dd}", entered),
                            "@ComplDate", String.Format("{0:yyyy-MM-dd}", comDate),
                            "@ShortDesc", shortDesc,
                            "@Description", details,
                            "@WorkAuthBy", wrkAuthBy,
                            "@AssignedTo", assignedTo,
                            "@WorkerComments", comments,
                            "@UserWorkOrderID", userWoId
                        );

                        //Set IsUpdated RE: #131
                        DALUtils.Inline.ExecuteNonQuery(trans,
                            @"UPDATE SIGN_Support SET IsUpdated=1 WHERE SIGN_Support.ID = @SupportID",
                            "@SupportID", _SupportID
                            );

                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        newID = 0;
                        trans.Rollback();
                        throw new SignOMException("Error saving work order.", e);
                    }
                }
                conn.Close();
            }

            if (newID > 0)
            {
                // The assets are written after the commit, each statement on its own, so a failure
                // here leaves the order saved without all of its assets.
                SaveWorkOrderAssets(newID);
                int iNewID;
                // The reload takes an int; TryParse leaves iNewID at 0 if the id exceeds the int
                // range.
                Int32.TryParse(newID.ToString(), out iNewID);
                _WorkOrder = WorkOrder.GetWorkOrder(iNewID, _SupportID);
                UpdateInstallDate();
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, "Work Order not saved", "Work Order Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        /// <summary>
        /// Replaces this order's asset rows for the support. It deletes all of them, then inserts
        /// one SIGN_WOSuppSign row per applies-to row whose type ID is not 0, with the row id as
        /// SignID (0 for the Support row). Deleting first means saving an edited order again
        /// rewrites its rows instead of adding duplicates.
        /// </summary>
        private void SaveWorkOrderAssets(long workOrderID)
        {
            PropertyEnumerator peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AppliesTo);
            if (peItem != null)
            {
                // The delete and each insert run separately with no shared transaction, so a
                // failure partway leaves only the rows inserted before it.
                DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, true, 
                    "DELETE FROM SIGN_WOSuppSign WHERE WOItemID=@ID AND SupportID=@SupportID", 
                    "@ID", workOrderID, 
                    "@SupportID", _SupportID);
                peItem.RestrictedToThisLevelAndUnder = true;
                peItem.MoveNext();
                while (peItem != peItem.RightBound)
                {
                    int iSignID = peItem.Property.Id;
                    WorkTypeLookupValue sign = (WorkTypeLookupValue)peItem.Property.Value.GetValue();

                    if (sign.ID != 0) //No Activity now expected to be 0, formerly -1
                    {
                        DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, true,
                            @"INSERT INTO SIGN_WOSuppSign ( WOItemID, SignID, SupportID, WorkType )
                                          VALUES (@WOItemID, @SignID, @SupportID, @WorkType)",
                            "@WOItemID", workOrderID,
                            "@SupportID", _SupportID,
                            "@SignID", iSignID,
                            "@WorkType", sign.ID
                            );
                    }
                    peItem.MoveNext();
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to locate the data properly.", "UhOh", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Update relevant install dates after changing the Work order
        /// </summary>
        private void UpdateInstallDate()
        {
            // Acts only when the order moves into Completed: the previous status is not Completed
            // and the current one is. Example: an order loaded as Scheduled and saved as Completed
            // updates dates; one loaded as Completed and saved again does nothing.
            if (_WorkOrder.Status == StatusWorkOrder.Completed && _WorkOrderPreviousStatus != StatusWorkOrder.Completed)
            {
                PropertyEnumerator peItem = _SmartPropertyGrid.FindProperty((int)WorkOrderFields.AppliesTo);
                if (peItem != null)
                {
                    peItem.RestrictedToThisLevelAndUnder = true;
                    peItem.MoveNext();
                    while (peItem != peItem.RightBound)
                    {
                        int iSignID = peItem.Property.Id;
                        WorkTypeLookupValue sign = (WorkTypeLookupValue)peItem.Property.Value.GetValue();

                        // Types 1 and 5 set DateInst on the SIGN row whose ID is the row id. The
                        // date is the completed date read from the grid, not from _WorkOrder.
                        if (sign.ID == 1 || sign.ID == 5)
                        {
                            DateTime wrkDate = (DateTime)_SmartPropertyGrid.FindProperty((int)WorkOrderFields.CompletedDate).Property.Value.GetValue();
                            DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, true,
                            @"UPDATE SIGN SET DateInst = @WorkDate, IsUpdated=1 WHERE ID = @SignID AND SupportID = @SupportID ",
                                "@SupportID", _SupportID,
                                "@SignID", iSignID,
                                "@WorkDate", wrkDate);
                        }
                        peItem.MoveNext();
                    }
                }
            }
        }

        #endregion Methods...

        #region Dispose
        /// <summary>
        /// Disposes the designer's component container when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion dispose

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;

        /// <summary>
        /// Designer layout: the grid fills the top row of a two-row table, with Save and Cancel
        /// right-aligned below it. AcceptButton maps Enter to Save and CancelButton maps Esc to
        /// Cancel, and the grid's PropertyChanged is wired to the validation handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CancelButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RootTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(402, 397);
            this._SmartPropertyGrid.TabIndex = 4;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyInChildProperties;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(327, 3);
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
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(257, 3);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(3);
            this._SaveButton.Size = new System.Drawing.Size(64, 60);
            this._SaveButton.TabIndex = 6;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(408, 475);
            this._RootTableLayoutPanel.TabIndex = 8;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._CancelButton, 1, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 406);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(402, 66);
            this._ButtonsTableLayoutPanel.TabIndex = 9;
            // 
            // ActivityForm
            // 
            this.AcceptButton = this._SaveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(408, 475);
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ActivityForm";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Row ids for the inspection grid. They are negative and distinct, so they stay apart from
        /// the sign IDs used as row ids in the same grid as long as those are not negative.
        /// </summary>
        private enum InspectionFields : int
        {
            InspectionInformation = -1,
            Date = -2,
            Obstruction = -3,
            Inspectors = -4,
            NightInspection = -5,
            Memo = -6,
            SupportCondition = -7,
            SignInspection = -8,
        }

        /// <summary>
        /// Row ids for the maintenance grid; Support is the support's work type row under
        /// AppliesTo. The values overlap with the other enums, and each form builds a grid for only
        /// one record kind.
        /// </summary>
        private enum MaintenanceFields : int
        {
            MaintenanceInformation = -1,
            Date = -2,
            Activity = -3,
            Reason = -4,
            Authorization = -5,
            WorkCrew = -6,
            Memo = -7,
            AppliesTo = -8,
            Support = -9,
        }

        /// <summary>
        /// Row ids for the work order grid. AppliesTo heads the asset rows, and the Support row
        /// among them uses id 0 rather than a value from this enum.
        /// </summary>
        private enum WorkOrderFields : int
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
            AppliesTo = -11,
            UserWorkOrderID = -12,
        }

        #endregion Enums
    }
}

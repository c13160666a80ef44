/*
 * Shows and edits four user-defined fields of the selected guardrail in a property grid. On load,
 * the captions for those fields are read from the single row of the GRAIL_GenericRef table.
 * PopulateData then binds each field of the guardrail's GenericFields to a grid row with that
 * caption and a value list from Lookups. A change of selected guardrail rebuilds the grid but does
 * not read the captions again.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public partial class UserDefinedForm : RSLDCBaseDockableForm
    {
        GuardrailDataManager _GuardrailDataManager;
        /// <summary>
        /// Captions for Generic1 to Generic4, filled by PopulateUserDefinedLabels on load and used
        /// as row labels by PopulateData.
        /// </summary>
        string _Generic1Label;
        string _Generic2Label;
        string _Generic3Label;
        string _Generic4Label;
        public UserDefinedForm(GuardrailDataManager grailDataManager)
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _GuardrailDataManager = grailDataManager;
            _GuardrailDataManager.GuardrailSelectionChanged += _GuardrailDataManager_GuardrailSelectionChanged;
        }
        void UserDefinedForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Captions must be loaded first because PopulateData uses them as labels. If the
                // row check throws, PopulateData is skipped and the error is shown.
                PopulateUserDefinedLabels();
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        private void PopulateData()
        {
            _SmartPropertyGrid.Clear();
            // With no guardrail selected, a single placeholder category replaces the fields.
            if (_GuardrailDataManager.CurrentGuardrail == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }
            // Every field row takes the guardrail ID as its property id and is bound by property
            // name to the guardrail's GenericFields object, so edits in the grid go to that
            // object.
            int grailLocationID = _GuardrailDataManager.CurrentGuardrail.ID;
            var userDefinedRootProperty = _SmartPropertyGrid.AppendRootCategory(0, "User Defined Fields");
            // The attribute supplies the matching Lookups list as the values offered for this
            // field. The same pattern repeats for Generic2 to Generic4.
            _SmartPropertyGrid.AppendProperty(userDefinedRootProperty, grailLocationID, _Generic1Label, _GuardrailDataManager.CurrentGuardrail.GenericFields, "Generic1", "",
                new VisualHint.SmartPropertyGrid.PropertyValueDisplayedAsAttribute(false, Lookups.Generic1Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(userDefinedRootProperty, grailLocationID, _Generic2Label, _GuardrailDataManager.CurrentGuardrail.GenericFields, "Generic2", "",
                new VisualHint.SmartPropertyGrid.PropertyValueDisplayedAsAttribute(false, Lookups.Generic2Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(userDefinedRootProperty, grailLocationID, _Generic3Label, _GuardrailDataManager.CurrentGuardrail.GenericFields, "Generic3", "",
                new VisualHint.SmartPropertyGrid.PropertyValueDisplayedAsAttribute(false, Lookups.Generic3Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(userDefinedRootProperty, grailLocationID, _Generic4Label, _GuardrailDataManager.CurrentGuardrail.GenericFields, "Generic4", "",
                new VisualHint.SmartPropertyGrid.PropertyValueDisplayedAsAttribute(false, Lookups.Generic4Lookup.ToArray()));
            _SmartPropertyGrid.Enabled = true;
        }
        private void PopulateUserDefinedLabels()
        {
            using (DataTable userDefinedFieldNames = GetUserDefinedFieldNames())
            {
                // Exactly one row is required. For example, an empty table throws "0 rows returned
                // when 1 was expected.", and two rows throw with "2".
                if (userDefinedFieldNames.Rows.Count != 1)
                    throw new GuardrailOMException(userDefinedFieldNames.Rows.Count.ToString() + " rows returned when 1 was expected.");
                DataRow dataRow = userDefinedFieldNames.Rows[0];
                // The column names match those declared in GetUserDefinedFieldNames and selected
                // by its query.
                _Generic1Label = dataRow["LblGen1"].ToString();
                _Generic2Label = dataRow["LblGen2"].ToString();
                _Generic3Label = dataRow["LblGen3"].ToString();
                _Generic4Label = dataRow["LblGen4"].ToString();
            }
        }
        private DataTable GetUserDefinedFieldNames()
        {
            // The four string columns are declared before loading, so the reader's rows fill this
            // existing schema. The caller owns and disposes the returned table.
            DataTable reportData = new DataTable();
            reportData.Columns.Add("LblGen1", typeof(string));
            reportData.Columns.Add("LblGen2", typeof(string));
            reportData.Columns.Add("LblGen3", typeof(string));
            reportData.Columns.Add("LblGen4", typeof(string));
            // Opens a connection from the LDC manager's connection info, and the using block
            // disposes it. The query reads every row of GRAIL_GenericRef, and
            // PopulateUserDefinedLabels checks the row count.
            using (DbConnection dbConnection = _GuardrailDataManager.LDCManager.ConnectionInfo.CreateConnection())
            {
                dbConnection.Open();
                using (DbCommand dbCommand = dbConnection.CreateCommand())
                {
                    dbCommand.CommandType = CommandType.Text;
                    dbCommand.CommandText = @"SELECT LblGen1, LblGen2, LblGen3, LblGen4 from GRAIL_GenericRef ";
                    using (DbDataReader dataReader = dbCommand.ExecuteReader())
                        reportData.Load(dataReader);
                }
                dbConnection.Close();
            }
            return reportData;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the components container and then unhooks the selection event, which
                // would otherwise keep this form referenced by the data manager.
                if (components != null)   
                    components.Dispose();
                try
                {
                    if (_GuardrailDataManager != null)
                        _GuardrailDataManager.GuardrailSelectionChanged -= _GuardrailDataManager_GuardrailSelectionChanged;
                }
                catch (Exception ex)
                {
                    // Failures while unhooking are traced and not rethrown, so base.Dispose still
                    // runs.
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _GuardrailDataManager events: " + ex.ToString(), GetType().Name);
                }
            }
            base.Dispose(disposing);
        }
    }
}

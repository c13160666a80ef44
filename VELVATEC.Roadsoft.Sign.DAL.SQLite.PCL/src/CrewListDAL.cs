using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL {
    /// <summary>
    /// This class will mirror the InspectionDAL, but return a set of inspectors (used when cloning inspections).
    /// </summary>
    public class CrewListDAL : DALBase, ICrewListDAL {
        /// <summary>
        /// Initializes a new instance of the <see cref="DALBase" /> class.
        /// </summary>
        /// <param name="connectionProvider">The connection provider.</param>
        /// <exception cref="System.ArgumentNullException">connectionProvider</exception>
        public CrewListDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Returns each non-blank inspector string with the latest date it appears on, newest
        /// first. The year test subtracts calendar years, so a date from three calendar years back
        /// counts in full regardless of month.
        /// </summary>
        public DataTable GetInspectionCrewByMaxDate() {
            DataTable crew = new DataTable();
            //Add 2 columns
            crew.Columns.Add("latestDate", typeof(DateTime));
            crew.Columns.Add("sInspectors", typeof(string));

            // DISTINCT adds nothing here because GROUP BY already yields one row per sInspectors;
            // rows with an empty string are skipped, while NULL fails the <> test and is skipped
            // too.
            string strSql = @"SELECT Distinct MAX(InspecDate) as latestDate, sInspectors
FROM SIGN_Inspection
WHERE sInspectors <> ''
   AND strftime('%Y', 'Now') - strftime('%Y', InspecDate) < 4
GROUP BY sInspectors
ORDER BY latestDate desc, sInspectors";

            //Load the data into the datatable 
            DataTable inspections = DALUtils.Inline.GetDataTable(this.ConnectionProvider, strSql);

            //loop through the inspections list and add the values to an inspector list and date list
            foreach (DataRow inspection in inspections.Rows) {
                // Copied by position, so the SELECT column order must match the order the columns
                // were added above.
                DataRow dr = crew.NewRow();
                dr[0] = inspection[0];
                dr[1] = inspection[1];
                crew.Rows.Add(dr);
            }
            return crew;
        }

        /// <summary>
        /// Same shape as the inspector list but keyed on sCrew from maintenance records, limited to
        /// work dated within the last four calendar years.
        /// </summary>
        public DataTable GetMaintenanceCrewByMaxDate() {
            DataTable crew = new DataTable();
            //Add 2 columns
            crew.Columns.Add("latestDate", typeof(DateTime));
            crew.Columns.Add("sCrew", typeof(string));

            string strSql = @"SELECT Distinct MAX(WorkDate) as latestDate, sCrew
FROM SIGN_Maint
WHERE sCrew <> ''
   AND strftime('%Y', 'Now') - strftime('%Y', WorkDate) < 4
GROUP BY sCrew
ORDER BY latestDate desc, sCrew";

            //Load the data into the datatable 
            DataTable maintenance = DALUtils.Inline.GetDataTable(this.ConnectionProvider, strSql);

            //loop through the Maintenance list and add the values to an crew list and date list
            foreach (DataRow maint in maintenance.Rows) {
                DataRow dr = crew.NewRow();
                dr[0] = maint[0];
                dr[1] = maint[1];
                crew.Rows.Add(dr);
            }
            return crew;
        }

        /// <summary>
        /// Lists each non-blank work authorization with its most recent work date, newest first,
        /// using the same four-calendar-year window.
        /// </summary>
        public DataTable GetWorkAuthorizationListByMaxDate()
        {
            DataTable workOrders = new DataTable();
            //Add 2 columns
            workOrders.Columns.Add("latestDate", typeof(DateTime));
            workOrders.Columns.Add("WorkAuthorization", typeof(string));

            string strSql = @"SELECT Distinct MAX(WorkDate) as latestDate, WorkAuthorization
FROM SIGN_Maint
WHERE WorkAuthorization<>'' AND strftime('%Y', 'Now') - strftime('%Y', WorkDate) < 4
GROUP BY WorkAuthorization  
ORDER BY latestDate desc, WorkAuthorization";

            //Load the data into the datatable 
            DataTable maintenance = DALUtils.Inline.GetDataTable(this.ConnectionProvider, strSql);

            //loop through the Maintenance list and add the values to a workOrder list and date list
            foreach (DataRow maint in maintenance.Rows) {
                DataRow dr = workOrders.NewRow();
                dr[0] = maint[0];
                dr[1] = maint[1];
                workOrders.Rows.Add(dr);
            }
            return workOrders;
        }
    }
}

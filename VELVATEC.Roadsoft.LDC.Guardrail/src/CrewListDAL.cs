/*
 * Builds pick lists of past inspection and maintenance crews, each paired with the most recent
 * date that crew text was recorded. Both methods run a fixed SQLite query on a new connection and
 * return a two-column DataTable, newest first.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class CrewListDAL : DALBase, VELVATEC.Roadsoft.Guardrail.OM.ICrewListDAL
    {
        public CrewListDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region ICrewListDAL Members

        public DataTable GetInspectionCrewByMaxDate()
        {
            DataTable tbl;
            tbl = new DataTable();
            // Declaring the columns up front means an empty result still exposes LatestDate and
            // Inspectors for binding.
            tbl.Columns.Add("LatestDate", typeof(DateTime));
            tbl.Columns.Add("Inspectors", typeof(string));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Grouping by the whole Inspectors string gives one row per distinct value,
                    // with MAX supplying its latest date. Blank and null values fail the <> ''
                    // test. The age filter compares calendar years only: a record from three years
                    // before the current year is kept in any month, while one from four years
                    // before is dropped. SQLite evaluates 'now' in UTC.
                    cmd.CommandText =
                        @"SELECT Distinct MAX(InspectDate) as LatestDate, Inspectors
	                                    FROM GRAIL_Inspection
	                                    WHERE Inspectors <> ''
                                          AND strftime('%Y', 'Now') - strftime('%Y', InspectDate) < 4
	                                    GROUP BY Inspectors
	                                    ORDER BY LatestDate desc, Inspectors";

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Load is skipped when there are no rows, leaving the table with its
                        // columns and zero rows.
                        if (reader.HasRows)
                        {
                            tbl.Load(reader);
                        }
                    }
                }
                conn.Close();
            }


            return tbl;
        }


        public DataTable GetMaintenanceCrewByMaxDate()
        {
            DataTable tbl;
            tbl = new DataTable();
            tbl.Columns.Add("LatestDate", typeof(DateTime));
            tbl.Columns.Add("Crew", typeof(string));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Same shape as the inspection query, but it draws on maintenance WorkDate and
                    // the Crew column. Crews sharing a latest date are ordered by name.
                    cmd.CommandText =
                        @"SELECT Distinct MAX(WorkDate) as LatestDate, Crew
	                                    FROM GRAIL_Maintenance
	                                    WHERE Crew <> ''
                                          AND strftime('%Y', 'Now') - strftime('%Y', WorkDate) < 4
	                                    GROUP BY Crew
	                                    ORDER BY LatestDate desc, Crew";

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            tbl.Load(reader);
                        }
                    }
                }
                conn.Close();
            }


            return tbl;
        }
        #endregion
    }
}

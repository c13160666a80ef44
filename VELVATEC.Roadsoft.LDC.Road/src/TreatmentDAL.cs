/*
 * Loads road treatments from the ROAD_zlk_Treatment lookup table and turns each row into a
 * Treatment object. Both read methods run a parameterised query through Inline.GetDataTable, then
 * pass the rows through PopulateTreatment, which alone decides how columns map to constructor
 * arguments. Delete, Archive and Save throw NotImplementedException, so this class only reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class TreatmentDAL : DALBase, ITreatmentDAL
    {
        #region Constructors

        public TreatmentDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion

        #region Methods

        public Treatment LoadFromID(int TreatmentID)
        {
            const string SQL = @"SELECT ActivityID, SurfTypeID, Reset, MinTrigger, MaxTrigger, Description, SurfaceSqYd, ShoulderSqYd, ActivityType, YLR
                                       FROM ROAD_zlk_Treatment
	                                    WHERE ActivityID=@TreatmentID";

            // Returns null when no row has this ActivityID; if several match, only the first row
            // is used.
            DataTable dt = Inline.GetDataTable(base.ConnectionProvider, SQL, "@TreatmentID", TreatmentID);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                return PopulateTreatment(row);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a list of treatments by surface type.
        /// </summary>
        public List<Treatment> GetTreatmentsBySurfaceType(int surfaceTypeID)
        {
            // Rows with MinTrigger of 0 or less are left out, so a surface type whose treatments
            // all have a zero trigger yields an empty list rather than null.
            const string SQL = @"SELECT ActivityID, SurfTypeID, Reset, MinTrigger, MaxTrigger, Description, SurfaceSqYd, ShoulderSqYd, ActivityType, YLR
                                       FROM ROAD_zlk_Treatment
                                     WHERE SurfTypeID = @SurfTypeID AND MinTrigger > 0
                                     ORDER BY Description";

            DataTable dt = Inline.GetDataTable(base.ConnectionProvider, SQL, "@SurfTypeID", surfaceTypeID);

            return PopulateList(dt);
        }

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public void Archive(Treatment treat)
        {
            throw new NotImplementedException();
        }

        public void Save(Treatment treat)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps the query's row order, so the list from GetTreatmentsBySurfaceType stays sorted by
        /// Description.
        /// </summary>
        private List<Treatment> PopulateList(DataTable table)
        {
            var kvp = new List<Treatment>();

            foreach (DataRow row in table.Rows)
            {
                Treatment item = PopulateTreatment(row);
                kvp.Add(item);
            }

            return kvp;
        }

        private Treatment PopulateTreatment(DataRow row)
        {
            string description = row["Description"].ToString();
            // Convert.ToByte throws for values outside 0–255 and for DBNull, so MinTrigger,
            // MaxTrigger and Reset must all be present and fit in a byte.
            byte trigger = Convert.ToByte(row["MinTrigger"]);
            byte max = Convert.ToByte(row["MaxTrigger"]);
            byte reset = Convert.ToByte(row["Reset"]);
            // The costs are parsed from their string form with the current culture; a null column
            // becomes an empty string and makes double.Parse throw a FormatException.
            double surfaceCostSyd = double.Parse(row["SurfaceSqYd"].ToString());
            double shoulderCostSyd = double.Parse(row["ShoulderSqYd"].ToString());
            int surfaceID = Convert.ToInt32(row["SurfTypeID"]);
            Int16 activityID = Int16.Parse(row["ActivityID"].ToString());
            int type = Convert.ToInt32(row["ActivityType"]);

            // Only the description, triggers, reset, the two costs, surface type, activity ID and
            // activity type come from the row; every other argument is a fixed literal (empty
            // string, 0, 0.00 or false).
            var treat = new Treatment(description, "", trigger, max, reset, surfaceCostSyd, shoulderCostSyd, 0.00, false, "", "", surfaceID, activityID, type, 0, 0, 0, false);

            return treat;
        }

        #endregion
    }
}

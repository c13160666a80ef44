/*
 * Reads and writes one row of the Driveway table through the connection provider held by DALBase.
 * GetDriveway builds a DataTable with a fixed set of typed columns, then fills it from a
 * parameterized SELECT on a connection it opens and disposes within the call. Update writes the
 * fields of a Driveway object-model instance back to the row with the same ID and sets IsUpdated
 * to 1. The column names in the table schema, the SELECT and the UPDATE are the same set, so a
 * field added to one usually has to be added to the others.
 */
using System;
using System.Data;
using System.Data.Common;

using VELVATEC.Roadsoft.Driveway.OM;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public class DrivewayDAL : DALBase, IDrivewayDAL 
    { 
        /// <summary>
        /// The provider is handed to DALBase and read back through ConnectionProvider by both
        /// GetDriveway and Update, so one instance always talks to the database that provider
        /// creates connections for.
        /// </summary>
        public DrivewayDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// The result holds one row for each Driveway row whose ID matches. An unknown ID gives an
        /// empty table that still has all the declared columns, so callers can look up columns by
        /// name before checking the row count.
        /// </summary>
        public DataTable GetDriveway(int drivewayID)
        {
            DataTable dt = new DataTable();

            // The schema is declared before loading, so the columns and their types exist even
            // when no row comes back. Codes and measures are Int16, the three flags are Boolean,
            // and the unit selectors further down are Byte.
            dt.Columns.Add("DriveType", typeof(System.Int16));
            dt.Columns.Add("SideOfSt", typeof(System.Int16));
            dt.Columns.Add("SurfType", typeof(System.Int16));
            dt.Columns.Add("SurfWidth", typeof(System.Int16));
            dt.Columns.Add("SurfLength", typeof(System.Int16));
            dt.Columns.Add("CulvType", typeof(System.Int16));
            dt.Columns.Add("CulvSize", typeof(System.Int16));
            dt.Columns.Add("CulvLength", typeof(System.Int16));
            dt.Columns.Add("CulvCond", typeof(System.Int16));
            dt.Columns.Add("CulvEntr", typeof(System.Int16));
            dt.Columns.Add("CulvExit", typeof(System.Int16));
            dt.Columns.Add("Hazard", typeof(System.Boolean));
            dt.Columns.Add("TrafficSep", typeof(System.Boolean));
            dt.Columns.Add("MultiUnit", typeof(System.Boolean));
            dt.Columns.Add("Slope", typeof(System.Int16));
            dt.Columns.Add("LeftSight", typeof(System.Int16));
            dt.Columns.Add("RightSight", typeof(System.Int16));
            dt.Columns.Add("LeftRadius", typeof(System.Int16));
            dt.Columns.Add("RightRadius", typeof(System.Int16));
            dt.Columns.Add("LeftFlare", typeof(System.Int16));
            dt.Columns.Add("RightFlare", typeof(System.Int16));
            dt.Columns.Add("PermitNum", typeof(System.String));
            // Address is declared as an int, not a string, which matches the driveway.Address
            // value that Update writes to the same column.
            dt.Columns.Add("Address", typeof(int));
            dt.Columns.Add("ParcelNum", typeof(System.String));
            dt.Columns.Add("sDesc", typeof(System.String));
            dt.Columns.Add("Memo", typeof(System.String));
            // The ten unit columns pair with measurement columns. Update takes LengthUnit and
            // SizeUnit from the culvert and the remaining units from the driveway itself.
            dt.Columns.Add("LengthUnit", typeof(System.Byte));
            dt.Columns.Add("SizeUnit", typeof(System.Byte));
            dt.Columns.Add("RightFlareUnit", typeof(System.Byte));
            dt.Columns.Add("RightRadiusUnit", typeof(System.Byte));
            dt.Columns.Add("RightSightUnit", typeof(System.Byte));
            dt.Columns.Add("LeftFlareUnit", typeof(System.Byte));
            dt.Columns.Add("LeftRadiusUnit", typeof(System.Byte));
            dt.Columns.Add("LeftSightUnit", typeof(System.Byte));
            dt.Columns.Add("SurfaceLengthUnit", typeof(System.Byte));
            dt.Columns.Add("SurfaceWidthUnit", typeof(System.Byte));

            // Each call opens its own connection and disposes it at the end of the using block, so
            // no connection is kept between calls.
            using (DbConnection conn = this.ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand sqlCmd = conn.CreateCommand())
                {
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = @"SELECT DriveType, SideOfSt, SurfType, SurfWidth, SurfLength, CulvType, CulvSize, CulvLength, CulvCond, CulvEntr,
		                                    CulvExit, Hazard, TrafficSep, MultiUnit, Slope, LeftSight, RightSight, LeftRadius, 
		                                    RightRadius, LeftFlare, RightFlare, PermitNum, Address, ParcelNum, sDesc, Memo,
                                          LengthUnit, SizeUnit, RightFlareUnit, RightRadiusUnit, RightSightUnit, LeftFlareUnit, LeftRadiusUnit, LeftSightUnit, SurfaceLengthUnit, SurfaceWidthUnit
                                       FROM Driveway d
	                                    WHERE d.ID=@DrivewayID ";

                    // The ID is bound as a parameter, not spliced into the SQL text.
                    sqlCmd.AddParameterWithValue("@DrivewayID", drivewayID);

                    // DataTable.Load reads the reader to its end before the reader is disposed, so
                    // the table is complete once this line returns.
                    using (DbDataReader reader = sqlCmd.ExecuteReader()) { dt.Load(reader); }
                }

                conn.Close();
            }

            return dt;
        }

        /// <summary>
        /// Every nested object read here must be non-null, because their members are read directly:
        /// DriveType, SurfaceType, culvert, culvert.Type, and the culvert's EntranceStructure and
        /// ExitStructure. Lookup-type fields are stored as their ID values, and Hazard is taken
        /// from the culvert, not from the driveway. Setting IsUpdated=1 in the same statement flags
        /// the row as changed whenever it is saved.
        /// </summary>
        public void Update(VELVATEC.Roadsoft.Driveway.OM.Driveway driveway)
        {
            string updateString = @"UPDATE Driveway
            SET DriveType=@DriveType, 
                SideOfSt=@SideOfSt, 
                SurfType=@SurfType, 
                SurfWidth=@SurfWidth, 
                SurfLength=@SurfLength, 
                CulvType=@CulvType, 
                CulvSize=@CulvSize, 
                CulvLength=@CulvLength, 
                CulvCond=@CulvCond, 
                CulvEntr=@CulvEntr,
		          CulvExit=@CulvExit, 
                Hazard=@Hazard, 
                TrafficSep=@TrafficSep, 
                MultiUnit=@MultiUnit, 
                Slope=@Slope, 
                LeftSight=@LeftSight, 
                RightSight=@RightSight, 
                LeftRadius=@LeftRadius, 
		          RightRadius=@RightRadius, 
                LeftFlare=@LeftFlare, 
                RightFlare=@RightFlare, 
                PermitNum=@PermitNum, 
                Address=@Address, 
                ParcelNum=@ParcelNum, 
                sDesc=@sDesc, 
                Memo=@Memo,
                IsUpdated=1,
                LengthUnit=@LengthUnit,
                SizeUnit=@SizeUnit,
                RightFlareUnit=@RightFlareUnit,
                RightRadiusUnit=@RightRadiusUnit,
                RightSightUnit=@RightSightUnit,
                LeftFlareUnit=@LeftFlareUnit,
                LeftRadiusUnit=@LeftRadiusUnit,
                LeftSightUnit=@LeftSightUnit,
                SurfaceLengthUnit=@SurfaceLengthUnit,
                SurfaceWidthUnit=@SurfaceWidthUnit
            WHERE ID=@ID ";

            // The object array alternates parameter name and value, so it must keep an even length
            // with each name directly followed by its value. Each name has to match a placeholder
            // in updateString. For example, "@ID" pairs with driveway.ID for the WHERE clause.
            DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider, false, updateString,
                new object[] { 
                    "@ID", driveway.ID,
                    "@DriveType", driveway.DriveType.ID,
                    "@SideOfSt", driveway.SideOfStreet ,
                    "@SurfType", driveway.SurfaceType.ID, 
                    "@SurfWidth", driveway.SurfaceWidth,
                    "@SurfLength", driveway.SurfaceLength,
                    "@CulvType", driveway.culvert.Type.ID,
                    "@CulvSize", driveway.culvert.Size,
                    "@CulvLength", driveway.culvert.Length,
                    "@CulvCond", driveway.culvert.Condition,
                    "@CulvEntr", driveway.culvert.EntranceStructure.ID,
                    "@CulvExit", driveway.culvert.ExitStructure.ID,
                    "@Hazard", driveway.culvert.Hazard,
                    "@TrafficSep", driveway.TrafficSeparator,
                    "@MultiUnit", driveway.MultiUnit,
                    "@Slope", driveway.Slope,
                    "@LeftSight", driveway.LeftSight,
                    "@RightSight", driveway.RightSight,
                    "@LeftRadius", driveway.LeftRadius,
                    "@RightRadius", driveway.RightRadius,
                    "@LeftFlare", driveway.LeftFlare,
                    "@RightFlare", driveway.RightFlare,
                    "@PermitNum", driveway.PermitNumber.ToSafeString(),
                    "@Address", driveway.Address,
                    "@ParcelNum", driveway.ParcelNumber.ToSafeString(),
                    "@sDesc", driveway.Description.ToSafeString(),
                    "@Memo", driveway.Memo.ToSafeString(),
                    "@LengthUnit", driveway.culvert.LengthUnit,
                    "@SizeUnit", driveway.culvert.SizeUnit ,
                    "@RightFlareUnit", driveway.RightFlareUnit,
                    "@RightRadiusUnit", driveway.RightRadiusUnit,
                    "@RightSightUnit", driveway.RightSightUnit,
                    "@LeftFlareUnit", driveway.LeftFlareUnit,
                    "@LeftRadiusUnit", driveway.LeftRadiusUnit,
                    "@LeftSightUnit", driveway.LeftSightUnit,
                    "@SurfaceLengthUnit", driveway.SurfaceLengthUnit,
                    "@SurfaceWidthUnit", driveway.SurfaceWidthUnit});
        }


        public int Insert(VELVATEC.Roadsoft.Driveway.OM.Driveway driveway)
        {
            throw new NotImplementedException();
        }
    }
}

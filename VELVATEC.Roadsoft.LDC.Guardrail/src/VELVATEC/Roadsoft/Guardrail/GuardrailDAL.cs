/*
 * Loads and updates the main attribute row of one guardrail in the Grail table. GetGuardrail
 * returns that row in a DataTable whose column types are fixed in advance, including Unit-typed
 * clearance and post-spacing units. Save writes an OM.Guardrail back with a single parameterized
 * UPDATE, storing lookup-backed properties by their ID and setting IsUpdated in the same
 * statement. Some columns that are read, such as CalcLength, OldClearance and OldPostSpace, are
 * never written by Save.
 */
using System;

using System.Data;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;
using System.ComponentModel;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Guardrail
{
    /// <summary>
    /// Declared in VELVATEC.Roadsoft.Guardrail rather than the LDC namespace the material and crew
    /// DALs use, so callers must import it from there.
    /// </summary>
    public class GuardrailDAL : DALBase, IGuardrailDAL
    {
        public GuardrailDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }



        #region IGuardrailDAL Members

        public DataTable GetGuardrail(int guardrailID)
        {
            // The declared types govern how Load stores each value. ClearanceUnit and
            // PostSpaceUnit hold Unit values, while LengthUnit, OffsetUnit and HeightUnit stay
            // plain int. DateBuilt and DateInventoried are typed DateTime, and the flare and
            // reflector flags are bool.
            DataTable tbl;
            tbl = new DataTable();
            tbl.Columns.Add("CalcLength", typeof(decimal));
            tbl.Columns.Add("UserID", typeof(string));
            tbl.Columns.Add("UserLength", typeof(decimal));
            tbl.Columns.Add("LengthUnit", typeof(int));
            tbl.Columns.Add("Purpose", typeof(short));
            tbl.Columns.Add("TopRailHt", typeof(string));
            tbl.Columns.Add("Clearance", typeof(decimal));
            tbl.Columns.Add("ClearanceUnit", typeof(Unit));
            tbl.Columns.Add("OldClearance", typeof(string));
            tbl.Columns.Add("PostSpace", typeof(decimal));
            tbl.Columns.Add("PostSpaceUnit", typeof(Unit));
            tbl.Columns.Add("OldPostSpace", typeof(string));
            tbl.Columns.Add("LatOffset", typeof(string));
            tbl.Columns.Add("DateBuilt", typeof(DateTime));
            tbl.Columns.Add("SideOfSt", typeof(byte));
            tbl.Columns.Add("AppEndType", typeof(short));
            tbl.Columns.Add("DepEndType", typeof(short));
            tbl.Columns.Add("bAppFlare", typeof(bool));
            tbl.Columns.Add("bDepFlare", typeof(bool));
            tbl.Columns.Add("sDesc", typeof(string));
            tbl.Columns.Add("Memo", typeof(string));
            tbl.Columns.Add("DateInventoried", typeof(DateTime));
            tbl.Columns.Add("LateralOffset", typeof(decimal));
            tbl.Columns.Add("OffsetUnit", typeof(int));
            tbl.Columns.Add("RailHeight", typeof(decimal));
            tbl.Columns.Add("HeightUnit", typeof(int));
            tbl.Columns.Add("HasReflectors", typeof(bool));
            tbl.Columns.Add("ReflectorCount", typeof(short));
            tbl.Columns.Add("GuardrailType", typeof(byte));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The lookup is by the row ID through the alias g, giving one row for a
                    // matching ID and an empty table otherwise. TopRailHt, LatOffset and the two
                    // Old columns are kept as text beside their decimal counterparts.
                    cmd.CommandText =
        @"SELECT CalcLength, UserID, UserLength, LengthUnit, Purpose, TopRailHt, Clearance, ClearanceUnit, OldClearance, PostSpace, PostSpaceUnit, OldPostSpace, LatOffset, DateBuilt,
                                              SideOfSt, AppEndType, DepEndType, bAppFlare, bDepFlare, sDesc, Memo, DateInventoried, LateralOffset,
                                              OffsetUnit, RailHeight, HeightUnit, HasReflectors, ReflectorCount, GuardrailType
                                       FROM Grail g
	                                    WHERE g.ID=@GuardrailID ";
                    // The ID is the only input; no unit conversion or defaulting happens in this
                    // method.
                    cmd.AddParameterWithValue("@GuardrailID", guardrailID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        tbl.Load(reader);
                    }
                }
                conn.Close();
            }

            return tbl;
        }


        /// <summary>
        /// Only updates an existing row, and the affected-row count is not returned to the caller,
        /// so a guardrail whose ID has no row changes nothing here.
        /// </summary>
        public void Save(OM.Guardrail guardrail)
        {
            // Parameters follow the SQL as alternating name and value pairs and bind by name, so
            // their order need not match the SET list. Both @LatOffset and @LateralOffset take
            // guardrail.LateralOffset, so the text and decimal offset columns receive the same
            // value. Purpose, ApproachEnd, DepartingEnd and GuardrailType must be non-null because
            // their ID is read. IsUpdated=1 is part of the statement, so every save flags the row.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
@"UPDATE Grail
            SET UserID=@UserID,
                UserLength=@UserLength,
                Purpose=@Purpose,
                TopRailHt=@TopRailHt,
                Clearance=@Clearance,
                ClearanceUnit=@ClearanceUnit,
                PostSpace=@PostSpace,
                PostSpaceUnit=@PostSpaceUnit,
                LatOffset=@LatOffset,
                DateBuilt=@DateBuilt,
                SideOfSt=@SideOfSt, 
                AppEndType=@AppEndType,
                DepEndType=@DepEndType,
                bAppFlare=@bAppFlare,
                bDepFlare=@bDepFlare,
                sDesc=@sDesc, 
                Memo=@Memo,
                LengthUnit=@LengthUnit,
                DateInventoried=@DateInventoried,
                LateralOffset=@LateralOffset,
                OffsetUnit=@OffsetUnit,
                RailHeight=@RailHeight,
                HeightUnit=@HeightUnit,
                HasReflectors=@HasReflectors,
                ReflectorCount=@ReflectorCount,
                GuardrailType=@GuardrailType,
                IsUpdated=1
            WHERE ID=@ID ",

                             //---------------------------------
                             //  Parameters
                             //---------------------------------

                             "@ID", guardrail.ID,
                             "@UserID", guardrail.UserGrailID,
                             "@UserLength", guardrail.LengthUser,
                             "@Purpose", guardrail.Purpose.ID,
                             "@TopRailHt", guardrail.TopRailHeight,
                             "@Clearance", guardrail.Clearance,
                             "@ClearanceUnit", guardrail.ClearanceUnit,                            
                             "@PostSpace", guardrail.PostSpacing,
                             "@PostSpaceUnit", guardrail.PostSpacingUnit,
                             "@LatOffset", guardrail.LateralOffset,
                             "@DateBuilt", guardrail.DateBuilt,
                             "@SideOfSt", guardrail.SideOfStreet,
                             "@AppEndType", guardrail.ApproachEnd.ID,
                             "@DepEndType", guardrail.DepartingEnd.ID,
                             "@bAppFlare", guardrail.IsApproachFlared,
                             "@bDepFlare", guardrail.IsDepartingFlared,
                             "@sDesc", guardrail.Description,
                             "@Memo", guardrail.Memo,
                             "@LengthUnit", guardrail.LengthUnit,
                             "@DateInventoried", guardrail.DateInventoried,
                             "@LateralOffset", guardrail.LateralOffset,
                             "@OffsetUnit", guardrail.OffsetUnit,
                             "@RailHeight", guardrail.RailHeight,
                             "@HeightUnit", guardrail.HeightUnit,
                             "@HasReflectors", guardrail.HasReflectors,
                             "@ReflectorCount", guardrail.ReflectorCount,
                             "@GuardrailType", guardrail.GuardrailType.ID
                             );
        }
        #endregion
    }
}

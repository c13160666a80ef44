/*
 * Loads one culvert by ID, joined to its road segment, into a DataTable with fixed column types,
 * and writes an edited Culvert back with one UPDATE that also sets IsUpdated to 1. Both methods
 * reach the database only through the connection provider held by DALBase. GetCulvert opens and
 * disposes its own connection, while Save passes the provider to Inline.ExecuteNonQuery. Type,
 * Shape, SMCulvType and the computed BetweenRoads are read but never written by Save, so a
 * load-and-save round trip leaves them unchanged in the table.
 */
using System;
using System.Data;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL.DAL
{
    /// <summary>
    /// Reads and updates individual culvert records; the returned table uses the database column
    /// names, not the object-model property names.
    /// </summary>
    public class CulvertDAL : DALBase, ICulvertDAL
    {
        /// <summary>
        /// The constructor only hands the provider to the base class, so the object keeps no
        /// per-culvert state and each call works on a fresh connection.
        /// </summary>
        public CulvertDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// This method gets the culvert by id
        /// </summary>
        public DataTable GetCulvert(int culvertID)
        {
            // The table schema is fixed before Load so that callers receive these CLR types
            // whatever SQLite returns.
            var returnTable = new DataTable();
            // Load pairs reader columns with these columns by name, so each name here must match
            // exactly what the SELECT below produces, including the BetweenRoads alias.
            returnTable.Columns.Add("UserCvrtNo", typeof(string));
            returnTable.Columns.Add("Waterway", typeof(short));
            returnTable.Columns.Add("Type", typeof(short));
            // Byte columns such as this one, SMActivity and the material and shape fields hold
            // only 0 to 255, so a stored value such as 300 cannot be placed in the row and Load
            // fails.
            returnTable.Columns.Add("Shape", typeof(byte));
            returnTable.Columns.Add("SkewAngle", typeof(short));
            returnTable.Columns.Add("NumCulvs", typeof(short));
            // SQLite has no date type of its own, so whatever is stored in DateBuilt has to
            // convert to DateTime when the row is loaded.
            returnTable.Columns.Add("DateBuilt", typeof(DateTime));
            // These flags are stored as SQLite integers and arrive in the table as bool, with 0
            // becoming false.
            returnTable.Columns.Add("fInLkesAct", typeof(bool));
            returnTable.Columns.Add("fWetProAct", typeof(bool));
            returnTable.Columns.Add("sDesc", typeof(string));
            returnTable.Columns.Add("Memo", typeof(string));
            returnTable.Columns.Add("EntrStruct", typeof(short));
            returnTable.Columns.Add("ExitStruct", typeof(short));
            returnTable.Columns.Add("SMActivity", typeof(byte));
            returnTable.Columns.Add("SMMonth", typeof(short));
            returnTable.Columns.Add("SMYear", typeof(short));
            // SMCulvType is read here but is not among the columns Save updates.
            returnTable.Columns.Add("SMCulvType", typeof(int));
            // Each measurement is a decimal paired with its own unit column. Height is paired with
            // SizeUnit, which Save fills from culvert.HeightUnit, and Width is paired with
            // WidthUnit.
            returnTable.Columns.Add("Height", typeof(decimal));
            returnTable.Columns.Add("Width", typeof(decimal));
            returnTable.Columns.Add("SizeUnit", typeof(short));
            returnTable.Columns.Add("WidthUnit", typeof(short));
            returnTable.Columns.Add("Length", typeof(decimal));
            returnTable.Columns.Add("LengthUnit", typeof(short));
            returnTable.Columns.Add("Span", typeof(decimal));
            returnTable.Columns.Add("SpanUnit", typeof(short));
            returnTable.Columns.Add("Rise", typeof(decimal));
            returnTable.Columns.Add("RiseUnit", typeof(short));
            // Depth of cover uses CovrUnit as its unit.
            returnTable.Columns.Add("DepthCovr", typeof(decimal));
            returnTable.Columns.Add("CovrUnit", typeof(short));
            // The four road and invert elevations share the single ElevUnit column below.
            returnTable.Columns.Add("UpRoadElev", typeof(decimal));
            returnTable.Columns.Add("DnRoadElev", typeof(decimal));
            returnTable.Columns.Add("UpInvertElev", typeof(decimal));
            returnTable.Columns.Add("DnInvertElev", typeof(decimal));
            returnTable.Columns.Add("ElevUnit", typeof(short));
            returnTable.Columns.Add("MaterialType", typeof(byte));
            returnTable.Columns.Add("MaterialSubType", typeof(byte));
            returnTable.Columns.Add("ShapeType", typeof(byte));
            returnTable.Columns.Add("SMMaterialType", typeof(byte));
            returnTable.Columns.Add("SMMaterialSubType", typeof(byte));
            // BetweenRoads is built by the query from the segment's FromDesc and ToDesc and has no
            // column of its own in Culvert, so Save cannot write it.
            returnTable.Columns.Add("BetweenRoads", typeof(string));
            returnTable.Columns.Add("WallThickness", typeof(decimal));
            returnTable.Columns.Add("WallThicknessUnit", typeof(short));
            returnTable.Columns.Add("WallThicknessNote", typeof(string));
            // Owner and custodian are stored as integer codes, and Save writes them from Owner.ID
            // and Custodian.ID.
            returnTable.Columns.Add("OwnerCode", typeof(int));
            returnTable.Columns.Add("CustodianCode", typeof(int));
            // The using block disposes the connection even when opening it, running the query or
            // loading the rows throws.
            using (var conn = ConnectionProvider.CreateConnection())
            {
                // The connection must be open before the command executes.
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    // The query is plain SQL text rather than a stored procedure name.
                    cmd.CommandType = CommandType.Text;
                    // The inner join means a culvert with no matching FWSegMst segment returns no
                    // rows at all; a missing road description shows as '{unknown}', for example
                    // "Main St and {unknown}".
                    cmd.CommandText = @"SELECT UserCvrtNo, Waterway, Type, Shape, SkewAngle, NumCulvs,
	DateBuilt, fInLkesAct, fWetProAct, sDesc, Memo, EntrStruct, ExitStruct, SMActivity, SMMonth, SMYear, SMCulvType, 
   Height, Width, SizeUnit, WidthUnit, Length, LengthUnit, Span, SpanUnit, Rise, RiseUnit, DepthCovr, 
   CovrUnit, UpRoadElev, DnRoadElev, UpInvertElev, DnInvertElev, ElevUnit, MaterialType, MaterialSubType,
   ShapeType, SMMaterialType, SMMaterialSubType, IFNULL(f.FromDesc,'{unknown}') || ' and ' || IFNULL(f.ToDesc,'{unknown}') AS BetweenRoads,
   WallThickness, WallThicknessUnit, WallThicknessNote, OwnerCode, CustodianCode
FROM Culvert c INNER JOIN FWSegMst f ON c.FWSegID=f.FWSegID
WHERE c.ID=@CulvertID ";
                    // The ID is bound as a parameter rather than placed in the SQL text. An ID
                    // with no matching row gives an empty table that still has all the columns
                    // above.
                    cmd.AddParameterWithValue("@CulvertID", culvertID);
                    // The reader is disposed before the connection is closed.
                    using (var sqliteData = cmd.ExecuteReader())
                    {
                        // Load reads the reader to its end and adds each row under the schema
                        // already defined, converting values to the column types.
                        returnTable.Load(sqliteData);
                    }
                }
                // This explicit close runs only when nothing above has thrown; otherwise the using
                // block's dispose releases the connection.
                conn.Close();
            }
            // The table can come back with no rows, either because the ID does not exist or
            // because the segment join found no match, so callers must check Rows.Count before
            // reading Rows[0].
            return returnTable;
        }

        /// <summary>
        /// This method UPDATEs the culvert to the roadsoft database
        /// </summary>
        public void Save(Culvert.OM.PCL.Culvert culvert)
        {
            // Unlike the other calls in these files, this passes false as the second argument to
            // ExecuteNonQuery.
            Inline.ExecuteNonQuery(ConnectionProvider, false,
                          @"UPDATE Culvert
SET UserCvrtNo=@UserCvrtNo,
   Waterway=@Waterway,
   SkewAngle=@SkewAngle, 
   NumCulvs=@NumCulvs, 
   DateBuilt=@DateBuilt,
   fInLkesAct=@fInLkesAct,
   fWetProAct=@fWetProAct, 
   sDesc=@sDesc, 
   EntrStruct=@EntrStruct,
   ExitStruct=@ExitStruct,
   Memo=@Memo,
   Height=@Height,
   Width=@Width,
   SizeUnit=@SizeUnit,
   WidthUnit=@WidthUnit,
   Length=@Length,
   LengthUnit=@LengthUnit,
   Span=@Span,
   SpanUnit=@SpanUnit,
   Rise=@Rise,
   RiseUnit=@RiseUnit,
   DepthCovr=@DepthCovr,
   CovrUnit=@CovrUnit,
   UpRoadElev=@UpRoadElev,
   DnRoadElev=@DnRoadElev,
   UpInvertElev=@UpInvertElev,
   DnInvertElev=@DnInvertElev,
   ElevUnit=@ElevUnit, 
   SMActivity=@SMActivity,
   SMMonth=@SMMonth, 
   SMYear=@SMYear, 
   MaterialType=@MaterialType,
   MaterialSubType=@MaterialSubType,
   ShapeType=@ShapeType,
   SMMaterialType=@SMMaterialType,
   SMMaterialSubType=@SMMaterialSubType,
   WallThickness=@WallThickness,
   WallThicknessUnit=@WallThicknessUnit,
   WallThicknessNote=@WallThicknessNote,
   OwnerCode=@OwnerCode,
   CustodianCode=@CustodianCode,
   IsUpdated=1
WHERE ID=@ID ",
                 "@ID", culvert.ID,
                    "@UserCvrtNo", culvert.UserCulvertNo,
                    "@Waterway", culvert.Waterway.ID,
                    "@SkewAngle", culvert.SkewAngle,
                    "@NumCulvs", culvert.NumberOfCulverts,
                    "@DateBuilt", culvert.DateBuilt,
                    "@fInLkesAct", culvert.IsInlandLakesAct,
                    "@fWetProAct", culvert.IsWetlandProtectionAct,
                    "@sDesc", culvert.Description,
                    "@EntrStruct", culvert.EntranceStructure.ID,
                    "@ExitStruct", culvert.ExitStructure.ID,
                    "@Memo", culvert.Memo,
                    "@Height", culvert.Height,
                    "@Width", culvert.Width,
                    "@SizeUnit", culvert.HeightUnit,
                    "@WidthUnit", culvert.WidthUnit,
                    "@Length", culvert.Length,
                    "@LengthUnit", culvert.LengthUnit,
                    "@Span", culvert.Span,
                    "@SpanUnit", culvert.SpanUnit,
                    "@Rise", culvert.Rise,
                    "@RiseUnit", culvert.RiseUnit,
                    "@DepthCovr", culvert.DepthOfCover,
                    "@CovrUnit", culvert.DepthOfCoverUnit,
                    "@UpRoadElev", culvert.UpstreamRoadSurfaceElevation,
                    "@DnRoadElev", culvert.DownstreamRoadSurfaceElevation,
                    "@UpInvertElev", culvert.UpstreamInvertElevation,
                    "@DnInvertElev", culvert.DownstreamInvertElevation,
                    "@ElevUnit", culvert.ElevationUnit,
                    "@SMActivity", culvert.scheduledMaintenance.Activity.ID,
                    "@SMMonth", culvert.scheduledMaintenance.Month,
                    "@SMYear", culvert.scheduledMaintenance.Year,
                    "@MaterialType", culvert.MaterialType,
                    "@MaterialSubType", culvert.MaterialSubtype.ID,
                    "@ShapeType", culvert.ShapeType,
                    "@SMMaterialType", culvert.scheduledMaintenance.MaterialType,
                    "@SMMaterialSubType", culvert.scheduledMaintenance.MaterialSubtype.ID,
                    "@WallThickness", culvert.WallThickness,
                    "@WallThicknessUnit", culvert.WallThicknessUnit,
                    "@WallThicknessNote", culvert.WallThicknessNote.ToSafeString(),
                    "@OwnerCode", culvert.Owner.ID,
                    "@CustodianCode", culvert.Custodian.ID);
        }
    }
}

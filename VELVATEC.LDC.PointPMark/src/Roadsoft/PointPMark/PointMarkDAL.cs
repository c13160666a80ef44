/*
 * Reads and updates the attribute fields of a single point mark row in PMARK_Point. GetPointMark
 * loads the stored attributes into a DataTable with fixed column types. Save writes a PointMark
 * object's values back to the same columns and sets IsUpdated=1 in the same statement. Location
 * fields such as PRNo and MP are read by PointMarkLocationDAL instead.
 */
namespace VELVATEC.Roadsoft.PointPMark
{
    using System;
    using System.Data;
    using System.Data.Common;
    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.Extensions.PCL;
    using OM;

    public class PointMarkDAL : DALBase, IPointMarkDAL
    {
        public PointMarkDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        /// <summary>
        /// Reads by PMARK_Point.ID, the same key that Save updates and that PointMarkLocationDAL
        /// and MaintenanceDAL use for the point.
        /// </summary>
        public DataTable GetPointMark(int pmarkID)
        {
            // The 24 columns are declared before loading so the table keeps these types, such as
            // byte for Condition and short for ScheduledReplaceYear, and it still exists with no
            // rows when the ID is not found.
            var table = new DataTable();
            table.Columns.Add("AreaOfMaterial", typeof(decimal));
            table.Columns.Add("BlackContrast", typeof(bool));
            table.Columns.Add("ColorID", typeof(int));
            table.Columns.Add("Condition", typeof(byte));
            table.Columns.Add("Applied", typeof(DateTime));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("InspectionDate", typeof(DateTime));
            table.Columns.Add("LaneDirection", typeof(byte));
            table.Columns.Add("Offset", typeof(int));
            table.Columns.Add("Length", typeof(int));
            table.Columns.Add("LengthUnit", typeof(int));
            table.Columns.Add("MarkType", typeof(int));
            table.Columns.Add("Material", typeof(int));
            table.Columns.Add("MaterialThickness", typeof(short));
            table.Columns.Add("Memo", typeof(string));
            table.Columns.Add("OffsetSide", typeof(int));
            table.Columns.Add("OffsetUnit", typeof(int));
            table.Columns.Add("ProjectID", typeof(string));
            table.Columns.Add("Recessed", typeof(bool));
            table.Columns.Add("ScheduledReplaceYear", typeof(short));
            table.Columns.Add("UserReference", typeof(decimal));
            table.Columns.Add("UserRefUnit", typeof(int));
            table.Columns.Add("Width", typeof(int));
            table.Columns.Add("WidthUnit", typeof(int));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Only the attribute columns are selected; location fields are read by
                    // PointMarkLocationDAL.GetPointMarkLocation.
                    cmd.CommandText =
                        @"SELECT AreaOfMaterial, BlackContrast, ColorID, Condition, Applied, Description, InspectionDate, LaneDirection,
                                          Offset, Length, LengthUnit, MarkType, Material, MaterialThickness, Memo, OffsetSide, OffsetUnit, ProjectID,
                                          Recessed, ScheduledReplaceYear, UserReference, UserRefUnit, Width, WidthUnit
                                       FROM PMARK_Point
	                                    WHERE PMARK_Point.ID=@PMarkID ";
                    cmd.AddParameterWithValue("@PMarkID", pmarkID);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        table.Load(rdr);
                    }
                }
                connection.Close();
            }
            return table;
        }

        /// Saves the given pointmark in the database 
        public void Save(PointMark pointMark)
        {
            // Several columns differ in name from the PointMark properties bound to them: Offset
            // takes LateralOffset, Applied takes DateApplied, ColorID takes the color's ID,
            // ScheduledReplaceYear takes ScheduledReplacementYear and UserReference takes
            // UserReferenceDistance. The WHERE clause matches ID only, so an unknown ID changes no
            // row. IsUpdated is set to 1 by the same statement, so every save flags the row as
            // changed.
            const string QUERY = @"UPDATE PMARK_Point SET 
                           AreaOfMaterial=@AreaOfMaterial,
                           BlackContrast=@BlackContrast,
                           ColorID=@Color,
                           Condition=@Condition,
                           Applied=@DateApplied,
                           Description=@Description,
                           InspectionDate=@InspectionDate,
                           LaneDirection=@LaneDirection,
                           Offset=@LateralOffset,
                           Length=@Length,
                           LengthUnit=@LengthUnit,
                           MarkType=@MarkType,
                           Material=@Material,
                           MaterialThickness=@MaterialThickness,
                           Memo=@Memo,
                           OffsetSide=@OffsetSide,
                           OffsetUnit=@OffsetUnit,
                           ProjectID=@ProjectID,
                           Recessed=@Recessed,
                           ScheduledReplaceYear=@ScheduledReplaceYear,
                           UserReference=@UserReference,
                           UserRefUnit=@UserRefUnit,
                           Width=@Width,
                           WidthUnit=@WidthUnit,
                           IsUpdated=1
                        WHERE ID=@ID";
            // Color, MarkType and Material are stored by their lookup IDs, and Description, Memo
            // and ProjectID go through ToSafeString. Unlike the maintenance writes, this call
            // passes false as its second argument. DateApplied and InspectionDate are sent as
            // their values rather than as yyyy-MM-dd strings.
            DALUtils.Inline.ExecuteNonQuery(
                base.ConnectionProvider,
                false,
                QUERY,
                "@ID", pointMark.ID,
                "@AreaOfMaterial", pointMark.AreaOfMaterial,
                "@BlackContrast", pointMark.BlackContrast,
                "@Color", pointMark.Color.ID,
                "@Condition", pointMark.Condition,
                "@DateApplied", pointMark.DateApplied,
                "@Description", pointMark.Description.ToSafeString(),
                "@InspectionDate", pointMark.InspectionDate,
                "@LaneDirection", pointMark.LaneDirection,
                "@LateralOffset", pointMark.LateralOffset,
                "@Length", pointMark.Length,
                "@LengthUnit", pointMark.LengthUnit,
                "@MarkType", pointMark.MarkType.ID,
                "@Material", pointMark.Material.ID,
                "@MaterialThickness", pointMark.MaterialThickness,
                "@Memo", pointMark.Memo.ToSafeString(),
                "@OffsetSide", pointMark.OffsetSide,
                "@OffsetUnit", pointMark.OffsetUnit,
                "@ProjectID", pointMark.ProjectID.ToSafeString(),
                "@Recessed", pointMark.Recessed,
                "@ScheduledReplaceYear", pointMark.ScheduledReplacementYear,
                "@UserReference", pointMark.UserReferenceDistance,
                "@UserRefUnit", pointMark.UserReferenceUnit,
                "@Width", pointMark.Width,
                "@WidthUnit", pointMark.WidthUnit);
        }
    }
}

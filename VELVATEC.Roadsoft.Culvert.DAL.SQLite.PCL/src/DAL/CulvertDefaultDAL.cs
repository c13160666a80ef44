/*
 * Reads and writes the culvert default values kept in the CULV_Defaults table. GetCulvertDefault
 * builds a typed DataTable and fills it from one SELECT over its own connection. Save clears the
 * table and inserts one row built from a CulvertDefault object through Inline.ExecuteNonQuery.
 * Both methods get connections from the provider passed to the constructor, so no connection state
 * is held between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL.DAL
{
    public class CulvertDefaultDAL : DALBase, ICulvertDefaultDAL
    {
        public CulvertDefaultDAL(IDBConnectionProvider connectionProvider) :
            base(connectionProvider)
        {
        }

        public DataTable GetCulvertDefault()
        {
            // Declaring the columns before loading fixes their types and gives callers the full
            // schema even when CULV_Defaults has no rows; in that case an empty table with these
            // columns is returned.
            var table = new DataTable();
            table.Columns.Add("Waterway", typeof(short));
            table.Columns.Add("MaterialType", typeof(byte));
            table.Columns.Add("MaterialSubtype", typeof(short));
            table.Columns.Add("ShapeType", typeof(byte));
            table.Columns.Add("SkewAngle", typeof(short));
            table.Columns.Add("NumCulvs", typeof(short));
            table.Columns.Add("fInLkesAct", typeof(bool));
            table.Columns.Add("fWetProAct", typeof(bool));
            table.Columns.Add("sDesc", typeof(string));
            table.Columns.Add("EntrStruct", typeof(short));
            table.Columns.Add("ExitStruct", typeof(short));
            table.Columns.Add("Height", typeof(decimal));
            table.Columns.Add("Width", typeof(decimal));
            table.Columns.Add("SizeUnit", typeof(short));
            table.Columns.Add("WidthUnit", typeof(short));
            table.Columns.Add("Length", typeof(decimal));
            table.Columns.Add("LengthUnit", typeof(short));
            table.Columns.Add("Span", typeof(decimal));
            table.Columns.Add("SpanUnit", typeof(short));
            table.Columns.Add("Rise", typeof(decimal));
            table.Columns.Add("RiseUnit", typeof(short));
            table.Columns.Add("DepthCovr", typeof(decimal));
            table.Columns.Add("CovrUnit", typeof(short));
            table.Columns.Add("fUseDefaults", typeof(bool));

            // Each call creates, opens and disposes its own connection, so the method needs no
            // prior setup from the caller.
            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText =
@"SELECT Waterway, MaterialType, MaterialSubtype, ShapeType, SkewAngle, NumCulvs, fInLkesAct, fWetProAct, sDesc, EntrStruct, ExitStruct, 
                                          Height, Width, SizeUnit, WidthUnit, Length, LengthUnit, Span, SpanUnit, Rise, RiseUnit, DepthCovr, CovrUnit, fUseDefaults
                                       FROM CULV_Defaults ";

                    // DataTable.Load copies every row the reader returns into the predeclared
                    // columns, matched by name. Nothing here limits the result to one row, so it
                    // holds whatever rows the table contains.
                    using (var reader = command.ExecuteReader())
                        table.Load(reader);
                }
                connection.Close();
            }

            return table;
        }

        public void Save(CulvertDefault culvertDefault)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM CULV_Defaults;
              INSERT INTO CULV_Defaults (
                Waterway, MaterialType, MaterialSubType, ShapeType, SkewAngle, NumCulvs, fInLkesAct, fWetProAct, sDesc, EntrStruct, ExitStruct, Height, 
                Width, WidthUnit, Length, LengthUnit, SizeUnit, Span, SpanUnit, Rise, RiseUnit, DepthCovr, CovrUnit, fUseDefaults)
              VALUES (@Waterway, @MaterialType, @MaterialSubtype, @ShapeType, @SkewAngle, @NumCulvs, @fInLkesAct, @fWetProAct, @sDesc, @EntrStruct, @ExitStruct, @Height, 
                @Width, @WidthUnit, @Length, @LengthUnit, @HeightUnit, @Span, @SpanUnit, @Rise, @RiseUnit, @DepthCovr, @CovrUnit, @fUseDefaults)",
                "@Waterway", culvertDefault.Waterway.ID,
                "@MaterialType", culvertDefault.Material,
                "@MaterialSubtype", culvertDefault.MaterialSubtype.ID,
                "@ShapeType", culvertDefault.Shape,
                "@SkewAngle", culvertDefault.SkewAngle,
                "@NumCulvs", culvertDefault.NumberOfCulverts,
                "@fInLkesAct", culvertDefault.IsInlandLakesAct,
                "@fWetProAct", culvertDefault.IsWetlandProtectionAct,
                "@sDesc", culvertDefault.Description,
                "@EntrStruct", culvertDefault.EntranceStructure.ID,
                "@ExitStruct", culvertDefault.ExitStructure.ID,
                "@Height", culvertDefault.Height,
                "@Width", culvertDefault.Width,
                "@WidthUnit", culvertDefault.WidthUnit,
                "@HeightUnit", culvertDefault.HeightUnit,
                "@Length", culvertDefault.Length,
                "@LengthUnit", culvertDefault.LengthUnit,
                "@Span", culvertDefault.Span,
                "@SpanUnit", culvertDefault.SpanUnit,
                "@Rise", culvertDefault.Rise,
                "@RiseUnit", culvertDefault.RiseUnit,
                "@DepthCovr", culvertDefault.DepthOfCover,
                "@CovrUnit", culvertDefault.DepthOfCoverUnit,
                "@fUseDefaults", culvertDefault.UseDefaults);
        }
    }
}

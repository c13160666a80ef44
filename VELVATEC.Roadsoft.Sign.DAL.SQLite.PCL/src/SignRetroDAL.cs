/*
 * Loads and saves a sign's SIGN_Retro row. That row holds the flags choosing measurement, visual,
 * control-group, ESL, blanket or other handling, together with their group IDs and years.
 * GetSignRetro returns the row for one sign on one support, adding the IDs of the latest
 * measurement and visual records taken from two views. Save writes edited settings back to the row
 * by its retro ID.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public class SignRetroDAL : DALBase, ISignRetroDAL
    {
        public SignRetroDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Both views are LEFT JOINed, so a retro row with no measurement or visual record still
        /// comes back, with LastMeasurementID or LastVisualID null. If no row matches SignID and
        /// SupportID, the result is an empty table that still has the declared columns.
        /// </summary>
        public DataTable GetSignRetro(int supportID, int signID)
        {
            var result = new DataTable();
            // Declaring the columns ahead of Load makes the years arrive as short and the flags as
            // bool under these exact names.
            result.Columns.Add("ID", typeof(int));
            result.Columns.Add("UseMeasurement", typeof(bool));
            result.Columns.Add("LastMeasurementID", typeof(int));
            result.Columns.Add("UseVisual", typeof(bool));
            result.Columns.Add("LastVisualID", typeof(int));
            result.Columns.Add("UseControl", typeof(bool));
            result.Columns.Add("ControlGroupID", typeof(int));
            result.Columns.Add("IsControlSign", typeof(bool));
            result.Columns.Add("UseESL", typeof(bool));
            result.Columns.Add("ESLReplaceYear", typeof(short));
            result.Columns.Add("UseBlanket", typeof(bool));
            result.Columns.Add("BlanketGroupID", typeof(int));
            result.Columns.Add("UseOther", typeof(bool));
            result.Columns.Add("OtherField", typeof(string));
            result.Columns.Add("UserReplaceYear", typeof(short));

            using (var con = ConnectionProvider.CreateConnection())
            {
                con.Open();
                using (DbCommand cmd = con.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT s.ID, s.UseMeasurement, mv.ID as LastMeasurementID, s.UseVisual, vv.ID as LastVisualID, s.UseControl, s.ControlGroupID, 
                                          s.IsControlSign, s.UseESL, s.ESLReplaceYear, s.UseBlanket, s.BlanketGroupID, s.UseOther, s.OtherField, s.UserReplaceYear
	                                    FROM SIGN_Retro s
                                          LEFT JOIN SignRetroMeasurementLatest_VIEW mv ON s.ID=mv.RetroID
				                              LEFT JOIN SignRetroVisualLatest_VIEW vv ON s.ID=vv.RetroID
	                                    WHERE s.SignID=@SignID and s.SupportID=@SupportID";
                    cmd.AddParameterWithValue("@SupportID", supportID);
                    cmd.AddParameterWithValue("@SignID", signID);

                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        result.Load(dr);
                    }
                }
                con.Close();
            }

            return result;
        }

        /// <summary>
        /// The row is located by RetroID alone, not by sign or support, and IsUpdated is set to 1
        /// each time. BlanketGroup and ControlGroup are read for their ID even when UseBlanketGroup
        /// or UseControlGroup is false, so both objects must be non-null. LastMeasurementID and
        /// LastVisualID come from the views and are not written here.
        /// </summary>
        public void Save(SignRetro signRetro)
        {
            // Each parameter name is followed by its value and bound by name, so the alphabetical
            // listing need not follow the SET order.
            Inline.ExecuteNonQuery(ConnectionProvider, true,
            @"UPDATE SIGN_Retro 
             SET [UseMeasurement] = @UseMeasurement , 
                 [UseVisual] = @UseVisual , 
                 [UseESL] = @UseESL , 
                 [UseControl] = @UseControl , 
                 [IsControlSign] = @IsControlSign , 
                 [UseBlanket] = @UseBlanket , 
			        [UseOther] = @UseOther , 
			        [ControlGroupID] = @ControlGroupID , 
			        [BlanketGroupID] = @BlanketGroupID , 
			        [ESLReplaceYear] = @ESLReplaceYear , 
			        [UserReplaceYear] = @UserReplaceYear , 
			        [OtherField] = @OtherField ,
                 [IsUpdated] = 1
             WHERE [ID] = @ID",
				"@ID", signRetro.RetroID,
				"@BlanketGroupID", signRetro.BlanketGroup.ID,
				"@ControlGroupID", signRetro.ControlGroup.ID,
				"@ESLReplaceYear", signRetro.ESLReplaceYear,
				"@IsControlSign", signRetro.IsControlSign,
				"@OtherField", signRetro.OtherField,
				"@UseBlanket", signRetro.UseBlanketGroup,
				"@UseControl", signRetro.UseControlGroup,
				"@UseESL", signRetro.UseExpectedSignLife,
				"@UseMeasurement", signRetro.UseMeasurement,
				"@UseOther", signRetro.UseOther,
				"@UserReplaceYear", signRetro.UserReplaceYear,
				"@UseVisual", signRetro.UseVisual
            );
        }
    }
}

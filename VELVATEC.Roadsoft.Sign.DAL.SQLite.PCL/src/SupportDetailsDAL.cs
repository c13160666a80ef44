/*
 * Reads and edits the descriptive fields of one row in SIGN_Support and keeps that support's
 * cached sign-code lists up to date. GetSupportDetails and Save cover mostly the same columns, but
 * bGPS and the coordinates are only read, and Save also sets IsUpdated. UpdateForNewSign rebuilds
 * signsMUTCD and signsMUTCDDesc from the SIGN rows, and SupportDAL.GetSupport returns those two
 * columns.
 */
using System.Data;
using System.Data.Common;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public class SupportDetailsDAL : DALBase, ISupportDetailsDAL
    {
        public SupportDetailsDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        /// <summary>
        /// Returns one support's editable fields along with its intersection name. The inner join
        /// gives an empty table when the support has no matching FWIntersection row, and the row is
        /// returned whatever its IsDeleted value.
        /// </summary>
        public System.Data.DataTable GetSupportDetails(int supportID)
        {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("PRNo", typeof(int));
            data.Columns.Add("FWSegID", typeof(int));
            data.Columns.Add("MP", typeof(decimal));
            data.Columns.Add("RefMiles", typeof(decimal));
            data.Columns.Add("PtID", typeof(string));
            data.Columns.Add("IntName", typeof(string));
            data.Columns.Add("LatOffset", typeof(int));
            data.Columns.Add("sDesc", typeof(string));
            data.Columns.Add("LocaleType", typeof(short));
            data.Columns.Add("SideOfSt", typeof(short));
            data.Columns.Add("Type", typeof(short));
            data.Columns.Add("Material", typeof(short));
            data.Columns.Add("BaseType", typeof(short));
            data.Columns.Add("NumLegs", typeof(short));
            data.Columns.Add("iLength", typeof(short));
            data.Columns.Add("sSize", typeof(string));
            data.Columns.Add("Memo", typeof(string));
            data.Columns.Add("bGPS", typeof(bool));
            data.Columns.Add("LengthUnit", typeof(short));
            data.Columns.Add("PayCode", typeof(int));
            data.Columns.Add("Status", typeof(byte));
            data.Columns.Add("LogJobNum", typeof(int));
            data.Columns.Add("Longitude", typeof(double));
            data.Columns.Add("Latitude", typeof(double));
            data.Columns.Add("FirstName", typeof(string));
            data.Columns.Add("LastName", typeof(string));

            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                // Longitude is read from user_y and Latitude from user_x. FirstName and LastName
                // are constant empty strings that only fill the preset columns.
                cmd.CommandText = @"SELECT s.ID, s.PRNo, s.FWSegID, s.MP, s.RefMiles, s.PtID, i.Name as [IntName], s.LatOffset, s.sDesc, 
                                          s.LocaleType, s.SideOfSt, s.Type, s.Material, s.BaseType, s.NumLegs, s.iLength, s.sSize, s.Memo, 
                                          s.bGPS, s.LengthUnit, s.PayCode, s.Status, s.LogJobNum, s.user_y as Longitude, s.user_x as Latitude, '' as FirstName, '' as LastName
	                                    FROM SIGN_Support s
		                                    INNER JOIN FWIntersection i ON s.PtID=i.PtID AND s.PRNo=i.PRNo
	                                    WHERE s.ID=@ID";
                cmd.AddParameterWithValue("@ID", supportID);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }

        /// <summary>
        /// Overwrites the editable columns of the row whose ID is supportDetails.ID and sets
        /// IsUpdated=1. IsNew, IsDeleted, bGPS and the coordinates are left unchanged, and an ID
        /// with no row changes nothing. LocaleType, Type, Material and BaseType must be non-null
        /// because their IDs are read.
        /// </summary>
        public void Save(SupportDetails supportDetails)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, false, @"UPDATE SIGN_Support 
            SET [LatOffset] = @LatOffset , 
                [sDesc] = @sDesc , 
                [LocaleType] = @LocaleType , 
                [SideOfSt] = @SideOfSt , 
                [Type] = @Type , 
                [Material] = @Material , 
                [BaseType] = @BaseType , 
                [NumLegs] = @NumLegs , 
                [iLength] = @iLength , 
		          [LengthUnit] = @LengthUnit , 
                [sSize] = @sSize , 
                [Memo] = @Memo , 
		          [PayCode] = @PayCode , 
		          [Status] = @Status , 
		          [LogJobNum] = @LogJobNum ,
                [IsUpdated] = 1 
            WHERE [ID] = @ID",
                "@ID", supportDetails.ID,
                "@LatOffset",  supportDetails.LatOffset,
                "@sDesc",  supportDetails.Description,
                "@LocaleType",  supportDetails.LocaleType.ID,
                "@SideOfSt",  supportDetails.SideOfStreet,
                "@Type",  supportDetails.Type.ID,
                "@Material",  supportDetails.Material.ID,
                "@BaseType",  supportDetails.BaseType.ID,
                "@NumLegs",  supportDetails.NumberOfLegs,
                "@iLength",  supportDetails.Length,
                "@LengthUnit",  supportDetails.LengthUnit,
                "@sSize",  supportDetails.Size,
                "@Memo",  supportDetails.Memo,
                "@PayCode",  supportDetails.PayCode,
                "@Status",  supportDetails.Status,
                "@LogJobNum",  supportDetails.LogJobNumber);
        }

        /// <summary>
        /// Recomputes the support's two cached sign lists. group_concat joins values with commas,
        /// so signs coded A and B give 'A,B', and the query does not fix the order. With no signs,
        /// both subqueries return no row and both columns become NULL. The description list goes
        /// through an inner join on exact codes, so a sign whose code has no SIGN_MUTCD entry adds
        /// nothing to it.
        /// </summary>
        public void UpdateForNewSign(int supportID)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, 
              @"UPDATE SIGN_Support SET 
                  signsMUTCD=(SELECT group_concat(SIGN.MUTCD) FROM SIGN WHERE SupportID=@SupportID GROUP BY SupportID), 
                  signsMUTCDDesc=(SELECT group_concat(SIGN_MUTCD.Description) FROM SIGN 
                     INNER JOIN SIGN_MUTCD ON SIGN_MUTCD.Code = SIGN.MUTCD
                     WHERE SupportID=@SupportID GROUP BY SupportID) WHERE SIGN_Support.ID=@SupportID;",
              "@SupportID", supportID);
        }
    }
}

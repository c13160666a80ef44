/*
 * Stores one row of support attribute values in SIGN_SuppDef and reads it back. GetSupportDefault
 * returns the table's rows in a typed DataTable, and Save replaces the whole contents with the
 * object it is given.
 */
using System;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public class SupportDefaultDAL : DALBase, ISupportDefaultDAL
    {
        public SupportDefaultDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        /// <summary>
        /// Returns every row of SIGN_SuppDef without a filter; once Save completes, there is
        /// exactly one row.
        /// </summary>
        public DataTable GetSupportDefault()
        {
            DataTable data = new DataTable();
            data.Columns.Add("LatOffset", typeof(int));
            data.Columns.Add("sDesc", typeof(string));
            data.Columns.Add("LocaleType", typeof(short));
            data.Columns.Add("SideOfSt", typeof(short));
            data.Columns.Add("Type", typeof(short));
            data.Columns.Add("Material", typeof(short));
            data.Columns.Add("BaseType", typeof(short));
            data.Columns.Add("NumLegs", typeof(short));
            data.Columns.Add("iLength", typeof(short));
            data.Columns.Add("LengthUnit", typeof(short));
            data.Columns.Add("sSize", typeof(string));
            data.Columns.Add("Memo", typeof(string));
            data.Columns.Add("fUseDefaults", typeof(bool));
            data.Columns.Add("PayCode", typeof(int));
            data.Columns.Add("Status", typeof(byte));
            data.Columns.Add("LogJobNum", typeof(int));

            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT [LatOffset], [sDesc], [LocaleType], [SideOfSt], [Type], [Material], [BaseType], [NumLegs], [iLength], [LengthUnit],
                                          [sSize], [Memo], [fUseDefaults], [PayCode], [Status], [LogJobNum]
                                       FROM SIGN_SuppDef";
                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }

        public void Save(SupportDefault supportDefault)
        {
            // Clearing the table first leaves only the row inserted next. The delete has already
            // run when the insert's arguments are read, so a null LocaleType, Type, Material or
            // BaseType, or a failing insert, leaves the table empty.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM SIGN_SuppDef");
            // Lookup objects are stored by their ID. Description, SideOfStreet, NumberOfLegs and
            // LogJobNumber fill the sDesc, SideOfSt, NumLegs and LogJobNum columns.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"INSERT OR REPLACE INTO SIGN_SuppDef (
		          LatOffset,sDesc,LocaleType,SideOfSt,Type,Material,BaseType,NumLegs,
			       iLength,LengthUnit,sSize,memo,fUseDefaults,PayCode,Status,LogJobNum)
              VALUES (@LatOffset,@sDesc,@LocaleType,@SideOfSt,@Type,@Material,@BaseType,@NumLegs,
			       @iLength,@LengthUnit,@sSize,@Memo,@fUseDefaults,@PayCode,@Status,@LogJobNum)",
                "@LatOffset", supportDefault.LatOffset,
                "@sDesc", supportDefault.Description,
                "@LocaleType", supportDefault.LocaleType.ID,
                "@SideOfSt", supportDefault.SideOfStreet,
                "@Type", supportDefault.Type.ID,
                "@Material", supportDefault.Material.ID,
                "@BaseType", supportDefault.BaseType.ID,
                "@NumLegs", supportDefault.NumberOfLegs,
                "@iLength", supportDefault.Length,
                "@LengthUnit", supportDefault.LengthUnit,
                "@sSize", supportDefault.Size,
                "@Memo", supportDefault.Memo,
                "@fUseDefaults", supportDefault.UseDefaults,
                "@PayCode", supportDefault.PayCode,
                "@Status", supportDefault.Status,
                "@LogJobNum", supportDefault.LogJobNumber);
        }
    }
}

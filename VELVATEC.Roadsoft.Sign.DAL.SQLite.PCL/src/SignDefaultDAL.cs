/*
 * Keeps default sign attributes in SIGN_SignDef, with each row tagged by a TreeLevel and keyed by
 * sign type or code where the level needs one. Save clears the target level through Delete,
 * optionally clears the fUseDefaults flag on every row, and then inserts the new row. These are
 * separate statements on the connection provider, with no transaction passed between them.
 * GetSignDefault decides the level from which arguments are set, opens its own connection and
 * loads one query into a DataTable with a fixed column set.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Default sign attributes in SIGN_SignDef at three tree levels: 0 for all signs, 1 per sign
    /// type, 2 per code.
    /// </summary>
    public class SignDefaultDAL : DALBase, VELVATEC.Roadsoft.Sign.PCL.OM.ISignDefaultDAL
    {

        public SignDefaultDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Removes only the rows of the given level; the other levels keep their defaults.
        /// </summary>
        public void Delete(VELVATEC.Roadsoft.Sign.PCL.OM.SignDefaultHierarchy level, VELVATEC.Roadsoft.Sign.PCL.OM.SignType signType, VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD mutcd)
        {
            // Stays null when no code is given, so the MUTCD case below binds a null parameter,
            // matches no row and deletes nothing.
            string mutcdCode = null;
            if (mutcd != null)
            {
                mutcdCode = mutcd.Code;
            }
            // SignType.None maps to null, and a null parameter in "SignType = @SignType" matches
            // no row in SQL.
            byte? signTypeCode = (signType == SignType.None) ? (byte?)null : (byte)signType;
            // There is no default branch, so a level value outside these three cases deletes
            // nothing.
            switch (level)
            {
                case SignDefaultHierarchy.Everything:
                    // Takes no parameter, so signType and mutcd are ignored here and every level 0
                    // row goes.
                    DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_SignDef \r\n                  WHERE TreeLevel = 0 ");
                    break;
                case SignDefaultHierarchy.SignType:
                    DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_SignDef \r\n                  WHERE TreeLevel = 1 AND SignType = @SignType ", "@SignType", signTypeCode);
                    break;
                case SignDefaultHierarchy.MUTCD:
                    // This is an exact comparison, while GetSignDefault matches the same column
                    // with LIKE. A code containing % or _ is therefore a pattern there but a
                    // literal here.
                    DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_SignDef \r\n                  WHERE TreeLevel = 2 AND MMUTCD = @MUTCD ", "@MUTCD", mutcdCode);
                    break;
            }
        }

        /// <summary>
        /// Picks the most specific level the arguments allow: a code beats a sign type, and the
        /// sign type is used only when no code is given. No fallback happens when the chosen level
        /// has no row; the table is then empty.
        /// </summary>
        public DataTable GetSignDefault(VELVATEC.Roadsoft.Sign.PCL.OM.SignType signType, VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD mutcd)
        {
            // The columns are declared first so that even an empty result has a fixed schema.
            // Reader columns with the same names fill them when the table is loaded. Neither
            // TreeLevel nor SignType is among them or among the selected columns.
            var dt = new DataTable();
            dt.Columns.Add("UserInvNo", typeof(string));
            dt.Columns.Add("DirFaces", typeof(System.Int16));
            dt.Columns.Add("BottomHt", typeof(string));
            dt.Columns.Add("SubstrMat", typeof(System.Int16));
            dt.Columns.Add("BackgrdMat", typeof(System.Int16));
            dt.Columns.Add("LegendMat", typeof(System.Int16));
            dt.Columns.Add("MMUTCD", typeof(string));
            dt.Columns.Add("sDesc", typeof(string));
            dt.Columns.Add("sSize", typeof(string));
            dt.Columns.Add("RetReflect", typeof(System.Int16));
            dt.Columns.Add("SightDist", typeof(string));
            dt.Columns.Add("DayVis", typeof(System.Int16));
            dt.Columns.Add("NightVis", typeof(System.Int16));
            dt.Columns.Add("Memo", typeof(string));
            // Set on at most one row in the table after a Save with useDefaults, because Save
            // clears it everywhere before inserting.
            dt.Columns.Add("fUseDefaults", typeof(bool));
            dt.Columns.Add("PayCode", typeof(Int32));
            dt.Columns.Add("Height", typeof(Int16));
            dt.Columns.Add("Width", typeof(Int16));
            dt.Columns.Add("SizeUnit", typeof(Int16));
            dt.Columns.Add("BackgrdRetroType", typeof(Int16));
            dt.Columns.Add("BackgrdProduct", typeof(Int16));
            dt.Columns.Add("BackgrdLotNo", typeof(string));
            dt.Columns.Add("LegendRetroType", typeof(Int16));
            dt.Columns.Add("LegendProduct", typeof(Int16));
            dt.Columns.Add("LegendLotNo", typeof(string));
            dt.Columns.Add("TCONumber", typeof(string));
            
            string mutcdCode = null;
            // A non-null mutcd wins even when signType is also set; the signType argument is then
            // ignored.
            if (mutcd != null)
            {
                // MUTCD level
                mutcdCode = mutcd.Code;
                using (var cn = this.ConnectionProvider.CreateConnection())
                {
                    cn.Open();
                    using (var cmd = cn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        // The code is bound as a LIKE pattern, so % and _ in it act as wildcards.
                        // SQLite's LIKE also ignores ASCII case by default, so "r1-1" finds a row
                        // stored as "R1-1".
                        cmd.CommandText = @"SELECT UserInvNo, DirFaces, BottomHt, SubstrMat, BackgrdMat, LegendMat, MMUTCD, sDesc, sSize,
		                                       RetReflect, SightDist, DayVis, NightVis, Memo, fUseDefaults, PayCode, Height, Width, SizeUnit,
		                                       BackgrdRetroType, BackgrdProduct, BackgrdLotNo, LegendRetroType, LegendProduct, LegendLotNo, TCONumber
		                                    FROM SIGN_SignDef
		                                    WHERE TreeLevel=2 AND MMUTCD Like @MUTCD";
                        cmd.AddParameterWithValue("@MUTCD", mutcdCode);
                        using (var rdr = cmd.ExecuteReader())
                        {
                            dt.Load(rdr);
                        }
                    }
                    // The using block would also close the connection; this explicit Close just
                    // ends it before the return.
                    cn.Close();
                }
                // Returns whatever the code level holds, possibly several rows if the pattern
                // matches more than one code.
                return dt;
            }
            else if (signType != SignType.None)
            {
                // SignType level
                byte? signTypeCode = (byte)signType;
                using (var cn = this.ConnectionProvider.CreateConnection())
                {
                    cn.Open();
                    using (var cmd = cn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = @"SELECT UserInvNo, DirFaces, BottomHt, SubstrMat, BackgrdMat, LegendMat, MMUTCD, sDesc, sSize,
		                                       RetReflect, SightDist, DayVis, NightVis, Memo, fUseDefaults, PayCode, Height, Width, SizeUnit,
		                                       BackgrdRetroType, BackgrdProduct, BackgrdLotNo, LegendRetroType, LegendProduct, LegendLotNo, TCONumber
		                                    FROM SIGN_SignDef
		                                    WHERE TreeLevel=1 AND SignType = @SignType";
                        // Always non-null on this path, since SignType.None never reaches this
                        // branch.
                        cmd.AddParameterWithValue("@SignType", signTypeCode);
                        using (var rdr = cmd.ExecuteReader())
                        {
                            dt.Load(rdr);
                        }
                    }
                    cn.Close();
                }
                return dt;
            }
            else
            {
                // Everything level
                using (var cn = this.ConnectionProvider.CreateConnection())
                {
                    cn.Open();
                    using (var cmd = cn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        // Takes no parameters. Every level 0 row is returned, which is normally
                        // one row because Save deletes the level before inserting.
                        cmd.CommandText = @"SELECT UserInvNo, DirFaces, BottomHt, SubstrMat, BackgrdMat, LegendMat, MMUTCD, sDesc, sSize,
		                                    RetReflect, SightDist, DayVis, NightVis, Memo, fUseDefaults, PayCode, Height, Width, SizeUnit,
		                                    BackgrdRetroType, BackgrdProduct, BackgrdLotNo, LegendRetroType, LegendProduct, LegendLotNo, TCONumber
		                                 FROM SIGN_SignDef
		                                 WHERE TreeLevel=0 ";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            dt.Load(rdr);
                        }
                    }
                    cn.Close();
                }
                return dt;
            }
        }

        /// <summary>
        /// Replaces the defaults at the given level: old rows at that level go first, then exactly
        /// one row is inserted.
        /// </summary>
        public void Save(VELVATEC.Roadsoft.Sign.PCL.OM.SignDefaultHierarchy level, VELVATEC.Roadsoft.Sign.PCL.OM.SignType signType, VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD mutcd, bool useDefaults, VELVATEC.Roadsoft.Sign.PCL.OM.SignDefault signDefault)
        {
            // Starts as an empty string rather than null, so rows saved without a code store "" in
            // MMUTCD instead of NULL.
            string mutcdCode = "";
            // Delete runs before the insert so the level keeps a single row; calling Save twice
            // does not leave duplicates.
            Delete(level, signType, mutcd);
            // Unlike Delete, SignType.None is not turned into null here; its byte value is stored.
            byte? signTypeCode = (byte)signType;
            // Only the code is taken from mutcd; its description is not stored.
            if (mutcd != null)
            {
                mutcdCode = mutcd.Code;
            }
            // Only one row in the whole table keeps fUseDefaults set: every row is cleared before
            // the new one is inserted with it set.
            if (useDefaults)
            {
                // No WHERE clause, so this touches rows at every level and for every sign type and
                // code, not just the level being saved.
                DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "UPDATE SIGN_SignDef \r\n                  SET fUseDefaults = 0 ");
            }
            // Values are passed as name and value pairs, so their order need not follow the column
            // list. @sSize is always an empty string whatever signDefault holds. SizeUnit takes
            // signDefault.WidthUnit. Each material, retro type and retro product is read through
            // .ID, so those members of signDefault must be non-null or this line throws before
            // anything is inserted. Delete and the fUseDefaults reset have already run by then.
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true,
                @"INSERT INTO SIGN_SignDef ([SignType],[TreeLevel],[UserInvNo],[DirFaces],[BottomHt],[SubstrMat],[BackgrdMat],[LegendMat],[MMUTCD],[sDesc],[sSize],
		         [RetReflect],[SightDist],[DayVis],[NightVis],[Memo],[fUseDefaults],[PayCode],[Height],[Width],[SizeUnit],
		         [BackgrdRetroType],[BackgrdProduct],[BackgrdLotNo],[LegendRetroType],[LegendProduct],[LegendLotNo],[TCONumber]) 
            VALUES (@SignType,@level,@UserInvNo,@DirFaces,@BottomHt,@SubstrMat,@BackgrdMat,@LegendMat,@MUTCD,@sDesc,@sSize,
		         @RetReflect,@SightDist,@DayVis,@NightVis,@Memo,@fUseDefaults,@PayCode,@Height,@Width,@SizeUnit,
		         @BackgrdRetroType,@BackgrdProduct,@BackgrdLotNo,@LegendRetroType,@LegendProduct,@LegendLotNo, @TCONumber)",
                "@level", (byte)level, 
                "@SignType", signTypeCode, 
                "@MUTCD", mutcdCode, 
                "@UserInvNo", signDefault.InventoryNumber, 
                "@DirFaces", signDefault.DirectionFaces, 
                "@BottomHt", signDefault.BottomHeight, 
                "@SubstrMat", signDefault.SubstrateMaterial.ID, 
                "@BackgrdMat", signDefault.BackgroundMaterial.ID, 
                "@LegendMat", signDefault.LegendMaterial.ID, 
                "@sDesc", signDefault.Description,
                "@sSize", "",
                "@RetReflect", signDefault.RetroReflectivity, 
                "@SightDist", signDefault.SightDistance, 
                "@DayVis", signDefault.DayVisibility, 
                "@NightVis", signDefault.NightVisibility, 
                "@Memo", signDefault.Memo, 
                "@fUseDefaults", useDefaults,
                "@PayCode", signDefault.PayCode,
                "@Height", signDefault.Height,
                "@Width", signDefault.Width,
                "@SizeUnit", signDefault.WidthUnit,
                "@BackgrdRetroType", signDefault.BackgroundRetroType.ID,
                "@BackgrdProduct", signDefault.BackgroundRetroProduct.ID,
                "@BackgrdLotNo", signDefault.BackgroundLotNumber,
                "@LegendRetroType", signDefault.LegendRetroType.ID,
                "@LegendProduct", signDefault.LegendRetroProduct.ID,
                "@LegendLotNo", signDefault.LegendLotNumber,
                "@TCONumber", signDefault.TCONumber
                );
        }
    }
}

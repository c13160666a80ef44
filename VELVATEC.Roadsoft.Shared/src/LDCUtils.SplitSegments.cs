/*
 * Works out where road segments must be split for imported data and applies those splits inside
 * one SQL Server transaction. SetupToSplitSegments walks the rows from GetRoadSegments and
 * batch-inserts candidate measures into the session temp table #LDC_Splits. Set-based SQL then
 * keeps only the measures that fall strictly inside an existing ROAD_Segment, attaches
 * descriptions from #LDC_ROAD_Segment, and hands each survivor to SharedUtils.SplitSegment. That
 * transaction's session must already hold #LDC_ROAD_Segment, and ValidateImportFileVersion reads
 * #LDC_DBVersion from the same session. Smaller helpers split surface segments, probe temp tables
 * and SQLite columns, and test collection-mode flags.
 */
namespace VELVATEC.Roadsoft.Shared
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Data.SQLite;
	using System.Drawing.Imaging;
	using System.Net.Sockets;
	using System.Windows.Forms;

	using DALRINOR.Common.DB.PCL;
	using DALRINOR.Common.Extensions.PCL;
	using DALRINOR.Common.PCL.Security;
	using DALRINOR.Common.WinForms;
	using DALRINOR.Entity.Storage.SQLite;
	using DALRINOR.Entity.Storage.TSQL;


	using static VELVATEC.Common.DB.DALUtils;
	using Image = System.Drawing.Image;
	using DALRINOR.Common.PCL;
	using DALRINOR.Common.PCL.Gui;
	using AzureStorage = DALRINOR.Common.AzureStorage;
	using VELVATEC.Common.DB;

	public static partial class LDCUtils
	{
		/// <summary>
		/// LDC has no bits set, so IsMobile and IsRALLANEX are both false for it. Only RALLANEX and Mobile
		/// can be combined.
		/// </summary>
		[Flags]
        public enum MobileCollectionMode
        {
            LDC = 0,
            RALLANEX = 1,
            Mobile = 2
        }
		private static readonly string SQLITE_TEMP_FILE = Path.Combine(Path.GetTempPath(), "RS2LDCSqlite.tmp");

		private enum CulvertPhotoLocation
		{
			Unknown = 0,
			Inlet = 2,
			Outlet = 4,
			Upstream = 7,
			Downstream = 1,
			Left = 5,
			Right = 6
		}

		/// <summary>
		/// Every step runs on trans, so the temp tables created here live in that connection's
		/// session and the splits roll back with the transaction. Progress is a percentage only
		/// during the row walk; later stages just change the status text.
		/// </summary>
		public static void SetupToSplitSegments(SqlTransaction trans, SqlDBConnectionInfo connectionInfo, bool isRALLANEX, bool containsGenerics, bool containsFiles)
		{
			using (var pHelper = new ProgressHelper("Splitting Segments"))
			{
				using (var tblSplits = GetRoadSegments(trans))
				{
					using (DataTable tblComeAsYouAre2 = new DataTable())
					{
						// #LDC_Splits gathers every candidate measure and #LDC_NewSplits keeps the
						// ones that survive filtering; a split with no matching description keeps
						// the '' default.
						Inline.ExecuteNonQuery(trans, @"CREATE TABLE #LDC_Splits (FWSegID int, MP decimal(6,3));
															CREATE TABLE #LDC_NewSplits (FWSegID int, SegID int, SplitDesc varchar(255) DEFAULT '', MP decimal(6,3));");

						using (DbDataAdapter dataAdapter = connectionInfo.CreateDataAdapter())
						{
							using (DbCommand selectCmd = trans.CreateCommand())
							{
								selectCmd.CommandType = CommandType.Text;
								selectCmd.CommandText = "SELECT * FROM #LDC_Splits";
								dataAdapter.SelectCommand = selectCmd;
							}
							using (DbCommand insertCmd = trans.CreateCommand())
							{
								insertCmd.CommandType = CommandType.Text;
								insertCmd.CommandText = "INSERT INTO #LDC_Splits (FWSegID, MP) VALUES (@FWSegID, @MP)";
								insertCmd.AddParameter("@FWSegID", DbType.Int32).SourceColumn = "FWSegID";
								insertCmd.AddParameter("@MP", DbType.Decimal).SourceColumn = "MP";
								dataAdapter.InsertCommand = insertCmd;
							}
							// The table was just created, so Fill loads no rows; it only gives
							// tblComeAsYouAre2 the FWSegID and MP columns that NewRow and the
							// insert parameters need.
							dataAdapter.Fill(tblComeAsYouAre2);
							int sti = 0;
							int stc = tblSplits.Rows.Count;
							int curPct = 0;

							// A lastSegid of 0 means there is no previous row, so the first row
							// only seeds the last* values.
							int lastSegid = 0;
							decimal lastMp = 0;
							string lastDesc = String.Empty;

							foreach (DataRow row in tblSplits.Rows)
							{
								int swi = (int)row["FWSegID"];
								decimal smp = (decimal)row["EMP"];
								string sdesc = PopulateFields(row, isRALLANEX, containsGenerics, containsFiles);

								// Example: the rows (FWSegID 5, EMP 1.200) then (5, EMP 2.000)
								// record the candidate (5, 1.200); for RALLANEX data this happens
								// only if their descriptions differ. A change of FWSegID records
								// nothing.
								if (lastSegid != 0)
								{
									// When a row continues the previous row's FWSegID, the
									// previous row's EMP becomes a candidate split. Non-RALLANEX data
									// splits at every such boundary. RALLANEX data splits only where
									// the PopulateFields description changes.
									if ((!isRALLANEX && lastSegid == swi) || (lastSegid == swi && lastDesc != sdesc))
									{
										DataRow insrow = tblComeAsYouAre2.NewRow();
										insrow["FWSegID"] = swi;
										insrow["MP"] = lastMp;
										tblComeAsYouAre2.Rows.Add(insrow);
									}
								}
								lastSegid = swi;
								lastMp = smp;
								lastDesc = sdesc;

								++sti;
								// Integer percent: with 3 rows the status goes 33, 66, 100. With
								// no rows the loop never runs, so stc is never a divisor.
								int pct = sti * 100 / stc;
								if (pct != curPct)
								{
									curPct = pct;
									pHelper.SetMainStatus(curPct);
								}
							}

							pHelper.HideMainProgress();
							pHelper.SetMainStatus("Segment Splits: Saving Possible Split Points");
							// No read-back of inserted rows, and a batch size of 0 lets the
							// adapter send the Added rows as INSERTs in the largest batches the
							// server allows.
							dataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.None;
							dataAdapter.UpdateBatchSize = 0;
							dataAdapter.Update(tblComeAsYouAre2);
						}
					}

					pHelper.SetMainStatus("Segment Splits: Updating New Split Points");
					// The anti-join drops any candidate that already begins a segment with the
					// same FWSegID, since no split is needed there.
					Inline.ExecuteNonQuery(trans, @"INSERT INTO #LDC_NewSplits (FWSegID, MP)
														SELECT #LDC_Splits.FWSegID, #LDC_Splits.MP FROM #LDC_Splits 
															LEFT OUTER JOIN ROAD_Segment ON #LDC_Splits.FWSegID = ROAD_Segment.FWSegID AND #LDC_Splits.MP = ROAD_Segment.Bmp
														WHERE (ROAD_Segment.ID Is Null);");

					// Example: MP 1.200 gets the ID of the segment with Bmp 1.000 and Emp 3.000. A
					// measure on an Emp, or outside every segment, leaves SegID null and is
					// deleted next.
					Inline.ExecuteNonQuery(trans, @"UPDATE #LDC_NewSplits SET #LDC_NewSplits.SegID = ROAD_Segment.ID
														FROM #LDC_NewSplits INNER JOIN ROAD_Segment ON #LDC_NewSplits.FWSegID = ROAD_Segment.FWSegID
														WHERE (#LDC_NewSplits.MP > ROAD_Segment.Bmp And #LDC_NewSplits.MP < ROAD_Segment.Emp);");

					Inline.ExecuteNonQuery(trans, @"DELETE #LDC_NewSplits FROM #LDC_NewSplits
														WHERE #LDC_NewSplits.SegID Is Null;");

					// Takes the description of the #LDC_ROAD_Segment row that begins exactly at
					// the split measure.
					Inline.ExecuteNonQuery(trans, @"UPDATE #LDC_NewSplits SET #LDC_NewSplits.SplitDesc = #LDC_ROAD_Segment.FromDesc
														FROM #LDC_NewSplits INNER JOIN #LDC_ROAD_Segment ON #LDC_NewSplits.FWSegID = #LDC_ROAD_Segment.FWSegID AND #LDC_NewSplits.MP = #LDC_ROAD_Segment.BMP;");

					// All SegIDs were resolved before any split. Going from the highest measure
					// down keeps each lower split inside its SegID whenever a split leaves the
					// lower part under the original ID, as SplitSurfaceSegment does.
					using (DataTable tblSplits2 = Inline.GetDataTable(trans, "SELECT FWSegID, SegID, MP, SplitDesc FROM #LDC_NewSplits ORDER BY FWSegID, MP DESC"))
					{                       
						foreach (DataRow row in tblSplits2.Rows)
						{
                           int fwsegid = (int)row["FWSegID"];
                           int segid = (int)row["SegID"];
                           decimal mp = (decimal)row["MP"];
                           string desc = row["SplitDesc"].ToString();
                           SharedUtils.SplitSegment(trans, segid, (double)mp, desc);
						}
					}
				}
			}
		}

        /// <summary>
        /// Splits a surface segment into a two segments at a specified measure
        /// </summary>
        /// <param name="transaction">transaction</param>
        /// <param name="segmentID">segmentID</param>
        /// <param name="mp">split measure of the segment</param>
        /// <param name="splitDescription">String description of split of the segment</param>
        private static void SplitSurfaceSegment(SqlTransaction transaction, int segmentID, decimal mp, String splitDescription)
        {
            int newSegmentId;

            // copy row and id of new segment
            using (var copyCommand = transaction.CreateCommand())
            {
                // The column list is read from the table with "[ID]," removed, so the copy gets a
                // new identity; SCOPE_IDENTITY returns that identity through @ID.
                var fields = CommonDBUtils.GetCSVTableFields(copyCommand, "ROAD_SurfSegment");
                fields = fields.Replace("[ID],", "");//remove the id from the select all statement
                var commandText = "INSERT INTO ROAD_SurfSegment (" + fields + ") SELECT " + fields + " FROM ROAD_SurfSegment WHERE ID=@SegmentID; SET @ID=SCOPE_IDENTITY() ";
                copyCommand.CommandType = CommandType.Text;
                copyCommand.CommandText = commandText;
                copyCommand.Transaction = transaction;
                copyCommand.AddParameter("@SegmentID", DbType.Int32).Value = segmentID;
                var p = new SqlParameter("@ID", SqlDbType.Int);
                p.Direction = ParameterDirection.Output;
                copyCommand.Parameters.Add(p);
                copyCommand.ExecuteNonQuery();
                // If segmentID matches no row, nothing is inserted, @ID comes back as DBNull, and
                // int.Parse throws a FormatException.
                newSegmentId = int.Parse(p.Value.ToString());
            }
            // update to and from measures
            if (newSegmentId > 0)
            {
				// The original row keeps the lower part and the copy takes the upper. Example: BMP
				// 0, EMP 2 split at 1.5 gives 0–1.5 and 1.5–2.
				Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_SurfSegment SET EMP=@MP, ToDesc=@SplitDescription FROM ROAD_SurfSegment WHERE ID=@SegmentID",
					"@MP", mp, "@SplitDescription", splitDescription, "@SegmentID", segmentID);
					
				Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_SurfSegment SET BMP=@MP, FromDesc=@SplitDescription FROM ROAD_SurfSegment WHERE ID=@SegmentID",
					"@MP", mp, "@SplitDescription", splitDescription, "@SegmentID", newSegmentId);

				// Rating segments that start at or beyond the split move to the copy: one at BMP
				// 1.5 moves, one at BMP 1.0 stays.
				Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_RatingSegment SET SurfSegID=@NewID FROM ROAD_RatingSegment WHERE SurfSegID=@SegmentID AND BMP>=@MP", 
					"@MP", mp, "@SegmentID", segmentID, "@NewID", newSegmentId);
            }
        }

        /// <summary>
        /// OBJECT_ID yields null for an unknown name, so any non-empty result means the table
        /// exists. Pass the name with its # prefix.
        /// </summary>
        private static Boolean TempTableExists(SqlTransaction trans, string tableName)
        {
            var sql = "SELECT OBJECT_ID('tempdb..' + @TableName) ";

			var ret = Inline.GetScalar(trans, sql, "@TableName", tableName).ToSafeString();

		    if (ret!=string.Empty)
		    {
		        return true;
		    }
		    return false;
        }



        /// <summary>
        /// Opens its own connection on each call. Brackets are stripped from the table name because
        /// sqlite_master stores plain names. The test is a LIKE substring search over the stored
        /// CREATE TABLE text, so any occurrence of columnName in that text counts as a match.
        /// </summary>
        public static Boolean ColumnExists(SQLiteConnectionInfo conn, string tableName, string columnName)
        {
            string sqlcmd = "SELECT sql FROM sqlite_master WHERE [type]='table' and name like @TableName and sql like('%' || @ColumnName || '%')";
            
            using (SQLiteConnection sqliteCon = new SQLiteConnection(conn.ADONETConnectionString))
            {
                sqliteCon.Open();

				return Inline.GetScalar(sqliteCon, sqlcmd, "@TableName", tableName.Replace("[", string.Empty).Replace("]", string.Empty), "@ColumnName", columnName).ToSafeString().IsNullOrEmpty() == false;                
            }
        }

        /// <summary>
        /// Returns true only when it adds the column; a missing table or an existing column returns
        /// false. All three arguments go into the statement text as given.
        /// </summary>
        public static Boolean VerifyAddColumn(SQLiteConnectionInfo connectionInfo, string tableName, string columnName, string sqlType)
        {
        	var changed = false;
        	if (CommonDBUtils.TableExists(connectionInfo, tableName, true) && !ColumnExists(connectionInfo, tableName, columnName))
        	{
				Inline.ExecuteNonQuery(connectionInfo, "ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + sqlType);
        		changed = true;
        	}
			return changed;			
        }

        /// <summary>
        /// Accepts data versions from 2021.3 through 2022.3 and otherwise shows a message and
        /// returns false. Version compares component by component, so 2022.3.1 counts as newer. A
        /// MapVersion that differs from the current one still passes but sets partialMigrate.
        /// </summary>
        private static bool ValidateImportFileVersion(SqlTransaction trans, FWVersionInfo currentFWVersionInfo, out bool partialMigrate)
        {
            partialMigrate = false;

			var dbVersion = new Version(Inline.GetScalar(trans, "SELECT Version FROM #LDC_DBVersion").ToValueOrDefault<string>());
            if (dbVersion > new Version("2022.3"))
            {
                MessageBox.Show(String.Format("Data not valid.\r\nData is from a newer version ({0}) of the LDC.", dbVersion));
                return false;
            }
            else if (dbVersion < new Version("2021.3"))
            {
                MessageBox.Show(String.Format("Data not valid.\r\nData is from an older version ({0}) of the LDC.", dbVersion));
                return false;
            }
            else if ((String)Inline.GetScalar(trans, "SELECT MapVersion FROM #LDC_DBVersion") != currentFWVersionInfo.MapVersion.ToString())
            {
                partialMigrate = true;
            }

            return true;
        }
	}

	public static class CollectionModeExtensions
	{
		/// <summary>
		/// Bit tests: IsMobile is true for the values 2 and 3, and IsRALLANEX is true for 1 and 3.
		/// </summary>
		public static bool IsMobile(this LDCUtils.MobileCollectionMode cm)
		{
			return (cm & LDCUtils.MobileCollectionMode.Mobile) != 0;
		}
		public static bool IsRALLANEX(this LDCUtils.MobileCollectionMode cm)
		{
			return (cm & LDCUtils.MobileCollectionMode.RALLANEX) != 0;
		}
	}
}

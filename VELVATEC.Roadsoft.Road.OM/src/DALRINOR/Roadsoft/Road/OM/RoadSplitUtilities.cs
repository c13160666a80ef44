/*
 * Splits a road segment in two inside one transaction, and finds the segment that meets another at
 * a milepoint. SplitSegment reads the non-key columns of ROAD_Segment and ROAD_AliasSegment
 * through GetCSVofColumnNames and copies the segment row. It then moves the split milepoint onto
 * both segments and copies the alias, feature, custom field and optional PaserQR rows. Every write
 * uses the same transaction, committed only when a new ID was produced.
 */
using System;
using System.Linq;
using System.Data;

using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using DALRINOR.Common.DB;
using DALRINOR.Common.DB.PCL;
using System.Data.SqlClient;
using DALRINOR.Common.Extensions.PCL;
using System.Data.Common;
using DALRINOR.Entity;
using DALRINOR.Entity.Storage;
using DALRINOR.Common.DB.PCL.CustomFields;

namespace DALRINOR.Roadsoft.Road.OM
{
    public static class RoadSplitUtilities
    {

        /// <summary>
        /// Gets comma seperated column name list (optional, exclude number key type columns)
        /// </summary>
        public static string GetCSVofColumnNames(string tableName, bool excludeID)
        {
            // Names come from the reader's schema table, whose first column is the column name. A
            // table with no qualifying columns yields an empty string.
            string CSV = "";

            using (var cn = OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                DbCommand qry = cn.CreateCommand();
                qry.CommandText = "Select * from [" + tableName.Replace("]", "]]") + "]";

                DbDataReader dr = qry.ExecuteReader();

                DataTable schemaTable = dr.GetSchemaTable();

                foreach (DataRow row in schemaTable.Rows)
                {
                    // With excludeID, columns flagged IsKey are skipped. Example: SegmentID (key),
                    // PRNo, bmp gives "PRNo,bmp".
                    if (excludeID == false || Convert.ToBoolean(row[SchemaTableColumn.IsKey]) != true)
                    {
                        if (CSV.Length == 0)
                        { CSV = row[0].ToString(); }
                        else
                        { CSV = CSV + "," + row[0]; }
                    }
                }

                dr.Close();
                cn.Close();
            }

            return CSV;
        }

        /// <summary>
        /// Splits the segment.
        /// </summary>
        /// <param name="splitMilepoint">The split milepoint.</param>
        /// <param name="splitDescription">The split description.</param>
        /// <param name="segmentID">The segment ID to be split.</param>
        public static long SplitSegment(double splitMilepoint, string splitDescription, int segmentID, bool paserQRExists = false)
        {
            // Doubles as the commit flag: the finally block commits only when it is above 0.
            long NewSegmentID = 0;

            // Both lists are read before the transaction opens, each on its own connection; key
            // columns are left out so the inserted copy gets a new key.
            string fldCSVList = RoadSplitUtilities.GetCSVofColumnNames("ROAD_Segment", true);
            string alsFldCSVList = RoadSplitUtilities.GetCSVofColumnNames("ROAD_AliasSegment", true);

            using (DbConnection cn = OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                using (DbTransaction transaction = cn.BeginTransaction())
                {
                    try
                    {

                        // Copies the source row's non-key columns into a new row;
                        // last_insert_rowid() in the same batch returns that row's ID, cast from
                        // object to long.
                        NewSegmentID = (long)DALUtils.Inline.GetScalar(transaction, "INSERT INTO ROAD_Segment (" + fldCSVList + ") SELECT " + fldCSVList + " FROM ROAD_Segment WHERE SegmentID=@SegmentID; SELECT last_insert_rowid() AS [ID]", "@SegmentID", segmentID);

                        if (NewSegmentID > 0)
                        {

                            // Example: a split at 1.25 sets the original's emp and the copy's bmp
                            // to 1.25. The description goes to the original's ToDesc and the
                            // copy's FromDesc, and IsUpdated is set on both.
                            DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_Segment SET emp = @MP, ToDesc = @Desc, IsUpdated=1 WHERE SegmentID=@SegmentID ", "@SegmentID", segmentID, "@MP", splitMilepoint, "@Desc", splitDescription);
                            DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_Segment SET bmp = @MP, FromDesc = @Desc, IsUpdated=1 WHERE SegmentID=@SegmentID ", "@SegmentID", NewSegmentID, "@MP", splitMilepoint, "@Desc", splitDescription);

                            // Clears any alias rows already under the new ID first, so the copy
                            // cannot add duplicates.
                            DALUtils.Inline.ExecuteNonQuery(transaction, "DELETE FROM ROAD_AliasSegment WHERE SegmentID=@SegmentID ", "@SegmentID", NewSegmentID);
                            // ID is copied as is and SegmentID becomes the new ID; the other
                            // columns come from alsFldCSVList.
                            DALUtils.Inline.ExecuteNonQuery(transaction, "INSERT INTO ROAD_AliasSegment (ID,SegmentID," + alsFldCSVList
                                                + ") SELECT ID, " + NewSegmentID.ToString() + "," + alsFldCSVList
                                                + " FROM ROAD_AliasSegment WHERE SegmentID=@SegmentID ", "@SegmentID", segmentID);


                            // Feature rows of the source under module 9 are duplicated with
                            // FeatureID set to the new segment.
                            DALUtils.Inline.ExecuteNonQuery(transaction, "INSERT INTO FS_Features (FSID, ModuleID, FeatureID, Status) "
                                                                            + "SELECT FSID, ModuleID, " + NewSegmentID.ToString() + ", Status "
                                                                            + "FROM FS_Features WHERE FeatureID=@FeatureID AND ModuleID=@ModuleID",
                                                                            "@FeatureID", segmentID, "@ModuleID", 9);

                            var customColumns = RoadCustomFieldsApp.DBContext.RoadCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns;
                            string customFldCSV = "";

                            // Each name gets a leading comma so the string can follow Guid
                            // directly. With no custom columns it stays empty, and only ID and
                            // Guid are written.
                            foreach (ICustomColumn customFld in customColumns)
                            {
                                customFldCSV = customFldCSV + "," + customFld.Attribute.Name;
                            }

                            //Copy the Custom fields
                            DALUtils.Inline.ExecuteNonQuery(transaction, "INSERT INTO [dbo.ROAD_SegmentCustomFields] (ID, Guid " + customFldCSV + ") "
                                                                            + "SELECT " + NewSegmentID.ToString() + ", '' " + customFldCSV + " "
                                                                            + "FROM [dbo.ROAD_SegmentCustomFields] c WHERE c.ID=@ID ", "@ID", segmentID);

                            // PaserQR rows are copied only when the caller says they exist.
                            if (paserQRExists == true)
                            {
                                DALUtils.Inline.ExecuteNonQuery(transaction, "INSERT INTO ROAD_PaserQR (SegmentID, RatingDate, Rating, Rater, Latitude, Longitude, Comments, IsNew) "
                                                                                + "SELECT " + NewSegmentID.ToString() + ", RatingDate, Rating, Rater, Latitude, Longitude, Comments, IsNew "
                                                                                + "FROM ROAD_PaserQR WHERE SegmentID=@SegmentID ", "@SegmentID", segmentID);
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // Rolls back, then zeroes NewSegmentID so the finally block does not
                        // commit; the caught exception becomes the inner exception.
                        transaction.Rollback();
                        NewSegmentID = 0;
                        throw new RoadOMException("Error saving new Segment Split. Segment Split not saved.", ex);
                    }
                    finally
                    {
                        // If no new ID was produced and nothing threw, neither Commit nor Rollback
                        // runs here; the transaction is left to its using block.
                        if (NewSegmentID > 0)
                        {
                            transaction.Commit();
                        }
                    }
                    cn.Close();
                }
            }

            return NewSegmentID;
        }

        /// <summary>
        /// Gets the adjacent segment ID.
        /// </summary>
        /// <param name="prno">The prno.</param>
        /// <param name="milepoint">The milepoint.</param>
        /// <param name="segmentID">The segment ID.</param>
        /// <returns></returns>
        public static int GetAdjacentSegmentID(int prno, double milepoint, int segmentID)
        {
            int adjID = 0;

            using (DbConnection cn = OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                try
                {

                    // Matches another segment on the same PRNo whose BMP or EMP equals the
                    // milepoint exactly. Example: segments 0.0–1.25 (ID 10) and 1.25–2.0 (ID 11);
                    // milepoint 1.25 with segmentID 10 finds 11.
                    object obj = DALUtils.Inline.GetScalar(cn, "SELECT SegmentID FROM ROAD_Segment WHERE PRNo=@PRNo AND SegmentID<>@SegmentID AND (BMP=@Milepoint OR EMP=@Milepoint); ",
                                                    "@SegmentID", segmentID, "@PRNo", prno, "@Milepoint", milepoint);

                    // No match, or a NULL value, leaves the result at 0.
                    if (obj != null && obj != DBNull.Value)
                    {
                        adjID = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex)
                {
                    adjID = 0;
                    throw new RoadOMException("Error selecting adjacent segment.", ex);
                }

                cn.Close();
            }
            return adjID;
        }
    }


}

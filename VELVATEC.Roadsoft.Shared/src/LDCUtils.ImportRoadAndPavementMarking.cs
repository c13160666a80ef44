/*
 * Imports staged road, linear pavement-marking and point pavement-marking data from the #LDC_
 * temporary tables into the current database, all on the caller's SqlTransaction. Each method
 * first prepares the temporary tables: it creates tables that are absent, adds working columns
 * such as NewID and IsDuplicate, and prunes or patches rows. It then hands the merge to stored
 * procedures that read those tables. ImportRoadData also aligns segment custom fields in both
 * directions and builds a SET clause that it passes to LDC_UpdateInventory. It returns the latest
 * rating year of the staged segments through its out parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

using DALRINOR.Common;
using DALRINOR.Common.DB;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.TSQL;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;
using DALRINOR.Entity;
using DALRINOR.Entity.View;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.WinForms.Controls;
using DALRINOR.Common.PCL.Gui;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class LDCUtils
    {
        /// <summary>
        /// Runs the road import as a fixed sequence of steps that share temporary tables, so the
        /// order matters. The sequence is: align custom fields, patch the lookup data, prune
        /// segments outside the jurisdiction, split segments, load subtypes, treatments and curves,
        /// fix rating dates, reset statuses, post the inventory, then ratings and projects.
        /// ratingYear is the highest RatingDate year among the staged Status 3 segments, or 0 when
        /// there are none.
        /// </summary>
        private static void ImportRoadData(SqlTransaction trans, SqlDBConnectionInfo connectionInfo, FWVersionInfo currentFWVersionInfo, bool isRALLANEX, out int ratingYear )
        {
            string sql;
            // Collects comma-separated assignments, one per existing custom column added to the
            // staged table. For columns A and B it becomes
            // "[#LDC_dbo.ROAD_SegmentCustomFields].A=ROAD_SegmentCustomFields.A,[#LDC_dbo.ROAD_SegmentCustomFields].B=ROAD_SegmentCustomFields.B".
            // It stays empty when isRALLANEX is true or when no column is added.
            string customFieldUpdateClause = string.Empty;
            
            // When the staged data has no segment custom-fields table, this creates one holding
            // one row per staged segment with an empty Guid. The jurisdiction DELETE and the ALTER
            // TABLE statements below then always have a table to act on.
            if (!SharedUtils.TempTableExists(trans, "[#LDC_dbo.ROAD_SegmentCustomFields]"))
            {
                sql = @"CREATE TABLE [#LDC_dbo.ROAD_SegmentCustomFields](
	                  [ID] [int] NOT NULL, [Guid] [varchar](36) NOT NULL)";
                DAL.Inline.ExecuteNonQuery(trans, sql);

                sql = "INSERT INTO [#LDC_dbo.ROAD_SegmentCustomFields] (ID, [Guid])\r\n" +
                        "                        SELECT SegmentID, '' FROM #LDC_ROAD_Segment";
                DAL.Inline.ExecuteNonQuery(trans, sql);
            }

            // An empty definitions table makes the query below return zero rows instead of
            // failing. In that case every existing ROAD_SegmentCustomFields column is treated as
            // missing from the staged data.
            if (!SharedUtils.TempTableExists(trans, "[#LDC_CustomFields.CustomColumn]"))
            {
                sql = @"CREATE TABLE [#LDC_CustomFields.CustomColumn](
	                  [ID] [int] NOT NULL PRIMARY KEY,  
                     [Table][varchar](127) NOT NULL, 
                     [Schema][varchar](127) NOT NULL,
                     [CustomTypeID][int] NOT NULL)";
                DAL.Inline.ExecuteNonQuery(trans, sql);
            }

            if( !isRALLANEX )
            { 
                // Creates the road custom-fields add-on by assembly name and type name, so this
                // shared code needs no compile-time reference to that assembly; only its DBSet is
                // kept.
                var roadCustomFieldsAddOn = (DALRINOR.Common.DB.PCL.IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain, "VELVATEC.Roadsoft.Road.OM", "VELVATEC.Roadsoft.Road.OM.RoadCustomFieldsAddOn").Unwrap();

                //
                // Get the set of segment custom fields in the Roadsoft database.
                //
                var dbSet = roadCustomFieldsAddOn.DBSet;
                ((IDisposable)roadCustomFieldsAddOn).Dispose();
                var existingCustomColumns = CustomFieldHelperBase.CustomFields.CustomColumns.Retrieve();

                //
                // Get all of the segment custom fields in the LDC database
                //
                var importedDBCols = DAL.Inline.GetDataTable(trans,
                    "SELECT * FROM [#LDC_CustomFields.CustomColumn]\r\n" +
                  @"                           WHERE [Table] = 'ROAD_SegmentCustomFields'
                              AND [Schema] = 'dbo'");

                // The parsed definitions are put in a list because the second loop searches them
                // once per existing column; the first loop parses the rows again.
                var importedCustomColumns = (from DataRow col in importedDBCols.Rows select ParseCustomFieldDef(col)).ToList();

                //
                // Align the custom fields in the Roadsoft database with those in the LDC database
                //

                //
                // Add new custom fields to the Roadsoft database.
                //
                foreach (var incCol in from DataRow col in importedDBCols.Rows select ParseCustomFieldDef(col))
                {
                    // A staged definition is added to the database only when no existing column
                    // has the same Table, Schema and Name; the column type is not compared in this
                    // direction.
                    if (!existingCustomColumns.Where(oldCol => incCol.Table == oldCol.Table && incCol.Schema == oldCol.Schema && incCol.Name == oldCol.Name).Any())
                    {
                        dbSet.CustomFieldHelper.AddCustomField(incCol, true);
                    }
                }

                //
                // Add new custom fields to the holding database.
                //
                foreach (var currColumn in existingCustomColumns)
                {
                    // This direction matches on Name and CustomType.Type, and only for
                    // ROAD_SegmentCustomFields columns. An existing column whose staged
                    // counterpart has the same name but a different type therefore still counts as
                    // missing.
                    if (!importedCustomColumns.Any(impCc => impCc.Name == currColumn.Name && impCc.CustomType.Type == currColumn.CustomType.Type) && currColumn.Table == "ROAD_SegmentCustomFields")
                    {
                        // The DEFAULT uses the custom type's default value, so the staged rows
                        // that are already present receive that value in the new column.
                        sql = "ALTER TABLE [#LDC_dbo.ROAD_SegmentCustomFields] ADD " +
                            TsqlLanguageService.Current.CreateColumnDefinition(currColumn.Attribute, null) + " DEFAULT (" + currColumn.CustomType.DefaultValue + ") ";
                        DAL.Inline.ExecuteNonQuery(trans, sql);
                    
                        if (customFieldUpdateClause.Length > 0)
                            customFieldUpdateClause += ",";

                        // Each added column gets an assignment that copies the database value into
                        // the staged row; LDC_UpdateInventory receives the finished clause as
                        // @customfieldUpdate.
                        customFieldUpdateClause += "[#LDC_dbo.ROAD_SegmentCustomFields]." + currColumn.Attribute.Name + "=ROAD_SegmentCustomFields." + currColumn.Attribute.Name;
                    }
                }
            }

            // step names the stage in progress, and the catch block puts it in the exception
            // message. Failures during the custom-field alignment above happen before the try
            // block and are not wrapped.
            string step = string.Empty;
            ratingYear = 0;
            try
            {
                bool userFieldsMatch = false;
                // Records whether #LDC_FS_FileStore exists; the flag is only passed on to
                // SetupToSplitSegments.
                bool GenericRefExists = SharedUtils.TempTableExists(trans, "#LDC_FS_FileStore");
                // Check whether the user-defined fields match.
                if( !isRALLANEX )
                { 
                    step = "Patching user-defined field data.";
                    // userFieldsMatch becomes true when at least one staged generic-ref row
                    // matches an existing ROAD_GenericRef row on all four InvLblGen columns. It
                    // stays false when that table is absent, and always when isRALLANEX is true.
                    // The flag then steers PopulateRoadZLK, SetupToSplitSegments and
                    // LDC_UpdateInventory.
                    if( SharedUtils.TempTableExists(trans, "#LDC_ROAD_GenericRef") && 
                        (int)DAL.Inline.GetScalar(trans, @"SELECT Count(*) As countOfRecs FROM #LDC_ROAD_GenericRef tmp
													INNER JOIN ROAD_GenericRef gen ON tmp.InvLblGen1=gen.InvLblGen1 AND 
													tmp.InvLblGen2=gen.InvLblGen2 AND 
													tmp.InvLblGen3=gen.InvLblGen3 AND
													tmp.InvLblGen4=gen.InvLblGen4") > 0)
                    {
                        userFieldsMatch = true;
                    }

					// Regardless of whether or not the User-defined fields match, the GenericRefID must
					// be updated. Otherwise GenericRefID and GenericRef.ID won't match for an existing 
					// record with an exported record and all of the User-defined fields will get changed.

					ImportZLK.PopulateRoadZLK(trans, "#LDC_", userFieldsMatch, "dbo", true);
                }

                #region Remove Segments outside jurisdiction

                // A staged segment is outside the jurisdiction when its FWSegID has no row in
                // FW_FWSegMst.
                step = "Removing data not in current jurisdiction.";
                // The alias and custom-field rows are deleted first because they are found by
                // joining to #LDC_ROAD_Segment. If the segments were deleted first, those rows
                // could no longer be matched and would stay behind.
                sql = @"DELETE #LDC_ROAD_AliasSegment FROM #LDC_ROAD_AliasSegment
						   INNER JOIN #LDC_ROAD_Segment ON #LDC_ROAD_AliasSegment.SegmentID=#LDC_ROAD_Segment.SegmentID
						   LEFT JOIN FW_FWSegMst ON #LDC_ROAD_Segment.FWSegID=FW_FWSegMst.ID
						WHERE FW_FWSegMst.ID IS NULL;
                  DELETE [#LDC_dbo.ROAD_SegmentCustomFields] FROM [#LDC_dbo.ROAD_SegmentCustomFields]
						   INNER JOIN #LDC_ROAD_Segment ON [#LDC_dbo.ROAD_SegmentCustomFields].ID=#LDC_ROAD_Segment.SegmentID
						   LEFT JOIN FW_FWSegMst ON #LDC_ROAD_Segment.FWSegID=FW_FWSegMst.ID
						WHERE FW_FWSegMst.ID IS NULL;
						DELETE #LDC_ROAD_Segment FROM #LDC_ROAD_Segment
						   LEFT JOIN FW_FWSegMst ON #LDC_ROAD_Segment.FWSegID=FW_FWSegMst.ID
						WHERE FW_FWSegMst.ID IS NULL";

                DAL.Inline.ExecuteNonQuery(trans, sql);

                #endregion

                #region Find the max rating year 
                step = "Retrieving rating year info.";
                // COALESCE turns the NULL from an empty set into 0. For Status 3 rating dates in
                // 2019 and 2021, the result is 2021.
                ratingYear = (int)DAL.Inline.GetScalar(trans, "SELECT COALESCE(MAX(Year(RatingDate)),0) As maxID FROM #LDC_ROAD_Segment WHERE Status=3");
                #endregion

                step = "Splitting segments";
                // Splitting runs after the pruning, so segments outside the jurisdiction are never
                // split.
                SetupToSplitSegments(trans, connectionInfo, isRALLANEX, userFieldsMatch, GenericRefExists);

                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_RSMSurfaceSubType"))
                { 
                    step = "Loading ROAD_zlk_SurfaceSubtype data.";
                    // SELECT INTO copies the staged table under the name that the later steps use,
                    // and Archive is then added to the copy.
                    DAL.Inline.ExecuteNonQuery(trans, "SELECT * INTO #LDC_ROAD_zlk_SurfaceSubType FROM #LDC_ROAD_RSMSurfaceSubType ");
                    DAL.Inline.ExecuteNonQuery(trans, "ALTER TABLE #LDC_ROAD_zlk_SurfaceSubType ADD Archive BIT NULL DEFAULT 0 ");
                }

                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_RSMActivity"))
                { 
                    step = "Loading ROAD_zlk_Treatment data.";
                    sql = "SELECT * INTO #LDC_ROAD_zlk_Treatment FROM #LDC_ROAD_RSMActivity ";
                    DAL.Inline.ExecuteNonQuery(trans, sql);
                }

                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_RSMCurve"))
                { 
                    step = "Loading ROAD_RSMCurve data.";
                    // Alpha, DSL and cDPPrime are added as nullable columns, so the copied rows
                    // hold NULL in them.
                    DAL.Inline.ExecuteNonQuery(trans, "SELECT * INTO #LDC_MS_Curve FROM #LDC_ROAD_RSMCurve");
                    DAL.Inline.ExecuteNonQuery(trans, "ALTER TABLE #LDC_MS_Curve ADD Alpha FLOAT NULL, DSL FLOAT NULL, cDPPrime FLOAT NULL");
                }

                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_RSMCurveDetail"))
                { 
                    step = "Loading ROAD_RSMCurveDetail data.";
                    DAL.Inline.ExecuteNonQuery(trans, "SELECT * INTO #LDC_MS_CurveDetail FROM #LDC_ROAD_RSMCurveDetail");        
                }
                
                step = "Updating subtypes, treatments and curves.";
                // These columns are added after the conditional SELECT INTO copies, and only to
                // the tables that those copies created.
                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_zlk_SurfaceSubType"))
                    DAL.Inline.ExecuteNonQuery(trans, "ALTER TABLE #LDC_ROAD_zlk_SurfaceSubType ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0");
                if (SharedUtils.TempTableExists(trans, "#LDC_ROAD_zlk_Treatment"))
                    DAL.Inline.ExecuteNonQuery(trans, "ALTER TABLE #LDC_ROAD_zlk_Treatment ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0");
                if (SharedUtils.TempTableExists(trans, "#LDC_MS_Curve"))
                    DAL.Inline.ExecuteNonQuery(trans, "ALTER TABLE #LDC_MS_Curve ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0");

                step = "Updating Rating Date ...";
                // Casting to date and storing the result back drops the time of day, so the later
                // equality tests on RatingDate compare whole days on the staged side.
                sql = "UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.RatingDate= cast(#LDC_ROAD_Segment.RatingDate as date) FROM #LDC_ROAD_Segment  ";
                DAL.Inline.ExecuteNonQuery(trans, sql,120);

                step = "Importing Subtype, Treatment, and Curve data.";
                // Runs only after the NewID and IsDuplicate columns have been added to whichever
                // of the three tables exist.
                DAL.Procs.ExecuteNonQuery(trans, "LDC_RoadSubtypeTreatmentCurveImport");

                step = "Ensuring correct RatingDate and Crew data (if missing).";
                // Fills a Status 3 segment whose RatingDate year is 1900 from the Status 3 segment
                // on the same PRNo that ends where it begins. For example, 1.0–2.0 takes the date
                // and crew of 0.5–1.0 when that segment has a real date.
                sql = @"UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.RatingDate=b.RatingDate, #LDC_ROAD_Segment.Crew=b.Crew
				 FROM #LDC_ROAD_Segment INNER JOIN #LDC_ROAD_Segment b ON #LDC_ROAD_Segment.PRNo=b.PRNo AND #LDC_ROAD_Segment.BMP=b.EMP
				 WHERE #LDC_ROAD_Segment.Status=3 AND Year(#LDC_ROAD_Segment.RatingDate)=1900 AND b.Status=3 AND Year(b.RatingDate)<>1900 ";
                DAL.Inline.ExecuteNonQuery(trans, sql,120);
                
                // The second pass uses the neighbour that begins where this segment ends. It only
                // reaches rows still at year 1900 after the first pass, so the preceding neighbour
                // wins when both neighbours qualify.
                sql = @"UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.RatingDate=b.RatingDate, #LDC_ROAD_Segment.Crew=b.Crew
				 FROM #LDC_ROAD_Segment INNER JOIN #LDC_ROAD_Segment b ON #LDC_ROAD_Segment.PRNo=b.PRNo AND #LDC_ROAD_Segment.EMP=b.BMP
				 WHERE #LDC_ROAD_Segment.Status=3 AND Year(#LDC_ROAD_Segment.RatingDate)=1900 AND b.Status=3 AND Year(b.RatingDate)<>1900 ";
                DAL.Inline.ExecuteNonQuery(trans, sql, 120);

                step = "Resetting status for segments already imported: PASER.";
                // A Status 3 row is set to 2 when an existing segment on the same PRNo has a
                // history row dated on the staged RatingDate and overlaps it. An overlap here
                // means the existing BMP lies strictly inside the staged range, the BMP or EMP is
                // equal, or the existing segment encloses the staged one. For example, staged
                // 1.0–3.0 against existing 2.0–4.0 is matched by the first case.
                sql = @"UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.Status = 2 
				 FROM #LDC_ROAD_Segment INNER JOIN ROAD_Segment ON #LDC_ROAD_Segment.PRNo = ROAD_Segment.PRNo 
					 INNER JOIN ROAD_History ON ROAD_Segment.ID = ROAD_History.SegmentID 
				 WHERE (#LDC_ROAD_Segment.Status = 3) And (ROAD_History.RSMDate = #LDC_ROAD_Segment.RatingDate) AND 
							  (ROAD_Segment.Bmp > #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Bmp < #LDC_ROAD_Segment.EMP) 
					 OR (ROAD_Segment.Bmp = #LDC_ROAD_Segment.BMP) AND (#LDC_ROAD_Segment.Status = 3) AND (ROAD_History.RSMDate = #LDC_ROAD_Segment.RatingDate) 
					 OR (ROAD_Segment.Emp = #LDC_ROAD_Segment.EMP) AND (#LDC_ROAD_Segment.Status = 3) AND (ROAD_History.RSMDate = #LDC_ROAD_Segment.RatingDate) 
					 OR (#LDC_ROAD_Segment.Status = 3) AND (ROAD_History.RSMDate = #LDC_ROAD_Segment.RatingDate) AND 
							  (ROAD_Segment.Bmp < #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Emp > #LDC_ROAD_Segment.EMP) ";
                DAL.Inline.ExecuteNonQuery(trans, sql, 240);

                step = "Resetting status for segments already imported: IBR.";
                // Uses the same overlap cases as the PASER step, but compares against
                // ROAD_IBR.RatingDate instead of ROAD_History.RSMDate.
                sql = @"UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.Status = 2 
				 FROM #LDC_ROAD_Segment INNER JOIN ROAD_Segment ON #LDC_ROAD_Segment.PRNo = ROAD_Segment.PRNo 
					 INNER JOIN ROAD_IBR ON ROAD_Segment.ID = ROAD_IBR.SegmentID 
				 WHERE (#LDC_ROAD_Segment.Status = 3) And (ROAD_IBR.RatingDate = #LDC_ROAD_Segment.RatingDate) AND 
							  (ROAD_Segment.Bmp > #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Bmp < #LDC_ROAD_Segment.EMP) 
					 OR (ROAD_Segment.Bmp = #LDC_ROAD_Segment.BMP) AND (#LDC_ROAD_Segment.Status = 3) AND (ROAD_IBR.RatingDate = #LDC_ROAD_Segment.RatingDate) 
					 OR (ROAD_Segment.Emp = #LDC_ROAD_Segment.EMP) AND (#LDC_ROAD_Segment.Status = 3) AND (ROAD_IBR.RatingDate = #LDC_ROAD_Segment.RatingDate) 
					 OR (#LDC_ROAD_Segment.Status = 3) AND (ROAD_IBR.RatingDate = #LDC_ROAD_Segment.RatingDate) AND 
							  (ROAD_Segment.Bmp < #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Emp > #LDC_ROAD_Segment.EMP) ";
                DAL.Inline.ExecuteNonQuery(trans, sql, 124020);
                    

                //update UserInvID field
                if (!SharedUtils.TempTableColumnsExists(trans, "#LDC_ROAD_Segment", "UserInvID"))
                {
                    // Together with the GovOwner and ThruLanes checks, this makes sure
                    // #LDC_ROAD_Segment has these columns before LDC_UpdateInventory runs, whether
                    // or not the staged data supplied them.
                    step = "Adding UserInvID column to ROAD_Segment table.";
                    sql = "ALTER TABLE #LDC_ROAD_Segment ADD UserInvID varchar(100) DEFAULT NULL";
                    DAL.Inline.ExecuteNonQuery(trans, sql, 120);
                }
                    
                //update GovOwner field
                if (!SharedUtils.TempTableColumnsExists(trans, "#LDC_ROAD_Segment", "GovOwner"))
                {
                    step = "Adding GovOwner column to ROAD_Segment table.";
                    sql = "ALTER TABLE #LDC_ROAD_Segment ADD GovOwner tinyint NULL";
                    DAL.Inline.ExecuteNonQuery(trans, sql, 120);
                }
                        
                        
                //update ThruLanes field
                if (!SharedUtils.TempTableColumnsExists(trans, "#LDC_ROAD_Segment", "ThruLanes"))
                {
                    step = "Adding ThruLanes column to ROAD_Segment table.";
                    sql = "ALTER TABLE #LDC_ROAD_Segment ADD ThruLanes tinyint NULL";
                    DAL.Inline.ExecuteNonQuery(trans, sql, 120);

                    step = "Populating ThruLanes data.";
                    // ThruLanes is copied only when the column was just added, and only into rows
                    // with IsUpdated=1. The source is an existing segment on the same PRNo that
                    // overlaps under the same cases as the status reset. When several segments
                    // match, UPDATE ... FROM takes the value from any one of them.
                    sql = @"UPDATE #LDC_ROAD_Segment SET #LDC_ROAD_Segment.ThruLanes=ROAD_Segment.ThruLanes
					 FROM ROAD_Segment
					 INNER JOIN #LDC_ROAD_Segment ON ROAD_Segment.PRNo = #LDC_ROAD_Segment.PRNo 
					 WHERE (ROAD_Segment.Bmp > #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Bmp < #LDC_ROAD_Segment.EMP) AND (#LDC_ROAD_Segment.IsUpdated=1)
						 OR(ROAD_Segment.Bmp = #LDC_ROAD_Segment.BMP) AND (#LDC_ROAD_Segment.IsUpdated=1)
						 OR(ROAD_Segment.Emp = #LDC_ROAD_Segment.EMP) AND (#LDC_ROAD_Segment.IsUpdated=1)
						 OR(ROAD_Segment.Bmp < #LDC_ROAD_Segment.BMP) AND (ROAD_Segment.Emp > #LDC_ROAD_Segment.EMP) AND (#LDC_ROAD_Segment.IsUpdated=1) ";
                    DAL.Inline.ExecuteNonQuery(trans, sql, 120);
                }

                step = "Posting Inventory changes to the DB.";
                // The procedure receives the collected custom-field clause, which is empty when
                // nothing was added.
                DAL.Procs.ExecuteNonQuery(trans, "LDC_UpdateInventory", 300, 
                        "@rallanex", isRALLANEX, 
                        "@userFieldsMatch", userFieldsMatch,
                        "@customfieldUpdate", customFieldUpdateClause);

                bool DoNotUpdateSubType = false;

                // Subtype updates are suppressed for an import from another jurisdiction code or
                // type, and only when both the import and the current database use a RALLANEX or
                // PRINENIX jurisdiction.
                if (isRALLANEX == true)
                { 
                    if ((currentFWVersionInfo.JurisdictionType == FWJurisdictionType.RALLANEX) ||
                        (currentFWVersionInfo.JurisdictionType == FWJurisdictionType.PRINENIX)) 
                    { 
                        // Both values come from #LDC_DBVersion and are cast directly to int, so
                        // that table must return a non-null integer scalar for each query.
                        int impJur = (int)DAL.Inline.GetScalar(trans, "SELECT JurisdictionCode FROM #LDC_DBVersion");
                        FWJurisdictionType impFWJurType = (FWJurisdictionType)((int)DAL.Inline.GetScalar(trans, "SELECT JurisdictionType FROM #LDC_DBVersion"));
                        if ((currentFWVersionInfo.JurisdictionCode != impJur) || (currentFWVersionInfo.JurisdictionType != impFWJurType)) {
                            DoNotUpdateSubType = true;
                        }   
                    }   
                } 

                // Only IBRWidth is checked, and the three IBR columns are added together when it
                // is missing.
                if (!SharedUtils.TempTableColumnsExists(trans, "#LDC_ROAD_Segment", "IBRWidth"))
                {

                    step = "Ensuring IBR columns exist.";
                    sql = @"ALTER TABLE #LDC_ROAD_Segment ADD IBRWidth tinyint;
                     ALTER TABLE #LDC_ROAD_Segment ADD IBRDrainage tinyint;
                     ALTER TABLE #LDC_ROAD_Segment ADD IBRStructure tinyint;";
                    DAL.Inline.ExecuteNonQuery(trans, sql, 120);
                }

                // Whether #LDC_ROAD_PaserQR exists is passed to the rating procedure as a flag.
                bool PaserQRExists = SharedUtils.TempTableExists(trans, "#LDC_ROAD_PaserQR");

                step = "Updating surface types, inserting ratings, and resetting RSL.";
                DAL.Procs.ExecuteNonQuery(trans, "dbo.LDC_UpdateSurfSubtypeInsertRatings", 300, 
                                          "@rallanex",isRALLANEX, 
                                          "PaserQR", PaserQRExists, 
                                          "@DoNotUpdateSubType", DoNotUpdateSubType);

                step = "Clearing out old RALLANEX treatment mappings.";
                DAL.Procs.ExecuteNonQuery(trans, "ROAD_zlk_Treatment_ClearOldRALLANEXFields", 120);

                if (SharedUtils.TempTableExists(trans, "#LDC_PROJECT"))
                {
                    step = "Updating Project data.";
                    // OldID, NewID, IsDuplicate and IncludedFiles are added as working columns
                    // before dbo.LDC_RoadProjectImport runs; this happens only when staged project
                    // data is present.
                    sql = @"ALTER TABLE #LDC_PROJECT ADD OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0, IncludedFiles varchar(max);";
                    DAL.Inline.ExecuteNonQuery(trans, sql);
                    DAL.Procs.ExecuteNonQuery(trans, "dbo.LDC_RoadProjectImport", 300);
                }
            }
            catch (Exception ex)
            {
                // The original exception stays attached as the inner exception, and the message
                // names the last stage that was started.
                throw new RSSharedException("An exception was thrown: " + step, ex);
            }
        }

        /// <summary>
        /// Prepares the linear pavement-marking tables and then runs
        /// LDC_PavementMarkingLinearImport. The lookup tables are populated first.
        /// </summary>
        private static void ImportPavementMarkingLinearData(SqlTransaction trans)
        {
            ImportZLK.PopulatePavementMarkingLinearZLK(trans, "#LDC_");
 
            string sql = string.Empty;

            // MarkingStatus is derived only when the staged data lacks it. It starts at 0, becomes
            // 1 when a linked linear row has MarkType > 0, and becomes 2 when a linked row has
            // MarkType = 0. A segment with both kinds of rows ends at 2 because that update runs
            // last, and a segment with no linked rows keeps 0.
            if (!SharedUtils.TempTableColumnsExists(trans, "#LDC_LMARK_LinearSegment", "MarkingStatus"))
            {
                sql = "ALTER TABLE #LDC_LMARK_LinearSegment ADD MarkingStatus tinyint NULL DEFAULT 0";
                DAL.Inline.ExecuteNonQuery(trans, sql);

                sql = "UPDATE #LDC_LMARK_LinearSegment SET MarkingStatus = 0 FROM #LDC_LMARK_LinearSegment ";
                DAL.Inline.ExecuteNonQuery(trans, sql);

                sql = @"UPDATE s SET s.MarkingStatus = 1 FROM #LDC_LMARK_LinearSegment s
						INNER JOIN #LDC_LMARK_Linear l ON s.ID = l.Segment
					 WHERE l.MarkType > 0 ";
                DAL.Inline.ExecuteNonQuery(trans, sql);

                sql = @"UPDATE s SET s.MarkingStatus = 2 FROM #LDC_LMARK_LinearSegment s
						INNER JOIN #LDC_LMARK_Linear l ON s.ID = l.Segment
					 WHERE l.MarkType = 0 ";
                DAL.Inline.ExecuteNonQuery(trans, sql);
            }

            // Sets ShapeType to 4 on every staged linear geometry row.
            sql = "UPDATE #LDC_TTK_PMarkL_GEO SET ShapeType = 4 FROM #LDC_TTK_PMarkL_GEO ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Adds the NewID and IsDuplicate working columns to the four staged tables in one
            // batch before the import procedure runs.
            sql = @"ALTER TABLE #LDC_LMARK_LinearSegment ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
				 ALTER TABLE #LDC_LMARK_LinearType ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
				 ALTER TABLE #LDC_LMARK_DataCollect ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
				 ALTER TABLE #LDC_TTK_PMarkL_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            DAL.Procs.ExecuteNonQuery(trans, "LDC_PavementMarkingLinearImport", 300);
        }

        /// <summary>
        /// Prepares the point pavement-marking tables and then runs LDC_PavementMarkingPointImport.
        /// The lookup tables are populated first.
        /// </summary>
        private static void ImportPavementMarkingPointData(SqlTransaction trans, SqlDBConnectionInfo connectionInfo)
        {
            ImportZLK.PopulatePavementMarkingPointZLK(trans, "#LDC_");

            // #LDC_PMARK_Point also gets FoundMatch and OldID, in addition to the NewID and
            // IsDuplicate columns that the feature table receives.
            string sql = @"ALTER TABLE #LDC_PMARK_Point ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
						ALTER TABLE #LDC_TTK_PMarkP_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            DAL.Procs.ExecuteNonQuery(trans, "LDC_PavementMarkingPointImport", 300);
        }
    }
}

/*
 * Imports an LDC/Mobile export into the Roadsoft database inside one SQL transaction. The export
 * is unzipped to a temp directory (unless it is already there) and its LDCtoRS.sql script is run
 * to create #LDC_ temp tables. The version is then checked, older table layouts are adapted, and
 * each data type whose temp table exists is imported. Map shapes for the changed features are
 * rebuilt only after the commit. ProcessRALLANEXFile unzips an outer archive and passes each file
 * in it to ProcessImportFile, SnapGPSPoints turns GPS rows into mile points with help from
 * GetNearestIntersection, and PushImportFileToDatabase stores the import archive through the
 * caller's transaction.
 */
using DALRINOR.Common.WinForms;
using DALRINOR.Common.PCL.Gui;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using ExifLibrary;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class LDCUtils
    {
        /// <summary>
        /// Returns false without importing when LDCtoRS.sql is missing, the version check fails,
        /// the user declines, or map-version-restricted data has nothing it can import; returns
        /// true after commit and shape rebuilding. Any exception inside the transaction is rolled
        /// back and rethrown as RSSharedException. The out flags report which data types were
        /// imported. The values in emModulesPresent are changed in place: true for a module whose
        /// temp table was imported, false for a module with no shape DB set.
        /// </summary>
        private static bool ProcessImportFile(string filePath, SqlDBConnectionInfo connectionInfo, FWVersionInfo currentFWVersionInfo,
                                              bool rallanexZip, bool directlyFromLDC,
                                              Dictionary<RoadsoftLayerType, bool> emModulesPresent,
                                              out bool processedRoadData, out bool processedSignData, out bool processedCulvertData,
                                              out bool processedGuardrailData, out bool processedDrivewayData,
                                              out bool processedURCIData, out bool processedLMARKData, out bool processedPMARKData, out bool processedSidewalkData)
        {
            var tempLDCDirectory = string.Empty;

			// When the data comes directly from the LDC it is already unpacked at a fixed temp
			// path; otherwise the archive is extracted into a newly created temp directory.
			if (!directlyFromLDC) {
                //create temporary work direcotry
                tempLDCDirectory = SharedUtils.CreateTempDirectoryForLDCImportsAndExports(SharedUtils.LDCImportExportStep.RSImport);
                
                //create file info and unzip to temporary work directory
                var zip = new FastZip();
                try
                {
                    zip.ExtractZip(filePath, tempLDCDirectory, null);
                }
                catch (Exception ex)
                {
                    //AHO-2035, don't error if LDCtoRS.sql exists, even though zip exception
                    //(probably due to new line delimiter users can't have in filename)
                    if (!File.Exists(Path.Combine(tempLDCDirectory, "LDCtoRS.sql")))
                        throw ex;
                }
            }
            else {
                // This fixed directory is deleted in the finally block just like an extracted one,
                // so the next direct import needs it filled again.
                tempLDCDirectory = Path.Combine(Path.GetTempPath(), "LDC\\" + SharedUtils.GetDescription(SharedUtils.LDCImportExportStep.RSImport));
            }
            
            //get sql
            var filename = Path.Combine(tempLDCDirectory, "LDCtoRS.sql");
            // An empty script is never executed, because the missing-file check below returns
            // first.
            var strReader = File.Exists(filename) ? File.ReadAllText(filename) : string.Empty;
            
            // The flags are cleared here so that every return after this point reports false for
            // any data type not actually imported.
            processedRoadData = false;
            processedSignData = false;
            processedCulvertData = false;
            processedGuardrailData = false;
            processedDrivewayData = false;
            processedURCIData = false;
            processedLMARKData = false;
            processedPMARKData = false;
            processedSidewalkData = false;
            
            var processed = false;

            if (!File.Exists(filename))
            {
                MessageBox.Show("File does not appear to be a valid LDC/Mobile export.");
                return false;    
            }

            // Starts from the caller's flag; for a non-RALLANEX archive it is replaced by the
            // IsRALLANEX value stored in the export.
            bool isRALLANEX = rallanexZip;
            bool isMobile = false;
            // Both collections are filled inside the transaction and used only after the commit,
            // when the shapes are rebuilt on separate connections.
            var segmentShapesToRebuild = new List<int>();
            var shapeCreatorsByLayer = new Dictionary<string, ShapeCreatorFromLinearRef>();

            // The progress helper wraps both the transaction and the shape rebuilding so the
            // status handlers below can report to it.
            using (var progressHelper = new ProgressHelper("Importing LDC/Mobile data...", Form.ActiveForm))
            {
                using (var conn = new SqlConnection(connectionInfo.ADONETDTCSafeConnectionString))
                {
                    conn.Open();
                    // Every step must use this one transaction: the #LDC_ tables are SQL Server
                    // local temp tables, visible only to the session on this connection that
                    // created them, and a rollback discards all imported rows together.
                    using (SqlTransaction mySqlTransaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Runs the whole export script; all later queries read the #LDC_ temp
                            // tables it creates.
                            DALUtils.Inline.ExecuteNonQuery(mySqlTransaction, strReader, 900);

                            //Check LDC Version
                            bool isLDCVersionBetweenMinAndMaxForVersionRestrictedData;
                            // The out value marks data restricted by map version: when true, point
                            // layers go through MigrateGPSPoints and road data is not imported.
                            if (!ValidateImportFileVersion(mySqlTransaction, currentFWVersionInfo, out isLDCVersionBetweenMinAndMaxForVersionRestrictedData))
                            {
                                mySqlTransaction.Rollback();
                                return false;
                            }

                            // A RALLANEX archive made for a different map version is rejected
                            // outright, since RALLANEX data is mostly road data.
                            if (isLDCVersionBetweenMinAndMaxForVersionRestrictedData && rallanexZip)
                            {
                                var mapVersion = DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT MapVersion FROM #LDC_DBVersion").ToString();
                                MessageBox.Show("Data not valid.\r\nData is for a different Map Version (" + mapVersion + ") than the current version (" + currentFWVersionInfo.MapVersion + ").");
                                mySqlTransaction.Rollback();
                                return false;
                            }

                            // System.Version compares each component as a number, so "7.9.3"
                            // counts as older than "7.10.0" (9 < 10), which a plain string
                            // comparison would get wrong.
                            var isOlderLDCVersion = new Version((string)DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT Version FROM #LDC_DBVersion")) < new Version("7.10.0");
                            if (isOlderLDCVersion )
                            {
                                // Answering Yes continues the import but leaves driveway data out,
                                // because every driveway step below also requires
                                // !isOlderLDCVersion. CreateEmptyFileStoreTables runs for every
                                // older export, whether or not it holds driveway data.
                                if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Driveway") &&
                                    (MessageBox.Show("Unable to import older Driveway Data. Would you like to continue and import other data types?", "Continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No))
                                {
                                    mySqlTransaction.Rollback();
                                    return false;
                                }
                                CreateEmptyFileStoreTables(mySqlTransaction);
                            }

                            // A NULL IsRALLANEX would make this cast throw, which rolls back the
                            // import.
                            if (!rallanexZip)
                                isRALLANEX = (bool)DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT IsRALLANEX FROM #LDC_DBVersion");

                            // Exports without a DataCollectionType column count as non-mobile;
                            // isMobile controls the guardrail and storm-point shape creation after
                            // commit and is passed to entity mirror imports.
                            if (SharedUtils.TempTableColumnsExists(mySqlTransaction, "#LDC_DBVersion", "DataCollectionType"))
                            {
                                if ((MobileCollectionMode) DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT DataCollectionType FROM #LDC_DBVersion") == MobileCollectionMode.Mobile) 
                                    isMobile = true;
                            }

                            // Columns are added when missing so that ImportFWChangeData can read
                            // them from any export version. Only the first column of each pair is
                            // checked, because each pair is added together.
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_FWChange"))
                            {
                                if (!SharedUtils.TempTableColumnsExists(mySqlTransaction, "#LDC_FWChange", "PRNo"))
                                {
                                    var strPRAndRoadName = @"ALTER TABLE #LDC_FWChange ADD [PRNo] int;
                                          ALTER TABLE #LDC_FWChange ADD [RoadName] varchar(255);";
                                    DALUtils.Inline.ExecuteNonQuery(mySqlTransaction, strPRAndRoadName);
                                }

                                if (!SharedUtils.TempTableColumnsExists(mySqlTransaction, "#LDC_FWChange", "Latitude"))
                                {
                                    var strLatAndLng = @"ALTER TABLE #LDC_FWChange ADD [Latitude] varchar(50);
                                          ALTER TABLE #LDC_FWChange ADD [Longitude] varchar(50);";
                                    DALUtils.Inline.ExecuteNonQuery(mySqlTransaction, strLatAndLng);
                                }

                                ImportFWChangeData(mySqlTransaction);
                            }

                            // A file store table without rsID has the older layout: features with
                            // status 0 are removed and the columns the file store import fills in
                            // are added. This step does not check that the tables exist first.
                            if (!SharedUtils.TempTableColumnsExists(mySqlTransaction, "#LDC_FS_FileStore", "rsID"))
                            {
                                const string strAddFKIdToLDCFSFileStoreTable = @"DELETE FROM #LDC_FS_Features WHERE [status] = 0;
								ALTER TABLE #LDC_FS_FileStore ADD [File] varbinary(max);
								ALTER TABLE #LDC_FS_FileStore ADD [rsID] [int];
								ALTER TABLE #LDC_FS_Features ADD [rsFSID] [int];
								ALTER TABLE #LDC_FS_Features ADD [rsFeatureID] [int];";
                                DALUtils.Inline.ExecuteNonQuery(mySqlTransaction, strAddFKIdToLDCFSFileStoreTable);
                            }

                            // File store and custom field data are skipped for RALLANEX data.
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_FS_FileStore") && !isRALLANEX)
                                ImportFileStoreData(mySqlTransaction, tempLDCDirectory);

                            if (SharedUtils.TempTableExists(mySqlTransaction, "[#LDC_CustomFields.CustomColumn]") && !isRALLANEX)
                                ImportCustomFields(mySqlTransaction);

                            // The GPS log is copied before the finally block deletes the temp
                            // directory.
                            CopyGPSLog(tempLDCDirectory);

                            // Restricted data: each point layer present is migrated by GPS
                            // position, and gpsWorked records whether any was. Road data cannot be
                            // imported in this case, so road-only or RALLANEX data with no
                            // migrated points is rolled back; otherwise the user is told that
                            // roads are skipped and the import continues.
                            if (isLDCVersionBetweenMinAndMaxForVersionRestrictedData)
                            {
                                var gpsWorked = false;

                                if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Culvert") && !isRALLANEX)
                                {
                                    MigrateGPSPoints(mySqlTransaction, isRALLANEX, RoadsoftLayerType.Culvert, connectionInfo, currentFWVersionInfo);
                                    gpsWorked = true;
                                }

                                if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Driveway") && !isRALLANEX && !isOlderLDCVersion)
                                {
                                    MigrateGPSPoints(mySqlTransaction, isRALLANEX, RoadsoftLayerType.Driveway, connectionInfo, currentFWVersionInfo);
                                    gpsWorked = true;
                                }

                                if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_PMARK_Point") && !isRALLANEX)
                                {
                                    MigrateGPSPoints(mySqlTransaction, isRALLANEX, RoadsoftLayerType.PointPavementMarking, connectionInfo, currentFWVersionInfo);
                                    gpsWorked = true;
                                }

                                if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_SIGN") && !isRALLANEX)
                                {
                                    MigrateGPSPoints(mySqlTransaction, isRALLANEX, RoadsoftLayerType.Sign, connectionInfo, currentFWVersionInfo);
                                    gpsWorked = true;
                                }

                                if (SharedUtils.TempTableExists(mySqlTransaction, "[#LDC_Network.PointReference]") && !isRALLANEX)
                                {
                                    MigrateGPSPoints(mySqlTransaction, isRALLANEX, RoadsoftLayerType.Generic, connectionInfo, currentFWVersionInfo);
                                    gpsWorked = true;
                                }

                                if ((isRALLANEX) || SharedUtils.TempTableExists(mySqlTransaction, "#LDC_ROAD_Segment"))
                                {
                                    if (!gpsWorked)
                                    {
                                        var mapVersion = DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT MapVersion FROM #LDC_DBVersion").ToString();
                                        MessageBox.Show("Data not valid.\r\nData is for a different Map Version (" + mapVersion + ") than the current version (" + currentFWVersionInfo.MapVersion + ").", "Import From LDC");
                                        mySqlTransaction.Rollback();
                                        return false;
                                    }

                                    var mapVersion1 = DALUtils.Inline.GetScalar(mySqlTransaction, "SELECT MapVersion FROM #LDC_DBVersion").ToString();
                                    MessageBox.Show("Road Data not valid.\r\nData is for a different Map Version (" + mapVersion1 + ") than the current version (" + currentFWVersionInfo.MapVersion + ") and will not be imported.\r\nAll other data will be imported.", "Import From LDC");
                                }
                            }

                            // Each block below runs only when its temp table exists and the data
                            // is not RALLANEX, and it sets its out flag. Layers with point shapes
                            // register a creator keyed by table name: for example "Sign" later
                            // becomes "dbo.Sign" and "TTK_Sign_FEA" when the IDs to rebuild are
                            // looked up. Each key is added only once, so Dictionary.Add does not
                            // meet a duplicate.
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Culvert") && !isRALLANEX)
                            {
                                ImportCulvertData(mySqlTransaction, connectionInfo, tempLDCDirectory, currentFWVersionInfo);
                                processedCulvertData = true;
                                shapeCreatorsByLayer.Add("Culvert", new ShapeCreatorFromLinearRef(RoadsoftLayerType.Culvert));
                            }

                            // The older-version check matches the driveway prompt above.
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Driveway") && !isRALLANEX && !isOlderLDCVersion)
                            {
                                ImportDrivewayData(mySqlTransaction);
                                processedDrivewayData = true;
                            }

                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_Grail") && !isRALLANEX)
                            {
                                ImportGuardrailData(mySqlTransaction);
                                processedGuardrailData = true;
                            }

                            if (TempTableExists(mySqlTransaction, "#LDC_URCI_Sample") && !isRALLANEX)
                            {
                                ImportURCISampleData(mySqlTransaction);
                                processedURCIData = true;
                            }
                            
                            if (TempTableExists(mySqlTransaction, "#LDC_LMARK_LinearSegment") && !isRALLANEX)
                            {
                                ImportPavementMarkingLinearData(mySqlTransaction);
                                processedLMARKData = true;
                            }

                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_PMARK_Point") && !isRALLANEX)
                            {
                                ImportPavementMarkingPointData(mySqlTransaction, connectionInfo);
                                processedPMARKData = true;
                                shapeCreatorsByLayer.Add("PMARK_Point", new ShapeCreatorFromLinearRef(RoadsoftLayerType.PointPavementMarking));
                            }
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_SIGN") && !isRALLANEX)
                            {
                                ImportSignData(mySqlTransaction, connectionInfo);
                                processedSignData = true;
                                shapeCreatorsByLayer.Add("Sign", new ShapeCreatorFromLinearRef(RoadsoftLayerType.Sign));
                            }

                            if (SharedUtils.TempTableExists(mySqlTransaction, "[#LDC_dbo.Sidewalk]") && !isRALLANEX)
                            {
                                ImportSidewalkData(mySqlTransaction, connectionInfo);
                                processedSidewalkData = true;
                                shapeCreatorsByLayer.Add("Sidewalk", new SidewalkShapeCreator());
                            }

                            //third-party module data
                            foreach (var module in emModulesPresent.Keys.ToList())
                            {
                                // The loop runs over a copy of the keys, so it can assign
                                // dictionary values while iterating. The ZLK tables are filled
                                // from the "#LDC_" temp tables before ImportFromLDC reads them.
                                // Only this loop sets processed, and processed drives storm
                                // drainage point shape creation for mobile data.
                                IRoadsoftShapeDBSet dbSet = RoadsoftDBContext.FindShapeDBSet(module);
                                if(dbSet != null)
                                {
                                    if(SharedUtils.TempTableExists(mySqlTransaction, dbSet.LDCTempTableName) && !isRALLANEX)
                                    {
                                        //Populate ZLK table before import.
                                        ImportZLK.PopulateEntityMirrorZLK(dbSet, mySqlTransaction, "#LDC_", true);

                                        dbSet.ImportFromLDC(mySqlTransaction, connectionInfo, isMobile, currentFWVersionInfo);
                                        emModulesPresent[module] = true;
                                        processed = true;
                                    }
                                }
                                else
                                {
                                    emModulesPresent[module] = false;
                                }
                            }


                            // Road data is imported only when it is not restricted by map version.
                            // closestLine comes out of ImportRoadData and is stored as the
                            // TAMCyear when the archive is pushed to the database.
                            if (!isLDCVersionBetweenMinAndMaxForVersionRestrictedData && SharedUtils.TempTableExists(mySqlTransaction, "#LDC_ROAD_Segment"))
                            {
                                var closestLine = 0;

                                ImportRoadData(mySqlTransaction, connectionInfo, currentFWVersionInfo, isRALLANEX, out closestLine);
                                processedRoadData = true;

                                // Read inside the transaction; these segment shapes are rebuilt
                                // after the commit.
                                segmentShapesToRebuild = SharedUtils.GetListOfSegmentShapesToRebuild(mySqlTransaction);

                                if (currentFWVersionInfo.IsMichigan && !currentFWVersionInfo.IsRegion)
                                {
                                    // An import read directly from the LDC has no archive, so the
                                    // temp directory is zipped into LDCToRSFolder and filePath is
                                    // pointed at it. The name follows
                                    // LDCtoRS_{jurisdiction}_{year}_{MM}_{dd}_{HH}_{mm}.ldc2rs,
                                    // where "0#" pads each part to two digits, for example month 3
                                    // becomes "03". This must happen before the finally block
                                    // deletes the directory.
                                    if (directlyFromLDC)
                                    {
                                        var filePath2 = string.Format("LDCtoRS_{6}_{0}_{1}_{2}_{3}_{4}{5}", DateTime.Now.Year.ToString(),
                                                                      DateTime.Now.Month.ToString("0#"),
                                                                      DateTime.Now.Day.ToString("0#"),
                                                                      DateTime.Now.Hour.ToString("0#"),
                                                                      DateTime.Now.Minute.ToString("0#"), ".ldc2rs", currentFWVersionInfo.JurisdictionName);
                                        var fz = new FastZip();
                                        var pathAndName = Path.Combine(SharedUtils.LDCToRSFolder, filePath2);
                                        fz.CreateZip(pathAndName, tempLDCDirectory, true, null);
                                        filePath = pathAndName;
                                    }

                                    // RALLANEX data is stored without asking; otherwise the
                                    // archive is stored only if the user answers Yes to both
                                    // questions.
                                    var submitToRALLANEX = isRALLANEX;
                                    if (!submitToRALLANEX)
                                    {
                                        const string message = @"Are you planning on submitting the Road Rating Data  
from this dataset to the Transportation Asset  
Management Council (RALLANEX)?";

                                        if (DialogResult.Yes == MessageBox.Show(Form.ActiveForm, message, @"Submit Road Rating Data to RALLANEX?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                        {
                                            if (DialogResult.Yes == MessageBox.Show(Form.ActiveForm, PASER_TRAINING, @"RALLANEX Road Rating Requirements", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                                submitToRALLANEX = true;
                                        }
                                    }

                                    // The insert runs inside the transaction, so a later rollback
                                    // removes the stored file as well.
                                    if (submitToRALLANEX)
                                        PushImportFileToDatabase(mySqlTransaction, filePath, closestLine);
                                }
                            }

                            // Removes file store rows that have no FS_Features link and no
                            // ModuleID, which the feature imports above can leave behind.
                            if (SharedUtils.TempTableExists(mySqlTransaction, "#LDC_FS_FileStore") && !isRALLANEX)
                            {
                                const string strDeleteOrphanedFileStoreRecords = @"DELETE FS_FileStore FROM FS_FileStore
							LEFT JOIN FS_Features ON FS_Features.FSID = FS_FileStore.ID
							WHERE FS_Features.FSID IS NULL AND ModuleID IS NULL AND FS_Features.FeatureID IS NULL";
                                DALUtils.Inline.ExecuteNonQuery(mySqlTransaction, strDeleteOrphanedFileStoreRecords);
                            }

                            // Commit happens only after every import step has succeeded; each
                            // early return above rolls back first.
                            mySqlTransaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // The exception is wrapped, so the caller never sees a return value
                            // for a failed import.
                            processedRoadData = false;
                            mySqlTransaction.Rollback();
                            throw new RSSharedException( "The LDC Import failed but data changes were successfully rolled back.", ex);
                        }
                        finally
                        {
                            // Runs on every exit from the transaction block, including the early
                            // returns, so the temp directory is deleted in all of those cases,
                            // even the fixed directory used for direct LDC imports.
                            conn.Close();
                            if (Directory.Exists(tempLDCDirectory))
                                Directory.Delete(tempLDCDirectory, true);
                        }
                    }
                
                }

                // Shape rebuilding happens after the commit and uses its own connections from
                // connectionInfo. In the handler, a positive PctDone updates the status and a
                // negative one hides the progress bar.
                if (processedRoadData && segmentShapesToRebuild.Count > 0)
                {
                    var rsc = new RoadShapeCreator();
                    rsc.ShapeCreatorStatusUpdated +=
                        (sender, e) =>
                        {
                            if (e.PctDone > 0)
                                progressHelper.SetMainStatus("Creating Road Shapes", e.PctDone);
                            else if (e.PctDone < 0)
                                progressHelper.HideMainProgress();
                        };
                    rsc.CreateRoadShapes(connectionInfo, segmentShapesToRebuild);
                }
                // Guardrail shapes are created only for mobile data.
                if (processedGuardrailData && isMobile)
                {
                    var grail = new GuardrailShapeCreator();
                    grail.ShapeCreatorStatusUpdated +=
                        (sender, e) =>
                        {
                            if (e.PctDone > 0)
                                progressHelper.SetMainStatus("Creating Guardrail Shapes", e.PctDone);
                            else if (e.PctDone < 0)
                                progressHelper.HideMainProgress();
                        };
                    grail.CreateShapes(connectionInfo, currentFWVersionInfo.Projection, false, null);
                }

                // processed is set only when an entity mirror module was imported, so storm points
                // are built only in that case and only for mobile data.
                if (processed && isMobile)
                {
                    EntityMirrorPointShapeCreator.CreateShapes(connectionInfo,
                                                               "Storm_DrainageStructure",
                                                               38, //stormpoint
                                                               currentFWVersionInfo);
                }

                // For each layer registered during import, the IDs needing new shapes are found by
                // comparing dbo.{key} with TTK_{key}_FEA. Each lambda gets its own loop variable
                // (one per iteration in C# 5 and later), so the status text names the right layer.
                if (shapeCreatorsByLayer.Count > 0)
                {
                    foreach (var entry in shapeCreatorsByLayer)
                    {
                        List<int> listToRebuild = SharedUtils.GetListOfIDsToRebuild(connectionInfo,
                                                                                    string.Format("dbo.{0}", entry.Key),
                                                                                    string.Format("TTK_{0}_FEA", entry.Key));
                        if (listToRebuild.Count > 0)
                        {
                            entry.Value.ShapeCreatorStatusUpdated +=
                            (sender, e) =>
                            {
                                if (e.PctDone > 0)
                                    progressHelper.SetMainStatus("Creating " + entry.Key + " Shapes", e.PctDone);
                                else if (e.PctDone < 0)
                                    progressHelper.HideMainProgress();
                            };
                            entry.Value.CreateShapes(connectionInfo, listToRebuild);
                        }
                    }
                }

                // Also returns true when the export contained no data type that could be imported.
                return true;
            }
        }

        /// <summary>
        /// For each row (Lat, Lon, FWSegUID), the GPS point is projected into the framework segment
        /// layer's coordinate system and the nearest spot on that segment within 200 units is
        /// found. The distance along the segment is turned into a mile point, and the row gets MP,
        /// RefMiles, PtID and PRNo from the nearest intersection. Rows with no match stay
        /// unchanged. Any exception stops the loop, leaves the rows done so far filled, and is
        /// shown as a message instead of being thrown.
        /// </summary>
        private static void SnapGPSPoints(DataTable refTable, SqlDBConnectionInfo connectionInfo, FWVersionInfo fwversionInfo)
        {
            try
            {
                int lastProgressPercent = 0;
                int progressCount = 0;
                int maxCount = refTable.Rows.Count;

                
                int currentSegmentShape = 0;
                using (var shp = new ScratchMap())
                {
                    int projection = 0;
                    // If Projection is not an integer EPSG code, the viewer keeps its default
                    // coordinate system.
                    if (Int32.TryParse(fwversionInfo.Projection, out projection))
                    {
                        shp.Viewer.SetCSByEPSG(projection);
                    }

                    // The framework segment layer supplies the segments; tempLine holds one point
                    // shape that is reused for every row, and segmentLine holds a copy of the
                    // current segment only, so LocateEx searches only that segment.
                    var p = SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment));
                    p.AddLayerToViewer(shp.Viewer);
                    TGIS_LayerVector lv = (TGIS_LayerVector)p;
                    var prj = new ProjectionHelper(p.TGISLayer.CS);

                    var ep = new ScratchMapLayer();
                    ep.AddLayerToViewer(shp.Viewer);
                    TGIS_LayerVector tempLine = (TGIS_LayerVector)ep;

                    var of = new ScratchMapLayer();
                    of.AddLayerToViewer(shp.Viewer);
                    TGIS_LayerVector segmentLine = (TGIS_LayerVector)of;

                    int segUID = -1;
                    TGIS_ShapeArc FWSegment = null;
                    foreach (DataRow row in refTable.Rows)
                    {
                        progressCount++;

                        double y = Double.Parse(row["Lat"].ToString());
                        double x = Double.Parse(row["Lon"].ToString());
                        prj.Project(ref x, ref y);

                        TGIS_Point lookupPoint = new TGIS_Point(x, y);

                        // The first row creates the point shape and later rows just move it.
                        if (currentSegmentShape <= 0)
                        {
                            TGIS_ShapePoint onePointShape = (TGIS_ShapePoint)tempLine.CreateShape(TGIS_ShapeType.Point);
                            currentSegmentShape = onePointShape.Uid;
                            onePointShape.AddPart();
                            onePointShape.AddPoint(lookupPoint);
                        }
                        else
                        {
                            tempLine.GetShape(currentSegmentShape).SetPosition(lookupPoint, null, 0);
                        }

                        // The segment copy is replaced only when FWSegUID changes, so rows sorted
                        // by segment avoid reloading the same shape.
                        if (segUID != (int)row["FWSegUID"])
                        {
                            segmentLine.RevertAll();
                            segUID = Int32.Parse(row["FWSegUID"].ToString());
                            FWSegment = (TGIS_ShapeArc)lv.GetShape(segUID);
                            segmentLine.AddShape(FWSegment.CreateCopy());
                        }

                        int lparam = 0;
                        TGIS_Point minePoint = new TGIS_Point();
                        int edge = 0;
                        double position = 0.0;
                        double tolerance = 200;
                        segmentLine.LocateEx(lookupPoint, tolerance, lparam, ref position, ref edge, ref minePoint);

                        // A located point at (0,0) is treated as no match: the row is left alone
                        // and the segment is reloaded for the next row.
                        if (minePoint.X == 0 && minePoint.Y == 0)
                        {
                            FWSegment = null;
                            segUID = -1;
                        }

                        if (FWSegment != null)
                        {
                            var fwStart = Double.Parse(FWSegment.GetField("Bmp").ToString());
                            var fwEnd = Double.Parse(FWSegment.GetField("Emp").ToString());
                            var prNo = Int32.Parse(FWSegment.GetField("PRNo").ToString());
                            double dAhead = 0.0;
                            int part, segLine;
                            part = segLine = 0;
                            var distanceToSegment = FWSegment.GetDistanceOnLine(minePoint, ref part, ref segLine, ref dAhead);
                            // Linear interpolation along the segment: with Bmp 1.0, Emp 2.0, a
                            // length of 1000 and a distance of 250, the result is 1.0 + 0.25 × 1.0
                            // = 1.25.
                            var rsMP = fwStart + ((distanceToSegment / FWSegment.Length()) * (fwEnd - fwStart));

                            decimal num1;
                            num1 = 0;
                            string intersectionId = string.Empty;
                            decimal intMp;
                            intMp = 0;
                            // Throws when the route has no intersection of the matching types,
                            // which ends the whole loop through the outer catch.
                            GetNearestIntersection(connectionInfo, prNo, rsMP, out num1, out intersectionId, out intMp);

                            row[@"MP"] = rsMP;
                            row[@"RefMiles"] = num1;
                            row[@"PtID"] = intersectionId;
                            row[@"PRNo"] = prNo;
                        }


                        // Integer division: 3 of 8 rows gives 37. maxCount can't be zero here,
                        // because an empty table never enters the loop.
                        int iProgress = (progressCount * 100) / maxCount;
                        if (iProgress != lastProgressPercent)
                        {
                            lastProgressPercent = iProgress;
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error referencing GPS Points.", "Error");
            }
        }

        /// <summary>
        /// Picks the intersection on route prNo with ptType 1 or 9 whose MP is closest to mp, and
        /// throws when there is none. refMiles is signed: mp 3.40 with an intersection at 3.25
        /// gives 0.15, and a point before the intersection gives a negative value.
        /// </summary>
        private static void GetNearestIntersection(SqlDBConnectionInfo connectionInfo, int prNo, double mp, out decimal refMiles, out string ptID, out decimal intMp)
        {
            const string sql = @" SELECT i.PtID, i.MP as RefMP FROM dbo.FW_Intersection i WHERE i.PRNo=@PRNo AND i.ptType IN (1,9) ORDER BY Abs(@MP-i.MP)";

            DataTable dt =
                DALUtils.Inline.GetDataTable(connectionInfo, sql, "@PRNo", prNo
                , "@MP", mp);

            if (dt.Rows.Count == 0)
                throw new Exception("Unable to find intersection for PR: " + prNo);

            var row = dt.Rows[0];

            refMiles = 0;
            ptID = string.Empty;
            intMp = 0;

            ptID = row["PtID"].ToString();
            // The cast requires the MP column to be returned as SQL decimal.
            intMp = (decimal)row["RefMP"];
            refMiles = (decimal)mp - intMp;
        }

        /// <summary>
        /// Each top-level file of the outer archive is passed to ProcessImportFile with rallanexZip
        /// true, so each one is extracted again into its own temp directory, and most non-road
        /// types are skipped. emModulesPresent lists every entity mirror module as false and is
        /// shared by all calls. The out flags are overwritten on each call and then discarded.
        /// Returns true if at least one file imported.
        /// </summary>
        private static bool ProcessRALLANEXFile(string filePath, SqlDBConnectionInfo connectionInfo, FWVersionInfo currentFWVersionInfo)
        {
            var tempLDCDirectory = SharedUtils.CreateTempDirectoryForLDCImportsAndExports(SharedUtils.LDCImportExportStep.RALLANEXImport);

            //create file info and unzip to temporary work directory
            var zip = new FastZip();
            zip.ExtractZip(filePath, tempLDCDirectory, null);

            bool processedRoadData = false, processedSignData = false, processedCulvertData = false, processedGuardrailData = false, processedDrivewayData = false, processedURCIData = false, processedLMARKData = false, processedPMARKData = false, processedSidewalkData = false;
            bool processed = false;
            
            var emModulesPresent = new Dictionary<RoadsoftLayerType, bool>();
            foreach(RoadsoftLayerType lt in RoadsoftLayerType.Modules)
            {
                if(lt.IsEntityMirrorModule)
                    emModulesPresent.Add(lt, false);
            }

            var files = Directory.GetFiles(tempLDCDirectory);
            foreach (var file in files)
            {
                if (ProcessImportFile(file, connectionInfo, currentFWVersionInfo, true, false, 
                        emModulesPresent, out processedRoadData, out processedSignData, out processedCulvertData, out processedGuardrailData, out processedDrivewayData, out processedURCIData, out processedLMARKData, out processedPMARKData, out processedSidewalkData))
                    processed = true;
            }
            
            if (Directory.Exists(tempLDCDirectory))
                Directory.Delete(tempLDCDirectory, true);

            return processed;
        }

        /// <summary>
        /// Keeps one row per file name and only the current year: rows with a smaller TAMCyear or
        /// the same file name are deleted before the insert. Only the file name is stored, not its
        /// path. Errors are shown to the user and not rethrown, so the surrounding import still
        /// commits without the file.
        /// </summary>
        private static void PushImportFileToDatabase(SqlTransaction trans, string importFile, int rallanexYear)
        {
            try
            {
                const string strAddLDCFile = @"DELETE FROM RALLANEX_LDCfiles WHERE TAMCyear<@TAMCyear OR FileName=@FileName;
					   INSERT INTO RALLANEX_LDCfiles (FileName, TAMCyear, [File]) 
					   VALUES (@FileName, @TAMCyear, @File)";

                byte[] fileBytes;
                using (var fs = new FileStream(importFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fileBytes = new byte[fs.Length];
                    // The whole archive is read into memory in one call, because it is sent as a
                    // single varbinary parameter.
                    fs.Read(fileBytes, 0, (int)fs.Length);
                }
                var file = Path.GetFileName(importFile);

                DALUtils.Inline.ExecuteNonQuery(trans, strAddLDCFile,
                                                "@FileName", file,
                                                "@TAMCyear", rallanexYear,
                                                "@File", fileBytes);
            }
            catch (Exception)
            {
                MessageBox.Show("Error saving file to the database.", "Error Saving File");
            }
        }
    }
}

/*
 * Builds guardrail line shapes in the Guardrail GIS layer from rows of dbo.GRAIL. For each
 * guardrail it cuts framework roadway segment geometry between the guardrail's end mileposts and
 * offsets it to one side. CreateShapes first either recreates the whole guardrail shape table or
 * deletes the shapes of given guardrail IDs, then always runs the single-segment pass followed by
 * the multi-segment pass. Both passes select only guardrails with no row in RSUser.TTK_Grail_FEA,
 * add one offset arc per guardrail, report progress through ShapeCreatorStatusUpdated, and then
 * write the computed lengths back to dbo.GRAIL in one transaction. The multi-segment pass also
 * joins intermediate segments found by a shortest-path search and stores adjusted end mileposts.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Holds no state besides the status event; every call opens and disposes its own layers,
    /// connections and transactions, so one instance can serve successive calls.
    /// </summary>
    public class GuardrailShapeCreator
    {
        #region -------------------- Events & Related -----------------------
        /// <summary>
        /// Raised synchronously on the calling thread with either an integer percentage or a status
        /// text; after each pass's loop, handlers receive -1 as the percentage.
        /// </summary>
        public event ShapeCreatorStatusUpdatedEventHandler ShapeCreatorStatusUpdated;
        /// <summary>
        /// Copies the delegate into a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnShapeCreatorStatusUpdated(int pctDone)
        {
            ShapeCreatorStatusUpdatedEventHandler shapeCreatorCompleted = ShapeCreatorStatusUpdated;
            if (shapeCreatorCompleted != null)
            {
                shapeCreatorCompleted(this, new ShapeCreatorEventArgs(pctDone));
            }
        }
        /// <summary>
        /// Same pattern as the percentage overload, used for phase texts such as which pass is
        /// running or that shapes are being saved.
        /// </summary>
        private void OnShapeCreatorStatusUpdated(string status)
        {
            ShapeCreatorStatusUpdatedEventHandler shapeCreatorCompleted = ShapeCreatorStatusUpdated;
            if (shapeCreatorCompleted != null)
            {
                shapeCreatorCompleted(this, new ShapeCreatorEventArgs(status));
            }
        }
        #endregion
        #region -------------------- Public Methods -------------------------
        /// <summary>
        /// rebuildAll true drops and recreates the guardrail shape table, so every guardrail is
        /// rebuilt, and idsToBuild is ignored. rebuildAll false with a non-empty idsToBuild removes
        /// only those guardrails' shapes. False with a null or empty idsToBuild removes nothing,
        /// and the two passes then add shapes only for guardrails still missing one.
        /// </summary>
        public void CreateShapes(SqlDBConnectionInfo connectionInfo, string csWKT, bool rebuildAll, DataTable idsToBuild)
        {
            // Name of the guardrail layer table, used both to delete the old shape tables and to
            // create the new layer.
            string shapeTableName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Guardrail);

            if (rebuildAll)
            {
                // The framework segment layer is opened only to lend its extent to the new
                // guardrail layer; because the drop comes later, a failure to load or open it
                // leaves the existing guardrail table in place.
                using (VELVATEC.Tatuk.SqlMapLayer sqlLayer = VELVATEC.Tatuk.SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
                {
                    sqlLayer.OpenLayer();

                    List<TGIS_FieldInfo> fields = new List<TGIS_FieldInfo>();
                    List<string> indexFields = new List<string>();

                    // Each returned row for the Guardrail layer type becomes one attribute field.
                    // The unboxing casts need FieldType to arrive as a byte, Width and Decimal as
                    // int, and Indexed as a non-null bit, otherwise an InvalidCastException stops
                    // the rebuild before anything is deleted.
                    using (DataTable dtFields = DALUtils.Procs.GetDataTable(
                            (SqlDBConnectionInfo)connectionInfo, "MAP_ListShapeFields",
                            "@LayerType", (short)RoadsoftLayerType.Guardrail
                        ))
                    {
                        foreach (DataRow row in dtFields.Rows)
                        {
                            TGIS_FieldInfo info = new TGIS_FieldInfo();
                            // Fields flagged Indexed are collected separately so CreateDBLayer can
                            // index them.
                            info.Name = row["Name"].ToSafeString();
                            info.FieldType = (TGIS_FieldType)(byte)row["FieldType"];
                            info.Width = (int)row["Width"];
                            info.Decimal = (int)row["Decimal"];
                            fields.Add(info);

                            if ((bool)row["Indexed"])
                                indexFields.Add(info.Name);
                        }
                    }

                    // Existing shape tables are removed before CreateDBLayer builds the layer
                    // afresh from the field list and the framework extent as an arc layer.
                    DALUtils.Procs.ExecuteNonQuery((SqlDBConnectionInfo)connectionInfo, "FW_DeleteShapeTables",
                        "@ShapeTableName", shapeTableName);

                    VELVATEC.Tatuk.SqlMapLayer.CreateDBLayer((SqlDBConnectionInfo)connectionInfo, shapeTableName,
                        TGIS_ShapeType.Arc, sqlLayer.TGISLayer.Extent, fields, indexFields);
                }
            }
            else if (idsToBuild != null && idsToBuild.Rows.Count > 0)
            {
                // The cast requires connectionInfo to actually be a SqlServerConnectionInfo. One
                // connection stays open for the whole block because the temporary table #IDs
                // exists only for that session.
                using (SqlConnection conn = new SqlConnection(((SqlServerConnectionInfo)connectionInfo).ADONETConnectionString))
                {
                    conn.Open();
                    using (SqlTransaction transaction = conn.BeginTransaction())
                    {
                        // The primary key means idsToBuild must not hold the same ID twice, or the
                        // bulk copy throws and the transaction is rolled back.
                        string sql = "CREATE TABLE #IDs (ID INT NOT NULL PRIMARY KEY)";
                        DALUtils.Inline.ExecuteNonQuery(transaction, sql);

                        // SqlBulkCopy maps columns by position by default, so the first column of
                        // idsToBuild must hold the integer IDs; the copy runs inside the
                        // transaction, in batches of 500 rows.
                        SqlBulkCopy bulkCopy = new SqlBulkCopy(transaction.Connection, SqlBulkCopyOptions.TableLock, transaction)
                        {
                            BatchSize = 500,
                            DestinationTableName = "#IDs"
                        };
                        bulkCopy.WriteToServer(idsToBuild);

                        // Geometry rows are deleted first because they are found by joining
                        // through the feature table's UID; deleting the feature rows first would
                        // leave no path to their geometry.
                        sql = @"DELETE geo FROM RSUser.TTK_Grail_GEO geo INNER JOIN RSUser.TTK_Grail_FEA shp ON geo.UID=shp.UID
                                 INNER JOIN #IDs f ON shp.ID=f.ID ";
                        DALUtils.Inline.ExecuteNonQuery(transaction, sql);

                        // Removing the feature rows is what lets these guardrails pass the tShp.ID
                        // IS NULL filter in both builder queries.
                        sql = @"DELETE shp FROM RSUser.TTK_Grail_FEA shp 
                                 INNER JOIN #IDs f ON shp.ID=f.ID ";
                        DALUtils.Inline.ExecuteNonQuery(transaction, sql);

                        // If any statement above throws, disposing the uncommitted transaction
                        // rolls it back, so the deletions take effect together or not at all.
                        transaction.Commit();
                    }
                    conn.Close();
                }
            }

            // The single-segment pass saves its shapes before the multi-segment pass queries, and
            // both queries exclude guardrails that already have a row in RSUser.TTK_Grail_FEA.
            CreateGuardrailShapes_SingleSegment(connectionInfo);

            // csWKT is used only here, to set the coordinate system of the scratch viewer behind
            // the shortest-path search.
            CreateGuardrailShapes_MultiSegment(connectionInfo, csWKT);
        }
        /// <summary>
        /// Full rebuild: recreates the guardrail table and regenerates every guardrail shape.
        /// </summary>
        public void CreateShapes(SqlDBConnectionInfo connectionInfo, string csWKT)
        {
            CreateShapes(connectionInfo, csWKT, true, null);
        }
        /// <summary>
        /// Wraps the list in a one-column int table named ID so it can be bulk-copied into #IDs.
        /// grailIDsToBuild must not be null. An empty list removes nothing but still runs both
        /// passes.
        /// </summary>
        public void CreateShapes(SqlDBConnectionInfo connectionInfo, string csWKT, List<int> grailIDsToBuild)
        {
            DataTable idsToBuild = new DataTable();
            idsToBuild.Columns.Add(new DataColumn("ID", typeof(int)));
            foreach (int ID in grailIDsToBuild)
            {
                DataRow newRow = idsToBuild.NewRow();
                newRow["ID"] = ID;
                idsToBuild.Rows.Add(newRow);
            }
            CreateShapes(connectionInfo, csWKT, false, idsToBuild);
        }
        #endregion
        #region -------------------- Helper Methods -------------------------
        /// <summary>
        /// Handles guardrails whose departure end milepost lies inside their own framework segment,
        /// so each shape is one clipped piece of that segment. Same-route guardrails are accepted
        /// in either milepost order: the range is inclusive at Bmp when RefEndMP is larger and
        /// inclusive at Emp otherwise. Different-route guardrails are accepted when their own
        /// segment lies on the departure route.
        /// </summary>
        private void CreateGuardrailShapes_SingleSegment(SqlDBConnectionInfo connectionInfo)
        {
            string sqlStatusText = "single-segment Guardrails";

            // Generate the guardrail shapes for grails that only affect a single roadway.
            string sqlGrails = @"SELECT g.ID, g.RefEndMP as gBMP, g.FWSegID as AppFWSeg, shp.UID AS AppFWUID, g.DepEndMP as gEMP, fw.ID as DepFWSeg, g.GrailLine, g.CalcLength 
                           FROM dbo.GRAIL g 
                              LEFT JOIN RSUser.TTK_Grail_FEA tShp ON g.ID=tShp.ID
                              INNER JOIN dbo.FW_FWSegMST fw ON g.FWSegID=fw.ID 
                              INNER JOIN RSUser.TTK_FWSeg_FEA shp ON g.FWSegID=shp.ID 
                           WHERE ((g.RefPRNo=g.DepPRNo AND g.RefEndMP>g.DepEndMP AND g.DepEndMP>=fw.Bmp AND g.DepEndMP<fw.Emp) 
                              OR (g.RefPRNo=g.DepPRNo AND g.RefEndMP<g.DepEndMP AND g.DepEndMP>fw.Bmp AND g.DepEndMP<=fw.Emp) 
                              OR (g.RefPRNo<>g.DepPRNo AND fw.PRNo=g.DepPRNo AND g.DepEndMP>fw.Bmp AND g.DepEndMP<=fw.Emp)) AND tShp.ID IS NULL
                           ORDER BY g.ID";

            // Rows are read into memory once; the same table later carries the computed lengths
            // back to the database.
            using (DataTable dtGrails = DALUtils.Inline.GetDataTable(connectionInfo, sqlGrails))
            {
                // With no candidates the method returns before opening layers or connections, and
                // no lengths are written.
                if (dtGrails.Rows.Count == 0)
                    return;

                OnShapeCreatorStatusUpdated(sqlStatusText);

                // The framework layer supplies the geometry to cut, and the guardrail layer
                // receives the new shapes.
                string GrailLayerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Guardrail);

                using (VELVATEC.Tatuk.SqlMapLayer fwLayer = VELVATEC.Tatuk.SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
                {
                    using (VELVATEC.Tatuk.SqlMapLayer grailLayer = VELVATEC.Tatuk.SqlMapLayer.Load(connectionInfo, GrailLayerName))
                    {
                        TGIS_LayerVector roadVector = (TGIS_LayerVector)fwLayer;
                        TGIS_LayerVector grailVector = (TGIS_LayerVector)grailLayer;

                        int pctDone = 0;
                        int count = 0;

                        int totalRows = dtGrails.Rows.Count;

                        foreach (DataRow row in dtGrails.Rows)
                        {
                            // RefEndMP and DepEndMP are read as gBMP and gEMP and parsed from
                            // their string form, so the current culture's number format applies.
                            double gBMP = double.Parse(row["gBMP"].ToString());
                            double gEMP = double.Parse(row["gEMP"].ToString());

                            double Bmp, Emp;

                            // dir is -1 when the reference end has the lower milepost and 1
                            // otherwise. A guardrail from 0.5 to 1.5 gets -1 and one from 1.5 to
                            // 0.5 gets 1; in both cases the cuts below run from the lower milepost
                            // to the higher.
                            int dir = gBMP < gEMP ? -1 : 1;

                            // AppFWUID is the shape UID of the guardrail's own segment; its Bmp
                            // and Emp fields give the milepost range against which the arc length
                            // is scaled.
                            TGIS_ShapeArc ss = roadVector.GetShape((int)row["AppFWUID"]) as TGIS_ShapeArc;
                            Bmp = double.Parse(ss.GetField("Bmp").ToString());
                            Emp = double.Parse(ss.GetField("Emp").ToString());
                            double distAppEndMP = 0;

                            // First cut: the distance along the arc to the lower guardrail
                            // milepost, which is gBMP when dir is -1 and gEMP otherwise.
                            if (dir == -1)
                            {
                                distAppEndMP = SharedUtils.PercentOfSegment(Bmp, Emp, gBMP) * ss.Length();
                            }
                            else
                            {
                                distAppEndMP = SharedUtils.PercentOfSegment(Bmp, Emp, gEMP) * ss.Length();
                            }

                            // 1e100 exceeds any arc length, so this piece runs from the lower
                            // milepost to the end of the segment and covers mileposts from there
                            // to Emp.
                            TGIS_ShapeArc seg = ss.GetSegment(distAppEndMP, 1e100);

                            // The second cut is scaled against that shorter piece, whose range
                            // starts at the lower guardrail milepost, to find the higher one. For
                            // a 0.5 to 1.5 guardrail on a 0 to 2 segment, this keeps the part from
                            // 0.5 up to 1.5.
                            if (dir == -1)
                            {
                                distAppEndMP = SharedUtils.PercentOfSegment(gBMP, Emp, gEMP) * seg.Length();
                            }
                            else
                            {
                                distAppEndMP = SharedUtils.PercentOfSegment(gEMP, Emp, gBMP) * seg.Length();
                            }

                            TGIS_ShapeArc seg2 = seg.GetSegment(0, distAppEndMP);

                            // It is necessary to offset the lines
                            // otherwise you get weird looking results
                            // with the setbackdistance function.
                            TGIS_ShapeArc leftSide = null;
                            TGIS_ShapeArc rightSide = null;
                            TGIS_ShapeArc chosenSide = null;

                            // Create the two offset lines
                            VELVATEC.Tatuk.TatukUtils.CreateOffsetLines(new[] { seg2 }, out leftSide, out rightSide);

                            // Which grail side (1=RH, 0=LH)?
                            if ((byte)row["GrailLine"] == 1)
                            {
                                chosenSide = (TGIS_ShapeArc)leftSide.CreateCopy();
                            }
                            else
                            {
                                chosenSide = (TGIS_ShapeArc)rightSide.CreateCopy();
                            }

                            //Write to shapefile attributes table

                            TGIS_Shape shape = grailVector.AddShape(chosenSide);
                            // The ID field links the new shape back to its dbo.GRAIL row.
                            shape.SetField("ID", row["ID"]);
                            // The stored length is the milepost difference, not the arc length.
                            // Setting it also marks the row modified, so the adapter update below
                            // sends it.
                            row["CalcLength"] = Math.Abs(gEMP - gBMP);

                            count++;
                            // Integer percentage; for example, 3 of 7 rows gives 300 / 7 = 42. The
                            // event fires only when that value changes, so there are at most one
                            // hundred percentage events per pass.
                            int tempPctDone = (count * 100) / totalRows;
                            if (tempPctDone != pctDone)
                            {
                                pctDone = tempPctDone;
                                OnShapeCreatorStatusUpdated(pctDone);
                            }

                            // Pending shapes are saved after every 10000 additions, and SaveAll
                            // after the loop writes whatever remains.
                            if (count % 10000 == 0)
                                grailVector.SaveData();
                        }

                        // -1 is sent as the percentage after the loop, before the saving status
                        // text.
                        OnShapeCreatorStatusUpdated(-1);
                        OnShapeCreatorStatusUpdated("saving single segment shapes");
                        grailVector.SaveAll();
                    }
                }

                // Update the database with the new grail lengths
                using (SqlDataAdapter adapter = new SqlDataAdapter())
                {
                    // Runs after the layers are disposed, on a new connection of its own.
                    using (SqlConnection conn = new SqlConnection(((SqlServerConnectionInfo)connectionInfo).ADONETConnectionString))
                    {
                        conn.Open();
                        // Creating the command from the transaction enlists it. adapter.Update
                        // sends one UPDATE per modified row, which here means every row whose
                        // CalcLength was set in the loop.
                        SqlTransaction transaction = conn.BeginTransaction();

                        adapter.UpdateCommand = (SqlCommand)transaction.CreateCommand();
                        adapter.UpdateCommand.CommandText = "UPDATE dbo.GRAIL SET CalcLength=@CalcLength WHERE ID=@ID";
                        adapter.UpdateCommand.Parameters.Add("@CalcLength", SqlDbType.Decimal).SourceColumn = "CalcLength";
                        adapter.UpdateCommand.Parameters.Add("@ID", DbType.Int32).SourceColumn = "ID";

                        adapter.Update(dtGrails);

                        // All length updates commit together; if the adapter throws first, the
                        // transaction is never committed.
                        transaction.Commit();
                        conn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Handles guardrails whose departure end lies on a different segment from their own. fw is
        /// any segment on the departure route that contains DepEndMP and is not the approach
        /// segment fwApp, using the same inclusive-bound rules as the single-segment query. BPT,
        /// EPT and the shape UIDs of both segments are fetched for the adjacency test and the
        /// clipping.
        /// </summary>
        private void CreateGuardrailShapes_MultiSegment(SqlDBConnectionInfo connectionInfo, string csWKT)
        {
            string sqlStatusText = "multi-segment Guardrails";
            // Holds the ID of the guardrail currently being processed.
            int iID = 0;

            // Generate the guardrail shapes for grails that span more than one roadway.
            string sqlGrails = @"SELECT g.ID, g.RefEndMP AS AppEndMP, g.FWSegID as AppFWSeg, fwApp.BPT as AppBPT, fwApp.EPT as AppEPT, g.DepEndMP,
                           fw.ID as DepFWSeg, fw.BPT as DepBPT, fw.EPT as DepEPT, g.GrailLine, shp.UID as AppFWUID, shp1.UID as DepFWUID, g.CalcLength 
                        FROM dbo.GRAIL g INNER JOIN dbo.FW_FWSegMST fw ON g.DepPRNo=fw.PRNo 
                           LEFT JOIN RSUser.TTK_Grail_FEA tShp ON g.ID=tShp.ID
                           INNER JOIN dbo.FW_FWSegMst fwApp ON g.FWSegID=fwApp.ID 
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp ON g.FWSegID=shp.ID 
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp1 ON fw.ID=shp1.ID 
                        WHERE ((g.RefPRNo=g.DepPRNo AND g.RefEndMP>g.DepEndMP AND g.DepEndMP>=fw.Bmp AND g.DepEndMP<fw.Emp) 
                           OR (g.RefPRNo=g.DepPRNo AND g.RefEndMP<g.DepEndMP AND g.DepEndMP>fw.Bmp AND g.DepEndMP<=fw.Emp) 
                           OR (g.RefPRNo<>g.DepPRNo AND g.DepEndMP>fw.Bmp AND g.DepEndMP<=fw.Emp)) AND g.FWSegID<>fw.ID AND tShp.ID IS NULL
                        ORDER BY g.ID";

            // Rows are kept in memory so the loop can write adjusted mileposts and lengths into
            // them for the final update.
            using (DataTable dtGrails = DALUtils.Inline.GetDataTable(connectionInfo, sqlGrails))
            {
                if (dtGrails.Rows.Count == 0)
                    return;

                OnShapeCreatorStatusUpdated(sqlStatusText);

                // The scratch map supplies a viewer with a coordinate system for the road network
                // used by the shortest-path search.
                using (VELVATEC.Tatuk.ScratchMap scratchMap = new VELVATEC.Tatuk.ScratchMap())
                {

                    // csWKT may be either an EPSG code or a WKT string; any value that parses as
                    // an integer is treated as EPSG.
                    if (Int32.TryParse(csWKT, out int epsg))
                        scratchMap.Viewer.SetCSByEPSG(epsg);
                    else
                        scratchMap.Viewer.SetCSByWKT(csWKT);

                    using (VELVATEC.Tatuk.SqlMapLayer fwLayer = VELVATEC.Tatuk.SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
                    {
                        // The framework layer is attached to the scratch viewer, and that layer's
                        // viewer is what the shortest-path object is built on.
                        fwLayer.AddLayerToViewer(scratchMap.Viewer);

                        TGIS_LayerVector roadVector = (TGIS_LayerVector)(VELVATEC.Tatuk.MapLayer)fwLayer;
                        TGIS_ShortestPath sp = new TGIS_ShortestPath(roadVector.Viewer);
                        // Path.GetTempFileName creates an empty temporary file and returns its
                        // path, which serves as the network's storage location.
                        sp.StoragePath = Path.GetTempFileName();
                        // The network is regenerated from the framework layer before its data is
                        // loaded.
                        sp.Regenerate(roadVector);
                        sp.LoadTheData(roadVector);
                        // With RoadName set to the ID field, each route item's Name holds a
                        // framework segment ID, which the loop parses back to an int.
                        sp.RoadName = "ID";
                        using (VELVATEC.Tatuk.SqlMapLayer grailLayer = VELVATEC.Tatuk.SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Guardrail)))
                        {
                            // New multi-segment shapes go into the guardrail layer.
                            TGIS_LayerVector grailVector = (TGIS_LayerVector)(VELVATEC.Tatuk.MapLayer)grailLayer;

                            int pctDone = 0;
                            int count = 0;

                            int totalRows = dtGrails.Rows.Count;

                            // Collects IDs of guardrails for which no route was found. Those rows
                            // get no shape, and because they are never modified, their database
                            // values stay as they were.
                            List<int> errGrailIDs = new List<int>();
                            // Caches framework segment rows by ID across all guardrails, so each
                            // intermediate segment is queried at most once per pass.
                            Dictionary<int, DataRow> dictFWSegs = new Dictionary<int, DataRow>();
                            foreach (DataRow row in dtGrails.Rows)
                            {
                                iID = (int)row["ID"];
                                // New endpoint for the guardrail
                                // This needs to be the MP of the start (or end) of
                                // the guardrail on App.
                                double AppEndMP = double.Parse(row["AppEndMP"].ToString());
                                // Both end mileposts may be nudged below and written back to the
                                // row.
                                double DepEndMP = double.Parse(row["DepEndMP"].ToString());

                                // Both directions start Unknown; depDOT copies appDOT's initial
                                // Unknown value.
                                DirectionOfTravel appDOT = DirectionOfTravel.Unknown, depDOT = appDOT;

                                int appSeg = (int)row["AppFWSeg"];
                                int depSeg = (int)row["DepFWSeg"];
                                string appSegBPT = row["AppBPT"].ToString();
                                string appSegEPT = row["AppEPT"].ToString();
                                string depSegBPT = row["DepBPT"].ToString();
                                string depSegEPT = row["DepEPT"].ToString();

                                // This will determine the DOT for the app side of
                                // the grail and the DOT for the dep side.
                                // The following occurs automatically:

                                //      .................   <- Dep segment
                                //      '
                                //   '''''<--Loop
                                //      '
                                //      .....               <-App segment

                                //  So we can use the App endpoint as the direction of travel of the Dep segment
                                //  and determine the App direction of travel from that.
                                bool loop = false;
                                // loop is set when the approach and departure segments share a BPT
                                // or EPT value. Example: approach BPT A and EPT B, departure BPT B
                                // and EPT C. The departure touches the approach's EPT, so appDOT
                                // is Ascending; the approach's EPT equals the departure's BPT, so
                                // depDOT is also Ascending.
                                if (depSegBPT == appSegBPT || depSegEPT == appSegBPT)
                                {
                                    loop = true;
                                    appDOT = DirectionOfTravel.Descending;
                                }
                                else if (depSegBPT == appSegEPT || depSegEPT == appSegEPT)
                                {
                                    loop = true;
                                    appDOT = DirectionOfTravel.Ascending;
                                }

                                // The departure direction depends on which of its own ends touches
                                // the approach: touching at its BPT gives Ascending, and touching
                                // at its EPT gives Descending.
                                if (appSegBPT == depSegBPT || appSegEPT == depSegBPT)
                                {
                                    loop = true;
                                    depDOT = DirectionOfTravel.Ascending;
                                }
                                else if (appSegBPT == depSegEPT || appSegEPT == depSegEPT)
                                {
                                    loop = true;
                                    depDOT = DirectionOfTravel.Descending;
                                }

                                // Copies are taken so the clipping and union below work on copies
                                // rather than on the layer's own shapes.
                                TGIS_ShapeArc shAppFW = roadVector.GetShape((int)row["AppFWUID"]).CreateCopy() as TGIS_ShapeArc;
                                TGIS_ShapeArc shDepFW = roadVector.GetShape((int)row["DepFWUID"]).CreateCopy() as TGIS_ShapeArc;

                                List<int> ids = new List<int>();
                                decimal grailLength = 0;
                                // Segments that share no endpoint value need the road network to
                                // find the segments between them.
                                if (!loop)
                                {
                                    double bMP, eMP;

                                    bMP = double.Parse(shAppFW.GetField("Bmp").ToString());
                                    eMP = double.Parse(shAppFW.GetField("Emp").ToString());

                                    // The point at AppEndMP is snapped to whichever end of the
                                    // approach arc lies nearer, with ties going to the last point,
                                    // so the search starts from an end of the segment rather than
                                    // mid-arc.
                                    TGIS_Point db = VELVATEC.Tatuk.TatukUtils.CreatePointFromMilepoint(shAppFW, bMP, eMP, AppEndMP);

                                    double dist1 = TGIS_Utils.GisPoint2Point(db, shAppFW.GetFirstPoint());
                                    double dist2 = TGIS_Utils.GisPoint2Point(db, shAppFW.GetLastPoint());
                                    if (dist1 < dist2)
                                    {
                                        db = shAppFW.GetFirstPoint();
                                    }
                                    else
                                    {
                                        db = shAppFW.GetLastPoint();
                                    }

                                    bMP = double.Parse(shDepFW.GetField("Bmp").ToString());
                                    eMP = double.Parse(shDepFW.GetField("Emp").ToString());

                                    // The departure end is snapped to a departure arc end in the
                                    // same way.
                                    TGIS_Point ed = VELVATEC.Tatuk.TatukUtils.CreatePointFromMilepoint(shDepFW, bMP, eMP, DepEndMP);

                                    dist1 = TGIS_Utils.GisPoint2Point(ed, shDepFW.GetFirstPoint());
                                    dist2 = TGIS_Utils.GisPoint2Point(ed, shDepFW.GetLastPoint());
                                    if (dist1 < dist2)
                                    {
                                        ed = shDepFW.GetFirstPoint();
                                    }
                                    else
                                    {
                                        ed = shDepFW.GetLastPoint();
                                    }

                                    // The following function creates a list of route ids
                                    // that lie between the two guardrail endpoints along the road network
                                    if (!sp.Find(db, ed))
                                    {
                                        roadVector.RevertAll();
                                        errGrailIDs.Add(iID);

                                        continue;
                                    }

                                    if (sp.ItemsCount == 0)
                                    {
                                        roadVector.RevertAll();
                                        errGrailIDs.Add(iID);
                                        continue;
                                    }

                                    // Each route item other than the approach and departure
                                    // segments is an intermediate segment. It can reset appDOT and
                                    // depDOT when it touches their ends, its shape UID is queued
                                    // for the union, and its span EMP minus BMP is added to the
                                    // length. When several items touch the same end, the later
                                    // item in the route decides.
                                    for (int i = 0; i < sp.ItemsCount; i++)
                                    {
                                        int result = int.Parse(sp[i].Name);
                                        if (result != appSeg && result != depSeg)
                                        {
                                            DataRow fwRow = null;
                                            if (dictFWSegs.ContainsKey(result))
                                            {
                                                fwRow = dictFWSegs[result];
                                            }
                                            else
                                            {
                                                // Fetches UID, endpoints and mileposts for a segment
                                                // not yet cached; the unboxing below needs UID as
                                                // int and BMP and EMP as decimal.
                                                fwRow = DALUtils.Inline.GetDataRow(connectionInfo, "SELECT shp.UID, fw.BPT, fw.EPT, fw.BMP, fw.EMP FROM dbo.FW_FWSegMst fw INNER JOIN RSUser.TTK_FWSeg_FEA shp ON fw.ID=shp.ID WHERE fw.ID=@ID",
                                                    "@ID", result);
                                                dictFWSegs.Add(result, fwRow);
                                            }
                                            string fwSegBPT = fwRow["BPT"].ToString();
                                            string fwSegEPT = fwRow["EPT"].ToString();
                                            // An intermediate segment touching the approach's BPT
                                            // means Descending, and touching its EPT means
                                            // Ascending, matching the adjacency test.
                                            if (fwSegBPT == appSegBPT || fwSegEPT == appSegBPT)
                                            {
                                                appDOT = DirectionOfTravel.Descending;
                                            }
                                            else if (fwSegBPT == appSegEPT || fwSegEPT == appSegEPT)
                                            {
                                                appDOT = DirectionOfTravel.Ascending;
                                            }

                                            if (fwSegBPT == depSegBPT || fwSegEPT == depSegBPT)
                                            {
                                                depDOT = DirectionOfTravel.Ascending;
                                            }
                                            else if (fwSegBPT == depSegEPT || fwSegEPT == depSegEPT)
                                            {
                                                depDOT = DirectionOfTravel.Descending;
                                            }

                                            ids.Add((int)fwRow["UID"]);
                                            grailLength += (decimal)fwRow["EMP"] - (decimal)fwRow["BMP"];
                                        }
                                    }

                                    roadVector.RevertAll();
                                }

                                // Clip the App and Dep segments to the End Mileposts of the guardrail.
                                double Bmp, Emp;
                                Bmp = double.Parse(shAppFW.GetField("Bmp").ToString());
                                Emp = double.Parse(shAppFW.GetField("Emp").ToString());

                                // Because the calls to shAppFW.SetBackDistance and shDepFW.SetBackDistance
                                // can truncate based on the length of the shapes, we need to fudge the
                                // inputs so we get enough included in our shape so that we don't erroneously
                                // type HasEndBrokenGuardrail

                                if (appDOT == DirectionOfTravel.Ascending && AppEndMP == Emp)
                                {
                                    AppEndMP -= 0.001;
                                }

                                if (appDOT == DirectionOfTravel.Descending && AppEndMP == Bmp)
                                {
                                    AppEndMP += 0.001;
                                }

                                // The possibly nudged value is stored in the row and later written
                                // to RefEndMP.
                                row["AppEndMP"] = AppEndMP;

                                double dist = SharedUtils.PercentOfSegment(Bmp, Emp, AppEndMP) * shAppFW.Length();

                                // Ascending keeps the arc from AppEndMP to its end and adds Emp
                                // minus AppEndMP; Descending and Unknown both keep the start up to
                                // AppEndMP and add AppEndMP minus Bmp.
                                if (appDOT == DirectionOfTravel.Ascending)
                                {
                                    shAppFW = shAppFW.GetSegment(dist, 1e100);
                                    grailLength += (decimal)(Emp - AppEndMP);
                                }
                                else
                                {
                                    shAppFW = shAppFW.GetSegment(0, dist);
                                    grailLength += (decimal)(AppEndMP - Bmp);
                                }

                                Bmp = double.Parse(shDepFW.GetField("Bmp").ToString());
                                Emp = double.Parse(shDepFW.GetField("Emp").ToString());

                                // Departure nudges mirror the approach ones: Ascending moves a
                                // DepEndMP equal to Bmp up by 0.001, and Descending moves one
                                // equal to Emp down.
                                if (depDOT == DirectionOfTravel.Ascending && DepEndMP == Bmp)
                                {
                                    DepEndMP += 0.001;
                                }

                                if (depDOT == DirectionOfTravel.Descending && DepEndMP == Emp)
                                {
                                    DepEndMP -= 0.001;
                                }

                                // The possibly nudged value is later written to DepEndMP.
                                row["DepEndMP"] = DepEndMP;

                                dist = SharedUtils.PercentOfSegment(Bmp, Emp, DepEndMP) * shDepFW.Length();

                                // Descending keeps the departure arc from DepEndMP to its end;
                                // Ascending and Unknown both keep the start up to DepEndMP. The
                                // matching milepost span is added to the length.
                                if (depDOT == DirectionOfTravel.Descending)
                                {
                                    shDepFW = shDepFW.GetSegment(dist, 1e100);
                                    grailLength += (decimal)(Emp - DepEndMP);
                                }
                                else
                                {
                                    shDepFW = shDepFW.GetSegment(0, dist);
                                    grailLength += (decimal)(DepEndMP - Bmp);
                                }

                                // Arcs are listed as approach piece, then intermediate segments in
                                // route order, then departure piece; adjacent pairs have no
                                // intermediates.
                                List<TGIS_ShapeArc> shapeArcs = new List<TGIS_ShapeArc>();
                                if (loop)
                                {
                                    shapeArcs.Add(shAppFW);
                                    shapeArcs.Add(shDepFW);
                                }
                                else
                                {
                                    shapeArcs.Add(shAppFW);

                                    foreach (int shapeID in ids)
                                    {
                                        shapeArcs.Add(roadVector.GetShape(shapeID).CreateCopy() as TGIS_ShapeArc);
                                    }

                                    shapeArcs.Add(shDepFW);
                                }

                                TGIS_ShapeArc newShape = VELVATEC.Tatuk.TatukUtils.UnionArcs(shapeArcs);

                                TGIS_ShapeArc leftSide = null;
                                TGIS_ShapeArc rightSide = null;
                                TGIS_ShapeArc chosenSide = null;

                                // Create the two offset lines
                                VELVATEC.Tatuk.TatukUtils.CreateOffsetLines(new[] { newShape }, out leftSide, out rightSide);

                                // Which grail side (1=RH, 0=LH)?
                                if ((byte)row["GrailLine"] == 1)
                                {
                                    chosenSide = (TGIS_ShapeArc)leftSide.CreateCopy();
                                }
                                else
                                {
                                    chosenSide = (TGIS_ShapeArc)rightSide.CreateCopy();
                                }

                                //Write to shapefile attributes table

                                TGIS_Shape shape = grailVector.AddShape(chosenSide);
                                shape.SetField("ID", iID);
                                // Example: an approach from 0 to 1, Ascending with AppEndMP 0.6,
                                // adds 0.4; an intermediate from 2.0 to 3.5 adds 1.5; a departure
                                // starting at 5.0, Ascending with DepEndMP 5.3, adds 0.3, giving
                                // 2.2.
                                row["CalcLength"] = grailLength;

                                count++;
                                int tempPctDone = (count * 100) / totalRows;
                                if (tempPctDone != pctDone)
                                {
                                    pctDone = tempPctDone;
                                    OnShapeCreatorStatusUpdated(pctDone);
                                }

                                // Same periodic save as in the single-segment pass.
                                if (count % 10000 == 0)
                                    grailVector.SaveData();
                            }

                            OnShapeCreatorStatusUpdated(-1);
                            OnShapeCreatorStatusUpdated("saving multi-segment shapes");
                            grailVector.SaveAll();

                        }
                    }
                }

                // Update the database with the new grail lengths
                using (SqlDataAdapter adapter = new SqlDataAdapter())
                {
                    using (SqlConnection conn = new SqlConnection(((SqlServerConnectionInfo)connectionInfo).ADONETConnectionString))
                    {
                        conn.Open();
                        SqlTransaction transaction = conn.BeginTransaction();

                        adapter.UpdateCommand = (SqlCommand)transaction.CreateCommand();
                        // Besides the length, this writes back the possibly nudged end mileposts,
                        // so each nudge persists in dbo.GRAIL. Skipped guardrails are unmodified
                        // rows and get no update.
                        adapter.UpdateCommand.CommandText = "UPDATE dbo.GRAIL SET CalcLength=@CalcLength, RefEndMP=@AppEndMP, DepEndMP=@DepEndMP WHERE ID=@ID";
                        adapter.UpdateCommand.Parameters.Add("@CalcLength", SqlDbType.Decimal).SourceColumn = "CalcLength";
                        adapter.UpdateCommand.Parameters.Add("@AppEndMP", SqlDbType.Decimal).SourceColumn = "AppEndMP";
                        adapter.UpdateCommand.Parameters.Add("@DepEndMP", SqlDbType.Decimal).SourceColumn = "DepEndMP";
                        adapter.UpdateCommand.Parameters.Add("@ID", DbType.Int32).SourceColumn = "ID";

                        adapter.Update(dtGrails);

                        transaction.Commit();
                        conn.Close();
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Builds map shapes for features located by a segment UID and an MP value, placing each along the
 * matching framework segment arc of a TatukGIS layer. CreateShapes picks a query, a sideways
 * offset and a shape type from RoadsoftLayerType. It then either drops and recreates the whole
 * target layer, or deletes the shapes of the given IDs in one transaction. Next it reads every
 * feature that still lacks a shape, walks the framework segment layer, computes positions from
 * each segment's Bmp and Emp fields, and writes new shapes, raising the status event whenever
 * whole-percent progress changes. The other overloads only turn their ID input into the DataTable
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using TatukGIS.NDK;

using VELVATEC.Common.DB;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.AzureStorage;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Entity.View;
using DALRINOR.Roadsoft.Shared.FWChangeRequest;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Holds one layer type, set at construction, that selects the feature query and geometry
    /// CreateShapes uses; derived classes can replace CreateShapes entirely, and the overloads
    /// below then reach the override.
    /// </summary>
    public class ShapeCreatorFromLinearRef
    {
        public RoadsoftLayerType RoadsoftLayerType { get; internal set; }

        public ShapeCreatorFromLinearRef(RoadsoftLayerType roadsoftLayerType)
        {
            RoadsoftLayerType = roadsoftLayerType;
        }
    
        #region Status Event Handling
        /// <summary>
        /// Receives percentage progress from CreateShapes; the string overload below sends
        /// free-text status through the same event.
        /// </summary>
        public event ShapeCreatorStatusUpdatedEventHandler ShapeCreatorStatusUpdated;

        protected virtual void OnShapeCreatorStatusUpdated(Int32 pctDone)
        {   // If there are any event recievers, raise the event.
            if(ShapeCreatorStatusUpdated != null)
            {
                ShapeCreatorStatusUpdated(this, new ShapeCreatorEventArgs(pctDone));
            }
        }

        protected virtual void OnShapeCreatorStatusUpdated(String status)
        {   // If there are any event recievers, raise the event.
            if(ShapeCreatorStatusUpdated != null)
            {
                ShapeCreatorStatusUpdated(this, new ShapeCreatorEventArgs(status));
            }
        }
        #endregion
        /// <summary>
        /// Throws NotImplementedException for layer types without a branch, before any database
        /// work. A null or empty idsToBuild rebuilds the target layer from scratch. Otherwise
        /// idsToBuild needs distinct int IDs in its first column, since they are bulk copied by
        /// position into a temp table keyed on ID.
        /// </summary>
        public virtual void CreateShapes(SqlDBConnectionInfo connectionInfo, DataTable idsToBuild)
        {
            String layerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType); 

            // idQuery must return Label, UID, ID, MP and RSside ordered by UID then MP; delta is
            // the sideways offset for the side points, and BuildType is the shape type created.
            String idQuery = string.Empty;
            double delta = 0;
            int done = 0;
            int pctDone = -1;
            TGIS_ShapeType BuildType = TGIS_ShapeType.Point;
            if (RoadsoftLayerType == RoadsoftLayerType.Culvert)
            {
                // Each query keeps only features with no row in the layer's _FEA table, so after a
                // partial delete the deleted IDs are rebuilt along with any other unbuilt
                // features. Culverts have no side, so RSside is fixed at 0 and they land on the
                // centre point.
                idQuery = @"SELECT z.Abbreviation as Label, shp.UID, s.ID, s.MP, 0 as RSside
                        FROM dbo.CULVERT s
	                        INNER JOIN dbo.zlkCULV_Type z ON s.Type=z.Code
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID = shp.ID
                           LEFT JOIN RSUser.TTK_Culvert_FEA ptshp ON s.ID=ptshp.ID 
                        WHERE ptshp.ID IS NULL
                        ORDER BY shp.UID, s.MP";
            }
            else if (RoadsoftLayerType == RoadsoftLayerType.Driveway)
            {
                delta = 25; //default value in ComponentArt way
                // Driveways become two-point arcs: the centre point, then the point on the side
                // given by RSside.
                BuildType = TGIS_ShapeType.Arc;
                idQuery = @"SELECT d.sDesc AS Label, shp.UID, d.ID, d.MP, d.RSside
                        FROM dbo.DRIVEWAY d
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp ON d.FWSegID = shp.ID
                           LEFT JOIN RSUser.TTK_Driveway_FEA tShp ON d.ID = tShp.ID
                        WHERE tShp.ID IS NULL
                        ORDER BY shp.UID, d.MP";
            }
            else if (RoadsoftLayerType == RoadsoftLayerType.PointPavementMarking)
            {
                idQuery = @"SELECT z.Abbreviation as Label, shp.UID, s.ID, s.MP, 0 as RSside
                        FROM dbo.PMARK_Point s
	                        INNER JOIN dbo.zlkPMARK_PointType z ON s.MarkType=z.Code
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID = shp.ID
                           LEFT JOIN RSUser.TTK_PMarkP_FEA ptshp ON s.ID=ptshp.ID 
                        WHERE ptshp.ID Is Null
                        ORDER BY shp.UID, s.MP";
            }
            else if (RoadsoftLayerType == RoadsoftLayerType.Sign)
            {
                // Signs are placed 5 units off the segment. The temp table #codes joins each
                // support's MMUTCD values into one label: FOR XML PATH('') concatenates ',A' and
                // ',B' into ',A,B', and STUFF drops the first character to give 'A,B'. Supports
                // with no signs get a NULL label through the LEFT JOIN.
                delta = 5;
                idQuery = @"CREATE TABLE #codes (ID INTEGER NOT NULL PRIMARY KEY, MUTCD varchar(max));
                   INSERT INTO #codes
                   SELECT DISTINCT s.SupportID, stuff((SELECT CAST(',' + MMUTCD AS VARCHAR(MAX)) 
                                                       FROM dbo.SIGN 
                                                       WHERE (SIGN.SupportID = s.SupportID) FOR XML PATH ('')), 1,1,'') as signsMUTCD 
                   FROM dbo.Sign s;

                   SELECT #codes.MUTCD as Label, shp.UID, s.ID, s.MP, s.RSside 
                   FROM dbo.SIGN_Support s 
                     INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID=shp.ID 
                     LEFT JOIN #codes ON s.ID=#codes.ID
                     LEFT JOIN RSUser.TTK_Sign_FEA sShp ON s.ID=sShp.ID
                   WHERE sShp.ID IS NULL 
                   ORDER BY shp.UID, s.MP";
            }
            else if (RoadsoftLayerType == RoadsoftLayerType.TrafficCount)
            {
                idQuery = @"SELECT t.UserStationID AS Label, shp.UID, t.ID, t.MP, 0 as RSside
                        FROM dbo.TCOUNT_Station t
                           INNER JOIN RSUser.TTK_FWSeg_FEA shp ON t.FWSegID = shp.ID
                           LEFT JOIN RSUser.TTK_TrafficCount_FEA tShp ON t.ID = tShp.ID
                        WHERE tShp.ID IS NULL
                        ORDER BY shp.UID, t.MP";
            }
            else
            {
                throw new NotImplementedException("You need to code it.");
            }
         
            // The framework segment layer supplies both the extent for a recreated target layer
            // and the arcs the new shapes are placed along, so it stays open until all shapes are
            // saved.
            using (SqlMapLayer sqlLayer = SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
            {
                sqlLayer.OpenLayer();
                //If the ID list is null or blank, delete all and redo everything
                //This happens when an FW arc changes to multi
                if (idsToBuild == null || idsToBuild.Rows.Count == 0)
                {
                    List<TGIS_FieldInfo> fields = new List<TGIS_FieldInfo>();
                    List<String> indexes = new List<String>();
                    Extent ext = Extent.Empty;

                    // Field definitions come from MAP_ListShapeFields for this layer type; each
                    // row gives name, type code, width, decimals and whether the field is indexed.
                    using (DataTable schema = DALUtils.Procs.GetDataTable(connectionInfo, "MAP_ListShapeFields",
                                          "@LayerType", (Int16)RoadsoftLayerType))
                    {
                        foreach (DataRow r in schema.Rows)
                        {
                            TGIS_FieldInfo fld = new TGIS_FieldInfo();
                            fld.Name = r["Name"].ToSafeString();
                            fld.FieldType = ((TGIS_FieldType)((Byte)r["FieldType"]));
                            fld.Width = (Int32)r["Width"];
                            fld.Decimal = (Int32)r["Decimal"];
                            fields.Add(fld);
                            if ((Boolean)r["Indexed"])
                            {
                                indexes.Add(fld.Name);
                            }
                        }
                    }

                    // The old shape tables are dropped before CreateDBLayer recreates them with
                    // these fields, indexes and the framework segment extent, so the later query
                    // finds every feature of this type unbuilt.
                    DALUtils.Procs.ExecuteNonQuery(connectionInfo, "FW_DeleteShapeTables", "@ShapeTableName", layerName);
                    SqlMapLayer.CreateDBLayer(connectionInfo, layerName, BuildType,
                        sqlLayer.TGISLayer.Extent, fields, indexes);
                }
                else
                {
                    // The temp table, bulk copy and both deletes share one connection and
                    // transaction because #IDs exists only in the session that created it.
                    using (SqlConnection conn = new SqlConnection(((SqlServerConnectionInfo)connectionInfo).ADONETConnectionString))
                    {
                        conn.Open();
                        using (SqlTransaction trans = conn.BeginTransaction())
                        {
                            String command = @"CREATE TABLE #IDs (ID INT NOT NULL PRIMARY KEY)";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            // The copy enlists in the transaction, so an exception before Commit
                            // leaves the deletes uncommitted and they are rolled back when the
                            // transaction is disposed.
                            SqlBulkCopy bcp = new SqlBulkCopy(trans.Connection, SqlBulkCopyOptions.TableLock, trans)
                            {
                                BatchSize = 500,
                                DestinationTableName = "#IDs"
                            };
                            bcp.WriteToServer(idsToBuild);
                            // GEO rows are deleted first because their UIDs are found through the
                            // _FEA rows; removing the _FEA rows first would leave these GEO rows
                            // unreachable by this join.
                            command = @"DELETE geo FROM RSUser." + layerName + @"_GEO geo INNER JOIN RSUser." + layerName + @"_FEA shp ON geo.UID=shp.UID
                                 INNER JOIN #IDs f ON shp.ID=f.ID ";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            command = @"DELETE shp FROM RSUser." + layerName + @"_FEA shp INNER JOIN #IDs f ON shp.ID=f.ID ";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            trans.Commit();
                        }
                        conn.Close();                        
                    }
                }

                // Loaded after any drop or delete so it opens the current tables.
                using (SqlMapLayer sqlLayerTarget = SqlMapLayer.Load(connectionInfo, layerName))
                {
                    using (DataTable tblLocation = DALUtils.Inline.GetDataTable(connectionInfo, idQuery, null))
                    {
                        // With nothing to build, the method returns without SaveAll; the rebuild
                        // or deletes above have already run.
                        if (tblLocation.Rows.Count == 0)
                        { return; }

                        //Get the length of the collection
                        int rowsInTable = tblLocation.Rows.Count;

                        double prevMP = -1;
                        double bmp = 0;
                        double emp = 0;
                        TGIS_Point pt = default(TGIS_Point);
                        TGIS_Point ptLeft = default(TGIS_Point);
                        TGIS_Point ptRight = default(TGIS_Point);
                        TGIS_LayerVector fwLayer, shpLayer;
                        fwLayer = sqlLayer.TGISLayer as TGIS_LayerVector;
                        shpLayer = sqlLayerTarget.TGISLayer as TGIS_LayerVector;

                        // Distinct segment UIDs that have at least one feature to place; segments
                        // outside this list are skipped.
                        List<int> uidcollection = tblLocation.AsEnumerable()
                            .Select(r => r.Field<int>("UID")).Distinct().ToList();

                        // Walks the whole framework segment layer rather than fetching by UID, so
                        // rows whose UID has no shape in that layer are not built.
                        foreach (var shp in fwLayer.Loop())
                        {
                            if (uidcollection.Contains(shp.Uid))
                            {
                                // The percent formula below treats Bmp and Emp as the MP range the
                                // segment arc covers; both are parsed from their string form.
                                bmp = Double.Parse(shp.GetField("Bmp").ToString());
                                emp = Double.Parse(shp.GetField("Emp").ToString());
                                DataRow[] collection = tblLocation.Select("UID=" + shp.Uid);
                                // Without the reset, a feature whose MP equals the last MP of the
                                // previous segment would reuse points computed on that other
                                // segment.
                                prevMP = -1; //Essential that this is reset

                                foreach (DataRow row in collection)
                                {
                                    Int32 id = (Int32)row["ID"];
                                    String label = row["Label"].ToSafeString();
                                    double mp = double.Parse(row["MP"].ToString());
                                    Int16 rightSide = Int16.Parse(row["RSside"].ToString());
                                    // Rows repeating the previous MP reuse the three points
                                    // already computed for it.
                                    if (mp != prevMP)
                                    {
                                        prevMP = mp;
                                        // Example: bmp 2.0, emp 3.0 and mp 2.25 give 0.25, so the
                                        // points lie a quarter of the arc's Length() from its
                                        // start; mp 3.1 gives 1.1, which is clamped to 1 so the
                                        // point is placed at the end. Values below 0 are not
                                        // clamped.
                                        double percent = ((mp - bmp) / (emp - bmp));
                                        if (percent > 1)
                                        {
                                            percent = 1;
                                        }
                                        // The same distance is used with offsets 0, -delta and
                                        // +delta; for culverts, pavement marks and traffic counts
                                        // delta is 0, so all three points coincide.
                                        pt = (shp as TGIS_ShapeArc).GetPointOnLine(percent * shp.Length(), 0);
                                        ptLeft = (shp as TGIS_ShapeArc).GetPointOnLine(percent * shp.Length(), -delta);
                                        ptRight = (shp as TGIS_ShapeArc).GetPointOnLine(percent * shp.Length(), delta);
                                    }
                                    
                                    TGIS_Shape newShape = shpLayer.CreateShape(BuildType);
                                    newShape.Lock(TGIS_Lock.Extent);
                                    newShape.AddPart();

                                    // Arcs start at the centre point, while point shapes get only
                                    // the side point below.
                                    if (BuildType == TGIS_ShapeType.Arc)
                                    {//Driveways
                                        newShape.AddPoint(pt);
                                    }

                                    // RSside -1 takes the left offset, 0 the centre and 1 the
                                    // right; any other value adds no point in this switch.
                                    switch (rightSide)
                                    {
                                        case -1:
                                            newShape.AddPoint(ptLeft);
                                            break;
                                        case 0:
                                            newShape.AddPoint(pt);
                                            break;
                                        case 1:
                                            newShape.AddPoint(ptRight);
                                            break;
                                    }

                                    newShape.Unlock();
                                    newShape.SetField("ID", id);
                                    // Label is written only if the target layer defines that
                                    // field.
                                    if (shpLayer.FindField("Label") >= 0)
                                    {   
                                        newShape.SetField("Label", label);
                                    }

                                    // done counts rows across all segments, so progress is
                                    // relative to the whole table. With 200 rows, the third gives
                                    // (3/200)*100 = 1.5, truncated to 1, and an event fires only
                                    // when that integer changes. The first row always fires, since
                                    // pctDone starts at -1.
                                    done++;
                                    int pct = (int)(((double)done / (double)rowsInTable) * 100);
                                    if (pct != pctDone)
                                    {
                                        pctDone = pct;
                                        OnShapeCreatorStatusUpdated(pctDone);
                                    }
                                }
                            }
                        }

                        // All created shapes are saved in one call after the loop.
                        shpLayer.SaveAll();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole layer for this type.
        /// </summary>
        public void CreateShapes(SqlDBConnectionInfo connectionInfo)
        {
            CreateShapes(connectionInfo, (DataTable)null);
        }
        
        /// <summary>
        /// Null or empty input also means a full rebuild; otherwise the IDs go into a one-column
        /// DataTable that maps by position onto #IDs. Duplicate IDs break that table's primary key
        /// and make the bulk copy fail.
        /// </summary>
        public void CreateShapes(SqlDBConnectionInfo connectionInfo, IEnumerable<int> idsToBuild)
        {
            if (idsToBuild == null || idsToBuild.Count() == 0)
            {
                CreateShapes(connectionInfo, (DataTable)null);
                return;
            }
            DataTable idTable = new DataTable();
            idTable.Columns.Add(new DataColumn("ID", typeof(int)));
            foreach (int id in idsToBuild)
            {
                DataRow row = idTable.NewRow();
                row["ID"] = id;
                idTable.Rows.Add(row);
            }
            CreateShapes(connectionInfo, idTable);
        }

    }
}

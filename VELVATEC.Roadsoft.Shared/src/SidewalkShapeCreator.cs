/*
 * Builds sidewalk line shapes by cutting the BMP-to-EMP stretch out of each framework segment arc
 * and offsetting it to one side. CreateShapes replaces the inherited method. Like the base class,
 * it either rebuilds the whole sidewalk layer as arcs or deletes the shapes of the given IDs in
 * one transaction, but it uses fixed sidewalk table names. It then reads every sidewalk without a
 * shape, ordered by UID and BMP, and fetches each framework segment once per run of equal UIDs.
 * For each row it adds an offset copy of the cut piece with its ID and a Left or Right label,
 * raising the inherited progress event whenever the whole percentage changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using TatukGIS.NDK;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Common.DB;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using Convert = System.Convert;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Fixes the layer type to Sidewalk; the inherited overloads taking no IDs or an IEnumerable of
    /// IDs call the override below.
    /// </summary>
    public class SidewalkShapeCreator : ShapeCreatorFromLinearRef
    {
        public SidewalkShapeCreator() : 
            base(RoadsoftLayerType.Sidewalk) { }

        /// <summary>
        /// Null or empty idsToBuild drops and recreates the sidewalk tables; otherwise its first
        /// column must hold distinct int IDs for the bulk copy into #IDs. Unlike the base method,
        /// there is no early return when nothing needs building.
        /// </summary>
        public override void CreateShapes(SqlDBConnectionInfo connectionInfo, DataTable idsToBuild)
        {
            String layerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType);

            using (SqlMapLayer sqlLayer =
                SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
            {
                sqlLayer.OpenLayer();

                //If the ID list is null or blank, delete all and redo everything
                //This happens when an FW arc changes to multi
                if (idsToBuild == null || idsToBuild.Rows.Count == 0)
                {
                    #region WRITE A LAYER   
                    List<TGIS_FieldInfo> fields = new List<TGIS_FieldInfo>();
                    List<String> indexes = new List<String>();
                    Extent ext = Extent.Empty;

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

                    // The old tables are dropped before CreateDBLayer recreates them as an Arc
                    // layer with the framework segment layer's extent.
                    DALUtils.Procs.ExecuteNonQuery(connectionInfo, "FW_DeleteShapeTables", "@ShapeTableName", layerName);
                    SqlMapLayer.CreateDBLayer(connectionInfo, layerName, TGIS_ShapeType.Arc,
                        sqlLayer.TGISLayer.Extent, fields, indexes);
                    #endregion
                }
                else
                {
                    #region UPDATE
                    // #IDs lives only in this connection's session, so the copy and both deletes
                    // run on it inside one transaction.
                    using (SqlConnection conn = new SqlConnection(((SqlServerConnectionInfo)connectionInfo).ADONETConnectionString))
                    {
                        conn.Open();
                        using (SqlTransaction trans = conn.BeginTransaction())
                        {
                            String command = @"CREATE TABLE #IDs (ID INT NOT NULL PRIMARY KEY)";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            new SqlBulkCopy(trans.Connection, SqlBulkCopyOptions.TableLock, trans)
                            {
                                BatchSize = 500,
                                DestinationTableName = "#IDs"
                            }.WriteToServer(idsToBuild);
                            // GEO rows go first because they are found through the _FEA rows that
                            // the next statement removes.
                            command = @"DELETE geo FROM RSUser.TTK_Sidewalk_GEO geo INNER JOIN RSUser.TTK_Sidewalk_FEA shp ON geo.UID=shp.UID
                                 INNER JOIN #IDs f ON shp.ID=f.ID ";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            command = @"DELETE shp FROM RSUser.TTK_Sidewalk_FEA shp 
                                 INNER JOIN #IDs f ON shp.ID=f.ID ";
                            DALUtils.Inline.ExecuteNonQuery(trans, command);
                            trans.Commit();
                        }
                        conn.Close();
                    }
                    #endregion
                }

                #region DOWORK
                double done = 0;
                int pctDone = -1;

                using (SqlMapLayer sqlLayerTarget = SqlMapLayer.Load(connectionInfo, layerName))
                {
                    TGIS_LayerVector fwLayer = (TGIS_LayerVector)sqlLayer;
                    TGIS_LayerVector shpLayer = (TGIS_LayerVector)sqlLayerTarget;

                    // Only sidewalks without a _FEA row are selected, so after a partial delete
                    // the deleted IDs are rebuilt along with any other unbuilt sidewalks; ordering
                    // by UID keeps each segment's rows together.
                    String command =
                        @"SELECT shp.UID, s.ID, s.BMP, s.EMP, s.Side 
                          FROM dbo.Sidewalk s
                              INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID = shp.ID
                              LEFT JOIN RSUser.TTK_Sidewalk_FEA sshp ON s.ID = sshp.ID
                          WHERE sshp.ID Is Null
                          ORDER BY shp.UID, s.BMP";

                    //Make it so nothing is loaded previously, thus only needs to find UID of one at a time from file
                    using (DataTable tblLocation = DALUtils.Inline.GetDataTable(connectionInfo, command, 3600, null))
                    {
                        int prevUID = -1;
                        TGIS_ShapeArc line = null;
                        int rowsInTable = tblLocation.Rows.Count;

                        foreach (DataRow row in tblLocation.Rows)
                        {
                            Int32 uid = (Int32)row["UID"];
                            // The segment arc is fetched only when the UID changes; because rows
                            // are ordered by UID, each segment is read once.
                            if (prevUID != uid)
                            {
                                prevUID = (Int32)row["UID"];
                                line = fwLayer.GetShape(prevUID) as TGIS_ShapeArc;
                            }
                            Int32 fwId = Convert.ToInt32(line.GetField("ID"));
                            // bmpF and empF bound the segment's range, while bmp and emp below
                            // bound the sidewalk within it.
                            double bmpF = Double.Parse(line.GetField("Bmp").ToString());
                            double empF = Double.Parse(line.GetField("Emp").ToString());

                            Int32 id = (Int32)row["ID"];
                            double bmp = double.Parse(row["BMP"].ToString());
                            double emp = double.Parse(row["EMP"].ToString());
                            Int16 side = Int16.Parse(row["Side"].ToString());
                            // Side -1 is labelled Left and every other value Right, while the
                            // geometry choice below sends sides 0 and below to argh2 and positive
                            // sides to argh1.
                            String newLabel = (side == -1 ? "Left" : "Right");

                            #region WORK

                            // startPct places the sidewalk's start along the segment and is turned
                            // into a distance by the arc length; GetSegment from there to 1e100,
                            // beyond any arc length, keeps everything from that start to the arc's
                            // end.
                            double startPct = SharedUtils.PercentOfSegment(bmpF, empF, bmp);
                            double dist = startPct * line.Length();

                            TGIS_ShapeArc temp = line.GetSegment(dist, 1e100);
                            // The end fraction is taken over the range bmp to empF rather than
                            // bmpF to empF, because temp begins at the sidewalk start and covers
                            // only that remaining range; cutting temp from 0 to x leaves just the
                            // sidewalk piece.
                            double x = SharedUtils.PercentOfSegment(bmp, empF, emp) * temp.Length();
                            TGIS_ShapeArc temp2 = temp.GetSegment(0, x);

                            TGIS_ShapeArc argh1 = null;
                            TGIS_ShapeArc argh2 = null;
                            TGIS_ShapeArc final = null;

                            // Produces two lines offset by 5 from the piece, and one of them is
                            // copied according to side.
                            TatukUtils.CreateOffsetLines(new[] { temp2 }, 5, out argh1, out argh2);

                            if (side <= 0)
                            {
                                final = (argh2.CreateCopy() as TGIS_ShapeArc);
                            }
                            else
                            {
                                final = (argh1.CreateCopy() as TGIS_ShapeArc);
                            }
                            TGIS_Shape newShape = shpLayer.AddShape(final);

                            // Label is written only if the layer defines that field.
                            newShape.SetField("ID", id);
                            if (shpLayer.FindField("Label") >= 0)
                            {   
                                newShape.SetField("Label", newLabel);
                            }

                            // Progress fires only when the truncated percentage changes: the first
                            // row always fires, since pctDone starts at -1, and 3 of 400 rows
                            // gives 0.75, truncated to 0, so no new event is raised.
                            done++;
                            int pct = (int)(((double)done / (double)rowsInTable) * 100);
                            if (pct != pctDone)
                            {
                                pctDone = pct;
                                OnShapeCreatorStatusUpdated(pctDone);
                            }

                            #endregion
                        }

                        // All added shapes are saved once after the loop, even when no rows were
                        // read.
                        shpLayer.SaveAll();
                    }
                }
                #endregion
            }            
        }
    }
}

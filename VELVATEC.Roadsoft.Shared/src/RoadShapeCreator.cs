/*
 * Rebuilds road shapes in a SQL-backed layer by clipping framework segment arcs to each road
 * segment's milepoint range. With no IDs given, the layer's field list is read from the database
 * and the shape tables are dropped and recreated. With IDs given, only the route shapes tied to
 * those framework segments are deleted, inside one transaction. A stored procedure then copies the
 * shapes, and a split list is loaded. Every road segment whose framework segment has no route
 * shape gets a new arc, and progress is raised as a percentage. Labels are then filled from each
 * segment's default alias.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using Convert = System.Convert;


namespace VELVATEC.Roadsoft.Shared

{
	/// <summary>
	/// Each constructor fills only one property, so a percent event has a null Status and a status
	/// event has PctDone 0.
	/// </summary>
	public class ShapeCreatorEventArgs : EventArgs
	{
		public ShapeCreatorEventArgs(int pctDone)
		{
			this.PctDone = pctDone;
		}

		public ShapeCreatorEventArgs(string status)
		{
			this.Status = status;
		}

		public int PctDone {get;set;}

		public string Status {get;set;}
	}

	public class RoadShapeCreator
	{
		public event ShapeCreatorStatusUpdatedEventHandler ShapeCreatorStatusUpdated;

		private void OnShapeCreatorStatusUpdated(int pctDone)
		{
			var eh = this.ShapeCreatorStatusUpdated;
			if (eh != null)
				eh(this, new ShapeCreatorEventArgs(pctDone));
		}

		private void OnShapeCreatorStatusUpdated(string status)
		{
			var eh = this.ShapeCreatorStatusUpdated;
			if (eh != null)
				eh(this, new ShapeCreatorEventArgs(status));
		}

		private void CreateRoadShapes(SqlDBConnectionInfo connectionInfo, DataTable fwSegIDsToBuild)
		{
			string shpLayerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Road);
			using (SqlMapLayer frameworkBaseLayer = SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)))
			{
				frameworkBaseLayer.OpenLayer();

				string fwSegIDsXmlString = null;

				// In full-rebuild mode fwSegIDsXmlString stays null and is passed as @FWSegs to
				// both stored procedures below.
				if (fwSegIDsToBuild == null || fwSegIDsToBuild.Rows.Count == 0)
				{
					#region Creating All Roads Shapes
					List<TGIS_FieldInfo> flds = new List<TGIS_FieldInfo>();
					List<string> indexedFlds = new List<string>();

					using (DataTable attrInfo = DALUtils.Procs.GetDataTable(connectionInfo, "MAP_ListShapeFields", "@LayerType", (short) RoadsoftLayerType.Road))
					{
						foreach (DataRow row in attrInfo.Rows)
						{
							TGIS_FieldInfo fieldInfo = new TGIS_FieldInfo();
							fieldInfo.Name = row["Name"].ToSafeString();
							// These are unboxing casts, so the FieldType, Width, Decimal and
							// Indexed columns must come back as exactly byte, int, int and bool or
							// an InvalidCastException is thrown.
							fieldInfo.FieldType = (TGIS_FieldType) (byte) row["FieldType"];
							fieldInfo.Width = (int) row["Width"];
							fieldInfo.Decimal = (int) row["Decimal"];
							flds.Add(fieldInfo);
							if ((bool) row["Indexed"])
								indexedFlds.Add(fieldInfo.Name);
						}
					}

					// The old tables are removed first so that CreateDBLayer can recreate the
					// layer, using the framework layer's extent.
					DALUtils.Procs.ExecuteNonQuery(connectionInfo, "FW_DeleteShapeTables", "@ShapeTableName", shpLayerName);

					SqlMapLayer.CreateDBLayer(connectionInfo, shpLayerName, TGIS_ShapeType.Arc, frameworkBaseLayer.TGISLayer.Extent, flds, indexedFlds);
					#endregion
				}
				else
				{
					#region Creating Specific Route Shapes from FWSegIDs
					// #fwSegs is a temporary table and exists only on this connection, so the bulk
					// copy and both deletes must run on the same connection and transaction.
					using (SqlConnection cnxn = new SqlConnection(((SqlServerConnectionInfo) connectionInfo).ADONETConnectionString))
					{
						cnxn.Open();
						using (SqlTransaction trans = cnxn.BeginTransaction())
						{
							string sql = "CREATE TABLE #fwSegs (FWSegID INT NOT NULL PRIMARY KEY)";

							DALUtils.Inline.ExecuteNonQuery(trans, sql, null);

							// The DataTable must have an int FWSegID column, because it is what
							// fills the #fwSegs key; a duplicate ID would violate the primary key.
							new SqlBulkCopy(trans.Connection, SqlBulkCopyOptions.TableLock, trans)
							{
								BatchSize = 500,
								DestinationTableName = "#fwSegs",
							}.WriteToServer(fwSegIDsToBuild);

							// GEO rows are found through their FEA rows, so they must be deleted
							// before the FEA rows are; in the reverse order this join would no
							// longer match them.
							sql = "DELETE geo FROM RSUser.TTK_RptSeg_GEO geo INNER JOIN RSUser.TTK_RptSeg_FEA shp ON geo.UID=shp.UID INNER JOIN dbo.ROAD_Segment s ON shp.ID=s.ID INNER JOIN #fwSegs f ON s.FWSegID=f.FWSegID";
							DALUtils.Inline.ExecuteNonQuery(trans, sql, null);

							sql = "DELETE shp FROM RSUser.TTK_RptSeg_FEA shp INNER JOIN dbo.ROAD_Segment s ON shp.ID=s.ID INNER JOIN #fwSegs f ON s.FWSegID=f.FWSegID";
							DALUtils.Inline.ExecuteNonQuery(trans, sql, null);

							trans.Commit();
						}
						cnxn.Close();
					}

					fwSegIDsXmlString = SharedUtils.CreateXmlIDString(fwSegIDsToBuild.AsEnumerable().Select(r => (int) r["FWSegID"]), "FWSEGS", "fwseg");
					#endregion
				}

				// copy and split the shapes
				DALUtils.Procs.ExecuteNonQuery(connectionInfo, "dbo.ROAD_CopyUnsplitFWSegShapes", (int) new TimeSpan(1, 0, 0).TotalSeconds, "@FWSegs", fwSegIDsXmlString);

				// Below, only the presence of a framework segment ID is checked. Dictionary.Add
				// throws if column 0 repeats.
				Dictionary<int, int> fwsegSplits = new Dictionary<int, int>();
				using (DataTable dtSplits = DALUtils.Procs.GetDataTable(connectionInfo, "dbo.ROAD_GetSplitFWSegs", (int) new TimeSpan(1, 0, 0).TotalSeconds, "@FWSegs", fwSegIDsXmlString))
				{
					foreach (DataRow row in dtSplits.Rows)
					{
						fwsegSplits.Add((int) row[0], (int) row[1]);
					}
				}

				int count = 0;
				// Starting at -1 makes the first computed percent always differ, so it is
				// reported. After that, an event fires each time the whole-number percent changes.
				int tenPctIncCount = -1;
				// create the route shapes
				using (SqlMapLayer layer = SqlMapLayer.Load(connectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Road)))
				{
					TGIS_LayerVector fwsegLayer = (TGIS_LayerVector) frameworkBaseLayer;
					TGIS_LayerVector shpLayer = (TGIS_LayerVector) layer;

					// This selects each framework segment that has no route shape at all, paired
					// with every road segment that lies on it. After the deletes above, that
					// includes the segments being rebuilt.
					string sql = "SELECT DISTINCT fwsegShp.UID, seg.ID, seg.FWSegID, seg.Bmp, seg.Emp " +
								   "FROM RSUser.TTK_RptSeg_FEA AS rptsegShp " +
									 "RIGHT JOIN dbo.FW_FWSegMst AS fwseg ON rptsegShp.FWSegID = fwseg.ID " +
									 "INNER JOIN RSUser.TTK_FWSeg_FEA AS fwsegShp ON fwsegShp.ID = fwseg.ID " +
									 "INNER JOIN dbo.ROAD_Segment AS seg ON fwsegShp.ID = seg.FWSegID " +
								   "WHERE rptsegShp.UID IS NULL";

					using (DataTable dtShpsToCreate = DALUtils.Inline.GetDataTable(connectionInfo, sql, (int) new TimeSpan(1, 0, 0).TotalSeconds))
					{
						int lastUid = -1;
						TGIS_ShapeArc baseFwSeg = null;

						int shpCount = dtShpsToCreate.Rows.Count;

						foreach (DataRow row in dtShpsToCreate.Rows)
						{
							int uid = (int) row["UID"];
							// The loaded arc is reused while consecutive rows share a UID. The
							// query has no ORDER BY, so rows that are not adjacent just load the
							// shape again.
							if (lastUid != uid)
							{
								lastUid = (int) row["UID"];
								baseFwSeg = (TGIS_ShapeArc) fwsegLayer.GetShape(lastUid);
							}

							TGIS_Shape newShp = null;
							int fwSegID = Convert.ToInt32(baseFwSeg.GetField("ID"));
							if (!fwsegSplits.ContainsKey(fwSegID))
							{
								// for fwsegs which don't split, just copy the shape
								newShp = baseFwSeg.CreateCopy();
							}
							else
							{
								double bigBMP = Convert.ToDouble(baseFwSeg.GetField("BMP"));
								double bigEMP = Convert.ToDouble(baseFwSeg.GetField("EMP"));
								double littleBMP = Convert.ToDouble(row["BMP"]);
								double littleEMP = Convert.ToDouble(row["EMP"]);

								// When neither end matches, the arc is first cut at the little
								// EMP. The little BMP is then measured as a share of the range
								// from the big BMP to the little EMP on that shorter piece.
								if (bigBMP != littleBMP && bigEMP != littleEMP)
								{
									// we need to cut a hole in the middle of this segment
									double littleEMPPct = SharedUtils.PercentOfSegment(bigBMP, bigEMP, littleEMP);
									// At a fraction of 1.0 or more, the cut point is pulled back
									// by 1e-12 so it stays inside the arc's length; for example, a
									// fraction of 0.7 on a 1000-unit arc cuts at 700.
									double littleEMPLoc = (littleEMPPct < 1.0 ? baseFwSeg.Length() * littleEMPPct : baseFwSeg.Length() - 0.000000000001);
									TGIS_ShapeArc firstSegment = baseFwSeg.GetSegment(0, littleEMPLoc);

									double littleBMPPct = SharedUtils.PercentOfSegment(bigBMP, littleEMP, littleBMP);
									double littleBMPLoc = (firstSegment.Length() * (double) littleBMPPct);

									// The end is held just short of the piece's length, for the
									// same reason as above.
									double segEnd = (firstSegment.Length() - 0.000000000001);
									newShp = firstSegment.GetSegment(littleBMPLoc, segEnd);

								} // end we need to cut a hole in the middle of this segment
								else
								{
									// we need to cut off an end of this segment
									double littleBMPPct = SharedUtils.PercentOfSegment(bigBMP, bigEMP, littleBMP);
									double littleBMPLoc = (baseFwSeg.Length() * (double) littleBMPPct);

									double littleEMPPct = SharedUtils.PercentOfSegment(bigBMP, bigEMP, littleEMP);
									double littleEMPLoc = (littleEMPPct < 1.0 ? baseFwSeg.Length() * littleEMPPct : baseFwSeg.Length() - 0.000000000001);

									// One end is shared here, so a single cut from the BMP
									// location to the EMP location along the full arc is enough.
									newShp = baseFwSeg.GetSegment(littleBMPLoc, littleEMPLoc);
								} // end else
							} // end else

							// copy the shape to the layer
							TGIS_Shape shp = shpLayer.AddShape(newShp.CreateCopy());

							// add its attributes
							shp.SetField("ID", row["ID"]);
							shp.SetField("FWSegID", row["FWSegID"]);

							count++;
							// For example, with 250 shapes the third one gives 3/250*100 = 1.2,
							// which truncates to 1.
							int pct = (int) (((double) count / (double) shpCount) * 100D);
							if (pct != tenPctIncCount)
							{
								tenPctIncCount = pct;
								this.OnShapeCreatorStatusUpdated(tenPctIncCount);
							}
						} // end foreach (DataRow row in dtShpsToCreate.Rows)
						// The added shapes are written once, after the loop.
						shpLayer.SaveAll();
					} // end using (DataTable dtShpsToCreate ...)
					// -1 marks the end of the percent phase before status text is reported.
					this.OnShapeCreatorStatusUpdated(-1);
					this.OnShapeCreatorStatusUpdated("Updating default labels");

					// The Label column is added only if it is missing, so this step can be
					// repeated.
					sql = "IF NOT EXISTS (SELECT * FROM syscolumns WHERE id=OBJECT_ID('TTK_RptSeg_FEA') AND name='Label') " +
							"ALTER TABLE RSUser.TTK_RptSeg_FEA ADD Label VARCHAR(254)";
					DALUtils.Inline.ExecuteNonQuery(connectionInfo, sql);

					// Every shape whose road segment has an alias with IsDefault = 1 takes that
					// alias's FullName as its label.
					sql = "UPDATE shp " +
							"SET shp.Label = Alias.FullName " +
							"FROM RSUser.TTK_RptSeg_FEA shp " +
							  "INNER JOIN dbo.ROAD_Segment seg ON shp.ID=seg.ID " +
							  "INNER JOIN dbo.ROAD_Alias alias ON seg.ID=alias.SegmentID " +
							"WHERE Alias.IsDefault = 1;";
					DALUtils.Inline.ExecuteNonQuery(connectionInfo, sql);
				} // end using (SqlMapLayer layer ...)
			} // end using (SqlMapLayer frameworkBaseLayer ...)
		}

		public void CreateRoadShapes(SqlDBConnectionInfo connectionInfo)
		{
			this.CreateRoadShapes(connectionInfo, (DataTable) null);
		}

		public void CreateRoadShapes(SqlDBConnectionInfo connectionInfo, IEnumerable<int> fwSegIDsToBuild)
		{
			// A null or empty sequence rebuilds every road shape, not none of them.
			if (fwSegIDsToBuild == null || fwSegIDsToBuild.Count() == 0)
			{
				this.CreateRoadShapes(connectionInfo, (DataTable) null);
				return;
			}

			// The table's column name and type match what the bulk copy into #fwSegs and the XML
			// ID builder read.
			DataTable fwSegIDsDt = new DataTable();
			fwSegIDsDt.Columns.Add(new DataColumn("FWSegID", typeof(int)));

			foreach (int id in fwSegIDsToBuild)
			{
				DataRow newRow = fwSegIDsDt.NewRow();
				newRow["FWSegID"] = id;
				fwSegIDsDt.Rows.Add(newRow);
			}
			this.CreateRoadShapes(connectionInfo, fwSegIDsDt);
		}
	}
}

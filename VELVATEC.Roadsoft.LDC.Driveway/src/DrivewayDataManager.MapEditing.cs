using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// Adding, moving and deleting driveways on the map, as the culvert module does for culverts.
    /// </summary>
    public partial class DrivewayDataManager
    {
        /// <summary>
        /// The layer is looked up again on every access, by its layer name.
        /// </summary>
        private TGIS_LayerVector DrivewayLayer =>
            (TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Driveway)].TGISLayer;

        /// <summary>
        /// Asks for the point on the map (from the current GPS position) and its road reference; null when cancelled.
        /// </summary>
        private ReferencedPoint PickPoint(out TGIS_Shape shape)
        {
            shape = null;
            MapLayerBindingList<MapLayer> addNewLayerList = new MapLayerBindingList<MapLayer>();
            // The dialog receives a clone of the scratch layer, not the shared layer itself.
            addNewLayerList.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());
            // These are road segments within MaxAddAssetDistance of the GPS shape, keyed by their
            // FWSegID.
            Dictionary<TGIS_Shape, int> sp = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

            using (MapPointEdit frm = new MapPointEdit(LDCManager, addNewLayerList, sp, RoadsoftLayerType.Driveway))
            {
                if (frm.ShowDialog() != DialogResult.OK) return null;
                // The shape is copied before the dialog is disposed.
                shape = frm.NewShape.CreateCopy();
                return (ReferencedPoint)frm.LinearReferenceData;
            }
        }

        /// <summary>
        /// The nearest intersection's PtID and the offset of the milepoint from it.
        /// </summary>
        private static void NearestIntersection(ReferencedPoint refPoint, out string ptID, out decimal refMiles)
        {
            using (DataTable dt = CoreUtils.GetNearestIntersection(DAL.OMDAL.ConnectionProvider, refPoint.PR.PRNo, refPoint.Milepoint))
            {
                // A point with no intersection throws, so nothing is written.
                if (dt.Rows.Count == 0)
                    throw new DrivewayOMException("0 rows returns when at least 1 was expected.");
                ptID = dt.Rows[0]["PtID"].ToString();
                // For a milepoint of 2.500 and an intersection at 2.100, the offset is 0.400.
                refMiles = refPoint.Milepoint - System.Convert.ToDecimal(dt.Rows[0]["RefMP"]);
            }
        }

        private void SelectShape(int uid)
        {
            LDCManager.ActiveLayer.ClearSelections(false);
            LDCManager.ActiveLayer.SelectShape(uid);
            LDCManager.ActiveLayer.Update();
        }

        /// <summary>
        /// Adds a driveway at the current GPS position: the row (with its custom-fields row) in one transaction, then the
        /// map shape carrying the new ID; with UseDefaults on, the driveway defaults are applied and saved.
        /// </summary>
        internal void AddNewDriveway()
        {
            // Nothing is added while the GPS position is not on a road.
            if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1) return;
            // The latitude and longitude are read before the point is picked. The stored values
            // are the GPS position, not the picked point.
            double longitude = LDCManager.GPSHelper.Position.Longitude;
            double latitude = LDCManager.GPSHelper.Position.Latitude;

            TGIS_Shape shape;
            ReferencedPoint refPoint = PickPoint(out shape);
            if (refPoint == null) return;

            string ptID;
            decimal refMiles;
            // This runs before the transaction opens, so a failure here leaves the database
            // untouched.
            NearestIntersection(refPoint, out ptID, out refMiles);

            int id;
            using (DbConnection cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                using (DbTransaction trans = cn.BeginTransaction())
                {
                    try
                    {
                        // last_insert_rowid is read within the same transaction and connection, so
                        // it returns this row's ID.
                        id = System.Convert.ToInt32(DALUtils.Inline.GetScalar(trans,
                            @"INSERT INTO Driveway (PRNo, PtID, FWSegID, MP, RefMiles, Lat, Long, RSside, bGPS, IsAdjusted, IsDeleted, IsUpdated, IsNew)
                              VALUES (@PRNo, @PtID, @FWSegID, @MP, @RefMiles, @Lat, @Long, @RSside, 1, 1, 0, 1, 1);
                              SELECT last_insert_rowid() AS [ID]",
                            "@PRNo", refPoint.PR.PRNo,
                            "@PtID", ptID,
                            "@FWSegID", refPoint.FWSegID,
                            "@MP", refPoint.Milepoint,
                            "@RefMiles", refMiles,
                            "@Lat", latitude,
                            "@Long", longitude,
                            "@RSside", (short)refPoint.Side));

                        // The custom-fields row, with the same ID and the column defaults, is
                        // written only when that table exists.
                        if (CoreUtils.SQLiteTableExists(LDCManager.ConnectionInfo, "dbo.DrivewayCustomFields"))
                        {
                            string paramList;
                            string fieldList = LDCUtils.GetFieldListWithDefault(
                                DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns, out paramList);
                            DALUtils.Inline.ExecuteNonQuery(trans,
                                "INSERT INTO [dbo.DrivewayCustomFields] (ID, Guid " + fieldList + ") SELECT ID, '' " + paramList + " FROM Driveway WHERE ID=@ID",
                                "@ID", id);
                        }
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back removes both the driveway row and its custom-fields row.
                        trans.Rollback();
                        throw new DrivewayOMException("Error saving new Driveway. Driveway not saved.", ex);
                    }
                }
            }

            // The map is written only after the commit. If that fails, the stored row is deleted
            // again so the two never disagree.
            try
            {
                shape = DrivewayLayer.AddShape(shape);
                // The shape's ID field is what links it to the driveway row and what later lookups
                // search by.
                shape.SetField("ID", id);
                DrivewayLayer.SaveAll();
            }
            catch (Exception ex)
            {
                DAL.OMDAL.DrivewayLocation.Delete(id);
                throw new DrivewayOMException("Error saving new Driveway. Driveway not saved.", ex);
            }

            // The defaults object is created on first use and kept for later additions.
            if (UseDefaults)
            {
                VELVATEC.Roadsoft.Driveway.OM.Driveway driveway = new VELVATEC.Roadsoft.Driveway.OM.Driveway(id);
                (DefaultDriveway ?? (DefaultDriveway = new DrivewayDefault(LDCManager.Settings))).Apply(driveway);
                driveway.Save();
            }

            // The new shape is selected so that it becomes the current driveway on the map.
            SelectShape(shape.Uid);
        }

        /// <summary>
        /// Moves the current driveway to a point picked from the current GPS position and replaces its map shape.
        /// </summary>
        internal void AdjustDrivewayLocation()
        {
            if (CurrentDriveway == null) return;
            int id = CurrentDriveway.ID;
            // As in AddNewDriveway, the coordinates are the GPS position taken before the pick.
            double longitude = LDCManager.GPSHelper.Position.Longitude;
            double latitude = LDCManager.GPSHelper.Position.Latitude;

            TGIS_Shape shape;
            ReferencedPoint refPoint = PickPoint(out shape);
            if (refPoint == null) return;

            string ptID;
            decimal refMiles;
            NearestIntersection(refPoint, out ptID, out refMiles);

            // The row update is not in a transaction with the map change below.
            DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, true,
                @"UPDATE Driveway SET PRNo=@PRNo, PtID=@PtID, FWSegID=@FWSegID, MP=@MP, RefMiles=@RefMiles, Lat=@Lat, Long=@Long, RSside=@RSside,
                    bGPS=1, IsAdjusted=1, IsUpdated=1
                  WHERE ID=@ID",
                "@ID", id,
                "@PRNo", refPoint.PR.PRNo,
                "@PtID", ptID,
                "@FWSegID", refPoint.FWSegID,
                "@MP", refPoint.Milepoint,
                "@RefMiles", refMiles,
                "@Lat", latitude,
                "@Long", longitude,
                "@RSside", (short)refPoint.Side);

            // The old shape is found by its ID field and removed. When there is none, the new
            // shape is still added.
            TGIS_Shape old = DrivewayLayer.FindFirst(DrivewayLayer.Extent, "ID=" + id);
            if (old != null)
                DrivewayLayer.Delete(old.Uid);
            shape = DrivewayLayer.AddShape(shape);
            shape.SetField("ID", id);
            DrivewayLayer.SaveAll();

            SelectShape(shape.Uid);
        }

        /// <summary>
        /// Deletes the current driveway (a new one is removed, an exported one marked deleted) and its map shape.
        /// </summary>
        internal void DeleteCurrentDriveway()
        {
            if (_CurrentDriveway == null) return;
            int id = _CurrentDriveway.ID;
            // The row is deleted first, then the map shape.
            DAL.OMDAL.DrivewayLocation.Delete(id);

            TGIS_Shape shape = DrivewayLayer.FindFirst(DrivewayLayer.Extent, "ID=" + id);
            if (shape != null)
            {
                DrivewayLayer.Delete(shape.Uid);
                DrivewayLayer.SaveAll();
            }

            // The selection is cleared before the notifications are raised, so listeners see no
            // current driveway.
            _CurrentDriveway = null;
            OnCurrentDrivewayChanged();
            OnPropertyChanged("CurrentDriveway");
        }
    }
}

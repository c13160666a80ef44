using System;
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Shared;
using static VELVATEC.Roadsoft.LDC.Core.MapLineAddEditForm;

namespace DALRINOR.LDC.Sidewalk
{
    public partial class DataManager
    {
        /// <summary>
        /// Stores each located line as a new sidewalk with its shape on the sidewalk layer, all or none, and selects the last one.
        /// </summary>
        private void AddSidewalks(IEnumerable<MapLineAddEditData> lines)
        {
            // A null or empty list stores nothing and leaves the map selection as it is.
            var located = lines?.ToList() ?? new List<MapLineAddEditData>();
            if (located.Count == 0)
                return;
            var layer = _Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sidewalk)];
            var shapes = new Dictionary<MapLineAddEditData, TGIS_Shape>();
            var items = new Dictionary<MapLineAddEditData, SidewalkModel>();

            using (var cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                using (var trans = cn.BeginTransaction())
                {
                    try
                    {
                        foreach (var line in located)
                        {
                            // The row is stored in items before AddShapeToMap runs, because that
                            // call is given the items map.
                            items[line] = AddSidewalkToDB(line, trans);
                            AddShapeToMap(line, shapes, items);
                        }
                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        // Any failure undoes the whole batch: the rows are rolled back and every
                        // shape made so far is deleted, then the exception goes on to the caller.
                        trans.Rollback();
                        foreach (var shape in shapes.Values)
                            shape.Delete();
                        throw;
                    }
                }
            }

            // The layer is saved only after the commit, so the saved map never holds lines without
            // rows.
            layer.TGISLayer.SaveAll();
            layer.Update();
            // located is known to be non-empty here; the last line in input order is the one
            // selected.
            var last = items[located.Last()];
            layer.ClearSelections(false);
            layer.SelectShape(last.UID, true);
            layer.Update();
        }
    }
}

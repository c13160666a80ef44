using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.TSQL;
using System;
using System.Data;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Populates the Entity Mirror Point shape table with points based on item lat/lon where shapes are missing.
    /// </summary>
    public static class EntityMirrorPointShapeCreator
    {
        /// <summary>
        /// Checks if any records in the point reference table do not have associated entries in the route shape table. 
        /// If any are found the information from the Latitude, Longitude is used to generate shapes.
        /// </summary>
        /// <param name="connectionInfo">connection used in table queries</param>
        /// <param name="shapeTable">Layer that item shapes will be made in if they do not exist.</param>
        /// <param name="layerTypeID">Specific Item type to check for.</param>
        public static void CreateShapes(SqlDBConnectionInfo connectionInfo, string shapeTable, int layerTypeID, FWVersionInfo versionInfo)
        {
            //Get all point refs where they are not in the FEA table
            string query = "SELECT s.AssetID as ID, COALESCE(s.Latitude, 0) as Lat, COALESCE(s.Longitude, 0) as Lon " +
                "FROM Network.PointReference s LEFT JOIN RSUser.[" + "TTK_" + (shapeTable ?? string.Empty).Replace("]", "]]") + "_FEA] fea ON s.AssetID = fea.ID " +
                string.Format("WHERE fea.ID Is Null AND s.LayerTypeID = {0} ", layerTypeID);

            // Shapes are made only when at least one point reference of this layer type has no row
            // in "TTK_" + shapeTable + "_FEA". That is the layer CreatePointShapes loads. Closing
            // brackets in shapeTable are doubled so they stay inside the bracketed name, and a
            // null latitude or longitude comes back as 0.
            using (DataTable pointRefs = DALUtils.Inline.GetDataTable(connectionInfo, query, null))
                if(pointRefs.Rows.Count > 0)
                    CreatePointShapes(connectionInfo, pointRefs, shapeTable, versionInfo);
        }

        private static void CreatePointShapes(SqlDBConnectionInfo connectionInfo, DataTable refTable, string shapeTable, FWVersionInfo versionInfo)
        {
            try
            {
                using (var mapLayer = SqlMapLayer.Load(connectionInfo, "TTK_" + shapeTable))
                {
                    var layer = mapLayer.TGISLayer as TGIS_LayerVector;
                    ProjectionHelper ph = new ProjectionHelper(versionInfo.Projection);

                    foreach (DataRow refRow in refTable.Rows)
                    {
                        double Lat = double.Parse(refRow["Lat"].ToString());
                        double Lon = double.Parse(refRow["Lon"].ToString());
                        int ID = (int)refRow["ID"];

                        // Projects longitude and latitude in place into the projection of
                        // versionInfo, with x first.
                        ph.Project(ref Lon, ref Lat);

                        var point = new TGIS_Point(Lon, Lat);

                        TGIS_ShapePoint pointShape = (TGIS_ShapePoint)layer.CreateShape(TGIS_ShapeType.Point);
                        pointShape.AddPart();
                        pointShape.AddPoint(point);
                        pointShape.SetField("ID", ID);
                    }

                    // All new shapes are saved in one call after the loop.
                    layer.SaveAll();
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("An exception was thrown creating EM shapes.", ex);
            }
        }
    }
}

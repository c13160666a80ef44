using System;
using System.Data;
using System.Windows.Forms;
using TatukGIS.NDK;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Common.DB;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
	/// <summary>
	/// Static Helper Class to create shp point files 'on the fly' from the database.
	/// It is used to help Tatuk keep the memory space down by loading point shapes
	/// 'on the fly' intead of from the .shp file.
	/// If we need to increase surface area we could make this a more general class
	/// and load icon images from the picture directory that has all the roadway
	/// signs etc in it.
	/// </summary>
	public static class MapAnnotationPointShapeCreator
	{
		/// <summary>
		/// Adds a map point for every saved note that has no shape yet, so running it again only
		/// picks up notes added since the last run.
		/// </summary>
		public static void CreateShapes(SqlDBConnectionInfo connectionInfo, FWVersionInfo versionInfo)
		{
			// The left join with the null check keeps only notes missing from the feature table;
			// missing coordinates come back as 0 and notes are cut to 254 characters.
			string query = @"SELECT ma.ID, ma.PRNo, ma.MP, ma.RoadName, ma.CreatedBy, ma.CreatedDate, LEFT(ma.Notes,254) as Notes, ma.Title, 
                           COALESCE(ma.Latitude, 0) as Latitude, COALESCE(ma.Longitude, 0) as Longitude
                        FROM dbo.MapAnnotation ma
                           LEFT JOIN RSUser.TTK_MapAnnotation_FEA fea ON ma.ID = fea.ID
                        WHERE fea.ID Is Null ";
			using (DataTable dataTable = DALUtils.Inline.GetDataTable(connectionInfo, query, null))
			{
				// When every note already has a shape, the map layer is never loaded.
				if (dataTable.Rows.Count > 0)
				{
					CreatePointShapes(connectionInfo, dataTable, versionInfo);
				}
			}
		}

        private static void CreatePointShapes(SqlDBConnectionInfo connectionInfo, DataTable refTable, FWVersionInfo versionInfo)
		{
            try
            {
                using (SqlMapLayer mapLayer = SqlMapLayer.Load(connectionInfo, "TTK_MapAnnotation"))
                {
                    TGIS_LayerVector layer = mapLayer.TGISLayer as TGIS_LayerVector;

                    ProjectionHelper projHelper = new ProjectionHelper(versionInfo.Projection);

                    foreach (DataRow row in refTable.Rows)
                    {
                        // Latitude and longitude are read as degrees and overwritten in place by
                        // the projection below, so after that call they hold projected
                        // coordinates.
                        double latitude = double.Parse(row["Latitude"].ToString());
                        double longitude = double.Parse(row["Longitude"].ToString());
                        int annotationId = (int)row["ID"];
                        String createdBy = row["CreatedBy"].ToSafeString();
                        DateTime createdDate = DateTime.Parse(row["CreatedDate"].ToSafeString());
                        string title = row["Title"].ToSafeString();
                        int refNo = ((int)row["PRNo"]);
                        string roadName = row["RoadName"].ToSafeString();
                        decimal mp = ((decimal)row["MP"]);
                        string notes = row["Notes"].ToSafeString();

                        projHelper.Project( ref longitude, ref latitude);

                        // The point is built as (x, y), which is why longitude goes first.
                        TGIS_Point point = new TGIS_Point(longitude, latitude);

                        // create shapes for everything
                        TGIS_ShapePoint shape = (TGIS_ShapePoint)layer.CreateShape(TGIS_ShapeType.Point);
                        // A point shape needs a part opened before a point can be added to it.
                        shape.AddPart();
                        shape.AddPoint(point);

                        shape.SetField("ID", annotationId);
                        shape.SetField("PRNo", refNo);
                        shape.SetField("RoadName", roadName);
                        shape.SetField("MP", mp);
                        shape.SetField("CreatedBy", createdBy);
                        shape.SetField("CreatedDate", createdDate);
                        shape.SetField("Notes", notes);
                        shape.SetField("Title", title);
                    }

                    // Shapes are only kept in memory until this call, so one failing row means
                    // none of the rows are saved.
                    layer.SaveAll();
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure, including a bad row value, with the original kept as the
                // inner exception.
                throw new Exception("An exception was thrown creating map annotation shapes.", ex);
            }
		}



    } // public static class MapAnnotationPointShapeCreator
}

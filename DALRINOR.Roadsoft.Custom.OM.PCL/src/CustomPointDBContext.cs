/*
 * Database context for the custom point module. It exposes the point, work order and inspection
 * sets, plus two activity loaders created in the constructor. Both loaders fetch the point with
 * Retrieve(assetID, true) through the global App.CustomPoint.DBContext, not the context instance
 * that owns them. Each then returns that point's own activity collection.
 */
using DALRINOR.Entity.Core;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;


namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    //This is the main reference to the database for your asset.
    public class CustomPointDBContext : RoadsoftDBContext
    {
        public RoadsoftShapeDBSet<CustomPoint> CustomPoint { get; set; }

        public DBSet<CustomPointWorkOrder> WorkOrder { get; set; }

        public DBSet<CustomPointInspection> Inspection { get; set; }

        /// <summary>
        /// Getter-only, so both loaders are set once in the constructor and cannot be replaced
        /// afterwards.
        /// </summary>
        public IAssetActivityDAL<CustomPointInspection> InspectionDAL { get; }
        public IAssetActivityDAL<CustomPointWorkOrder> WorkOrderDAL { get; }

        public CustomPointDBContext(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider, DALRINOR.Common.DB.PCL.ISQLLanguageService languageService)
            : base(connectionProvider, languageService)
        {
            WorkOrderDAL = new WorkOrderMobileDAL();
            InspectionDAL = new InspectionMobileDAL();
        }

        public class WorkOrderMobileDAL : IAssetActivityDAL<CustomPointWorkOrder>
        {
            public System.Collections.ObjectModel.ObservableCollection<CustomPointWorkOrder> LoadActivities(int assetID)
            {
                // Loads the point with the second Retrieve argument set to true, then hands back
                // its WorkOrders.
                return App.CustomPoint.DBContext.CustomPoint.Retrieve(assetID, true).WorkOrders;
            }

            public System.Collections.ObjectModel.ObservableCollection<CustomPointWorkOrder> LoadActivities(int assetID, int subAssetID)
            {
                // The sub-asset ID is ignored, so this returns the same as the one-argument
                // overload.
                return LoadActivities(assetID);
            }
        }

        public class InspectionMobileDAL : IAssetActivityDAL<CustomPointInspection>
        {
            public System.Collections.ObjectModel.ObservableCollection<CustomPointInspection> LoadActivities(int assetID)
            {
                // Same path as the work order loader, returning the retrieved point's Inspections.
                return App.CustomPoint.DBContext.CustomPoint.Retrieve(assetID, true).Inspections;
            }

            public System.Collections.ObjectModel.ObservableCollection<CustomPointInspection> LoadActivities(int assetID, int subAssetID)
            {
                // The sub-asset ID is ignored here as well.
                return LoadActivities(assetID);
            }
        }
    }
}

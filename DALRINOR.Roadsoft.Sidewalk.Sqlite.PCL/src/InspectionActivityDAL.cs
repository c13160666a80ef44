using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL
{
    /// <summary>
    /// Loads a sidewalk's inspections (those not deleted), newest first.
    /// </summary>
    public class InspectionActivityDAL : IAssetActivityDAL<Inspection>
    {
        public ObservableCollection<Inspection> LoadActivities(int assetID)
        {
            var set = App.OM.InspectionDBSet;
            var table = DALUtils.Inline.GetDataTable(set.ConnectionProvider, set.SelectString + " WHERE SidewalkID = @id AND IFNULL(IsDeleted, 0) <> 1", "@id", assetID);
            var inspections = table.Rows.Cast<DataRow>().Select(row =>
            {
                var inspection = set.ToEntity(row, false);
                inspection.DatabaseStateInitialized();
                return inspection;
            });
            return new ObservableCollection<Inspection>(inspections.OrderByDescending(i => i.InspectDate));
        }

        /// <summary>
        /// A sidewalk has no parts of its own: the inspections of the sidewalk.
        /// </summary>
        public ObservableCollection<Inspection> LoadActivities(int assetID, int subAssetID) => LoadActivities(assetID);
    }
}

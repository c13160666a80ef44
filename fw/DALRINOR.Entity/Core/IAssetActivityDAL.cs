using System.Collections.ObjectModel;

namespace DALRINOR.Entity.Core
{
    /// <summary>
    /// Loads the activities (inspections, work orders, maintenance ...) recorded for an asset.
    /// </summary>
    public interface IAssetActivityDAL<T>
    {
        ObservableCollection<T> LoadActivities(int assetID);
        ObservableCollection<T> LoadActivities(int assetID, int subAssetID);
    }
}

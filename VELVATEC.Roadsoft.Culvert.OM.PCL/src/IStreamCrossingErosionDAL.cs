/*
 * Erosion items of a stream crossing survey, keyed by survey ID; unlike most DALs here, reads
 * return StreamCrossingErosion objects and an ObservableCollection, not DataTables.
 */
using DALRINOR.Common.DB.PCL;
using System.Collections.ObjectModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IStreamCrossingErosionDAL : IDAL {
        void Delete(StreamCrossingErosion streamCrossingErosion);
        StreamCrossingErosion GetStreamCrossingErosionItem(int surveyID, int erosionID);
        ObservableCollection<StreamCrossingErosion> GetStreamCrossingErosionItems(int surveyID);
        void Save(StreamCrossingErosion streamCrossingErosion);
    }
}

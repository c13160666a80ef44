/*
 * Span items of a stream crossing survey, keyed by survey ID, returned as StreamCrossingSpan
 * objects or an ObservableCollection rather than a DataTable.
 */
using DALRINOR.Common.DB.PCL;
using System.Collections.ObjectModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IStreamCrossingSpanDAL : IDAL {
        void Delete(StreamCrossingSpan streamCrossingSpan);
        StreamCrossingSpan GetStreamCrossingSpanItem(int surveyID, int spanID);
        ObservableCollection<StreamCrossingSpan> GetStreamCrossingSpanItems(int surveyID);
        void Save(StreamCrossingSpan streamCrossingSpan);
    }
}

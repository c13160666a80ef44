/*
 * Survey storage per culvert: Create returns an int and survey reads come back as DataTables.
 * SelectFromScsTable returns a string for a given StreamCrossingSurvey.PhotoLocation, survey ID
 * and culvert ID.
 */
using DALRINOR.Entity.Core;
using DALRINOR.Common.DB.PCL;
using System.Data;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IStreamCrossingSurveyDAL : IAssetActivityDAL<StreamCrossingSurvey>, IDAL {
        int Create(StreamCrossingSurvey streamCrossingSurvey);
        void Delete(StreamCrossingSurvey streamCrossingSurvey);
        DataTable GetStreamCrossingSurvey(int culvertID, int surveyID);
        DataTable GetStreamCrossingSurveys(int culvertID);
        void Save(StreamCrossingSurvey streamCrossingSurvey);
        string SelectFromScsTable(StreamCrossingSurvey.PhotoLocation location, int surveyID, int culvertID);
    }
}

/*
 * URCI sample data access plus links between a sample and its segments; links are added one
 * segment at a time and cleared only all at once, since no call removes a single link.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IURCISampleDAL : IDAL
	{
		short GetqValue(int sampleID);
		short GetTotalDeductValue(int sampleID);
		DataTable GetSegments(int sampleID);
		DataTable GetURCISample(int sampleID);
        void Save(URCISample sample);
        void InsertSegmentToAppliesTo(int segmentID, int sampleID);
		void DeleteAllSegmentsFromAppliesTo(int sampleID);
		void Delete(URCISample sample);
	}
}

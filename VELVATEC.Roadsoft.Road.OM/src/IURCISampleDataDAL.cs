/*
 * Data rows of a URCI sample: one row is read by its id together with the sample id, or all rows
 * by sample id.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IURCISampleDataDAL : IDAL
	{
		void Delete(URCISampleData sampleData);
		DataTable GetURCISampleData(int id, int sampleID);
		DataTable GetURCISampleDataList(int sampleID);
        void Save(URCISampleData sampleData);
	}
}

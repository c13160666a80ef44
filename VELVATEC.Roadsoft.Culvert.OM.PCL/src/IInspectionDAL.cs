/*
 * Inspection storage that lists and loads a culvert's inspections, saves and deletes them, checks
 * whether an inspection's date is a duplicate, and reads the culvert's material type.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IInspectionDAL : IDAL, IAssetActivityDAL<Inspection> {
        bool CheckDuplicateInspectionDate(Inspection inspection);
        void Delete(Inspection inspection);
        DataTable GetInspections(int culvertID);
        DataTable GetInspection(int culvertID, int inspectionID);
        void Save(Inspection inspection);
        MaterialType GetCulvertMaterialType(int culvertID);
    }
}

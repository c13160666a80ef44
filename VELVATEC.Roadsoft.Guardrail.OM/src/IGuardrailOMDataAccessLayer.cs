using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// The data access a host gives the guardrail object model through <see cref="DAL.OMDAL"/>.
    /// </summary>
    public interface IGuardrailOMDataAccessLayer : IDAL
    {
        IBeamDAL Beam { get; }
        IPostDAL Post { get; }
        IBlockDAL Block { get; }
        IGuardrailDAL Guardrail { get; }
        IGuardrailLocationDAL GuardrailLocation { get; }
        IMaterialDAL Material { get; }
        IMaintenanceDAL Maintenance { get; }
        IInspectionDAL Inspection { get; }
        ICrewListDAL CrewList { get; }
        IWorkOrderDAL WorkOrder { get; }
        IGenericFieldsDAL GenericFields { get; }
        bool IsMobile { get; }
    }

    public interface IBeamDAL : IDAL
    {
        DataTable GetBeams(int grailID);
        DataTable GetBeam(int grailID, int materialID);
        void Delete(Beam beam);
        void Save(Material material, int type);
    }

    public interface IPostDAL : IDAL
    {
        DataTable GetPosts(int grailID);
        DataTable GetPost(int grailID, int materialID);
        void Delete(Post post);
        void Save(Material material, int type);
    }

    public interface IBlockDAL : IDAL
    {
        DataTable GetBlocks(int grailID);
        DataTable GetBlock(int grailID, int materialID);
        void Delete(Block block);
        void Save(Material material, int type);
    }

    /// <summary>
    /// The inventory columns of a Grail row.
    /// </summary>
    public interface IGuardrailDAL : IDAL
    {
        DataTable GetGuardrail(int guardrailID);
        void Save(Guardrail guardrail);
    }

    /// <summary>
    /// Where a guardrail lies (route, milepoint, intersection, GPS ends), and removing it with its records.
    /// </summary>
    public interface IGuardrailLocationDAL : IDAL
    {
        DataTable GetGuardrailLocation(int guardrailID);
        void Delete(int guardrailID);
    }

    /// <summary>
    /// GRAIL_Material rows of every <see cref="MaterialType"/>; type is the lookup ID of the beam, post or block type.
    /// </summary>
    public interface IMaterialDAL : IDAL
    {
        DataTable GetMaterials(int guardrailID, MaterialType materialType);
        DataTable GetMaterial(int guardrailID, int materialID);
        void Create(Material material, int type);
        void Save(Material material, int type);
        void Delete(Material material);
    }

    public interface IInspectionDAL : IDAL
    {
        DataTable GetInspection(int inspID, int grailID);
        DataTable GetInspections(int grailID);
        void Create(Inspection inspection);
        void Save(Inspection insp);
        void Delete(Inspection inspection);
    }

    public interface IMaintenanceDAL : IDAL
    {
        DataTable GetMaintenance(int maintID, int grailID);
        DataTable GetMaintenanceList(int grailID);
        void Create(Maintenance maintenance);
        void Save(Maintenance maintenance);
        void Delete(Maintenance maintenance);
    }

    /// <summary>
    /// Work orders (GRAIL_WorkOrder) linked to guardrails through GRAIL_WOGrail.
    /// </summary>
    public interface IWorkOrderDAL : IDAL
    {
        DataTable GetWorkOrder(int id, int grailID);
        DataTable GetWorkOrders(int grailID);
        IEnumerable<WorkOrder> GetActiveWorkOrders();
        void Create(WorkOrder workOrder);
        void Save(WorkOrder workOrder);
        void Delete(WorkOrder workOrder);
    }

    /// <summary>
    /// The crews of the latest inspections and maintenance, offered when a new one is entered.
    /// </summary>
    public interface ICrewListDAL : IDAL
    {
        DataTable GetInspectionCrewByMaxDate();
        DataTable GetMaintenanceCrewByMaxDate();
    }

    public interface IGenericFieldsDAL : IDAL
    {
        DataTable GetGenericFields(int grailID);
        void Save(int grailID, GenericFields generics);
    }
}

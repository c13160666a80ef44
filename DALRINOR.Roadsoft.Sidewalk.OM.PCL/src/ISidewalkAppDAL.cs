using System.Collections.Generic;
using DALRINOR.Entity.Core;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// Data access for the sidewalk module: the sidewalk set, the light list items, inspections and
    /// the relationship resolvers.
    /// </summary>
    public interface ISidewalkAppDAL
    {
        RoadsoftShapeDBSet<SidewalkModel> Sidewalk { get; }
        ISidewalkListItemDAL ListItem { get; }
        IAssetActivityDAL<Inspection> InspectionDAL { get; }
        List<IRelationshipResolver> Resolvers { get; }
        void InitializeLDCCrudMechanics();
    }

    /// <summary>
    /// The light list of sidewalks (route, side and mile points) the module browses by.
    /// </summary>
    public interface ISidewalkListItemDAL
    {
        SidewalkListItem Retrieve(int id);
        /// <summary>
        /// Retrieve looks up by sidewalk ID, RetrieveByUID by UID.
        /// </summary>
        SidewalkListItem RetrieveByUID(int uid);
        IEnumerable<SidewalkListItem> RetrieveByPR(Shared.PCL.PR pr);
        SurroundingSidewalkLengths GetSurroundingSidewalks(SidewalkListItem sidewalk);
    }
}

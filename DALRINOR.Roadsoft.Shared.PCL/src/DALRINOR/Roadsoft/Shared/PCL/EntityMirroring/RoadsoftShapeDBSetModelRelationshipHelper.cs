using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Answers how a layer's entity reaches a related entity: each search list is one path of
    /// relationships from the layer's entity.
    /// </summary>
    public class RoadsoftShapeDBSetModelRelationshipHelper
    {
        private readonly List<LinkedList<IRelationshipResolver>> _SearchLists;

        public RoadsoftShapeDBSetModelRelationshipHelper(List<LinkedList<IRelationshipResolver>> searchLists)
        {
            _SearchLists = searchLists;
        }

        /// <summary>
        /// The shortest path that ends at the given entity, or null when none does.
        /// </summary>
        public LinkedList<IRelationshipResolver> PathTo(IEntityDBInitializer target)
        {
            return _SearchLists.Where(path => path.Last != null && path.Last.Value.ForeignInitializer.Type == target.Type)
                .OrderBy(path => path.Count)
                .FirstOrDefault();
        }
    }
}

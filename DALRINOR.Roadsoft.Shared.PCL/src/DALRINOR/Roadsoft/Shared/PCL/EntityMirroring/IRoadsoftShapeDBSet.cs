using System;
using System.Collections.Generic;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The set of an entity-mirror map layer, seen without its entity type.
    /// </summary>
    public interface IRoadsoftShapeDBSet : IDBSet
    {
        /// <summary>
        /// MapLayerManager finds layers through this interface and takes the entity type from the
        /// set's first generic argument, so an implementing set must be generic over its entity.
        /// </summary>
        RoadsoftLayerType RoadsoftLayerType { get; }
        MapShapeLayerAttribute ShapeLayer { get; }
        string LDCTempTableName { get; }
        Func<IEnumerable<IEnhancedLookup>> LookupGetter { get; }
        EntityMirrorLookupManager LookupManager { get; set; }
        List<LinkedList<IRelationshipResolver>> SearchLists { get; }
        void ImportFromLDC(DbTransaction trans, IDBConnectionProvider connectionInfo, bool isMobile, object currentFWVersionInfo);
    }
}

using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A context whose assets are referenced along the road network: it carries the point, line
    /// and polygon reference sets. Every shape set that is built registers itself in
    /// RoadsoftShapeDBSets, where the program finds the set of a map layer.
    /// </summary>
    public class RoadsoftDBContext : DBContext
    {
        public RoadsoftDBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        public static List<IRoadsoftShapeDBSet> RoadsoftShapeDBSets { get; } = new List<IRoadsoftShapeDBSet>();

        public LinearReferenceDBSet<PointReference> PointReference { get; set; }
        public LinearReferenceDBSet<LineSingleLinkReference> LineSingleLinkReference { get; set; }
        public LinearReferenceDBSet<PolygonReference> PolygonReference { get; set; }

        /// <summary>
        /// The most recently built shape set of the layer, or null.
        /// </summary>
        public static IRoadsoftShapeDBSet FindShapeDBSet(RoadsoftLayerType layerType)
        {
            return RoadsoftShapeDBSets.LastOrDefault(set => set.RoadsoftLayerType == layerType);
        }
    }
}

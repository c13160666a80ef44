using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// An asset placed at a point of the road network.
    /// </summary>
    public interface IPoint
    {
        PointReference PointReference { get; set; }
    }

    /// <summary>
    /// An asset covering an area, placed by its reference point on the road network.
    /// </summary>
    public interface IPolygonAsset
    {
        PolygonReference PolygonReference { get; set; }
    }

    /// <summary>
    /// An asset lying along one framework segment.
    /// </summary>
    public interface ILinkAsset
    {
        LineSingleLinkReference LineReference { get; set; }
    }

    /// <summary>
    /// A connection between a node asset (a structure) and an edge asset (a pipe).
    /// </summary>
    public interface INodeEdgeLink
    {
        int ID { get; }
    }

    /// <summary>
    /// A node of an asset network: edges connect to it through links.
    /// </summary>
    public interface ILinkableNode
    {
        IEnumerable<INodeEdgeLink> NodeEdgeLinks { get; }
        void AddNode(INodeEdgeLink node);
        INodeEdgeLink CreateNode();
    }

    /// <summary>
    /// An edge of an asset network, linked to the nodes at its ends.
    /// </summary>
    public interface ILinkableEdge
    {
        IEnumerable<INodeEdgeLink> NodeEdgeLinks { get; }
        void AddNodeLink(INodeEdgeLink link);
        void RemoveNodeLink(INodeEdgeLink link);
    }

    /// <summary>
    /// An inspection of an asset (the database statistics count the new ones).
    /// </summary>
    public interface IInspection
    {
    }
}

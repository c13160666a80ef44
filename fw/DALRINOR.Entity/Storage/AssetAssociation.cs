using System;
using System.Collections;
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Marks the property of a node entity that links it to an edge entity of a network graph (a structure's pipe
    /// entrance to its pipe).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GraphEdgeNodeLinkAttribute : Attribute
    {
        public enum EdgeNodeType
        {
            Edge,
            Inbound
        }

        public GraphEdgeNodeLinkAttribute(Type linkedType, EdgeNodeType linkType)
        {
            LinkedType = linkedType;
            LinkType = linkType;
        }

        public Type LinkedType { get; }
        public EdgeNodeType LinkType { get; }
    }

    /// <summary>
    /// Marks a property holding an <see cref="AssetAssociationConfiguration"/>, shown as the asset's associations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssetAssociationViewAttribute : Attribute
    {
    }

    /// <summary>
    /// How an asset shows and links the assets associated with it: the associated type and the property of it that
    /// holds the asset's ID, how many may be linked, the direction of the link, the view model and columns to show,
    /// the current associations and the set of the hosting asset.
    /// </summary>
    public class AssetAssociationConfiguration
    {
        public AssetAssociationConfiguration(Type associatedType, string linkPropertyName, int maximumAssociations,
            GraphEdgeNodeLinkAttribute.EdgeNodeType direction, object viewModel, List<string> displayedProperties,
            Func<IEnumerable> associations, IDBSet hostDBSet)
        {
            AssociatedType = associatedType;
            LinkPropertyName = linkPropertyName;
            MaximumAssociations = maximumAssociations;
            Direction = direction;
            ViewModel = viewModel;
            DisplayedProperties = displayedProperties;
            Associations = associations;
            HostDBSet = hostDBSet;
        }

        public Type AssociatedType { get; }
        public string LinkPropertyName { get; }
        public int MaximumAssociations { get; }
        public GraphEdgeNodeLinkAttribute.EdgeNodeType Direction { get; }
        public object ViewModel { get; }
        public List<string> DisplayedProperties { get; }
        public Func<IEnumerable> Associations { get; }
        public IDBSet HostDBSet { get; }
    }
}

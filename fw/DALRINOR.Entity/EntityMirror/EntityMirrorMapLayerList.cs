using System.Collections.ObjectModel;

namespace DALRINOR.Common.DB.PCL.Export
{
    /// <summary>
    /// A map layer the host shows for an entity-mirror shape table, keyed by its layer type.
    /// </summary>
    public interface IEntityMirrorMapLayer
    {
        object LayerType { get; }

        /// <summary>Reloads the layer's labels after its label fields changed.</summary>
        void RefreshLabelManager();
    }

    public interface IEntityMirrorMapLayerList
    {
        bool Contains(object layerType);

        IEntityMirrorMapLayer this[object layerType] { get; }
    }

    /// <summary>
    /// The host's entity-mirror map layers by layer type; keys compare with Equals, so equal layer types find the same layer.
    /// </summary>
    public class EntityMirrorMapLayerList : KeyedCollection<object, IEntityMirrorMapLayer>, IEntityMirrorMapLayerList
    {
        protected override object GetKeyForItem(IEntityMirrorMapLayer item) => item.LayerType;
    }
}

using System;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Puts an entity class on the map: LayerDefinitionType names the layer definition (a
    /// MapLayerDefinition&lt;T&gt;) that holds the layer's defaults and images.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MapShapeLayerAttribute : Attribute
    {
        /// <summary>
        /// Not the same type as EntityMirroring.MapLayerDefinition, which describes a context's set
        /// property.
        /// </summary>
        public abstract class MapLayerDefinition
        {
            protected MapLayerDefinition(LayerDefaultLookupValue layerDefaults)
            {
                LayerDefaults = layerDefaults;
            }

            public LayerDefaultLookupValue LayerDefaults { get; }
            public abstract ImageProvider ImageProvider { get; }
        }

        /// <summary>
        /// T must be the concrete definition itself with a parameterless constructor, so that
        /// Activator can create it. Its constructor passes the layer's defaults to the base.
        /// </summary>
        public abstract class MapLayerDefinition<T> : MapLayerDefinition where T : MapLayerDefinition<T>, new()
        {
            protected MapLayerDefinition(LayerDefaultLookupValue layerDefaults) : base(layerDefaults)
            {
            }
        }

        private MapLayerDefinition _Definition;

        public MapShapeLayerAttribute(Type layerDefinitionType)
        {
            LayerDefinitionType = layerDefinitionType;
        }

        public Type LayerDefinitionType { get; }
        public string ImageSource { get; set; }
        public LinearReferenceType LinearReferenceType { get; set; }
        public LinearReferenceOffsetOption OffsetOptions { get; set; }
        public bool AllowGeoReferenceOnly { get; set; }
        public bool IsLDCSupported { get; set; }

        /// <summary>
        /// Created once per attribute instance, on first read. A type without a public
        /// parameterless constructor, or one not derived from MapLayerDefinition, throws here.
        /// </summary>
        public MapLayerDefinition Definition => _Definition ?? (_Definition = (MapLayerDefinition)Activator.CreateInstance(LayerDefinitionType));

        public LayerDefaultLookupValue LayerDefaults => Definition.LayerDefaults;
    }
}

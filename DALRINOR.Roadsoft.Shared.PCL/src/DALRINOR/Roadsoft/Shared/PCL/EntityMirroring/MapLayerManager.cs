using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// One map layer of a context: the shape set property that holds its entities, the entity
    /// type and the layer attribute on it.
    /// </summary>
    public class MapLayerDefinition
    {
        public MapLayerDefinition(PropertyInfo propertyInfo, Type shapeLayerObjectType, MapShapeLayerAttribute layerAttribute)
        {
            PropertyInfo = propertyInfo;
            ShapeLayerObjectType = shapeLayerObjectType;
            LayerAttribute = layerAttribute;
        }

        public PropertyInfo PropertyInfo { get; }
        public Type ShapeLayerObjectType { get; }
        public MapShapeLayerAttribute LayerAttribute { get; }
        /// <summary>
        /// Reading this makes the attribute create its layer definition on first use.
        /// </summary>
        public LayerDefaultLookupValue LayerDefaults => LayerAttribute.LayerDefaults;
    }

    /// <summary>
    /// The map layers of a context: one per shape set whose entity type carries a MapShapeLayer
    /// attribute. Initializing them also makes sure the database lists each layer and its module
    /// in [dbo.zlkMAP_LayerDefaults] and [dbo.zlk_Modules], where the program registers them from.
    /// </summary>
    public class MapLayerManager
    {
        private readonly DBContext _DBContext;
        private readonly List<MapLayerDefinition> _MapLayers = new List<MapLayerDefinition>();

        public MapLayerManager(DBContext dbContext)
        {
            _DBContext = dbContext;
        }

        public IReadOnlyList<MapLayerDefinition> MapLayers => _MapLayers;

        public void EnsureMapLayersInitialized()
        {
            // An empty list counts as not yet initialized, so a context with no layer sets scans
            // again on every call.
            if (_MapLayers.Count > 0)
            {
                return;
            }
            foreach (var property in _DBContext.GetType().GetRuntimeProperties())
            {
                // Only generic property types that implement the interface qualify; the first type
                // argument is taken as the entity type.
                if (!typeof(IRoadsoftShapeDBSet).GetTypeInfo().IsAssignableFrom(property.PropertyType.GetTypeInfo()) || !property.PropertyType.GetTypeInfo().IsGenericType)
                {
                    continue;
                }
                var entityType = property.PropertyType.GenericTypeArguments[0];
                // Sets whose entity type has no MapShapeLayer attribute are not map layers and are
                // skipped.
                var attribute = entityType.GetTypeInfo().GetCustomAttribute<MapShapeLayerAttribute>();
                if (attribute != null)
                {
                    _MapLayers.Add(new MapLayerDefinition(property, entityType, attribute));
                }
            }
            var connection = _DBContext.ConnectionProvider;
            // Without a connection or either table the layers are still listed, but no rows are
            // written.
            if (connection == null || !TableExists(connection, "dbo.zlkMAP_LayerDefaults") || !TableExists(connection, "dbo.zlk_Modules"))
            {
                return;
            }
            foreach (var defaults in _MapLayers.Select(layer => layer.LayerDefaults))
            {
                // The layer row is written before its module row, whose LayerID names that layer.
                InsertLayerDefaults(connection, defaults);
                InsertModule(connection, defaults);
            }
        }

        private static bool TableExists(IDBConnectionProvider connection, string name)
        {
            // The name is matched against sqlite_master ignoring case. A null count converts to 0
            // and so gives false.
            var result = DALUtils.Inline.GetScalar(connection, "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name COLLATE NOCASE = @Name", "@Name", name);
            return Convert.ToInt64(result, CultureInfo.InvariantCulture) > 0;
        }

        private static void InsertLayerDefaults(IDBConnectionProvider connection, LayerDefaultLookupValue d)
        {
            // NOT EXISTS makes this a no-op for an ID already present; an existing row is left
            // unchanged, not updated. IsEntityMirrorModule is always written as 1.
            DALUtils.Inline.ExecuteNonQuery(connection,
                "INSERT INTO [dbo.zlkMAP_LayerDefaults] (ID, Name, DescriptiveName, ShapeTable, LegacyName, ShapeType, Color, Pattern, Style, Width, OutlineColor, OutlinePattern, "
                + "OutlineStyle, OutlineWidth, Transparency, LabelField, SortOrder, Hidden, Jurisdiction, LegacyShapeType, IsEntityMirrorModule, DefaultViewMember) "
                + "SELECT @ID, @Name, @DescriptiveName, @ShapeTable, @LegacyName, @ShapeType, @Color, @Pattern, @Style, @Width, @OutlineColor, @OutlinePattern, "
                + "@OutlineStyle, @OutlineWidth, @Transparency, @LabelField, @SortOrder, @Hidden, @Jurisdiction, @LegacyShapeType, 1, @DefaultViewMember "
                + "WHERE NOT EXISTS (SELECT 1 FROM [dbo.zlkMAP_LayerDefaults] WHERE ID=@ID)",
                "@ID", d.ID, "@Name", d.Name, "@DescriptiveName", d.DescriptiveName, "@ShapeTable", d.ShapeTable, "@LegacyName", d.LegacyName,
                "@ShapeType", (byte)d.ShapeType, "@Color", d.Color, "@Pattern", d.Pattern, "@Style", d.Style, "@Width", d.Width,
                "@OutlineColor", d.OutlineColor, "@OutlinePattern", d.OutlinePattern, "@OutlineStyle", d.OutlineStyle, "@OutlineWidth", d.OutlineWidth,
                "@Transparency", d.Transparency, "@LabelField", d.LabelField, "@SortOrder", d.SortOrder, "@Hidden", d.Hidden, "@Jurisdiction", d.Jurisdiction,
                "@LegacyShapeType", d.LegacyShapeType, "@DefaultViewMember", (short)d.DefaultViewMember);
        }

        private static void InsertModule(IDBConnectionProvider connection, LayerDefaultLookupValue d)
        {
            // The module row reuses the layer's names and takes the layer ID as LayerID. ModuleID
            // is 0 unless it was set, and then every such layer shares module row 0, so only the
            // first of them is inserted.
            DALUtils.Inline.ExecuteNonQuery(connection,
                "INSERT INTO [dbo.zlk_Modules] (ID, Name, DescriptiveName, LegacyName, LayerID) SELECT @ID, @Name, @DescriptiveName, @LegacyName, @LayerID "
                + "WHERE NOT EXISTS (SELECT 1 FROM [dbo.zlk_Modules] WHERE ID=@ID)",
                "@ID", d.ModuleID, "@Name", d.Name, "@DescriptiveName", d.DescriptiveName, "@LegacyName", d.LegacyName, "@LayerID", d.ID);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.DB.PCL.Export;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    /// <summary>
    /// A field of an entity-mirror map layer: the column (SourceColumn of SourceTable) whose value
    /// the layer's features carry, reached from the layer's entity through Relationship (none for the
    /// entity's own columns). A lookup field stores the value's ID; LookupTable names the values.
    /// FieldName is unique within the layer.
    /// </summary>
    public abstract class EntityMirrorLayerField
    {
        [Column("ID", SqlDbType.Int)]
        public int ID { get; set; }

        [Column("LayerTypeID", SqlDbType.Int)]
        public int LayerTypeID { get; set; }

        [Column("FieldName", SqlDbType.VarChar, 255)]
        public string FieldName { get; set; }

        [Column("DisplayName", SqlDbType.VarChar, 255)]
        public string DisplayName { get; set; }

        [Column("SourceTable", SqlDbType.VarChar, 255)]
        public string SourceTable { get; set; }

        [Column("SourceColumn", SqlDbType.VarChar, 255)]
        public string SourceColumn { get; set; }

        [Column("Relationship", SqlDbType.VarChar, 255)]
        public string Relationship { get; set; }

        [Column("LookupTable", SqlDbType.VarChar, 255)]
        public string LookupTable { get; set; }

        public RoadsoftLayerType RoadsoftLayerType
        {
            get => (RoadsoftLayerType)LayerTypeID;
            set => LayerTypeID = value?.ID ?? 0;
        }
    }

    /// <summary>
    /// A field the map legend can colour a layer's features by.
    /// </summary>
    [Table("LegendField", "EntityMirror")]
    public class RSLegendFieldFlatModel : EntityMirrorLayerField
    {
    }

    /// <summary>
    /// Finds the filter, legend and label fields of entity-mirror layers in their entity models and
    /// keeps them in the database: every stored property the user sees can filter a layer, lookups
    /// and yes/no values can colour its legend, and properties marked [RoadsoftLabelField] can label
    /// its features. Properties marked [FilterField(false)] or with an attribute
    /// EntityMirrorParserConfiguration excludes are left out.
    /// </summary>
    public static class RoadsoftDBSetFilterLegendLabelExtensions
    {
        [Table("FilterField", "EntityMirror")]
        public class EntityMirrorFilterField : EntityMirrorLayerField
        {
            [Column("DataType", SqlDbType.VarChar, 50)]
            public string DataType { get; set; }

            /// <summary>
            /// Filters on the field but is not offered to the user.
            /// </summary>
            [Column("IsHidden", SqlDbType.Bit)]
            public bool IsHidden { get; set; }
        }

        [Table("LabelField", "EntityMirror")]
        public class EntityMirrorLabelField : EntityMirrorLayerField
        {
        }

        public static List<EntityMirrorFilterField> ParseFilterFields(IRoadsoftShapeDBSet shapeDBSet, List<RSLegendFieldFlatModel> legendFields, List<EntityMirrorLabelField> labelFields)
        {
            var initializer = (EntityDBInitializer)shapeDBSet.EntityInitializer;
            return ParseFilterFields(shapeDBSet, initializer, null, initializer.Type.DisplayName(), legendFields, labelFields);
        }

        /// <summary>
        /// The fields of the entity <paramref name="initializer"/> describes, reached from the layer's
        /// entity through <paramref name="relationship"/> (null for the layer's entity itself). Legend
        /// and label fields are added to the given lists.
        /// </summary>
        public static List<EntityMirrorFilterField> ParseFilterFields(IRoadsoftShapeDBSet shapeDBSet, EntityDBInitializer initializer, IRelationshipResolver relationship, string displayName,
            List<RSLegendFieldFlatModel> legendFields, List<EntityMirrorLabelField> labelFields)
        {
            var filterFields = new List<EntityMirrorFilterField>();
            foreach (var kvp in initializer.ColumnAttributes.Where(kvp => kvp.Key != initializer.KeyPair.Key && IsParsed(kvp.Key)))
            {
                TryParseFilterLegendLabel(shapeDBSet, initializer, kvp.Key, kvp.Value, displayName, out var legendField, out var filterField, out var labelField);
                var fields = new EntityMirrorLayerField[] { filterField, legendField, labelField };
                foreach (var field in fields.Where(f => f != null))
                    field.Relationship = relationship?.InputData.RelationshipName;
                filterFields.Add(filterField);
                if (legendField != null)
                    legendFields.Add(legendField);
                if (labelField != null)
                    labelFields.Add(labelField);
            }
            foreach (var resolver in initializer.RelationshipResolvers.Where(r => IsLookup(r) && IsParsed(r.InputData.PropertyInfo)))
                TryParseFilterLegendLabelForLookup(shapeDBSet, resolver, relationship, displayName, filterFields, legendFields, labelFields);
            return filterFields;
        }

        /// <summary>
        /// The fields of one stored property of the entity <paramref name="initializer"/> describes:
        /// always a filter field, a legend field for a lookup or yes/no value, a label field when the
        /// property is marked [RoadsoftLabelField]. False when the property is not stored.
        /// </summary>
        public static bool TryParseFilterLegendLabel(IRoadsoftShapeDBSet shapeDBSet, EntityDBInitializer initializer, PropertyInfo property, ColumnAttribute column, string displayName,
            out RSLegendFieldFlatModel legendField, out EntityMirrorFilterField filterField, out EntityMirrorLabelField labelField)
        {
            column = column ?? property.GetCustomAttribute<ColumnAttribute>(true);
            if (column == null)
            {
                legendField = null;
                filterField = null;
                labelField = null;
                return false;
            }
            var ownTable = initializer.Type == shapeDBSet.EntityInitializer.Type;
            var fieldName = ownTable ? column.Name : initializer.Table.Name + "_" + column.Name;
            string lookupTable = null;
            var hostedLookup = property.GetCustomAttribute<ForeignLookupAttribute>(true);
            if (hostedLookup != null)
                lookupTable = initializer.LanguageService.TableKey(new TableAttribute(initializer.Table.Name + hostedLookup.LookupMemberName, initializer.Table.Schema));
            Parse(shapeDBSet, property, fieldName, displayName, initializer.TableKey, column.Name, column.Type.ToString(), lookupTable, out legendField, out filterField, out labelField);
            return true;
        }

        /// <summary>
        /// The fields of a property whose value the layer's feature table calculates (a
        /// ViewCalculatedColumnAttribute column named after the property).
        /// </summary>
        public static bool TryParseFilterLegendLabel(IRoadsoftShapeDBSet shapeDBSet, ViewColumnCalculation calculatedColumn, PropertyInfo property, string displayName,
            out RSLegendFieldFlatModel legendField, out EntityMirrorFilterField filterField, out EntityMirrorLabelField labelField)
        {
            if (calculatedColumn == null)
                throw new ArgumentNullException(nameof(calculatedColumn));
            var featureTable = "[" + shapeDBSet.ShapeLayer.LayerDefaults.ShapeTable + "_FEA]";
            Parse(shapeDBSet, property, property.Name, displayName, featureTable, property.Name, SqlTypeOf(property.PropertyType).ToString(), null,
                out legendField, out filterField, out labelField);
            return true;
        }

        /// <summary>
        /// The fields of a lookup the entity holds (its chosen value's ID is in a column of the
        /// entity's table), reached through <paramref name="hostRelationship"/> (null for the layer's
        /// entity). False when the entity does not hold the lookup's ID itself.
        /// </summary>
        public static bool TryParseFilterLegendLabelForLookup(IRoadsoftShapeDBSet shapeDBSet, IRelationshipResolver resolver, IRelationshipResolver hostRelationship, string displayName,
            List<EntityMirrorFilterField> filterFields, List<RSLegendFieldFlatModel> legendFields, List<EntityMirrorLabelField> labelFields)
        {
            var hostColumn = HostColumn(resolver);
            if (hostColumn == null)
                return false;
            var host = resolver.InputData.HostInitializer;
            var ownTable = host.Type == shapeDBSet.EntityInitializer.Type;
            var fieldName = ownTable ? hostColumn.Name : host.Table.Name + "_" + hostColumn.Name;
            Parse(shapeDBSet, resolver.InputData.PropertyInfo, fieldName, displayName, host.TableKey, hostColumn.Name, hostColumn.Type.ToString(), resolver.ForeignInitializer.TableKey,
                out var legendField, out var filterField, out var labelField);
            foreach (var field in new EntityMirrorLayerField[] { filterField, legendField, labelField }.Where(f => f != null))
                field.Relationship = hostRelationship?.InputData.RelationshipName;
            filterFields.Add(filterField);
            legendFields.Add(legendField);
            if (labelField != null)
                labelFields.Add(labelField);
            return true;
        }

        /// <summary>
        /// The layer entity's key as a hidden filter field, which selects features by their ID.
        /// </summary>
        public static EntityMirrorFilterField BuildHiddenIDField(IRoadsoftShapeDBSet shapeDBSet)
        {
            var initializer = shapeDBSet.EntityInitializer;
            return new EntityMirrorFilterField
            {
                LayerTypeID = LayerTypeID(shapeDBSet),
                FieldName = initializer.KeyPair.Value.Name,
                DisplayName = initializer.Type.DisplayName() + " ID",
                SourceTable = initializer.TableKey,
                SourceColumn = initializer.KeyPair.Value.Name,
                DataType = initializer.KeyPair.Value.Type.ToString(),
                IsHidden = true
            };
        }

        /// <summary>
        /// The fields every entity-mirror asset table has: whether the asset was added or moved in the
        /// field. They are in the layer's own table; the layer is set by the caller.
        /// </summary>
        public static List<EntityMirrorFilterField> ManuallyBuiltFilterFields()
        {
            return new List<EntityMirrorFilterField>
            {
                new EntityMirrorFilterField { FieldName = "IsNew", DisplayName = "Added in the Field", SourceColumn = "IsNew", DataType = SqlDbType.Bit.ToString() },
                new EntityMirrorFilterField { FieldName = "IsAdjusted", DisplayName = "Moved in the Field", SourceColumn = "IsAdjusted", DataType = SqlDbType.Bit.ToString() }
            };
        }

        /// <summary>
        /// Stores the filter fields, replacing a layer's field of the same name. A field without a
        /// layer or table gets the set's layer and entity table.
        /// </summary>
        public static void CreateFilterFields(IRoadsoftShapeDBSet shapeDBSet, List<EntityMirrorFilterField> filterFields)
        {
            Write(shapeDBSet, filterFields, null, true);
        }

        public static void CreateLegendFields(IRoadsoftShapeDBSet shapeDBSet, List<RSLegendFieldFlatModel> legendFields, RoadsoftLayerType layerType)
        {
            Write(shapeDBSet, legendFields, layerType, true);
        }

        public static void CreateLabelFields(IRoadsoftShapeDBSet shapeDBSet, List<EntityMirrorLabelField> labelFields, RoadsoftLayerType layerType)
        {
            Write(shapeDBSet, labelFields, layerType, true);
        }

        /// <summary>
        /// Stores the label field unless the layer already has one of its name.
        /// </summary>
        public static void CreateLabelFieldIfNotExists(IRoadsoftShapeDBSet shapeDBSet, EntityMirrorLabelField labelField, RoadsoftLayerType layerType)
        {
            Write(shapeDBSet, new[] { labelField }, layerType, false);
        }

        /// <summary>
        /// Follows a change of the custom fields of the layer's entity or of an entity that travels with
        /// it: new and changed columns become filter fields of the layer, removed ones are dropped.
        /// </summary>
        public static void UpdateFilterFields(this IRoadsoftShapeDBSet shapeDBSet, CustomFieldsDefinitionChangingEventArgs e)
        {
            var language = LanguageOf(shapeDBSet);
            var fields = e.NewColumns.Concat(e.ChangedColumns).Select(column => new EntityMirrorFilterField
            {
                LayerTypeID = LayerTypeID(shapeDBSet),
                FieldName = CustomFieldName(column),
                DisplayName = column.DisplayName ?? column.Name,
                SourceTable = language.TableKey(new TableAttribute(column.Table, column.Schema)),
                SourceColumn = column.Name,
                DataType = column.CustomType?.Type.ToString(),
                LookupTable = string.IsNullOrEmpty(column.LookupTableName) ? null : language.TableKey(new TableAttribute(column.LookupTableName, column.LookupTableSchema))
            }).ToList();
            Write(shapeDBSet, fields, null, true);
            var initializer = EnsureTable<EntityMirrorFilterField>(shapeDBSet);
            foreach (var column in e.RemovedColumns)
            {
                DALUtils.Inline.ExecuteNonQuery(shapeDBSet.ConnectionProvider, "DELETE FROM " + initializer.TableKey + " WHERE [LayerTypeID]=@LayerTypeID AND [FieldName]=@FieldName",
                    "@LayerTypeID", LayerTypeID(shapeDBSet), "@FieldName", CustomFieldName(column));
            }
        }

        private static void Parse(IRoadsoftShapeDBSet shapeDBSet, PropertyInfo property, string fieldName, string displayName, string table, string column, string dataType, string lookupTable,
            out RSLegendFieldFlatModel legendField, out EntityMirrorFilterField filterField, out EntityMirrorLabelField labelField)
        {
            filterField = new EntityMirrorFilterField
            {
                LayerTypeID = LayerTypeID(shapeDBSet),
                FieldName = fieldName,
                DisplayName = string.IsNullOrEmpty(displayName) ? property.DisplayName() : displayName + " - " + property.DisplayName(),
                SourceTable = table,
                SourceColumn = column,
                LookupTable = lookupTable,
                DataType = dataType,
                IsHidden = !property.IsBrowsable() && property.GetCustomAttribute<FilterFieldAttribute>(true) == null
            };
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            legendField = lookupTable != null || type == typeof(bool) ? NewField<RSLegendFieldFlatModel>(filterField) : null;
            labelField = property.GetCustomAttribute<RoadsoftLabelFieldAttribute>(true) != null ? NewField<EntityMirrorLabelField>(filterField) : null;
        }

        private static T NewField<T>(EntityMirrorLayerField source) where T : EntityMirrorLayerField, new()
        {
            return new T
            {
                LayerTypeID = source.LayerTypeID,
                FieldName = source.FieldName,
                DisplayName = source.DisplayName,
                SourceTable = source.SourceTable,
                SourceColumn = source.SourceColumn,
                Relationship = source.Relationship,
                LookupTable = source.LookupTable
            };
        }

        private static void Write<T>(IRoadsoftShapeDBSet shapeDBSet, IEnumerable<T> fields, RoadsoftLayerType layerType, bool replace) where T : EntityMirrorLayerField, new()
        {
            var initializer = EnsureTable<T>(shapeDBSet);
            var set = new DBSet<T>(shapeDBSet.ConnectionProvider, initializer.LanguageService);
            foreach (var field in fields.Where(f => f != null))
            {
                if (layerType != null)
                    field.RoadsoftLayerType = layerType;
                if (field.LayerTypeID == 0)
                    field.LayerTypeID = LayerTypeID(shapeDBSet);
                field.SourceTable = field.SourceTable ?? shapeDBSet.EntityInitializer.TableKey;
                var stored = DALUtils.Inline.GetScalar(shapeDBSet.ConnectionProvider, "SELECT [ID] FROM " + initializer.TableKey + " WHERE [LayerTypeID]=@LayerTypeID AND [FieldName]=@FieldName",
                    "@LayerTypeID", field.LayerTypeID, "@FieldName", field.FieldName);
                if (stored != null)
                {
                    if (!replace)
                        continue;
                    field.ID = Convert.ToInt32(stored, CultureInfo.InvariantCulture);
                }
                set.Save(field);
            }
        }

        private static EntityDBInitializer EnsureTable<T>(IRoadsoftShapeDBSet shapeDBSet)
        {
            var initializer = EntityDBInitializer.For(typeof(T), LanguageOf(shapeDBSet));
            DBContextManager.InitializeEntityDBInitializer(initializer, shapeDBSet.ConnectionProvider, shapeDBSet.DBContext, typeof(T).Name);
            return initializer;
        }

        private static ISQLLanguageService LanguageOf(IRoadsoftShapeDBSet shapeDBSet) => ((EntityDBInitializer)shapeDBSet.EntityInitializer).LanguageService;

        private static int LayerTypeID(IRoadsoftShapeDBSet shapeDBSet) => shapeDBSet.RoadsoftLayerType?.ID ?? 0;

        private static string CustomFieldName(CustomColumn column) => column.Table + "_" + column.Name;

        private static bool IsParsed(PropertyInfo property)
        {
            var filter = property.GetCustomAttribute<FilterFieldAttribute>(true);
            if (filter != null)
                return filter.IsFilterField;
            return property.IsBrowsable()
                   && !EntityMirrorParserConfiguration.ExcludedFromParseAttributes.Any(attribute => property.GetCustomAttributes(attribute, true).Any());
        }

        private static bool IsLookup(IRelationshipResolver resolver)
        {
            return HostColumn(resolver) != null && typeof(LookupValue).GetTypeInfo().IsAssignableFrom(resolver.ForeignRelationshipPropertyType.GetTypeInfo());
        }

        private static ColumnAttribute HostColumn(IRelationshipResolver resolver)
        {
            if (resolver.IsCollection || resolver.ForeignAttribute.Source == ForeignAttribute.TableAttributeSource.OtherTable)
                return null;
            return resolver.RelData.RelationshipColumns.FirstOrDefault();
        }

        private static SqlDbType SqlTypeOf(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
                return SqlDbType.Bit;
            if (type == typeof(int) || type == typeof(short) || type.GetTypeInfo().IsEnum)
                return SqlDbType.Int;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return SqlDbType.Decimal;
            return type == typeof(DateTime) ? SqlDbType.DateTime : SqlDbType.VarChar;
        }
    }
}

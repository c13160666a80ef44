using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.DB.PCL.Enums;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// An entity that a DBSet stores: it saves, deletes and reverts itself through its set.
    /// </summary>
    public interface IDatabaseEntity : IEntityModel, INotifyPropertyChanged
    {
        IDBSet DBSet { get; }
        bool IsDirty { get; }
        event EventHandler Saved;
    }

    public interface IDBSet
    {
        IEntityDBInitializer EntityInitializer { get; }
        CustomFieldHelper CustomFieldHelper { get; }
        IDBConnectionProvider ConnectionProvider { get; }
        DBContext DBContext { get; set; }
        string SelectString { get; }
        string SelectStringMinusExcludes(List<Type> excludedAttributes);
        IEnumerable Retrieve();
        object ToEntity(DataRow row, bool populateCollections);
        int Count();
        int CountWhere(string whereClause);
    }

    public interface IMirrorableShapeEntity : IDatabaseEntity
    {
        int ID { get; }
        int UID { get; set; }
        bool IsSelectedOnMap { get; set; }
        object LinearReference { get; }
    }

    /// <summary>
    /// An entity whose row has a companion custom-fields row (see CustomFieldHelper).
    /// </summary>
    public interface IInstanceDataEntity
    {
        CustomFieldTableInstance CustomData { get; set; }
        bool AllowCustomization { get; set; }
        bool CustomFieldDefinitionChangeInProgress { get; }
        EventHandler<CustomFieldForeignEntityEditEventArgs> EditCustomFieldLookup { get; set; }
        event EventHandler CustomFieldDataChanged;
        event EventHandler<CustomFieldsDefinitionChangedEventArgs> CustomFieldsDefinitionChanged;
    }

    /// <summary>
    /// One relationship of an entity type, declared by a [Foreign] property.
    /// </summary>
    public interface IRelationshipResolver
    {
        IEntityDBInitializer ForeignInitializer { get; }
        RelationshipData RelData { get; }
        RelationshipInputData InputData { get; }
        ForeignAttribute ForeignAttribute { get; }
        Type ForeignRelationshipPropertyType { get; }
        string PropertyDisplayName { get; }
        bool IsCollection { get; }
        bool ShowCollectionForm { get; }
        TAttribute GetCustomAttribute<TAttribute>() where TAttribute : Attribute;
        string Abbreviation();
        object GetRelationshipValue(IEntityModel model);
        bool HasUnitProperties(ref List<IRelationshipResolver> unitResolvers);
        string BuildJoin(JoinType joinType, string hostAlias, string foreignAlias, bool useSQLite, bool includeJunction);
    }

    public interface IAssociatedModel
    {
        object DefaultModel(int associationID);
    }

    /// <summary>
    /// A model that the list and edit screens create, order and edit in place for an owning asset.
    /// </summary>
    public interface IAssociatedModel<T> : IEditableObject
    {
        T DefaultModel(int associationID);
        IEnumerable<T> DefaultOrder(IEnumerable<T> items);
        bool IsValid(out string reason);
        event EventHandler IsDirtyChanged;
    }

    /// <summary>
    /// An activity (inspection, work order ...) recorded against an asset and listed with it.
    /// </summary>
    public interface IRoadsoftActivity<T> : IAssociatedModel<T>, IDatabaseEntity
    {
    }

    /// <summary>
    /// A part of an asset that is listed and edited with it (a pipe entrance of a structure).
    /// </summary>
    public interface IRoadsoftSubAsset<T> : IAssociatedModel<T>, IDatabaseEntity
    {
    }

    /// <summary>
    /// A relationship of an asset that leads to one of its activities or sub-assets.
    /// </summary>
    public class ModuleListModelType
    {
        public enum ModelType
        {
            Asset,
            Activity
        }

        public ModuleListModelType(IRelationshipResolver resolver, ModelType type)
        {
            Resolver = resolver;
            Type = type;
        }

        public IRelationshipResolver Resolver { get; }
        public ModelType Type { get; }
    }
}

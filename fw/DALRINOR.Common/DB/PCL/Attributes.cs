using System;
using System.Data;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Maps an entity class to a table. [Table(schema)] gives the schema only: the table is named after the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class TableAttribute : Attribute
    {
        /// <summary>Whether classes derived from the entity are stored with this attribute's table.</summary>
        public enum InheritanceRule
        {
            Inherit,
            DoNotInherit,
            NoInheritance = DoNotInherit
        }

        public TableAttribute(string schema)
        {
            Schema = schema;
        }

        public TableAttribute(string name, string schema, InheritanceRule inheritance = InheritanceRule.Inherit)
        {
            Name = name;
            Schema = schema;
            Inheritance = inheritance;
        }

        /// <summary>The table name, or null when the class name is the table name.</summary>
        public string Name { get; }

        public string Schema { get; }

        public InheritanceRule Inheritance { get; }

        /// <summary>Rows of this table may be edited by data collection (they go back with the collected data).</summary>
        public bool IsDataCollectEditable { get; set; }

        /// <summary>Exports and reports take the entity's custom-fields table along with it.</summary>
        public bool IncludeCustomFieldsTable { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Schema) ? Name : Schema + "." + Name;
    }

    /// <summary>Maps a property to a column of its entity's table.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name, SqlDbType type, int size = 0)
        {
            Name = name;
            Type = type;
            Size = size;
        }

        public string Name { get; }

        public SqlDbType Type { get; }

        /// <summary>Length of character and binary types; 0 when the type has none.</summary>
        public int Size { get; }

        public int Precision { get; set; }

        public int Scale { get; set; }
    }

    /// <summary>
    /// Marks a property that holds a related entity, lookup value or collection of entities.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ForeignAttribute : Attribute
    {
        /// <summary>Which table holds the key that links the two entities.</summary>
        public enum TableAttributeSource
        {
            /// <summary>The host entity's table has a column with the foreign entity's key.</summary>
            HostTable,
            /// <summary>The foreign entity's table has a column with the host's key.</summary>
            OtherTable
        }

        [Flags]
        public enum RelationshipFeature
        {
            None = 0,
            /// <summary>The related entity travels with its host when the host is exported.</summary>
            CarriedAlong = 1,
            /// <summary>The host reads and writes the link ID of the related entity.</summary>
            GetSetLinkedID = 2,
            /// <summary>The link is kept in memory between the two models.</summary>
            LinkInMemory = 4,
            /// <summary>The related entity is loaded when the host is retrieved.</summary>
            RetrieveLoad = 8,
            /// <summary>The related entity is saved when the host is saved.</summary>
            SaveLinked = 16
        }

        [Flags]
        public enum RelationalAction
        {
            None = 0,
            /// <summary>Deleting the host deletes the related model.</summary>
            DeleteModel = 1,
            /// <summary>The related model is shown embedded in the host and expanded.</summary>
            DependencyEmbedExpand = 2
        }

        public ForeignAttribute(string relationshipID, string relationshipName, TableAttributeSource source = TableAttributeSource.HostTable)
        {
            RelationshipID = relationshipID;
            RelationshipName = relationshipName;
            Source = source;
        }

        /// <summary>Identifies the kind of relationship (e.g. the shared key of lookup relationships).</summary>
        public string RelationshipID { get; }

        /// <summary>The relationship's name: the name of the property it is declared on.</summary>
        public string RelationshipName { get; }

        public TableAttributeSource Source { get; }

        public bool CreateForeignKey { get; set; } = true;

        public RelationalAction Actions { get; set; }

        public RelationshipFeature Features { get; set; }

        /// <summary>The property of the foreign entity that holds the host's key (with <see cref="TableAttributeSource.OtherTable"/>).</summary>
        public string LeafKeyPropertyName { get; set; }

        /// <summary>The foreign table's column that links a one-to-one relationship.</summary>
        public string OneToOneForeignColumnName { get; set; }
    }

    /// <summary>The property's value comes from a lookup held in the named member of the entity.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ForeignLookupAttribute : Attribute
    {
        public ForeignLookupAttribute(string lookupMemberName)
        {
            LookupMemberName = lookupMemberName;
        }

        public string LookupMemberName { get; }
    }

    /// <summary>No two values of the property may be equal within their set (e.g. lookup names).</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class UniqueAttribute : Attribute
    {
    }

    /// <summary>
    /// Lookup values that may not be chosen for the property: the named member returns them, and
    /// <see cref="Message"/> tells the user what to do instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class InvalidLookupSelectionAttribute : Attribute
    {
        public InvalidLookupSelectionAttribute(string invalidValuesMemberName, string message)
        {
            InvalidValuesMemberName = invalidValuesMemberName;
            Message = message;
        }

        public string InvalidValuesMemberName { get; }

        public string Message { get; }
    }
}

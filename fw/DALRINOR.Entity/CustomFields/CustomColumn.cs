using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.DAL;

namespace DALRINOR.Common.DB.PCL.DAL
{
    /// <summary>
    /// The kinds of value a user-defined custom field can hold, stored by ID in CustomColumn.CustomTypeID.
    /// </summary>
    public sealed class CustomType
    {
        /// <summary>
        /// Lookup columns are recognised by comparing CustomType.Guid with this value in
        /// AddCustomField and CustomLookups. It must therefore stay equal to the Guid of the Lookup
        /// entry below.
        /// </summary>
        public const string LookupGuid = "96D26ABC-D99C-44B1-9AFE-BB017E780058";

        /// <summary>
        /// Definitions store only CustomTypeID, so an ID here must stay unique and unchanged once
        /// rows use it. A stored ID missing from this list leaves CustomColumn.CustomType null.
        /// </summary>
        public static readonly IReadOnlyList<CustomType> TypeValues = new List<CustomType>
        {
            new CustomType(1, "Text", "3C0B4E8F-7E4B-4F52-9D3A-0F1F6E2B7A11", SqlDbType.VarChar, 255, typeof(string), "''"),
            new CustomType(2, "Whole Number", "5A7E2C91-1D4F-4B8E-A6C2-7B3D9E0F4C22", SqlDbType.Int, 0, typeof(int), "0"),
            new CustomType(3, "Decimal Number", "8D2F6B13-4C7A-4E9D-B1F5-2E6A8C0D5E33", SqlDbType.Decimal, 0, typeof(decimal), "0"),
            new CustomType(4, "Date", "1B9C3E57-6A2D-4F0B-8C4E-9D7F1A3B6F44", SqlDbType.DateTime, 0, typeof(DateTime), "NULL"),
            new CustomType(5, "Yes/No", "E4A1D7C2-9B3F-4D6E-A2C8-5F0B7E1D9A55", SqlDbType.Bit, 0, typeof(bool), "0"),
            new CustomType(6, "Lookup", LookupGuid, SqlDbType.Int, 0, typeof(int), "0")
        };

        private CustomType(int id, string name, string guid, SqlDbType type, int size, Type imitationType, string defaultValue)
        {
            ID = id;
            Name = name;
            Guid = guid;
            Type = type;
            Size = size;
            ImitationType = imitationType;
            DefaultValue = defaultValue;
        }

        public int ID { get; }
        public string Name { get; }
        public string Guid { get; }
        public SqlDbType Type { get; }
        public int Size { get; }

        /// <summary>
        /// The .NET type that edits and shows the value.
        /// </summary>
        public Type ImitationType { get; }

        /// <summary>
        /// The SQL literal a new column starts with.
        /// </summary>
        public string DefaultValue { get; }

        public override string ToString() => Name;
    }
}

namespace DALRINOR.Entity.Storage
{
    public interface ICustomColumn
    {
        ColumnAttribute Attribute { get; }
    }

    /// <summary>
    /// The definition of one user-defined field: a column of the [Schema].[Table] custom-fields table of an asset.
    /// Definitions are rows of [CustomFields].[CustomColumn].
    /// </summary>
    [Table("CustomColumn", "CustomFields")]
    public class CustomColumn : ICustomColumn
    {
        [Column("ID", SqlDbType.Int)]
        public int ID { get; set; }

        [Column("Name", SqlDbType.VarChar, 127)]
        public string Name { get; set; }

        [Column("DisplayName", SqlDbType.VarChar, 127)]
        public string DisplayName { get; set; }

        [Column("AbbreviatedName", SqlDbType.VarChar, 50)]
        public string AbbreviatedName { get; set; }

        [Column("Description", SqlDbType.VarChar, 500)]
        public string Description { get; set; }

        [Column("Table", SqlDbType.VarChar, 127)]
        public string Table { get; set; }

        [Column("Schema", SqlDbType.VarChar, 127)]
        public string Schema { get; set; }

        [Column("IsActive", SqlDbType.Bit)]
        public bool IsActive { get; set; } = true;

        [Column("LookupTableSchema", SqlDbType.VarChar, 127)]
        public string LookupTableSchema { get; set; }

        [Column("LookupTableName", SqlDbType.VarChar, 127)]
        public string LookupTableName { get; set; }

        [Column("CreatedDate", SqlDbType.DateTime)]
        public DateTime CreatedDate { get; set; }

        [Column("CustomTypeID", SqlDbType.Int)]
        public int CustomTypeID
        {
            // 0 means "no type". It is what a definition reads back when its CustomType is null.
            get => CustomType?.ID ?? 0;
            // FirstOrDefault does not throw on an unknown ID; it sets CustomType to null.
            // Attribute and AddCustomField need a non-null CustomType.
            set => CustomType = CustomType.TypeValues.FirstOrDefault(t => t.ID == value);
        }

        public CustomType CustomType { get; set; }

        /// <summary>
        /// Name becomes the physical column name. A Size of 0 means no length, so only Text gives
        /// VarChar(255); the other types use the SQL type alone.
        /// </summary>
        public ColumnAttribute Attribute => CustomType.Size > 0
            ? new ColumnAttribute(Name, CustomType.Type, CustomType.Size)
            : new ColumnAttribute(Name, CustomType.Type);

        public override string ToString() => DisplayName ?? Name;
    }

    public class CustomFieldDBContext : DBContext
    {
        public CustomFieldDBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        public DBSet<CustomColumn> CustomColumns { get; set; }
    }
}

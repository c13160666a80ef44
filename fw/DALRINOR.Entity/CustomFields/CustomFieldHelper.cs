using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Common.DB.PCL.CustomFields
{
    public class CustomFieldsDefinitionChangingEventArgs : EventArgs
    {
        public CustomFieldsDefinitionChangingEventArgs(List<CustomColumn> newColumns, List<CustomColumn> removedColumns,
            List<CustomColumn> changedColumns, CustomFieldHelper customFieldHelper)
        {
            // Null lists become empty lists, so handlers can enumerate all three without checks.
            NewColumns = newColumns ?? new List<CustomColumn>();
            RemovedColumns = removedColumns ?? new List<CustomColumn>();
            ChangedColumns = changedColumns ?? new List<CustomColumn>();
            CustomFieldHelper = customFieldHelper;
        }

        public List<CustomColumn> NewColumns { get; }
        public List<CustomColumn> RemovedColumns { get; }
        public List<CustomColumn> ChangedColumns { get; }
        public CustomFieldHelper CustomFieldHelper { get; }
    }

    public class CustomFieldsDefinitionChangedEventArgs : EventArgs
    {
        public CustomFieldsDefinitionChangedEventArgs(List<CustomColumn> newColumns)
        {
            NewColumns = newColumns;
        }

        public List<CustomColumn> NewColumns { get; }
    }

    /// <summary>
    /// Asks the host to edit the lookup table behind a lookup-type custom field.
    /// </summary>
    public class CustomFieldForeignEntityEditEventArgs : EventArgs
    {
        public CustomFieldForeignEntityEditEventArgs(CustomFieldInstance field)
        {
            Field = field;
        }

        public CustomFieldInstance Field { get; }
    }
}

namespace DALRINOR.Entity.Storage
{
    public abstract class CustomFieldHelperBase
    {
        /// <summary>
        /// The custom-field definitions of the open database (see <see cref="EntityStorageManager"/>).
        /// </summary>
        public static CustomFieldDBContext CustomFields => EntityStorageManager.CustomFieldDBContext;
    }

    /// <summary>
    /// The custom fields of the entity type of one DBSet: its companion custom-fields table, the columns defined on
    /// it, and the adding of new columns.
    /// </summary>
    public class CustomFieldHelper : CustomFieldHelperBase
    {
        private readonly IDBSet _Owner;
        private CustomFieldTableDBSet _CustomFieldsDBSet;

        internal CustomFieldHelper(IDBSet owner)
        {
            _Owner = owner;
        }

        public bool HasCustomFields => _Owner.EntityInitializer.CustomFieldsInitializer != null;

        /// <summary>
        /// Created once per helper on first use. It stays null when the entity type has no
        /// custom-fields initializer.
        /// </summary>
        public CustomFieldTableDBSet CustomFieldsDBSet =>
            !HasCustomFields ? null : _CustomFieldsDBSet ?? (_CustomFieldsDBSet = new CustomFieldTableDBSet((CustomFieldTableInitializer)_Owner.EntityInitializer.CustomFieldsInitializer, _Owner));

        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging;
        public event EventHandler<CustomFieldsDefinitionChangedEventArgs> CustomFieldsDefinitionChanged;

        /// <summary>
        /// Defines a new custom column on this entity's custom-fields table and adds it to the table. Unless
        /// <paramref name="keepName"/> is set (a definition imported with its column), the column gets a new name
        /// made from its display name.
        /// </summary>
        public void AddCustomField(CustomColumn column, bool keepName = false)
        {
            // Precondition: the definitions context must exist, or the new definition has nowhere
            // to be saved.
            var definitions = CustomFields ?? throw new InvalidOperationException("EntityStorageManager.Initialize must run before custom fields are added.");
            var table = CustomFieldsDBSet?.EntityInitializer.Table ?? throw new InvalidOperationException(_Owner.EntityInitializer.Type.Name + " has no custom fields.");
            // Table and Schema are always overwritten. CustomFieldTableInitializer.CustomColumns
            // finds definitions by these two values, so a mismatch would hide the column.
            column.Table = table.Name;
            column.Schema = table.Schema;
            // A date already carried by an imported definition is kept.
            if (column.CreatedDate == default(DateTime))
                column.CreatedDate = DateTime.Now;
            // The physical columns are read once, before any ALTER. The same set feeds both the
            // unique name and the check that skips ALTER for a column that already exists.
            var existingColumns = DBContextManager.ColumnNames(_Owner.ConnectionProvider, ((EntityDBInitializer)_Owner.EntityInitializer).LanguageService, table);
            // An empty name is replaced even when keepName is set.
            if (!keepName || string.IsNullOrEmpty(column.Name))
                column.Name = UniqueName(column.DisplayName ?? column.Name, existingColumns);

            if (column.CustomType.Guid == DALRINOR.Common.DB.PCL.DAL.CustomType.LookupGuid)
            {
                if (string.IsNullOrEmpty(column.LookupTableName))
                {
                    column.LookupTableSchema = table.Schema;
                    column.LookupTableName = CustomLookupDBSet.LookupTableName(table.Name, column.Name);
                }
                var lookupSet = new CustomLookupDBSet(_Owner.ConnectionProvider, ((EntityDBInitializer)_Owner.EntityInitializer).LanguageService, column);
                var lookupInitializer = (EntityDBInitializer)lookupSet.EntityInitializer;
                // The lookup table is created before the column is added, and only if it is
                // missing, so re-adding a definition does not fail on an existing table.
                if (!DBContextManager.TableExists(_Owner.ConnectionProvider, lookupInitializer.LanguageService, lookupInitializer.Table))
                    DALUtils.Inline.ExecuteNonQuery(_Owner.ConnectionProvider, lookupInitializer.CreateSqlScript);
            }

            var newColumns = new List<CustomColumn> { column };
            // Raised before the ALTER and the save, so handlers still see the table without the
            // new column. The null changed list reaches handlers as an empty list.
            CustomFieldsDefinitionChanging?.Invoke(this, new CustomFieldsDefinitionChangingEventArgs(newColumns, new List<CustomColumn>(), null, this));
            // An imported column that already exists in the table is not added again; only its
            // definition row is saved.
            if (!existingColumns.Contains(column.Name))
            {
                var language = ((EntityDBInitializer)_Owner.EntityInitializer).LanguageService;
                DALUtils.Inline.ExecuteNonQuery(_Owner.ConnectionProvider, "ALTER TABLE " + language.TableKey(table) + " ADD "
                    + language.CreateColumnDefinition(column.Attribute, column.CustomType.DefaultValue));
            }
            // Save first, then clear the cached column list, so the next CustomColumns read
            // includes the new definition. Changed is raised only after both.
            definitions.CustomColumns.Save(column);
            ((CustomFieldTableInitializer)CustomFieldsDBSet.EntityInitializer).ResetCustomColumns();
            CustomFieldsDefinitionChanged?.Invoke(this, new CustomFieldsDefinitionChangedEventArgs(newColumns));
        }

        /// <summary>
        /// The lookups behind the lookup-type custom columns of this entity.
        /// </summary>
        public IEnumerable<IEnhancedLookup> CustomLookups =>
            (CustomFieldsDBSet?.CustomColumns ?? Enumerable.Empty<CustomColumn>())
            .Where(c => c.CustomType?.Guid == DALRINOR.Common.DB.PCL.DAL.CustomType.LookupGuid && !string.IsNullOrEmpty(c.LookupTableName))
            .Select(c => new EntityMirrorLookup<CustomLookupValue>(new CustomLookupDBSet(_Owner.ConnectionProvider, ((EntityDBInitializer)_Owner.EntityInitializer).LanguageService, c)))
            .ToList();

        /// <summary>
        /// Requires HasCustomFields; CustomFieldsDBSet is null otherwise. The same holds for
        /// SaveInstance and DeleteInstance.
        /// </summary>
        internal CustomFieldTableInstance RetrieveInstance(int id, DbTransaction transaction) => CustomFieldsDBSet.RetrieveInstance(id, transaction);

        /// <summary>
        /// Without custom fields this returns a row with no columns rather than null.
        /// </summary>
        internal CustomFieldTableInstance BlankInstance() => new CustomFieldTableInstance(CustomFieldsDBSet?.CustomColumns.ToList() ?? new List<CustomColumn>());

        internal void SaveInstance(CustomFieldTableInstance instance, int id, string guid) => CustomFieldsDBSet.SaveInstance(instance, id, guid);

        internal void DeleteInstance(int id) => CustomFieldsDBSet.DeleteInstance(id);

        /// <summary>
        /// "Pipe Depth (ft)" becomes PipeDepthft, then PipeDepthft2 ... when taken.
        /// </summary>
        private static string UniqueName(string displayName, HashSet<string> taken)
        {
            var builder = new StringBuilder();
            foreach (var c in displayName ?? string.Empty)
            {
                // Only letters, digits and underscores survive, so spaces and punctuation drop
                // out.
                if (char.IsLetterOrDigit(c) || c == '_')
                    builder.Append(c);
            }
            // Gives the name a leading letter: "2nd Check" becomes CF2ndCheck, and a name with
            // nothing usable becomes CF.
            if (builder.Length == 0 || char.IsDigit(builder[0]))
                builder.Insert(0, "CF");
            var name = builder.ToString();
            // The builder itself never changes, so each try replaces the suffix rather than adding
            // to it: PipeDepthft2, then PipeDepthft3.
            for (int i = 2; taken.Contains(name); i++)
                name = builder + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return name;
        }
    }
}

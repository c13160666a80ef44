using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// A value of the lookup table behind a lookup-type custom column: [Schema].[CustomFieldsTable_LK_Column].
    /// </summary>
    public class CustomLookupValue : EntityMirrorLookupValue<CustomLookupValue>
    {
    }

    /// <summary>
    /// The lookup table of one lookup-type custom column.
    /// </summary>
    public class CustomLookupDBSet : DBSet<CustomLookupValue>
    {
        private static readonly Dictionary<string, EntityDBInitializer> _Initializers = new Dictionary<string, EntityDBInitializer>();
        private readonly EntityDBInitializer _Initializer;

        public CustomLookupDBSet(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService, CustomColumn column)
            : base(connectionProvider, languageService)
        {
            var table = new TableAttribute(column.LookupTableName, column.LookupTableSchema);
            var key = LanguageService.Implementation + ":" + LanguageService.TableKey(table);
            lock (_Initializers)
            {
                if (!_Initializers.TryGetValue(key, out _Initializer))
                {
                    _Initializer = new CustomLookupTableInitializer(table, LanguageService);
                    _Initializers.Add(key, _Initializer);
                }
            }
        }

        public override IEntityDBInitializer EntityInitializer => _Initializer;

        /// <summary>
        /// The lookup table name of a custom column on a custom-fields table.
        /// </summary>
        internal static string LookupTableName(string customFieldsTable, string columnName) => customFieldsTable + "_LK_" + columnName;

        private sealed class CustomLookupTableInitializer : EntityDBInitializer
        {
            public CustomLookupTableInitializer(TableAttribute table, ISQLLanguageService languageService)
                : base(typeof(CustomLookupValue), table, languageService)
            {
            }
        }
    }
}

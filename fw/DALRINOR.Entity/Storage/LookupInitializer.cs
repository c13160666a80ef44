using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// The mapping of a lookup value type to its zlk table (ID, Abbreviation, Description). The values themselves come
    /// from the type's lookup, which loads and caches the table.
    /// </summary>
    internal class LookupInitializer : EntityDBInitializer
    {
        private readonly EnhancedLookupValue _Sample;

        public LookupInitializer(Type type, ISQLLanguageService languageService) : this(type, Sample(type), languageService)
        {
        }

        private LookupInitializer(Type type, EnhancedLookupValue sample, ISQLLanguageService languageService)
            : base(type, TableOf(sample?.Table ?? type.Name), languageService)
        {
            _Sample = sample;
            KeyPair = ColumnAttributes.FirstOrDefault(kvp => kvp.Value.Name == "ID");
            KeyIsIdentity = true;
        }

        /// <summary>
        /// Lookup values without a [Table] of their own live in a zlk table that their lookup loads.
        /// </summary>
        public static bool IsLookupValueType(Type type) => typeof(LookupValue).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo())
                                                           && type.GetTypeInfo().GetCustomAttribute<TableAttribute>(true) == null;

        public IEnhancedLookup Lookup => _Sample?.Lookup;

        public object Find(int id)
        {
            var values = Lookup as IEnumerable;
            return values?.OfType<LookupValue>().FirstOrDefault(v => v.ID == id);
        }

        /// <summary>
        /// Lookup value types answer Table and Lookup from constants, so an instance is made without running a constructor.
        /// </summary>
        private static EnhancedLookupValue Sample(Type type)
        {
            if (!typeof(EnhancedLookupValue).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()) || type.GetTypeInfo().IsAbstract || type.GetTypeInfo().ContainsGenericParameters)
                return null;
            return (EnhancedLookupValue)FormatterServices.GetUninitializedObject(type);
        }

        private static TableAttribute TableOf(string table)
        {
            var dot = table.IndexOf('.');
            return dot < 0 ? new TableAttribute(table, null) : new TableAttribute(table.Substring(dot + 1), table.Substring(0, dot));
        }
    }
}

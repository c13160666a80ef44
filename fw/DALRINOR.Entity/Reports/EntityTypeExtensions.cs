using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Where a property is placed in generated reports by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportConfigurationAttribute : Attribute
    {
        public int DefaultIndex { get; set; }
    }

    public static class EntityTypeExtensions
    {
        /// <summary>
        /// Whether values of the type are lookup values (rows of a code table).
        /// </summary>
        public static bool IsLookupValue(this Type type) => typeof(LookupValue).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo());

        /// <summary>
        /// The unit properties of a value property: the host's properties named after it plus "Unit" (Diameter -> DiameterUnit).
        /// </summary>
        public static bool HasUnitProperties(this PropertyInfo property, Type hostType, out List<PropertyInfo> unitProperties)
        {
            var unitName = property.Name + "Unit";
            unitProperties = hostType.GetRuntimeProperties().Where(p => p.Name == unitName).GroupBy(p => p.Name).Select(g => g.First()).ToList();
            return unitProperties.Count > 0;
        }

        /// <summary>
        /// The short caption of a property: its [Abbreviation], else its display name.
        /// </summary>
        public static string Abbreviation(this PropertyInfo property)
        {
            return property.GetCustomAttribute<AbbreviationAttribute>(true)?.Abbreviation
                   ?? property.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName
                   ?? property.Name;
        }
    }
}

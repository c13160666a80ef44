using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.Enums;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Entity-level SQL built in a dialect: the select list and FROM clause of an entity's table.
    /// </summary>
    public static class EntitySqlBuilderExtensions
    {
        /// <summary>
        /// "[table].[column], ..." for every stored column of the entity (and, with <paramref name="includeRelationships"/>,
        /// the key columns of the references it holds); each column name is recorded with its table key.
        /// </summary>
        public static string BuildCommaDelimetedSelectList(this ISQLLanguageService languageService, IEntityDBInitializer initializer,
            bool includeRelationships, Dictionary<string, string> columnsAndTables)
        {
            var tableKey = languageService.TableKey(initializer.Table);
            var columns = initializer.ColumnAttributes.Values.Select(c => c.Name).ToList();
            if (includeRelationships)
            {
                columns.AddRange(initializer.RelationshipResolvers.Cast<RelationshipResolver>().Where(r => r.AddsHostColumn).Select(r => r.HostColumn.Name));
            }
            foreach (var column in columns.Where(c => !columnsAndTables.ContainsKey(c)))
            {
                columnsAndTables.Add(column, tableKey);
            }
            return string.Join(", ", columns.Select(c => tableKey + ".[" + c + "]"));
        }

        /// <summary>
        /// "FROM [table]", followed with <paramref name="includeRelationships"/> by a LEFT OUTER JOIN for each reference
        /// the entity holds.
        /// </summary>
        public static string BuildEntityFromAndJoins(this ISQLLanguageService languageService, IEntityDBInitializer initializer, bool includeRelationships)
        {
            var from = new StringBuilder("FROM " + languageService.TableKey(initializer.Table));
            if (includeRelationships)
            {
                foreach (var resolver in initializer.RelationshipResolvers.Cast<RelationshipResolver>().Where(r => r.HostColumn != null))
                {
                    from.Append(Environment.NewLine).Append(resolver.BuildJoin(JoinType.LeftOuter, "", "", false,
                        languageService.Implementation == SqlImplementation.SQLite));
                }
            }
            return from.ToString();
        }
    }

    public class LookupEditEventArgs : EventArgs
    {
        public LookupEditEventArgs(PropertyInfo propertyInfo, object targetInstance)
        {
            PropertyInfo = propertyInfo;
            TargetInstance = targetInstance;
        }

        public PropertyInfo PropertyInfo { get; }
        public object TargetInstance { get; }
    }
}

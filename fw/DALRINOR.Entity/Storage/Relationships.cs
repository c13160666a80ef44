/*
 * Maps an entity property that carries a ForeignAttribute to the key columns that store it and to
 * the SQL that creates and joins them. RelationshipResolver is built from the host's initializer,
 * the property and the attribute, and resolves the foreign side's initializer the first time it is
 * needed. The first read of RelData decides where the key lives and caches the answer: a column on
 * the foreign table that points back at the host, a generated junction table for collections, or a
 * column on the host named after the relationship. BuildJoin, HostColumn and LeafColumn all read
 * those same cached columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.DB.PCL.Enums;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Holds the host side of one relationship: the initializer of the declaring entity, the
    /// property, and the name that junction-table and key-column names are built from.
    /// </summary>
    public class RelationshipInputData
    {
        public RelationshipInputData(EntityDBInitializer hostInitializer, PropertyInfo propertyInfo, string relationshipName)
        {
            HostInitializer = hostInitializer;
            PropertyInfo = propertyInfo;
            RelationshipName = relationshipName;
        }

        public EntityDBInitializer HostInitializer { get; }
        public PropertyInfo PropertyInfo { get; }
        public string RelationshipName { get; }
    }

    public class RelationshipQueries
    {
        public RelationshipQueries(string createRelationship)
        {
            CreateRelationship = createRelationship;
        }

        public string CreateRelationship { get; }
    }

    /// <summary>
    /// The table that links the two sides of a many-to-many relationship: one row per (host ID, foreign ID).
    /// </summary>
    public class JunctionTable
    {
        public JunctionTable(TableAttribute table, ColumnAttribute primaryColumn, ColumnAttribute foreignColumn)
        {
            Table = table;
            PrimaryColumn = primaryColumn;
            ForeignColumn = foreignColumn;
        }

        public TableAttribute Table { get; }
        public ColumnAttribute PrimaryColumn { get; }
        public ColumnAttribute ForeignColumn { get; }
        /// <summary>
        /// RelData leaves EntityDescriptor unset, so a junction table it builds counts as default.
        /// </summary>
        public bool IsDefaultJunctionTable => EntityDescriptor == null;
        public IEntityDBInitializer EntityDescriptor { get; set; }
    }

    /// <summary>
    /// Where the keys of a relationship are stored: <see cref="RelationshipColumns"/> are on the host table for a
    /// reference held by the host, on the foreign table when the foreign rows point back at the host.
    /// </summary>
    public class RelationshipData
    {
        public List<ColumnAttribute> RelationshipColumns { get; } = new List<ColumnAttribute>();
        public JunctionTable JunctionTable { get; set; }
        public bool HasJunctionTable => JunctionTable != null;
        public RelationshipQueries Queries { get; set; }
    }

    public class RelationshipResolver : IRelationshipResolver
    {
        private IEntityDBInitializer _ForeignInitializer;
        private RelationshipData _RelData;

        public RelationshipResolver(EntityDBInitializer hostInitializer, PropertyInfo property, ForeignAttribute foreignAttribute)
        {
            ForeignAttribute = foreignAttribute;
            InputData = new RelationshipInputData(hostInitializer, property, foreignAttribute.RelationshipName);
            var propertyType = property.PropertyType;
            // A property counts as a collection only if its type is generic and enumerable, and
            // not string. List<Photo> yields element type Photo. A Photo[] array is not generic,
            // so it is treated as a single reference of type Photo[]. For a Dictionary<K,V> only
            // the first type argument, K, is taken.
            IsCollection = propertyType != typeof(string) && propertyType.GetTypeInfo().IsGenericType
                && typeof(IEnumerable).GetTypeInfo().IsAssignableFrom(propertyType.GetTypeInfo());
            ForeignRelationshipPropertyType = IsCollection ? propertyType.GenericTypeArguments[0] : propertyType;
        }

        public ForeignAttribute ForeignAttribute { get; }
        public RelationshipInputData InputData { get; }
        public Type ForeignRelationshipPropertyType { get; }
        public bool IsCollection { get; }
        public bool KeyIsInForeignTable => ForeignAttribute.Source == ForeignAttribute.TableAttributeSource.OtherTable;
        public bool IsLookup => ForeignInitializer is LookupInitializer;

        /// <summary>
        /// The foreign initializer is created on first use with the host's language service and
        /// then reused. IsLookup and every RelData branch that reads the foreign side depend on it.
        /// </summary>
        public IEntityDBInitializer ForeignInitializer =>
            _ForeignInitializer ?? (_ForeignInitializer = EntityDBInitializer.For(ForeignRelationshipPropertyType, InputData.HostInitializer.LanguageService));

        /// <summary>
        /// The host column holding the foreign ID ("[RelationshipName]ID"), when the host holds the reference.
        /// </summary>
        public ColumnAttribute HostColumn => !KeyIsInForeignTable && !IsCollection ? RelData.RelationshipColumns.First() : null;

        /// <summary>
        /// Whether the host column is one the relationship adds to the host's table: false when the host declares a
        /// column of that name itself (the key is then stored once, in that column).
        /// </summary>
        public bool AddsHostColumn => HostColumn != null && !InputData.HostInitializer.ColumnAttributes.Values.Any(c => c.Name == HostColumn.Name);

        /// <summary>
        /// The foreign column holding the host ID, when the foreign rows point back at the host.
        /// </summary>
        public ColumnAttribute LeafColumn => KeyIsInForeignTable ? RelData.RelationshipColumns.First() : null;

        /// <summary>
        /// The result is built once and cached, so changes made to the host or foreign initializers
        /// afterwards are not picked up.
        /// </summary>
        public RelationshipData RelData
        {
            get
            {
                if (_RelData == null)
                {
                    var data = new RelationshipData();
                    var host = InputData.HostInitializer;
                    if (KeyIsInForeignTable)
                    {
                        // The leaf column is the foreign column whose property matches the leaf
                        // name. If no property matches, a new Int column takes that name. If no
                        // name is given at all, the column is named after the host type plus "ID",
                        // for example "InspectionID".
                        var leafName = ForeignAttribute.LeafKeyPropertyName ?? ForeignAttribute.OneToOneForeignColumnName;
                        var leaf = ForeignInitializer.ColumnAttributes.FirstOrDefault(kvp => kvp.Key.Name == leafName).Value
                                   ?? new ColumnAttribute(leafName ?? host.Type.Name + "ID", SqlDbType.Int);
                        data.RelationshipColumns.Add(leaf);
                    }
                    else if (IsCollection)
                    {
                        // For host table dbo.Inspection and relationship "Photos" of List<Photo>,
                        // this gives table dbo.Inspection_Photos with columns InspectionID and
                        // PhotoID. The column names come from type names, not from table names.
                        var junction = new JunctionTable(new TableAttribute(host.Table.Name + "_" + InputData.RelationshipName, host.Table.Schema),
                            new ColumnAttribute(host.Type.Name + "ID", SqlDbType.Int),
                            new ColumnAttribute(ForeignRelationshipPropertyType.Name + "ID", SqlDbType.Int));
                        data.JunctionTable = junction;
                        data.RelationshipColumns.Add(junction.PrimaryColumn);
                        var language = host.LanguageService;
                        // Both columns are NOT NULL and together form the primary key, so each
                        // host/foreign pair can be stored only once.
                        data.Queries = new RelationshipQueries("CREATE TABLE " + language.TableKey(junction.Table) + " ("
                            + language.CreateColumnDefinition(junction.PrimaryColumn, null) + " NOT NULL, "
                            + language.CreateColumnDefinition(junction.ForeignColumn, null) + " NOT NULL, PRIMARY KEY ("
                            + junction.PrimaryColumn.Name + ", " + junction.ForeignColumn.Name + "))");
                    }
                    else
                    {
                        // For a host-held reference named "Road", the column is RoadID.
                        // AddsHostColumn later checks whether the host already declares a column
                        // with that name.
                        data.RelationshipColumns.Add(new ColumnAttribute(InputData.RelationshipName + "ID", SqlDbType.Int));
                    }
                    // Every case except a junction table gets an index on its key column, placed
                    // on the table that stores the key. A reference "Road" on host dbo.Inspection
                    // gives IX_dbo_Inspection_RoadID. IF NOT EXISTS lets the statement run again
                    // against an existing database.
                    if (data.Queries == null)
                    {
                        var table = KeyIsInForeignTable ? ForeignInitializer : host;
                        var column = data.RelationshipColumns[0].Name;
                        data.Queries = new RelationshipQueries("CREATE INDEX IF NOT EXISTS IX_" + table.Table.Schema + "_" + table.Table.Name + "_" + column
                            + " ON " + table.TableKey + " (" + column + ")");
                    }
                    _RelData = data;
                }
                return _RelData;
            }
        }

        /// <summary>
        /// Whether the related models get a list form of their own; [ViewForm(Show = false)] turns it off.
        /// </summary>
        public bool ShowCollectionForm => InputData.PropertyInfo.GetCustomAttribute<ViewFormAttribute>(true)?.Show ?? true;

        /// <summary>
        /// Falls back to the property's own name when it has no DisplayNameAttribute.
        /// </summary>
        public string PropertyDisplayName => InputData.PropertyInfo.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? InputData.PropertyInfo.Name;

        public TAttribute GetCustomAttribute<TAttribute>() where TAttribute : Attribute
        {
            return InputData.PropertyInfo.GetCustomAttribute<TAttribute>(true);
        }

        /// <summary>
        /// Tries the AbbreviationAttribute first, then the display name, and finally the property
        /// name.
        /// </summary>
        public string Abbreviation()
        {
            return InputData.PropertyInfo.GetCustomAttribute<AbbreviationAttribute>(true)?.Abbreviation ?? PropertyDisplayName;
        }

        /// <summary>
        /// Reads the property by reflection, so the model must be an instance of the host type.
        /// </summary>
        public object GetRelationshipValue(IEntityModel model)
        {
            return InputData.PropertyInfo.GetValue(model);
        }

        /// <summary>
        /// Unit relationships are the host's relationships named after this one plus "Unit" (Diameter -> DiameterUnit).
        /// </summary>
        public bool HasUnitProperties(ref List<IRelationshipResolver> unitResolvers)
        {
            // The ref list is always replaced, and is empty when no relationship matches. For
            // "Diameter" it collects the host's relationships named "DiameterUnit".
            var unitName = InputData.RelationshipName + "Unit";
            unitResolvers = InputData.HostInitializer.RelationshipResolvers.Where(r => r.InputData.RelationshipName == unitName).ToList();
            return unitResolvers.Count > 0;
        }

        /// <summary>
        /// The JOIN clause that reaches the foreign table from the host table. Empty aliases mean the full table keys;
        /// with <paramref name="throughJunction"/> a many-to-many relationship is joined through its junction table.
        /// </summary>
        public string BuildJoin(JoinType joinType, string foreignAlias, string hostAlias, bool throughJunction, bool sqlite)
        {
            // The dialect comes from the sqlite flag rather than from the host's language service,
            // so one resolver can write a join for either database.
            var language = SQLLanguageService.GetImplementation(sqlite ? SqlImplementation.SQLite : SqlImplementation.MicrosoftSql);
            var join = joinType == JoinType.LeftOuter ? "LEFT OUTER JOIN " : "INNER JOIN ";
            var host = string.IsNullOrEmpty(hostAlias) ? language.TableKey(InputData.HostInitializer.Table) : hostAlias;
            var foreignTable = language.TableKey(ForeignInitializer.Table);
            var foreign = string.IsNullOrEmpty(foreignAlias) ? foreignTable : foreignAlias;
            var foreignClause = join + foreignTable + (string.IsNullOrEmpty(foreignAlias) ? "" : " " + foreignAlias);
            // The foreign side is joined on its key column, or on "ID" when it has none. The host
            // side is always joined on its ID column.
            var foreignKey = ForeignInitializer.KeyPair.Value?.Name ?? "ID";
            // Without throughJunction, only the junction table is joined, on host ID equal to its
            // host column. With it, a second clause then joins the foreign table on the junction's
            // foreign column equal to the foreign key. Both clauses use the same join type.
            if (RelData.HasJunctionTable)
            {
                var junction = language.TableKey(RelData.JunctionTable.Table);
                var junctionJoin = join + junction + " ON " + host + ".ID=" + junction + "." + RelData.JunctionTable.PrimaryColumn.Name;
                return throughJunction
                    ? junctionJoin + Environment.NewLine + foreignClause + " ON " + junction + "." + RelData.JunctionTable.ForeignColumn.Name + "=" + foreign + "." + foreignKey
                    : junctionJoin;
            }
            // A leaf key joins on foreign leaf column equal to host ID. A host-held key joins on a
            // host column such as RoadID equal to the foreign key.
            return KeyIsInForeignTable
                ? foreignClause + " ON " + foreign + "." + LeafColumn.Name + "=" + host + ".ID"
                : foreignClause + " ON " + host + "." + RelData.RelationshipColumns[0].Name + "=" + foreign + "." + foreignKey;
        }

        /// <summary>
        /// Gives host type and relationship name, for example "Inspection.Road".
        /// </summary>
        public override string ToString() => InputData.HostInitializer.Type.Name + "." + InputData.RelationshipName;
    }
}

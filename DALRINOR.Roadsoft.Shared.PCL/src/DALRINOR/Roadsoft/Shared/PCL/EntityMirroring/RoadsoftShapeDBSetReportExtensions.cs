/*
 * Generates the SQL text and report field descriptions a report layout uses to print a shape
 * layer's assets, the sub-entities hanging off those assets, or one asset's print screen. Each
 * public builder collects a select list, a join list and a where clause in StringBuilders. It
 * fills them through JoinEntityFieldsToReportQuery (entity columns and lookup joins) and
 * JoinLinearReference (road, intersection and milepost columns for the layer's reference type),
 * then wraps them with BuildFullReportQuery or gathers them into a list of queries. Field widths
 * come from longest-value queries run against the database while the report is built, so building
 * issues live queries per reported column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL.Enums;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
   /// <summary>
   /// Holds no static state: every call creates its own StringBuilders, join logs and field lists,
   /// so separate calls don't affect one another. The select fragments appended by the helpers each
   /// end with ", ", and the final query text trims that trailing comma and space, so helpers can
   /// be called in any number without tracking which column comes last.
   /// </summary>
   public static class RoadsoftShapeDBSetReportExtensions
   {
      /// <summary>
      /// Wraps the lookup of a property's ReportScriptAttribute so JoinEntityFieldsToReportQuery
      /// can copy its script text onto each detail field.
      /// </summary>
      static class PropertyInfoExtensions
      {
         /// <summary>
         /// Returns the VBScript text of the first ReportScriptAttribute found on the property, or
         /// an empty string when there is none, so callers can assign the result directly without a
         /// null check.
         /// </summary>
         public static string VBScript(PropertyInfo propInfo)
         {
            // Tries the attributes declared on the property itself first. The result must both be
            // a ReportScriptAttribute array and contain at least one element before index 0 is
            // read.
            if (propInfo.GetCustomAttributes(typeof(ReportScriptAttribute), false) is ReportScriptAttribute[] vbSettings && vbSettings.Count() != 0)
            {
               return vbSettings[0].VBScript;
            }
            // Falls back to a lookup that also allows inherited attributes. Only the first element
            // is used, so when several attributes are present the remaining ones are ignored.
            if (propInfo.GetCustomAttributes(typeof(ReportScriptAttribute), true) is ReportScriptAttribute[] vbSettings2 && vbSettings2.Count() != 0)
            {
               return vbSettings2[0].VBScript;
            }
            return "";
         }
      }

      private static string BuildFullReportQuery(EntityDBInitializer entityInitializer, StringBuilder select,
         StringBuilder fromJoins, StringBuilder where)
      {
         string tableName = entityInitializer.Table.Name;
         string tableSchema = entityInitializer.Table.Schema;

         // The select text is trimmed of commas and spaces at both ends, which drops the trailing
         // ", " left by the last fragment. For example, "SELECT A.ID AS 'x', A.Name AS 'colName',
         // " becomes "SELECT A.ID AS 'x', A.Name AS 'colName'". The #Filter join names the table
         // passed in as schema.table, so fromJoins must already bring that table into the query.
         string sp_query = "SET NOCOUNT ON;\r\n" +
                           "                    IF @IsFiltered=1\r\n" +
                           "                     BEGIN\r\n" +
                           "                        " + (select.ToString().Trim(new[] { ',', ' ' })) + "\r\n" +
                           fromJoins + Environment.NewLine +
                           "INNER JOIN #Filter ON " + tableSchema + "." + tableName + ".ID=#Filter.ID" +
                           "\r\n" + where + "\r\n" +
                           "                     END\r\n" +
                           "                    ELSE\r\n" +
                           "                     BEGIN\r\n" +
                           "                        " + (select.ToString().Trim(new[] { ',', ' ' })) + "\r\n" +
                           fromJoins +
                           "\r\n" + where + "\r\n" +
                           "                     END";
         return sp_query;
      }

      /// <summary>
      ///    Builds the report detail fields for a subentity of the shapedb set it is called from.
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="shapeDBSet"></param>
      /// <param name="foreignRel"></param>
      /// <param name="query">
      /// The sql that needs to be joined to the main report query to get the data for this sub report.</param>
      /// <param name="subReportQueryKey">
      /// This is used to match the data row from the main query to the data row of this report.</param>
      /// <param name="mostRecentOnly"></param>
      /// <param name="querySelect"></param>
      /// <param name="queryWhere"></param>
      /// <returns></returns>
      public static List<ReportDetailField> BuildReportSubEntityDetailFields<T>(
         this RoadsoftShapeDBSet<T> shapeDBSet, IRelationshipResolver foreignRel, out string query,
         out SubReportQueryKey subReportQueryKey, bool mostRecentOnly = false, string querySelect = "",
         string queryWhere = "") where T : class, IMirrorableShapeEntity, new()
      {
         // The fields and SQL built here describe the foreign (child) entity, but the query also
         // carries the host's ID. That lets each sub-report row be matched to its parent row in
         // the main report.
         var detailFields = new List<ReportDetailField>();

         
         var select = new StringBuilder();

         var foreignEDI = foreignRel.ForeignInitializer as EntityDBInitializer;
         var hostEDI = foreignRel.InputData.HostInitializer as EntityDBInitializer;

         // The key column names come from the table names. For a host table Ramp and a foreign
         // table Inspection, the parent column is "RampIDParent" and the child column is
         // "InspectionIDChild".
         subReportQueryKey = new SubReportQueryKey(foreignRel, $"{hostEDI.Table.Name}IDParent", $"{foreignEDI.Table.Name}IDChild");
         // The select starts with the two ID columns aliased to the key's column names. Every
         // later fragment is appended after them and ends in ", ".
         select.Append("SELECT " + foreignEDI.TableKey + ".ID AS '" + subReportQueryKey.ForeignIDColumnName + "', ");
         select.Append(hostEDI.TableKey + ".ID AS '" + subReportQueryKey.EntityIDColumnName + "', ");

         StringBuilder fromJoins = new StringBuilder();
         StringBuilder where = new StringBuilder();

         // The following JoinEntityFieldsToReportQuery call starts the FROM clause at the foreign
         // table. Because it passes foreignRel, it also walks the matching search list so the
         // joins back to the host table are added. It runs with filterOnReportAttribute false, so
         // ReportDefaultAttribute Show settings don't hide columns here.
         IDBSet dbSet = shapeDBSet.DBContext.GetDBSet(foreignEDI as IEntityDBInitializer);


         // Includes all the fields of the report.
         JoinEntityFieldsToReportQuery(shapeDBSet, dbSet, foreignEDI, shapeDBSet.ConnectionProvider, select, fromJoins, where, detailFields, false, foreignRel);

         // When only the newest record per parent is wanted, a MaxValueJoin is appended. It keeps
         // only foreign rows whose OccurrenceDate equals the maximum for their junction group.
         // Ties on that date keep every tied row.
         if (mostRecentOnly)
         {
            if (foreignRel.RelData.HasJunctionTable == true)
            {
               string datePropName = "OccurrenceDate";
               TableAttribute dateCol_Table = foreignRel.ForeignInitializer.Table;
               // The foreign entity must map a property named exactly OccurrenceDate. First throws
               // InvalidOperationException when no column attribute has that name.
               ColumnAttribute dateCol_DateColumn =
                  foreignRel.ForeignInitializer.ColumnAttributes.First(col => col.Key.Name == datePropName).Value;
               ColumnAttribute dateCol_PKeyColumn = foreignRel.ForeignInitializer.KeyPair.Value;
               TableAttribute jTable = foreignRel.RelData.JunctionTable.Table;
               ColumnAttribute jTablepKeyColumn = foreignRel.RelData.JunctionTable.PrimaryColumn;
               ColumnAttribute jPkeyforeignKey = foreignRel.RelData.JunctionTable.ForeignColumn;
               // Maps the arguments onto MaxValueJoin: the foreign table supplies the date and its
               // key column, and the junction table supplies the grouping column (its primary
               // column) and the column joined to the foreign key (its foreign column).
               string joinedTable = MaxValueJoin(dateCol_Table, dateCol_DateColumn, dateCol_PKeyColumn, jTable,
                  jTablepKeyColumn, jPkeyforeignKey);
               fromJoins.AppendLine(joinedTable);
            }
            else
            {
               // mostRecentOnly is only supported through a junction table. Any other relationship
               // shape stops the build with this exception before any query text is returned.
               throw new NotImplementedExceptionEx(
                  "Not sure how to handle activities that don't have junction tables. This is probably wrong.",
                  "BuildReportSubEntityDetailFields");
            }
         }

         // The label used in the road total footer combines the layer type name and the foreign
         // type's display name. For example, a layer named "Ramp" and a foreign type displayed as
         // "Inspection" give "Ramp Inspection".
         string countDisplayText = shapeDBSet.RoadsoftLayerType.Name + " " +
                                   foreignEDI.Type.DisplayName();

         // The linear reference columns are joined against the shape set's own table, not the
         // foreign one, because the reference rows are keyed by the asset's ID.
         JoinLinearReference(shapeDBSet, (EntityDBInitializer)shapeDBSet.EntityInitializer, select, fromJoins, where,
            detailFields, countDisplayText);

         //Add any extra fields for the select clause
         if (!querySelect.IsNullOrEmpty())
            select.Append(querySelect ?? "");

         //Add extra fields for the where caluse.
         if (!queryWhere.IsNullOrEmpty())
         {
            // Caller-supplied where text is appended verbatim. "WHERE " is added only when nothing
            // was written before. If the where builder already holds a condition, the caller's
            // text must begin with its own connector such as AND.
            if (where.Length == 0)
               where.Append("WHERE ");

            where.Append(queryWhere ?? "");
         }

         // The batch is built around the shape set's initializer, so the #Filter join filters on
         // host IDs even though the FROM clause starts at the foreign table.
         query = BuildFullReportQuery(shapeDBSet.EntityInitializer as EntityDBInitializer, select, fromJoins,
            where);
         return detailFields;
      }

      // Knowing that there is a junction table between the polygon or line table and this table. Lets construct a query that 
      // allows access to all the values of tables related to the junction table.
      static void JoinJunctionTableData<T>(
         RoadsoftShapeDBSet<T> shapeDBSet, IRelationshipResolver foreignRel, StringBuilder select,
         StringBuilder fromJoins, StringBuilder where, List<ReportDetailField> detailFields)
         where T : class, IMirrorableShapeEntity, new()
      {

         // The join log is local to this call, so alias suffixes here restart at 0. The calling
         // JoinEntityFieldsToReportQuery records the same resolvers in its own log afterwards so
         // its later lookup joins continue the numbering.
         Dictionary<EntityDBInitializer, List<IRelationshipResolver>> joinLog =
            new Dictionary<EntityDBInitializer, List<IRelationshipResolver>>();
         List<string> unitColumnsFound = new List<string>();

         var junctionTable = foreignRel.RelData.JunctionTable;
         var foreignEDI = junctionTable.EntityDescriptor as EntityDBInitializer;

         string jTableName = foreignEDI.Table.Name;
         string jTableSchema = foreignEDI.Table.Schema;
         TableAttribute minTable = shapeDBSet.EntityInitializer.Table;


         // Only relationships whose foreign type is a lookup value are reported. Each becomes one
         // left outer join plus one selected abbreviation column.
         foreach (IRelationshipResolver res in foreignEDI.RelationshipResolvers)
         {
            if (res.ForeignInitializer.Type.IsLookupValue())
            {
               List<IRelationshipResolver> cRes;
               if (!joinLog.TryGetValue(res.ForeignInitializer as EntityDBInitializer, out cRes))
               {
                  cRes = new List<IRelationshipResolver>();
                  joinLog.Add(res.ForeignInitializer as EntityDBInitializer, cRes);
               }

               string foreignTableName = res.ForeignInitializer.Table.Name;

               cRes.Add(res);
               // The alias is the lookup table name plus the relationship's position in the log
               // for that table. Two relationships to a table Lookup_Color become Lookup_Color0
               // and Lookup_Color1, which keeps repeated joins to one table from clashing.
               foreignTableName += cRes.IndexOf(res);


               string foreignTableSchema = res.ForeignInitializer.Table.Schema;
               string foreignTableQueryName = res.ForeignInitializer.Table.Name;
               string propertyDisplayname = res.PropertyDisplayName;
               string abbreviation = res.Abbreviation();

               //The column we are going to retrieve the data from.
               string columnName = "col" + res.InputData.RelationshipName;

               // The shown value is the lookup's Abbreviation column. First throws if the lookup
               // entity maps no property named Abbreviation.
               string viewColumnName = res.ForeignInitializer.ColumnAttributes
                  .First(kvp => kvp.Key.Name == "Abbreviation").Value.Name;

               select.Append(foreignTableName + "." + viewColumnName + " AS '" + columnName + "', ");
               // The join is built under the same alias used in the select line above. The two
               // must stay in step or the selected column won't resolve.
               fromJoins.AppendLine(res.BuildJoin(JoinType.LeftOuter, foreignTableName, "", false, false));


               //Find Maximum column length
               string maxColumnTextLength = "SELECT TOP 1 " + viewColumnName + ", MAX(LEN(" + viewColumnName + ")) AS high FROM " +
                                            foreignTableSchema + "." + foreignTableQueryName + " GROUP BY " +
                                            viewColumnName + " ORDER BY high DESC";
               // Grouping by the column and ordering by its length descending makes the single
               // returned row hold the longest value in the table. When the table is empty no row
               // comes back and LongestValue stays an empty string.
               DataRow result = DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, maxColumnTextLength);
               string longestValue = "";
               if (result != null)
               {
                  longestValue = result[viewColumnName].ToSafeString();
               }

               // AllowWrap is set only when the longest value exceeds 50 characters. Grouping is
               // off for these junction fields, and a missing ViewAttribute falls back to
               // ViewType.View.
               ReportDetailField detailField = new ReportDetailField
               {
                  AllowWrap = longestValue.Length > 50,
                  FieldName = propertyDisplayname,
                  FieldNameAbbreviation = abbreviation,
                  FieldColumnName = columnName,
                  Index = LocateBestIndex(res),
                  LongestValue = longestValue,
                  FieldFormat = "",
                  GroupNumber = 0,
                  HasGroup = false,
                  DataType = res.ForeignInitializer.Type,
                  ViewType =
                     res.GetCustomAttribute<ViewAttribute>()?.View ??
                     ViewType.View //If not present then use default (View)
               };

               // Boolean display strings are copied only when the relationship carries a
               // BooleanDisplayStrings attribute. Otherwise TrueString and FalseString keep their
               // defaults.
               if (res.GetCustomAttribute<BooleanDisplayStrings>() is BooleanDisplayStrings boolStrings)
               {
                  detailField.TrueString = boolStrings.True;
                  detailField.FalseString = boolStrings.False;
               }

               if (unitColumnsFound.Contains(columnName))
               {
                  detailField.IsUnitsField = true;
               }

               detailFields.Add(detailField);
            }


         }
      }


      /// <summary>
      /// Picks a relationship field's sort position: ReportConfigurationAttribute.DefaultIndex wins
      /// over DisplayAttribute.Order.
      /// </summary>
      private static int LocateBestIndex(IRelationshipResolver res)
      {
         if (res.GetCustomAttribute<ReportConfigurationAttribute>() is ReportConfigurationAttribute rcAttr)
            return rcAttr.DefaultIndex;
         if (res.GetCustomAttribute<DisplayAttribute>() is DisplayAttribute dAttr)
            return dAttr.Order;

         // A relationship with neither attribute gets int.MaxValue, larger than any configured
         // index.
         return int.MaxValue;
      }

      /// <summary>
      /// Same priority as the relationship overload for a mapped property: a
      /// ReportConfigurationAttribute index wins over the property's Order() value.
      /// </summary>
      private static int LocateBestIndex(PropertyInfo pi)
      {
         if (pi.GetCustomAttribute<ReportConfigurationAttribute>() is ReportConfigurationAttribute rcAttr)
            return rcAttr.DefaultIndex;
         return pi.Order();
      }
      
      /// <summary>
      ///    Builds a list of report fields that make up the footer section for the top level report. These fields make up a
      ///    footer that shows the user how much of this shapedbsets assets there are.
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="shapeDBSet"></param>
      /// <param name="assetName">
      /// The thing you are tallying, for example: Ramps</param>
      /// <returns></returns>
      public static List<ReportField> BuildReportAssetFields<T>(this RoadsoftShapeDBSet<T> shapeDBSet, string assetName)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Produces the report-footer tally for the whole asset report. The footer is a single
         // field whose value is the row count.
         List<ReportField> reportFields = new List<ReportField>();

         // A seven-digit sample gives the layout a width for counts up to 9,999,999. Seven
         // characters is under the 50-character limit, so AllowWrap is false.
         string longestAssetCountResults = "9999999";
         // With assetName "Ramp" the label reads "Total Ramp(s):". The column text "Count(*)" is
         // handed to the report as an expression rather than a query column.
         reportFields.Add(new ReportField(ReportPart.ReportFooter)
         {
            AllowWrap = longestAssetCountResults.Length > 50,
            FieldName = "Total " + assetName + "(s):",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "Count(*)",
            Index = 0,
            LongestValue = longestAssetCountResults,
            FieldFormat = "",
            DataType = typeof(string)
         });

         return reportFields;
      }


      /// <summary>
      ///    Builds detail fields for the top level report, the labels on the detail section, and the TableKey fields for the
      ///    associated object which contains the rendering points (for pointrefences)
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="shapeDBSet"></param>
      /// <param name="query">
      /// The constructed query to attach to this report.</param>
      /// <returns></returns>
      public static List<ReportDetailField> BuildReportAssetDetailFields<T>(this RoadsoftShapeDBSet<T> shapeDBSet,
         out string query)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Builds the top-level asset report from the shape set's own table. Its query keeps the
         // two #Filter branches from BuildFullReportQuery.
         List<ReportDetailField> detailFields = new List<ReportDetailField>();

         StringBuilder select = new StringBuilder();
         // Unlike the sub-entity and print-screen builders, no ID column is selected first, so the
         // select holds only entity fields and linear reference columns.
         select.Append("SELECT ");

         StringBuilder fromJoins = new StringBuilder();
         StringBuilder where = new StringBuilder();

         // filterOnReportAttribute is true and no foreign relationship is given. Columns or
         // lookups marked ReportDefaultAttribute Show = false are skipped, and no search-list
         // joins are added.
         JoinEntityFieldsToReportQuery(shapeDBSet, shapeDBSet, shapeDBSet.EntityInitializer as EntityDBInitializer,
            shapeDBSet.ConnectionProvider, select, fromJoins, where, detailFields, true, null);

         // The layer type's description becomes the label in the road total footer, for example
         // "9999 Ramps(s)" as its width sample when the description is "Ramps".
         string countDisplayText = shapeDBSet.RoadsoftLayerType.Description;
         JoinLinearReference(shapeDBSet, (EntityDBInitializer)shapeDBSet.EntityInitializer, select, fromJoins, where,
            detailFields, countDisplayText);

         // Nothing here writes to the where builder, so the where text stays empty unless the
         // helper calls add to it.
         query = BuildFullReportQuery(shapeDBSet.EntityInitializer as EntityDBInitializer, select, fromJoins, where);
         return detailFields;
      }

      /// <summary>
      ///    Builds the report detail fields for the print screen report.
      /// </summary>
      /// <param name="shapeDBSet"></param>
      /// <param name="printScreenSubReports"></param>
      /// <param name="query">
      /// Query is a list for the main report query and the sub report queries.</param>
      /// <param name="inventoryFields">
      /// Any fields that are special to the inventory (like power) are put into this parameter.</param>
      /// <param name="subReportQueryKey"></param>
      /// <typeparam name="T"></typeparam>
      /// <returns></returns>
      public static List<ReportDetailField> BuildReportPrintScreenFields<T>(
         this RoadsoftShapeDBSet<T> shapeDBSet, IEnumerable<ISubEntityReport> printScreenSubReports, out List<string>
            query, out List<ReportDetailField> inventoryFields, out SubReportQueryKey subReportQueryKey)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Builds the print screen for the single record bound to @ID. It returns a list of
         // queries instead of one batch, so no @IsFiltered or #Filter handling is involved.
         inventoryFields = new List<ReportDetailField>();
         List<string> queries = new List<string>();

         // The list starts with a marker query that returns the main table's key as TableName, so
         // a reader of the results can tell which result set belongs to which table.
         queries.Add("SELECT '" + shapeDBSet.EntityInitializer.TableKey + "' as TableName");

         List<ReportDetailField> detailFields = new List<ReportDetailField>();

         StringBuilder select = new StringBuilder();

         EntityDBInitializer idJoinInitializer = shapeDBSet.EntityInitializer as EntityDBInitializer;

         // Only the parent column name is filled in. Sub-report rows are matched to the parent by
         // this "…IDParent" alias, for example "RampIDParent" for a table named Ramp.
         string subReportKeyColumnName = idJoinInitializer.Table.Name + "IDParent";
         subReportQueryKey = new SubReportQueryKey(null, subReportKeyColumnName, null);
         // The main query selects the record's ID under the parent key alias and is limited by the
         // WHERE clause to the row whose ID equals @ID.
         select.Append("SELECT " + idJoinInitializer.TableKey + ".ID AS '" + subReportKeyColumnName + "', ");

         StringBuilder fromJoins = new StringBuilder();
         StringBuilder where = new StringBuilder();
         where.Append("WHERE " + shapeDBSet.EntityInitializer.TableKey + ".ID = @ID");

         // This gets the parent entities fields, and all their joins.
         JoinEntityFieldsToReportQuery(shapeDBSet, shapeDBSet, shapeDBSet.EntityInitializer as EntityDBInitializer,
            shapeDBSet.ConnectionProvider, select, fromJoins, where, detailFields);

         //Join opposite Linear reference type to report query
         string countDisplayText = shapeDBSet.RoadsoftLayerType.Description;
         // The road, intersection and milepost fields go to inventoryFields instead of the main
         // detail list. Their columns are still appended to the same select and joins.
         JoinLinearReference(shapeDBSet, (EntityDBInitializer)shapeDBSet.EntityInitializer, select, fromJoins, where,
            inventoryFields, countDisplayText);

         // The main query is assembled here directly: select trimmed of its trailing ", ", then
         // the joins, then the @ID where clause.
         queries.Add(select.ToString().Trim(new[] { ',', ' ' }) + "\r\n" + fromJoins + "\r\n" + where);


         //Now get the subentities fields, and joins
         int idx = 0;
         // Each sub-report adds two more entries to the list: a TableName marker with the foreign
         // table key, then the sub-report's own query. Its placeholder field gets Index 1, 2, 3
         // and so on, in the order the sub-reports are enumerated.
         foreach (ISubEntityReport subEntityReport in printScreenSubReports)
         {
            idx += 1;
            select = new StringBuilder();
            select.Append("SELECT " + shapeDBSet.EntityInitializer.TableKey + ".ID,");
            fromJoins = new StringBuilder();
            where = new StringBuilder();
            where.Append("WHERE " + shapeDBSet.EntityInitializer.TableKey + ".ID = @ID");

            queries.Add("SELECT '" + subEntityReport.Relationship.ForeignInitializer.TableKey + "' AS TableName");
            queries.Add(subEntityReport.Query);

            // The placeholder field carries no column. IsSubReport and SubReportID tell the layout
            // to embed the sub-report with that ID at this position.
            var detailField = new ReportDetailField
            {
               AllowWrap = false,
               FieldName = subEntityReport.Relationship.ForeignInitializer.TableKey,
               FieldNameAbbreviation = subEntityReport.Relationship.ForeignInitializer.Table.Name,
               Index = idx,
               DataType = subEntityReport.Relationship.ForeignInitializer.Type,
               IsSubReport = true,
               SubReportID = subEntityReport.ReportID
            };

            detailFields.Add(detailField);
         }

         // With two sub-reports the list holds six entries in this order: main marker, main query,
         // first marker, first query, second marker, second query.
         query = queries;
         return detailFields;
      }

      /// <summary>
      ///    Joins all of the fields of an entity, in this case, the 'entity' being queried, and adds it to the report detail
      ///    fields list. Needs a valid SQL field to fall back to in situations where there are no fields being requested from a
      ///    record. For example, in the sub report where all that is required is to the key to link from the inventory to the
      ///    activity or violation. In this instance, we need to append a negligible field - like a rail's ID.
      /// </summary>
      ///  <param name="shapeDBSet"> Needed to get the delValues for lookup relationships.
      /// </param>
      /// <param name="dbSet"> The db set of the report being built.</param>
      /// <param name="entityInitializer"> The entity query we are joining.
      /// </param>
      private static void JoinEntityFieldsToReportQuery<T>(
         RoadsoftShapeDBSet<T> shapeDBSet, IDBSet dbSet, EntityDBInitializer entityInitializer,
         IDBConnectionProvider connectionProvider, StringBuilder select, StringBuilder fromJoins,
         StringBuilder where, List<ReportDetailField> detailFields, bool filterOnReportAttribute = false,
         IRelationshipResolver foreignRelationship = null)
         where T : class, IMirrorableShapeEntity, new()
      {
         // The join log counts joins per lookup table so each repeated join gets a distinct alias
         // suffix. The unit list collects column names that act as units for other fields, so
         // those fields can be flagged as unit fields.
         Dictionary<EntityDBInitializer, List<IRelationshipResolver>> joinLog =
            new Dictionary<EntityDBInitializer, List<IRelationshipResolver>>();
         List<string> unitColumnsFound = new List<string>();

         // Tracks which tables are already in the FROM clause. This prevents the inheritance walk
         // from inner-joining the starting table to itself.
         List<EntityDBInitializer> joined = new List<EntityDBInitializer>();

         string tableName = entityInitializer.Table.Name;
         string tableSchema = entityInitializer.Table.Schema;
         // Every query built here starts FROM the entity's own table. All later joins and selected
         // columns hang off that table.
         fromJoins.AppendLine($"FROM {tableSchema}.{tableName}");
         joined.Add(entityInitializer);

         //Get extra joins from search list. These would be needed because of junction tables.
         if (foreignRelationship != null)
         {
            // Finds the first search list whose last node is the given relationship and walks it
            // backwards to its first node. Each step adds a left outer join, so rows without a
            // related record are kept. First throws if no search list ends in that relationship.
            for (LinkedListNode<IRelationshipResolver> node = shapeDBSet.SearchLists
                    .First(ll => ll.Last.Value == foreignRelationship).Last; node != null; node = node.Previous)
            {
               IRelationshipResolver res = node.Value;
               fromJoins.AppendLine(res.BuildJoin(JoinType.LeftOuter, "", "", true, false));

               // Junction tables that aren't the default ones carry their own lookup columns.
               // Those columns are reported through JoinJunctionTableData.
               if (res.RelData.HasJunctionTable == true &&
                   res.RelData.JunctionTable.IsDefaultJunctionTable == false)
               {
                  JoinJunctionTableData(shapeDBSet, res, select, fromJoins, where, detailFields);
                  // Record the lookup joins made for the junction table so later joins to the same
                  // lookup table get the next alias suffix.
                  var junctionEDI = res.RelData.JunctionTable.EntityDescriptor as EntityDBInitializer;
                  // Recording the junction's lookup resolvers here means a later lookup join in
                  // this method to the same table takes the next suffix. For example, if the
                  // junction used Lookup_Color0, the entity's own join becomes Lookup_Color1.
                  foreach (IRelationshipResolver jRes in junctionEDI.RelationshipResolvers.Where(r => r.ForeignInitializer.Type.IsLookupValue()))
                  {
                     var jKey = jRes.ForeignInitializer as EntityDBInitializer;
                     if (!joinLog.TryGetValue(jKey, out List<IRelationshipResolver> jList))
                     {
                        jList = new List<IRelationshipResolver>();
                        joinLog.Add(jKey, jList);
                     }
                     jList.Add(jRes);
                  }
               }
            }
         }

         // Runs once per initializer in the entity's inheritance chain. Columns from each level
         // are read from that level's table, joined to the starting table by ID.
         entityInitializer.ForInheritanceChain(dbInitializer =>
         {
            string dbInitTable = dbInitializer.Table.Name;
            string dbInitSchema = dbInitializer.Table.Schema;
            TableAttribute originTable = entityInitializer.Table;

            // A level not yet joined is inner-joined on equal IDs, which means a row appears only
            // when every level of the inheritance chain has a row for that ID.
            if (joined.Contains(dbInitializer as EntityDBInitializer) == false)
            {
               fromJoins.AppendLine($"INNER JOIN {dbInitSchema}.{dbInitTable} ON {originTable.Schema}.{originTable.Name}.ID={dbInitSchema}.{dbInitTable}.ID");
               joined.Add(dbInitializer as EntityDBInitializer);
            }


            // Report on all the basic objects, the enhanced lookup values, and the unit fields.
            foreach (var columnAttributes in dbInitializer.ColumnAttributes)
            {
               // Properties marked not browsable are left out of the report entirely: no column,
               // no width query, no detail field.
               if (columnAttributes.Key.IsBrowsable() == false)
                  continue;

               //Using this variable we can check to see if this is the parent table, a foreign relationship, or a specific, but not cascaded, entityinitializer.
               if (entityInitializer == shapeDBSet.EntityInitializer)
               {
                  // The ReportDefaultAttribute filter applies only when the entity being joined is
                  // the shape set's own entity and the caller asked for filtering. Sub-entity
                  // columns are never hidden this way.
                  ReportDefaultAttribute reportAttr = columnAttributes.Key
                     .GetCustomAttribute<ReportDefaultAttribute>();

                  if (filterOnReportAttribute && reportAttr != null && reportAttr.Show == false)
                  {
                     continue;
                  }
               }

               // Collects the properties that supply units for this column. Unit properties marked
               // Show = false are removed from the list before it is used, which iterates over a
               // copy so the removal is allowed.
               bool hasUnitProp = columnAttributes.Key.HasUnitProperties(dbInitializer.Type,
                  out List<PropertyInfo> unitProps);

               foreach (PropertyInfo pi in unitProps.ToList())
               {
                  var reportAttr = pi.GetCustomAttribute<ReportDefaultAttribute>();

                  if (reportAttr != null && reportAttr.Show == false)
                  {
                     unitProps.Remove(pi);
                  }
               }

               string unitAbbrev = "";
               if (hasUnitProp)
               {
                  try
                  {
                     foreach (PropertyInfo unitProperty in unitProps)
                     {
                        // A fresh instance of the entity type is created for each unit property,
                        // which requires a parameterless constructor. The longest abbreviation
                        // among the lookup's values is kept.
                        var tempInstance = Activator.CreateInstance(dbInitializer.Type);
                        // The unit property's value is cast to EnhancedLookupValue and its Values
                        // enumerated. For example, values abbreviated "ft" and "mi" leave
                        // unitAbbrev as "ft", since a later entry must be strictly longer to
                        // replace it.
                        foreach (EnhancedLookupValue lv in (IEnumerable)((EnhancedLookupValue)unitProperty.GetValue(tempInstance)).Values)
                        {
                           if (unitAbbrev.Length < lv.Abbreviation.Length)
                           {
                              unitAbbrev = lv.Abbreviation;
                           }
                        }
                     }
                  }
                  catch (System.Exception ex)
                  {
                     // Any failure while reading the unit values, such as a missing constructor or
                     // a null lookup, leaves the abbreviation empty instead of stopping the report
                     // build.
                     unitAbbrev = "";
                  }
               }

               string fieldName = columnAttributes.Key.DisplayName();
               string fieldNameAbbreviation = columnAttributes.Key.Abbreviation();
               string vb = PropertyInfoExtensions.VBScript(columnAttributes.Key);

               //The column we are going to retrieve the data from.
               string columnName = "col" + columnAttributes.Key.Name;


               // The column is aliased "col" plus the property name, for example colSurfaceType.
               // This alias is also the FieldColumnName the layout reads, and the unit-column
               // names are built the same way.
               select.Append(dbInitTable + "." + columnAttributes.Value.Name + " AS '" + columnName + "', ");


               //Find Maximum column length
               string maxColumnTextLength = "SELECT top 1 " + columnAttributes.Value.Name + ", " +
                                            "max(len(" + columnAttributes.Value.Name + ")) AS high " +
                                            "FROM " + dbInitSchema + "." + dbInitTable +
                                            " Group By " + columnAttributes.Value.Name + " ORDER BY high DESC";



               // The longest stored value sizes the field. An empty table returns no row and
               // leaves LongestValue empty.
               DataRow result =
                  DAL.Inline.GetDataRow(connectionProvider, maxColumnTextLength);

               string longestValue = "";
               if (result != null)
               {
                  longestValue = result[columnAttributes.Value.Name].ToSafeString();
                  // For DateTime columns the longest raw text is parsed back and reformatted with
                  // the "d" short date pattern, so the width sample matches how dates are
                  // displayed. The parse uses the current culture.
                  if (columnAttributes.Key.PropertyType == typeof(DateTime))
                  {
                     longestValue = DateTime.Parse(longestValue).ToString("d");
                  }
               }


               // AllowWrap turns on only past 50 characters. Group settings are cleared, and a
               // missing ViewAttribute defaults to ViewType.View.
               ReportDetailField detailField = new ReportDetailField
               {
                  AllowWrap = longestValue.Length > 50,
                  FieldName = fieldName,
                  FieldNameAbbreviation = fieldNameAbbreviation,
                  FieldColumnName = columnName,
                  Index = LocateBestIndex(columnAttributes.Key),
                  LongestValue = longestValue,
                  FieldFormat = "",
                  GroupNumber = 0,
                  HasGroup = false,
                  DataType = columnAttributes.Key.PropertyType,
                  ViewType = columnAttributes.Key.GetCustomAttribute<ViewAttribute>()
                                ?.View ??
                             ViewType.View, //If not present then use default (View)
                  VBScript = vb
               };

               if (columnAttributes.Key.GetCustomAttribute<BooleanDisplayStrings>() is BooleanDisplayStrings
                  boolStrings)
               {
                  detailField.TrueString = boolStrings.True;
                  detailField.FalseString = boolStrings.False;
               }

               if (hasUnitProp)
               {
                  foreach (PropertyInfo unitProperty in unitProps)
                  {
                     // Unit columns are named with the same "col" prefix as the select aliases, so
                     // the layout can find the unit value in the same row.
                     detailField.UnitColumns.Add("col" + unitProperty.Name);
                  }
               }

               // Every unit column seen so far is remembered. A lookup field added later whose
               // column appears here is flagged as a units field.
               unitColumnsFound.AddRange(detailField.UnitColumns);

               detailFields.Add(detailField);
            }

            // Each column attribute being an enhanced lookup value, maps to another table accessible with the relationship resolver.
            foreach (IRelationshipResolver res in dbInitializer.RelationshipResolvers)
            {
               // Lookup relationships are reported by joining the lookup table and selecting its
               // Abbreviation column, instead of the stored foreign key.
               if (res.ForeignInitializer.Type.IsLookupValue())
               {
                  //Using this variable we can check to see if this is the parent table, a foreign relationship, or a specific, but not cascaded, entityinitializer.
                  if (entityInitializer == shapeDBSet.EntityInitializer)
                  {
                     // Hidden lookups are skipped under the same rule as plain columns: only for
                     // the shape set's own entity and only when filtering was requested.
                     ReportDefaultAttribute reportAttr = res.GetCustomAttribute<ReportDefaultAttribute>();

                     if (filterOnReportAttribute && reportAttr != null && reportAttr.Show == false)
                     {
                        continue;
                     }
                  }

                  List<IRelationshipResolver> unitProps = null;
                  // unitProps starts as null and is filled by HasUnitProperties through the ref
                  // argument. The following ToList call relies on it being set.
                  bool hasUnitProp = res.HasUnitProperties(ref unitProps);

                  foreach (IRelationshipResolver rr in unitProps.ToList())
                  {
                     var reportAttr = rr.GetCustomAttribute<ReportDefaultAttribute>();
                     if (reportAttr != null && reportAttr.Show == false)
                     {
                        unitProps.Remove(rr);
                     }
                  }

                  string unitAbbrev = "";
                  if (hasUnitProp)
                  {
                     try
                     {
                        foreach (IRelationshipResolver unitRes in unitProps)
                        {
                           // For relationship units, the longest abbreviation comes from every row
                           // of the unit lookup's DB set instead of a constructed instance. Any
                           // exception resets it to empty.
                           var dbTable = (shapeDBSet.DBContext.GetDBSet(unitRes.ForeignInitializer));
                           foreach (EnhancedLookupValue lv in dbTable.Retrieve())
                           {
                              if (unitAbbrev.Length < lv.Abbreviation.Length)
                              {
                                 unitAbbrev = lv.Abbreviation;
                              }
                           }
                        }
                     }
                     catch (System.Exception ex)
                     {
                        unitAbbrev = "";
                     }
                  }


                  List<IRelationshipResolver> cRes;
                  // Each lookup table gets its own list in the join log. A table's first
                  // relationship gets suffix 0, its second gets suffix 1, and so on, counting any
                  // junction joins already recorded.
                  if (!joinLog.TryGetValue(res.ForeignInitializer as EntityDBInitializer, out cRes))
                  {
                     cRes = new List<IRelationshipResolver>();
                     joinLog.Add(res.ForeignInitializer as EntityDBInitializer, cRes);
                  }

                  string foreignTableName = res.ForeignInitializer.Table.Name;

                  cRes.Add(res);
                  // The suffixed alias must match between the select line and the join built
                  // below. For example, the second join to Lookup_Color is selected as
                  // Lookup_Color1.<column>.
                  foreignTableName += cRes.IndexOf(res);


                  string foreignTableSchema = res.ForeignInitializer.Table.Schema;
                  string foreignTableQueryName = res.ForeignInitializer.Table.Name;
                  string propertyDisplayname = res.PropertyDisplayName;
                  string abbreviation = res.Abbreviation();

                  //The column we are going to retrieve the data from.
                  string columnName = "col" + res.InputData.RelationshipName;

                  string viewColumnName = res.ForeignInitializer.ColumnAttributes
                     .First(kvp => kvp.Key.Name == "Abbreviation").Value.Name;

                  select.Append(foreignTableName + "." + viewColumnName + " AS '" + columnName + "', ");
                  // The join is a left outer join, so a null or unmatched foreign key still
                  // returns the row, with a NULL abbreviation.
                  fromJoins.AppendLine(res.BuildJoin(JoinType.LeftOuter, foreignTableName, "", false, false));


                  //Find Maximum column length
                  string maxColumnTextLength = "SELECT TOP 1 " + viewColumnName + ", MAX(LEN(" + viewColumnName +
                                               ")) AS high FROM " + foreignTableSchema + "." + foreignTableQueryName +
                                               " GROUP BY " + viewColumnName + " ORDER BY high DESC";
                  DataRow result =
                     DAL.Inline.GetDataRow(connectionProvider, maxColumnTextLength);
                  string longestValue = "";
                  if (result != null)
                  {
                     longestValue = result[viewColumnName].ToSafeString();
                  }

                  ReportDetailField detailField = new ReportDetailField
                  {
                     AllowWrap = longestValue.Length > 50,
                     FieldName = propertyDisplayname,
                     FieldNameAbbreviation = abbreviation,
                     FieldColumnName = columnName,
                     Index = LocateBestIndex(res),
                     LongestValue = longestValue,
                     FieldFormat = "",
                     GroupNumber = 0,
                     HasGroup = false,
                     DataType = res.ForeignInitializer.Type,
                     ViewType = res.GetCustomAttribute<ViewAttribute>()?.View ??
                                ViewType.View //If not present then use default
                  };

                  if (res.GetCustomAttribute<BooleanDisplayStrings>() is BooleanDisplayStrings boolStrings)
                  {
                     detailField.TrueString = boolStrings.True;
                     detailField.FalseString = boolStrings.False;
                  }

                  if (hasUnitProp)
                  {
                     foreach (var unitRes in unitProps)
                     {
                        detailField.UnitColumns.Add("col" + unitRes.InputData.RelationshipName);
                        // Unit flagging works in both orders. If the unit field was added earlier,
                        // this search finds it and flags it now. If it comes later, the
                        // unitColumnsFound check flags it when it is built. Only the first
                        // matching field is flagged per pass.
                        ReportDetailField field = detailFields.FirstOrDefault(uf => detailField.UnitColumns.Contains(uf.FieldColumnName));
                        if (field != null)
                        {
                           field.IsUnitsField = true;
                           unitColumnsFound.Add(field.FieldColumnName);
                        }
                     }
                  }

                  // Flags this lookup as a units field when an earlier field listed its column as
                  // a unit column.
                  if (unitColumnsFound.Contains(columnName))
                  {
                     detailField.IsUnitsField = true;
                  }

                  detailFields.Add(detailField);
               }
            }

         });

         TableAttribute minTable = entityInitializer.Table;

         //Handle join to the CustomFields table if this table has one.
         if (entityInitializer.CustomFieldsInitializer != null && entityInitializer.Table.IncludeCustomFieldsTable)
         {
            // The custom fields table is inner-joined on ID only when an initializer exists and
            // the table attribute opts in. Records without a custom fields row then drop out of
            // the report.
            TableAttribute customFieldTable = entityInitializer.CustomFieldsInitializer.Table;

            fromJoins.AppendLine(
               $"INNER JOIN {customFieldTable.Schema}.{customFieldTable.Name} ON {minTable.Schema}.{minTable.Name}.ID={customFieldTable.Schema}.{customFieldTable.Name}.ID");
         }


      }

      /// <summary>
      ///    Joins the RoadsoftLayerType of the current directly to an assets ID making querying much simpler.
      /// </summary>
      /// <param name="idJoinInitializer">
      /// Defaults to using the storage options, it is a possibility this query will not work if there is no 'ID'
      /// column.</param>
      private static void JoinLinearReference<T>(RoadsoftShapeDBSet<T> shapeDBSet,
         EntityDBInitializer idJoinInitializer,
         StringBuilder select, StringBuilder fromJoins, StringBuilder where, List<ReportDetailField> detailFields,
         string countDisplayText)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Chooses how the asset is located on the road network. Point references and
         // perpendicular-line points share the point join, a segment within a link uses the line
         // join, and polygons use the polygon join.
         switch (shapeDBSet.ShapeLayer.LinearReferenceType)
         {
            case LinearReferenceType.PointAsPoint:
            case LinearReferenceType.PointAsPerpendicularLine:
               JoinPointReferenceToReportQuery(shapeDBSet, idJoinInitializer, select, fromJoins, where,
                  detailFields,
                  countDisplayText);
               break;
            case LinearReferenceType.SegmentWithinLink:
               JoinLineLinkReferenceToReportQuery(shapeDBSet, idJoinInitializer, select, fromJoins, where,
                  detailFields,
                  countDisplayText);
               break;
            case LinearReferenceType.Polygon:
               JoinPolygonReferenceToReportQuery(shapeDBSet, idJoinInitializer, select, fromJoins, where,
                  detailFields, countDisplayText);
               break;
            // Layers with no linear reference add no columns or joins, so their reports carry no
            // road or milepost grouping.
            case LinearReferenceType.None:
               break;
            default:
               // Any other enum value stops the build instead of silently producing a report
               // without location fields.
               throw new ArgumentOutOfRangeException();
         }
      }


      private static void JoinLineLinkReferenceToReportQuery<T>(RoadsoftShapeDBSet<T> shapeDBSet,
         EntityDBInitializer idJoinInitializer,
         StringBuilder select, StringBuilder fromJoins, StringBuilder where, List<ReportDetailField> detailFields,
         string countDisplayText)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Column names are read from the ColumnAttribute on LineSingleLinkReference properties by
         // reflection, so the SQL follows any change to those attributes. A missing property or
         // attribute leads to a null reference here.
         EntityDBInitializer lineReferenceInitializer =
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer as EntityDBInitializer;

         string queryObjectIDFKey =
            typeof(LineSingleLinkReference).GetRuntimeProperty("AssetID").GetCustomAttribute<ColumnAttribute>().Name;
         string routeIDFKey = typeof(LineSingleLinkReference).GetRuntimeProperty("CorridorID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         TableAttribute joinOriginTable = idJoinInitializer.Table;
         ColumnAttribute joinOriginKey = idJoinInitializer.KeyPair.Value;

         string BMPColumn =
            typeof(LineSingleLinkReference).GetRuntimeProperty("BMP").GetCustomAttribute<ColumnAttribute>().Name;
         string EMPColumn =
            typeof(LineSingleLinkReference).GetRuntimeProperty("EMP").GetCustomAttribute<ColumnAttribute>().Name;

         string refIDColumn = typeof(LineSingleLinkReference).GetRuntimeProperty("RefPointID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         string layerTypeIDColumn =
            typeof(LineSingleLinkReference).GetRuntimeProperty("LayerTypeID").GetCustomAttribute<ColumnAttribute>().Name;


         //BMP select
         select.Append(lineReferenceInitializer.Table.Schema + "." + lineReferenceInitializer.Table.Name + "." +
                       BMPColumn + ", ");
         //EMP select
         select.Append(lineReferenceInitializer.Table.Schema + "." + lineReferenceInitializer.Table.Name + "." +
                       EMPColumn + ", ");
         //RefPointID select
         select.Append(lineReferenceInitializer.Table.Schema + "." + lineReferenceInitializer.Table.Name + "." +
                       refIDColumn + ", ");
         //LinkID select
         select.Append(lineReferenceInitializer.Table.Schema + "." + lineReferenceInitializer.Table.Name + "." +
                       routeIDFKey + ", ");
         // These three aliases come from the ROAD_AliasPR and FW_Intersection joins appended at
         // the end of this method. The select would fail without them.
         select.Append("ROAD_AliasPR.FullName AS PRName, ROAD_AliasPR.Name AS PRSortName, FW_Intersection.Name AS IntName, ");

         // The road fields use negative indexes (-4, -3, -1), which are lower than the
         // non-negative indexes the attribute-based entity fields normally get. Fields that share
         // an index, such as the two footers at -3, are distinguished by group and group type.
         int prReportIndex = -4;
         //Add these to the detail fields list.
         //PR
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "PRNo:",
            FieldNameAbbreviation = "PR",
            FieldColumnName = routeIDFKey,
            Index = prReportIndex,
            LongestValue = "00000000",
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(int)
         });

         // The longest road full name sizes the Road Name field. The first column of the returned
         // row is read by the name "FullName".
         string prDetailFieldColumnTextQuery = "SELECT TOP 1 ROAD_AliasPR.FullName, MAX(LEN(ROAD_AliasPR.FullName)) AS high FROM dbo.ROAD_AliasPR GROUP BY FullName ORDER BY high DESC";
         var queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);


         string longestPRName = queryResult["FullName"].ToString();
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name:",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "PRName",
            Index = -3,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(string)
         });

         //PR footer
         longestPRName = "PR Totals:";
         // This group footer's column text "Count(*) & PRName " is an expression for the report
         // layout, not a SQL column.
         detailFields.Add(new ReportDetailField()
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name Footer",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "Count(*) & PRName ",
            Index = -3,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         // With countDisplayText "Ramps" the width sample is "9999 Ramps(s)", and the expression
         // becomes Count(*) & " Ramps ", a per-road count followed by the label.
         longestPRName = "9999 " + countDisplayText + "(s)";
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Total",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "Count(*) & \" " + countDisplayText + " \"",
            Index = -3,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         // The same longest-value query is reused for intersection names, which size the group 2
         // field.
         prDetailFieldColumnTextQuery = "SELECT TOP 1 FW_Intersection.Name, MAX(LEN(FW_Intersection.Name)) AS high FROM dbo.FW_Intersection GROUP BY Name ORDER BY high DESC";
         queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);

         longestPRName = queryResult["Name"].ToString();

         //INT
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Intersection Name:",
            FieldNameAbbreviation = "Int.",
            FieldColumnName = "IntName",
            Index = -1,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 2,
            HasGroup = true,
            DataType = typeof(string)
         });
         //BMP
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "MP",
            FieldNameAbbreviation = "MP",
            FieldColumnName = BMPColumn,
            Index = -1,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 3,
            HasGroup = true,
            DataType = typeof(decimal)
         });

         // The reference table is left-joined on its AssetID column equal to the entity's key, and
         // also on its LayerTypeID equal to this layer type's ID. The ID is written into the SQL
         // as a literal, so reference rows from other layers with the same asset ID are excluded.
         fromJoins.AppendLine(string.Format(
            "LEFT OUTER JOIN {0}.{1} ON {2}.{3}.{4}={5}.{6}.{7} AND {8}.{9}.{10}={11}",
            lineReferenceInitializer.Table.Schema, lineReferenceInitializer.Table.Name,
            lineReferenceInitializer.Table.Schema,
            lineReferenceInitializer.Table.Name, queryObjectIDFKey, joinOriginTable.Schema,
            joinOriginTable.Name,
            joinOriginKey.Name,
            lineReferenceInitializer.Table.Schema, lineReferenceInitializer.Table.Name, layerTypeIDColumn,
            shapeDBSet.RoadsoftLayerType.ID));

         // Road names come from ROAD_AliasPR matched on the reference row's CorridorID column.
         // This join must come before the intersection join, which refers to ROAD_AliasPR.
         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.ROAD_AliasPR ON " + lineReferenceInitializer.Table.Schema + "." +
            lineReferenceInitializer.Table.Name + "." + routeIDFKey + "=dbo.ROAD_AliasPR.PRNo");

         // An intersection matches when it lies on the same road (PRNo) and its PtID equals the
         // reference point column. Both joins are outer, so missing names give NULLs instead of
         // dropping rows.
         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.FW_Intersection ON dbo.ROAD_AliasPR.PRNo = dbo.FW_Intersection.PRNo AND dbo.FW_Intersection.PtID = " +
            lineReferenceInitializer.Table.Schema + "." + lineReferenceInitializer.Table.Name + "." + refIDColumn);
      }

      /// <summary>
      /// Builds the same road, intersection and milepost columns for polygon assets, reading its
      /// column names from PolygonReference instead of the line reference.
      /// </summary>
      private static void JoinPolygonReferenceToReportQuery<T>(RoadsoftShapeDBSet<T> shapeDBSet,
         EntityDBInitializer idJoinInitializer,
         StringBuilder select, StringBuilder fromJoins, StringBuilder where, List<ReportDetailField> detailFields,
         string countDisplayText)
         where T : class, IMirrorableShapeEntity, new()
      {
         EntityDBInitializer polyReferenceInitializer =
            SharedDAL.OM.Network.PolygonReference.EntityInitializer as EntityDBInitializer;

         // Only the property names differ from the line case: the asset key is AssetID, the
         // measure column is MeasurePoint, and the reference point is PointID. Reference miles are
         // added as an extra column.
         string lineKeyColumnName = typeof(PolygonReference).GetRuntimeProperty("AssetID")
            .GetCustomAttribute<ColumnAttribute>().Name;
         string routeIDFKey = typeof(PolygonReference).GetRuntimeProperty("CorridorID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         TableAttribute joinOriginTable = idJoinInitializer.Table;
         ColumnAttribute joinOriginKey = idJoinInitializer.KeyPair.Value;


         string MPColumn = typeof(PolygonReference).GetRuntimeProperty("MeasurePoint")
            .GetCustomAttribute<ColumnAttribute>().Name;
         string refMilesColumn = typeof(PolygonReference).GetRuntimeProperty("RefMiles")
            .GetCustomAttribute<ColumnAttribute>().Name;

         string refIDColumn =
            typeof(PolygonReference).GetRuntimeProperty("PointID").GetCustomAttribute<ColumnAttribute>()
               .Name;
         string layerTypeIDColumn = typeof(PolygonReference).GetRuntimeProperty("LayerTypeID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         //MP select
         select.Append(polyReferenceInitializer.Table.Schema + "." + polyReferenceInitializer.Table.Name + "." +
                       MPColumn + ", ");
         //RefMiles select
         select.Append(polyReferenceInitializer.Table.Schema + "." + polyReferenceInitializer.Table.Name + "." +
                       refMilesColumn + ", ");
         //RefPointID select
         select.Append(polyReferenceInitializer.Table.Schema + "." + polyReferenceInitializer.Table.Name + "." +
                       refIDColumn + ", ");
         //LinkID select
         select.Append(polyReferenceInitializer.Table.Schema + "." + polyReferenceInitializer.Table.Name + "." +
                       routeIDFKey + ", ");
         select.Append("ROAD_AliasPR.FullName AS PRName, ROAD_AliasPR.Name AS PRSortName, FW_Intersection.Name AS IntName, ");

         // Indexes count upward from -15: PR -15, road name -14, road footer -13, road total -12,
         // intersection -11, grouped MP -10, plain MP -9 and reference miles -8. Each field thus
         // gets its own negative position.
         int groupCounter = -15;
         //Add these to the detail fields list.
         //PR
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "PRNo:",
            FieldNameAbbreviation = "PR",
            FieldColumnName = routeIDFKey,
            Index = groupCounter++,
            LongestValue = "00000000",
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(int)
         });

         string prDetailFieldColumnTextQuery =
            "SELECT TOP 1 ROAD_AliasPR.FullName, MAX(LEN(ROAD_AliasPR.FullName)) AS high FROM dbo.ROAD_AliasPR GROUP BY FullName ORDER BY high DESC";
         var queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);


         string longestPRName = queryResult["FullName"].ToString();
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name:",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "PRName",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(string)
         });

         //PR footer
         longestPRName = "Totals for " + longestPRName + ":";
         // This footer's FieldColumnName is the literal text "PR Totals:", so the layout prints
         // that label. The line join uses a count expression for this footer instead.
         longestPRName = "PR Totals:";
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name Footer",
            FieldNameAbbreviation = "Name",
            FieldColumnName = longestPRName,
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            IsCalculated = false,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         // For polygons the total expression adds "(s)". With countDisplayText "Ramps", the column
         // text is Count(*) & " Ramps(s) ", and the width sample "9999 Ramps(s)" is 13 characters.
         longestPRName = "9999 " + countDisplayText + "(s)";
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Total",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "Count(*) & \" " + countDisplayText + "(s) \"",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         prDetailFieldColumnTextQuery =
            "SELECT TOP 1 FW_Intersection.Name, MAX(LEN(FW_Intersection.Name)) AS high FROM dbo.FW_Intersection GROUP BY Name ORDER BY high DESC";
         queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);

         // After the intersection name, the measure point is added twice: once as group 3 with
         // DisplayGroup false, and once as an ungrouped detail column beside reference miles.
         longestPRName = queryResult["Name"].ToString();

         //INT (Name Query is joined)
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Intersection Name:",
            FieldNameAbbreviation = "Int.",
            FieldColumnName = "IntName",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 2,
            HasGroup = true,
            DataType = typeof(string)
         });

         //MP
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "MP",
            FieldNameAbbreviation = "MP",
            FieldColumnName = MPColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 3,
            HasGroup = true,
            DisplayGroup = false,
            DataType = typeof(decimal)
         });

         //MP
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "MP",
            FieldNameAbbreviation = "MP",
            FieldColumnName = MPColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 0,
            HasGroup = false,
            DataType = typeof(decimal)
         });

         //Ref Miles
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "Reference Miles",
            FieldNameAbbreviation = "Ref. Mi.",
            FieldColumnName = refMilesColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 0,
            HasGroup = false,
            DataType = typeof(decimal)
         });


         // Joins PolygonReference on the asset key and this layer type's ID exactly as in the line
         // case. Asset rows without a polygon reference keep NULL location columns.
         fromJoins.AppendLine(string.Format(
            "LEFT OUTER JOIN {0}.{1} ON {2}.{3}.{4}={5}.{6}.{7} AND {8}.{9}.{10}={11}",
            polyReferenceInitializer.Table.Schema, polyReferenceInitializer.Table.Name,
            polyReferenceInitializer.Table.Schema,
            polyReferenceInitializer.Table.Name, lineKeyColumnName, joinOriginTable.Schema,
            joinOriginTable.Name,
            joinOriginKey.Name,
            polyReferenceInitializer.Table.Schema, polyReferenceInitializer.Table.Name, layerTypeIDColumn,
            shapeDBSet.RoadsoftLayerType.ID));

         // The road alias and intersection joins follow in this order, because the intersection
         // join reads ROAD_AliasPR.PRNo.
         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.ROAD_AliasPR ON " + polyReferenceInitializer.Table.Schema + "." +
            polyReferenceInitializer.Table.Name + "." + routeIDFKey + "=dbo.ROAD_AliasPR.PRNo");

         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.FW_Intersection ON dbo.ROAD_AliasPR.PRNo = dbo.FW_Intersection.PRNo AND dbo.FW_Intersection.PtID = " +
            polyReferenceInitializer.Table.Schema + "." + polyReferenceInitializer.Table.Name + "." +
            refIDColumn);
      }

      /// <summary>
      /// Builds the location columns for point assets from PointReference. The field list, index
      /// sequence from -15 and join order match the polygon builder.
      /// </summary>
      private static void JoinPointReferenceToReportQuery<T>(RoadsoftShapeDBSet<T> shapeDBSet,
         EntityDBInitializer idJoinInitializer, StringBuilder select, StringBuilder fromJoins,
         StringBuilder where, List<ReportDetailField> detailFields, string countDisplayText)
         where T : class, IMirrorableShapeEntity, new()
      {
         // Column names again come from ColumnAttribute values on PointReference properties, read
         // by reflection at build time.
         EntityDBInitializer pointReferenceInitializer =
            SharedDAL.OM.Network.PointReference.EntityInitializer as EntityDBInitializer;

         string lineKeyColumnName = typeof(PointReference).GetRuntimeProperty("AssetID")
            .GetCustomAttribute<ColumnAttribute>().Name;
         string routeIDFKey = typeof(PointReference).GetRuntimeProperty("CorridorID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         TableAttribute joinOriginTable = idJoinInitializer.Table;
         ColumnAttribute joinOriginKey = idJoinInitializer.KeyPair.Value;


         string MPColumn = typeof(PointReference).GetRuntimeProperty("MeasurePoint")
            .GetCustomAttribute<ColumnAttribute>().Name;
         string refMilesColumn = typeof(PointReference).GetRuntimeProperty("RefMiles")
            .GetCustomAttribute<ColumnAttribute>().Name;

         string refIDColumn =
            typeof(PointReference).GetRuntimeProperty("PointID").GetCustomAttribute<ColumnAttribute>().Name;
         string layerTypeIDColumn = typeof(PointReference).GetRuntimeProperty("LayerTypeID")
            .GetCustomAttribute<ColumnAttribute>().Name;

         //MP select
         select.Append(pointReferenceInitializer.Table.Schema + "." + pointReferenceInitializer.Table.Name + "." +
                       MPColumn + ", ");
         //RefMiles select
         select.Append(pointReferenceInitializer.Table.Schema + "." + pointReferenceInitializer.Table.Name + "." +
                       refMilesColumn + ", ");
         //RefPointID select
         select.Append(pointReferenceInitializer.Table.Schema + "." + pointReferenceInitializer.Table.Name + "." +
                       refIDColumn + ", ");
         //LinkID select
         select.Append(pointReferenceInitializer.Table.Schema + "." + pointReferenceInitializer.Table.Name + "." +
                       routeIDFKey + ", ");
         select.Append("ROAD_AliasPR.FullName AS PRName, ROAD_AliasPR.Name AS PRSortName, FW_Intersection.Name AS IntName, ");

         // Indexes run from -15 to -8 across the eight fields added below, in the same order as
         // for polygons.
         int groupCounter = -15;
         //Add these to the detail fields list.
         //PR
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "PRNo:",
            FieldNameAbbreviation = "PR",
            FieldColumnName = routeIDFKey,
            Index = groupCounter++,
            LongestValue = "00000000",
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(int)
         });

         string prDetailFieldColumnTextQuery =
            "SELECT TOP 1 ROAD_AliasPR.FullName, MAX(LEN(ROAD_AliasPR.FullName)) AS high FROM dbo.ROAD_AliasPR GROUP BY FullName ORDER BY high DESC";
         var queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);


         string longestPRName = queryResult["FullName"].ToString();
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name:",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "PRName",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            DataType = typeof(string)
         });

         //PR footer
         longestPRName = "Totals for " + longestPRName + ":";
         longestPRName = "PR Totals:";
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Name Footer",
            FieldNameAbbreviation = "Name",
            FieldColumnName = longestPRName,
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            IsCalculated = false,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         longestPRName = "9999 " + countDisplayText + "(s)";
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Road Total",
            FieldNameAbbreviation = "Name",
            FieldColumnName = "Count(*) & \" " + countDisplayText + "(s) \"",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 1,
            HasGroup = true,
            GroupType = ReportDetailField.GroupTypes.Footer,
            DataType = typeof(string)
         });

         prDetailFieldColumnTextQuery =
            "SELECT TOP 1 FW_Intersection.Name, MAX(LEN(FW_Intersection.Name)) AS high FROM dbo.FW_Intersection GROUP BY Name ORDER BY high DESC";
         queryResult =
            DAL.Inline.GetDataRow(shapeDBSet.ConnectionProvider, prDetailFieldColumnTextQuery);

         // The longest intersection name read here sizes the Intersection Name field in group 2.
         longestPRName = queryResult["Name"].ToString();

         //INT (Name Query is joined)
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = longestPRName.Length > 50,
            FieldName = "Intersection Name:",
            FieldNameAbbreviation = "Int.",
            FieldColumnName = "IntName",
            Index = groupCounter++,
            LongestValue = longestPRName,
            FieldFormat = "",
            GroupNumber = 2,
            HasGroup = true,
            DataType = typeof(string)
         });

         //MP
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "MP",
            FieldNameAbbreviation = "MP",
            FieldColumnName = MPColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 3,
            HasGroup = true,
            DisplayGroup = false,
            DataType = typeof(decimal)
         });

         //MP
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "MP",
            FieldNameAbbreviation = "MP",
            FieldColumnName = MPColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 0,
            HasGroup = false,
            DataType = typeof(decimal)
         });

         //Ref Miles
         detailFields.Add(new ReportDetailField
         {
            AllowWrap = false,
            FieldName = "Reference Miles",
            FieldNameAbbreviation = "Ref. Mi.",
            FieldColumnName = refMilesColumn,
            Index = groupCounter++,
            LongestValue = "999.99",
            FieldFormat = "",
            GroupNumber = 0,
            HasGroup = false,
            DataType = typeof(decimal)
         });


         // Left-joins PointReference on its AssetID column and on LayerTypeID equal to this layer
         // type's ID, so each asset is matched only to point references of its own layer.
         fromJoins.AppendLine(string.Format(
            "LEFT OUTER JOIN {0}.{1} ON {2}.{3}.{4}={5}.{6}.{7} AND {8}.{9}.{10}={11}",
            pointReferenceInitializer.Table.Schema, pointReferenceInitializer.Table.Name,
            pointReferenceInitializer.Table.Schema,
            pointReferenceInitializer.Table.Name, lineKeyColumnName, joinOriginTable.Schema,
            joinOriginTable.Name,
            joinOriginKey.Name,
            pointReferenceInitializer.Table.Schema, pointReferenceInitializer.Table.Name, layerTypeIDColumn,
            shapeDBSet.RoadsoftLayerType.ID));

         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.ROAD_AliasPR ON " + pointReferenceInitializer.Table.Schema + "." +
            pointReferenceInitializer.Table.Name + "." + routeIDFKey + "=dbo.ROAD_AliasPR.PRNo");

         // Intersection names are matched by road number and by the reference's PointID. A point
         // without a matching intersection still appears, with a NULL IntName.
         fromJoins.AppendLine(
            "LEFT OUTER JOIN dbo.FW_Intersection ON dbo.ROAD_AliasPR.PRNo = dbo.FW_Intersection.PRNo AND dbo.FW_Intersection.PtID = " +
            pointReferenceInitializer.Table.Schema + "." + pointReferenceInitializer.Table.Name + "." + refIDColumn);
      }

      /******
           Use this query to select rows, based on the youngest occuranceDate, where the core table has many to many relationship
           with the foreignInitializer table, which is shown here as the selection.
           select In.ID, In.AssetID, In.ConditionNormal, In.ConditionSafety
             from INV3_Object as IN inner join
                          (select In1.AssetID, max(AC.OccurrenceDate) as ValueDate
                                 from INV3_Object as in1 inner join
                                    Bridge_Objects as bb on in1.ID = bb.InspectableObjectID inner join
                                    Activity_Defect as ac on bb.BridgeObjectID = ac.BridgeObjectID
                                   group by in1.AssetID) as t
             on in.AssetID = t.AssetID
            where In.LayerTypeId = 754 and In.Condition='D' and (in.ConditionNormal = 'Poor' or in.ConditionSafety = 'Poor')
      ******/


      private static string MaxValueJoin(TableAttribute maxValueTable, ColumnAttribute maxValueCol,
         ColumnAttribute maxValueIDCol, TableAttribute groupByTable, ColumnAttribute groupByCol,
         ColumnAttribute groupByJoinCol)
      {
         // The derived table always uses the alias "als", so a single query can hold only one join
         // built by this method.
         string alias = "als";

         string valueColumnName = "MaxVal";

         // Builds an inner join to a grouped subquery. For each groupByCol value, the subquery
         // takes the maximum of maxValueCol over the join of the value table to the group table.
         // The outer ON keeps only rows whose group matches and whose value equals that maximum.
         // The outer query must already reference both tables by their bare names.
         return
            $"INNER JOIN (SELECT {groupByCol.Name}, MAX({maxValueCol.Name}) as {valueColumnName} FROM {maxValueTable.Schema}.{maxValueTable.Name}\r\n" +
            $"   INNER JOIN [{groupByTable.Schema}].[{groupByTable.Name}] ON [{maxValueTable.Name}].[{maxValueIDCol.Name}]=[{groupByTable.Name}].[{groupByJoinCol.Name}]\r\n" +
            $"   GROUP BY {groupByCol.Name}) {alias} \r\n" +
            $"   ON {alias}.{groupByCol.Name}={groupByTable.Name}.{groupByCol.Name} \r\n" +
            $"      AND {alias}.{valueColumnName}={maxValueTable.Name}.{maxValueCol.Name}";
      }

      /// <summary>
      /// The ReportID consists of up to three parts in the format of 'ReportFamily[-tableName][-option2]'
      /// In the case of intersections, the report id would be 'IntersectionsAllByControl-INV3_Object'
      /// </summary>
      /// <param name="report">Report type, this comes from a defined list</param>
      /// <param name="tableName">LayerType table name, usually derived from property: "RoadsoftLayerType.ID", or one we've made up
      /// </param>
      /// <param name="option2">Optional parameter, this will be appended to the end of the ID</param>
      public static string BuildReportID(ReportFamily report, string tableName = null, string option2 = null)
      {
         // The report family name always comes first. The optional parts are appended only when
         // not null, each preceded by "-".
         string returnVal = report.ToString();
         // A null tableName is skipped and does not leave a gap. For example,
         // BuildReportID(family, null, "Summary") returns the family name followed by "-Summary".
         if (tableName != null)
         {
            returnVal += "-" + tableName;
         }

         // With both parts given the result has three segments, as in "Family-Table-Option". The
         // second segment is always the table name when one is present.
         if (option2 != null)
         {
            returnVal += "-" + option2;
         }

         return returnVal;
      }
   }
}

/*
 * Moves lookup ("zlk") rows from a prefixed staging copy into the live lookup tables and keeps
 * every row that points at them consistent. Before copying, it settles two kinds of clash. A
 * staging row that reuses a live ID for a new description gets a fresh ID, and the referencing
 * staging columns follow it. Staging rows whose description already exists live are merged into
 * the live row. The copy runs inside the caller's SqlTransaction. PopulateZLKHelper is shared by
 * the entity-mirror driver (which groups relationships by lookup table) and the fixed sidewalk
 * list, and it hands RS_PREFIX imports to a hybrid variant that reads its columns from tempdb.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.PCL;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        #region ZLK Tables

        /// <summary>
        /// Runs four steps in order on one lookup table: renumber clashing IDs, remap codes by
        /// matching description, drop rows already present live, then insert what is left. The
        /// renumbering must come first, because the later description match and delete work on the
        /// IDs it settles. appendage wraps the prefixed name in brackets, because prefix + schema +
        /// "." + table is one object name that contains a dot. identityField turns IDENTITY_INSERT
        /// on around the final insert.
        /// </summary>
        private static void PopulateZLKHelper(bool isEMHybridImport, SqlTransaction trans, Table sourceTable,
            ZlkInfo zlkInfo, IEnumerable<Table> targets, bool appendage = false, bool identityField = false)
        {
            // When the prefix is RS_PREFIX and the caller asks for the hybrid import, the whole
            // job goes to the variant that uses unqualified names and tempdb metadata.
            if (sourceTable.prefix == RS_PREFIX & isEMHybridImport)
            {
                PopulateZLKHelper_IMP_EMHybrid(trans, sourceTable, zlkInfo, targets, identityField);
                return;
            }
            string openBracket = appendage ? "[" : "";
            string closeBracket = appendage ? "]" : "";
            //set iNextID used to update IDs that need to be changed to 0, note code below must always insure
            //that iNewID<iNextID
            int iNewID = 0;    //uses to update
            int iNextID = 0;   //temporary ID when doing update

            string sTable = sourceTable.table;
            string sPrefix = sourceTable.prefix;
            string sID = zlkInfo.id;
            string sDesc = zlkInfo.desc;
            // With prefix "X_", schema "dbo", table "zlkA" and appendage set, this gives
            // "[X_dbo.zlkA]". The live table is always addressed as plain schema.table.
            string fullTable = openBracket + sPrefix + sourceTable.schema + "." + sTable + closeBracket;

            //check to see if the description already exist, but is the same id. This is a conflict. We need to fix it
            string dsql = "SELECT A.* FROM " + fullTable + " A \r\n" +
                          "               WHERE exists (select B." + sID + " from " + sourceTable.schema + "." + sTable + " B where A." + sID + "=B." + sID + " and A." + sDesc + " <> B." + sDesc + ") \r\n" +
                          "               AND A." + sDesc + " not in(select C." + sDesc + " from " + sourceTable.schema + "." + sTable + " C) ";
            // Picks the staging rows whose ID already exists live under a different description,
            // and whose description is not yet in the live table at all. Such rows are new values
            // that cannot keep their ID.
            using (var dt = DAL.Inline.GetDataTable(trans, dsql))
            {
                if (dt.Rows.Count > 0)
                {
                    iNewID = GenerateNewID(trans, sourceTable.schema + "." + sTable, sID);
                    // The next ID is taken from both the live and the staging table, and the
                    // larger one is kept. This way a renumbered row can clash with neither side.
                    // For example, if the live call gives 6 and the staging call gives 4,
                    // renumbering starts at 6.
                    iNextID = GenerateNewID(trans, fullTable, sID);
                    // The GenerateNewID doesn't know what to do if an alteration to a later subsystem results 
                    // IDs conflicting with an earlier one. Keep this here until it does. 
                    if (iNewID > iNextID)
                    {
                        iNextID = iNewID;
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        // If the ID column does not parse as an integer, oldID stays 0, and the
                        // updates below then match rows whose ID is 0.
                        Int32.TryParse(row[sID].ToString(), out int oldID);
                        //update
                        Update_DescriptionDifferent_CodeSame_EntityMirror(trans, fullTable, sID, iNextID, oldID, "");
                        // Every referencing column in the staging targets is moved from oldID to
                        // the same iNextID as the lookup row, so the references still resolve
                        // after the renumbering.
                        foreach (var kv in targets)
                        {
                            string targetFullTable = openBracket + sPrefix + kv.schema + "." + kv.table + closeBracket;
                            Update_DescriptionDifferent_CodeSame_EntityMirror(trans, targetFullTable, kv.field, iNextID, oldID, "");
                        }
                        // Each clashing row takes its own consecutive ID. For example, two rows
                        // with old IDs 3 and 4 become 6 and 7 when renumbering starts at 6.
                        iNextID++;
                    }
                }
            }

            //check to see if the id already exist, but is the different description. This is a conflict. We need to fix it
            foreach (var kv in targets)
            {
                // Target names are built the same way as the source name, with the same prefix and
                // the same optional brackets. After this loop comes the delete of staging rows
                // whose description already exists live, so only new descriptions reach the
                // insert.
                string targetFullTable = openBracket + sPrefix + kv.schema + "." + kv.table + closeBracket;
                Update_DescriptionSame_CodeDifferent_EntityMirror(trans, targetFullTable, kv.field, fullTable, sourceTable.schema + "." + sTable, sID, sDesc, "");
            }

            //delete the records
            Delete_DescriptionSame_EntityMirror(trans, fullTable, sourceTable.schema + "." + sTable, sDesc);

            //create the insert string
            string columnsql = @"SELECT * FROM sys.columns WHERE object_id = OBJECT_ID('" + sourceTable.schema + "." + sTable + "'); ";
            // The column list is read from the live table's sys.columns, so only the columns the
            // live table has are copied. Every one of them must also exist in the staging table,
            // or the SELECT fails.
            string sql = "INSERT INTO " + sourceTable.schema + "." + sTable + " ";
            List<string> columns = new List<string>();
            using (var dt = DAL.Inline.GetDataTable(trans, columnsql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string col = dr.Field<string>("name");
                    columns.Add(col);
                }
            }
            // The insert-side column names are always bracketed. The select side is bracketed only
            // when appendage is set.
            sql += "(" + string.Join(", ", columns.Select(str => "[" + str + "]")) + ") ";
            sql += " SELECT " + string.Join(", ", columns.Select(str => "A." + openBracket + str + closeBracket)) + " FROM " + openBracket + sPrefix + sourceTable.schema + "." + sTable + closeBracket + " A";

            // Needed when the key is an identity column, because the renumbered or preserved IDs
            // are inserted explicitly.
            if (identityField)
            {
                sql = "SET IDENTITY_INSERT " + sourceTable.schema + "." + sTable + " ON; " + sql + "; SET IDENTITY_INSERT " + sourceTable.schema + "." + sTable + " OFF;";
            }

            DAL.Inline.ExecuteNonQuery(trans, sql);
        }

        /// <summary>
        /// Same four-step sequence as PopulateZLKHelper, but it addresses tables as prefix + table
        /// with no schema. It also reads the staging column list from tempdb instead of from the
        /// live table.
        /// </summary>
        private static void PopulateZLKHelper_IMP_EMHybrid(SqlTransaction trans, Table sourceTable,
            ZlkInfo zlkInfo, IEnumerable<Table> targets, bool identityField = false)
        {
            // The only caller passes RS_PREFIX here, so this guard stops the method from running
            // for any other prefix.
            if (sourceTable.prefix != RS_PREFIX)
            {
                return;
            }

            //set iNextID used to update IDs that need to be changed to 0, note code below must always insure
            //that iNewID<iNextID
            int iNewID = 0;    //uses to update
            int iNextID = 0;   //temporary ID when doing update

            string sTable = sourceTable.table;
            string sPrefix = sourceTable.prefix;
            string sID = zlkInfo.id;
            string sDesc = zlkInfo.desc;
            // For example, prefix "X_" and table "zlkA" give "X_zlkA". Because no schema is given,
            // the live table resolves to whatever "zlkA" names in the current database.
            string fullTable = sPrefix + sTable;

            //check to see if the description already exist, but is the same id. This is a conflict. We need to fix it
            string dsql = "SELECT A.* FROM " + fullTable + " A \r\n" +
                          "               WHERE exists (select B." + sID + " from " + sTable + " B where A." + sID + "=B." + sID + " and A." + sDesc + " <> B." + sDesc + ") \r\n" +
                          "               AND A." + sDesc + " not in(select C." + sDesc + " from " + sTable + " C) ";
            using (var dt = DAL.Inline.GetDataTable(trans, dsql))
            {
                if (dt.Rows.Count > 0)
                {
                    // The next ID is taken from both the live and staging tables and the larger
                    // one is kept, as in the non-hybrid path.
                    iNewID = GenerateNewID(trans, sTable, sID);
                    iNextID = GenerateNewID(trans, fullTable, sID);
                    // The GenerateNewID doesn't know what to do if an alteration to a later subsystem results 
                    // IDs conflicting with an earlier one. Keep this here until it does. 
                    if (iNewID > iNextID)
                    {
                        iNextID = iNewID;
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        Int32.TryParse(row[sID].ToString(), out int oldID);
                        //update
                        Update_DescriptionDifferent_CodeSame(trans, sPrefix, sTable, sID, iNextID, oldID, "", false);
                        foreach (var kv in targets)
                        {
                            // Each target is renumbered under the source's prefix (sPrefix). The
                            // description-match step below uses each target's own prefix instead.
                            Update_DescriptionDifferent_CodeSame(trans, sPrefix, kv.table, kv.field, iNextID, oldID, "", false);
                        }
                        iNextID++;
                    }
                }
            }

            //check to see if the id already exist, but is the different description. This is a conflict. We need to fix it
            foreach (var kv in targets)
            {
                // Remaps each target's codes to the live ID that carries the same description.
                // This runs before the delete below, which removes the matched staging lookup
                // rows.
                Update_DescriptionSame_CodeDifferent(trans, kv.prefix, kv.table, kv.field, sTable, sID, sDesc, "", false);
            }

            //delete the records
            Delete_DescriptionSame(trans, sPrefix, sTable, sDesc, false);

            //create the insert string
            string columnsql = @"SELECT * from tempdb.sys.columns where object_id = object_id('tempdb.." + sPrefix + sTable + "'); ";
            string sql = "INSERT INTO " + sTable + " ";
            List<string> columns = new List<string>();
            // Because the column list comes from the staging temp table in tempdb, every staging
            // column must also exist in the live table for the insert to succeed.
            using (var dt = DAL.Inline.GetDataTable(trans, columnsql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string col = dr.Field<string>("name");
                    columns.Add(col);
                }
            }
            sql += "(" + string.Join(", ", columns.Select(str => "[" + str + "]")) + ") ";
            sql += " SELECT " + string.Join(", ", columns.Select(str => "A." + str)) + " FROM " + sPrefix + sTable + " A";

            if (identityField)
            {
                sql = "SET IDENTITY_INSERT " + sTable + " ON; " + sql + "; SET IDENTITY_INSERT " + sTable + " OFF;";
            }

            // Runs the insert, together with any IDENTITY_INSERT wrapping, as a single batch on
            // the transaction.
            DAL.Inline.ExecuteNonQuery(trans, sql);
        }

        /// <summary>
        /// Collects each relationship whose foreign type implements
        /// EntityMirrorLookupValue&lt;&gt;, has no junction table, and whose host table is
        /// data-collect editable. It sorts them by foreign TableKey and walks them, gathering the
        /// host columns for each lookup table. When the lookup table or schema changes, it flushes
        /// the previous group through PopulateZLKHelper, and it flushes the last group after the
        /// loop.
        /// </summary>
        public static void PopulateEntityMirrorZLK(IRoadsoftShapeDBSet dbSet, SqlTransaction trans, string tablePrefix, bool addBracket)
        {
            List<IRelationshipResolver> relList = new List<IRelationshipResolver>();
            foreach (var searchlist in dbSet.SearchLists)
            {
                foreach (var rel in searchlist)
                {
                    // Junction-table relationships are left out, because each target needs one
                    // column in the host table that holds the lookup ID directly.
                    if (rel.ForeignInitializer.Type.IsImplementationOf(typeof(EntityMirrorLookupValue<>))
                        && !rel.RelData.HasJunctionTable
                        && rel.InputData.HostInitializer.Table.IsDataCollectEditable)
                    {
                        relList.Add(rel);
                    }
                }
            }

            Table table = new Table();
            ZlkInfo info = new ZlkInfo();
            List<Table> targets = new List<Table>();
            string tableName = "", pkeyName = "";
            // The grouping only works if relationships to the same lookup table sit next to each
            // other after sorting by TableKey. A table that shows up again later would be
            // processed a second time as a new group.
            foreach (var ordRel in relList.OrderBy(ord => ord.ForeignInitializer.TableKey))
            {
                if (ordRel.ForeignInitializer.Type.IsImplementationOf(typeof(EntityMirrorLookupValue<>)))
                {
                    if (table.table != ordRel.ForeignInitializer.Table.Name | table.schema != ordRel.ForeignInitializer.Table.Schema)
                    {
                        // On the first relationship table.table is still null, so nothing is
                        // flushed. Each later change of table processes the finished group before
                        // it is replaced.
                        if (table.table != null) PopulateZLKHelper(false, trans, table, info, targets, addBracket, table.identityInsert);

                        // new table
                        KeyValuePair<PropertyInfo, ColumnAttribute> descKvp = ordRel.ForeignInitializer.ColumnAttributes.First(kvp => kvp.Key.Name == "Description");
                        // tableName holds the column name of the property called "Description",
                        // and it becomes the description column. First throws if the lookup type
                        // has no such property.
                        tableName = descKvp.Value.Name;
                        pkeyName = ordRel.ForeignInitializer.KeyPair.Value.Name;
                        table = new Table()
                        {
                            table = ordRel.ForeignInitializer.Table.Name,
                            schema = ordRel.ForeignInitializer.Table.Schema,
                            prefix = tablePrefix,
                            field = pkeyName,
                            identityInsert = ordRel.ForeignInitializer.KeyIsIdentity
                        };

                        info = new ZlkInfo()
                        {
                            id = pkeyName,
                            desc = tableName
                        };

                        // Starts a new target list with this relationship's host table. The host
                        // column used is the first relationship column.
                        targets = new List<Table>();
                        Table target = new Table()
                        {
                            table = ordRel.InputData.HostInitializer.Table.Name,
                            schema = ordRel.InputData.HostInitializer.Table.Schema,
                            prefix = tablePrefix,
                            field = ordRel.RelData.RelationshipColumns.First().Name
                        };
                        targets.Add(target);
                    }
                    else
                    {
                        // Same lookup table as the previous relationship, so this host column
                        // joins the current group's targets.
                        Table target = new Table()
                        {
                            table = ordRel.InputData.HostInitializer.Table.Name,
                            schema = ordRel.InputData.HostInitializer.Table.Schema,
                            prefix = tablePrefix,
                            field = ordRel.RelData.RelationshipColumns.First().Name
                        };
                        targets.Add(target);
                    }
                }
            }
            // Flushes the last group, which the loop never reaches. It is skipped when no
            // qualifying relationship was found and table.table is still null.
            if (table.table != null && table.table.Length > 0) PopulateZLKHelper(false, trans, table, info, targets, addBracket, table.identityInsert);
        }

        /// <summary>
        /// Runs the shared helper for a fixed set of sidewalk lookup tables, each with a Code key
        /// and a Description column and paired with the columns that reference it. It then does the
        /// same for each custom lookup column of SidewalkCustomFields. Every call passes
        /// isEMHybridImport as true, so an RS_PREFIX prefix takes the hybrid path.
        /// </summary>
        public static void PopulateSidewalkZLK(SqlTransaction trans, string tablePrefix, string schema, bool addBracket)  // for #IMPorts
        {
            string tableName = "", pkeyName = "", descName = "";

            tableName = "zlkSidewalk_Activity";
            pkeyName = "Code";
            descName = "Description";
            // Each lookup table is processed on its own, and its renumbered IDs are applied to all
            // the listed referencing columns in the same call.
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk_WOSidewalk", field = "Activity", schema = schema },
                    new Table{prefix = tablePrefix, table = "Sidewalk_InspectionActivity", field = "ProposedActivityID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_Condition";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "ConditionID", schema = schema },
                    new Table{prefix = tablePrefix, table = "Sidewalk_Inspection", field = "ConditionID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_CurbRamp";
            pkeyName = "Code";
            descName = "Description";
            // Both curb-ramp columns of Sidewalk reference the same lookup, so each one is listed
            // as its own target.
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "StartCurbRampID", schema = schema },
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "EndCurbRampID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_Material";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "MaterialID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_Obstruction";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk_Obstruction", field = "ObstructionID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_OwnerMaintainer";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "OwnerMaintainerID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_RelationToStreet";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk", field = "RelationToStreetID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_WorkAuthorization";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk_WorkOrder", field = "WorkAuthID", schema = schema }
                }, addBracket);

            tableName = "zlkSidewalk_WorkReason";
            pkeyName = "Code";
            descName = "Description";
            PopulateZLKHelper(true, trans,
            new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
            new ZlkInfo { id = pkeyName, desc = descName },
            new[]{
                    new Table{prefix = tablePrefix, table = "Sidewalk_WorkOrder", field = "WorkReasonID", schema = schema }
                }, addBracket);

            // Since all columns was different, instead go through the customcolumn and do it by checking for the actual columns called Custom1-4 where it is a LOOK UP table
            string sql = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='SidewalkCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";
            // Reads the staging custom-column definitions for SidewalkCustomFields that have
            // CustomTypeID 1. Each one names its own lookup table.
            using (var dt = DAL.Inline.GetDataTable(trans, sql))
            {
                foreach (DataRow rw in dt.Rows)
                {
                    tableName = rw.Field<string>("LookupTableName");
                    pkeyName = "ID";
                    descName = "Description";
                    string colName = rw.Field<string>("Name");
                    // Custom lookup tables that do not exist live, under dbo, are skipped rather
                    // than created.
                    if (CommonDBUtils.TableExists(trans, "dbo." + tableName))
                    {
                        // Custom lookup tables are keyed on ID, not Code, and IDENTITY_INSERT is
                        // turned on because the IDs are copied as they are.
                        PopulateZLKHelper(true, trans,
                        new Table { prefix = tablePrefix, table = tableName, field = pkeyName, schema = schema },
                        new ZlkInfo { id = pkeyName, desc = descName },
                        new[]{
                            new Table{prefix = tablePrefix, table = "SidewalkCustomFields", field = colName, schema = schema }
                        }, addBracket, true);
                    }
                }
            }
        }

        /// <summary>
        /// Merges a staging lookup table into the live one, treating a row as the same only when
        /// the ID, the description and xtrafieldName all match. It fixes one referencing column
        /// (updateTable.updateField) and then appends the rows that are left. It adds the helper
        /// columns NewID and IsDuplicate to the staging table. They are left out of the final
        /// insert, because the insert's column list comes from the live table.
        /// </summary>
        private static void UpdateAndInsertZLKTableWithOneAdditionalField(SqlTransaction trans, string tablePrefix, string table, string zlkidField, string zlkdescField, string xtrafieldName,
                                                           string updateTable, string updateField)
        {
            int iNewID = 0; // uses to update
            int iNextID = 0;// temporary ID when doing update

            string sql = "";
            // NewID holds each staging row's target ID, and IsDuplicate marks rows that must get a
            // fresh ID.
            sql = "ALTER TABLE " + tablePrefix + table + " ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            sql = "UPDATE " + tablePrefix + table + " SET NewID=" + zlkidField + ", IsDuplicate=0 ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Staging rows that match a live row on all three fields are already present and are
            // dropped.
            sql = "DELETE " + tablePrefix + table + " FROM " + tablePrefix + table +
                " A     INNER JOIN " + table + " B ON A." + zlkidField + " = B." + zlkidField + " WHERE A." + zlkdescField + " = B." + zlkdescField +
                " AND A." + xtrafieldName + " = B." + xtrafieldName + " ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // A staging row whose description and extra field match a live row under another ID is
            // mapped onto that live ID.
            sql = "UPDATE " + tablePrefix + table + " SET " + tablePrefix + table + ".NewID = B." + zlkidField + " FROM " + tablePrefix + table +
                " A     CROSS JOIN " + table + " B WHERE B." + zlkdescField + " = A." + zlkdescField + " AND B." + zlkidField + " <> A." + zlkidField +
                "     AND B." + xtrafieldName + " = A." + xtrafieldName + " ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Marks rows whose ID is used live for a different description or extra value and that
            // were not remapped above (NewID still equals their ID). Only these rows need new IDs.
            sql = "UPDATE " + tablePrefix + table + " SET " + tablePrefix + table + ".IsDuplicate = 1 FROM " + tablePrefix + table +
                " A     INNER JOIN " + table + " B ON A." + zlkidField + " = B." + zlkidField + " WHERE (B." + zlkdescField + " <> A." + zlkdescField +
                " OR B." + xtrafieldName + " <> A." + xtrafieldName + ")     AND A.NewID = A." + zlkidField + " ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            sql = "SELECT " + zlkidField + ", NewID FROM " + tablePrefix + table + " WHERE IsDuplicate=1 ";
            using (var dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Renumbering starts at the larger of the two next-ID results, so a fresh ID
                    // clashes with neither the live nor the staging table.
                    iNewID = GenerateNewID(trans, table, zlkidField);
                    iNextID = GenerateNewID(trans, tablePrefix + table, zlkidField);

                    // The GenerateNewID doesn't know what to do if an alteration to a later subsystem results 
                    // IDs conflicting with an earlier one. Keep this here until it does. 
                    if (iNewID > iNextID)
                    {
                        iNextID = iNewID;
                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        Int32.TryParse(row[zlkidField].ToString(), out int iOldID);

                        // Each marked ID gets the next consecutive value. For example, two marked
                        // rows with IDs 3 and 4 and a start of 10 end up with NewID 10 and 11.
                        sql = " UPDATE " + tablePrefix + table + " SET " + tablePrefix + table + ".NewID = " + iNextID.ToString() +
                               " FROM " + tablePrefix + table +
                                  " WHERE " + tablePrefix + table + "." + zlkidField + " = " + iOldID.ToString();
                        DAL.Inline.ExecuteNonQuery(trans, sql);

                        iNextID++;
                    }
                }
            }

            // Moves the referencing column onto NewID by joining on the old ID. This must run
            // before the ID column is overwritten below, or the join would no longer match.
            sql = "UPDATE " + tablePrefix + updateTable + " SET " + tablePrefix + updateTable + "." + updateField + " = A.NewID" +
                " FROM " + tablePrefix + updateTable + " B INNER JOIN " + tablePrefix + table + " A ON B." + updateField + " = A." + zlkidField + " ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Drops non-duplicate rows whose ID or NewID is already live, meaning rows that were
            // remapped onto an existing entry. Rows with fresh IDs are kept.
            sql = "DELETE " + tablePrefix + table + " FROM " + tablePrefix + table + " A     INNER JOIN " + table + " B" +
                  " ON A." + zlkidField + " = B." + zlkidField + " OR A.NewID = B." + zlkidField + " WHERE A.IsDuplicate=0 ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Every row that is left takes its NewID as its ID. For unchanged rows this sets the
            // same value they already had.
            sql = "UPDATE " + tablePrefix + table + " SET " + tablePrefix + table + "." + zlkidField + " = " + tablePrefix + table + ".NewID" +
                  " FROM " + tablePrefix + table + " ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

            // Builds the column list for the live table from INFORMATION_SCHEMA by table name
            // alone, then inserts those columns from the staging table with dynamic SQL.
            sql = "DECLARE @SQL nvarchar(2000); DECLARE @fieldList varchar(max); SET @fieldList = ''; select @fieldList = Stuff(( SELECT ',' + COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" +
                  table + "' " +
                  "\t\t\tFOR XML PATH('')), 1, 1, ''); SET @SQL='INSERT INTO " + table + " (' + @fieldlist + ') SELECT ' + @fieldlist + ' FROM " +
                  tablePrefix + table + " '; EXECUTE sp_executesql @SQL; ";
            DAL.Inline.ExecuteNonQuery(trans, sql);

        }

        /// <summary>
        /// Changes every value oldID in one column to newID, in the table named prefix + table.
        /// appendage brackets that name, and additionalWhere is appended to the WHERE clause as
        /// written.
        /// </summary>
        private static void Update_DescriptionDifferent_CodeSame(SqlTransaction trans, string tablePrefix, string table,
            string field, int newID, int oldID, string additionalWhere = "", bool appendage = false)
        {
            string openBracket = appendage ? "[" : "";
            string closeBracket = appendage ? "]" : "";

            // For example, with prefix "X_", table "A", field "F", newID 7 and oldID 3, this gives
            // UPDATE X_A SET X_A.F = 7 FROM X_A WHERE X_A.F = 3.
            string sql = string.Format("UPDATE {0}{1}{2}{3} SET {4}{5}{6}{7}.{8} = {9}\r\n                      FROM {10}{11}{12}{13} WHERE {14}{15}{16}{17}.{18} = {19} {20}",
                openBracket, tablePrefix, table, closeBracket, openBracket, tablePrefix, table, closeBracket, field, newID,
                openBracket, tablePrefix, table, closeBracket, openBracket, tablePrefix, table, closeBracket, field, oldID, additionalWhere);
            DAL.Inline.ExecuteNonQuery(trans, sql);
        }

        /// <summary>
        /// Same single-column renumbering as Update_DescriptionDifferent_CodeSame, but it takes the
        /// complete table name, which may already include brackets, as built by PopulateZLKHelper.
        /// </summary>
        private static void Update_DescriptionDifferent_CodeSame_EntityMirror(SqlTransaction trans, string fulltable,
            string field, int newID, int oldID, string additionalWhere)
        {
            string sql = string.Format("UPDATE {0} SET {1}.{2} = {3}\r\n                      FROM {4} WHERE {5}.{6} = {7} {8}",
                fulltable, fulltable, field, newID,
                fulltable, fulltable, field, oldID, additionalWhere);
            DAL.Inline.ExecuteNonQuery(trans, sql);
        }

        #endregion

    }
}

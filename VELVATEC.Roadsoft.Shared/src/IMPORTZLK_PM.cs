/*
 * Merges imported pavement-marking lookup tables, named with tablePrefix in front, into the
 * matching unprefixed tables, with every statement running on one SqlTransaction. Each lookup goes
 * through the same sequence. First it finds imported rows whose key already exists in the target
 * under a different name that the target lacks. It gives each such row a new number and sends the
 * old/new pair to Update_DescriptionDifferent_CodeSame for the lookup and for the referencing
 * tables named in that section. It then calls Update_DescriptionSame_CodeDifferent and
 * Delete_DescriptionSame, and finally copies all remaining prefixed rows into the target. Linear
 * lookups wrap that copy in SET IDENTITY_INSERT, point lookups do not, and project-related steps
 * run only when tablePrefix equals RS_PREFIX.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        /// <summary>
        /// Handles eight linear-marking lookups in a fixed order: Material, Color, LatOffset,
        /// Condition, SafetyPriority, LMARK_LinearPartial, and then ProjectNumber and Contractor
        /// for RS_PREFIX only. The working variables below are reassigned at the start of each
        /// section, so a section depends only on its own four settings: the lookup table, its key
        /// column, its name column, and the column that referencing tables use for that key.
        /// Nothing here catches an exception, so a failing statement propagates to the caller, who
        /// owns trans.
        /// </summary>
        public static void PopulatePavementMarkingLinearZLK(SqlTransaction trans, string tablePrefix)
        {            
            // freeIDNo and lastIDNo only get section-specific values when the conflict query
            // returns rows, and the loop that consumes lastIDNo runs only in that case, so a value
            // left over from an earlier section is never used.
            int freeIDNo = 0;
            int lastIDNo = 0;
            string SQLStr = "";
            string SourceTableName = "";
            string PKName = "";
            string DescriptionCn = "";
            // Holds the column name that referencing tables use for this lookup's key. The update
            // helpers receive it in place of a key column when they are called for LMARK_Linear
            // and similar tables.
            string FilteredTableName = "";
            string csvFields = "";

            SourceTableName = "LMARK_zlk_Material";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "Material";

            // Finds imported rows that collide on key. A is the prefixed import table, and B and C
            // are the unprefixed target. A row qualifies when the target has the same ID under a
            // different Name and that Name appears nowhere in the target. Example: the target
            // holds (1,'Paint'),(2,'Tape') and the import holds
            // (1,'Epoxy'),(2,'Tape'),(3,'Paint'). Only (1,'Epoxy') is returned, because (2,'Tape')
            // matches exactly and ID 3 has no target row. The NOT IN test excludes imported names
            // already present in the target.
            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            // The DataTable is read once, before any update in this section. Changes the helpers
            // make during the loop therefore do not alter which rows are visited.
            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                // GenerateNewID is consulted only when at least one conflicting row exists. With
                // none, the section goes straight to the description-based update, the delete and
                // the copy.
                if (dt.Rows.Count > 0)
                {
                    // The starting number is the larger of the values GenerateNewID returns for
                    // the target table and for the prefixed table, so it is at least as high as
                    // either. Example: 7 for the target and 5 for the import gives lastIDNo 7, and
                    // three conflicting rows then receive 7, 8 and 9.
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    // Rows are visited in the order the DataTable holds them. The query has no
                    // ORDER BY, so that order decides which conflicting row receives which new
                    // number.
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        // The key is read as text and parsed. If it is not an integer, TryParse
                        // leaves existingID at 0 and the calls below receive 0 as the old key.
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        // The first call passes the prefixed lookup with its own key column. The
                        // same old/new pair then goes to each referencing table and column of this
                        // section before lastIDNo moves on, so one row's new number reaches every
                        // call in the section.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        // LMARK_Linear and LMARK_LinearDefaults receive the same pair, addressed
                        // through the Material column.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Linear", FilteredTableName, lastIDNo, existingID, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearDefaults", FilteredTableName, lastIDNo, existingID, "", false);

                        // LMARK_Project is included only for RS_PREFIX. The same condition guards
                        // the project call after the loop and the ProjectNumber and Contractor
                        // sections at the end.
                        if (tablePrefix == RS_PREFIX)
                        {
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Project", FilteredTableName, lastIDNo, existingID, "", false);
                        }
                        // Incremented once per row, so two conflicting rows in one section never
                        // receive the same new number.
                        lastIDNo++;
                    }

                }
            }

            // Runs in every section, even when the conflict query returned nothing. Because it
            // runs after the loop, it sees whatever keys the loop has already passed on. It
            // receives the referencing table and column together with the lookup table, its key
            // column and its name column.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Linear", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearDefaults", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            if (tablePrefix == RS_PREFIX)
            {
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Project", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            }

            // Takes the prefix, the lookup table and its name column. It is called only after
            // every referencing table of the section has gone through both update helpers, and
            // before the copy below reads the prefixed table.
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);
            //key filed is identity column, left the id keeps in new one same as the old id, so neither the linear/linear defaults and projects ID will be impact.
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");     
            // The column list comes from the target table and is used on both sides of INSERT ...
            // SELECT. The prefixed table must therefore have every one of those columns, and any
            // extra columns it has are ignored.
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            // Copies every row still present in the prefixed table. There is no WHERE clause, so
            // which rows arrive depends entirely on what the earlier calls left in that table.
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // Color's only referencing column is Color in LMARK_LinearPartial. Whatever these
            // calls do to that column happens before the LMARK_LinearPartial section further down
            // processes and copies that table.
            SourceTableName = "LMARK_zlk_Color";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "Color";

            // Same conflict query as the Material section, now evaluated against the Color tables.
            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);

                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearPartial", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearPartial", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);

            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // LMARK_Linear and LMARK_LinearDefaults reference lateral offsets through a column
            // named OffsetSide. FilteredTableName therefore does not match the lookup's suffix
            // here.
            SourceTableName = "LMARK_zlk_LatOffset";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "OffsetSide";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Linear", FilteredTableName, lastIDNo, existingID, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearDefaults", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Linear", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearDefaults", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);

            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // Condition keys are sent to LMARK_Inspection only, both in the loop and in the
            // description-based update.
            SourceTableName = "LMARK_zlk_Condition";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "Condition";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Inspection", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Inspection", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // SafetyPriority keys are sent to LMARK_LinearType, a table this method never copies
            // itself.
            SourceTableName = "LMARK_zlk_SafetyPriority";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "SafetyPriority";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearType", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearType", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // LMARK_LinearPartial is handled like the zlk lookups, with its own ID and Name
            // columns. It comes after the Color section that passes changes to its Color column.
            SourceTableName = "LMARK_LinearPartial";
            PKName = "ID";
            DescriptionCn = "Name";
            FilteredTableName = "LeftPartial"; //remain partial will follow left.

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        // LMARK_LinearType has two columns that point at LMARK_LinearPartial, so
                        // the same old/new pair is sent once for LeftPartial and once for
                        // RightPartial.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearType", FilteredTableName, lastIDNo, existingID, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_LinearType", "RightPartial" , lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }
            // Both partial columns also go through the description-based update, matching the pair
            // of calls made in the loop.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearType", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_LinearType", "RightPartial", SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            // ProjectNumber and Contractor are processed only for RS_PREFIX, and LMARK_Project is
            // their only referencing table.
            if (tablePrefix == RS_PREFIX)
            {
                SourceTableName = "LMARK_zlk_ProjectNumber";
                PKName = "ID";
                DescriptionCn = "Name";
                FilteredTableName = "ProjectNumber";

                SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

                using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
                {
                    if (dt.Rows.Count > 0)
                    {
                        freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                        lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                        if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                        foreach (DataRow dr in dt.Rows)
                        {
                            int existingID;
                            int.TryParse(dr[PKName].ToString(), out existingID);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Project", FilteredTableName, lastIDNo, existingID, "", false);

                            lastIDNo++;
                        }

                    }
                }

                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Project", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
                Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

                DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
                csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
                DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
                DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            }
            if (tablePrefix == RS_PREFIX)
            {

                // Contractor repeats the ProjectNumber steps against the same LMARK_Project table,
                // under a second, identical RS_PREFIX check.
                SourceTableName = "LMARK_zlk_Contractor";
                PKName = "ID";
                DescriptionCn = "Name";
                FilteredTableName = "Contractor";

                SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

                using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
                {
                    if (dt.Rows.Count > 0)
                    {
                        freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                        lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                        if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                        foreach (DataRow dr in dt.Rows)
                        {
                            int existingID;
                            int.TryParse(dr[PKName].ToString(), out existingID);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "LMARK_Project", FilteredTableName, lastIDNo, existingID, "", false);

                            lastIDNo++;
                        }

                    }
                }

                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "LMARK_Project", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
                Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

                DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " ON");
                csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
                DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
                DAL.Inline.ExecuteNonQuery(trans, @"SET IDENTITY_INSERT " + SourceTableName + " OFF");

            }
        }
        /// <summary>
        /// Runs the same per-lookup sequence as the linear method for PMARK_Material, PMARK_Color
        /// and PMARK_PointType, and for zlkPMARK_WorkType when its temporary table exists. Names
        /// live in a Description column, no IDENTITY_INSERT surrounds the copies, and every section
        /// runs whatever tablePrefix is.
        /// </summary>
        public static void PopulatePavementMarkingPointZLK(SqlTransaction trans, string tablePrefix)
        {
            int freeIDNo = 0;
            int lastIDNo = 0;
            string SQLStr = "";
            string SourceTableName = "";
            string PKName = "";
            string DescriptionCn = "";
            string FilteredTableName = "";
            string csvFields = "";

            SourceTableName = "PMARK_Material";
            PKName = "ID";
            // Point lookups keep their names in Description rather than Name. Both the conflict
            // query and Delete_DescriptionSame use this column.
            DescriptionCn = "Description";
            FilteredTableName = "Material";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "PMARK_Point", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }
                    
                }
            }
             
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "PMARK_Point", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            // Unlike the linear lookups, no IDENTITY_INSERT toggle surrounds this copy, so the
            // target's column list is inserted exactly as read.
            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);

            SourceTableName = "PMARK_Color";
            PKName = "ID";
            DescriptionCn = "Description";
            // PMARK_Point refers to colors through a column named ColorID, while materials use the
            // bare Material column.
            FilteredTableName = "ColorID";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "PMARK_Point", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "PMARK_Point", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);

            SourceTableName = "PMARK_PointType";
            // PointType is keyed by Code, not ID. GenerateNewID is asked about Code, and the loop
            // reads Code through int.TryParse, so a Code that is not an integer becomes 0 as
            // existingID.
            PKName = "Code";
            DescriptionCn = "Description";
            FilteredTableName = "MarkType";

            SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
            {
                if (dt.Rows.Count > 0)
                {
                    freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                    lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                    if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int existingID;
                        int.TryParse(dr[PKName].ToString(), out existingID);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "PMARK_Point", FilteredTableName, lastIDNo, existingID, "", false);

                        lastIDNo++;
                    }

                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "PMARK_Point", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
            Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

            csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
            DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);

            // The check looks in tempdb for '#zlkPMARK_WorkType'. The statements inside then read
            // tablePrefix + zlkPMARK_WorkType and write the unprefixed zlkPMARK_WorkType.
            if (TempTableExists(trans, "#zlkPMARK_WorkType") ) {
                SourceTableName = "zlkPMARK_WorkType";
                PKName = "ID";
                DescriptionCn = "Description";
                FilteredTableName = "WorkType";

                SQLStr = "SELECT A.* FROM " + tablePrefix + SourceTableName + " A WHERE exists (select B." + PKName + " from " + SourceTableName + " B where A." + PKName + "=B." + PKName + " and A." + DescriptionCn + "<>B." + DescriptionCn + @")                  AND A." + DescriptionCn + @" not in(select C." + DescriptionCn + " from " + SourceTableName + " C) ";

                using (DataTable dt = DAL.Inline.GetDataTable(trans, SQLStr))
                {
                    if (dt.Rows.Count > 0)
                    {
                        freeIDNo = GenerateNewID(trans, SourceTableName, PKName);
                        lastIDNo = GenerateNewID(trans, tablePrefix + SourceTableName, PKName);
                        if (freeIDNo > lastIDNo) lastIDNo = freeIDNo;
                        foreach (DataRow dr in dt.Rows)
                        {
                            int existingID;
                            int.TryParse(dr[PKName].ToString(), out existingID);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, SourceTableName, PKName, lastIDNo, existingID, "", false);


                            // Work types are sent to PMARK_Maintenance rather than PMARK_Point.
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "PMARK_Maintenance", FilteredTableName, lastIDNo, existingID, "", false);

                            lastIDNo++;
                        }

                    }
                }

                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "PMARK_Maintenance", FilteredTableName, SourceTableName, PKName, DescriptionCn, "", false);
                Delete_DescriptionSame(trans, tablePrefix, SourceTableName, DescriptionCn, false);

                csvFields = CommonDBUtils.GetCSVTableFields(trans, SourceTableName);
                DAL.Inline.ExecuteNonQuery(trans, @"INSERT INTO " + SourceTableName + " (" + csvFields + ") SELECT " + csvFields + " FROM " + tablePrefix + SourceTableName);
            }
        }
        /// <summary>
        /// Reports whether a temporary table of this name exists. The lookup runs on trans because
        /// a '#' local temporary table is visible only to the session that created it. OBJECT_ID
        /// returns the object's id when the table is found and NULL otherwise. The scalar then
        /// passes through ToSafeString, and any non-empty text counts as found.
        /// </summary>
        private static bool TempTableExists(SqlTransaction trans, String tableName) {
            // tableName must carry its leading '#', and the 'tempdb..' form resolves it in tempdb
            // under the default schema.
            string SQLStr = "SELECT OBJECT_ID('tempdb.." + tableName + "') ";
            if (DAL.Inline.GetScalar(trans, SQLStr).ToSafeString() != String.Empty)
                return true;

            return false;

        }
    }
}

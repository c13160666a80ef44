/*
 * Merges a set of sign-related lookup tables from an imported copy, whose table names start with
 * tablePrefix, into the matching unprefixed tables, with every statement run on one
 * SqlTransaction. Each lookup section runs the same fixed order of steps. First, imported rows
 * whose key clashes with a target row of a different description are renumbered, along with the
 * columns that point at them. Next, the Update_DescriptionSame_CodeDifferent and
 * Delete_DescriptionSame helpers run, and the remaining imported rows are copied into the target.
 * Tables keyed by an identity ID wrap that copy in IDENTITY_INSERT, and custom-field lookups read
 * from a column catalogue are handed to PopulateZLKHelper instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        /// <summary>
        /// Runs every lookup merge on the caller's transaction, so nothing here commits or rolls
        /// back by itself. tablePrefix is joined straight onto each table name to reach the
        /// imported copy. schema and addBracket are used only in the two custom-field sections at
        /// the end, where they go to PopulateZLKHelper.
        /// </summary>
        public static void PopulateSignZLK(SqlTransaction trans, string tablePrefix, string schema, bool addBracket)
        {
            // Scratch values shared by every section. Each section sets zlk, zlkPrimaryKey,
            // zlkDesc and field again before use, so nothing carries over except newId and
            // minNewId, and those are reassigned before they are read.
            int newId = 0;
            int minNewId = 0;
            string strSql = "";
            string zlk = "";
            string zlkPrimaryKey = "";
            string zlkDesc = "";
            string field = "";
            string strCSVFields = "";

            //=====================================
            // Background Material
            //=====================================
            zlk = "zlkSIGN_BackgroundMaterial";
            // zlk is the lookup table, zlkPrimaryKey its key column and zlkDesc its text column.
            // field is the column in the data tables that stores this lookup's key.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "BackgrdMat";
            // Alias A is the imported lookup, and B and C are the target lookup. A row is picked
            // when the target has the same key with different text and the target has no row with
            // A's text at all. Example: imported Code 3 "X", target Code 3 "Y", and no target "X",
            // so row 3 is picked. If the target already had "X" under Code 5, row 3 is left to the
            // later description-based steps. Under SQL NOT IN rules, a NULL description in C makes
            // the second test match nothing.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            // The using block disposes the DataTable when the block ends. If no row is picked, no
            // new key is generated and renumbering is skipped entirely.
            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // The first candidate key comes from the target lookup.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    // The second candidate key comes from the imported lookup, and the larger one
                    // is kept so the first renumbered key starts at or above both. Example: target
                    // gives 12 and import gives 9, so minNewId becomes 12.
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        // If the key text does not parse as an int, TryParse leaves oldid at 0,
                        // and 0 is what gets passed to the updates below.
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        // The same oldid and minNewId pair is applied to the imported lookup row
                        // and then to each referencing column. This keeps imported data pointing
                        // at the renumbered row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);       //// Background Material
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN", field, minNewId, oldid, "", false);             //// BackgrdMat
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SignDef", field, minNewId, oldid, "", false);     //// BackgrdMat
                        // Each picked row gets the next key. Starting from 12, three picked rows
                        // become 12, 13 and 14.
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN", field, zlk, zlkPrimaryKey, zlkDesc, "", false);            //// Background Material
            // This runs after renumbering and once for each data table that holds field. SIGN and
            // SIGN_SignDef are the referencing tables for Background Material.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SignDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);    //// Background Material
            // This receives only the lookup table and its text column, so it runs after every
            // referencing table has been passed to the update above.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Background Material
            // SELECT * with no column list inserts by position, so the imported and target lookups
            // must have matching column order and count. Clashing keys were moved away from the
            // target's keys before this point.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);      //// Background Material


            //=====================================
            // Base Type
            //=====================================
            zlk = "zlkSIGN_BaseType";
            // Same steps as Background Material, with Code as the key and Description as the text.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "BaseType";
            // Same clash query as above, now against zlkSIGN_BaseType and its imported copy.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            // An empty result leaves Base Type keys as they are.
            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    // As before, the larger key from target and import is where renumbering
                    // starts.
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        // A key that fails to parse is passed on as 0.
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);      //// Base Type
                        // Base Type is referenced from the support tables, SIGN_Support and
                        // SIGN_SuppDef, rather than from SIGN and SIGN_SignDef.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Support", field, minNewId, oldid, "", false);    //// BaseType
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SuppDef", field, minNewId, oldid, "", false);    //// BaseType
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Support", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Base Type
            // Second referencing table for Base Type; both must be passed before the delete below.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SuppDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Base Type
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Base Type
            // Positional copy of the remaining imported Base Type rows.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);     //// Base Type


            //=====================================
            // Legend Material
            //=====================================
            zlk = "zlkSIGN_LegendMaterial";
            // Legend Material is stored in the LegendMat column of SIGN and SIGN_SignDef.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "LegendMat";
            // Picks imported Legend Material rows whose Code clashes with a different target
            // Description that the target lacks.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Renumbering starts at the larger of the two generated keys.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        // The lookup row and both data-table columns are renumbered with the same
                        // pair, one row at a time.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);       //// Legend Material
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN", field, minNewId, oldid, "", false);            //// LegendMat
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SignDef", field, minNewId, oldid, "", false);    //// LegendMat
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN", field, zlk, zlkPrimaryKey, zlkDesc, "", false);            //// Legend Material
            // SIGN_SignDef is the second table holding LegendMat.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SignDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);    //// Legend Material
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Legend Material
            // Copies the remaining imported Legend Material rows by column position.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);            //// Legend Material


            //=====================================
            // Locale Type
            //=====================================
            zlk = "zlkSIGN_LocaleType";
            // Locale Type is stored in the LocaleType column of the support tables.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "LocaleType";
            // The clash query for zlkSIGN_LocaleType follows the same pattern as the sections
            // above.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    // When the target's candidate is not larger, the import's candidate is kept as
                    // the start.
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        // A non-numeric Code gives oldid 0.
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);      //// Locale Type
                        // Locale Type is referenced from SIGN_Support and SIGN_SuppDef.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Support", field, minNewId, oldid, "", false);   //// LocaleType
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SuppDef", field, minNewId, oldid, "", false);   //// LocaleType
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Support", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Locale Type
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SuppDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Locale Type
            // Runs only after both support tables have been updated for Locale Type.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Locale Type
            // Positional copy into zlkSIGN_LocaleType.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);      //// Locale Type


            //=====================================
            // Substrate Material
            //=====================================
            zlk = "zlkSIGN_SubstrateMaterial";
            // Substrate Material is stored in the SubstrMat column of SIGN and SIGN_SignDef.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "SubstrMat";
            // Clash query for zlkSIGN_SubstrateMaterial.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Candidate key from the target Substrate Material lookup.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    // Candidate key from the imported lookup; the larger of the two becomes
                    // minNewId.
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);       //// Substrate Material
                        // Both sign tables get the same oldid to minNewId change as the lookup
                        // row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN", field, minNewId, oldid, "", false);              //// SubstrMat
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SignDef", field, minNewId, oldid, "", false);      //// SubstrMat
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN", field, zlk, zlkPrimaryKey, zlkDesc, "", false);           //// Substrate Material
            // Second sign table for SubstrMat, updated before the delete.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SignDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);    //// Substrate Material
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Substrate Material
            // Copies the remaining Substrate Material rows.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);      //// Substrate Material


            //=====================================
            // Support Material
            //=====================================
            zlk = "zlkSIGN_SupportMaterial";
            // Support Material is stored in a column named just Material in the support tables.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "Material";
            // Clash query for zlkSIGN_SupportMaterial.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Renumbering uses the same max-of-two start as the other sections.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);      //// Support Material
                        // SIGN_Support.Material and SIGN_SuppDef.Material follow the renumbered
                        // Support Material keys.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Support", field, minNewId, oldid, "", false);   //// Material
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SuppDef", field, minNewId, oldid, "", false);   //// Material
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Support", field, zlk, zlkPrimaryKey, zlkDesc, "", false);      //// Support Material
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SuppDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);      //// Support Material
            // Delete step for Support Material, after both support tables.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Support Material
            // Positional copy into zlkSIGN_SupportMaterial.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);      //// Support Material


            //=====================================
            // Support Type
            //=====================================
            zlk = "zlkSIGN_SupportType";
            // Support Type is stored in the support tables' Type column.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "Type";
            // Clash query for zlkSIGN_SupportType.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    // Keeps the larger candidate so renumbered keys start above both generated
                    // values.
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);      //// Support Type
                        // Type in SIGN_Support and SIGN_SuppDef is renumbered together with the
                        // lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Support", field, minNewId, oldid, "", false);   //// Type
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_SuppDef", field, minNewId, oldid, "", false);   //// Type
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Support", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Support Type
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_SuppDef", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Support Type
            // Delete step for Support Type.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Support Type
            // Positional copy into zlkSIGN_SupportType.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);       //// Support Type


            //=====================================
            // Work Reason
            //=====================================
            zlk = "zlkSIGN_WorkReason";
            // Work Reason is referenced only from SIGN_Maint.WorkReason, so each of its steps
            // touches one data table.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "WorkReason";
            // Clash query for zlkSIGN_WorkReason.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Candidate keys for Work Reason, reconciled on the next lines as in earlier
                    // sections.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);      //// Work Reason
                        // The single referencing column is renumbered with the same pair as the
                        // lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Maint", field, minNewId, oldid, "", false);      //// WorkReason
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Maint", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Work Reason
            // Delete step for Work Reason, after SIGN_Maint has been updated.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Work Reason
            // Positional copy into zlkSIGN_WorkReason.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);      //// Work Reason


            //=====================================
            // Work Type
            //=====================================
            zlk = "zlkSIGN_WorkType";
            // Work Type is referenced from two places: SIGN_Maint and SIGN_WOSuppSign, both
            // through a WorkType column.
            zlkPrimaryKey = "Code";
            zlkDesc = "Description";
            field = "WorkType";
            // Clash query for zlkSIGN_WorkType.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    // Larger candidate wins, for example 20 from the target against 25 from the
                    // import gives 25.
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);       //// Work Type
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Maint", field, minNewId, oldid, "", false);       //// WorkType
                        // SIGN_WOSuppSign is the second table whose WorkType follows the new keys.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_WOSuppSign", field, minNewId, oldid, "", false);   //// WorkType
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Maint", field, zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Work Type
            // Second table updated for Work Type before the delete.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_WOSuppSign", field, zlk, zlkPrimaryKey, zlkDesc, "", false);   //// Work Type
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);       //// Work Type
            // Positional copy into zlkSIGN_WorkType.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " SELECT * FROM " + tablePrefix + zlk);       //// Work Type


            //=====================================
            // Retro Blanket Group
            //=====================================
            zlk = "SIGN_RetroBlanketGroup";
            // The three Retro tables have no zlk prefix and are keyed by an ID column. The copy
            // step for them is therefore built differently below.
            zlkPrimaryKey = "ID";
            zlkDesc = "Description";
            field = "BlanketGroupID";
            // The clash query is unchanged except that it compares on ID.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // For these tables the candidate keys are generated on the ID column.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);           //// Retro Blanket Group
                        // SIGN_Retro.BlanketGroupID holds Retro Blanket Group IDs and is
                        // renumbered with the lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Retro", field, minNewId, oldid, "", false);        //// BlanketGroupID
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Retro", field, zlk, zlkPrimaryKey, zlkDesc, "", false);            //// Retro Blanket Group
            // Delete step for Retro Blanket Group, after SIGN_Retro has been updated.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);                                                                  //// Retro Blanket Group
            // With IDENTITY_INSERT on, SQL Server accepts explicit values for the identity column.
            // This lets imported IDs, including renumbered ones, be kept as they are.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " ON");                                                              //// Retro Blanket Group
            // SQL Server requires an explicit column list while IDENTITY_INSERT is on, so the
            // target's column list is read here and used on both sides of the copy.
            strCSVFields = CommonDBUtils.GetCSVTableFields(trans, zlk);                                                                       //// Retro Blanket Group
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " (" + strCSVFields + ") SELECT " + strCSVFields + " FROM " + tablePrefix + zlk);    //// Retro Blanket Group
            // SQL Server allows only one table per session to have IDENTITY_INSERT on. It must
            // therefore be switched off before the next Retro table turns it on.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " OFF");                                                             //// Retro Blanket Group


            //=====================================
            // Retro Control Group
            //=====================================
            zlk = "SIGN_RetroControlGroup";
            // Retro Control Group follows the same ID-keyed path as Retro Blanket Group.
            zlkPrimaryKey = "ID";
            zlkDesc = "Description";
            field = "ControlGroupID";
            // Clash query for SIGN_RetroControlGroup on ID.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Candidate keys for Retro Control Group.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);           //// Retro Control Group
                        // SIGN_Retro.ControlGroupID is the one referencing column.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_Retro", field, minNewId, oldid, "", false);        //// ControlGroupID
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_Retro", field, zlk, zlkPrimaryKey, zlkDesc, "", false);            //// Retro Control Group
            // Delete step for Retro Control Group.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);                                                                  //// Retro Control Group
            // Turns identity insert on for SIGN_RetroControlGroup only; the previous table was
            // switched off just before.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " ON");                                                              //// Retro Control Group
            strCSVFields = CommonDBUtils.GetCSVTableFields(trans, zlk);                                                                       //// Retro Control Group
            // The column list comes from the target table and is reused for the SELECT from the
            // imported copy.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " (" + strCSVFields + ") SELECT " + strCSVFields + " FROM " + tablePrefix + zlk);    //// Retro Control Group
            // Switched off so SIGN_RetroType can turn it on next.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " OFF");                                                             //// Retro Control Group

            //=====================================
            // Retro Type
            //=====================================
            zlk = "SIGN_RetroType";
            // Retro Type is referenced by three columns: two in SIGN and RetroType in
            // SIGN_RetroProduct.
            zlkPrimaryKey = "ID";
            zlkDesc = "Description";
            field = "RetroType";
            // Clash query for SIGN_RetroType on ID.
            strSql = "SELECT A.* FROM " + tablePrefix + zlk + " A WHERE exists (select B." + zlkPrimaryKey + " from " + zlk + " B where A." + zlkPrimaryKey + "=B." + zlkPrimaryKey + " and A." + zlkDesc + "<>B." + zlkDesc + ") " +
                     "                 AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlk + " C) ";

            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                if (dt.Rows.Count > 0)
                {
                    // Candidate keys for Retro Type.
                    newId = GenerateNewID(trans, zlk, zlkPrimaryKey);
                    minNewId = GenerateNewID(trans, tablePrefix + zlk, zlkPrimaryKey);
                    if (newId > minNewId)
                        minNewId = newId;
                    foreach (DataRow row in dt.Rows)
                    {
                        int oldid;
                        int.TryParse(row[zlkPrimaryKey].ToString(), out oldid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlk, zlkPrimaryKey, minNewId, oldid, "", false);           //// Retro Type
                        // SIGN holds two Retro Type columns, so each is passed by name rather than
                        // through field. Both columns must move with the lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN", "BackgrdRetroType", minNewId, oldid, "", false);    //// BackgrdRetroType
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN", "LegendRetroType", minNewId, oldid, "", false);     //// LegendRetroType
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGN_RetroProduct", field, minNewId, oldid, "", false);   //// RetroType
                        minNewId = minNewId + 1;
                    }

                }
            }
            // overwrite description
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN", "BackgrdRetroType", zlk, zlkPrimaryKey, zlkDesc, "", false);       //// Retro Type
            // LegendRetroType in SIGN, handled separately from BackgrdRetroType on the line above.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN", "LegendRetroType", zlk, zlkPrimaryKey, zlkDesc, "", false);        //// Retro Type
            // The third referencing column, SIGN_RetroProduct.RetroType, is updated before the
            // delete.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGN_RetroProduct", field, zlk, zlkPrimaryKey, zlkDesc, "", false);      //// Retro Type
            // Delete step for Retro Type, after all three columns are handled.
            Delete_DescriptionSame(trans, tablePrefix, zlk, zlkDesc, false);                                                                  //// Retro Type
            // Identity insert for the last fixed Retro table.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " ON");                                                              //// Retro Type
            strCSVFields = CommonDBUtils.GetCSVTableFields(trans, zlk);                                                                       //// Retro Type
            // Explicit-column copy for SIGN_RetroType.
            Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlk + " (" + strCSVFields + ") SELECT " + strCSVFields + " FROM " + tablePrefix + zlk);    //// Retro Type
            // Switched off before the custom-field sections, which hand their work to
            // PopulateZLKHelper.
            Inline.ExecuteNonQuery(trans, "SET IDENTITY_INSERT " + zlk + " OFF");                                                             //// Retro Type


            //=====================================
            // Sign Custom Field
            //=====================================
            strSql = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='SIGN_SupportCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";      //// Sign Custom Field
            // The brackets make the prefix, "CustomFields.CustomColumn" and the dot between them
            // one table name. Rows are limited to the SIGN_SupportCustomFields table in schema dbo
            // with CustomTypeID 1. Each row names a lookup table and the column that uses it.
            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                foreach (DataRow row in dt.Rows)
                {
                    // LookupTableName gives the lookup table for this custom column.
                    zlk = row.Field<string>("LookupTableName");
                    zlkPrimaryKey = "ID";
                    zlkDesc = "Description";
                    // Name is the column in SIGN_SupportCustomFields that holds this lookup's ID.
                    // A catalogue row whose lookup table is not found under dbo in the target is
                    // skipped. Otherwise the lookup, its ID and Description columns, and the one
                    // referencing column are handed to PopulateZLKHelper, along with schema and
                    // addBracket.
                    field = row.Field<string>("Name");
                    // get only the one which is already inside the database
                    if (CommonDBUtils.TableExists(trans, "dbo." + zlk))
                        PopulateZLKHelper(true, trans, new Table { prefix = tablePrefix, table = zlk, field = zlkPrimaryKey, schema = schema }, new ZlkInfo { id = zlkPrimaryKey, desc = zlkDesc }, new Table[] { new Table { prefix = tablePrefix, table = "SIGN_SupportCustomFields", field = field, schema = schema } }, addBracket, true);
                }
            }

            //=====================================
            // Sign Custom Field 2
            //=====================================
            strSql = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='SIGNCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";                   //// Sign Custom Field 2
            // Same catalogue query as the section above, now for custom columns of
            // SIGNCustomFields.
            using (var dt = Inline.GetDataTable(trans, strSql))
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Each row supplies its own lookup table name, so the number of merges depends
                    // on the catalogue contents.
                    zlk = row.Field<string>("LookupTableName");
                    zlkPrimaryKey = "ID";
                    zlkDesc = "Description";
                    // Only lookups whose table already exists under dbo in the target are merged.
                    // The referencing column is Name in SIGNCustomFields.
                    field = row.Field<string>("Name");
                    // get only the one which is already inside the database
                    if (CommonDBUtils.TableExists(trans, "dbo." + zlk))
                        PopulateZLKHelper(true, trans, new Table { prefix = tablePrefix, table = zlk, field = zlkPrimaryKey, schema = schema }, new ZlkInfo { id = zlkPrimaryKey, desc = zlkDesc }, new Table[] { new Table { prefix = tablePrefix, table = "SIGNCustomFields", field = field, schema = schema } }, addBracket, true);
                }
            }
        }
    }
}

/*
 * Rewrites code references in imported rows so they point at the existing code that has the same
 * description. Each method builds one SQL Server UPDATE ... FROM statement that joins the rows
 * being updated to the imported code table on the stored code, then to the original code table on
 * the description. Only rows whose original code differs from the imported one change. The
 * statement runs on the caller's transaction, so it commits or rolls back with the rest of the
 * import.
 */
using DALRINOR.Entity.View.WinForms;
using System.Data.SqlClient;
using System.Windows.Forms;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        private struct ZlkInfo
        {
            public string id;
            public string desc;
        }

        private struct Table
        {
            public string prefix;
            public string table;
            public string field;
            public string schema;
            public bool identityInsert;
        }
        /// <summary>
        /// U is the prefixed update table, T the prefixed copy of origTable, and O the unprefixed
        /// origTable. For example, with prefix tmp, if tmpUnits holds 7 "Box" and Units holds 3
        /// "Box", any U row whose updateField is 7 becomes 3. If O has several rows with one
        /// description, SQL Server takes one of them for each row.
        /// </summary>
        private static void Update_DescriptionSame_CodeDifferent(SqlTransaction trans, string tablePrefix, string updateTable, string updateField, string origTable, string origFieldID, string origFieldDescription, string additionalWhere = "", bool appendage = false)
        {
            // With appendage set, only the prefixed table names are wrapped in square brackets;
            // the name used for O stays as passed.
            string appendLeft = appendage ? "[" : "", appendRight = appendage ? "]" : "";

            string sql = "UPDATE " + appendLeft + tablePrefix + updateTable + appendRight + " SET " + appendLeft + tablePrefix + updateTable + appendRight + "." + updateField + " = O." + origFieldID
                         + @"
                         FROM " + appendLeft + tablePrefix + updateTable + appendRight + @" U
                           INNER JOIN " + appendLeft + tablePrefix + origTable + appendRight + " T ON T." + origFieldID + " = U." + updateField
                         + @"
                           INNER JOIN " + origTable + " O ON O." + origFieldDescription + " = T." + origFieldDescription
                         + @"
                         WHERE O." + origFieldID + " <> T." + origFieldID + " " + additionalWhere;

            DAL.Inline.ExecuteNonQuery(trans, sql);
        }
        /// <summary>
        /// Same remap as the first overload, but the caller passes the full update table name and
        /// the name of the imported code table, with no prefix added.
        /// </summary>
        private static void Update_DescriptionSame_CodeDifferent_EntityMirror(SqlTransaction trans, string fullUpdateTable, string updateField, string tempOrigTable,
                                                                        string origTable, string origFieldID, string origFieldDescription,
                                                                        string additionalWhere)
        {
            string sql = "UPDATE " + fullUpdateTable + " SET " + fullUpdateTable + "." + updateField + " = O." + origFieldID
                         + @"
                         FROM " + fullUpdateTable + @" U
                           INNER JOIN " + tempOrigTable + " T ON T." + origFieldID + " = U." + updateField
                         + @"
                           INNER JOIN " + origTable + " O ON O." + origFieldDescription + " = T." + origFieldDescription
                         + @"
                         WHERE O." + origFieldID + " <> T." + origFieldID + " " + additionalWhere;

            DAL.Inline.ExecuteNonQuery(trans, sql);
        }
        /// <summary>
        /// Composite-key form: a code is matched on two columns, and only the first column is
        /// rewritten. The second ID column must be equal in the prefixed and original code tables,
        /// so the description is looked up within the same second key. Tables are referenced by
        /// full name rather than by alias.
        /// </summary>
        private static void Update_DescriptionSame_CodeDifferent(SqlTransaction trans, string tablePrefix, string updateTable, string updateField, string updateField2, string origTable, string origFieldID, string origFieldID2, string origFieldDescription, string additionalWhere)
        {
            string sql = " UPDATE " + tablePrefix + updateTable
                         + " SET "
                         + tablePrefix + updateTable + "." + updateField + " = " + origTable + "." + origFieldID
                         + " FROM " + tablePrefix + updateTable
                         + "    INNER JOIN " + tablePrefix + origTable + " ON " + tablePrefix + origTable + "." + origFieldID + "=" + tablePrefix + updateTable + "." + updateField
                         + "       AND " + tablePrefix + origTable + "." + origFieldID2 + "=" + tablePrefix + updateTable + "." + updateField2
                         + "    INNER JOIN " + origTable + " ON " + origTable + "." + origFieldDescription + "=" + tablePrefix + origTable + "." + origFieldDescription
                         + "       AND " + origTable + "." + origFieldID2 + "=" + tablePrefix + origTable + "." + origFieldID2
                         + " WHERE " + origTable + "." + origFieldID + " <> " + tablePrefix + origTable + "." + origFieldID + " " + additionalWhere;
            DAL.Inline.ExecuteNonQuery(trans, sql);
        }

    }
}

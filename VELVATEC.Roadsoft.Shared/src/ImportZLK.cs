/*
 * Merges code/description lookup lists from staged temporary tables into the permanent lookup
 * tables, and rewrites the codes held in staged data rows so they still name the same description
 * afterwards. Each list goes through the same steps. Staged codes that clash with a different
 * permanent description are renumbered, and the staged columns that refer to them are remapped.
 * Rows whose description the permanent list already has are then remapped and deleted, and
 * whatever remains is appended. Every statement runs on the caller's SqlTransaction, so all of
 * them commit or roll back together. Some lists run only when a flag is set or a staged table
 * exists; custom lookup columns go through a shared helper.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Common.DB;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        /// <summary>
        /// The leading # makes any table named with these prefixes a SQL Server temporary table,
        /// visible only to the session that created it.
        /// </summary>
        public const string LDC_PREFIX = "#LDC_";
        public const string RS_PREFIX = "#IMP_";

        #region Core helper functions
        /// <summary>
        /// Removes staged lookup rows whose description already exists in the permanent table, so a
        /// later INSERT ... SELECT * adds only new descriptions. The match is on description alone,
        /// so the staged row goes even when its code differs. Example: permanent (5, "Pipe") and
        /// staged (3, "Pipe") deletes the staged row.
        /// </summary>
        static void Delete_DescriptionSame(SqlTransaction trans, string tablePrefix, string table, string fieldDescription, bool appendage=false)
        {
            // With appendage set, only the staged name is wrapped in brackets, so a name
            // containing a dot is read as one identifier; the permanent name is left as given.
            string escapeLeft = appendage ? "[" : "";
            string escapeRight = appendage ? "]" : "";
            // A is the staged table and T the permanent one; DELETE A with a join deletes only
            // from A.
            string sqlCommand = " DELETE A FROM " + escapeLeft+tablePrefix+table+escapeRight + " A INNER JOIN " + table + " T ON T." + fieldDescription + " = A." + fieldDescription;
            DAL.Inline.ExecuteNonQuery(trans, sqlCommand);
        }

        /// <summary>
        /// Same description match as above, but both names arrive complete, so the caller supplies
        /// any schema, prefix and brackets.
        /// </summary>
        static void Delete_DescriptionSame_EntityMirror(SqlTransaction trans, string fullTemptable, string fullOrigTable, string fieldDescription)
        {            
            string sqlCommand = " DELETE A FROM "+fullTemptable+" A INNER JOIN " +fullOrigTable+ " T ON T." + fieldDescription + " = A." + fieldDescription;
            DAL.Inline.ExecuteNonQuery(trans, sqlCommand);
        }
    
        /// <summary>
        /// Stricter overload: a staged row is removed only when its description and the column
        /// named by fieldID2 both match the same permanent row.
        /// </summary>
        static void Delete_DescriptionSame(SqlTransaction trans, string tablePrefix, string table, string fieldDescription, string fieldID2)
        {
            // The unaliased names serve as column qualifiers; the staged and permanent names
            // differ only by tablePrefix.
            string sqlCommand = " DELETE " + tablePrefix + table + " FROM " + tablePrefix + table +
                        " INNER JOIN " + table +
                        " ON " + table + "." + fieldDescription + "=" + tablePrefix + table + "." + fieldDescription +
                        "                         AND " + table + "." + fieldID2 + "=" + tablePrefix + table + "." + fieldID2;
            DAL.Inline.ExecuteNonQuery(trans, sqlCommand);
        }

        
        /// <summary>
        /// Returns one more than the highest value of field, or 1 when the table is empty or the
        /// column is all NULL, because COALESCE turns the NULL MAX into 0. Example: codes 2, 7, 4
        /// give MAX 7 and a result of 8.
        /// </summary>
        static int GenerateNewID(SqlTransaction trans, string table, string field)
        {
            string sql = "SELECT COALESCE(MAX(" + field + "),0) As maxID from " + table;
            // The unboxing cast requires the scalar to be an int; a column of another numeric type
            // makes the cast throw.
            return (int)DAL.Inline.GetScalar(trans, sql) + 1;
        }


        #endregion
        #region Populate ZLK 

        /// <summary>
        /// Merges the culvert lookup lists one after another. withSurvey adds the outlet-type list.
        /// schema and addBracket are used only for the custom-field lookups at the end. Each list
        /// must finish its append before the next begins, because later lists read nothing from
        /// earlier ones but share the same local variables.
        /// </summary>
        public static void PopulateCulvertZLK(SqlTransaction trans, string tablePrefix, bool withSurvey, string schema, bool addBracket)
        {
            // newID and recID are reassigned at the start of every renumbering, so no value
            // carries over from one list to the next.
            int newID = 0; int recID = 0;
            string sql=""; string table = ""; string fieldID = ""; string fieldDescription = ""; string findField = "";
            // Checked once here. The DRIVEWAY columns that use the shared type and end-structure
            // lists are remapped only when a staged DRIVEWAY table exists for this prefix.
            bool hasDriveway = TempTableExists(trans, tablePrefix + "DRIVEWAY");

            //populate CULVERT shape
            table = "zlkCULV_Shape";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "Shape";
            // Selects conflicting staged rows: their Code is used in the permanent table by a
            // different description, and their description is absent from it. Example: permanent
            // (3, "Box") and staged (3, "Arch") is selected. Staged (3, "Pipe") next to permanent
            // (5, "Pipe") is not, and is left to the description remap and delete. A staged row
            // with a new code and a new description is neither selected nor deleted, and is
            // appended with its own code.
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            // The DataTable is held in memory, so the code updates made inside the loop do not
            // change which rows are visited.
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    // Numbering starts above both maxima, so a renumbered row can clash neither
                    // with a permanent code nor with another staged row still to be appended.
                    // Example: permanent max 7 gives 8 and staged max 10 gives 11, so numbering
                    // starts at 11.
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        // A code that does not parse leaves code at 0, and 0 is then passed to the
                        // remap calls.
                        int.TryParse(row[fieldID].ToString(), out code);
                        // The staged lookup row and every staged column holding the old code
                        // receive the same recID, so data rows keep naming the same description
                        // after renumbering.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", findField, recID, code);
                        // Each conflicting row gets its own code: two conflicts starting at 11
                        // become 11 and 12.
                        recID = recID + 1;
                    }
                }
            }
            // Runs after renumbering and before the delete, while staged rows whose description
            // the permanent list already has are still present. It is given the staged referencing
            // column together with the lookup's code and description columns.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", findField, table, fieldID, fieldDescription);
            // After this, the staged list holds only descriptions absent from the permanent list:
            // renumbered conflicts and rows whose code and description are both new.
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            // SELECT * requires the staged and permanent lookup tables to have the same columns in
            // the same order. Remaining staged codes no longer collide with permanent ones,
            // because matching descriptions were deleted and clashing codes were renumbered.
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate CULVERT_Type
            table = "zlkCULV_Type";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "Type";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", findField, recID, code);
                        // The type code also lives in DRIVEWAY.CulvType, so that column gets the
                        // same new code as CULVERT.Type.
                        if (hasDriveway)
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", "CulvType", recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", findField, table, fieldID, fieldDescription);
            // The description remap is repeated for DRIVEWAY so its codes agree with CULVERT's
            // after the merge.
            if (hasDriveway)
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", "CulvType", table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate END STRUCTURE
            table = "zlkCULV_EndStructure";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "EntrStruct";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        // End structures form one list shared by entrance and exit columns. Each
                        // new code is therefore written to four culvert-side columns, and to two
                        // more when a staged DRIVEWAY table exists.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", "EntrStruct", recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", "ExitStruct", recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Defaults", "EntrStruct", recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Defaults", "ExitStruct", recID, code);
                        if (hasDriveway)
                        {
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", "CulvEntr", recID, code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", "CulvExit", recID, code);
                        }
                        recID = recID + 1;
                    }
                }
            }
            // Every column renumbered above also gets the description remap. A column left out
            // would keep a staged code that no longer identifies its description once the
            // duplicates are deleted.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", "EntrStruct", table, fieldID, fieldDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", "ExitStruct", table, fieldID, fieldDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Defaults", "EntrStruct", table, fieldID, fieldDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Defaults", "ExitStruct", table, fieldID, fieldDescription);
            if (hasDriveway)
            {
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", "CulvEntr", table, fieldID, fieldDescription);
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", "CulvExit", table, fieldID, fieldDescription);
            }
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate CULVERT_Activity
            table = "zlkCULV_Activity";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "Activity";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        // The activity, activity-type and work-authorization lists are referenced
                        // only from CULV_Maint, each through its own column.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Maint", findField, recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Maint", findField, table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate CULVERT_ActivityType
            table = "zlkCULV_ActivityType";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "ActType";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Maint", findField, recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Maint", findField, table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate CULVERT_WorkAuthorization
            table = "zlkCULV_WorkAuthorization";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "Authorizat";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Maint", findField, recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Maint", findField, table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            // The outlet-type list is referenced only by CULV_StreamCrossingSurvey; when
            // withSurvey is false, that list and column are left untouched.
            if (withSurvey)
            {
                //populate CULVERT_OutletType
                table = "zlkCULV_OutletType";
                fieldID = "Code";
                fieldDescription = "Description";
                findField = "OutletType";
                sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                        "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

                using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
                {
                    if (dt.Rows.Count > 0)
                    {
                        newID = GenerateNewID(trans, table, fieldID);
                        recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                        if (newID > recID) recID = newID;

                        foreach (DataRow row in dt.Rows)
                        {
                            int code;
                            int.TryParse(row[fieldID].ToString(), out code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_StreamCrossingSurvey", findField, recID, code);
                            recID = recID + 1;
                        }
                    }
                }
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_StreamCrossingSurvey", findField, table, fieldID, fieldDescription);
                Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);
            }

            // Merged only when the staged set includes this list. Its codes appear in three
            // columns, including the SM-prefixed copy in CULVERT.
            if (TempTableExists(trans, tablePrefix + "zlkCULV_MaterialSubType"))
            {
                //populate MaterialSubType
                table = "zlkCULV_MaterialSubType";
                fieldID = "Code";
                fieldDescription = "Description";
                findField = "MaterialSubType";
                sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                        "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

                using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
                {
                    if (dt.Rows.Count > 0)
                    {
                        newID = GenerateNewID(trans, table, fieldID);
                        recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                        if (newID > recID) recID = newID;

                        foreach (DataRow row in dt.Rows)
                        {
                            int code;
                            int.TryParse(row[fieldID].ToString(), out code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", findField, recID, code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULV_Defaults", findField, recID, code);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "CULVERT", "SM" + findField, recID, code);
                            recID = recID + 1;
                        }
                    }
                }
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", findField, table, fieldID, fieldDescription);
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULV_Defaults", findField, table, fieldID, fieldDescription);
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "CULVERT", "SM" + findField, table, fieldID, fieldDescription);
                Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);
            }

            //look for custom lookup columns of the culvert custom fields
            sql = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='CulvertCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";
            // The staged column-definition name contains a dot, so the query brackets it whole.
            // Only dbo rows for CulvertCustomFields with CustomTypeID 1 are read. Each row names a
            // lookup table and the custom column that stores its IDs.
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    table = dr.Field<string>("LookupTableName");
                    // Custom lookups key on ID rather than Code, unlike the fixed lists above.
                    fieldID = "ID";
                    fieldDescription = "Description";
                    string tableField = dr.Field<string>("Name");
                    // The lookup is merged only when its permanent table exists in dbo; otherwise
                    // its staged rows are ignored.
                    if (VELVATEC.Common.DB.CommonDBUtils.TableExists(trans, "dbo." + table))
                    {
                        bool withAppend = true;
                        bool appendage = true;
                        // Both flags are true, and the only referencing column handed over is the
                        // custom column in the staged CulvertCustomFields table. schema and
                        // addBracket pass straight through from the caller.
                        PopulateZLKHelper(appendage,
                            trans,
                            new Table() { prefix = tablePrefix, table = table, field = fieldID, schema = schema },
                            new ZlkInfo() { id = fieldID, desc = fieldDescription },
                            new Table[] { new Table() { prefix = tablePrefix, table = "CulvertCustomFields", field = tableField, schema = schema } },
                            addBracket,
                            withAppend);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the lookup lists used by driveway records, in the same renumber, remap, delete
        /// and append order as the culvert lists. zlkCULV_Type and zlkCULV_EndStructure are shared
        /// with culverts. If culverts were merged first in the same transaction, the culvert merge
        /// has already remapped the DRIVEWAY columns and left nothing of those lists to merge here.
        /// </summary>
        public static void PopulateDrivewayZLK(SqlTransaction trans, string tablePrefix)
        {
            int newID = 0; int recID = 0;
            string sql = ""; string table = ""; string fieldID = ""; string fieldDescription = ""; string findField = "";

            //populate CULVERT_Type
            table = "zlkCULV_Type";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "CulvType";
            // Same conflict selection as for culverts: the code is taken by another description,
            // and the description is new.
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        // Only DRIVEWAY.CulvType is remapped here; the CULVERT columns that use
                        // zlkCULV_Type are left as they are.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", findField, recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", findField, table, fieldID, fieldDescription);
            // Rows appended by an earlier merge of the same staged list now match by description
            // and are deleted here, so they are not inserted twice.
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);

            //populate CULVERT_Exit
            table = "zlkCULV_EndStructure";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "CulvExit";
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        // Entrance and exit share the end-structure list, so each new code goes to
                        // both DRIVEWAY columns; CULVERT and CULV_Defaults are not updated by this
                        // method.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", "CulvEntr", recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", "CulvExit", recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", "CulvEntr", table, fieldID, fieldDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", "CulvExit", table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);


            //populate DRIVEWAY_DriveType
            table = "zlkDW_DriveType";
            fieldID = "Code";
            fieldDescription = "Description";
            findField = "DriveType";
            // zlkDW_DriveType is referenced only by DRIVEWAY.DriveType, so one column is remapped.
            sql = "SELECT A.* FROM " + tablePrefix + table + " A WHERE exists (select B." + fieldID + " from " + table + " B where A." + fieldID + "=B." + fieldID + " and A." + fieldDescription + "<>B." + fieldDescription + ")" +
                    "                  AND A." + fieldDescription + " not in(select C." + fieldDescription + " from " + table + " C) ";

            using (DataTable dt = DAL.Inline.GetDataTable(trans, sql))
            {
                if (dt.Rows.Count > 0)
                {
                    newID = GenerateNewID(trans, table, fieldID);
                    recID = GenerateNewID(trans, tablePrefix + table, fieldID);
                    if (newID > recID) recID = newID;

                    foreach (DataRow row in dt.Rows)
                    {
                        int code;
                        int.TryParse(row[fieldID].ToString(), out code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, fieldID, recID, code);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "DRIVEWAY", findField, recID, code);
                        recID = recID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "DRIVEWAY", findField, table, fieldID, fieldDescription);
            Delete_DescriptionSame(trans, tablePrefix, table, fieldDescription);
            // Final append. After it, each staged driveway list has been appended to its permanent
            // table within trans.
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + table);


        }
        #endregion
    }
}

/*
 * Merges five traffic-signal lookup tables from imported copies, whose names carry tablePrefix,
 * into the live tables of the same name, all inside the caller's transaction. Each table goes
 * through the same ordered steps. First, imported rows whose code is held by a different live
 * description are given fresh codes through Update_DescriptionDifferent_CodeSame, in the lookup
 * table and in each table that refers to it. Then Update_DescriptionSame_CodeDifferent runs on
 * those referring tables, and Delete_DescriptionSame runs on the prefixed table. Last, the
 * remaining prefixed rows are copied into the live table.
 */
using System.Data;
using System.Data.SqlClient;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// This class is used to 'import' a ZLK file for various operations (e.g. Traffic Signal Layer loading)
    /// </summary>
    public static partial class ImportZLK
    {
        /// <summary>
        /// Every query and helper call gets trans, so the caller decides whether all five merges
        /// commit together. tablePrefix is joined straight onto each live table name to form the
        /// name of its imported counterpart.
        /// </summary>
        public static void PopulateTrafficSignalZLK(SqlTransaction trans, string tablePrefix)
        {
            // These two values are only read after being recomputed in the same section, so no
            // number carries over from one table to the next.
            int nMaxValue = 0;
            int nZlkMaxValue = 0;

            string sSql = "";
            string sTable = "";
            string sPkName = "";
            string sDescription = "";
            string sForeignKeyCol = "";

            // Activity section. Its codes are referred to by SIGNAL_InspectionActivity.TestType
            // and SIGNAL_WOSignal.Activity, so both tables get the same calls as the lookup table
            // itself.
            sTable = "zlkSIGNAL_Activity";
            sPkName = "Code";
            sDescription = "Description";
            sForeignKeyCol = "TestType";

            // A is the imported table, and B and C are the live one. A row is picked only if the
            // live table holds its code with another description and its own description is absent
            // from the live table. For example, imported (3, 'Paint') against live (3, 'Clean') is
            // picked, but not if the live table also has (7, 'Paint').
            sSql = "SELECT A.* FROM " + tablePrefix + sTable + " A WHERE exists " +
                "(select B." + sPkName + " from " + sTable + " B where A." + sPkName + "=B." + sPkName + " and A." + sDescription + "<>B." + sDescription + ") " +

                " AND A." + sDescription + " not in" +
                "(select C." + sDescription + " from " + sTable + " C) ";

            using (DataTable dtTest = DAL.Inline.GetDataTable(trans, sSql))
            {
                // When no imported row conflicts, no new numbers are computed and no renumbering
                // calls are made for this table.
                if (dtTest.Rows.Count > 0)
                {
                    // New codes start at the larger of the two GenerateNewID results. If the live
                    // table yields 8 and the imported one 5, the first conflicting row gets 8 and
                    // the second gets 9.
                    nMaxValue = GenerateNewID(trans, sTable, sPkName);
                    nZlkMaxValue = GenerateNewID(trans, tablePrefix + sTable, sPkName);
                    if (nMaxValue > nZlkMaxValue) { nZlkMaxValue = nMaxValue; }

                    foreach (DataRow dRow1 in dtTest.Rows)
                    {
                        // A code that does not parse leaves nPkValue at 0, and that 0 is what the
                        // helpers receive.
                        int.TryParse(dRow1[sPkName].ToString(), out int nPkValue);

                        // Each of these calls gets the same old code nPkValue and the same new
                        // code nZlkMaxValue. The lookup table gets its key column, and each
                        // referring table gets its own column.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, sTable, sPkName, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL_InspectionActivity", sForeignKeyCol, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL_WOSignal", "Activity", nZlkMaxValue, nPkValue, "", false);

                        // Advancing after each row gives every conflicting code a different new
                        // number within this table.
                        nZlkMaxValue++;
                    }
                }
            }

            // Runs for every section, even when no conflict was found, and always after the
            // renumbering loop. It receives the referring table and column together with the
            // lookup table's name, key and description columns.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL_InspectionActivity", sForeignKeyCol, sTable, sPkName, sDescription, "", false);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL_WOSignal", "Activity", sTable, sPkName, sDescription, "", false);

            // Delete_DescriptionSame runs before the copy, so any rows it removes from the
            // prefixed table are not inserted.
            Delete_DescriptionSame(trans, tablePrefix, sTable, sDescription, false);
            // An INSERT with no column list, fed by SELECT *, matches columns by position. The
            // prefixed and live tables must therefore have the same columns in the same order.
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + sTable + " SELECT * FROM " + tablePrefix + sTable, null);

            //device
            sTable = "zlkSIGNAL_Device";
            // Device section. The description column here is DevDescription, and codes are
            // referred to from SIGNAL.Device.
            sPkName = "Code";
            sDescription = "DevDescription";
            sForeignKeyCol = "Device";

            // Same conflict test as in the activity section, comparing DevDescription instead of
            // Description.
            sSql = "SELECT A.* FROM " + tablePrefix + sTable + " A WHERE exists " +
                "(select B." + sPkName + " from " + sTable + " B where A." + sPkName + "=B." + sPkName + " and A." + sDescription + "<>B." + sDescription + ") " +

                " AND A." + sDescription + " not in" +
                "(select C." + sDescription + " from " + sTable + " C) ";

            using (DataTable dtTest = DAL.Inline.GetDataTable(trans, sSql))
            {
                if (dtTest.Rows.Count > 0)
                {
                    nMaxValue = GenerateNewID(trans, sTable, sPkName);
                    nZlkMaxValue = GenerateNewID(trans, tablePrefix + sTable, sPkName);
                    if (nMaxValue > nZlkMaxValue) { nZlkMaxValue = nMaxValue; }

                    foreach (DataRow dRow1 in dtTest.Rows)
                    {
                        int.TryParse(dRow1[sPkName].ToString(), out int nPkValue);

                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, sTable, sPkName, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL", sForeignKeyCol, nZlkMaxValue, nPkValue, "", false);

                        nZlkMaxValue++;
                    }
                }
            }

            // Only SIGNAL refers to device codes, so it is the only table passed here.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL", sForeignKeyCol, sTable, sPkName, sDescription, "", false);

            Delete_DescriptionSame(trans, tablePrefix, sTable, sDescription, false);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + sTable + " SELECT * FROM " + tablePrefix + sTable, null);

            //lightstyle
            sTable = "zlkSIGNAL_LightStyle";
            // Light style section. Codes are referred to only from SIGNAL_Lens.LightStyle.
            sPkName = "Code";
            sDescription = "Description";
            sForeignKeyCol = "LightStyle";

            sSql = "SELECT A.* FROM " + tablePrefix + sTable + " A WHERE exists " +
                "(select B." + sPkName + " from " + sTable + " B where A." + sPkName + "=B." + sPkName + " and A." + sDescription + "<>B." + sDescription + ") " +

                " AND A." + sDescription + " not in" +
                "(select C." + sDescription + " from " + sTable + " C) ";

            using (DataTable dtTest = DAL.Inline.GetDataTable(trans, sSql))
            {
                if (dtTest.Rows.Count > 0)
                {
                    nMaxValue = GenerateNewID(trans, sTable, sPkName);
                    nZlkMaxValue = GenerateNewID(trans, tablePrefix + sTable, sPkName);
                    if (nMaxValue > nZlkMaxValue) { nZlkMaxValue = nMaxValue; }

                    foreach (DataRow dRow1 in dtTest.Rows)
                    {
                        int.TryParse(dRow1[sPkName].ToString(), out int nPkValue);

                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, sTable, sPkName, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL_Lens", sForeignKeyCol, nZlkMaxValue, nPkValue, "", false);

                        nZlkMaxValue++;
                    }
                }
            }

            // SIGNAL_Lens is matched after the renumbering and before the delete, the same order
            // as in the other sections.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL_Lens", sForeignKeyCol, sTable, sPkName, sDescription, "", false);

            Delete_DescriptionSame(trans, tablePrefix, sTable, sDescription, false);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + sTable + " SELECT * FROM " + tablePrefix + sTable, null);

            //manufacturer
            sTable = "zlkSIGNAL_Manufacturer";
            // Manufacturer section. Codes are referred to from SIGNAL.Manufacturer, the same table
            // the device section updates through another column.
            sPkName = "Code";
            sDescription = "Description";
            sForeignKeyCol = "Manufacturer";

            sSql = "SELECT A.* FROM " + tablePrefix + sTable + " A WHERE exists " +
                "(select B." + sPkName + " from " + sTable + " B where A." + sPkName + "=B." + sPkName + " and A." + sDescription + "<>B." + sDescription + ") " +

                " AND A." + sDescription + " not in" +
                "(select C." + sDescription + " from " + sTable + " C) ";

            using (DataTable dtTest = DAL.Inline.GetDataTable(trans, sSql))
            {
                if (dtTest.Rows.Count > 0)
                {
                    nMaxValue = GenerateNewID(trans, sTable, sPkName);
                    nZlkMaxValue = GenerateNewID(trans, tablePrefix + sTable, sPkName);
                    if (nMaxValue > nZlkMaxValue) { nZlkMaxValue = nMaxValue; }

                    foreach (DataRow dRow1 in dtTest.Rows)
                    {
                        int.TryParse(dRow1[sPkName].ToString(), out int nPkValue);

                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, sTable, sPkName, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL", sForeignKeyCol, nZlkMaxValue, nPkValue, "", false);

                        nZlkMaxValue++;
                    }
                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL", sForeignKeyCol, sTable, sPkName, sDescription, "", false);

            Delete_DescriptionSame(trans, tablePrefix, sTable, sDescription, false);
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + sTable + " SELECT * FROM " + tablePrefix + sTable, null);

            //utility
            sTable = "zlkSIGNAL_UtilityCo";
            // Utility company section. Codes are referred to from SIGNAL_Location.UtilityCo.
            sPkName = "Code";
            sDescription = "Description";
            sForeignKeyCol = "UtilityCo";

            sSql = "SELECT A.* FROM " + tablePrefix + sTable + " A WHERE exists " +
                "(select B." + sPkName + " from " + sTable + " B where A." + sPkName + "=B." + sPkName + " and A." + sDescription + "<>B." + sDescription + ") " +

                " AND A." + sDescription + " not in" +
                "(select C." + sDescription + " from " + sTable + " C) ";

            using (DataTable dtTest = DAL.Inline.GetDataTable(trans, sSql))
            {
                if (dtTest.Rows.Count > 0)
                {
                    nMaxValue = GenerateNewID(trans, sTable, sPkName);
                    nZlkMaxValue = GenerateNewID(trans, tablePrefix + sTable, sPkName);
                    if (nMaxValue > nZlkMaxValue) { nZlkMaxValue = nMaxValue; }

                    foreach (DataRow dRow1 in dtTest.Rows)
                    {
                        int.TryParse(dRow1[sPkName].ToString(), out int nPkValue);

                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, sTable, sPkName, nZlkMaxValue, nPkValue, "", false);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "SIGNAL_Location", sForeignKeyCol, nZlkMaxValue, nPkValue, "", false);

                        nZlkMaxValue++;
                    }
                }
            }

            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "SIGNAL_Location", sForeignKeyCol, sTable, sPkName, sDescription, "", false);

            Delete_DescriptionSame(trans, tablePrefix, sTable, sDescription, false);
            // This is the last copy, and nothing in this method commits or rolls back trans.
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + sTable + " SELECT * FROM " + tablePrefix + sTable, null);
        }
    }
}

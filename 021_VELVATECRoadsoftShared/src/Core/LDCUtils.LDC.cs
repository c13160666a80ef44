using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The members of LDCUtils the LDC side calls (modules, database statistics). Their first-commit copies sit in
    /// LDCUtils.4.cs and LDCUtils.8.cs, which stay out of the build with the desktop import they belong to; if those
    /// chunks are ever compiled, these two members must be removed there or here.
    /// </summary>
    public static partial class LDCUtils
    {
        /// <summary>
        /// The custom columns as a field list and, through <paramref name="defaultList"/>, one default literal per
        /// column, both with leading commas (",A,B" and ",'1/1/1900',''" for a date column A and a text column B).
        /// </summary>
        public static string GetFieldListWithDefault(IEnumerable<ICustomColumn> customColumns, out string defaultList)
        {
            string fields = "";
            defaultList = "";
            foreach (ICustomColumn column in customColumns)
            {
                fields += "," + column.Attribute.Name;
                switch (column.Attribute.Type)
                {
                    case SqlDbType.DateTime:
                        defaultList += ",'1/1/1900'";
                        break;
                    case SqlDbType.VarChar:
                        defaultList += ",''";
                        break;
                    default:
                        defaultList += ",0";
                        break;
                }
            }
            return fields;
        }

        /// <summary>Whether table <paramref name="tableName"/> (brackets optional) of the SQLite database has the column.</summary>
        public static bool ColumnExists(SQLiteConnectionInfo conn, string tableName, string columnName)
        {
            string table = tableName.Replace("[", string.Empty).Replace("]", string.Empty);
            using (var columns = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(conn, "SELECT name FROM pragma_table_info(@Table)", "@Table", table))
                return columns.Rows.Cast<DataRow>().Any(r => string.Equals(r["name"].ToString(), columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}

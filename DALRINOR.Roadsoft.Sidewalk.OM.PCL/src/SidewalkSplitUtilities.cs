using System;
using System.Data;
using System.Globalization;
using System.Linq;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// Splits a stored sidewalk in two at a mile point.
    /// </summary>
    public static class SidewalkSplitUtilities
    {
        /// <summary>
        /// The sidewalk keeps [bmp, split]; a copy of its row takes [split, emp]. Lengths are shared out in proportion.
        /// Returns the new sidewalk's ID, or -1 when the split point is not inside the sidewalk.
        /// </summary>
        public static long SplitSegment(double splitMilepoint, double bmp, double emp, int id)
        {
            double low = Math.Min(bmp, emp), high = Math.Max(bmp, emp);
            // The split point must lie strictly inside the sidewalk, in either direction. When bmp
            // equals emp every point fails here, so the division below never divides by zero.
            if (splitMilepoint <= low || splitMilepoint >= high)
                return -1;
            // For example bmp 1.0, emp 2.0 and split 1.25 give firstShare 0.25. The original keeps
            // 25% of the length and the copy gets 75%. Math.Abs makes this work when bmp is
            // greater than emp as well.
            double firstShare = Math.Abs(splitMilepoint - bmp) / Math.Abs(emp - bmp);
            // BMP and EMP are stored with three decimal places.
            var split = Math.Round((decimal)splitMilepoint, 3);
            var provider = DAL.OMDAL.ConnectionProvider;

            using (var cn = provider.CreateConnection(true))
            {
                cn.Open();
                using (var trans = cn.BeginTransaction())
                {
                    try
                    {
                        // The columns are read from the table at run time, so a new column is
                        // copied without code changes. ID is left out so SQLite assigns the copy a
                        // new one.
                        var columns = DALUtils.Inline.GetDataTable(trans, "PRAGMA table_info([" + SidewalkModel.TablePlural + "])").Rows.Cast<DataRow>()
                            .Select(r => r["name"].ToString()).Where(c => !string.Equals(c, "ID", StringComparison.OrdinalIgnoreCase)).ToList();
                        string Source(string column)
                        {
                            switch (column.ToUpperInvariant())
                            {
                                // The copy starts at the split point. Its EMP comes from the
                                // original unchanged.
                                case "BMP": return "@split";
                                // Both halves are rounded to two decimals on their own. Their sum
                                // can differ from the original length by 0.01.
                                case "LENGTH": return "ROUND(Length * @share, 2)";
                                case "ISNEW": return "1";
                                case "ISUPDATED": return "1";
                                case "ISADJUSTED": return "1";
                                case "ISDELETED": return "0";
                                default: return "[" + column + "]";
                            }
                        }
                        DALUtils.Inline.ExecuteNonQuery(trans,
                            "INSERT INTO [" + SidewalkModel.TablePlural + "] (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") SELECT "
                            + string.Join(", ", columns.Select(Source)) + " FROM [" + SidewalkModel.TablePlural + "] WHERE ID = @id",
                            "@split", split, "@share", 1 - firstShare, "@id", id);
                        // This is read on the same connection, right after the INSERT, so it is
                        // the copy's ID.
                        long newID = Convert.ToInt64(DALUtils.Inline.GetScalar(trans, "SELECT last_insert_rowid()"), CultureInfo.InvariantCulture);
                        // This must run after the INSERT. The copy reads the original's EMP and
                        // Length, and doing the UPDATE first would make the copy inherit the
                        // shortened values.
                        DALUtils.Inline.ExecuteNonQuery(trans,
                            "UPDATE [" + SidewalkModel.TablePlural + "] SET EMP = @split, Length = ROUND(Length * @share, 2), IsAdjusted = 1, IsUpdated = 1 WHERE ID = @id",
                            "@split", split, "@share", firstShare, "@id", id);
                        trans.Commit();
                        return newID;
                    }
                    catch
                    {
                        // Neither half of the split is stored if any step fails.
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}

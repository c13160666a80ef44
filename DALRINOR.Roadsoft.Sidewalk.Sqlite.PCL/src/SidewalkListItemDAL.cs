/*
 * Reads sidewalk list items from SQLite and finds the sidewalks around a given one. Each query is
 * built from the shared SQL fragments, run through DALUtils.Inline.GetDataTable, and turned into
 * SidewalkListItem objects by helper. In mobile mode the queries skip the FEA join and return 0 as
 * UID. GetSurroundingSidewalks loads every sidewalk of one PR number and picks neighbours by side
 * and BMP.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL
{
    public class SidewalkListItemDAL : ISidewalkListItemDAL
    {
        private bool _IsMobile;

        private static readonly string DATA_FEA = $"SELECT UID, S.ID, PRNo, BMP, EMP, FWSegID, s.Side, s.SideofStreetID FROM [{SidewalkModel.TablePlural}] S {Environment.NewLine}";

        /// <summary>
        /// Same columns as DATA_FEA but with a constant 0 for UID, so the mobile queries need no
        /// join.
        /// </summary>
        private static readonly string DATA = $"SELECT 0 as UID, S.ID, PRNo, BMP, EMP, FWSegID, s.Side, s.SideofStreetID FROM [{SidewalkModel.TablePlural}] S {Environment.NewLine}";

        /// <summary>
        /// Supplies UID for DATA_FEA; being an inner join, it leaves out sidewalk rows that have no
        /// matching FEA row.
        /// </summary>
        private static readonly string JOIN_FEA = $"INNER JOIN [{SidewalkModel.FEATable}] T ON T.ID = S.ID {Environment.NewLine}";

        private const string WHERE_ID = " WHERE S.ID = @id AND IsDeleted <> 1";

        private const string WHERE_UID = " WHERE UID = @uid AND IsDeleted <> 1";

        private const string WHERE_PRNO = " WHERE PRNo = @prno AND IsDeleted <> 1";

        private const string UPDATE = "UPDATE " + SidewalkModel.FEATable + " SET ID = @id WHERE UID = @uid";


        public SidewalkListItemDAL(bool isMobile)
        {
            _IsMobile = isMobile;
        }

        private static List<SidewalkListItem> helper(DataTable dt)
        {
            List<SidewalkListItem> r = new List<SidewalkListItem>();
            var props = typeof(SidewalkListItem).GetRuntimeProperties().Where(pi => pi.GetCustomAttributes<ColumnAttribute>().Any()).ToList();
            Func<DataRow, SidewalkListItem> mapRow = (dr) =>
            {
                var item = new SidewalkListItem();
                Dictionary<PropertyInfo, object> values = props.Select(pi =>
                {
                    var column = pi.GetCustomAttribute<ColumnAttribute>();
                    object value = dr.Field<object>(column.Name).ToDotNET(column.Type);
                    return new { pi, val = value };
                }).ToDictionary(kvp => kvp.pi, kvp => kvp.val);

                foreach (var prop in values.Keys) prop.SetValue(item, Convert.ChangeType(values[prop], prop.PropertyType));

                return item;
            };
            foreach (var row in dt.Rows)
            {
                var listItem = mapRow.Invoke((DataRow)row);
                listItem.DatabaseStateInitialized();
                r.Add(listItem);
            }
            return r;
        }

        public IDBConnectionProvider ConnectionProvider => DAL.OMDAL.ConnectionProvider;

        /// <summary>
        /// Returns the first non-deleted row with this ID, or a new empty item when none matches,
        /// so the result is never null.
        /// </summary>
        public SidewalkListItem Retrieve(int id)
        {
            string r;
            if (_IsMobile)
            {
                r = $"SELECT 0 as UID, S.ID, PRNo, BMP, EMP, FWSegID, S.Side, S.SideofStreetID FROM [{SidewalkModel.TablePlural}] S " +
                    @" WHERE S.ID = @id AND IsDeleted <> 1";
            }
            else
            {
                r = DATA_FEA + JOIN_FEA + WHERE_ID;
            }
            return helper(DALUtils.Inline.GetDataTable(ConnectionProvider, true, r, "@id", id)).FirstOrDefault() ?? new SidewalkListItem();
        }

        public IEnumerable<SidewalkListItem> RetrieveByPR(PR pr)
        {
            return helper(GetDataTableByPR(pr));
        }

        private DataTable GetDataTableByPR(PR pr)
        {
            string r;
            if (_IsMobile)
            {
                r = DATA + WHERE_PRNO;
            }
            else
            {
                r = DATA_FEA + JOIN_FEA + WHERE_PRNO;
            }
            return DALUtils.Inline.GetDataTable(ConnectionProvider, true, r, "@prno", pr.PRNo);
        }

        /// <summary>
        /// Joins the FEA table in either mode and, like Retrieve, falls back to a new empty item.
        /// </summary>
        public SidewalkListItem RetrieveByUID(int uid)
        {
            return helper(DALUtils.Inline.GetDataTable(ConnectionProvider, true, DATA_FEA + JOIN_FEA + WHERE_UID, "@uid", uid)).FirstOrDefault() ?? new SidewalkListItem();
        }

        /// <summary>
        /// Returns null when the PR has no sidewalks. Otherwise the same-side neighbours are the
        /// nearest items by BMP before and after the one with this ID, and the across item found on
        /// the other side gets its own BMP neighbours; any of these may stay null.
        /// </summary>
        public SurroundingSidewalkLengths GetSurroundingSidewalks(SidewalkListItem sidewalk, int prno, int id, decimal bmp, decimal emp, int side)
        {
            DataTable table = GetDataTableByPR((PR)prno);
            List<SidewalkListItem> items = helper(table);
            SidewalkListItem leftAdjacent = null;
            SidewalkListItem leftAccross = null;
            SidewalkListItem rightAdjacent = null;
            SidewalkListItem rightAccross = null;
            SidewalkListItem across = null;

            if (table.Rows.Count > 0)
            {
                var bySide = items.GroupBy(row => row.Side);
                foreach (var group in bySide)
                {
                    if (group.Key == side)
                    {
                        var ordered = group.OrderBy(r => r.BMP);
                        // If no item has this ID, every item counts as before, after is empty, and
                        // only leftAdjacent is set.
                        var before = ordered.TakeWhile((row) => row.ID != id);
                        var after = ordered.Skip(before.Count() + 1);

                        if (before.Any()) leftAdjacent = before.Last();
                        if (after.Any()) rightAdjacent = after.First();
                    }
                }
                // Each search stage runs only when the earlier ones found nothing: same BMP, then
                // BMP in (bmp, emp], then EMP in (bmp, emp], then an item spanning the range or
                // ending inside it. For bmp 1.0 and emp 2.0, with other-side items 0.5–1.5 and
                // 1.5–3.0, the second stage picks 1.5–3.0.
                var candidates = items.Where(r => r.Side != side && r.BMP == bmp).ToList();

                if (!candidates.Any()) candidates = items.Where(r => r.Side != side && r.BMP > bmp && r.BMP <= emp).ToList();

                if (!candidates.Any()) candidates = items.Where(r => r.Side != side && r.EMP > bmp && r.EMP <= emp).ToList();

                if (!candidates.Any()) candidates = items.Where(r => (r.Side != side && r.BMP <= bmp && r.EMP >= emp) || (r.Side != side && r.EMP >= bmp && r.EMP <= emp)).ToList();

                if (candidates.Any())
                {
                    // When there are several candidates, the one with the lowest BMP wins.
                    across = candidates.OrderBy(r => r.BMP).First();

                    // Repeats the neighbour search around across for each group on a different
                    // side; a later group overwrites the results of an earlier one.
                    foreach (var group in bySide)
                    {
                        if (group.Key != side)
                        {
                            var ordered = group.OrderBy(r => r.BMP);
                            var before = ordered.TakeWhile((r) => r.ID != across.ID);
                            var after = ordered.Skip(before.Count() + 1);

                            if (before.Any()) leftAccross = before.Last();
                            if (after.Any()) rightAccross = after.First();
                        }
                    }
                }
            }
            else
            {
                return null;
            }
            return new SurroundingSidewalkLengths(sidewalk, leftAdjacent, rightAdjacent, across, leftAccross, rightAccross);
        }

        /// <summary>
        /// Takes the PR number, ID, milepoints and side from the sidewalk itself.
        /// </summary>
        public SurroundingSidewalkLengths GetSurroundingSidewalks(SidewalkListItem sidewalk)
        {
            return GetSurroundingSidewalks(sidewalk, (int)sidewalk.PRNo, sidewalk.ID, sidewalk.BMP, sidewalk.EMP, sidewalk.Side);
        }
    }
}

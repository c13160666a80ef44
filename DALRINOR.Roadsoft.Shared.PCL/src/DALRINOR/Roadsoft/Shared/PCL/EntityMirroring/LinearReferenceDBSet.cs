using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The references of one kind. Enumerating the set reads every reference that is not flagged
    /// deleted; the segment description of each comes from the framework segment table when the
    /// database has one.
    /// </summary>
    public class LinearReferenceDBSet<T> : DBSet<T>, IEnumerable<T> where T : LinearReference, new()
    {
        public LinearReferenceDBSet(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        /// <summary>
        /// The reference of an asset on a layer and network; null when it has none. A null layer
        /// or network does not narrow the search.
        /// </summary>
        public T Retrieve(RoadsoftNetwork network, RoadsoftLayerType layerType, IMirrorableShapeEntity entity)
        {
            // The parameter list holds name and value pairs in turn, so each added filter appends
            // a name and then its value.
            var sql = SelectString + " WHERE [AssetID]=@AssetID AND [IsDeleted]=0";
            var parameters = new List<object> { "@AssetID", entity.ID };
            if (layerType != null)
            {
                sql += " AND [LayerTypeID]=@LayerTypeID";
                parameters.Add("@LayerTypeID");
                // ID is a short and is passed widened to int.
                parameters.Add((int)layerType.ID);
            }
            if (network != null)
            {
                sql += " AND [NetworkID]=@NetworkID";
                parameters.Add("@NetworkID");
                parameters.Add(network.ID);
            }
            // When more than one reference matches, the first row the query returns is used.
            return Load(DALUtils.Inline.GetDataTable(ConnectionProvider, sql, parameters.ToArray())).FirstOrDefault();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Load(DALUtils.Inline.GetDataTable(ConnectionProvider, SelectString + " WHERE [IsDeleted]=0")).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<T> Load(DataTable table)
        {
            var segmentNames = SegmentNames(table);
            var references = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var reference = ToEntity(row, false);
                // A LinkID with no segment row, or any LinkID when the segment table is missing,
                // leaves SegmentName null.
                segmentNames.TryGetValue(reference.LinkID, out var segmentName);
                reference.SegmentName = segmentName;
                reference.DatabaseStateInitialized();
                references.Add(reference);
            }
            return references;
        }

        /// <summary>
        /// Maps each framework segment ID to "FromDesc and ToDesc", for the LinkIDs found in the
        /// given rows.
        /// </summary>
        private Dictionary<int, string> SegmentNames(DataTable references)
        {
            var names = new Dictionary<int, string>();
            // Null and DBNull LinkIDs are dropped and duplicates are merged, so each segment is
            // queried once.
            var linkIDs = references.Rows.Cast<DataRow>().Select(r => r["LinkID"]).Where(v => v != null && v != System.DBNull.Value)
                .Select(v => System.Convert.ToInt32(v)).Distinct().ToList();
            // With no LinkIDs the query is skipped, since an empty IN () list is not valid SQL.
            if (linkIDs.Count == 0 || !SegmentTableExists())
            {
                return names;
            }
            var parameters = new List<object>();
            var placeholders = new List<string>();
            // One placeholder per ID, e.g. LinkIDs 12, 12, 40 give @L0 = 12 and @L1 = 40.
            for (int i = 0; i < linkIDs.Count; i++)
            {
                placeholders.Add("@L" + i);
                parameters.Add("@L" + i);
                parameters.Add(linkIDs[i]);
            }
            // The SQLite table names the key FWSegID; it is aliased to ID so the reading loop
            // works for both databases.
            var sql = IsSQLite
                ? "SELECT FWSegID AS ID, FromDesc, ToDesc FROM FWSegMst WHERE FWSegID IN (" + string.Join(", ", placeholders) + ")"
                : "SELECT ID, FromDesc, ToDesc FROM dbo.FW_FWSegMst WHERE ID IN (" + string.Join(", ", placeholders) + ")";
            foreach (DataRow row in DALUtils.Inline.GetDataTable(ConnectionProvider, sql, parameters.ToArray()).Rows)
            {
                // A DBNull description concatenates as an empty string, e.g. " and Oak Ave".
                names[System.Convert.ToInt32(row["ID"])] = row["FromDesc"] + " and " + row["ToDesc"];
            }
            return names;
        }

        private bool IsSQLite => LanguageService.Implementation == SqlImplementation.SQLite;

        private bool SegmentTableExists()
        {
            // NOCASE makes the SQLite name match ignore case.
            var sql = IsSQLite
                ? "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name COLLATE NOCASE = @Name"
                : "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA='dbo' AND TABLE_NAME=@Name";
            var result = DALUtils.Inline.GetScalar(ConnectionProvider, sql, "@Name", IsSQLite ? "FWSegMst" : "FW_FWSegMst");
            // A null or DBNull count counts as no table.
            return result != null && result != System.DBNull.Value && System.Convert.ToInt64(result) > 0;
        }
    }
}

using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// One sidewalk as the module browses them: its shape, route, mile points and side.
    /// </summary>
    public class SidewalkListItem
    {
        public SidewalkListItem()
        {
            ID = -1;
        }

        [Column("UID", SqlDbType.Int)]
        public int UID { get; set; }

        [Column("ID", SqlDbType.Int)]
        public int ID { get; set; }

        [Column("PRNo", SqlDbType.Int)]
        private int PRNumber { get; set; }

        private PR _PR;

        /// <summary>The route with its name, read once.</summary>
        public PR PRNo => _PR ?? (_PR = SharedDAL.OM.PR.RetrivePRs(new[] { PRNumber }).FirstOrDefault() ?? (PR)PRNumber);

        [Column("BMP", SqlDbType.Decimal)]
        public decimal BMP { get; set; }

        [Column("EMP", SqlDbType.Decimal)]
        public decimal EMP { get; set; }

        [Column("FWSegID", SqlDbType.Int)]
        public int FWSegID { get; set; }

        [Column("Side", SqlDbType.SmallInt)]
        public int Side { get; set; }

        [Column("SideOfStreetID", SqlDbType.TinyInt)]
        public int SideOfStreetID { get; set; }

        /// <summary>
        /// Whether the item holds the stored values of its row.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public void DatabaseStateInitialized()
        {
            IsLoaded = true;
        }
    }

    /// <summary>
    /// A sidewalk with its neighbours: before and after it on its side, and the sidewalk across the street with that one's.
    /// </summary>
    public class SurroundingSidewalkLengths
    {
        public SurroundingSidewalkLengths(SidewalkListItem currentSidewalk, SidewalkListItem currentBefore, SidewalkListItem currentAfter,
            SidewalkListItem across, SidewalkListItem acrossBefore, SidewalkListItem acrossAfter)
        {
            CurrentSidewalk = currentSidewalk;
            CurrentBefore = currentBefore;
            CurrentAfter = currentAfter;
            Across = across;
            AcrossBefore = acrossBefore;
            AcrossAfter = acrossAfter;
        }

        public SidewalkListItem CurrentSidewalk { get; }
        public SidewalkListItem CurrentBefore { get; }
        public SidewalkListItem CurrentAfter { get; }
        public SidewalkListItem Across { get; }
        public SidewalkListItem AcrossBefore { get; }
        public SidewalkListItem AcrossAfter { get; }
    }
}

/*
 * Wraps a road Project for strategy planning. The year, PRNo, Bmp, Emp and strategy ID are stored
 * on this object. The project ID, surface subtype ID and treatment ID are read from the wrapped
 * RoadOM each time they are requested.
 */
namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class Project
    {
        private VELVATEC.Roadsoft.Road.OM.Project _RoadOM;
        public VELVATEC.Roadsoft.Road.OM.Project RoadOM { get { return _RoadOM; } set { _RoadOM = value; } }

        private int _Year;
        public int Year { get { return _Year; } set { _Year = value; } }

        /// <summary>
        /// RoadOM must be assigned before this is read, or a NullReferenceException is thrown. The
        /// same applies to SubTypeID and TreatmentID, which also need a non-null SurfaceSubtype and
        /// Treatment.
        /// </summary>
        public int ProjectID
        {
            get
            {
                return RoadOM.ID;
            }
        }

        private int _PRNo;
        public int PRNo { get { return _PRNo; } set { _PRNo = value; } }

        private decimal _Emp;
        public decimal Emp { get { return _Emp; } set { _Emp = value; } }

        private decimal _Bmp;
        public decimal Bmp { get { return _Bmp; } set { _Bmp = value; } }

        public int SubTypeID
        {
            get
            {
                return RoadOM.SurfaceSubtype.ID;
            }
        }

        public int TreatmentID
        {
            get
            {
                return RoadOM.Treatment.ID;
            }
        }

        private int _StrategyID;
        public int StrategyID { get { return _StrategyID; } set { _StrategyID = value; } }
    }
}

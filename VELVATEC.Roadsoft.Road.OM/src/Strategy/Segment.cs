/*
 * Pairs a road Segment with a strategy ID. Its read-only properties pass the wrapped segment's ID,
 * subtype, PR, Bmp, Emp, lanes, length, width and RSL straight through from RoadOM on every
 * access. LaneMiles is derived from the width or from the lane count, depending on a global DAL
 * setting.
 */
using System;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class Segment
    {
        private int _StrategyID;

        private bool _UseWidthSetting;

        public Segment()
        {
        }

        /// <summary>
        /// Copies the strategy ID and RoadOM from seg, which must be non-null.
        /// </summary>
        public Segment(Segment seg)
        {
            _StrategyID = seg._StrategyID;
            _RoadOM = seg._RoadOM;
        }

        public Segment(VELVATEC.Roadsoft.Road.OM.Segment roadOM, int strategyID)
        {
            _StrategyID = strategyID;
            _RoadOM = roadOM;
        }
        private VELVATEC.Roadsoft.Road.OM.Segment _RoadOM;
        public VELVATEC.Roadsoft.Road.OM.Segment RoadOM { get { return _RoadOM; } set { _RoadOM = value; } }

        public int SegmentID
        {
            get{return RoadOM.ID;}
        }
        public int SubTypeID
        {
            get {return RoadOM.SurfaceSubtype.ID;}
        }
        public string SubTypeName
        {
            get {return RoadOM.SurfaceSubtype.Name;}
        }
        public int PRNo
        {
            get{return (int)RoadOM.PR;}
        }
        public Decimal Bmp
        {
            get {return RoadOM.BMP;}
        }
        public decimal Emp
        {
            get {return RoadOM.EMP;}
        }
        public int Lanes
        {
            get{return RoadOM.Lanes;}
        }
        /// <summary>
        /// Calculates the Lanemiles from the data
        /// </summary>
        public decimal LaneMiles
        {
            get
            {
                // With the setting on and both widths positive, the default road width counts as
                // two lanes. Length 1.5, Width 24 and DefaultRoadWidth 24 give 1.5 * 24 / 12 = 3.
                // Otherwise the lane count is used, and a count of zero or less is taken as 2, so
                // 1.5 miles with 0 lanes also gives 3.
                if (RoadOM.Width > 0 && RoadOM.SurfaceSubtype.DefaultRoadWidth > 0 && UseWidthSetting)
                    return RoadOM.Length * RoadOM.Width / (RoadOM.SurfaceSubtype.DefaultRoadWidth / 2);
                else
                    return RoadOM.Length * (RoadOM.Lanes <= 0 ? 2 : RoadOM.Lanes);
            }
        }
        public decimal Miles { get { return RoadOM.Length; } }
        public int Rsl
        {
            get {return RoadOM.RSL;}
        }
        /// <summary>
        /// Just a property to direct to the DAL.UseWidthSetting
        /// </summary>
        public bool UseWidthSetting
        {
            // Reads OMDAL.UseWidthSetting on each access, so changing that value changes LaneMiles
            // for all segments at once.
            get {return OMDAL.UseWidthSetting;}
        }

        public int StrategyID
        {
            get { return _StrategyID; }
            set { _StrategyID = value; }
        }

        public decimal Width
        {
            get { return RoadOM.Width; }
        }
    }
}

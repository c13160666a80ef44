/*
 * Stretch of one PR within one framework segment, between beginning and ending mile points, with
 * GPS coordinates at both ends, a calculated length with its unit and a Selected flag. It is built
 * either from raw values, which also creates the two MapLocation endpoints, or from two existing
 * MapLocations, which must share PR number and framework segment id. Equality and hashing use only
 * framework segment id, PR and the two mile points, so locations differing in GPS, length, unit,
 * Selected or FallsBetween compare equal.
 */
using System;
using System.Data;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public class SegmentLocation : IEquatable<SegmentLocation>
    {
        /// <summary>
        /// Set only in the constructors; later changes to Bmp or Emp through their public setters
        /// are not copied into these endpoints.
        /// </summary>
        readonly MapLocation _BegPoint;
        readonly MapLocation _EndPoint;

        public int FWSegID { get; private set; }
        public PR PR { get; private set; }
        public decimal Bmp { get; set; }
        public decimal Emp { get; set; }
        public decimal CalculatedLength { get; set; }
        public SegmentLengthUnit LengthUnit { get; set; }
        public double BGPSX { get; private set; }
        public double BGPSY { get; private set; }
        public double EGPSX { get; private set; }
        public double EGPSY { get; private set; }
        public bool Selected { get; set; }

        public string Name
        {
            get { return ((RoadPath)PR).Name; }
        }

        public MapLocation BegPoint
        {
            get { return _BegPoint; }
        }

        public MapLocation EndPoint
        {
            get { return _EndPoint; }
        }

        /// <summary>
        /// Builds a new PR from number and name, then creates both endpoints sharing that PR and
        /// fwSegID, so they agree with the flat properties at creation. FallsBetween is set only
        /// here; the other constructor leaves it null.
        /// </summary>
        public SegmentLocation(int fwSegID, int prNo, decimal bmp, decimal emp, string prName,
            double bgpsx, double bgpsy, double egpsx, double egpsy,
            decimal calculatedLength, SegmentLengthUnit lengthUnit, string fallsBetween)
        {
            FallsBetween = fallsBetween;
            FWSegID = fwSegID;
            PR = new PR(prNo, prName);
            Bmp = bmp;
            Emp = emp;
            BGPSX = bgpsx;
            BGPSY = bgpsy;
            EGPSX = egpsx;
            EGPSY = egpsy;
            CalculatedLength = calculatedLength;
            LengthUnit = lengthUnit;
            _BegPoint = new MapLocation(bmp, bgpsx, bgpsy, PR, fwSegID);
            _EndPoint = new MapLocation(emp, egpsx, egpsy, PR, fwSegID);
        }

        public string FallsBetween { get; private set; }

        /// <summary>
        /// beg supplies PR, framework segment id, begin mile point and begin GPS; end supplies only
        /// its mile point and GPS.
        /// </summary>
        public SegmentLocation(MapLocation beg, MapLocation end,
            decimal calculatedLength, SegmentLengthUnit lengthUnit)
        {
            // Only PR numbers are compared, not names; for example, beg on PR 12 and end on PR 13
            // throws InvalidConstraintException even when the framework segment ids match, before
            // any property is set.
            if (beg.PR.PRNo != end.PR.PRNo || beg.FWSegID != end.FWSegID)
            {
                throw new InvalidConstraintException(
                    "Linear mark segment locations must be on the same pr and framework segment.");
            }
            CalculatedLength = calculatedLength;
            LengthUnit = lengthUnit;
            FWSegID = beg.FWSegID;
            PR = beg.PR;
            Bmp = beg.MilePoint;
            Emp = end.MilePoint;
            BGPSX = beg.GPSX;
            BGPSY = beg.GPSY;
            EGPSX = end.GPSX;
            EGPSY = end.GPSY;
            _BegPoint = beg;
            _EndPoint = end;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((SegmentLocation)obj);
        }

        public bool Equals(SegmentLocation other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Mile points compare by decimal value, so 1.5 and 1.50 match.
            return FWSegID == other.FWSegID
                && Equals(PR, other.PR)
                && Emp == other.Emp
                && Bmp == other.Bmp;
        }

        public static bool operator ==(SegmentLocation lhs, SegmentLocation rhs)
        {
            // Two nulls are equal and a null never equals a non-null; otherwise this defers to
            // Equals(SegmentLocation).
            if (lhs is null)
            {
                return rhs is null;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(SegmentLocation lhs, SegmentLocation rhs)
        {
            return !(lhs == rhs);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = FWSegID;
                // Multiplying by 397 before each XOR mixes the fields, unchecked lets the product
                // wrap instead of throwing, and a null PR adds 0.
                hashCode = (hashCode * 397) ^ (PR != null ? PR.PRNo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Emp.GetHashCode();
                hashCode = (hashCode * 397) ^ Bmp.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // Mile points print with three decimals in the current culture, e.g. PR 12 from 1.5 to
            // 2.25 gives "PR: 12 - 1.500 to 2.250".
            return $"PR: {PR.PRNo} - {Bmp.ToString("0.000")} to {Emp.ToString("0.000")}";
        }
    }
}

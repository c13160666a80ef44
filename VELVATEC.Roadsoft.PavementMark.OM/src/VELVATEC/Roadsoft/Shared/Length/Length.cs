using System;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared.Length
{
    /// <summary>
    /// A distance in one of the segment length units. Adding or subtracting converts the right operand into the unit of
    /// the left one, so 1 mile + 2640 feet is 1.5 miles.
    /// </summary>
    public class Length
    {
        private readonly decimal _Value;
        private readonly SegmentLengthUnit _Unit;

        protected Length(decimal value, SegmentLengthUnit unit)
        {
            _Value = value;
            _Unit = unit;
        }

        public static Length FromDecimal(decimal value, SegmentLengthUnit unit)
        {
            return new Length(value, unit);
        }

        /// <summary>
        /// The global length units carry the same codes as the segment length units.
        /// </summary>
        public static Length FromDecimal(decimal value, GlobalLengthUnit unit)
        {
            return new Length(value, (SegmentLengthUnit)unit);
        }

        public decimal ToDecimal()
        {
            return _Value;
        }

        /// <summary>
        /// The same distance in another unit; a length without a unit cannot be converted.
        /// </summary>
        public Length ToNewUnits(SegmentLengthUnit unit)
        {
            return unit == _Unit ? this : new Length(_Value * MetersPer(_Unit) / MetersPer(unit), unit);
        }

        public static Length operator +(Length left, Length right)
        {
            return new Length(left._Value + right.ToNewUnits(left._Unit)._Value, left._Unit);
        }

        public static Length operator -(Length left, Length right)
        {
            return new Length(left._Value - right.ToNewUnits(left._Unit)._Value, left._Unit);
        }

        private static decimal MetersPer(SegmentLengthUnit unit)
        {
            switch (unit)
            {
                case SegmentLengthUnit.Feet: return 0.3048m;
                case SegmentLengthUnit.Miles: return 1609.344m;
                case SegmentLengthUnit.Meters: return 1m;
                case SegmentLengthUnit.Kilometers: return 1000m;
                default: throw new InvalidOperationException("A length without a unit cannot be converted.");
            }
        }
    }

    public class Mile : Length
    {
        public Mile(decimal miles)
            : base(miles, SegmentLengthUnit.Miles)
        {
        }
    }
}

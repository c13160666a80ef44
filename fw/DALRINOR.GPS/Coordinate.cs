using System;
using System.Globalization;

namespace DALRINOR.GPS
{
    /// <summary>
    /// A position given as longitude (x) and latitude (y), in WGS84 degrees or, once projected,
    /// in map units. Coordinates with equal values are equal.
    /// </summary>
    [Serializable]
    public sealed class Coordinate : IEquatable<Coordinate>
    {
        /// <summary>
        /// Empty is built from NaN. double.Equals treats NaN as equal to NaN, so
        /// Empty.Equals(Empty) and == both hold, and ToString and the GPS code can test for it.
        /// </summary>
        public static readonly Coordinate Empty = new Coordinate(double.NaN, double.NaN);

        public Coordinate(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public double Longitude { get; }

        public double Latitude { get; }

        public bool Equals(Coordinate other)
        {
            return !ReferenceEquals(other, null) && Longitude.Equals(other.Longitude) && Latitude.Equals(other.Latitude);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Coordinate);
        }

        public override int GetHashCode()
        {
            // Equal coordinates give equal hashes because Equals compares with double.Equals.
            // Longitude is scaled by 397 before the XOR, so swapped values seldom collide.
            return Longitude.GetHashCode() * 397 ^ Latitude.GetHashCode();
        }

        public static bool operator ==(Coordinate left, Coordinate right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(Coordinate left, Coordinate right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            // Latitude comes first, with six decimals in invariant culture, e.g. "42.508333,
            // -85.000000".
            return Equals(Empty) ? "Empty" : string.Format(CultureInfo.InvariantCulture, "{0:0.000000}, {1:0.000000}", Latitude, Longitude);
        }
    }
}

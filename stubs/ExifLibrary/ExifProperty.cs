// Stand-in for the ExifLibrary image metadata library: the EXIF property types the program reads.
namespace ExifLibrary
{
    public enum ExifTag
    {
        DateTime,
        DateTimeOriginal,
        DateTimeDigitized,
        GPSDateStamp,
        GPSTimeStamp,
        GPSLatitude,
        GPSLatitudeRef,
        GPSLongitude,
        GPSLongitudeRef
    }

    public enum GPSLatitudeRef
    {
        North,
        South
    }

    public enum GPSLongitudeRef
    {
        East,
        West
    }

    /// <summary>
    /// An unsigned EXIF rational.
    /// </summary>
    public struct URational
    {
        public URational(uint numerator, uint denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        public uint Numerator { get; }

        public uint Denominator { get; }
    }

    public class ExifProperty
    {
        internal ExifProperty(ExifTag tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        public ExifTag Tag { get; }

        public object Value { get; }
    }

    /// <summary>
    /// A latitude or longitude as degrees, minutes and seconds.
    /// </summary>
    public class GPSLatitudeLongitude : ExifProperty
    {
        internal GPSLatitudeLongitude(ExifTag tag, URational degrees, URational minutes, URational seconds)
            : base(tag, new[] { degrees, minutes, seconds })
        {
            Degrees = degrees;
            Minutes = minutes;
            Seconds = seconds;
        }

        public URational Degrees { get; }

        public URational Minutes { get; }

        public URational Seconds { get; }
    }

    /// <summary>
    /// The UTC time of the GPS fix as hours, minutes and seconds.
    /// </summary>
    public class GPSTimeStamp : ExifProperty
    {
        internal GPSTimeStamp(URational hour, URational minute, URational second)
            : base(ExifTag.GPSTimeStamp, new[] { hour, minute, second })
        {
            Hour = hour;
            Minute = minute;
            Second = second;
        }

        public URational Hour { get; }

        public URational Minute { get; }

        public URational Second { get; }
    }
}

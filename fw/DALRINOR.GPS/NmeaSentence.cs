using System;
using System.Globalization;
using System.Text;

namespace DALRINOR.GPS
{
    /// <summary>
    /// One NMEA 0183 sentence from a receiver. RMC (recommended minimum), GGA (fix data) and VTG
    /// (course and speed) are read, from any talker ($GP, $GN, $GL ...). A sentence whose
    /// checksum does not match is rejected.
    /// </summary>
    internal sealed class NmeaSentence
    {
        /// <summary>
        /// 1 knot = 1.150779448 mph and 1 km/h = 0.621371192 mph, so 10 knots is 11.51 mph.
        /// </summary>
        private const double MphPerKnot = 1.150779448;
        private const double MphPerKmh = 0.621371192;

        private NmeaSentence()
        {
            Latitude = double.NaN;
            Longitude = double.NaN;
            Course = double.NaN;
            SpeedMph = double.NaN;
        }

        /// <summary>
        /// The sentence type without the talker, e.g. "RMC".
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Whether the sentence reports a fix; null for sentences that say nothing about it (VTG).
        /// </summary>
        public bool? HasFix { get; private set; }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }

        /// <summary>
        /// Course over ground in degrees from true north, NaN when not given.
        /// </summary>
        public double Course { get; private set; }

        /// <summary>
        /// Speed over ground in miles per hour, NaN when not given.
        /// </summary>
        public double SpeedMph { get; private set; }

        public bool HasPosition => !double.IsNaN(Latitude) && !double.IsNaN(Longitude);

        public static bool TryParse(string line, out NmeaSentence sentence)
        {
            sentence = null;
            if (line == null)
            {
                return false;
            }
            // This removes the CR that is left when lines are split at LF.
            line = line.Trim();
            // A shorter line cannot hold the '$', a five-character address and anything more.
            if (line.Length < 7 || line[0] != '$')
            {
                return false;
            }

            string body = line.Substring(1);
            int star = body.IndexOf('*');
            // The checksum is optional: a sentence without '*' is accepted unchecked.
            if (star >= 0)
            {
                int expected;
                // The checksum is hex, e.g. "*6A" is 106. A missing or malformed value rejects the
                // line.
                if (!int.TryParse(body.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out expected))
                {
                    return false;
                }
                body = body.Substring(0, star);
                if (Checksum(body) != expected)
                {
                    return false;
                }
            }

            string[] fields = body.Split(',');
            // The type is the last three characters of the address, so a talker of any two letters
            // is read alike.
            if (fields[0].Length < 5)
            {
                return false;
            }
            var result = new NmeaSentence { Type = fields[0].Substring(fields[0].Length - 3) };
            switch (result.Type)
            {
                case "RMC":
                    if (fields.Length < 9) return false;
                    // Status 'A' means valid, and anything else is no fix. Without a fix no other
                    // field is read.
                    result.HasFix = fields[2] == "A";
                    if (result.HasFix == true)
                    {
                        result.Latitude = ParseAngle(fields[3], fields[4], 2, 'S');
                        result.Longitude = ParseAngle(fields[5], fields[6], 3, 'W');
                        // An empty speed or course field gives NaN, and GPS.Apply skips NaN.
                        result.SpeedMph = ParseDouble(fields[7]) * MphPerKnot;
                        result.Course = ParseDouble(fields[8]);
                    }
                    break;
                case "GGA":
                    if (fields.Length < 7) return false;
                    int quality;
                    // A fix quality of 0, or one that cannot be parsed, is no fix.
                    result.HasFix = int.TryParse(fields[6], NumberStyles.Integer, CultureInfo.InvariantCulture, out quality) && quality > 0;
                    if (result.HasFix == true)
                    {
                        result.Latitude = ParseAngle(fields[2], fields[3], 2, 'S');
                        result.Longitude = ParseAngle(fields[4], fields[5], 3, 'W');
                    }
                    break;
                case "VTG":
                    if (fields.Length < 9) return false;
                    result.Course = ParseDouble(fields[1]);
                    double knots = ParseDouble(fields[5]);
                    // The knots field is preferred. When it is empty, km/h is used, e.g. 16.09
                    // km/h gives about 10 mph.
                    result.SpeedMph = double.IsNaN(knots) ? ParseDouble(fields[7]) * MphPerKmh : knots * MphPerKnot;
                    break;
                default:
                    return false;
            }
            // A sentence that claims a fix but has no readable position is rejected whole, so the
            // fix is not changed.
            if (result.HasFix == true && !result.HasPosition)
            {
                return false;
            }
            sentence = result;
            return true;
        }

        /// <summary>
        /// Writes an RMC and a GGA sentence for a fix (or for no fix), as a receiver sends them.
        /// </summary>
        public static string[] Compose(DateTime utc, bool hasFix, double latitude, double longitude, double course, double speedMph)
        {
            string time = utc.ToString("HHmmss.ff", CultureInfo.InvariantCulture);
            // Without a fix, the latitude and longitude fields and their hemispheres are left
            // empty.
            string lat = hasFix ? FormatAngle(Math.Abs(latitude), 2) + "," + (latitude < 0 ? "S" : "N") : ",";
            string lon = hasFix ? FormatAngle(Math.Abs(longitude), 3) + "," + (longitude < 0 ? "W" : "E") : ",";
            // Speed goes back to knots and the date is written ddMMyy, as RMC carries them.
            string rmc = string.Format(CultureInfo.InvariantCulture, "GPRMC,{0},{1},{2},{3},{4:0.00},{5:0.0},{6:ddMMyy},,",
                time, hasFix ? "A" : "V", lat, lon, speedMph / MphPerKnot, course, utc);
            // Fix quality 1 with "08" satellites for a fix, and 0 with "00" without one.
            string gga = string.Format(CultureInfo.InvariantCulture, "GPGGA,{0},{1},{2},{3},{4},1.0,0.0,M,0.0,M,,",
                time, lat, lon, hasFix ? 1 : 0, hasFix ? "08" : "00");
            return new[] { Wrap(rmc), Wrap(gga) };
        }

        private static string Wrap(string body)
        {
            // The checksum is written as two upper-case hex digits, matching what TryParse reads.
            return "$" + body + "*" + Checksum(body).ToString("X2", CultureInfo.InvariantCulture);
        }

        private static int Checksum(string body)
        {
            int sum = 0;
            foreach (byte b in Encoding.ASCII.GetBytes(body))
            {
                sum ^= b;
            }
            return sum;
        }

        private static double ParseDouble(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        /// <summary>
        /// Reads "ddmm.mmmm" (or "dddmm.mmmm" for longitude) and its hemisphere into signed degrees.
        /// </summary>
        private static double ParseAngle(string text, string hemisphere, int degreeDigits, char negativeHemisphere)
        {
            // At least one minute digit and exactly one hemisphere letter are needed.
            if (text.Length <= degreeDigits || hemisphere.Length != 1)
            {
                return double.NaN;
            }
            double degrees = ParseDouble(text.Substring(0, degreeDigits));
            double minutes = ParseDouble(text.Substring(degreeDigits));
            if (double.IsNaN(degrees) || double.IsNaN(minutes) || minutes >= 60)
            {
                return double.NaN;
            }
            // For example, "4230.5000" with "N" is 42 + 30.5 / 60 = 42.508333.
            double value = degrees + minutes / 60;
            return hemisphere[0] == negativeHemisphere ? -value : value;
        }

        private static string FormatAngle(double degrees, int degreeDigits)
        {
            int whole = (int)degrees;
            // Rounding can reach 60 minutes, e.g. 42.99999999 gives 59.9999994, which rounds to
            // 60. That carries into the degrees as 43 and 00.0000.
            double minutes = Math.Round((degrees - whole) * 60, 4);
            if (minutes >= 60)
            {
                whole++;
                minutes = 0;
            }
            // For example, 85.5 with three degree digits is "08530.0000".
            return whole.ToString(new string('0', degreeDigits), CultureInfo.InvariantCulture)
                + minutes.ToString("00.0000", CultureInfo.InvariantCulture);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;

namespace DALRINOR.Common.PCL.UtilityTypes
{
    /// <summary>Compares strings ignoring case (ordinal), for Contains/Distinct and dictionaries.</summary>
    public sealed class CaselessStringComparer : IEqualityComparer<string>, IComparer<string>
    {
        public bool Equals(string x, string y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase);

        public int GetHashCode(string value) => value == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(value);

        public int Compare(string x, string y) => string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A new GPS position in decimal degrees.</summary>
    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        /// <summary>"latitude, longitude".</summary>
        public string Position => Latitude.ToString("0.000000", CultureInfo.InvariantCulture) + ", " + Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
    }

    /// <summary>A new GPS course over ground in degrees from north.</summary>
    public class CourseEventArgs : EventArgs
    {
        public CourseEventArgs(double course)
        {
            Course = course;
        }

        public double Course { get; }
    }

    /// <summary>A new GPS speed.</summary>
    public class SpeedEventArgs : EventArgs
    {
        public SpeedEventArgs(double speed)
        {
            Speed = speed;
        }

        public double Speed { get; }
    }

    /// <summary>The GPS settings being tried out before they are kept.</summary>
    public class GPSSettings
    {
    }

    public static class GpsUtils
    {
        /// <summary>The names of the serial ports of this computer, sorted.</summary>
        public static string[] GetComPorts()
        {
            var ports = SerialPort.GetPortNames();
            Array.Sort(ports, new CaselessStringComparer());
            return ports;
        }
    }
}

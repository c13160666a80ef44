// Stand-in for the ExifLibrary image metadata library: reads the date, GPS and thumbnail tags of a photo,
// handing the parsing on to the MetadataExtractor package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Jpeg;
using MetadataExtractor.IO;

namespace ExifLibrary
{
    public class ImageFile
    {
        private static readonly byte[] ExifPreamble = Encoding.ASCII.GetBytes("Exif\0\0");

        private readonly byte[] _Data;

        private ImageFile(byte[] data, ExifPropertyCollection properties, ImageFile thumbnail)
        {
            _Data = data;
            Properties = properties;
            Thumbnail = thumbnail;
        }

        public ExifPropertyCollection Properties { get; }

        /// <summary>
        /// The JPEG thumbnail embedded in the EXIF block, or null when the photo has none.
        /// </summary>
        public ImageFile Thumbnail { get; }

        /// <summary>
        /// Save writes the bytes exactly as they were read. ExifLibrary instead writes the image
        /// with its current properties.
        /// </summary>
        public void Save(Stream stream)
        {
            stream.Write(_Data, 0, _Data.Length);
        }

        public static ImageFile FromFile(string filename)
        {
            byte[] data = File.ReadAllBytes(filename);
            IReadOnlyList<MetadataExtractor.Directory> directories;
            using (var stream = new MemoryStream(data))
            {
                directories = ImageMetadataReader.ReadMetadata(stream);
            }

            // Only the date and GPS tags are read here, while ExifLibrary reads every tag the file
            // holds.
            var properties = new ExifPropertyCollection();
            var ifd0 = directories.OfType<ExifIfd0Directory>().FirstOrDefault();
            var subIfd = directories.OfType<ExifSubIfdDirectory>().FirstOrDefault();
            var gps = directories.OfType<GpsDirectory>().FirstOrDefault();

            AddDateTime(properties, ExifTag.DateTime, ifd0, ExifDirectoryBase.TagDateTime);
            AddDateTime(properties, ExifTag.DateTimeOriginal, subIfd, ExifDirectoryBase.TagDateTimeOriginal);
            AddDateTime(properties, ExifTag.DateTimeDigitized, subIfd, ExifDirectoryBase.TagDateTimeDigitized);

            if (gps != null)
            {
                DateTime gpsDate;
                if (DateTime.TryParseExact(gps.GetString(GpsDirectory.TagDateStamp), "yyyy:MM:dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out gpsDate))
                {
                    properties.Add(new ExifProperty(ExifTag.GPSDateStamp, gpsDate));
                }
                Rational[] time = gps.GetRationalArray(GpsDirectory.TagTimeStamp);
                if (time != null && time.Length == 3)
                {
                    properties.Add(new GPSTimeStamp(ToURational(time[0]), ToURational(time[1]), ToURational(time[2])));
                }
                AddLatitudeLongitude(properties, ExifTag.GPSLatitude, gps.GetRationalArray(GpsDirectory.TagLatitude));
                AddLatitudeLongitude(properties, ExifTag.GPSLongitude, gps.GetRationalArray(GpsDirectory.TagLongitude));

                string latitudeRef = gps.GetString(GpsDirectory.TagLatitudeRef)?.Trim();
                if (latitudeRef == "N" || latitudeRef == "S")
                {
                    properties.Add(new ExifProperty(ExifTag.GPSLatitudeRef, latitudeRef == "N" ? GPSLatitudeRef.North : GPSLatitudeRef.South));
                }
                string longitudeRef = gps.GetString(GpsDirectory.TagLongitudeRef)?.Trim();
                if (longitudeRef == "E" || longitudeRef == "W")
                {
                    properties.Add(new ExifProperty(ExifTag.GPSLongitudeRef, longitudeRef == "E" ? GPSLongitudeRef.East : GPSLongitudeRef.West));
                }
            }

            return new ImageFile(data, properties, ReadThumbnail(data, directories.OfType<ExifThumbnailDirectory>().FirstOrDefault()));
        }

        private static void AddDateTime(ExifPropertyCollection properties, ExifTag tag, MetadataExtractor.Directory directory, int tagType)
        {
            DateTime value;
            if (directory != null && directory.TryGetDateTime(tagType, out value))
            {
                properties.Add(new ExifProperty(tag, value));
            }
        }

        private static void AddLatitudeLongitude(ExifPropertyCollection properties, ExifTag tag, Rational[] dms)
        {
            if (dms != null && dms.Length == 3)
            {
                properties.Add(new GPSLatitudeLongitude(tag, ToURational(dms[0]), ToURational(dms[1]), ToURational(dms[2])));
            }
        }

        private static URational ToURational(Rational value)
        {
            return new URational((uint)value.Numerator, (uint)value.Denominator);
        }

        /// <summary>
        /// The thumbnail offset is counted from the TIFF header, which in a JPEG follows the
        /// "Exif\0\0" preamble of the APP1 segment and in a TIFF file is the start of the file.
        /// </summary>
        private static ImageFile ReadThumbnail(byte[] data, ExifThumbnailDirectory directory)
        {
            int offset, length;
            if (directory == null
                || !directory.TryGetInt32(ExifThumbnailDirectory.TagThumbnailOffset, out offset)
                || !directory.TryGetInt32(ExifThumbnailDirectory.TagThumbnailLength, out length)
                || length <= 0)
            {
                return null;
            }

            byte[] tiff = data;
            int tiffStart = 0;
            if (data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8)
            {
                var segment = JpegSegmentReader.ReadSegments(new SequentialByteArrayReader(data), new[] { JpegSegmentType.App1 })
                    .FirstOrDefault(s => s.Bytes.Length > ExifPreamble.Length && s.Bytes.Take(ExifPreamble.Length).SequenceEqual(ExifPreamble));
                if (segment == null)
                {
                    return null;
                }
                tiff = segment.Bytes;
                tiffStart = ExifPreamble.Length;
            }

            int start = tiffStart + offset;
            if (offset < 0 || start + length > tiff.Length)
            {
                return null;
            }
            var thumbnail = new byte[length];
            Buffer.BlockCopy(tiff, start, thumbnail, 0, length);
            return new ImageFile(thumbnail, new ExifPropertyCollection(), null);
        }
    }

    public class ExifPropertyCollection
    {
        private readonly Dictionary<ExifTag, ExifProperty> _Items = new Dictionary<ExifTag, ExifProperty>();

        internal void Add(ExifProperty property)
        {
            _Items[property.Tag] = property;
        }

        public bool TryGetValue(ExifTag key, out ExifProperty value)
        {
            return _Items.TryGetValue(key, out value);
        }
    }
}

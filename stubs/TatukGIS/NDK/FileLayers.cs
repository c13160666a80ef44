// Stand-in for the TatukGIS DK.NET library: file layers. Shapefiles are read and written through
// NetTopologySuite.IO.Esri.Shapefile; pictures are placed by their world file (not drawn); the other formats exist with their
// paths and refuse to open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace TatukGIS.NDK
{
    public class TGIS_LayerSHP : TGIS_LayerVector
    {
        public string PathSHP => PathWithExtension(".shp");
        public string PathSHX => PathWithExtension(".shx");
        public string PathDBF => PathWithExtension(".dbf");
        public string PathRTree => PathWithExtension(".shp.rtree");

        public override void Open()
        {
            Fields.Clear();
            using (var reader = Shapefile.OpenRead(PathSHP))
            {
                var box = reader.BoundingBox;
                Build(Path, new TGIS_Extent(box.MinX, box.MinY, box.MaxX, box.MaxY), ToShapeType(reader.ShapeType));
                foreach (var field in reader.Fields) AddField(field.Name, ToFieldType(field), field.Length, field.NumericScale);
                int uid = 0;
                while (reader.Read(out bool deleted))
                {
                    if (deleted || reader.Geometry == null || reader.Geometry.IsEmpty) continue;
                    var shape = TGIS_Shape.CreateEmpty(ToShapeType(reader.ShapeType));
                    Geo.FromGeometry(reader.Geometry, shape);
                    foreach (var field in reader.Fields) shape.Values[field.Name] = TGIS_FieldInfo.Coerce(FieldByName(field.Name), field.Value);
                    Attach(shape, ++uid, false);
                }
            }
        }

        /// <summary>Rewrites the shapefile (and its .shx and .dbf) with the layer's current fields and shapes.</summary>
        protected override void SaveChanges(IList<TGIS_Shape> changed)
        {
            if (string.IsNullOrEmpty(Path)) return;
            var fields = Fields.Where(f => !f.Deleted).Select(ToDbfField).ToList();
            var options = new ShapefileWriterOptions(ToEsriType(SupportedShapes), fields.ToArray());
            using (var writer = Shapefile.OpenWrite(PathSHP, options))
            {
                foreach (var shape in LiveShapes.Where(s => s.GetNumPoints() > 0))
                {
                    writer.Geometry = shape.Geometry;
                    foreach (var field in writer.Fields) field.Value = shape.GetField(field.Name);
                    writer.Write();
                }
            }
        }

        private static TGIS_FieldType ToFieldType(DbfField field)
        {
            switch (field.FieldType)
            {
                case DbfType.Numeric: return field.NumericScale > 0 ? TGIS_FieldType.Float : TGIS_FieldType.Number;
                case DbfType.Float: return TGIS_FieldType.Float;
                case DbfType.Logical: return TGIS_FieldType.Boolean;
                case DbfType.Date: return TGIS_FieldType.Date;
                default: return TGIS_FieldType.String;
            }
        }

        private static DbfField ToDbfField(TGIS_FieldInfo info)
        {
            string name = info.NewName.Length > 10 ? info.NewName.Substring(0, 10) : info.NewName;
            switch (info.FieldType)
            {
                case TGIS_FieldType.Number when info.Decimal == 0: return new DbfNumericInt64Field(name);
                case TGIS_FieldType.Number:
                case TGIS_FieldType.Float: return new DbfNumericDoubleField(name, Math.Max(info.EffectiveWidth, 19), Math.Max(info.Decimal, 0));
                case TGIS_FieldType.Boolean: return new DbfLogicalField(name);
                case TGIS_FieldType.Date: return new DbfDateField(name);
                default: return new DbfCharacterField(name, Math.Max(1, Math.Min(254, info.EffectiveWidth)));
            }
        }

        private static TGIS_ShapeType ToShapeType(ShapeType type)
        {
            switch (type)
            {
                case ShapeType.Point: case ShapeType.PointM: case ShapeType.PointZM: return TGIS_ShapeType.Point;
                case ShapeType.MultiPoint: case ShapeType.MultiPointM: case ShapeType.MultiPointZM: return TGIS_ShapeType.MultiPoint;
                case ShapeType.PolyLine: case ShapeType.PolyLineM: case ShapeType.PolyLineZM: return TGIS_ShapeType.Arc;
                case ShapeType.Polygon: case ShapeType.PolygonM: case ShapeType.PolygonZM: return TGIS_ShapeType.Polygon;
                default: throw new NotSupportedException("Shapefile shape type " + type + " is not supported.");
            }
        }

        private static ShapeType ToEsriType(TGIS_ShapeType type)
        {
            if (type.HasFlag(TGIS_ShapeType.Polygon)) return ShapeType.Polygon;
            if (type.HasFlag(TGIS_ShapeType.Arc)) return ShapeType.PolyLine;
            if (type.HasFlag(TGIS_ShapeType.MultiPoint)) return ShapeType.MultiPoint;
            return ShapeType.Point;
        }
    }

    /// <summary>A vector file format this stand-in cannot read.</summary>
    public abstract class TGIS_LayerUnsupportedVector : TGIS_LayerVector
    {
        public string PathRTree => PathWithExtension(".rtree");

        public override bool IsExportable => false;

        public override void Open() =>
            throw new NotSupportedException("The " + GetType().Name.Substring("TGIS_Layer".Length) + " format is not supported; only shapefiles and SQL layers can be opened (" + Path + ").");
    }

    public class TGIS_LayerPixel : TGIS_LayerAbstract
    {
        public string PathTAB => PathWithExtension(".tab");

        /// <summary>
        /// Opens a picture System.Drawing reads (JPG, PNG, BMP, GIF, TIFF) placed by its world file (.jgw, .jpgw or .wld:
        /// pixel width, two rotation terms, pixel height, then the centre of the upper-left pixel); the extent covers its corners.
        /// </summary>
        public override void Open()
        {
            string extension = System.IO.Path.GetExtension(Path ?? string.Empty);
            string world = extension.Length < 3 ? null : new[] { "." + extension[1] + extension[extension.Length - 1] + "w", extension + "w", ".wld" }
                .Select(PathWithExtension).FirstOrDefault(File.Exists);
            if (world == null || !(this is TGIS_LayerJPG || this is TGIS_LayerPNG || this is TGIS_LayerBMP || this is TGIS_LayerGIF || this is TGIS_LayerTIFF))
                throw new NotSupportedException("The " + GetType().Name.Substring("TGIS_Layer".Length) + " image can not be opened; only pictures with a world file, shapefiles and SQL layers can (" + Path + ").");
            System.Drawing.Size size;
            using (var stream = File.OpenRead(Path))
            using (var image = System.Drawing.Image.FromStream(stream, false, false))
                size = image.Size;
            double[] w = File.ReadAllLines(world).Where(l => l.Trim().Length > 0).Take(6)
                .Select(l => double.Parse(l, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            var corners = new[] { (-0.5, -0.5), (size.Width - 0.5, -0.5), (-0.5, size.Height - 0.5), (size.Width - 0.5, size.Height - 0.5) }
                .Select(c => (X: w[0] * c.Item1 + w[2] * c.Item2 + w[4], Y: w[1] * c.Item1 + w[3] * c.Item2 + w[5])).ToList();
            Extent = new TGIS_Extent(corners.Min(c => c.X), corners.Min(c => c.Y), corners.Max(c => c.X), corners.Max(c => c.Y));
            base.Open();
        }
    }

    public class TGIS_LayerCSV : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerDGN : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerDLG : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerDXF : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerE00 : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerGDF : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerGML : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerGPX : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerKML : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerSDTS_TVP : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerTiger : TGIS_LayerUnsupportedVector { }
    public class TGIS_LayerVPF : TGIS_LayerUnsupportedVector { }

    public class TGIS_LayerMIF : TGIS_LayerUnsupportedVector
    {
        public string PathMIF => PathWithExtension(".mif");
        public string PathMID => PathWithExtension(".mid");
    }

    public class TGIS_LayerTAB : TGIS_LayerUnsupportedVector
    {
        public string PathTAB => PathWithExtension(".tab");
        public string PathDAT => PathWithExtension(".dat");
        public string PathDBF => PathWithExtension(".dbf");
        public string PathID => PathWithExtension(".id");
        public string PathMAP => PathWithExtension(".map");
    }

    public class TGIS_LayerBMP : TGIS_LayerPixel { }
    public class TGIS_LayerCADRG : TGIS_LayerPixel { }
    public class TGIS_LayerDEM : TGIS_LayerPixel { }
    public class TGIS_LayerDTED : TGIS_LayerPixel { }
    public class TGIS_LayerECW : TGIS_LayerPixel { }
    public class TGIS_LayerGIF : TGIS_LayerPixel { }
    public class TGIS_LayerGRD : TGIS_LayerPixel { }
    public class TGIS_LayerIMG : TGIS_LayerPixel { }
    public class TGIS_LayerJPG : TGIS_LayerPixel { }
    public class TGIS_LayerMrSID : TGIS_LayerPixel { }
    public class TGIS_LayerPNG : TGIS_LayerPixel { }
    public class TGIS_LayerSDTS_RPE : TGIS_LayerPixel { }
    public class TGIS_LayerTIFF : TGIS_LayerPixel { }
}

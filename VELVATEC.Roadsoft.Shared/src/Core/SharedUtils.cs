using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// How a converted length is rounded: exactly, or to the resolution its source measure carries.
    /// </summary>
    public enum Precision
    {
        Exact,
        SignificantFigures
    }

    /// <summary>
    /// Helpers shared by the desktop program and the LDC: folders, cloud settings, layer/module lookups, labels of
    /// grid rows, enum texts and image sizing.
    /// </summary>
    public static partial class SharedUtils
    {
        public enum LDCImportExportStep
        {
            [Description("Backup")]
            Backup,
            [Description("Roadsoft Import")]
            RSImport,
            [Description("RALLANEX Import")]
            RALLANEXImport
        }

        private static Dictionary<string, RoadsoftLayerType> _LayersByTatukName;

        /// <summary>Connection string of the cloud storage account used for exchanges between the desktop program and the LDC.</summary>
        public static string AzureConnectionString { get; set; }

        /// <summary>The agency's cloud key: the name of its storage container.</summary>
        public static string AzureContainerKey { get; set; }

        /// <summary>The user's roaming folder of the program, ending with a separator.</summary>
        public static string RoamingAppDataPath => EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELVATEC", "Roadsoft")) + Path.DirectorySeparatorChar;

        /// <summary>Local folder where databases sent from the desktop program to the LDC arrive (also Replaced_Databases, LDCFiles).</summary>
        public static string RSToLDCFolder => EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELVATEC", "Roadsoft", "RStoLDC"));

        /// <summary>Default folder of exports from the LDC to the desktop program.</summary>
        public static string LDCToRSFolder => EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "LDCtoRS"));

        /// <summary>Local folder of the road network (framework) data files; not created here, its absence is reported by the readers.</summary>
        public static string FrameworkDataLocalFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELVATEC", "Roadsoft", "FrameworkData");

        private static string EnsureFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Makes a new, empty temporary folder for one import, export or backup run.</summary>
        public static string CreateTempDirectoryForLDCImportsAndExports(LDCImportExportStep step)
        {
            string path = Path.Combine(Path.GetTempPath(), string.Format("LDC_{0}_{1:yyyyMMddHHmmss}_{2:N}", step, DateTime.Now, Guid.NewGuid()));
            Directory.CreateDirectory(path);
            return path;
        }

        #region Layers and modules

        /// <summary>Rebuilds the lookup of layers by map layer name, after modules have registered their layer types.</summary>
        public static void Initialize()
        {
            var layers = new Dictionary<string, RoadsoftLayerType>(StringComparer.OrdinalIgnoreCase);
            foreach (var layer in RoadsoftLayerType.Modules.Where(l => !string.IsNullOrEmpty(l.TatukLayerName)))
                if (!layers.ContainsKey(layer.TatukLayerName))
                    layers.Add(layer.TatukLayerName, layer);
            _LayersByTatukName = layers;
        }

        public static string GetTatukLayerNameForLayer(RoadsoftLayerType layer)
        {
            return layer?.TatukLayerName;
        }

        public static RoadsoftLayerType GetLayerForTatukLayerName(string tatukLayerName)
        {
            if (_LayersByTatukName == null || !_LayersByTatukName.ContainsKey(tatukLayerName ?? string.Empty))
                Initialize();
            return tatukLayerName != null && _LayersByTatukName.TryGetValue(tatukLayerName, out RoadsoftLayerType layer) ? layer : RoadsoftLayerType.Unknown;
        }

        public static RoadsoftLayerType GetLayerForModule(RoadsoftModuleType module)
        {
            return module?.GetLayerForModule() ?? RoadsoftLayerType.Unknown;
        }

        public static RoadsoftModuleType GetModuleForLayer(RoadsoftLayerType layer)
        {
            return RoadsoftModuleType.Modules.FirstOrDefault(m => layer != null && m.LayerID == layer.ID) ?? RoadsoftModuleType.Unspecified;
        }

        #endregion

        #region Labels, enums and values

        /// <summary>
        /// The label (display name) of the property the expression reads and its name, for a property-grid row bound to
        /// that property.
        /// </summary>
        public static void SmartPropertyGridInformation<T>(out string label, out string propertyName, Expression<Func<T>> property)
        {
            Expression body = property.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            var member = body as MemberExpression;
            var propertyInfo = member?.Member as PropertyInfo;
            if (propertyInfo == null)
                throw new ArgumentException("The expression must read a property.", nameof(property));
            label = propertyInfo.DisplayName();
            propertyName = propertyInfo.Name;
        }

        public static string GetDescription(Enum value)
        {
            return PortableUtils.GetEnumDescription(value);
        }

        /// <summary>The descriptions of the values of <typeparamref name="T"/>, led by "ALL" when <paramref name="includeAll"/>.</summary>
        public static List<string> MakeEnumDescriptionList<T>(bool includeAll) where T : struct, Enum
        {
            var list = Enum.GetValues(typeof(T)).Cast<Enum>().Select(GetDescription).Distinct().ToList();
            if (includeAll)
                list.Insert(0, "ALL");
            return list;
        }

        /// <summary>Parses an enum value from its name, number or description.</summary>
        public static bool EnumTryParse<T>(string text, out T value) where T : struct, Enum
        {
            value = default(T);
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            if (Enum.TryParse(text, true, out value) && (Enum.IsDefined(typeof(T), value) || !int.TryParse(text, out _)))
                return true;
            foreach (T candidate in Enum.GetValues(typeof(T)))
            {
                if (string.Equals(GetDescription(candidate), text, StringComparison.OrdinalIgnoreCase))
                {
                    value = candidate;
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        /// <summary>Reads the boolean texts databases store: true/false, yes/no, 1/0 and -1.</summary>
        public static bool ParseBool(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            if (bool.TryParse(text, out bool result))
                return result;
            if (decimal.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal number))
                return number != 0;
            return text.Equals("y", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Where <paramref name="measure"/> lies between the two measures of a segment, as a fraction of its length.</summary>
        public static double PercentOfSegment(double beginMeasure, double endMeasure, double measure)
        {
            double length = endMeasure - beginMeasure;
            return length == 0 ? 0 : (measure - beginMeasure) / length;
        }

        public static class Convert
        {
            public static class Miles
            {
                public const decimal FeetPerMile = 5280m;

                /// <summary>
                /// Feet in the given miles. With <see cref="Precision.SignificantFigures"/> the result keeps the resolution
                /// of a milepoint (thousandths of a mile, about 5 feet), i.e. it is rounded to whole feet.
                /// </summary>
                public static decimal ToFeet(decimal miles, Precision precision = Precision.Exact)
                {
                    decimal feet = miles * FeetPerMile;
                    return precision == Precision.SignificantFigures ? Math.Round(feet, 0, MidpointRounding.AwayFromZero) : feet;
                }

                public static decimal ToFeet(double miles, Precision precision = Precision.Exact)
                {
                    return ToFeet((decimal)miles, precision);
                }
            }
        }

        #endregion

        #region Sizes and images

        /// <summary>A size in pixels at 96 DPI scaled to the DPI of the monitor showing <paramref name="control"/>.</summary>
        public static int AdjustSizeDimensionForDPI(int size, Control control)
        {
            int dpi = 96;
            if (control != null)
                using (Graphics graphics = control.CreateGraphics())
                    dpi = (int)graphics.DpiX;
            return dpi <= 96 ? size : (int)Math.Round(size * dpi / 96d);
        }

        /// <summary>The size of <paramref name="original"/> scaled so that its longer side is <paramref name="maxDimension"/>.</summary>
        public static Size GetProportionalSize(Size original, int maxDimension)
        {
            if (original.Width <= 0 || original.Height <= 0)
                return new Size(maxDimension, maxDimension);
            double ratio = (double)maxDimension / Math.Max(original.Width, original.Height);
            return new Size(Math.Max(1, (int)Math.Round(original.Width * ratio)), Math.Max(1, (int)Math.Round(original.Height * ratio)));
        }

        public static Image ResizeImage(Image image, int width, int height)
        {
            var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
                bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            return bitmap;
        }

        /// <summary>
        /// Shrinks an image until, saved in its own format (JPEG for images made in memory), it takes at most
        /// <paramref name="maxBytes"/> bytes; an image already small enough is returned unchanged.
        /// </summary>
        public static Image ResizeImageFilesize(Image image, long maxBytes)
        {
            ImageFormat format = FileFormat(image);
            long size = EncodedSize(image, format);
            Image current = image;
            while (size > maxBytes && current.Width > 16 && current.Height > 16)
            {
                double ratio = Math.Max(0.1, Math.Min(0.9, Math.Sqrt((double)maxBytes / size)));
                var smaller = ResizeImage(current, (int)(current.Width * ratio), (int)(current.Height * ratio));
                if (current != image)
                    current.Dispose();
                current = smaller;
                size = EncodedSize(current, format);
            }
            return current;
        }

        /// <summary>A thumbnail <paramref name="width"/> pixels wide of an image file, encoded in <paramref name="format"/>.</summary>
        public static Image CreateThumbnail(string fileName, int width, ImageFormat format)
        {
            using (var source = Image.FromFile(fileName))
            {
                int height = Math.Max(1, (int)Math.Round((double)source.Height * width / Math.Max(1, source.Width)));
                using (var resized = ResizeImage(source, width, height))
                {
                    var stream = new MemoryStream();
                    resized.Save(stream, format);
                    stream.Position = 0;
                    return Image.FromStream(stream);
                }
            }
        }

        /// <summary>
        /// Lets the user pick an image file; images larger than <paramref name="maxBytes"/> are shrunk to fit.
        /// Null when the user cancels.
        /// </summary>
        public static Image ImageLoadProcess(long maxBytes)
        {
            using (var dialog = new OpenFileDialog { Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All Files|*.*", Title = "Select an Image" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                Image image;
                using (var stream = new MemoryStream(File.ReadAllBytes(dialog.FileName)))
                    image = new Bitmap(Image.FromStream(stream));
                return new FileInfo(dialog.FileName).Length > maxBytes ? ResizeImageFilesize(image, maxBytes) : image;
            }
        }

        /// <summary>The bytes of the image saved as PNG.</summary>
        public static byte[] ConvertToByteArray(this Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static ImageFormat FileFormat(Image image)
        {
            var raw = image.RawFormat;
            return raw.Equals(ImageFormat.MemoryBmp) || raw.Equals(ImageFormat.Bmp) ? ImageFormat.Jpeg : raw;
        }

        private static long EncodedSize(Image image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                return stream.Length;
            }
        }

        #endregion

        #region SQL Server temp tables

        public static bool TempTableExists(DbTransaction transaction, string tableName)
        {
            return transaction.TempTableExists(tableName);
        }

        public static bool TempTableColumnsExists(DbTransaction transaction, string tableName, string columnNames)
        {
            return transaction.TempTableColumnsExists(tableName, columnNames);
        }

        #endregion
    }

    /// <summary>Instance access to the shared helpers, for code that takes them as a service.</summary>
    public interface ISharedUtils
    {
        RoadsoftModuleType GetModuleForLayer(RoadsoftLayerType layer);
    }
}

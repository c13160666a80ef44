/*
 * Describes each value of the FileLayerFormats enum as a description, a set of file extensions, a
 * raster or vector type and an editable flag. Create runs the Populate switch on a fresh instance
 * to fill these in. GetLayerFormats builds one instance per enum value on first call and keeps
 * that array in a static field, which GetFormatsFilter and GuessLayerFormat both read.
 * GetFormatsFilter sorts that shared array by description and caches the open/save dialog filter
 * string it builds from it. CreateTGISLayer separately opens a layer file through TatukGIS. An
 * enum value with no case in Populate makes it throw, so a new enum member needs a matching case
 * before GetLayerFormats can succeed.
 */
using System;
using System.IO;
using System.Linq;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// A class that takes any file layer type (e.g. FileLayerFormats.Esri_Arccinfo_ascii_Grid) and
	/// identifies how it works compared to our other layers.
	/// </summary>
	[Serializable]
	public sealed class FileLayerFormat : IComparable<FileLayerFormat>, IComparable
	{
		/// <summary>
		/// Filled lazily by GetLayerFormats, and the same array is handed to every caller.
		/// GetFormatsFilter sorts it in place, so after that call its order is by description
		/// rather than by enum value.
		/// </summary>
		private static FileLayerFormat[] _FormatsCache = null;
		/// <summary>
		/// Null until GetFormatsFilter first runs; after that the built string is returned
		/// unchanged.
		/// </summary>
		private static string _FormatsFilterCache = null;
		private string _Description;
		/// <summary>
		/// Extensions keep their leading dot and are upper case; GuessLayerFormat compares them
		/// ignoring case.
		/// </summary>
		private string[] _Extensions;
		private FileLayerFormats _Format;
		private bool _Editable;
		private LayerType _Type;

		/// <summary>
		/// Instantiates a new instance of the FileLayerType class.
		/// </summary>
		private FileLayerFormat()
		{
			// These defaults describe an unknown format. Create always calls Populate afterwards,
			// which overwrites every field for a supported value.
			_Description = string.Empty;
			_Extensions = new string[0];
			_Editable = false;
			_Type = LayerType.Unknown;
			_Format = FileLayerFormats.Unknown;
		}

		/// <summary>
		/// Gets a pre-populated instance of the FileLayerType class identified by the file layer type type.
		/// </summary>
		/// <param name="fileLayerType"></param>
		/// <returns></returns>
		public static FileLayerFormat Create(FileLayerFormats fileLayerType)
		{
			FileLayerFormat result = new FileLayerFormat();
			result.Populate(fileLayerType);
			return result;
		}

		/// <summary>
		/// Loads a TGIS_LayerAbstract from the given layerFilePath.
		/// </summary>
		/// <param name="layerFilePath"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public static TGIS_LayerAbstract CreateTGISLayer(string layerFilePath, FileLayerFormats format)
		{
			// Only Unknown is rejected here. Otherwise the format value is not used, because
			// GisCreateLayer picks the layer kind from the path itself.
			if (FileLayerFormats.Unknown == format)
				throw new NotImplementedException("CreateTGISLayer does not currently account for FileLayerFormats." + format.ToString() + ".");
			// The layer name is the file name without its folder or extension, e.g.
			// "C:\maps\roads.shp" gives "roads".
			TGIS_LayerAbstract result = TGIS_Utils.GisCreateLayer(Path.GetFileNameWithoutExtension(layerFilePath), layerFilePath);
			// Turned off for vector layers only; other layer kinds keep the library default.
			if (result is TGIS_LayerVector)
				result.UseConfig = false;
			return result;
		}

		/// <summary>
		/// Gets an array containing populated instances of the FileLayerType class for
		/// each value of the FileLayerType enum.
		/// </summary>
		/// <returns></returns>
		public static FileLayerFormat[] GetLayerFormats()
		{
			// Later calls return the cached array without rebuilding it.
			if (null != _FormatsCache) return _FormatsCache;
			// The cast to int[] only works while the enum's underlying type is int.
			int[] values = (int[])Enum.GetValues(typeof(FileLayerFormats));
			_FormatsCache = new FileLayerFormat[values.Length];
			int i = 0;
			foreach (int value in values)
			{
				// Each value goes through Populate, so one value without a case makes this call
				// throw.
				_FormatsCache[i] = FileLayerFormat.Create((FileLayerFormats)value);
				i++;
			}
			return _FormatsCache;
		}

		/// <summary>
		/// Gets a string containing a filter for an open or save file dialog.
		/// </summary>
		/// <returns></returns>
		public static string GetFormatsFilter()
		{
			if (string.IsNullOrEmpty(_FormatsFilterCache))
			{
				FileLayerFormat[] formats = GetLayerFormats();
				// Sorts the shared cache in place using CompareTo, i.e. by description, so the
				// per-format filter entries come out alphabetically.
				Array.Sort(formats);
				string commonFormatsFilter = "Common Formats|*.SHP;*.ECW;*.SID;*.kml";
				string allSupportedFilter = "All Supported File Types|";
				string supportedFilter = string.Empty;
				foreach (FileLayerFormat format in formats)
				{
					// Unknown is skipped so its ".*" entry does not add a catch-all pattern to the
					// supported lists.
					if (format.Format == FileLayerFormats.Unknown) continue; //Don't need to keep track of Unknown,
					// Adds one description/pattern pair per format, e.g. "TIFF - Tagged Image File
					// Format (*.TIF;*.TIFF)|*.TIF;*.TIFF|".
					supportedFilter += format.DialogFilter + "|";
					// For TIFF this appends "*.TIF;*.TIFF;", so every entry ends with a ';'.
					allSupportedFilter += ("*" + string.Join(";*", format.Extensions) + ";");
				}
				// Drops the final ';'. If no known format were added, this would cut the '|' after
				// the label instead.
				allSupportedFilter = allSupportedFilter.Substring(0, allSupportedFilter.Length - 1); //remove the extra ';'

				// Result order: common formats, all supported types, the sorted per-format pairs
				// (each already ending in '|'), then all files.
				_FormatsFilterCache = commonFormatsFilter + "|" + allSupportedFilter + "|" + supportedFilter + "All files (*.*)|*.*";
			}

			return _FormatsFilterCache;
		}

		/// <summary>
		/// Guess the layer format from the given file extension.
		/// </summary>
		/// <param name="fileExtension">filextension with or without the '.'</param>
		/// <returns>FileLayerFormats.Unknown if the guess fails</returns>
		public static FileLayerFormat GuessLayerFormat(string fileExtension)
		{
			// A null or empty extension skips the search and yields Unknown.
			if (! string.IsNullOrEmpty(fileExtension))
			{
				// "shp" becomes ".shp" so it can match the stored extensions.
				if (! fileExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase))
					fileExtension = "." + fileExtension;
				Predicate<string> predicate = value => string.Equals(value, fileExtension, StringComparison.OrdinalIgnoreCase);
				// The first match in the cache's current order wins. ".DDF" belongs to both SDTS
				// formats, so which one is returned depends on whether GetFormatsFilter has
				// already sorted the cache.
				foreach(FileLayerFormat format in GetLayerFormats())
				{
					if (!string.IsNullOrEmpty(Array.Find<string>(format.Extensions, predicate)))
						return format;
				}
			}
			// Returns a new Unknown instance, not the one held in the cache.
			return Create(FileLayerFormats.Unknown);
		}

		/// <summary>
		/// Gets a description of the file format.
		/// </summary>
		public string Description { get { return _Description; } }

		/// <summary>
		/// The filter for the dialog containing the description and extensions.
		/// </summary>
		public string DialogFilter
		{
			get
			{
				// For Digital_Line_Graphs this gives "*.DLG;*.OPT", and the property returns
				// "Digial Line Graphs (*.DLG;*.OPT)|*.DLG;*.OPT".
				string extensions = "*" + string.Join(";*", _Extensions);
				return _Description + " (" + extensions + ")|" + extensions;
			}
		}

		/// <summary>
		/// Indicates if Tatuk can edit these files.
		/// </summary>
		public bool DKEditabled { get { return _Editable; } }

		/// <summary>
		/// Gets an array of possible file extensions corresponding to the file format.
		/// Though there cannot me more than one description per instance of this class, there
		/// can be more than one file extension.
		/// </summary>
		public string[] Extensions { get { return _Extensions; } }

		/// <summary>
		/// Gets the file type format.
		/// </summary>
		public FileLayerFormats Format { get { return _Format; } }

		/// <summary>
		/// Gets the layer type
		/// </summary>
		public LayerType Type { get { return _Type; } }

		/// <summary>
		/// Populates the class with details corresponding to the passed FileLayerType.
		/// </summary>
		/// <param name="fileLayerType"></param>
		private void Populate(FileLayerFormats fileLayerType)
		{
			// Set before the switch so the default branch can name the unsupported value in its
			// message.
			_Format = fileLayerType;
			switch (_Format)
			{
				case FileLayerFormats.Autocad:
					_Description = "AutoCAD File Format";
					_Extensions = new string[] { ".DXF" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.Binary_Terrian_Grid:
					_Description = "Binary Terrian Grid";
					_Extensions = new string[] { ".BT" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.Bitmap:
					_Description = "Bitmap";
					_Extensions = new string[] { ".BMP" };
					_Type = LayerType.Raster;
					_Editable = true;
					break;

				case FileLayerFormats.CADRG:
					_Description = "CADRG Format";
					_Extensions = new string[] { ".TOC" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.Census_2000_TIGER_Line:
					_Description = "Census 2000 TIGER/Line";
					_Extensions = new string[] { ".RT1" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.Unknown:
					_Description = "Unknown / Unsupported Layer Type";
					// Because of this entry, GuessLayerFormat("*") or ".*" finds the cached
					// Unknown format.
					_Extensions = new string[] { ".*" };
					_Type = LayerType.Unknown;
					_Editable = false;
					break;

				case FileLayerFormats.CSV:
					_Description = "Comma Seperated Values";
					_Extensions = new string[] { ".CSV" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.Digital_Elevation_Model:
					_Description = "Digital Elevation Model (ASCII GRID or SPOT)";
					_Extensions = new string[] { ".DEM" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.Digital_Line_Graphs:
					_Description = "Digial Line Graphs";
					_Extensions = new string[] { ".DLG", ".OPT"};
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.Digital_Terrain_Elevation_Data:
					_Description = "Digital Terrain Elevation Data";
					_Extensions = new string[] { ".DT0", ".DT1", ".DT2" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.Enhanced_Compressed_Wavelet:
					_Description = "Enhanced Compressed Wavelet";
					_Extensions = new string[] { ".ECW" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.ERDAS_IMAGINE:
					_Description = "ERDAS IMAGINE";
					_Extensions = new string[] { ".IMG" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.ESRI_ArcInfo_Ascii_Grid:
					_Description = "ESRI ArcInfo ASCII Grid";
					_Extensions = new string[] { ".GRD" };
					_Type = LayerType.Raster;
                    _Editable = false;
					break;

				case FileLayerFormats.ESRI_ArcInfo_Binary_Grid:
					_Description = "ESRI ArcInfo Binary Grid";
					_Extensions = new string[] { ".ADF" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.ESRI_ArcInfo_Export_Format:
					_Description = "ESRI ArcInfo Export Format";
					_Extensions = new string[] { ".E00" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.ESRI_Arcview_Shapefile:
					_Description = "ESRI ArcView Shapefile Format";
					_Extensions = new string[] { ".SHP" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.Geographic_Data_Files:
					_Description = "Geographic Data Files";
					_Extensions = new string[] { ".GDF" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.Geographic_Markup_Language:
					_Description = "Geographic Markup Language";
					_Extensions = new string[] { ".GML", ".XML" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.GIF:
					_Description = "Graphic Interchange Format";
					_Extensions = new string[] { ".GIF" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.Google_Earth_Keyhole_Markup_Language:
					_Description = "Google Earth Keyhole Markup Language";
					_Extensions = new string[] { ".KML" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.GPS_Exchange_Format:
					_Description = "GPS Exchange Format";
					_Extensions = new string[] { ".GPX" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

                case FileLayerFormats.JPEG_2000:
                    _Description = "JPEG 2000";
                    _Extensions = new string[] { ".JP2", ".J2K", ".JPF", ".JPX", ".JPC" };
                    _Type = LayerType.Raster;
                    _Editable = true;
                    break;

				case FileLayerFormats.JPEG_File_Interchange_Format:
					_Description = "JPEG";
					_Extensions = new string[] { ".JPG", ".JPEG" };
					_Type = LayerType.Raster;
					_Editable = true;
					break;

				case FileLayerFormats.Lizardtech_MrSID:
					_Description = "Lizardtech MrSID";
					_Extensions = new string[] { ".SID" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.MapInfo_Interchange:
					_Description = "MapInfo Interchange";
					_Extensions = new string[] { ".MIF", ".MID" };
					_Type = LayerType.Vector;
					_Editable = true;
					break;

				case FileLayerFormats.MapInfo_Native_Format:
					_Description = "MapInfo Native Format";
					_Extensions = new string[] { ".TAB" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.Microstation_Native_Format:
					_Description = "Microstation Native Format";
					_Extensions = new string[] { ".DGN" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.PNG:
					_Description = "PNG - Portable Network Graphic";
					_Extensions = new string[] { ".PNG" };
					_Type = LayerType.Raster;
					_Editable = true;
					break;

				case FileLayerFormats.SDTS_Raster_Profile_and_Exten:
					_Description = "SDTS Raster Profile and Extensions";
					_Extensions = new string[] { ".DDF" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.SDTS_Topological_Vector_Profile:
					_Description = "SDTS Topological Vector Profile";
					// Same extension as the SDTS raster profile; only the layer type differs.
					_Extensions = new string[] { ".DDF" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				case FileLayerFormats.SPOT_Binary_Inline_Format:
					_Description = "SPOT Binary In-line Format";
					_Extensions = new string[] { ".BIL" };
					_Type = LayerType.Raster;
					_Editable = false;
					break;

				case FileLayerFormats.TIFF:
					_Description = "TIFF - Tagged Image File Format";
					_Extensions = new string[] { ".TIF", ".TIFF" };
					_Type = LayerType.Raster;
					_Editable = true;
					break;

				case FileLayerFormats.Vector_Product_Format:
					_Description = "Vector Product Format";
					_Extensions = new string[] { ".VPF" };
					_Type = LayerType.Vector;
					_Editable = false;
					break;

				default:
					// Any enum value without a case above ends here, including values added to
					// FileLayerFormats later.
					throw new NotImplementedException("FileLayerFormats.'" + _Format.ToString() + "' not currently implemented.");

			}

		}

		#region IComparable<FileLayerFormat> Members

		/// <summary>
		/// Orders by description using culture-sensitive string comparison. A non-null instance
		/// always sorts after null, and two formats with equal descriptions compare as 0.
		/// </summary>
		public int CompareTo(FileLayerFormat other)
		{
			if (other != null)
				return _Description.CompareTo(other._Description);
			return 1;
		}

		/// <summary>
		/// Anything that is not a FileLayerFormat becomes null through the "as" cast, so the result
		/// is 1.
		/// </summary>
		public int CompareTo(object obj)
		{
			return CompareTo(obj as FileLayerFormat);
		}

		/// <summary>
		/// The explicit IComparable implementation forwards to the same typed comparison, so
		/// sorting gives the same order whichever interface is used.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as FileLayerFormat);
		}

		#endregion
	}
}

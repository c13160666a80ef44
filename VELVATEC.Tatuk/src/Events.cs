using System;
using System.Runtime.InteropServices;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL.RelativeFilePath;

namespace VELVATEC.Tatuk
{
	#region Event delegates

	/// <summary>
	/// Delegate for MapLayer collection change events.
	/// </summary>
	public delegate void MapLayersEventHandler( object sender, MapLayersEventArgs args );

	/// <summary>
	/// Delegate for when the active layer changes.
	/// </summary>
	/// <typeparam name="T">A type derived from <see cref="MapLayer"/>.</typeparam>
	public delegate void ActiveLayerChangedEventHandler<T>( object sender, ActiveLayerChangedEventArgs<T> e ) where T : MapLayer;

	/// <summary>
	/// Delegate for when the some action needs to be taken to get custom identify information.
	/// </summary>
	public delegate void CustomSelectionInfoActionRequestedEventHandler( object sender, CustomSelectionInfoActionRequestedEventArgs e );

	#endregion

	#region Interfaces

	/// <summary>
	/// Rectangle definition exposed to COM to prevent <see cref="System.Drawing.RectangleF"/> from being exposed.
	/// </summary>
	[Guid( "1FD34B92-B982-42a3-A449-5E3D4D5428A5" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface IExtent
	{
		/// <summary>
		///  Check if this extent is set with bounds or is empty.
		/// </summary>
		[DispId( 100 )]
		bool IsEmptyExtent { get; }

		/// <summary>
		///  XMin.
		/// </summary>
		[DispId( 200 )]
		double XMin { get; set; }

		/// <summary>
		///  XMax.
		/// </summary>
		[DispId( 300 )]
		double XMax { get; set; }

		/// <summary>
		///  YMin.
		/// </summary>
		[DispId( 400 )]
		double YMin { get; set; }

		/// <summary>
		///  YMax.
		/// </summary>
		[DispId( 500 )]
		double YMax { get; set; }
	}

	/// <summary>
	/// Interface for map-layers that represent files on disk should implement.
	/// </summary>
	public interface IFileMapLayer
	{
		/// <summary>
		/// The file path for the layer.
		/// </summary>
		string Filename { get; set; }

		/// <summary>
		/// The <see cref="FileLayerFormat"/> of the <see cref="Filename"/>.
		/// </summary>
		FileLayerFormat LayerFormat { get; }

		/// <summary>
		/// Gets the <see cref="RelativeFilePath"/>.
		/// </summary>
		RelativeFilePath RelativePathInfo { get; }

		/// <summary>
		/// Check whether underlying file is attached to this layer.
		/// </summary>
		bool IsOpen { get; }

		/// <summary>
		/// Internal access to <see cref="TatukGIS.NDK.TGIS_LayerAbstract"/>.
		/// </summary>
		TatukGIS.NDK.TGIS_LayerAbstract TGISLayer { get; }
	}


	/// <summary>
	/// COM-visible representation of the label parameters of a map layer.
	/// </summary>
	[Guid( "26CC8018-139E-4f48-9847-8045C7DDF306" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface ILabelParameters
	{
		/// <summary>
		/// DispIds step by 100 and fix the late-bound COM contract; renumbering or reusing one
		/// breaks existing callers that bind by id.
		/// </summary>
		[DispId( 100 )]
		System.Drawing.Bitmap Bitmap { get; set; }

		[DispId( 200 )]
		System.Drawing.Color Color { get; set; }

		/// <summary>
		/// Colour is exposed twice, as Color and as an Int32 OLE value, so COM clients that cannot
		/// marshal System.Drawing.Color can still read and set it.
		/// </summary>
		[DispId( 300 )]
		Int32 ColorOle { get; set; }

		[DispId( 400 )]
		System.Drawing.Bitmap OutlineBitmap { get; set; }

		[DispId( 500 )]
		System.Drawing.Color OutlineColor { get; set; }

		[DispId( 600 )]
		Int32 OutlineColorOle { get; set; }

		/// <summary>
		/// OutlinePattern and OutlineStyle here come before OutlineWidth, unlike the ordering in
		/// ILineParameters; only the DispId matters to callers, not declaration order.
		/// </summary>
		[DispId( 700 )]
		Pattern OutlinePattern { get; set; }

		[DispId( 800 )]
		LineStyle OutlineStyle { get; set; }

		[DispId( 900 )]
		Int32 OutlineWidth { get; set; }

		[DispId( 1000 )]
		Pattern Pattern { get; set; }

		[DispId( 1100 )]
		bool ShowLegend { get; set; }

		/// <summary>
		/// SmartSize and SmartSizeField share the same DispIds (1200, 1300) across all four
		/// parameter interfaces, so scripts can treat the common members alike.
		/// </summary>
		[DispId( 1200 )]
		Int32 SmartSize { get; set; }

		[DispId( 1300 )]
		string SmartSizeField { get; set; }

		[DispId( 1400 )]
		LabelAlignment Alignment { get; set; }

		[DispId( 1500 )]
		bool Allocator { get; set; }

		[DispId( 1600 )]
		bool Duplicates { get; set; }

		[DispId( 1700 )]
		string Field { get; set; }

		[DispId( 1800 )]
		System.Drawing.Font Font { get; set; }

		[DispId( 1900 )]
		System.Drawing.Color FontColor { get; set; }

		/// <summary>
		/// Height, Width and FontColorOle use int while neighbours use Int32; both are the same
		/// 32-bit type, so the COM signature is unaffected.
		/// </summary>
		[DispId( 2000 )]
		int FontColorOle { get; set; }

		[DispId( 2100 )]
		int Height { get; set; }

		[DispId( 2200 )]
		LabelPosition Position { get; set; }

		[DispId( 2300 )]
		double Rotate { get; set; }

		[DispId( 2400 )]
		string Value { get; set; }

		[DispId( 2500 )]
		bool Visible { get; set; }

		[DispId( 2600 )]
		int Width { get; set; }
	}

	/// <summary>
	/// COM-visible representation of the line parameters of a map layer.
	/// </summary>
	[Guid( "CFEC9506-4D95-4906-A0B5-3667BA0BB531" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface ILineParameters
	{
		/// <summary>
		/// This ordering matches IPointParameters and IPolygonParameters for ids 100 to 1300, which
		/// lets one client routine set the shared members on any of them.
		/// </summary>
		[DispId( 100 )]
		System.Drawing.Bitmap Bitmap { get; set; }

		[DispId( 200 )]
		System.Drawing.Color Color { get; set; }

		[DispId( 300 )]
		Int32 ColorOle { get; set; }

		/// <summary>
		/// In the line, point and polygon interfaces OutlineColorOle takes DispId 400, whereas in
		/// ILabelParameters 400 is OutlineBitmap; the same name does not mean the same id across
		/// these interfaces.
		/// </summary>
		[DispId( 400 )]
		Int32 OutlineColorOle { get; set; }

		[DispId( 500 )]
		System.Drawing.Bitmap OutlineBitmap { get; set; }

		[DispId( 600 )]
		System.Drawing.Color OutlineColor { get; set; }

		[DispId( 700 )]
		Pattern OutlinePattern { get; set; }

		[DispId( 800 )]
		LineStyle OutlineStyle { get; set; }

		[DispId( 900 )]
		Int32 OutlineWidth { get; set; }

		[DispId( 1000 )]
		Pattern Pattern { get; set; }

		[DispId( 1100 )]
		bool ShowLegend { get; set; }

		[DispId( 1200 )]
		Int32 SmartSize { get; set; }

		[DispId( 1300 )]
		string SmartSizeField { get; set; }

		/// <summary>
		/// OutlineStyleEx is a string beside the LineStyle enum, so a value the enum cannot express
		/// can still be passed through.
		/// </summary>
		[DispId( 1400 )]
		string OutlineStyleEx { get; set; }

		[DispId( 1500 )]
		LineStyle Style { get; set; }

		[DispId( 1600 )]
		int Width { get; set; }
	}


	/// <summary>
	/// Interface for all <see cref="MapLayer"/> classes to represent the currency/current state of the
	/// map-layers from the Viewer.
	/// </summary>
	/// <typeparam name="T">A type derived from <see cref="MapLayer"/>.</typeparam>
	public interface IMapLayersCurrencyManager<T> where T : MapLayer
	{
		/// <summary>
		/// Raised when the active layer is changed.
		/// </summary>
		event ActiveLayerChangedEventHandler<T> ActiveLayerChanged;

		/// <summary>
		/// The active layer.
		/// </summary>
		T ActiveLayer { get; }

		/// <summary>
		/// All the MapLayers currently attached to the Viewer.
		/// </summary>
		System.Collections.Generic.IEnumerable<T> MapLayers { get; }
	}

	/// <summary>
	/// COM-visible representation of the point parameters of a map layer.
	/// </summary>
	[Guid( "D57E16CF-5CED-407d-8555-24DFFC40B3B0" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface IPointParameters
	{
		/// <summary>
		/// Bitmap members carry System.Drawing.Bitmap across COM, which reaches the caller as a
		/// managed object reference rather than a native handle.
		/// </summary>
		[DispId( 100 )]
		System.Drawing.Bitmap Bitmap { get; set; }

		[DispId( 200 )]
		System.Drawing.Color Color { get; set; }

		[DispId( 300 )]
		Int32 ColorOle { get; set; }

		[DispId( 400 )]
		Int32 OutlineColorOle { get; set; }

		[DispId( 500 )]
		System.Drawing.Bitmap OutlineBitmap { get; set; }

		[DispId( 600 )]
		System.Drawing.Color OutlineColor { get; set; }

		[DispId( 700 )]
		Pattern OutlinePattern { get; set; }

		[DispId( 800 )]
		LineStyle OutlineStyle { get; set; }

		[DispId( 900 )]
		Int32 OutlineWidth { get; set; }

		[DispId( 1000 )]
		Pattern Pattern { get; set; }

		[DispId( 1100 )]
		bool ShowLegend { get; set; }

		[DispId( 1200 )]
		Int32 SmartSize { get; set; }

		[DispId( 1300 )]
		string SmartSizeField { get; set; }

		/// <summary>
		/// Size, Style and SymbolRotate occupy 1400 to 1600 here, the same ids that ILineParameters
		/// gives to OutlineStyleEx, Style and Width.
		/// </summary>
		[DispId( 1400 )]
		Int32 Size { get; set; }

		[DispId( 1500 )]
		PointStyle Style { get; set; }

		[DispId( 1600 )]
		double SymbolRotate { get; set; }
	}

	/// <summary>
	/// COM-visible representation of the polygon parameters of a map layer.
	/// </summary>
	[Guid( "91ED6427-E8F9-4788-A249-DE9651C2FE81" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface IPolygonParameters
	{
		/// <summary>
		/// Ids 1400 and 1500 on polygons hold OutlineStyleEx and OutlineSymbolGap; a client must
		/// not assume the meaning of an id from another interface.
		/// </summary>
		[DispId( 100 )]
		System.Drawing.Bitmap Bitmap { get; set; }

		[DispId( 200 )]
		System.Drawing.Color Color { get; set; }

		[DispId( 300 )]
		Int32 ColorOle { get; set; }

		[DispId( 400 )]
		Int32 OutlineColorOle { get; set; }

		[DispId( 500 )]
		System.Drawing.Bitmap OutlineBitmap { get; set; }

		[DispId( 600 )]
		System.Drawing.Color OutlineColor { get; set; }

		[DispId( 700 )]
		Pattern OutlinePattern { get; set; }

		[DispId( 800 )]
		LineStyle OutlineStyle { get; set; }

		[DispId( 900 )]
		Int32 OutlineWidth { get; set; }

		[DispId( 1000 )]
		Pattern Pattern { get; set; }

		[DispId( 1100 )]
		bool ShowLegend { get; set; }

		[DispId( 1200 )]
		Int32 SmartSize { get; set; }

		[DispId( 1300 )]
		string SmartSizeField { get; set; }

		/// <summary>
		/// Polygon outline symbols have their own gap and rotation, kept separate from the fill
		/// symbol members at 1700 to 1900.
		/// </summary>
		[DispId( 1400 )]
		string OutlineStyleEx { get; set; }

		[DispId( 1500 )]
		int OutlineSymbolGap { get; set; }

		[DispId( 1600 )]
		double OutlineSymbolRotate { get; set; }

		[DispId( 1700 )]
		int SymbolGap { get; set; }

		[DispId( 1800 )]
		double SymbolRotate { get; set; }

		[DispId( 1900 )]
		int SymbolSize { get; set; }
	}

	/// <summary>
	/// Interface for map-layers based on data in a SQl database.
	/// </summary>
	public interface ISqlMapLayer
	{
		/// <summary>
		/// The name of this layer in the database.
		/// </summary>
		string LayerName { get; }

		/// <summary>
		/// The database connection info.
		/// </summary>
		IDBConnectionProvider ConnectionInfo { get; }

		/// <summary>
		/// Gets the underlying database table's schema as XML.
		/// </summary>
		/// <returns>
		/// A string of XML. Or <see langword="null"/> if the schema value is <see langword="null"/>.
		/// </returns>
		string GetSchema();
	}


	/// <summary>
	/// COM-visible representation of the shape parameters of a vector map layer.
	/// </summary>
	[Guid( "967D70A9-B33C-4216-BB7A-8E048DAF3510" )]
	[ComVisible( true )]
	[InterfaceType( ComInterfaceType.InterfaceIsIDispatch )]
	public interface IVectorLayerParameters
	{
		/// <summary>
		/// Getter-only: callers change the returned parameter objects in place rather than
		/// replacing them, and the concrete classes rather than the interfaces are exposed.
		/// </summary>
		[DispId( 100 )]
		LabelParameters Labels { get; }

		/// <summary>
		/// Each geometry kind gets its own parameter object, so styling lines does not touch
		/// points, polygons or labels.
		/// </summary>
		[DispId( 200 )]
		LineParameters Line { get; }

		/// <summary>
		/// Like the other three, this is read through DispId only; adding members needs new ids
		/// beyond 400 to keep existing clients working.
		/// </summary>
		[DispId( 300 )]
		PointParameters Point { get; }

		[DispId( 400 )]
		PolygonParameters Polygon { get; }
	}

	#endregion

	#region Enumerations

	/// <summary>
	/// The file format for a file backed map layer.
	/// </summary>
	public enum FileLayerFormats
	{
		/// <summary>
		/// Unknown format.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Autocad/DWG (Raster).
		/// </summary>
		Autocad,

		/// <summary>
		/// Binary Terrian Grid (Raster) (.grd).
		/// </summary>
		Binary_Terrian_Grid,

		/// <summary>
		/// Windows Bitmap (.bmp)
		/// </summary>
		Bitmap,

		/// <summary>
		/// Compressed ARC Digitized Raster Graphics (Raster).
		/// </summary>
		CADRG,

		/// <summary>
		/// Census 2000 TIGER/Line data (Vector).
		/// </summary>
		Census_2000_TIGER_Line,

		/// <summary>
		/// Comma-Separated Values(vector only).
		/// </summary>
		CSV,

		/// <summary>
		/// Digital Elevation Model.
		/// </summary>
		Digital_Elevation_Model,

		/// <summary>
		/// Digital Line Graphs (Vector).
		/// </summary>
		Digital_Line_Graphs,
		
		/// <summary>
		/// Digital Terrain Elevation Data (Raster) (.dt0, .dt1, dt2).
		/// </summary>
		Digital_Terrain_Elevation_Data,

		/// <summary>
		/// ECW (Raster).
		/// </summary>
		Enhanced_Compressed_Wavelet = 10,

		/// <summary>
		/// ERDAS IMAGINE (.gis).
		/// </summary>
		ERDAS_IMAGINE,

		/// <summary>
		/// ESRI ArcInfo Ascii Grid (Raster)(.asc).
		/// </summary>
		ESRI_ArcInfo_Ascii_Grid,

		/// <summary>
		/// ESRI ArcInfo Binary Grid (Raster)(.bil).
		/// </summary>
		ESRI_ArcInfo_Binary_Grid,

		/// <summary>
		/// ESRI ArcInfo Export Format (Vector).
		/// </summary>
		ESRI_ArcInfo_Export_Format,

		/// <summary>
		/// ESRI Arcview Shapefile  (Vector) (.shp).
		/// </summary>
		ESRI_Arcview_Shapefile,

		/// <summary>
		/// Geographic Data Files (Raster) (.geo).
		/// </summary>
		Geographic_Data_Files,

		/// <summary>
		/// Geographic Markup Language (Vector).
		/// </summary>
		Geographic_Markup_Language,

		/// <summary>
		/// Graphiques Interchange Format (GIF) (Raster) (.gif).
		/// </summary>
		GIF,

		/// <summary>
		/// GE Keyhole Markup Language (Vector).
		/// </summary>
		Google_Earth_Keyhole_Markup_Language,

		/// <summary>
		/// GPS Exchange Format (vector) (.gpx).
		/// </summary>
		GPS_Exchange_Format,

		/// <summary>
		/// JPEG 2000 (Raster) (.jp2, .j2k).
		/// </summary>
		JPEG_2000,

		/// <summary>
		/// Joint Photographic Experts Group (JPEG) File Interchange Format (Raster) (.jpg, .jpeg).
		/// </summary>
		JPEG_File_Interchange_Format,

		/// <summary>
		/// Lizardtech MrSID (Raster) (.sid).
		/// </summary>
		Lizardtech_MrSID,

		/// <summary>
		/// MapInfo Interchange (Vector) (.mif/.itf).
		/// </summary>
		MapInfo_Interchange,

		/// <summary>
		/// MapInfo Native Format (Vector)(.tab, .dat, .map, .id).
		/// </summary>
		MapInfo_Native_Format,

		/// <summary>
		/// Microstation Native Format (Vector) (.dgn).
		/// </summary>
		Microstation_Native_Format,

		/// <summary>
		/// Portable Network Graphic (Raster) (.png).
		/// </summary>
		PNG,

		/// <summary>
		/// SDTS Raster Profile and Extensions (Raster) (.ddf).
		/// </summary>
		SDTS_Raster_Profile_and_Exten,

		/// <summary>
		/// SDTS Topological Vector Profile (Vector).
		/// </summary>
		SDTS_Topological_Vector_Profile,

		/// <summary>
		/// SPOT DIMAP (Raster) (.dim).
		/// </summary>
		SPOT_Binary_Inline_Format,

		/// <summary>
		/// Tagged Image File Format (Raster) (.tif, .tiff).
		/// </summary>
		TIFF,

		/// <summary>
		/// Vector Product Format (Vector).
		/// </summary>
		Vector_Product_Format
	}

	/// <summary>
	/// The various modes <see cref="MapSelection"/> might be performed with.
	/// </summary>
	public enum MapSelectionMode
	{
		/// <summary>
		/// Discards previous selection and adds only the found results of this select operation.
		/// </summary>
		Replace = 0,

		/// <summary>
		/// Appends the new select-results to the existing selection.
		/// </summary>
		Append = 1,

		/// <summary>
		/// Performs a reverse-select operation using the previous selection.
		/// </summary>
		Remove = 2
	}

	/// <summary>
	/// The type of a map-layer.  Either it is vector data (.shp), or it is a raster image.
	/// </summary>
	[Guid( "8F123ED5-A5A2-4913-B1DC-2E630F6E698F" )]
	[ComVisible( true )]
	public enum LayerType
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Vector type.
		/// </summary>
		Vector,

		/// <summary>
		/// A raster image.
		/// </summary>
		Raster
	}

	/// <summary>
	/// COM-visible representation of the label alignment.
	/// </summary>
	[Guid( "228C4B78-61A8-4f2b-B654-B17E1056F5BB" )]
	[ComVisible( true )]
	public enum LabelAlignment
	{
		/// <summary>
		/// Single Line.
		/// </summary>
		[System.ComponentModel.Description( "Single Line" )]
		Single = 0,

		/// <summary>
		/// Left Justify (multi-line).
		/// </summary>
		[System.ComponentModel.Description( "Left Justify (multi-line)" )]
		Left = 1,

		/// <summary>
		/// Center (multi-line).
		/// </summary>
		[System.ComponentModel.Description( "Center (multi-line)" )]
		Center = 2,

		/// <summary>
		/// Right Justify (multi-line).
		/// </summary>
		[System.ComponentModel.Description( "Right Justify (multi-line)" )]
		Right = 3,

		/// <summary>
		/// Follow Line.
		/// </summary>
		[System.ComponentModel.Description( "Follow Line" )]
		Follow = 4
	}

	/// <summary>
	/// COM-visible representation of the label position.
	/// </summary>
	[Guid( "45F69BDC-F8D4-40df-8D17-ED3F7D15AF01" )]
	[ComVisible( true )]
	public enum LabelPosition
	{
		/// <summary>
		/// Top Left.
		/// </summary>
		[System.ComponentModel.Description( "Top Left" )]
		TopLeft = 1,

		/// <summary>
		/// Top Center.
		/// </summary>
		[System.ComponentModel.Description( "Top Center" )]
		TopCenter = 2,

		/// <summary>
		/// Top Right.
		/// </summary>
		[System.ComponentModel.Description( "Top Right" )]
		TopRight = 4,

		/// <summary>
		/// Middle Left.
		/// </summary>
		[System.ComponentModel.Description( "Middle Left" )]
		MiddleLeft = 8,

		/// <summary>
		/// Middle Center.
		/// </summary>
		[System.ComponentModel.Description( "Middle Center" )]
		MiddleCenter = 16,

		/// <summary>
		/// Middle Right.
		/// </summary>
		[System.ComponentModel.Description( "Middle Right" )]
		MiddleRight = 32,

		/// <summary>
		/// Bottom Left.
		/// </summary>
		[System.ComponentModel.Description( "Bottom Left" )]
		BottomLeft = 64,

		/// <summary>
		/// Bottom Center.
		/// </summary>
		[System.ComponentModel.Description( "Bottom Center" )]
		BottomCenter = 128,

		/// <summary>
		/// Bottom Right.
		/// </summary>
		[System.ComponentModel.Description( "Bottom Right" )]
		BottomRight = 256
	}

	/// <summary>
	/// COM-visible representation of the line style.
	/// </summary>
	[Guid( "D342D4C8-2B13-458e-AAE6-BC1DBCE014BF" )]
	[ComVisible( true )]
	public enum LineStyle
	{
		/// <summary>
		/// Clear.
		/// </summary>
		[System.ComponentModel.Description( "Clear" )]
		Clear = 5,

		/// <summary>
		/// Dash.
		/// </summary>
		[System.ComponentModel.Description( "Dash" )]
		Dash = 1,

		/// <summary>
		/// Dash Dot.
		/// </summary>
		[System.ComponentModel.Description( "Dash Dot" )]
		DashDot = 3,

		/// <summary>
		/// Dash Dot Dot.
		/// </summary>
		[System.ComponentModel.Description( "Dash Dot Dot" )]
		DashDotDot = 4,

		/// <summary>
		/// Dot.
		/// </summary>
		[System.ComponentModel.Description( "Dot" )]
		Dot = 2,

		/// <summary>
		/// Inside Frame.
		/// </summary>
		[System.ComponentModel.Description( "Inside Frame" )]
		InsideFrame = 6,

		/// <summary>
		/// Solid.
		/// </summary>
		[System.ComponentModel.Description( "Solid" )]
		Solid = 0,

		// The pavement-marking names of the same pen styles.
		SolidOut = Solid,
		SolidIn = InsideFrame,
		Stipple7 = Dash,
		Stipple11 = Dot,
		None = Clear
	}

	#endregion
}

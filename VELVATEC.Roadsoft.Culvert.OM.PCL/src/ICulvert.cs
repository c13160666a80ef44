/*
 * Defines the property set a culvert object exposes: build date, descriptive text, elevations,
 * entrance and exit structures, material, shape, physical dimensions, regulatory flags, and the
 * linked waterway and scheduled maintenance. It extends INotifyPropertyChanged, so implementers
 * raise PropertyChanged when these values change. Most dimensions appear as three properties: a
 * decimal value, a same-named string property and a Unit property.
 */
using System;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Interface that specifies what is considered the default template for Culverts
    /// </summary>
    public interface ICulvert : INotifyPropertyChanged
    {
        DateTime DateBuilt { get; set; }
        decimal DepthOfCover { get; set; }
        string DepthOfCoverString { get; set; }
        Unit DepthOfCoverUnit { get; set; }
        string Description { get; set; }
        decimal DownstreamInvertElevation { get; set; }
        decimal DownstreamRoadSurfaceElevation { get; set; }
        /// <summary>
        /// A single ElevationUnit covers all four invert and road-surface elevation values, none of
        /// which has a unit property of its own.
        /// </summary>
        Unit ElevationUnit { get; set; }
        EndStructureLookupValue EntranceStructure { get; set; }
        EndStructureLookupValue ExitStructure { get; set; }
        decimal Height { get; set; }
        /// <summary>
        /// HeightString is get-only, unlike the other string companions, so through this interface
        /// a height can only be set via Height.
        /// </summary>
        string HeightString { get; }
        Unit HeightUnit { get; set; }
        bool IsInlandLakesAct { get; set; }
        bool IsWetlandProtectionAct { get; set; }
        decimal Length { get; set; }
        string LengthString { get; set; }
        Unit LengthUnit { get; set; }
        MaterialType MaterialType { get; set; }
        MaterialSubtypeLookupValue MaterialSubtype { get; set; }
        string Memo { get; set; }
        short NumberOfCulverts { get; set; }
        string NumberOfCulvertsString { get; set; }
        decimal Rise { get; set; }
        string RiseString { get; set; }
        Unit RiseUnit { get; set; }
        ScheduledMaintenance scheduledMaintenance { get; set; }
        ShapeType ShapeType { get; set; }
        short SkewAngle { get; set; }
        string SkewAngleString { get; set; }
        decimal Span { get; set; }
        string SpanString { get; set; }
        Unit SpanUnit { get; set; }
        decimal UpstreamInvertElevation { get; set; }
        decimal UpstreamRoadSurfaceElevation { get; set; }
        string UserCulvertNo { get; set; }
        decimal WallThickness { get; set; }
        Unit WallThicknessUnit { get; set; }
        string WallThicknessNote { get; set; }
        WaterwayLookupValue Waterway { get; set; }
        decimal Width { get; set; }
        string WidthString { get; set; }
        Unit WidthUnit { get; set; }
    }
}

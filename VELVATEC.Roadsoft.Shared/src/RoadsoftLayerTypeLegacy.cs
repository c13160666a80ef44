using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using VELVATEC.Roadsoft.Shared.Annotations;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Identifies specific Roadsoft MAP layer objects.
    /// </summary>
    [Obsolete]
    [ComVisible(true)]
    [Guid("898BB3FD-3361-44eb-A638-06075211515A")]
    [SuppressMessage("ReSharper", "EnumUnderlyingTypeIsInt")]
    public enum RoadsoftLayerTypeLegacy
    {
        /// <summary>
        /// Unknown Layer
        /// </summary>
        [Description("Unknown Layer")]
        Unknown = 0,
        /// <summary>
        /// Bridge Layer
        /// </summary>
        [Description("Bridge Layer")]
        [TatukLayerName("TTK_Bridge")]
        [Module(RoadsoftModuleTypeLegacy.Bridge)]
        [ImportableLayer(Importable.Shapefile | Importable.Data)]
        [ConditionalVisibility(true)]
        Bridge = 1,
        /// <summary>
        /// City Layer
        /// </summary>
        [Description("City Layer")]
        [TatukLayerName("TTK_City")]
        [Jurisdictional]
        City = 2,
        /// <summary>
        /// County Layer
        /// </summary>
        [Description("County Layer")]
        [TatukLayerName("TTK_County")]
        [Jurisdictional]
        County = 3,
        /// <summary>
        /// Crash Layer
        /// </summary>
        [Description("Crash Layer")]
        [TatukLayerName("TTK_Crash")]
        [Module(RoadsoftModuleTypeLegacy.Crash)]
        [ImportableLayer(Importable.Data)]
        [ConditionalVisibility(true)]
        Crash = 4,
        /// <summary>
        /// Culvert Layer
        /// </summary>
        [Description("Culvert Layer")]
        [TatukLayerName("TTK_Culvert")]
        [Module(RoadsoftModuleTypeLegacy.Culvert)]
        [ConditionalVisibility(true)]
        Culvert = 5,
        /// <summary>
        /// Driveway Layer
        /// </summary>
        [Description("Driveway Layer")]
        [TatukLayerName("TTK_Driveway")]
        [Module(RoadsoftModuleTypeLegacy.Driveway)]
        [ConditionalVisibility(true)]
        Driveway = 6,
        /// <summary>
        /// Guardrail Layer
        /// </summary>
        [Description("Guardrail Layer")]
        [TatukLayerName("TTK_Grail")]
        [Module(RoadsoftModuleTypeLegacy.Guardrail)]
        [LegacyName("Grail")]
        [ConditionalVisibility(true)]
        Guardrail = 7,
        /// <summary>
        /// Hydrography Layer
        /// </summary>
        [Description("Hydrography Layer")]
        [TatukLayerName("TTK_FW_Hydro")]
        [BasemapLayer]
        [LegacyName("FW_Hydro")]
        [ImportableLayer(Importable.Shapefile)]
        Hydrography = 8,
        /// <summary>
        /// Hydrography Polygon Layer
        /// </summary>
        [Description("Hydrography Polygon Layer")]
        [TatukLayerName("TTK_FW_HydroPoly")]
        [BasemapLayer]
        [LegacyName("FW_HydroPoly")]
        [ImportableLayer(Importable.Shapefile)]
        HydrographyPolygon = 9,
        /// <summary>
        /// Intersection Layer
        /// </summary>
        [Description("Intersection Layer")]
        [TatukLayerName("TTK_Intersection")]
        [Module(RoadsoftModuleTypeLegacy.Intersection)]
        [ImportableLayer(Importable.Shapefile)]
        [ConditionalVisibility(true)]
        Intersection = 10,
        /// <summary>
        /// Linear Pavement Marking Layer
        /// </summary>
        [Description("Linear Pavement Marking Layer")]
        [TatukLayerName("TTK_PMarkL")]
        [Module(RoadsoftModuleTypeLegacy.LinearPavementMarking)]
        [LegacyName("PMarkL")]
        [ConditionalVisibility(true)]
        LinearPavementMarking = 11,
        /// <summary>
        /// Miscellaneous Layer
        /// </summary>
        [Description("Miscellaneous Layer")]
        [TatukLayerName("TTK_FW_Misc")]
        [BasemapLayer]
        [LegacyName("FW_Misc")]
        [ImportableLayer(Importable.Shapefile)]
        Miscellaneous = 12,
        /// <summary>
        /// Non-Framework Roads
        /// </summary>
        [Description("Non-Framework Roads")]
        [TatukLayerName("TTK_FW_Road")]
        [BasemapLayer]
        [LegacyName("FW_Road")]
        [ImportableLayer(Importable.Shapefile)]
        NonFrameworkRoads = 13,
        /// <summary>
        /// Point Pavement Marking Layer
        /// </summary>
        [Description("Point Pavement Marking Layer")]
        [TatukLayerName("TTK_PMarkP")]
        [Module(RoadsoftModuleTypeLegacy.PointPavementMarking)]
        [LegacyName("PMarkP")]
        [ConditionalVisibility(true)]
        PointPavementMarking = 14,
        /// <summary>
        /// Railroad Layer
        /// </summary>
        [Description("Railroad Layer")]
        [TatukLayerName("TTK_FW_Rail")]
        [BasemapLayer]
        [LegacyName("FW_Rail")]
        [ImportableLayer(Importable.Shapefile)]
        Railroad = 15,
        /// <summary>
        /// River Layer
        /// </summary>
        [Description("River Layer")]
        [TatukLayerName("TTK_FW_River")]
        [BasemapLayer]
        [LegacyName("FW_River")]
        [ImportableLayer(Importable.Shapefile)]
        River = 16,
        /// <summary>
        /// Road Layer
        /// </summary>
        [Description("Road Layer")]
        [TatukLayerName("TTK_RptSeg")]
        [Module(RoadsoftModuleTypeLegacy.Road)]
        [LegacyName("RptSeg")]
        [ConditionalVisibility(true)]
        Road = 17,
        /// <summary>
        /// School District Layer
        /// </summary>
        [Description("School District Layer")]
        [TatukLayerName("TTK_FW_School")]
        [BasemapLayer]
        [LegacyName("FW_School")]
        [ImportableLayer(Importable.Shapefile)]
        SchoolDistrict = 18,
        /// <summary>
        /// Sidewalk
        /// </summary>
        [Description("Sidewalk")]
        [TatukLayerName("TTK_Sidewalk")]
        [Module(RoadsoftModuleTypeLegacy.Sidewalk)]
        [ConditionalVisibility(true)]
        Sidewalk = 19,

        /// <summary>
        /// Sign
        /// </summary>
        [Description("Sign")]
        [TatukLayerName("TTK_Sign")]
        [Module(RoadsoftModuleTypeLegacy.Sign)]
        [ConditionalVisibility(true)]
        Sign = 20,
        /// <summary>
        /// Township
        /// </summary>
        [Description("Township")]
        [TatukLayerName("TTK_Township")]
        [Jurisdictional]
        Township = 21,
        /// <summary>
        /// Traffic Signal Layer
        /// </summary>
        [Description("Traffic Signal Layer")]
        [TatukLayerName("TTK_TrafficSignal")]
        [Module(RoadsoftModuleTypeLegacy.TrafficSignal)]
        [LegacyName("ElecDevice")]
        [ConditionalVisibility(true)]
        TrafficSignal = 22,
        /// <summary>
        /// Framework Segment Layer
        /// </summary>
        [Description("Framework Segment Layer")]
        [TatukLayerName("TTK_FWSeg")]
        [BasemapLayer]
        [LegacyName("FWSeg")]
        FrameworkSegment = 23,
        /// <summary>
        /// Inventory Segment
        /// </summary>
        [Description("Inventory Segment")]
        [TatukLayerName("TTK_InvSeg")]
        [Module(RoadsoftModuleTypeLegacy.Road)]
        [LegacyName("InvSeg")]
        InventorySegment = 24,
        /// <summary>
        /// Surface Segment
        /// </summary>
        [Description("Surface Segment")]
        [TatukLayerName("TTK_SurfSeg")]
        [Module(RoadsoftModuleTypeLegacy.Road)]
        [LegacyName("SurfSeg")]
        SurfaceSegment = 25,
        /// <summary>
        /// Rating Segment
        /// </summary>
        [Description("Rating Segment")]
        [TatukLayerName("TTK_RtgSeg")]
        [Module(RoadsoftModuleTypeLegacy.Road)]
        [LegacyName("RtgSeg")]
        RatingSegment = 26,
        /// <summary>
        /// Traffic Count
        /// </summary>
        [Description("Traffic Count")]
        [TatukLayerName("TTK_TrafficCount")]
        [Module(RoadsoftModuleTypeLegacy.TrafficCount)]
        [ConditionalVisibility(true)]
        TrafficCount = 27,
        /// <summary>
        /// Utility
        /// </summary>
        [Description("Utility")]
        [TatukLayerName("TTK_Utility")]
        [Module(RoadsoftModuleTypeLegacy.Utility)]
        Utility = 28,
        /// <summary>
        /// Generic
        /// </summary>
        [Description("Generic")]
        [Module(RoadsoftModuleTypeLegacy.Generic)]
        Generic = 29,
        /// <summary>
        /// Photolog
        /// </summary>
        [Description("Photolog")]
        [Module(RoadsoftModuleTypeLegacy.Photolog)]
        Photolog = 30,
        /// <summary>
        /// URCI Sample
        /// </summary>
        [Description("URCI Sample")]
        [TatukLayerName("TTK_URCI")]
        [Module(RoadsoftModuleTypeLegacy.URCISample)]
        [ConditionalVisibility(true)]
        URCISample = 31,
        /// <summary>
        /// Planning Region
        /// </summary>
        [Description("Planning Region")]
        [TatukLayerName("TTK_PlanningRegion")]
        [Jurisdictional]
        PlanningRegion = 32,
        /// <summary>
        /// JALLETEC Region
        /// </summary>
        [Jurisdictional]
        [TatukLayerName("TTK_JALLETECRegion")]
        [Description("JALLETEC Region")]
        JALLETECRegion = 33,
        /// <summary>
        /// Prosperity Region
        /// </summary>
        [Description("Prosperity Region")]
        [TatukLayerName("TTK_ProsperityRegion")]
        [Jurisdictional]
        ProsperityRegion = 34,
        /// <summary>
        /// MPO
        /// </summary>
        [Description("MPO")]
        [TatukLayerName("TTK_MPO")]
        [Jurisdictional]
        MPO = 35,
        /// <summary>
        /// TSC
        /// </summary>
        [Description("TSC")]
        [TatukLayerName("TTK_TSC")]
        [Jurisdictional]
        TSC = 36,
        /// <summary>
        /// JALLETEC Curve
        /// </summary>
        [Description("JALLETEC Curve")]
        [TatukLayerName("TTK_JALLETECCurve")]
        [ImportableLayer(Importable.Data)]
        [BasemapLayer]
        JALLETECCurve = 37,
        /// <summary>
        /// Stormwater Layer
        /// </summary>
        [Description("Stormwater Layer")]
        [TatukLayerName("TTK_StormwaterSegment")]
        [Module(RoadsoftModuleTypeLegacy.Stormwater)]
        [ConditionalVisibility(true)]
        Stormwater = 38,
        /// <summary>
        /// External User Layer
        /// </summary>
        [Description("External User Layer")]
        External = 99,
        /// <summary>
        /// Custom Point Layer
        /// </summary>
        [Description("Custom Point Layer")]
        CustomPoint = 1000,
        /// <summary>
        /// Custom Line Layer
        /// </summary>
        [Description("Custom Line Layer")]
        CustomLine = 2000,
    }
}

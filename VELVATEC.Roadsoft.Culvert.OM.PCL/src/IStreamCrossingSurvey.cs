/*
 * Describes the full field record of a stream crossing survey at a culvert: site and observer
 * details, road and approach conditions, inlet and outlet measurements, riffle measurements,
 * erosion, scour, ponding, perching, plugging and crushing, passability and priority. The
 * interface extends INotifyPropertyChanged, so implementers raise PropertyChanged as fields are
 * edited. Most numeric measures come as a decimal or short paired with a same-named string
 * property. Child erosion and span items are held as ObservableCollections, and the Culvert
 * property links the survey back to its culvert object.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IStreamCrossingSurvey : INotifyPropertyChanged {
        string AdjacentLandowner { get; set; }
        /// <summary>
        /// Each approach, left and right, has a decimal length, its string companion and a
        /// SlopeApproach value; the upstream and downstream embankment slopes use the separate
        /// SlopeEmbankment type.
        /// </summary>
        decimal ApproachLengthLeft { get; set; }
        string ApproachLengthLeftString { get; set; }
        decimal ApproachLengthRight { get; set; }
        string ApproachLengthRightString { get; set; }
        SlopeApproach ApproachSlopeLeft { get; set; }
        SlopeApproach ApproachSlopeRight { get; set; }
        string BackwaterComments { get; set; }
        /// <summary>
        /// CalculatedPassability has no string companion, unlike DefinedPassability.
        /// </summary>
        decimal CalculatedPassability { get; set; }
        short CrossingType { get; set; }
        /// <summary>
        /// Crushed and plugged conditions each pair a LocationPluggedCrushed value, whose default
        /// is Undefined, with a short percentage and its string companion.
        /// </summary>
        LocationPluggedCrushed CrushedLocation { get; set; }
        short CrushedPercent { get; set; }
        string CrushedPercentString { get; set; }
        decimal DefinedPassability { get; set; }
        string DefinedPassabilityString { get; set; }
        ErosionExtent ErosionExtent { get; set; }
        /// <summary>
        /// ErosionList is settable, so the whole collection can be replaced; a handler attached to
        /// the previous collection's CollectionChanged event does not follow the new one.
        /// </summary>
        ObservableCollection<StreamCrossingErosion> ErosionList { get; set; }
        string ErosionNotes { get; set; }
        decimal FillDepthUpStream { get; set; }
        string FillDepthUpStreamString { get; set; }
        decimal FillDepthDownStream { get; set; }
        string FillDepthDownStreamString { get; set; }
        string FutureComments { get; set; }
        bool FutureVisit { get; set; }
        CulvertCondition GeneralCondition { get; set; }
        string HeadChangeComments { get; set; }
        bool IsBackwatered { get; set; }
        bool IsErosionCorrectable { get; set; }
        bool IsErosionPresent { get; set; }
        bool IsHeadChanged { get; set; }
        bool IsOvertopping { get; set; }
        bool IsPerched { get; set; }
        bool IsPrioritySite { get; set; }
        bool IsRustedThrough { get; set; }
        bool IsScourPoolPresent { get; set; }
        bool IsSubstrateEntireLength { get; set; }
        bool IsUpstreamPondPresent { get; set; }
        string LocationComments { get; set; }
        LowPoint LocationOfLowPoint { get; set; }
        bool SubstrateStructureMatchStream { get; set; }
        bool NonNativeInvasiveSpecies { get; set; }
        string Observers { get; set; }
        OutletTypeLookupValue OutletType { get; set; }
        string OvertoppingComments { get; set; }
        string PassabilityComments { get; set; }
        decimal PerchHeight { get; set; }
        string PerchHeightString { get; set; }
        LocationPluggedCrushed PluggedLocation { get; set; }
        short PluggedPercent { get; set; }
        string PluggedPercentString { get; set; }
        string PriorityComments { get; set; }
        PriorityReason PriorityReason { get; set; }
        decimal RiffleBankFullWidth { get; set; }
        string RiffleBankFullWidthString { get; set; }
        MeasureWith RiffleMeasuredWith { get; set; }
        Substrate RiffleSubstrate { get; set; }
        decimal RiffleWaterDepth { get; set; }
        string RiffleWaterDepthString { get; set; }
        decimal RiffleWaterVelocity { get; set; }
        string RiffleWaterVelocityString { get; set; }
        decimal RiffleWettedWidth { get; set; }
        string RiffleWettedWidthString { get; set; }
        /// <summary>
        /// RoadCondition uses GoodFairPoorRating from the VELVATEC.Roadsoft.Shared namespace,
        /// written fully qualified because that namespace is not imported here.
        /// </summary>
        VELVATEC.Roadsoft.Shared.GoodFairPoorRating RoadCondition { get; set; }
        RoadSurface RoadSurface { get; set; }
        decimal RoadWidth { get; set; }
        string RoadWidthString { get; set; }
        RunOffPath RunOffPath { get; set; }
        decimal ScourPoolDepth { get; set; }
        string ScourPoolDepthString { get; set; }
        decimal ScourPoolLength { get; set; }
        string ScourPoolLengthString { get; set; }
        decimal ScourPoolWidth { get; set; }
        string ScourPoolWidthString { get; set; }
        string SiteID { get; set; }
        SlopeEmbankment SlopeUpStream { get; set; }
        SlopeEmbankment SlopeDownStream { get; set; }
        ObservableCollection<StreamCrossingSpan> SpanList { get; set; }
        string SpeciesObserved { get; set; }
        StreamFlow StreamFlow { get; set; }
        decimal StructureEmbeddedDepthInlet { get; set; }
        string StructureEmbeddedDepthInletString { get; set; }
        decimal StructureEmbeddedDepthOutlet { get; set; }
        string StructureEmbeddedDepthOutletString { get; set; }
        Interior StructureInterior { get; set; }
        decimal StructureWaterDepthInlet { get; set; }
        string StructureWaterDepthInletString { get; set; }
        decimal StructureWaterDepthOutlet { get; set; }
        string StructureWaterDepthOutletString { get; set; }
        /// <summary>
        /// Structure water velocity has inlet and outlet values plus a separately measured value,
        /// and only the measured value has its own MeasureWith setting.
        /// </summary>
        decimal StructureWaterVelocityInlet { get; set; }
        string StructureWaterVelocityInletString { get; set; }
        decimal StructureWaterVelocityMeasured { get; set; }
        string StructureWaterVelocityMeasuredString { get; set; }
        MeasureWith StructureWaterVelocityMeasuredWith { get; set; }
        decimal StructureWaterVelocityOutlet { get; set; }
        string StructureWaterVelocityOutletString { get; set; }
        Substrate SubstrateInStructure { get; set; }
        /// <summary>
        /// SurveyDate is a non-nullable DateTime paired with SurveyDateString, so an unset date is
        /// DateTime's default value rather than null.
        /// </summary>
        DateTime SurveyDate { get; set; }
        string SurveyDateString { get; set; }
        decimal UpstreamPondLength { get; set; }
        string UpstreamPondLengthString { get; set; }
        decimal UpstreamPondWidth { get; set; }
        string UpstreamPondWidthString { get; set; }
        Vegetation VegetationDitchLeft { get; set; }
        Vegetation VegetationDitchRight { get; set; }
        /// <summary>
        /// Culvert is typed to the concrete Culvert class rather than to ICulvert.
        /// </summary>
        Culvert Culvert { get; set; }
    }
}

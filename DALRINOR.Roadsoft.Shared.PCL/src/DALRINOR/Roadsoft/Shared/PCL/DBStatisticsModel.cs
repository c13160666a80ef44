using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Counts of the data in a field database, what was added or changed since the last export,
    /// and where the database is. It travels as metadata with each uploaded export, so it is a
    /// data contract. DateString is when the figures were taken.
    /// </summary>
    [DataContract]
    public class DBStatisticsModel
    {
        /// <summary>
        /// Set at construction in round-trip "o" format, local time with its offset.
        /// DataContractSerializer runs no constructor, so a read copy keeps the date from the data,
        /// or null when the data lacks it.
        /// </summary>
        [DataMember]
        public string DateString { get; private set; } = DateTime.Now.ToString("o");

        /// <summary>
        /// Member names are the contract names; a renamed member reads as its default from data
        /// written under the old name.
        /// </summary>
        [DataMember]
        public string DBPath { get; set; }

        /// <summary>
        /// Not a data member, so it is not sent; it is derived from DBPath on each read, e.g.
        /// "field01.sqlite" gives "field01", and an empty or null path gives "".
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(DBPath) ? string.Empty : Path.GetFileNameWithoutExtension(DBPath);

        [DataMember]
        public int CulvertMaintenanceAdded { get; set; }

        [DataMember]
        public int CulvertCount { get; set; }

        [DataMember]
        public int CulvertInspectionsAdded { get; set; }

        [DataMember]
        public int CulvertWorkOrdersUpdated { get; set; }

        [DataMember]
        public int CulvertWorkOrdersAdded { get; set; }

        [DataMember]
        public int CulvertsAdded { get; set; }

        [DataMember]
        public int DrivewayCount { get; set; }

        [DataMember]
        public int DrivewaysAdded { get; set; }

        /// <summary>
        /// The dictionaries have no initializer and stay null until set, also after reading data
        /// that lacks them.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> EMInspectionsAdded { get; set; }

        [DataMember]
        public Dictionary<string, int> EMItemCount { get; set; }

        [DataMember]
        public Dictionary<string, int> EMItemsAdded { get; set; }

        [DataMember]
        public int GuardrailCount { get; set; }

        [DataMember]
        public int GuardrailsAdded { get; set; }

        [DataMember]
        public bool IsCulvertDataPresent { get; set; }

        [DataMember]
        public bool IsDrivewayDataPresent { get; set; }

        [DataMember]
        public Dictionary<string, bool> IsEMDataPresent { get; set; }

        [DataMember]
        public bool IsGuardrailDataPresent { get; set; }

        [DataMember]
        public bool IsLinearPavementMarkDataPresent { get; set; }

        [DataMember]
        public bool IsPointPavementMarkDataPresent { get; set; }

        [DataMember]
        public bool IsRoadDataPresent { get; set; }

        [DataMember]
        public bool IsSidewalkDataPresent { get; set; }

        [DataMember]
        public bool IsSignDataPresent { get; set; }

        [DataMember]
        public bool IsURCIDataPresent { get; set; }

        [DataMember]
        public int LinearMarkInspectionsAdded { get; set; }

        [DataMember]
        public int LinearMarksAdded { get; set; }

        [DataMember]
        public int LinearSegmentsCollectedOn { get; set; }

        [DataMember]
        public int PointMarkCount { get; set; }

        [DataMember]
        public int PointMarksAdded { get; set; }

        [DataMember]
        public int RetroMeasurementAdded { get; set; }

        [DataMember]
        public int RetroVisualAdded { get; set; }

        [DataMember]
        public int SidewalkCount { get; set; }

        [DataMember]
        public int SidewalkInspectionsAdded { get; set; }

        [DataMember]
        public int SidewalkWorkOrdersAdded { get; set; }

        [DataMember]
        public int SidewalkWorkOrdersUpdated { get; set; }

        [DataMember]
        public int SidewalksAdded { get; set; }

        [DataMember]
        public int SignCount { get; set; }

        [DataMember]
        public int SignInspectionsAdded { get; set; }

        [DataMember]
        public int SignMaintenanceAdded { get; set; }

        [DataMember]
        public int SignWorkOrdersAdded { get; set; }

        [DataMember]
        public int SignWorkOrdersUpdated { get; set; }

        [DataMember]
        public int SignsAdded { get; set; }

        [DataMember]
        public int SupportCount { get; set; }

        [DataMember]
        public int SupportsAdded { get; set; }

        [DataMember]
        public string ToRate { get; set; }

        [DataMember]
        public int URCICount { get; set; }

        [DataMember]
        public int URCIsAdded { get; set; }

        [DataMember]
        public string Unrated { get; set; }

        [DataMember]
        public string ExposedFWInfo { get; set; }
    }
}

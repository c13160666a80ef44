using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Identifies specific Roadsoft modules.
    /// </summary>
    [Obsolete]
    [TypeConverter(typeof (EnumDescriptionTypeConverter<RoadsoftModuleTypeLegacy>))]
    [ComVisible(true)]
    [Guid("D6C775B1-C1EC-4d9f-91FD-C4AEF4CF0616")]
    public enum RoadsoftModuleTypeLegacy : short
    {
        /// <summary>
        /// Unspecified / invalid Modules value.
        /// </summary>
        [Description("Unspecified / invalid Modules value.")]
        Unspecified = -1,
        /// <summary>
        /// No Specific Module
        /// </summary>
        [Description("No Specific Module")]
        None = 0,
        /// <summary>
        /// Bridge Module
        /// </summary>
        [Description("Bridge Module")]
        [Layer(RoadsoftLayerTypeLegacy.Bridge)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Bridge = 1,
        /// <summary>
        /// Crash Module
        /// </summary>
        [Description("Crash Module")]
        [Layer(RoadsoftLayerTypeLegacy.Crash)]
        [ModuleDefaultPermissions(ModulePermissions.None)]
        Crash = 2,
        /// <summary>
        /// Culvert Module
        /// </summary>
        [Description("Culvert Module")]
        [Layer(RoadsoftLayerTypeLegacy.Culvert)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Culvert = 3,
        /// <summary>
        /// Driveway Module
        /// </summary>
        [Description("Driveway Module")]
        [Layer(RoadsoftLayerTypeLegacy.Driveway)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Driveway = 4,
        /// <summary>
        /// Guardrail Module
        /// </summary>
        [Description("Guardrail Module")]
        [Layer(RoadsoftLayerTypeLegacy.Guardrail)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("Grail")]
        Guardrail = 5,
        /// <summary>
        /// Intersection Module
        /// </summary>
        [Description("Intersection Module")]
        [Layer(RoadsoftLayerTypeLegacy.Intersection)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Intersection = 6,
        /// <summary>
        /// Linear Pavement Marking Module
        /// </summary>
        [Description("Linear Pavement Marking Module")]
        [Layer(RoadsoftLayerTypeLegacy.LinearPavementMarking)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("PMarkL")]
        LinearPavementMarking = 7,
        /// <summary>
        /// Point Pavement Marking Module
        /// </summary>
        [Description("Point Pavement Marking Module")]
        [Layer(RoadsoftLayerTypeLegacy.PointPavementMarking)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("PMarkP")]
        PointPavementMarking = 8,
        /// <summary>
        /// Road Module
        /// </summary>
        [Description("Road Module")]
        [Layer(RoadsoftLayerTypeLegacy.Road)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("RptSeg")]
        Road = 9,
        /// <summary>
        /// Sidewalk Module
        /// </summary>
        [Description("Sidewalk Module")]
        [Layer(RoadsoftLayerTypeLegacy.Sidewalk)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Sidewalk = 10,
        /// <summary>
        /// Sign Module
        /// </summary>
        [Description("Sign Module")]
        [Layer(RoadsoftLayerTypeLegacy.Sign)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Sign = 11,
        /// <summary>
        /// Traffic Signal Module
        /// </summary>
        [Description("Traffic Signal Module")]
        [Layer(RoadsoftLayerTypeLegacy.TrafficSignal)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("ElecDevice")]
        TrafficSignal = 12,
        /// <summary>
        /// Map Markup/Edit Module
        /// </summary>
        [Description("Map Markup/Edit Module")]
        [ModuleDefaultPermissions(ModulePermissions.None)]
        MapMarkup = 13,
        /// <summary>
        /// Traffic Count Module
        /// </summary>
        [Description("Traffic Count Module")]
        [Layer(RoadsoftLayerTypeLegacy.TrafficCount)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        TrafficCount = 14,
        /// <summary>
        /// Project Module
        /// </summary>
        [Description("Project Module")]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [LegacyName("Project")]
        Project = 15,
        /// <summary>
        /// Interchange Module
        /// </summary>
        [Description("Interchange Module")]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Interchange = 16,
        /// <summary>
        /// Utility Module
        /// </summary>
        [Description("Utility Module")]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Utility = 17,
        /// <summary>
        /// Generic Master Module
        /// </summary>
        [Description("Generic Master Module")]
        [ModuleDefaultPermissions(ModulePermissions.Read)]
        GenericMaster = 18,
        /// <summary>
        /// Generic Module
        /// </summary>
        [Description("Generic Module")]
        [Layer(RoadsoftLayerTypeLegacy.Generic)]
        [ModuleDefaultPermissions(ModulePermissions.Read)]
        Generic = 19,
        /// <summary>
        /// Photolog Master Module
        /// </summary>
        [Description("Photolog Master Module")]
        [ModuleDefaultPermissions(ModulePermissions.Read)]
        PhotologMaster = 20,
        /// <summary>
        /// Photolog Module
        /// </summary>
        [Description("Photolog Module")]
        [Layer(RoadsoftLayerTypeLegacy.Photolog)]
        [ModuleDefaultPermissions(ModulePermissions.Read)]
        Photolog = 21,
        /// <summary>
        /// URCI Sample Module
        /// </summary>
        [Description("URCI Sample Module")]
        [Layer(RoadsoftLayerTypeLegacy.URCISample)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        URCISample = 22,

        /// <summary>
        /// Stormwater Module
        /// </summary>
        [Description("Stormwater Module")]
        [Layer(RoadsoftLayerTypeLegacy.Stormwater)]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        Stormwater = 23,

        /// <summary>
        /// Custom Point Module
        /// </summary>
        [Description("Custom Point Module")]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [Layer(RoadsoftLayerTypeLegacy.CustomPoint)]
        CustomPoint = 1000,

        /// <summary>
        /// Custom Line Module
        /// </summary>
        [Description("Custom Line Module")]
        [ModuleDefaultPermissions(ModulePermissions.ReadWrite)]
        [Layer(RoadsoftLayerTypeLegacy.CustomLine)]
        CustomLine = 2000,
    }
}

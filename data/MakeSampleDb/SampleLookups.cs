using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.LDC.SampleData
{
    /// <summary>
    /// The lookup values the modules' forms offer, in the zlk tables the table scripts create empty (an export from
    /// Roadsoft copies them from the central database). Codes start at 1 in the order listed; the sample's assets use
    /// the first codes.
    /// </summary>
    internal static class SampleLookups
    {
        public static void Write(SampleDb db)
        {
            Codes(db, "zlkROAD_SurfaceType", "Asphalt", "Concrete", "Composite", "Gravel", "Seal coat", "Brick", "Earth");
            Codes(db, "zlkROAD_FunctionClass", "Interstate", "Other freeway", "Other principal arterial", "Minor arterial", "Major collector", "Minor collector", "Local");
            Codes(db, "zlkROAD_ACT51", "County primary", "County local", "City major", "City minor", "State trunkline");
            Codes(db, "zlkROAD_SurfaceRating", Enumerable.Range(1, 10).Select(i => "PASER " + i).ToArray());
            Codes(db, "zlkROAD_SurfaceRatingGravel", Enumerable.Range(1, 5).Select(i => "Gravel PASER " + i).ToArray());
            Codes(db, "zlkROAD_RatingStatus", "Cannot be rated", "Not in network", "In network, to be rated", "Rated", "Unpaved");
            Codes(db, "zlkROAD_BaseCondition", "Good", "Fair", "Poor");
            Codes(db, "zlkROAD_DrainageCondition", "Good", "Fair", "Poor");
            Codes(db, "zlkROAD_Ride", "Smooth", "Fair", "Rough");
            Codes(db, "zlkROAD_ShoulderType", "Paved", "Gravel", "Turf", "Curb");
            Codes(db, "zlkROAD_CurbAndGutter", "Concrete curb and gutter", "Asphalt curb", "Mountable curb");
            Codes(db, "zlkROAD_RestrictType", "Seasonal weight restriction", "Truck route");
            Codes(db, "zlkROAD_Ownership", "County", "City", "Township", "State", "Private");
            foreach (var (code, surface, description) in new[] { (1, 1, "Hot mix asphalt"), (2, 2, "Plain concrete"), (3, 3, "Asphalt over concrete"), (4, 4, "Crushed gravel") })
                db.Insert("ROAD_zlk_SurfaceSubType", "Code", code, "SurfTypeID", surface, "Description", description, "Abbreviation", description.Substring(0, 6),
                    "DefRoadWidth", code == 4 ? 18 : 24, "DefLSWidth", 2, "DefRSWidth", 2, "Archive", 0, "MIRESurfaceType", surface);

            // The modules read code 0 as "no value chosen" in these tables.
            foreach (var table in new[] { "zlkCULV_Type", "zlkCULV_Shape", "zlkCULV_EndStructure", "zlkCULV_Rating", "zlkCULV_MaterialSubType", "zlkDW_DriveType" })
                db.Insert(table, "Code", 0, "Description", "Undefined");
            foreach (var (id, name) in new[] { (0, "Undefined"), (1, "Sycamore Creek"), (2, "Mud Creek") })
                db.Insert("CULV_Water", "ID", id, "Name", name);
            Codes(db, "zlkCULV_Type", "Cross road culvert", "Driveway culvert", "Bridge culvert");
            Codes(db, "zlkCULV_Shape", "Round", "Elliptical", "Box", "Arch");
            Codes(db, "zlkCULV_EndStructure", "Projecting", "Headwall", "Flared end section", "Mitered");
            Codes(db, "zlkCULV_Rating", "Good", "Fair", "Poor", "Critical");
            Codes(db, "zlkCULV_MaterialSubType", "Corrugated steel", "Reinforced concrete", "HDPE", "Aluminum");
            Codes(db, "zlkCULV_OutletType", "Free outfall", "Submerged", "Riprap apron");
            Codes(db, "zlkCULV_Unit", "Inches", "Feet", "Millimetres", "Metres");
            Codes(db, "zlkCULV_Activity", "Cleaned", "Replaced", "Extended", "Inspected");
            Codes(db, "zlkCULV_ActivityType", "Maintenance", "Repair", "Replacement");
            Codes(db, "zlkCULV_WorkAuthorization", "Work order", "Emergency", "Complaint");

            Codes(db, "zlkDW_DriveType", "Residential", "Commercial", "Field entrance");
            foreach (var (code, description) in new[] { (10, "Concrete"), (20, "Asphalt"), (30, "Undefined"), (40, "Gravel"), (50, "Earth") })
                db.Insert("zlkDW_SurfaceType", "Code", code, "Description", description, "Abbreviation", description);

            Codes(db, "zlkGRAIL_Type", "W-beam", "Thrie-beam", "Cable", "Box beam");
            Codes(db, "zlkGRAIL_Purpose", "Embankment", "Fixed object", "Culvert end", "Bridge approach");
            Codes(db, "zlkGRAIL_End", "Buried in backslope", "Energy absorbing", "Turned down", "Blunt");
            Codes(db, "zlkGRAIL_Condition", "Good", "Fair", "Poor", "Damaged");
            Codes(db, "zlkGRAIL_Material", "Galvanized steel", "Weathering steel", "Wood");
            Codes(db, "zlkGRAIL_Post", "Steel W6x9", "Wood 6x8");
            Codes(db, "zlkGRAIL_Beam", "W-beam 12 gauge", "Thrie-beam 12 gauge");
            Codes(db, "zlkGRAIL_Block", "Wood blockout", "Composite blockout");
            Codes(db, "zlkGRAIL_Activity", "Repaired", "Replaced", "Inspected");
            Codes(db, "zlkGRAIL_WorkType", "Repair", "Replacement", "New installation");
            Codes(db, "zlkGRAIL_WorkReason", "Crash damage", "Deterioration", "Upgrade");
            Codes(db, "zlkGRAIL_WorkAuthorization", "Work order", "Emergency");

            foreach (var (code, description, type, category, background, legend, shape) in new[]
                {
                    ("R1-1", "Stop", SignType.Regulatory, FunctionalClass.Regulatory, BackgroundColor.Red, LegendColor.White, SheetShape.Octagon),
                    ("R1-2", "Yield", SignType.Regulatory, FunctionalClass.Regulatory, BackgroundColor.White, LegendColor.Red, SheetShape.E_Triangle),
                    ("R2-1", "Speed Limit", SignType.Regulatory, FunctionalClass.Regulatory, BackgroundColor.White, LegendColor.Black, SheetShape.Rectangle),
                    ("W1-4", "Reverse Curve", SignType.Warning, FunctionalClass.Warning, BackgroundColor.Yellow, LegendColor.Black, SheetShape.Diamond),
                    ("W3-1", "Stop Ahead", SignType.Warning, FunctionalClass.Warning, BackgroundColor.Yellow, LegendColor.Black, SheetShape.Diamond),
                    ("D3-1", "Street Name", SignType.Guide, FunctionalClass.Street, BackgroundColor.Green, LegendColor.White, SheetShape.Rectangle)
                })
                db.Insert("SIGN_MUTCD", "Code", code, "Description", description, "SignType", (int)type, "FuncCat", (int)category, "bCommon", 1,
                    "BackgroundColor", (int)background, "LegendColor", (int)legend, "AuxColor1", 0, "AuxColor2", 0, "BoldSymbol", 0, "SheetShape", (int)shape, "IsUpdated", 0, "IsNew", 0);
            FromEnum<SignType>(db, "zlkSIGN_SignType");
            FromEnum<FunctionalClass>(db, "zlkSIGN_FuncCat");
            FromEnum<BackgroundColor>(db, "zlkSIGN_BackgroundColor");
            FromEnum<LegendColor>(db, "zlkSIGN_LegendColor");
            FromEnum<SheetShape>(db, "zlkSIGN_SheetShape");
            FromEnum<SideOfStreet>(db, "zlkSIGN_SideOfStreet");
            FromEnum<DirectionFaces>(db, "zlkSIGN_DirectionFaces");
            FromEnum<Condition>(db, "zlkSIGN_Condition");
            FromEnum<Obstruction>(db, "zlkSIGN_Obstruction");
            FromEnum<StatusSupport>(db, "zlkSIGN_Status");
            FromEnum<Unit>(db, "zlkSIGN_Unit");
            FromEnum<SignPayCode>(db, "zlkSIGN_SignPayCode");
            FromEnum<SupportPayCode>(db, "zlkSIGN_SupportPayCode");
            SignCodes(db, "zlkSIGN_SupportType", "U-channel post", "Square tube post", "Wood post", "Mast arm");
            SignCodes(db, "zlkSIGN_SupportMaterial", "Galvanized steel", "Wood", "Aluminum");
            SignCodes(db, "zlkSIGN_BaseType", "Direct buried", "Breakaway base", "Concrete footing");
            SignCodes(db, "zlkSIGN_LocaleType", "Rural", "Urban", "School zone");
            SignCodes(db, "zlkSIGN_SubstrateMaterial", "Aluminum", "Plywood", "Steel");
            SignCodes(db, "zlkSIGN_BackgroundMaterial", "Type I engineer grade", "Type III high intensity", "Type IX prismatic");
            SignCodes(db, "zlkSIGN_LegendMaterial", "Type I engineer grade", "Type III high intensity", "Type IX prismatic");
            SignCodes(db, "zlkSIGN_WorkType", "Install", "Replace", "Remove", "Straighten");
            SignCodes(db, "zlkSIGN_WorkReason", "Damaged", "Faded", "Missing", "New regulation");
            SignCodes(db, "zlkSIGN_WorkAuthorization", "Work order", "Emergency", "Complaint");
            foreach (var table in new[] { "Generic1", "Generic2", "Generic3", "Generic4", "SuppGeneric1", "SuppGeneric2", "SuppGeneric3", "SuppGeneric4" })
                SignCodes(db, "zlkSIGN_" + table);
            db.Insert("SIGN_RetroType", "ID", 0, "Description", Undefined);
            foreach (var (id, description) in new[] { (1, "Type I"), (2, "Type III"), (3, "Type IX") })
                db.Insert("SIGN_RetroType", "ID", id, "Description", "ASTM " + description, "Abbreviation", description);
            db.Insert("SIGN_RetroProduct", "ID", 0, "RetroType", 0, "Warranty", 0);
            db.Insert("SIGN_RetroProduct", "ID", 1, "RetroType", 2, "Manufacturer", "Sample Sheeting Co.", "BrandName", "High Intensity", "SeriesNumber", "3900",
                "Warranty", 10, "CurrentLotNumber", "L2025-04");
            FromEnum<StatusWorkOrder>(db, "zlkWO_Status");
            FromEnum<PriorityWorkOrder>(db, "zlkWO_Priority");

            foreach (var (id, name, leftPartial, rightPartial, isDouble) in new[] { (1, "Double solid yellow center line", 0, 0, 1), (2, "Dashed yellow center line", 0, 0, 0), (3, "Solid white edge line", 0, 0, 0), (4, "Dashed white lane line", 0, 0, 0) })
                db.Insert("LMARK_LinearType", "ID", id, "Name", name, "Description", name, "Abbreviation", "LT" + id, "UserDefined", 0,
                    "DisplayPriority", id, "SafetyPriority", id, "LeftPartial", leftPartial, "RightPartial", rightPartial, "IsDouble", isDouble);
            Named(db, "LMARK_zlk_Material", "Waterborne paint", "Thermoplastic", "Epoxy", "Polyurea");
            foreach (var (id, name, multiplier) in new[] { (1, "Yellow", 1), (2, "White", 1) })
                db.Insert("LMARK_zlk_Color", "ID", id, "Name", name, "Description", name, "Abbreviation", name.Substring(0, 1), "UserDefined", 0, "Multiplier", multiplier);
            Named(db, "LMARK_zlk_LatOffset", "Center", "Left edge", "Right edge");
            foreach (var (id, name, multiplier) in new[] { (1, "High", 3), (2, "Medium", 2), (3, "Low", 1) })
                db.Insert("LMARK_zlk_SafetyPriority", "ID", id, "Name", name, "Description", name, "Abbreviation", name, "UserDefined", 0, "Multiplier", multiplier);
            db.Insert("LMARK_zlk_Condition", "ID", 0, "Name", "Undefined", "Description", "Undefined", "Abbreviation", "Undefined", "UserDefined", 0);
            Named(db, "LMARK_zlk_Condition", "Good", "Fair", "Poor");

            foreach (var (code, category, description) in new[] { (1, 1, "Stop bar"), (2, 2, "Straight arrow"), (3, 2, "Turn arrow"), (4, 3, "Crosswalk"), (5, 4, "ONLY legend") })
                db.Insert("PMARK_PointType", "Code", code, "Category", category, "Description", description, "Abbreviation", description);
            foreach (var (id, description) in new[] { (1, "Thermoplastic"), (2, "Preformed tape"), (3, "Paint") })
                db.Insert("PMARK_Material", "ID", id, "Description", description, "Abbreviation", description);
            foreach (var (id, description, color) in new[] { (1, "White", 0xFFFFFF), (2, "Yellow", 0x00FFFF) })
                db.Insert("PMARK_Color", "ID", id, "Description", description, "Abbreviation", description, "Color", color);
            foreach (var (id, description) in new[] { (1, "Install"), (2, "Refresh"), (3, "Remove") })
                db.Insert("zlkPMARK_WorkType", "ID", id, "Description", description, "Abbreviation", description);
            foreach (var (code, description) in new[] { (0, "Undefined"), (1, "Repaint"), (2, "Replace"), (3, "Remove") })
                db.Insert("zlkPMARK_Activity", "Code", code, "Description", description, "Abbreviation", description);

            Codes(db, "dbo.zlkSidewalk_Material", "Concrete", "Asphalt", "Pavers");
            Codes(db, "dbo.zlkSidewalk_Condition", "Good", "Fair", "Poor");
            Codes(db, "dbo.zlkSidewalk_CurbRamp", "Ramp with detectable warning", "Ramp without detectable warning", "No ramp");
            Codes(db, "dbo.zlkSidewalk_RelationToStreet", "Separated by parkway", "Adjacent to curb");
            Codes(db, "dbo.zlkSidewalk_SideOfStreet", "North", "South", "East", "West");
            Codes(db, "dbo.zlkSidewalk_ADACompliance", "Compliant", "Not compliant", "Not assessed");
            Codes(db, "dbo.zlkSidewalk_Obstruction", "Vegetation", "Utility pole", "Heaved slab");
            Codes(db, "dbo.zlkSidewalk_Activity", "Slab replaced", "Ramp installed", "Grinding");
            Codes(db, "dbo.zlkSidewalk_OwnerMaintainer", "City", "Property owner", "County");
            Codes(db, "dbo.zlkSidewalk_WorkAuthorization", "Work order", "Complaint");
            Codes(db, "dbo.zlkSidewalk_WorkReason", "Trip hazard", "ADA upgrade", "Deterioration");
        }

        private const string Undefined = "Undefined";

        /// <summary>A sign lookup: code 0 'Undefined' (what new supports and signs are written with), then the values from 1.</summary>
        private static void SignCodes(SampleDb db, string table, params string[] descriptions)
        {
            db.Insert(table, "Code", 0, "Description", Undefined);
            Codes(db, table, descriptions);
        }

        /// <summary>
        /// A lookup table that mirrors an enumeration of the sign model: one row per value (aliases skipped), its
        /// [Description] or its name.
        /// </summary>
        private static void FromEnum<T>(SampleDb db, string table) where T : struct, Enum
        {
            var fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).GroupBy(f => Convert.ToInt32(f.GetValue(null))).Select(g => g.First());
            foreach (var field in fields)
                db.Insert(table, "Code", Convert.ToInt32(field.GetValue(null)), "Description", field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name);
        }

        /// <summary>Rows (Code, Description) of a Code/Description/Abbreviation lookup table, codes from 1.</summary>
        private static void Codes(SampleDb db, string table, params string[] descriptions)
        {
            for (int i = 0; i < descriptions.Length; i++)
                db.Insert(table, "Code", i + 1, "Description", descriptions[i]);
        }

        /// <summary>Rows of an ID/Name/Description/Abbreviation/UserDefined lookup table, IDs from 1.</summary>
        private static void Named(SampleDb db, string table, params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
                db.Insert(table, "ID", i + 1, "Name", names[i], "Description", names[i], "Abbreviation", names[i].Length > 20 ? names[i].Substring(0, 20) : names[i], "UserDefined", 0);
        }
    }
}

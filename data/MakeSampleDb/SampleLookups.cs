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
        /// <summary>
        /// Rows that point at other lookups (surface subtypes, treatments, retro products, linear
        /// types) use the codes written here as literals, so renumbering a table means changing
        /// those literals too.
        /// </summary>
        public static void Write(SampleDb db)
        {
            // Paser: the rating scale of the surface type (10 paved, 5 unpaved); 32 and 33 are the unpaved types; 30 is the 'Undefined'
            // type the rating form starts on.
            foreach (var (code, description, paser) in new[] { (1, "Asphalt", 10), (2, "Concrete", 10), (3, "Composite", 10), (32, "Gravel", 5),
                (5, "Seal coat", 10), (6, "Brick", 10), (33, "Earth", 5), (30, Undefined, 0) })
                db.Insert("zlkROAD_SurfaceType", "Code", code, "Description", description, "Paser", paser);
            Codes(db, "zlkROAD_FunctionClass", "Interstate", "Other freeway", "Other principal arterial", "Minor arterial", "Major collector", "Minor collector", "Local");
            Codes(db, "zlkROAD_ACT51", "County primary", "County local", "City major", "City minor", "State trunkline");
            // Ten ratings for the paved scale (Paser 10); the next line gives five for the unpaved
            // scale (Paser 5).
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
            // Code 0 'Undefined' for these tables. Those with a Codes call, before or after this
            // loop, also get codes from 1, so the codes never collide. InvGeneric2 to 4 hold only
            // this row.
            foreach (var table in new[] { "zlkROAD_ShoulderType", "zlkROAD_CurbAndGutter", "zlkROAD_CurbGutterConfig", "zlkROAD_CurbReveal", "zlkROAD_RestrictType",
                "zlkROAD_InvGeneric1", "zlkROAD_InvGeneric2", "zlkROAD_InvGeneric3", "zlkROAD_InvGeneric4" })
                db.Insert(table, "Code", 0, "Description", Undefined);
            Codes(db, "zlkROAD_CurbGutterConfig", "Curb and gutter", "Curb only");
            Codes(db, "zlkROAD_CurbReveal", "6 inch", "4 inch");
            Codes(db, "zlkROAD_InvGeneric1", "Open ditch", "Enclosed");
            db.Insert("FW_CountyCityList_VIEW", "Code", 3301, "Jurisdiction", "Sample Township");
            // Abbreviation is the first six characters of the description, so every description
            // needs at least six or Substring throws ArgumentOutOfRangeException; "Hot mix
            // asphalt" gives "Hot mi". SurfTypeID points at the zlkROAD_SurfaceType codes above,
            // so subtype 4 belongs to 32, Gravel. The gravel subtype defaults to an 18-wide road
            // and the rest to 24. MIRESurfaceType repeats the code except for 'Undefined' 30,
            // which maps to 0.
            foreach (var (code, surface, description) in new[] { (1, 1, "Hot mix asphalt"), (2, 2, "Plain concrete"), (3, 3, "Asphalt over concrete"), (4, 32, "Crushed gravel"), (30, 30, Undefined) })
                db.Insert("ROAD_zlk_SurfaceSubType", "Code", code, "SurfTypeID", surface, "Description", description, "Abbreviation", description.Substring(0, 6),
                    "DefRoadWidth", code == 4 ? 18 : 24, "DefLSWidth", 2, "DefRSWidth", 2, "Archive", 0, "MIRESurfaceType", code == 30 ? 0 : code);
            // Both treatments are for surface type 1, Asphalt. ActivityType follows Reset: Crack
            // seal, with Reset 0, gets 3; Mill and overlay, with Reset 9, gets 2.
            foreach (var (id, description, reset) in new[] { (1, "Crack seal", 0), (2, "Mill and overlay", 9) })
                db.Insert("ROAD_zlk_Treatment", "ActivityID", id, "SurfTypeID", 1, "Reset", reset, "MinTrigger", 5, "MaxTrigger", 8, "Description", description,
                    "SurfaceSqYd", 1.5, "ShoulderSqYd", 0, "ActivityType", reset == 0 ? 3 : 2, "YLR", 0, "Archive", 0);

            // The modules read code 0 as "no value chosen" in these tables.
            foreach (var table in new[] { "zlkCULV_Type", "zlkCULV_Shape", "zlkCULV_EndStructure", "zlkCULV_Rating", "zlkCULV_MaterialSubType", "zlkDW_DriveType",
                "zlkCULV_Activity", "zlkCULV_ActivityType", "zlkCULV_WorkAuthorization" })
                db.Insert(table, "Code", 0, "Description", "Undefined");
            // CULV_Water has ID and Name columns, not Code and Description, so Codes cannot fill
            // it.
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
            // Codes step by 10 and 30 is 'Undefined', so these rows are written out rather than
            // numbered by Codes.
            foreach (var (code, description) in new[] { (10, "Concrete"), (20, "Asphalt"), (30, "Undefined"), (40, "Gravel"), (50, "Earth") })
                db.Insert("zlkDW_SurfaceType", "Code", code, "Description", description, "Abbreviation", description);

            // Only these GRAIL tables get a code 0 row; Condition, Material, WorkReason and
            // WorkAuthorization start at code 1. Generic2 to 4 hold only code 0.
            foreach (var table in new[] { "Type", "Beam", "Post", "Block", "End", "Purpose", "Activity", "WorkType", "Generic1", "Generic2", "Generic3", "Generic4" })
                db.Insert("zlkGRAIL_" + table, "Code", 0, "Description", "Undefined");
            Codes(db, "zlkGRAIL_Generic1", "County", "State");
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

            // Enum columns store the member's integer value, so these rows follow the enum
            // numbering of the sign model.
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
            // Description here is the enum member name from ToString, not its [Description] as in
            // the zlkSIGN tables FromEnum writes.
            foreach (var (category, weight) in new[] { (FunctionalClass.Undefined, 1), (FunctionalClass.Guide, 2), (FunctionalClass.Street, 1), (FunctionalClass.Warning, 4),
                (FunctionalClass.Regulatory, 5), (FunctionalClass.School, 5), (FunctionalClass.Immediate, 5) })
                db.Insert("SIGN_CategoryWt", "Code", (int)category, "Description", category.ToString(), "CategWeight", weight);
            foreach (var (condition, weight) in new[] { (Condition.NotRated, 0), (Condition.Satisfactory, 0), (Condition.SatisfactoryNote, 1), (Condition.Replace, 5),
                (Condition.Repair, 3), (Condition.Missing, 5), (Condition.Maintain, 2), (Condition.SystemChange, 1), (Condition.Flag, 1) })
                db.Insert("SIGN_CondWt", "Code", (int)condition, "Description", condition.ToString(), "CondWeight", weight);
            foreach (var (obstruction, weight) in new[] { (Obstruction.None, 0), (Obstruction.NoObstruction, 0), (Obstruction.Branch, 2), (Obstruction.Tree, 4),
                (Obstruction.Vegetation, 2), (Obstruction.Other, 2), (Obstruction.NeedsRelocation, 3), (Obstruction.Maintain, 1), (Obstruction.Flag, 1) })
                db.Insert("SIGN_ObstrWt", "Code", (int)obstruction, "Description", obstruction.ToString(), "ObstrWeight", weight);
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
            // With no descriptions, SignCodes writes only the code 0 row.
            foreach (var table in new[] { "Generic1", "Generic2", "Generic3", "Generic4", "SuppGeneric1", "SuppGeneric2", "SuppGeneric3", "SuppGeneric4" })
                SignCodes(db, "zlkSIGN_" + table);
            db.Insert("SIGN_RetroType", "ID", 0, "Description", Undefined);
            // Description gets the "ASTM " prefix, e.g. "ASTM Type I", while Abbreviation keeps
            // "Type I".
            foreach (var (id, description) in new[] { (1, "Type I"), (2, "Type III"), (3, "Type IX") })
                db.Insert("SIGN_RetroType", "ID", id, "Description", "ASTM " + description, "Abbreviation", description);
            // Product 0 points at RetroType 0, the Undefined row; product 1 points at RetroType 2,
            // "ASTM Type III".
            db.Insert("SIGN_RetroProduct", "ID", 0, "RetroType", 0, "Warranty", 0);
            db.Insert("SIGN_RetroProduct", "ID", 1, "RetroType", 2, "Manufacturer", "Sample Sheeting Co.", "BrandName", "High Intensity", "SeriesNumber", "3900",
                "Warranty", 10, "CurrentLotNumber", "L2025-04");
            db.Insert("SIGN_RetroBlanketGroup", "ID", 0, "Description", Undefined, "ReplacementYear", 0, "Memo", string.Empty);
            db.Insert("SIGN_RetroControlGroup", "ID", 0, "Description", Undefined, "Condition", 0, "Memo", string.Empty);
            db.Insert("SIGN_RetroBlanketGroup", "ID", 1, "Description", "Zone A (Maple Rd)", "ReplacementYear", 2032, "Memo", string.Empty);
            db.Insert("SIGN_RetroControlGroup", "ID", 1, "Description", "Yard control signs", "Condition", 1, "Memo", string.Empty);
            FromEnum<StatusWorkOrder>(db, "zlkWO_Status");
            FromEnum<PriorityWorkOrder>(db, "zlkWO_Priority");

            // LineStyle is 0 for the solid names and 1 for the dashed ones. Color 1 and 2 are the
            // IDs of Yellow and White in LMARK_zlk_Color.
            foreach (var (id, name, lineStyle, color) in new[] { (1, "Solid yellow", 0, 1), (2, "Dashed yellow", 1, 1), (3, "Solid white", 0, 2), (4, "Dashed white", 1, 2) })
                db.Insert("LMARK_LinearPartial", "ID", id, "Name", name, "Description", name, "Abbreviation", name, "UserDefined", 0, "LineStyle", lineStyle, "Color", color, "UseShapeA", 0);
            // LeftPartial and RightPartial are LMARK_LinearPartial IDs. SafetyPriority is capped
            // at 3 so it stays an ID of LMARK_zlk_SafetyPriority, which holds only 1 to 3: IDs 1,
            // 2, 3, 4 give 1, 2, 3, 3 (High, Medium, Low, Low).
            foreach (var (id, name, leftPartial, rightPartial, isDouble) in new[] { (1, "Double solid yellow center line", 1, 1, 1), (2, "Dashed yellow center line", 2, 2, 0), (3, "Solid white edge line", 3, 3, 0), (4, "Dashed white lane line", 4, 4, 0) })
                db.Insert("LMARK_LinearType", "ID", id, "Name", name, "Description", name, "Abbreviation", "LT" + id, "UserDefined", 0,
                    "DisplayPriority", id, "SafetyPriority", Math.Min(id, 3), "LeftPartial", leftPartial, "RightPartial", rightPartial, "IsDouble", isDouble);
            Named(db, "LMARK_zlk_Material", "Waterborne paint", "Thermoplastic", "Epoxy", "Polyurea");
            // Multiplier holds the 32-bit ARGB value with alpha 0xFF, so it is negative as an int:
            // Yellow is 0xFFFFFF00, stored as -256, and White 0xFFFFFFFF, stored as -1. IDs 1
            // Yellow and 2 White are the Color values LMARK_LinearPartial uses.
            foreach (var (id, name, multiplier) in new[] { (1, "Yellow", System.Drawing.Color.Yellow.ToArgb()), (2, "White", System.Drawing.Color.White.ToArgb()) })
                db.Insert("LMARK_zlk_Color", "ID", id, "Name", name, "Description", name, "Abbreviation", name.Substring(0, 1), "UserDefined", 0, "Multiplier", multiplier);
            Named(db, "LMARK_zlk_LatOffset", "Center", "Left edge", "Right edge");
            foreach (var (id, name, multiplier) in new[] { (1, "High", 3), (2, "Medium", 2), (3, "Low", 1) })
                db.Insert("LMARK_zlk_SafetyPriority", "ID", id, "Name", name, "Description", name, "Abbreviation", name, "UserDefined", 0, "Multiplier", multiplier);
            // Named numbers from 1, so the Undefined row 0 is written here first.
            db.Insert("LMARK_zlk_Condition", "ID", 0, "Name", "Undefined", "Description", "Undefined", "Abbreviation", "Undefined", "UserDefined", 0);
            Named(db, "LMARK_zlk_Condition", "Good", "Fair", "Poor");
            db.Insert("LMARK_LinearDefaults", "ID", 0, "Name", Undefined, "Description", Undefined, "Abbreviation", Undefined, "UserDefined", 0, "MarkType", 0,
                "Material", 0, "Width", 0, "WidthUnit", 0, "Offset", 0, "OffsetSide", 0, "OffsetUnit", 0, "Recessed", 0);
            Named(db, "LMARK_zlk_ProjectNumber", "LM-2025-01");
            Named(db, "LMARK_zlk_Contractor", "Lakeshore Striping");

            // Category groups the point types; both arrows share category 2.
            foreach (var (code, category, description) in new[] { (0, 0, "Undefined"), (1, 1, "Stop bar"), (2, 2, "Straight arrow"), (3, 2, "Turn arrow"), (4, 3, "Crosswalk"), (5, 4, "ONLY legend") })
                db.Insert("PMARK_PointType", "Code", code, "Category", category, "Description", description, "Abbreviation", description);
            foreach (var (id, description) in new[] { (0, "Undefined"), (1, "Thermoplastic"), (2, "Preformed tape"), (3, "Paint") })
                db.Insert("PMARK_Material", "ID", id, "Description", description, "Abbreviation", description);
            // These colors put red in the low byte (0x00BBGGRR) with no alpha: yellow is 0x00FFFF
            // and white 0xFFFFFF. This differs from the ARGB values in LMARK_zlk_Color.
            foreach (var (id, description, color) in new[] { (0, "Undefined", 0), (1, "White", 0xFFFFFF), (2, "Yellow", 0x00FFFF) })
                db.Insert("PMARK_Color", "ID", id, "Description", description, "Abbreviation", description, "Color", color);
            foreach (var (id, description) in new[] { (0, "Undefined"), (1, "Install"), (2, "Refresh"), (3, "Remove") })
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
            // Enum members are exactly the type's public static fields. Grouping by integer value
            // keeps one row per code, so an alias never yields a duplicate Code. Which alias names
            // the row depends on the order GetFields returns them. Convert.ToInt32 throws
            // OverflowException for a member value outside the int range.
            var fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).GroupBy(f => Convert.ToInt32(f.GetValue(null))).Select(g => g.First());
            foreach (var field in fields)
                db.Insert(table, "Code", Convert.ToInt32(field.GetValue(null)), "Description", field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name);
        }

        /// <summary>Rows (Code, Description) of a Code/Description/Abbreviation lookup table, codes from 1.</summary>
        private static void Codes(SampleDb db, string table, params string[] descriptions)
        {
            // Code is the 1-based position, so reordering the arguments renumbers the rows. No
            // descriptions writes nothing.
            for (int i = 0; i < descriptions.Length; i++)
                db.Insert(table, "Code", i + 1, "Description", descriptions[i]);
        }

        /// <summary>Rows of an ID/Name/Description/Abbreviation/UserDefined lookup table, IDs from 1.</summary>
        private static void Named(SampleDb db, string table, params string[] names)
        {
            // Abbreviation keeps at most the first 20 characters, so a 25-character name loses its
            // last 5. Every name given here is shorter.
            for (int i = 0; i < names.Length; i++)
                db.Insert(table, "ID", i + 1, "Name", names[i], "Description", names[i], "Abbreviation", names[i].Length > 20 ? names[i].Substring(0, 20) : names[i], "UserDefined", 0);
        }
    }
}

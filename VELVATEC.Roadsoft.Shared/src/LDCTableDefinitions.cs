/*
 * Holds the SQL that builds a local database for several road-asset modules and hands it out as
 * three ordered lists. Each module has a private getter that builds a fresh list of LDCTable
 * entries. An entry pairs a number, a module type, an enum type or a name string, and one script
 * constant. ModuleTableList, ModuleViewList and ModuleIndexList join those getters on first read,
 * cache the result in a static field and return that same list on every later read. Most table
 * scripts also insert rows into zlkExportTables, giving an order number, a table name, a data type
 * and a filter clause that selects changed rows. The view and index scripts read or index tables
 * that the table scripts create, so those tables have to exist first.
 */
using System;
using System.Collections.Generic;

using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Holds every SQL script for the local database. It groups them per module into tables, views
    /// and indexes. Each table script also registers the rows that select changed records for
    /// export.
    /// </summary>
    static class LDCTableDefinitions
    {
        /// <summary>
        /// The three cached lists below stay null until their property is first read. After that
        /// they are built once and reused.
        /// </summary>
        static List<LDCTable> _ModuleIndexList;
        /// <summary>
        /// Filled by the ModuleViewList getter on its first read. It holds the road, culvert, sign,
        /// guardrail, sidewalk and point marking views in that order, with the linear marking view
        /// appended last.
        /// </summary>
        static List<LDCTable> _ModuleViewList;
        /// <summary>
        /// Filled by the ModuleTableList getter, the only place the per-module table getters are
        /// joined. A module getter that is not walked there contributes no scripts to the combined
        /// list, even if it is defined below.
        /// </summary>
        static List<LDCTable> _ModuleTableList;

        /// <summary>
        /// Member values match the first argument given to each LDCTable in
        /// CulvertTableCreationScripts. Keep the two in step when adding or reordering tables.
        /// </summary>
        public enum CulvertTables
        {
            Culvert = 1,			//1
			CULV_Maint,			//2
			CULV_Ratings,		//3
			CULV_WorkOrder,		//4
			CULV_WOCulv,		//5
            /// <summary>
            /// Survey, erosion and span take values 6 to 8 here but register export orders 14, 15
            /// and 16 in their scripts. From this point on, enum values and export order numbers
            /// follow separate sequences.
            /// </summary>
            CULV_StreamCrossingSurvey,      //6
            CULV_StreamCrossingErosion,//7
            CULV_StreamCrossingSpan,//8
			/// <summary>
			/// CULV_Defaults is 9 here, while its script registers export order 2. CULV_Maint is 2
			/// in this enum and registers order 3, so the two numberings cross.
			/// </summary>
			CULV_Defaults,		//9
            /// <summary>
            /// CULV_Water is value 10 but registers export order 7. Its filter reads
            /// Culvert.Waterway. For example, a culvert with IsUpdated=1 and Waterway 4 selects
            /// CULV_Water row 4.
            /// </summary>
            CULV_Water,            //10
            /// <summary>
            /// The lookup block runs from 11 to 20. zlkCULV_Activity is 11 here and registers
            /// export order 8, zlkCULV_ActivityType is 12 and registers 9, and zlkCULV_EndStructure
            /// is 13 and registers 10.
            /// </summary>
            zlkCULV_Activity,	//11
			zlkCULV_ActivityType,//12
			zlkCULV_EndStructure,//13
			zlkCULV_Rating,		//14
			zlkCULV_Shape,		//15
			zlkCULV_Type,		//16
			zlkCULV_Unit,		//17
            zlkCULV_WorkAuthorization,//18
            /// <summary>
            /// zlkCULV_OutletType (19) and zlkCULV_MaterialSubType (20) register export orders 17
            /// and 18. These follow directly after the survey tables' orders 14 to 16.
            /// </summary>
            zlkCULV_OutletType,  //19
            zlkCULV_MaterialSubType, //20
            /// <summary>
            /// CULV_Inspection is 21 and registers export order 19, selected while IsNew=1.
            /// </summary>
            CULV_Inspection, //21
            /// <summary>
            /// Created as a plain table with its own export row, even though the name ends in
            /// _VIEW.
            /// </summary>
            FW_CountyCityList_VIEW, //22
            FS_Features //23
        }
        /// <summary>
        /// Members 4 to 6 name culvert lookup tables. The driveway list creates them from the same
        /// culvert scripts.
        /// </summary>
        public enum DrivewayTables
        {
            /// <summary>
            /// Driveway is pinned to 1. The two driveway-only lookups follow as 2 and 3, which
            /// matches the first three numbers passed in DrivewayTableCreationScripts.
            /// </summary>
            Driveway = 1,				//1
			zlkDW_DriveType,		//2
			zlkDW_SurfaceType,		//3
            /// <summary>
            /// The same member name exists in CulvertTables with value 13. Because the two members
            /// belong to different enum types they do not clash, and each list passes the number
            /// from its own enum: 4 here, 13 for culvert.
            /// </summary>
            zlkCULV_EndStructure,	//4
            zlkCULV_Rating,			//5
            zlkCULV_Type,             //6
            /// <summary>
            /// FS_Features takes 7 by counting on from zlkCULV_Type at 6. No driveway entry is
            /// registered with 7.
            /// </summary>
            FS_Features //7
        }
        /// <summary>
        /// The values are explicit and leave a gap at 5. zlkROAD_Ownership is pinned to 6 to match
        /// the number passed for it in FrameworkTableCreationScripts.
        /// </summary>
        public enum FWTables
        {
            /// <summary>
            /// FWPRNames, FWSegMst and FWIntersection take 1 to 3, the same numbers as the first
            /// three framework entries.
            /// </summary>
            FWPRNames = 1,              //1
			FWSegMst,               //2
			FWIntersection,         //3
            /// <summary>
            /// No script in FrameworkTableCreationScripts is registered under this value.
            /// </summary>
            FW_VersionInfo,         //4 
            /// <summary>
            /// The trailing comma after the last member is legal C# and does not change any value.
            /// </summary>
            zlkROAD_Ownership = 6,      //6
        }
        /// <summary>
        /// Twenty-five members. Grail is 1 and each member after it counts up, so zlkGRAIL_Type is
        /// 24 and FS_Features, which has no trailing number, is 25. The guardrail list registers 1
        /// to 24 only.
        /// </summary>
        public enum GuardrailTables
        {
            /// <summary>
            /// Grail is 1 in the enum and also registers export order 1. Its script adds orders 50
            /// and 51 for TTK_Grail_FEA and TTK_Grail_GEO, so one table script yields three export
            /// rows.
            /// </summary>
            Grail = 1,                      //1
            GRAIL_Material,             //2
            GRAIL_GenericFields,        //3
            GRAIL_GenericRef,           //4
            GRAIL_Inspection,           //5
            GRAIL_Maintenance,          //6
            GRAIL_WorkOrder,            //7
            GRAIL_WOGrail,              //8
            /// <summary>
            /// zlkGRAIL_Activity is 9 here but registers export order 21. The guardrail enum values
            /// and the export orders written by the scripts are independent numberings.
            /// </summary>
            zlkGRAIL_Activity,          //9
            /// <summary>
            /// zlkGRAIL_Beam is 10 here and registers order 9, zlkGRAIL_Block is 11 and registers
            /// 10, and zlkGRAIL_End is 13 and registers 11. The enum value cannot be used to
            /// predict an export order.
            /// </summary>
            zlkGRAIL_Beam,              //10
            zlkGRAIL_Block,             //11
            zlkGRAIL_Condition,         //12
            zlkGRAIL_End,               //13
            zlkGRAIL_Generic1,          //14
            zlkGRAIL_Generic2,          //15
            zlkGRAIL_Generic3,          //16
            zlkGRAIL_Generic4,          //17
            zlkGRAIL_Material,          //18
            zlkGRAIL_Post,              //19
            zlkGRAIL_Purpose,           //20
            zlkGRAIL_WorkAuthorization, //21
            zlkGRAIL_WorkReason,        //22
            zlkGRAIL_WorkType,          //23
            zlkGRAIL_Type,          //24
            FS_Features
        }
        /// <summary>
        /// Sixty members counting up from SIGN_Support = 1. The sign list registers every value
        /// except 49, FS_Features, which only the common getter creates.
        /// </summary>
        public enum SignTables
        {
            /// <summary>
            /// SIGN_Support is 1 and registers export order 1. Its script adds orders 50 and 51 for
            /// TTK_Sign_FEA and TTK_Sign_GEO. A support with only IsDeleted=1 matches order 1 but
            /// neither 50 nor 51, because those filters test IsAdjusted or IsNew.
            /// </summary>
            SIGN_Support = 1,           //1
            /// <summary>
            /// SIGN is 2 here but its script registers export order 3. SIGN_MUTCD, at 4, registers
            /// order 2.
            /// </summary>
            SIGN,                   //2
            SIGN_Inspection,        //3
            SIGN_MUTCD,             //4
            SIGN_Maint,             //5
            SIGN_SignCond,          //6
            SIGN_Retro,             //7
            SIGN_RetroMeasurement,  //8
            SIGN_RetroVisual,       //9
            SIGN_RetroBlanketGroup, //10
            SIGN_RetroControlGroup, //11
            SIGN_RetroProduct,      //12
            SIGN_RetroType,         //13
            SIGN_WorkOrder,         //14
            SIGN_WOSuppSign,        //15
            SIGN_CategoryWt,        //16
            SIGN_CondWt,            //17
            SIGN_SignDef,           //18
            SIGN_SuppDef,           //19
            SIGN_MaintDef,          //20
            SIGN_InspectDef,        //21
            SIGN_NightWt,           //22
            SIGN_ObstrWt,           //23
            /// <summary>
            /// The sign lookups run from 24 to 48. Those that register export rows use orders 21 to
            /// 30, starting with zlkSIGN_BackgroundMaterial at 21 and ending with zlkSIGN_WorkType
            /// at 30.
            /// </summary>
            zlkSIGN_BackgroundColor,        //24
            zlkSIGN_BackgroundMaterial,     //25
            zlkSIGN_BaseType,               //26
            zlkSIGN_Condition,              //27
            zlkSIGN_DirectionFaces,         //28
            zlkSIGN_FuncCat,                //29
            zlkSIGN_LegendColor,            //30
            zlkSIGN_LegendMaterial,         //31
            zlkSIGN_LocaleType,             //32
            zlkSIGN_Obstruction,            //33
            zlkSIGN_SheetShape,             //34
            zlkSIGN_SideOfStreet,           //35
            zlkSIGN_SignPayCode,            //36
            zlkSIGN_SupportPayCode,         //37
            zlkSIGN_SignType,               //38
            zlkSIGN_Status,                 //39
            zlkSIGN_SubstrateMaterial,      //40
            zlkSIGN_SupportMaterial,        //41
            zlkSIGN_SupportType,            //42
            zlkSIGN_Unit,                   //43
            zlkSIGN_WorkAuthorization,      //44
            zlkSIGN_WorkReason,             //45
            zlkSIGN_WorkType,               //46
            /// <summary>
            /// Value 47 in this enum and 16 in LinearMarkTables. Both lists run the same script
            /// constant, and each passes the number from its own enum.
            /// </summary>
            zlkWO_Status,                   //47
            zlkWO_Priority,                 //48
            FS_Features, //49
            /// <summary>
            /// From 50 upward the enum value equals the export order in each script.
            /// SIGN_GenericRef is 50, zlkSIGN_Generic1 is 51, and so on through
            /// SIGN_SuppGenericFields at 60.
            /// </summary>
            SIGN_GenericRef, //50
            zlkSIGN_Generic1, //51
            zlkSIGN_Generic2, //52
            zlkSIGN_Generic3, //53
            zlkSIGN_Generic4, //54
            zlkSIGN_SuppGeneric1, //55
            zlkSIGN_SuppGeneric2, //56
            zlkSIGN_SuppGeneric3, //57
            zlkSIGN_SuppGeneric4, //58
            SIGN_GenericFields, //59
            SIGN_SuppGenericFields //60
        }

        /// <summary>
        /// This enum has no explicit start, so it begins at 0. LMARK_LinearSegment is therefore
        /// registered with 0, unlike the other module enums, which start at 1.
        /// </summary>
        public enum LinearMarkTables
        {
            LMARK_LinearSegment, //0
            /// <summary>
            /// LMARK_LinearSegment (0) and LMARK_Linear (1) register export orders 1 and 2. After
            /// these the two numberings drift apart: LMARK_LinearDefaults is 15 here but registers
            /// order 3.
            /// </summary>
            LMARK_Linear, //1
            LMARK_zlk_Color, //2
            LMARK_LinearType, //3
            LMARK_zlk_Material, //4
            LMARK_zlk_LatOffset, //5
            LMARK_LinearPartial, //6
            LMARK_zlk_SafetyPriority, //7
            LMARK_Inspection, //8
            LMARK_zlk_Condition, //9
            LMARK_Project, //10
            LMARK_ProjectFWSegMst, //11
            LMARK_zlk_Contractor, //12
            LMARK_zlk_ProjectNumber, //13
            LMARK_DataCollect, //14
            LMARK_LinearDefaults, //15
            /// <summary>
            /// Reuses the work order lookup scripts that the sign module defines.
            /// </summary>
            zlkWO_Status, //16
            zlkWO_Priority //17
        }
        /// <summary>
        /// Seven members counting from 1. The point marking list registers 1 to 6 through this enum
        /// and 8 to 12 by name string, so 7 is FS_Features and values above 7 have no member.
        /// </summary>
        public enum PointMarkTables
        {
            /// <summary>
            /// PMARK_Point registers export orders 1, 50 and 51 under PavementMarkingPoint. This
            /// follows the same three-row pattern as culvert, driveway, guardrail and sign
            /// supports.
            /// </summary>
            PMARK_Point = 1, //1
            PMARK_Maintenance, //2
            PMARK_Material, //3
            PMARK_Color, //4
            PMARK_PointType, //5
            zlkPMARK_WorkType, //6
            FS_Features //7
        }
        /// <summary>
        /// Values 1 to 21 and 23 to 33. The road list passes every one of these except 28, which
        /// belongs to FS_Features.
        /// </summary>
        public enum RoadTables
        {
            /// <summary>
            /// ROAD_Segment is keyed by SegmentID rather than ID. It registers export order 1 with
            /// a filter that tests Status=3 or IsUpdated=1.
            /// </summary>
            ROAD_Segment = 1, //1
            ROAD_RatingHistory, //2
            ROAD_AliasSegment, //3
            ROAD_zlk_SurfaceSubType, //4
            ROAD_zlk_Treatment, //5
            /// <summary>
            /// MS_Curve (6) and MS_CurveDetail (7) register export orders 5 and 6. Both reach
            /// ROAD_Segment through ROAD_zlk_SurfaceSubType.CurveID and the segments' SurfSubtype.
            /// </summary>
            MS_Curve, //6
            MS_CurveDetail, //7
            zlkROAD_CurbAndGutter, //8
            zlkROAD_CurbGutterConfig, //9
            zlkROAD_CurbReveal, //10
            zlkROAD_ShoulderType, //11
            zlkROAD_ACT51, //12
            zlkROAD_BaseCondition, //13
            zlkROAD_DrainageCondition, //14
            zlkROAD_FunctionClass, //15
            zlkROAD_Ride, //16
            zlkROAD_RestrictType, //17
            zlkROAD_RatingStatus, //18
            zlkROAD_SurfaceRating, //19
            zlkROAD_SurfaceRatingGravel, //20
            zlkROAD_SurfaceType, //21
            /// <summary>
            /// Jumps from 21 to 23. Value 22 has no member, and no table in
            /// RoadTableCreationScripts is registered with 22.
            /// </summary>
            ROAD_GenericRef = 23, //23
            zlkROAD_InvGeneric1, //24
            zlkROAD_InvGeneric2, //25
            zlkROAD_InvGeneric3, //26
            zlkROAD_InvGeneric4, //27
            FS_Features, //28
            /// <summary>
            /// The three IBR tables, values 29 to 31, have scripts with no INSERT into
            /// zlkExportTables, so they are created but never registered.
            /// </summary>
            ROAD_IBR_Presets, //29
            ROAD_IBR_Latest, //30
            ROAD_zlk_IBRRatings, //31
            /// <summary>
            /// PROJECT is 32 and PROJ_Segment is 33 here, while their scripts register export
            /// orders 17 and 18 with empty filters.
            /// </summary>
            PROJECT, //32
            PROJ_Segment //33
        }
        /// <summary>
        /// All three scripts in URCITableCreationScripts pass 1, not the member values shown here.
        /// </summary>
        public enum URCITables
        {
            /// <summary>
            /// The three URCI members are 1, 2 and 3, the same numbers as the export orders their
            /// scripts write.
            /// </summary>
            URCI_Sample = 1, //1
            URCI_SampleAppliesTo, //2
            URCI_SampleData //3
        }
        /// <summary>
        /// The first six members count from 1 and match the sidewalk list's first six numbers.
        /// Their export orders differ from the values: Sidewalk_InspectionActivity is 3 here and
        /// writes order 2, Sidewalk_Obstruction is 4 and writes 3, and Sidewalk_WorkOrder is 5 and
        /// writes 4.
        /// </summary>
        public enum SidewalkTables
        {
            Sidewalk = 1, //1
            Sidewalk_Inspection, //2
            Sidewalk_InspectionActivity, //3
            Sidewalk_Obstruction, //4
            Sidewalk_WorkOrder, //5
            Sidewalk_WOSidewalk, //6
            /// <summary>
            /// Value 8 has no member. The lookups restart at 9 so that their numbers match the
            /// export order numbers in the sidewalk lookup scripts.
            /// </summary>
            FS_Features, //7

            /// <summary>
            /// Counting resumes from 9. zlkSidewalk_ADACompliance lands on 15 and
            /// zlkSidewalk_WorkReason on 19, the same numbers the sidewalk lookup scripts write as
            /// their export orders.
            /// </summary>
            zlkSidewalk_Condition = 9, //9
            zlkSidewalk_CurbRamp,
            zlkSidewalk_Material,
            zlkSidewalk_Obstruction,
            zlkSidewalk_RelationToStreet,
            zlkSidewalk_SideOfStreet,
            zlkSidewalk_ADACompliance, //15
            zlkSidewalk_Activity,
            zlkSidewalk_OwnerMaintainer,
            zlkSidewalk_WorkAuthorization,
            /// <summary>
            /// The trailing comma after the last member is legal C# and adds no value.
            /// </summary>
            zlkSidewalk_WorkReason, //19
        }
        /// <summary>
        /// Concatenates every module's table scripts in a fixed order. Any runner that executes
        /// them in list order inherits that order, so tables whose scripts insert into
        /// zlkExportTables depend on where that table is created.
        /// </summary>
        public static List<LDCTable> ModuleTableList
        {
            // Returns the cached list when the field is set. Otherwise it builds the list by
            // walking eleven module getters in a fixed order: culvert, driveway, framework,
            // common, guardrail, sign, linear marking, point marking, road, URCI and sidewalk.
            get
            {
                // Built on first access only. Scripts added to a module list later in the process
                // lifetime are not picked up, because the cached list is returned as is.
                if (_ModuleTableList == null)
                {
                    // Position in the finished list follows getter order first, then the order
                    // entries were added within each getter. A runner that walks the list front to
                    // back therefore sees culvert scripts before the framework scripts.
                    _ModuleTableList = new List<LDCTable>();

                    // Each getter read builds a new list. This loop and the ones below iterate a
                    // temporary copy, and that copy is dropped once its entries have been
                    // appended.
                    foreach (LDCTable table in CulvertTableCreationScripts)
                        _ModuleTableList.Add(table);

                    // Driveway follows culvert. The culvert lookup scripts that driveway reuses
                    // (end structure, rating and type) therefore appear twice in the combined
                    // list: once under the culvert module type and once under driveway.
                    foreach (LDCTable table in DrivewayTableCreationScripts)
                        _ModuleTableList.Add(table);

                    // The framework entries include the zlkExportTables script and the DBVersion
                    // script. Within the framework getter, DBVersion is added after the table it
                    // inserts into.
                    foreach (LDCTable table in FrameworkTableCreationScripts)
                        _ModuleTableList.Add(table);

                    // The common entries add FS_Features. Seven module enums list that name, but
                    // it is created only here.
                    foreach (LDCTable table in CommonTableCreationScripts)
                        _ModuleTableList.Add(table);

                    foreach (LDCTable table in GuardrailTableCreationScripts)
                        _ModuleTableList.Add(table);

                    foreach (LDCTable table in SignTableCreationScripts)
                        _ModuleTableList.Add(table);

                    // The linear marking getter reuses the sign work order status and priority
                    // scripts. Those two scripts appear once under sign, which is added earlier,
                    // and again here.
                    foreach (LDCTable table in LMarkTableCreationScripts)
                        _ModuleTableList.Add(table);

                    foreach (LDCTable table in PMarkTableCreationScripts)
                        _ModuleTableList.Add(table);

                    foreach (LDCTable table in RoadTableCreationScripts)
                        _ModuleTableList.Add(table);

                    foreach (LDCTable table in URCITableCreationScripts)
                        _ModuleTableList.Add(table);

                    // Sidewalk is added last. Its lookup constants are ordinary strings rather
                    // than verbatim ones, but they are stored and appended in the same way as the
                    // other scripts.
                    foreach (LDCTable table in SidewalkTableCreationScripts)
                        _ModuleTableList.Add(table);
                }
                // The same list instance is returned on every call. A caller that adds or removes
                // entries changes what every later reader of this property sees.
                return _ModuleTableList;
            }
        }
        /// <summary>
        /// Views select from module tables, so they must run after ModuleTableList has created
        /// those tables.
        /// </summary>
        public static List<LDCTable> ModuleViewList
        {
            // Same lazy build-once pattern as ModuleTableList, fed by six getters plus one entry
            // added inline.
            get
            {
                if (_ModuleViewList == null)
                {
                    _ModuleViewList = new List<LDCTable>();

                    // Road views come first, followed by culvert, sign, guardrail, sidewalk and
                    // point marking. All of these select from tables created through
                    // ModuleTableList.
                    foreach (LDCTable table in RoadViewCreationScripts)
                        _ModuleViewList.Add(table);

                    foreach (LDCTable table in CulvertViewCreationScripts)
                        _ModuleViewList.Add(table);

                    foreach (LDCTable table in SignViewCreationScripts)
                        _ModuleViewList.Add(table);

                    foreach (LDCTable table in GuardrailViewCreationScripts)
                        _ModuleViewList.Add(table);

                    foreach (LDCTable table in SidewalkViewCreationScripts)
                        _ModuleViewList.Add(table);

                    foreach (LDCTable table in PointPMarkViewCreationScripts)
                        _ModuleViewList.Add(table);

                    // The linear marking view has no getter of its own. It is added directly with
                    // number -1, the marker every view getter uses. Because it is appended after
                    // the loops, it is the last view in the list.
                    _ModuleViewList.Add(new LDCTable(-1, RoadsoftModuleType.LinearPavementMarking, "dbo.LMARK_Linear", VIEW_LMARK_DBOLINEAR));
                }
                return _ModuleViewList;
            }
        }
        /// <summary>
        /// Only the sign module contributes extra indexes here. The other modules create their
        /// indexes inside their own table scripts.
        /// </summary>
        public static List<LDCTable> ModuleIndexList
        {
            // Built once from the sign index getter alone, so the cached list holds exactly the
            // two sign index entries.
            get
            {
                if (_ModuleIndexList == null)
                {
                    _ModuleIndexList = new List<LDCTable>();

                    // Both index scripts target SIGN and SIGN_Support, which the sign table
                    // scripts create.
                    foreach (LDCTable table in SignIndexCreationScripts)
                        _ModuleIndexList.Add(table);
                }
                return _ModuleIndexList;
            }
        }

        #region Table Creation Scripts

        /// <summary>
        /// Each getter call allocates a fresh list. The cached ModuleTableList is the place to read
        /// repeatedly.
        /// </summary>
        static List<LDCTable> CulvertTableCreationScripts
        {
            // Builds a new list on every read: twenty-two entries numbered 1 to 22, all tagged
            // with the culvert module type and the CulvertTables enum type.
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Culvert;
                // Each entry receives the table's number, the module type, the enum type that
                // number belongs to, and the script constant. The number is the CulvertTables
                // value of the table the script creates: 1 here for Culvert, matching
                // CulvertTables.Culvert = 1.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_CULVERT));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_MAINT));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_RATINGS));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_WORKORDER));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_WOCULV));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_STREAMCROSSINGSURVEY));
                countList.Add(new LDCTable(7, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_STREAMCROSSINGEROSION));
                countList.Add(new LDCTable(8, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_STREAMCROSSINGSPAN));
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_CULVERTDEFAULT));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_WATER));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_ACTIVITY));
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_ACTIVITYTYPE));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_ENDSTRUCTURE));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_RATING));
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_SHAPE));
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_TYPE));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_UNIT));
                countList.Add(new LDCTable(18, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_WORKAUTHORIZATION));
                countList.Add(new LDCTable(19, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_OUTLETTYPE));
                countList.Add(new LDCTable(20, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_ZLK_MATERIALSUBTYPE));
                countList.Add(new LDCTable(21, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_CULV_INSPECTION));
                // The last enum member, FS_Features, is not created here. The common list creates
                // FS_Features once for all modules.
                countList.Add(new LDCTable(22, moduleType, typeof(LDCTableDefinitions.CulvertTables), TABLE_FW_CountyCityList_VIEW));
                

                return countList;
            }
        }
        /// <summary>
        /// The last three entries run the culvert lookup scripts. A change to those constants
        /// alters the driveway schema too.
        /// </summary>
        static List<LDCTable> DrivewayTableCreationScripts
        {
            // Six entries under the driveway module type and the DrivewayTables enum type. Numbers
            // 1 to 6 are DrivewayTables values, so the culvert lookups are passed as 4, 5 and 6
            // here, not as their CulvertTables values 13, 14 and 16.
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Driveway;
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_DW_DRIVEWAY));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_DW_ZLK_DRIVETYPE));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_DW_ZLK_SURFACETYPE));
                // Running a culvert script here writes the culvert export rows again.
                // zlkCULV_EndStructure inserts order 10 and zlkCULV_Type inserts order 12, both
                // under data type Culvert, while the rating script inserts no export row.
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_CULV_ZLK_ENDSTRUCTURE));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_CULV_ZLK_RATING));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.DrivewayTables), TABLE_CULV_ZLK_TYPE));

                return countList;
            }
        }
        /// <summary>
        /// Seven framework entries under the unspecified module type. Three are numbered through
        /// FWTables, one is pinned to 6, and three are passed by name with number 0.
        /// </summary>
        static List<LDCTable> FrameworkTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Unspecified;
                // FWPRNames, FWSegMst and FWIntersection scripts contain no INSERT into
                // zlkExportTables, so none of the FWTables-numbered entries registers an export
                // row.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.FWTables), TABLE_FW_PRNAMES));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.FWTables), TABLE_FW_SEGMST));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.FWTables), TABLE_FW_INTERSECTION));
                // The number 6 matches FWTables.zlkROAD_Ownership. The enum's gap at 5 leaves no
                // entry between 3 and 6.
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.FWTables), TABLE_ROAD_ZLK_OWNERSHIP));

                // Entries passed a name string and 0 have no module enum behind them. The string
                // is the table name created by the script.
                countList.Add(new LDCTable(0, moduleType, "zlkExportTables", TABLE_EXPORTTABLES));
                // DBVersion comes after zlkExportTables in this list. Its script inserts a row
                // into zlkExportTables with order 1 and data type AAA.
                countList.Add(new LDCTable(0, moduleType, "DBVersion", TABLE_DBVERSION));
                // DBRoadsoftSpecs is a bare CREATE TABLE with no export row and no key.
                countList.Add(new LDCTable(0, moduleType, "DBRoadsoftSpecs", TABLE_DBRSSPECS));

                return countList;
            }
        }
        /// <summary>
        /// Six shared tables. Each is passed by name with number 0 and the unspecified module type,
        /// and none uses an enum type.
        /// </summary>
        static List<LDCTable> CommonTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Unspecified;
                // These shared tables belong to no single module, so they use
                // RoadsoftModuleType.Unspecified and number 0.
                countList.Add(new LDCTable(0, moduleType, "FS_FileStore", TABLE_FS_FILESTORE));
                // FS_Features is created only here, although seven module enums (culvert,
                // driveway, guardrail, sign, point marking, road, sidewalk) each list a member
                // with that name.
                countList.Add(new LDCTable(0, moduleType, "FS_Features", TABLE_FS_FEATURES));
                countList.Add(new LDCTable(0, moduleType, "PS_PhotoStore", TABLE_PS_PHOTOSTORE));
                // FWChange registers export order 2 under data type AAA, the same data type that
                // DBVersion uses with order 1. Its filter picks rows with IsDeleted, IsUpdated or
                // IsNew set.
                countList.Add(new LDCTable(0, moduleType, "FWChange", TABLE_FWCHANGE));
                // The name contains a dot. The script wraps it in brackets so SQLite treats it as
                // one identifier, not a schema-qualified name.
                countList.Add(new LDCTable(0, moduleType, "dbo.zlkMAP_LayerDefaults", TABLE_DBO_ZLKMAP_LAYERDEFAULTS));
                // dbo.zlk_Modules is another dotted name. Its script brackets it so the dot is
                // part of one identifier, in the same way as the layer defaults table.
                countList.Add(new LDCTable(0, moduleType, "dbo.zlk_Modules", TABLE_DBO_ZLK_MODULE));

                return countList;
            }
        }
        /// <summary>
        /// Twenty-four entries numbered 1 to 24 under the guardrail module type and the
        /// GuardrailTables enum type.
        /// </summary>
        static List<LDCTable> GuardrailTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Guardrail;
                // Grail is created before GRAIL_Material, whose export filter reads Grail's flags
                // through GrailID.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_GRAIL));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_MATERIAL));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_GENERICFIELDS));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_GENERICREF));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_INSPECTION));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_MAINTENANCE));
                countList.Add(new LDCTable(7, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_WORKORDER));
                countList.Add(new LDCTable(8, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_WOGRAIL));
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_ACTIVITY));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_BEAM));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_BLOCK));
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_CONDITION));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_END));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_GENERIC1));
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_GENERIC2));
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_GENERIC3));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_GENERIC4));
                countList.Add(new LDCTable(18, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_MATERIAL));
                countList.Add(new LDCTable(19, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_POST));
                countList.Add(new LDCTable(20, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_PURPOSE));
                countList.Add(new LDCTable(21, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_WORKAUTHORIZATION));
                countList.Add(new LDCTable(22, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_WORKREASON));
                countList.Add(new LDCTable(23, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_WORKTYPE));
                // zlkGRAIL_Type closes the guardrail list at 24. Value 25, FS_Features, is left to
                // the common getter.
                countList.Add(new LDCTable(24, moduleType, typeof(LDCTableDefinitions.GuardrailTables), TABLE_GRAIL_ZLK_TYPE));

                return countList;
            }
        }
        /// <summary>
        /// Fifty-nine entries under the sign module type and SignTables: numbers 1 to 48, then 50
        /// to 60.
        /// </summary>
        static List<LDCTable> SignTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Sign;
                // SIGN_Support is created first. SIGN, SIGN_Inspection, SIGN_SignCond and the
                // index scripts all refer to its columns or to SupportID values.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_SUPPORT));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_SIGN));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_INSPECTION));
                // SIGN_MUTCD comes after SIGN, the table its export filter reads through
                // SIGN.MUTCD.
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_MUTCD));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_MAINT));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_COND));
                countList.Add(new LDCTable(7, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO));
                countList.Add(new LDCTable(8, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_MEASUREMENT));
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_VISUAL));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_BLANKET_GROUP));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_CONROL_GROUP));
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_PRODUCT));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_RETRO_TYPE));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_WORKORDER));
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_WOSUPPSIGN));
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_CATEGORYWT));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_CONDITIONWT));
                countList.Add(new LDCTable(18, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_SIGNDEFAULT));
                countList.Add(new LDCTable(19, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_SUPPORTDEFAULT));
                countList.Add(new LDCTable(20, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_MAINTDEFAULT));
                countList.Add(new LDCTable(21, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_INSPECTIONDEFAULT));
                countList.Add(new LDCTable(22, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_NIGHTWT));
                countList.Add(new LDCTable(23, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_OBSTRUCTIONWT));
                countList.Add(new LDCTable(24, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_BACKGROUNDCOLOR));
                countList.Add(new LDCTable(25, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_BACKGROUNDMATERIAL));
                countList.Add(new LDCTable(26, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_BASETYPE));
                countList.Add(new LDCTable(27, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_CONDITION));
                countList.Add(new LDCTable(28, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_DIRECTIONFACES));
                countList.Add(new LDCTable(29, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_FUNCTIONALCATEGORY));
                countList.Add(new LDCTable(30, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_LEGENDCOLOR));
                countList.Add(new LDCTable(31, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_LEGENDMATERIAL));
                countList.Add(new LDCTable(32, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_LOCALETYPE));
                countList.Add(new LDCTable(33, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_OBSTRUCTION));
                countList.Add(new LDCTable(34, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SHEETSHAPE));
                countList.Add(new LDCTable(35, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SIDEOFSTREET));
                countList.Add(new LDCTable(36, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SIGNPAYCODE));
                countList.Add(new LDCTable(37, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPORTPAYCODE));
                countList.Add(new LDCTable(38, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SIGNTYPE));
                countList.Add(new LDCTable(39, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_STATUS));
                countList.Add(new LDCTable(40, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUBSTRATEMATERIAL));
                countList.Add(new LDCTable(41, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPORTMATERIAL));
                countList.Add(new LDCTable(42, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPORTTYPE));
                countList.Add(new LDCTable(43, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_UNIT));
                countList.Add(new LDCTable(44, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_WORKAUTHORIZATION));
                countList.Add(new LDCTable(45, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_WORKREASON));
                countList.Add(new LDCTable(46, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_WORKTYPE));
                countList.Add(new LDCTable(47, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_WOSTATUS));
                // Numbers 47 and 48 reuse the same script constants that the linear marking list
                // passes as 16 and 17.
                countList.Add(new LDCTable(48, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_WOPRIORITY));

                //LDC_v2_21_00
                countList.Add(new LDCTable(50, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_GENERICREF));
                // The generic lookups 51 to 58 register their export rows under data type SIGN, in
                // capitals.
                countList.Add(new LDCTable(51, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_GENERIC1));
                countList.Add(new LDCTable(52, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_GENERIC2));
                countList.Add(new LDCTable(53, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_GENERIC3));
                countList.Add(new LDCTable(54, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_GENERIC4));
                countList.Add(new LDCTable(55, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPGENERIC1));
                countList.Add(new LDCTable(56, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPGENERIC2));
                countList.Add(new LDCTable(57, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPGENERIC3));
                countList.Add(new LDCTable(58, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_ZLK_SUPPGENERIC4));
                countList.Add(new LDCTable(59, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_GENERICFIELDS));
                countList.Add(new LDCTable(60, moduleType, typeof(LDCTableDefinitions.SignTables), TABLE_SIGN_SUPPGENERICFIELDS));

                return countList;
            }
        }
        /// <summary>
        /// View entries pass -1 as their number and identify themselves by the view name string.
        /// </summary>
        static List<LDCTable> SignViewCreationScripts
        {
            // Four sign views, each with number -1 and named by its view name. The two latest
            // views read SIGN_RetroMeasurement and SIGN_RetroVisual, and the two dbo views read
            // SIGN_Support and SIGN.
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Sign;
                // Both latest views group by RetroID, take MAX(Date) and join back on RetroID and
                // Date, then order the output by RetroID.
                countList.Add(new LDCTable(-1, moduleType, "SignRetroMeasurementLatest_VIEW", VIEW_SIGN_RETROMEASUREMENTLATEST));
                countList.Add(new LDCTable(-1, moduleType, "SignRetroVisualLatest_VIEW", VIEW_SIGN_RETROVISUALLATEST));
                // Names like dbo.SIGN_Support are view names with a literal dot, quoted with
                // brackets in the view scripts.
                countList.Add(new LDCTable(-1, moduleType, "dbo.SIGN_Support", VIEW_SIGN_DBOSIGN_SUPPORT));
                // The dbo.SIGN view selects from SIGN and names its blank second column MMUTCD.
                countList.Add(new LDCTable(-1, moduleType, "dbo.SIGN", VIEW_SIGN_DBOSIGN));

                return countList;
            }
        }
        /// <summary>
        /// Two index entries, both with number -1 and named by their index names.
        /// </summary>
        static List<LDCTable> SignIndexCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Sign;
                // These duplicate the columns of idx_SIGN_SupportID and idx_SIGN_Support_PRNo,
                // which the table scripts already create, but under different index names. Both
                // sets can therefore exist side by side.
                countList.Add(new LDCTable(-1, moduleType, "Index_SIGN_SupportID", INDEX_SIGN_SUPPORTID));
                // Targets SIGN_Support.PRNo, the same column as idx_SIGN_Support_PRNo in the
                // support table script.
                countList.Add(new LDCTable(-1, moduleType, "Index_SIGN_Support_PRNo", INDEX_SIGN_SUPPORT_PRNO));

                return countList;
            }
        }
        /// <summary>
        /// A single guardrail view.
        /// </summary>
        static List<LDCTable> GuardrailViewCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Guardrail;
                // The name string is dbo.Grail, while the script creates [dbo.GRAIL] from table
                // GRAIL. The two differ only in letter case.
                countList.Add(new LDCTable(-1, moduleType, "dbo.Grail", VIEW_GRAIL_DBOGRAIL));

                return countList;
            }
        }
        /// <summary>
        /// The dbo view the point marking custom fields key on, as the culvert and guardrail ones do.
        /// </summary>
        static List<LDCTable> PointPMarkViewCreationScripts
        {
            // Uses a collection initializer instead of the add-and-return pattern of the other
            // getters. It still yields a fresh one-element list on each read.
            get
            {
                return new List<LDCTable> { new LDCTable(-1, RoadsoftModuleType.PointPavementMarking, "dbo.PMARK_Point", VIEW_PMARK_DBOPOINT) };
            }
        }
        /// <summary>
        /// Point marking dbo view: ID and the three change flags from PMARK_Point, with a blank
        /// string as PRNo even though PMARK_Point has its own PRNo column.
        /// </summary>
        const string VIEW_PMARK_DBOPOINT = @"CREATE VIEW [dbo.PMARK_Point] AS SELECT p.ID, '' AS PRNo, p.IsNew, p.IsUpdated, p.IsDeleted FROM PMARK_Point p ";
        /// <summary>
        /// Linear marking dbo view. Unlike the other dbo views, its second column carries a real
        /// value, LMARK_Linear.Segment, rather than a blank string.
        /// </summary>
        const string VIEW_LMARK_DBOLINEAR = @"CREATE VIEW [dbo.LMARK_Linear] AS SELECT l.ID, l.Segment, l.IsNew, l.IsUpdated, l.IsDeleted FROM LMARK_Linear l ";
        /// <summary>
        /// A single culvert view.
        /// </summary>
        static List<LDCTable> CulvertViewCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Culvert;
                // The view name string matches the bracketed name created by the script. The
                // script selects from CULVERT, which names the Culvert table in different letter
                // case.
                countList.Add(new LDCTable(-1, moduleType, "dbo.Culvert", VIEW_CULVERT_DBOCULVERT));

                return countList;
            }
        }
        /// <summary>
        /// Eighteen entries numbered 0 to 17 under the linear marking module type and the
        /// LinearMarkTables enum type.
        /// </summary>
        static List<LDCTable> LMarkTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.LinearPavementMarking;
                // Starts at 0 to match LinearMarkTables, whose first member has value 0.
                countList.Add(new LDCTable(0, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_LINEARSEGMENT));
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_LINEAR));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_COLOR));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_LINEAR_TYPE));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_MATERIAL));
                // The constant name says PMARK, but the script creates LMARK_zlk_LatOffset.
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_ZLKPMARK_LATOFFSET));
                // TABLE_PMARK_LINEAR_PARTIAL creates LMARK_LinearPartial, so number 6 is
                // LinearMarkTables.LMARK_LinearPartial despite the PMARK in the constant's name.
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_PMARK_LINEAR_PARTIAL));
                countList.Add(new LDCTable(7, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_SAFETY_PRIORITY));
                countList.Add(new LDCTable(8, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_INSPECTION));
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_CONDITION));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_PROJECT));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_PROJECT_FW_SEG_MST));
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_CONTRACTOR));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_ZLK_PROJECT_NUMBER));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LMARK_DATA_COLLECT));
                // TABLE_LINEAR_DEFAULTS creates LMARK_LinearDefaults, enum value 15, which
                // registers export order 3.
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_LINEAR_DEFAULTS));
                // Reuses the sign scripts for zlkWO_Status and zlkWO_Priority. Both modules share
                // one definition of these tables.
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_SIGN_ZLK_WOSTATUS));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.LinearMarkTables), TABLE_SIGN_ZLK_WOPRIORITY));

                return countList;
            }
        }
        /// <summary>
        /// Eleven entries. The first six are numbered through PointMarkTables; the remaining five
        /// are passed by name with numbers 8 to 12 and no enum type.
        /// </summary>
        static List<LDCTable> PMarkTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.PointPavementMarking;
                // PMARK_Point comes first. The maintenance entry after it refers to points through
                // PMarkID.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_POINT));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_MAINTENANCE));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_MATERIAL));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_COLOR));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_POINTTYPE));
                // TABLE_PMARK_WORKTYPE creates zlkPMARK_WorkType, which is PointMarkTables value 6
                // and registers export order 6.
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.PointMarkTables), TABLE_PMARK_WORKTYPE));
                // Named directly: the sync reads PointMarkTables in the order of the server's result sets, which hold no work orders.
                countList.Add(new LDCTable(8, moduleType, "PMARK_WorkOrder", TABLE_PMARK_WORKORDER));
                // The named entries use numbers equal to the export orders their scripts write: 8
                // for the work order, then 9 to 12 for the link table and the three lookups.
                countList.Add(new LDCTable(9, moduleType, "PMARK_WOPMark", TABLE_PMARK_WOPMARK));
                countList.Add(new LDCTable(10, moduleType, "zlkPMARK_Activity", TABLE_PMARK_ZLK_ACTIVITY));
                countList.Add(new LDCTable(11, moduleType, "zlkPMARK_ActivityType", TABLE_PMARK_ZLK_ACTIVITYTYPE));
                countList.Add(new LDCTable(12, moduleType, "zlkPMARK_WorkAuthorization", TABLE_PMARK_ZLK_WORKAUTHORIZATION));

                return countList;
            }
        }
        /// <summary>
        /// Thirty-one entries under the road module type and RoadTables: 1 to 21, 23 to 27 and 29
        /// to 33.
        /// </summary>
        static List<LDCTable> RoadTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Road;
                // ROAD_Segment comes first. Every later road filter that reads segment flags
                // queries this table.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_SEGMENT));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_RATINGHISTORY));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ALIASSEGMENT));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_SURFACESUBTYPE));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_TREATMENT));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_MS_CURVE));
                countList.Add(new LDCTable(7, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_MS_CurveDetail));
                countList.Add(new LDCTable(8, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_CURBANDGUTTER));
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_CURBANDGUTTERCONFIG));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_CURBREVEAL));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_SHOULDERTYPE));
                // zlkROAD_ACT51 is value 12. Its script has no INSERT, so it is created but not
                // registered for export.
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_ACT51));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_BASECONDITION));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_DRAINAGECONDITION));
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_FUNCTIONCLASS));
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_RIDE));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_RESTRICTTYPE));
                countList.Add(new LDCTable(18, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_RATINGSTATUS));
                countList.Add(new LDCTable(19, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_SURFACERATING));
                countList.Add(new LDCTable(20, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_SURFACERATINGGRAVEL));
                countList.Add(new LDCTable(21, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_SURFACETYPE));
                // Number 22 is skipped, and 28 (FS_Features) comes from the common list.
                countList.Add(new LDCTable(23, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_GENERICREF)); //lookups added for v2_21_00
                countList.Add(new LDCTable(24, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_GENERIC1));
                countList.Add(new LDCTable(25, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_GENERIC2));
                countList.Add(new LDCTable(26, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_GENERIC3));
                countList.Add(new LDCTable(27, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_GENERIC4));
                // The three IBR tables, numbers 29 to 31, are created without export rows.
                countList.Add(new LDCTable(29, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_IBR_PRESETS));
                countList.Add(new LDCTable(30, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_IBR_LATEST));
                countList.Add(new LDCTable(31, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_ROAD_ZLK_IBRRATINGS));
                // PROJECT and PROJ_Segment close the list with values 32 and 33. Their scripts
                // register export orders 17 and 18 with empty filters.
                countList.Add(new LDCTable(32, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_PROJECT));
                countList.Add(new LDCTable(33, moduleType, typeof(LDCTableDefinitions.RoadTables), TABLE_PROJ_SEGMENT));

                return countList;
            }
        }
        /// <summary>
        /// A single road view.
        /// </summary>
        static List<LDCTable> RoadViewCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Road;
                // The name string dbo.ROAD_Segment is also the bracketed view name the script
                // creates.
                countList.Add(new LDCTable(-1, moduleType, "dbo.ROAD_Segment", VIEW_ROAD_DBOROAD));

                return countList;
            }
        }
        /// <summary>
        /// Three URCI entries under the URCI sample module type and the URCITables enum type.
        /// </summary>
        static List<LDCTable> URCITableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.URCISample;
                // All three entries pass 1 instead of the URCITables value of each table.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.URCITables), TABLE_URCI_URCI_SAMPLE));
                // URCI_SampleAppliesTo and URCI_SampleData both follow URCI_Sample's IsNew flag
                // through SampleID, so they come after it.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.URCITables), TABLE_URCI_URCI_SAMPLEAPPLIESTO));
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.URCITables), TABLE_URCI_URCI_SAMPLEDATA));

                return countList;
            }
        }
        /// <summary>
        /// Seventeen sidewalk entries: 1 to 6 and 9 to 19.
        /// </summary>
        static List<LDCTable> SidewalkTableCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Sidewalk;
                // Every sidewalk script creates a bracketed dbo.* table, so names such as
                // dbo.Sidewalk are single identifiers that include the dot.
                countList.Add(new LDCTable(1, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK));
                countList.Add(new LDCTable(2, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK_INSPECTION));
                countList.Add(new LDCTable(3, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK_INSPECTIONACTIVITY));
                countList.Add(new LDCTable(4, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK_OBSTRUCTION));
                countList.Add(new LDCTable(5, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK_WORKORDER));
                countList.Add(new LDCTable(6, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_SIDEWALK_WO_SIDEWALK));

                // The lookups start at 9, the first SidewalkTables value after the gap.
                countList.Add(new LDCTable(9, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_CONDITION));
                countList.Add(new LDCTable(10, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_CURBRAMP));
                countList.Add(new LDCTable(11, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_MATERIAL));
                countList.Add(new LDCTable(12, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_OBSTRUCTION));
                countList.Add(new LDCTable(13, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_RELATIONTOSTREET));
                countList.Add(new LDCTable(14, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_SIDEOFSTREET));
                countList.Add(new LDCTable(15, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_ADACOMPLIANCE));
                countList.Add(new LDCTable(16, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_ACTIVITY));
                countList.Add(new LDCTable(17, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_OWNERMAINTAINER));
                countList.Add(new LDCTable(18, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_WORKAUTHORIZATION));
                countList.Add(new LDCTable(19, moduleType, typeof(LDCTableDefinitions.SidewalkTables), TABLE_SW_ZLK_WORKREASON));

                return countList;
            }
        }
        /// <summary>
        /// Returns an empty list. ModuleViewList still iterates it, so adding a sidewalk view here
        /// needs no other change.
        /// </summary>
        static List<LDCTable> SidewalkViewCreationScripts
        {
            get
            {
                List<LDCTable> countList = new List<LDCTable>();

                RoadsoftModuleType moduleType = RoadsoftModuleType.Sidewalk;

                return countList;
            }
        }

        #endregion
        #region Culvert

        #region Tables

        /// <summary>
        /// Each script holds several statements separated by semicolons: CREATE TABLE, any indexes,
        /// then export rows. It must be run by a call that executes every statement in the text, or
        /// the export rows are lost.
        /// </summary>
        const string TABLE_CULV_CULVERT = @"CREATE TABLE Culvert (ID INTEGER NOT NULL PRIMARY KEY,
                                    UserCvrtNo varchar(20) DEFAULT '',
                                    PRNo INTEGER,
                                    MP NUMERIC(6,3),
                                    RefMiles NUMERIC(6,3), 
                                    PtID varchar(40) DEFAULT '',
                                    FWSegID INTEGER,
                                    Waterway SMALLINT,
                                    Type SMALLINT,
                                    Shape TINYINT,
                                    SkewAngle SMALLINT,
                                    NumCulvs SMALLINT,
                                    DateBuilt SmallDateTime DEFAULT '1900-01-01 00:00:00', 
                                    fInLkesAct BIT,
                                    fWetProAct BIT,
                                    sDesc varchar(50) DEFAULT '',
                                    Memo TEXT DEFAULT '',
                                    EntrStruct SMALLINT,
                                    ExitStruct SMALLINT,
                                    Latitude FLOAT,
                                    Longitude FLOAT,
                                    LatitudeEntrance FLOAT,
                                    LongitudeEntrance FLOAT,
                                    LatitudeExit FLOAT,
                                    LongitudeExit FLOAT,
                                    SMActivity TINYINT,
                                    SMMonth SMALLINT, 
                                    SMYear SMALLINT,
                                    SMCulvType INTEGER,
                                    bGPS BIT,
                                    Height DECIMAL(4,1),
                                    Width DECIMAL(4,1),
                                    SizeUnit SMALLINT,
                                    WidthUnit SMALLINT,
                                    Length DECIMAL(5,1), 
                                    LengthUnit SMALLINT,
                                    Span DECIMAL(4,1),
                                    SpanUnit SMALLINT,
                                    Rise DECIMAL(4,1),
                                    RiseUnit SMALLINT,
                                    DepthCovr DECIMAL(4,1),
                                    CovrUnit SMALLINT, 
                                    UpRoadElev DECIMAL(8,3),
                                    DnRoadElev DECIMAL(8,3),
                                    UpInvertElev DECIMAL(8,3),
                                    DnInvertElev DECIMAL(8,3),
                                    ElevUnit SMALLINT, 
                                    MaterialType tinyint, 
                                    MaterialSubType tinyint, 
                                    SMMaterialType tinyint, 
                                    SMMaterialSubType tinyint,
                                    ShapeType tinyint, 
                                    WallThickness DECIMAL(5,1),
                                    WallThicknessUnit SMALLINT,
                                    WallThicknessNote VARCHAR(500),
                                    OwnerCode int,
                                    CustodianCode int,
                                    IsDeleted BIT,
                                    IsAdjusted BIT,
                                    IsUpdated BIT, IsNew BIT);

                                    CREATE INDEX idx_Culvert_PRNo ON Culvert (PRNo);
                                    INSERT INTO zlkExportTables VALUES (1,'Culvert','Culvert','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_Culvert_FEA','Culvert',' WHERE ID IN (SELECT DISTINCT ID FROM Culvert WHERE IsAdjusted=1 OR IsNew=1)');
                                    INSERT INTO zlkExportTables VALUES (51,'TTK_Culvert_GEO','Culvert',' WHERE UID IN (SELECT DISTINCT UID FROM Culvert 
                                                                                                   INNER JOIN TTK_Culvert_FEA ON Culvert.ID=TTK_Culvert_FEA.ID
                                                                                                   WHERE IsAdjusted=1 OR IsNew=1)') ";

        /// <summary>
        /// The defaults row has no key or change flags. Its empty filter registers the table
        /// without a WHERE clause.
        /// </summary>
        const string TABLE_CULV_CULVERTDEFAULT = @"CREATE TABLE CULV_Defaults (Waterway SMALLINT, MaterialType TINYINT, MaterialSubtype SMALLINT, ShapeType TINYINT, SkewAngle SMALLINT, 
   NumCulvs SMALLINT, fInLkesAct BIT, fWetProAct BIT, sDesc varchar(50) DEFAULT '', 
   EntrStruct SMALLINT, ExitStruct SMALLINT, fUseDefaults BIT, Height DECIMAL(4,1), Width DECIMAL(4,1), SizeUnit SMALLINT, WidthUnit SMALLINT, Length DECIMAL(5,1), 
   LengthUnit SMALLINT, Span DECIMAL(4,1), SpanUnit SMALLINT, Rise DECIMAL(4,1), RiseUnit SMALLINT, DepthCovr DECIMAL(4,1), CovrUnit SMALLINT);
INSERT INTO zlkExportTables VALUES (2,'CULV_Defaults','Culvert','')";

        /// <summary>
        /// The key is the pair (ID, CulvertID), so the same ID may repeat across culverts.
        /// Maintenance rows are append-only as far as export goes: only IsNew is checked.
        /// </summary>
        const string TABLE_CULV_MAINT = @"CREATE TABLE CULV_Maint (ID INTEGER NOT NULL, CulvertID INTEGER NOT NULL, MaintDate SmallDateTime, Activity TINYINT, 
                                   ActType TINYINT, Authorizat TINYINT, Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1, PRIMARY KEY (ID,CulvertID));
                                   INSERT INTO zlkExportTables VALUES (3,'CULV_Maint','Culvert','WHERE IsNew=1') ";

        /// <summary>
        /// Same shape as CULV_Maint: composite key (ID, CulvertID), IsNew defaulting to 1, and
        /// export order 4 filtered on IsNew alone.
        /// </summary>
        const string TABLE_CULV_RATINGS = @"CREATE TABLE CULV_Ratings (ID INTEGER NOT NULL, CulvertID INTEGER NOT NULL, RateDate SmallDateTime, Rating SMALLINT, 
                                    ChnnlRatng SMALLINT, WatrwayRtg SMALLINT,  Memo TEXT DEFAULT '', Inspector TEXT DEFAULT '', IsNew BIT DEFAULT 1, PRIMARY KEY (ID, CulvertID));
                                    INSERT INTO zlkExportTables VALUES (4,'CULV_Ratings','Culvert','WHERE IsNew=1') ";

        /// <summary>
        /// IsDeleted is not part of this export filter, although the table has the column.
        /// CULV_WOCulv below does test it.
        /// </summary>
        const string TABLE_CULV_WORKORDER = @"CREATE TABLE CULV_WorkOrder (ID INTEGER NOT NULL PRIMARY KEY, Status SMALLINT, woPriority SMALLINT, 
                                    EnteredDate SmallDateTime, ComplDate SmallDateTime, ShortDesc varchar(100) DEFAULT '', Description TEXT DEFAULT '', WorkAuthBy varchar(50) DEFAULT '', 
                                    AssignedTo varchar(50) DEFAULT '', WorkerComments TEXT DEFAULT '', UserWorkOrderID TEXT DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    INSERT INTO zlkExportTables VALUES (5,'CULV_WorkOrder','Culvert',' WHERE IsUpdated=1 OR IsNew=1 ')";

        /// <summary>
        /// Link rows between work orders and culverts, keyed by (WOItemID, CulvertID). All three
        /// flags feed export order 6, so a removed link is still selected while IsDeleted=1.
        /// </summary>
        const string TABLE_CULV_WOCULV = @"CREATE TABLE CULV_WOCulv (WOItemID INTEGER NOT NULL, CulvertID INTEGER NOT NULL, Activity TINYINT, IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1, PRIMARY KEY(WOItemID, CulvertID));
                                     INSERT INTO zlkExportTables VALUES (6,'CULV_WOCulv','Culvert','WHERE IsUpdated=1 OR IsNew=1 OR IsDeleted=1')";

        /// <summary>
        /// Waterway names are exported only when a changed culvert references them. The subquery
        /// reads Culvert.Waterway, so unreferenced names stay local.
        /// </summary>
        const string TABLE_CULV_WATER = @"CREATE TABLE CULV_Water (ID INTEGER NOT NULL PRIMARY KEY, Name varchar(50) DEFAULT '');
                                   INSERT INTO zlkExportTables VALUES (7,'CULV_Water','Culvert',' WHERE ID IN (SELECT DISTINCT Waterway FROM Culvert WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1)')";

        #region 2.28.00

        /// <summary>
        /// Numeric measurements default to -1 and coded fields to 0. Code that reads these columns
        /// must handle -1 as well as real values.
        /// </summary>
        const string TABLE_CULV_STREAMCROSSINGSURVEY = @"CREATE TABLE CULV_StreamCrossingSurvey (ID INTEGER NOT NULL PRIMARY KEY, CulvertID INTEGER NOT NULL, SiteID varchar(50) DEFAULT (''), Observers varchar(50) DEFAULT (''),
                                              SurveyDate smalldatetime NOT NULL, AdjacentLandowner TEXT DEFAULT (''), LocationComments TEXT DEFAULT (''), CrossingType SMALLINT DEFAULT 1, OutletType SMALLINT DEFAULT 0, 
                                              SubstrateInStructure SMALLINT DEFAULT 0, GeneralCondition SMALLINT DEFAULT 0, PluggedPercent SMALLINT DEFAULT -1, PluggedLocation SMALLINT DEFAULT 0, CrushedPercent SMALLINT DEFAULT -1, 
                                              CrushedLocation SMALLINT DEFAULT 0, IsRustedThrough BIT DEFAULT 0, StructureInterior SMALLINT DEFAULT 0, StructureWaterDepthInlet DECIMAL(6, 1) DEFAULT -1, StructureWaterDepthOutlet DECIMAL(6, 1) DEFAULT -1, 
                                               StructureEmbeddedDepthInlet DECIMAL(6, 1) DEFAULT -1, StructureEmbeddedDepthOutlet DECIMAL(6, 1) DEFAULT -1, StructureWaterVelocityInlet DECIMAL(6, 1) DEFAULT -1, 
                                               StructureWaterVelocityOutlet DECIMAL(6, 1) DEFAULT -1, StructureWaterVelocityMeasured DECIMAL(6, 1) DEFAULT -1, StructureWaterVelocityMeasuredWith SMALLINT DEFAULT 0, 
                                               IsPerched BIT DEFAULT 0, PerchHeight DECIMAL(6, 1) DEFAULT -1, StreamFlow SMALLINT DEFAULT 0, IsScourPoolPresent BIT DEFAULT 0, ScourPoolLength DECIMAL(6, 1) DEFAULT -1, 
                                               ScourPoolWidth DECIMAL(6, 1) DEFAULT -1, ScourPoolDepth DECIMAL(6, 1) DEFAULT -1, IsUpstreamPondPresent BIT DEFAULT 0, UpstreamPondLength DECIMAL(6, 1) DEFAULT -1, 
                                               UpstreamPondWidth DECIMAL(6, 1) DEFAULT -1, RiffleWaterDepth DECIMAL(6, 1) DEFAULT -1, RiffleBankfullWidth DECIMAL(6, 1) DEFAULT -1, RiffleWettedWidth DECIMAL(6, 1) DEFAULT -1, 
                                               RiffleWaterVelocity DECIMAL(6, 1) DEFAULT -1, RiffleMeasuredWith SMALLINT DEFAULT 0, RiffleSubstrate SMALLINT DEFAULT 0, RoadSurface SMALLINT DEFAULT 0, RoadCondition SMALLINT DEFAULT 0, 
                                               RoadWidth DECIMAL(6, 1) DEFAULT -1, LocationOfLowPoint SMALLINT DEFAULT 0, RunOffPath SMALLINT DEFAULT 0, FillDepthUpStream DECIMAL(6, 1) DEFAULT -1, FillDepthDownStream DECIMAL(6, 1) DEFAULT -1, 
                                               SlopeUpStream SMALLINT DEFAULT 0, SlopeDownStream SMALLINT DEFAULT 0, ApproachLengthLeft DECIMAL(6, 1) DEFAULT -1, ApproachLengthRight DECIMAL(6, 1) DEFAULT -1, 
                                              ApproachSlopeLeft SMALLINT DEFAULT 0, ApproachSlopeRight SMALLINT DEFAULT 0, VegetationDitchLeft SMALLINT DEFAULT 0, VegetationDitchRight SMALLINT DEFAULT 0, 
                                              IsErosionPresent BIT DEFAULT 0, IsErosionCorrectable BIT DEFAULT 0, ErosionExtent SMALLINT DEFAULT 0, ErosionNotes TEXT DEFAULT (''), IsPrioritySite BIT DEFAULT 0, 
                                              PriorityReason SMALLINT DEFAULT 0, PriorityComments TEXT DEFAULT (''), FutureVisit BIT DEFAULT 0, FutureComments TEXT DEFAULT (''), NonNativeInvasiveSpecies BIT DEFAULT 0, 
                                              SpeciesObserved TEXT DEFAULT (''), IsHeadChanged BIT DEFAULT 0, HeadChangeComments TEXT DEFAULT (''), IsBackwatered BIT DEFAULT 0, BackwaterComments TEXT DEFAULT (''),
                                               IsOvertopping BIT DEFAULT 0, OvertoppingComments TEXT DEFAULT (''), IsSubstrateEntireLength BIT DEFAULT 0, CalculatedPassability DECIMAL(4, 1) DEFAULT -1,
                                               DefinedPassability DECIMAL(4, 1) DEFAULT -1, PassabilityComments TEXT DEFAULT (''), IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1,
                                              PhotoInlet varchar(50) DEFAULT '', PhotoOutlet varchar(50) DEFAULT '', PhotoUpstream varchar(50) DEFAULT '', 
                                              PhotoDownstream varchar(50) DEFAULT '', PhotoLeftApproach varchar(50) DEFAULT '', PhotoRightApproach varchar(50) DEFAULT '');
                                              INSERT INTO zlkExportTables VALUES (14,'CULV_StreamCrossingSurvey','Culvert',' WHERE IsUpdated=1 OR IsNew=1  OR IsDeleted=1')";

        /// <summary>
        /// Erosion rows carry no change flags. They follow their parent survey: any survey that is
        /// updated or new exports all its erosion rows. A survey flagged only IsDeleted does not
        /// pull its erosion rows.
        /// </summary>
        const string TABLE_CULV_STREAMCROSSINGEROSION = @"CREATE TABLE CULV_StreamCrossingErosion (ID INTEGER NOT NULL PRIMARY KEY, SurveyID INTEGER NOT NULL,	Location SMALLINT DEFAULT 0,
                                                Length DECIMAL(6, 1) DEFAULT -1, Width DECIMAL(6, 1) DEFAULT -1, Depth DECIMAL(6, 1) DEFAULT -1, IsReachingStream BIT DEFAULT 0, MaterialEroded SMALLINT DEFAULT 0);
                                               INSERT INTO zlkExportTables VALUES (15,'CULV_StreamCrossingErosion','Culvert',' WHERE SurveyID IN (SELECT DISTINCT ID FROM CULV_StreamCrossingSurvey WHERE IsUpdated=1 OR IsNew=1)')";

        /// <summary>
        /// Same rule as erosion: span rows are selected through SurveyID and the parent survey's
        /// flags.
        /// </summary>
        const string TABLE_CULV_STREAMCROSSINGSPAN = @"CREATE TABLE CULV_StreamCrossingSpan (ID INTEGER NOT NULL PRIMARY KEY, SurveyID INTEGER NOT NULL,	SpanNumber SMALLINT DEFAULT 0, 
                                             Length DECIMAL(6, 1) DEFAULT -1, Width DECIMAL(6, 1) DEFAULT -1, Height DECIMAL(6, 1) DEFAULT -1, Material SMALLINT DEFAULT 0);
                                             INSERT INTO zlkExportTables VALUES (16,'CULV_StreamCrossingSpan','Culvert',' WHERE SurveyID IN (SELECT DISTINCT ID FROM CULV_StreamCrossingSurvey WHERE IsUpdated=1 OR IsNew=1)')";

        #endregion

        #region zlk tables

        /// <summary>
        /// The lookups in this region share the Code, Description and Abbreviation shape and
        /// register an empty filter clause. zlkCULV_Activity registers export order 8 under data
        /// type Culvert.
        /// </summary>
        const string TABLE_CULV_ZLK_ACTIVITY = @"CREATE TABLE zlkCULV_Activity (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (8,'zlkCULV_Activity','Culvert','')";

        /// <summary>
        /// Order 9, same shape and empty filter.
        /// </summary>
        const string TABLE_CULV_ZLK_ACTIVITYTYPE = @"CREATE TABLE zlkCULV_ActivityType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                           INSERT INTO zlkExportTables VALUES (9,'zlkCULV_ActivityType','Culvert','')";

        /// <summary>
        /// Order 10 under data type Culvert. The driveway list runs this same script, so that run
        /// also writes data type Culvert, not Driveway.
        /// </summary>
        const string TABLE_CULV_ZLK_ENDSTRUCTURE = @"CREATE TABLE zlkCULV_EndStructure (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                           INSERT INTO zlkExportTables VALUES (10,'zlkCULV_EndStructure','Culvert','')";

        /// <summary>
        /// No export row is inserted, so this lookup is created locally but never registered for
        /// export.
        /// </summary>
        const string TABLE_CULV_ZLK_RATING = @"CREATE TABLE zlkCULV_Rating (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Order 11 under Culvert, with an empty filter.
        /// </summary>
        const string TABLE_CULV_ZLK_SHAPE = @"CREATE TABLE zlkCULV_Shape (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (11,'zlkCULV_Shape','Culvert','')";

        /// <summary>
        /// Order 12. The driveway list also runs this script, and it always registers under
        /// Culvert.
        /// </summary>
        const string TABLE_CULV_ZLK_TYPE = @"CREATE TABLE zlkCULV_Type (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                     INSERT INTO zlkExportTables VALUES (12,'zlkCULV_Type','Culvert','')";

        /// <summary>
        /// Code has no primary key here, so duplicate codes are accepted.
        /// </summary>
        const string TABLE_CULV_ZLK_UNIT = @"CREATE TABLE zlkCULV_Unit (Code INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Order 13, the last of the original culvert lookup orders before the survey tables' 14 to
        /// 16.
        /// </summary>
        const string TABLE_CULV_ZLK_WORKAUTHORIZATION = @"CREATE TABLE zlkCULV_WorkAuthorization (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                               INSERT INTO zlkExportTables VALUES (13,'zlkCULV_WorkAuthorization','Culvert','')";

        #endregion

        /// <summary>
        /// Order 17, following the survey tables' orders 14 to 16.
        /// </summary>
        const string TABLE_CULV_ZLK_OUTLETTYPE = @"CREATE TABLE zlkCULV_OutletType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                     INSERT INTO zlkExportTables VALUES (17,'zlkCULV_OutletType','Culvert','')";

        /// <summary>
        /// Abbreviation is varchar(20) here, shorter than the varchar(50) used by the other culvert
        /// lookups. Registers order 18.
        /// </summary>
        const string TABLE_CULV_ZLK_MATERIALSUBTYPE = @"CREATE TABLE zlkCULV_MaterialSubType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(20) DEFAULT '');
                                     INSERT INTO zlkExportTables VALUES (18,'zlkCULV_MaterialSubType','Culvert','')";


        /// <summary>
        /// Inspections are exported only while IsNew=1. Edits to an already exported inspection are
        /// not selected.
        /// </summary>
        const string TABLE_CULV_INSPECTION = @"CREATE TABLE CULV_Inspection(ID int NOT NULL, CulvertID int NOT NULL, InspectionDate smalldatetime NOT NULL, VicinityAndAppurtenantStructures tinyint DEFAULT 0, 
   vasRoadway tinyint DEFAULT 0, vasRoadwayPavement tinyint DEFAULT 0, vasRoadwayShoulders tinyint DEFAULT 0, vasRoadwayGuardrail tinyint DEFAULT 0, vasRoadwaySlopeStability tinyint DEFAULT 0, 
   vasRoadwayEmbankmentErosion tinyint DEFAULT 0, vasChannelScour tinyint DEFAULT 0, vasChannelScourChannelAlignment tinyint DEFAULT 0, vasChannelScourBankErosion tinyint DEFAULT 0, 
   vasChannelScourExistingProtection tinyint DEFAULT 0, vasChannelScourBlockage tinyint DEFAULT 0, vasEndTreatments tinyint DEFAULT 0, vasEndTreatmentsConcreteDamage tinyint DEFAULT 0, 
   vasEndTreatmentsConcreteCracking tinyint DEFAULT 0, vasEndTreatmentsMetalCorrosion tinyint DEFAULT 0, vasEndTreatmentsMetalDeformation tinyint DEFAULT 0, vasEndTreatmentsScour tinyint DEFAULT 0, 
   vasEndTreatmentsSettlement tinyint DEFAULT 0, CulvertBarrel tinyint DEFAULT 0, cbConcreteSlabbing tinyint DEFAULT 0, cbConcreteCracking tinyint DEFAULT 0, cbConcreteDeterioration tinyint DEFAULT 0, 
   cbConcreteJointSeparation tinyint DEFAULT 0, cbConcreteJointCracking tinyint DEFAULT 0, cbConcreteBarrelAlignment tinyint DEFAULT 0, cbConcreteInfiltrationExfiltration tinyint DEFAULT 0, 
   cbMetalShape tinyint DEFAULT 0, cbMetalSurfaceDamage tinyint DEFAULT 0, cbMetalAbrasion tinyint DEFAULT 0, cbMetalCorrosion tinyint DEFAULT 0, cbMetalJointSeparation tinyint DEFAULT 0, 
   cbMetalSeamAlignment tinyint DEFAULT 0, cbMetalSeamBoltsFasteners tinyint DEFAULT 0, cbMetalSeamBoltHoles tinyint DEFAULT 0, cbMetalBarrelAlignment tinyint DEFAULT 0, 
   cbMetalInfiltrationExfiltration tinyint DEFAULT 0, cbPlasticShape tinyint DEFAULT 0, cbPlasticSurfaceDamage tinyint DEFAULT 0, cbPlasticBucklingSplitsCracking tinyint DEFAULT 0, 
   cbPlasticJointSeparation tinyint DEFAULT 0, cbPlasticBarrelAlignment tinyint DEFAULT 0, cbPlasticInfiltrationExfiltration tinyint DEFAULT 0, cbMasonryUnitsMovement tinyint DEFAULT 0, 
   cbMasonryMortar tinyint DEFAULT 0, cbMasonryEfflorescence tinyint DEFAULT 0, cbTimberDistortion tinyint DEFAULT 0, cbTimberAbrasionImpactDamage tinyint DEFAULT 0, 
   cbTimberStructuralCracks tinyint DEFAULT 0, cbTimberChecksShakes tinyint DEFAULT 0, cbTimberDelamination tinyint DEFAULT 0, cbTimberDecay tinyint DEFAULT 0, 
   cbTimberConnectionsMissingMembers tinyint DEFAULT 0, Inspector TEXT DEFAULT '', Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1, PRIMARY KEY (ID, CulvertID));
INSERT INTO zlkExportTables VALUES (19,'CULV_Inspection','Culvert','WHERE IsNew=1') ";

        #endregion
        #region VIEWS

        /// <summary>
        /// Exposes only the ID and change flags, with a blank UniqueID column. Its shape matches
        /// the other dbo.* views, so one reader can handle any module.
        /// </summary>
        const string VIEW_CULVERT_DBOCULVERT = @"CREATE VIEW [dbo.Culvert] AS SELECT c.ID, '' AS UniqueID, c.IsNew, c.IsUpdated, c.IsDeleted FROM CULVERT c ";

        #endregion

        /// <summary>
        /// A real table despite the _VIEW suffix. The CulvertTables enum and the culvert list both
        /// refer to it by this name.
        /// </summary>
        const string TABLE_FW_CountyCityList_VIEW = @"CREATE TABLE FW_CountyCityList_VIEW (Code INT NOT NULL PRIMARY KEY, Jurisdiction varchar(255));
INSERT INTO zlkExportTables VALUES (20,'FW_CountyCityList_VIEW','Culvert','') ";

        #endregion
        #region Driveway

        #region Tables

        /// <summary>
        /// New driveways default every change flag to 1, so a freshly inserted row is always
        /// selected by export row 1 until the flags are cleared.
        /// </summary>
        const string TABLE_DW_DRIVEWAY = @"CREATE TABLE Driveway (ID INTEGER NOT NULL PRIMARY KEY, PRNo INTEGER, MP NUMERIC(6,3), RefMiles NUMERIC(6,3), PtID varchar(40) DEFAULT '', 
                                    FWSegID INTEGER, DriveType SMALLINT DEFAULT 0, SideOfSt SMALLINT DEFAULT 0, SurfType SMALLINT DEFAULT 30, SurfWidth SMALLINT DEFAULT 0, 
                                    SurfLength SMALLINT DEFAULT 0, CulvType SMALLINT DEFAULT 0, CulvSize SMALLINT DEFAULT 0, CulvLength SMALLINT DEFAULT 0, 
                                    CulvCond SMALLINT DEFAULT 0, CulvEntr SMALLINT DEFAULT 0, CulvExit SMALLINT DEFAULT 0, Hazard BIT DEFAULT 0, 
                                    TrafficSep BIT DEFAULT 0, MultiUnit BIT DEFAULT 0, Slope SMALLINT DEFAULT 0, LeftSight SMALLINT DEFAULT 0, 
                                    RightSight SMALLINT DEFAULT 0, LeftRadius SMALLINT DEFAULT 0, RightRadius SMALLINT DEFAULT 0, LeftFlare SMALLINT DEFAULT 0, 
                                    RightFlare SMALLINT DEFAULT 0, PermitNum varchar(20) DEFAULT '', Address INTEGER DEFAULT 0, ParcelNum varchar(50) DEFAULT '', 
                                    sDesc varchar(50) DEFAULT '', Lat FLOAT, Long FLOAT, Elev FLOAT DEFAULT 0, Memo TEXT DEFAULT '', RSside SMALLINT DEFAULT 0, bGPS BIT DEFAULT 0, LengthUnit TINYINT DEFAULT 0, SizeUnit TINYINT DEFAULT 0,
                                    RightFlareUnit TINYINT DEFAULT 0, RightRadiusUnit TINYINT DEFAULT 0, RightSightUnit TINYINT Default 0, LeftFlareUnit TINYINT DEFAULT 0, LeftRadiusUnit TINYINT DEFAULT 0,LeftSightUnit TINYINT Default 0, 
                                    SurfaceLengthUnit TINYINT DEFAULT 0, SurfaceWidthUnit TINYINT DEFAULT 0,
                                    IsDeleted BIT DEFAULT 0, IsAdjusted BIT DEFAULT 1, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    CREATE INDEX idx_Driveway_PRNoPtID ON Driveway (PRNo, PtID);
                                    CREATE INDEX idx_Driveway_PRNo ON Driveway (PRNo);
                                    INSERT INTO zlkExportTables VALUES (1,'Driveway','Driveway','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_Driveway_FEA','Driveway',' WHERE ID IN (SELECT DISTINCT ID FROM Driveway WHERE IsAdjusted=1 OR IsNew=1)');
                                    INSERT INTO zlkexporttables VALUES (51,'TTK_Driveway_GEO','Driveway',' WHERE UID IN (SELECT DISTINCT UID FROM Driveway 
                                                                                                      INNER JOIN TTK_Driveway_FEA ON Driveway.ID=TTK_Driveway_FEA.ID
                                                                                                   WHERE IsAdjusted=1 OR IsNew=1)') ";

        #endregion
        #region zlk tables

        /// <summary>
        /// Registers order 2 under data type Driveway, with an empty filter, and keys on Code like
        /// the culvert lookups.
        /// </summary>
        const string TABLE_DW_ZLK_DRIVETYPE = @"CREATE TABLE zlkDW_DriveType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                       INSERT INTO zlkExportTables VALUES (2,'zlkDW_DriveType','Driveway','')";

        /// <summary>
        /// No primary key and no export row.
        /// </summary>
        const string TABLE_DW_ZLK_SURFACETYPE = @"CREATE TABLE zlkDW_SurfaceType (Code INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '')";

        #endregion

        #endregion
        #region Framework

        /// <summary>
        /// Not referenced by any script list in this class.
        /// </summary>
        const string DBO_FW_INTERSECTION_VIEW = @"CREATE VIEW [dbo.FW_Intersection] AS SELECT * FROM FWIntersection;";

        #region v2.22.00 tables

        /// <summary>
        /// One name per PRNo, enforced by the primary key. The script inserts no export row.
        /// </summary>
        const string TABLE_FW_PRNAMES = @"CREATE TABLE FWPRNames (PRNo INTEGER NOT NULL PRIMARY KEY, Name TEXT)";

        #region MDOTMIRE fields

        /// <summary>
        /// Holds framework segments keyed by FWSegID. The module tables refer to them through their
        /// FWSegID columns.
        /// </summary>
        const string TABLE_FW_SEGMST = @"CREATE TABLE FWSegMst (FWSegID INTEGER NOT NULL PRIMARY KEY, PRNo INTEGER, BPT varchar(40), EPT varchar(40), 
   FromDesc varchar(255), ToDesc varchar(255),
   BMP NUMERIC(6,3), EMP NUMERIC(6,3), CountyL INTEGER, CountyR INTEGER, CityTwpL INTEGER, 
   CityTwpR INTEGER, NFC INTEGER, Act51 INTEGER, MDOTMIRESurfaceType tinyint, MDOTMIRESurfTypeDataSource varchar(255), MDOTMIRESurfTypeSourceType varchar(255), 
   MDOTMIREThroughLanes smallint, MDOTMIREThruLaneDataSource varchar(255), MDOTMIREThruLaneSourceType varchar(255), MDOTMIREMedianType smallint, MDOTMIREAADT int,
   MDOTMIREAADTDate smalldatetime, MDOTMIREFacilityType smallint, MDOTMIREIsPaved tinyint, MDOTMIREOwnership smallint, MDOTMIRETravelDirection smallint, MDOTMIREAccessControl smallint)";

        //v2.22.00
        const string TABLE_FW_INTERSECTION = @"CREATE TABLE FWIntersection (PRNo INTEGER NOT NULL, PtID varchar(40) NOT NULL, 
                           ptType INTEGER NOT NULL DEFAULT 0, GS INTEGER NOT NULL DEFAULT 0, MP NUMERIC NOT NULL, Name TEXT, 
                           PRIMARY KEY (PRNo, PtID));
                           CREATE INDEX idx_FWIntersection_PRType ON FWIntersection (PRNo, ptType);
                           CREATE INDEX idx_FWIntersection_PRPtID ON FWIntersection (PRNo, PtID);";

        //v2.22.00
        const string TABLE_EXPORTTABLES = @"CREATE TABLE zlkExportTables (OrderNumber INTEGER, Name varchar(50), DataType varchar(25), FilterClause TEXT DEFAULT '') ";

        #endregion
        #endregion
        //2.17.00
        const string TABLE_DBVERSION = @"CREATE TABLE DBVersion (Version varchar(20), IsRALLANEX BIT, MapVersion varchar(10) DEFAULT '', JurisdictionCode INTEGER, 
                                                      JurisdictionType INTEGER, DataState INTEGER DEFAULT 0, RSVersion varchar(10), DataCollectionType INTEGER DEFAULT 0);
                                    INSERT INTO zlkExportTables VALUES (1,'DBVersion','AAA','')";

        //2.25.00
        const string TABLE_DBRSSPECS = @"CREATE TABLE DBRoadsoftSpecs (Server varchar(255), Database varchar(255), RSUserPass varchar(255), UserName varchar(25), UserPass varchar(255), 
                                IsImportedIntoRS BIT, IsCreatedWithNetwork BIT)";

        /// <summary>
        /// Change requests use the same three-flag pattern as the module tables. New rows default
        /// to updated and new.
        /// </summary>
        const string TABLE_FWCHANGE = @"CREATE TABLE FWChange (ID INTEGER NOT NULL PRIMARY KEY, 
                                                     ContactInfoID INTEGER DEFAULT -1,
                                                     CreatedDate datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
                                                     FrameworkVersion varchar(5) NOT NULL,
                                                     ImageName varchar(25) NOT NULL,
                                                     [Image] Image NULL,
                                                     IsSubmitted bit DEFAULT 0,
                                                     PersonalNotes TEXT DEFAULT '',
                                                     SubmissionDate smalldatetime DEFAULT '1900-01-01 00:00:00',
                                                     SubmissionDescription TEXT DEFAULT '',
                                                     Title varchar(100) DEFAULT '',
                                                     Latitude varchar(50) DEFAULT '',
                                                     Longitude varchar(50) DEFAULT '',
                                                     PRNo INTEGER,
                                                     RoadName TEXT DEFAULT '',
                                                    IsDeleted bit DEFAULT 0,
                                                    IsUpdated bit DEFAULT 1,
                                                    IsNew bit DEFAULT 1);
                                  INSERT INTO zlkExportTables VALUES (2,'FWChange','AAA',' WHERE IsDeleted=1 OR IsUpdated=1 OR IsNew=1')";

        #region 2.28.00

        /// <summary>
        /// Bracketed column types such as [smallint] are accepted by SQLite as type names. The
        /// dotted table name must stay bracketed wherever it is used.
        /// </summary>
        const string TABLE_DBO_ZLKMAP_LAYERDEFAULTS = @"CREATE TABLE [dbo.zlkMAP_LayerDefaults] (
	                                                            [ID] [smallint] PRIMARY KEY NOT NULL,
	                                                            [Name] [varchar](50) NOT NULL,
	                                                            [DescriptiveName] [varchar](50) NULL,
	                                                            [ShapeTable] [varchar](30) NULL,
	                                                            [LegacyName] [varchar](25) NULL,
	                                                            [ShapeType] [tinyint] NULL,
	                                                            [Color] [int] NULL DEFAULT (0),
	                                                            [Pattern] [tinyint] NULL DEFAULT (0),
	                                                            [Style] [tinyint] NULL DEFAULT (0),
	                                                            [Width] [int] NULL DEFAULT (0),
	                                                            [OutlineColor] [int] NULL DEFAULT (0),
	                                                            [OutlinePattern] [tinyint] NULL DEFAULT (0),
	                                                            [OutlineStyle] [tinyint] NULL DEFAULT (5),
	                                                            [OutlineWidth] [int] NULL DEFAULT (0),
	                                                            [Transparency] [int] NULL DEFAULT (100),
	                                                            [LabelField] [varchar](50) NULL,
	                                                            [SortOrder] [tinyint] NULL DEFAULT (0),
	                                                            [Hidden] [bit] NULL DEFAULT (0),
	                                                            [Jurisdiction] [bit] NULL DEFAULT (0),
	                                                            [LegacyShapeType] [tinyint] NULL,
	                                                            [IsEntityMirrorModule] [bit] NOT NULL DEFAULT (0),
                                                               [DefaultViewMember] [smallint]  NOT NULL DEFAULT (0));";

        /// <summary>
        /// No primary key and no export row.
        /// </summary>
        const string TABLE_DBO_ZLK_MODULE = @"CREATE TABLE [dbo.zlk_Modules] (
	                                                            [ID] [smallint] NOT NULL,
	                                                            [Name] [varchar](50) NOT NULL,
	                                                            [DescriptiveName] [varchar](50) NULL,
	                                                            [LegacyName] [varchar](25) NULL,
	                                                            [LayerID] [smallint] NULL,
                                                               [UserIcon] [blob] NULL);";

        #endregion

        #endregion
        #region Common

        /// <summary>
        /// Registered with an empty filter under data type AAB.
        /// </summary>
        const string TABLE_FS_FILESTORE = @"CREATE TABLE FS_FileStore (ID int, Hash varchar(40), OriginalFilename varchar(255), AddedDate SmallDateTime, AddedByRSUSer varchar(50), AddedByUser varchar(50), Comment TEXT DEFAULT '', status smallint);
                                    INSERT INTO zlkExportTables VALUES (1,'FS_FileStore','AAB','')";

        /// <summary>
        /// Links a stored file to a module feature by FSID, ModuleID and FeatureID. Created once
        /// here and shared by every module whose enum lists FS_Features.
        /// </summary>
        const string TABLE_FS_FEATURES = @"CREATE TABLE FS_Features (FSID int, ModuleID int, FeatureID int, status smallint);
                                    INSERT INTO zlkExportTables VALUES (3,'FS_Features','AAB','')";

        /// <summary>
        /// No export row.
        /// </summary>
        const string TABLE_PS_PHOTOSTORE = @"CREATE TABLE PS_PhotoStore (FSID int, AlbumID int, DateTaken SmallDateTime, QueryDateTaken SmallDateTime, Latitude real, Longitude real, Thumbnail varbinary)";

        #endregion
        #region Grail

        #region Tables

        /// <summary>
        /// Flags default to 1, as for driveways. The Grail filters mirror the Culvert ones: row 1
        /// takes any flag, rows 50 and 51 take adjusted or new only.
        /// </summary>
        const string TABLE_GRAIL_GRAIL = @"CREATE TABLE Grail (ID INTEGER NOT NULL PRIMARY KEY, CalcLength NUMERIC(6,3), UserID varchar(50) DEFAULT '', UserLength NUMERIC(8,3), Purpose SMALLINT DEFAULT 0, 
                                    TopRailHt varchar(50) DEFAULT '', Clearance NUMERIC(6,3) DEFAULT 0, ClearanceUnit INT DEFAULT 0, OldClearance VARCHAR(50) DEFAULT '', PostSpace NUMERIC(6,3) DEFAULT 0, 
                                    PostSpaceUnit INT DEFAULT 0, OldPostSpace VARCHAR(50) DEFAULT '', LatOffset varchar(50) DEFAULT '', DateBuilt SmallDateTime DEFAULT '1900-01-01 00:00:00', 
                                    SideOfSt TINYINT DEFAULT 0, AppEndType SMALLINT DEFAULT 0, DepEndType SMALLINT DEFAULT 0, bAppFlare BIT DEFAULT 0, bDepFlare BIT DEFAULT 0, 
                                    sDesc varchar(50) DEFAULT '', Memo TEXT DEFAULT '', GrailLine TINYINT, RefPtID varchar(40) DEFAULT '', RefPRNo INTEGER, RefEndMP NUMERIC(6,3), FWSegID INTEGER, 
                                    AppLat FLOAT, AppLong FLOAT, DepLat FLOAT, DepLong FLOAT, DepPRNo INTEGER, DepEndMP NUMERIC(6,3), bGPS BIT DEFAULT 0, LengthUnit int DEFAULT 0,
                                    DateInventoried DateTime DEFAULT '1900-01-01 00:00:00', LateralOffset NUMERIC(6,2) DEFAULT 0.0, OffsetUnit int DEFAULT 0, RailHeight NUMERIC(6,2) DEFAULT 0.0, HeightUnit int DEFAULT 0,
                                    HasReflectors bit DEFAULT 0, ReflectorCount smallint DEFAULT 0, GuardrailType tinyint DEFAULT 0,
                                    IsDeleted BIT DEFAULT 0, IsAdjusted BIT DEFAULT 1, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    CREATE INDEX idx_Grail_PrPt ON Grail (RefPRNo, RefPtID);
                                    CREATE INDEX idx_Grail_PrNo ON Grail (RefPRNo);
                                    INSERT INTO zlkExportTables VALUES (1,'Grail','Grail','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_Grail_FEA','Grail',' WHERE ID IN (SELECT DISTINCT ID FROM Grail WHERE IsAdjusted=1 OR IsNew=1)');
                                    INSERT INTO zlkExportTables VALUES (51,'TTK_Grail_GEO','Grail',' WHERE UID IN (SELECT DISTINCT UID FROM Grail 
                                                                                                   INNER JOIN TTK_Grail_FEA ON Grail.ID=TTK_Grail_FEA.ID
                                                                                                   WHERE IsAdjusted=1 OR IsNew=1)') ";

        #endregion
        #region Views

        /// <summary>
        /// The RefPRNo column is a blank string, not the table's RefPRNo value. Only ID and the
        /// flags carry data.
        /// </summary>
        const string VIEW_GRAIL_DBOGRAIL = @"CREATE VIEW [dbo.GRAIL] AS SELECT g.ID, '' AS RefPRNo, g.IsNew, g.IsUpdated, g.IsDeleted FROM GRAIL g ";

        #endregion	
        #region Additional tables

        /// <summary>
        /// Material rows have no flags of their own. They are exported whenever the parent
        /// guardrail is adjusted, updated or new, but not when it is only deleted.
        /// </summary>
        const string TABLE_GRAIL_MATERIAL = @"CREATE TABLE GRAIL_Material (ID INTEGER NOT NULL, GrailID INTEGER NOT NULL, Material TINYINT, Type INTEGER, 
                                      sSize varchar(50) DEFAULT '', Quantity SMALLINT, sDesc varchar(50) DEFAULT '', PRIMARY KEY (ID, GrailID));
                                      CREATE INDEX idx_GRAIL_Material_Material ON GRAIL_Material (Material);
                                      INSERT INTO zlkExportTables VALUES (2,'GRAIL_Material','Grail',' WHERE GrailID IN (SELECT DISTINCT ID FROM Grail WHERE IsAdjusted=1 OR IsUpdated=1 OR IsNew=1)')";

        /// <summary>
        /// One row per guardrail, keyed by GrailID, holding four small integer codes. Export order
        /// 3 selects rows while IsNew=1.
        /// </summary>
        const string TABLE_GRAIL_GENERICFIELDS = @"CREATE TABLE GRAIL_GenericFields (GrailID INTEGER NOT NULL, Generic1 SMALLINT, Generic2 SMALLINT, Generic3 SMALLINT, Generic4 SMALLINT, 
                                        IsNew BIT DEFAULT 1, PRIMARY KEY (GrailID));
                                        INSERT INTO zlkExportTables VALUES (3,'GRAIL_GenericFields','Grail','WHERE IsNew=1') ";

        /// <summary>
        /// A single-row label table with no key. Its empty filter registers it without a WHERE
        /// clause.
        /// </summary>
        const string TABLE_GRAIL_GENERICREF = @"CREATE TABLE GRAIL_GenericRef (LblGen1 varchar(25) DEFAULT '', LblGen2 varchar(25) DEFAULT '',
                                          LblGen3 varchar(25) DEFAULT '', LblGen4 varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (4,'GRAIL_GenericRef','Grail','');";

        /// <summary>
        /// The key is ID alone, not (ID, GrailID) as in CULV_Maint.
        /// </summary>
        const string TABLE_GRAIL_INSPECTION = @"CREATE TABLE GRAIL_Inspection (ID INTEGER NOT NULL, GrailID INTEGER NOT NULL, InspectDate SmallDateTime, Inspectors Varchar(50), Condition TINYINT, GrailPriority INTEGER, 
                                        BeamLength INTEGER, FlatUnit INTEGER, CurvedBeamLength INTEGER, CurvedUnit INTEGER, EstimRadius SMALLINT, RadiusUnit INTEGER, Posts SMALLINT, Terminals SMALLINT, 
                                        Reflectors SMALLINT, ReplaceAttenuator BIT, Anchor varchar(50), TrafficControl varchar(70), AccidentDate SmallDateTime, PoliceRptNum varchar(30), 
                                        Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1, PRIMARY KEY (ID));
                                        INSERT INTO zlkExportTables VALUES (5,'GRAIL_Inspection','Grail','WHERE IsNew=1') ";

        /// <summary>
        /// Keyed by ID alone, like GRAIL_Inspection. Export order 6 selects rows while IsNew=1.
        /// </summary>
        const string TABLE_GRAIL_MAINTENANCE = @"CREATE TABLE GRAIL_Maintenance (ID INTEGER NOT NULL, GrailID INTEGER NOT NULL, WorkDate SmallDateTime, WorkType TINYINT, 
                                        WorkReason TINYINT, WorkAuth TINYINT, Crew varchar(50), Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1, PRIMARY KEY (ID));
                                        INSERT INTO zlkExportTables VALUES (6,'GRAIL_Maintenance','Grail','WHERE IsNew=1') ";

        /// <summary>
        /// Work orders are selected under order 7 when IsUpdated or IsNew is set. A row whose only
        /// set flag is IsDeleted does not match this filter.
        /// </summary>
        const string TABLE_GRAIL_WORKORDER = @"CREATE TABLE GRAIL_WorkOrder (ID INTEGER NOT NULL PRIMARY KEY, Status SMALLINT, woPriority SMALLINT, 
                                       EnteredDate SmallDateTime, ComplDate SmallDateTime, ShortDesc varchar(100) DEFAULT '', Description TEXT DEFAULT '', WorkAuthBy varchar(50) DEFAULT '', 
                                       AssignedTo varchar(50) DEFAULT '', WorkerComments TEXT DEFAULT '', UserWorkOrderID varchar(25) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                       INSERT INTO zlkExportTables VALUES (7,'GRAIL_WorkOrder','Grail',' WHERE IsUpdated=1 OR IsNew=1 ')";

        /// <summary>
        /// Link rows keyed by (WOItemID, GrailID). Any of the three flags selects them under order
        /// 8.
        /// </summary>
        const string TABLE_GRAIL_WOGRAIL = @"CREATE TABLE GRAIL_WOGrail (WOItemID INTEGER NOT NULL, GrailID INTEGER NOT NULL, Activity TINYINT, IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1, PRIMARY KEY(WOItemID, GrailID));
                                     INSERT INTO zlkExportTables VALUES (8,'GRAIL_WOGrail','Grail','WHERE IsUpdated=1 OR IsNew=1 OR IsDeleted=1')";

        #endregion
        #region zlk tables

        /// <summary>
        /// Registers order 21 under Grail. The statement is written VALUES(21 without a space,
        /// which SQL accepts in the same way.
        /// </summary>
        const string TABLE_GRAIL_ZLK_ACTIVITY = @"CREATE TABLE zlkGRAIL_Activity (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                                       INSERT INTO zlkExportTables VALUES(21,'zlkGRAIL_Activity','Grail','')";

        /// <summary>
        /// Order 9 under Grail, with an empty filter.
        /// </summary>
        const string TABLE_GRAIL_ZLK_BEAM = @"CREATE TABLE zlkGRAIL_Beam (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (9,'zlkGRAIL_Beam','Grail','')";

        /// <summary>
        /// Order 10 under Grail, with an empty filter.
        /// </summary>
        const string TABLE_GRAIL_ZLK_BLOCK = @"CREATE TABLE zlkGRAIL_Block (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (10,'zlkGRAIL_Block','Grail','')";

        /// <summary>
        /// Contains no export row.
        /// </summary>
        const string TABLE_GRAIL_ZLK_CONDITION = @"CREATE TABLE zlkGRAIL_Condition (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');";

        /// <summary>
        /// Order 11 under Grail, with an empty filter.
        /// </summary>
        const string TABLE_GRAIL_ZLK_END = @"CREATE TABLE zlkGRAIL_End (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                     INSERT INTO zlkExportTables VALUES (11,'zlkGRAIL_End','Grail','')";

        /// <summary>
        /// The four guardrail generic lookups take orders 12 to 15. Description has no default
        /// here, so an insert that omits it stores NULL.
        /// </summary>
        const string TABLE_GRAIL_ZLK_GENERIC1 = @"CREATE TABLE zlkGRAIL_Generic1 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (12,'zlkGRAIL_Generic1','Grail','');";

        const string TABLE_GRAIL_ZLK_GENERIC2 = @"CREATE TABLE zlkGRAIL_Generic2 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (13,'zlkGRAIL_Generic2','Grail','');";

        const string TABLE_GRAIL_ZLK_GENERIC3 = @"CREATE TABLE zlkGRAIL_Generic3 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (14,'zlkGRAIL_Generic3','Grail','');";

        const string TABLE_GRAIL_ZLK_GENERIC4 = @"CREATE TABLE zlkGRAIL_Generic4 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (15,'zlkGRAIL_Generic4','Grail','');";

        /// <summary>
        /// No export row.
        /// </summary>
        const string TABLE_GRAIL_ZLK_MATERIAL = @"CREATE TABLE zlkGRAIL_Material (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Order 16 under Grail.
        /// </summary>
        const string TABLE_GRAIL_ZLK_POST = @"CREATE TABLE zlkGRAIL_Post (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (16,'zlkGRAIL_Post','Grail','')";

        /// <summary>
        /// Order 17 under Grail.
        /// </summary>
        const string TABLE_GRAIL_ZLK_PURPOSE = @"CREATE TABLE zlkGRAIL_Purpose (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (17,'zlkGRAIL_Purpose','Grail','')";

        /// <summary>
        /// Code is TINYINT here and INTEGER in most other lookups. SQLite gives both integer
        /// affinity, so values behave the same.
        /// </summary>
        const string TABLE_GRAIL_ZLK_WORKAUTHORIZATION = @"CREATE TABLE zlkGRAIL_WorkAuthorization (Code TINYINT NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(25) DEFAULT '');
                                                INSERT INTO zlkExportTables VALUES (18,'zlkGRAIL_WorkAuthorization','Grail','')";

        /// <summary>
        /// TINYINT code, like work authorization. Registers order 19.
        /// </summary>
        const string TABLE_GRAIL_ZLK_WORKREASON = @"CREATE TABLE zlkGRAIL_WorkReason (Code TINYINT NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (19,'zlkGRAIL_WorkReason','Grail','')";

        /// <summary>
        /// TINYINT code; registers order 20, the highest guardrail order before zlkGRAIL_Activity's
        /// 21.
        /// </summary>
        const string TABLE_GRAIL_ZLK_WORKTYPE = @"CREATE TABLE zlkGRAIL_WorkType (Code TINYINT NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(25) DEFAULT '');
                                         INSERT INTO zlkExportTables VALUES (20,'zlkGRAIL_WorkType','Grail','')";

        /// <summary>
        /// Reuses order number 11, which zlkGRAIL_End also registers under Grail.
        /// </summary>
        const string TABLE_GRAIL_ZLK_TYPE = @"CREATE TABLE zlkGRAIL_Type (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                     INSERT INTO zlkExportTables VALUES (11,'zlkGRAIL_Type','Grail','')";

        #endregion

        #endregion
        #region Sign

        #region Tables

        /// <summary>
        /// The same flag-driven export pattern as the other point features. Row 1 selects any
        /// change; rows 50 and 51 select adjusted or new supports.
        /// </summary>
        const string TABLE_SIGN_SUPPORT = @"CREATE TABLE SIGN_Support (ID INTEGER NOT NULL PRIMARY KEY, PRNo INTEGER NOT NULL, PtID varchar(40) DEFAULT '', FWSegID INTEGER, 
                                    MP NUMERIC(6,3), RefMiles NUMERIC(6,3), DateInst SmallDateTime DEFAULT '1900-01-01 00:00:00', LatOffset INTEGER, sDesc varchar(50) DEFAULT '', 
                                    LocaleType SMALLINT, SideOfSt SMALLINT, Type SMALLINT, Material SMALLINT, BaseType SMALLINT, NumLegs SMALLINT, iLength SMALLINT, 
                                    LengthUnit SMALLINT, sSize varchar(20) DEFAULT '', user_x FLOAT, user_y FLOAT, user_z FLOAT, LastInspID INTEGER, PayCode INTEGER, Status TINYINT, 
                                    LogJobNum INTEGER, Memo text DEFAULT '', signsMUTCD TEXT DEFAULT '', signsMUTCDDesc TEXT DEFAULT '', bGPS BIT, RSside SMALLINT, RSStatus SMALLINT, 
                                    IsAdjusted BIT DEFAULT 1, IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    CREATE INDEX idx_SIGN_Support_PRPt ON SIGN_Support (PRNo, PtID);
                                    CREATE INDEX idx_SIGN_Support_PRNo ON SIGN_Support (PRNo);
                                    INSERT INTO zlkExportTables VALUES (1,'SIGN_Support','Sign','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_Sign_FEA','Sign',' WHERE ID IN (SELECT DISTINCT ID FROM SIGN_Support WHERE IsAdjusted=1 OR IsNew=1)');
                                    INSERT INTO zlkExportTables VALUES (51,'TTK_Sign_GEO','Sign',' WHERE UID IN (SELECT DISTINCT UID FROM SIGN_Support 
                                                                                               INNER JOIN TTK_Sign_FEA ON SIGN_Support.ID=TTK_Sign_FEA.ID
                                                                                              WHERE IsAdjusted=1 OR IsNew=1)') ";
        /// <summary>
        /// The PRNo column is a blank placeholder.
        /// </summary>
        const string VIEW_SIGN_DBOSIGN_SUPPORT = @"CREATE VIEW [dbo.SIGN_Support] AS SELECT s.ID, '' AS PRNo, s.IsNew, s.IsUpdated, s.IsDeleted FROM SIGN_Support s ";

        /// <summary>
        /// The key is (SupportID, ID), so sign IDs are unique only within a support. Signs are
        /// exported through the support's flags, not their own.
        /// </summary>
        const string TABLE_SIGN_SIGN = @"CREATE TABLE SIGN (ID INTEGER NOT NULL, SupportID INTEGER NOT NULL, UserInvNo varchar(50) DEFAULT '', 
                                  DateInst SmallDateTime DEFAULT '1900-01-01 00:00:00',  OriginalDateInst SmallDateTime DEFAULT '1900-01-01 00:00:00', DirFaces SMALLINT, BottomHt varchar(15) DEFAULT '', SubstrMat SMALLINT, 
                                  BackgrdMat SMALLINT, LegendMat SMALLINT, MUTCD varchar(25) DEFAULT '', sDesc varchar(50) DEFAULT '', sSize varchar(20) DEFAULT '', 
                                  RetReflect SMALLINT, SightDist varchar(20) DEFAULT '', DayVis SMALLINT, NightVis SMALLINT, LastInspID INTEGER, Memo TEXT DEFAULT '', 
                                  NightPriority INTEGER, PayCode INTEGER, Height SMALLINT, Width SMALLINT, SizeUnit SMALLINT, 
                                  BackgrdRetroType SMALLINT, BackgrdProduct SMALLINT, BackgrdLotNo varchar(25) DEFAULT '', 
                                  LegendRetroType SMALLINT, LegendProduct SMALLINT, LegendLotNo varchar(25) DEFAULT '', RSfaces SMALLINT, Ordering INT, TCONumber varchar(50) DEFAULT '',
                                  IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1,  PRIMARY KEY (SupportID, ID));
                                  CREATE INDEX idx_SIGN_MUTCD ON SIGN (MUTCD);
                                  CREATE INDEX idx_SIGN_SupportID ON SIGN (SupportID);
                                  INSERT INTO zlkExportTables VALUES (3,'SIGN','Sign',' WHERE SupportID IN (SELECT DISTINCT ID FROM SIGN_Support WHERE IsUpdated=1 OR IsDeleted=1 OR IsAdjusted=1 OR IsNew=1)') ";
        /// <summary>
        /// The blank column is named MMUTCD, with a double M.
        /// </summary>
        const string VIEW_SIGN_DBOSIGN = @"CREATE VIEW [dbo.SIGN] AS SELECT s.ID, '' AS MMUTCD, s.IsNew, s.IsUpdated, s.IsDeleted FROM SIGN s ";

        /// <summary>
        /// Inspections are exported only when new. SIGN_SignCond follows them through InspectID.
        /// </summary>
        const string TABLE_SIGN_INSPECTION = @"CREATE TABLE SIGN_Inspection (ID INTEGER NOT NULL PRIMARY KEY, InspecDate SmallDateTime, SupportID INTEGER, 
                                       SuppCond SMALLINT, Obstruct SMALLINT, sInspectors varchar(50) DEFAULT '', bNightInsp BIT, Memo TEXT DEFAULT '', 
                                       SuppPriority INTEGER, ObstrPriority INTEGER, IsNew BIT DEFAULT 1);
                                       CREATE INDEX idx_SIGN_Inspection_SupportID ON SIGN_Inspection (SupportID);
                                       INSERT INTO zlkExportTables VALUES (4,'SIGN_Inspection','Sign','WHERE IsNew=1') ";

        /// <summary>
        /// UPPER on both sides makes the match against SIGN.MUTCD case-insensitive. A code entered
        /// as "r1-1" still exports the row keyed "R1-1".
        /// </summary>
        const string TABLE_SIGN_MUTCD = @"CREATE TABLE SIGN_MUTCD (Code varchar(25) NOT NULL PRIMARY KEY, Description varchar(255) DEFAULT '', SignPic varchar(50) DEFAULT '', SignType TINYINT, 
                                   FuncCat TINYINT, bCommon BIT DEFAULT 0, SignImage IMAGE, BackgroundColor TINYINT, LegendColor TINYINT, AuxColor1 TINYINT, 
                                   AuxColor2 TINYINT, BoldSymbol BIT, SheetShape TINYINT, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                   INSERT INTO zlkExportTables VALUES (2,'SIGN_MUTCD','Sign',' WHERE IsUpdated=1 OR IsNew=1 OR UPPER(Code) IN (SELECT DISTINCT UPPER(MUTCD) FROM SIGN WHERE IsUpdated=1 OR IsNew=1)') ";

        /// <summary>
        /// Maintenance rows for supports and signs, indexed on both SupportID and SignID. Export
        /// order 5 selects rows while IsNew=1.
        /// </summary>
        const string TABLE_SIGN_MAINT = @"CREATE TABLE SIGN_Maint (ID INTEGER NOT NULL PRIMARY KEY, SupportID INTEGER, SignID INTEGER, WorkDate SmallDateTime, WorkType SMALLINT, 
                                   WorkReason SMALLINT, WorkAuthorization varchar(50), sCrew varchar(50) DEFAULT '', Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1);
                                   CREATE INDEX idx_SIGN_Maint_SupportID ON SIGN_Maint (SupportID);
                                   CREATE INDEX idx_SIGN_Maint_SignID ON SIGN_Maint (SignID);
                                   INSERT INTO zlkExportTables VALUES (5,'SIGN_Maint','Sign','WHERE IsNew=1') ";

        /// <summary>
        /// No flags of its own. Rows follow their inspection's IsNew flag.
        /// </summary>
        const string TABLE_SIGN_COND = @"CREATE TABLE SIGN_SignCond (InspectID INTEGER, SignID INTEGER, SupportID INTEGER, SignCond SMALLINT, 
                                  SignPriority INTEGER, PRIMARY KEY (InspectID, SignID));
                                   CREATE INDEX idx_SIGN_SignCond_SupportID ON SIGN_SignCond (SupportID);
                                   CREATE INDEX idx_SIGN_SignCond_SignID ON SIGN_SignCond (SignID);
                                  INSERT INTO zlkExportTables VALUES (6,'SIGN_SignCond','Sign',' WHERE InspectID IN (SELECT DISTINCT ID FROM SIGN_Inspection WHERE IsNew=1)') ";

        /// <summary>
        /// Retro rows export on IsUpdated or IsNew. The measurement and visual rows that reference
        /// RetroID export only on their own IsNew.
        /// </summary>
        const string TABLE_SIGN_RETRO = @"CREATE TABLE SIGN_Retro (ID INTEGER NOT NULL PRIMARY KEY, SignID INTEGER, SupportID INTEGER, DateInstalled SmallDateTime, 
                                   UseMeasurement BIT DEFAULT 0, UseVisual BIT DEFAULT 0, UseControl BIT DEFAULT 0, ControlGroupID INTEGER DEFAULT 0, 
                                   IsControlSign BIT DEFAULT 0, UseESL BIT DEFAULT 0, ESLReplaceYear SMALLINT DEFAULT 0, UseBlanket BIT DEFAULT 0, 
                                   BlanketGroupID INTEGER DEFAULT 0, UseOther BIT DEFAULT 0, OtherField varchar(50) DEFAULT '', UserReplaceYear SMALLINT DEFAULT 0,
                                   IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                   CREATE INDEX idx_SIGN_Retro_SupportID ON SIGN_Retro (SupportID);
                                   CREATE INDEX idx_SIGN_Retro_SignID ON SIGN_Retro (SignID);
                                   INSERT INTO zlkExportTables VALUES (7,'SIGN_Retro','Sign','WHERE IsUpdated=1 OR IsNew=1') ";

        /// <summary>
        /// Readings are selected only while IsNew=1, under order 8. IsValid defaults to 1, while
        /// IsFailed has no default and is NULL unless set.
        /// </summary>
        const string TABLE_SIGN_RETRO_MEASUREMENT = @"CREATE TABLE SIGN_RetroMeasurement (ID INTEGER NOT NULL PRIMARY KEY, RetroID INTEGER, Date SmallDateTime, BackgroundReading SMALLINT, 
                                            LegendReading SMALLINT, Aux1Reading SMALLINT, Aux2Reading SMALLINT, BackgroundColor TINYINT, LegendColor TINYINT, 
                                            AuxColor1 TINYINT, AuxColor2 TINYINT, Instrument varchar(50) DEFAULT '', IsFailed BIT, IsValid BIT DEFAULT 1, Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1);
                                            INSERT INTO zlkExportTables VALUES (8,'SIGN_RetroMeasurement','Sign','WHERE IsNew=1') ";

        /// <summary>
        /// Visual checks are selected while IsNew=1, under order 9.
        /// </summary>
        const string TABLE_SIGN_RETRO_VISUAL = @"CREATE TABLE SIGN_RetroVisual (ID INTEGER NOT NULL PRIMARY KEY, RetroID INTEGER, ProcedureType TINYINT, Date SmallDateTime, Condition TINYINT, 
                                        Inspectors varchar(50) DEFAULT '', SixtyYearsPlus BIT, Vehicle varchar(50) DEFAULT '', HeadlightsChecked BIT, Memo text DEFAULT '', IsNew BIT DEFAULT 1);
                                        INSERT INTO zlkExportTables VALUES (9,'SIGN_RetroVisual','Sign','WHERE IsNew=1')";

        /// <summary>
        /// The two retro group tables register empty filters, orders 10 and 11.
        /// </summary>
        const string TABLE_SIGN_RETRO_BLANKET_GROUP = @"CREATE TABLE SIGN_RetroBlanketGroup (ID INTEGER NOT NULL PRIMARY KEY, Description varchar(50), ReplacementYear SMALLINT, Memo TEXT DEFAULT '');
                                             INSERT INTO zlkExportTables VALUES (10,'SIGN_RetroBlanketGroup','Sign','')";

        const string TABLE_SIGN_RETRO_CONROL_GROUP = @"CREATE TABLE SIGN_RetroControlGroup (ID INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Condition TINYINT, Memo TEXT DEFAULT '');
                                             INSERT INTO zlkExportTables VALUES (11,'SIGN_RetroControlGroup','Sign','')";

        /// <summary>
        /// Retro products register order 12 with an empty filter.
        /// </summary>
        const string TABLE_SIGN_RETRO_PRODUCT = @"CREATE TABLE SIGN_RetroProduct (ID INTEGER NOT NULL PRIMARY KEY, RetroType SMALLINT, Manufacturer varchar(25) DEFAULT '', 
                                         BrandName varchar(50) DEFAULT '', SeriesNumber varchar(50) DEFAULT '', Warranty SMALLINT, CurrentLotNumber varchar(25) DEFAULT '', Memo TEXT DEFAULT '');
                                         INSERT INTO zlkExportTables VALUES (12,'SIGN_RetroProduct','Sign','') ";

        /// <summary>
        /// Keyed by ID rather than Code. Registers order 13.
        /// </summary>
        const string TABLE_SIGN_RETRO_TYPE = @"CREATE TABLE SIGN_RetroType (ID INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                       INSERT INTO zlkExportTables VALUES (13,'SIGN_RetroType','Sign','')";

        /// <summary>
        /// ShortDesc is varchar(80) here, against varchar(100) in the culvert and guardrail work
        /// orders. Export order 14 selects rows with IsUpdated or IsNew set.
        /// </summary>
        const string TABLE_SIGN_WORKORDER = @"CREATE TABLE SIGN_WorkOrder (ID INTEGER NOT NULL PRIMARY KEY, Status SMALLINT, woPriority SMALLINT, EnteredDate SmallDateTime, ComplDate SmallDateTime, 
                                          ShortDesc varchar(80) DEFAULT '', Description TEXT DEFAULT '', WorkAuthBy varchar(50) DEFAULT '', AssignedTo varchar(50) DEFAULT '', WorkerComments TEXT DEFAULT '', 
                                          UserWorkOrderID varchar(25) DEFAULT '',  IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    INSERT INTO zlkExportTables VALUES (14,'SIGN_WorkOrder','Sign',' WHERE IsUpdated=1 OR IsNew=1 ')";

        /// <summary>
        /// Work order items follow the parent order's flags through WOItemID. Deleting an order
        /// alone does not select its items.
        /// </summary>
        const string TABLE_SIGN_WOSUPPSIGN = @"CREATE TABLE SIGN_WOSuppSign (WOItemID INTEGER NOT NULL, SupportID INTEGER NOT NULL, SignID INTEGER NOT NULL, 
                                       WorkType SMALLINT, PRIMARY KEY (WOItemID, SupportID, SignID));
                                       INSERT INTO zlkExportTables VALUES (15,'SIGN_WOSuppSign','Sign',' WHERE WOItemID IN (SELECT DISTINCT ID FROM SIGN_WorkOrder WHERE IsUpdated=1 OR IsNew=1)')";

        /// <summary>
        /// No export row for the weight tables.
        /// </summary>
        const string TABLE_SIGN_CATEGORYWT = @"CREATE TABLE SIGN_CategoryWt (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '', CategWeight SMALLINT)";

        /// <summary>
        /// Same shape as SIGN_CategoryWt, with CondWeight as its weight column. No export row.
        /// </summary>
        const string TABLE_SIGN_CONDITIONWT = @"CREATE TABLE SIGN_CondWt (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '', CondWeight SMALLINT)";

        /// <summary>
        /// A defaults row with sign fields and no key. Its MMUTCD column has the same double-M name
        /// as the blank column in the dbo.SIGN view. Registers order 17 with an empty filter.
        /// </summary>
        const string TABLE_SIGN_SIGNDEFAULT = @"CREATE TABLE SIGN_SignDef (UserInvNo varchar(50) DEFAULT '', DirFaces SMALLINT, BottomHt varchar(15) DEFAULT '', SubstrMat SMALLINT, BackgrdMat SMALLINT, 
                                       LegendMat SMALLINT, MMUTCD varchar(25) DEFAULT '', sDesc varchar(50) DEFAULT '', sSize varchar(20) DEFAULT '', RetReflect SMALLINT, SightDist varchar(20) DEFAULT '', 
                                       DayVis SMALLINT, NightVis SMALLINT, Memo TEXT DEFAULT '', fUseDefaults BIT, PayCode INTEGER, Height SMALLINT, Width SMALLINT, SizeUnit SMALLINT,
                                       TreeLevel TINYINT, SignType TINYINT, BackgrdRetroType SMALLINT, BackgrdProduct SMALLINT, BackgrdLotNo varchar(25) DEFAULT '', 
                                       LegendRetroType SMALLINT, LegendProduct SMALLINT, LegendLotNo varchar(25) DEFAULT '', TCONumber varchar(50) DEFAULT '');
                                       INSERT INTO zlkExportTables VALUES (17,'SIGN_SignDef','Sign','')";

        /// <summary>
        /// Support defaults, registered as order 18 with an empty filter.
        /// </summary>
        const string TABLE_SIGN_SUPPORTDEFAULT = @"CREATE TABLE SIGN_SuppDef (LatOffset INTEGER, sDesc varchar(50) DEFAULT '', LocaleType SMALLINT, SideOfSt SMALLINT, Type SMALLINT, Material SMALLINT, 
                                          BaseType SMALLINT, NumLegs SMALLINT, sLength varchar(20) DEFAULT '', sSize varchar(20) DEFAULT '', Memo TEXT DEFAULT '', fUseDefaults BIT, PayCode INTEGER, 
                                          Status TINYINT, LogJobNum INTEGER, iLength SMALLINT, LengthUnit SMALLINT);
                                          INSERT INTO zlkExportTables VALUES (18,'SIGN_SuppDef','Sign','')";

        /// <summary>
        /// Maintenance defaults, registered as order 19.
        /// </summary>
        const string TABLE_SIGN_MAINTDEFAULT = @"CREATE TABLE SIGN_MaintDef (WorkType SMALLINT, WorkReason SMALLINT, WorkAuthorization varchar(50), sCrew varchar(50) DEFAULT '', Memo TEXT DEFAULT '', 
                                        fUseDefaults BIT);
                                        INSERT INTO zlkExportTables VALUES (19,'SIGN_MaintDef','Sign','')";

        /// <summary>
        /// Inspection defaults, registered as order 20.
        /// </summary>
        const string TABLE_SIGN_INSPECTIONDEFAULT = @"CREATE TABLE SIGN_InspectDef (SuppCond SMALLINT, Obstruct SMALLINT, sInspectors varchar(50) DEFAULT '', bNightInsp BIT, 
                                            Memo TEXT DEFAULT '', SignCond SMALLINT, fUseDefaults BIT);
                                            INSERT INTO zlkExportTables VALUES (20,'SIGN_InspectDef','Sign','')";

        /// <summary>
        /// Night weight table with no export row.
        /// </summary>
        const string TABLE_SIGN_NIGHTWT = @"CREATE TABLE SIGN_NightWt (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '', NightWeight SMALLINT)";

        /// <summary>
        /// Obstruction weight table with no export row.
        /// </summary>
        const string TABLE_SIGN_OBSTRUCTIONWT = @"CREATE TABLE SIGN_ObstrWt (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '', ObstrWeight SMALLINT)";

        #endregion
        #region zlk tables

        /// <summary>
        /// Like the other sign lookups that are a bare CREATE TABLE (legend color, direction faces,
        /// status, unit and more), this one registers no export row.
        /// </summary>
        const string TABLE_SIGN_ZLK_BACKGROUNDCOLOR = @"CREATE TABLE zlkSIGN_BackgroundColor (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Order 21, the first of the sign lookup orders 21 to 30.
        /// </summary>
        const string TABLE_SIGN_ZLK_BACKGROUNDMATERIAL = @"CREATE TABLE zlkSIGN_BackgroundMaterial (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                                INSERT INTO zlkExportTables VALUES (21,'zlkSIGN_BackgroundMaterial','Sign','')";

        const string TABLE_SIGN_ZLK_BASETYPE = @"CREATE TABLE zlkSIGN_BaseType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (22,'zlkSIGN_BaseType','Sign','')";

        /// <summary>
        /// Carries a CondWeight column in addition to the usual three. No export row.
        /// </summary>
        const string TABLE_SIGN_ZLK_CONDITION = @"CREATE TABLE zlkSIGN_Condition (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', CondWeight SMALLINT)";

        const string TABLE_SIGN_ZLK_DIRECTIONFACES = @"CREATE TABLE zlkSIGN_DirectionFaces (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Only Code and Description, with no Abbreviation column. No export row.
        /// </summary>
        const string TABLE_SIGN_ZLK_FUNCTIONALCATEGORY = @"CREATE TABLE zlkSIGN_FuncCat (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50))";

        const string TABLE_SIGN_ZLK_LEGENDCOLOR = @"CREATE TABLE zlkSIGN_LegendColor (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_LEGENDMATERIAL = @"CREATE TABLE zlkSIGN_LegendMaterial (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                             INSERT INTO zlkExportTables VALUES (23,'zlkSIGN_LegendMaterial','Sign','')";

        const string TABLE_SIGN_ZLK_LOCALETYPE = @"CREATE TABLE zlkSIGN_LocaleType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (24,'zlkSIGN_LocaleType','Sign','')";

        const string TABLE_SIGN_ZLK_OBSTRUCTION = @"CREATE TABLE zlkSIGN_Obstruction (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_SHEETSHAPE = @"CREATE TABLE zlkSIGN_SheetShape (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_SIDEOFSTREET = @"CREATE TABLE zlkSIGN_SideOfStreet (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_SIGNPAYCODE = @"CREATE TABLE zlkSIGN_SignPayCode (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_SUPPORTPAYCODE = @"CREATE TABLE zlkSIGN_SupportPayCode (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// The same two-column shape as zlkSIGN_FuncCat.
        /// </summary>
        const string TABLE_SIGN_ZLK_SIGNTYPE = @"CREATE TABLE zlkSIGN_SignType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50))";

        const string TABLE_SIGN_ZLK_STATUS = @"CREATE TABLE zlkSIGN_Status (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_SUBSTRATEMATERIAL = @"CREATE TABLE zlkSIGN_SubstrateMaterial (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                               INSERT INTO zlkExportTables VALUES (25,'zlkSIGN_SubstrateMaterial','Sign','')";

        const string TABLE_SIGN_ZLK_SUPPORTMATERIAL = @"CREATE TABLE zlkSIGN_SupportMaterial (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                             INSERT INTO zlkExportTables VALUES (26,'zlkSIGN_SupportMaterial','Sign','')";

        const string TABLE_SIGN_ZLK_SUPPORTTYPE = @"CREATE TABLE zlkSIGN_SupportType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (27,'zlkSIGN_SupportType','Sign','')";

        const string TABLE_SIGN_ZLK_UNIT = @"CREATE TABLE zlkSIGN_Unit (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_SIGN_ZLK_WORKAUTHORIZATION = @"CREATE TABLE zlkSIGN_WorkAuthorization (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                               INSERT INTO zlkExportTables VALUES (28,'zlkSIGN_WorkAuthorization','Sign','')";

        const string TABLE_SIGN_ZLK_WORKREASON = @"CREATE TABLE zlkSIGN_WorkReason (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (29,'zlkSIGN_WorkReason','Sign','')";

        const string TABLE_SIGN_ZLK_WORKTYPE = @"CREATE TABLE zlkSIGN_WorkType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (30,'zlkSIGN_WorkType','Sign','')";

        /// <summary>
        /// Created by both the sign and linear marking lists, since both refer to this constant.
        /// </summary>
        const string TABLE_SIGN_ZLK_WOSTATUS = @"CREATE TABLE zlkWO_Status (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Shared with the linear marking list, like the status table. It has no export row, so
        /// neither list registers it.
        /// </summary>
        const string TABLE_SIGN_ZLK_WOPRIORITY = @"CREATE TABLE zlkWO_Priority (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        #endregion
        #region VIEWS

        /// <summary>
        /// Picks, for each RetroID, the measurement rows dated at that RetroID's latest date. Two
        /// measurements sharing the latest date both appear. For example, rows dated Jan 5 and Mar
        /// 2 give only the Mar 2 row.
        /// </summary>
        const string VIEW_SIGN_RETROMEASUREMENTLATEST = @"CREATE VIEW SignRetroMeasurementLatest_VIEW AS SELECT s.ID, s.RetroID, s.Date, s.BackgroundReading, 
                                                s.LegendReading, s.Instrument, s.Memo FROM 
                                                  (SELECT RetroID, MAX(Date) AS Date FROM SIGN_RetroMeasurement GROUP BY RetroID) 
                                                AS a
                                                  INNER JOIN SIGN_RetroMeasurement s ON a.RetroID=s.RetroID AND s.Date=a.Date
                                                ORDER BY a.RetroID";

        /// <summary>
        /// Same latest-date rule as the measurement view, applied to visual inspections.
        /// </summary>
        const string VIEW_SIGN_RETROVISUALLATEST = @"CREATE VIEW SignRetroVisualLatest_VIEW AS SELECT s.ID, s.RetroID, s.Date, s.Condition, s.Inspectors,
                                             s.SixtyYearsPlus, s.Vehicle, s.HeadlightsChecked, s.Memo FROM 
                                                (SELECT RetroID, MAX(Date) AS Date FROM SIGN_RetroVisual GROUP BY RetroID) 
                                             AS a
                                                INNER JOIN SIGN_RetroVisual s ON a.RetroID=s.RetroID AND s.Date=a.Date
                                             ORDER BY a.RetroID";

        #region Speed ups

        /// <summary>
        /// Adds a second index on SIGN.SupportID under a new name. The table script already creates
        /// idx_SIGN_SupportID on the same column.
        /// </summary>
        const string INDEX_SIGN_SUPPORTID = @"CREATE INDEX Index_SIGN_SupportID on SIGN(SupportID) ";

        /// <summary>
        /// A second index on SIGN_Support.PRNo under its own name, alongside idx_SIGN_Support_PRNo
        /// from the support table script.
        /// </summary>
        const string INDEX_SIGN_SUPPORT_PRNO = @"CREATE INDEX Index_SIGN_Support_PRNo on SIGN_Support(PRNo) ";

        #endregion

        #endregion

        #region v2.21.00 tables

        /// <summary>
        /// Keyed by (SignID, SupportID). Export order 59 selects rows while IsNew=1.
        /// </summary>
        const string TABLE_SIGN_GENERICFIELDS = @"CREATE TABLE SIGN_GenericFields (SignID INTEGER NOT NULL, SupportID INTEGER NOT NULL, Generic1 SMALLINT, Generic2 SMALLINT, Generic3 SMALLINT, Generic4 SMALLINT, 
                                          IsNew BIT DEFAULT 1, PRIMARY KEY (SignID, SupportID));
                                          INSERT INTO zlkExportTables VALUES (59,'SIGN_GenericFields','Sign','WHERE IsNew=1');";

        /// <summary>
        /// One row per support, keyed by SupportID. Export order 60 selects rows while IsNew=1.
        /// </summary>
        const string TABLE_SIGN_SUPPGENERICFIELDS = @"CREATE TABLE SIGN_SuppGenericFields (SupportID INTEGER NOT NULL, Generic1 SMALLINT, Generic2 SMALLINT, Generic3 SMALLINT, Generic4 SMALLINT, 
                                          IsNew BIT DEFAULT 1, PRIMARY KEY (SupportID));
                                          INSERT INTO zlkExportTables VALUES (60,'SIGN_SuppGenericFields','Sign','WHERE IsNew=1');";

        /// <summary>
        /// Registered as order 50 under Sign. TTK_Sign_FEA also uses order 50 under Sign.
        /// </summary>
        const string TABLE_SIGN_GENERICREF = @"CREATE TABLE SIGN_GenericRef (SignGen1 varchar(25) DEFAULT '', SignGen2 varchar(25) DEFAULT '',
                                          SignGen3 varchar(25) DEFAULT '', SignGen4 varchar(25) DEFAULT '',
                                          SuppGen1 varchar(25) DEFAULT '', SuppGen2 varchar(25) DEFAULT '',
                                          SuppGen3 varchar(25) DEFAULT '', SuppGen4 varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (50,'SIGN_GenericRef','Sign','');";

        /// <summary>
        /// The data type is written SIGN in capitals here and Sign elsewhere in this module. Any
        /// case-sensitive comparison on DataType will split the two.
        /// </summary>
        const string TABLE_SIGN_ZLK_GENERIC1 = @"CREATE TABLE zlkSIGN_Generic1 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (51,'zlkSIGN_Generic1','SIGN','');";

        /// <summary>
        /// Generic lookups 2 to 4 and the four support generics follow the same pattern with orders
        /// 52 to 58, all under data type SIGN.
        /// </summary>
        const string TABLE_SIGN_ZLK_GENERIC2 = @"CREATE TABLE zlkSIGN_Generic2 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (52,'zlkSIGN_Generic2','SIGN','');";

        const string TABLE_SIGN_ZLK_GENERIC3 = @"CREATE TABLE zlkSIGN_Generic3 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (53,'zlkSIGN_Generic3','SIGN','');";

        const string TABLE_SIGN_ZLK_GENERIC4 = @"CREATE TABLE zlkSIGN_Generic4 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (54,'zlkSIGN_Generic4','SIGN','');";

        const string TABLE_SIGN_ZLK_SUPPGENERIC1 = @"CREATE TABLE zlkSIGN_SuppGeneric1 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (55,'zlkSIGN_SuppGeneric1','SIGN','');";

        const string TABLE_SIGN_ZLK_SUPPGENERIC2 = @"CREATE TABLE zlkSIGN_SuppGeneric2 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (56,'zlkSIGN_SuppGeneric2','SIGN','');";

        const string TABLE_SIGN_ZLK_SUPPGENERIC3 = @"CREATE TABLE zlkSIGN_SuppGeneric3 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (57,'zlkSIGN_SuppGeneric3','SIGN','');";

        const string TABLE_SIGN_ZLK_SUPPGENERIC4 = @"CREATE TABLE zlkSIGN_SuppGeneric4 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (58,'zlkSIGN_SuppGeneric4','SIGN','');";

        #endregion

        #endregion
        #region LMark

        #region Tables

        /// <summary>
        /// Line rows have no flag filter of their own. They export whenever their segment,
        /// referenced through Segment, is updated or new.
        /// </summary>
        const string TABLE_LMARK_LINEAR = @"CREATE TABLE LMARK_Linear (
                                       ID INTEGER NOT NULL PRIMARY KEY, 
                                       Segment int NOT NULL, 
                                       MarkType int NOT NULL,
                                       Material smallint NOT NULL, 
                                       Width smallint NOT NULL, 
                                       WidthUnit tinyint NOT NULL,
                                       Offset tinyint NOT NULL, 
                                       OffsetSide tinyint NOT NULL,
                                       OffsetUnit tinyint NOT NULL, 
                                       Memo text NULL, 
                                       LtoROffset tinyint NOT NULL, 
                                       Recessed BIT NOT NULL,
                                       IsDeleted BIT DEFAULT 0, 
                                       IsUpdated BIT DEFAULT 1, 
                                       IsNew BIT DEFAULT 1);
                                    INSERT INTO zlkExportTables VALUES (2,'LMARK_Linear','PavementMarkingLinear',' WHERE Segment IN (SELECT DISTINCT ID FROM LMARK_LinearSegment WHERE IsUpdated=1 OR IsNew=1)')";

        /// <summary>
        /// Defaults rows are registered with an empty filter.
        /// </summary>
        const string TABLE_LINEAR_DEFAULTS = @"CREATE TABLE LMARK_LinearDefaults (
         ID INTEGER NOT NULL PRIMARY KEY, 
         Name varchar(50) NOT NULL, 
         Description varchar(100) NOT NULL, 
         Abbreviation varchar(20) NOT NULL, 
         UserDefined BIT NOT NULL,
         MarkType int NOT NULL,
         Material smallint NOT NULL, 
         Width smallint NOT NULL, 
         WidthUnit tinyint NOT NULL,
         Offset tinyint NOT NULL, 
         OffsetSide tinyint NOT NULL,
         OffsetUnit tinyint NOT NULL, 
         Recessed BIT NOT NULL,
         IsDeleted BIT DEFAULT 0, 
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);
       INSERT INTO zlkExportTables VALUES (3,'LMARK_LinearDefaults','PavementMarkingLinear','')";

        /// <summary>
        /// Deletions export through row 1 only. The feature and geometry rows use IsUpdated or
        /// IsNew, because this table has no IsAdjusted column.
        /// </summary>
        const string TABLE_LMARK_LINEARSEGMENT = @"CREATE TABLE LMARK_LinearSegment (
         ID INTEGER NOT NULL PRIMARY KEY, 
         PRNo int NOT NULL, 
         FWSegID int NOT NULL, 
         FromDesc TEXT DEFAULT '', 
         ToDesc TEXT DEFAULT '', 
         Archived BIT DEFAULT 0 NOT NULL, 
         Collect int NOT NULL, 
         BGPSX float NOT NULL, 
         BGPSY float NOT NULL, 
         EGPSX float NOT NULL, 
         EGPSY float NOT NULL,
         BMP decimal(6, 3) NOT NULL, 
         EMP decimal(6, 3) NOT NULL,  
         CalculatedLength decimal(16, 4) NOT NULL, 
         CalculatedLengthUnit int NOT NULL, 
         UserLength decimal(16, 4) NOT NULL, 
         UserLengthUnit int NOT NULL,
         MarkingStatus tinyint DEFAULT 0, 
         Status int NOT NULL DEFAULT 0,
         IsDeleted BIT DEFAULT 0, 
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);
       CREATE INDEX idx_LMARK_LinearSegment_PRNoFWSegID ON LMARK_LinearSegment (PRNo, FWSegID);
       CREATE INDEX idx_LMARK_LinearSegment_PRNo ON LMARK_LinearSegment (PRNo);
       INSERT INTO zlkExportTables VALUES (1,'LMARK_LinearSegment','PavementMarkingLinear','WHERE IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
       INSERT INTO zlkExportTables VALUES (50,'TTK_PMarkL_FEA','PavementMarkingLinear',' WHERE ID IN (SELECT DISTINCT ID FROM LMARK_LinearSegment WHERE IsUpdated=1 OR IsNew=1)');
       INSERT INTO zlkexporttables VALUES (51,'TTK_PMarkL_GEO','PavementMarkingLinear',' WHERE UID IN (SELECT DISTINCT UID FROM LMARK_LinearSegment 
                                                                        INNER JOIN TTK_PMarkL_FEA ON LMARK_LinearSegment.ID=TTK_PMarkL_FEA.ID
                                                                       WHERE IsUpdated=1 OR IsNew=1)') ";

        #endregion
        #region zlk tables

        /// <summary>
        /// Linear marking lookups key on ID, not Code, and carry Name, Description, Abbreviation
        /// and a UserDefined flag, all NOT NULL with no defaults. Material registers order 4 with
        /// an empty filter.
        /// </summary>
        const string TABLE_LMARK_ZLK_MATERIAL = @"CREATE TABLE LMARK_zlk_Material (
         ID INTEGER NOT NULL PRIMARY KEY, 
         Name varchar(50) NOT NULL, 
         Description varchar(100) NOT NULL, 
         Abbreviation varchar(20) NOT NULL, 
         UserDefined BIT NOT NULL);
       INSERT INTO zlkExportTables VALUES (4,'LMARK_zlk_Material','PavementMarkingLinear','')";

        /// <summary>
        /// Adds a Multiplier column with no default. Registers order 5.
        /// </summary>
        const string TABLE_LMARK_ZLK_COLOR = @"CREATE TABLE LMARK_zlk_Color (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL, 
                                  Multiplier int NOT NULL);
                           INSERT INTO zlkExportTables VALUES (5,'LMARK_zlk_Color','PavementMarkingLinear','')";

        /// <summary>
        /// Marking types with an image, display and safety priorities, left and right partial
        /// references and an IsDouble flag. Registers order 6.
        /// </summary>
        const string TABLE_LMARK_LINEAR_TYPE = @"CREATE TABLE LMARK_LinearType (
         ID INTEGER NOT NULL PRIMARY KEY, 
         Name varchar(50) NOT NULL,
         Description varchar(100) NOT NULL, 
         Abbreviation varchar(20) NOT NULL, 
         UserDefined BIT NOT NULL, 
         Image IMAGE, 
         DisplayPriority int NOT NULL, 
         SafetyPriority int NOT NULL, 
         LeftPartial int NOT NULL,
         RightPartial int NOT NULL,
         IsDouble BIT NOT NULL);
       INSERT INTO zlkExportTables VALUES (6,'LMARK_LinearType','PavementMarkingLinear','')";

        /// <summary>
        /// Registers order 7, with the common five-column lookup shape.
        /// </summary>
        const string TABLE_ZLKPMARK_LATOFFSET = @"CREATE TABLE LMARK_zlk_LatOffset (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL);
       INSERT INTO zlkExportTables VALUES (7,'LMARK_zlk_LatOffset','PavementMarkingLinear','')";

        /// <summary>
        /// LineStyle, Color and UseShapeA extend the common lookup shape. Registers order 8.
        /// </summary>
        const string TABLE_PMARK_LINEAR_PARTIAL = @"CREATE TABLE LMARK_LinearPartial (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL,
                                  LineStyle int NOT NULL, 
                                  Color int NOT NULL, 
                                  UseShapeA bit NOT NULL);
       INSERT INTO zlkExportTables VALUES (8,'LMARK_LinearPartial','PavementMarkingLinear','')";

        /// <summary>
        /// Multiplier has no default here, unlike in LMARK_zlk_Condition. Registers order 9.
        /// </summary>
        const string TABLE_LMARK_ZLK_SAFETY_PRIORITY = @"CREATE TABLE LMARK_zlk_SafetyPriority (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL, 
                                  Multiplier int NOT NULL);
       INSERT INTO zlkExportTables VALUES (9,'LMARK_zlk_SafetyPriority','PavementMarkingLinear','')";

        /// <summary>
        /// Inspections refer to a framework segment by FWSegID and are selected only while IsNew=1,
        /// under order 10.
        /// </summary>
        const string TABLE_LMARK_INSPECTION = @"CREATE TABLE LMARK_Inspection (ID INTEGER NOT NULL PRIMARY KEY, 
                                InspectionDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
                                FWSegID int NOT NULL,
                                Condition int NOT NULL,
                                Inspector varchar(50) NOT NULL,
                                NightInspection BIT NOT NULL,
                                WorkPriority int NOT NULL,
                                Memo TEXT, 
                                IsNew BIT DEFAULT 1);
       INSERT INTO zlkExportTables VALUES (10,'LMARK_Inspection','PavementMarkingLinear','WHERE IsNew=1')";

        /// <summary>
        /// Multiplier defaults to 1 here. Registers order 11.
        /// </summary>
        const string TABLE_LMARK_ZLK_CONDITION = @"CREATE TABLE LMARK_zlk_Condition (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL, 
                                  Multiplier int NOT NULL DEFAULT 1);
       INSERT INTO zlkExportTables VALUES (11,'LMARK_zlk_Condition','PavementMarkingLinear','')";

        /// <summary>
        /// No export row for projects, the project-segment link, contractors or project numbers.
        /// </summary>
        const string TABLE_LMARK_PROJECT = @"CREATE TABLE LMARK_Project (
         ID INTEGER NOT NULL PRIMARY KEY,
         EnteredDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
         CompletionEstimate SmallDateTime DEFAULT '1900-01-01 00:00:00',
         CompletionDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
         ProjectNumber int NOT NULL,
         Contractor int NOT NULL,
         Status int NOT NULL,
         Priority int NOT NULL,
         Material int NOT NULL,
         MaterialUnits int NOT NULL,
         EstimatedCost DECIMAL NOT NULL,
         ActualCost DECIMAL NOT NULL,
         EstimatedMaterial DECIMAL NOT NULL,
         ActualMaterial DECIMAL NOT NULL,
         EstimatedVolumeMaterial DECIMAL NOT NULL,
         ActualVolumeMaterial DECIMAL NOT NULL,
         VolumeMaterialUnit int NOT NULL,
         ShortDesc varchar(80) NOT NULL,
         ProjectReason TEXT)";

        /// <summary>
        /// A link table with no key and no export row, so the same ProjectID and FWSegID pair can
        /// be stored more than once.
        /// </summary>
        const string TABLE_LMARK_PROJECT_FW_SEG_MST = @"CREATE TABLE LMARK_ProjectFWSegMst (ProjectID int NOT NULL, FWSegID int NOT NULL)";

        /// <summary>
        /// Contractor lookup with no export row.
        /// </summary>
        const string TABLE_LMARK_ZLK_CONTRACTOR = @"CREATE TABLE LMARK_zlk_Contractor (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL)";

        /// <summary>
        /// Project number lookup with no export row.
        /// </summary>
        const string TABLE_LMARK_ZLK_PROJECT_NUMBER = @"CREATE TABLE LMARK_zlk_ProjectNumber (ID INTEGER NOT NULL PRIMARY KEY, 
                                  Name varchar(50) NOT NULL, 
                                  Description varchar(100) NOT NULL, 
                                  Abbreviation varchar(20) NOT NULL, 
                                  UserDefined BIT NOT NULL)";

        /// <summary>
        /// Collection sessions export when a changed segment references them through its Collect
        /// column.
        /// </summary>
        const string TABLE_LMARK_DATA_COLLECT = @"CREATE TABLE LMARK_DataCollect (ID INTEGER NOT NULL PRIMARY KEY,
                                CollectionDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
                                WorkCrew varchar(50) NOT NULL,
                                Notes TEXT, 
                                IsNew BIT DEFAULT 1);
       INSERT INTO zlkExportTables VALUES (12,'LMARK_DataCollect','PavementMarkingLinear',' WHERE ID IN (SELECT DISTINCT Collect FROM LMARK_LinearSegment WHERE IsUpdated=1 OR IsNew=1)')";

        #endregion

        #endregion
        #region PMark

        #region Tables

        /// <summary>
        /// Follows the point feature export pattern. The geometry filter joins TTK_PMARKP_FEA on
        /// ID.
        /// </summary>
        const string TABLE_PMARK_POINT = @"CREATE TABLE PMARK_Point (ID INTEGER NOT NULL PRIMARY KEY, PRNo INTEGER, MP NUMERIC(6,3), RefMiles NUMERIC(6,3), PtID varchar(40) DEFAULT '', 
                                    FWSegID INTEGER, MarkType INTEGER DEFAULT 0, Material INTEGER DEFAULT 0, ColorID INTEGER DEFAULT 0, Width INTEGER DEFAULT 0, 
                                    WidthUnit INTEGER DEFAULT 0, Applied SmallDateTime DEFAULT '1900-01-01 00:00:00', ProjectID varchar(50) DEFAULT '', Offset INTEGER DEFAULT 0, 
                                    OffsetSide INTEGER DEFAULT 0, OffsetUnit INTEGER DEFAULT 0, Memo TEXT DEFAULT '', Length INTEGER DEFAULT 0, LengthUnit INTEGER DEFAULT 0, 
                                    UserReference DECIMAL(16, 4) DEFAULT 0, UserRefUnit INTEGER DEFAULT 0, AreaOfMaterial DECIMAL(16, 4) DEFAULT 0, AreaUnit INTEGER DEFAULT 0,
                                    Recessed BIT DEFAULT 0, BlackContrast BIT DEFAULT 0, Description varchar(255) DEFAULT '', MaterialThickness SMALLINT DEFAULT 0,
                                    LaneDirection TINYINT DEFAULT 0, ScheduledReplaceYear SMALLINT DEFAULT 0, InspectionDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
                                    Condition TINYINT DEFAULT 0, Latitude FLOAT, Longitude FLOAT, GPS BIT DEFAULT 0,
                                    IsDeleted BIT DEFAULT 0, IsAdjusted BIT DEFAULT 1, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                    CREATE INDEX idx_PMARK_Point_PRNoPtID ON PMARK_Point (PRNo, PtID);
                                    CREATE INDEX idx_PMARK_Point_PRNo ON PMARK_Point (PRNo);
                                    INSERT INTO zlkExportTables VALUES (1,'PMARK_Point','PavementMarkingPoint','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_PMARKP_FEA','PavementMarkingPoint',' WHERE ID IN (SELECT DISTINCT ID FROM PMARK_Point WHERE IsAdjusted=1 OR IsNew=1)');
                                    INSERT INTO zlkexporttables VALUES (51,'TTK_PMARKP_GEO','PavementMarkingPoint',' WHERE UID IN (SELECT DISTINCT UID FROM PMARK_Point 
                                                                                                      INNER JOIN TTK_PMARKP_FEA ON PMARK_Point.ID=TTK_PMARKP_FEA.ID
                                                                                                   WHERE IsAdjusted=1 OR IsNew=1)') ";

        /// <summary>
        /// Maintenance rows export only while IsNew=1.
        /// </summary>
        const string TABLE_PMARK_MAINTENANCE = @"CREATE TABLE PMARK_Maintenance (ID INTEGER NOT NULL PRIMARY KEY, PMarkID INTEGER NOT NULL, WorkDate SmallDateTime DEFAULT '1900-01-01 00:00:00', 
                                        WorkType TINYINT DEFAULT 0, Crew varchar(50) DEFAULT '', MEMO TEXT DEFAULT '', IsNew BIT DEFAULT 1);
                                        INSERT INTO zlkExportTables VALUES (2,'PMARK_Maintenance','PavementMarkingPoint','WHERE IsNew=1')";

        /// <summary>
        /// Same columns as the guardrail work order. Registers order 8 under PavementMarkingPoint
        /// with the IsUpdated-or-IsNew filter; the list passes 8 as well.
        /// </summary>
        const string TABLE_PMARK_WORKORDER = @"CREATE TABLE PMARK_WorkOrder (ID INTEGER NOT NULL PRIMARY KEY, Status SMALLINT, woPriority SMALLINT, 
                                       EnteredDate SmallDateTime, ComplDate SmallDateTime, ShortDesc varchar(100) DEFAULT '', Description TEXT DEFAULT '', WorkAuthBy varchar(50) DEFAULT '', 
                                       AssignedTo varchar(50) DEFAULT '', WorkerComments TEXT DEFAULT '', UserWorkOrderID varchar(25) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1);
                                       INSERT INTO zlkExportTables VALUES (8,'PMARK_WorkOrder','PavementMarkingPoint',' WHERE IsUpdated=1 OR IsNew=1 ')";

        /// <summary>
        /// Link rows keyed by (WOItemID, PointMarkID). Any of the three flags selects them under
        /// order 9.
        /// </summary>
        const string TABLE_PMARK_WOPMARK = @"CREATE TABLE PMARK_WOPMark (WOItemID INTEGER NOT NULL, PointMarkID INTEGER NOT NULL, Activity TINYINT, IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1, PRIMARY KEY(WOItemID, PointMarkID));
                                     INSERT INTO zlkExportTables VALUES (9,'PMARK_WOPMark','PavementMarkingPoint','WHERE IsUpdated=1 OR IsNew=1 OR IsDeleted=1')";

        /// <summary>
        /// Orders 10 to 12 go to the three named point marking lookups, all with empty filters.
        /// </summary>
        const string TABLE_PMARK_ZLK_ACTIVITY = @"CREATE TABLE zlkPMARK_Activity (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (10,'zlkPMARK_Activity','PavementMarkingPoint','')";

        const string TABLE_PMARK_ZLK_ACTIVITYTYPE = @"CREATE TABLE zlkPMARK_ActivityType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (11,'zlkPMARK_ActivityType','PavementMarkingPoint','')";

        const string TABLE_PMARK_ZLK_WORKAUTHORIZATION = @"CREATE TABLE zlkPMARK_WorkAuthorization (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (12,'zlkPMARK_WorkAuthorization','PavementMarkingPoint','')";

        #endregion
        #region zlk tables

        /// <summary>
        /// ID has no primary key, so duplicates are accepted.
        /// </summary>
        const string TABLE_PMARK_MATERIAL = @"CREATE TABLE PMARK_Material (ID INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (3,'PMARK_Material','PavementMarkingPoint','')";

        /// <summary>
        /// Adds an INTEGER Color column and, like PMARK_Material, has no key. Registers order 4.
        /// </summary>
        const string TABLE_PMARK_COLOR = @"CREATE TABLE PMARK_Color (ID INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '', Color INTEGER);
                                    INSERT INTO zlkExportTables VALUES (4,'PMARK_Color','PavementMarkingPoint','')";

        /// <summary>
        /// Code plus a Category column, with no key. Registers order 5.
        /// </summary>
        const string TABLE_PMARK_POINTTYPE = @"CREATE TABLE PMARK_PointType (Code INTEGER, Category INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(50) DEFAULT '');
                                       INSERT INTO zlkExportTables VALUES (5,'PMARK_PointType','PavementMarkingPoint','')";

        /// <summary>
        /// Uses ID rather than Code and has no key. Registers order 6.
        /// </summary>
        const string TABLE_PMARK_WORKTYPE = @"CREATE TABLE zlkPMARK_WorkType (ID INTEGER, Description varchar(50) DEFAULT '', Abbreviation varchar(25) DEFAULT '');
                                      INSERT INTO zlkExportTables VALUES (6,'zlkPMARK_WorkType','PavementMarkingPoint','')";

        #endregion

        #endregion
        #region Road

        #region 2.28.00

        /// <summary>
        /// Registered with an empty filter under Road.
        /// </summary>
        const string TABLE_PROJECT = @"CREATE TABLE PROJECT (
	                                 ID INTEGER NOT NULL PRIMARY KEY,
	                                 TimeCreated smalldatetime NOT NULL,
	                                 SubTypeID INTEGER DEFAULT 30,
	                                 ActivityID INTEGER DEFAULT 0,
	                                 ProjectNum varchar(50) DEFAULT '',
	                                 Location varchar(120) DEFAULT '',
	                                 Description varchar(255) DEFAULT '',
	                                 StartDate smalldatetime DEFAULT '1900-01-01 00:00:00',
	                                 FinishDate smalldatetime DEFAULT '1900-01-01 00:00:00',
	                                 SourceFund varchar(255) DEFAULT '',
	                                 Status smallint DEFAULT 0,
	                                 EstimCosts bigint DEFAULT 0,
	                                 TotalCosts bigint DEFAULT 0,
	                                 Memo TEXT NULL,
	                                 LifeExpectancy tinyint DEFAULT 0,
	                                 Rating tinyint DEFAULT 0,
	                                 IsReactionary bit DEFAULT 0,
	                                 HasWarranty bit DEFAULT 0,
                                    IsActive bit DEFAULT 1);
                                    INSERT INTO zlkExportTables VALUES (17,'PROJECT','Road','');";

        /// <summary>
        /// No key; each row ties a project to a PRNo and a BMP to EMP range. Registers order 18
        /// with an empty filter.
        /// </summary>
        const string TABLE_PROJ_SEGMENT = @"CREATE TABLE PROJ_Segment (
	                                 ProjectID INTEGER NOT NULL,
	                                 PRNo INTEGER NOT NULL,
	                                 BMP NUMERIC(6,3),
	                                 EMP NUMERIC(6,3));
                                    INSERT INTO zlkExportTables VALUES (18,'PROJ_Segment','Road','');";

        #endregion
        #region Roadss

        #region Tables

        /// <summary>
        /// Road segments use Status=3 or IsUpdated=1 as their change test, and have no IsNew or
        /// IsDeleted columns. Every Road filter below repeats this pair.
        /// </summary>
        const string TABLE_ROAD_SEGMENT = @"CREATE TABLE ROAD_Segment (
                                    SegmentID INTEGER NOT NULL PRIMARY KEY,
                                    FWSegID INTEGER, Act51 INTEGER, NFC INTEGER,
                                    PRNo INTEGER,
                                    BMP NUMERIC(6,3),
                                    EMP NUMERIC(6,3),
                                    FromDesc varchar(255) DEFAULT '',
                                    ToDesc varchar(255) DEFAULT '', 
                                    Width DECIMAL(5,2),
                                    Lanes TINYINT,
                                    RightOfWay DECIMAL(7,2),
                                    Commercial DECIMAL(4,1),
                                    CityTwp INTEGER, 
                                    L1ShWidth DECIMAL(5,2),
                                    L1ShType TINYINT,
                                    R1ShWidth DECIMAL(5,2),
                                    R1ShType TINYINT, 
                                    L2ShWidth DECIMAL(5,2),
                                    L2ShType TINYINT,
                                    R2ShWidth DECIMAL(5,2),
                                    R2ShType TINYINT,
                                    Memo TEXT,
                                    UserInvID varchar(100) DEFAULT NULL,
                                    TrafVol TINYINT,
                                    TrafVolDesign TINYINT,
                                    AADT INTEGER,
                                    AADT_Year SMALLINT,
                                    CurbGutterL TINYINT,
                                    CurbGutterConfigL SMALLINT,
                                    CurbGutterYrL SMALLINT,
                                    CurbGutterRevealL SMALLINT,
                                    CurbGutterRtgL TINYINT,
                                    CurbGutterYrBuiltL SMALLINT,
                                    CurbGutterR TINYINT,
                                    CurbGutterConfigR SMALLINT,
                                    CurbGutterYrR SMALLINT,
                                    CurbGutterRevealR SMALLINT,
                                    CurbGutterRtgR TINYINT,
                                    CurbGutterYrBuiltR SMALLINT,
                                    Generic1 SMALLINT,
                                    Generic2 SMALLINT,
                                    Generic3 SMALLINT,
                                    Generic4 SMALLINT, 
                                    MaintainedBy BIT,
                                    RestrictType TINYINT,
                                    RestrictMemo TEXT,
                                    AccessControl INTEGER, 
                                    DividedDirection INTEGER,
                                    MedianType INTEGER,
                                    FacilityType TINYINT,
                                    GovOwner TINYINT,
                                    MIRESurfaceType TINYINT,
                                    ThruLanes TINYINT,
                                    SurfSubtype INTEGER,
                                    RatingDate SmallDateTime DEFAULT '1900-01-01 00:00:00',
                                    Rating SMALLINT,
                                    BaseCond TINYINT,
                                    DrainCond TINYINT,
                                    RideCond TINYINT, 
                                    IBRWidth TINYINT,
                                    IBRDrainage TINYINT,
                                    IBRStructure TINYINT,
                                                Treatment SMALLINT,
                                    Crew varchar(50),
												RegionCrew varchar(50),
												JALLETECCrew varchar(50),
                                    RatingMemo TEXT,
                                    Status SMALLINT,
                                    IsUpdated BIT DEFAULT 1);
                                    CREATE INDEX idx_ROAD_Segment_FWSegID ON ROAD_Segment (FWSegID);
                                    CREATE INDEX idx_ROAD_Segment_FWSegBmp ON ROAD_Segment (FWSegID, Bmp);
                                    CREATE INDEX idx_ROAD_Segment_FWSegEmp ON ROAD_Segment (FWSegID, Emp);
                                    INSERT INTO zlkExportTables
                                       VALUES (1,'ROAD_Segment','Road',
                                             ' WHERE FWSegID IN (SELECT DISTINCT FWSegID FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)');";

        #region Views

        /// <summary>
        /// IsNew and IsDeleted are constant 0, because ROAD_Segment has no such columns. Only
        /// IsUpdated reflects real state.
        /// </summary>
        const string VIEW_ROAD_DBOROAD = @"CREATE VIEW [dbo.ROAD_Segment] AS SELECT c.SegmentID as ID, '' as PRNo, 0 as IsNew, c.IsUpdated, 0 as IsDeleted FROM ROAD_Segment c ";

        #endregion

        /// <summary>
        /// No export row. Rating history stays in the local database.
        /// </summary>
        const string TABLE_ROAD_RATINGHISTORY = @"CREATE TABLE ROAD_RatingHistory (
                                           RatingSegID INTEGER NOT NULL,
                                           RSMDate SmallDateTime NOT NULL,
                                           Treatment SMALLINT,
                                           SurfCond SMALLINT,
                                           BaseCond TINYINT,
                                           DrainCond TINYINT,
                                           RideCond TINYINT,
                                           WidthRating TINYINT,
                                           DrainageRating TINYINT,
                                           StructureRating TINYINT,
                                           fCurve TINYINT,
                                           Crew varchar(50),
														 RegionCrew varchar(50),
														 JALLETECCrew varchar(50),
                                           SurfSubtype INTEGER,
                                           Purpose TINYINT)";

        /// <summary>
        /// No key and no export row.
        /// </summary>
        const string TABLE_ROAD_IBR_PRESETS = @"CREATE TABLE ROAD_IBR_Presets (
                                                      SegmentID int NOT NULL,
                                                      RSMDate smalldatetime NOT NULL,
                                                      StructureRating tinyint NOT NULL
                                                   )";

        /// <summary>
        /// No key and no export row.
        /// </summary>
        const string TABLE_ROAD_IBR_LATEST = @"CREATE TABLE ROAD_IBR_Latest (
                                                      SegmentID int NOT NULL,
                                                      WidthRating tinyint NOT NULL,
                                                      DrainageRating tinyint NOT NULL,
                                                      StructureRating tinyint NOT NULL
                                                   )";

        #endregion
        #region 2.20.00

        /// <summary>
        /// Aliases export for segments matching the Status=3 or IsUpdated=1 rule.
        /// </summary>
        const string TABLE_ROAD_ALIASSEGMENT = @"CREATE TABLE ROAD_AliasSegment (
                                           ID INTEGER NOT NULL,
                                           SegmentID INTEGER, 
                                           PDir varchar(2) DEFAULT '',
                                           Name varchar(30) DEFAULT '',
                                           Type varchar(4) DEFAULT '',
                                           SDir varchar(2) DEFAULT '', 
                                           FullName varchar(255) DEFAULT '',
                                           IsDefault BIT,
                                           IsUser BIT,
                                           SearchName varchar(255),
                                           PRIMARY KEY (ID, SegmentID)
                                         );
                                         CREATE INDEX idx_ROAD_AliasSegment_SegmentID ON ROAD_AliasSegment (SegmentID);
                                         INSERT INTO zlkExportTables VALUES (
                                           2,
                                           'ROAD_AliasSegment',
                                           'Road',
                                           ' WHERE SegmentID IN (SELECT DISTINCT SegmentID FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)'
                                         );";
        #endregion
        #region zlk tables

        /// <summary>
        /// Only subtypes used by a changed segment are exported.
        /// </summary>
        const string TABLE_ROAD_ZLK_SURFACESUBTYPE = @"CREATE TABLE ROAD_zlk_SurfaceSubType (Code SMALLINT NOT NULL PRIMARY KEY, SurfTypeID INTEGER, 
                                            Description varchar(50) DEFAULT '', Abbreviation varchar(6) DEFAULT '', DefRoadWidth DECIMAL(5,2), DefLSWidth DECIMAL(5,2),
                                            DefRSWidth DECIMAL(5,2), CurveID SMALLINT, Archive BIT, MIRESurfaceType tinyint);
                                            INSERT INTO zlkExportTables VALUES (3,'ROAD_zlk_SurfaceSubType','Road',' WHERE Code IN (SELECT DISTINCT SurfSubtype FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)');";

        /// <summary>
        /// Keyed by ActivityID and indexed on SurfTypeID. Order 4 selects treatments whose
        /// ActivityID appears in ROAD_Segment.Treatment for a segment with Status=3 or IsUpdated=1.
        /// For example, a segment with Status=3 and Treatment 12 pulls treatment 12.
        /// </summary>
        const string TABLE_ROAD_ZLK_TREATMENT = @"CREATE TABLE ROAD_zlk_Treatment (
                                         ActivityID SMALLINT NOT NULL PRIMARY KEY,
                                         SurfTypeID INTEGER,
                                         Reset TINYINT,
                                         MinTrigger TINYINT,
                                         MaxTrigger TINYINT,
                                         Description varchar(50) DEFAULT '',
                                         SurfaceSqYd DECIMAL(6,3),
                                         ShoulderSqYd DECIMAL(6,3),
                                         ActivityType TINYINT,
                                         YLR BIT,
                                         RALLANEXProjClassCode TINYINT,
                                         RALLANEXTreatTypeCode TINYINT,
                                         RALLANEXLifeExpectancy TINYINT,
                                         Archive bit DEFAULT 0);
                                       CREATE INDEX idx_ROAD_zlk_Treatment_SurfTypeID ON ROAD_zlk_Treatment (SurfTypeID);
                                       INSERT INTO zlkExportTables VALUES (4,'ROAD_zlk_Treatment','Road',' WHERE ActivityID IN (SELECT DISTINCT Treatment FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)');";

        /// <summary>
        /// Follows two links: curves referenced by subtypes that changed segments use.
        /// </summary>
        const string TABLE_MS_CURVE = @"CREATE TABLE MS_Curve (ID INTEGER NOT NULL PRIMARY KEY, Description varchar(50) DEFAULT '', CurveModel TINYINT,
                                     NumPoints SMALLINT, cDP SMALLINT, Alpha FLOAT, DSL FLOAT, cDPPrime FLOAT);
                                     INSERT INTO zlkExportTables VALUES (5,'MS_Curve','Road',' WHERE ID IN (SELECT DISTINCT CurveID FROM ROAD_zlk_SurfaceSubType WHERE Code IN (SELECT DISTINCT SurfSubtype FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1))');";

        /// <summary>
        /// One step further, to the detail rows of those curves. The inner IN on MS_Curve.ID adds
        /// no further restriction beyond the subtype chain.
        /// </summary>
        const string TABLE_MS_CurveDetail = @"CREATE TABLE MS_CurveDetail (CurveID INTEGER, Rating TINYINT, Years TINYINT, MaintCost SmallMoney, 
                                          PRIMARY KEY (CurveID, Rating));
                                          INSERT INTO zlkExportTables VALUES (6,'MS_CurveDetail','Road',' WHERE CurveID IN (SELECT DISTINCT ID FROM MS_Curve WHERE ID IN(SELECT DISTINCT CurveID FROM ROAD_zlk_SurfaceSubType WHERE Code IN (SELECT DISTINCT SurfSubtype FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)))');";

        /// <summary>
        /// The curb and gutter lookups take orders 7 to 9 with empty filters.
        /// </summary>
        const string TABLE_ROAD_ZLK_CURBANDGUTTER = @"CREATE TABLE zlkROAD_CurbAndGutter (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                            INSERT INTO zlkExportTables VALUES (7,'zlkROAD_CurbAndGutter','Road','');";

        const string TABLE_ROAD_ZLK_CURBANDGUTTERCONFIG = @"CREATE TABLE zlkROAD_CurbGutterConfig (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                                INSERT INTO zlkExportTables VALUES (8,'zlkROAD_CurbGutterConfig','Road','');";

        const string TABLE_ROAD_ZLK_CURBREVEAL = @"CREATE TABLE zlkROAD_CurbReveal (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (9,'zlkROAD_CurbReveal','Road','');";

        /// <summary>
        /// Adds a Money-typed MaintCost column. Registers order 10.
        /// </summary>
        const string TABLE_ROAD_ZLK_SHOULDERTYPE = @"CREATE TABLE zlkROAD_ShoulderType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', MaintCost Money);
                                           INSERT INTO zlkExportTables VALUES (10,'zlkROAD_ShoulderType','Road','');";

        /// <summary>
        /// This lookup and the next ones without an INSERT (base condition, drainage condition,
        /// function class, ride) register no export row.
        /// </summary>
        const string TABLE_ROAD_ZLK_ACT51 = @"CREATE TABLE zlkROAD_ACT51 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_BASECONDITION = @"CREATE TABLE zlkROAD_BaseCondition (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_DRAINAGECONDITION = @"CREATE TABLE zlkROAD_DrainageCondition (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_FUNCTIONCLASS = @"CREATE TABLE zlkROAD_FunctionClass (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_RIDE = @"CREATE TABLE zlkROAD_Ride (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_RESTRICTTYPE = @"CREATE TABLE zlkROAD_RestrictType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '');
                                           INSERT INTO zlkExportTables VALUES (11,'zlkROAD_RestrictType','Road','');";

        const string TABLE_ROAD_ZLK_RATINGSTATUS = @"CREATE TABLE zlkROAD_RatingStatus (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_SURFACERATING = @"CREATE TABLE zlkROAD_SurfaceRating (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        const string TABLE_ROAD_ZLK_SURFACERATINGGRAVEL = @"CREATE TABLE zlkROAD_SurfaceRatingGravel (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '')";

        /// <summary>
        /// Adds UserCode and Paser columns. No export row.
        /// </summary>
        const string TABLE_ROAD_ZLK_SURFACETYPE = @"CREATE TABLE zlkROAD_SurfaceType (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '',
                                           UserCode INTEGER, Paser TINYINT)";

        /// <summary>
        /// Part of the framework list, with no export row.
        /// </summary>
        const string TABLE_ROAD_ZLK_OWNERSHIP = @"CREATE TABLE zlkROAD_Ownership (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), County TEXT DEFAULT '')";

        /// <summary>
        /// Four inventory labels with no key. Registers order 12 with an empty filter.
        /// </summary>
        const string TABLE_ROAD_ZLK_GENERICREF = @"CREATE TABLE ROAD_GenericRef (InvLblGen1 varchar(25) DEFAULT '', InvLblGen2 varchar(25) DEFAULT '',
                                          InvLblGen3 varchar(25) DEFAULT '', InvLblGen4 varchar(25) DEFAULT '');
                                          INSERT INTO zlkExportTables VALUES (12,'ROAD_GenericRef','Road','');";

        /// <summary>
        /// Inventory generic lookups 1 to 4 take orders 13 to 16.
        /// </summary>
        const string TABLE_ROAD_ZLK_GENERIC1 = @"CREATE TABLE zlkROAD_InvGeneric1 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (13,'zlkROAD_InvGeneric1','Road','');";

        const string TABLE_ROAD_ZLK_GENERIC2 = @"CREATE TABLE zlkROAD_InvGeneric2 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (14,'zlkROAD_InvGeneric2','Road','');";

        const string TABLE_ROAD_ZLK_GENERIC3 = @"CREATE TABLE zlkROAD_InvGeneric3 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (15,'zlkROAD_InvGeneric3','Road','');";

        const string TABLE_ROAD_ZLK_GENERIC4 = @"CREATE TABLE zlkROAD_InvGeneric4 (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(25) DEFAULT '');
                                        INSERT INTO zlkExportTables VALUES (16,'zlkROAD_InvGeneric4','Road','');";

        /// <summary>
        /// Keyed by Rating, not Code like the other lookups.
        /// </summary>
        const string TABLE_ROAD_ZLK_IBRRATINGS = @"Create Table ROAD_zlk_IBRRatings (
                                           Rating tinyint NOT NULL PRIMARY KEY,
                                           Description varchar(50),
                                           Abbreviation varchar(50)
                                         )";

        #endregion

        #endregion
        #endregion
        #region URCI

        #region Tables

        /// <summary>
        /// URCI samples export only while IsNew=1, for the base table, the feature row and the
        /// geometry row alike.
        /// </summary>
        const string TABLE_URCI_URCI_SAMPLE = @"CREATE TABLE URCI_Sample (ID INTEGER NOT NULL PRIMARY KEY, InspectionDate SmallDateTime, Inspector varchar(255) DEFAULT '', 
                                    Remarks TEXT DEFAULT '', Width SMALLINT DEFAULT 0, Length SMALLINT DEFAULT 0, Area SMALLINT DEFAULT 0, PRNo INTEGER, 
                                    BMP NUMERIC(6,3), EMP NUMERIC(6,3), BegLatitude FLOAT, BegLongitude FLOAT, EndLatitude FLOAT, EndLongitude FLOAT, 
                                    TotalDeductValue SMALLINT DEFAULT 0, qValue SMALLINT DEFAULT 0, URCI SMALLINT DEFAULT 0, Rating varchar(20) DEFAULT '', IsNew BIT DEFAULT 1);
                                    INSERT INTO zlkExportTables VALUES (1,'URCI_Sample','URCI','WHERE IsNew=1');
                                    INSERT INTO zlkExportTables VALUES (50,'TTK_URCI_FEA','URCI',' WHERE ID IN (SELECT DISTINCT ID FROM URCI_Sample WHERE IsNew=1)');
                                    INSERT INTO zlkexporttables VALUES (51,'TTK_URCI_GEO','URCI',' WHERE UID IN (SELECT DISTINCT UID FROM URCI_Sample 
                                                                                                      INNER JOIN TTK_URCI_FEA ON URCI_Sample.ID=TTK_URCI_FEA.ID
                                                                                                   WHERE URCI_Sample.IsNew=1)') ";
        /// <summary>
        /// No key. Rows follow their sample's IsNew flag through SampleID.
        /// </summary>
        const string TABLE_URCI_URCI_SAMPLEAPPLIESTO = @"CREATE TABLE URCI_SampleAppliesTo (SampleID INTEGER NOT NULL, FWSegID INTEGER NOT NULL, PRNo INT, BMP NUMERIC(6,3), EMP NUMERIC(6,3));
                                                CREATE INDEX idx_URCI_SampleAppliesTo_PRNo ON URCI_SampleAppliesTo (PRNo);
                                                CREATE INDEX idx_URCI_SampleAppliesTo_SampleID ON URCI_SampleAppliesTo (SampleID);
                                                INSERT INTO zlkExportTables VALUES (2,'URCI_SampleAppliesTo','URCI',' WHERE SampleID IN (SELECT DISTINCT ID FROM URCI_Sample WHERE IsNew=1)')";

        /// <summary>
        /// Distress rows per sample, indexed on SampleID. Order 3 follows the parent sample's IsNew
        /// flag.
        /// </summary>
        const string TABLE_URCI_URCI_SAMPLEDATA = @"CREATE TABLE URCI_SampleData (ID INTEGER NOT NULL PRIMARY KEY, SampleID INTEGER NOT NULL, DistressType SMALLINT NOT NULL, 
                                            Severity varchar(1), Quantity NUMERIC(6,1), Density NUMERIC(6,1), DeductValue SMALLINT);
                                            CREATE INDEX idx_URCI_SampleData_SampleID ON URCI_SampleData (SampleID);
                                            INSERT INTO zlkExportTables VALUES (3,'URCI_SampleData','URCI',' WHERE SampleID IN (SELECT DISTINCT ID FROM URCI_Sample WHERE IsNew=1)')";
        #endregion
        #endregion 
        #region Sidewalk

        /// <summary>
        /// The dotted name [dbo.Sidewalk] is one identifier. Every filter and index referring to it
        /// must keep the brackets.
        /// </summary>
        const string TABLE_SW_SIDEWALK = @"CREATE TABLE [dbo.Sidewalk] (
         ID INTEGER NOT NULL PRIMARY KEY,
         MaterialID tinyint NOT NULL DEFAULT 0,
         SideOfStreetID tinyint NOT NULL DEFAULT 0,
         RelationToStreetID tinyint NOT NULL DEFAULT 0,
         ConditionID tinyint NOT NULL DEFAULT 0,
         ConditionYear smallint NOT NULL DEFAULT 1900,
         StartCurbRampID tinyint NOT NULL DEFAULT 0,
         EndCurbRampID tinyint NOT NULL DEFAULT 0,
         Length NUMERIC(8, 2) NOT NULL DEFAULT 0,
         Width NUMERIC(8, 2) NOT NULL DEFAULT 0,
         WidthUnits tinyint NOT NULL DEFAULT 1,
         Thickness NUMERIC(8, 2) NOT NULL DEFAULT 0,
         ThicknessUnits tinyint NOT NULL DEFAULT 1,
         HeightAboveCurb NUMERIC(8, 2) NOT NULL DEFAULT 0,
         HeightAboveCurbUnits tinyint NOT NULL DEFAULT 1,
         NumSlabs smallint NOT NULL DEFAULT 0,
         DateInstalled smalldatetime NULL,
         ParkwayWidth NUMERIC(8, 2) NOT NULL DEFAULT 0,
         ParkwayWidthUnits tinyint NOT NULL DEFAULT 1,
         Contractor varchar(255) NULL,
         Permit varchar(50) NULL,
         DateInspected smalldatetime NULL,
         Inspector varchar(255) NULL,
         Memo TEXT NULL,
         Side smallint NOT NULL,
         PRNo int NOT NULL,
         FWSegID int NOT NULL,
         BPT varchar(40) NOT NULL,
         EPT varchar(40) NOT NULL,
         BPTOffset NUMERIC(6, 3) NOT NULL,
         EPTOffset NUMERIC(6, 3) NOT NULL,
         BMP NUMERIC(6, 3) NOT NULL,
         EMP NUMERIC(6, 3) NOT NULL,
         BegLatitude FLOAT, BegLongitude FLOAT,
         EndLatitude FLOAT, EndLongitude FLOAT,
         OwnerMaintainerID tinyint NOT NULL DEFAULT 0,
         StartRampComplianceID tinyint NOT NULL DEFAULT 0,
         EndRampComplianceID tinyint NOT NULL DEFAULT 0,
         IsDeleted BIT DEFAULT 0,
         IsAdjusted BIT DEFAULT 1,
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);

         CREATE INDEX idx_Sidewalk_PRNo ON [dbo.Sidewalk](PRNo);
         INSERT INTO zlkExportTables VALUES(1,'dbo.Sidewalk','Sidewalk','WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1');
         INSERT INTO zlkExportTables VALUES(50,'TTK_Sidewalk_FEA','Sidewalk',' WHERE ID IN (SELECT DISTINCT ID FROM [dbo.Sidewalk] WHERE IsAdjusted=1 OR IsNew=1)');
         INSERT INTO zlkExportTables VALUES(51,'TTK_Sidewalk_GEO','Sidewalk',' WHERE UID IN (SELECT DISTINCT UID FROM [dbo.Sidewalk] 
                                                                                             INNER JOIN TTK_Sidewalk_FEA ON [dbo.Sidewalk].ID= TTK_Sidewalk_FEA.ID
                                                                                             WHERE IsAdjusted = 1 OR IsNew = 1)') ";

        /// <summary>
        /// Inspection rows keyed by ID, with a SidewalkID reference. Export order 2 selects any row
        /// with one of the three flags set.
        /// </summary>
        const string TABLE_SW_SIDEWALK_INSPECTION = @"CREATE TABLE [dbo.Sidewalk_Inspection] (
         ID INTEGER NOT NULL PRIMARY KEY,
         SidewalkID int NOT NULL,
         InspectDate smalldatetime NOT NULL,
         ConditionID tinyint NOT NULL,
         Inspector varchar(50) NULL,
         Memo TEXT NULL,
         IsDeleted BIT DEFAULT 0,
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);

         INSERT INTO zlkExportTables VALUES (2,'dbo.Sidewalk_Inspection','Sidewalk','WHERE IsNew=1 OR IsDeleted = 1 OR IsUpdated = 1') ";

        /// <summary>
        /// Activity rows follow their inspection: an inspection with IsDeleted, IsUpdated or IsNew
        /// set pulls all its activity rows. The subquery keeps the bracketed table name.
        /// </summary>
        const string TABLE_SW_SIDEWALK_INSPECTIONACTIVITY = @"CREATE TABLE [dbo.Sidewalk_InspectionActivity] (
         ID INTEGER NOT NULL PRIMARY KEY,
         InspectionID INTEGER NOT NULL,
         ProposedActivityID tinyint NOT NULL,
         Memo TEXT NULL,
         IsDeleted BIT DEFAULT 0,
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);

         INSERT INTO zlkExportTables VALUES (2,'dbo.Sidewalk_InspectionActivity','Sidewalk',' WHERE InspectionID IN (SELECT DISTINCT ID FROM [dbo.Sidewalk_Inspection] WHERE IsDeleted=1 OR IsUpdated=1 OR IsNew=1)') ";

        /// <summary>
        /// Has IsNew and IsDeleted but no IsUpdated column. Export order 3 ignores those flags and
        /// selects the obstructions of any sidewalk that has one of its four flags set.
        /// </summary>
        const string TABLE_SW_SIDEWALK_OBSTRUCTION = @"CREATE TABLE [dbo.Sidewalk_Obstruction] (
         ID INTEGER NOT NULL PRIMARY KEY,
         SidewalkID int NOT NULL,
         ObstructionID tinyint NOT NULL,
         IsNew BIT DEFAULT 1,
         IsDeleted BIT DEFAULT 0);

         INSERT INTO zlkExportTables VALUES (3,'dbo.Sidewalk_Obstruction','Sidewalk',' WHERE SidewalkID IN (SELECT DISTINCT ID FROM [dbo.Sidewalk] WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1)') ";

        /// <summary>
        /// Status, priority, both dates and the reason and authorization IDs are NOT NULL with no
        /// default, so an insert must supply them. Order 4 selects rows with any of the three flags
        /// set.
        /// </summary>
        const string TABLE_SW_SIDEWALK_WORKORDER = @"CREATE TABLE [dbo.Sidewalk_WorkOrder] (
         ID INTEGER NOT NULL PRIMARY KEY,
         Status smallint NOT NULL,
         woPriority smallint NOT NULL,
         EnteredDate smalldatetime NOT NULL,
         ComplDate smalldatetime NOT NULL,
         Description TEXT NULL,
         AssignedTo varchar(50) NULL,
         WorkerComments text NULL,
         UserWorkOrderID varchar(25) NULL,
         WorkReasonID tinyint NOT NULL,
         WorkAuthID tinyint NOT NULL,
         IsDeleted BIT DEFAULT 0,
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);

         INSERT INTO zlkExportTables VALUES (4,'dbo.Sidewalk_WorkOrder','Sidewalk','WHERE IsUpdated=1 OR IsNew=1 OR IsDeleted=1')";

        /// <summary>
        /// No primary key, unlike the link tables of the other modules. Order 5 selects rows with
        /// any of the three flags set.
        /// </summary>
        const string TABLE_SW_SIDEWALK_WO_SIDEWALK = @"CREATE TABLE [dbo.Sidewalk_WOSidewalk] (
         WOItemID int NOT NULL,
         SidewalkID int NOT NULL,
         Activity tinyint NOT NULL,
         IsDeleted BIT DEFAULT 0,
         IsUpdated BIT DEFAULT 1, 
         IsNew BIT DEFAULT 1);

         INSERT INTO zlkExportTables VALUES (5,'dbo.Sidewalk_WOSidewalk','Sidewalk','WHERE IsUpdated=1 OR IsNew=1 OR IsDeleted=1')";

        /// <summary>
        /// These lookup scripts are ordinary strings, not verbatim ones. The two statements sit on
        /// one line separated by a semicolon.
        /// </summary>
        const string TABLE_SW_ZLK_CONDITION = "CREATE TABLE [dbo.zlkSidewalk_Condition] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (9,'dbo.zlkSidewalk_Condition','Sidewalk','')";

        /// <summary>
        /// Curb ramp lookup, order 10. Each sidewalk lookup carries the three change flags but
        /// registers an empty filter.
        /// </summary>
        const string TABLE_SW_ZLK_CURBRAMP = "CREATE TABLE [dbo.zlkSidewalk_CurbRamp] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (10,'dbo.zlkSidewalk_CurbRamp','Sidewalk','')";

        const string TABLE_SW_ZLK_MATERIAL = "CREATE TABLE [dbo.zlkSidewalk_Material] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (11,'dbo.zlkSidewalk_Material','Sidewalk','')";

        const string TABLE_SW_ZLK_OBSTRUCTION = "CREATE TABLE [dbo.zlkSidewalk_Obstruction] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (12,'dbo.zlkSidewalk_Obstruction','Sidewalk','')";

        const string TABLE_SW_ZLK_RELATIONTOSTREET = "CREATE TABLE [dbo.zlkSidewalk_RelationToStreet] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (13,'dbo.zlkSidewalk_RelationToStreet','Sidewalk','')";

        const string TABLE_SW_ZLK_SIDEOFSTREET = "CREATE TABLE [dbo.zlkSidewalk_SideOfStreet] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (14,'dbo.zlkSidewalk_SideOfStreet','Sidewalk','')";

        const string TABLE_SW_ZLK_ADACOMPLIANCE = "CREATE TABLE [dbo.zlkSidewalk_ADACompliance] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (15,'dbo.zlkSidewalk_ADACompliance','Sidewalk','')";

        const string TABLE_SW_ZLK_ACTIVITY = "CREATE TABLE [dbo.zlkSidewalk_Activity] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (16,'dbo.zlkSidewalk_Activity','Sidewalk','')";

        const string TABLE_SW_ZLK_OWNERMAINTAINER = "CREATE TABLE [dbo.zlkSidewalk_OwnerMaintainer] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (17,'dbo.zlkSidewalk_OwnerMaintainer','Sidewalk','')";

        const string TABLE_SW_ZLK_WORKAUTHORIZATION = "CREATE TABLE [dbo.zlkSidewalk_WorkAuthorization] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (18,'dbo.zlkSidewalk_WorkAuthorization','Sidewalk','')";

        /// <summary>
        /// The last sidewalk lookup, order 19, matching SidewalkTables.zlkSidewalk_WorkReason.
        /// </summary>
        const string TABLE_SW_ZLK_WORKREASON = "CREATE TABLE [dbo.zlkSidewalk_WorkReason] (Code INTEGER NOT NULL PRIMARY KEY, Description varchar(50), Abbreviation varchar(50) DEFAULT '', IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 1, IsNew BIT DEFAULT 1); INSERT INTO zlkExportTables VALUES (19,'dbo.zlkSidewalk_WorkReason','Sidewalk','')";
        #endregion
    }
}

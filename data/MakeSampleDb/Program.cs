using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Custom.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using static VELVATEC.Roadsoft.LDC.SampleData.SampleLayer;

namespace VELVATEC.Roadsoft.LDC.SampleData
{
    /// <summary>
    /// Writes the sample LDC database: the schema through the program's own steps (as a full export from Roadsoft
    /// creates it), a small road network with its map layers, a few assets for every module, the layer and module
    /// registry and the lookup values the forms need.
    /// Usage: MakeSampleDb &lt;path of the .ldcdb to write&gt; (an existing file is replaced).
    /// </summary>
    internal static class Program
    {
        private static readonly RoadsoftModuleType[] ExportedModules =
        {
            RoadsoftModuleType.Sign, RoadsoftModuleType.Culvert, RoadsoftModuleType.Guardrail, RoadsoftModuleType.Driveway,
            RoadsoftModuleType.PointPavementMarking, RoadsoftModuleType.LinearPavementMarking, RoadsoftModuleType.Sidewalk,
            RoadsoftModuleType.Road, RoadsoftModuleType.URCISample
        };

        private static readonly DateTime InventoryDate = new DateTime(2025, 6, 16);

        /// <summary>
        /// Exit codes: 2 for wrong arguments, 1 when the database cannot be created, 0 on success.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: MakeSampleDb <path>" + LDCUtils.LDCDatabaseExtension);
                return 2;
            }
            // The full path gives GetDirectoryName a real directory even for a bare file name.
            string path = Path.GetFullPath(args[0]);
            var frameworkInfo = new FWVersionInfo
            {
                JurisdictionCode = 33,
                JurisdictionName = "Sample County",
                JurisdictionType = FWJurisdictionType.COU,
                MapVersion = "26a"
            };
            if (!LDCUtils.CreateLDCDatabase(Path.GetFileNameWithoutExtension(path), null, frameworkInfo, false, LDCUtils.MobileCollectionMode.LDC,
                    true, 0, Path.GetDirectoryName(path), false, true, out SQLiteConnectionInfo connectionInfo))
            {
                Console.Error.WriteLine("Could not create " + path);
                return 1;
            }
            // Schema order: the common tables, then each module's tables, views and indexes, then
            // the common views once every module is in place.
            LDCUtils.CreateCommonTables(connectionInfo);
            foreach (var module in ExportedModules)
            {
                LDCUtils.CreateModuleDBTables(connectionInfo, module);
                LDCUtils.CreateModuleDBViews(connectionInfo, module);
                LDCUtils.CreateModuleDBIndexes(connectionInfo, module);
            }
            LDCUtils.CreateCommonViews(connectionInfo);
            // Constructing each manager creates its context's tables, as the program does when it
            // opens a database. The instances are not kept.
            new DBContextManager(new DrainageStructureDBContext(connectionInfo, SQLiteLanguageService.Current), SQLiteLanguageService.Current);
            new DBContextManager(new CustomPointDBContext(connectionInfo, SQLiteLanguageService.Current), SQLiteLanguageService.Current);
            new DBContextManager(new CustomLineDBContext(connectionInfo, SQLiteLanguageService.Current), SQLiteLanguageService.Current);
            new DBContextManager(new VELVATEC.Roadsoft.Culvert.OM.PCL.CulvertDBContext(connectionInfo), SQLiteLanguageService.Current);
            new DBContextManager(new VELVATEC.Roadsoft.Driveway.OM.DrivewayDBContext(connectionInfo), SQLiteLanguageService.Current);

            var network = new SampleNetwork();
            using (var db = new SampleDb(connectionInfo))
            {
                // The row repeats frameworkInfo, so it matches what CreateLDCDatabase was given.
                // MapMigrationVersion takes MapVersion.
                db.Execute(FrameworkVersionTable);
                db.Insert("FW_VersionInfo", "JurisdictionType", (int)frameworkInfo.JurisdictionType, "JurisdictionCode", frameworkInfo.JurisdictionCode,
                    "JurisdictionName", frameworkInfo.JurisdictionName, "MapVersion", frameworkInfo.MapVersion, "MapMigrationVersion", frameworkInfo.MapVersion,
                    "DistributionVersion", "3.0", "CustomCounties", string.Empty, "Projection", MapEPSG.ToString(), "StateCode", 26, "License", NoLicense,
                    "IsMetric", 0, "CrashModuleEnabled", 0, "BridgeModuleEnabled", 0);
                db.Execute(MapAnnotationTable);
                db.Execute(NetworkRoadView);
                WriteNetwork(db, network);
                WriteAssets(db, network);
                WriteDrainageStructures(db, network);
                WriteLayerRegistry(db);
                SampleLookups.Write(db);
                // Commit before WriteLayers, which reads these tables back (culverts, signs,
                // annotations) through its own connections.
                db.Commit();
            }
            WriteLayers(connectionInfo, network);
            // Runs last, after every layer has been written and closed.
            SampleDb.LeaveWalMode(connectionInfo);
            Console.WriteLine("Wrote " + connectionInfo.Database);
            return 0;
        }

        /// <summary>
        /// The framework the database was cut from, which the LDC reads when it opens a database (FWVersionInfo); an export
        /// copies the office's row, but no table script creates the table.
        /// </summary>
        private const string FrameworkVersionTable = @"CREATE TABLE IF NOT EXISTS FW_VersionInfo (JurisdictionType TINYINT, JurisdictionCode INTEGER,
            JurisdictionName varchar(100), MapVersion varchar(10), MapMigrationVersion varchar(10), DistributionVersion varchar(20), CustomCounties TEXT,
            Projection TEXT, StateCode SMALLINT, License TEXT, IsMetric BIT, CrashModuleEnabled BIT, BridgeModuleEnabled BIT,
            MapVersionGuid varchar(36), MapMigrationVersionGuid varchar(36))";

        /// <summary>
        /// The sample holds no licence: an export from the office carries the jurisdiction's licence here, and the LDC
        /// refuses a database without one.
        /// </summary>
        private const string NoLicense = null;

        /// <summary>The map annotations the LDC keeps (DALRINOR.Roadsoft.Shared.Sqlite.PCL's MapAnnotationDAL); no export script creates this table.</summary>
        private const string MapAnnotationTable = @"CREATE TABLE MapAnnotation (ID INTEGER NOT NULL PRIMARY KEY, PRNo INTEGER, MP NUMERIC(6,3),
            RoadName TEXT DEFAULT '', FWSegID INTEGER, CreatedBy varchar(50) DEFAULT '', CreatedDate datetime, Notes TEXT DEFAULT '', Title varchar(100) DEFAULT '',
            Latitude FLOAT, Longitude FLOAT, IsDeleted BIT DEFAULT 0, IsUpdated BIT DEFAULT 0, IsNew BIT DEFAULT 0)";

        /// <summary>The routes the stormwater module reads (its Road set, [Network.Road], which it never creates): the PR names.</summary>
        private const string NetworkRoadView = "CREATE VIEW [Network.Road] AS SELECT PRNo AS ID, Name FROM FWPRNames";

        private static void WriteNetwork(SampleDb db, SampleNetwork network)
        {
            foreach (var road in network.Roads)
            {
                db.Insert("FWPRNames", "PRNo", road.PRNo, "Name", road.Name);
                // A trailing null adds one more pass for the road's last node. Each segment
                // contributes its From node, then the final node is written at the last EMP, so a
                // road of 3 segments gives 4 intersection rows. A road without segments throws at
                // Last().
                foreach (var segment in road.Segments.Concat(new FrameworkSegment[] { null }))
                {
                    var node = segment?.From ?? road.Nodes.Last();
                    db.Insert("FWIntersection", "PRNo", road.PRNo, "PtID", node.PtID, "ptType", 1, "GS", 0,
                        "MP", segment?.BMP ?? road.Segments.Last().EMP, "Name", network.PlaceName(node, road));
                }
                foreach (var segment in road.Segments)
                {
                    // Act51 is 1 for NFC 5 roads and 2 for every other class.
                    int act51 = road.NFC == 5 ? 1 : 2;
                    db.Insert("FWSegMst", "FWSegID", segment.FWSegID, "PRNo", road.PRNo, "BPT", segment.From.PtID, "EPT", segment.To.PtID,
                        "FromDesc", network.PlaceName(segment.From, road), "ToDesc", network.PlaceName(segment.To, road),
                        "BMP", segment.BMP, "EMP", segment.EMP, "CountyL", 33, "CountyR", 33, "CityTwpL", 3301, "CityTwpR", 3301,
                        "NFC", road.NFC, "Act51", act51, "MDOTMIREThroughLanes", 2, "MDOTMIREIsPaved", road.Paved ? 1 : 0);
                    // Paved ratings cycle 6, 7, 8 with FWSegID (FWSegID 4 gives 6 + 1 = 7).
                    // Unpaved roads always get 5.
                    db.Insert("ROAD_Segment", "SegmentID", RoadSegmentID(segment), "FWSegID", segment.FWSegID, "Act51", act51, "NFC", road.NFC,
                        "PRNo", road.PRNo, "BMP", segment.BMP, "EMP", segment.EMP,
                        "FromDesc", network.PlaceName(segment.From, road), "ToDesc", network.PlaceName(segment.To, road),
                        "Width", road.Paved ? 24 : 18, "Lanes", 2, "CityTwp", 3301, "ThruLanes", 2,
                        "SurfSubtype", road.Paved ? 1 : 4, "RatingDate", new DateTime(2024, 5, 20), "Rating", road.Paved ? 6 + segment.FWSegID % 3 : 5,
                        "Status", 2, "IsUpdated", 0, "RightOfWay", 66, "Commercial", 0, "MaintainedBy", 1, "TrafVol", 0, "TrafVolDesign", 0,
                        "L1ShWidth", 2, "L1ShType", 2, "R1ShWidth", 2, "R1ShType", 2, "L2ShWidth", 0, "L2ShType", 0, "R2ShWidth", 0, "R2ShType", 0,
                        "CurbGutterL", 0, "CurbGutterConfigL", 0, "CurbGutterYrL", 0, "CurbGutterRevealL", 0, "CurbGutterRtgL", 0,
                        "CurbGutterR", 0, "CurbGutterConfigR", 0, "CurbGutterYrR", 0, "CurbGutterRevealR", 0, "CurbGutterRtgR", 0,
                        "Generic1", 0, "Generic2", 0, "Generic3", 0, "Generic4", 0, "RestrictType", 0, "Treatment", 0,
                        "AccessControl", 0, "DividedDirection", 0, "MedianType", 0, "FacilityType", 0, "GovOwner", 1);
                    db.Insert("ROAD_RatingHistory", "RatingSegID", RoadSegmentID(segment), "RSMDate", new DateTime(2022, 6, 1), "SurfCond", road.Paved ? 7 : 0,
                        "BaseCond", road.Paved ? 8 : 0, "DrainCond", 0, "RideCond", 0, "WidthRating", road.Paved ? 0 : 2, "DrainageRating", road.Paved ? 0 : 2,
                        "StructureRating", road.Paved ? 0 : 3, "Treatment", 0, "Crew", "J. Rivera", "SurfSubtype", road.Paved ? 1 : 4, "Purpose", 1);
                    db.Insert("ROAD_AliasSegment", "ID", 1, "SegmentID", RoadSegmentID(segment), "Name", road.Name, "FullName", road.Name, "IsDefault", 1, "IsUser", 0);
                }
            }
        }

        /// <summary>The road (rating) segment of a framework segment: one per framework segment in the sample.</summary>
        private static int RoadSegmentID(FrameworkSegment segment) => 100 + segment.FWSegID;

        /// <summary>Column/value pairs that place an asset at <paramref name="mp"/> of a road: PRNo, MP, FWSegID, PtID, RefMiles.</summary>
        private static object[] LinearReference(SampleNetwork network, Road road, double mp)
        {
            // RefMiles is the distance past the reference node, to 3 decimals: mp 0.45 with the
            // node at 0.4 gives 0.05.
            network.ReferencePoint(road, mp, out Node node, out double nodeMP);
            return new object[] { "PRNo", road.PRNo, "MP", mp, "FWSegID", network.SegmentAt(road, mp).FWSegID, "PtID", node.PtID, "RefMiles", Math.Round(mp - nodeMP, 3) };
        }

        private static readonly object[] Unchanged = { "IsDeleted", 0, "IsAdjusted", 0, "IsUpdated", 0, "IsNew", 0 };

        /// <summary>
        /// Concatenates the column/value arrays in order, so each part must hold whole pairs.
        /// </summary>
        private static object[] Row(params object[][] parts) => parts.SelectMany(p => p).ToArray();

        private static void WriteAssets(SampleDb db, SampleNetwork network)
        {
            // Tuples hold ID, PRNo, MP and user number. The custom-fields row takes the same ID.
            var culverts = new[] { (1, 1003, 0.45, "C-001"), (2, 1004, 0.52, "C-002"), (3, 1002, 1.5, "C-003") };
            foreach (var (id, prNo, mp, number) in culverts)
            {
                var at = network.At(network.Road(prNo), mp);
                db.Insert("Culvert", Row(new object[] { "ID", id, "UserCvrtNo", number, "Waterway", 1, "Type", 1, "Shape", 1, "ShapeType", 1, "NumCulvs", 1,
                    "DateBuilt", new DateTime(1998, 6, 1), "sDesc", "Culvert under " + network.Road(prNo).Name, "Memo", string.Empty,
                    "EntrStruct", 1, "ExitStruct", 1, "Latitude", at.Latitude, "Longitude", at.Longitude, "bGPS", 0,
                    "Height", 36, "Width", 36, "SizeUnit", 1, "WidthUnit", 1, "Length", 40, "LengthUnit", 2, "DepthCovr", 2.5, "CovrUnit", 2,
                    "MaterialType", 1, "MaterialSubType", 1, "OwnerCode", 33, "CustodianCode", 33 },
                    LinearReference(network, network.Road(prNo), mp), Unchanged));
                db.Insert("dbo.CulvertCustomFields", "ID", id, "Guid", Guid.NewGuid().ToString());
            }

            // Tuples hold ID, PRNo, MP and lateral offset. A positive offset puts the drive on
            // side 2, a negative one on side 1. WriteLayers repeats these tuples for TTK_Driveway,
            // so change both.
            var driveways = new[] { (1, 1001, 0.3, 30.0), (2, 1001, 0.7, -30.0), (3, 1002, 0.25, 30.0) };
            foreach (var (id, prNo, mp, offset) in driveways)
            {
                var at = network.At(network.Road(prNo), mp, offset);
                // Address is 1200 + 100 * ID, so drive 2 is at 1400.
                db.Insert("Driveway", Row(new object[] { "ID", id, "DriveType", 1, "SideOfSt", offset > 0 ? 2 : 1, "SurfType", 40, "SurfWidth", 16, "SurfLength", 60,
                    "Address", 1200 + 100 * id, "sDesc", "Residential drive", "Lat", at.Latitude, "Long", at.Longitude, "RSside", offset > 0 ? 2 : 1 },
                    LinearReference(network, network.Road(prNo), mp), Unchanged));
                db.Insert("dbo.DrivewayCustomFields", "ID", id, "Guid", Guid.NewGuid().ToString());
            }

            // Tuples hold ID, PRNo, begin MP, end MP, offset and user number. WriteLayers repeats
            // these values for TTK_Grail.
            var guardrails = new[] { (1, 1005, 0.40, 0.55, 18.0, "GR-001"), (2, 1004, 0.45, 0.60, -18.0, "GR-002"), (3, 1005, 0.70, 0.85, 18.0, "GR-003") };
            foreach (var (id, prNo, bmp, emp, offset, number) in guardrails)
            {
                var road = network.Road(prNo);
                network.ReferencePoint(road, bmp, out Node node, out _);
                var approach = network.At(road, bmp, offset);
                var departure = network.At(road, emp, offset);
                // Length in feet: GR-001 spans 0.15 mi * 5280 = 792.0 ft.
                db.Insert("Grail", Row(new object[] { "ID", id, "CalcLength", Math.Round((emp - bmp) * 5280, 1), "UserID", number, "UserLength", Math.Round((emp - bmp) * 5280, 1),
                    "Purpose", 1, "DateBuilt", new DateTime(2005, 8, 1), "SideOfSt", offset > 0 ? 2 : 1, "AppEndType", 1, "DepEndType", 1,
                    "sDesc", "Guardrail at the " + (prNo == 1004 ? "River Rd culvert" : "Lake Dr embankment"), "GrailLine", 1,
                    "RefPtID", node.PtID, "RefPRNo", prNo, "RefEndMP", bmp, "FWSegID", network.SegmentAt(road, bmp).FWSegID,
                    "AppLat", approach.Latitude, "AppLong", approach.Longitude, "DepLat", departure.Latitude, "DepLong", departure.Longitude,
                    "DepPRNo", prNo, "DepEndMP", emp, "LengthUnit", 1, "DateInventoried", InventoryDate, "GuardrailType", 1 }, Unchanged));
            }

            // The labels of the four user-defined guardrail and road fields: one row each, as the modules read them.
            db.Insert("GRAIL_GenericRef", "LblGen1", "Owner", "LblGen2", "Contract", "LblGen3", "Reflectors", "LblGen4", "Notes");
            db.Insert("ROAD_GenericRef", "InvLblGen1", "Drainage", "InvLblGen2", "Lighting", "InvLblGen3", "Mailboxes", "InvLblGen4", "Notes");

            // Tuples hold support ID, PRNo, MP, offset, then the signs on the support as (MUTCD
            // code, description). The first sign's text names the support.
            var supports = new[] { (1, 1003, 0.98, 20.0, new[] { ("R1-1", "Stop") }), (2, 1005, 0.02, 20.0, new[] { ("R1-1", "Stop") }),
                (3, 1001, 0.5, 20.0, new[] { ("R2-1", "Speed Limit 45"), ("W1-4", "Reverse Curve") }), (4, 1001, 0.8, 20.0, new[] { ("W3-1", "Stop Ahead") }) };
            // Sign IDs run across all supports, so the five signs get IDs 1 to 5.
            int signID = 1;
            foreach (var (id, prNo, mp, offset, signs) in supports)
            {
                var at = network.At(network.Road(prNo), mp, offset);
                // user_x holds the latitude and user_y the longitude. The TTK_Sign query selects
                // user_y before user_x to keep WritePointLayer's longitude-then-latitude order.
                db.Insert("SIGN_Support", Row(new object[] { "ID", id, "DateInst", new DateTime(2010, 4, 12), "LatOffset", (int)offset, "sDesc", signs[0].Item2 + " sign",
                    "LocaleType", 1, "SideOfSt", (int)SideOfStreet.Right, "Type", 1, "Material", 1, "BaseType", 1, "NumLegs", 1, "iLength", 12, "LengthUnit", (int)Unit.Feet,
                    "user_x", at.Latitude, "user_y", at.Longitude, "user_z", 0, "LastInspID", 0, "PayCode", (int)SupportPayCode.Steel3lb, "Status", (int)StatusSupport.Existing,
                    "LogJobNum", 0, "signsMUTCD", string.Join(",", signs.Select(s => s.Item1)), "signsMUTCDDesc", string.Join(",", signs.Select(s => s.Item2)),
                    "bGPS", 0, "RSside", (int)RSSideSupport.Right, "RSStatus", 0 },
                    LinearReference(network, network.Road(prNo), mp), Unchanged));
                // Ordering is zero-based while the inventory number is one-based, so the second
                // sign on support 3 gets Ordering 1 and number S-3-2. Arguments are evaluated left
                // to right, so order + 1 is read before order++ advances it.
                int order = 0;
                foreach (var (mutcd, description) in signs)
                {
                    db.Insert("SIGN", "ID", signID++, "SupportID", id, "UserInvNo", "S-" + id + "-" + (order + 1), "DateInst", new DateTime(2010, 4, 12),
                        "OriginalDateInst", new DateTime(2010, 4, 12), "DirFaces", (int)DirectionFaces.North, "BottomHt", "7", "SubstrMat", 1, "BackgrdMat", 2, "LegendMat", 2,
                        "MUTCD", mutcd, "sDesc", description, "sSize", "30x30", "RetReflect", 0, "DayVis", 0, "NightVis", 0, "LastInspID", 0, "NightPriority", 0,
                        "PayCode", (int)SignPayCode.TypeIIIA, "Height", 30, "Width", 30, "SizeUnit", (int)Unit.Inches, "BackgrdRetroType", 2, "BackgrdProduct", 1,
                        "LegendRetroType", 0, "LegendProduct", 0, "RSfaces", 1, "Ordering", order++, "TCONumber", string.Empty,
                        "IsDeleted", 0, "IsUpdated", 0, "IsNew", 0);
                }
            }

            foreach (var segment in network.Road(1001).Segments)
            {
                var from = network.At(segment.Road, segment.BMP);
                var to = network.At(segment.Road, segment.EMP);
                double feet = Math.Round((segment.EMP - segment.BMP) * 5280, 1);
                // The marking segment reuses FWSegID as its ID. BGPSX and EGPSX take longitudes,
                // BGPSY and EGPSY latitudes.
                db.Insert("LMARK_LinearSegment", "ID", segment.FWSegID, "PRNo", segment.Road.PRNo, "FWSegID", segment.FWSegID,
                    "FromDesc", network.PlaceName(segment.From, segment.Road), "ToDesc", network.PlaceName(segment.To, segment.Road), "Archived", 0, "Collect", 1,
                    "BGPSX", from.Longitude, "BGPSY", from.Latitude, "EGPSX", to.Longitude, "EGPSY", to.Latitude, "BMP", segment.BMP, "EMP", segment.EMP,
                    "CalculatedLength", feet, "CalculatedLengthUnit", 2, "UserLength", feet, "UserLengthUnit", 2, "MarkingStatus", 0,
                    "Status", 2, "IsDeleted", 0, "IsUpdated", 0, "IsNew", 0);
                // Tuples hold line number, mark type and side; side 0 sits at offset 0, sides 1
                // and 2 at 11. Line IDs are FWSegID * 10 + n, so segment 3 gets 31 to 33, and n
                // must stay below 10.
                var lines = new[] { (1, 1, 0), (2, 3, 1), (3, 3, 2) };
                foreach (var (n, markType, side) in lines)
                {
                    // OffsetSide is side + 1. LtoROffset maps side 1 to 0, side 0 to 1 and side 2
                    // to 2.
                    db.Insert("LMARK_Linear", "ID", segment.FWSegID * 10 + n, "Segment", segment.FWSegID, "MarkType", markType, "Material", 1, "Width", 4, "WidthUnit", 1,
                        "Offset", side == 0 ? 0 : 11, "OffsetSide", side + 1, "OffsetUnit", 1, "Memo", string.Empty, "LtoROffset", side == 1 ? 0 : side == 0 ? 1 : 2,
                        "Recessed", 0, "IsDeleted", 0, "IsUpdated", 0, "IsNew", 0);
                }
            }

            db.Insert("LMARK_Project", "ID", 1, "EnteredDate", InventoryDate, "CompletionEstimate", new DateTime(2025, 9, 30), "ProjectNumber", 1, "Contractor", 1,
                "Status", 0, "Priority", 0, "Material", 1, "MaterialUnits", 2, "EstimatedCost", 4200, "ActualCost", 0, "EstimatedMaterial", 10560, "ActualMaterial", 0,
                "EstimatedVolumeMaterial", 0, "ActualVolumeMaterial", 0, "VolumeMaterialUnit", 0, "ShortDesc", "Restripe Main St", "ProjectReason", "Faded lines");
            db.Insert("LMARK_ProjectFWSegMst", "ProjectID", 1, "FWSegID", 1);

            var pointMarks = new[] { (1, 1003, 0.99, 1, "Stop bar at Oak St"), (2, 1004, 0.01, 2, "Straight arrow") };
            foreach (var (id, prNo, mp, markType, description) in pointMarks)
            {
                var at = network.At(network.Road(prNo), mp, 6);
                db.Insert("PMARK_Point", Row(new object[] { "ID", id, "MarkType", markType, "Material", 1, "ColorID", 1, "Width", 12, "WidthUnit", 1,
                    "Applied", new DateTime(2023, 7, 10), "Description", description, "Length", markType == 1 ? 12 : 8, "LengthUnit", 2,
                    "Latitude", at.Latitude, "Longitude", at.Longitude, "GPS", 0 }, LinearReference(network, network.Road(prNo), mp), Unchanged));
            }

            var oak = network.Road(1002);
            // Each sidewalk is offset 30 * side: 30 for side 1, -30 for side -1. SideOfStreetID is
            // 2 for side 1 and 1 otherwise.
            foreach (var (id, segment, side) in OakSidewalks(network))
            {
                var begin = network.At(oak, segment.BMP, 30 * side);
                var end = network.At(oak, segment.EMP, 30 * side);
                db.Insert("dbo.Sidewalk", Row(new object[] { "ID", id, "MaterialID", 1, "SideOfStreetID", side == 1 ? 2 : 1, "RelationToStreetID", 1, "ConditionID", 2,
                    "ConditionYear", 2024, "StartCurbRampID", 1, "EndCurbRampID", 1, "Length", Math.Round((segment.EMP - segment.BMP) * 5280, 1), "Width", 5,
                    "Thickness", 4, "NumSlabs", 1056, "DateInstalled", new DateTime(2001, 9, 1), "DateInspected", new DateTime(2024, 5, 2), "Inspector", "J. Rivera",
                    "Side", side, "PRNo", oak.PRNo, "FWSegID", segment.FWSegID, "BPT", segment.From.PtID, "EPT", segment.To.PtID, "BPTOffset", 0, "EPTOffset", 0,
                    "BMP", segment.BMP, "EMP", segment.EMP, "BegLatitude", begin.Latitude, "BegLongitude", begin.Longitude,
                    "EndLatitude", end.Latitude, "EndLongitude", end.Longitude, "OwnerMaintainerID", 1 }, Unchanged));
            }

            var pine = network.Road(1006);
            var sampleBegin = network.At(pine, 0.1);
            var sampleEnd = network.At(pine, 0.2);
            // Area is Width × Length: 18 × 100 = 1800.
            db.Insert("URCI_Sample", "ID", 1, "InspectionDate", new DateTime(2025, 5, 28), "Inspector", "J. Rivera", "Remarks", "Washboarding near the crest",
                "Width", 18, "Length", 100, "Area", 1800, "PRNo", pine.PRNo, "BMP", 0.1, "EMP", 0.2,
                "BegLatitude", sampleBegin.Latitude, "BegLongitude", sampleBegin.Longitude, "EndLatitude", sampleEnd.Latitude, "EndLongitude", sampleEnd.Longitude,
                "TotalDeductValue", 38, "qValue", 2, "URCI", 72, "Rating", "Very Good", "IsNew", 0);
            // The sample applies only to the first framework segment of road 1006.
            db.Insert("URCI_SampleAppliesTo", "SampleID", 1, "FWSegID", pine.Segments[0].FWSegID, "PRNo", pine.PRNo, "BMP", pine.Segments[0].BMP, "EMP", pine.Segments[0].EMP);
            db.Insert("URCI_SampleData", "ID", 1, "SampleID", 1, "DistressType", 81, "Severity", "M", "Quantity", 120, "Density", 6.7, "DeductValue", 22);
            db.Insert("URCI_SampleData", "ID", 2, "SampleID", 1, "DistressType", 85, "Severity", "L", "Quantity", 40, "Density", 2.2, "DeductValue", 16);

            var note = network.At(network.Road(1004), 0.3, 25);
            db.Insert("MapAnnotation", "ID", 1, "PRNo", 1004, "MP", 0.3, "RoadName", "River Rd", "FWSegID", network.SegmentAt(network.Road(1004), 0.3).FWSegID,
                "CreatedBy", "J. Rivera", "CreatedDate", InventoryDate, "Notes", "Shoulder washout after the spring flood; check again in the fall.",
                "Title", "Shoulder washout", "Latitude", note.Latitude, "Longitude", note.Longitude);
        }

        /// <summary>
        /// Tuples hold ID, Oak St MP and external number. The ID is shared by the structure, its
        /// point reference and both custom-fields rows.
        /// </summary>
        private static readonly (int ID, double MP, string Number)[] DrainageStructures = { (1, 0.2, "CB-101"), (2, 0.6, "CB-102"), (3, 1.3, "CB-103") };

        /// <summary>Oak St's sidewalks, one per framework segment on each side: right (Side 1, south) and left (Side -1, north).</summary>
        private static IEnumerable<(int ID, FrameworkSegment Segment, int Side)> OakSidewalks(SampleNetwork network)
        {
            var segments = network.Road(1002).Segments;
            // The right side keeps FWSegID as its ID and the left side adds the segment count, so
            // segments 5 and 6 give 5, 6, 7, 8.
            return segments.Select(s => (s.FWSegID, s, 1)).Concat(segments.Select(s => (s.FWSegID + segments.Count, s, -1)));
        }

        /// <summary>
        /// Catch basins along Oak St, in the stormwater module's tables (created above from its context, as the module's
        /// provider does when the program opens the database), each with its point reference on the road network; and a
        /// drainage basin beside them with its polygon reference.
        /// </summary>
        private static void WriteDrainageStructures(SampleDb db, SampleNetwork network)
        {
            var oak = network.Road(1002);
            // The layer type ID comes from the asset's MapShapeLayer attribute, the same defaults
            // WriteLayerRegistry registers.
            var layer = typeof(DrainageStructure).GetCustomAttribute<MapShapeLayerAttribute>().LayerDefaults;
            foreach (var (id, mp, number) in DrainageStructures)
            {
                var at = network.At(oak, mp, 15);
                network.ReferencePoint(oak, mp, out Node node, out double nodeMP);
                // The point reference carries the position. The structure row links to it through
                // PointReferenceID, which equals the structure ID here.
                db.Insert("Network.PointReference", "ID", id, "Guid", Guid.NewGuid().ToString(), "MeasurePoint", mp, "RefMiles", Math.Round(mp - nodeMP, 3),
                    "PointID", node.PtID, "Latitude", at.Latitude, "Longitude", at.Longitude, "IsGPSLocated", 0, "AssetID", id, "LayerTypeID", layer.ID,
                    "NetworkID", RoadsoftNetwork.Road.ID, "CorridorID", oak.PRNo, "LinkID", network.SegmentAt(oak, mp).FWSegID, "OffsetPosition", 0, "IsNew", 0, "IsDeleted", 0);
                db.Insert("Network.PointReferenceCustomFields", "ID", id, "Guid", Guid.NewGuid().ToString());
                db.Insert("Stormwater01.DrainageStructure", "ID", id, "Guid", Guid.NewGuid().ToString(), "ExternalUniqueID", number, "GroupName", "Oak St",
                    "StructureDepth", 4.5, "IsNew", 0, "IsAdjusted", 0, "PointReferenceID", id);
                db.Insert("Stormwater01.DrainageStructureCustomFields", "ID", id, "Guid", Guid.NewGuid().ToString());
            }
            // The basin's reference sits at BasinMP, the middle of its outline.
            network.ReferencePoint(oak, BasinMP, out Node basinNode, out double basinNodeMP);
            db.Insert("Network.PolygonReference", "ID", 1, "Guid", Guid.NewGuid().ToString(), "MeasurePoint", BasinMP, "RefMiles", Math.Round(BasinMP - basinNodeMP, 3),
                "PointID", basinNode.PtID, "AssetID", 1, "LayerTypeID", typeof(DrainageBasin).GetCustomAttribute<MapShapeLayerAttribute>().LayerDefaults.ID,
                "NetworkID", RoadsoftNetwork.Road.ID, "CorridorID", oak.PRNo, "LinkID", network.SegmentAt(oak, BasinMP).FWSegID, "OffsetPosition", 0, "IsNew", 0, "IsDeleted", 0);
            db.Insert("Network.PolygonReferenceCustomFields", "ID", 1, "Guid", Guid.NewGuid().ToString());
            db.Insert("Stormwater01.DrainageBasin", "ID", 1, "Guid", Guid.NewGuid().ToString(), "IsNew", 0, "IsAdjusted", 0, "PolygonReferenceID", 1);
            db.Insert("Stormwater01.DrainageBasinCustomFields", "ID", 1, "Guid", Guid.NewGuid().ToString());
        }

        private const double BasinMP = 1.0;

        /// <summary>The drainage basin beside Oak St around <see cref="BasinMP"/>, right of the road.</summary>
        private static Coordinate[] BasinOutline(SampleNetwork network)
        {
            var oak = network.Road(1002);
            // Corners run along the road and back, so the ring does not cross itself: MP 0.9 to
            // 1.1 at offsets 40 to 300.
            return new[] { network.At(oak, BasinMP - 0.1, 40), network.At(oak, BasinMP + 0.1, 40), network.At(oak, BasinMP + 0.1, 300), network.At(oak, BasinMP - 0.1, 300) };
        }

        /// <summary>
        /// [dbo.zlkMAP_LayerDefaults]: one row per built-in layer and per layer of the entity-mirror assets;
        /// [dbo.zlk_Modules]: the entity-mirror modules, which the program registers from it (built-in modules are known
        /// to it already).
        /// </summary>
        private static void WriteLayerRegistry(SampleDb db)
        {
            // sortOrder also picks the colour, so with 9 colours the 10th layer reuses the first.
            short sortOrder = 0;
            // Entity-mirror layers are skipped here and written from their attributes below.
            foreach (var layer in RoadsoftLayerType.Modules.Where(l => l.TatukLayerName != null && !l.IsEntityMirrorModule))
            {
                // A layer named in neither PointLayers nor PolygonLayers is registered as a line.
                // A new point or polygon layer must be added to those lists.
                var shapeType = PointLayers.Contains(layer.TatukLayerName) ? TGISShapeType.ShapePoint
                    : PolygonLayers.Contains(layer.TatukLayerName) ? TGISShapeType.Polygon : TGISShapeType.Line;
                int color = LayerColors[sortOrder % LayerColors.Length];
                db.Insert("dbo.zlkMAP_LayerDefaults", "ID", layer.ID, "Name", layer.Name, "DescriptiveName", layer.Description, "ShapeTable", layer.TatukLayerName,
                    "LegacyName", layer.LegacyName, "ShapeType", (byte)shapeType, "Color", color, "Pattern", 0, "Style", 0,
                    "Width", shapeType == TGISShapeType.ShapePoint ? 8 : 2, "OutlineColor", 0, "OutlinePattern", 0, "OutlineStyle", 5, "OutlineWidth", 1,
                    "Transparency", shapeType == TGISShapeType.Polygon ? 50 : 100, "SortOrder", sortOrder++, "Hidden", 0, "Jurisdiction", 0,
                    "LegacyShapeType", (byte)shapeType, "IsEntityMirrorModule", 0, "DefaultViewMember", 0);
            }
            // One layer row and one module row per entity-mirror asset type. The module row points
            // back to its layer by ID.
            foreach (var type in new[] { typeof(DrainageStructure), typeof(DrainagePipe), typeof(DrainageBasin), typeof(CustomPoint), typeof(CustomLine) })
            {
                var d = type.GetCustomAttribute<MapShapeLayerAttribute>().LayerDefaults;
                db.Insert("dbo.zlkMAP_LayerDefaults", "ID", d.ID, "Name", d.Name, "DescriptiveName", d.DescriptiveName, "ShapeTable", d.ShapeTable,
                    "LegacyName", d.LegacyName, "ShapeType", (byte)d.ShapeType, "Color", d.Color, "Pattern", d.Pattern, "Style", d.Style, "Width", d.Width,
                    "OutlineColor", d.OutlineColor, "OutlinePattern", d.OutlinePattern, "OutlineStyle", d.OutlineStyle, "OutlineWidth", d.OutlineWidth,
                    "Transparency", d.Transparency, "LabelField", d.LabelField, "SortOrder", d.SortOrder, "Hidden", d.Hidden, "Jurisdiction", d.Jurisdiction,
                    "LegacyShapeType", d.LegacyShapeType, "IsEntityMirrorModule", 1, "DefaultViewMember", (short)d.DefaultViewMember);
                db.Insert("dbo.zlk_Modules", "ID", d.ModuleID, "Name", d.Name, "DescriptiveName", d.DescriptiveName, "LegacyName", d.LegacyName, "LayerID", d.ID);
            }
        }

        private static readonly string[] PointLayers = { "TTK_Culvert", "TTK_Sign", "TTK_PMarkP", "TTK_MapAnnotation", "TTK_TrafficCount" };
        private static readonly string[] PolygonLayers = { "TTK_City", "TTK_Township" };
        private static readonly int[] LayerColors = { 0x0000C0, 0x00A000, 0xC00000, 0x008080, 0x800080, 0x808000, 0x0080FF, 0xFF8000, 0x404040 };

        private static void WriteLayers(SQLiteConnectionInfo connectionInfo, SampleNetwork network)
        {
            var corner1 = SampleNetwork.ToCoordinate(new Node(null, -0.5, -0.5));
            var corner2 = SampleNetwork.ToCoordinate(new Node(null, 2.5, 2.1));
            // Every layer shares this one extent.
            var extent = MapExtent(corner1, corner2);

            using (var layer = new SampleLayer(connectionInfo, "TTK_FWSeg", TGIS_ShapeType.Arc, extent,
                       Number("ID"), Number("FWSegID"), Number("PRNo"), Text("Name", 100), Float("Bmp"), Float("Emp"), Number("NFC")))
            {
                // The layers are built from the same network objects as the tables, so IDs match:
                // TTK_FWSeg uses FWSegID, TTK_RptSeg uses RoadSegmentID.
                foreach (var s in network.Segments)
                    layer.Add(network.Between(s.Road, s.BMP, s.EMP), "ID", s.FWSegID, "FWSegID", s.FWSegID, "PRNo", s.Road.PRNo, "Name", s.Road.Name,
                        "Bmp", s.BMP, "Emp", s.EMP, "NFC", s.Road.NFC);
            }
            using (var layer = new SampleLayer(connectionInfo, "TTK_RptSeg", TGIS_ShapeType.Arc, extent,
                       Number("SegmentID"), Number("FWSegID"), Number("PRNo"), Float("BMP"), Float("EMP"), Number("Status"), Text("Label", 100)))
            {
                foreach (var s in network.Segments)
                    layer.Add(network.Between(s.Road, s.BMP, s.EMP), "SegmentID", RoadSegmentID(s), "FWSegID", s.FWSegID, "PRNo", s.Road.PRNo,
                        "BMP", s.BMP, "EMP", s.EMP, "Status", 2, "Label", s.Road.Name);
            }
            // Point layers are read back from the committed tables. Each query lists ID,
            // longitude, latitude, label, then the extra fields.
            WritePointLayer(connectionInfo, extent, "TTK_Culvert", "SELECT ID, Longitude, Latitude, UserCvrtNo FROM Culvert");
            WritePointLayer(connectionInfo, extent, "TTK_Sign", "SELECT ID, user_y, user_x, signsMUTCD, 0 AS inspStatus, 0 AS MeasuredStatus FROM SIGN_Support");
            WritePointLayer(connectionInfo, extent, "TTK_PMarkP", "SELECT ID, Longitude, Latitude, Description FROM PMARK_Point");
            WritePointLayer(connectionInfo, extent, "TTK_Storm_DrainageStructure", "SELECT s.ID, r.Longitude, r.Latitude, s.ExternalUniqueID, 'Drainage Structure' AS AssetType "
                + "FROM [Stormwater01.DrainageStructure] s INNER JOIN [Network.PointReference] r ON r.ID = s.PointReferenceID");
            // DrainageStructure is left out because its layer is written from the table above.
            // These layers are created empty, except for the basin outline.
            foreach (var type in new[] { typeof(DrainagePipe), typeof(DrainageBasin), typeof(CustomPoint), typeof(CustomLine) })
            {
                var d = type.GetCustomAttribute<MapShapeLayerAttribute>().LayerDefaults;
                var shapeType = d.ShapeType == TGISShapeType.ShapePoint ? TGIS_ShapeType.Point : d.ShapeType == TGISShapeType.Polygon ? TGIS_ShapeType.Polygon : TGIS_ShapeType.Arc;
                using (var layer = new SampleLayer(connectionInfo, d.ShapeTable, shapeType, extent, Number("ID"), Text("Label", 100)))
                {
                    if (type == typeof(DrainageBasin))
                        layer.Add(BasinOutline(network), "ID", 1, "Label", "Oak St basin");
                }
            }
            // The casts expect double coordinates in every row; a row without them would throw.
            using (var rows = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(connectionInfo, "SELECT * FROM MapAnnotation"))
            using (var layer = new SampleLayer(connectionInfo, "TTK_MapAnnotation", TGIS_ShapeType.Point, extent, Number("ID"), Number("PRNo"), Text("RoadName", 100), Float("MP"),
                       Text("CreatedBy", 50), Date("CreatedDate"), Text("Notes", 255), Text("Title", 100)))
            {
                foreach (System.Data.DataRow row in rows.Rows)
                    layer.Add(new Coordinate((double)row["Longitude"], (double)row["Latitude"]), "ID", row["ID"], "PRNo", row["PRNo"], "RoadName", row["RoadName"], "MP", row["MP"],
                        "CreatedBy", row["CreatedBy"], "CreatedDate", row["CreatedDate"], "Notes", row["Notes"], "Title", row["Title"]);
            }

            using (var layer = new SampleLayer(connectionInfo, "TTK_Driveway", TGIS_ShapeType.Arc, extent, Number("ID"), Text("Label", 50)))
            {
                // Each line runs from 15 ft out on the drive's side to three times its offset:
                // offset 30 gives 15 to 90, offset -30 gives -15 to -90. The tuples mirror
                // WriteAssets.
                foreach (var (id, prNo, mp, offset) in new[] { (1, 1001, 0.3, 30.0), (2, 1001, 0.7, -30.0), (3, 1002, 0.25, 30.0) })
                    layer.Add(new[] { network.At(network.Road(prNo), mp, Math.Sign(offset) * 15), network.At(network.Road(prNo), mp, offset * 3) }, "ID", id, "Label", "Drive " + id);
            }
            using (var layer = new SampleLayer(connectionInfo, "TTK_Grail", TGIS_ShapeType.Arc, extent, Number("ID"), Text("Label", 50)))
            {
                // Same MPs and offsets as the Grail rows in WriteAssets.
                layer.Add(network.Between(network.Road(1005), 0.40, 0.55, 18), "ID", 1, "Label", "GR-001");
                layer.Add(network.Between(network.Road(1004), 0.45, 0.60, -18), "ID", 2, "Label", "GR-002");
                layer.Add(network.Between(network.Road(1005), 0.70, 0.85, 18), "ID", 3, "Label", "GR-003");
            }
            using (var layer = new SampleLayer(connectionInfo, "TTK_PMarkL", TGIS_ShapeType.Arc, extent, Number("ID"), Number("ORIG_ID"), Number("Status")))
            {
                foreach (var s in network.Road(1001).Segments)
                    layer.Add(network.Between(s.Road, s.BMP, s.EMP), "ID", s.FWSegID, "ORIG_ID", s.FWSegID, "Status", 2);
            }
            using (var layer = new SampleLayer(connectionInfo, "TTK_Sidewalk", TGIS_ShapeType.Arc, extent, Number("ID"), Text("Label", 50)))
            {
                foreach (var (id, s, side) in OakSidewalks(network))
                    layer.Add(network.Between(s.Road, s.BMP, s.EMP, 30 * side), "ID", id, "Label", "Oak St sidewalk");
            }
            using (var layer = new SampleLayer(connectionInfo, "TTK_URCI", TGIS_ShapeType.Arc, extent, Number("ID"), Number("IsNew"), Text("Label", 50)))
                layer.Add(network.Between(network.Road(1006), 0.1, 0.2), "ID", 1, "IsNew", 0, "Label", "URCI 72");
        }

        /// <summary>
        /// A point layer with one shape per row of <paramref name="sql"/>: ID, longitude, latitude, label, then one
        /// number or text field per further column.
        /// </summary>
        private static void WritePointLayer(SQLiteConnectionInfo connectionInfo, TGIS_Extent extent, string name, string sql)
        {
            using (var rows = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(connectionInfo, sql))
            {
                // Columns past the fourth become extra fields: text for string columns, number for
                // all others.
                var extra = rows.Columns.Cast<System.Data.DataColumn>().Skip(4).ToList();
                var fields = new[] { Number("ID"), Text("Label", 100) }
                    .Concat(extra.Select(c => c.DataType == typeof(string) ? Text(c.ColumnName, 100) : Number(c.ColumnName))).ToArray();
                using (var layer = new SampleLayer(connectionInfo, name, TGIS_ShapeType.Point, extent, fields))
                {
                    // Column 1 gives the longitude and column 2 the latitude, the order Coordinate
                    // takes.
                    foreach (System.Data.DataRow row in rows.Rows)
                        layer.Add(new Coordinate(Convert.ToDouble(row[1]), Convert.ToDouble(row[2])),
                            new object[] { "ID", row[0], "Label", row[3] }.Concat(extra.SelectMany(c => new[] { c.ColumnName, row[c] })).ToArray());
                }
            }
        }
    }
}

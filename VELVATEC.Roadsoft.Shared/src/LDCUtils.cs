/*
 * Brings a data file's culverts, inspections and stream crossing surveys into the current database
 * inside one SQL transaction. It readies the #LDC_ temporary tables and then hands them to the
 * dbo.LDC_CulvertImport stored procedure. Custom fields are reconciled first: imported culvert
 * fields that are not yet here are added to the database, and fields here that the file lacks
 * become columns of the temp table. Temp tables missing expected columns then gain them, with
 * shape and material codes derived from lookup descriptions, and tracking columns are added for
 * the procedure. When surveys are present, their photos are attached from the staging folder
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL.Gui;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
   public static partial class LDCUtils
   {
      /// <summary>
      /// Import a data file's Culvert data, Inspection data, 
      /// and Stream Crossing Survey data into current RID
      /// </summary>
      /// <param name="trans">The ongoing transaction</param>
      /// <param name="connectionInfo">Current RID's database connection info</param>
      /// <param name="stagingPath">Staging path where data file is already extracted</param>
      /// <param name="fwversionInfo">Current RID's version info</param>
      private static void ImportCulvertData(SqlTransaction trans, SqlDBConnectionInfo connectionInfo, 
         string stagingPath, FWVersionInfo fwversionInfo)
      {
         //Culvert Custom Fields Handling
         string query = string.Empty;
         // A file without custom field data still gets this table, holding one row per imported
         // culvert ID with an empty Guid. The ALTER statements and the update list built below can
         // then rely on it.
         if (!trans.TempTableExists("[#LDC_dbo.CulvertCustomFields]"))
         {
            query = @"CREATE TABLE [#LDC_dbo.CulvertCustomFields](
	                  [ID] [int] NOT NULL, [Guid] [varchar](36) NOT NULL)";
            DAL.Inline.ExecuteNonQuery(trans, query);

            query = @"INSERT INTO [#LDC_dbo.CulvertCustomFields] (ID, [Guid])
                        SELECT ID, '' FROM #LDC_Culvert";
            DAL.Inline.ExecuteNonQuery(trans, query);
         }

         // When the file carries no custom column definitions, an empty table is created so that
         // the query below returns no rows instead of failing.
         if (!trans.TempTableExists("[#LDC_CustomFields.CustomColumn]"))
         {
            query = @"CREATE TABLE [#LDC_CustomFields.CustomColumn](
	                  [ID] [int] NOT NULL PRIMARY KEY,  
                     [Table][varchar](127) NOT NULL, 
                     [Schema][varchar](127) NOT NULL,
                     [CustomTypeID][int] NOT NULL)";
            DAL.Inline.ExecuteNonQuery(trans, query);
         }

         // The add-on entity is created by name through reflection only to obtain its DBSet. That
         // set's CustomFieldHelper is what adds new custom columns to the current database.
         IDatabaseEntity currentDBEntity = (IDatabaseEntity)Activator.CreateInstance
            (AppDomain.CurrentDomain, "VELVATEC.Roadsoft.Culvert.OM.PCL",
               "VELVATEC.Roadsoft.Culvert.OM.PCL.CulvertCustomFieldsAddOn").Unwrap();
         IDBSet currentCulvertCustomFieldsDB = currentDBEntity.DBSet;
         ((IDisposable)currentDBEntity).Dispose();

         // This snapshot of the current database's definitions is taken before any imported field
         // is added, so fields added in the loop below are not in it.
         var oldCustomFields = DALRINOR.Entity.Storage.CustomFieldHelperBase
            .CustomFields.CustomColumns.Retrieve();

         var impCustomFields = $@"SELECT * FROM [#LDC_CustomFields.CustomColumn]
                           WHERE [Table] = 'CulvertCustomFields'
                              AND [Schema] = 'dbo'";
         // Only definitions for the dbo.CulvertCustomFields table are taken from the file. A file
         // with none gives an empty list, so nothing is added and every current field counts as
         // missing below.
         var impCFDT = DAL.Inline.GetDataTable(trans, impCustomFields);
         List<CustomColumn> impCFCols = impCFDT.Rows.Cast<System.Data.DataRow>()
            .Select(col => ParseCustomFieldDef(col)).ToList();

         foreach (var incCol in impCFDT.Rows.Cast<System.Data.DataRow>().Select(col => ParseCustomFieldDef(col)))
         {
            // The match is on table, schema and name, with the type ignored. An imported field
            // that already exists under the same name is therefore never added a second time.
            if (!oldCustomFields
                  .Where(oldCol => incCol.Table == oldCol.Table && incCol.Schema == oldCol.Schema
                     && incCol.Name == oldCol.Name) 
                  .Any())
            {
               currentCulvertCustomFieldsDB.CustomFieldHelper
                  .AddCustomField(incCol, true);
            }
         }

         string customfieldUpdate = string.Empty;
         // This builds a comma-separated SET list for the procedure. For example, if the current
         // table has fields A and B and the file has only A, the temp table gains column B and the
         // list becomes "[#LDC_dbo.CulvertCustomFields].B=CulvertCustomFields.B".
         foreach (CustomColumn currColumn in oldCustomFields)
         {
            // Here both name and type must match, but the imported field's table is not compared.
            // A current field with the same name and a different type is also treated as missing.
            if (!impCFCols.Any(impCC => impCC.Name == currColumn.Name 
               && impCC.CustomType.Type == currColumn.CustomType.Type))
            {
               // Current fields belonging to other tables are skipped even when the file lacks
               // them.
               if (currColumn.Table == "CulvertCustomFields")
               {
                  string colDefinition = TsqlLanguageService.Current
                     .CreateColumnDefinition(currColumn.Attribute, null);
                  string alterQuery = $@"ALTER TABLE [#LDC_dbo.CulvertCustomFields] ADD {
                     colDefinition} DEFAULT ({currColumn.CustomType.DefaultValue}) ";
                  // Each added column takes the field's own default value, so imported rows hold
                  // that default until the procedure applies the SET list.
                  DAL.Inline.ExecuteNonQuery(trans, alterQuery);
                  if (customfieldUpdate.Length > 0)
                     customfieldUpdate += ",";
                  customfieldUpdate += $"[#LDC_dbo.CulvertCustomFields].{currColumn.Attribute.Name}" +
                     $"=CulvertCustomFields.{currColumn.Attribute.Name}";
               }
            }
         }
         //Culvert Custom Fields Handling END

         bool withStreamCrossings = trans.TempTableExists("#LDC_CULV_StreamCrossingSurvey");

         // Whether surveys are included is decided only by whether their temp table exists. The
         // same flag is later passed to the procedure and ends the method early when false.
         ImportZLK.PopulateCulvertZLK(trans, "#LDC_", withStreamCrossings,
            "dbo", true);

         /// 
         /// Update Culvert Table and Tables referencing Culverts with new attributes
         /// 

         // Initializers
         if (!trans.TempTableColumnsExists("#LDC_Culvert", "WidthUnit"))
         {
            // The new WidthUnit column is seeded from SizeUnit, and a NULL SizeUnit becomes 0.
            DAL.Inline.ExecuteNonQuery(trans, $@"ALTER TABLE #LDC_Culvert ADD WidthUnit smallint NOT NULL DEFAULT 0");
            DAL.Inline.ExecuteNonQuery(trans, $@"UPDATE #LDC_Culvert SET WidthUnit=ISNULL(SizeUnit,0)");
         }
         // The defaults table gets the same WidthUnit treatment as the culvert table.
         if (!trans.TempTableColumnsExists("#LDC_CULV_Defaults", "WidthUnit"))
         {
            DAL.Inline.ExecuteNonQuery(trans, $@"ALTER TABLE #LDC_CULV_Defaults ADD WidthUnit smallint NOT NULL DEFAULT 0");
            DAL.Inline.ExecuteNonQuery(trans, $@"UPDATE #LDC_CULV_Defaults SET WidthUnit=ISNULL(SizeUnit,0)");
         }
         // The added Inspector column stays NULL for every imported rating row.
         if (!trans.TempTableColumnsExists("#LDC_CULV_Ratings", "Inspector"))
         {
            DAL.Inline.ExecuteNonQuery(trans, $@"ALTER TABLE #LDC_CULV_Ratings ADD Inspector text");
         }
         if (!trans.TempTableExists("#LDC_CULV_Inspection"))
         {
            // A file without inspections gets an empty table with the full column set. The ALTER
            // batch below and the procedure can then treat it like any other. Every rating
            // defaults to 0 and IsNew defaults to 1.
            DAL.Inline.ExecuteNonQuery(trans, $@"CREATE TABLE #LDC_CULV_Inspection (ID int NOT NULL, CulvertID int NOT NULL, InspectionDate smalldatetime NOT NULL, VicinityAndAppurtenantStructures tinyint DEFAULT 0, 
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
   cbTimberConnectionsMissingMembers tinyint DEFAULT 0, Inspector TEXT DEFAULT '', Memo TEXT DEFAULT '', IsNew BIT DEFAULT 1)");
         }
         // These columns are added without a check. Each listed temp table must already exist and
         // must not already have them, or the batch fails and the transaction with it. So this
         // method can run only once over a given set of temp tables.
         query = @"ALTER TABLE #LDC_Culvert ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_Water ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0; 
ALTER TABLE #LDC_CULV_Maint ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_Ratings ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_WorkOrder ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_WOCulv ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_TTK_Culvert_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_Inspection ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;";

         DAL.Inline.ExecuteNonQuery(trans, query);

         if (withStreamCrossings)
         {
            // The survey table is optional, so it gets its tracking columns only when it was found
            // above.
            query = @"ALTER TABLE #LDC_CULV_StreamCrossingSurvey ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ";
            DAL.Inline.ExecuteNonQuery(trans, query);
         }
         if (!trans.TempTableColumnsExists("#LDC_Culvert", "Latitude"))
         {
            // 5.4.4 inspection changes   
            DAL.Inline.ExecuteNonQuery(trans, $@"ALTER TABLE #LDC_Culvert ADD Latitude float NULL;
ALTER TABLE #LDC_Culvert ADD Longitude float NULL;
ALTER TABLE #LDC_Culvert ADD LatitudeEntrance float NULL;
ALTER TABLE #LDC_Culvert ADD LongitudeEntrance float NULL;
ALTER TABLE #LDC_Culvert ADD LatitudeExit float NULL;
ALTER TABLE #LDC_Culvert ADD LongitudeExit float NULL;");
            // Latitude and Longitude are copied from UserX and UserY. The entrance and exit
            // coordinates stay NULL.
            DAL.Inline.ExecuteNonQuery(trans, $@"UPDATE #LDC_Culvert SET Latitude=UserX;
UPDATE #LDC_Culvert SET Longitude=UserY;");

         }
         // All four mapping batches run only when MaterialType is missing. Rows keep the default 0
         // when no lookup description matches.
         if (!trans.TempTableColumnsExists("#LDC_Culvert", "MaterialType"))
         {
            DAL.Inline.ExecuteNonQuery(trans, @"ALTER TABLE #LDC_Culvert ADD MaterialType tinyint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD MaterialSubType smallint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD SMMaterialType tinyint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD SMMaterialSubType tinyint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD ShapeType tinyint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD WallThickness decimal(5,1) NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD WallThicknessUnit smallint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_Culvert ADD WallThicknessNote varchar(500) NULL;");

            // The updates run in order and a later match overwrites an earlier one. A "Multi-cell
            // Box" description first gets 2 from the box rule and ends with 6. "Pipe Arch" skips
            // the Arch rule, which needs an exact 'Arch', and gets 8. Descriptions come from the
            // current database's zlkCULV_Shape, not from the file.
            query = @"-- Arch
UPDATE c SET c.ShapeType=1
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description = 'Arch'

-- Box
UPDATE c SET c.ShapeType=2
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%box%' OR t.Description like '%rectang%'

-- High-profile Arch
UPDATE c SET c.ShapeType=3
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%high%' AND t.Description like '%profile%' AND t.Description like '%arch%'

-- Horizontal Ellipse
UPDATE c SET c.ShapeType=4
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%horizontal%' AND t.Description like '%ellipse%'

-- Low-profile Arch
UPDATE c SET c.ShapeType=5
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%low%' AND t.Description like '%profile%' AND t.Description like '%arch%'

-- Multi-cell Box
UPDATE c SET c.ShapeType=6
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%multi%' AND t.Description like '%cell%' AND t.Description like '%box%'

-- Pear
UPDATE c SET c.ShapeType=7
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%pear%'

-- Pipe Arch
UPDATE c SET c.ShapeType=8
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%pipe%' AND t.Description LIKE '%arch%'

-- Round
UPDATE c SET c.ShapeType=9
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%round%' OR t.Description LIKE '%circular%'

-- Slab/Superstructure and Abutment
UPDATE c SET c.ShapeType=10
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%slab%' AND t.Description LIKE '%super%'

-- Three-sided
UPDATE c SET c.ShapeType=11
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%3%' OR t.Description LIKE '%three%'

-- Vertical Ellipse
UPDATE c SET c.ShapeType=12
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description LIKE '%vertical%' AND t.Description like '%ellipse%'

-- Other
UPDATE c SET c.ShapeType=13
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Shape t ON c.Shape=t.Code
WHERE t.Description = 'Other'";
            DAL.Inline.ExecuteNonQuery(trans, query);

            // Order decides overlaps here as well. "Aluminum CMP" gets 1. "Aluminum Plate" gets 2
            // because the plate rule for aluminum is simply aluminum without corrugated or CMP.
            // Any description containing 'other' ends as 9, since that rule runs last.
            query = @"-- Aluminum Corrugated Metal Pipe (CMP)
UPDATE c SET c.MaterialType=1
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%alum%' AND (t.Description LIKE '%corrugated%' OR t.Description LIKE '%CMP%');

-- Aluminum Plate
UPDATE c SET c.MaterialType=2
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%alum%' AND t.Description NOT LIKE '%corrugated%' AND t.Description NOT LIKE '%CMP%';

-- Concrete
UPDATE c SET c.MaterialType=3
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%concrete%';

-- Masonry
UPDATE c SET c.MaterialType=4
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%mason%';

-- Plastic
UPDATE c SET c.MaterialType=5
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%plastic%' OR t.Description LIKE '%SLCPP%' OR t.Description LIKE '%pvc%' OR t.Description LIKE '%hdpe%';

-- Steel Corrugated Metal Pipe (CMP)
UPDATE c SET c.MaterialType=6
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE (t.Description LIKE '%steel%' OR t.Description LIKE '%galv%') AND (t.Description LIKE '%corrugated%' OR t.Description LIKE '%CMP%');

-- Steel Plate
UPDATE c SET c.MaterialType=7
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%steel%' AND (t.Description LIKE '%plate%');

-- Timber
UPDATE c SET c.MaterialType=8
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%timber%' OR t.Description LIKE '%wood%';

-- Other
UPDATE c SET c.MaterialType=9
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.Type=t.Code
WHERE t.Description LIKE '%other%';";
            DAL.Inline.ExecuteNonQuery(trans, query);

            // The same mapping is applied to SMCulvType, using the same zlkCULV_Type lookup, to
            // fill SMMaterialType.
            query = @"-- Aluminum Corrugated Metal Pipe (CMP)
UPDATE c SET c.SMMaterialType=1
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%alum%' AND (t.Description LIKE '%corrugated%' OR t.Description LIKE '%CMP%');

-- Aluminum Plate
UPDATE c SET c.SMMaterialType=2
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%alum%' AND t.Description NOT LIKE '%corrugated%' AND t.Description NOT LIKE '%CMP%';

-- Concrete
UPDATE c SET c.SMMaterialType=3
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%concrete%';

-- Masonry
UPDATE c SET c.SMMaterialType=4
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%mason%';

-- Plastic
UPDATE c SET c.SMMaterialType=5
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%plastic%' OR t.Description LIKE '%SLCPP%' OR t.Description LIKE '%pvc%' OR t.Description LIKE '%hdpe%';

-- Steel Corrugated Metal Pipe (CMP)
UPDATE c SET c.SMMaterialType=6
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE (t.Description LIKE '%steel%' OR t.Description LIKE '%galv%') AND (t.Description LIKE '%corrugated%' OR t.Description LIKE '%CMP%');

-- Steel Plate
UPDATE c SET c.SMMaterialType=7
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%steel%' AND (t.Description LIKE '%plate%');

-- Timber
UPDATE c SET c.SMMaterialType=8
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%timber%' OR t.Description LIKE '%wood%';

-- Other
UPDATE c SET c.SMMaterialType=9
FROM #LDC_Culvert c INNER JOIN dbo.zlkCULV_Type t ON c.SMCulvType=t.Code
WHERE t.Description LIKE '%other%';";
            DAL.Inline.ExecuteNonQuery(trans, query);
         }

         // The defaults table receives only the material and shape columns, left at 0 and not
         // derived from any description.
         if (!trans.TempTableColumnsExists("#LDC_CULV_Defaults", "MaterialType"))
         {
            DAL.Inline.ExecuteNonQuery(trans, @"ALTER TABLE #LDC_CULV_Defaults ADD MaterialType tinyint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_Defaults ADD MaterialSubType smallint NOT NULL DEFAULT 0;
ALTER TABLE #LDC_CULV_Defaults ADD ShapeType tinyint NOT NULL DEFAULT 0;");
         }

         if (!trans.TempTableColumnsExists("#LDC_Culvert", "OwnerCode"))
         {
            DAL.Inline.ExecuteNonQuery(trans, $@"ALTER TABLE #LDC_Culvert ADD OwnerCode int NULL;
ALTER TABLE #LDC_Culvert ADD CustodianCode int NULL;");
            // Owner and custodian both take the ownership code from the static
            // SharedRoadsoftUtils.FWVersionInfo. Every prepared column must be in place before the
            // stored procedure call that follows, because that call reads these temp tables.
            DAL.Inline.ExecuteNonQuery(trans, $@"UPDATE #LDC_Culvert SET OwnerCode=@code, CustodianCode=@code;",
               "@code", DALRINOR.Roadsoft.Shared.PCL.SharedRoadsoftUtils.FWVersionInfo.OwnershipCode);
         }

         /// 
         /// Store the Culvert MainDB info pulled from the rdidat
         /// 
         DAL.Procs.ExecuteNonQuery(trans, "dbo.LDC_CulvertImport", 300,
            "@withSurvey", withStreamCrossings,
            "@customfieldUpdate", customfieldUpdate);

         // Without surveys there are no survey photos to attach, so the method ends after the
         // procedure.
         if (!withStreamCrossings)
            return; // nothing further

         //Extract and import the photos
         query = @"SELECT CulvertID, ID, PhotoInlet, PhotoOutlet, PhotoLeftApproach, PhotoRightApproach, PhotoDownstream, PhotoUpstream
				 FROM #LDC_CULV_StreamCrossingSurvey
				 WHERE (IsNew=1 OR IsUpdated=1) ";
         // Only survey rows marked IsNew or IsUpdated have their photos attached. Unchanged
         // surveys are skipped.
         var table = DAL.Inline.GetDataTable(trans, query);
         foreach (System.Data.DataRow row in table.Rows)
         {
            // The ID casts require non-NULL integer values. A NULL photo column becomes an empty
            // string through ToString and is skipped by the length checks below.
            int culvertID = (int)row["CulvertID"];
            int SCSCrossingID = (int)row["ID"];
            string inlet = row["PhotoInlet"].ToString();
            string outlet = row["PhotoOutlet"].ToString();
            string left = row["PhotoLeftApproach"].ToString();
            string right = row["PhotoRightApproach"].ToString();
            string downstream = row["PhotoDownstream"].ToString();
            string upstream = row["PhotoUpstream"].ToString();

            // Photos are looked up by file name in the CulvertPhotos folder under the staging
            // path, where the extracted data file is expected to have placed them.
            string photosDir = Path.Combine(stagingPath, "CulvertPhotos");
            if (inlet.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, inlet);
               // A named photo missing from the folder is skipped without an error, so the survey
               // still imports with fewer photos.
               if (File.Exists(photoPath))
               {
                  // Each photo is tied to both the culvert and the survey row, with its location
                  // given by the slot it came from.
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Inlet,
                     SCSCrossingID, photoPath);
               }
            }
            // The outlet, left, right, downstream and upstream slots repeat the same steps: skip
            // an empty name, then skip a missing file.
            if (outlet.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, outlet);
               if (File.Exists(photoPath))
               {
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Outlet,
                     SCSCrossingID, photoPath);
               }
            }
            if (left.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, left);
               if (File.Exists(photoPath))
               {
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Left,
                     SCSCrossingID, photoPath);
               }
            }
            if (right.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, right);
               if (File.Exists(photoPath))
               {
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Right,
                     SCSCrossingID, photoPath);
               }
            }
            if (downstream.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, downstream);
               if (File.Exists(photoPath))
               {
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Downstream,
                     SCSCrossingID, photoPath);
               }
            }
            // A row whose six photo names are all empty adds no photo at all.
            if (upstream.Length > 0)
            {
               var photoPath = Path.Combine(photosDir, upstream);
               if (File.Exists(photoPath))
               {
                  AddCulvertPhoto(trans, culvertID, CulvertPhotoLocation.Upstream,
                     SCSCrossingID, photoPath);
               }
            }
         }

      }
   }
}

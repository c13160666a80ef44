/*
 * Imports staged Sign and Sidewalk records from session temp tables prefixed "#LDC_" into the main
 * database, all on one caller-supplied SQL transaction. For each module the imported custom-field
 * definitions are first reconciled with the existing ones; existing columns the import lacks are
 * added to the staged tables, and a SET list is built for them. Bookkeeping columns are then added
 * to the staging tables, and a module stored procedure is called with those SET lists.
 * GenerateLinearReference and FindShape snap GPS-located staged records to the road network and
 * write the snapped location back into the staged table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL.Gui;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.DB.PCL.DAL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using static VELVATEC.Common.DB.DALUtils;
using static VELVATEC.Tatuk.TatukUtils;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.Shared
{
	public static partial class LDCUtils
	{
       		private static void ImportSignData(SqlTransaction trans, SqlDBConnectionInfo connectionInfo)
		{
			string sql=string.Empty;

			if(!SharedUtils.TempTableExists(trans,"[#LDC_dbo.SIGN_SupportCustomFields]")) {
				// Creates the staged custom-field table only when the import did not supply one,
				// with one row per staged support ID, so later steps can add columns and join to
				// it.
				sql="CREATE TABLE [#LDC_dbo.SIGN_SupportCustomFields](\r\n\t                  [ID] [int] NOT NULL, [Guid] [varchar](36) NOT NULL)";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans, sql);
				sql="INSERT INTO [#LDC_dbo.SIGN_SupportCustomFields] (ID, [Guid])\r\n                        SELECT ID, '' FROM #LDC_SIGN_Support";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans, sql);
			}

			if(!SharedUtils.TempTableExists(trans,"[#LDC_dbo.SIGNCustomFields]")) {
				sql="CREATE TABLE [#LDC_dbo.SIGNCustomFields](\r\n\t                  [ID] [int] NOT NULL, [Guid] [varchar](36) NOT NULL)";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans, sql);
				sql="INSERT INTO [#LDC_dbo.SIGNCustomFields] (ID, [Guid])\r\n                        SELECT ID, '' FROM #LDC_SIGN";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans, sql);
			}


			// An empty definition table is created when none was imported, so the queries below
			// return no rows; every existing custom column for the table is then treated as
			// missing from the import.
			if(!SharedUtils.TempTableExists(trans,"[#LDC_CustomFields.CustomColumn]")) {
				sql="CREATE TABLE [#LDC_CustomFields.CustomColumn](\r\n\t                  [ID] [int] NOT NULL PRIMARY KEY,  \r\n                     [Table][varchar](127) NOT NULL, \r\n                     [Schema][varchar](127) NOT NULL,\r\n                     [CustomTypeID][int] NOT NULL)";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans, sql);
			}

			//add the custom fields in the lookup to database
			IDatabaseEntity sit=(IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain,"VELVATEC.Roadsoft.Sign.OM.PCL","VELVATEC.Roadsoft.Sign.PCL.OM.SupportCustomFieldsAddOn").Unwrap();

			// Only the DBSet is kept; the entity itself is disposed at once.
			IDBSet sitSet=sit.DBSet; sit.Dispose();

			// Existing definitions are read here, so columns registered by the loop below are not
			// in this snapshot.
			IEnumerable<CustomColumn> oldColumns=CustomFieldHelperBase.CustomFields.CustomColumns.Retrieve();
			string query="SELECT * FROM [#LDC_CustomFields.CustomColumn]\r\n                           WHERE [Table] = 'SIGN_SupportCustomFields'\r\n                              AND [Schema] = 'dbo'";
			DataTable ccDataTable=((VELVATEC.Common.DB.DALUtils.DAL)Inline).GetDataTable((DbTransaction)trans,query);
			List<CustomColumn> newColumns=ccDataTable.Rows.Cast<DataRow>().Select((DataRow col) => ParseCustomFieldDef(col)).ToList();
			// Incoming definitions are parsed again here, separately from newColumns. A definition
			// is registered only when no existing column has the same table, schema and name.
			foreach(CustomColumn incCol in from col in ccDataTable.Rows.Cast<DataRow>() select ParseCustomFieldDef(col)) {
				if(!oldColumns.Where((CustomColumn oldCol) => incCol.Table==oldCol.Table&&incCol.Schema==oldCol.Schema&&incCol.Name==oldCol.Name).Any()) {
					sitSet.CustomFieldHelper.AddCustomField(incCol);
				}
			}

			string currentCustomFieldUpdate=string.Empty;
			foreach(CustomColumn currColumn in oldColumns) {
				// An existing column on this table counts as missing from the import when no
				// imported definition has the same name and type. Such a column is added to the
				// staged table with its type's default, so staged rows carry a value for it.
				if(!newColumns.Any((CustomColumn impCc) => impCc.Name==currColumn.Name&&impCc.CustomType.Type==currColumn.CustomType.Type)&&currColumn.Table=="SIGN_SupportCustomFields") {
					string col=$"ALTER TABLE [#LDC_dbo.SIGN_SupportCustomFields] ADD {TsqlLanguageService.Current.CreateColumnDefinition(currColumn.Attribute)} DEFAULT ({currColumn.CustomType.DefaultValue}) ";
					((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,col);
					if(currentCustomFieldUpdate.Length>0) {
						currentCustomFieldUpdate+=",";
					}
					// Builds a comma-separated assignment list, one entry per added column; for
					// columns A and B it reads
					// "[#LDC_dbo.SIGN_SupportCustomFields].A=SIGN_SupportCustomFields.A,[#LDC_dbo.SIGN_SupportCustomFields].B=SIGN_SupportCustomFields.B".
					// An empty string is passed when no column was added.
					currentCustomFieldUpdate=currentCustomFieldUpdate+$"[#LDC_dbo.SIGN_SupportCustomFields].{currColumn.Attribute.Name}=SIGN_SupportCustomFields.{currColumn.Attribute.Name}";
				}
			}

			//add the custom fields in the lookup to the main database
			IDatabaseEntity signfeaidb=(IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain,"VELVATEC.Roadsoft.Sign.OM.PCL","VELVATEC.Roadsoft.Sign.PCL.OM.SignCustomFieldsAddOn").Unwrap();

			// The same variable now holds the sign set, so custom fields from this block are
			// registered on the sign table.
			sitSet=signfeaidb.DBSet; signfeaidb.Dispose();

			// Re-read so that columns registered for supports above are part of the existing set.
			oldColumns=CustomFieldHelperBase.CustomFields.CustomColumns.Retrieve();
			query="SELECT * FROM [#LDC_CustomFields.CustomColumn]\r\n                           WHERE [Table] = 'SIGNCustomFields'\r\n                              AND [Schema] = 'dbo'";
			ccDataTable=((VELVATEC.Common.DB.DALUtils.DAL)Inline).GetDataTable((DbTransaction)trans,query);
			newColumns=ccDataTable.Rows.Cast<DataRow>().Select((DataRow col) => ParseCustomFieldDef(col)).ToList();
			foreach(CustomColumn incCol in from col in ccDataTable.Rows.Cast<DataRow>() select ParseCustomFieldDef(col)) {
				if(!oldColumns.Where((CustomColumn oldCol) => incCol.Table==oldCol.Table&&incCol.Schema==oldCol.Schema&&incCol.Name==oldCol.Name).Any()) {
					sitSet.CustomFieldHelper.AddCustomField(incCol);
				}
			}

			string CustomFieldUpdate=string.Empty;
			foreach(CustomColumn currColumn in oldColumns) {
				if(!newColumns.Any((CustomColumn impCc) => impCc.Name==currColumn.Name&&impCc.CustomType.Type==currColumn.CustomType.Type)&&currColumn.Table=="SIGNCustomFields") {
					string col=$"ALTER TABLE [#LDC_dbo.SIGNCustomFields] ADD {TsqlLanguageService.Current.CreateColumnDefinition(currColumn.Attribute)} DEFAULT ({currColumn.CustomType.DefaultValue}) ";
					((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,col);
					if(CustomFieldUpdate.Length>0) {
						CustomFieldUpdate+=",";
					}
					CustomFieldUpdate=CustomFieldUpdate+$"[#LDC_dbo.SIGNCustomFields].{currColumn.Attribute.Name}=SIGNCustomFields.{currColumn.Attribute.Name}";
				}
			}

			ImportZLK.PopulateSignZLK(trans,"#LDC_","dbo",true);

			// SELECT INTO copies the main tables' column layout and keeps only rows whose UID is
			// -1. The GEO copy is made only when the FEA copy is absent.
			if(!SharedUtils.TempTableExists(trans,"#LDC_TTK_Sign_FEA")) {
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"SELECT * INTO #LDC_TTK_Sign_FEA FROM RSUser.TTK_Sign_FEA WHERE UID=-1");
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"SELECT * INTO #LDC_TTK_Sign_GEO FROM RSUser.TTK_Sign_GEO WHERE UID=-1");
			}

			// Adds the match, old/new ID and duplicate flags to the staging tables for the import
			// procedure to fill in. Triggers on the two main sign tables are disabled until the
			// procedure has run, and they are re-enabled below.
			sql="ALTER TABLE #LDC_SIGN_Support ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0; \r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN_Maint ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN_Inspection ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN_Retro ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN_WorkOrder ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_TTK_Sign_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE #LDC_SIGN_MUTCD ADD FoundMatch BIT NULL DEFAULT 0;\r\n"+"\t\t\t\t\t\tALTER TABLE SIGN_Support DISABLE TRIGGER ALL;\r\n"+"\t\t\t\t\t\tALTER TABLE SIGN DISABLE TRIGGER ALL ";
			((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,sql);

			// Added only when absent, so staged data that already has the column keeps its values.
			if(!SharedUtils.TempTableColumnsExists(trans,"#LDC_Sign","OriginalDateInst")) {
				sql="ALTER TABLE #LDC_Sign ADD OriginalDateInst smalldatetime DEFAULT '1900-01-01'";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,sql);
			}

			if(!SharedUtils.TempTableColumnsExists(trans,"#LDC_Sign","Ordering")) {
				sql="ALTER TABLE #LDC_Sign ADD Ordering INT DEFAULT 0";
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,sql);
			}

			//20220907 update for sign local copy adding a work authorization
			if(!SharedUtils.TempTableColumnsExists(trans,"#LDC_SIGN_Maint","WorkAuthorization")) {
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"ALTER TABLE #LDC_SIGN_Maint ADD WorkAuthorization varchar(50) NULL;\r\nALTER TABLE #LDC_SIGN_MaintDef ADD WorkAuthorization varchar(50) NULL;");
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"UPDATE #LDC_SIGN_MaintDef SET WorkAuthorization=\r\n(SELECT zlkSIGN_WorkAuthorization.Description FROM zlkSIGN_WorkAuthorization WHERE zlkSIGN_WorkAuthorization.Code=#LDC_SIGN_MaintDef.WorkAuth)\r\nWHERE EXISTS (SELECT 1 FROM zlkSIGN_WorkAuthorization WHERE zlkSIGN_WorkAuthorization.Code=#LDC_SIGN_MaintDef.WorkAuth)");
			}

			((VELVATEC.Common.DB.DALUtils.DAL)Procs).ExecuteNonQuery((DbTransaction)trans,"LDC_SignImport",300,new object[]
			{
				"@supportCustomFieldUpdate",currentCustomFieldUpdate,
				"@signCustomFieldUpdate",CustomFieldUpdate
			   });

			// Restores the triggers disabled before the import procedure. This runs only when the
			// procedure returned without an exception.
			sql = "ALTER TABLE SIGN_Support ENABLE TRIGGER ALL;\r\n\t\t\t\t " +
								"ALTER TABLE SIGN ENABLE TRIGGER ALL ";

			((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,sql);
		}

		/// <summary>
		/// Unlike the sign import, this one does not create the staged custom-field tables;
		/// [#LDC_dbo.SidewalkCustomFields] and [#LDC_CustomFields.CustomColumn] must already exist
		/// in the session.
		/// </summary>
		private static void ImportSidewalkData(SqlTransaction trans, SqlDBConnectionInfo connectionInfo) {
			bool userFieldsMatch=false;

			// The entity is not disposed; only its DBSet is used.
			IRoadsoftShapeDBSet swSet = (IRoadsoftShapeDBSet)((IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain, "DALRINOR.Roadsoft.Sidewalk.OM.PCL", "DALRINOR.Roadsoft.Sidewalk.OM.PCL.SidewalkModel").Unwrap()).DBSet;

			IEnumerable<CustomColumn> oldColumns = CustomFieldHelperBase.CustomFields.CustomColumns.Retrieve();
			string query = "SELECT * FROM [#LDC_CustomFields.CustomColumn]\r\n                           WHERE [Table] = 'SidewalkCustomFields'\r\n                              AND [Schema] = 'dbo'";
			DataTable dt = ((VELVATEC.Common.DB.DALUtils.DAL)Inline).GetDataTable((DbTransaction)trans,query);
			// Same reconciliation as for signs: incoming definitions missing by table, schema and
			// name are registered. Existing sidewalk columns missing from the import by name and
			// type are added to the staged table, and go into the assignment list.
			List<CustomColumn> newColumns = dt.Rows.Cast<DataRow>().Select((DataRow col) => ParseCustomFieldDef(col)).ToList<CustomColumn>();
			foreach(CustomColumn incCol in from col in dt.Rows.Cast<DataRow>() select ParseCustomFieldDef(col)) {
				if(!oldColumns.Where((CustomColumn oldCol) => incCol.Table==oldCol.Table&&incCol.Schema==oldCol.Schema&&incCol.Name==oldCol.Name).Any()) {
					((IDBSet)swSet).CustomFieldHelper.AddCustomField(incCol);
				}
			}
			string currentCustomFieldUpdate=string.Empty;
			foreach(CustomColumn currColumn in oldColumns) {
				if(!newColumns.Any((CustomColumn impCc) => impCc.Name==currColumn.Name&&impCc.CustomType.Type==currColumn.CustomType.Type)&&currColumn.Table=="SidewalkCustomFields") {
					string col=$"ALTER TABLE [#LDC_dbo.SidewalkCustomFields] ADD {TsqlLanguageService.Current.CreateColumnDefinition(currColumn.Attribute)} DEFAULT ({currColumn.CustomType.DefaultValue}) ";
					((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,col);
					if(currentCustomFieldUpdate.Length>0) {
						currentCustomFieldUpdate+=",";
					}
					currentCustomFieldUpdate=currentCustomFieldUpdate+$"[#LDC_dbo.SidewalkCustomFields].{currColumn.Attribute.Name}=SidewalkCustomFields.{currColumn.Attribute.Name}";
				}
			}

			// Lookup tables are populated before the staging tables are altered and the procedure
			// runs.
			ImportZLK.PopulateSidewalkZLK(trans,"#LDC_","dbo",true);

			if(!SharedUtils.TempTableExists(trans,"#LDC_TTK_Sidewalk_FEA")) {
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"SELECT * INTO #LDC_TTK_Sidewalk_FEA FROM RSUser.TTK_Sidewalk_FEA WHERE UID=-1");
				((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,"SELECT * INTO #LDC_TTK_Sidewalk_GEO FROM RSUser.TTK_Sidewalk_GEO WHERE UID=-1");
			}

			// Adds the bookkeeping columns the procedure fills in, and replaces a null
			// ConditionYear with 1900 before the import.
			query="ALTER TABLE [#LDC_dbo.Sidewalk] ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"                  ALTER TABLE #LDC_TTK_Sidewalk_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ;\r\n"+"                  ALTER TABLE [#LDC_dbo.Sidewalk_WorkOrder] ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"                  ALTER TABLE [#LDC_dbo.Sidewalk_Inspection] ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;\r\n"+"                  UPDATE [#LDC_dbo.Sidewalk] SET ConditionYear = 1900 WHERE ConditionYear IS NULL ";
			((VELVATEC.Common.DB.DALUtils.DAL)Inline).ExecuteNonQuery((DbTransaction)trans,query,300);
			((VELVATEC.Common.DB.DALUtils.DAL)Procs).ExecuteNonQuery((DbTransaction)trans,"LDC_SidewalkImport",300,new object[]
			{
				"@userFieldsMatch",userFieldsMatch,
				"@customfieldUpdate",currentCustomFieldUpdate
			   });
		}

		/// <summary>
		/// Maps one definition row to a CustomColumn. A DBNull in any cast column throws
		/// InvalidCastException, and First throws when no CustomType has the row's CustomTypeID.
		/// </summary>
		private static CustomColumn ParseCustomFieldDef(DataRow row) => new CustomColumn
		{
			Name=(string)row["Name"],
			DisplayName=(string)row["DisplayName"],
			Table=(string)row["Table"],
			Schema=(string)row["Schema"],
			IsActive=(bool)row["IsActive"],
			AbbreviatedName=(string)row["AbbreviatedName"],
			Description=(string)row["Description"],
			LookupTableSchema=(string)row["LookupTableSchema"],
			LookupTableName=(string)row["LookupTableName"],
			CreatedDate=(DateTime)row["CreatedDate"],
			CustomType=CustomType.TypeValues.Where((CustomType type) => type.ID==(int)row["CustomTypeID"]).First()
		   };

		/// <summary>
		/// Grows a search buffer around the GPS shape through snapSearchIncrements in order,
		/// stopping after the first radius where any arc qualifies. Within that pass, the arc
		/// nearest to gpsPoint wins. It returns that shape fetched again from the layer, or null
		/// when no radius finds an arc.
		/// </summary>
		private static TGIS_Shape FindShape(TGIS_LayerVector fwSegVLayer,TGIS_Shape gpsShape,TGIS_Point gpsPoint,string roadName,List<double> snapSearchIncrements) {
			TGIS_Shape shapeToReturn = null;

			// Starts just above the largest radius, so the first arc measured in any pass is
			// accepted. For increments [10, 50, 100] it starts at 101; an arc 30 away found in the
			// 50 pass is taken, and the loop ends. An empty list throws here.
			double minDistance = snapSearchIncrements[snapSearchIncrements.Count-1] + 1;
			int foundMatchingUid = -1;

			int i = 0;
			// Throws on a null roadName.
			roadName = roadName.Replace(" ",string.Empty).Replace("-",string.Empty).ToLower();
			while(foundMatchingUid==-1 && i<snapSearchIncrements.Count) {
				TGIS_ShapePolygon searchBuffer = TatukTopology.MakeBuffer(gpsShape, snapSearchIncrements[i], 8, true) as TGIS_ShapePolygon;
				// The DE-9IM pattern "T********" keeps shapes whose interior intersects the
				// buffer's interior.
				using(TGIS_LayerVectorEnumerator enumerator = fwSegVLayer.Loop(searchBuffer.Extent,string.Empty,searchBuffer,"T********",true).GetEnumerator()) {
					while(enumerator.MoveNext()) {
						TGIS_Shape nearbyShape = (TGIS_Shape)enumerator.Current;
						if(nearbyShape.ShapeType==TGIS_ShapeType.Arc) {
							string potentialSnapToName = nearbyShape.GetField("Name").ToSafeString().Replace(" ",string.Empty).Replace("-",string.Empty).ToLower();
							double curDistance = (nearbyShape as TGIS_ShapeArc).Distance(gpsPoint,200);
							if(curDistance<minDistance) {
								// Only the UID is kept during the search; the shape is fetched
								// from the layer again after the loop.
								foundMatchingUid=nearbyShape.MakeEditable().Uid;
								minDistance=curDistance;
							}
						}
					}
				}
				// The buffer is freed on each pass before the next radius is tried.
				searchBuffer.Delete();
				++i;
			}

			if(foundMatchingUid!=-1) {
				shapeToReturn=fwSegVLayer.GetShape(foundMatchingUid);
			}

			return shapeToReturn;
		}

		/// <summary>
		/// Snaps the GPS located records of the module to the road network
		/// and updates their location in the imported table
		/// </summary>
		private static void GenerateLinearReference(SqlTransaction trans,SqlDBConnectionInfo connectionInfo,RoadsoftModuleType moduleType,FWVersionInfo fwversionInfo) {
			string user=string.Empty;
			string sql=string.Empty;
			string targettable=string.Empty;

			// For any module other than Sign or Culvert, sql and targettable stay empty.
			if(moduleType==RoadsoftModuleType.Sign) {
				user="Referencing GPS located Signs";
				targettable="SIGN_Support";
				// Picks staged records that are new or adjusted, joined to their road segment
				// feature for its UID. They are ordered by segment ID.
				sql="SELECT s.ID, shp.UID as FWSegUID, s.PRNo, s.User_x AS Lat, s.User_y as Lon, s.MP, s.RefMiles, s.PtID, s.FWSegID \r\n"+"\t\t\t\t\t\t   FROM #LDC_SIGN_Support s\r\n"+"\t\t\t\t\t\t\t  INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID=shp.ID \r\n"+"\t\t\t\t\t\t   WHERE s.IsNew=1 OR s.IsAdjusted=1\r\n"+"\t\t\t\t\t\t   ORDER BY s.FWSegID ";
			} else if(moduleType==RoadsoftModuleType.Culvert) {
				user="Referencing GPS located Culverts";
				targettable="CULVERT";
				sql="SELECT s.ID, shp.UID as FWSegUID, s.PRNo, s.Latitude AS Lat, s.Longitude as Lon, s.MP, s.RefMiles, s.PtID, s.FWSegID \r\n"+"\t\t\t\t\t\t   FROM #LDC_CULVERT s\r\n"+"\t\t\t\t\t\t\t  INNER JOIN RSUser.TTK_FWSeg_FEA shp ON s.FWSegID=shp.ID \r\n"+"\t\t\t\t\t\t   WHERE s.IsNew=1 OR s.IsAdjusted=1\r\n"+"\t\t\t\t\t\t   ORDER BY s.FWSegID ";
			}

			try {
				using(SqlDataAdapter da=new SqlDataAdapter())
				using(DataTable dtLoc=((VELVATEC.Common.DB.DALUtils.DAL)Inline).GetDataTable((DbTransaction)trans,sql)) {
					//nothing to do if no GPS records match
					if(dtLoc.Rows.Count==0) { return; }

					//do the GPS snap check
					LDCUtils.SnapGPSPoints(dtLoc,connectionInfo,fwversionInfo);

					//update the table with the snapped locations
					da.UpdateCommand=(SqlCommand)((DbTransaction)trans).CreateCommand();
					// DataAdapter.Update sends this command only for rows whose state is Modified,
					// so only rows changed by SnapGPSPoints are written back; unchanged rows are
					// skipped.
					da.UpdateCommand.CommandText="UPDATE #LDC_"+targettable+" SET PRNo=@PRNo, MP=@MP, RefMiles=@refMiles, PtID=@ptID WHERE ID=@ID";
					da.UpdateCommand.Parameters.Add("@MP",SqlDbType.Decimal).SourceColumn="MP";
					da.UpdateCommand.Parameters.Add("@refMiles",SqlDbType.Decimal).SourceColumn="RefMiles";
					da.UpdateCommand.Parameters.Add("@ptID",DbType.String).SourceColumn="PtID";
					da.UpdateCommand.Parameters.Add("@PRNo",DbType.Int32).SourceColumn="PRNo";
					da.UpdateCommand.Parameters.Add("@ID",DbType.Int32).SourceColumn="ID";
					da.Update(dtLoc);
				}
			}catch(Exception ex) {
				// Wraps any failure with the module description so the caller can tell which snap
				// step failed.
				throw new Exception("An exception was thrown "+user+".",ex);
			}
		}
	}
}

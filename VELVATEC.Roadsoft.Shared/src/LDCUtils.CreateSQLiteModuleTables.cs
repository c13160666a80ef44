using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using VELVATEC.Common;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using System.Data.SQLite;
using DALRINOR.Common.Utils;
using System.Data.SqlClient;
using System.Data;
using TatukGIS.NDK;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.Shared.Properties;
using DALRINOR.Entity;
using DALRINOR.Entity.View;
using VELVATEC.Common.DB;
using System.Drawing.Imaging;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Common.DB.PCL;
using DALRINOR.GPS;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Common.Extensions.PCL; 

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class LDCUtils
    {
        // lightweight mobile build does not bring in certain types
        // to circumvent problems, uncomment of ifdefs
#if( TC || FULL || LRS )

        public static bool PopulateSignTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork, bool forCloud = false)
        {
            try
            {
                DataTable dtResult = null;
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "LDC_SIGN_GetSigns";
                    command.Parameters.Add("@isFiltered", System.Data.DbType.Boolean).Value = isNetwork;

                    //Signs
                    using (SqlDataReader signReader = command.ExecuteReader())
                    {
                        foreach (string signTable in Enum.GetNames(typeof(LDCTableDefinitions.SignTables)))
                        {
                            dtResult = new DataTable();
                            dtResult.Load(signReader);

                            using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                connToLite.Open();
                                using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                {
                                    InsertDataToDatabase(dtResult, signTable, trans);
                                    trans.Commit();
                                }
                                connToLite.Close();
                            }
                        }
                    }

                    //Do not filter supports or these values will not show up in lookup fields
                    IDatabaseEntity signCFAddOn = (IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain, "VELVATEC.Roadsoft.Sign.OM.PCL", "VELVATEC.Roadsoft.Sign.PCL.OM.SupportCustomFieldsAddOn").Unwrap();
                    var dbSet = signCFAddOn.DBSet;
                    ((IDisposable)signCFAddOn).Dispose();

                    List<LDCTable> tableList = new List<LDCTable>();
                    List<string> tableNameList = new List<string>();

                    StringBuilder sb = new StringBuilder();

                    //DAWL-4585
                    //No writer just scripts and not loading into Lite write away
                    LDCLayerExportData.IncludeCustomFieldTables(dbSet, RoadsoftLayerType.Sign.Name, RoadsoftModuleType.Sign, dbSet.EntityInitializer, tableList, tableNameList, sb, "#Filter", isNetwork);
                    using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                    {
                        connToLite.Open();
                        using (SQLiteTransaction trans = connToLite.BeginTransaction())
                        {
                            foreach (LDCTable ldcTable in tableList)
                            {
                                using (SQLiteCommand createLDCTable = connToLite.CreateCommand())
                                {
                                    createLDCTable.CommandText = ldcTable.CreateScript;
                                    createLDCTable.CommandType = CommandType.Text;
                                    createLDCTable.ExecuteNonQuery();
                                }
                            }

                            trans.Commit();
                        }
                        connToLite.Close();
                    }

                    using (SqlCommand commandRoadsoft = connection.CreateCommand())
                    {
                        commandRoadsoft.CommandTimeout = 300;
                        commandRoadsoft.CommandType = CommandType.Text;
                        commandRoadsoft.CommandText = sb.ToString();

                        using (SqlDataReader customFieldReader = commandRoadsoft.ExecuteReader())
                        {
                            foreach (string tableName in tableNameList)
                            {
                                dtResult = new DataTable();
                                dtResult.Load(customFieldReader);

                                using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                                {
                                    connToLite.Open();
                                    using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                    {
                                        InsertDataToDatabase(dtResult, tableName, trans);
                                        trans.Commit();
                                    }
                                    connToLite.Close();
                                }
                            }
                        }
                    }

                    IDatabaseEntity signCustomFieldAddOn = (IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain, "VELVATEC.Roadsoft.Sign.OM.PCL", "VELVATEC.Roadsoft.Sign.PCL.OM.SignCustomFieldsAddOn").Unwrap();
                    dbSet = signCustomFieldAddOn.DBSet;
                    ((IDisposable)signCustomFieldAddOn).Dispose();

                    tableList = new List<LDCTable>();
                    tableNameList = new List<string>();
                    sb = new StringBuilder();

                    string CustomFieldAddOnTableJoin = " INNER JOIN dbo.SIGN s ON dbo.SignCustomFields.ID=s.ID INNER JOIN #Filter flt ON flt.ID=s.SupportID ";

                    LDCLayerExportData.IncludeCustomFieldTables(dbSet, RoadsoftLayerType.Sign.Name, RoadsoftModuleType.Sign, dbSet.EntityInitializer, tableList, tableNameList, sb, "#Filter", isNetwork, CustomFieldAddOnTableJoin);
                    using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                    {
                        connToLite.Open();
                        using (SQLiteTransaction trans = connToLite.BeginTransaction())
                        {
                            foreach (LDCTable ldcTable in tableList)
                            {
                                using (SQLiteCommand createLDCTable = connToLite.CreateCommand())
                                {
                                    createLDCTable.CommandText = ldcTable.CreateScript;
                                    createLDCTable.CommandType = CommandType.Text;
                                    createLDCTable.ExecuteNonQuery();
                                }
                            }

                            trans.Commit();
                        }
                        connToLite.Close();
                    }

                    using (SqlCommand commandRoadsoft = connection.CreateCommand())
                    {
                        commandRoadsoft.CommandTimeout = 300;
                        commandRoadsoft.CommandType = CommandType.Text;
                        commandRoadsoft.CommandText = sb.ToString();

                        using (SqlDataReader customFieldReader = commandRoadsoft.ExecuteReader())
                        {
                            foreach (string tableName in tableNameList)
                            {
                                dtResult = new DataTable();
                                dtResult.Load(customFieldReader);

                                using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                                {
                                    connToLite.Open();
                                    using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                    {
                                        InsertDataToDatabase(dtResult, tableName, trans);
                                        trans.Commit();
                                    }
                                    connToLite.Close();
                                }
                            }
                        }
                    }
                }

                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_SIGN_GetSignShapes", 
                    "TTK_Sign", TatukGIS.NDK.TGIS_ShapeType.Point, forCloud, isNetwork, connection))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Sign Data.", ex);
            }

            return true;
        }

        public static bool PopulateLinearPavementMarkTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork)
        {
            try
            {
                DataTable dtResult = null;
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "LDC_LINEARMARK_GetLinearMarks";
                    command.Parameters.Add("@isFiltered", System.Data.DbType.Boolean).Value = isNetwork;

                    //Normal lines
                    using (SqlDataReader marksReader = command.ExecuteReader())
                    {
                        foreach (string markTable in Enum.GetNames(typeof(LDCTableDefinitions.LinearMarkTables)))
                        {
                            dtResult = new DataTable();
                            dtResult.Load(marksReader);

                            using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                connToLite.Open();
                                using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                {
                                    InsertDataToDatabase(dtResult, markTable, trans);
                                    trans.Commit();
                                }
                                connToLite.Close();
                            }
                        }
                    }

                    if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_LINEARMARK_GetLinearMarkShapes",
                        "TTK_PMarkL", TatukGIS.NDK.TGIS_ShapeType.Arc, false, isNetwork, connection))
                    {
                        return false;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
                return false;
            }

            return true;
        }

        public static bool PopulateURCITablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork)
        {
            try
            {
                DataTable dtResult = null;
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "LDC_URCI_GetURCISamples";
                    command.Parameters.Add("@isFiltered", System.Data.DbType.Boolean).Value = isNetwork;

                    using (SqlDataReader urciReader = command.ExecuteReader())
                    {
                        foreach (string urciTable in Enum.GetNames(typeof(LDCTableDefinitions.URCITables)))
                        {
                            dtResult = new DataTable();
                            dtResult.Load(urciReader);

                            using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                connToLite.Open();
                                using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                {
                                    InsertDataToDatabase(dtResult, urciTable, trans);
                                    trans.Commit();
                                }
                                connToLite.Close();
                            }
                        }
                    }
                }

                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_URCI_GetURCIShapes", 
                    "TTK_URCI", TatukGIS.NDK.TGIS_ShapeType.Arc, false, isNetwork, connection))
                {
                     return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating URCI Data.", ex);
            }

            return true;
        }

        public static bool PopulateSidewalkTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork, bool forCloud = false)
        {
            try
            {
                string[] featureSeparators = { "FS_Features" };

                DataTable dtResult = null;
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "LDC_SW_GetSidewalks";
                    command.Parameters.Add("@isFiltered", System.Data.DbType.Boolean).Value = isNetwork;

                    using (SqlDataReader swReader = command.ExecuteReader())
                    {
                        foreach (string sidewalkTable in Enum.GetNames(typeof(LDCTableDefinitions.SidewalkTables)))
                        {
                            dtResult = new DataTable();
                            dtResult.Load(swReader);

                            using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                connToLite.Open();
                                using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                {
                                    if (featureSeparators.Contains(sidewalkTable))
                                    {
                                        InsertDataToDatabase(dtResult, sidewalkTable, trans);
                                    }
                                    else
                                    {
                                        InsertDataToDatabase(dtResult, "[dbo." + sidewalkTable + "]", trans);
                                    }
                                    trans.Commit();
                                }
                                connToLite.Close();
                            }
                        }
                    }

                    IDatabaseEntity model = (IDatabaseEntity)Activator.CreateInstance(AppDomain.CurrentDomain, "DALRINOR.Roadsoft.Sidewalk.OM.PCL", "DALRINOR.Roadsoft.Sidewalk.OM.PCL.SidewalkModel").Unwrap();
                    //Respect network filter on Custom Fields
                    IRoadsoftShapeDBSet dbSet = (IRoadsoftShapeDBSet)model.DBSet;
                    ((IDisposable)model).Dispose();

                    List<LDCTable> tableList = new List<LDCTable>();
                    List<string> tableNameList = new List<string>();

                    StringBuilder sb = new StringBuilder();

                    //DAWL-4585
                    LDCLayerExportData.IncludeCustomFieldTables((IDBSet)dbSet, dbSet.RoadsoftLayerType.Name, dbSet.RoadsoftModuleType, ((IDBSet)dbSet).EntityInitializer, tableList, tableNameList, sb, "#Filter", isNetwork);
                    LDCLayerExportData.IncludeSettingTable(dbSet.RoadsoftLayerType.Name, dbSet.RoadsoftModuleType, ((IDBSet)dbSet).EntityInitializer, tableList, tableNameList, sb);

                    using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                    {
                        connToLite.Open();
                        using (SQLiteTransaction trans = connToLite.BeginTransaction())
                        {
                            foreach (LDCTable ldcTable in tableList)
                            {
                                using (SQLiteCommand createLDCTable = connToLite.CreateCommand())
                                {
                                    createLDCTable.CommandText = ldcTable.CreateScript;
                                    createLDCTable.CommandType = CommandType.Text;
                                    createLDCTable.ExecuteNonQuery();
                                }
                            }

                            trans.Commit();
                        }
                        connToLite.Close();
                    }

                    using (SqlCommand commandRoadsoft = connection.CreateCommand())
                    {
                        commandRoadsoft.CommandTimeout = 300;
                        commandRoadsoft.CommandType = CommandType.Text;
                        commandRoadsoft.CommandText = sb.ToString();

                        using (SqlDataReader customFieldReader = commandRoadsoft.ExecuteReader())
                        {
                            foreach (string tableName in tableNameList)
                            {
                                dtResult = new DataTable();
                                dtResult.Load(customFieldReader);

                                using (SQLiteConnection connToLite = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                                {
                                    connToLite.Open();
                                    using (SQLiteTransaction trans = connToLite.BeginTransaction())
                                    {
                                        InsertDataToDatabase(dtResult, tableName, trans);
                                        trans.Commit();
                                    }
                                    connToLite.Close();
                                }
                            }
                        }
                    }
                }
                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_SW_GetSidewalkShapes", "TTK_Sidewalk",
                    TatukGIS.NDK.TGIS_ShapeType.Arc, forCloud, isNetwork, connection))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Sidewalk Data.", ex);
            }

            return true;
        }

        public static void PopulateVersionTable(SQLiteConnectionInfo connectionInfo, SqlDBConnectionInfo rsConnectionInfo, MobileCollectionMode collectionMode, FWVersionInfo fwVersionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }

            string dbVersion = ((DALUtils.DAL)DALUtils.Inline).GetScalar(rsConnectionInfo, "SELECT DBVersion FROM dbo.DBVersion").ToSafeString();
            Version version = new Version("2022.3");
            if (Version.TryParse(dbVersion, out version))
            {
                dbVersion = version.To3DigitString();
            }
            else
            {
                dbVersion = "2022.3";
            }

            //0=iRMS, 1=RALLANEX
            Byte mode = 0;
            if (collectionMode.IsRALLANEX())
            {
                mode = 1;
            }

            string createScript = (from table in LDCTableDefinitions.ModuleTableList
                                   where table.TableName == "DBVersion"
                                   select table.CreateScript).First();

            string mapVersion = (Convert.ToString(fwVersionInfo.MapVersion) ?? "").Replace("'", "''");

            createScript = createScript + String.Format("; INSERT INTO DBVersion VALUES ('{0}', {1}, '{2}', {3}, {4}, 0, '{5}', {6}); ",
                    "2022.3", mode.ToString(), mapVersion, fwVersionInfo.JurisdictionCode, (Int32)fwVersionInfo.JurisdictionType, dbVersion, (Int32)collectionMode);
            CreateDBTable(connectionInfo, createScript, "DBVersion"); 
        }

        public static void PopulateLayerDefaults()
        {
        }
#endif

    }   //LDCUtils
}

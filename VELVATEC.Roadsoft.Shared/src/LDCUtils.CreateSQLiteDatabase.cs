/*
 * Copies data from a SQL Server database into a local SQLite database: framework geometry, road,
 * culvert, driveway, guardrail, point pavement mark, mirrored-entity and network tables, plus a
 * one-row settings table. Most exporters follow the same pattern. A stored procedure or query
 * returns several result sets, and each one is loaded into a DataTable. The DataTables are matched
 * in order to a list of target table names and inserted into SQLite, and CreateShapes then builds
 * the map layer. Exporters with custom fields first create add-on tables from scripts, then fill
 * them from a second batched query on the same server connection. Exporters wrap failures in
 * RSSharedException, except point pavement marks, which display the error and return false.
 */
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Tatuk;
using Convert = System.Convert;
using TatukGIS.NDK;
using System.Drawing;
using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL.Gui;
using static VELVATEC.Roadsoft.Shared.LDCTableDefinitions;
using DALRINOR.Common.Extensions.PCL;
using System.Linq;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class LDCUtils
    {
        #region Creating SQLite Database

        /// <summary>
        /// Populate SQLitedatabase tables with FW data from SQL database.
        /// </summary>
        /// <param name="entireRegion">True if data for the entire region is requested, false otherwise</param>
        /// <param name="county">The county id if it isn't an entire region request</param>
        /// <param name="forCloud">True if the data should be formatted to work in the cloud</param>
        private static bool PopulateFWData(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, bool entireRegion, int county, bool forCloud)
        {
            // Any exception below, including the rethrown insert failure, is wrapped again in one
            // RSSharedException. A false return means only that a CreateShapes call reported
            // failure.
            try
            {
                // Filtering is the inverse of an entire-region request. For example,
                // entireRegion=true with county=12 sends @isFiltered=false and @county=0. The same
                // pair goes to every CreateShapes call below.
                bool isFiltered = !entireRegion;
                if (entireRegion)
                {
                    // County is ignored for a whole-region export, so it is forced to 0 instead of
                    // passing the caller's value on.
                    county = 0;
                }

                using (ProgressHelper progress = new ProgressHelper("Populating Framework Data for LDC..."))
                {
                    // The procedure must return five result sets in a fixed order: names,
                    // segments, intersections, version info, ownership. The tables below are read
                    // by index, so adding or reordering result sets on the server shifts every
                    // mapping here.
                    using (DataSet dataSet = DAL.Procs.GetDataSet(rsConnectionInfo, "LDC_FW_GetFWData", 5, "@isFiltered", isFiltered, "@county", county))
                    {
                        DataTable fWPRNames = dataSet.Tables[0];
                        DataTable fWSegMst = dataSet.Tables[1];
                        DataTable intersection = dataSet.Tables[2];
                        DataTable versionInfo = dataSet.Tables[3];
                        // MapProjection is a class-level static value set from the first version
                        // row. If the version result set is empty, Rows[0] throws, and the error
                        // surfaces as the outer wrapped exception.
                        MapProjection = versionInfo.Rows[0]["Projection"].ToSafeString();
                        DataTable roadOwnership = dataSet.Tables[4];

                        // All five framework tables go into one transaction, unlike the per-table
                        // transactions in the other exporters. Either every table is written or,
                        // after a rollback, none is.
                        using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                        {
                            liteConnection.Open();
                            using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                            {
                                // With logException: false, each insert failure is left to this
                                // catch, which rolls back and rethrows with context.
                                try
                                {
                                    // fwPRNames
                                    InsertDataToDatabase(fWPRNames, FWTables.FWPRNames.ToString(), transaction, logException: false);

                                    // fwSegMst
                                    InsertDataToDatabase(fWSegMst, FWTables.FWSegMst.ToString(), transaction, logException: false);

                                    // fwIntersection
                                    InsertDataToDatabase(intersection, FWTables.FWIntersection.ToString(), transaction, logException: false);

                                    // versionInfo
                                    InsertDataToDatabase(versionInfo, FWTables.FW_VersionInfo.ToString(), transaction, logException: false);

                                    // clkROAD_Ownership
                                    InsertDataToDatabase(roadOwnership, FWTables.zlkROAD_Ownership.ToString(), transaction, logException: false);
                                }
                                catch (Exception ex)
                                {
                                    transaction.Rollback();
                                    throw new RSSharedException("Failed exporting data.", ex);
                                }
                                // Commit is reached only when all five inserts succeeded; after a
                                // rollback the throw skips it.
                                transaction.Commit();
                            }
                            liteConnection.Close();
                        }
                    }

                    // CreateShapes receives connection info rather than the open SQLite
                    // connection. The attribute tables are therefore committed and the connection
                    // closed before shapes are built.
                    progress.SetMainStatus("Creating FWSeg Shapes...");
                    // The empty string is the projection argument; only the road export passes a
                    // real projection. A false result stops the export, leaving the committed
                    // framework tables in place.
                    if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_FW_GetFWShapes", "TTK_FWSeg", TGIS_ShapeType.Arc, forCloud: forCloud, isFiltered: isFiltered, county: county))
                    {
                        return false;
                    }

                    // Township shapes need both the layer registered on the server and at least
                    // one township feature row. The layer check runs first, so the feature table
                    // is queried only when the layer exists.
                    if (SqlMapLayer.LayerExists(rsConnectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Township)))
                    {
                        //check if township data exists
                        string query = "SELECT 1 WHERE EXISTS (SELECT * FROM RSUser.TTK_Township_FEA WITH (NOLOCK))";
                        // The query yields 1 when any row exists and no row at all otherwise.
                        // GetScalar then gives null, which the next line maps to 0. For example,
                        // an empty feature table gives null, then 0, and the township step is
                        // skipped.
                        var townshipExists = DAL.Inline.GetScalar(rsConnectionInfo, query);

                        if (Convert.ToInt32(townshipExists == null ? 0 : townshipExists) > 0)
                        {
                            //township shapes
                            progress.SetMainStatus("Creating Township Shapes...");
                            if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_FW_GetTownshipShapes", "TTK_Township", TGIS_ShapeType.Polygon, forCloud: forCloud, isFiltered: isFiltered, county: county))
                            {
                                return false;
                            }
                        }
                    }

                    // Same two-step check as for townships, against the city layer and feature
                    // table. A failure here returns false after framework and township data are
                    // already written.
                    if (SqlMapLayer.LayerExists(rsConnectionInfo, SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.City)))
                    {
                        //check if city data exists
                        string query = "SELECT 1 WHERE EXISTS (SELECT * FROM RSUser.TTK_City_FEA WITH (NOLOCK))";
                        var cityExists = DAL.Inline.GetScalar(rsConnectionInfo, query);

                        if (Convert.ToInt32(cityExists == null ? 0 : cityExists) > 0)
                        {
                            //city shapes
                            progress.SetMainStatus("Creating City Shapes...");
                            if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "", "LDC_FW_GetCityShapes", "TTK_City", TGIS_ShapeType.Polygon, forCloud: forCloud, isFiltered: isFiltered, county: county))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Framework Data.", ex);
            }

            // Reached only when every shape step that ran succeeded; skipped township or city
            // layers do not count as failures.
            return true;
        }
        /// <summary>
        /// Joins nine rating columns in a fixed order with no separator. DBNull values become empty
        /// text, so SurfSubtype "A", a null BaseCond and Crew "X" begin the result as "AX". A
        /// missing column name makes the row indexer throw.
        /// </summary>
        private static string PopulateRatingFields(DataRow row)
        {
            return row["SurfSubtype"].ToString() + row["BaseCond"].ToString() + row["Crew"].ToString() +
                   row["RatingDate"].ToString() + row["DrainCond"].ToString() + row["RatingMemo"].ToString() +
                   row["RideCond"].ToString() + row["Rating"].ToString() + row["Treatment"].ToString();
        }

        /// <summary>
        /// Creates and populates The 'DBRoadsoftSpecs' table in the local database.
        /// </summary>
        public static void PopulateRoadsoftSpecsTable(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, bool isCreatedWithNetwork,
                                               string server, string database, string rsUserPass, string userName, string userPass)
        {
            // Checked first, so a missing target throws ArgumentNullException before any script is
            // built.
            if (liteConnectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }

            // Convert.ToByte maps true to 1 and false to 0, and the value is written unquoted into
            // IsCreatedWithNetwork.
            byte networkFlag = Convert.ToByte(isCreatedWithNetwork);            
            // The CREATE script for DBRoadsoftSpecs comes from ModuleTableList, and First throws
            // if no entry has that name. The single-row INSERT follows after a semicolon, so
            // creation and seeding run as one script. IsImportedIntoRS always starts at 0, and
            // every string value is escaped before quoting.
            string tableQuery = LDCTableDefinitions.ModuleTableList.Where(x => x.TableName == "DBRoadsoftSpecs").Select(table => table.CreateScript).First()+"; "+
                $"INSERT INTO DBRoadsoftSpecs (Server, Database, RSUserPass, UserName, UserPass, IsImportedIntoRS, IsCreatedWithNetwork) "+
                $"VALUES ('{EscapeSqlLiteral(server)}', '{EscapeSqlLiteral(database)}', '{EscapeSqlLiteral(rsUserPass)}', '{EscapeSqlLiteral(userName)}', '{EscapeSqlLiteral(userPass)}', 0, {networkFlag.ToString()}); "; 

            // CreateDBTable receives the combined create-and-insert script together with the table
            // name.
            CreateDBTable(liteConnectionInfo, tableQuery, "DBRoadsoftSpecs");
        }

        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal: it's becomes it''s.
        /// Null comes back as null. Interpolating null yields empty text, so that column receives
        /// ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static bool PopulateCulvertTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork, bool forCloud = false)
        {
            try
            {
                DataTable dataTable = null;

                using (SqlCommand command = connection.CreateCommand())
                {
                    // CommandTimeout is in seconds, so this multi-result-set call may run up to
                    // five minutes before timing out.
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "LDC_CULV_GetCulverts";
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = isNetwork;
                    // Logs the procedure call and its filter flag under the class name as the
                    // trace category.
                    Trace.WriteLine(String.Format("Executing LDC_CULV_GetCulverts @isFiltered, {0}", isNetwork), typeof(LDCUtils).Name);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // One result set is expected per CulvertTables member. Enum.GetNames lists
                        // members in order of their values, so that order must match the
                        // procedure's result-set order. Otherwise data lands in the wrong SQLite
                        // table.
                        foreach (string tableName in Enum.GetNames(typeof(CulvertTables)))
                        {
                            dataTable = new DataTable();
                            // DataTable.Load reads the current result set and advances the reader
                            // to the next. Each loop pass therefore consumes exactly one set.
                            dataTable.Load(reader);

                            // Each table gets its own connection and transaction. If a later table
                            // fails, the earlier ones stay committed in the SQLite file.
                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }

                    //Culvert Custom Fields
                    IDatabaseEntity ent = (IDatabaseEntity)AppDomain.CurrentDomain.CreateInstance("VELVATEC.Roadsoft.Culvert.OM.PCL", "VELVATEC.Roadsoft.Culvert.OM.PCL.CulvertCustomFieldsAddOn").Unwrap();
                    // Only the DBSet of the add-on entity is kept. It is read before the entity is
                    // disposed on the next line.
                    IDBSet dbSet = ent.DBSet;
                    ent.Dispose();
                    // These start empty and are filled by IncludeCustomFieldTables. The LDCTable
                    // list holds the create scripts, tableQueries holds the target names in
                    // result-set order, and query holds one batched SQL text.
                    var tables = new List<LDCTable>();
                    var tableQueries = new List<string>();
                    var query = new StringBuilder();
                    // The generated SQL filters through #Filter, a SQL Server temporary table
                    // visible only in the session that created it. It therefore has to run on the
                    // caller's connection, as it does below.
                    LDCLayerExportData.IncludeCustomFieldTables(dbSet, RoadsoftLayerType.Culvert.Name, RoadsoftModuleType.Culvert, (EntityDBInitializer)dbSet.EntityInitializer,
                                                                tables, tableQueries, query, "#Filter", isNetwork);
                    // All custom-field tables are created in one transaction before any data is
                    // loaded, so each name in tableQueries has a target when the inserts run.
                    using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                    {
                        liteConnection.Open();
                        using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                        {
                            foreach (LDCTable culvertModuleTable in tables)
                            {
                                using (SQLiteCommand liteCommand = liteConnection.CreateCommand())
                                {
                                    liteCommand.CommandText = culvertModuleTable.CreateScript;
                                    liteCommand.CommandType = System.Data.CommandType.Text;
                                    liteCommand.ExecuteNonQuery();
                                }
                            }
                            transaction.Commit();
                        }
                        liteConnection.Close();
                    }

                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandTimeout = 300;
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = query.ToString();
                        // The batched text returns one result set per name in tableQueries. They
                        // are consumed in that order, one Load per name, as for the fixed tables
                        // above.
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            foreach (string tableName in tableQueries)
                            {
                                dataTable = new DataTable();
                                dataTable.Load(reader);

                                using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                                {
                                    liteConnection.Open();
                                    using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                    {
                                        InsertDataToDatabase(dataTable, tableName, transaction);
                                        transaction.Commit();
                                    }
                                    liteConnection.Close();
                                }
                            }
                        }
                    }
                }

                // Shapes come from a separate procedure on the same connection and are written as
                // a point layer named TTK_Culvert.
                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo,"",  "LDC_CULV_GetCulvertShapes", "TTK_Culvert", TGIS_ShapeType.Point, forCloud : forCloud, isFiltered : isNetwork, sqlConnection : connection))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Culvert Data.", ex);
            }

            return true;
        }

        /// <summary>
        /// Exports driveway tables and arc shapes using the same result-set pattern as culverts,
        /// but without custom fields. forCloud is fixed to false for these shapes whatever the
        /// caller wants, since the method takes no such parameter.
        /// </summary>
        public static bool PopulateDrivewayTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork)
        {
            try
            {
                DataTable dataTable = null;

                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "LDC_DW_GetDriveways";
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = isNetwork;

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // DrivewayTables member order, by value, must match the result-set order
                        // of the driveway procedure.
                        foreach (string tableName in Enum.GetNames(typeof(DrivewayTables)))
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                // Closing inside the loop means each driveway table opens and
                                // commits on a fresh SQLite connection.
                                liteConnection.Close();
                            }
                        }
                    }
                }

                // The reader is disposed by now, so the shared connection has no open reader when
                // it is passed to CreateShapes.
                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo,"",  "LDC_DW_GetDrivewayShapes", "TTK_Driveway", TGIS_ShapeType.Arc, forCloud: false, isFiltered : isNetwork, sqlConnection : connection))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Driveway Data.", ex);
            }

            return true;
        }

        /// <summary>
        /// Exports any mirrorable shape entity. Table names, the table query and the shape query
        /// come from the set's LDCExport. The shape type comes from the layer defaults, and the
        /// SQLite layer name from layerType.
        /// </summary>
        public static bool PopulateEntityMirrorTablesAndShapes<T>(RoadsoftShapeDBSet<T> shapeDBSet, SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo,SqlConnection connection,  bool isNetwork, bool forCloud, RoadsoftLayerType layerType) where T : class, IMirrorableShapeEntity, new()
        {
            try
            {
                DataTable dataTable = null;

                // The table query's result sets must line up with this list, one per name in
                // order.
                List<string> tables = shapeDBSet.LDCExport.TableNames;
                // The features table is appended when absent, so in that case the table query must
                // return the features result set last. The append changes the list object obtained
                // from TableNames.
                if (!tables.Contains(FSFeaturesTable.TableName))
                {
                    tables.Add(FSFeaturesTable.TableName);
                }

                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = shapeDBSet.LDCExport.GetTablesQuery;
                    // The query is plain text, and @isFiltered is bound so that the text can refer
                    // to it.
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = isNetwork;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        foreach (string tableName in tables)
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }
                // The entity's own layer shape type is converted to the map library's type instead
                // of being hard-coded as in the module-specific exporters.
                TGIS_ShapeType shapeType = shapeDBSet.ShapeLayer.LayerDefaults.ShapeType.ToTatukShapeType();
                string tableInfo = layerType.TatukLayerName;
                string query = shapeDBSet.LDCExport.GetShapesQuery;
                // Only this exporter marks its shapes as a module layer when calling CreateShapes.
                bool isModuleLayer = true;

                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo,"",  query, tableInfo, shapeType,forCloud : forCloud, isFiltered: isNetwork, sqlConnection : connection, isModuleLayer : isModuleLayer))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The message names the layer, so one generic method still reports which entity
                // failed.
                throw new RSSharedException($"An exception occurred while populating {layerType.Name} Data.", ex);
            }

            return true;
        }

        private static void CreateMobileShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, string shapeTableName, TGIS_ShapeType shapeType)
        {
        }

        #endregion // Creating SQLite Database

        public static bool PopulateNetworkTables(SQLiteConnectionInfo liteConnectionInfo, LDCExportTables exportTables, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isCloud)
        {
            try
            {
                DataTable dataTable = null;

                List<string> tables = exportTables.TableNames;

                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = exportTables.GetTablesQuery;
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = false;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        foreach (string tableName in tables)
                        {
                            dataTable = new DataTable();
                            // Each Load consumes one result set, so the query must return exactly
                            // as many sets, in the order of exportTables.TableNames.
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Network Data.", ex);
            }

            return true;
        }

        /// <summary>
        /// Same flow as the culvert export with guardrail names: fixed tables by enum order,
        /// custom-field tables, then arc shapes in TTK_Grail. Returns false only if CreateShapes
        /// fails.
        /// </summary>
        public static bool PopulateGrailTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork, bool forCloud = false)
        {
            try
            {
                DataTable dataTable = null;
                using(SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "LDC_GRAIL_GetGrails";
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = isNetwork;
                    using(SqlDataReader reader = command.ExecuteReader())
                    {
                        // GuardrailTables members, in value order, must match the result sets of
                        // the guardrail procedure.
                        foreach(string tableName in Enum.GetNames(typeof(GuardrailTables)))
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using(SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }
                //Guardrail Custom Fields
                IDatabaseEntity ent = (IDatabaseEntity)AppDomain.CurrentDomain.CreateInstance("VELVATEC.Roadsoft.Guardrail.OM", "VELVATEC.Roadsoft.Guardrail.OM.GuardrailCustomFieldsAddOn").Unwrap();
                // Only the add-on's DBSet is needed. It is read first, and the entity is disposed
                // on the next line.
                IDBSet dbSet = ent.DBSet;
                ent.Dispose();
                var tables = new List<LDCTable>();
                var tableQueries = new List<string>();
                var query = new StringBuilder();
                // Guardrail custom fields pass isNetwork through and use the default FROM
                // handling, unlike the road export's explicit join.
                LDCLayerExportData.IncludeCustomFieldTables(dbSet, RoadsoftLayerType.Guardrail.Name, RoadsoftModuleType.Guardrail, (EntityDBInitializer)dbSet.EntityInitializer,
                                                            tables, tableQueries, query, "#Filter", isNetwork);
                using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                {
                    liteConnection.Open();
                    using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                    {

                        // All custom-field tables are created inside one transaction before the
                        // batched data query runs.
                        foreach (LDCTable guardrailModuleTable in tables)
                        {
                            using (SQLiteCommand liteCommand = liteConnection.CreateCommand())
                            {
                                liteCommand.CommandText = guardrailModuleTable.CreateScript;
                                liteCommand.CommandType = System.Data.CommandType.Text;
                                liteCommand.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    liteConnection.Close();
                }

                using (SqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandTimeout = 300;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = query.ToString();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Result sets are consumed in tableQueries order, one Load per target
                        // name.
                        foreach (string tableName in tableQueries)
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }

                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, "",   "LDC_GRAIL_GetGrailShapes", "TTK_Grail", TGIS_ShapeType.Arc, forCloud : forCloud, isFiltered : isNetwork, sqlConnection : connection))
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Guardrail Data.", ex);
            }
            return true;
        }

        /// <summary>
        /// Exports point pavement mark tables and point shapes with the same enum-ordered
        /// result-set pattern. Unlike the other exporters, its errors do not propagate.
        /// </summary>
        public static bool PopulatePointPavementMarkTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, SqlConnection connection, bool isNetwork, bool forCloud = false)
        {
            try
            {
                DataTable dataTable = null;


                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "LDC_POINTMARK_GetPointMarks";
                    command.Parameters.Add("@isFiltered", DbType.Boolean).Value = isNetwork;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // PointMarkTables members, in value order, must match the procedure's
                        // result-set order.
                        foreach (string tableName in Enum.GetNames(typeof(PointMarkTables)))
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                    // The reader is disposed by this point, although the command's using block is
                    // still open. The shared connection therefore has no open reader when
                    // CreateShapes receives it.
                    if (!CreateShapes(liteConnectionInfo, rsConnectionInfo,"",  "LDC_POINTMARK_GetPointMarkShapes", "TTK_PMarkP", TGIS_ShapeType.Point, forCloud : forCloud, isFiltered : isNetwork, sqlConnection : connection))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown to the user rather than rethrown, and the method
                // returns false so callers can tell this export failed.
                CommonUtils.DisplayException(ex);
                return false;
            }
            return true;
        }

        public static bool PopulateRoadTablesAndShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, string fwProjection, bool forCloud, SqlConnection connection)
        {
            try
            {
                DataTable dataTable = null;

                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "LDC_ROAD_GetRoads";
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // RoadTables members, in value order, must match the result sets of
                        // LDC_ROAD_GetRoads.
                        foreach (string tableName in Enum.GetNames(typeof(RoadTables)))
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }

                //Road Custom Fields
                IDatabaseEntity ent = (IDatabaseEntity)AppDomain.CurrentDomain.CreateInstance("VELVATEC.Roadsoft.Road.OM", "VELVATEC.Roadsoft.Road.OM.RoadCustomFieldsAddOn").Unwrap();
                // The add-on entity is only a source of the DBSet; it is disposed right after.
                IDBSet dbSet = ent.DBSet;
                ent.Dispose();

                var tables = new List<LDCTable>();
                var tableQueries = new List<string>();
                var query = new StringBuilder();
                // Joins each custom-field row to its segment, then keeps segments whose FWSegID
                // matches any segment in #Filter. For example, if #Filter holds segment 5 on
                // framework segment 40, custom-field rows of every segment on framework segment 40
                // are exported, not only those of segment 5.
                string fromClause = @"   INNER JOIN ROAD_Segment s ON dbo.ROAD_SegmentCustomFields.ID=s.ID " +
               "   INNER JOIN(SELECT DISTINCT FWSegID FROM ROAD_Segment INNER JOIN #Filter ON ROAD_Segment.ID=#Filter.ID " +
               ") f ON f.FWSegID=s.FWSegID ";

                // isNetwork is forced to true, so the road custom fields are always filtered,
                // whatever else the export covers.
                LDCLayerExportData.IncludeCustomFieldTables(dbSet, RoadsoftLayerType.Road.Name, RoadsoftModuleType.Road, (EntityDBInitializer)dbSet.EntityInitializer,
                                                            tables, tableQueries, query, "#Filter", isNetwork: true, fromTables: fromClause);
                // Custom-field tables are created in one transaction before the data query, so
                // every target exists before the inserts.
                using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                {
                    liteConnection.Open();
                    using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                    {

                        foreach (LDCTable roadModuleTable in tables)
                        {
                            using (SQLiteCommand liteCommand = liteConnection.CreateCommand())
                            {
                                liteCommand.CommandText = roadModuleTable.CreateScript;
                                liteCommand.CommandType = System.Data.CommandType.Text;
                                liteCommand.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    liteConnection.Close();
                }

                using (SqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandTimeout = 300;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = query.ToString();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Each name in tableQueries takes the next result set of the batched
                        // query, in order.
                        foreach (string tableName in tableQueries)
                        {
                            dataTable = new DataTable();
                            dataTable.Load(reader);

                            using (SQLiteConnection liteConnection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                            {
                                liteConnection.Open();
                                using (SQLiteTransaction transaction = liteConnection.BeginTransaction())
                                {
                                    InsertDataToDatabase(dataTable, tableName, transaction);
                                    transaction.Commit();
                                }
                                liteConnection.Close();
                            }
                        }
                    }
                }

                // fwProjection is passed here, whereas the other exports pass an empty string.
                // Road shapes go to TTK_RptSeg as arcs.
                if (!CreateShapes(liteConnectionInfo, rsConnectionInfo, fwProjection, "LDC_ROAD_GetRoadShapes", "TTK_RptSeg", TGIS_ShapeType.Arc, forCloud : forCloud, isFiltered : true, sqlConnection : connection))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new RSSharedException("An exception occurred while populating Road Data.", ex);
            }

            return true;
        }
    }
}

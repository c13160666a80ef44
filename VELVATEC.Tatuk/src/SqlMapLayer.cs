namespace VELVATEC.Tatuk {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;
    using System.Data;
    using System.Data.SqlClient;
    using DALRINOR.Common.Extensions.PCL;
    using Tatuk = TatukGIS.NDK;
    using VELVATEC.Common.DB;
    using DALRINOR.Entity.Storage.TSQL;
    using DALRINOR.Entity.Storage.SQLite;
    using System.Transactions;
    using System.Data.Common;
    using DALRINOR.Common.DB.PCL;
    using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

    [Serializable]
    public class SqlMapLayer : MapLayer, ISqlMapLayer, IEquatable<SqlMapLayer>, IEquatable<ISqlMapLayer> {

        public const string TATUK_LAYERS_TABLENAME = "ttkGISLayerSQL";
        private const string TATUK_LAYERS_TABLE_NAMECOLUMN = "name";

        #region Static Methods

        /// <summary>
        /// Returns an empty list, not null, when the database has no metatable. Names are whatever
        /// the name column holds, and null values come back through ToSafeString.
        /// </summary>
        public static IEnumerable<string> AvailableLayers(IDBConnectionProvider connectionBuilder) {
            if (connectionBuilder == null) {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }
            var list = new List<string>();
            if (CommonDBUtils.TableExists(connectionBuilder, TATUK_LAYERS_TABLENAME)) {
                string sql = $"SELECT {TATUK_LAYERS_TABLE_NAMECOLUMN} FROM {TATUK_LAYERS_TABLENAME}";
                using (DataTable tbl = DALUtils.Inline.GetDataTable(connectionBuilder, sql)) {
                    list = (from row in tbl.AsEnumerable()
                            select row[TATUK_LAYERS_TABLE_NAMECOLUMN].ToSafeString()).ToList();
                }
            }
            return list;
        }

        /// <summary>
        /// Whether the layer at <see cref="layerName"/> is available on <see cref="connectionInfo"/>
        /// </summary>
        /// <param name="connectionInfo">Connection information</param>
        /// <param name="layerName">Layer Name</param>
        /// <returns></returns>
        public static bool CanOpenLayer(IDBConnectionProvider connectionInfo, string layerName) {
            string outMessage = string.Empty;
            return SqlMapLayer.CanOpenLayer(connectionInfo, layerName, out outMessage);
        }

        /// <summary>
        /// Whether the layer at <see cref="layerName"/> is available on <see cref="connectionInfo"/>, will set a message on <see cref="failureMessage"/> if there's an issue testing the layer 
        /// </summary>
        /// <param name="connectionInfo">Connection information</param>
        /// <param name="layerName">Layer Name</param>
        /// <param name="failureMessage">string set if a message is available due to an error occurring while testing whether the layer can be opened </param>
        /// <returns>false if there were problems querying the layer's availablity</returns>
        public static bool CanOpenLayer(IDBConnectionProvider connectionInfo, string layerName, out string failureMessage) {

            if (connectionInfo == null) {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }

            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentNullException("layerName", "Parameter 'layerName' can not be null.");
            }

            failureMessage = string.Empty;

            // Null, empty check
            if (string.IsNullOrEmpty(layerName)) {
                failureMessage = "No layerName specified.";
                return false;
            }
            // Any exception from the existence check is turned into false plus a message. Null
            // arguments still throw above because they are checked before the try.
            try {
                // Attempt to query to check whether the table indicated exists in the database,
                // We need to check it is one of the appropriate tables before we try and instantiate it to avoid errors
                if (LayerExists(connectionInfo, layerName) == false) {
                    failureMessage = "Layer '" + layerName + "' not found in the database.";
                    return false;
                }
            } catch (System.InvalidOperationException invEx) {
                failureMessage = string.Format("InvalidOperationException Thrown: '{0}'", invEx.Message);
                return false;
            } catch (SqlException sqlEx) {
                failureMessage = string.Format("SqlException Thrown: '{0}', Err Code: {1}, Err Number: {2}",
                                    sqlEx.Message, sqlEx.ErrorCode, sqlEx.Number);
                return false;
            } catch (Exception ex) {
                failureMessage = string.Format("Exception ({0}) Thrown: '{1}'",
                                    ex.GetType().Name, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a DB Layer based on the attributes of the passed layer and adds it to the backing database under the passed layername
        /// 
        /// Note:
        /// The Layer is not returned opened, you'll need to do that yourself. but all the layer configuration should be done
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="layerName"></param>
        /// <param name="fileMapLayer"></param>
        /// <returns></returns>
        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionInfo, string layerName, FileMapLayer fileMapLayer) {

            if (connectionInfo == null) {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }

            if (fileMapLayer == null) {
                throw new ArgumentNullException("fileMapLayer", "Parameter 'fileMapLayer' can not be null.");
            }

            if (fileMapLayer.IsOpen == false) {
                throw new ArgumentException("fileMapLayer must be open to create a DB Layer.");
            }

            // Date fields are stored as string fields:
            List<Tatuk.TGIS_FieldInfo> newFields = new List<Tatuk.TGIS_FieldInfo>();
            // The Date-to-String change is made on the FieldInfo objects of the source layer
            // itself, not on copies, so the open file layer sees its Date fields turned into
            // width-25 strings.
            foreach (Tatuk.TGIS_FieldInfo fieldInfo in ((Tatuk.TGIS_LayerVector)fileMapLayer).Fields) {
                if (fieldInfo.FieldType == Tatuk.TGIS_FieldType.Date) {
                    fieldInfo.FieldType = Tatuk.TGIS_FieldType.String;
                    fieldInfo.NewWidth = 25;
                }
                newFields.Add(fieldInfo);
            }

            return SqlMapLayer.CreateDBLayer(
                                        connectionInfo,
                                        layerName,
                                        fileMapLayer.VectorTypes.ToTGISShapeType(),
                                        fileMapLayer.TGISLayer.Extent,
                                        newFields,
                                        new string[] { } /*no indexed fields*/);
        }

        /// <summary>
        /// Creates a DB Layer in a SQL backing db from 
        /// a <see cref="VectorType"/>, TGIS_Extent, and TGIS_List of TGIS_FieldInfo.
        /// Ensures a blank slate, so removes existing layers of the same name
        /// and drops existing tables with the same layerName
        /// </summary>
        /// <param name="connectionInfo">
        /// Information on the database to be connected to, actual connection isn't kept at runtime (only the original strings will be saved)
        /// this gets copied when SQL Dal providers are set up on a HostServer, so this is properly disposed, it is here due to transactions not used otherwise
        /// </param>
        /// <param name="layerName">Layername, used for the folder (file backing operations within the development iteration) and map layer base DB name</param>
        /// <param name="shapeType">Shape Type</param>
        /// <param name="extent">SpatialExtent of the layer to be created</param>
        /// <param name="fields"> List of Fields of the layer to be created, can be given as new List using from file map layers fields or taken from Tatuktgis.TGISLayer as TatukGIS.NDK.AbstractLayer</param>
        /// <returns>If the target database doesn't contain the backing tatuk gis tables, it will create them</returns>
        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionInfo, string layerName,
            VectorType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields) {
            return SqlMapLayer.CreateDBLayer(connectionInfo, layerName, shapeType.ToTGISShapeType(), extent, fields);
        }

        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionInfo, string layerName,
            VectorType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields,
            IEnumerable<string> indexedFields) {
            return SqlMapLayer.CreateDBLayer(connectionInfo, layerName, shapeType.ToTGISShapeType(), extent, fields, indexedFields);
        }

        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionInfo, string layerName,
            Tatuk.TGIS_ShapeType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields) {
            return SqlMapLayer.CreateDBLayer(connectionInfo, layerName, shapeType, extent, fields, new string[] { });
        }

        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionInfo, string layerName,
            Tatuk.TGIS_ShapeType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields,
            IEnumerable<string> indexedFields) {
            return SqlMapLayer.CreateDBLayer(connectionInfo, layerName, shapeType, extent, fields, indexedFields, false);
        }

        /// <summary>
        /// Creates a DB Layer in a SQL backing db from 
        /// a <see cref="VectorType"/>, TGIS_Extent, and TGIS_List of TGIS_FieldInfo.
        /// Ensures a blank slate, so removes existing layers of the same name
        /// and drops existing tables with the same layerName
        /// </summary>
        /// <param name="connectionBuilder">
        /// Information on the database to be connected to, actual connection isn't kept at runtime (only the original strings will be saved)
        /// this gets copied when SQL Dal providers are set up on a HostServer, so this is properly disposed, it is here due to transactions not used otherwise
        /// </param>
        /// <param name="layerName">Layername, used for the folder (file backing operations within the development iteration) and map layer base DB name</param>
        /// <param name="shapeType">Shape Type</param>
        /// <param name="extent">SpatialExtent of the layer to be created</param>
        /// <param name="fields"> List of Fields of the layer to be created, can be given as new List using from file map layers fields or taken from Tatuktgis.TGISLayer as TatukGIS.NDK.AbstractLayer</param>
        /// <returns>If the target database doesn't contain the backing tatuk gis tables, it will create them</returns>
        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionBuilder, string layerName,
            Tatuk.TGIS_ShapeType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields, bool skipDelete) {
            return SqlMapLayer.CreateDBLayer(connectionBuilder, layerName, shapeType, extent, fields, new string[] { }, skipDelete);
        }

        public static SqlMapLayer CreateDBLayer(IDBConnectionProvider connectionBuilder, string layerName,
            Tatuk.TGIS_ShapeType shapeType, Tatuk.TGIS_Extent extent, List<Tatuk.TGIS_FieldInfo> fields,
            IEnumerable<string> indexedFields, bool skipDelete) {

            if (connectionBuilder == null) {
                throw new ArgumentNullException("connectionBuilder", "Parameter 'connectionBuilder' can not be null.");
            }

            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentException("layerName can not be empty!");
            }

            // HasFlag accepts any value containing one of these flags, so combined shape types
            // also pass.
            if (!(shapeType.HasFlag(Tatuk.TGIS_ShapeType.Arc) || shapeType.HasFlag(Tatuk.TGIS_ShapeType.Point) || shapeType.HasFlag(Tatuk.TGIS_ShapeType.Polygon))) {
                throw new ArgumentException("shapeType must be one of Arc, Point or Polygon.");
            }

            // The Extent wrapper decides emptiness; an empty extent is rejected before anything
            // touches the database.
            if (VELVATEC.Tatuk.Extent.Create(extent).IsEmptyExtent) {
                throw new ArgumentException("Extent is empty!");
            }

            if (fields == null) {
                throw new ArgumentNullException("fields", "Parameter 'fields' can not be null.");
            }

            // Else if this layer already exists, reject:
            if (LayerExists(connectionBuilder, layerName) == true) {
                throw new ArgumentException("A DB Layer with the passed layerName: " + layerName + " already exists.");
            }

            if (skipDelete == false) {
                DeleteDBLayer(connectionBuilder, layerName);
            }

            Tatuk.TGIS_LayerSqlAbstract tatukLayer = SqlMapLayer.InstanceTGISLayer(connectionBuilder, layerName);
            Trace.WriteLine("SqlMapLayer.CreateDBLayer(...) : Creating '" + layerName + "' on " + connectionBuilder.ToString(),
                            typeof(SqlMapLayer).Name);

            Trace.WriteLine("SqlMapLayer.CreateDBLayer(...) : TransactionScope : " +
            ((Transaction.Current == null) ? "NULL" : ("Exists. IsolationLevel: " + Transaction.Current.IsolationLevel.ToString() + " State: " + Transaction.Current.TransactionInformation.Status.ToString())), typeof(SqlMapLayer).Name);



            // The layer structure must be built with the extent and shape type before fields are
            // added, and the path argument is empty because storage is the database.
            tatukLayer.Build(string.Empty, extent, shapeType);

            // Add our fields one and by one and save :

            foreach (Tatuk.TGIS_FieldInfo fldInfo in fields) {
                Trace.WriteLine("SqlMapLayer.CreateDBLayer(...) : Adding field '" + fldInfo.Name + "' (" + fldInfo.FieldType.ToString() + ")", typeof(SqlMapLayer).Name);
                tatukLayer.AddField(fldInfo.Name, fldInfo.FieldType, fldInfo.Width, fldInfo.Decimal);
            }
            // Fields are only written to the database here; the index and ALTER steps below depend
            // on the tables this creates.
            tatukLayer.SaveAll();

            // Due to a bug in TatukGis, the above will result in the sql layer not allowing
            // nulls in any logical type fields it creates - override this below to make the columns allow nulls.
            foreach (Tatuk.TGIS_FieldInfo fldInfo in fields) {
                if (fldInfo.FieldType == Tatuk.TGIS_FieldType.Boolean && connectionBuilder is SqlDBConnectionInfo) {
                    string tableName = layerName + "_FEA";
                    string sql = "ALTER TABLE [{0}] ALTER COLUMN [{1}] bit NULL";
                    // Any ']' in the table or column name is doubled so the bracketed identifiers
                    // cannot end early. For example, a]b becomes [a]]b].
                    DALUtils.Inline.ExecuteNonQuery(connectionBuilder, string.Format(sql, tableName.Replace("]", "]]"), fldInfo.Name.Replace("]", "]]")));
                }
            }

            // The returned layer is not open, only a SqlMapLayer bound to the connection and name.
            // Indexes are created against it before it is returned.
            SqlMapLayer returnMapLayer = SqlMapLayer.Load(connectionBuilder, layerName);

            //Create the indexes:
            if (indexedFields != null) {
                foreach (string fieldName in indexedFields) {
                    SqlMapLayer.CreateIndexOnDBLayer(returnMapLayer, fieldName);
                }
            }

            return returnMapLayer;
        }

        public static void CreateIndexOnDBLayer(ISqlMapLayer mapLayer, IEnumerable<Tatuk.TGIS_FieldInfo> fields) {

            if (fields == null) {
                throw new ArgumentNullException("fields", "Parameter 'fields' can not be null.");
            }

            SqlMapLayer.CreateIndexOnDBLayer(mapLayer, fields.Select(fld => fld.Name));
        }

        public static void CreateIndexOnDBLayer(ISqlMapLayer mapLayer, IEnumerable<string> fieldNames) {

            if (mapLayer == null) {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }

            if (fieldNames == null) {
                throw new ArgumentNullException("fieldNames", "Parameter 'fieldNames' can not be null.");
            }

            // Null, empty check
            if (fieldNames.Count() <= 0) {
                return;
            }

            // Create Indexes on all the fields we're given, so :
            // - Combine the fieldNames into an Index name -> ['IX_' + [dbLayerName] + '_FEA_' + fldName0 + '_' + fldName1 + ... + '_' + fldNameN]
            // - On [schema].[layerName_FEA] CREATE INDEX indexName ON [fldName0], [fldName1], ... [fldNameN]
            // - E.g.: IX_Test_DbLayer_FEA_MAIN_ID

            string indexFieldNames = string.Join("_", fieldNames.ToArray());
            // Drop an existing index of the same name before creating it, otherwise an exception is thrown:
            string indexName = string.Format("IX_{0}_FEA_{1}", mapLayer.LayerName, indexFieldNames);

            // On SQL Server the schema is the connection's username. On SQLite it is empty, giving
            // a table of the form [].[layer_FEA].
            string schema = mapLayer.GetSchema();
            string[] bracketedFieldNames = fieldNames.Select(fld => "[" + fld.Replace("]", "]]") + "]").ToArray();
            string bracketedfldNames = string.Join(",", bracketedFieldNames);
            string tableName = string.IsNullOrEmpty(schema) ? string.Format("[{0}_FEA]", mapLayer.LayerName.Replace("]", "]]"))
                : string.Format("[{0}].[{1}_FEA]", schema.Replace("]", "]]"), mapLayer.LayerName.Replace("]", "]]"));

            // An index of the same name is dropped first so that recreating it does not throw.
            if (CommonDBUtils.IndexExists(mapLayer.ConnectionInfo, indexName) == true) {
                CommonDBUtils.DropIndex(mapLayer.ConnectionInfo, indexName, tableName);
            }

            // The statement uses T-SQL syntax (ON [PRIMARY] filegroup, bracket quoting).
            string sql = string.Format(
@"CREATE INDEX [{0}] ON {1}({2})" + (mapLayer.ConnectionInfo is SqlDBConnectionInfo ? " ON [PRIMARY]" : string.Empty),
            indexName.Replace("]", "]]"), tableName, bracketedfldNames);
            DALUtils.Inline.ExecuteNonQuery(mapLayer.ConnectionInfo, sql);
        }

        public static void CreateIndexOnDBLayer(ISqlMapLayer mapLayer, Tatuk.TGIS_FieldInfo field) {
            SqlMapLayer.CreateIndexOnDBLayer(mapLayer, new Tatuk.TGIS_FieldInfo[] { field });
        }

        public static void CreateIndexOnDBLayer(ISqlMapLayer mapLayer, string fieldName) {
            SqlMapLayer.CreateIndexOnDBLayer(mapLayer, new string[] { fieldName });
        }

        /// <summary>
        /// Deletes the DB layer.
        /// </summary>
        /// <param name="connectionBuilder"></param>
        /// <param name="layerName"></param>
        public static void DeleteDBLayer(IDBConnectionProvider connectionBuilder, string layerName) {
            if (connectionBuilder == null) {
                throw new ArgumentNullException("connectionInfo");
            }
            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentException("layerName can not be empty!");
            }

            // All drops and the metatable delete share one transaction, so a failure rolls back
            // every step. Each step checks that its table exists, so deleting a missing layer is a
            // no-op.
            using (DbConnection connection = connectionBuilder.CreateConnection(useTransactionScope: true)) {
                connection.Open();
                using (DbTransaction tx = connection.BeginTransaction()) {
                    using (DbCommand command = connection.CreateCommand()) {
                        command.Transaction = tx;
                        // Setup tablenames, whilst dropping maintaining the order that we used to
                        // create:

                        // 1) Drop tables:
                        string feaTableName = (layerName + "_FEA");
                        string geoTableName = (layerName + "_GEO");
                        if (CommonDBUtils.TableExists(command, feaTableName) == true) {
                            CommonDBUtils.DropTable(command, feaTableName);
                        }

                        if (CommonDBUtils.TableExists(command, geoTableName) == true) {
                            CommonDBUtils.DropTable(command, geoTableName);
                        }

                        if (CommonDBUtils.TableExists(command, SqlMapLayer.TATUK_LAYERS_TABLENAME) == true) {
                            // A clone keeps the same connection and transaction while taking its
                            // own text and parameters.
                            using (DbCommand metaDataCommand = (DbCommand)((ICloneable)command).Clone()) {
                                metaDataCommand.CommandType = CommandType.Text;
                                metaDataCommand.CommandText = $"DELETE FROM {SqlMapLayer.TATUK_LAYERS_TABLENAME} WHERE name = @layerName";
                                metaDataCommand.AddParameterWithValue("@layerName", layerName);
                                metaDataCommand.ExecuteNonQuery();
                            }
                        }
                    }

                    // Commit happens only after all three steps. An exception skips it and
                    // disposing the transaction rolls back.
                    tx.Commit();
                }
                connection.Close();
            }
        }

        #endregion

        #region Static Private Methods

        /// <summary>
        /// Instances a tatuk gis layer using SqlMapLayer as a reference
        /// </summary>
        /// <param name="sqlMapLayer"></param>
        /// <returns></returns>
        public static Tatuk.TGIS_LayerSqlAbstract InstanceTGISLayer(ISqlMapLayer sqlMapLayer) {
            if (sqlMapLayer == null) {
                throw new ArgumentNullException("sqlMapLayer", "Parameter 'sqlMapLayer' can not be null.");
            }

            return SqlMapLayer.InstanceTGISLayer(sqlMapLayer.ConnectionInfo, sqlMapLayer.LayerName);
        }

        /// <summary>
        /// Hot: Creates a TatukGIS Layer from a targer database using the passed layer name
        /// </summary>
        /// <param name="connectionBuilder">The connection utlised to retrieve the TATUK tables</param>
        /// <param name="layerName">The layer name of the desired tatuk map layer (these are delimited via a tatuk metatable)</param>
        /// <returns></returns>
        public static Tatuk.TGIS_LayerSqlAbstract InstanceTGISLayer(IDBConnectionProvider connectionBuilder, string layerName) {
            if (connectionBuilder == null) {
                throw new ArgumentNullException("connectionBuilder", "Parameter 'connectionBuilder' can not be null.");
            }
            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentNullException("layerName", "Parameter 'layerName' can not be null.");
            }

            Tatuk.TGIS_LayerSqlAbstract sqlLayer = null;

            // Only these two connection types are supported; any other provider throws.
            if (connectionBuilder is SqlDBConnectionInfo) {
                // Init TatukGIS Layer from a generic type
                sqlLayer = new Tatuk.TGIS_LayerSqlAdoNet();

                // Important, must set the SQL Server Addional parameters for the layer object.
                sqlLayer.SQLParameter["Storage"] = "Native";
                sqlLayer.SQLParameter["LAYER"] = layerName;
                sqlLayer.SQLParameter["DIALECT"] = "MSSQL";

                // The connection info is cloned so that enabling MARS does not change the caller's
                // object. TatukGIS gets the connection string with MARS turned on.
                SqlDBConnectionInfo additionalConnectionInfo = (connectionBuilder as SqlDBConnectionInfo).Clone() as SqlDBConnectionInfo;
                additionalConnectionInfo.MultipleActiveResultSets = true;
                sqlLayer.SQLParameter["ADONET"] = additionalConnectionInfo.ADONETDTCSafeConnectionString;
                sqlLayer.SQLParameter["Provider"] = "System.Data.SqlClient";

            } else if (connectionBuilder is SQLiteConnectionInfo) {

                sqlLayer = new Tatuk.TGIS_LayerSqlSqlite();
                sqlLayer.SQLParameter["Sqlite"] = connectionBuilder.Database;
                sqlLayer.SQLParameter["LAYER"] = layerName;
                sqlLayer.SQLParameter["DIALECT"] = "SQLITE";
                sqlLayer.SQLParameter["ENGINEOPTIONS"] = "16"; // R* Tree Index

                sqlLayer.SQLParameter["Storage"] = "Native";
                sqlLayer.SQLParameter["PRAGMA synchronous"] = "NORMAL";
                sqlLayer.SQLParameter["PRAGMA journal_mode"] = "WAL";
            } else {
                throw new ArgumentException("Sorry, at this time only " + typeof(SqlDBConnectionInfo).Name + " and " +
                                                typeof(SQLiteConnectionInfo).Name + " are supported connection-string-builders.");
            }
            return sqlLayer;
        }

        public static bool LayerExists(IDBConnectionProvider connectionBuilder, string layerName) {

            if (connectionBuilder == null) {
                throw new ArgumentNullException("connectionBuilder", "Parameter 'connectionBuilder' can not be null.");
            }

            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentNullException("layerName", "Parameter 'layerName' can not be null.");
            }

            bool layerExistsResult = false;

            // Without the metatable no layer can exist, so false is returned without querying.
            if (CommonDBUtils.TableExists(connectionBuilder, SqlMapLayer.TATUK_LAYERS_TABLENAME)) {

                string tableName = SqlMapLayer.TATUK_LAYERS_TABLENAME;
                // On SQL Server the metatable is read with NOLOCK, so the check does not block on
                // open writes and may see uncommitted rows.
                if (connectionBuilder is SqlDBConnectionInfo) {
                    tableName += " WITH (NOLOCK)";
                }

                string sql = "SELECT 1 WHERE EXISTS (SELECT * FROM " + tableName + " WHERE name = @layerName)";

                object value = DALUtils.Inline.GetScalar(connectionBuilder, sql, new[] { "@layerName", layerName });
                // A null scalar (no matching row) counts as 0.
                if (System.Convert.ToInt64((value == null) ? 0 : value) > 0) {
                    // A metatable row alone is not enough; a table matching the layer name must
                    // also exist, checked including the dbo schema.
                    if (CommonDBUtils.TableExists(connectionBuilder, layerName, includeDbo: true)) {
                        layerExistsResult = true;
                    }
                }
            }

            return layerExistsResult;
        }

        public static SqlMapLayer Load(IDBConnectionProvider connectionInfo, string layerName) {

            return new SqlMapLayer(connectionInfo, layerName);
        }

        #endregion

        #region Private Members

        private readonly IDBConnectionProvider _ConnectionInfo;
        private string _LayerName;
        private bool _CanOpen;
        private bool _CheckedCanOpen;

        #endregion

        protected SqlMapLayer(IDBConnectionProvider connectionInfo, string layerName) {
            if (connectionInfo == null) {
                throw new ArgumentNullException("connectionInfo", "Parameter 'connectionInfo' can not be null.");
            }
            if (string.IsNullOrEmpty(layerName)) {
                throw new ArgumentNullException("layerName", "Parameter 'layerName' can not be null.");
            }
            _ConnectionInfo = connectionInfo;
            _LayerName = layerName;
        }

        public string LayerName { get { return _LayerName; } }

        public IDBConnectionProvider ConnectionInfo { get { return _ConnectionInfo; } }

        /// <summary>
        /// Returns whether the sql backed MapLayer can be opened
        /// </summary>
        /// <returns></returns>
        public override bool CanOpen() {
            string outMessage = string.Empty;
            return this.CanOpen(out outMessage);
        }

        /// <summary>
        /// Attempts to check whether the backing database is available, returns true if CanOpen could be determined with the usual semantics, sets <see cref="failureMessage"/> accordingly when this is the case
        /// </summary>
        /// <param name="failureMessage">A message containing any exception that indicates a reason for reporting base case was tripped</param>
        /// <returns>whether this map layer can be sucessfully added to a tatuk map component or opened</returns>
        public bool CanOpen(out string failureMessage) {

            failureMessage = string.Empty;
            // Only a positive result is cached. A false result is checked again on the next call,
            // so a layer created later can still be opened.
            if (this._CheckedCanOpen && this._CanOpen) {
                return true;
            }

            // An already open layer counts as openable without touching the database.
            if (this.IsOpen) {
                this._CanOpen = true;
            } else if (SqlMapLayer.CanOpenLayer(this._ConnectionInfo, this._LayerName, out failureMessage)) {
                this._CanOpen = true;
            }
            this._CheckedCanOpen = true;
            return this._CanOpen;
        }

        public override object Clone() {
            // The copy shares the same connection info object; the base class copies the map layer
            // state.
            SqlMapLayer newSqlMapLayer = new SqlMapLayer(this._ConnectionInfo, this._LayerName);
            base.CreateDeepCopy(newSqlMapLayer);

            return newSqlMapLayer;
        }

        public string GetSchema() {

            // Only SQL Server connections have a schema; all others get an empty string.
            if (_ConnectionInfo is SqlDBConnectionInfo) {
                return (_ConnectionInfo as SqlDBConnectionInfo).Username;
            }

            return string.Empty;
        }

        // Hot:
        public override void OpenLayer() {
            // Opening an already open layer does nothing.
            if (this.IsOpen) {
                return;
            }

            if (this.CanOpen() == false) {
                throw new MapLayerException("SqlMapLayer.CanOpen() returns false : Can not execute OpenLayer()", this);
            }

            try {
                this.IsOpening = true;

                Tatuk.TGIS_LayerSqlAbstract layer = SqlMapLayer.InstanceTGISLayer(this);
                base.Name = this._LayerName;
                base.TGISLayer = layer;
                // The display name defaults to the layer name with every "TTK_" removed, but only
                // when none was set.
                if (string.IsNullOrEmpty(base.DisplayName)) base.DisplayName = _LayerName.Replace("TTK_", string.Empty);
                base.Type = LayerType.Vector;

                // Adding this map layer to a scratch map ties the TatukGIS layer to a map, which
                // fills in TableMaster before the metatable is queried below.
                using (ScratchMap scratch = new ScratchMap()) {
                    scratch.MapLayers.Add(this);

                    // The layer is read back from TGISLayer because adding it to the scratch map
                    // goes through that property.
                    layer = (Tatuk.TGIS_LayerSqlAbstract)this.TGISLayer;

                    // Query the metatable to find the layer's 'vectortype' so that we can reconstruct the layer appropriately
                    using (DbConnection connection = this._ConnectionInfo.CreateConnection(useTransactionScope: true)) {
                        connection.Open();
                        using (DbCommand command = connection.CreateCommand()) {
                            command.CommandType = CommandType.Text;
                            // TableMaster is read from the TatukGIS layer rather than using
                            // TATUK_LAYERS_TABLENAME. The layer name is passed as a parameter, not
                            // concatenated into the text.
                            command.CommandText = "SELECT shapeType FROM " + layer.TableMaster + " WHERE name = @layerName";
                            command.AddParameterWithValue("@layerName", this._LayerName);
                            object result = command.ExecuteScalar();
                            short? tatukShapeType = System.Convert.ToInt16(result);
                            if (tatukShapeType == null) {
                                throw new MapLayerException(string.Format("Unable to query shapeType for '{0}' from '{1}'",
                                                            this._LayerName, layer.TableMaster), this);
                            }
                            VectorType vectorType = VectorType.Unknown;
                            // The metatable stores the shape type as its ordinal value
                            switch (tatukShapeType.Value) {
                                case 2:
                                    vectorType = VectorType.Point;
                                    break;
                                case 4:
                                    vectorType = VectorType.Line;
                                    break;
                                case 5:
                                    vectorType = VectorType.Polygon;
                                    break;
                            }
                            base.VectorTypes = vectorType;
                        }
                    }

                    scratch.Close();
                }

                // We need to turn off the layer from the scratch map we hived it off to (to retrieve the shapeType)
                ((Tatuk.TGIS_BaseObjectDisposable)layer).Dispose();
                layer = null;

                // We need to get a new instance of the layer, may not be nescessary, but it's safe and also not available to public outside the lib
                layer = SqlMapLayer.InstanceTGISLayer(this);

                // Open the layer, with the right type, so we can use it.
                base.TGISLayer = layer;
                // Opening happens only after VectorTypes is set, so the open layer carries the
                // type read from the metatable.
                base.TGISLayer.Open();
            } catch (Exception ex) {
                // Any failure while building or opening is wrapped, so callers see only
                // MapLayerException. IsOpen stays false and OnOpened is not raised.
                throw new MapLayerException("Error opening SQL layer.", ex);
            } finally {
                this.IsOpening = false;
            }

            // Layer init'ed successfully
            this.IsOpen = true;

            base.OnOpened();
        }

        public override bool Equals(object obj) {
            return this.Equals(obj as SqlMapLayer);
        }

        public override bool Equals(MapLayer other) {
            return this.Equals(other as SqlMapLayer);
        }

        public bool Equals(SqlMapLayer mapLayer) {
            return this.Equals((ISqlMapLayer)mapLayer);
        }

        /// <summary>
        /// Two layers are equal when the connections are equal and the layer names match ignoring
        /// case; display state is not compared.
        /// </summary>
        public bool Equals(ISqlMapLayer other) {
            return (other != null)
                && (this._ConnectionInfo.Equals(other.ConnectionInfo)
                && this._LayerName.Equals(other.LayerName, StringComparison.OrdinalIgnoreCase));
        }

        bool IEquatable<SqlMapLayer>.Equals(SqlMapLayer other) {
            return this.Equals(other);
        }

        public override int GetHashCode() {
            // The hash mixes the base hash with the layer name hash ignoring case, as Equals does.
            return (base.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(_LayerName));
        }

        public override string ToString() {
            return string.Format("SqlMapLayer: {0} ({1} on {2})", DisplayName, this._LayerName, this._ConnectionInfo.ToString());
        }

        /// <summary>
        /// Casting to object avoids calling this operator again during the null check.
        /// </summary>
        public static bool operator ==(SqlMapLayer lhs, SqlMapLayer rhs) {
            if ((object)lhs == null) {
                return (object)rhs == null;
            } else {
                return lhs.Equals(rhs);
            }
        }

        public static bool operator !=(SqlMapLayer lhs, SqlMapLayer rhs) {
            return !(lhs == rhs);
        }
    }
}

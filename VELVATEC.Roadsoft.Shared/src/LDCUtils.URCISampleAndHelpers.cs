/*
 * Static helpers that move road-data collection exports between SQL Server temp tables, a TatukGIS
 * road layer and SQLite databases. MigrateGPSPoints selects new or adjusted point assets from a
 * #LDC_ temp table and passes them to Locate. Locate snaps each latitude/longitude to the nearest
 * framework road segment and writes the route, milepoint and reference point back into the rows.
 * MigrateGPSPoints then pushes the modified rows back through a data adapter. InsertDataToDatabase
 * appends a DataTable to a SQLite table through a command builder, patching the generated INSERT
 * so it carries an auto-increment column, and PopulateFWChangeTable uses it to copy FWChange rows.
 * Other helpers check export zip archives for data or GPS log entries, build column and default
 * lists for custom fields, and query road segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DALRINOR.Roadsoft.Shared.PCL;
using static DALRINOR.Common.DB.PCL.CommandExtensions;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Common;
using VELVATEC.Tatuk;
using VELVATEC.Common.DB;
using TatukGIS.NDK;
using System.Data.SQLite;
using DALRINOR.Common.WinForms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.Gui;

namespace VELVATEC.Roadsoft.Shared
{
    static public partial class LDCUtils
    {
        #region Events

        /// <summary>
        /// Shared by every caller in the process because it is static; Locate raises it once per
        /// table row with the percentage of rows handled so far.
        /// </summary>
        public static event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;

        #region Private

        /// <summary>
        /// Raises ProgressChanged with no user state and the event delegate itself as sender; the
        /// null check makes this a no-op when nobody has subscribed.
        /// </summary>
        private static void OnProgressChanged( int progressPercentage )
        {
            if ( ProgressChanged != null )
            {
                ProgressChanged( ProgressChanged, new System.ComponentModel.ProgressChangedEventArgs( progressPercentage, null ) );
            }
        }

        #endregion

        #endregion

        #region URCI Sample Data

        /// <summary>
        /// Adds tracking columns (FoundMatch, OldID, NewID, IsDuplicate) to #LDC_URCI_Sample and
        /// NewID/IsDuplicate to #LDC_TTK_URCI_FEA, then runs the LDC_URCISampleImport stored
        /// procedure. Both steps use the caller's transaction, so they work on the same temp
        /// tables.
        /// </summary>
        private static void ImportURCISampleData( SqlTransaction trans )
        {
            #region Prepare LDC_URCI_Sample

            string sql = @"ALTER TABLE #LDC_URCI_Sample ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
						ALTER TABLE #LDC_TTK_URCI_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0 ";
            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery( trans, sql );

            #endregion

            #region Migrate URCI Data

            VELVATEC.Common.DB.DALUtils.Procs.ExecuteNonQuery( trans, "LDC_URCISampleImport", 300 );

            #endregion
        }
        #endregion

        #region Extension Methods

        /// <summary>
        /// Returns the CSharp DB type for the given data type
        /// http://support.microsoft.com/default.aspx?scid=kb%3Ben-us%3B620150
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DbType DbTypeForDataType( Type type )
        {
            // Maps a CLR type to a DbType by parsing the type's simple name as a DbType member
            // name through the enum's TypeConverter, e.g. typeof(Int32) gives "Int32" and
            // DbType.Int32, typeof(string) gives "String" and DbType.String.
            SQLiteParameter sqLiteParam = new SQLiteParameter();
            System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter( sqLiteParam.DbType );
            // A string source type is converted without a guard. Any other type is tried inside
            // the try below. A name with no DbType member, such as Char, throws, the exception is
            // swallowed, and the parameter's default DbType is returned.
            if ( converter.CanConvertFrom( type ) )
            {
                sqLiteParam.DbType = (DbType)converter.ConvertFrom( type.Name );
            }
            else
            {
                try
                {
                    sqLiteParam.DbType = (DbType)converter.ConvertFrom( type.Name );
                }
                catch ( Exception ) { }
            }
            return sqLiteParam.DbType;
        }

        #endregion

        /// <summary>
        /// Builds, in one pass, a comma-prefixed list of custom column names and a matching list of
        /// literal defaults in the same order. DateTime gets '1/1/1900', VarChar an empty string,
        /// every other type 0. Columns A (DateTime), B (VarChar), C (Int) return ",A,B,C" and set
        /// defaultList to ",'1/1/1900','',0"; an empty sequence yields two empty strings.
        /// </summary>
        public static string GetFieldListWithDefault( IEnumerable<ICustomColumn> customColumns, out string defaultList )
        {
            string fields = "";
            defaultList = "";
            foreach ( ICustomColumn col in customColumns )
            {
                fields += ("," + col.Attribute.Name);
                switch ( col.Attribute.Type )
                {
                    case SqlDbType.DateTime:
                        defaultList += ",'1/1/1900'";
                        break;
                    case SqlDbType.VarChar:
                        defaultList += ",''";
                        break;
                    default:
                        defaultList += ",0";
                        break;
                }
            }
            return fields;
        }

        /// <summary>
        /// Reads the distinct road segment rows from #LDC_ROAD_Segment on the caller's transaction,
        /// ordered by framework segment and beginning milepoint. The generic and feature-set
        /// columns are included only when their temp tables exist.
        /// </summary>
        private static DataTable GetRoadSegments( SqlTransaction trans )
        {
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            sql.Append( "SELECT DISTINCT " );
            sql.Append( @"r.PRNo, r.FWSegID, r.Act51, r.NFC, 
				r.BMP, r.EMP, r.FromDesc, r.ToDesc, r.Width, r.Lanes, r.RightOfWay, r.Commercial,
				r.TrafVol, r.TrafVolDesign, r.AADT, r.AADT_Year,
				r.CityTwp, r.L1ShWidth, r.L1ShType, r.R1ShWidth, r.R1ShType,
				r.L2ShWidth, r.L2ShType, r.R2ShWidth, r.R2ShType, r.CurbGutterL,
				r.CurbGutterConfigL, r.CurbGutterYrL, r.CurbGutterRevealL, r.CurbGutterRtgL,
				r.CurbGutterYrBuiltL, r.CurbGutterR, r.CurbGutterConfigR, r.CurbGutterYrR,
				r.CurbGutterRevealR, r.CurbGutterRtgR, r.CurbGutterYrBuiltR, CONVERT(VARCHAR(MAX), r.Memo) as Memo,
				r.MaintainedBy, r.RestrictType, CONVERT(VARCHAR(MAX), r.RestrictMemo) as RestrictMemo,
				r.SurfSubtype, r.BaseCond, r.Crew, r.RatingDate, r.DrainCond, CONVERT(VARCHAR(MAX), r.RatingMemo) as RatingMemo,
				r.RideCond, r.Status, r.Rating, r.Treatment, r.IBRWidth, r.IBRDrainage, r.IBRStructure " );

            // Aliases concatenates each alias row's fields with no separator between them and
            // joins the alias rows with commas in FullName order via FOR XML PATH. STUFF then
            // drops the leading comma, so two aliases give "x,y" rather than ",x,y".
            sql.Append( @", STUFF ((
				                  SELECT  ',' + CAST(s.ID AS nVARCHAR(MAX)) + CAST(ISNULL(s.PDir,'') AS nVARCHAR(MAX)) +
					                  CAST(ISNULL(s.Name,'') AS nVARCHAR(MAX)) + CAST(ISNULL(s.Type,'') AS nVARCHAR(MAX)) + CAST(ISNULL(s.SDir,'') AS nVARCHAR(MAX)) + 
					                  CAST(s.FullName AS nVARCHAR(MAX)) + CAST(s.IsDefault AS nVARCHAR(MAX)) + CAST(s.IsUser AS nVARCHAR(MAX))
				                  FROM #LDC_ROAD_AliasSegment s
				                  WHERE s.SegmentID = r.SegmentID
				                  ORDER BY s.FullName
				                  FOR XML PATH('')
			                  ), 1, 1, ''
		                  ) AS Aliases" );
            if ( SharedUtils.TempTableExists( trans, "#LDC_ROAD_GenericRef" ) )
            {
                sql.Append( ", r.Generic1, r.Generic2, r.Generic3, r.Generic4 " );
            }
            // The FSIDs subquery refers to alias f, which exists only through the LEFT JOIN added
            // under the same temp-table check below. The two checks must stay in step or the query
            // fails.
            if ( SharedUtils.TempTableExists( trans, "#LDC_FS_Features" ) )
            {
                sql.Append( ", STUFF" );
                sql.Append( @"
		(
			(
				SELECT  ',' + CAST(x.rsFSID AS nVARCHAR(MAX))
				FROM #LDC_FS_Features x
					INNER JOIN zlk_Modules z ON x.ModuleID=z.ID
				WHERE x.FeatureID = f.FeatureID AND z.Name='Road'
				ORDER BY x.FSID
				FOR XML PATH('')
			), 1, 1, ''
		) AS FSIDs" );
            }
            sql.Append( " FROM #LDC_ROAD_Segment r" );
            if ( SharedUtils.TempTableExists( trans, "#LDC_FS_Features" ) )
            {
                // The LEFT JOIN keeps segments that have no road feature row. FSIDs depends only
                // on f.FeatureID, which equals the segment ID, so repeated join rows for one
                // segment are identical and collapse under DISTINCT.
                sql.Append( " LEFT JOIN #LDC_FS_Features f ON (f.FeatureID = r.SegmentID and f.ModuleID=" );
                sql.Append( (int)RoadsoftModuleType.Road );
                sql.Append( ")" );
            }
            sql.Append( " ORDER BY r.FWSegID, r.BMP" );
            return DALUtils.Inline.GetDataTable( trans, sql.ToString() );
        }

        #region Location Methods

        /// <summary>
        /// Snaps each row's Lat/Lon to the nearest framework segment in the road map layer and
        /// writes PRNo, MP, FWSegID, RefMiles and PtID back into the row, so the table must have
        /// all of these columns. Rows that are not snapped keep their values, so a DataAdapter sees
        /// only snapped rows as modified.
        /// </summary>
        public static void Locate( DataTable table, SqlDBConnectionInfo connectionInfo, bool isLine, FWVersionInfo versionInfo )
        {
            int counter = 0;
            int rows = table.Rows.Count;
            using ( VELVATEC.Tatuk.SqlMapLayer roadLayer = VELVATEC.Tatuk.SqlMapLayer.Load( connectionInfo, SharedUtils.GetTatukLayerNameForLayer( RoadsoftLayerType.FrameworkSegment ) ) )
            {
                TatukGIS.NDK.TGIS_LayerVector roadVecLayer = (TatukGIS.NDK.TGIS_LayerVector)roadLayer;
                // units stays default-constructed unless this cast to a projected system succeeds,
                // in which case that system's units are used.
                TGIS_CSProjectedCoordinateSystem cs = new TGIS_CSCoordinateSystem() as TGIS_CSProjectedCoordinateSystem;
                TGIS_CSUnits units = new TGIS_CSUnits();

                ProjectionHelper proj = new ProjectionHelper( versionInfo.Projection );
                if ( cs != null )
                {
                    units = cs.Units;
                }

                List<double> tolerance = new List<double>();

                // Builds 20 search distances (10, 20, … 200 meters) converted into the layer units
                // and passes them to FindShape in increasing order.
                for ( double i = 10; i <= 200; i += 10 )
                {
                    tolerance.Add( VELVATEC.Tatuk.Convert.Measurement( i, VELVATEC.Tatuk.TatukUtils.UnitsMeters, units ) );
                }

                foreach ( DataRow row in table.Rows )
                {
                    counter++;
                    double latTemp = 0;
                    double longTemp = 0;
                    // TryParse leaves 0 for a null, empty or unparsable value, and the check below
                    // skips a row if either coordinate is 0. Such rows still count toward
                    // progress.
                    Double.TryParse( row["Lat"].ToSafeString(), out latTemp );
                    Double.TryParse( row["Lon"].ToSafeString(), out longTemp );
                    if ( latTemp != 0 && longTemp != 0 )
                    {
                        // Converts longitude/latitude in place into the framework projection, x
                        // first, so p lies in the same space as the road shapes.
                        proj.Project( ref longTemp, ref latTemp );

                        TGIS_Point p = new TGIS_Point( longTemp, latTemp );

                        // A one-point polygon created on the road layer serves as the probe for
                        // FindShape; it is deleted after each row whether or not a segment was
                        // found.
                        TGIS_Shape mark = roadVecLayer.CreateShape( TGIS_ShapeType.Polygon );
                        mark.Lock( TGIS_Lock.Extent );
                        mark.AddPart();
                        mark.AddPoint( p );

                        TGIS_Shape snapped = FindShape( roadVecLayer, mark, p, "", tolerance );

                        if ( snapped != null )
                        {
                            TGIS_Point intersectionPoint = new TGIS_Point();

                            //For a brand new overlay, Tatuk cannot find an intersection point if there is not a prior transaction commit. Leave 0,0 in projected coordinated to signify no result is found.
                            snapped.Distance2Part( p, 0, 0, ref intersectionPoint );

                            DALRINOR.GPS.Coordinate snappedPoint = intersectionPoint.ToCoordinateLDC();

                            // The snapped shape's ID, PRNo, BMP and EMP fields, together with the
                            // intersection point, feed GenerateReferenceInformation, whose
                            // Milepoint becomes the row's MP.
                            int id = System.Convert.ToInt32( snapped.GetField( "ID" ) );
                            int prno = System.Convert.ToInt32( snapped.GetField( "PRNo" ) );
                            decimal bmp = System.Convert.ToDecimal( snapped.GetField( "BMP" ) );
                            decimal emp = System.Convert.ToDecimal( snapped.GetField( "EMP" ) );

                            //Just use id right now that thing maps everything together
                            int UID = id;

                            OM.ReferencedPoint result = GpsSnapHelper.GenerateReferenceInformation( snapped, snappedPoint, snapped.Uid, UID, id, prno, bmp, emp );

                            decimal refMilepoint = 0.0m;
                            string regionPointId = string.Empty;
                            decimal distance = 0.0m;

                            // Looks up the nearest reference point on the same PRNo at the
                            // computed milepoint; its milepoint and point ID fill RefMiles and
                            // PtID.
                            GetNearestIntersection( connectionInfo, prno, (double)result.Milepoint, out refMilepoint, out regionPointId, out distance );

                            row["PRNo"] = prno;
                            row["MP"] = result.Milepoint;
                            row["FWSegID"] = id;
                            row["RefMiles"] = refMilepoint;
                            row["PtID"] = regionPointId;
                        }

                        mark.Delete();
                    }

                    // Integer percentage of rows handled so far, e.g. row 3 of 8 reports 37. An
                    // empty table never enters the loop, so the divisor is never zero.
                    OnProgressChanged( counter * 100 / rows );
                }
            }
        }

        /// <summary>
        /// Copies X then Y into a GPS coordinate with no projection applied, so the coordinate
        /// stays in the layer's projected space.
        /// </summary>
        public static DALRINOR.GPS.Coordinate ToCoordinateLDC( this TGIS_Point point )
        {
            return ( new DALRINOR.GPS.Coordinate( point.X, point.Y ) );
        }

        #endregion

        /// <summary>
        /// Imports a data table to a SQLite database
        /// </summary>
        /// <param name="dataTable">The data table to import</param>
        /// <param name="tableName">The name of the table to import to</param>
        /// <param name="transaction">The current SQLite transaction</param>
        /// <remarks>Parrameters can only be inserted from column 0.  If this process breaks there is a good chance the column index is incorrect.</remarks>
        public static void InsertDataToDatabase( DataTable dataTable, string tableName, SQLiteTransaction transaction )
        {
            // Copies columns by position, since useColumnNames is false.
            InsertDataToDatabase( dataTable, tableName, transaction, false, false );
        }

        /// <summary>
        /// Lazily built, case-insensitive regex that splits a generated INSERT into five groups:
        /// text up to the column list's opening parenthesis, the column list, the ") VALUES ("
        /// part, the value list, and the closing parenthesis with whatever follows.
        /// </summary>
        private static Regex InsertCommandRegEx
        {
            get
            {
                if ( _InsertCommandRegEx == null )
                {
                    _InsertCommandRegEx = new Regex( "^(?<thestart>insert.*\\()(?<columns>.*)(?<themiddle>\\)\\W+values\\W+\\()(?<columnvalues>.*)(?<theend>\\).*$)", RegexOptions.IgnoreCase );
                }
                return _InsertCommandRegEx;
            }
        }
        /// <summary>
        /// Appends every row of dataTable to the SQLite table through a SQLiteDataAdapter and a
        /// command builder's INSERT, on the caller's transaction. This method never commits or
        /// rolls back that transaction.
        /// </summary>
        public static void InsertDataToDatabase( DataTable dataTable, string tableName, SQLiteTransaction transaction, bool append, bool useColumnNames = false )
        {
            if ( dataTable == null )
            {
                throw new ArgumentNullException( "dataTable", "Parameter 'dataTable' can not be null." );
            }
            if ( string.IsNullOrEmpty( tableName ) )
            {
                throw new ArgumentNullException( "tableName", "Parameter 'tableName' can not be null." );
            }
            if ( transaction == null )
            {
                throw new ArgumentNullException( "transaction", "Parameter 'transaction' can not be null." );
            }

            using ( SQLiteDataAdapter adapter = new SQLiteDataAdapter() )
            {
                adapter.SelectCommand = transaction.Connection.CreateCommand();
                adapter.SelectCommand.CommandType = System.Data.CommandType.Text;
                adapter.SelectCommand.Transaction = transaction;
                // Fill loads the existing rows as Unchanged, so Update later sends only the newly
                // added rows. FillSchema supplies the column types and keys that NewRow uses.
                adapter.SelectCommand.CommandText = "SELECT * FROM " + tableName;
                DataTable tableToInsert = new DataTable();

                //Fill the table with data...
                adapter.Fill( tableToInsert );
                adapter.FillSchema( tableToInsert, SchemaType.Mapped );

                //if we are appending data to the table, we need to let the database automatically
                //decide what the ID should be
                //at least for now, we will keep the original ID if we can restore the data.
                bool hasAutoIncrement = false;
                DataColumn autoIncrementColumn = null;
                // Only the first auto-increment column of the source table is considered, and a
                // column of the same name must exist in the target table.
                foreach ( DataColumn col in dataTable.Columns )
                {
                    if ( col.AutoIncrement )
                    {
                        hasAutoIncrement = true;
                        autoIncrementColumn = col;
                        break;
                    }
                }

                using ( SQLiteCommandBuilder builder = new SQLiteCommandBuilder( adapter ) )
                {
                    //for whatever reason, the command builder is having to search for all the sql commands
                    //we need to override the "insert" command so that it doesn't have to reload the schemea on the insert command
                    SQLiteCommand sqlCommand = builder.GetInsertCommand( true );

                    //if there is an auto-increment column we need to remove it from the main insert command
                    if ( hasAutoIncrement )
                    {
                        bool hasInserted = false;

                        //check to see that the command actually has the column
                        Match rx = InsertCommandRegEx.Match( sqlCommand.CommandText );
                        // A command the regex cannot split ends the call with a bare Exception
                        // before any row is inserted.
                        if ( !rx.Success )
                        {
                            throw new Exception();
                        }

                        //extract the sections of the command
                        string theStart = rx.Groups["thestart"].Value;
                        // The column counts as present only when "[name]," with its trailing comma
                        // is found; otherwise it is prepended. For example, INSERT INTO [T]
                        // ([Name]) VALUES (@Name) with auto column ID becomes INSERT INTO [T]
                        // ([ID], [Name]) VALUES (@ID, @Name).
                        string columns = rx.Groups["columns"].Value;
                        /* check to see if we are inserting the auto-increment column */
                        if ( !columns.Contains( "[" + autoIncrementColumn.ColumnName + "]," ) )
                        {
                            hasInserted = true;
                            columns = "[" + autoIncrementColumn.ColumnName + "], " + rx.Groups["columns"].Value;
                        }

                        string theMiddle = rx.Groups["themiddle"].Value;
                        string columnValues = rx.Groups["columnvalues"].Value;
                        // The value list is checked separately in the same way, keyed on "@name,".
                        if ( !columnValues.Contains( "@" + autoIncrementColumn.ColumnName + "," ) )
                        {
                            columnValues = "@" + autoIncrementColumn.ColumnName + ", " + rx.Groups["columnvalues"].Value;
                        }

                        string theEnd = rx.Groups["theend"].Value;

                        //reconstruct the command
                        sqlCommand.CommandText = theStart + columns + theMiddle + columnValues + theEnd;

                        //add the parameter if we have already modified the insert command
                        if ( hasInserted )
                        {
                            // The parameter is inserted at index 0 so its position matches the
                            // column prepended to both lists. It is added only when the column
                            // list was changed, and its SourceColumn binds it to the
                            // auto-increment column's values.
                            System.Data.DbType paramType = DbTypeForDataType( autoIncrementColumn.DataType );
                            SQLiteParameter newParam = new SQLiteParameter( "@" + autoIncrementColumn.ColumnName, paramType, autoIncrementColumn.MaxLength, autoIncrementColumn.ColumnName );
                            sqlCommand.Parameters.Insert( 0, newParam );
                        }
                    }

                    sqlCommand.Transaction = transaction;
                    adapter.InsertCommand = sqlCommand;

                    // Writes the final INSERT text to any attached trace listeners.
                    System.Diagnostics.Trace.WriteLine( sqlCommand.CommandText );

                    //DataAdapter docs state parameters can only be inserted from column 0
                    using ( ProgressHelper status = new ProgressHelper( "Inserting data into table '" + tableName + "'" ) )
                    {
                        try
                        {
                            status.SetMainStatus( "Importing data into table " + tableName + "...", 0 );
                            int percent = 0, counter = 0;
                            foreach ( DataRow row in dataTable.Rows )
                            {
                                DataRow insert = tableToInsert.NewRow();
                                // Copying by name requires each source column to exist in the
                                // target. Copying by position requires the target to have at least
                                // as many columns as the source, in the same order.
                                if ( useColumnNames )
                                {
                                    foreach ( DataColumn column in dataTable.Columns )
                                    {
                                        insert[column.ColumnName] = row[column.ColumnName];
                                    }
                                }
                                else
                                {
                                    for ( int x = 0; x < dataTable.Columns.Count; x++ )
                                    {
                                        insert[x] = row[x];
                                    }
                                }

                                tableToInsert.Rows.Add( insert );

                                counter++;
                                // Progress is updated only when the integer percentage changes, so
                                // 250 rows cause at most 100 updates. The loop runs only when
                                // Rows.Count is at least 1, so the divisor is never zero.
                                int percentComplete = ( counter * 100 ) / dataTable.Rows.Count;
                                if ( percentComplete != percent )
                                {
                                    percent = percentComplete;
                                    status.SetMainStatus( percent );
                                }
                            }

                            status.SetMainStatus( "Saving data to " + tableName + "...", 100 );
                            // Update issues the INSERT for each Added row. Any failure while
                            // copying or saving is rewrapped with the table name, which appears
                            // after a newline in the message.
                            adapter.Update( tableToInsert );
                        }
                        catch ( Exception ex )
                        {
                            throw new Exception( string.Format( "Error saving data to table:{1}{0}", tableName, Environment.NewLine ), ex );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the path as a zip archive and returns true at the first file entry whose extension
        /// is .sql or .ldc2rs, compared case-insensitively. A null or empty path, an unreadable or
        /// non-zip file, or an archive with no such entry returns false.
        /// </summary>
        public static bool LDCExportContainsData( string ldc2rsFile )
        {
            if ( ldc2rsFile.IsNullOrEmpty() )
            {
                return false;
            }
            bool result = false;
            //open the zip file
            try
            {
                using ( ICSharpCode.SharpZipLib.Zip.ZipFile file = new ICSharpCode.SharpZipLib.Zip.ZipFile( ldc2rsFile ) )
                {
                    foreach ( ICSharpCode.SharpZipLib.Zip.ZipEntry entry in file )
                    {
                        if ( entry.IsFile )
                        {
                            string extension = Path.GetExtension( entry.Name );
                            if ( extension.EqualsIgnoreCase( ".sql" ) || extension.EqualsIgnoreCase( ".ldc2rs" ) )
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    file.Close();
                }
            }
            catch
            {
                //bad file or not zip folder
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same archive scan as LDCExportContainsData, but matching .log or .gz entries; any read
        /// error yields false.
        /// </summary>
        public static bool LDCExportContainsGPSLogs( string ldc2rsFile )
        {
            if ( ldc2rsFile.IsNullOrEmpty() )
            {
                return false;
            }
            bool result = false;
            //open the zip file
            try
            {
                using ( ICSharpCode.SharpZipLib.Zip.ZipFile file = new ICSharpCode.SharpZipLib.Zip.ZipFile( ldc2rsFile ) )
                {
                    foreach ( ICSharpCode.SharpZipLib.Zip.ZipEntry entry in file )
                    {
                        if ( entry.IsFile )
                        {
                            string extension = Path.GetExtension( entry.Name );
                            if ( extension.EqualsIgnoreCase( ".log" ) || extension.EqualsIgnoreCase( ".gz" ) )
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    file.Close();
                }
            }
            catch
            {
                //bad file or not zip folder
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Picks the temp table and select for the layer type and snaps its new or adjusted rows to
        /// the road network through Locate. It then writes the located MP, RefMiles, PtID and
        /// FWSegID back to that temp table by ID, on the caller's transaction.
        /// </summary>
        private static void MigrateGPSPoints( SqlTransaction trans, bool isRALLANEX, RoadsoftLayerType type, SqlDBConnectionInfo connectionInfo, FWVersionInfo versionInfo )
        {
            string d2Type = string.Empty;
            string selectCommand = string.Empty;
            bool isLine = false;

            // Culvert and sign rows take Lon from their y column and Lat from their x column,
            // while the other types read named latitude/longitude columns. A missing coordinate
            // becomes 0, which Locate skips. Only the driveway branch sets isLine.
            if ( type == RoadsoftLayerType.Culvert )
            {
                d2Type = "CULVERT";
                selectCommand = @"SELECT s.ID, s.PRNo, COALESCE(s.usery, 0) AS Lon, COALESCE(s.userx, 0)  as Lat, s.MP, s.RefMiles, s.PtID, s.FWSegID 
                           FROM #LDC_CULVERT s
                           WHERE s.IsNew=1 OR s.IsAdjusted=1
                           ORDER BY s.PRNo, s.MP";
            }
            else if ( type == RoadsoftLayerType.Driveway )
            {
                isLine = true;
                d2Type = "DRIVEWAY";
                selectCommand = @"SELECT s.ID, s.PRNo, COALESCE(s.Lat, 0) AS Lat , COALESCE(s.Long, 0) as Lon, s.MP, s.RefMiles, s.PtID, s.FWSegID 
                           FROM #LDC_DRIVEWAY s
                           WHERE s.IsNew=1 OR s.IsAdjusted=1
                           ORDER BY s.PRNo, s.MP";
            }
            else if ( type == RoadsoftLayerType.PointPavementMarking )
            {
                d2Type = "PMARK_Point";
                selectCommand = @"SELECT s.ID, s.PRNo, COALESCE(s.Latitude, 0) as Lat, COALESCE(s.Longitude, 0) as Lon, s.MP, s.RefMiles, s.PtID, s.FWSegID 
                           FROM #LDC_PMARK_Point s
                           WHERE s.IsNew=1 OR s.IsAdjusted=1
                           ORDER BY s.PRNo, s.MP";
            }
            else if ( type == RoadsoftLayerType.Sign )
            {
                d2Type = "SIGN_Support";
                selectCommand = @"SELECT s.ID, s.PRNo, COALESCE(s.User_y, 0) as Lon, COALESCE(s.User_x, 0) AS Lat, s.MP, s.RefMiles, s.PtID, s.FWSegID 
                           FROM #LDC_SIGN_Support s
                           WHERE s.IsNew=1 OR s.IsAdjusted=1
                           ORDER BY s.PRNo, s.MP";
            }
            else
            {
                //DrainageStructure
                d2Type = "[Network.PointReference]";
                // Every type not matched above falls through to drainage structures. Point
                // references are joined to the drainage structure table, and their columns are
                // aliased to the names Locate and the update expect.
                selectCommand = @"SELECT s.AssetID as ID, s.CorridorID as PRNo, COALESCE(s.Latitude, 0) as Lat, COALESCE(s.Longitude, 0) as Lon, s.MeasurePoint as MP, s.RefMiles, s.PointID as PtID, s.LinkID as FWSegID 
                           FROM [#LDC_Network.PointReference] s
                           INNER JOIN [#LDC_Stormwater01.DrainageStructure] Drain ON s.ID = Drain.ID
                           WHERE (s.IsNew=1 OR (Drain.IsNew = 1 OR Drain.IsAdjusted = 1)) AND s.LayerTypeID = 38
                           ORDER BY s.CorridorID, s.MeasurePoint";
            }

            // Builds the UPDATE from the temp table name, e.g. CULVERT gives UPDATE #LDC_CULVERT.
            // The drainage case is replaced below because its table name is bracketed and its
            // columns and key have other names.
            string updateCommand = "UPDATE #LDC_" + d2Type + " SET MP=@MP, RefMiles=@refMiles, PtID=@ptID, FWSegID=@FWSegID WHERE ID=@ID";

            if ( d2Type == "[Network.PointReference]" )
            {
                updateCommand = "UPDATE [#LDC_Network.PointReference]  SET MeasurePoint=@MP, RefMiles=@refMiles, PointID=@ptID, LinkID=@FWSegID WHERE AssetID=@ID";
            }

            string message = "Migrating GPS located records in: " + d2Type;

            try
            {
                using ( SqlDataAdapter adaptor = new SqlDataAdapter() )
                {
                    using ( DataTable data = DALUtils.Inline.GetDataTable( trans, selectCommand ) )
                    {
                        // An empty selection returns before the road layer is loaded.
                        if ( data.Rows.Count == 0 )
                        {
                            return;
                        }
                        Locate( data, connectionInfo, isLine, versionInfo );

                        // The update runs on the caller's transaction and connection, where the #
                        // temp tables live.
                        adaptor.UpdateCommand = (SqlCommand)trans.CreateCommand();
                        adaptor.UpdateCommand.CommandText = updateCommand;

                        adaptor.UpdateCommand.Parameters.Add( "@MP", SqlDbType.Decimal ).SourceColumn = "MP";
                        adaptor.UpdateCommand.Parameters.Add( "@PRNo", DbType.Int32 ).SourceColumn = "PRNo";
                        adaptor.UpdateCommand.Parameters.Add( "@refMiles", SqlDbType.Decimal ).SourceColumn = "RefMiles";
                        adaptor.UpdateCommand.Parameters.Add( "@ptID", DbType.Int32 ).SourceColumn = "PtID";
                        adaptor.UpdateCommand.Parameters.Add( "@ID", DbType.Int32 ).SourceColumn = "ID";
                        adaptor.UpdateCommand.Parameters.Add( "@FWSegID", DbType.Int32 ).SourceColumn = "FWSegID";

                        // Update sends only the rows Locate modified, filling each parameter from
                        // the row column named by its SourceColumn.
                        adaptor.Update( data );
                    }
                }
            }
            catch ( Exception ex )
            {
                // Any failure here is shown in a message box and not rethrown, so the caller's
                // transaction continues with whatever rows were already updated.
                MessageBox.Show( "An exception was thrown " + message + "." + ex );
            }
        }

        /// <summary>
        /// Concatenates the row's Lanes, SurfSubtype, Crew, RatingDate, RatingMemo, Rating and IBR
        /// columns as text in a fixed order. Each of these columns must exist in the row or the
        /// indexer throws.
        /// </summary>
        private static string PopulateFields( DataRow row, bool isRALLANEX, bool containsGenerics, bool containsFiles )
        {
            System.Text.StringBuilder fields = new System.Text.StringBuilder();
            if ( isRALLANEX )
            {
                // Joins the values with no separator, so different rows can produce the same
                // string. The result is empty unless isRALLANEX is set.
                fields.Append( row["Lanes"].ToString() );
                fields.Append( row["SurfSubtype"].ToString() );
                fields.Append( row["Crew"].ToString() );
                fields.Append( row["RatingDate"].ToString() );
                fields.Append( row["RatingMemo"].ToString() );
                fields.Append( row["Rating"].ToString() );
                fields.Append( row["IBRWidth"].ToString() );
                fields.Append( row["IBRDrainage"].ToString() );
                fields.Append( row["IBRStructure"].ToString() );
            }
            return fields.ToString();
        }

        /// <summary>
        /// Copies every dbo.FWChange row from the SQL Server database into the SQLite FWChange
        /// table inside one SQLite transaction. It commits on success, and on failure rolls back
        /// and rethrows the error wrapped in RSSharedException.
        /// </summary>
        public static void PopulateFWChangeTable( SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo )
        {
            using ( ProgressHelper status = new ProgressHelper( "Populating Framework Change Data for LDC..." ) )
            {
                // IsDeleted, IsUpdated and IsNew are supplied as a constant 0 for each row.
                // Because the copy is positional, the order of this select list must match the
                // SQLite table's leading columns.
                string selectSql = @"SELECT ID, ContactInfoID, CreatedDate, FrameworkVersion, ImageName, [Image], IsSubmitted, PersonalNotes, 
									  SubmissionDate, SubmissionDescription, Title, 0 as IsDeleted, 0 as IsUpdated, 0 as IsNew, PRNo, RoadName
							   FROM dbo.FWChange ";
                using ( DataTable data = DALUtils.Inline.GetDataTable( rsConnectionInfo, selectSql ) )
                {
                    //open the connection
                    using ( SQLiteConnection conn = new SQLiteConnection( liteConnectionInfo.ADONETConnectionString ) )
                    {
                        conn.Open();

                        using ( SQLiteTransaction liteTrans = conn.BeginTransaction() )
                        {
                            try
                            {
                                // The three-argument overload copies by column position and does
                                // not commit; the commit and rollback happen here.
                                InsertDataToDatabase( data, "FWChange", liteTrans );
                            }
                            catch ( Exception ex )
                            {
                                liteTrans.Rollback();
                                throw new RSSharedException( "Failed exporting data.", ex );
                            }
                            //if everything worked, commit
                            liteTrans.Commit();
                        }

                        conn.Close();
                    }
                }
            }
        }

    }

}

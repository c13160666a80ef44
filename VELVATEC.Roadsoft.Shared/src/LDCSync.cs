using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Builds the dated mobile field-collection SQLite database from the central SQL Server
    /// database. Errors are reported through CommonUtils.DisplayException and turned into a false
    /// return, so nothing is thrown to the caller.
    /// </summary>
    public static class LDCSync
    {

        /// <summary>
        /// Returns true only when every step has completed. A false return can leave a partly built
        /// database behind, because nothing here removes it.
        /// </summary>
        public static bool CreateDatabaseFromRoadsoft(SqlDBConnectionInfo rsConnectionInfo, 
            DBStatisticsViewModel dbInfo)
        {
            try
            {
                SQLiteConnectionInfo liteConnectionInfo = null;

                // The jurisdiction ({5}) comes first, then the year and the zero-padded month,
                // day, hour and minute. For example, "North County" at 2019-03-07 09:05 gives
                // "RStoLDC_NorthCounty_2019_03_07_09_05" once spaces are removed. Two builds for
                // the same jurisdiction in the same minute produce the same name.
                var ldcDBFileName = string.Format("RStoLDC_{5}_{0}_{1}_{2}_{3}_{4}",
                            DateTime.Now.Year.ToString(),
                            DateTime.Now.Month.ToString("0#"),
                            DateTime.Now.Day.ToString("0#"),
                            DateTime.Now.Hour.ToString("0#"),
                            DateTime.Now.Minute.ToString("0#"),
                            dbInfo.FrameworkInfo.JurisdictionName);
                // Only spaces are stripped. Any other character in the jurisdiction name is kept
                // in the file name.
                ldcDBFileName = ldcDBFileName.Replace(" ", string.Empty);
                
                // The out connection is used only after a true return. On false, nothing further
                // is created.
                if (!LDCUtils.CreateLDCDatabase(ldcDBFileName, rsConnectionInfo, dbInfo.FrameworkInfo, true,
                    LDCUtils.MobileCollectionMode.LDC, true, 0, string.Empty, false, false, out liteConnectionInfo))
                {
                    return false;
                };

                // Holds only the modules whose tables were actually filled. PopulateLayerDefaults
                // is driven by this list, so add a module only after its populate step succeeds.
                List<RoadsoftModuleType> listModulesPopulated = new List<RoadsoftModuleType>();
                var storagePath = SharedUtils.RSToLDCFolder;
                var storagePathWithFilename = storagePath + "\\" + ldcDBFileName;

                //Create Common Tables
                LDCUtils.CreateCommonTables(liteConnectionInfo);

                //Populate FWChange Table
                LDCUtils.PopulateFWChangeTable(liteConnectionInfo, rsConnectionInfo);

                
                // Each module follows the same order: create tables, create views (only Sign,
                // Culvert and Sidewalk have views), populate, then record the module. Sign alone
                // builds indexes, after its data is loaded. A failed populate returns at once,
                // which skips later modules and every common step below.
                if (dbInfo.IsSignDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.Sign);
                    
                    //Create Views for this module
                    LDCUtils.CreateModuleDBViews(liteConnectionInfo, RoadsoftModuleType.Sign);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.Sign, liteConnectionInfo, rsConnectionInfo))
                    {
                        // Common views, the document asset store, the specs table and layer
                        // defaults are never created on this path.
                        return false;
                    } 
                    
                    //Create indexes for this module
                    LDCUtils.CreateModuleDBIndexes(liteConnectionInfo, RoadsoftModuleType.Sign);
                    listModulesPopulated.Add(RoadsoftModuleType.Sign);
                }

                if (dbInfo.IsCulvertDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.Culvert);

                    //Create Views for this module
                    LDCUtils.CreateModuleDBViews(liteConnectionInfo, RoadsoftModuleType.Culvert);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.Culvert, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.Culvert);
                }

                if (dbInfo.IsGuardrailDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.Guardrail);
                    
                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.Guardrail, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.Guardrail);
                }

                if (dbInfo.IsDrivewayDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.Driveway);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.Driveway, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.Driveway);
                }

                if (dbInfo.IsPointPavementMarkDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.PointPavementMarking);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.PointPavementMarking, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.PointPavementMarking);
                }

                if (dbInfo.IsLinearPavementMarkDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.LinearPavementMarking);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.LinearPavementMarking, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.LinearPavementMarking);
                }

                if (dbInfo.IsSidewalkDataPresent)
                {
                    //Create Tables for this module
                    LDCUtils.CreateModuleDBTables(liteConnectionInfo, RoadsoftModuleType.Sidewalk);

                    //Create Views for this module
                    LDCUtils.CreateModuleDBViews(liteConnectionInfo, RoadsoftModuleType.Sidewalk);

                    //Populate Tables for this module
                    if (!PopulateTablesForLDC(RoadsoftModuleType.Sidewalk, liteConnectionInfo, rsConnectionInfo))
                    {
                        return false;
                    }

                    listModulesPopulated.Add(RoadsoftModuleType.Sidewalk);
                }

                
                //Create Common Views
                LDCUtils.CreateCommonViews(liteConnectionInfo);

                //Populate Common Tables
                LDCUtils.PopulateDocAssetStoreTable(liteConnectionInfo, rsConnectionInfo, storagePathWithFilename);

                // The central connection info is cast to SqlServerConnectionInfo here and in
                // PopulateTablesForLDC. Any other type throws InvalidCastException, which the
                // catch below reports before returning false.
                LDCUtils.PopulateRoadsoftSpecsTable(liteConnectionInfo, rsConnectionInfo, false,
                    ((SqlServerConnectionInfo)rsConnectionInfo).Server, ((SqlServerConnectionInfo)rsConnectionInfo).Database,
                    ((SqlServerConnectionInfo)rsConnectionInfo).Password, ((SqlServerConnectionInfo)rsConnectionInfo).Username,
                    ((SqlServerConnectionInfo)rsConnectionInfo).Password);

                // Runs last so that it sees the full list of populated modules. Modules with no
                // data get no layer defaults.
                LDCUtils.PopulateLayerDefaults(liteConnectionInfo, rsConnectionInfo, listModulesPopulated);

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads one module's tables and shapes from the central database over a fresh SQL Server
        /// connection. Returns false when the module's populate call fails or throws. A module
        /// without a branch here throws NotImplementedException, which is caught and reported as
        /// false.
        /// </summary>
        private static bool PopulateTablesForLDC(RoadsoftModuleType module, SQLiteConnectionInfo liteConnectionInfo,
            SqlDBConnectionInfo rsConnectionInfo)
        {

            try
            {
                var moduleName = module.ToSafeString();
                // The progress helper and the connection are disposed on every exit, including the
                // early false returns, which skip the explicit Close below.
                using (var progress = new DALRINOR.Common.PCL.Gui.ProgressHelper(@"Populating " + moduleName + " Data for LDC..."))
                {
                    using (var con = new SqlConnection(((SqlServerConnectionInfo)rsConnectionInfo).ADONETConnectionString))
                    {
                        con.Open();

                        if (module == RoadsoftModuleType.Culvert)
                        {
                            if (!LDCUtils.PopulateCulvertTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false, false))
                            {
                                return false;
                            }
                        }
                        else if (module == RoadsoftModuleType.Driveway)
                        {
                            if (!LDCUtils.PopulateDrivewayTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false))                                
                            {
                                return false;
                            }
                        }
                        else if (module == RoadsoftModuleType.Guardrail)
                        {
                            if (!LDCUtils.PopulateGrailTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false, false))
                            {
                                return false;
                            }
                        }
#if( TC || FULL || LRS )
                        else if (module == RoadsoftModuleType.Sign)
                        {
                            if (!LDCUtils.PopulateSignTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false, false))
                            {
                                return false;
                            }
                        }
#endif
                        else if (module == RoadsoftModuleType.PointPavementMarking)
                        {
                            if (!LDCUtils.PopulatePointPavementMarkTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false, false))
                            {
                                return false;
                            }
                        }
#if( TC || FULL || LRS )
                        else if (module == RoadsoftModuleType.LinearPavementMarking)
                        {
                            if (!LDCUtils.PopulateLinearPavementMarkTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false))
                            {
                                return false;
                            }
                        }
                        else if (module == RoadsoftModuleType.Sidewalk)
                        {
                            if (!LDCUtils.PopulateSidewalkTablesAndShapes(liteConnectionInfo, rsConnectionInfo, con, false, false))
                            {
                                return false;
                            }
                        }
#endif
                        else
                        {
                            throw new NotImplementedException(moduleName + " not yet implemented");
                        }
                        con.Close();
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

    }

}

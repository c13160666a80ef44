using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class LDCUtils
    {
        /// <summary>File extension of an LDC database.</summary>
        public const string LDCDatabaseExtension = ".ldcdb";

        /// <summary>The database format the scripts create; the LDC opens databases of exactly this version.</summary>
        public const string LDCDatabaseVersion = "2026.3";

        private static readonly string[] FrameworkTableNames = { "zlkExportTables", "DBVersion" };

        /// <summary>
        /// Creates an empty LDC database <paramref name="fileName"/>.ldcdb in <paramref name="folder"/> (the RS-to-LDC
        /// folder when empty) with the framework tables and its DBVersion row (jurisdiction and map version from
        /// <paramref name="frameworkInfo"/>, the Roadsoft database version from <paramref name="rsConnectionInfo"/> when
        /// given). False, without touching it, when the file exists and <paramref name="overwrite"/> is not set.
        /// </summary>
        public static bool CreateLDCDatabase(string fileName, SqlDBConnectionInfo rsConnectionInfo, FWVersionInfo frameworkInfo, bool includeNetwork,
            MobileCollectionMode collectionMode, bool entireRegion, int county, string folder, bool forCloud, bool overwrite,
            out SQLiteConnectionInfo liteConnectionInfo)
        {
            liteConnectionInfo = null;
            string directory = string.IsNullOrEmpty(folder) ? SharedUtils.RSToLDCFolder : folder;
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, fileName + LDCDatabaseExtension);
            if (File.Exists(path))
            {
                if (!overwrite)
                    return false;
                File.Delete(path);
            }
            SQLiteConnection.CreateFile(path);
            liteConnectionInfo = new SQLiteConnectionInfo(path);

            var frameworkNames = new HashSet<string>(Enum.GetNames(typeof(LDCTableDefinitions.FWTables)).Concat(FrameworkTableNames), StringComparer.OrdinalIgnoreCase);
            var frameworkTables = LDCTableDefinitions.ModuleTableList
                .Where(t => t.Module == RoadsoftModuleType.Unspecified && frameworkNames.Contains(t.TableName))
                .OrderBy(t => t.TableName == "zlkExportTables" ? 0 : 1)
                .ToList();
            foreach (var table in frameworkTables)
                CreateDBTable(liteConnectionInfo, table.CreateScript, table.TableName);

            string rsVersion = rsConnectionInfo == null
                ? string.Empty
                : Convert.ToString(VELVATEC.Common.DB.DALUtils.Inline.GetScalar(rsConnectionInfo, "SELECT DBVersion FROM dbo.DBVersion")) ?? string.Empty;
            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(liteConnectionInfo,
                "INSERT INTO DBVersion (Version, IsRALLANEX, MapVersion, JurisdictionCode, JurisdictionType, DataState, RSVersion, DataCollectionType) " +
                "VALUES (@Version, @IsRALLANEX, @MapVersion, @JurisdictionCode, @JurisdictionType, 0, @RSVersion, @DataCollectionType)",
                "@Version", LDCDatabaseVersion,
                "@IsRALLANEX", collectionMode.IsRALLANEX(),
                "@MapVersion", frameworkInfo?.MapVersion ?? string.Empty,
                "@JurisdictionCode", frameworkInfo?.JurisdictionCode ?? 0,
                "@JurisdictionType", frameworkInfo == null ? 0 : (int)frameworkInfo.JurisdictionType,
                "@RSVersion", rsVersion,
                "@DataCollectionType", (int)collectionMode);

            if (includeNetwork && rsConnectionInfo != null)
                PopulateFWData(liteConnectionInfo, rsConnectionInfo, entireRegion, county, forCloud);
            return true;
        }
    }
}

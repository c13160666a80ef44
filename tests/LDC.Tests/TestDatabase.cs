using System;
using System.IO;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared;

namespace LDC.Tests
{
    /// <summary>A fresh LDC database made the way LDCSync makes one, opened as the program opens it.</summary>
    static class TestDatabase
    {
        public static SQLiteConnectionInfo Create(params RoadsoftModuleType[] modules)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ldc-tests", Guid.NewGuid().ToString("N"));
            LDCUtils.CreateLDCDatabase("test", null, null, false, LDCUtils.MobileCollectionMode.LDC, false, 0, folder, false, true,
                out SQLiteConnectionInfo connection);
            LDCUtils.CreateCommonTables(connection);
            foreach (var module in modules)
            {
                LDCUtils.CreateModuleDBTables(connection, module);
                LDCUtils.CreateModuleDBViews(connection, module);
                LDCUtils.CreateModuleDBIndexes(connection, module);
            }
            LDCUtils.CreateCommonViews(connection);
            SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(connection);
            return connection;
        }

        /// <summary>
        /// The sample database the README's start uses, made by its maker into a new folder, and opened as the program
        /// opens a database once its licence is read (the sample has none, so the program itself refuses it).
        /// </summary>
        public static SQLiteConnectionInfo Sample()
        {
            string path = Path.Combine(Path.GetTempPath(), "ldc-tests", Guid.NewGuid().ToString("N"), "sample.ldcdb");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            int exit = AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MakeSampleDb.exe"), new[] { path });
            if (exit != 0)
                throw new InvalidOperationException("MakeSampleDb failed: " + exit);
            var connection = new SQLiteConnectionInfo(path);
            SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(connection);
            DALRINOR.Entity.Storage.EntityStorageManager.Initialize(new DALRINOR.Entity.Storage.CustomFieldDBContext(connection, connection.LanguageService));
            return connection;
        }

        /// <summary>The framework version row an export from the office copies, here without its licence.</summary>
        public static void AddUnlicensedFrameworkVersion(SQLiteConnectionInfo connection)
        {
            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(connection,
                "CREATE TABLE FW_VersionInfo (JurisdictionType tinyint, JurisdictionCode int, JurisdictionName varchar(50), MapVersion varchar(20), " +
                "MapMigrationVersion varchar(20), DistributionVersion varchar(20), CustomCounties varchar(50), Projection varchar(200), StateCode smallint, " +
                "License varchar(200), IsMetric bit)");
            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(connection,
                "INSERT INTO FW_VersionInfo VALUES (1, 42, 'Sample County', '2026.1', '2026.1', '3.0', '', '', 26, NULL, 0)");
        }
    }
}

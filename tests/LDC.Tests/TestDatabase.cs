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
    }
}

using System;
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared.Forms;
using SidewalkDAL = DALRINOR.Roadsoft.Sidewalk.OM.PCL.DAL;

namespace DALRINOR.LDC.Sidewalk
{
    /// <summary>
    /// The sidewalk module on the open database: its data layer, data manager and settings.
    /// </summary>
    public class SidewalkApp
    {
        public SidewalkApp(LDCManager ldcManager, SidewalkPluginManager pluginManager, SidewalkSqliteDAL om)
        {
            LDCManager = ldcManager;
            PluginManager = pluginManager;
            OM = om;
            // App.OM, SidewalkDAL.OMDAL and App.Application are static, so a second SidewalkApp
            // replaces what the first one set.
            App.OM = om;
            // Each SidewalkApp gets its own new Guid for its OMDAL.
            OMDAL = new OMDAL(ldcManager.ConnectionInfo, Guid.NewGuid());
            SidewalkDAL.OMDAL = OMDAL;
            App.Application = this;

            // The sidewalk table is used as it is; the module's other tables are brought up to the model.
            new DBContextManager(om, om.LanguageService);
            DBContextManager.InitializeEntityDBInitializer(EntityDBInitializer.For(typeof(WorkOrder), om.LanguageService), om.ConnectionProvider, om, nameof(SidewalkDBContext));
            om.InitializeLDCCrudMechanics();
            LDCCrudMechanicHelper.InitializeLDCCrudMechanics(new IDBSet[] { om.WorkOrderDBSet, om.Sidewalk });

            // The shared dictionary is kept when present, so other modules' lookup managers stay;
            // only the sidewalk entry is set.
            var lookupManagers = EnhancedLookupTableEditForm.LookupManagerDictionary ?? new Dictionary<string, ILookupManager>();
            lookupManagers[RoadsoftModuleType.Sidewalk.Name] = Lookups.Instance;
            EnhancedLookupTableEditForm.LookupManagerDictionary = lookupManagers;

            Settings = new VELVATEC.Roadsoft.LDC.Core.EntityMirrorSettings();
            DataManager = new DataManager(ldcManager);
        }

        public LDCManager LDCManager { get; }
        public SidewalkPluginManager PluginManager { get; }
        public SidewalkSqliteDAL OM { get; }
        public SidewalkDAL.SidewalkOMDAL OMDAL { get; }
        public DataManager DataManager { get; }
        public VELVATEC.Roadsoft.LDC.Core.EntityMirrorSettings Settings { get; }
    }
}

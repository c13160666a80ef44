using System;
using System.Reflection;
using System.Runtime.Serialization;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;

namespace LDC.Tests
{
    /// <summary>
    /// The program's start (StartupContext) behind its licence check: the entity-mirror set-up, then LDCManager opening the
    /// database with OpenDatabase's own steps, except that DBStatisticsViewModel loads its figures without reading the
    /// licence; then the plugin manager and the main window as ShowMainForm makes them.
    /// </summary>
    static class TestProgram
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static object Call(object target, string name, params object[] args) =>
            (target as Type ?? target.GetType()).GetMethod(name, Any).Invoke(target is Type ? null : target, args);

        /// <summary>Opens the database; the entity-mirror providers given are made as LoadPlugins makes those it finds.</summary>
        public static LDCManager Open(SQLiteConnectionInfo db, params Type[] entityMirrorProviders) =>
            Open(db, plugins => Array.ForEach(entityMirrorProviders, type => _Providers.Add((IDisposable)Activator.CreateInstance(type))));

        static readonly System.Collections.Generic.List<IDisposable> _Providers = new System.Collections.Generic.List<IDisposable>();

        public static LDCManager Open(SQLiteConnectionInfo db, Action<PluginManager> loadPlugins)
        {
            var manager = new LDCManager();
            Call(FormatterServices.GetUninitializedObject(typeof(StartupContext)), "InitializeEntityMirror");
            manager.Initialize();
            typeof(LDCManager).GetField("_ConnectionInfo", Any).SetValue(manager, db);
            SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(db);
            DALShared.OMDAL = new VELVATEC.Roadsoft.LDC.Core.DAL.SharedOMDataAccessLayer(db);
            Call(manager, "ReadDBVersion", db);
            Call(manager, "LoadMapLayers", db);
            Call(manager, "BuildGPSHelper");
            var info = (DBStatisticsViewModel)FormatterServices.GetUninitializedObject(typeof(DBStatisticsViewModel));
            foreach (var field in typeof(DBStatisticsViewModel).GetFields(Any))
                if (field.FieldType == typeof(DBStatisticsModel))
                    field.SetValue(info, new DBStatisticsModel());
            typeof(DBStatisticsViewModel).GetField("_ConnectionInfo", Any).SetValue(info, db);
            typeof(DBStatisticsViewModel).GetProperty("DBPath").SetValue(info, db.Database);
            typeof(DBStatisticsViewModel).GetField("_FrameworkInfo", Any).SetValue(info, new FWVersionInfo());
            Call(info, "Load");
            typeof(LDCManager).GetField("_DBInfo", Any).SetValue(manager, info);
            // StartupContext's ConnectionInfoSet handler
            (PluginInstanceManager.InstanceManager as IDisposable)?.Dispose();
            _Providers.ForEach(provider => provider.Dispose());
            _Providers.Clear();
            var pluginManager = new PluginManager(manager);
            PluginInstanceManager.InstanceManager = pluginManager;
            EntityStorageManager.Initialize(new CustomFieldDBContext(db, db.LanguageService));
            loadPlugins(pluginManager);
            Call(manager, "OnPropertyChanged", nameof(LDCManager.ConnectionInfo));
            Call(manager, "OnPropertyChanged", nameof(LDCManager.DBInfo));
            return manager;
        }

        /// <summary>The main window; the given module plugins are registered as LoadPlugins registers those it finds.</summary>
        public static MainForm MainWindow(LDCManager manager, params IPluginManager[] plugins)
        {
            var pluginManager = (PluginManager)PluginInstanceManager.InstanceManager;
            foreach (var plugin in plugins)
                pluginManager.InstancePluginManager(plugin.ImplementsModule(), plugin);
            var form = new MainForm(manager, pluginManager, null);
            PluginInstanceManager.InstanceFormManager = form;
            return form;
        }
    }
}

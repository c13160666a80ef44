/*
 * Finds plugin assemblies in a folder under the entry assembly's directory and turns them into
 * live plugin objects. Candidate DLLs are first inspected in a temporary AppDomain whose base
 * directory is that folder, and the domain is unloaded afterwards. LoadPlugins sorts the concrete
 * types it finds into plugin managers, keyed by the module each one reports, and entity mirror
 * module providers, keyed by assembly. It then adds the built-in map annotation manager and
 * records what was loaded. Callers ask for a module's main dock content, and Dispose disposes
 * every manager and provider under a lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.ExceptionMessageBox;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Security.Permissions;
using System.Reflection;
using System.Threading;
using System.Collections.ObjectModel;

using System.Security;
using System.Security.Policy;

using WeifenLuo.WinFormsUI.Docking;

using DALRINOR.Common;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.Core;

using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Common.DB;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Holds the plugin instances created by LoadPlugins and owns them, so Dispose releases them.
    /// </summary>
    internal class PluginManager: IDisposable, IPluginInstanceManager
    {
        #region Fields
        private LDCManager _LDCManager;

        /// <summary>
        /// Module type to its managers. The key comes from each manager's ImplementsModule, not
        /// from the assembly. InstancePluginMainForm only ever uses the first entry of a list.
        /// </summary>
        private Dictionary<RoadsoftModuleType, List<IPluginManager>> _PluginManagers;

        /// <summary>
        /// Providers grouped by the assembly that declared them. Unlike _PluginManagers,
        /// LoadPlugins does not recreate this dictionary, it only adds to it.
        /// </summary>
        private Dictionary<AssemblyName, List<IEntityMirrorModuleProvider>> _EMModuleProviders;

        /// <summary>
        /// Stays null until LoadPlugins finishes. It then holds one entry per assembly that
        /// contributed at least one plugin manager type.
        /// </summary>
        private ReadOnlyCollection<PluginModuleManagerInfo> _LoadedPluginAssemblies;

        [field: NonSerialized]
        public event EventHandler Disposed;

        [field: NonSerialized]
        public event EventHandler Disposing;

        [NonSerialized]
        private bool _Disposed;

        [NonSerialized]
        private bool _IsDisposing;

        /// <summary>
        /// The object to synchronise the disposal methods
        /// </summary>
        [NonSerialized]
        protected object _DisposeLock;

        /// <summary>
        /// Makes sure the Disposing event is raised at most once, even if Dispose(true) runs again.
        /// </summary>
        [NonSerialized]
        private bool _OnDisposingRaised;
        #endregion

        /// <summary>
        /// Collects version information for every plugin assembly and its dependencies. An assembly
        /// reported by more than one plugin appears only once in the result.
        /// </summary>
        internal static List<VersionInfo> GetPluginAssemblyInfo()
        {

            var retValue = new List<VersionInfo>();

            // Create a separate AppDomain to inspect the plugins
            string pluginPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) +
                Path.DirectorySeparatorChar + VELVATEC.Roadsoft.LDC.Properties.Settings.Default.PluginsPath;
            // The third argument makes the plugins folder the new domain's base directory, which
            // is what GetPluginAssemblyNames(AppDomain) scans.
            AppDomain pluginAppDomain = AppDomain.CreateDomain("LDCPlugins_AppDomain",
                AppDomain.CurrentDomain.Evidence, pluginPath,
                string.Empty, false);

            // The finally block unloads the temporary domain even when loading or version reading
            // throws.
            try
            {
                foreach (var AssemblyName in GetPluginAssemblyNames(pluginAppDomain))
                {
                    var pluginAssembly = pluginAppDomain.Load(AssemblyName);

                    var assemblyVersion = SimpleVersionProvider.GetAllAssemblyInfo(pluginAssembly);

                    retValue.AddRange(assemblyVersion);
                }
            }
            finally
            {
                // Unload finally
                AppDomain.Unload(pluginAppDomain);
            }

            // Deduplicates by full assembly name and keeps the first item of each group. For
            // example, if two plugins both report the same shared library, it is listed once.
            return retValue.GroupBy((item) => item.AssemblyFullName).Select((groupedItem) => groupedItem.First()).ToList();
        }

        /// <summary>
        /// Lists the DLLs in the domain's base directory that can be read as managed assemblies and
        /// loaded into that domain.
        /// </summary>
        private static List<AssemblyName> GetPluginAssemblyNames(AppDomain pluginAppDomain)
        {
            var assembliesNames = new List<AssemblyName>();

            // Every DLL in the folder is treated as a candidate. A file that
            // AssemblyName.GetAssemblyName cannot read as a managed assembly is skipped.
            foreach (string file in Directory.GetFiles(pluginAppDomain.BaseDirectory, "*.dll"))
            {
                AssemblyName name;
                try
                {
                    name = AssemblyName.GetAssemblyName(file);
                }
                catch (BadImageFormatException)
                {
                    // A native DLL or other non-managed file is not a plugin candidate, so it is
                    // skipped rather than failing the scan.
                    continue;
                }

                // Only GetAssemblyName is guarded, so an exception thrown by Load here reaches the
                // caller and stops the scan.
                if (pluginAppDomain.Load(name) != null)
                {
                    assembliesNames.Add(name);
                }
            }

            return assembliesNames;
        }

        /// <summary>
        /// Same scan as the overload above, but it creates and unloads its own temporary domain, so
        /// callers only get names back.
        /// </summary>
        private static List<AssemblyName> GetPluginAssemblyNames()
        {
            List<AssemblyName> retValue = null;

            // Create a separate AppDomain to inspect the plugins
            string pluginPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) +
                Path.DirectorySeparatorChar + VELVATEC.Roadsoft.LDC.Properties.Settings.Default.PluginsPath;
            AppDomain pluginAppDomain = AppDomain.CreateDomain("LDCPlugins_AppDomain",
                AppDomain.CurrentDomain.Evidence, pluginPath,
                string.Empty, false);

            try
            {
                retValue = GetPluginAssemblyNames(pluginAppDomain);
            }
            finally
            {
                // Unload finally
                AppDomain.Unload(pluginAppDomain);
            }

            return retValue;
        }

        

        /// <summary>
        /// Requires a manager; both dictionaries start empty until LoadPlugins is called.
        /// </summary>
        public PluginManager(LDCManager ldcManager)
        {
            if (ldcManager == null)
            {
                throw new ArgumentNullException("ldcManager", "Parameter 'ldcManager' can not be null.");
            }
           
            LDCManager = ldcManager;
            _PluginManagers = new Dictionary<RoadsoftModuleType, List<IPluginManager>>();
            _EMModuleProviders = new Dictionary<AssemblyName, List<IEntityMirrorModuleProvider>>();
        }


        [Browsable(false)]
        public bool IsDisposed
        {
            get { return _Disposed; }
        }

        [Browsable(false)]
        public bool IsDisposing
        {
            [DebuggerStepThrough]
            get { return _IsDisposing; }
            [DebuggerStepThrough]
            protected set { _IsDisposing = value; }
        }

        internal LDCManager LDCManager
        {
            [DebuggerStepThrough]
            get { return _LDCManager; }
            set
            {
                // Assigns only when the reference changes.
                if (_LDCManager != value)
                {
                    _LDCManager = value;
                }
            }
        }

        /// <summary>
        /// Returns a dictionary of assembly names as key and a list of types that implement the <see cref="IPluginManager"/> as the value.
        /// </summary>
        /// <returns></returns>
        private Dictionary<AssemblyName, List<Type>> GetPluginManagerAssemblyNames(out Dictionary<AssemblyName,List<Type>> emModuleProviders)
        {
            var retValue = new Dictionary<AssemblyName, List<Type>>();

            // The out dictionary is assigned before any work that can throw.
            emModuleProviders = new Dictionary<AssemblyName, List<Type>>();

            Type emMPType = typeof(IEntityMirrorModuleProvider);
            Type pmType = typeof(IPluginManager);

            // Create a separate AppDomain to inspect the plugins
            string pluginPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) +
                Path.DirectorySeparatorChar + VELVATEC.Roadsoft.LDC.Properties.Settings.Default.PluginsPath;
            AppDomain pluginAppDomain = AppDomain.CreateDomain("LDCPlugins_AppDomain",
                AppDomain.CurrentDomain.Evidence, pluginPath,
                string.Empty, false);

            try
            {
                foreach (var AssemblyName in GetPluginAssemblyNames(pluginAppDomain))
                {
                    var pluginAssembly = pluginAppDomain.Load(AssemblyName);

                    Type[] types = null;

                    try
                    {
                        // GetTypes throws ReflectionTypeLoadException when some types cannot be
                        // loaded, usually because a dependency is missing.
                        types = pluginAssembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        StringBuilder exMsgBuilder = new StringBuilder();
                        exMsgBuilder.AppendLine("Failed to get plugin assembly types.");


                        foreach (Exception exception in ex.LoaderExceptions)
                        {
                            exMsgBuilder.AppendLine(exception.Message);

                            // For a missing file, the loader's Fusion Log (when one was captured)
                            // is added to the message to help locate the missing dependency.
                            if (exception is FileNotFoundException)
                            {
                                FileNotFoundException exFileNotFound = exception as FileNotFoundException;
                                if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                                {
                                    exMsgBuilder.AppendLine("Fusion Log:");
                                    exMsgBuilder.AppendLine(exFileNotFound.FusionLog);
                                }
                            }
                            exMsgBuilder.AppendLine();
                        }

                        // The error is shown to the user first and then rethrown, so plugin
                        // discovery stops. The finally block still unloads the domain.
                        CommonUtils.DisplayException(new PluginException(exMsgBuilder.ToString()));

                        throw ex;
                    }

                    foreach (Type type in types)
                    {
                        // The else-if means a type implementing both interfaces is registered only
                        // as a plugin manager, never as a provider.
                        if (pmType.IsAssignableFrom(type))
                        {
                            // Interfaces, abstract classes and value types are skipped because
                            // Activator.CreateInstance is later used to build reference-type
                            // instances from them.
                            if (type.IsInterface || type.IsAbstract || type.IsValueType)
                                continue;

                            if (!retValue.ContainsKey(AssemblyName))
                            {
                                retValue.Add(AssemblyName, new List<Type>());
                            }

                            retValue[AssemblyName].Add(type);
                        }
                        else if (emMPType.IsAssignableFrom(type))
                        {
                            if (type.IsInterface || type.IsAbstract || type.IsValueType)
                                continue;

                            if (!emModuleProviders.ContainsKey(AssemblyName))
                            {
                                emModuleProviders.Add(AssemblyName, new List<Type>());
                            }

                            emModuleProviders[AssemblyName].Add(type);
                        }

                    }
                }

            }
            finally
            {
                // Unload finally
                AppDomain.Unload(pluginAppDomain);
            }

            return retValue;
        }

        /// <summary>
        /// Creates an instance of the <see cref="IPluginManager"/> from the specified 
        /// <paramref name="type"/> and adds it to the <see cref="_PluginManagers"/>.
        /// </summary>
        /// <param name="type">The type of the plugin manager to create.</param>
        private void InstancePluginManager(Type type)
        {
            // Needs a public parameterless constructor. The new instance itself decides which
            // module list it joins. Several managers may share one module here.
            IPluginManager pluginManager = (IPluginManager)Activator.CreateInstance(type);
            RoadsoftModuleType module = pluginManager.ImplementsModule();

            List<IPluginManager> managersList;
            if (!_PluginManagers.TryGetValue(module, out managersList))
            {
                managersList = new List<IPluginManager>();
                _PluginManagers.Add(module, managersList);
            }

            _PluginManagers[module].Add(pluginManager);
        }

        /// <summary>
        /// Registers an externally created manager and replaces whatever the module already had.
        /// Afterwards that manager is the only entry for moduleType.
        /// </summary>
        public void InstancePluginManager(RoadsoftModuleType moduleType, IPluginManager pluginManager)
        {
            List<IPluginManager> managersList;
            if (!_PluginManagers.TryGetValue(moduleType, out managersList))
            {
                managersList = new List<IPluginManager>();
                _PluginManagers.Add(moduleType, managersList);
            }

            // Earlier managers for the module are removed from the list, so InstancePluginMainForm
            // will pick this one.
            if (_PluginManagers[moduleType].Any())
            {
                Trace.WriteLine("Removed additional plugin manager.");
                _PluginManagers[moduleType].Clear();
            }

            _PluginManagers[moduleType].Add(pluginManager);
        }

        /// <summary>
        /// Creates the main dock content of the plugin loaded for the specified module
        /// </summary>
        /// <param name="module">Desired module</param>
        internal PluginDockContent InstancePluginMainForm(RoadsoftModuleType module)
        {
            if (!IsPluginLoaded(module))
            {
                throw new LDCException("No plugins loaded for '" + module.ToString() + "' module.");
            }

            // With more than one manager per module only the first is used. The break draws
            // attention to this while debugging and does nothing otherwise.
            if (_PluginManagers[module].Count > 1 && Debugger.IsAttached)
            {
                Debugger.Break();
            }

            // The plugin receives the LDC manager so its dock content can work with the host.
            var plugin = _PluginManagers[module][0].InstanceMainDockContent(_LDCManager);

            return plugin;

        }

        internal bool IsPluginLoaded(RoadsoftModuleType module)
        {
            // ContainsKey is checked first because a module can be absent, and Count covers a
            // present but emptied list.
            return _PluginManagers.ContainsKey(module) && _PluginManagers[module].Count > 0;
        }

        /// <summary>
        /// Loads the plugin managers and entity mirror module providers found in the plugin assemblies.
        /// </summary>
        public void LoadPlugins()
        {
            // Reloading starts from a fresh manager dictionary; earlier managers are dropped from
            // it without being disposed here.
            _PluginManagers = new Dictionary<RoadsoftModuleType, List<IPluginManager>>();

            Dictionary<AssemblyName, List<Type>> emModuleProviderTypes;
            // Discovery happens in the temporary domain; by this point that domain has already
            // been unloaded.
            var pluginManagerAssemblies = GetPluginManagerAssemblyNames(out emModuleProviderTypes);

            var pluginMInfoList = new List<PluginModuleManagerInfo>();

            foreach (var kvp in pluginManagerAssemblies)
            {
                // Debugging info
                Trace.WriteLine(string.Format(
                    "Looking for plugins in: {0}\t{1}{0}\t{2}", Environment.NewLine, kvp.Key.FullName, kvp.Key.CodeBase), 
                    typeof(PluginManager).Name);

                var mInfo = new PluginModuleManagerInfo(kvp.Key, kvp.Value);

                pluginMInfoList.Add(mInfo);

                // Loads the assembly by name into the current domain before instances of its types
                // are created below.
                AppDomain.CurrentDomain.Load(kvp.Key);

                foreach (var t in kvp.Value)
                {
                    Trace.WriteLine("\t\t\t*" + t.FullName, typeof(PluginManager).Name);
                    InstancePluginManager(t);
                }
            }

            #region Instance Map Annotation Module Manager

            // Registered after the file-based plugins through the replacing overload. Any
            // MapAnnotation manager found on disk is therefore replaced by this built-in one.
            var maPlugin = new MapAnnotationPluginManager();
            InstancePluginManager(RoadsoftModuleType.MapAnnotation, maPlugin);

            #endregion

            #region Instance Mirror Entity module provider
            // Providers are created through their public parameterless constructors, in the order
            // the discovery returned them.
            foreach (var kvp in emModuleProviderTypes)
            {
                foreach (var mpType in kvp.Value)
                {
                    var mpManager = (IEntityMirrorModuleProvider)Activator.CreateInstance(mpType);

                    List<IEntityMirrorModuleProvider> providers;
                    if (!_EMModuleProviders.TryGetValue(kvp.Key, out providers))
                    {
                        providers = new List<IEntityMirrorModuleProvider>();
                        _EMModuleProviders.Add(kvp.Key, providers);
                    }

                    providers.Add(mpManager);
                }
            }

            #endregion

            // Published last, so the collection is only set once every manager and provider above
            // has been created without an exception.
            _LoadedPluginAssemblies = new ReadOnlyCollection<PluginModuleManagerInfo>(pluginMInfoList);
        }

        #region IDisposable Members
        protected virtual void OnDisposed()
        {
            EventHandler handler = this.Disposed;
            if (handler != null)
                handler(this, EventArgs.Empty);

        }

        protected virtual void OnDisposing()
        {
            // Later calls return straight away, so subscribers see Disposing only once.
            if (_OnDisposingRaised)
            {
                return;
            }

            EventHandler handler = this.Disposing;
            if (handler != null)
                handler(this, EventArgs.Empty);

            _OnDisposingRaised = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Disposal is already done here, so it tells the garbage collector not to run a
            // finalizer for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The explicit interface member forwards to the public Dispose, so both routes run the
        /// same code.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }

        /// <summary>
        /// Releases all investing child instances owning resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed cleanup is done, so Dispose(false) changes nothing.
            if (disposing)
            {
                // This check runs before the lock is taken; later calls after a completed disposal
                // return without doing anything.
                if (_Disposed == true)
                    return;

                // The lock object is created lazily. CompareExchange sets it only while it is
                // still null, so concurrent callers end up locking the same object.
                Interlocked.CompareExchange(ref _DisposeLock, new object(), null);

                lock (_DisposeLock)
                {
                    this._IsDisposing = true;
                    OnDisposing();

                    try
                    {
                        // Managers are disposed before providers. A PluginException raised below
                        // lands in the outer catch, which also skips every provider disposal.
                        foreach (RoadsoftModuleType module in _PluginManagers.Keys)
                        {
                            foreach (IPluginManager plugin in _PluginManagers[module])
                            {
                                // This foreach loop breaks at the first failed disposal
                                try
                                {
                                    // Dispose IPluginManager
                                    plugin.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    throw new PluginException("Failed trying to dispose of the '" + plugin.GetType().Name +
                                    "' plugin manager.", ex);
                                }
                            }
                        }

                        // A provider that throws is not wrapped, but the same outer catch stops
                        // the remaining providers.
                        foreach (var p in _EMModuleProviders)
                        {
                            foreach(var provider in p.Value)
                            {
                                provider.Dispose();
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Disposal errors are written to the trace and not rethrown, so the object
                        // is still marked disposed and Disposed is still raised.
                        Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to dispose of loaded plugins: " + ex.ToHumanReadableString(),
                            typeof(PluginManager).Name);
                    }

                    // Assert Disposed
                    _Disposed = true;
                    // Reset before Disposed is raised so handlers see IsDisposed true and
                    // IsDisposing false.
                    this._IsDisposing = false;

                    // Raise Disposed Event
                    OnDisposed();
                }
            }
        }
        #endregion
    }
}

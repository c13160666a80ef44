using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRINOR.Common;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// RS VersionInfoProvider - implementation of IVersionInfoProvider interface for LDC
    /// </summary>
    internal sealed class VersionInfoProvider : IVersionInfoProvider
    {
        /// <summary>
        /// RS VersionInfoProvider constructor
        /// </summary>
        public VersionInfoProvider()
        {
            // GetEntryAssembly returns the process's startup assembly, not this library's. It can
            // be null when the entry point is unmanaged.
            _BaseAssembly = Assembly.GetEntryAssembly();
        }

        #region Public/Internal Properties

        /// <summary>
        /// Get the Assembly
        /// </summary>
        public Assembly Assembly
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _BaseAssembly; }
        }

        #endregion

        #region Public/Internal Methods

        /// <summary>
        /// Get all version information for this application
        /// </summary>
        /// <returns>IEnumerable of VersionInfo</returns>
        public IEnumerable<VersionInfo> GetVersionInfos()
        {
            List<VersionInfo> versionInfos = DALRINOR.Common.SimpleVersionProvider.GetAllAssemblyInfo(_BaseAssembly);
            // Plugin assemblies are added after the base ones, so if the same full name appears
            // twice, the base entry is the one kept.
            versionInfos.AddRange(PluginManager.GetPluginAssemblyInfo());
            // Grouping by AssemblyFullName keeps the first entry per full name, so two versions of
            // one assembly both survive. Results are sorted by AssemblyName, and a new list is
            // returned so callers cannot change versionInfos.
            return new List<VersionInfo>(from uniqueItem in
                                            (from item in versionInfos
                                             group item by item.AssemblyFullName into groupedItem
                                             select groupedItem.First())
                                         orderby uniqueItem.AssemblyName select uniqueItem);
        }
        #endregion

        #region Private Fields

        // The Assembly
        private Assembly _BaseAssembly;

        #endregion

    }
}

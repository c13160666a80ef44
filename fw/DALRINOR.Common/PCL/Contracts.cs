using System;
using System.Collections.Generic;
using System.Reflection;

namespace DALRINOR.Common.PCL
{
    /// <summary>Settings store of a window or module that also keeps free-form values by key.</summary>
    public interface ICTTSettings
    {
        /// <summary>The value stored under <paramref name="key"/>, or <paramref name="def"/> when there is none.</summary>
        T GetCustomSetting<T>(string key, T def);

        void SetCustomSetting<T>(string key, T value);
    }

    /// <summary>Lists the assemblies (with versions) that make up an application, for about boxes and error reports.</summary>
    public interface IVersionInfoProvider
    {
        /// <summary>The application's main assembly.</summary>
        Assembly Assembly { get; }

        IEnumerable<VersionInfo> GetVersionInfos();
    }

    [Serializable]
    public sealed class VersionInfo
    {
        public VersionInfo(AssemblyName name)
        {
            AssemblyName = name.Name;
            AssemblyFullName = name.FullName;
            Version = name.Version?.ToString() ?? string.Empty;
        }

        public string AssemblyName { get; }

        public string AssemblyFullName { get; }

        public string Version { get; }

        public override string ToString() => AssemblyName + " " + Version;
    }

    /// <summary>Which program of the suite is running.</summary>
    public enum RoadsoftSuiteApplicationType
    {
        /// <summary>The office program working on the central database.</summary>
        Desktop,
        /// <summary>A desktop program working on a local copy of the data.</summary>
        DesktopClient
    }
}

/*
 * Disposable, property-notifying plugin contract that names its module and builds its main dock
 * content from an LDCManager.
 */
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public interface IPluginManager : INotifyPropertyChanged, IDisposable
    {
        RoadsoftModuleType ImplementsModule();

        PluginDockContent InstanceMainDockContent(LDCManager ldcManager);
    }
}

/*
 * Contract for a module's data source: its module type, photo store manager, integer current data
 * with a selection check, a change event, and a feature update call.
 */
using System;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public interface IModuleDataManager
    {
        event EventHandler CurrentDataChanged;

        RoadsoftModuleType ModuleType { get; }

        LDCPhotoStoreManager FileManager { get; }

        bool HasSelection();
        int CurrentData { get; }

        void UpdateFeature();
    }
}

using DALRINOR.Common.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Settings that belong to one module.
    /// </summary>
    public interface IModuleSettingsPortable
    {
        RoadsoftModuleType Module { get; }
    }

    /// <summary>
    /// The settings a module keeps between sessions: the docking layout and the fields shown in
    /// its property grid.
    /// </summary>
    public interface IRoadsoftModuleSettings : IModuleSettingsPortable, ICTTSettings
    {
        string DockPanelStateXML { get; set; }
        string ModulePropertyGridAssetFieldViewSettings { get; set; }

        /// <summary>
        /// Which program of the suite the settings belong to.
        /// </summary>
        RoadsoftSuiteApplicationType ApplicationType { get; }
    }
}

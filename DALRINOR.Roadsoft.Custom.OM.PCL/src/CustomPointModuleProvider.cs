using System;
using System.ComponentModel;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Custom.OM.PCL.Properties;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    /// <summary>
    /// Brings the custom point module into the program, as CustomLineModuleProvider does the custom lines.
    /// </summary>
    public class CustomPointModuleProvider : EntityMirrorModuleProvider
    {
        /// <summary>
        /// InitCustomPoint runs as the base constructor's argument, so App.Application exists
        /// before the base constructor starts.
        /// </summary>
        public CustomPointModuleProvider() : base(InitCustomPoint(), Resources.ResourceManager)
        {
            PropertyChanged += CustomPointModuleProvider_PropertyChanged;
            Disposed += CustomPointModuleProvider_Disposed;
        }

        private static CustomPointDBContext InitCustomPoint()
        {
            // An App.Application already set by the host is kept; one is made only when none
            // exists, before App.CustomPoint is read.
            if (App.Application == null)
                App.Application = new UtilityAppStandard(EntityMirrorArchitecture.DefaultLanguageService);
            return App.CustomPoint.DBContext;
        }

        private void CustomPointModuleProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The provider's power-user flag is passed to App.Application, whose
            // PowerUserStatusChanged event the entities follow.
            if (e.PropertyName == nameof(IsPowerUser))
                App.Application.IsPowerUser = IsPowerUser;
        }

        private void CustomPointModuleProvider_Disposed(object sender, EventArgs e)
        {
            PropertyChanged -= CustomPointModuleProvider_PropertyChanged;
            // Disposing clears App.Application, so the next provider creates a new one.
            App.Application = null;
        }
    }
}

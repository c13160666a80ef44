/*
 * Module provider that wires the custom line database context into the entity mirror base and
 * keeps the app-wide power user flag in step with its own. InitCustomLine runs as a base
 * constructor argument, so App.Application exists before the context is read. Disposal detaches
 * the handler and clears App.Application.
 */
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.ComponentModel;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Custom.OM.PCL.Properties;
using DALRINOR.Roadsoft.Stormwater.OM.PCL;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    public class CustomLineModuleProvider : EntityMirrorModuleProvider
    {
        public CustomLineModuleProvider()
            : base(InitCustomLine(), Resources.ResourceManager)
        {
            //Add to an event tracker so we can alert em when we dispose
            PropertyChanged += CustomLineModuleProvider_PropertyChanged;
            Disposed += EntityMirrorCustomLineProvider_Disposed;
        }

        void CustomLineModuleProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsPowerUser is forwarded to App.Application; all other property changes are
            // ignored.
            if (e.PropertyName == "IsPowerUser")
                App.Application.IsPowerUser = IsPowerUser;
        }

        private static CustomLineDBContext InitCustomLine()
        {
            if (App.Application == null)
            {
                App.Application = new UtilityAppStandard(EntityMirrorArchitecture.DefaultLanguageService);
            }

            return App.CustomLine.DBContext;
        }

        private void EntityMirrorCustomLineProvider_Disposed(object sender, EventArgs e)
        {
            PropertyChanged -= CustomLineModuleProvider_PropertyChanged;
            // With the global cleared, the next provider's InitCustomLine builds a new
            // UtilityAppStandard instead of reusing this one.
            App.Application = null;
        }
    }
}

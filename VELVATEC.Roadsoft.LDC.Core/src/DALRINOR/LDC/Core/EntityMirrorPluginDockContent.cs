/*
 * Abstract plugin dock content that passes the LDC manager to its base class.
 */
using System.Drawing;
using VELVATEC.Roadsoft.LDC.Core;

namespace DALRINOR.LDC.Core {
    public abstract class EntityMirrorPluginDockContent : PluginDockContent {
        protected EntityMirrorPluginDockContent(VELVATEC.Roadsoft.LDC.Core.LDCManager ldcManager)
            : base(ldcManager) { 
        }

        /// <summary>
        /// Read-only, and each concrete subclass chooses the image it returns.
        /// </summary>
        public abstract Bitmap ModuleBitmap {
            get; }


        
    }
}

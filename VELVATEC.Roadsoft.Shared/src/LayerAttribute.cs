using System;

namespace VELVATEC.Roadsoft.Shared
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class LayerAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly RoadsoftLayerTypeLegacy _Layer;

        // This is a positional argument
        public LayerAttribute(RoadsoftLayerTypeLegacy module)
        {
            _Layer = module;
        }

        public RoadsoftLayerTypeLegacy Layer
        {
            get { return _Layer; }
        }
    }
}

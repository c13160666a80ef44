/*
 * Ties any code element to one RoadsoftModuleTypeLegacy value, fixed in the constructor and read
 * back through Module; it is applied at most once per element and not inherited.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly RoadsoftModuleTypeLegacy _Module;

        // This is a positional argument
        public ModuleAttribute(RoadsoftModuleTypeLegacy module)
        {
            _Module = module;
        }

        public RoadsoftModuleTypeLegacy Module
        {
            get { return _Module; }
        }
    }
}

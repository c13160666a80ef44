/*
 * Attaches one ModulePermissions value to any code element as its default permissions, fixed in
 * the constructor and read through Permissions; it is applied at most once and not inherited.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class ModuleDefaultPermissionsAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly ModulePermissions _Permissions;

        // This is a positional argument
        public ModuleDefaultPermissionsAttribute(ModulePermissions permissions)
        {
            _Permissions = permissions;
        }

        public ModulePermissions Permissions
        {
            get { return _Permissions; }
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class SharedUtils
    {
        /// <summary>
        /// The permissions a user has on a module when none are stored for them, as the module's entry of
        /// <see cref="RoadsoftModuleTypeLegacy"/> declares them; false for modules without such a declaration.
        /// </summary>
        public static bool GetDefaultModulePermissions(RoadsoftModuleType module, out ModulePermissions permissions)
        {
            permissions = ModulePermissions.None;
            if (module == null)
                return false;
#pragma warning disable 612
            var field = typeof(RoadsoftModuleTypeLegacy).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.Name == module.Name || System.Convert.ToInt16(f.GetValue(null)) == module.ID);
#pragma warning restore 612
            var attribute = field?.GetCustomAttribute<ModuleDefaultPermissionsAttribute>(false);
            if (attribute == null)
                return false;
            permissions = attribute.Permissions;
            return true;
        }
    }
}

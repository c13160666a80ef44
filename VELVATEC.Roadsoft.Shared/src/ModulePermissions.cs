/*
 * Module access levels, shown through their Description text by the enum description converter.
 * The enum is COM-visible with a fixed GUID, and each level has a fixed numeric value from 0 to 2.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    [Guid("288A3955-30DB-47fc-80A2-39EC569D610C")]
    [ComVisible(true)]
    [TypeConverter(typeof (EnumDescriptionTypeConverter<ModulePermissions>))]
    public enum ModulePermissions
    {
        [Description("No access")]
        None = 0,
        [Description("Read-only access")]
        Read = 1,
        [Description("Read/Write access")]
        ReadWrite = 2
    }
}

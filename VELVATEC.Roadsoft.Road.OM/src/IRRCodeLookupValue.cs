/*
 * Item type of IRRCodeLookup: a plain ID and description pair with no overrides.
 */
using System.ComponentModel.DataAnnotations;

using DALRINOR.Common.DB.PCL;
namespace VELVATEC.Roadsoft.Road.OM
{
    public class IRRCodeLookupValue : LookupValue
    {
        public IRRCodeLookupValue() { }
        public IRRCodeLookupValue(int id, string desc) : base(id, desc) { }
    }
}

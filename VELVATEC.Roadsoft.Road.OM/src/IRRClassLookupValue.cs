/*
 * Item type of IRRClassLookup: a plain ID and description pair with no overrides.
 */
using System.ComponentModel.DataAnnotations;

using DALRINOR.Common.DB.PCL;
namespace VELVATEC.Roadsoft.Road.OM
{
    public class IRRClassLookupValue : LookupValue
    {
        public IRRClassLookupValue() { }
        public IRRClassLookupValue(int id, string desc) : base(id, desc) { }
    }
}

/*
 * Project record for drainage structures; passes PlaceHolder() as its table set with the structure
 * module settings and inherits everything else.
 */
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [Table(Stormwater.StormwaterSchemaVersion.ONE)]
    [DisplayName("Project")]
    public partial class DrainageStructureProject : UtilityProjectBase<DrainageStructureProject>
    {
        public DrainageStructureProject() : base(PlaceHolder(),
            App.Stormwater.StructureDBContext.DrainageStructure.ModuleSettings)
        {
        }
    }
}

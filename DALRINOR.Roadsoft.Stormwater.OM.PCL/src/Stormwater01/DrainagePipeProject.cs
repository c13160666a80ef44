/*
 * Project record for drainage pipes; passes PlaceHolder() as its table set with the pipe module
 * settings and inherits everything else.
 */
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [Table(Stormwater.StormwaterSchemaVersion.ONE)]
    [DisplayName("Project")]
    public partial class DrainagePipeProject : UtilityProjectBase<DrainagePipeProject>
    {
        public DrainagePipeProject() : base(PlaceHolder(), App.Stormwater.PipeDBContext.DrainagePipe.ModuleSettings)
        {
        }
    }
}

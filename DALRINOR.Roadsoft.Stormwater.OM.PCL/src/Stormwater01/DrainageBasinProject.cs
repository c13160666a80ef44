/*
 * Project record for drainage basins; it passes PlaceHolder() as its table set and shares the
 * basin module settings, leaving all other behavior to the base.
 */
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [Table(Stormwater.StormwaterSchemaVersion.ONE)]
    [DisplayName("Project")]
    public partial class DrainageBasinProject : UtilityProjectBase<DrainageBasinProject>
    {
        public DrainageBasinProject() : base(PlaceHolder(), App.Stormwater.BasinDBContext.DrainageBasin.ModuleSettings)
        {
        }
    }
}

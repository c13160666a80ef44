/*
 * Create takes its argument by ref, so an implementation may replace the caller's variable.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearMarkTypePartialDAL : IDAL
    {
        LinearMarkTypePartial Create(ref LinearMarkTypePartial val);

        void Delete(LinearMarkTypePartial val);

        void Update(LinearMarkTypePartial val);
    }
}

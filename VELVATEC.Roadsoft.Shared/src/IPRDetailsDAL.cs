/*
 * Data access for PR details that lists the intersecting PRs for given details.
 */
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    public interface IPRDetailsDAL : IDAL
    {
        List<IntersectingPR> GetIntersectingPRs(PRDetails details);
    }
}

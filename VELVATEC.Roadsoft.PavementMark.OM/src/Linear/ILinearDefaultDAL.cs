/*
 * Data-access contract for LinearMarkDefaultLookupValue: Create takes mark type, material, width
 * and offset each paired with its unit enum, plus offset side and recessed flag.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearDefaultDAL : IDAL
    {
        LinearMarkDefaultLookupValue Create(string name, string abbreviation,
            string description, bool userDefined, LinearMarkType markType,
            MaterialLookupValue material, int width, WidthUnit widthUnit,
            int offset, OffsetUnit offsetUnit, OffsetSideLookupValue offsetSideLookupValue,
            bool recessed);

        void Delete(LinearMarkDefaultLookupValue val);

        void Update(LinearMarkDefaultLookupValue val);
    }
}

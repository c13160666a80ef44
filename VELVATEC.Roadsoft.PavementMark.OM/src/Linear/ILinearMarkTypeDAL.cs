/*
 * Data-access contract for LinearMarkType: Create takes names, user-defined flag, display and
 * safety priority, a LinearMarkTypePartial for each of the left and right sides, a double flag and
 * an Image; Retrieve returns one by id, those of a color, or all.
 */
using DALRINOR.Common.DB.PCL;
using System.Drawing;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearMarkTypeDAL : IDAL
    {
        LinearMarkType Create(string name, string abbreviation,
            string description, bool userDefined, int displayPriority,
            SafetyPriorityLookupValue safetyPriority, LinearMarkTypePartial left,
            LinearMarkTypePartial right, bool isDouble, Image image);

        LinearMarkType Default();

        void Delete(LinearMarkType type);

        LinearMarkType Retrieve(int typeID);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<LinearMarkType> Retrieve(ColorLookupValue color);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<LinearMarkType> Retrieve();

        void Save(LinearMarkType type);
    }
}

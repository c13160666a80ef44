// Stand-in for the ComponentOne FlexGrid for WinForms library: the option enums the program sets.
namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum
    {
        None,
        Columns
    }

    public enum AllowResizingEnum
    {
        None,
        Columns
    }

    public enum AllowSortingEnum
    {
        None,
        Free
    }

    public enum AllowMergingEnum
    {
        None,
        Spill
    }

    public enum DrawModeEnum
    {
        Normal,
        OwnerDraw
    }

    public enum FocusRectEnum
    {
        Light,
        None
    }

    public enum SelectionModeEnum
    {
        Cell,
        CellRange,
        Row
    }

    public enum TextAlignEnum
    {
        LeftCenter,
        CenterCenter
    }
}

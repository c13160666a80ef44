/*
 * Four load modes: add or edit, each for blanket and for control.
 */
namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public enum RetroGroupFormLoad
    {
        BlanketAdd,
        BlanketEdit,
        ControlAdd,
        ControlEdit
    }
}

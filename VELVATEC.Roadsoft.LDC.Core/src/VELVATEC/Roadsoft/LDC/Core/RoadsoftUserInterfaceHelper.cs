/*
 * Joins the WinForms UserInterfaceHelper to IRoadsoftUIHelper and adds no members.
 */
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared.PCL.RoadsoftUIHelper;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class RoadsoftUserInterfaceHelper : UserInterfaceHelper  , IRoadsoftUIHelper
    {
    }
}

/*
 * Declares LinearMarkGPSHandler, a public class with an empty body, so it carries no state or
 * behavior of its own.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Roadsoft.Shared.OM.PCL;
using DALRINOR.Roadsoft.Shared.Util.PCL;
using DALRINOR.Tatuk;
using DALRINOR.Util.Controls.PCL;
using DALRINOR.WinForms.Controls;
using DALRINOR.WinForms.PCL;
using VELVATEC.LDC.PavementMark.Linear;
using VELVATEC.Roadsoft.ApplicationServices;
using VELVATEC.Roadsoft.ApplicationServices.Shared;
using VELVATEC.Roadsoft.ApplicationServices.Shared.Manager;
using VELVATEC.Roadsoft.ApplicationServices.Shared.Workspace;
using VELVATEC.Roadsoft.Controls;
using VELVATEC.Roadsoft.DatabaseUtil;
using VELVATEC.Roadsoft.Gps;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Roadway;
using VELVATEC.Roadsoft.Shared.Base;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Roadsoft.Shared.Util;
using VELVATEC.Roadsoft.Shared.ViewModel;
using VELVATEC.Roadsoft.Tatuk;
using VELVATEC.Roadsoft.Tatuk.Layers;

namespace VELVATEC.Roadsoft.LDC.LinearPavementMark
{
    /// <summary>
    /// It has an implicit public parameterless constructor, so any caller can create one. An
    /// instance exposes only what object supplies, such as Equals, GetHashCode and ToString.
    /// </summary>
    public class LinearMarkGPSHandler
    {
    }
}

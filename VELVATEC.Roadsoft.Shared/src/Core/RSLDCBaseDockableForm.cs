using System;
using DALRINOR.DockPanelSuite;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The base of the program's dockable windows. Dock panels a window hosts (module windows dock their own panes)
    /// get the program's theme before the window's Load handlers show content in them.
    /// </summary>
    public class RSLDCBaseDockableForm : DockContent
    {
        protected override void OnLoad(EventArgs e)
        {
            this.SetDockPanelGlobalTheme();
            base.OnLoad(e);
        }
    }
}

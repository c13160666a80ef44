using System;
using System.Windows.Forms;
using DALRINOR.DockPanelSuite;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The base of the program's dialogs and windows. Dock panels a form hosts get the program's theme before the
    /// form's Load handlers show content in them.
    /// </summary>
    public class RSLDCBaseForm : Form
    {
        protected override void OnLoad(EventArgs e)
        {
            this.SetDockPanelGlobalTheme();
            base.OnLoad(e);
        }
    }
}

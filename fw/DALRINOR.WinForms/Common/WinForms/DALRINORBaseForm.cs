using System;
using System.Windows.Forms;
using DALRINOR.DockPanelSuite;

namespace DALRINOR.Common.WinForms
{
	/// <summary>
	/// Base of the framework's plain (non-dockable) forms. Dock panels hosted on the form get the
	/// program-wide dock theme before the Load handlers run, so those handlers may show content in them.
	/// </summary>
	public class DALRINORBaseForm : Form
	{
		/// <summary>The resolution of the form's screen (Mono's WinForms has no Control.DeviceDpi).</summary>
		public new int DeviceDpi
		{
			get
			{
				using (var graphics = CreateGraphics())
					return (int)graphics.DpiX;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			this.SetDockPanelGlobalTheme();
			base.OnLoad(e);
		}
	}
}

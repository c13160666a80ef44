using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DALRINOR.DockPanelSuite
{
	/// <summary>
	/// Gives every dock panel of the program the same theme. DockPanelSuite shows no content in a dock
	/// panel without a theme and accepts a theme only while the panel is still empty, so forms hosting
	/// dock panels call <see cref="SetDockPanelGlobalTheme"/> before they show content in them (the
	/// framework's base forms do so at the start of OnLoad). Dock panels inside content later shown in a themed
	/// panel are themed when that content is added.
	/// </summary>
	public static class ThemeUtils
	{
		/// <summary>
		/// Name of the theme chosen in the program's settings. The plain light theme is the only one
		/// available, so every name selects it.
		/// </summary>
		public static string DockPanelTheme { get; set; }

		/// <summary>
		/// Applies the global theme to the dock panels found in <paramref name="control"/> and its children
		/// that are still empty and not themed yet.
		/// </summary>
		public static void SetDockPanelGlobalTheme(this Control control)
		{
			if (control == null)
				return;
			if (control is DockPanel dockPanel)
				ApplyTheme(dockPanel);
			foreach (Control child in control.Controls)
				SetDockPanelGlobalTheme(child);
		}

		private static void ApplyTheme(DockPanel dockPanel)
		{
			if (dockPanel.Theme is VS2015LightTheme)
				return;
			if (dockPanel.Contents.Count > 0 || dockPanel.Panes.Count > 0 || dockPanel.FloatWindows.Count > 0)
				return;
			dockPanel.Theme = new VS2015LightTheme();
			dockPanel.ContentAdded += DockPanel_ContentAdded;
		}

		// Content shown in a themed panel may host dock panels of its own, which are used as soon as it is shown.
		private static void DockPanel_ContentAdded(object sender, DockContentEventArgs e)
		{
			SetDockPanelGlobalTheme(e.Content as Control);
		}
	}
}

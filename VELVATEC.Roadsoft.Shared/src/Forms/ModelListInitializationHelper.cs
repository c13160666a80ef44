/*
 * Pairs a binding dock pane with the dock state it should use by default; both values are fixed at
 * construction.
 */
using DALRINOR.Entity.View.WinForms;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.Shared.Forms
{
	public class ModelListInitializationHelper
	{
		public ModelListInitializationHelper(BindingDockContent content, DockState defaultDockState)
		{
			Content = content;
			DefaultDockState = defaultDockState;
		}

		public BindingDockContent Content { get; }
		public DockState DefaultDockState { get; }
	}
}

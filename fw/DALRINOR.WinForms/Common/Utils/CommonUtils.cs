using System;
using System.Diagnostics;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.ExceptionHandling.WinForms.Handlers;

namespace DALRINOR.Common.Utils
{
	/// <summary>
	/// The WinForms side of the framework's utilities: showing errors to the user and running work on the
	/// UI thread.
	/// </summary>
	public static class CommonUtils
	{
		/// <summary>
		/// Hands the error display of this class to code without a user interface (PortableUtils.SetCreator).
		/// </summary>
		public static IPortableUtilsCreator Instance { get; } = new PortableUtilsExceptionHandler();

		/// <summary>Application name shown in the title of error dialogs.</summary>
		public static string ExceptionApplicationName { get; set; }

		/// <summary>Application version shown in error dialogs.</summary>
		public static string ExceptionApplicationVersion { get; set; }

		/// <summary>
		/// Traces <paramref name="exception"/> and shows it in an error dialog owned by <paramref name="owner"/>
		/// (the active form when null), on the UI thread.
		/// </summary>
		public static void DisplayException(this Exception exception, IWin32Window owner = null)
		{
			if (exception == null)
				return;
			Trace.WriteLine(ExceptionDialog.Describe(exception), "DisplayException");
			Control invoker = owner as Control ?? Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
			if (invoker != null && !invoker.IsDisposed && invoker.IsHandleCreated && invoker.InvokeRequired)
			{
				invoker.Invoke(new Action(() => ExceptionDialog.Show(exception, owner, ExceptionApplicationName, ExceptionApplicationVersion)));
				return;
			}
			ExceptionDialog.Show(exception, owner, ExceptionApplicationName, ExceptionApplicationVersion);
		}

		/// <summary>
		/// Runs <paramref name="action"/> on the thread of <paramref name="control"/>: directly when already on it,
		/// else marshalled, waiting for it to finish when <paramref name="wait"/> is true. A control without a
		/// window handle runs the action directly.
		/// </summary>
		public static void DoOnUIThread(this Control control, Action action, bool wait = false)
		{
			if (action == null)
				return;
			if (control == null || control.IsDisposed || !control.IsHandleCreated || !control.InvokeRequired)
			{
				action();
				return;
			}
			if (wait)
				control.Invoke(action);
			else
				control.BeginInvoke(action);
		}
	}
}

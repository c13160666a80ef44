using System;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;

namespace DALRINOR.ExceptionHandling.WinForms.Handlers
{
	/// <summary>
	/// Lets code without a user interface (PortableUtils.DisplayException) show its errors in the framework's
	/// error dialog.
	/// </summary>
	internal sealed class PortableUtilsExceptionHandler : IPortableUtilsCreator
	{
		public void DisplayException(Exception exception)
		{
			exception.DisplayException();
		}
	}
}

/*
 * Exception with an optional message and inner exception; the parameterless constructor uses a
 * fixed default message, and the one-string constructor leaves the inner exception null.
 */
using System;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
	public class SignOMException : Exception
	{
		#region Fields

		private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Sign.OM exception has occured";

		#endregion Fields

		#region Constructors

		public SignOMException() : this(_DefaultMessage, null) { }

		public SignOMException(string message) : this(message, null) { }

		public SignOMException(string message, Exception innerException) : base(message, innerException) { }

		#endregion Constructors
	}
}

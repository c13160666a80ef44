/*
 * An exception type whose constructors all chain to the two-argument base constructor, and the
 * parameterless one supplies a default message.
 */
using System;
using System.Diagnostics;

namespace VELVATEC.Roadsoft.LDC.Core
{
	public class LDCCoreException : Exception
	{
		/// <summary>
		/// Because this field is static and not readonly, reassigning it changes the message of
		/// every later parameterless construction.
		/// </summary>
		protected static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.LDC.Core exception has occured";

		[DebuggerStepThrough]
		public LDCCoreException() : this(_DefaultMessage, null) {}
		[DebuggerStepThrough]
		public LDCCoreException(string message) : this(message, null) { }
		[DebuggerStepThrough]
		public LDCCoreException(string message, Exception innerException) : base(message, innerException) { }
	}
}

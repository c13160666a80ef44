/*
 * Exception for photo store failures, derived from FileStoreException; the parameterless form
 * supplies a default message.
 */
using System;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public class PhotoStoreException : FileStoreException
	{
		static string _DefaultMessage = "An unspecified RS PhotoStore exception has occured";

		public PhotoStoreException()
			: this(_DefaultMessage, null)
		{
		}
		public PhotoStoreException(string message)
			: this(message, null)
		{
		}
		public PhotoStoreException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}

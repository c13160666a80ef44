/*
 * Exception for file-store failures. Each constructor ends in the message-and-inner-exception one,
 * so the parameterless form gets the default message and no inner exception.
 */
using System;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	#region Class FileStoreException ~
	public class FileStoreException : Exception
	{
		#region Constructor ~
		public FileStoreException()
			: this(_DefaultMessage, null)
		{

		}
		public FileStoreException(string message)
			: this(message, null)
		{

		}
		public FileStoreException(string message, Exception innerException)
			: base(message, innerException)
		{

		}
		#endregion ~ Constructor

		#region Private Fields ~
		private static string _DefaultMessage = "An unspecified RS FileStore exception has occured";
		#endregion ~ Private Fields
	}
	#endregion ~ Class FileStoreException
}

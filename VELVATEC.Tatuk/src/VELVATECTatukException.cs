/*
 * Exception type for this library with the usual constructors: empty, message, message with inner
 * exception, and the protected one that deserializes from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace VELVATEC.Tatuk
{
	public class VELVATECTatukException : Exception 
	{
		public VELVATECTatukException()
			: base()
		{
		}

		public VELVATECTatukException(string message)
			:
			base(message)
		{
		}

		protected VELVATECTatukException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}

		public VELVATECTatukException(String message, System.Exception innerException)
			:
			base(message, innerException)
		{
		}
	}

}

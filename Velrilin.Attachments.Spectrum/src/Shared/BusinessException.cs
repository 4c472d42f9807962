/*
 * Declares an internal exception type that adds nothing to Exception. All four constructors pass
 * straight to the base, including the protected one used to rebuild a serialized instance.
 */
using System;
using System.Runtime.Serialization;
namespace Velrilin.Attachments.Spectrum.Shared
{
    [Serializable]
    class BusinessException : Exception
    {
        public BusinessException()
        {
        }

        public BusinessException(string message) : base(message)
        {
        }

        public BusinessException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected BusinessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

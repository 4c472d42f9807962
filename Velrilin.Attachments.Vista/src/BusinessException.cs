/*
 * An internal exception type with the usual empty, message and inner-exception constructors; the
 * protected serialization constructor goes with the Serializable attribute so instances can be
 * rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Velrilin.Attachments.Vista
{
    [Serializable]
    internal class BusinessException : Exception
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

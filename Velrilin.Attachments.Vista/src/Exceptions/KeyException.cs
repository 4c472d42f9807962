/*
 * Serializable exception type with only the standard message and inner-exception constructors; it
 * adds no fields of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Velrilin.Attachments.Vista.Exceptions
{
    [Serializable]
    public class KeyException : Exception
    {
        public KeyException()
        {
        }

        public KeyException(string message) : base(message)
        {
        }

        public KeyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// This deserialization constructor lets the base Exception restore its state from
        /// SerializationInfo.
        /// </summary>
        protected KeyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

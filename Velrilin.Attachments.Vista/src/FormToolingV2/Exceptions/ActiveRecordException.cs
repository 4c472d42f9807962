/*
 * Exception type for form tooling errors, with a protected parameterless constructor for
 * subclasses and public constructors that pass on a message and an optional inner exception.
 */
using System;

namespace Velrilin.Attachments.Vista.FormToolingV2.Exceptions
{
    public class ActiveRecordException : Exception
    {
        protected ActiveRecordException()
        { }
        public ActiveRecordException(string message)
            : base(message)
        {
        }
        public ActiveRecordException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

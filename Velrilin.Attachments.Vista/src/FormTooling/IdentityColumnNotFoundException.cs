/*
 * Exception type whose name reports a missing identity column; it only forwards a message and an
 * optional inner exception.
 */
using System;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public class IdentityColumnNotFoundException : Exception
    {
        protected IdentityColumnNotFoundException()
        {
        }

        public IdentityColumnNotFoundException(string message) : base(message)
        {

        }

        public IdentityColumnNotFoundException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}

/*
 * Exception that Form throws when a member needing the active record runs before Add or Load has
 * built one.
 */
using System;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public class ActiveRecordException : Exception
    {
        protected ActiveRecordException() : base()
        {
        }

        public ActiveRecordException(string message) : base(message)
        {
        }

        public ActiveRecordException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

/*
 * Serializable exception type with a parameterless constructor and one that takes a message.
 */
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    [Serializable]
    public class ObsoleteServiceUsageException : Exception
    {
        public ObsoleteServiceUsageException()
        { }
        public ObsoleteServiceUsageException(string message)
            : base(message)
        { }
    }
}

/*
 * Wraps a database failure and appends the failing SQL text to the inner exception's message.
 */
using System;

namespace PriviNia.Core.RecordProcessor
{
    public class RecordProcessorDbFailureException : Exception
    {
        public RecordProcessorDbFailureException(Exception innerException, string sql)
            : base($"{innerException.Message} SQL: {sql}", innerException)
        {

        }
    }
}
